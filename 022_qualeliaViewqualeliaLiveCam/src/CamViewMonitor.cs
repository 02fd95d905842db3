/*
 * Keeps a CamView in step with camera diagnostics from the servers its cameras use.
 * NotifyCamCollectionChanged registers this object with the shared CamDiagnosticsHelper for each
 * server named by the CamControls and unregisters a server no longer present. Status reports
 * arriving through UpdateStatus are cached per camera Id, and a new camera or a changed name
 * triggers a refresh that UpdateCamView runs on the UI thread of the view's main control. Dispose
 * unregisters every server and empties both collections.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using qualelia.CaptureCAM;

namespace qualelia.View.qualeliaLiveCam
{
    class CamViewMonitor : ICamDiagnosticsMonitor,
    System.IDisposable
    {
        CamView camView;
        /// <summary>
        /// Cached status keyed by camera Id alone, across all servers; the server name passed to
        /// UpdateStatus is not part of the key.
        /// </summary>
        Dictionary<string, CameraStatus> serverStatus = new Dictionary<string, CameraStatus>();
        CamDiagnosticsHelper camDiagnosticsHelper = CamDiagnosticsHelper.GetOrCreate();
        /// <summary>
        /// Servers this monitor is registered for with the helper, kept free of duplicates by the
        /// Contains check below.
        /// </summary>
        List<string> registeredServers = new List<string>();

        public CamViewMonitor(CamView camview)
        {
            camView = camview;
        }

        public void NotifyCamCollectionChanged(ObservableCollection<CamControl> camcontrols)
        {
            foreach (string server in registeredServers)
            {
                bool found = false;

                foreach (CamControl cc in camcontrols)
                {
                    if (cc.Server == server)
                    {
                        found = true;
                        break;
                    }
                }

                // Removing inside the foreach would break the enumeration on its next step, so the
                // loop ends right after the removal; at most one stale server is dropped per call.
                if (!found)
                {
                    camDiagnosticsHelper.RemoveMonitor(this, server);
                    registeredServers.Remove(server);
                    break;
                }
            }

            // Every server named by a control and not yet registered is registered once, even when
            // several controls share it.
            foreach (CamControl cc in camcontrols)
            {
                if (!registeredServers.Contains(cc.Server))
                {
                    camDiagnosticsHelper.AddMonitor(this, cc.Server);
                    registeredServers.Add(cc.Server);
                }
            }
        }

        #region ICamDiagnosticsMonitor Members

        public void UpdateStatus(string servername, CCStatus status)
        {
            foreach (CameraStatus cs in status.Cameras)
            {
                CameraStatus storedStatus;

                if (serverStatus.TryGetValue(cs.Id, out storedStatus))
                {
                    // Only a name change counts here; other fields of a newer status for a known
                    // Id are not stored.
                    if (storedStatus.Name.CompareTo(cs.Name) != 0)
                    {
                        serverStatus[cs.Id] = cs;
                        UpdateCamView();
                    }
                }
                else
                {
                    serverStatus.Add(cs.Id, cs);
                    UpdateCamView();
                }
            }
        }

        public void UpdateCamView()
        {
            // Status can arrive off the UI thread; then the call is queued with BeginInvoke to the
            // control's thread and re-enters this method there.
            if (camView.MainControl.InvokeRequired)
            {
                camView.MainControl.BeginInvoke((System.Windows.Forms.MethodInvoker)UpdateCamView);
                return;
            }

            camView.OnChannelsUpdated();
        }

        public void UpdateCameraStatus(string servername, CameraStatus camerastatus, bool detailsOnly)
        {
        }

        public void SetLicenseInfo(string servername, qualelia.CaptureCAM.LicenseInfo licenseInfo)
        {

        }

        public void SetClientsInfo(string servername, List<ClientConnectionInfo> clientsInfo)
        {

        }

        public void ConnectionLost(string servername) { }

        public void UpdateCameraStatistics(List<byte[]> diagnostics) { }

        public bool MonitorCameraStatistics { get { return false; } }

        public bool MonitorRtspClientsInfo { get { return false; } }

        public List<qualelia.CaptureCAM.DiagnoseRequest> GetCameraStatisticsRequests() { return null; }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            foreach (string server in registeredServers)
            {
                camDiagnosticsHelper.RemoveMonitor(this, server);
            }

            registeredServers.Clear();
            serverStatus.Clear();
        }

        #endregion

        /// <summary>
        /// Only camera status is requested from the helper; the other Monitor flags report false.
        /// </summary>
        public bool MonitorCameraStatus { get { return true; } }

        public bool MonitorCameraStatusOnly { get { return false; } }

        public string CameraIdToMonitor { get { return null; } }

        public bool MonitorLicense { get { return false; } }

        public bool MonitorClientsInfo { get { return false; } }

        public bool ForceUpdate { get; set; }
    }
}
