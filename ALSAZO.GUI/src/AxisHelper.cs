/*
 * Works out the tick marks and labels for one chart axis, either evenly spaced or picked from a
 * caller-supplied list, and how wide the axis label area must be. The work is done lazily in
 * Layout, which runs only while the dirty flag is set. The constructor and the Horizontal, C_Min
 * and C_Max setters set that flag, and each public getter calls Layout before it reads the cached
 * ticks, ticks_new or rect_width. Label fit is checked by measuring each label string through
 * Static and comparing the gaps between pixel positions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ALSAZO.GUI {
    class AxisHelper {
        // Parameters for layout:
        string format;      // eg:  order of magnitude (eg  "x 10^3")
        string content_pre;  // eg:  "Charge = "
        string content_post;  // eg:  "C"  or " $"
        int max_width;      // length of axis in pixels
        float c_min;        // chart min (either y or x)
        float c_max;        // chart max
        Font font;          // font of axis labels
        ChartTick[] ticks;  // arrray of ticks on axis
        /// <summary>
        /// When null or empty, Layout generates evenly spaced ticks; otherwise it picks from this
        /// list by priority.
        /// </summary>
        List<ChartTick> ticks_all; // all ticks that have been defined 
        List<ChartTick> ticks_new; // used for exact axis ticks
        /// <summary>
        /// Layout recomputes only while this is true, so any change to a layout input must set it
        /// or the cached ticks stay stale.
        /// </summary>
        bool dirty = true;
        int rect_width;
        bool horizontal = true;
        // Parameters for design:
        public int tick_soft_length_px = 8; // minimum gap between tick labels

        public AxisHelper(bool h, int chart_length, float chart_min, float chart_max, Font axis_font, string pre, string post, string ffix, List<ChartTick> specTicks) {
            horizontal = h;
            max_width = chart_length;
            c_min = chart_min;
            c_max = chart_max;
            font = axis_font;
            ticks_all = specTicks;
            dirty = true;
            format = ffix;
            content_pre = pre;
            content_post = post;
        }

        /// <summary>
        /// Passing null for the tick list selects evenly spaced ticks.
        /// </summary>
        public AxisHelper(bool h, int chart_length, float chart_min, float chart_max, Font axis_font, string pre, string post, string ffix) : this(h, chart_length, chart_min, chart_max, axis_font, pre, post, ffix, null) { }

        public bool Horizontal {
            get {
                return horizontal;
            }
            set {
                // Only a real change marks the layout dirty, so setting the same value again keeps
                // the cached result.
                if (horizontal != value) {
                    horizontal = value;
                    dirty = true;
                }
            }
        }
        public float C_Min {
            get {
                return c_min;
            }
            set {
                if (c_min != value) {
                    c_min = value;
                    dirty = true;
                }
            }
        }
        public float C_Max {
            get {
                return c_max;
            }
            set {
                if (c_max != value) {
                    c_max = value;
                    dirty = true;
                }
            }
        }

        // STATE FUNCTIONS //////////////////
        void Layout() {
            // Repeat calls from the getters reuse the last result until an input changes.
            if (!dirty)
                return;
            // A vertical axis with a format suffix starts at that suffix's width; the loop below
            // then widens rect_width to the widest tick label.
            if (!horizontal && format != "") {
                rect_width = Static.MeasureStringWidth(content_pre + format + content_post, font);
            } else {
                rect_width = 0;
            }

            if (ticks_all == null || ticks_all.Count == 0) { // use uniform spacing
                // Each divisor gives a candidate spacing of mult / step, from fine (mult/20) to
                // coarse (mult*10).
                float[] tsteps = new float[] { 20f, 10f, 5f, 4f, 2.5f, 2f, 1f, 0.5f, 0.4f, 0.25f, 0.2f, 0.1f };
                // The range 0..350 gives floor(log10 350) = 2, so mult = 100 and the candidate
                // spacings run 5, 10, 20, 25, 40, 50, 100 and so on.
                double logrng = Math.Floor(Math.Log10(c_max - c_min));
                double mult = Math.Pow(10, logrng);
                string disp_fmt = "";
                bool allfit = true;
                int disp_min = 0;
                int disp_max = 0;
                double disp_offset = 0;
                double t_spacing = 1;
                // The finest spacing whose labels all fit wins; if none fit, the loop ends on the
                // last, coarsest spacing.
                for (int ind = 0; ind < tsteps.Length; ind++) {
                    t_spacing = mult / tsteps[ind];
                    disp_max = (int)Math.Floor(c_max / t_spacing);
                    disp_min = (int)Math.Ceiling(c_min / t_spacing);
                    // Zero or one multiple of the spacing lies in range, so the label span is
                    // widened by one step on each side.
                    if (disp_min >= disp_max) {
                        disp_offset = mult / tsteps[ind - 1];
                        disp_max = (int)Math.Floor(c_max / t_spacing) + 1;
                        disp_min = (int)Math.Ceiling(c_min / t_spacing) - 1;
                    }
                    // Decimal places follow the spacing: 0.5 gives floor(log10 0.5) = -1, so one
                    // place and labels such as 0.5, 1.0.
                    int prec = (int)Math.Max(0, -Math.Floor(Math.Log10(t_spacing)));
                    // These divisors give spacings with one more significant digit; with mult = 1
                    // and divisor 4 the spacing is 0.25, so the base precision of 1 becomes 2 and
                    // labels read 0.25, 0.50.
                    if ((tsteps[ind] == 4f) || (tsteps[ind] == 0.4f))
                        prec += 1; // hack to get 4 to display as 4.0 not 4
                    disp_fmt = "{0:F" + prec + "}";
                    Size t = Static.MeasureString(content_pre + string.Format(disp_fmt, disp_min * t_spacing + disp_offset) + content_post, font);

                    int t_start = horizontal ? t.Width : t.Height;
                    int px_pos = CalcTickPxPos(disp_min * t_spacing + disp_offset);
                    allfit = true;
                    for (int disp = (disp_min + 1); disp <= disp_max; disp++) {
                        Size v = Static.MeasureString(content_pre + string.Format(disp_fmt, disp * t_spacing + disp_offset) + content_post, font);
                        int v_width = horizontal ? v.Width : v.Height;
                        int v_pxpos = CalcTickPxPos(disp * t_spacing + disp_offset);
                        // Neighbouring labels need a centre gap of at least half their combined
                        // extent plus tick_soft_length_px. Example: two 20 px labels need 28 px,
                        // so 50-unit spacing on a 300 px axis over 0..350 (about 43 px) fits.
                        if (Math.Abs(v_pxpos - px_pos) < (t_start + v_width) / 2 + tick_soft_length_px) {
                            allfit = false;
                            break;
                        }
                        t_start = v_width;
                        px_pos = v_pxpos;
                    }
                    if (allfit) break;
                }
                ticks = new ChartTick[disp_max - disp_min + 1];
                for (int tk = disp_min; tk <= disp_max; tk++) {
                    double tk_value = (tk * t_spacing) + disp_offset;
                    string tk_text = string.Format(disp_fmt, tk_value);
                    rect_width = Math.Max(rect_width, Static.MeasureStringWidth(content_pre + tk_text + content_post, font));
                    ticks[tk - disp_min] = new ChartTick(tk_value, tk_text);
                    ticks[tk - disp_min].Length = TickLength.Long;
                }

                // The first count whose label gap exceeds three pixels per part wins: above 30 px
                // gives 10 parts, above 12 px gives 4, above 6 px gives 2.
                int[] smallzoom = { 10, 4, 2 }; // eg:  -10:+10   -5:+5  -3:+3
                double len = (ticks[ticks.Length - 1].Value - ticks[0].Value) / (ticks.Length - 1);
                // Pixel distance between labelled ticks, from their average value spacing.
                int divide = (int)Math.Floor(len * max_width / (c_max - c_min));
                int subdivide = 0;
                for (int k = 0; k < smallzoom.Length; k++)
                    if (divide > 3 * smallzoom[k]) {
                        subdivide = smallzoom[k];
                        break;
                    }
                // When labels are 6 px or less apart, subdivide stays 0, step becomes infinite and
                // the loop below adds no exact ticks.
                double step = len / subdivide;
                // Starting one label spacing below the first label lets subdivisions before it
                // appear; lcount == subdivide lands on ticks[0].
                double x = ticks[0].Value - len;
                double tpos = x;
                int lcount = 0;

                ticks_new = new List<ChartTick>();

                while (tpos <= c_max) {
                    lcount += 1;
                    tpos = x + lcount * step;
                    if (tpos <= c_max && tpos >= c_min) {
                        ChartTick ntk = new ChartTick(tpos, "");
                        // With 10 parts, every 5th tick is Medium and every 10th is Long; with 2
                        // parts every odd tick is Medium.
                        if (lcount % (subdivide / 2) == 0)
                            if (lcount % (subdivide) == 0)
                                ntk.Length = TickLength.Long;
                            else
                                ntk.Length = TickLength.Medium;
                        ticks_new.Add(ntk);
                    }
                    if (tpos > c_max)
                        break;
                }
            } else { // use special-tick spacing
                List<ChartTick> candidates = new List<ChartTick>();
                TickPriorities chosen = TickPriorities.Lowest;
                ticks = null;
                // Priorities are tried in the enum's value order, and the first whose tick set
                // fits is chosen. Fit compares neighbours in list order, so it only holds if
                // ticks_all is sorted along the axis.
                foreach (TickPriorities prio in Enum.GetValues(typeof(TickPriorities))) {
                    candidates.Clear();
                    for (int i = 0; i < ticks_all.Count; i++) {
                        // A tick qualifies when its Priority flags contain every bit of prio.
                        if ((ticks_all[i].Priority & prio) == prio)
                            candidates.Add(ticks_all[i]);
                    }
                    if (candidates.Count > 0) {
                        Size first = Static.MeasureString(content_pre + candidates[0].Text + content_post, font);
                        int t_start = horizontal ? first.Width : first.Height;
                        int px_pos = CalcTickPxPos(candidates[0].Value);
                        bool allfit = true;
                        for (int c = 1; c < candidates.Count; c++) {
                            Size v = Static.MeasureString(content_pre + candidates[c].Text + content_post, font);
                            int v_width = horizontal ? v.Width : v.Height;
                            int v_pxpos = CalcTickPxPos(candidates[c].Value);
                            if (Math.Abs(v_pxpos - px_pos) < (t_start + v_width) / 2 + tick_soft_length_px) {
                                allfit = false;
                                break;
                            }
                            px_pos = v_pxpos;
                            t_start = v_width;
                        }
                        if (allfit) {
                            chosen = prio;
                            ticks = candidates.ToArray();
                            break;
                        }
                    }
                }
                // The second pass sorts every supplied tick into labelled Long, unlabelled Medium
                // or Short by the chosen priority. All of them go into ticks_new, but only the
                // Long and Medium ones go into ticks.
                candidates.Clear();
                ticks_new = new List<ChartTick>();
                for (int i = 0; i < ticks_all.Count; i++) {
                    ChartTick tk = ticks_all[i];
                    if ((ticks_all[i].Priority & chosen) == chosen) {
                        tk.Length = TickLength.Long;
                        candidates.Add(ticks_all[i]);
                        rect_width = Math.Max(rect_width, Static.MeasureStringWidth(content_pre + ticks_all[i].Text + content_post, font));
                    } else if ((ticks_all[i].MinorPriority & chosen) == chosen) {
                        tk.Length = TickLength.Medium;
                        ChartTick unlabeled = ticks_all[i];
                        unlabeled.Text = "";
                        candidates.Add(unlabeled);
                    } else {
                        tk.Length = TickLength.Short;
                    }
                    ticks_new.Add(tk);
                }
                // Replaces the array set during the search, so ticks also holds the unlabelled
                // Medium entries.
                ticks = candidates.ToArray();
            }
            dirty = false;
        }
        int CalcTickPxPos(double value) {
            // Linear map from value to pixels: with range 0..350 on 300 px, 50 maps to
            // round(42.86) = 43.
            return (int)Math.Round((value - c_min) * max_width / (c_max - c_min));
        }
        public ChartTick[] GetChartTicks() {
            Layout();
            return ticks;
        }
        public ChartTick[] GetChartTicksExact() {
            Layout();
            if (ticks_new != null)
                return ticks_new.ToArray();
            return null;
        }
        /// <summary>
        /// Widest label text, or the vertical-axis format width if that is larger.
        /// </summary>
        public int GetAxisRectWidth() {
            Layout();
            return rect_width;
        }
    }
}
