namespace EvmeNex.Table
{
    /// <summary>
    /// One axis of a chart.
    /// </summary>
    public abstract class AbstractAxis
    {
        public abstract bool HasTitle { get; set; }
        public abstract string Title { get; set; }
        public abstract double MinimumScale { get; set; }
        public abstract double MaximumScale { get; set; }
        public abstract double MajorUnit { get; set; }
        public abstract bool IsVisible { get; set; }
        public abstract bool ReverseOrder { get; set; }
        /// <summary>
        /// The other axis crosses this one at its minimum.
        /// </summary>
        public abstract void CrossAtMinimum();
        /// <summary>
        /// Removes ticks, labels and line but keeps the axis, so its scale still applies.
        /// </summary>
        public abstract void Hide();
        public abstract IRange CategoryNames { set; }
    }
}
