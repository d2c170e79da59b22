using System;
using System.Drawing;

namespace ALSAZO.GUI.RGBHSL
{
    public class RGB
    {
        public decimal R, G, B;

        /// <summary>
        /// Returns Color-object from any RGB-value (0-1)
        /// </summary>
        /// <returns></returns>
        public Color ToColor()
        {
            // alles im Wertebereich 0 .. 255:
            int rquer = (int)Math.Round(R * 255);
            int gquer = (int)Math.Round(G * 255);
            int bquer = (int)Math.Round(B * 255);

            // Each channel is scaled from 0..1 to 0..255, e.g. 0.5 gives 128 (banker's rounding of
            // 127.5). Values outside 0..1 make FromArgb throw.
            return Color.FromArgb(255, rquer, gquer, bquer);
        }
    }
}
