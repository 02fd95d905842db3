using System;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Win32;

namespace qualelia.Utility
{
    /// <summary>
    /// Watches one registry key and raises RegChanged (on its own thread) when what RegChangeNotifyFilter names
    /// changes: its values, its subkeys. Compares snapshots of the key every half second, so it runs wherever
    /// the registry does; errors reading the key are raised through Error.
    /// </summary>
    internal class RegistryMonitor : IDisposable
    {
        private readonly RegistryHive hive;
        private readonly string subKey;
        private Thread thread;
        private readonly ManualResetEvent stop = new ManualResetEvent(false);

        public event EventHandler RegChanged;
        public event ErrorEventHandler Error;

        public RegistryMonitor(RegistryHive hive, string subKey)
        {
            this.hive = hive;
            this.subKey = subKey;
            RegChangeNotifyFilter = RegChangeNotifyFilter.Key | RegChangeNotifyFilter.Value;
        }

        public RegChangeNotifyFilter RegChangeNotifyFilter { get; set; }

        public bool IsMonitoring { get { return thread != null; } }

        public void Start()
        {
            if (thread != null)
                return;
            stop.Reset();
            thread = new Thread(Monitor) { IsBackground = true, Name = "RegistryMonitor " + subKey };
            thread.Start();
        }

        public void Stop()
        {
            if (thread == null)
                return;
            stop.Set();
            thread.Join();
            thread = null;
        }

        public void Dispose()
        {
            Stop();
            stop.Close();
        }

        private string Snapshot()
        {
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
            using (RegistryKey key = baseKey.OpenSubKey(subKey, false))
            {
                if (key == null)
                    return "";
                string text = "+";
                if ((RegChangeNotifyFilter & RegChangeNotifyFilter.Value) != 0)
                    text += string.Join("|", key.GetValueNames().OrderBy(n => n).Select(n => n + "=" + key.GetValue(n)));
                if ((RegChangeNotifyFilter & RegChangeNotifyFilter.Key) != 0)
                    text += "#" + string.Join("|", key.GetSubKeyNames().OrderBy(n => n));
                return text;
            }
        }

        private void Monitor()
        {
            string last = null;
            do
            {
                try
                {
                    string now = Snapshot();
                    if (last != null && now != last && RegChanged != null)
                        RegChanged(this, EventArgs.Empty);
                    last = now;
                }
                catch (Exception e)
                {
                    if (Error != null)
                        Error(this, new ErrorEventArgs(e));
                }
            } while (!stop.WaitOne(500));
        }
    }
}
