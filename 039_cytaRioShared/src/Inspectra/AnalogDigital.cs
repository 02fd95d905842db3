/*
 * A serializable choice between Analog (0) and Digital (1), each with a description matching its
 * name.
 */
using System;
using System.ComponentModel;

namespace cytaRio.Shared.Inspectra
{
    [Serializable]
    public enum AnalogDigital
    {
        [Description("Analog")]
        Analog,
        [Description("Digital")]
        Digital
    }
}
