namespace qualelia.IoConfiguration
{
    /// <summary>
    /// The min/max scaling of an analog signal (the min/max dialog edits it): the values Min and Max
    /// stand at the ends of the physical range (PhysicalMin..PhysicalMax, in Unit); X1 and X2 are the
    /// two physical points the user last gave values for.
    /// </summary>
    public interface AnalogScalingInfo
    {
        double X1 { get; set; }
        double X2 { get; set; }
        double PhysicalMin { get; }
        double PhysicalMax { get; }
        double Min { get; set; }
        double Max { get; set; }
        string Unit { get; }
    }

    /// <summary>A min/max scaling whose physical range has an offset range besides (OffsetMin..OffsetMax).</summary>
    public interface AnalogOffsetScalingInfo : AnalogScalingInfo
    {
        double OffsetMin { get; }
        double OffsetMax { get; }
    }
}
