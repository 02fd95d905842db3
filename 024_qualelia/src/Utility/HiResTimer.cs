using System.Diagnostics;

namespace qualelia.Utility
{
    /// <summary>High resolution stop watch for timing code paths.</summary>
    public class HiResTimer
    {
        private readonly Stopwatch watch = new Stopwatch();

        /// <summary>Starts timing from zero.</summary>
        public void Start() { watch.Restart(); }

        public void Stop() { watch.Stop(); }
    }
}
