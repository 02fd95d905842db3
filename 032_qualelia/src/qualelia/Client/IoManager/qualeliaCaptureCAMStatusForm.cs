/*
 * Shows a live status window for one camera. The data comes either from a local or networked COM
 * control or, in remote mode, from a diagnostics client. The constructor stores the server and
 * camera names and opens the COM connection only when not remote. OnLoad does a first refresh and
 * starts the timer, which then refreshes once per second. Update_ picks the remote or the local
 * path; both fill the same read-only text boxes, or fill them with "?" when the camera cannot be
 * found or reached. Closing stops the timer and releases the COM object.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using C21RTP;
using qualelia.CaptureCAM;

namespace qualelia.Client.IoManager
{
    public class qualeliaCaptureCAMStatusForm : System.Windows.Forms.Form
    {
        private string _camName;
        private string _magName;
        /// <summary>
        /// Fixes the data source for the whole life of the form; it is set once in the constructor.
        /// </summary>
        private bool _remote;

        /// <summary>
        /// COM control used in local mode. It is null when remote, when Connect failed or after
        /// closing, and Update_ then skips the local refresh.
        /// </summary>
        private IC21TRMControl _control = null;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.TextBox tbStatus;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbCont;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbProtected;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbRes;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbFps;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbBitrate;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button btClose;
        private System.Windows.Forms.Timer tmUpdate;
        private System.Windows.Forms.TextBox tbNrSeq;
        private System.Windows.Forms.Label label9;
        
        public qualeliaCaptureCAMStatusForm(string magName, string camName, bool remote)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            _magName = magName;
            _camName = camName;
            _remote = remote;
            if (!remote)
                Connect(magName);
        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);

            // do a first update
            Update_();

            // The timer starts only after the first refresh, so the form opens with data already
            // filled in.
            tmUpdate.Enabled = true;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
            
            // The timer is stopped before the COM object is released, so no later tick reaches the
            // released control.
            tmUpdate.Enabled = false;

            if (null != _control) {
                Marshal.ReleaseComObject(_control);
                _control = null;
            }

            base.OnClosing(e);
        }

        private void timer1_Tick(object sender, EventArgs e) {
            
            // Ticking is paused while the refresh runs, so the one-second interval counts from the
            // end of each refresh.
            tmUpdate.Enabled = false;

            Update_();

            tmUpdate.Enabled = true;
        }

        private void Update_() {

            if (_remote) 
            {
                UpdateRemote();
            }
            else if (null != _control)
            {
                UpdateLocal();
            }
        }

        private void Connect(string netRef) {
            try {
                // The literal "(local)" selects the in-process control class, and any other name
                // selects the networked class; both are then driven through the same interface.
                if (netRef == "(local)") {
                    C21TRMControlLocalClass l = new C21TRMControlLocalClass();
                    _control = l;
                }
                else {
                    C21TRMControlClass c = new C21TRMControlClass();
                    _control = c;
                }

                // Connect and Ping must both succeed. Any exception leaves _control null, so the
                // form never runs the local refresh and its boxes keep their designer text.
                _control.Connect(netRef, "");

                string u;
                _control.Ping(out u);
            }
            catch (System.Exception) {
                _control = null;
            }
        }

        private void UpdateLocal() {
            if (null == _control)
                return;

            // sources and source status
            bool filtered = false;
            SOURCE_ENTRY3 info = new SOURCE_ENTRY3();
            try {
                IC21SourceEnum3 s3;
                _control.GetSourceEnum3(out s3);
                uint fetched = 0;
                // Pulls one entry at a time until a source name matches the camera name, ignoring
                // case, or the enumerator returns nothing. Any exception ends the search with
                // filtered still false, which shows the "?" placeholders.
                do {
                    s3.Next(1, ref info, ref fetched);
                    if (fetched > 0) {
                        if (0 == string.Compare(_camName, info.seName, true)) {
                            filtered = true;
                            break;
                        }
                    }
                } while (fetched > 0);
            }
            catch (System.Exception) {
            }

            if (filtered) {
                qualelia.Utility.TBHelper.Update(tbName, info.seName);

                string Status = "";
                // Storage states take priority over the source state; a pending init stage of
                // 0.456 is passed to the message as 45.6.
                if (info.seStorageStatus == _STORAGE_STATUS.STOS_PENDING) //pending
                {
                    Status = ResourceHelper.GetString("qualeliaCaptureCAMInitStorage",
                        (info.seStorageInitStage * 100).ToString("f1"));
                }
                else if (info.seStorageStatus == _STORAGE_STATUS.STOS_STANDBY) //standby
                {
                    Status = ResourceHelper.GetString("qualeliaCaptureCAMStorageNotAvailable");
                }
                else
                {
                    switch (info.seSourceStatus)
                    {
                        case _SOURCE_STATUS.SOS_LIGHTOUT:
                            Status = ResourceHelper.GetString("qualeliaCaptureCAMNoVideo");
                            break;
                        case _SOURCE_STATUS.SOS_VIDEOOK:
                            Status = ResourceHelper.GetString("StrLinkOk");
                            break;
                        default:
                            Status = ResourceHelper.GetString("qualeliaCaptureCAMCameraNotAvailable");
                            break;
                    }
                }

                qualelia.Utility.TBHelper.Update(tbStatus, Status);

                // Equal oldest and newest times mean no stored images. Otherwise the span is shown
                // in days once it reaches a whole day and in hours below that, followed by the
                // local start and end times; for example, 36 hours gives 1.5 Days and 20 hours
                // gives 20.0 Hours.
                if (info.seTempMinTime == info.seTempMaxTime) {
                    qualelia.Utility.TBHelper.Update(tbCont, ResourceHelper.GetString("qualeliaCaptureCAMNoImages"));
                }
                else {
                    DateTime tmin = DateTime.FromFileTime(info.seTempMinTime);
                    DateTime tmax = DateTime.FromFileTime(info.seTempMaxTime);
                    TimeSpan ts = tmax - tmin;
                    string duration = (ts.Days > 0) ? ts.TotalDays.ToString("f1") + " " + ResourceHelper.GetString("Days") : ts.TotalHours.ToString("f1") + " " + ResourceHelper.GetString("Hours");
                    qualelia.Utility.TBHelper.Update(tbCont, duration + "\r\n" + tmin.ToString() + " - " + tmax.ToString());
                }

                // The protected range follows the same rule as the continuous range above.
                if (info.seProtectedMinTime == info.seProtectedMaxTime) {
                    qualelia.Utility.TBHelper.Update(tbProtected, ResourceHelper.GetString("qualeliaCaptureCAMNoImages"));
                }
                else {
                    DateTime tmin = DateTime.FromFileTime(info.seProtectedMinTime);
                    DateTime tmax = DateTime.FromFileTime(info.seProtectedMaxTime);
                    TimeSpan ts = tmax - tmin;
                    string duration = (ts.Days > 0) ? ts.TotalDays.ToString("f1") + " " + ResourceHelper.GetString("Days") : ts.TotalHours.ToString("f1") + " " + ResourceHelper.GetString("Hours");
                    qualelia.Utility.TBHelper.Update(tbProtected, duration + "\r\n" + tmin.ToString() + " - " + tmax.ToString());
                }

                qualelia.Utility.TBHelper.Update(tbNrSeq, info.seSequenceCount.ToString());
                qualelia.Utility.TBHelper.Update(tbRes, info.seInfoCompressed.siWidth.ToString() + " x " + info.seInfoCompressed.siHeight.ToString());

                // fps stays 0 when the frame duration is zero; a duration of 400000 gives 10000000
                // / 400000 = 25 fps.
                double fps = 0;
                if (info.seInfoCompressed.siFrameDuration != 0)
                    fps = 10000000.0 / info.seInfoCompressed.siFrameDuration;
                qualelia.Utility.TBHelper.Update(tbFps, fps.ToString() + " fps");
                // Average frame size in bytes times 8 gives bits per frame; times fps and divided
                // by 1024 gives kbit/s. For example, 25 fps at 5000 bytes gives 25 * 40000 / 1024
                // = 976.56, shown as 977.
                double bitrate = fps * (info.seStatistics.ssAvgFrameSize * 8) / 1024;
                qualelia.Utility.TBHelper.Update(tbBitrate, bitrate.ToString("f0") + " kbit/s");
            }
            else {
                // The placeholders cover every box except tbNrSeq, which keeps its last value.
                qualelia.Utility.TBHelper.Update(tbName, _camName);
                qualelia.Utility.TBHelper.Update(tbStatus, "?");
                qualelia.Utility.TBHelper.Update(tbCont, "?");
                qualelia.Utility.TBHelper.Update(tbProtected, "?");
                qualelia.Utility.TBHelper.Update(tbRes, "?");
                qualelia.Utility.TBHelper.Update(tbFps, "?");
                qualelia.Utility.TBHelper.Update(tbBitrate, "?");
            }
        }

        private void UpdateRemote() {
            CameraStatus stat = null;
            try
            {
                // A new client is created for each refresh and closed in finally, even when the
                // query throws. Any failure, including construction of the client, yields null and
                // the "?" placeholders.
                CCDiagnosticsClient tc = new CCDiagnosticsClient(_magName);
                try
                {
                    stat = tc.GetCameraStatus(_camName);
                }
                finally
                {
                    tc.SafeClose();
                }
            }
            catch (System.Exception)
            {
                stat = null;
            }
            if (stat != null)
            {
                qualelia.Utility.TBHelper.Update(tbName, stat.Name);

                // Each state sets both text and background colour: grey for disabled, yellow for
                // start-up and storage preparation, red for errors, no video and stopped, and lime
                // for recording. Error states append the server's error text, and a StorageInit of
                // 0.5 shows as 50.00%. A state not listed leaves the previous text and colour.
                switch (stat.State)
                {
                    case CameraState.Disabled:
                        qualelia.Utility.TBHelper.Update(tbStatus, ResourceHelper.GetString("Disabled"));
                        qualelia.Utility.TBHelper.UpdateBackColor(tbStatus, Color.DarkGray);
                        break;
                    case CameraState.CheckingConfig:
                        qualelia.Utility.TBHelper.Update(tbStatus, ResourceHelper.GetString("CheckingConfig"));
                        qualelia.Utility.TBHelper.UpdateBackColor(tbStatus, Color.Yellow);
                        break;
                    case CameraState.ConfigError:
                        qualelia.Utility.TBHelper.Update(tbStatus, ResourceHelper.GetString("ConfigError") + "\r\n" + stat.Error);
                        qualelia.Utility.TBHelper.UpdateBackColor(tbStatus, Color.Red);
                        break;
                    case CameraState.StorageError:
                        qualelia.Utility.TBHelper.Update(tbStatus, ResourceHelper.GetString("StorageError") + "\r\n" + stat.Error);
                        qualelia.Utility.TBHelper.UpdateBackColor(tbStatus, Color.Red);
                        break;
                    case CameraState.StorageLoadingIndex:
                        qualelia.Utility.TBHelper.Update(tbStatus, ResourceHelper.GetString("StorageLoadingIndex") + "\r\n" + (stat.StorageInit * 100).ToString("f2") + "%");
                        qualelia.Utility.TBHelper.UpdateBackColor(tbStatus, Color.Yellow);
                        break;
                    case CameraState.StorageCreatingVideo:
                        qualelia.Utility.TBHelper.Update(tbStatus, ResourceHelper.GetString("StorageCreatingVideo") + "\r\n" + (stat.StorageInit * 100).ToString("f2") + "%");
                        qualelia.Utility.TBHelper.UpdateBackColor(tbStatus, Color.Yellow);
                        break;
                    case CameraState.StorageInitialized:
                        qualelia.Utility.TBHelper.Update(tbStatus, ResourceHelper.GetString("StorageInitialized"));
                        qualelia.Utility.TBHelper.UpdateBackColor(tbStatus, Color.Yellow);
                        break;
                    case CameraState.StartRecording:
                        qualelia.Utility.TBHelper.Update(tbStatus, ResourceHelper.GetString("StartRecording"));
                        qualelia.Utility.TBHelper.UpdateBackColor(tbStatus, Color.Yellow);
                        break;
                    case CameraState.RecordingError:
                        qualelia.Utility.TBHelper.Update(tbStatus, ResourceHelper.GetString("RecordingError") + "\r\n" + stat.Error);
                        qualelia.Utility.TBHelper.UpdateBackColor(tbStatus, Color.Red);
                        break;
                    case CameraState.NoVideo:
                        qualelia.Utility.TBHelper.Update(tbStatus, ResourceHelper.GetString("NoVideo"));
                        qualelia.Utility.TBHelper.UpdateBackColor(tbStatus, Color.Red);
                        break;
                    case CameraState.Recording:
                        qualelia.Utility.TBHelper.Update(tbStatus, ResourceHelper.GetString("OK"));
                        qualelia.Utility.TBHelper.UpdateBackColor(tbStatus, Color.Lime);
                        break;
                    case CameraState.Stopped:
                        qualelia.Utility.TBHelper.Update(tbStatus, ResourceHelper.GetString("Stopped"));
                        qualelia.Utility.TBHelper.UpdateBackColor(tbStatus, Color.Red);
                        break;
                }

                // Unlike the local path, times are converted to local time by the diagnostics
                // converter, and the empty case uses a different resource string.
                if (stat.ContinuousBegin == stat.ContinuousEnd)
                {
                    qualelia.Utility.TBHelper.Update(tbCont, ResourceHelper.GetString("StorageNoVideo"));
                }
                else
                {
                    DateTime tmin, tmax;
                    tmin = CCTimeConverter.ConvertToLocal(stat.ContinuousBegin);
                    tmax = CCTimeConverter.ConvertToLocal(stat.ContinuousEnd);
                    TimeSpan ts = tmax - tmin;
                    string duration = (ts.Days > 0) ? ts.TotalDays.ToString("f1") + " " + ResourceHelper.GetString("Days") : ts.TotalHours.ToString("f1") + " " + ResourceHelper.GetString("Hours");
                    qualelia.Utility.TBHelper.Update(tbCont, duration + "\r\n" + tmin.ToString() + " - " + tmax.ToString());
                }

                // The protected range uses >=, so a begin after its end also counts as no video,
                // while the continuous range above checks only for equality.
                if (stat.ProtectedBegin >= stat.ProtectedEnd)
                {
                    qualelia.Utility.TBHelper.Update(tbProtected, ResourceHelper.GetString("StorageNoVideo"));
                }
                else
                {
                    DateTime tmin, tmax;
                    tmin = CCTimeConverter.ConvertToLocal(stat.ProtectedBegin);
                    tmax = CCTimeConverter.ConvertToLocal(stat.ProtectedEnd);
                    TimeSpan ts = tmax - tmin;
                    string duration = (ts.Days > 0) ? ts.TotalDays.ToString("f1") + " " + ResourceHelper.GetString("Days") : ts.TotalHours.ToString("f1") + " " + ResourceHelper.GetString("Hours");
                    qualelia.Utility.TBHelper.Update(tbProtected, duration + "\r\n" + tmin.ToString() + " - " + tmax.ToString());
                }


                // Frame rate and bit rate come straight from the server here rather than being
                // derived as in the local path.
                qualelia.Utility.TBHelper.Update(tbNrSeq, stat.NrSequences);
                qualelia.Utility.TBHelper.Update(tbRes, stat.Format.Width.ToString() + " x " + stat.Format.Height.ToString());
                qualelia.Utility.TBHelper.Update(tbFps, stat.ActualFps.ToString("f2") + " fps");
                qualelia.Utility.TBHelper.Update(tbBitrate, stat.ActualBitRate.ToString("f0") + " kbit/s");
            }
            else
            {
                qualelia.Utility.TBHelper.Update(tbName, _camName);
                qualelia.Utility.TBHelper.Update(tbStatus, "?");
                qualelia.Utility.TBHelper.Update(tbCont, "?");
                qualelia.Utility.TBHelper.Update(tbProtected, "?");
                qualelia.Utility.TBHelper.Update(tbRes, "?");
                qualelia.Utility.TBHelper.Update(tbFps, "?");
                qualelia.Utility.TBHelper.Update(tbBitrate, "?");
            }

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components, including the update timer, are disposed here; the COM control
            // is released in OnClosing instead.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
          this.components = new System.ComponentModel.Container();
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(qualeliaCaptureCAMStatusForm));
          this.label1 = new System.Windows.Forms.Label();
          this.tbName = new System.Windows.Forms.TextBox();
          this.tbStatus = new System.Windows.Forms.TextBox();
          this.label2 = new System.Windows.Forms.Label();
          this.tbCont = new System.Windows.Forms.TextBox();
          this.label4 = new System.Windows.Forms.Label();
          this.tbProtected = new System.Windows.Forms.TextBox();
          this.label5 = new System.Windows.Forms.Label();
          this.tbRes = new System.Windows.Forms.TextBox();
          this.label6 = new System.Windows.Forms.Label();
          this.tbFps = new System.Windows.Forms.TextBox();
          this.label7 = new System.Windows.Forms.Label();
          this.tbBitrate = new System.Windows.Forms.TextBox();
          this.label8 = new System.Windows.Forms.Label();
          this.btClose = new System.Windows.Forms.Button();
          this.tmUpdate = new System.Windows.Forms.Timer(this.components);
          this.tbNrSeq = new System.Windows.Forms.TextBox();
          this.label9 = new System.Windows.Forms.Label();
          this.SuspendLayout();
          // 
          // label1
          // 
          resources.ApplyResources(this.label1, "label1");
          this.label1.Name = "label1";
          // 
          // tbName
          // 
          resources.ApplyResources(this.tbName, "tbName");
          this.tbName.Name = "tbName";
          this.tbName.ReadOnly = true;
          // 
          // tbStatus
          // 
          resources.ApplyResources(this.tbStatus, "tbStatus");
          this.tbStatus.Name = "tbStatus";
          this.tbStatus.ReadOnly = true;
          // 
          // label2
          // 
          resources.ApplyResources(this.label2, "label2");
          this.label2.Name = "label2";
          // 
          // tbCont
          // 
          resources.ApplyResources(this.tbCont, "tbCont");
          this.tbCont.Name = "tbCont";
          this.tbCont.ReadOnly = true;
          // 
          // label4
          // 
          resources.ApplyResources(this.label4, "label4");
          this.label4.Name = "label4";
          // 
          // tbProtected
          // 
          resources.ApplyResources(this.tbProtected, "tbProtected");
          this.tbProtected.Name = "tbProtected";
          this.tbProtected.ReadOnly = true;
          // 
          // label5
          // 
          resources.ApplyResources(this.label5, "label5");
          this.label5.Name = "label5";
          // 
          // tbRes
          // 
          resources.ApplyResources(this.tbRes, "tbRes");
          this.tbRes.Name = "tbRes";
          this.tbRes.ReadOnly = true;
          // 
          // label6
          // 
          resources.ApplyResources(this.label6, "label6");
          this.label6.Name = "label6";
          // 
          // tbFps
          // 
          resources.ApplyResources(this.tbFps, "tbFps");
          this.tbFps.Name = "tbFps";
          this.tbFps.ReadOnly = true;
          // 
          // label7
          // 
          resources.ApplyResources(this.label7, "label7");
          this.label7.Name = "label7";
          // 
          // tbBitrate
          // 
          resources.ApplyResources(this.tbBitrate, "tbBitrate");
          this.tbBitrate.Name = "tbBitrate";
          this.tbBitrate.ReadOnly = true;
          // 
          // label8
          // 
          resources.ApplyResources(this.label8, "label8");
          this.label8.Name = "label8";
          // 
          // btClose
          // 
          this.btClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
          resources.ApplyResources(this.btClose, "btClose");
          this.btClose.Name = "btClose";
          this.btClose.UseVisualStyleBackColor = true;
          // 
          // tmUpdate
          // 
          this.tmUpdate.Interval = 1000;
          this.tmUpdate.Tick += new System.EventHandler(this.timer1_Tick);
          // 
          // tbNrSeq
          // 
          resources.ApplyResources(this.tbNrSeq, "tbNrSeq");
          this.tbNrSeq.Name = "tbNrSeq";
          this.tbNrSeq.ReadOnly = true;
          // 
          // label9
          // 
          resources.ApplyResources(this.label9, "label9");
          this.label9.Name = "label9";
          // 
          // qualeliaCaptureCAMStatusForm
          // 
          this.AcceptButton = this.btClose;
          resources.ApplyResources(this, "$this");
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.CancelButton = this.btClose;
          this.Controls.Add(this.tbNrSeq);
          this.Controls.Add(this.label9);
          this.Controls.Add(this.btClose);
          this.Controls.Add(this.tbBitrate);
          this.Controls.Add(this.label8);
          this.Controls.Add(this.tbFps);
          this.Controls.Add(this.label7);
          this.Controls.Add(this.tbRes);
          this.Controls.Add(this.label6);
          this.Controls.Add(this.tbProtected);
          this.Controls.Add(this.label5);
          this.Controls.Add(this.tbCont);
          this.Controls.Add(this.label4);
          this.Controls.Add(this.tbStatus);
          this.Controls.Add(this.label2);
          this.Controls.Add(this.tbName);
          this.Controls.Add(this.label1);
          this.MaximizeBox = false;
          this.MinimizeBox = false;
          this.Name = "qualeliaCaptureCAMStatusForm";
          this.ResumeLayout(false);
          this.PerformLayout();

        }
        #endregion
    }
}
