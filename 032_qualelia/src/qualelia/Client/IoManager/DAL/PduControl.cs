namespace qualelia.Client.IoManager.DAL
{
    /// <summary>The PQU device whose settings are edited: the measurement profiles as edited so far.</summary>
    public class PduControl
    {
        public MIOManagerDataLayer UpdatedMeasurementProfiles { get; } = new MIOManagerDataLayer();
    }
}
