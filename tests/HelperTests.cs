/*
 * Unit tests that drive the chart helper classes through their public members: the colour
 * spectrum, axis tick spacing, the animator's timed events, layer painting, matrix point mapping,
 * click location, HSL conversion, the axis type converters and the flags-enum drop-down editor.
 * Each test builds its own objects, so no state passes between tests. The editor test uses a
 * nested host class that plays the property grid's role and edits the drop-down through a
 * callback. Several tests measure text with GDI+ or pump Windows messages, so the chosen axis
 * spacing depends on the default system font at run time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ALSAZO.GUI;
using ALSAZO.GUI.DesignTime;
using ALSAZO.GUI.HelperClasses;
using ALSAZO.GUI.RGBHSL;
using Xunit;

namespace ALSAZO.Tests
{
    public class HelperTests
    {
        /// <summary>
        /// Turns a Color into an R, G, B int array so it compares directly with the array GetRGB
        /// returns; alpha is dropped.
        /// </summary>
        static int[] Rgb(Color c)
        {
            return new int[] { c.R, c.G, c.B };
        }

        [Fact]
        public void ColorSpectrum_MapsValuesFlipsAndCopies()
        {
            ColorSpectrum spectrum = new ColorSpectrum();
            List<string> changed = new List<string>();
            spectrum.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // With the default range, 10 maps to 0,0,191. GetRGBUint packs the same colour as
            // 0xRRGGBB, so 191 becomes 0x0000BF. 100 gives 128,0,0.
            Assert.Equal(new[] { 0, 0, 191 }, spectrum.GetRGB(10));
            Assert.Equal(0x0000BFu, spectrum.GetRGBUint(10));
            Assert.Equal(Color.FromArgb(128, 0, 0), spectrum.GetColor(100));

            // Flipping reverses the scale, so 0 now gives the colour that 100 gave before.
            spectrum.Flipped = true;
            Assert.Equal(Color.FromArgb(128, 0, 0), spectrum.GetColor(0));

            // The list expects exactly one notification per change, named Flipped and MinMaxValue,
            // in that order.
            spectrum.ChangeMinMaxWithoutEvent(-30, 0);
            Assert.Equal(new[] { "Flipped", "MinMaxValue" }, changed);

            // CopyTo must carry both Flipped and the new range, so the two spectra map -12 to the
            // same colour.
            ColorSpectrum copy = new ColorSpectrum();
            spectrum.CopyTo(copy);
            Assert.True(copy.Flipped);
            Assert.Equal(-30, copy.MinValue);
            Assert.Equal(spectrum.GetColor(-12), copy.GetColor(-12));
        }

        [Fact]
        public void ColorSpectrum_HandlesStopsEndsAndABadRange()
        {
            ColorSpectrum spectrum = new ColorSpectrum();
            // Values below the range (-5 and negative infinity) give the low end colour 0,0,128.
            // NaN and positive infinity both give the high end colour 128,0,0.
            Assert.Equal(Rgb(Color.FromArgb(0, 255, 255)), spectrum.GetRGB(40));
            Assert.Equal(Rgb(Color.FromArgb(0, 0, 128)), spectrum.GetRGB(-5));
            Assert.Equal(Rgb(Color.FromArgb(0, 0, 128)), spectrum.GetRGB(float.NegativeInfinity));
            Assert.Equal(Rgb(Color.FromArgb(128, 0, 0)), spectrum.GetRGB(float.NaN));
            Assert.Equal(Rgb(Color.FromArgb(128, 0, 0)), spectrum.GetRGB(float.PositiveInfinity));

            // Once MinValue is 100, GetRGB(50) must throw ArgumentException rather than return a
            // colour.
            spectrum.MinValue = 100;
            Assert.Throws<ArgumentException>(() => spectrum.GetRGB(50));
        }

        [Fact]
        public void AxisHelper_PicksTheDensestSpacingWhoseLabelsFit()
        {
            Font font = SystemFonts.DefaultFont;
            // 700 over a range of 0 to 350 gives the 2 px per unit that the spacing check below
            // relies on.
            AxisHelper helper = new AxisHelper(true, 700, 0, 350, font, "", "", "");
            ChartTick[] ticks = helper.GetChartTicks();
            float step = ticks[1].Value - ticks[0].Value;
            int widest;
            // Labels are measured the same way as in the helper, rounded up to whole pixels, so
            // widest can be compared with GetAxisRectWidth.
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bitmap))
                widest = ticks.Max(t => (int)System.Math.Ceiling(g.MeasureString(t.Text, font).Width));

            Assert.Equal(0, ticks[0].Value);
            // Ticks start at 0, and the last one is the last multiple of the step that does not
            // pass 350.
            Assert.True(ticks.Last().Value <= 350 && ticks.Last().Value + step > 350);
            Assert.All(ticks, t => Assert.Equal(t.Value.ToString("F0"), t.Text));
            // 2 px a unit: this spacing leaves room for the labels and the 8 px gap, the denser one before it does not
            float[] candidates = { 5, 10, 20, 25, 40, 50, 100 };
            int index = Array.IndexOf(candidates, step);
            Assert.True(index > 0, "step " + step);
            // Example: if the widest label measures 30 px, it needs 2 * step >= 38. Step 20 (40
            // px) passes and step 10 (20 px) fails, so 20 is expected. An index above 0 ensures
            // there is a denser candidate to reject.
            Assert.True(2 * step >= widest + 8 && 2 * candidates[index - 1] < widest + 8, "step " + step + ", labels " + widest);
            Assert.Equal(widest, helper.GetAxisRectWidth());

            // Exact ticks add finer marks. Every labelled tick after the first must also appear
            // there as a Long tick, within 0.01.
            ChartTick[] exact = helper.GetChartTicksExact();
            Assert.All(ticks.Skip(1), t => Assert.Contains(exact, e => e.Length == TickLength.Long && System.Math.Abs(e.Value - t.Value) < 0.01));
            Assert.True(exact.Length > ticks.Length);
        }

        [Fact]
        public void AxisHelper_FallsBackToTheNextPriorityThatFits()
        {
            // The ticks at 0 and 10 carry both First and Second priority; 1 carries only First.
            List<ChartTick> special = new List<ChartTick>();
            foreach (float v in new float[] { 0, 1, 10 })
            {
                ChartTick tick = new ChartTick(v, v.ToString());
                tick.Priority = v == 1 ? TickPriorities.First : TickPriorities.First | TickPriorities.Second;
                special.Add(tick);
            }
            // The axis is 100 px over 0 to 10, so 0 and 1 sit only 10 px apart.
            AxisHelper helper = new AxisHelper(true, 100, 0, 10, SystemFonts.DefaultFont, "", "", "", special);

            // Only 0 and 10 get labels, which means the Second set is used once the First set does
            // not fit.
            Assert.Equal(new[] { "0", "10" }, helper.GetChartTicks().Select(t => t.Text));
            // In the exact ticks the unlabelled 1 stays Short, between two Long ticks.
            Assert.Equal("Long Short Long", string.Join(" ", helper.GetChartTicksExact().Select(t => t.Length)));
        }

        [Fact]
        public void Animator_RaisesStartingAfterADelayThenEachStep()
        {
            using (Animator animator = new Animator())
            {
                List<string> events = new List<string>();
                animator.Starting += (s, e) => events.Add("starting " + e.Completion + " " + e.NSteps + " " + e.Tag);
                animator.Step += (s, e) => events.Add(e.Completion + " " + e.NSteps);
                // Four steps over 40 ms after a 30 ms delay. Starting must fire at once inside
                // StartAnimation, with completion 0, all 4 steps left and the tag passed in.
                animator.StepNumber = 4;
                animator.Duration = 40;
                animator.StartDelay = 30;

                animator.StartAnimation("tag");
                Assert.Equal(new[] { "starting 0 4 tag" }, events);
                Stopwatch watch = Stopwatch.StartNew();
                // Pumps Windows messages until Enabled turns false. The 3 s cap makes a stalled
                // animator fail the test instead of hanging it.
                while (animator.Enabled && watch.ElapsedMilliseconds < 3000)
                {
                    Application.DoEvents();
                    Thread.Sleep(2);
                }
                // Each step reports completion in percent and the steps left: 25/3, 50/2, 75/1,
                // 100/0.
                Assert.Equal(new[] { "starting 0 4 tag", "25 3", "50 2", "75 1", "100 0" }, events);

                events.Clear();
                // With no delay, StartAnimation must raise nothing synchronously, not even
                // Starting. Stop ends the run before the using block disposes the animator.
                animator.StartDelay = 0;
                animator.StartAnimation();
                Assert.Empty(events);
                animator.Stop();
            }
        }

        [Fact]
        public void Layers_PaintOnlyWhileVisible()
        {
            LayerForChart layer = new LayerForChart();
            MatrixWithCalculation matrix = new MatrixWithCalculation();
            List<object> painted = new List<object>();
            layer.LayerPaint += (s, e) => painted.Add(e.transformMatrix);
            using (Bitmap bitmap = new Bitmap(10, 10))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // The first Paint, while visible, raises LayerPaint. The second, after Visible is
                // set false, must raise nothing, so the list holds the matrix once.
                layer.Paint(new LayerPaintEventArgs(new Rectangle(0, 0, 10, 10), g, matrix, matrix));
                layer.Visible = false;
                layer.Paint(new LayerPaintEventArgs(new Rectangle(0, 0, 10, 10), g, matrix, matrix));
                Assert.Equal(new object[] { matrix }, painted);

                PolarLayer polar = new PolarLayer();
                PolarChartProperties properties = new PolarChartProperties();
                polar.LayerPaint += (s, e) => painted.Add(e.CP);
                // PolarLayer follows the same rule through OnLayerPaint, adding only its chart
                // properties while visible.
                polar.OnLayerPaint(new PolarLayerPaintEventArgs(g, properties));
                polar.Visible = false;
                polar.OnLayerPaint(new PolarLayerPaintEventArgs(g, properties));
                Assert.Equal(new object[] { matrix, properties }, painted);
            }
        }

        [Fact]
        public void MatrixWithCalculation_MapsThroughTheMatrixAndBack()
        {
            // Scale by 2, then translate by (10, 5).
            MatrixWithCalculation m = new MatrixWithCalculation(new Matrix(2, 0, 0, 2, 10, 5));
            // 1.3 * 2 + 10 = 12.6, which becomes 13; 2 * 2 + 5 = 9.
            Assert.Equal(new Point(13, 9), m.PointFromPointF(new PointF(1.3f, 2)));
            Assert.Equal(new PointF(12, 9), m.PointFFromPoint(new Point(1, 2)));
            // The To... methods map back through the inverse: (12 - 10) / 2 = 1 and (9 - 5) / 2 =
            // 2.
            Assert.Equal(new PointF(1, 2), m.ToPointFFromPoint(new Point(12, 9)));
            // (12.4 - 10) / 2 = 1.2, which ends up as the whole number 1.
            Assert.Equal(new Point(1, 2), m.ToPointFromPointF(new PointF(12.4f, 9)));
        }

        [Fact]
        public void MouseEventArgs_LocateTheClickThroughTheInvertedMatrix()
        {
            Matrix zoom = new Matrix(2, 0, 0, 2, 0, 0);
            MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, 100, 40, 0);

            // A click at (100, 40) under a 2x zoom maps back through the inverse to (50, 20).
            GoogleMouseEventArgs e = new GoogleMouseEventArgs(MouseEventType.Click, click, zoom);
            Assert.Equal(new PointF(50, 20), e.ModifiedLocation);
            // The caller's matrix must be unchanged after the args are built.
            Assert.Equal(new float[] { 2, 0, 0, 2, 0, 0 }, zoom.Elements);

            SelectCursorEventArgs select = new SelectCursorEventArgs(click, zoom);
            Assert.Equal(new PointF(50, 20), select.ModifiedLocation);
            // No cursor is chosen when the args are made.
            Assert.Null(select.Cursor);
        }

        [Fact]
        public void ColorToHSLConverter_GivesHueSaturationAndLightness()
        {
            ColorToHSLConverter converter = new ColorToHSLConverter();
            HSL red = converter.ToHSL(Color.Red);
            // Red has hue 0, full saturation and lightness 0.5. Magenta and blue follow at 300 and
            // 240.
            Assert.Equal(new[] { 0m, 1m, 0.5m }, new[] { red.H, red.S, red.L });
            Assert.Equal(300m, converter.ToHSL(Color.Magenta).H);
            Assert.Equal(240m, converter.ToHSL(Color.Blue).H);
            HSL gray = converter.ToHSL(Color.FromArgb(51, 51, 51));
            // 51 / 255 = 0.2 lightness. A gray has no hue and no saturation.
            Assert.Equal(new[] { 0m, 0m, 0.2m }, new[] { gray.H, gray.S, gray.L });

            // Components are decimals from 0 to 1, so G 0.2 * 255 = 51, R 1 becomes 255 and the
            // unset B stays 0.
            RGB rgb = new RGB();
            rgb.R = 1;
            rgb.G = 0.2m;
            Assert.Equal(Color.FromArgb(255, 51, 0), rgb.ToColor());
        }

        /// <summary>
        /// Builds the dictionary that CreateInstance receives from a designer: every property's
        /// current value, with the one named property replaced.
        /// </summary>
        static IDictionary Values(object value, string name, object newValue)
        {
            Hashtable values = new Hashtable();
            foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(value))
                values[p.Name] = p.Name == name ? newValue : p.GetValue(value);
            return values;
        }

        [Fact]
        public void AxisConverters_ConvertTextAndRebuildFromPropertyValues()
        {
            TypeConverter properties = TypeDescriptor.GetConverter(typeof(AxisProperties));
            // AxisProperties text has the form "min; max" and must round-trip unchanged.
            AxisProperties axis = (AxisProperties)properties.ConvertFromString("1.5; 5");
            Assert.Equal(new[] { 1.5f, 5f }, new[] { axis.Min, axis.Max });
            Assert.Equal("1.5; 5", properties.ConvertToString(axis));
            Assert.True(properties.GetCreateInstanceSupported(null));
            // Rebuilding from values changes only Title; Max stays 5. The InstanceDescriptor, when
            // invoked, must recreate the object with the same title.
            AxisProperties titled = (AxisProperties)properties.CreateInstance(null, Values(axis, "Title", "Level"));
            Assert.Equal("Level", titled.Title);
            Assert.Equal(5f, titled.Max);
            InstanceDescriptor code = (InstanceDescriptor)properties.ConvertTo(titled, typeof(InstanceDescriptor));
            Assert.Equal("Level", ((AxisProperties)code.Invoke()).Title);

            TypeConverter values = TypeDescriptor.GetConverter(typeof(AxisValues));
            // AxisValues text has the form "start:end". CreateInstance and the InstanceDescriptor
            // must keep End together with the changed SignedMode.
            AxisValues range = (AxisValues)values.ConvertFromString("2:8");
            Assert.Equal(new[] { 2f, 8f }, new[] { range.Start, range.End });
            Assert.Equal("2:8", values.ConvertToString(range));
            AxisValues signed = (AxisValues)values.CreateInstance(null, Values(range, "SignedMode", true));
            Assert.True(signed.SignedMode);
            Assert.Equal(8f, signed.End);
            AxisValues rebuilt = (AxisValues)((InstanceDescriptor)values.ConvertTo(signed, typeof(InstanceDescriptor))).Invoke();
            Assert.Equal(new object[] { 8f, true }, new object[] { rebuilt.End, rebuilt.SignedMode });
        }

        [Fact]
        public void AxisConverters_RejectBadTextAndValues()
        {
            TypeConverter properties = TypeDescriptor.GetConverter(typeof(AxisProperties));
            // Non-numeric text must throw, while empty text gives an instance whose Max is 10.
            Assert.Throws<ArgumentException>(() => properties.ConvertFromString("a; b"));
            Assert.Equal(10f, ((AxisProperties)properties.ConvertFromString("")).Max);
            // A FontSize of 8f among the values must make CreateInstance throw.
            Assert.Throws<ArgumentException>(() => properties.CreateInstance(null, Values(new AxisProperties(), "FontSize", 8f)));

            TypeConverter values = TypeDescriptor.GetConverter(typeof(AxisValues));
            // A single number without the colon must throw, and so must an empty values
            // dictionary.
            Assert.Throws<ArgumentException>(() => values.ConvertFromString("2"));
            Assert.Throws<ArgumentException>(() => values.CreateInstance(null, new Hashtable()));
        }

        // The property grid's side of a drop-down edit: the user checks one more item.
        class EditorHost : ITypeDescriptorContext, IWindowsFormsEditorService
        {
            public object Instance { get; set; }
            public PropertyDescriptor PropertyDescriptor { get; set; }
            public IContainer Container { get { return null; } }
            /// <summary>
            /// Acts for the user. DropDownControl calls it synchronously, so the edit is made
            /// before EditValue reads the result back.
            /// </summary>
            public Action<Control> User;
            /// <summary>
            /// Only the editor service is supplied; any other service request gets null.
            /// </summary>
            public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
            public void DropDownControl(Control control) { User(control); }
            public void CloseDropDown() { }
            public DialogResult ShowDialog(Form dialog) { return DialogResult.None; }
            public bool OnComponentChanging() { return true; }
            public void OnComponentChanged() { }
        }

        /// <summary>
        /// The Editor attribute is what lets GetEditor find FlagEnumUIEditor for Intervals.
        /// </summary>
        public class Chart
        {
            [Editor(typeof(FlagEnumUIEditor), typeof(System.Drawing.Design.UITypeEditor))]
            public ChartIntervals Intervals { get; set; }
        }

        [Fact]
        public void FlagEnumUIEditor_EditsAFlagsEnumInAFlagCheckedListBox()
        {
            Chart chart = new Chart();
            EditorHost host = new EditorHost();
            host.Instance = chart;
            host.PropertyDescriptor = TypeDescriptor.GetProperties(chart)["Intervals"];
            string[] labels = null;
            // Degrees10 and Degrees30 arrive checked at indices 0 and 2. Checking index 3 adds
            // 45°.
            host.User = control =>
            {
                FlagCheckedListBox list = (FlagCheckedListBox)control;
                labels = list.Items.Cast<object>().Select(i => i.ToString()).ToArray();
                Assert.Equal(new[] { 0, 2 }, list.CheckedIndices.Cast<int>());
                list.SetItemChecked(3, true);
            };
            FlagEnumUIEditor editor = (FlagEnumUIEditor)host.PropertyDescriptor.GetEditor(typeof(System.Drawing.Design.UITypeEditor));

            // The host serves as both the context and the service provider.
            object result = editor.EditValue(host, host, ChartIntervals.Degrees10 | ChartIntervals.Degrees30);

            Assert.Equal(ChartIntervals.Degrees10 | ChartIntervals.Degrees30 | ChartIntervals.Degrees45, result);
            Assert.Equal(new[] { "10°", "15°", "30°", "45°", "60°", "90°" }, labels);
            // With no context, EditValue must return null.
            Assert.Null(editor.EditValue(null, host, ChartIntervals.Degrees10));
        }

        [Flags]
        enum Sides { None = 0, Left = 1, Right = 2 }

        [Fact]
        public void FlagCheckedListBox_ZeroItemStandsForNoBits()
        {
            FlagCheckedListBox list = new FlagCheckedListBox();
            // Items are None, Left and Right, so Left | Right checks indices 1 and 2.
            list.Enum = Sides.Left | Sides.Right;
            Assert.Equal(new[] { 1, 2 }, list.CheckedIndices.Cast<int>());

            // Checking the zero item clears every bit, leaving only None checked.
            list.SetItemChecked(0, true);
            Assert.Equal(new[] { 0 }, list.CheckedIndices.Cast<int>());
            Assert.Equal(Sides.None, list.Enum);

            // Checking Right unchecks None, so Enum becomes Right alone.
            list.SetItemChecked(2, true);
            Assert.Equal(new[] { 2 }, list.CheckedIndices.Cast<int>());
            Assert.Equal(Sides.Right, list.Enum);
        }
    }
}
