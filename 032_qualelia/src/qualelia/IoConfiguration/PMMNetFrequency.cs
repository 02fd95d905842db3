namespace qualelia.IoConfiguration
{
    /// <summary>Nominal frequency of the measured net.</summary>
    public enum PMMNetFrequency
    {
        Hz50,
        Hz60,
    }
}
