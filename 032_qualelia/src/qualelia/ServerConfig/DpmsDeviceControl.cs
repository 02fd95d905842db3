/*
 * Extends the base device configuration control with a diagnostics page, a Profibus browser page
 * and, for DpmsSDeviceConfig only, an event log page. It also adds links that read the
 * configuration from the device, read it from files, or write it to files. UpdateTabs creates
 * these pages lazily and keeps them at the end of the tab strip. Every tab switch requests fresh
 * data, and OnDataReceived sends diagnostic replies to whichever of these pages is selected. Both
 * read paths go through ApplyConfiguration, which picks or creates a generic module, while writing
 * runs ValidateConfiguration first.
 */
namespace qualelia.ServerConfig
{
    using Crownwood.DotNetMagic.Controls;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using qualelia;
    using qualelia.Client;
    using qualelia.Client.IoManager.Dpms;
    using qualelia.Data;
    using qualelia.IoConfiguration;
    using qualelia.ProcessData;
    using qualelia.Shared;
    using qualelia.Utility;
    using qualelia.View;
    using qualelia.View.Utility;
    using qualelia.ViewUtilities;
    using qualelia.ViewUtilities.Controls;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using qualelia.Logging;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
    using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

    internal partial class DpmsDeviceControl : DeviceConfigControl, IDpmsDeviceAccess, IProfibusBrowserOwner
    {
        private IContainer components;

        /// <summary>
        /// Created lazily by UpdateTabs on its first call, so these fields are null until the tabs
        /// have been built.
        /// </summary>
        private TabPage tabPageDiagnostics;
        private TabPage tabPageProfibus;
        /// <summary>
        /// Created only when the configuration is a DpmsSDeviceConfig; it may later be removed from
        /// the tab strip and kept, which is why Dispose handles it separately.
        /// </summary>
        private TabPage tabPageEventLog;

        private BorderPanel addPanel;

        private LinkLabel linkRead;
        private LinkLabel linkReadFiles;
        private LinkLabel linkWriteFiles;

        private DpmsDiagnosticsControl diagnostics; // diagnostics
        private ProfibusBrowserControl profibusBrowser; // ProfiBus browser
        private DpmsEventLogControl eventLog; // event log

        /// <summary>
        /// One editor instance is registered with both the input and output grids and swapped into
        /// Address cells by OnCustomRowCellEdit.
        /// </summary>
        private HexEditRepositoryItem hexEdit; // hex editor for addresses

        /// <summary>
        /// Whether this is null decides the argument layout OnDataReceived expects for diagnostic
        /// replies.
        /// </summary>
        private SlaveConnection slaveConnection; // connection to slave
        private bool showFileLinks;


