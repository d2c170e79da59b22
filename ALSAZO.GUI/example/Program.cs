/*
 * Builds one window that places each library control at fixed pixel bounds and links a few of them
 * together. The legend draws from a spectrum whose range is set to -30..0 before binding. The
 * slider pushes its value into the progress bar. The property grid edits a ChartSettings instance,
 * whose attributes and type converters decide how each property is shown and edited. Main enables
 * visual styles and runs the form on an STA thread, as Windows Forms requires.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using ALSAZO.GUI;
using ALSAZO.GUI.DesignTime;

namespace ControlsDemo
{
    /// <summary>
    /// One form hosting each control of ALSAZO.GUI once.
    /// </summary>
    class DemoForm : Form
    {
        /// <summary>
        /// What the property grid edits, through the library's converters and editors.
        /// </summary>
        class ChartSettings
        {
            public ChartSettings()
            {
                // The x axis spans 0 to 350, the values run -30 to 0 anchored left, and two
                // interval flags are combined with |. FromArgb(128, SteelBlue) keeps the colour's
                // RGB and sets alpha to 128 of 255, a half-transparent line colour.
                XAxis = new AxisProperties(0, 350);
                Values = new AxisValues(-30, 0, AnchorStyles.Left);
                Intervals = ChartIntervals.Degrees30 | ChartIntervals.Degrees90;
                LineColor = Color.FromArgb(128, Color.SteelBlue);
            }

            public AxisProperties XAxis { get; set; }
            public AxisValues Values { get; set; }
            /// <summary>
            /// These attributes replace the grid's default editors for these two properties only;
            /// XAxis and Values rely on the TypeConverter attributes of their own classes instead.
            /// </summary>
            [Editor(typeof(FlagEnumUIEditor), typeof(UITypeEditor))]
            public ChartIntervals Intervals { get; set; }
            [Editor(typeof(TranslucentColorEditor), typeof(UITypeEditor))]
            public Color LineColor { get; set; }
        }

        public DemoForm()
        {
            Text = "ALSAZO.GUI controls";
            ClientSize = new Size(640, 420);

            ColorSpectrum spectrum = new ColorSpectrum();
            // The range is set without raising events; no legend is attached yet, and -30..0
            // matches the dB range the notes text describes.
            spectrum.ChangeMinMaxWithoutEvent(-30, 0);
            ColorSpectrumLegend legend = new ColorSpectrumLegend();
            legend.SetBounds(10, 10, 70, 300);
            legend.ColorSpectrum = spectrum;
            legend.Unit = "dB";

            RotatedLabel rotated = new RotatedLabel();
            rotated.SetBounds(85, 10, 25, 300);
            rotated.TextDirection = TextDirection.Vertical;
            rotated.Text = "Level over angle";

            DualProgressBar progress = new DualProgressBar();
            progress.SetBounds(120, 10, 200, 18);
            progress.Value1 = 40;
            progress.Value2 = 70;

            // The slider moves the first scale of the progress bar.
            OpacitySlider slider = new OpacitySlider();
            slider.SetBounds(120, 40, 200, 20);
            slider.BackColor = Color.SteelBlue;
            // The anonymous delegate captures both locals, so every ValueChanged copies the
            // slider's value into Value1.
            slider.ValueChanged += delegate { progress.Value1 = slider.Value; };

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.SetBounds(120, 70, 200, 20);
            // Each listed content kind gets one Medium button; the FlowLayoutPanel positions them,
            // so no bounds are set on the buttons.
            foreach (SmallButtonContent content in new[] { SmallButtonContent.Plus, SmallButtonContent.NoPlus,
                SmallButtonContent.Cross, SmallButtonContent.Rectangle, SmallButtonContent.LinesNESW, SmallButtonContent.Lines })
            {
                SmallButton button = new SmallButton();
                button.ButtonContent = content;
                button.ButtonSize = SmallButtonSize.Medium;
                buttons.Controls.Add(button);
            }

            VerticallyAutosizingLabel notes = new VerticallyAutosizingLabel();
            notes.SetBounds(120, 100, 200, 20);
            // AutoVSize is on before Text is assigned, so the label grows to fit all three
            // CRLF-separated lines.
            notes.AutoVSize = true;
            notes.Text = "The legend shows the spectrum from -30 to 0 dB.\r\nDrag the slider to move the progress bar.\r\nThe list below holds its first empty selection for 50 ms.";

            TransparentPanel panel = new TransparentPanel();
            panel.SetBounds(120, 200, 200, 40);
            panel.BorderStyle = BorderStyle.FixedSingle;
            Label onPanel = new Label();
            onPanel.Text = "On a transparent panel";
            onPanel.AutoSize = true;
            onPanel.BackColor = Color.Transparent;
            panel.Controls.Add(onPanel);

            ListViewWithTimer list = new ListViewWithTimer();
            list.SetBounds(120, 250, 200, 160);
            list.View = View.List;
            foreach (string name in new[] { "0°", "30°", "60°", "90°", "120°", "150°", "180°" })
                list.Items.Add(name);

            PropertyGrid grid = new PropertyGrid();
            grid.SetBounds(330, 10, 300, 400);
            grid.SelectedObject = new ChartSettings();

            // AddRange order sets the z-order, with the first control on top; none of these bounds
            // overlap.
            Controls.AddRange(new Control[] { legend, rotated, progress, slider, buttons, notes, panel, list, grid });
        }

        [STAThread]
        static void Main()
        {
            // Visual styles must be enabled before any control handle exists, so this call comes
            // before the form is constructed.
            Application.EnableVisualStyles();
            Application.Run(new DemoForm());
        }
    }
}
