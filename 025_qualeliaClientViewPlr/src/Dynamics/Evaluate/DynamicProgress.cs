namespace qualelia.Client.View.Plr.Dynamics.Evaluate
{
    /// <summary>
    /// This object is an indicator where on the timeline the Dynamic is currently at.
    /// The FrameProgress is between 0 and 1.
    /// The FrameIndex is the index of the lower frame;
    /// the upper frame is the lowerFrameIndex + 1
    /// </summary>
    public class DynamicProgress
    {
        public DynamicProgress()
        {
            // Defaults to -1 so an unset progress is ignored by DynamicEvaluator.
            FrameIndex = -1;
        }

        public int FrameIndex { get; set; }
        public float FrameProgress { get; set; }

        public override bool Equals(object obj)
        {
            if (!(obj is DynamicProgress other))
            {
                return false;
            }

            // Exact float comparison: any change in eased progress counts as new, even a tiny one.
            return FrameIndex == other.FrameIndex && FrameProgress == other.FrameProgress;
        }

        public override int GetHashCode()
        {
            return FrameIndex.GetHashCode() + 17 * FrameProgress.GetHashCode();
        }
    }
}
