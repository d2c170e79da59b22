/*
 * Declares chart delegate types for plain and polar mouse events, an enum of chart regions, a
 * combinable flags enum of angle steps, and an enum of mouse event kinds.
 */
namespace ALSAZO.GUI
{
    using ALSAZO.GUI.DesignTime;
    using System;
    using System.CodeDom;
    using System.CodeDom.Compiler;
    using System.ComponentModel.Design.Serialization;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    public delegate void ChartMouseEventHandler(object sender, ChartMouseEventArgs e);
    public delegate void PolarChartMouseEventHandler(object sender, PolarChartMouseEventArgs e);

    public enum ChartArea { None, Plot, Title, Legend, XAxis, YAxis }
    /// <summary>
    /// Each member is a distinct power of two, so several intervals can be ORed into one value;
    /// each member carries its degree text through EnumDescription.
    /// </summary>
    [Flags]
    public enum ChartIntervals 
    {
        [EnumDescription("10°")]
        Degrees10 = 1,
        [EnumDescription("15°")]
        Degrees15 = 2,
        [EnumDescription("30°")]
        Degrees30 = 4,
        [EnumDescription("45°")]
        Degrees45 = 8,
        [EnumDescription("60°")]
        Degrees60 = 0x10,
        [EnumDescription("90°")]
        Degrees90 = 0x20
    }
    /// <summary>
    /// Members are numbered 1 to 6, so the default value 0 matches none of them.
    /// </summary>
    public enum MouseEventType { Click = 1, DoubleClick = 2, Down = 3, Up = 4, Move = 5, Wheel = 6 }
}
