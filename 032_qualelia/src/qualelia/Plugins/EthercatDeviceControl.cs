/*
 * Tabbed panel for an EtherCAT interface device. It adds a link that opens EthercatSymbolCreator
 * on the device's symbol settings. It also adds a device diagnostics tab hosting an
 * EthercatDeviceDiagnosticsControl. While that tab is selected, diagnostic requests and answers go
 * to that control instead of the base class, and switching to or from it forces a new retrieval.
 * IInterfaceDevicePropertiesProvider answers with fixed values apart from the IP address.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using qualelia.Logging;
using qualelia.Plugins;
using qualelia.Client.Helpers;
using qualelia.DataTreeCtrl;
using qualelia.Utility;
using qualelia.IoConfiguration;
using Crownwood.DotNetMagic.Controls;
using qualelia.Controls;
using Crownwood.DotNetMagic.Common;
using qualelia.Data;
using qualelia.DataTreeCtrl.Tags;
using qualelia.Processing;
using qualelia.Client;
using qualelia.Helpers;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.Plugins
{
    internal class EthercatDeviceControl : TabbedDeviceControl, IInterfaceDevicePropertiesProvider {
        #region Members

        private IContainer components;
        private System.Windows.Forms.LinkLabel linkConfigureSymbols;

        /// <summary>
        /// Set in Init from the first module of the interface node; it is null if that module is
        /// not a CEthercatDevice.
        /// </summary>
        CEthercatDevice ethercatModule;

        EthercatDeviceDiagnosticsControl ctlModuleSettings;
        TabPage tabSettings;
        #endregion
        #region Construction 

        public EthercatDeviceControl() {
            
            InitializeComponent();

            linkConfigureSymbols.Text = IOManagerResources.ConfigureSymbols;
            // The link area is reset to the full localized text, because the designer's length of
            // 30 may not match it.
            linkConfigureSymbols.LinkArea = new LinkArea(0, linkConfigureSymbols.Text.Length);

            // Created once here; its tab page is only built on the first DoSetVisibleCore.
            ctlModuleSettings = new EthercatDeviceDiagnosticsControl(this);
        }

        #endregion 

        #region Overrides

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public override void Init(object objNode, object objDeviceModuleInterface) {
            base.Init(objNode, objDeviceModuleInterface);
            ethercatModule = ((CInterfaceTreeNode)tnBase).Modules[0] as CEthercatDevice;
        }

        /// <summary>
        /// Returns true only when the dialog closes with OK. It then refreshes the control
        /// registered as "EtherCATModuleControl" if that entry is an EthercatModuleControl. The
        /// settings object is edited in place either way.
        /// </summary>
        internal static bool CreateSymbols(CEthercatSymbolSettings _cloneSymInfo) {
            using (var form = new EthercatSymbolCreator(_cloneSymInfo)) {
                if (form.ShowDialog(IOManager.ClientControl) == DialogResult.OK) {
                    EthercatModuleControl moduleControl = IOManager.ClientControl.m_controlsDictionary["EtherCATModuleControl"] as EthercatModuleControl;
                    if (moduleControl != null)
                        moduleControl.UpdateSourceStatus();
                    return true;
                }
                return false;
            }
        }

        private void OnLinkCreateModelClicked(object sender, EventArgs e) {
            CreateSymbols( ethercatModule.EthercatSymbolInfo);
        }

        protected override void UpdateControlActions() {
            base.UpdateControlActions();
            // Symbols cannot be configured while the module is read-only.
            linkConfigureSymbols.Enabled = !m_objModule.IsReadOnly;
        }

        #region DEvICE DIAGNOSTICS TAB

        protected override void DoSetVisibleCore(bool value) {
            base.DoSetVisibleCore(value);

            // The tab is created on the first call only, so the diagnostics control is never added
            // twice.
            if (tabSettings == null) {
                tabSettings = new TabPage(IOManagerResources.DeviceDiagnostics, ctlModuleSettings, this.tabControl.ImageList, 248);
                this.tabControl.TabPages.Add(tabSettings);
            }
            // Keeps the diagnostics tab last: with five pages and the tab at index 2, it is
            // removed and re-added at index 4.
            if (tabControl.TabPages.IndexOf(tabSettings) != tabControl.TabPages.Count - 1) {
                tabControl.TabPages.Remove(tabSettings);
                tabControl.TabPages.Add(tabSettings);
            }
        }

        protected override void OnRequestDiagnostics(IDiagnoseProvider provider, System.Collections.Generic.List<DiagnoseRequest> list, ref int count) {
            // While the diagnostics tab is showing, only its control fills the request list; the
            // base requests are skipped.
            if (tabSettings != null && tabSettings.Selected) {
                ctlModuleSettings.RequestDiagnostics(provider, list, ref count);
                return;
            }
            base.OnRequestDiagnostics(provider, list, ref count);
        }

        public override void OnAnswerDiagnostics(string sErr, int request, object[] data) {
            // Answers for other request ids are dropped before routing.
            if (request != DiagnosticsRequestID)
                return;
            if (tabSettings != null && tabSettings.Selected) {
                ctlModuleSettings.ProcessDiagnostics(data);
                return;
            }
            base.OnAnswerDiagnostics(sErr, request, data);
        }

        protected override void OnTabControlSelectedIndexChanged(TabControl tc, TabPage tpOld, TabPage tpNew) {
            if (this.DesignMode)
                return;
            base.OnTabControlSelectedIndexChanged(tc, tpOld, tpNew);
            // Switching to or from the diagnostics tab changes who builds requests, so retrieval
            // is forced to rebuild them.
            if (tpOld == tabSettings || tpNew == tabSettings) {
                ForceDiagnosticsRetrieval();
            }
        }

        #endregion 

        #endregion

        #region IInterfaceDevicePropertiesProvider Members
        public string MachineLayerIpAddress {
            get {
                return ethercatModule.ParentIpAddress;
            }
        }
        public bool IsRemoteSyncMaster {
            get {
                return false;
            }
        }
        public ByteOrderEnum ByteOrder {
            get {
                return ByteOrderEnum.LittleEndian;
            }
            // Writes are ignored; the order is always little-endian.
            set {
            }
        }
        /// <summary>
        /// Only forces a diagnostics retrieval.
        /// </summary>
        public void AskSymbolDownload() {
            ForceDiagnosticsRetrieval();
        }
        public bool CheckSymbolDownload(IInterfaceDevice ioModule) {
            return false;
        }

        #endregion //IInterfaceDevicePropertiesProvider

        #region Designer generated code

        private void InitializeComponent()
        {
            this.linkConfigureSymbols = new System.Windows.Forms.LinkLabel();
            this.pnlActions.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctlSignals)).BeginInit();
            this.tabAnalog.SuspendLayout();
            this.tabDigital.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlActions
            // 
            this.pnlActions.Controls.Add(this.linkConfigureSymbols);
            this.pnlActions.Location = new System.Drawing.Point(16, 467);
            this.pnlActions.Size = new System.Drawing.Size(338, 46);
            this.pnlActions.Controls.SetChildIndex(this.ctlAction, 0);
            this.pnlActions.Controls.SetChildIndex(this.linkConfigureSymbols, 0);
            // 
            // ctlAction
            // 
            this.ctlAction.Location = new System.Drawing.Point(3, 25);
            // 
            // tabControl
            // 
            this.tabControl.Controls.SetChildIndex(this.tabGeneral, 0);
            // 
            // tabGeneral
            // 
            this.tabGeneral.Title = "General";
            // 
            // pnlGeneral
            // 
            this.pnlGeneral.Size = new System.Drawing.Size(338, 454);
            // 
            // tabAnalog
            // 
            this.tabAnalog.Title = "Analog";
            // 
            // tabDigital
            // 
            this.tabDigital.Title = "Digital";
            // 
            // linkConfigureSymbols
            // 
            this.linkConfigureSymbols.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.linkConfigureSymbols.LinkArea = new System.Windows.Forms.LinkArea(0, 30);
            this.linkConfigureSymbols.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.linkConfigureSymbols.Location = new System.Drawing.Point(3, 8);
            this.linkConfigureSymbols.Name = "linkConfigureSymbols";
            this.linkConfigureSymbols.Size = new System.Drawing.Size(325, 17);
            this.linkConfigureSymbols.TabIndex = 3;
            this.linkConfigureSymbols.TabStop = true;
            this.linkConfigureSymbols.Text = "Configure symbols";
            this.linkConfigureSymbols.UseCompatibleTextRendering = true;
            this.linkConfigureSymbols.Click += new System.EventHandler(this.OnLinkCreateModelClicked);
            // 
            // EthercatDeviceControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "EthercatDeviceControl";
            this.pnlActions.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabGeneral.ResumeLayout(false);
            this.tabGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctlSignals)).EndInit();
            this.tabAnalog.ResumeLayout(false);
            this.tabDigital.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
