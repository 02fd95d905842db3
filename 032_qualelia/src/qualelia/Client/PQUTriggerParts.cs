global using PQULimitProfile = qualelia.Processing.SignalOperations.Limitprofile;
global using PQUHarmonicLimits = qualelia.Processing.SignalOperations.LimitprofileStatistic;
global using PQUConfigureLimitProfiles = qualelia.Client.IoManager.LimitProfileForm;
using cytaRio.Shared.PQU;

namespace qualelia.Client
{
    /// <summary>
    /// The PQU configuration the trigger panel's line editors read (TriggerPanel.PQUConfig): the configuration
    /// the expression editor takes, its limit profiles, the PQU signal (PQUAnalogSignal) of a signal name or id,
    /// the PQU module of a module number.
    /// </summary>
    internal interface PQUConfig : cytaRio.Shared.IConfig
    {
        qualelia.UCOUComm.DataTypeLimits.LimitProfileManager LimitProfiles { get; }
        object GetUnitOrSignalValueType(string signalName);
        object GetSignalFromId(SignalId id);
        CModuleLegacy GetModuleFromId(int moduleNr);
    }

    /// <summary>A module of a PQU configuration, by its number.</summary>
    public class CModuleLegacy
    {
        public int ModuleNr { get; set; }
    }

    /// <summary>A PQU module; an output module gives the computed (power quality) signals.</summary>
    public class PQUModule : CModuleLegacy
    {
        public bool Output { get; set; }

        public bool IsOutput() => Output;

        /// <summary>Kind of PQU device: one without the orbit function takes no orbit modules.</summary>
        public enum PQUDeviceType
        {
            PQU,
            PQUNoOrbit,
        }

        public PQUDeviceType DeviceType { get; set; }

        public PQUDeviceType GetDeviceType() => DeviceType;
    }

    /// <summary>Kinds of PQU signal functions.</summary>
    public static class PQUFunctions
    {
        /// <summary>A harmonic (a function with an order).</summary>
        public static bool IsHarmonic(PQUAnalogSignalFunction function) =>
            function == PQUAnalogSignalFunction.HarmonicsVoltageRelative || function == PQUAnalogSignalFunction.HarmonicsCurrentRelative;

        /// <summary>A measured quantity (not the placeholders None, NotUsed, NotApplicable).</summary>
        public static bool IsAnalog(PQUAnalogSignalFunction function) =>
            function != PQUAnalogSignalFunction.None && function != PQUAnalogSignalFunction.NotUsed && function != PQUAnalogSignalFunction.NotApplicable;
    }
}

namespace qualelia.Client
{
    /// <summary>Colours of the project's signal lists.</summary>
    static class PrjData
    {
        /// <summary>A signal entry that can be chosen but is not chosen (no file gives its value: the green of the chosen entry's light green).</summary>
        public static readonly System.Drawing.Color SIGNAL_UNCONNECTED_COLOR = System.Drawing.Color.Green;
    }
}
