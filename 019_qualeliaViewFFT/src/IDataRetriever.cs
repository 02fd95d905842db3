/*
 * Declares a contract that averages over a low-to-high range, with an out flag named ok.
 */
namespace qualelia.View.FFT
{
    public interface IDataRetriever
    {
        double GetAverage(long low, long high, out bool ok);
    }
}
