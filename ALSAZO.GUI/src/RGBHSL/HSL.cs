namespace ALSAZO.GUI.RGBHSL
{
    /// <summary>
    /// Hue in degrees (0..360), saturation and lightness (0..1).
    /// </summary>
    public class HSL
    {
        public decimal H, S, L;
    }
}
