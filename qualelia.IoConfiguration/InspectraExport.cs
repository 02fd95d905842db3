using cytaRio.Shared.Inspectra;
using cytaRio.Shared.Preprocessing;

/// <summary>A module whose signal can be analyzed with a speed signal (the Inspectra export options page, iomaph.cs).</summary>
public interface IocIfd
{
    /// <summary>The module's speed signal was chosen anew.</summary>
    void HandleSpeedSignalSelectionChanged();
}

/// <summary>A module that captures its signal for a calculation (ModuleNr: the module).</summary>
public interface ICaptureModule
{
    int ModuleNr { get; }
}

// What the Inspectra export options page (qualelia.Client.InspectraExportOptionsControl, iomaph.cs) reads of the
// Inspectra module (IocInspectra).
public partial class iocagb : IocIfd, ICaptureModule
{
    /// <summary>The spectrum profile of the module (a spectrum module's, iocafq.ioco); null: none.</summary>
    public InspectraSpectrumProfile GetProfile()
    {
        return (this as iocafq)?.ioco();
    }

    /// <summary>What the module's configuration forms edit: its spectrum profile.</summary>
    [System.ComponentModel.Browsable(false)]
    public object Overview { get { return GetProfile(); } }

    /// <summary>The envelope preprocessing the module's signal is filled with (Type: none by default).</summary>
    [System.ComponentModel.Browsable(false)]
    public Enveloping FilledEnveloping { get; } = new Enveloping();

    /// <summary>A new speed signal: the module's diagnostics start anew (iocl).</summary>
    public void HandleSpeedSignalSelectionChanged()
    {
        iocl();
    }

    /// <summary>The kind of an envelope preprocessing.</summary>
    public class Enveloping
    {
        public SpecificPreprocessType Type { get; set; } = SpecificPreprocessType.None;
    }
}
