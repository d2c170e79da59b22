using System;
using System.Drawing;

namespace ALSAZO.GUI {
    /// <summary>
    /// Text measuring and the string formats the controls draw with.
    /// </summary>
    internal static class Static {
        static readonly Graphics measureGraphics = Graphics.FromImage(new Bitmap(1, 1));

        /// <summary>
        /// Size of the text in whole pixels, rounded up.
        /// </summary>
        public static Size MeasureString(this string text, Font font) {
            lock (measureGraphics) {
                return Size.Ceiling(measureGraphics.MeasureString(text, font));
            }
        }

        public static int MeasureStringWidth(string text, Font font) {
            return MeasureString(text, font).Width;
        }

        public static int GetStringHeight(string text, Font font) {
            return MeasureString(text, font).Height;
        }

        static StringFormat Format(StringAlignment alignment, StringAlignment lineAlignment) {
            StringFormat format = new StringFormat();
            format.Alignment = alignment;
            format.LineAlignment = lineAlignment;
            return format;
        }

        // Named by Alignment, then LineAlignment. RotatedLabel turns the text about its anchor
        // point, so both are taken in the text's own frame: along the line, then across it.
        public static readonly StringFormat centerCenter = Format(StringAlignment.Center, StringAlignment.Center);
        public static readonly StringFormat nearCenter = Format(StringAlignment.Near, StringAlignment.Center);
        public static readonly StringFormat farCenter = Format(StringAlignment.Far, StringAlignment.Center);
        public static readonly StringFormat nearNear = Format(StringAlignment.Near, StringAlignment.Near);
        public static readonly StringFormat farFar = Format(StringAlignment.Far, StringAlignment.Far);
        public static readonly StringFormat nearFar = Format(StringAlignment.Near, StringAlignment.Far);
        public static readonly StringFormat farNear = Format(StringAlignment.Far, StringAlignment.Near);
        public static readonly StringFormat centerNear = Format(StringAlignment.Center, StringAlignment.Near);
        public static readonly StringFormat centerFar = Format(StringAlignment.Center, StringAlignment.Far);

        /// <summary>
        /// Centred on the point, ending at it: the legend's unit sits above the bottom edge.
        /// </summary>
        public static readonly StringFormat centerFarNoWrap = NoWrap(Format(StringAlignment.Center, StringAlignment.Far));
        /// <summary>
        /// Ending at the point and centred on it vertically: a tick label left of its tick.
        /// </summary>
        public static readonly StringFormat farCenterNoWrap = NoWrap(Format(StringAlignment.Far, StringAlignment.Center));

        static StringFormat NoWrap(StringFormat format) {
            format.FormatFlags |= StringFormatFlags.NoWrap;
            return format;
        }
    }
}
