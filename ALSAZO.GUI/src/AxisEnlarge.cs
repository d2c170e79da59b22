/*
 * Defines the three axis enlarge modes: None, Nice and Margin.
 */
namespace ALSAZO.GUI
{
    using ALSAZO.GUI.DesignTime;
    using System.Drawing.Design;
    using System.Windows.Forms;

    public enum AxisEnlarge { None, Nice, Margin }
}
