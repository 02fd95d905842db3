using System;
using System.Threading;

namespace qualelia.Utility
{
    /// <summary>Holds the monitor of an object from construction until Dispose: <c>using (new CLock(obj)) { … }</c>.</summary>
    public sealed class CLock : IDisposable
    {
        private object lockObject;

        public CLock(object lockObject)
        {
            Monitor.Enter(lockObject);
            this.lockObject = lockObject;
        }

        public void Dispose()
        {
            if (lockObject != null)
            {
                Monitor.Exit(lockObject);
                lockObject = null;
            }
        }
    }
}
