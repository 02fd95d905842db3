using cytaRio.Shared.PQU;

namespace qualelia.Client.IoManager.DAL
{
    /// <summary>
    /// The measurement profile settings of a PQU module as its property grid shows them: the
    /// harmonic type, the names of the harmonic and interharmonic profiles, and the device whose
    /// profiles they name.
    /// </summary>
    public class MeasurementProfilesDataControl
    {
        public PQUHarmonicType HarmonicType { get; set; }
        public string HarmonicProfileName { get; set; } = "";
        public string InterharmonicProfileName { get; set; } = "";
        public PduControl PduControl { get; set; } = new PduControl();
    }
}
