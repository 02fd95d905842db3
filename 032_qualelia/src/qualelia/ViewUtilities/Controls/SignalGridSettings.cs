namespace qualelia.ViewUtilities.Controls
{
    /// <summary>
    /// How a signal grid shows its signals (set by DeviceConfigControl.InitSignalGrid before the grid is filled): ws is the
    /// width of the address column in digits (a DPMS device's addresses take three hex digits), ReadOnly whether the rows
    /// can be edited.
    /// </summary>
    internal class SignalGridSettings
    {
        public int ws = 4;

        public bool ReadOnly;
    }
}
