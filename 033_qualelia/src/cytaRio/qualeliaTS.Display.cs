using System.Threading;

namespace cytaRio
{
    // The client's data manager (ClientInstanceControl.DriverInterface): the display pieces its callers use.
    partial class qualeliaTS
    {
        /// <summary>Held while a display change (a view being disposed) runs, so two such changes never overlap.</summary>
        private readonly object m_displayLock = new object();

        /// <summary>Begins a display change; DisplayEndThread ends it on the same thread.</summary>
        public void DisplayStartThread()
        {
            Monitor.Enter(m_displayLock);
        }

        public void DisplayEndThread()
        {
            Monitor.Exit(m_displayLock);
        }
    }
}
