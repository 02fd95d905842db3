/*
 * Shows a network module's hardware, firmware, FPGA and serial versions, and runs firmware update,
 * factory reset and restart on it. SetNewConfig keeps the module config, sizes the group box and
 * connects a ModuleDiagProxy. The proxy's Query callback supplies the request text, and its
 * Version callback receives the reply XML that fills the read-only boxes. Each maintenance button
 * writes the parent's logfile, disconnects, runs a ModuleMaintenance action and then calls
 * SetNewConfig again to reconnect. Subclasses can change the request through the virtual Query and
 * read more of the reply through ExpandMoreVersionInfo.
 */
using System;
using System.Windows.Forms;
using System.Xml;

using qualelia.Utility;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// UserControl that shows the version info of a device and offers firmware update, factory reset and restart
    /// </summary>
    partial class CompactModuleDiagControl : UserControl, IDiagControl
    {
        // interface to parent config
        protected IDiagControlParent parent;
        // current module adapter node
        protected NetworkModuleConfig config;
        // proxy to device diagnostic connection
        protected ModuleDiagProxy dapc;
        /// <summary>
        /// Designed left edge of btFactory, read after InitializeComponent has placed it;
        /// OnSizeChanged moves the right-hand column back here once there is room.
        /// </summary>
        private int xLoc;

        /// <summary>
        /// default constructor, used by Designer
        /// </summary>
        public CompactModuleDiagControl()
            : this(null)
        {
        }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="parent">Driver control panel adapter</param>
        public CompactModuleDiagControl(IDiagControlParent parent)
        {
            InitializeComponent();

            // May be null when built through the default constructor, which is why the maintenance
            // handlers reach WriteLogfile only through a null-conditional.
            this.parent = parent;
            config = null;
            dapc = new ModuleDiagProxy(this);
            // The proxy pulls its request text from Query and hands each reply to Version.
            dapc.Query += new Func<ModuleDiagProxy,string>(this.Query);
            dapc.Version += new Action<ModuleDiagProxy,string>(this.Version);
            xLoc = btFactory.Left;
        }

        public Control Control
        {
            get { return this; }
        }

        public virtual void SetNewConfig(ModuleConfig cant)
        {
            config = cant as NetworkModuleConfig;
            // Only these two network device types show the restart button, and the taller group
            // box leaves room for it.
            if (cant.ModuleType == ModuleType.FlexNetworkDevice || cant.ModuleType == ModuleType.CompactNetworkDevice)
            {
                btRestartDevice.Visible = true;
                gbMain.Height = 129;
            }
            else
            {
                btRestartDevice.Visible = false;
                gbMain.Height = 100;
            }

            // Configs that are not NetworkModuleConfig give null here and get no connection; the
            // maintenance buttons then return at once.
            if(config != null)
                dapc.Connect(config.IpAddress, 62101, 500, config.BlockGroup);
        }

        public virtual void OnDeActivate()
        {
            dapc.Disconnect();
        }

        /// <summary>
        /// The base request is an empty Diagnostic document; overrides can ask for more.
        /// </summary>
        protected virtual string Query(ModuleDiagProxy proxy)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\" ?><Diagnostic />";
        }

        protected void Version(ModuleDiagProxy proxy, string v_xml)
        {
            if (!String.IsNullOrEmpty(v_xml))
            {
                try
                {
                    XmlDocument xd = new XmlDocument();
                    xd.LoadXml(v_xml);
                    // A reply without a Diagnostic root makes xg null, so the next line throws and
                    // the catch falls through to clearing the boxes.
                    XmlElement xg = xd["Diagnostic"];
                    XmlElement xe = xg["DeviceVersion"];
                    if (xe != null)
                    {
                        TBHelper.Update(tbHwVer, XmlHelper.LoadElementString(xe, "VersionHW", ""));
                        TBHelper.Update(tbFwVer, XmlHelper.LoadElementString(xe, "VersionSW", ""));
                        TBHelper.Update(tbSerial, XmlHelper.LoadElementString(xe, "SerialNumber", ""));
                        string sFpga = XmlHelper.LoadElementString(xe, "VersionFPGA", "");
                        sFpga = qualelia.Utility.TextHelper.CreateBCDVersionString(sFpga);
                        TBHelper.Update(tbFPGAVer, sFpga);
                    }
                    else
                    {
                        TBHelper.Update(tbHwVer, "");
                        TBHelper.Update(tbFwVer, "");
                        TBHelper.Update(tbSerial, "");
                        TBHelper.Update(tbFPGAVer, "");
                    }

                    // Runs even when DeviceVersion is missing, so subclasses still see the rest of
                    // the Diagnostic element.
                    ExpandMoreVersionInfo(xg);
                    return;
                }
                catch (Exception) { }
            }

            // Reached on an empty reply or on any parse failure; subclasses get null so they can
            // clear their extra fields.
            TBHelper.Update(tbHwVer, "");
            TBHelper.Update(tbFwVer, "");
            TBHelper.Update(tbSerial, "");
            TBHelper.Update(tbFPGAVer, "");
            ExpandMoreVersionInfo(null);

        }

        protected virtual void ExpandMoreVersionInfo(XmlElement xrDiagnostic)
        {
        }

        private void OnUpdateFromFile(object sender, EventArgs e)
        {
            if (config == null)
                return;
            // update logfile
            parent?.WriteLogfile();

            // Disconnects before the maintenance action and reconnects afterwards through
            // SetNewConfig, which also reapplies the restart button's visibility and the group box
            // height.
            OnDeActivate();
            // update FW of selected module
            ModuleMaintenance mani = new ModuleMaintenance(config);
            mani.OnUpdate();
            SetNewConfig(config as ModuleConfig);
        }

        private void OnFactoryReset(object sender, EventArgs e)
        {
            if (config == null)
                return;
            // update logfile
            parent?.WriteLogfile();
            OnDeActivate();
            // reset selected module to factory settings
            ModuleMaintenance mani = new ModuleMaintenance(config);
            mani.OnFactoryReset();
            SetNewConfig(config as ModuleConfig);
        }

        private void OnRestartDevice(object sender, EventArgs e)
        {
            if (config == null)
                return;
            // update logfile
            parent?.WriteLogfile();
            OnDeActivate();
            // restart selected module
            ModuleMaintenance mani = new ModuleMaintenance(config);
            mani.OnDeviceReset();
            SetNewConfig(config as ModuleConfig);
        }

        internal GroupBox GetMainGroupBox()
        {
            return gbMain;
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            // Moves the right-hand column when btFactory would come within 4 pixels of the group
            // box edge, or when it has already been moved. Example: with xLoc 200, button width
            // 90, group width 250 and btFirmware.Right 100, left = max(104, min(200, 156)) = 156.
            // Widening the group to 400 gives min(200, 306) = 200, which restores the design
            // position.
            if (btFactory.Right + 4 > gbMain.Width || btFactory.Left != xLoc)
            {
                int left = Math.Max(btFirmware.Right + 4, Math.Min(xLoc, gbMain.Width - 4 - btFactory.Width));
                // Keeps the label-to-textbox gap of the FPGA row and applies the same gap to the
                // serial row.
                int deltaX = tbFPGAVer.Left - lbFPGAVer.Left;
                this.label11.Left = this.lbFPGAVer.Left = left;
                this.tbSerial.Left = this.tbFPGAVer.Left = left + deltaX;
                this.btFactory.Left = left;
                this.btRestartDevice.Left = left;
            }
        }
    }
}
