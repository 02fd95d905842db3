using System;

namespace qualelia.IoConfiguration.qualeliaNetE
{
    /// <summary>
    /// The licence verifier's state of a qualeliaNetE interface (DiagnoseRequestType.QualeliaNetEVerificationStatus)
    /// as the interface page's debug tab shows it: its error counters (0 telegram too short, 1 no response, 2 image
    /// counter error, 3 size error, 4 no signature, 5 unknown service id).
    /// </summary>
    [Serializable]
    public class INEVERIFIER_STATUS
    {
        public uint[] Counters { get; set; } = new uint[6];
    }
}
