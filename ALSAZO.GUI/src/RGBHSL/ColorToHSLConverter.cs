/*
 * Converts a Color to hue, saturation and lightness. The channels are scaled to decimals in 0..1,
 * lightness is the mean of the largest and smallest channel, and hue and saturation come from
 * their difference. For a grey, where that difference is zero, only L is set, and H and S keep
 * their default of 0.
 */
using System;
using System.Drawing;

namespace ALSAZO.GUI.RGBHSL
{
    public class ColorToHSLConverter
    {
        public HSL ToHSL(Color from)
        {
            HSL hsl = new HSL();

            RGB rgb = ToRelative(from);

            decimal max = Math.Max(Math.Max(rgb.R, rgb.G), rgb.B);
            decimal min = Math.Min(Math.Min(rgb.R, rgb.G), rgb.B);

            decimal diff = max - min;

            /* Calculate Lightness */
            hsl.L = Lightness(max, min);

            /* Zero division check */
            if (diff == 0)
            {
                return hsl;
            }

            /* Calculate Hue */
            hsl.H = Hue(rgb, max, diff);
            /* Calculate Saturation */
            hsl.S = Saturation(hsl.L, diff);

            return hsl;
        }

        private RGB ToRelative(Color from)
        {
            RGB rgb = new RGB();
            rgb.R = (decimal)from.R / 255;
            rgb.G = (decimal)from.G / 255;
            rgb.B = (decimal)from.B / 255;

            return rgb;
        }

        private decimal Lightness(decimal max, decimal min)
        {
            return (max + min) / 2;
        }

        private decimal Hue(RGB rgb, decimal max, decimal diff)
        {
            decimal hue;

            if (rgb.R == max)
            {
                hue = (rgb.G - rgb.B) / diff;
            }
            else
            {
                if (rgb.G == max)
                {
                    hue = ((rgb.B - rgb.R) / diff) + 2;
                }
                else
                {
                    hue = ((rgb.R - rgb.G) / diff) + 4;
                }
            }

            // Adding 6 before the modulo brings a negative sector into range: for red 1, green 0,
            // blue 0.5, hue is -0.5, then 5.5, then 330 degrees.
            return 60 * (((hue + 6) % 6));
        }

        private decimal Saturation(decimal lightness, decimal diff)
        {
            // For the same colour, L is 0.5 and diff is 1, so S = 1 / (2 * 0.5) = 1.
            if (lightness <= 0.5M)
            {
                return diff / (2 * lightness);
            }

            return diff / (2 - 2 * lightness);
        }
    }
}
