/*
 * Draws two progress values as overlapping horizontal bars in one control. Each scale's value is
 * turned into a width in proportion to where it lies between that scale's minimum and maximum, and
 * both bars start at the left edge. One bar fills the full height behind the other, and the front
 * bar is inset by Gap at the top and bottom so the back bar stays visible around it. Every setter
 * stores a changed value and then calls OnPropertyChanged, which queues a repaint and raises
 * PropertyChanged. SecondBelow picks which scale goes behind, and Reverse only has an effect
 * together with SecondBelow.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace ALSAZO.GUI
{
    /// <summary>
    /// Progressbar with two Scales on top of each other.
    /// </summary>
    public partial class DualProgressBar : UserControl
    {
        #region Construction
        public DualProgressBar()
        {
            // UserPaint with AllPaintingInWmPaint leaves all drawing, background included, to
            // OnPaint, which fills the area white itself. Double buffering keeps the frequent
            // repaints queued by the setters from flickering.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer |
            ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            InitializeComponent();
        }

        #endregion
        #region Scale Properties

        /// <summary>
        /// Both scales start with the range 0 to 100 and the value 0, so a new control paints no
        /// bars.
        /// </summary>
        int maxValue1 = 100;
        int maxValue2 = 100;
        int minValue1 = 0;
        int minValue2 = 0;
        int value1 = 0;
        int value2 = 0;

        /// <summary>
        /// The current Value for the primary scale.
        /// </summary>
        [Category("DualProgressBar"), DefaultValue(0), Description("The current Value for the primary scale.")]
        public int Value1
        {
            get
            {
                return value1;
            }
            set
            {
                // An equal value returns early, so it causes no repaint and no event. Values are
                // stored as given and are not held inside the Min/Max range.
                if (value1 != value)
                {
                    value1 = value;
                    OnPropertyChanged("Value1");
                }
            }
        }

        /// <summary>
        /// The current Value for the secondary scale.
        /// </summary>
        [Category("DualProgressBar"), DefaultValue(0), Description("The current Value for the secondary scale.")]
        public int Value2
        {
            get
            {
                return value2;
            }
            set
            {
                if (value2 != value)
                {
                    value2 = value;
                    OnPropertyChanged("Value2");
                }
            }
        }

        /// <summary>
        /// The Maximum Value for the primary scale.
        /// </summary>
        [Category("DualProgressBar"), DefaultValue(100), Description("The Maximum Value for the primary scale.")]
        public int MaxValue1
        {
            get
            {
                return maxValue1;
            }
            set
            {
                if (maxValue1 != value)
                {
                    maxValue1 = value;
                    OnPropertyChanged("MaxValue1");
                }
            }
        }

        /// <summary>
        /// The Minimum Value for the primary scale.
        /// </summary>
        [Category("DualProgressBar"), DefaultValue(0), Description("The Minimum Value for the primary scale.")]
        public int MinValue1
        {
            get
            {
                return minValue1;
            }
            set
            {
                if (minValue1 != value)
                {
                    minValue1 = value;
                    OnPropertyChanged("MinValue1");
                }
            }
        }

        /// <summary>
        /// The Maximum Value for the secondary scale.
        /// </summary>
        [Category("DualProgressBar"), DefaultValue(100), Description("The Maximum Value for the secondary scale.")]
        public int MaxValue2
        {
            get
            {
                return maxValue2;
            }
            set
            {
                if (maxValue2 != value)
                {
                    maxValue2 = value;
                    OnPropertyChanged("MaxValue2");
                }
            }
        }

        /// <summary>
        /// The Minimum Value for the secondary scale.
        /// </summary>
        [Category("DualProgressBar"), DefaultValue(0), Description("The Minimum Value for the secondary scale.")]
        public int MinValue2
        {
            get
            {
                return minValue2;
            }
            set
            {
                if (minValue2 != value)
                {
                    minValue2 = value;
                    OnPropertyChanged("MinValue2");
                }
            }
        }

        #endregion

        #region paint Properties
        /// <summary>
        /// drawSecondBelow decides which scale is the full-height bar at the back. gap is the inset
        /// in pixels of the front bar from the top and bottom edges.
        /// </summary>
        bool drawSecondBelow = false;
        int gap = 2;
        Color borderColor = Color.Black;
        Color color1 = Color.DarkGreen;
        Color color2 = Color.LightGreen;

        public bool SecondBelow
        {
            get
            {
                return drawSecondBelow;
            }
            set
            {
                if (drawSecondBelow != value)
                {
                    drawSecondBelow = value;
                    OnPropertyChanged("SecondBelow");
                }
            }
        }

        public int Gap
        {
            get
            {
                return gap;
            }
            set
            {
                if (gap != value)
                {
                    gap = value;
                    OnPropertyChanged("Gap");
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Integer math maps each value onto the width less two pixels. With Width 150,
            // MinValue1 0, MaxValue1 100 and Value1 50, v1width is 148 * 50 / 100 = 74.
            // Multiplying before dividing keeps small ranges from truncating to zero. Each scale
            // needs its Max to differ from its Min, because their difference is the divisor.
            int v1width = (this.Width - 2) * (value1 - minValue1) / (maxValue1 - minValue1);
            int v2width = (this.Width - 2) * (value2 - minValue2) / (maxValue2 - minValue2);
            using (SolidBrush b = new SolidBrush(Color.White))
            {
                e.Graphics.FillRectangle(b, 0, 0, Width, Height);
                // The back bar spans the whole client height. Without SecondBelow it shows scale 2
                // in Color2. With SecondBelow it shows scale 1, in Color2 unless Reverse is set,
                // in which case it uses Color1, so the colours then follow the scales rather than
                // the positions.
                b.Color = drawSecondBelow && reverse ? color1 : color2;
                e.Graphics.FillRectangle(b, 0, 0, drawSecondBelow ? v1width : v2width, ClientSize.Height);
                b.Color = drawSecondBelow && reverse ? color2 : color1;
                // The front bar shows the other scale. It starts gap pixels down and is 2 * gap
                // shorter than the client: with a height of 18 and Gap 2 it runs from y 2 with
                // height 14.
                e.Graphics.FillRectangle(b, 0, gap, drawSecondBelow ? v2width : v1width, ClientSize.Height - 2 * gap);
            }
            // The border is drawn after the fill, which covers the whole control.
            if (BorderStyle == BorderStyle.FixedSingle)
            {
                ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, this.BorderColor, ButtonBorderStyle.Solid);
            }
        }

        /// <summary>
        /// The color for the border.
        /// </summary>
        public Color BorderColor
        {
            get
            {
                return borderColor;
            }
            set
            {
                if (borderColor != value)
                {
                    borderColor = value;
                    OnPropertyChanged("BorderColor");
                }
            }
        }

        /// <summary>
        /// The color for the primary value.
        /// </summary>
        public Color Color1
        {
            get
            {
                return color1;
            }
            set
            {
                if (color1 != value)
                {
                    color1 = value;
                    OnPropertyChanged("Color1");
                }
            }
        }

        /// <summary>
        /// The color for the secondary value.
        /// </summary>
        public Color Color2
        {
            get
            {
                return color2;
            }
            set
            {
                if (color2 != value)
                {
                    color2 = value;
                    OnPropertyChanged("Color2");
                }
            }
        }

        bool reverse = false;
        /// <summary>
        /// Swaps the colors of the two scales when SecondBelow is set.
        /// </summary>
        public bool Reverse
        {
            get { return reverse; }
            set
            {
                if (reverse != value)
                {
                    reverse = value;
                    OnPropertyChanged("Reverse");
                }
            }
        }

        #endregion

        #region OnPropertyChanged

        /// <summary>
        /// Every setter goes through here, so any accepted change both schedules a repaint and
        /// tells subscribers the property name.
        /// </summary>
        void OnPropertyChanged(string propertyName)
        {
            this.Invalidate();
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
