namespace cytaRio.Shared.Inspectra
{
    /// <summary>
    /// class to handle the combined number used for a Properties.SignalSource
    /// </summary>
    public class AINumbers
    {
        /// <summary>
        /// Packs an output number and a signal number into one integer. Output 3, signal 12 gives
        /// 30012. Signal numbers must stay below 10000, or they spill into the output number.
        /// </summary>
        public const int OutputNrOffset = 10000;

        public int GetOutputNumber(int number)
        {
            return number / OutputNrOffset;
        }

        public int GetSignalNrWithinOutput(int number)
        {
            return number % OutputNrOffset;
        }

        public int ComposeNumber(int outputNumber, int signalNrWithinOutput)
        {
            return OutputNrOffset * outputNumber + signalNrWithinOutput;
        }

    }
}