        public DpmsDeviceControl()
        {
            showFileLinks = true;

            this.InitializeComponent();

            this.SetPropertyGridHeight(120);

            // The diagnostics control forwards its requests through OnDiagnosticsRequest, and
            // replies come back through OnDataReceived.
            diagnostics = new DpmsDiagnosticsControl();
            diagnostics.Dock = DockStyle.Fill;
            diagnostics.SendRequest += OnDiagnosticsRequest;

            // The browser receives this control as its owner, which is how it reaches back through
            // the owner interface.
            profibusBrowser = new ProfibusBrowserControl(this);
            profibusBrowser.Dock = DockStyle.Fill;

            // Every tab change triggers RequestData, so the newly selected page gets current data
            // routed to it by OnDataReceived.
            this.tabControl.SelectionChanged += this.OnTabSelectionChanged;

            linkRead.Text = StringResources.GetString("DPMSReadConfig");
            // The link area is set to the full length of the localized text, so the whole label
            // stays clickable whatever its length in the current language.
            linkRead.LinkArea = new LinkArea(0, linkRead.Text.Length);
            linkReadFiles.Text = StringResources.GetString("DPMSReadConfigFiles");
            linkReadFiles.LinkArea = new LinkArea(0, linkReadFiles.Text.Length);
            linkWriteFiles.Text = StringResources.GetString("DPMSWriteConfigFiles");
            linkWriteFiles.LinkArea = new LinkArea(0, linkWriteFiles.Text.Length);

            // hide images for Device Config
            this.inputGrid.ShowImages = false;
            this.outputGrid.ShowImages = false;

            hexEdit = new HexEditRepositoryItem();
            hexEdit.Hexadecimal = true;
            hexEdit.UpperCase = true;
            hexEdit.Name = "HexEdit";
            hexEdit.AllowFocused = false;
            hexEdit.AutoHeight = false;
            hexEdit.BorderStyle = BorderStyles.NoBorder;
            this.inputGrid.GridControl.RepositoryItems.Add(hexEdit);
            this.outputGrid.GridControl.RepositoryItems.Add(hexEdit);
            // Both grids share the same handler, which puts the hex editor into Address cells row
            // by row.
            this.inputGrid.GridView.CustomRowCellEdit += this.OnCustomRowCellEdit;
            this.outputGrid.GridView.CustomRowCellEdit += this.OnCustomRowCellEdit;

            AutoScaleMode = AutoScaleMode.None;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // When the configuration is not the S variant, UpdateTabs removes the event log
                // page from the tab strip but keeps the object, so a detached page is disposed
                // here explicitly; a page still in the tab strip is not disposed here.
                if (tabPageEventLog != null && !this.tabControl.TabPages.Contains(tabPageEventLog))
                    tabPageEventLog.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DpmsDeviceControl));
            this.addPanel = new BorderPanel();
            this.linkWriteFiles = new LinkLabel();
            this.linkReadFiles = new LinkLabel();
            this.linkRead = new LinkLabel();
            this.tabControl.SuspendLayout();
            this.tabPageGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iconBox)).BeginInit();
            this.tabPageInputs.SuspendLayout();
            this.tabPageOutputs.SuspendLayout();
            this.addPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // TabPageGeneral
            // 
            this.tabControl.Controls.SetChildIndex(this.tabPageGeneral, 0);
            this.tabPageGeneral.Controls.Add(this.addPanel);
            this.tabPageGeneral.Controls.SetChildIndex(this.propGrid, 0);
            this.tabPageGeneral.Controls.SetChildIndex(this.iconBox, 0);
            this.tabPageGeneral.Controls.SetChildIndex(this.addPanel, 0);
            // 
            // propGrid
            // 
            resources.ApplyResources(this.propGrid, "propGrid");
            // 
            // addPanel
            // 
            resources.ApplyResources(this.addPanel, "addPanel");
            this.addPanel.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.addPanel.Controls.Add(this.linkWriteFiles);
            this.addPanel.Controls.Add(this.linkReadFiles);
            this.addPanel.Controls.Add(this.linkRead);
            this.addPanel.Name = "addPanel";
            // 
            // linkWriteFiles
            // 
            resources.ApplyResources(this.linkWriteFiles, "linkWriteFiles");
            this.linkWriteFiles.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.linkWriteFiles.Name = "linkWriteFiles";
            this.linkWriteFiles.TabStop = true;
            this.linkWriteFiles.UseCompatibleTextRendering = true;
            this.linkWriteFiles.LinkClicked += this.OnLinkWriteFilesClicked;
            // 
            // linkReadFiles
            // 
            resources.ApplyResources(this.linkReadFiles, "linkReadFiles");
            this.linkReadFiles.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.linkReadFiles.Name = "linkReadFiles";
            this.linkReadFiles.TabStop = true;
            this.linkReadFiles.LinkClicked += this.OnLinkReadFilesClicked;
            // 
            // linkRead
            // 
            resources.ApplyResources(this.linkRead, "linkRead");
            this.linkRead.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.linkRead.Name = "linkRead";
            this.linkRead.TabStop = true;
            this.linkRead.LinkClicked += this.OnLinkReadClicked;
            // 
            // DpmsDeviceControl
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "DpmsDeviceControl";
            this.tabControl.ResumeLayout(false);
            this.tabPageGeneral.ResumeLayout(false);
            this.tabPageGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iconBox)).EndInit();
            this.tabPageInputs.ResumeLayout(false);
            this.tabPageOutputs.ResumeLayout(false);
            this.addPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Runs after the base has built its own tabs, then appends the extra pages and reorders
        /// them so the result always ends with diagnostics, Profibus and, for the S variant, the
        /// event log.
        /// </summary>
        protected override void UpdateTabs(bool force)
        {
            base.UpdateTabs(force);

            if (tabPageDiagnostics == null)
            {
                tabPageDiagnostics = new TabPage(StringResources.GetString("Diagnostics"), diagnostics, this.tabControl.ImageList, 56);
                this.tabControl.TabPages.Add(tabPageDiagnostics);
            }
            if (tabPageProfibus == null)
            {
                tabPageProfibus = new TabPage(StringResources.GetString("ProfibusBrowser"), profibusBrowser, this.tabControl.ImageList, 124);
                this.tabControl.TabPages.Add(tabPageProfibus);
            }

            // Only DpmsSDeviceConfig gets the event log; for it the page is created, re-added
            // after an earlier removal, or moved to the last position.
            bool isDpmsS = this.Config is DpmsSDeviceConfig;
            if (isDpmsS)
            {
                if (tabPageEventLog == null)
                {
                    eventLog = new DpmsEventLogControl();
                    tabPageEventLog = new TabPage(StringResources.GetString("EventLog"), eventLog, this.tabControl.ImageList, 51);
                    this.tabControl.TabPages.Add(tabPageEventLog);
                }
                else if (!this.tabControl.TabPages.Contains(tabPageEventLog))
                {
                    this.tabControl.TabPages.Add(tabPageEventLog);
                }
                else if (this.tabControl.TabPages.IndexOf(tabPageEventLog) != this.tabControl.TabPages.Count - 1)
                {
                    this.tabControl.TabPages.Remove(tabPageEventLog);
                    this.tabControl.TabPages.Add(tabPageEventLog);
                }
            }
            else
            {
                // For other configurations the page is detached but kept, so switching back to the
                // S variant reuses the same event log control.
                if (this.tabControl.TabPages.Contains(tabPageEventLog))
                    this.tabControl.TabPages.Remove(tabPageEventLog);
            }

            // For example, with six tabs and the event log present, nTabs is 6 - 2 - 1 = 3.
            // Diagnostics goes to index 3 and Profibus to 4, leaving the event log at 5. Without
            // the event log and with five tabs, nTabs is 3 as well, which puts Profibus last.
            int nTabs = this.tabControl.TabPages.Count - 2; // move diagnostics and profibus to end
            if (isDpmsS)
                nTabs--; // and event log
            if (tabPageDiagnostics != null && this.tabControl.TabPages.IndexOf(tabPageDiagnostics) != nTabs)
            {
                this.tabControl.TabPages.Remove(tabPageDiagnostics);
                this.tabControl.TabPages.Insert(nTabs, tabPageDiagnostics);
            }
            // Profibus always follows directly after diagnostics.
            nTabs++;
            if (tabPageProfibus != null && this.tabControl.TabPages.IndexOf(tabPageProfibus) != nTabs)
            {
                this.tabControl.TabPages.Remove(tabPageProfibus);
                this.tabControl.TabPages.Insert(nTabs, tabPageProfibus);
            }
        }

        /// <summary>
        /// Besides the base editors, this also clears the slaves editor form and stops the event
        /// log.
        /// </summary>
        public override void CloseEditors()
        {
            base.CloseEditors ();

            // close slaves editor
            ActiveSlavesEditor.SlavesForm = null;

            // eventLog stays null when no S variant configuration has been shown yet.
            if (eventLog != null) // possibly not initialized
                eventLog.Stop();
        }

        

        private void ShowFileLinks(bool show)
        {
            if (showFileLinks == show)
                return;

            showFileLinks = show;

            int delta;
            if (!showFileLinks)
            {
                this.linkReadFiles.Visible = false;
                this.linkWriteFiles.Visible = false;
                delta = this.linkWriteFiles.Bottom - this.linkRead.Bottom;
                this.addPanel.Height -= delta;
                this.addPanel.Top += delta;
                this.propGrid.Height += delta;
            }
            else
            {
                this.linkReadFiles.Visible = true;
                this.linkWriteFiles.Visible = true;
                delta = this.linkWriteFiles.Bottom - this.linkRead.Bottom;
                this.addPanel.Height += delta;
                this.addPanel.Top -= delta;
                this.propGrid.Height -= delta;
            }
        }

        private void OnTabSelectionChanged(TabControl sender, TabPage oldPage, TabPage newPage)
        {
            this.RequestData();
        }

        public override void OnDataReceived(string command, int nDataType, object[] arguments)
        {
            // Only diagnostic data is handled here; every other data type is passed to the base.
            if (nDataType != diagDataType)
            {
                base.OnDataReceived(command, nDataType, arguments);
                return;
            }

            // Diagnostic data is handled by the page that is currently visible. If no extra page
            // is selected, the data falls through to the base handler at the end.
            if (this.tabControl.SelectedTab == tabPageDiagnostics)
            {
                // Without a slave connection, the arguments are expected as command bytes,
                // response data and the bytes shown to the user (three entries). With a slave
                // connection, only one entry is used, and it is passed on directly.
                int argStart = slaveConnection == null ? 3 : 1;

                byte[] cmd = null;
                // A missing or short argument array is shown as an empty, unacknowledged response
                // instead of being indexed.
                if (arguments == null || arguments.Length < argStart)
                {
                    diagnostics.ShowResponse(null, false, null);
                    return;
                }

                bool isAck = false;

                if (slaveConnection != null)
                {
                    cmd = null;
                    isAck = true;
                }
                else
                {
                    cmd = arguments[0] as byte[];
                    // The acknowledge check depends on the interface type of the first link's
                    // target.
                    PhysId phyId = this.Config.Links[0].Target.PhysId;
                    byte[] data = arguments[1] as byte[];
                    if (data != null && data.Length != 0)
                    {
                        if (phyId.InterfaceType == PcInterfaceType.PROFINETIO)
                        {
                            // Bit 7 of the first byte marks an acknowledge, so a first byte of
                            // 0x85 counts as acknowledged and 0x05 does not.
                            isAck = (data[0] & 128) != 0;

                            // Only the low four bits are compared, so both 0x2B and 0x3B give 11
                            // here.
                            if ((data[1] & 15) == 11) // 0x2B response to IP settings request
                                isAck = false; // there is no acknowledge bit set
                        }
                        else
                            isAck = data[0] == 0x92;
                    }
                }

                // argStart - 1 picks index 2 without a slave connection and index 0 with one; the
                // length check above guarantees that index exists.
                this.diagnostics.ShowResponse(cmd, isAck, arguments[argStart - 1] as byte[]);
                return;
            }

            if (this.tabControl.SelectedTab == tabPageProfibus)
            {
                this.profibusBrowser.OnDataReceived(arguments);
                return;
            }

            if (eventLog != null && this.tabControl.SelectedTab == tabPageEventLog)
            {
                this.eventLog.OnDataReceived(arguments);
                return;
            }

            base.OnDataReceived(command, nDataType, arguments);
        }


        private void ShowError(string prefix, Exception ex)
        {
            if (prefix != "")
                prefix += " : ";
            string message = "";
            if (ex.Message == "ConnectError")
                message = StringResources.GetString("FtpConnectError");
            else if (ex.Message == "Timeout")
                message = StringResources.GetString("FtpTimeout");
            else
                message = ex.Message;
            MessageBox.Show(this, prefix + message, MainForm.Instance.Text,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Reads the configuration from the device through the diagnose provider. It returns
        /// quietly if no provider is available or the device gives no answer.
        /// </summary>
        private void OnLinkReadClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Editors are closed and the event log stopped before the configuration is replaced.
            this.CloseEditors();

            DpmsDeviceConfig cfg = (DpmsDeviceConfig)this.Config;
            try
            {
                IDiagnoseProvider3 provider = MainForm.Instance.GetDiagnoseProvider(false) as IDiagnoseProvider3;
                if (provider == null)
                    return;

                using (new WaitCursor())
                {
                    if (this.Config is DpmsFlexDeviceConfig) // DPM-S-FLEX?
                    {
                        // The FLEX variant can only be read while it is in FLEX mode; otherwise an
                        // error is shown and nothing is read.
                        if (((DpmsFlexDeviceConfig)this.Config).IsFlexMode) // current in FLEX mode?
                        {
                            FlexConfigReader reader = new FlexConfigReader((DpmsFlexDeviceConfig)this.Config);
                            if (!reader.Read())
                                return;
                        }
                        else
                        {
                            MessageBox.Show(MainForm.Instance, StringResources.GetString("FlexIsRequiredForThisOperation"),
                                this.linkRead.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                    else
                    {
                        // first request new config
                        GinaConfigArgs request = cfg.GetConfigFiles();
                        // The request carries the file list from GetConfigFiles, and the answer
                        // comes back as the same argument type with the file contents filled in.
                        var answer = provider.DoCommandEx(DiagCommandType.ReadGinaConfiguration, request) as GinaConfigArgs;

                        if (answer == null)
                            return;

                        // A false result means the user cancelled module selection, so neither the
                        // refresh nor the success message happens.
                        if (!this.ApplyConfiguration(answer))
                            return;

                        this.propGrid.Refresh();
                        this.UpdateTabs();
                        this.RefreshGrids();
                    }
                    // The success message is shown for both the FLEX reader and the file read
                    // path.
                    MessageBox.Show(StringResources.GetString("DPMSReadOk"));
                }
            }
            catch (Exception ex)
            {
                // Property grid and signal grids are refreshed in the error case too, because the
                // configuration may already be partly changed.
                this.propGrid.Refresh();
                this.RefreshGrids();
                qualeliaLogger.DebugFormat("Error reading configuration from DPMS: {0}", ex.ToString());
                MessageBox.Show(this, ex.Message, MainForm.Instance.Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Imports configuration files from a folder the user picks, using the same apply path as
        /// reading from the device.
        /// </summary>
        private void OnLinkReadFilesClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.CloseEditors();
            DpmsDeviceConfig cfg = (DpmsDeviceConfig)this.Config;
            string path;
            using (FolderBrowserDialogEx dlg = new FolderBrowserDialogEx())
            {
                dlg.ShowNewFolderButton = true;
                dlg.SelectedPath = Profiler.ReadProfileString("DPMS", "ConfigurationFilesPath", "");
                // Cancelling the folder dialog returns before the path is remembered or anything
                // is read.
                if (dlg.ShowDialog(MainForm.Instance) != DialogResult.OK)
                    return;
                path = dlg.SelectedPath;
            }

            // The chosen folder is stored under DPMS/ConfigurationFilesPath and offered as the
            // start folder next time, by this method and by the write link.
            Profiler.WriteProfileString("DPMS", "ConfigurationFilesPath", path);

            try
            {
                using (new WaitCursor())
                {
                    GinaConfigArgs files = cfg.GetConfigFiles();
                    // FileNames and ConfigFiles are parallel arrays: each name is combined with
                    // the folder, and that file's text, read as code page 1252, fills the slot at
                    // the same index. A missing file throws and ends in the error message below.
                    for (int i = 0; i < files.ConfigFiles.Length; i++)
                        files.ConfigFiles[i] = File.ReadAllText(Path.Combine(path, files.FileNames[i]), Encoding.GetEncoding(1252));

                    if (!this.ApplyConfiguration(files))
                        return;

                    this.propGrid.Refresh();
                    this.UpdateTabs();
                    this.RefreshGrids();

                    MessageBox.Show(StringResources.GetString("DPMSReadOk"));
                }
            }
            catch (Exception ex)
            {
                this.propGrid.Refresh();
                this.RefreshGrids();
                MessageBox.Show(this, ex.Message, MainForm.Instance.Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Returns false only when the user cancels module selection; otherwise the configuration
        /// is applied and true is returned, even if an empty new module was discarded.
        /// </summary>
        private bool ApplyConfiguration(GinaConfigArgs configArgs)
        {
            DpmsDeviceConfig cfg = (DpmsDeviceConfig)this.Config;

            GenericModuleConfig module = null;
            List<GenericModuleConfig> modules = new List<GenericModuleConfig>();
            // Only generic modules are offered as targets; modules of other types are never passed
            // to the selection form.
            foreach (ModuleConfig moduleConfig in cfg.Modules)
                if (moduleConfig.ModuleType == ModuleType.GenericModule)
                    modules.Add((GenericModuleConfig)moduleConfig);

            // With no generic modules, the form is skipped and a new module is created directly.
            if (modules.Count > 0)
            {
                // show form that allows selecting existing module or create a new modules
                using (DpmsReadForm form = new DpmsReadForm(modules))
                {
                    if (form.ShowDialog(MainForm.Instance) != DialogResult.OK)
                        return false;
                    // The form's first node has no module attached, so choosing it yields null
                    // here and leads to creating a new module.
                    module = form.SelectedModule;
                }
            }

            bool newModule = module == null;
            if (newModule)
            {
                // The new module is created, added to the owner and linked to this device before
                // the files are applied, so the apply step works on an attached module.
                module = cfg.Owner.CreateModule(ModuleType.GenericModule) as GenericModuleConfig;
                cfg.Owner.AddModule(module);
                cfg.LinkModule(module);
            }

            cfg.ApplyConfigFiles(configArgs, module);
            // A new module that ends up with zero signals is removed again, so an import with no
            // signals leaves no empty module behind.
            if (newModule && module.GetSignalCount() == 0)
            {
                cfg.Owner.RemoveModule(module);
                return true;
            }

            // Only a newly added module changes the device structure that has to be reported; an
            // existing module is just reselected and refreshed.
            if (newModule)
                MainForm.Instance.OnDeviceConfigChanged(cfg);

            MainForm.Instance.SelectModule(module);

            // The generic module control is refreshed only if one is registered under that key.
            DeviceConfigControl moduleControl = MainForm.Instance.ConfigControls["GenericModuleControl"] as DeviceConfigControl;
            if (moduleControl != null)
                moduleControl.RefreshConfig();

            return true;
        }


        /// <summary>
        /// Updates the request managers of enabled modules, then validates the whole configuration
        /// into a dialog. The result decides whether writing may continue.
        /// </summary>
        private bool ValidateConfiguration()
        {
            // check device settings dialogs
            DpmsDeviceConfig cfg = this.Config as DpmsDeviceConfig;
            foreach (ModuleConfig module in cfg.Modules)
            {
                if (module.Enabled)
                {
                    if (module.ModuleType == ModuleType.LogicData ||
                        module.ModuleType == ModuleType.FROSIO)
                    {
                        // The FM458 request control is updated only when CheckRequests returns
                        // true.
                        if (FM458RequestManager.Instance.CheckRequests(false))
                        {
                            RequestModuleControl requestControl = MainForm.Instance.ConfigControls["FM458RequestModuleControl"] as RequestModuleControl;
                            if (requestControl != null)
                                requestControl.UpdateRequests();
                        }
                    }
                    else if (module.ModuleType == ModuleType.qualeliaNetDpm)
                    {
                        NetDpmRequestManager.Instance.CheckRequests(false);
                    }
                }
            }

            string title = StringResources.GetString("DpmsValidation");
            // The FLEX variant gets a title with the device name replaced.
            if (cfg is DpmsFlexDeviceConfig)
                title = title.Replace("qualeliaBM-DPM-S", "qualeliaBM-DP");
            using (ValidationDialog dlg = new ValidationDialog(title, StringResources.GetIcon("Dpms.ico")))
            {
                // Validation fills the dialog with findings. Tabs and grids are refreshed whatever
                // the result, and the dialog is shown only when validation fails.
                bool ret = cfg.Validate(dlg, false);
                this.UpdateTabs();
                this.RefreshGrids();
                if (!ret)
                    dlg.ShowDialog(MainForm.Instance);
                return ret;
            }
        }

        private void OnLinkWriteFilesClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.CloseEditors();

            // An invalid configuration is never written; the validation dialog has already told
            // the user why.
            if (!this.ValidateConfiguration())
                return;

            string path;
            try
            {
                using (FolderBrowserDialogEx dlg = new FolderBrowserDialogEx())
                {
                    dlg.ShowNewFolderButton = true;
                    dlg.SelectedPath = Profiler.ReadProfileString("DPMS", "ConfigurationFilesPath", "");
                    if (dlg.ShowDialog(MainForm.Instance) != DialogResult.OK)
                        return;

                    path = dlg.SelectedPath;
                }

                Profiler.WriteProfileString("DPMS", "ConfigurationFilesPath", path);

                using (new WaitCursor())
                {
                    GinaConfigArgs files = ((DpmsDeviceConfig)this.Config).GetConfigFiles();
                    // Writes each generated file into the chosen folder as code page 1252,
                    // replacing any existing file with the same name; the same encoding is used
                    // when reading the files back.
                    for (int i = 0; i < files.ConfigFiles.Length; i++)
                        File.WriteAllText(Path.Combine(path, files.FileNames[i]), files.ConfigFiles[i], Encoding.GetEncoding(1252));
                }

                MessageBox.Show(StringResources.GetString("DPMSWriteOk"));
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, MainForm.Instance.Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #region IDpmsDeviceAccess Members


        /// <summary>
        /// Returns whatever the dialog's Value holds, no matter which button closed it.
        /// </summary>
        public string EditString(string value)
        {
            using (TextInputDialog dlg = new TextInputDialog(value))
            {
                dlg.ShowDialog(MainForm.Instance);
                value = dlg.Value;
            }
            return value;
        }

        public void RequestUpdate()
        {
            this.RequestData();
        }

        public string IpAddress
        {
            get
            {
                DpmsDeviceConfig dev = this.Config as DpmsDeviceConfig;
                // Gives an empty string instead of null when the configuration is not a
                // DpmsDeviceConfig.
                return dev == null ? "" : dev.IpAddress;
            }
        }

        public bool IsRemote
        {
            get
            {
                return false;
            }
        }

        public bool ExecuteCommand(DpmsCommand command)
        {
            return false;
        }

        public IDpmsConfiguration DpmsConfig
        {
            get { return this.Config as IDpmsConfiguration; }
        }

        #endregion

        #region ProfiBus Browser

        /// <summary>
        /// Switches to the Profibus tab only when the browser reports that it could show the
        /// device.
        /// </summary>
        internal void ShowInProfibusBrowser(ProfibusDeviceKind kind, byte[] data)
        {
            if (this.profibusBrowser.ShowDevice(kind, data))
                this.tabPageProfibus.Selected = true;
        }

        #endregion

        protected override void InitSignalGrid(SignalGridSettings settings, SignalGroup group, bool outputs)
        {
            base.InitSignalGrid(settings, group, outputs);
            // The base initializes the settings first and only this one value is overridden
            // afterwards.
            settings.ws = 3;
        }

        private void OnCustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            GridView view = sender as GridView;
            if (view == null)
                return;
            // Only Address cells are changed; every other column keeps its default editor.
            if (e.Column.FieldName != "Address")
                return;

            DpSignalConfig ch = view.GetRow(e.RowHandle) as DpSignalConfig;
            if (ch == null)
                return;

            // Rows with one of these three directions show their address as an uppercase hex
            // value; rows with any other direction keep the default editor.
            if (ch.DPDirection == DPChannelDirection.Input ||
                ch.DPDirection == DPChannelDirection.InvalidBlockDevice ||
                ch.DPDirection == DPChannelDirection.Output)
            {
                e.RepositoryItem = this.hexEdit;
            }
        }

        protected override void OnPropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            // A redundancy change alters which signal tabs exist, so the tabs are rebuilt before
            // the configuration is loaded into them again.
            if (e.ChangedItem.PropertyDescriptor.Name == "RedundancyMode")
            {
                this.RebuildSignalTabs(this.Config);
                this.LoadConfig(this.Config);

            }else if(e.ChangedItem.PropertyDescriptor.Name == "FlexMode")
            {
                // A FLEX mode change refreshes the first link, with the same target passed as old
                // and new. Neither this case nor the redundancy case reaches the base handler.
                MainForm.Instance.RefreshLink(Config.Links[0], Config.Links[0].Target, Config.Links[0].Target, true);
            }
            else
                base.OnPropertyValueChanged(sender, e);
        }

        protected override void UpdateReadOnlyState()
        {
            base.UpdateReadOnlyState();
            // All three links are disabled for a read-only configuration, so the device read, file
            // read and file write links are blocked there.
            linkRead.Enabled = !this.Config.IsReadOnly;
            linkReadFiles.Enabled = !this.Config.IsReadOnly;
            linkWriteFiles.Enabled = !this.Config.IsReadOnly;
        }

        public override bool CanCopy()
        {
            // When the event log page is shown, copy availability and the copy itself come from
            // the event log rather than the base grids.
            if (eventLog != null && this.tabControl.SelectedTab == tabPageEventLog)
                return eventLog.CanCopy();

            return base.CanCopy();
        }

        public override void Copy()
        {
            if (eventLog != null && this.tabControl.SelectedTab == tabPageEventLog)
                eventLog.Copy();
            else
                base.Copy();
        }
    }
}
