/*
 * Declares axis scale info: a manual-scale flag, extended with the current ScaleDouble.
 */
namespace qualelia.View.FFT
{
    public interface IAxisMinMaxInfo
    {
        bool IsManualScale { get; }
    }

    public interface IAxisMinMaxInfoValue : IAxisMinMaxInfo
    {
        ScaleDouble CurrentScale { get; }
    }
}
