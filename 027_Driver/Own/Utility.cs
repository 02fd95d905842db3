using System;
using System.IO;
using System.Threading;

namespace qualelia.Utility
{
    /// <summary>Holds the monitor of an object from construction until Dispose: <c>using (new CLock(obj)) { … }</c>.</summary>
    internal sealed class CLock : IDisposable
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

    internal static class CPath
    {
        /// <summary>A path relative to the program folder; Windows separators are accepted.</summary>
        public static string GetAbsolutePath(string relative)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, relative.Replace('\\', Path.DirectorySeparatorChar));
        }
    }
}
