using System;

namespace ALSAZO.GUI
{
    /// <summary>
    /// Each named level is its own bit, so levels combine with bitwise OR and are tested with a
    /// mask.
    /// </summary>
    [FlagsAttribute]
    public enum TickPriorities
    {
        First = 0x1,
        Second = 0x2,
        Third = 0x4,
        Fourth = 0x8,
        Fifth = 0x10,
        /// <summary>
        /// All sets eight bits, so OR-ing First through Fifth gives 0x1F and does not equal All.
        /// </summary>
        All = 0xFF,
        /// <summary>
        /// A bit of its own after Fifth: AxisHelper's fallback when no priority's labels fit.
        /// </summary>
        Lowest = 0x20
    }
}
