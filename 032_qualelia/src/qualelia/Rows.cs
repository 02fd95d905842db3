using System;
using System.Windows.Forms;
using cytaRio.Shared.PQU;

// A signal row of a symbol module's signal grid (TwinCAT, CODESYS analyzer), SignalRow, is the module's signal
// (iocbao; its Symbol is the signal's source): TwinCATXplorerJoins.cs.

namespace qualelia.IoConfiguration
{
    /// <summary>A module of a device as the module selection lists it: shown name, tree image and whether it is hidden.</summary>
    public class CDeviceModuleItem
    {
        public string DisplayName { get; set; } = "";
        public int ImageIndex { get; set; }
        public bool IsHidden { get; set; }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}

namespace qualelia.Client.IoManager.DAL
{
    /// <summary>
    /// A measurement profile of a power quality module: its name and the harmonic type it is made
    /// for (a profile with an empty name stands for "no profile").
    /// </summary>
    public class MeasurementProfileDescription
    {
        public MeasurementProfileDescription(string name)
        {
            Name = name ?? string.Empty;
        }

        public string Name { get; }
        public PQUHarmonicType HarmonicType { get; set; }

        public bool IsHarmonic(PQUHarmonicType harmonicType)
        {
            return HarmonicType == harmonicType;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}

namespace qualelia
{
    /// <summary>Text box of the diagnostics pages.</summary>
    public class qualeliaTextBox : TextBox
    {
    }
}
