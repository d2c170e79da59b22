namespace ALSAZO.GUI
{
    using System.Drawing.Design;
    using System.Windows.Forms;

    /// <summary>
    /// Horizontal placement choices for matrix content; this type shadows the Windows Forms enum of
    /// the same name inside this namespace.
    /// </summary>
    public enum HorizontalAlignment { Left, Center, Right }

    public delegate void MatrixHeaderClickedEventHandler(object sender, MatrixHeaderClickedEventArgs e);
    public delegate void MatrixValueChangedEventHandler(object sender, MatrixValueChangedEventArgs e);
    public delegate void MatrixValueChangingEventHandler(object sender, MatrixValueChangingEventArgs e);
}
