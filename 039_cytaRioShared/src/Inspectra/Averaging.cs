namespace cytaRio.Shared.Inspectra
{
    public class Averaging
    {
        /// <summary>
        /// Fixed count used by signal averaging.
        /// </summary>
        public const int NrSamplesForSignalAveraging = 10;
    }
}
