using System;
using cytaRio.Shared.Inspectra;

namespace cytaRio.Shared.Gui.Inspectra.Controls
{
    /// <summary>Raised by a generate control when the insert position moves to the given band or marker number.</summary>
    public delegate void ChangeInsertPositionHandler(int index);

    /// <summary>A control that keeps its settings between sessions (through the profile registry).</summary>
    public interface ISaveToRegistry
    {
        void SaveToRegistry();
    }

    /// <summary>
    /// The generating part of the band/marker wizard (BMWizardControl hosts it): it inserts bands or
    /// markers derived from a base one into a profile and can undo its last generations.
    /// </summary>
    internal interface IInspectraGenerate
    {
        event EventHandler ConfigurationChanged;
        event EventHandler BandsInProfileChanged;
        event EventHandler MarkersInProfileChanged;
        event ChangeInsertPositionHandler ChangeInsertPosition;

        void GenerateBands(InspectraSpectrumProfile profile, IConfig config, CInspectraBand baseBand, CInspectraBand insertionBand, out int nbInsertedBands);
        void GenerateMarkers(InspectraSpectrumProfile profile, IConfig config, CInspectraMarker baseMarker, CInspectraMarker insertionMarker, out int nbInsertedMarkers);
        void UndoBands(InspectraSpectrumProfile profile, IConfig config);
        void UndoMarkers(InspectraSpectrumProfile profile, IConfig config);
        bool CanUndoBands(InspectraSpectrumProfile profile);
        bool CanUndoMarkers(InspectraSpectrumProfile profile);
        void ResetUndoHistory();
        int GetNumberOfBands();
        int GetNumberOfMarkers();
    }
}

namespace cytaRio.Shared.Gui.Inspectra.Controls.Grid
{
    /// <summary>Told when the events dialog of an events cell opens (true) and closes (false).</summary>
    public delegate void EventPopupShown(bool shownTrueHiddenFalse);
}
