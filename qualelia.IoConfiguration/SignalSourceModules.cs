using System.Collections.Generic;
using qualelia;
using qualelia.IoConfiguration;

// What the signal picker of the property grid editors (qualelia.Configuration.IO.SignalSelectionControl) reads of
// the module it edits: the module's configuration and the module kinds whose signal properties it offers a
// narrower choice of signals for. No module kind of iocalv.OfKind creates one of these kinds yet.
public partial class iocalv
{
    /// <summary>The configuration document that holds the module (iocc).</summary>
    [System.ComponentModel.Browsable(false)]
    public iocagx ModuleConfiguration { get { return iocc; } }
}

public partial class iocagx
{
    /// <summary>The configuration as the signal trees show it (CreateConfiguration).</summary>
    public CIoConfig GetConfig()
    {
        return CreateConfiguration();
    }
}

namespace qualelia.IoConfiguration
{
    /// <summary>An event module: its output trigger signal.</summary>
    public class CInEventBase : iocalv
    {
        public SignalId OutputTriggerSignal { get; set; } = SignalId.Unassigned;
    }

    /// <summary>An event module; its events take signals only from the modules it lists.</summary>
    public class CInEvent : CInEventBase
    {
        private readonly List<int> blockedModuleNrs = new List<int>();

        /// <summary>Whether modules of the type are event modules (CInEvent or CInEventR).</summary>
        public static bool IsEventModule(ModuleType type)
        {
            iocalv module = OfKind(type);
            return module is CInEvent || module is CInEventR;
        }

        /// <summary>The numbers of the modules whose signals the module's events take.</summary>
        public List<int> GetBlockedModuleNrList()
        {
            return blockedModuleNrs;
        }
    }

    /// <summary>The redundant copy of an event module (OriginalInEvent).</summary>
    public class CInEventR : CInEventBase
    {
        public iocalv OriginalInEvent { get; set; }
    }

    /// <summary>A generator module: the signal it generates from.</summary>
    public class CInGenGen : iocalv
    {
        public SignalId SourceSignalId { get; set; } = SignalId.Unassigned;
    }

    /// <summary>The redundant generator module; it takes no signal of a general purpose module.</summary>
    public class CInGenGenR : iocalv
    {
    }

    /// <summary>A CSV output module: the signals it writes and the signals that trigger and reset it.</summary>
    public class COutCsvGen : iocalv
    {
        public List<SignalId> SourceSignalIds { get; set; } = new List<SignalId>();
        public SignalId TriggerSignalId { get; set; } = SignalId.Unassigned;
        public SignalId ResetSignalId { get; set; } = SignalId.Unassigned;
    }

    /// <summary>A speed module: its speed signal.</summary>
    public class CInSpeed : iocalv
    {
        public SignalId SpeedSignal { get; set; } = SignalId.Unassigned;
    }

    /// <summary>A speed module that measures time.</summary>
    public class CInSpeedTime : CInSpeed
    {
    }

    /// <summary>The redundant Inspectra module.</summary>
    public class CInInspectraR : iocalv
    {
    }

    /// <summary>A recorder generator module.</summary>
    public class CInRecoGen : iocalv
    {
    }

    /// <summary>When an output module sends its values.</summary>
    public enum OutputSendMode
    {
        OnEvents,
        AllSamples
    }

    /// <summary>An output module: when it sends (SendMode).</summary>
    public class COutGen : iocalv
    {
        public OutputSendMode SendMode { get; set; }
    }

    /// <summary>A module computing voltages and currents.</summary>
    public class CInVoltagesAndCurrents : iocalv
    {
    }

    /// <summary>A group of settings of an Inspectra module (Module).</summary>
    public class CInspectraGroupBase
    {
        public iocalv Module { get; set; }
    }

    /// <summary>The voltages and currents settings of a module (Module).</summary>
    public class CVoltagesAndCurrents
    {
        public iocalv Module { get; set; }
    }
}
