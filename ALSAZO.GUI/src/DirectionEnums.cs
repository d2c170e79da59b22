/*
 * Enumerations naming text orientation and the turning sense of polar angles.
 */
namespace ALSAZO.GUI
{
	public enum TextDirection
	{
		Horizontal, Vertical, VerticalFromBottom
	}
    public enum PolarDirection
    {
        ClockWise, CounterClockWise
    }
}
