/*
 * RMS computation methods with values pinned from 0 to 4, so reordering the members leaves their
 * serialized numbers unchanged.
 */
using System;
using System.ComponentModel;

namespace cytaRio.Shared.Inspectra
{
    [Serializable]
    public enum InspectraRMSMethod
    {
        [Description("Mathematical")]
        Mathematical = 0,
        [Description("TrueRMS")]
        TrueRMS = 1,
        [Description("DominantRMS")]
        DominantRMS = 2,
        [Description("Peak")]
        Peak = 3,
        [Description("Amplitude")]
        Amplitude = 4
    }
}
