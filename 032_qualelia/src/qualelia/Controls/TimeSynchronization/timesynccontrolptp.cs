/*
 * A docked WinForms panel for the Ptp time-sync mode. iott loads the iocax settings into the
 * domain spinner, two advanced spinners, the delay-mode list and an interface list, fetching the
 * adapter list once from a diagnose provider. iotu writes the same fields back. As in the
 * DiagMaster panel, iotv appends one TimeSync request and records its index. iotw takes the result
 * at that index and pulls a CPTPDiag from it when the mode is Ptp. That CPTPDiag fills the status,
 * current-master, offset and message-counter boxes.
 */
namespace qualelia.Controls.TimeSynchronization
{
    internal class TimeSyncControlPTP :
        System.Windows.Forms.UserControl,
        iomamh
    {
        #region private fields

        /// <summary>
        /// Cached adapter list: null until the first iott, and non-null afterwards because
        /// LoadNdisAdapters falls back to an empty list. The code treats Names (shown in cbItf) and
        /// NdisNames (stored in iocb) as parallel arrays by index.
        /// </summary>
        private qualelia.IoConfiguration.NdisAdaptersList ndisAdapters;
        /// <summary>
        /// Position of this control's request in the list passed to iotv; iotw reads results at the
        /// same position.
        /// </summary>
        private int timeSyncRequestIndex;

        #endregion



        #region constructor/destructor

        public TimeSyncControlPTP()
        {
            InitializeComponent();
            Dock = System.Windows.Forms.DockStyle.Fill;
        }



        #endregion



        /// <summary>
        /// Always Ptp. iotw uses SourceDiag only when the result's Mode equals this value.
        /// </summary>
        public qualelia.IoConfiguration.TimeSyncMode ionk
        {
            get
            {
                return qualelia.IoConfiguration.TimeSyncMode.Ptp;
            }
        }

        public void iots(qualelia.IoConfiguration.CIoConfig config)
        {
        }

        public void iott(iocagx config)
        {
            iocbhn settings = config.iocax;

            qualelia.Utility.NumericUpDownHelper.SetIntValue(spDomain, settings.iocc);

            // The floats pass through decimal into the spinners. A value outside a spinner's
            // Minimum..Maximum range (Maximum 10 from the designer) makes the Value setter throw.
            spAi.Value = System.Convert.ToDecimal(settings.iocg);
            spAp.Value = System.Convert.ToDecimal(settings.iocf);

            // The advanced spinners become visible only if Shift is held at the moment iott runs.
            // When hidden they still load and save their values.
            bool showAdvanced = (System.Windows.Forms.Control.ModifierKeys &
                System.Windows.Forms.Keys.Shift) == System.Windows.Forms.Keys.Shift;
            lbAi.Visible = showAdvanced;
            spAi.Visible = showAdvanced;
            lbAp.Visible = showAdvanced;
            spAp.Visible = showAdvanced;

            // Index 1 stands for ioce true and index 0 for false. iotu maps back the same way, so
            // the order of the two items must stay as it is.
            cbDelayMode.SelectedIndex = settings.ioce ? 1 : 0;

            // The adapters are fetched and the combo is filled only on the first call. Later calls
            // reuse the cached list and only reselect.
            if (ndisAdapters == null)
            {
                cbItf.Items.Clear();

                LoadNdisAdapters();

                cbItf.Items.AddRange(ndisAdapters.Names);
            }

            // Looks up the saved iocb among NdisNames. If nothing matches, such as a saved adapter
            // that is no longer present, index stays 0 and the first adapter is preselected.
            int index = 0;
            for (int i = 0; i < ndisAdapters.NdisNames.Length; i++)
            {
                if (ndisAdapters.NdisNames[i] == settings.iocb)
                {
                    index = i;
                    break;
                }
            }

            // With an empty adapter list Names.Length is 0, so no selection is made.
            if (index < ndisAdapters.Names.Length)
            {
                cbItf.SelectedIndex = index;
                cbItf.Text = ndisAdapters.Names[index];
            }
        }

        public void iotu(iocagx config)
        {
            iocbhn settings = config.iocax;

            settings.iocc = qualelia.Utility.NumericUpDownHelper.GetIntValue(spDomain);

            settings.iocg = System.Convert.ToSingle(spAi.Value);
            settings.iocf = System.Convert.ToSingle(spAp.Value);

            settings.ioce = cbDelayMode.SelectedIndex == 1;

            // If iott never ran, the adapter list was never loaded, and iocb keeps its previous
            // value.
            if (ndisAdapters == null)
                return;

            // No selection (-1) or an index beyond NdisNames stores an empty name. Otherwise the
            // identifier at the same index as the displayed name is saved.
            if (cbItf.SelectedIndex < 0 || cbItf.SelectedIndex >= ndisAdapters.NdisNames.Length)
                settings.iocb = "";
            else
                settings.iocb = ndisAdapters.NdisNames[cbItf.SelectedIndex];
        }

        /// <summary>
        /// If the object from iomjp.ape.iomhb(false) is not an IDiagnoseProvider3, an empty list is
        /// used. The same happens if the NdisItfList command returns anything but an
        /// NdisAdaptersList. Either way ndisAdapters is non-null after this call.
        /// </summary>
        private void LoadNdisAdapters()
        {
            qualelia.IDiagnoseProvider3 provider
                = iomjp.ape.iomhb(false) as qualelia.IDiagnoseProvider3;

            if (provider == null)
            {
                ndisAdapters = new qualelia.IoConfiguration.NdisAdaptersList();
                return;
            }

            ndisAdapters = provider.DoCommandEx(qualelia.DiagCommandType.NdisItfList, null)
                as qualelia.IoConfiguration.NdisAdaptersList;

            if (ndisAdapters == null)
                ndisAdapters = new qualelia.IoConfiguration.NdisAdaptersList();
        }

        public void iotv(System.Collections.Generic.List<qualelia.DiagnoseRequest> requests)
        {
            requests.Add(new qualelia.DiagnoseRequest
                (qualelia.DiagnoseRequestType.TimeSync));

            timeSyncRequestIndex = requests.Count - 1;
        }

        /// <summary>
        /// diag stays null unless the result exists, is a CTimeSyncInfo and has Mode Ptp. In every
        /// other case both update methods clear their boxes.
        /// </summary>
        public void iotw(object[] results)
        {
            qualelia.IoConfiguration.CTimeSyncInfo info = null;
            qualelia.IoConfiguration.CPTPDiag diag = null;

            if (results != null && timeSyncRequestIndex < results.Length)
            {
                info = results[timeSyncRequestIndex] as qualelia.IoConfiguration.CTimeSyncInfo;

                if (info != null &&
                    info.Mode == qualelia.IoConfiguration.TimeSyncMode.Ptp)
                {
                    diag = info.SourceDiag
                        as qualelia.IoConfiguration.CPTPDiag;
                }

            }

            UpdateStatus(diag);
            UpdateMasterInfo(diag, info);
        }

        private void UpdateStatus(qualelia.IoConfiguration.CPTPDiag diag)
        {
            if (diag == null)
            {
                qualelia.Utility.TBHelper.Update(tbStatus, "");
                return;
            }

            qualelia.Utility.TBHelper.Update(tbStatus, diag.Status);
        }

        /// <summary>
        /// With no diag every box is cleared and the master shows "??". Otherwise master, offset
        /// and adjustment are filled only when PortState is 8, and they read "N/A" for any other
        /// state. The message counters are refreshed whenever diag exists.
        /// </summary>
        private void UpdateMasterInfo
            (qualelia.IoConfiguration.CPTPDiag diag,
            qualelia.IoConfiguration.CTimeSyncInfo info)
        {
            if (diag == null)
            {
                qualelia.Utility.TBHelper.Update(tbCurrentMaster, "??");
                qualelia.Utility.TBHelper.Update(tbTimeOffset, "");
                qualelia.Utility.TBHelper.Update(tbTimeAdj, "");
                qualelia.Utility.TBHelper.Update(tbMsgSync, "");
                qualelia.Utility.TBHelper.Update(tbMsgFollowUp, "");
                qualelia.Utility.TBHelper.Update(tbMsgDelayReq, "");
                qualelia.Utility.TBHelper.Update(tbMsgDelayResp, "");
                qualelia.Utility.TBHelper.Update(tbMsgMan, "");
                qualelia.Utility.TBHelper.Update(tbMsgAnnounce, "");
                qualelia.Utility.TBHelper.Update(tbMsgPeer, "");
                return;
            }

            if (diag.PortState == 8)
            {
                // Any exception while reading or formatting the best master's address is logged
                // and turns the three master boxes into "!!". The counters below are still
                // updated.
                try
                {
                    byte[] address = diag.ForeignMasterAddress[diag.BestForeignMasterIndex];

                    if (address != null)
                    {
                        // A last byte of 0x01 selects the hex form of the first six bytes, so 00
                        // 1B 21 0A 0B 0C reads "00:1B:21:0A:0B:0C". Any other last byte treats the
                        // first four bytes as an IPv4 address.
                        if (address[address.Length - 1] == 0x01)
                        {
                            System.Text.StringBuilder sb
                                = new System.Text.StringBuilder();

                            for (int i = 0; i < 6; i++)
                            {
                                if (i != 0)
                                    sb.Append(":");

                                sb.Append(address[i].ToString("X2"));
                            }

                            qualelia.Utility.TBHelper.Update(tbCurrentMaster, sb.ToString());
                        }
                        else
                        {
                            System.Net.IPAddress ip
                                = new System.Net.IPAddress((long)System.BitConverter.ToUInt32(address, 0));
                            qualelia.Utility.TBHelper.Update(tbCurrentMaster, ip.ToString());
                        }

                        // Offset and adjustment are written only after an address was shown. An
                        // offset of 1.23456 reads "1.235 ms".
                        qualelia.Utility.TBHelper.Update(tbTimeOffset, info.OffsetFromSource.ToString("f3") + " ms");
                        qualelia.Utility.TBHelper.Update(tbTimeAdj, info.SysClockAdjustment.ToString("f0") + " ppm");
                    }
                }
                catch (System.Exception ex)
                {
                    qualelia.Logging.qualeliaLogger.DebugFormat(
                        "TimeSyncControlPTP.UpdateMasterInfo failed: {0}", ex);

                    qualelia.Utility.TBHelper.Update(tbCurrentMaster, "!!");
                    qualelia.Utility.TBHelper.Update(tbTimeOffset, "!!");
                    qualelia.Utility.TBHelper.Update(tbTimeAdj, "!!");
                }
            }
            else
            {
                qualelia.Utility.TBHelper.Update(tbCurrentMaster, "N/A");
                qualelia.Utility.TBHelper.Update(tbTimeOffset, "N/A");
                qualelia.Utility.TBHelper.Update(tbTimeAdj, "N/A");
            }

            qualelia.Utility.TBHelper.Update(tbMsgSync, diag.SyncMsgCounter);
            qualelia.Utility.TBHelper.Update(tbMsgFollowUp, diag.FollowupMsgCounter);
            qualelia.Utility.TBHelper.Update(tbMsgDelayReq, diag.DelayReqMsgCounter);
            qualelia.Utility.TBHelper.Update(tbMsgDelayResp, diag.DelayRespMsgCounter);
            qualelia.Utility.TBHelper.Update(tbMsgMan, diag.ManagementMsgCounter);
            qualelia.Utility.TBHelper.Update(tbMsgAnnounce, diag.AnnounceMsgCounter);

            // The three peer-delay counters have no separate boxes and are combined with + into
            // the one tbMsgPeer value.
            qualelia.Utility.TBHelper.Update(tbMsgPeer, diag.PeerDelayReqMsgCounter +
                diag.PeerDelayRespFollowupMsgCounter + diag.PeerDelayRespMsgCounter);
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
        /// Layout is built from this type's resources. spAi and spAp step by 0.01 up to 10, and
        /// spDomain goes up to 255. cbDelayMode takes its two items from resources in the order
        /// that iott and iotu rely on.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources
                = new System.ComponentModel.ComponentResourceManager(typeof(TimeSyncControlPTP));

            this.cbItf = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tbStatus = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.spAp = new qualelia.View.Utility.FormattedNumericUpDown();
            this.lbAp = new System.Windows.Forms.Label();
            this.lbAi = new System.Windows.Forms.Label();
            this.spAi = new qualelia.View.Utility.FormattedNumericUpDown();
            this.tbCurrentMaster = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.tbMsgFollowUp = new System.Windows.Forms.TextBox();
            this.tbMsgSync = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.tbMsgDelayResp = new System.Windows.Forms.TextBox();
            this.tbMsgDelayReq = new System.Windows.Forms.TextBox();
            this.gbMessages = new System.Windows.Forms.GroupBox();
            this.tbMsgMan = new System.Windows.Forms.TextBox();
            this.tbMsgAnnounce = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.tbMsgPeer = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.tbTimeAdj = new System.Windows.Forms.TextBox();
            this.tbTimeOffset = new System.Windows.Forms.TextBox();
            this.spDomain = new System.Windows.Forms.NumericUpDown();
            this.cbDelayMode = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.spAp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spAi)).BeginInit();
            this.gbMessages.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spDomain)).BeginInit();
            this.SuspendLayout();
            // 
            // cbItf
            // 
            resources.ApplyResources(this.cbItf, "cbItf");
            this.cbItf.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbItf.Name = "cbItf";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbStatus
            // 
            resources.ApplyResources(this.tbStatus, "tbStatus");
            this.tbStatus.Name = "tbStatus";
            this.tbStatus.ReadOnly = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // spAp
            // 
            this.spAp.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            resources.ApplyResources(this.spAp, "spAp");
            this.spAp.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spAp.Name = "spAp";
            this.spAp.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Normal;
            // 
            // lbAp
            // 
            resources.ApplyResources(this.lbAp, "lbAp");
            this.lbAp.Name = "lbAp";
            // 
            // lbAi
            // 
            resources.ApplyResources(this.lbAi, "lbAi");
            this.lbAi.Name = "lbAi";
            // 
            // spAi
            // 
            this.spAi.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            resources.ApplyResources(this.spAi, "spAi");
            this.spAi.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spAi.Name = "spAi";
            this.spAi.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Normal;
            // 
            // tbCurrentMaster
            // 
            resources.ApplyResources(this.tbCurrentMaster, "tbCurrentMaster");
            this.tbCurrentMaster.Name = "tbCurrentMaster";
            this.tbCurrentMaster.ReadOnly = true;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // tbMsgFollowUp
            // 
            resources.ApplyResources(this.tbMsgFollowUp, "tbMsgFollowUp");
            this.tbMsgFollowUp.Name = "tbMsgFollowUp";
            this.tbMsgFollowUp.ReadOnly = true;
            // 
            // tbMsgSync
            // 
            resources.ApplyResources(this.tbMsgSync, "tbMsgSync");
            this.tbMsgSync.Name = "tbMsgSync";
            this.tbMsgSync.ReadOnly = true;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // tbMsgDelayResp
            // 
            resources.ApplyResources(this.tbMsgDelayResp, "tbMsgDelayResp");
            this.tbMsgDelayResp.Name = "tbMsgDelayResp";
            this.tbMsgDelayResp.ReadOnly = true;
            // 
            // tbMsgDelayReq
            // 
            resources.ApplyResources(this.tbMsgDelayReq, "tbMsgDelayReq");
            this.tbMsgDelayReq.Name = "tbMsgDelayReq";
            this.tbMsgDelayReq.ReadOnly = true;
            // 
            // gbMessages
            // 
            resources.ApplyResources(this.gbMessages, "gbMessages");
            this.gbMessages.Controls.Add(this.tbMsgMan);
            this.gbMessages.Controls.Add(this.tbMsgAnnounce);
            this.gbMessages.Controls.Add(this.label12);
            this.gbMessages.Controls.Add(this.label13);
            this.gbMessages.Controls.Add(this.label14);
            this.gbMessages.Controls.Add(this.tbMsgPeer);
            this.gbMessages.Controls.Add(this.tbMsgSync);
            this.gbMessages.Controls.Add(this.label9);
            this.gbMessages.Controls.Add(this.tbMsgFollowUp);
            this.gbMessages.Controls.Add(this.label10);
            this.gbMessages.Controls.Add(this.label8);
            this.gbMessages.Controls.Add(this.tbMsgDelayResp);
            this.gbMessages.Controls.Add(this.label7);
            this.gbMessages.Controls.Add(this.tbMsgDelayReq);
            this.gbMessages.Name = "gbMessages";
            this.gbMessages.TabStop = false;
            // 
            // tbMsgMan
            // 
            resources.ApplyResources(this.tbMsgMan, "tbMsgMan");
            this.tbMsgMan.Name = "tbMsgMan";
            this.tbMsgMan.ReadOnly = true;
            // 
            // tbMsgAnnounce
            // 
            resources.ApplyResources(this.tbMsgAnnounce, "tbMsgAnnounce");
            this.tbMsgAnnounce.Name = "tbMsgAnnounce";
            this.tbMsgAnnounce.ReadOnly = true;
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // tbMsgPeer
            // 
            resources.ApplyResources(this.tbMsgPeer, "tbMsgPeer");
            this.tbMsgPeer.Name = "tbMsgPeer";
            this.tbMsgPeer.ReadOnly = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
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
            // spDomain
            // 
            resources.ApplyResources(this.spDomain, "spDomain");
            this.spDomain.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.spDomain.Name = "spDomain";
            // 
            // cbDelayMode
            // 
            this.cbDelayMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDelayMode.Items.AddRange(new object[] {
            resources.GetString("cbDelayMode.Items"),
            resources.GetString("cbDelayMode.Items1")});
            resources.ApplyResources(this.cbDelayMode, "cbDelayMode");
            this.cbDelayMode.Name = "cbDelayMode";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbDelayMode);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.spDomain);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.gbMessages);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.tbTimeAdj);
            this.Controls.Add(this.tbCurrentMaster);
            this.Controls.Add(this.tbTimeOffset);
            this.Controls.Add(this.lbAi);
            this.Controls.Add(this.spAi);
            this.Controls.Add(this.lbAp);
            this.Controls.Add(this.spAp);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbStatus);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cbItf);
            this.Controls.Add(this.label2);
            this.Name = "TimeSyncControlPTP";
            ((System.ComponentModel.ISupportInitialize)(this.spAp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spAi)).EndInit();
            this.gbMessages.ResumeLayout(false);
            this.gbMessages.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spDomain)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox cbItf;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbStatus;
        private System.Windows.Forms.Label label4;
        private qualelia.View.Utility.FormattedNumericUpDown spAp;
        private System.Windows.Forms.Label lbAp;
        private System.Windows.Forms.Label lbAi;
        private qualelia.View.Utility.FormattedNumericUpDown spAi;
        private System.Windows.Forms.TextBox tbCurrentMaster;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox tbMsgFollowUp;
        private System.Windows.Forms.TextBox tbMsgSync;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox tbMsgDelayResp;
        private System.Windows.Forms.TextBox tbMsgDelayReq;
        private System.Windows.Forms.GroupBox gbMessages;
        private System.Windows.Forms.TextBox tbMsgMan;
        private System.Windows.Forms.TextBox tbMsgAnnounce;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox tbMsgPeer;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox tbTimeAdj;
        private System.Windows.Forms.TextBox tbTimeOffset;
        private System.Windows.Forms.NumericUpDown spDomain;
        private System.Windows.Forms.ComboBox cbDelayMode;
        private System.Windows.Forms.Label label1;



        #endregion

    }
}
