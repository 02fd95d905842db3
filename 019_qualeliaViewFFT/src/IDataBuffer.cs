/*
 * Declares a contract for a time-stamped value buffer that can advance, keep a last time reference
 * and reset.
 */
namespace qualelia.View.FFT
{
    public interface IDataBuffer
    {
        void Add(long timeStamp, double value);
        void Advance(long x);
        long LastTimeRef { get; set; }
        void Reset();
    }
}
