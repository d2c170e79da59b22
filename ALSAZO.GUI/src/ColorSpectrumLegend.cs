using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace ALSAZO.GUI
{
    /// <summary>
    /// Horizontal alignment within an available area.
    /// </summary>
    public enum HorizontalAlignment { Center, Left, Right }

    /// <summary>
    /// Small UserControl for displaying a ColorSpectrum. Observes changes in the ColorSpectrum object and redraws then.
    /// </summary>
    [DefaultProperty("ColorSpectrum"),
    DefaultEvent("PropertyChanged")]
    public class ColorSpectrumLegend : UserControl, INotifyPropertyChanged
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Raised when a property of this control changes.
        /// </summary>
        [Category("ColorSpectrumLegend")]
        [Description("Wird bei Änderungen von Eigenschaften dieser Control ausgelöst")]
        public event PropertyChangedEventHandler PropertyChanged;

        public ColorSpectrumLegend()
        {
            // Double buffering with user painting of everything in WM_PAINT avoids flicker;
            // ResizeRedraw repaints on every size change.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.UpdateStyles();
            // Stores the inherited font so ShouldSerializeFont compares it against base.Font.
            font = base.Font;
            InitializeComponent();
        }

        ColorSpectrum colorSpectrum;
        /// <summary>
        /// The color spectrum presented by this ColorSpectrumLegend.
        /// </summary>
        [Category("ColorSpectrumLegend")]
        [Description("The color spectrum presented by this ColorSpectrumLegend.")]
        [DefaultValue(null)]
        public ColorSpectrum ColorSpectrum
        {
            get { return colorSpectrum; }
            set
            {
                // Moves the change subscription from the old spectrum to the new one, so a
                // replaced spectrum no longer triggers repaints here.
                if (colorSpectrum != value)
                {
                    if (colorSpectrum != null)
                        colorSpectrum.PropertyChanged -= new PropertyChangedEventHandler(colorSpectrum_PropertyChanged);
                    colorSpectrum = value;
                    if (colorSpectrum != null)
                        colorSpectrum.PropertyChanged += new PropertyChangedEventHandler(colorSpectrum_PropertyChanged);
                    this.Invalidate();
                    OnPropertyChanged("ColorSpectrum");

                }
            }
        }
        /// <summary>
        /// Any change inside the observed spectrum repaints the legend.
        /// </summary>
        void colorSpectrum_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Invalidate();
        }

        private string unit = "";

        /// <summary>
        /// Optional unit, displayed below the colorbar.
        /// </summary>
        [Category("ColorSpectrumLegend")]
        [Description("Optional unit, displayed below the colorbar.")]
        [DefaultValue("")]
        public string Unit
        {
            get { return unit; }
            set
            {
                if (unit != value)
                {
                    unit = value;
                    this.Invalidate();
                    OnPropertyChanged("Unit");
                }
            }
        }


        private HorizontalAlignment horizontalAlignment;
        /// <summary>
        /// Horizontal alignment of the legend within the available area.
        /// </summary>
        [Category("ColorSpectrumLegend")]
        [Description("Horizontal alignment of the legend within the available area.")]
        [DefaultValue(HorizontalAlignment.Center)]
        public HorizontalAlignment HorizontalAlignment
        {
            get { return horizontalAlignment; }
            set
            {
                if (horizontalAlignment != value)
                {
                    horizontalAlignment = value;
                    this.Invalidate();
                    OnPropertyChanged("HorizontalAlignment");
                }
            }
        }

        private Font font;
        /// <summary>
        /// The font for the unit.
        /// </summary>
        [Category("ColorSpectrumLegend")]
        [Description("The font for the unit.")]
        public Font Font
        {
            get
            {
                // Falls back to the inherited font when none is set.
                return font == null ? base.Font : font;
            }
            set
            {
                if (font != value)
                {
                    font = value;
                    // The font is only used for the unit text, so a repaint is needed only when a
                    // unit is shown.
                    if (Unit.Length > 0)
                        this.Invalidate();
                    OnPropertyChanged("Font");
                }
            }
        }

        /// <summary>
        /// Reference comparison: the font is serialized as soon as a different Font instance is
        /// assigned.
        /// </summary>
        private bool ShouldSerializeFont()
        {
            return font != base.Font;
        }
        private void ResetFont()
        {
            Font = base.Font;
        }

        int colorSpectrumWidth = 8;
        /// <summary>
        /// Pixel-width of the color bar
        /// </summary>
        [Category("ColorSpectrumLegend")]
        [Description("Pixel-width of the color bar")]
        [DefaultValue(8)]
        public int ColorSpectrumWidth
        {
            get { return colorSpectrumWidth; }
            set
            {
                if (colorSpectrumWidth != value)
                {
                    colorSpectrumWidth = value;
                    this.Invalidate();
                    OnPropertyChanged("ColorSpectrumWidth");
                }
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        int tickDistPixels = 0;
        /// <summary>
        /// Minimum number of pixels between two labels. If &lt;=0, the number is automatically determined.
        /// </summary>
        [Category("ColorSpectrumLegend")]
        [Description("Minimum number of pixels between two labels. If <=0, the number is automatically determined.")]
        [DefaultValue(0)]
        public int TickDistPixels
        {
            get { return tickDistPixels; }
            set
            {
                if (tickDistPixels != value)
                {
                    tickDistPixels = value;
                    this.Invalidate();
                    OnPropertyChanged("TickDistPixels");
                }
            }
        }
        /// <summary>
        /// Draws the colorspectrum and unit in a given Rectangle of a given Graphics
        /// </summary>
        /// <param name="g"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public void DrawColorSpectrum(Graphics g, int width, int height)
        {
            // Precondition: colorSpectrum must not be null; OnPaint checks this before calling.
            int unitHeight = Static.GetStringHeight(Unit, Font);
            int labelHeight = Static.GetStringHeight("Min", base.Font);

            // The bar height leaves room for the unit below and half a label above and below the
            // bar ends. Without room for a bar nothing is drawn.
            int availHeight = height - unitHeight - labelHeight - this.Padding.Vertical;
            if (availHeight <= 0)
                return;
            // initial test to get label-width
            AxisHelper initialHelper = new AxisHelper(false, availHeight,
                colorSpectrum.MinValue - colorSpectrum.ValueOffset,
                colorSpectrum.MaxValue - colorSpectrum.ValueOffset, base.Font, "", "", "");
            // An explicit spacing wins; otherwise small controls under 200 px get a spacing of 2
            // for the helper.
            if (TickDistPixels > 0)
                initialHelper.tick_soft_length_px = TickDistPixels;
            else if (this.ClientSize.Height < 200)
                initialHelper.tick_soft_length_px = 2;

            // Label area is the widest label plus 4 px for the tick marks plus the bar width.
            int labelWidth = initialHelper.GetAxisRectWidth() + 4 + colorSpectrumWidth;

            int additionalWidth = 0;

            // Alignment only applies when there is spare width; otherwise the legend sits flush
            // right.
            if (width - this.Padding.Horizontal - labelWidth > 0)
                switch (horizontalAlignment)
                {
                    case HorizontalAlignment.Center:
                        // Center splits the spare width in half, e.g. width 100, padding 10,
                        // labels 40 gives round(25)+1 = 26.
                        additionalWidth = (int)Math.Round(0.5f * (width - this.Padding.Horizontal - labelWidth)) + 1;
                        break;
                    case HorizontalAlignment.Right:
                        additionalWidth = 3;
                        break;
                    case HorizontalAlignment.Left:
                        additionalWidth = width - this.Padding.Horizontal - labelWidth;
                        break;
                    default:
                        break;
                }
            
            // The bar sits at the right and is shifted left by additionalWidth; its top is offset
            // by half a label height so the top label fits.
            Rectangle colorRect = new Rectangle(width - colorSpectrumWidth - this.Padding.Horizontal - additionalWidth, this.Padding.Top + labelHeight / 2,
                colorSpectrumWidth, availHeight);
            // Angle -90 runs the gradient from bottom (MinValue) to top (MaxValue); the blend set next
            // replaces these two end colours.
            System.Drawing.Drawing2D.LinearGradientBrush fill = new System.Drawing.Drawing2D.LinearGradientBrush(colorRect, colorSpectrum.GetColor(colorSpectrum.MinValue), colorSpectrum.GetColor(colorSpectrum.MaxValue), -90);
            fill.InterpolationColors = colorSpectrum.ColorBlend;

            g.FillRectangle(fill, colorRect);
            fill.Dispose();
            g.DrawRectangle(Pens.Black, colorRect);
            if (Unit != "")
                g.DrawString(Unit, this.Font, Brushes.Black, colorRect.Right + 1, height - this.Padding.Bottom, Static.centerFarNoWrap);

            ChartTick[] ticks = initialHelper.GetChartTicks();
            int start = colorRect.Left;
            for (int i = 0; i < ticks.Length; i++)
            {
                // Ticks were computed on values with ValueOffset subtracted, so ValueToHeight adds
                // ValueOffset back.
                int yPos = ValueToHeight(ticks[i].Value, colorRect);
                g.DrawLine(Pens.Black, start, yPos, start - 4, yPos);
                g.DrawString(ticks[i].Text, base.Font, Brushes.Black, start - 4, yPos, Static.farCenterNoWrap);
            }
        }

        int ValueToHeight(float value, Rectangle colorRect)
        {
            // Linear map from value to pixel row, bottom = MinValue. With MinValue 0, MaxValue 10,
            // ValueOffset 0 and height 100, the value 5 maps to Bottom - 50. Equal MinValue and
            // MaxValue divide by zero.
            return colorRect.Bottom - (int)Math.Round(colorRect.Height * (value + colorSpectrum.ValueOffset - colorSpectrum.MinValue) / (colorSpectrum.MaxValue - colorSpectrum.MinValue));
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            if (colorSpectrum != null && !this.DisplayRectangle.IsEmpty)
            {
                // Shifts drawing by the scroll offset so content scrolls with the control.
                pe.Graphics.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
                DrawColorSpectrum(pe.Graphics, Width, Height);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
                if (colorSpectrum != null)
                    colorSpectrum.PropertyChanged -= new PropertyChangedEventHandler(colorSpectrum_PropertyChanged);
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
