/*
 * Declares event delegate types for map painting and mouse input, each pairing a sender with its
 * own event-args type, plus an enum of map cursor modes such as pan, zoom, select and measure.
 */
namespace ALSAZO.GUI
{
    using ALSAZO.GUI.DesignTime;
    using System.CodeDom;
    using System.CodeDom.Compiler;
    using System.ComponentModel.Design.Serialization;
    using System.Windows.Forms;

    public delegate void BeforePaintEventHandler(object sender, BeforePaintEventArgs e);
    public delegate void GooglePaintEventHandler(object sender, GooglePaintEventArgs e);
    public delegate void GoogleMouseEventHandler(object sender, GoogleMouseEventArgs e);
    public delegate void GoogleUserControlMouseEventHandler(object sender, GoogleUserControlMouseEventArgs e);

    public enum GoogleViewCursor { Default, Pan, Panning, Zoom, Select, Measure }
}
