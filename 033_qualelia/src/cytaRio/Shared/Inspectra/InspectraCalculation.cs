using System;
using System.Collections.Generic;
using qualelia;

namespace cytaRio.Shared.Inspectra
{
    /// <summary>
    /// What the server's calculation information provider reports about an Inspectra spectrum
    /// module: its input and order signals with their time bases and units, the calculation and
    /// preprocessing settings, the bands, combinations and markers with the functions and events
    /// active per band or combination, and the markers linked from other modules (by module
    /// number). The client turns it into a SpectrumCalculationInformation. It travels from the
    /// server, so it is serializable.
    /// </summary>
    [Serializable]
    public class CInspectraCalculationInformation
    {
        public int ModuleId { get; set; }
        public string ModuleName { get; set; }
        public SignalId InputSignal { get; set; }
        public double InputTimebase { get; set; }
        public double FFTInputTimebase { get; set; }
        public string InputUnit { get; set; }
        public SignalId OrderSignal { get; set; }
        public double OrderTimebase { get; set; }
        public string SpectrumUnit { get; set; }
        public InspectraSpectrumCalculationProperties CalculationProperties { get; set; }
        public string PreprocessingProfile { get; set; }
        /// <summary>Protection information of the calculation shown with it.</summary>
        public string ProtectionCode { get; set; }
        public List<CInspectraBand> Bands { get; set; } = new List<CInspectraBand>();
        public Dictionary<int, List<InspectraAnalogSignalFunction>> ActiveFunctionsPerBand { get; set; } = new Dictionary<int, List<InspectraAnalogSignalFunction>>();
        public Dictionary<int, List<int>> ActiveEventNumbersPerBand { get; set; } = new Dictionary<int, List<int>>();
        public List<CInspectraCombination> Combinations { get; set; } = new List<CInspectraCombination>();
        public Dictionary<int, List<int>> ActiveEventNumbersPerCombination { get; set; } = new Dictionary<int, List<int>>();
        public List<CInspectraMarker> Markers { get; set; } = new List<CInspectraMarker>();
        public Dictionary<int, List<CInspectraMarker>> LinkedMarkers { get; set; } = new Dictionary<int, List<CInspectraMarker>>();
    }
}
