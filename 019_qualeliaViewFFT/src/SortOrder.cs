/*
 * Declares two sort directions, with Ascending as the default zero value.
 */
using qualelia.Utility;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    public enum SortOrder
    {
        Ascending,
        Descending
    }
}
