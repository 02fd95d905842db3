/*
 * Editor for a CAN device unit that adds a diagnostics tab beside the inherited configuration,
 * parameter and validation tabs, plus a link that opens the COB timeout dialog. Diagnose polling
 * depends on the selected tab: the configuration and parameter tabs use the base requests, while
 * the diagnostics tab sends one CANLastError request and passes the reply to the embedded
 * CanDiagnoseControl. The request id comes from a static cache that maps lower-cased IP addresses
 * to device class codes and is filled on first lookup through the diagnose provider. The
 * diagnostics control is pointed at the current unit whenever the property grid selection changes
 * and after validation.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;

using Crownwood.DotNetMagic.Controls;

using qualelia;
using qualelia.Utility;

using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;


namespace qualelia.Controls
{
    internal class CanDeviceControl : CanUnitControl
    {
        private IContainer components;
        private TabPage m_tabPageDiagnose;
        private AddPanel m_panelAdd;
        private CanDiagnoseControl m_canDiagnoseControl;
        private LinkLabel m_linkConfigureCob;
        /// <summary>
        /// Shared by all instances; maps a lower-cased IP address to a device class code, caches -1
        /// for addresses that could not be resolved, and is emptied only by
        /// ClearDeviceClassCodeMapping.
        /// </summary>
        private static Dictionary<string, int> m_mapIpToDeviceClassCode = new Dictionary<string, int>();

        public CanDeviceControl()
        {
            InitializeComponent();
            AddInitTimeOutTab(120);
            m_canDiagnoseControl = new CanDiagnoseControl();
            m_canDiagnoseControl.Dock = DockStyle.Fill;
            // Every tab switch refreshes the parameter list through TabControl_SelectionChanged.
            m_tabControl.SelectionChanged += TabControl_SelectionChanged;

            m_linkConfigureCob.Text = Localizer.GetString("ConfigureCobTimeouts");
            // The link area covers the whole localized text so that any part of the label can be
            // clicked; it must be set after the text, because its length depends on the
            // translation.
            m_linkConfigureCob.LinkArea = new LinkArea(0, m_linkConfigureCob.Text.Length);
            m_group1.EnableWithPropertyGrid = false;
            m_group2.EnableWithPropertyGrid = false;

            AutoScaleMode = AutoScaleMode.None;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CanDeviceControl));
			this.m_panelAdd = new qualelia.Controls.AddPanel();
            this.m_linkConfigureCob = new System.Windows.Forms.LinkLabel();
            this.m_tabControl.SuspendLayout();
            this.m_tabPageConfiguration.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_panelValidationLight)).BeginInit();
            this.m_tabPageConf.SuspendLayout();
            this.m_tabPageParameter.SuspendLayout();
            this.m_panelAdd.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_tabControl
            // 
			this.m_tabControl.Controls.SetChildIndex(this.m_tabPageConfiguration, 0);
			// 
			// m_tabPageConfiguration
			// 
			this.m_tabPageConfiguration.Controls.Add(this.m_panelAdd);
			this.m_tabPageConfiguration.Controls.SetChildIndex(this.m_propGrid, 0);
			this.m_tabPageConfiguration.Controls.SetChildIndex(this.m_panelValidationLight, 0);
            this.m_tabPageConfiguration.Controls.SetChildIndex(this.m_panelAdd, 0);
			// 
			// m_propGrid
			// 
			resources.ApplyResources(this.m_propGrid, "propGrid");
			// 
			// m_panelAdd
			// 
			resources.ApplyResources(this.m_panelAdd, "addPanel");
			this.m_panelAdd.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.m_panelAdd.Controls.Add( m_linkConfigureCob );
			this.m_panelAdd.Name = "addPanel";
            // 
            // m_linkConfigureCob
            // 
            resources.ApplyResources(this.m_linkConfigureCob, "linkConfigureCob");
            this.m_linkConfigureCob.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.m_linkConfigureCob.Name = "linkConfigureCob";
            this.m_linkConfigureCob.TabStop = true;
            this.m_linkConfigureCob.UseCompatibleTextRendering = true;
			this.m_linkConfigureCob.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkConfigureCob_LinkClicked);
            // 
            // CanDeviceControl
            // 
			resources.ApplyResources(this, "$this");
            this.Name = "CanDeviceControl";
            this.m_tabControl.ResumeLayout(false);
            this.m_tabPageConfiguration.ResumeLayout(false);
            this.m_tabPageConfiguration.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_panelValidationLight)).EndInit();
            this.m_tabPageConf.ResumeLayout(false);
            this.m_tabPageParameter.ResumeLayout(false);
            this.m_panelAdd.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        protected override void AddValidationTab(bool select)
        {
            base.AddValidationTab(select);
            // The null check stops the diagnostics tab from being added a second time on repeated
            // validation; the tab reuses the control created in the constructor.
            if (m_tabPageDiagnose == null)
            {
                m_tabPageDiagnose = new TabPage(Localizer.GetString("Diagnostics"), m_canDiagnoseControl, m_tabControl.ImageList, 56);
                m_tabControl.TabPages.Add(m_tabPageDiagnose);
            }
        }

        public override void OnPropertyGridSelectionChanged(object sender, object e)
        {
            base.OnPropertyGridSelectionChanged(sender, e);
            m_canDiagnoseControl.SetBrowser(m_unit as IOCanDeviceUnit);
            // Relies on the unit having at least one link, and passes that link's module to the
            // main form as the diagnostics module.
            MainForm.Instance.SetDiagnosticsModule(m_unit.Links[0].Module as IOModule);
        }

        public override void FinishLogic()
        {
            base.FinishLogic();
        }

        private void TabControl_SelectionChanged(TabControl source, TabPage oldTab, TabPage newTab)
		{
			UpdateParameterList();
		}
        
        protected override void BeginDiagnoseRequest(IDiagnoseProvider diagProvider, List<DiagnoseRequest> diagCommands, ref int returnTimer)
		{
			// Tabs other than these three add no request.
			if (m_tabControl.SelectedTab == m_tabPageConf || m_tabControl.SelectedTab == m_tabPageParameter)
			{
				base.BeginDiagnoseRequest(diagProvider, diagCommands, ref returnTimer);
			}
			else if (m_tabControl.SelectedTab == m_tabPageDiagnose)
			{
				DiagnoseRequest req = new DiagnoseRequest();
				req.RequestType = DiagnoseRequestType.CANLastError;
				// The id is the device class code resolved for the unit's IP address, or -1 when
				// it cannot be resolved.
				req.Id = MapIpToSpecificDeviceClassCode(((IOCanDeviceUnit)m_unit).IpAddress, diagProvider as IDiagnoseProvider3);
				req.Offset = 0;
				req.Size = 0;
				diagCommands.Add(req);
				returnTimer = 500;
			}		
		}
		
		public override void EndDiagnoseRequest(string reqId, int requestNr, object[] data)
		{
			// A reply whose number differs from the current request number is stale and is
			// ignored.
			if (requestNr != m_diagnoseRequestNr)
				return;

			if (m_tabControl.SelectedTab == m_tabPageDiagnose)
			{
				// A missing or empty reply shows the not-connected state; otherwise the first
				// element is the raw last-error buffer.
				if (data == null || data.Length < 1)
					m_canDiagnoseControl.UpdateControlStatus(false, null);
				else 
					m_canDiagnoseControl.UpdateControlStatus(true, data[0] as byte[]);
			}
			else
			{
				base.EndDiagnoseRequest(reqId, requestNr, data);
			}
		}
		#region DeviceClassCodeMapping

        public static void ClearDeviceClassCodeMapping()
        {
            m_mapIpToDeviceClassCode.Clear();
        }
        
		public static int MapIpToSpecificDeviceClassCode(string ipAddress, IDiagnoseProvider3 diagProvider)
		{
			int res;
			string ipAdrLowerCase = ipAddress.ToLower();
			// Lookups ignore case, so "AB" and "ab" share one entry.
			if (m_mapIpToDeviceClassCode.TryGetValue(ipAdrLowerCase, out res))
				return res;
			else
			{
                if (diagProvider != null)
                {
                    object resultObj = diagProvider.DoCommandEx(qualelia.DiagCommandType.IOMGR_RETRIEVE_CAN_DEVICECODE_FOR_IP, ipAddress);
                    
                    if (resultObj != null)
					{
						res = (int)resultObj;
						m_mapIpToDeviceClassCode.Add(ipAdrLowerCase, res);
						return res;
					}
                }
			}
			// Reached when no provider is given or the provider returns null; caching -1 makes
			// later calls skip the provider until the map is cleared.
			m_mapIpToDeviceClassCode.Add(ipAdrLowerCase, -1);
			return -1;
		}
		
		#endregion
        
        #region Validation
        
        private bool UpdateValidation()
        {
            IOCanDeviceUnit canDevice = (IOCanDeviceUnit)m_unit; 
			// The dialog collects the validation output and is disposed when the block ends.
			using (CanValidationDialog dlg = new CanValidationDialog(Localizer.GetString("CanValidation"), Localizer.GetIcon("Dpms.ico")))
			{
				bool ok = canDevice.Validate(dlg, false);
				this.AddValidationTab();
				this.ShowValidationTab();
				m_canDiagnoseControl.SetBrowser(canDevice);
				// The dialog is shown only when validation fails; the result is returned in either
				// case.
				if (!ok)
					dlg.ShowDialog(MainForm.Instance);
				return ok;
			}
        }
        #endregion
        
        private void linkConfigureCob_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {                                 
			ConfigCobTimeoutsDialog dlg = new ConfigCobTimeoutsDialog( m_unit as IOCanDeviceUnit );
			dlg.ShowDialog( MainForm.Instance );
			// The dialog is disposed once the modal dialog closes.
			dlg.Dispose();
        }
        
    }
}
