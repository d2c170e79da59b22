namespace ALSAZO.GUI
{
	public enum SmallButtonContent
	{
        /// <summary>
        /// None is zero, so an unset content value means None.
        /// </summary>
        None, Plus, Minus, Close, Up, Down, Left, Right, Check
	}
	public enum SmallButtonSize
	{
		Small, Large
	}
}
