/*
 * A docked WinForms panel for the DiagMaster time-sync mode. iott copies the iocat settings into a
 * check box and a UTC/local radio pair, and iotu writes them back. For live status, iotv appends
 * one TimeSync diagnose request and remembers its position. iotw later takes the result at that
 * same position and shows its status, colour, offset and clock adjustment.
 */
namespace qualelia.Controls.TimeSynchronization
{
    internal class TimeSyncControlDGM :
        System.Windows.Forms.UserControl,
        iomamh
    {
        #region constructor/destructor

        public TimeSyncControlDGM()
        {
            InitializeComponent();
            Dock = System.Windows.Forms.DockStyle.Fill;
        }



        #endregion

        #region private fields

        /// <summary>
        /// Position of this control's request in the list passed to iotv. iotw reads the result
        /// array at the same position, so results must come back in request order. It stays 0 until
        /// iotv runs.
        /// </summary>
        private int timeSyncRequestIndex;

        #endregion

        /// <summary>
        /// Always DiagMaster. UpdateStatus discards any result whose Mode differs from this value.
        /// </summary>
        public qualelia.IoConfiguration.TimeSyncMode ionk
        {
            get
            {
                return qualelia.IoConfiguration.TimeSyncMode.DiagMaster;
            }
        }

        public void iots(qualelia.IoConfiguration.CIoConfig config)
        {

        }

        public void iott(iocagx config)
        {
            qualelia.IoConfiguration.CHPCiTOCSettings tocSettings = config.iocat;

            ckSyncHPCiTime.Checked = tocSettings.TimeSync;
            // The local button is tied to TimeSyncConvertToLocal being true and the UTC button to
            // false; iotu writes it back the same way, so the two must change together.
            rbTimeUtc.Checked = !tocSettings.TimeSyncConvertToLocal;
            rbTimeLocal.Checked = tocSettings.TimeSyncConvertToLocal;
        }

        /// <summary>
        /// The inverse of iott: only rbTimeLocal is read, so UTC is whatever remains when the local
        /// button is not checked.
        /// </summary>
        public void iotu(iocagx config)
        {
            qualelia.IoConfiguration.CHPCiTOCSettings tocSettings = config.iocat;

            tocSettings.TimeSync = ckSyncHPCiTime.Checked;
            tocSettings.TimeSyncConvertToLocal = rbTimeLocal.Checked;
        }

        /// <summary>
        /// The request is appended, so its index is Count - 1 after the Add; with two requests
        /// already listed it gets index 2.
        /// </summary>
        public void iotv(System.Collections.Generic.List<qualelia.DiagnoseRequest> requests)
        {
            requests.Add(new qualelia.DiagnoseRequest
                (qualelia.DiagnoseRequestType.TimeSync));

            timeSyncRequestIndex = requests.Count - 1;
        }

        /// <summary>
        /// A null array, an array too short for the stored index, or a result of another type all
        /// leave info null, which UpdateStatus treats as no data.
        /// </summary>
        public void iotw(object[] results)
        {
            qualelia.IoConfiguration.CTimeSyncInfo info = null;
            if (results != null && timeSyncRequestIndex < results.Length)
            {
                info = results[timeSyncRequestIndex] as
                    qualelia.IoConfiguration.CTimeSyncInfo;
            }

            UpdateStatus(info);
        }

        /// <summary>
        /// With a DiagMaster result the status text is always shown. The background is Lime when
        /// Active and Valid, Red when Active but not Valid, and the system control colour when not
        /// Active.
        /// </summary>
        private void UpdateStatus(qualelia.IoConfiguration.CTimeSyncInfo info)
        {
            if (info == null || info.Mode !=
                qualelia.IoConfiguration.TimeSyncMode.DiagMaster)
            {
                qualelia.Utility.TBHelper.Update(tbHPCiSyncStatus, "");
                qualelia.Utility.TBHelper.UpdateBackColor(tbHPCiSyncStatus,
                    System.Drawing.SystemColors.Control);
                qualelia.Utility.TBHelper.Update(tbTimeOffset, "");
                qualelia.Utility.TBHelper.Update(tbTimeAdj, "");
                return;
            }

            qualelia.Utility.TBHelper.Update(tbHPCiSyncStatus, info.GetStatus());

            if (info.Active)
            {
                qualelia.Utility.TBHelper.UpdateBackColor(tbHPCiSyncStatus,
                    info.Valid ? System.Drawing.Color.Lime : System.Drawing.Color.Red);
            }
            else
            {
                qualelia.Utility.TBHelper.UpdateBackColor(tbHPCiSyncStatus,
                    System.Drawing.SystemColors.Control);
            }

            // Offset and adjustment appear only for an active, valid sync. An offset of 0.12345
            // reads "0.123 ms" and an adjustment of 12.6 reads "13 ppm".
            if (info.Active && info.Valid)
            {
                qualelia.Utility.TBHelper.Update(tbTimeOffset,
                    info.OffsetFromSource.ToString("f3") + " ms");
                qualelia.Utility.TBHelper.Update(tbTimeAdj,
                    info.SysClockAdjustment.ToString("f0") + " ppm");
            }
            else
            {
                qualelia.Utility.TBHelper.Update(tbTimeOffset, "");
                qualelia.Utility.TBHelper.Update(tbTimeAdj, "");
            }
        }



        #region implementation

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Layout is built from this type's resources. The three text boxes are read-only because
        /// only iotw fills them.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources
                = new System.ComponentModel.ComponentResourceManager(typeof(TimeSyncControlDGM));

            this.label59 = new System.Windows.Forms.Label();
            this.rbTimeLocal = new System.Windows.Forms.RadioButton();
            this.rbTimeUtc = new System.Windows.Forms.RadioButton();
            this.tbHPCiSyncStatus = new System.Windows.Forms.TextBox();
            this.label45 = new System.Windows.Forms.Label();
            this.ckSyncHPCiTime = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tbTimeAdj = new System.Windows.Forms.TextBox();
            this.tbTimeOffset = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label59
            // 
            resources.ApplyResources(this.label59, "label59");
            this.label59.Name = "label59";
            // 
            // rbTimeLocal
            // 
            resources.ApplyResources(this.rbTimeLocal, "rbTimeLocal");
            this.rbTimeLocal.Name = "rbTimeLocal";
            this.rbTimeLocal.TabStop = true;
            this.rbTimeLocal.UseVisualStyleBackColor = true;
            // 
            // rbTimeUtc
            // 
            resources.ApplyResources(this.rbTimeUtc, "rbTimeUtc");
            this.rbTimeUtc.Name = "rbTimeUtc";
            this.rbTimeUtc.TabStop = true;
            this.rbTimeUtc.UseVisualStyleBackColor = true;
            // 
            // tbHPCiSyncStatus
            // 
            resources.ApplyResources(this.tbHPCiSyncStatus, "tbHPCiSyncStatus");
            this.tbHPCiSyncStatus.Name = "tbHPCiSyncStatus";
            this.tbHPCiSyncStatus.ReadOnly = true;
            // 
            // label45
            // 
            resources.ApplyResources(this.label45, "label45");
            this.label45.Name = "label45";
            // 
            // ckSyncHPCiTime
            // 
            resources.ApplyResources(this.ckSyncHPCiTime, "ckSyncHPCiTime");
            this.ckSyncHPCiTime.Name = "ckSyncHPCiTime";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbTimeAdj
            // 
            resources.ApplyResources(this.tbTimeAdj, "tbTimeAdj");
            this.tbTimeAdj.Name = "tbTimeAdj";
            this.tbTimeAdj.ReadOnly = true;
            // 
            // tbTimeOffset
            // 
            resources.ApplyResources(this.tbTimeOffset, "tbTimeOffset");
            this.tbTimeOffset.Name = "tbTimeOffset";
            this.tbTimeOffset.ReadOnly = true;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbTimeAdj);
            this.Controls.Add(this.tbTimeOffset);
            this.Controls.Add(this.label59);
            this.Controls.Add(this.rbTimeLocal);
            this.Controls.Add(this.rbTimeUtc);
            this.Controls.Add(this.tbHPCiSyncStatus);
            this.Controls.Add(this.label45);
            this.Controls.Add(this.ckSyncHPCiTime);
            this.Name = "TimeSyncControlDGM";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label59;
        private System.Windows.Forms.RadioButton rbTimeLocal;
        private System.Windows.Forms.RadioButton rbTimeUtc;
        private System.Windows.Forms.TextBox tbHPCiSyncStatus;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.CheckBox ckSyncHPCiTime;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbTimeAdj;
        private System.Windows.Forms.TextBox tbTimeOffset;

        #endregion

    }
}
