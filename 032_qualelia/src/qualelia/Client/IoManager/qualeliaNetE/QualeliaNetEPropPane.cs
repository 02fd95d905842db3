/*
 * Shows one card's configuration and polls live diagnostic values for it. OnInit loads the host's
 * non-loopback network adapters from the diagnose server into the static
 * QualeliaNetEConfigCmd_.NetworkAdapters. It then registers this pane as the static editor for
 * flags, object arrays and image descriptors, so the pane initialised most recently serves them
 * until OnClosed clears them. Polling depends on the selected tab. While the local or image page
 * is shown, one raw byte block is requested and decoded into the analog and digital signals of
 * Links[0]. While the diagnostics page is shown, both the request and the result are handed to
 * m_diag.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Net.NetworkInformation;

using qualelia.IoConfiguration;
using qualelia.IoConfiguration.qualeliaNetE;

using qualelia;
using qualelia.Utility;
using qualelia.Processing;
using qualelia.Client;



namespace qualelia.Client.IoManager.qualeliaNetE {
    internal class QualeliaNetEPropPane : IoManPropPaneElement, IIECFlags, IImage, IObjArray {
        protected Crownwood.DotNetMagic.Controls.TabPage m_pageDiag;
        private ioManCardDiagControl m_diag;
        private QualeliaNetEInfo m_fixedCard;


        /// <summary>
        /// The diagnostics tab is built here around an ioManCardDiagControl that receives this
        /// pane. Name and tag-address edits share one handler, which refreshes modules only for
        /// address-related fields.
        /// </summary>
        public QualeliaNetEPropPane() {

            m_tabControl.SelectedIndex = 0;

            m_tabControl.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(TabControl_SelectionChanged);

            m_tabControl.AllowDrop = true;

            m_tbName.TextChangedEx += new lorderelKeyPressEventHandler(tbNameTagAddress_TextChangedEx);
            m_tbTagAddress.TextChangedEx += new lorderelKeyPressEventHandler(tbNameTagAddress_TextChangedEx);

            //m_pageDiag
            m_diag = new ioManCardDiagControl(this);
            m_diag.Dock = DockStyle.Fill;
            // The tab takes its icon from the tab control's own image list, so the index must
            // exist in that list.
            m_pageDiag = new Crownwood.DotNetMagic.Controls.TabPage(ResourceText.Get("Diagnostics"), m_diag, m_tabControl.ImageList, 56);
            m_tabControl.TabPages.Add(m_pageDiag);

            this.AutoScaleMode = AutoScaleMode.None;
        }

        /// <summary>
        /// Only edits whose field name is Address, RawDataTypeString or BitNr call
        /// UpdateMods(true). Edits to any other named field are ignored here.
        /// </summary>
        protected virtual void tbNameTagAddress_TextChangedEx(object sender, tbLorderelKeyPressEventArgs e) {
            if (e.Name == "Address" || e.Name == "RawDataTypeString" || e.Name == "BitNr")
                UpdateMods(true);
        }

        public override void OnInit(object actualObj, object fixedObj) {
            base.OnInit(actualObj, fixedObj);
            UpdateNetworkAdapters();
            // These three static registrations route editor requests to this pane's dialogs.
            // OnClosed sets them back to null.
            QualeliaNetECFlagsEditor.Editor = this;
            QualeliaNetEObjArrayEditor.Editor = this;
            QualeliaNetEImageEditor.Editor = this;

            // Null when fixedObj is not a QualeliaNetEInfo.
            m_fixedCard = fixedObj as QualeliaNetEInfo;

            //setup Diagnostics Tab
            m_diag.OnInit(m_card);

        }

        public override void OnClosed() {

            base.OnClosed();

            QualeliaNetECFlagsEditor.Editor = null;
            QualeliaNetEObjArrayEditor.Editor = null;
            QualeliaNetEImageEditor.Editor = null;
        }

        /// <summary>
        /// Any switch to a non-null page triggers UpdateFast. A null newPage skips it.
        /// </summary>
        protected virtual void TabControl_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl widget, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage) {
            if (newPage != null)
                UpdateFast();
        }

        #region specific diag code

        /// <summary>
        /// On the local or image page this adds exactly one request of type HIDIRT_IBANETE, with Id
        /// 71 and the card's module number as the offset. On the diagnostics page the request is
        /// delegated. On any other page nothing is added.
        /// </summary>
        protected override void AssembleDiagRequests(IDiagnoseProvider diag, List<DiagnoseRequest> req_list, ref int diag_id) {
            if (m_pageLocal.Selected || m_pageDiagImages.Selected) {

                DiagnoseRequest req = new DiagnoseRequest();
                req.RequestType = DiagnoseRequestType.HIDIRT_IBANETE;
                req.Id = 71;
                req.Offset = m_card.ModuleNr;

                req_list.Add(req);
            }
            else if (m_pageDiag.Selected)
                m_diag.AssembleDiagRequests(diag, req_list, ref diag_id);
        }

        public override void AssembleDiagResults(string sender, int id, object[] results) {
            // Results for any other request id are dropped.
            if (id != m_diagRequestId)
                return;

            //1. validate

            if (results == null || results.Length == 0)
                return;

            if (m_pageLocal.Selected || m_pageDiagImages.Selected) {

                byte[] connection_status = results[0] as byte[];
                // If the first result is not a byte array, every analog and digital signal on
                // Links[0] is reset to 0.0.
                if (connection_status == null) //hmm, not yet updated
                {
                    foreach (QualeliaNetEBasicAnalogSignal signal in m_card.Links[0].AnalogSignals)
                        signal.CurrentValue = 0.0;

                    foreach (QualeliaNetEBasicDigitalSignal signal in m_card.Links[0].DigitalSignals)
                        signal.CurrentValue = 0.0;
                }
                else {
                    // Each analog signal decodes itself from the buffer, starting at its own
                    // Address.
                    foreach (QualeliaNetEBasicAnalogSignal signal in m_card.Links[0].AnalogSignals)
                        signal.SetFromBytes(connection_status, signal.Address);

                    int processed_data_size = connection_status.Length;

                    // A digital signal is updated only when its Address lies inside the buffer.
                    // Example: Address 3 and BitNr 5 give mask 0x20, so byte 3 equal to 0x24
                    // yields 1.0 and 0x04 yields 0.0. Signals beyond the buffer keep their
                    // previous value.
                    foreach (QualeliaNetEBasicDigitalSignal signal in m_card.Links[0].DigitalSignals) {
                        if (signal.Address < processed_data_size) {
                            int mask = 1 << signal.BitNr;
                            signal.CurrentValue = ((connection_status[signal.Address] & mask) != 0) ? 1.0 : 0.0;
                        }
                    }
                }

                // The display refresh is skipped while the pane is being disposed.
                if (!Disposing)
                    ForceUpdateIfActive();
            }
            else if (m_pageDiag.Selected)
                m_diag.AssembleDiagResults(results);
        }
        #endregion specific diag code

        #region network adapters to choose from; currently at most one per subnet

        /// <summary>
        /// If the provider is not an IDiagnoseProvider3, or the command returns no
        /// NetworkConfiguration, the static adapter array is left unchanged. Otherwise it is
        /// replaced by every adapter except loopback ones.
        /// </summary>
        private void UpdateNetworkAdapters() {
            //build unified network configuration
            //get it from ioDiagnoseServer

            using (WaitCursor wait_cursor = new WaitCursor()) {
                IDiagnoseProvider3 diag = IoManPropPaneHelpers.Instance.GetConfigurationAndDiagnostic(false) as IDiagnoseProvider3;
                if (diag != null) {
                    NetworkConfiguration config = diag.DoCommandEx(DiagCommandType.DCT_GET_SUBNET, null) as NetworkConfiguration;

                    if (config != null) {

                        List<NetworkAdapter> net_conf = new List<NetworkAdapter>();

                        //eliminate loop back
                        foreach (NetworkAdapter adapter in config.Adapters) {
                            if (adapter.ItfType != NetworkInterfaceType.Loopback)
                                net_conf.Add(adapter);
                        }

                        QualeliaNetEConfigCmd_.NetworkAdapters = net_conf.ToArray();
                    }
                }
            }
        }

        #endregion

        #region editors

        /// <summary>
        /// Returns the dialog's flags only when it closes with OK. Otherwise it returns the flags
        /// that were passed in.
        /// </summary>
        public INECFG_CFLAGS EditCFlags(INECFG_CFLAGS flags) {
            using (QualeliaNetECFlagsEditForm dlg = new QualeliaNetECFlagsEditForm()) {
                dlg.Flags = flags;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    return dlg.Flags;
            }
            return flags;
        }

        /// <summary>
        /// On OK the dialog writes its values back through SaveTo. The argument is returned in
        /// every case.
        /// </summary>
        public IBANETECFG_IMG_DESCR EditImageDescr(IBANETECFG_IMG_DESCR descr) {
            using (QualeliaNetEImgDescrEditForm dlg = new QualeliaNetEImgDescrEditForm()) {
                dlg.LoadFrom(descr);
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    dlg.SaveTo(descr);
            }
            return descr;
        }

        /// <summary>
        /// This follows the same LoadFrom, ShowDialog, SaveTo-on-OK pattern as EditImageDescr.
        /// </summary>
        public QualeliaNetEObjArray EditObjArray(QualeliaNetEObjArray objArray) {
            using (QualeliaNetEObjArrayEditForm dlg = new QualeliaNetEObjArrayEditForm()) {
                dlg.LoadFrom(objArray);
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    dlg.SaveTo(objArray);
            }
            return objArray;
        }

        #endregion

    }
}
