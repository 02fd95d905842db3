/*
 * Declares result and marker-moved delegates and an observable contract. The contract exposes an
 * input mode, spectrum ids and observer markers, and raises events for new results and marker
 * changes.
 */
using System;
using System.Collections.Generic;
using cytaRio.Shared.Inspectra;

namespace qualelia.View.FFT
{
    public delegate void ObserverResult(ObserverData data);
    public delegate void MarkerMovedHandler(object sender, MarkerMovedArgs e);
    public interface IObservedFFT
    {
        InputMode InputMode { get; }

        List<string> SpectrumIds { get; }

        List<ObserverMarker> Markers { get; }

        event ObserverResult NewResult;
        event EventHandler MarkersChanged;
    }
}
