/*
 * Choices of small button glyph content and button size.
 */
namespace ALSAZO.GUI
{
	public enum SmallButtonContent
	{
        None, Plus, Minus, Close, Up, Down, Left, Right, Check,
        LinesNESW, NoPlus, LinesNWSE, LinesWSEN, LinesSENW, Cross, Rectangle, Lines
	}
	public enum SmallButtonSize
	{
		/// <summary>
		/// Values are Small 0, Large 1, Medium 2, not in size order.
		/// </summary>
		Small, Large, Medium
	}
}
