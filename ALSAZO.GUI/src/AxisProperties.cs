/*
 * Holds the range and label settings of one chart axis as plain settable properties. Every
 * constructor chains into the twelve-argument one, and the parameterless form gives a 0..10 axis.
 * No check ties Min to Max or limits the font values.
 */
using System.ComponentModel;
using System.Drawing;
using ALSAZO.GUI.DesignTime;

namespace ALSAZO.GUI
{
    /// <summary>
    /// Range and look of a chart axis, edited in the property grid through AxisPropertiesConverter.
    /// </summary>
    [TypeConverter(typeof(AxisPropertiesConverter))]
    public class AxisProperties
    {
        public AxisProperties() : this(0, 10) { }

        public AxisProperties(float min, float max)
            : this(min, max, "", "", "", Color.Black, AxisEnlarge.None, "Microsoft Sans Serif", 8, 0, 0, false) { }

        public AxisProperties(float min, float max, string title, string unit, string numberFormat, Color labelFontColor,
            AxisEnlarge enlarge, string fontFamilyName, int fontSize, int minPx, int fontStyle, bool invisible)
        {
            Min = min;
            Max = max;
            Title = title;
            Unit = unit;
            NumberFormat = numberFormat;
            LabelFontColor = labelFontColor;
            Enlarge = enlarge;
            FontFamilyName = fontFamilyName;
            FontSize = fontSize;
            MinPx = minPx;
            // FontStyle is stored as a raw int, so any bit combination is accepted unchecked.
            FontStyle = fontStyle;
            Invisible = invisible;
        }

        public float Min { get; set; }
        public float Max { get; set; }
        public string Title { get; set; }
        public string Unit { get; set; }
        public string NumberFormat { get; set; }
        public Color LabelFontColor { get; set; }
        public AxisEnlarge Enlarge { get; set; }
        public string FontFamilyName { get; set; }
        public int FontSize { get; set; }
        public int MinPx { get; set; }
        public int FontStyle { get; set; }
        public bool Invisible { get; set; }

        /// <summary>
        /// "min; max", the text AxisPropertiesConverter.ConvertFrom reads back.
        /// </summary>
        public override string ToString()
        {
            // The floats are formatted in the current culture, so 0 and 350 give "0; 350", while
            // 2.5 can become "2,5" under a comma-decimal culture.
            return Min + "; " + Max;
        }
    }
}
