/*
 * Shows the hardware and firmware versions of a flex module and a grid row for each of its slots,
 * refreshed by polling the device. Five rows, X1 to X5, are created at start and bound to the
 * grid. Selecting a module starts the UdpHelper, which sends an Identify request to port 62000
 * every 1000 ms. Each XML reply updates the two text boxes and the rows. Slots from 5 upward add
 * rows, a module named "PQ Core" gets a row labelled FW kept last, and rows beyond the reported
 * count are cut off. Any failure blanks all fields. The factory and firmware buttons apply the
 * owner's changes, stop polling, run the action and then select the module again so polling
 * restarts.
 */
using DevExpress.XtraGrid.Columns;
using qualelia.Client.IoManager;
using qualelia.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace qualelia.UserControls.ModuleDiagControls.GenericDeviceModuleDiag
{
    public class GenericDeviceModuleDiagCtrl : UserControl
    {
        /// <summary>
        /// A module entry whose Name attribute equals this text fills the FW row instead of a slot
        /// row.
        /// </summary>
        public const string FWString = "PQ Core";

        private bool _active;
        private UdpHelper udpHelper;
        private IModuleControl m_owner;
        private FlexModule m_module;
        /// <summary>
        /// Grid data source: rows 0 to 4 always stand for slots X1 to X5. When rows are trimmed,
        /// the list is replaced together with grid.DataSource so that both stay the same object.
        /// </summary>
        private List<ModuleVersionInfo> versions;

        #region Designer variables
        private IContainer components;
        GroupBox gbMain;
        Label label13;
        Label label14;
        DiagTextBox tbFwVer;
        DiagTextBox tbHwVer;
        private DevExpress.XtraGrid.GridControl grid;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private GridColumn colSlot;
        private GridColumn colHWVersion;
        private GridColumn colFwVersion;
        private GridColumn colFPGAVersion;
        private GridColumn colSerialNr;
        private Button btFactory;
        private Button btFirmware;
        private GridColumn colName;
        private Panel pnlButtons;
        private Panel pnlModules;
        private Panel pnlVersions;
        #endregion

        #region Constructor
        /// <summary>
        /// Passes a null owner; the button handlers call m_owner.ApplyChanges.
        /// </summary>
        public GenericDeviceModuleDiagCtrl() : this(null) { }
        public GenericDeviceModuleDiagCtrl(IModuleControl owner)
        {
            InitializeComponent();
            m_owner = owner;

            versions = new List<ModuleVersionInfo>();
            // Slot index n in a reply maps to row n, labelled X(n+1); i runs from 1 to 5, giving
            // X1 to X5.
            for (int i = 1; i < 6; i++)
            {
                versions.Add(new ModuleVersionInfo("X" + i.ToString()));
            }
            grid.DataSource = versions;

            // The helper hooks this control's Disposed event to dispose its timer.
            udpHelper = new UdpHelper(this);
            // ResultObtained supplies the request text for each poll, and ResultDone receives each
            // reply or null.
            udpHelper.ResultObtained += new Func<UdpHelper, string>(udpHelper_ResultObtained);
            udpHelper.ResultDone += new Action<UdpHelper, string>(udpHelper_ResultDone);
        }
        #endregion

        /// <summary>
        /// Show button for factory reset
        /// </summary>
        /// <returns>True if the button is to be shown</returns>
        private bool UpdateButtonsVisible()
        {
            // With no module the button is shown; it is hidden for PADU4, PADU8, PADU4A4 and
            // PADU24.
            if (m_module == null)
                return true;
            return m_module.Type != qualelia.IoConfiguration.ModuleType.PADU4 &&
                m_module.Type != qualelia.IoConfiguration.ModuleType.PADU8 &&
                m_module.Type != qualelia.IoConfiguration.ModuleType.PADU4A4 &&
                !(m_module.Type == qualelia.IoConfiguration.ModuleType.PADU24);
        }

        private bool EnableBootButton()
        {
            if (m_module == null)
                return true;
            // The boot button is hidden only for PADU4 and PADU8.
            return m_module.Type != qualelia.IoConfiguration.ModuleType.PADU4 &&
                m_module.Type != qualelia.IoConfiguration.ModuleType.PADU8;
        }

        #region Module selection

        public void SelectModuleType(IoModule module)
        {
            // Anything other than a FlexModule becomes null: the fields are cleared and no polling
            // starts.
            FlexModule flexModule = module as FlexModule;
            // Rows are blanked only when the module changes, so selecting the same module again
            // keeps the values shown.
            if (flexModule != m_module)
            {
                DisableFields();
            }
            m_module = flexModule;
            if (m_module != null)
            {
                // This has no effect while the helper is already polling; Deactivate stops it
                // first, so a new address and interval only apply after a stop.
                udpHelper.RequestFlexVersions(m_module.IpAddress, 62000, 1000, false);
            }

            btFactory.Visible = UpdateButtonsVisible();
            btFirmware.Visible = EnableBootButton();
        }
        public void Deactivate()
        {
            udpHelper.Stop();
        }


        #endregion

        #region udp

        public bool IsActive
        {
            get { return _active; }
            set
            {
                // Setting the same value again does nothing; while active, the buttons and the
                // version boxes are hidden.
                if (_active == value)
                    return;
                _active = value;

                pnlButtons.Visible = !_active;
                pnlVersions.Visible = !_active;
            }
        }

        //called when udpHelper needs a request to send
        private string udpHelper_ResultObtained(UdpHelper helper)
        {
            // The same Identify request is sent on every poll.
            return "<?xml version=\"1.0\" encoding=\"utf-8\" ?><Identify />";
        }

        //called when udpHelper has a reponse that needs to be shown
        void udpHelper_ResultDone(UdpHelper helper, string result)
        {
            // A null or empty reply blanks the text boxes and every row, which happens after a
            // failed send.
            if (!string.IsNullOrEmpty(result))
            {
                try
                {
                    //load document
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(result);
                    // The reply must have a System root with SystemInfo and Modules children; if
                    // one is missing, a null reference exception is thrown and the catch blanks
                    // the fields.
                    XmlElement docNode = doc["System"];

                    //get system info
                    XmlElement sysInfoNode = docNode["SystemInfo"];
                    TBHelper.Update(tbHwVer, XmlHelper.LoadElementString(sysInfoNode, "VersionHW", ""));
                    TBHelper.Update(tbFwVer, XmlHelper.LoadElementString(sysInfoNode, "VersionSW", ""));

                    //get module info
                    bool differ = false;
                    XmlElement modulesnode = docNode["Modules"];
                    // Counts the rows the reply accounts for: 5 fixed rows, plus one for each
                    // entry with slot 5 or higher, plus one if a FW entry is found.
                    int totalSlots = 5;
                    foreach (XmlNode node in modulesnode.ChildNodes)
                    {
                        string slotString = XmlHelper.LoadElementString(node, "Slot", "");
                        int slot;
                        // Entries with a missing or non-numeric Slot are skipped and do not count.
                        if (!string.IsNullOrEmpty(slotString) && int.TryParse(slotString, out slot))
                        {
                            ModuleVersionInfo versionInfo = null;
                            // Slots 0 to 4 use the fixed rows directly; a negative slot throws on
                            // the index and is handled by the catch.
                            if (slot < 5)
                            {
                                versionInfo = versions[slot];
                                versionInfo.Changed = false;
                            }
                            else
                            {
                                ++totalSlots;
                                // Slot 5 becomes "X6" and slot 6 becomes "X7"; an existing row
                                // with that label is reused.
                                string slotName = "X" + (slot + 1).ToString();
                                foreach (ModuleVersionInfo chk in versions)
                                {
                                    if (chk.Slot == slotName)
                                    {
                                        versionInfo = chk;
                                        versionInfo.Changed = false;
                                        break;
                                    }
                                }
                                if (versionInfo == null)
                                {
                                    versionInfo = new ModuleVersionInfo(slotName);
                                    // A newly added row is marked Changed so the grid layout is
                                    // refreshed below.
                                    versionInfo.Changed = true;
                                    versions.Add(versionInfo);
                                }
                            }

                            //update the elements
                            versionInfo.Name = XmlHelper.LoadAttributeString(node, "Name", "");
                            versionInfo.FWVersion = XmlHelper.LoadElementString(node, "VersionSW", "");
                            versionInfo.HWVersion = XmlHelper.LoadElementString(node, "VersionHW", "");
                            versionInfo.SerialNr = XmlHelper.LoadElementString(node, "SerialNumber", "");
                            string FPGAVersion = XmlHelper.LoadElementString(node, "VersionFPGA", "");
                            // Slot 0's FPGA value is formatted as a BCD version and the other
                            // slots as decimal versions.
                            if (slot == 0)
                            {
                                FPGAVersion = TextHelper.CreateBCDVersionString(FPGAVersion);
                            }
                            else
                            {
                                FPGAVersion = TextHelper.CreateDecimalVersionString(FPGAVersion);
                            }
                            versionInfo.FPGAVersion = FPGAVersion;
                            if (versionInfo.Changed)
                            {
                                differ = true;
                            }
                        }
                    }

                    //find fw version
                    ModuleVersionInfo fwInfo = null;
                    // Only the first entry named FWString is used.
                    foreach (XmlNode node in modulesnode.ChildNodes)
                    {
                        if (XmlHelper.LoadAttributeString(node, "Name", "") == FWString)
                        {
                            fwInfo = versions.Find(chk => chk.Slot == "FW");
                            if (fwInfo == null)
                            {
                                fwInfo = new ModuleVersionInfo("FW");
                                fwInfo.Name = FWString;
                                versions.Add(fwInfo);
                            }
                            else if (versions.IndexOf(fwInfo) != versions.Count - 1)
                            {
                                versions.Remove(fwInfo);
                                versions.Add(fwInfo);
                            }
                            ++totalSlots;
                            fwInfo.FWVersion = XmlHelper.LoadElementString(node, "VersionSW", "");
                            break;
                        }
                    }

                    //not enough parts returned
                    if (totalSlots != versions.Count)
                    {
                        if (totalSlots < versions.Count)
                        {
                            List<ModuleVersionInfo> newList = new List<ModuleVersionInfo>(totalSlots);
                            for (int i = 0; i < totalSlots; i++)
                            {
                                newList.Add(versions[i]);
                            }
                            grid.DataSource = newList;
                            versions = newList;
                        }
                        else
                        {
                            // More counted rows than list rows, for example from a repeated slot
                            // number, only forces a relayout.
                            differ = true;
                        }
                    }

                    if (differ)
                    {
                        // A relayout is needed because rows were added or moved; plain value
                        // changes alone do not trigger it.
                        gridView.LayoutChanged();
                    }
                }
                catch (Exception)
                {
                    // Any exception while parsing blanks the text boxes and every row.
                    TBHelper.Update(tbHwVer, "");
                    TBHelper.Update(tbFwVer, "");
                    DisableFields();
                }
            }
            else
            {
                TBHelper.Update(tbHwVer, "");
                TBHelper.Update(tbFwVer, "");
                DisableFields();
            }
        }

        private void DisableFields()
        {
            bool differ = false;
            // Every row keeps its Slot label but loses all other values.
            foreach (ModuleVersionInfo info in versions)
            {
                info.Changed = false;
                info.Name = "";
                info.FWVersion = "";
                info.HWVersion = "";
                info.FPGAVersion = "";
                info.SerialNr = "";
                if (info.Changed)
                {
                    differ = true;
                }
            }
            // Rows beyond X5 are dropped and the grid is rebound to the shortened list.
            if (versions.Count > 5)
            {
                List<ModuleVersionInfo> newList = new List<ModuleVersionInfo>(5);
                for (int i = 0; i < 5; i++)
                {
                    newList.Add(versions[i]);
                }
                grid.DataSource = newList;
                versions = newList;
            }
            else if(differ)
            {
                gridView.LayoutChanged();
            }
        }

        private void gridView_RowStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowStyleEventArgs e)
        {
            // Handles outside the list, such as negative handles for non-data rows, are ignored.
            if (e.RowHandle < 0 || e.RowHandle >= versions.Count)
                return;
            // Rows without a hardware version are drawn in the control colour, apart from the FW
            // row, which never receives one.
            if (versions[e.RowHandle].HWVersion == "" && versions[e.RowHandle].Slot != "FW")
                e.Appearance.BackColor = SystemColors.Control;
            else
                e.Appearance.BackColor = Color.White;
        }

        private void btFactory_Click(object sender, EventArgs e)
        {
            if (m_module == null)
                return;

            // Pending changes are applied before polling stops and before the action runs.
            m_owner.ApplyChanges();
            Deactivate();

            ModuleVersionInfoAction action = new ModuleVersionInfoAction(m_module);
            action.RequestFactory();

            // The module is the same, so the rows are not blanked, and polling restarts because
            // Deactivate stopped it.
            SelectModuleType(m_module);
        }

        private void btFirmware_Click(object sender, EventArgs e)
        {
            if (m_module == null)
                return;

            m_owner.ApplyChanges();
            Deactivate();

            ModuleVersionInfoAction action = new ModuleVersionInfoAction(m_module);
            // This runs the same sequence as the factory button, but with the boot request.
            action.RequestBoot();

            SelectModuleType(m_module);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // Only the designer container is disposed here; the UdpHelper timer is disposed
                // through the Disposed event it subscribed to.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenericDeviceModuleDiagCtrl));
            this.gbMain = new System.Windows.Forms.GroupBox();
            this.pnlModules = new System.Windows.Forms.Panel();
            this.grid = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colSlot = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colHWVersion = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFwVersion = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFPGAVersion = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSerialNr = new DevExpress.XtraGrid.Columns.GridColumn();
            this.pnlVersions = new System.Windows.Forms.Panel();
            this.tbFwVer = new DiagTextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.tbHwVer = new DiagTextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btFirmware = new System.Windows.Forms.Button();
            this.btFactory = new System.Windows.Forms.Button();
            this.gbMain.SuspendLayout();
            this.pnlModules.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            this.pnlVersions.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbMain
            // 
            resources.ApplyResources(this.gbMain, "gbMain");
            this.gbMain.Controls.Add(this.pnlModules);
            this.gbMain.Controls.Add(this.pnlVersions);
            this.gbMain.Controls.Add(this.pnlButtons);
            this.gbMain.Name = "gbMain";
            this.gbMain.TabStop = false;
            // 
            // pnlModules
            // 
            this.pnlModules.Controls.Add(this.grid);
            resources.ApplyResources(this.pnlModules, "pnlModules");
            this.pnlModules.Name = "pnlModules";
            // 
            // grid
            // 
            resources.ApplyResources(this.grid, "grid");
            this.grid.MainView = this.gridView;
            this.grid.Name = "grid";
            this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.Appearance.Empty.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.Empty.BackColor")));
            this.gridView.Appearance.Empty.Options.UseBackColor = true;
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colSlot,
            this.colName,
            this.colHWVersion,
            this.colFwVersion,
            this.colFPGAVersion,
            this.colSerialNr});
            this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridView.GridControl = this.grid;
            this.gridView.Name = "gridView";
            this.gridView.OptionsBehavior.AutoPopulateColumns = false;
            this.gridView.OptionsBehavior.Editable = false;
            this.gridView.OptionsCustomization.AllowFilter = false;
            this.gridView.OptionsMenu.EnableColumnMenu = false;
            this.gridView.OptionsMenu.EnableFooterMenu = false;
            this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.OptionsView.ShowIndicator = false;
            this.gridView.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.gridView_RowStyle);
            // 
            // colSlot
            // 
            this.colSlot.AppearanceCell.Options.UseTextOptions = true;
            this.colSlot.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colSlot, "colSlot");
            this.colSlot.FieldName = "Slot";
            this.colSlot.Name = "colSlot";
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            // 
            // colHWVersion
            // 
            resources.ApplyResources(this.colHWVersion, "colHWVersion");
            this.colHWVersion.FieldName = "HWVersion";
            this.colHWVersion.Name = "colHWVersion";
            // 
            // colFwVersion
            // 
            resources.ApplyResources(this.colFwVersion, "colFwVersion");
            this.colFwVersion.FieldName = "FWVersion";
            this.colFwVersion.Name = "colFwVersion";
            // 
            // colFPGAVersion
            // 
            resources.ApplyResources(this.colFPGAVersion, "colFPGAVersion");
            this.colFPGAVersion.FieldName = "FPGAVersion";
            this.colFPGAVersion.Name = "colFPGAVersion";
            // 
            // colSerialNr
            // 
            resources.ApplyResources(this.colSerialNr, "colSerialNr");
            this.colSerialNr.FieldName = "SerialNr";
            this.colSerialNr.Name = "colSerialNr";
            // 
            // pnlVersions
            // 
            this.pnlVersions.Controls.Add(this.tbFwVer);
            this.pnlVersions.Controls.Add(this.label13);
            this.pnlVersions.Controls.Add(this.tbHwVer);
            this.pnlVersions.Controls.Add(this.label14);
            resources.ApplyResources(this.pnlVersions, "pnlVersions");
            this.pnlVersions.Name = "pnlVersions";
            // 
            // tbFwVer
            // 
            resources.ApplyResources(this.tbFwVer, "tbFwVer");
            this.tbFwVer.Name = "tbFwVer";
            this.tbFwVer.ReadOnly = true;
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // tbHwVer
            // 
            resources.ApplyResources(this.tbHwVer, "tbHwVer");
            this.tbHwVer.Name = "tbHwVer";
            this.tbHwVer.ReadOnly = true;
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btFirmware);
            this.pnlButtons.Controls.Add(this.btFactory);
            resources.ApplyResources(this.pnlButtons, "pnlButtons");
            this.pnlButtons.Name = "pnlButtons";
            // 
            // btFirmware
            // 
            resources.ApplyResources(this.btFirmware, "btFirmware");
            this.btFirmware.Name = "btFirmware";
            this.btFirmware.UseVisualStyleBackColor = true;
            this.btFirmware.Click += new System.EventHandler(this.btFirmware_Click);
            // 
            // btFactory
            // 
            resources.ApplyResources(this.btFactory, "btFactory");
            this.btFactory.Name = "btFactory";
            this.btFactory.UseVisualStyleBackColor = true;
            this.btFactory.Click += new System.EventHandler(this.btFactory_Click);
            // 
            // PaduSitDiagControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbMain);
            this.Name = "PaduSitDiagControl";
            this.gbMain.ResumeLayout(false);
            this.pnlModules.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            this.pnlVersions.ResumeLayout(false);
            this.pnlVersions.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
