using qualelia.FFT.Managed;

namespace qualelia.View.FFT
{
    public partial class FFTView
    {
        /// <summary>
        /// Properties the configuration display shows besides the Inspectra calculation properties;
        /// they take the Inspectra numbers of the same meaning (1000 to 1003), All is -1.
        /// </summary>
        public enum ViewConfigProperty
        {
            All = -1,
            Preprocessingprofile = 1000,
            FrequencyResolution = 1001,
            MaxFrequency = 1002,
            VisualUpdate = 1003
        }

        // Observers see the main input mode in their own enum: time, order (speed) and length share the numbers.
        InputMode IObservedFFT.InputMode => (InputMode)InputMode;
    }
}
