/*
 * Declares delegate signatures for matrix events, each taking the raising object and an arguments
 * type specific to that event.
 */
namespace ALSAZO.GUI
{
    using System.Drawing.Design;
    using System.Windows.Forms;

    public delegate void MatrixHeaderClickedEventHandler(object sender, MatrixHeaderClickedEventArgs e);
    public delegate void MatrixValueChangedEventHandler(object sender, MatrixValueChangedEventArgs e);
    public delegate void MatrixValueChangingEventHandler(object sender, MatrixValueChangingEventArgs e);
}
