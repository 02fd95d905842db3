/*
 * Declares a contract for any type that can supply its list of StackBand objects.
 */
using System.Collections.Generic;

namespace qualelia.View.FFT
{
    public interface IGetBands
    {
        List<StackBand> GetBands();
    }
}
