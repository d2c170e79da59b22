namespace ALSAZO.GUI {
    /// <summary>
    /// One tick of a chart axis: its value, its label and how it is drawn. A struct, so a copy
    /// can be changed without changing the tick it came from.
    /// </summary>
    public struct ChartTick {
        public float Value;
        public string Text;
        public TickLength Length;
        /// <summary>
        /// Priorities at which the tick is labelled.
        /// </summary>
        public TickPriorities Priority;
        /// <summary>
        /// Priorities at which the tick is drawn as an unlabelled medium tick.
        /// </summary>
        public TickPriorities MinorPriority;

        public ChartTick(double value, string text) {
            Value = (float)value;
            Text = text;
            Length = TickLength.Short;
            Priority = 0;
            MinorPriority = 0;
        }
    }
}
