/*
 * Declares the callback signature for cursor selection events carrying SelectCursorEventArgs.
 */
namespace ALSAZO.GUI
{
    public delegate void SelectCursorEventHandler(object sender, SelectCursorEventArgs e);
}
