/*
 * Declares the four side positions Top, Right, Bottom and Left as an enum.
 */
namespace ALSAZO.GUI
{
    using ALSAZO.GUI.DesignTime;
    using System.CodeDom;
    using System.CodeDom.Compiler;
    using System.ComponentModel.Design.Serialization;
    using System.Drawing.Design;
    using System.Windows.Forms;

    public enum GeoOrientation { Top, Right, Bottom, Left }
}
