// The envelope editor (IOManagerDialog/EnvelopeForm.cs) edits one envelope in the envelope panel EnvelopeControl and
// shows module icons from the module type table.
global using EnvelopeEditorControl = qualelia.Client.EnvelopeControl;
global using ModuleImages = qualelia.Utility.ImageProvider;
global using ProfileManager = cytaRio.Shared.ProfileManagerBase;

using System.Collections.Generic;
using cytaRio.Shared.Inspectra;

/// <summary>Where the envelope editor keeps the envelopes per module number.</summary>
internal interface IEnvelopeStore
{
    EnvelopeSource Source { get; }

    /// <summary>Keeps the envelopes of the modules; false when they could not be kept.</summary>
    bool ApplyEnvelopes(IEnumerable<KeyValuePair<int, List<InspectraEnvelopeHolder>>> envelopes);

    void RemoveEnvelopes(HashSet<int> modules);
}

/// <summary>The server's envelope folders are the envelope editor's store.</summary>
internal partial class EnvelopeServerStorage : IEnvelopeStore
{
    public bool ApplyEnvelopes(IEnumerable<KeyValuePair<int, List<InspectraEnvelopeHolder>>> envelopes)
    {
        return SaveEnvelopes(envelopes);
    }

    public void RemoveEnvelopes(HashSet<int> modules)
    {
        DeleteEnvelopes(modules);
    }
}
