/*
 * One process-wide instance polls camera servers. It maps server names, ignoring case, to their
 * registered monitors and the last status and license seen. A threading timer fires every
 * PollIntervalMs while any server has monitors. On each tick it copies the table, opens a
 * diagnostics client per server, asks only for what some monitor wants, and hands the results over
 * on the timer thread. Status and license go out only when they changed, or to monitors whose
 * ForceUpdate is set; AddMonitor sets that flag and a fully successful poll clears it. Any
 * exception counts as the server being unreachable, and monitors hear ConnectionLost once per
 * outage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using qualelia.Logging;

namespace qualelia.CaptureCAM
{
    /// <summary>Receives what CamDiagnosticsHelper reads from a camera server; the Monitor* flags say what to read.</summary>
    public interface ICamDiagnosticsMonitor
    {
        void UpdateStatus(string servername, CCStatus status);
        void UpdateCameraStatus(string servername, CameraStatus camerastatus, bool detailsOnly);
        void SetLicenseInfo(string servername, LicenseInfo licenseInfo);
        void SetClientsInfo(string servername, List<ClientConnectionInfo> clientsInfo);
        void ConnectionLost(string servername);
        void UpdateCameraStatistics(List<byte[]> diagnostics);
        List<DiagnoseRequest> GetCameraStatisticsRequests();
        bool MonitorCameraStatus { get; }
        bool MonitorCameraStatusOnly { get; }
        string CameraIdToMonitor { get; }
        bool MonitorLicense { get; }
        bool MonitorClientsInfo { get; }
        bool MonitorCameraStatistics { get; }
        bool MonitorRtspClientsInfo { get; }
        /// <summary>Set by the monitor to get the next status even when it did not change; cleared after it.</summary>
        bool ForceUpdate { get; set; }
    }

    /// <summary>
    /// Polls the camera servers that monitors registered for (by server name, as configured by the
    /// caller) every 2 seconds on a background thread, and hands each monitor what it asked for.
    /// A status that did not change since the last poll is handed on only to monitors with ForceUpdate.
    /// </summary>
    public sealed class CamDiagnosticsHelper
    {
        /// <summary>
        /// Created in GetOrCreate under instanceLock and kept for the life of the process.
        /// </summary>
        static CamDiagnosticsHelper instance;
        static readonly object instanceLock = new object();

        public const int PollIntervalMs = 2000;

        /// <summary>
        /// Monitors is changed only under lock(servers); the other fields are written only by
        /// polls, which the polling flag keeps from running at once.
        /// </summary>
        class ServerEntry
        {
            public readonly List<ICamDiagnosticsMonitor> Monitors = new List<ICamDiagnosticsMonitor>();
            public CCStatus LastStatus;
            public LicenseInfo LastLicense;
            /// <summary>
            /// Starts true, so the first failed poll of a new server already reports
            /// ConnectionLost.
            /// </summary>
            public bool Connected = true;
        }

        readonly Dictionary<string, ServerEntry> servers = new Dictionary<string, ServerEntry>(StringComparer.OrdinalIgnoreCase);
        readonly Timer timer;
        /// <summary>
        /// Set to 1 while a poll runs; a tick that arrives during a slow poll (client timeouts
        /// reach 20 s) returns at once instead of starting a second poll.
        /// </summary>
        int polling;

        CamDiagnosticsHelper()
        {
            // Created stopped; AddMonitor starts it and RemoveMonitor stops it once no server is
            // left.
            timer = new Timer(o => Poll(), null, Timeout.Infinite, Timeout.Infinite);
        }

        public static CamDiagnosticsHelper GetOrCreate()
        {
            lock (instanceLock)
                return instance ?? (instance = new CamDiagnosticsHelper());
        }

        public void AddMonitor(ICamDiagnosticsMonitor monitor, string server)
        {
            if (monitor == null || string.IsNullOrEmpty(server))
                return;
            lock (servers)
            {
                ServerEntry entry;
                // Because of the comparer, "CAM1" and "cam1" share one entry and one set of last
                // values.
                if (!servers.TryGetValue(server, out entry))
                    servers.Add(server, entry = new ServerEntry());
                // A repeated add keeps a single registration, so one RemoveMonitor call removes
                // it.
                if (!entry.Monitors.Contains(monitor))
                    entry.Monitors.Add(monitor);
                // Makes the next poll hand this monitor status and license even if nothing
                // changed, so a new monitor gets its first values.
                monitor.ForceUpdate = true;
                // A due time of 0 polls at once; every add restarts the 2 s schedule from now.
                timer.Change(0, PollIntervalMs);
            }
        }

        public void RemoveMonitor(ICamDiagnosticsMonitor monitor, string server)
        {
            if (monitor == null || string.IsNullOrEmpty(server))
                return;
            lock (servers)
            {
                ServerEntry entry;
                if (!servers.TryGetValue(server, out entry))
                    return;
                entry.Monitors.Remove(monitor);
                // Dropping the entry also drops its last status and license, so monitors added
                // later start from nothing.
                if (entry.Monitors.Count == 0)
                    servers.Remove(server);
                // Stops further ticks; a poll that is already running still finishes its copied
                // work list.
                if (servers.Count == 0)
                    timer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        void Poll()
        {
            if (Interlocked.Exchange(ref polling, 1) == 1)
                return;
            try
            {
                List<KeyValuePair<string, ServerEntry>> work;
                // The copy is taken under the lock so that adds and removes during slow network
                // calls do not disturb the loop; an entry removed meanwhile may still be polled
                // once.
                lock (servers)
                    work = servers.ToList();
                foreach (var kv in work)
                    PollServer(kv.Key, kv.Value);
            }
            finally
            {
                Interlocked.Exchange(ref polling, 0);
            }
        }

        void PollServer(string server, ServerEntry entry)
        {
            ICamDiagnosticsMonitor[] monitors;
            lock (servers)
                monitors = entry.Monitors.ToArray();
            if (monitors.Length == 0)
                return;
            // A new client for every server and every tick, closed in finally whether or not the
            // calls succeed.
            var client = new CCDiagnosticsClient(server);
            try
            {
                // The full server status is fetched only for monitors that do not restrict
                // themselves to a single camera.
                if (monitors.Any(m => m.MonitorCameraStatus && !m.MonitorCameraStatusOnly))
                {
                    CCStatus status = client.GetStatus();
                    // Counts as changed if IsEqualWith reports a difference in either mode, true
                    // or false.
                    bool changed = !status.IsEqualWith(entry.LastStatus, true) || !status.IsEqualWith(entry.LastStatus, false);
                    entry.LastStatus = status;
                    foreach (var m in monitors.Where(m => m.MonitorCameraStatus && !m.MonitorCameraStatusOnly))
                        if (changed || m.ForceUpdate)
                            m.UpdateStatus(server, status);
                }
                // One GetCameraStatus call per such monitor, even when two monitors watch the same
                // camera; the result is handed over on every poll, with no change check.
                foreach (var m in monitors.Where(m => m.MonitorCameraStatusOnly && !string.IsNullOrEmpty(m.CameraIdToMonitor)))
                    m.UpdateCameraStatus(server, client.GetCameraStatus(m.CameraIdToMonitor), true);
                if (monitors.Any(m => m.MonitorLicense))
                {
                    LicenseInfo license = client.GetLicenseInfo();
                    bool changed = !license.IsEqualWith(entry.LastLicense, true);
                    entry.LastLicense = license;
                    foreach (var m in monitors.Where(m => m.MonitorLicense))
                        if (changed || m.ForceUpdate)
                            m.SetLicenseInfo(server, license);
                }
                if (monitors.Any(m => m.MonitorClientsInfo || m.MonitorRtspClientsInfo))
                {
                    // Fetched once per poll, and the same list is handed to every monitor that
                    // wants either kind of client information.
                    List<ClientConnectionInfo> clients = client.GetClientsInfo();
                    foreach (var m in monitors.Where(m => m.MonitorClientsInfo || m.MonitorRtspClientsInfo))
                        m.SetClientsInfo(server, clients);
                }
                foreach (var m in monitors.Where(m => m.MonitorCameraStatistics))
                {
                    // Each monitor picks its requests anew on each poll; null or empty skips it
                    // without opening a diagnose connection.
                    List<DiagnoseRequest> requests = m.GetCameraStatisticsRequests();
                    if (requests == null || requests.Count == 0)
                        continue;
                    // A separate diagnose connection per monitor, closed even when the request or
                    // the monitor's callback throws.
                    var provider = new CCDiagnoseProvider(server);
                    try { m.UpdateCameraStatistics(provider.DoRequest(requests)); }
                    finally { provider.SafeClose(); }
                }
                // Reached only if every step above succeeded; after a failure the flags stay set,
                // so the next good poll still delivers the values.
                foreach (var m in monitors)
                    m.ForceUpdate = false;
                entry.Connected = true;
            }
            catch (Exception ex)
            {
                // Any exception lands here, including one thrown by a monitor's own callback, and
                // is treated as the server not being reached.
                qualeliaLogger.DebugFormat("CamDiagnosticsHelper: server {0} not reached: {1}", server, ex.Message);
                // Clearing the last values keeps later comparisons from using values read before
                // the failure.
                entry.LastStatus = null;
                entry.LastLicense = null;
                // Only the change from connected to failed is reported; further failures stay
                // silent until a successful poll sets Connected again.
                if (entry.Connected)
                    foreach (var m in monitors)
                        m.ConnectionLost(server);
                entry.Connected = false;
            }
            finally
            {
                client.SafeClose();
            }
        }
    }
}
