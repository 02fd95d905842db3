/*
 * Declares a contract for any type that supplies a list of StackMarkerValue entries.
 */
using System.Collections.Generic;

namespace qualelia.View.FFT
{
    public interface IGetCollapsableMarkers
    {
        List<StackMarkerValue> GetCollapsableMarkers();
    }
}
