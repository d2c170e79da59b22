/*
 * Carries the start, end, screen anchor and number-formatting settings of an axis as settable
 * properties. Every constructor ends in the ten-argument one, and the parameterless form gives 0
 * to 10 anchored on both sides.
 */
using System.ComponentModel;
using System.Windows.Forms;
using ALSAZO.GUI.DesignTime;

namespace ALSAZO.GUI
{
    /// <summary>
    /// Value range of an axis and how its values are shown, edited in the property grid through
    /// AxisValuesConverter.
    /// </summary>
    [TypeConverter(typeof(AxisValuesConverter))]
    public class AxisValues
    {
        public AxisValues() : this(0.0f, 10.0f, AnchorStyles.Left | AnchorStyles.Right) { }

        public AxisValues(float start, float end, AnchorStyles anchor)
            : this(start, end, anchor, "", "", "", 0, 0, 0, false) { }

        public AxisValues(float start, float end, AnchorStyles anchor, string tag, string format, string unit,
            int decimals, int largeDecimals, int fullBitLength, bool signedMode)
        {
            Start = start;
            End = end;
            Anchor = anchor;
            Tag = tag;
            Format = format;
            Unit = unit;
            Decimals = decimals;
            LargeDecimals = largeDecimals;
            FullBitLength = fullBitLength;
            SignedMode = signedMode;
        }

        public float Start { get; set; }
        public float End { get; set; }
        /// <summary>
        /// AnchorStyles is a flags enum, so Left | Right, as in the default, anchors both sides.
        /// </summary>
        public AnchorStyles Anchor { get; set; }
        public string Tag { get; set; }
        public string Format { get; set; }
        public string Unit { get; set; }
        public int Decimals { get; set; }
        public int LargeDecimals { get; set; }
        public int FullBitLength { get; set; }
        public bool SignedMode { get; set; }

        /// <summary>
        /// "start:end", the text AxisValuesConverter.ConvertFrom reads back.
        /// </summary>
        public override string ToString()
        {
            // The current culture formats both floats, so the demo's -30 and 0 become "-30:0";
            // nothing keeps Start below End.
            return Start + ":" + End;
        }
    }
}
