/*
 * Hosts each control on a real shown form, pumps the message loop, and checks the pixels drawn
 * with DrawToBitmap or the events raised. Host, Draw, Pump, Dark and Ink are the shared helpers.
 * Ink reduces a bitmap to the bounding box of its near-black pixels, so text placement can be
 * tested without knowing the font. Timing tests poll with Pump up to a deadline instead of
 * sleeping a fixed time. Small subclasses reach protected mouse handlers or record animation
 * callbacks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ALSAZO.GUI;
using Xunit;

namespace ALSAZO.Tests
{
    public class ControlTests
    {
        static Form Host(params Control[] controls)
        {
            Form form = new Form();
            form.ClientSize = new Size(400, 300);
            form.Controls.AddRange(controls);
            form.Show();
            // DoEvents lets the form handle its pending creation and paint messages before the
            // test inspects the control.
            Application.DoEvents();
            return form;
        }

        static Bitmap Draw(Control control)
        {
            Bitmap bitmap = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bitmap, new Rectangle(0, 0, control.Width, control.Height));
            return bitmap;
        }

        /// <summary>
        /// Runs the message loop in 5 ms steps until done is true or time runs out; it never fails
        /// by itself, so callers assert afterwards.
        /// </summary>
        static void Pump(Func<bool> done, int milliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        static bool Dark(Color c)
        {
            // Near black means the channel sum is under 200 of a possible 765.
            return c.R + c.G + c.B < 200;
        }

        // The bounding box of the dark pixels
        static Rectangle Ink(Bitmap bitmap)
        {
            int left = int.MaxValue, top = int.MaxValue, right = -1, bottom = -1;
            for (int x = 0; x < bitmap.Width; x++)
                for (int y = 0; y < bitmap.Height; y++)
                    if (Dark(bitmap.GetPixel(x, y)))
                    {
                        left = System.Math.Min(left, x); right = System.Math.Max(right, x);
                        top = System.Math.Min(top, y); bottom = System.Math.Max(bottom, y);
                    }
            // Returns Rectangle.Empty when no pixel is dark; otherwise right and bottom are
            // exclusive, hence the +1.
            return right < 0 ? Rectangle.Empty : Rectangle.FromLTRB(left, top, right + 1, bottom + 1);
        }

        [Fact]
        public void ColorSpectrumLegend_DrawsTheBarWithLabelsAndRepaintsOnChange()
        {
            ColorSpectrum spectrum = new ColorSpectrum();
            spectrum.ChangeMinMaxWithoutEvent(-30, 0);
            ColorSpectrumLegend legend = new ColorSpectrumLegend();
            legend.Size = new Size(80, 220);
            legend.ColorSpectrum = spectrum;
            legend.Unit = "dB";
            using (Form form = Host(legend))
            using (Bitmap bitmap = new Bitmap(80, 220))
            {
                // The legend is drawn straight into a white bitmap rather than through its own
                // paint, so the size passed in decides the layout.
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    legend.DrawColorSpectrum(g, 80, 220);
                }
                // the bar: dark red at the top (max), dark blue at the bottom (min)
                int barX = Enumerable.Range(0, 80).First(x => { Color c = bitmap.GetPixel(x, 110); return c.B - c.R > 100 || c.G - c.R > 100; }) + 3;
                List<Color> bar = Enumerable.Range(0, 220).Select(y => bitmap.GetPixel(barX, y)).ToList();
                Assert.Contains(bar, c => c.R > 100 && c.G < 30 && c.B < 30);
                Assert.Contains(bar, c => c.B > 100 && c.R < 30 && c.G < 30);
                Assert.True(bar.FindIndex(c => c.R > 100 && c.G < 30) < bar.FindIndex(c => c.B > 100 && c.R < 30));
                // tick labels to the left of the bar
                Assert.True(Ink(bitmap.Clone(new Rectangle(0, 0, barX - 8, 200), bitmap.PixelFormat)).Height > 100);
                // only as high as the unit and a label: no room for a bar, and no failure
                int low = Static.GetStringHeight("dB", legend.Font) + Static.GetStringHeight("Min", legend.Font);
                using (Graphics g = Graphics.FromImage(bitmap))
                    Assert.Null(Record.Exception(() => legend.DrawColorSpectrum(g, 80, low)));

                int invalidated = 0;
                legend.Invalidated += delegate { invalidated++; };
                // Setting MaxValue through the property, unlike ChangeMinMaxWithoutEvent, must
                // make the bound legend invalidate itself.
                spectrum.MaxValue = 10;
                Assert.True(invalidated > 0);
            }
        }

        [Fact]
        public void DualProgressBar_PaintsBothScalesWithinTheirRanges()
        {
            DualProgressBar bar = new DualProgressBar();
            // A 152-pixel bar leaves the 150 pixels of scale that the arithmetic below uses;
            // Value2 at 125 is a quarter of its 100..200 range.
            bar.Size = new Size(152, 20);
            bar.Value1 = 50;
            bar.MinValue2 = 100;
            bar.MaxValue2 = 200;
            bar.Value2 = 125;
            using (Form form = Host(bar))
            using (Bitmap bitmap = Draw(bar))
            {
                // Value1: 150 * 50 / 100 = 75 px of Color1, inset by the gap
                Assert.Equal(Color.DarkGreen.ToArgb(), bitmap.GetPixel(74, 10).ToArgb());
                // Row 0 stays white at x 74 because Value1's fill is inset from the edge, and x 76
                // lies past its 75 pixels.
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(74, 0).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(76, 10).ToArgb());
                // Value2: 150 * 25 / 100 = 37 px of Color2 at full height
                Assert.Equal(Color.LightGreen.ToArgb(), bitmap.GetPixel(36, 0).ToArgb());
                // x 38 lies past the 37 pixels of Color2.
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(38, 0).ToArgb());
            }
        }

        /// <summary>
        /// Exposes the protected mouse handlers so clicks and moves can be sent without a real
        /// pointer.
        /// </summary>
        class ClickableSlider : OpacitySlider
        {
            public void ClickAt(int x, int y) { OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
            public void Drag(MouseButtons button, int x, int y) { OnMouseMove(new MouseEventArgs(button, 0, x, y, 0)); }
        }

        [Fact]
        public void OpacitySlider_TakesItsValueFromClicksAndDrags()
        {
            ClickableSlider slider = new ClickableSlider();
            slider.Size = new Size(201, 20);
            int changes = 0;
            slider.ValueChanged += delegate { changes++; };
            using (Form form = Host(slider))
            {
                // On a 201-pixel width the scale spans 200 pixels, so x 40 maps to 40 / 200 * 100
                // = 20.
                slider.ClickAt(40, 5);
                Assert.Equal(20, slider.Value);
                // A move with no button held leaves the value alone; only left-button drags change
                // it.
                slider.Drag(MouseButtons.None, 100, 5);
                Assert.Equal(20, slider.Value);
                // Drags past either end clamp to 100 and 0.
                slider.Drag(MouseButtons.Left, 500, 5);
                Assert.Equal(100, slider.Value);
                slider.Drag(MouseButtons.Left, -50, 5);
                Assert.Equal(0, slider.Value);
                // Three changes: the click and the two clamped drags, while the buttonless move
                // raised none.
                Assert.Equal(3, changes);

                slider.Show_Horizontally = false;
                slider.Height = 101;
                // Vertical at height 101, y 25 gives 75, so the scale runs from 100 at the top to
                // 0 at the bottom.
                slider.ClickAt(5, 25);
                Assert.Equal(75, slider.Value);
            }
        }

        [Fact]
        public void RotatedLabel_DrawsVerticalTextAtEachAlignment()
        {
            RotatedLabel label = new RotatedLabel();
            label.Text = "Rotated";
            label.Size = new Size(60, 120);
            label.BackColor = Color.White;
            using (Form form = Host(label))
            {
                // Both vertical directions are drawn at all nine ContentAlignment values, and the
                // ink box is checked each time.
                foreach (TextDirection direction in new[] { TextDirection.Vertical, TextDirection.VerticalFromBottom })
                    foreach (ContentAlignment align in Enum.GetValues(typeof(ContentAlignment)))
                    {
                        label.TextDirection = direction;
                        label.TextAlign = align;
                        Rectangle ink;
                        using (Bitmap bitmap = Draw(label))
                            ink = Ink(bitmap);
                        string name = align.ToString();
                        string at = direction + " " + name + " " + ink;
                        // Ink more than twice as tall as it is wide shows the text really turned
                        // vertical.
                        Assert.True(ink.Height > 2 * ink.Width, at);
                        Assert.True(ink.Left >= 0 && ink.Right <= 60 && ink.Top >= 0 && ink.Bottom <= 120, at);
                        if (name.StartsWith("Top")) Assert.True(ink.Top < 10, at);
                        if (name.StartsWith("Bottom")) Assert.True(ink.Bottom > 110, at);
                        // Top plus bottom within 12 of 120 puts the ink's centre within 6 pixels
                        // of the middle.
                        if (name.StartsWith("Middle")) Assert.True(System.Math.Abs(ink.Top + ink.Bottom - 120) < 12, at);
                        if (name.EndsWith("Left")) Assert.True(ink.Left < 8, at);
                        if (name.EndsWith("Right")) Assert.True(ink.Right > 52, at);
                        if (name.EndsWith("Center")) Assert.True(System.Math.Abs(ink.Left + ink.Right - 60) < 8, at);
                    }

                // With Autosize on, the height follows the text's horizontal measured width,
                // within 10 pixels.
                label.Autosize = true;
                Assert.InRange(label.Height, 20, 100);
                Assert.InRange(label.Height - TextRenderer.MeasureText("Rotated", label.Font).Width, -10, 10);
            }
        }

        [Fact]
        public void SmallButton_SizesByButtonSizeAndDrawsItsIcon()
        {
            SmallButton button = new SmallButton();
            using (Form form = Host(button))
            {
                // A new button is 10 by 10. Size depends on both content and ButtonSize: Cross at
                // Medium is 14, while Plus is 9 at Small and 11 at Medium.
                Assert.Equal(new Size(10, 10), button.Size);
                button.ButtonContent = SmallButtonContent.Cross;
                button.ButtonSize = SmallButtonSize.Medium;
                Assert.Equal(new Size(14, 14), button.Size);
                using (Bitmap bitmap = Draw(button))
                {
                    // The cross's ends at (3,3) and (10,3) are black, and the gap between them at
                    // (6,3) stays white.
                    Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(3, 3).ToArgb());
                    Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(10, 3).ToArgb());
                    Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(6, 3).ToArgb());
                }

                button.ButtonContent = SmallButtonContent.Plus;
                button.ButtonSize = SmallButtonSize.Small;
                Assert.Equal(new Size(9, 9), button.Size);
                button.ButtonSize = SmallButtonSize.Medium;
                Assert.Equal(new Size(11, 11), button.Size);
                // MaximumSize stays at the current size, so the larger value is not kept.
                button.MaximumSize = new Size(50, 50);
                Assert.Equal(new Size(11, 11), button.MaximumSize);
                button.ButtonContent = SmallButtonContent.Cross;
                Assert.Equal(new Size(14, 14), button.Size);
            }
        }

        [Fact]
        public void TransparentPanel_ShowsItsParentThrough()
        {
            TransparentPanel panel = new TransparentPanel();
            panel.SetBounds(10, 10, 50, 50);
            using (Form form = Host(panel))
            {
                // The form's colour changes after hosting, and the panel still shows the new red
                // at (35,35), inside its 10..60 bounds.
                form.BackColor = Color.Red;
                Assert.Equal(Color.Transparent, panel.BackColor);
                using (Bitmap bitmap = Draw(form))
                    Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(35, 35).ToArgb());
            }
        }

        [Fact]
        public void VerticallyAutosizingLabel_GrowsToTheWrappedText()
        {
            VerticallyAutosizingLabel label = new VerticallyAutosizingLabel();
            label.Width = 100;
            label.Text = "one";
            using (Form form = Host(label))
            {
                label.AutoVSize = true;
                int oneLine = label.Height;
                label.Text = "a much longer text that has to wrap over several lines of this label";
                // The wrapped text must make the label taller than twice its one-line height minus
                // 10.
                Assert.True(label.Height > 2 * (oneLine - 10), label.Height + " after " + oneLine);
                label.Text = "one\r\ntwo\r\nthree";
                Assert.True(label.Height > oneLine);
            }
        }

        [Fact]
        public void ListViewWithTimer_HoldsTheFirstEmptySelection()
        {
            ListViewWithTimer list = new ListViewWithTimer();
            list.Items.Add("a");
            list.Items.Add("b");
            int raised = 0;
            list.SelectedIndexChanged += delegate { raised++; };
            using (Form form = Host(list))
            {
                // Selecting raises the event at once; the following deselection is held back, so
                // the count stays 1 until Pump lets the timer raise it.
                list.Items[0].Selected = true;
                Assert.Equal(1, raised);
                list.Items[0].Selected = false;
                Assert.Equal(1, raised);
                Pump(() => raised == 2, 3000);
                Assert.Equal(2, raised);
            }
        }

        class Recording : CurtainAnimation
        {
            /// <summary>
            /// Each callback is recorded as text so the call order can be compared as one array.
            /// </summary>
            public List<string> Calls = new List<string>();
            public void Start(Curtain curtain) { Calls.Add("start"); }
            public void Step(Curtain curtain, int current, int total) { Calls.Add(current + "/" + total); }
            public void End(Curtain curtain) { Calls.Add("end"); }
        }

        [Fact]
        public void Curtain_FadeInStepsOpacityDownToZero()
        {
            using (Curtain curtain = new Curtain())
            {
                List<double> seen = new List<double>();
                curtain.FadeIn();
                // Opacity is sampled on every pump; the fade must pass through 1 and 0.5 and end
                // at 0.
                Pump(() => { seen.Add(curtain.Opacity); return seen.Contains(1.0) && curtain.Opacity == 0; }, 3000);
                Assert.Contains(1.0, seen);
                Assert.Contains(0.5, seen);
                Assert.Equal(0, curtain.Opacity);

                Recording animation = new Recording();
                curtain.Display(animation);
                // Waits for the last step, then pumps 150 ms more to catch any call made after it.
                Pump(() => animation.Calls.Contains("6/6"), 3000);
                Pump(() => false, 150);
                // Six steps from 0/6 to 5/6, then End, then a final 6/6 step after End.
                Assert.Equal(new[] { "start", "0/6", "1/6", "2/6", "3/6", "4/6", "5/6", "end", "6/6" }, animation.Calls);
            }
        }

        [Fact]
        public void Curtain_HideCurtainStopsTheAnimation()
        {
            using (Curtain curtain = new Curtain())
            {
                Recording animation = new Recording();
                curtain.Display(animation);
                Pump(() => animation.Calls.Count > 2, 3000);
                // Once HideCurtain is called, no further callbacks arrive: the count taken right
                // after it is unchanged 200 ms later, and opacity is 0.
                curtain.HideCurtain();
                int calls = animation.Calls.Count;
                Pump(() => false, 200);
                Assert.Equal(calls, animation.Calls.Count);
                Assert.Equal(0, curtain.Opacity);

                // hides on its first frame, long before the animation's end
                curtain.AnimatationLength = 10000;
                // With a 10-second length and HideCurtain as the animation, the curtain is still
                // visible right after Display and must hide within the 3-second pump.
                curtain.Show();
                curtain.Display(new HideCurtain());
                Assert.True(curtain.Visible);
                Pump(() => !curtain.Visible, 3000);
                Assert.False(curtain.Visible);
            }
        }
    }
}
