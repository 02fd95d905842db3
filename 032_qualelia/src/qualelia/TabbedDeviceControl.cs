// The device page framework of the fieldbus device pages (the EtherCAT device page qualelia/Plugins/
// EthercatDeviceControl.cs): a tabbed page (general, analog, digital) with an actions panel, shown for a device's
// node of the interface tree, that polls the device's diagnostics while it is visible.

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.Helpers
{
    /// <summary>A device of an interface as its device page shows it.</summary>
    internal interface IInterfaceDevice
    {
        bool IsReadOnly { get; }
    }

    /// <summary>What a device page tells about its device: the machine layer's address, whether it is a remote sync master, its byte order and its symbols' download.</summary>
    internal interface IInterfaceDevicePropertiesProvider
    {
        string MachineLayerIpAddress { get; }
        bool IsRemoteSyncMaster { get; }
        ByteOrderEnum ByteOrder { get; set; }
        void AskSymbolDownload();
        bool CheckSymbolDownload(IInterfaceDevice ioModule);
    }
}

namespace qualelia.DataTreeCtrl.Tags
{
    /// <summary>The node of an interface in the interface tree: the devices (modules) on it.</summary>
    internal class CInterfaceTreeNode
    {
        public List<object> Modules { get; } = new List<object>();
    }
}

namespace qualelia.Data
{
    /// <summary>An EtherCAT device: where its symbols come from and the address of the device it hangs on.</summary>
    internal class CEthercatDevice : qualelia.Helpers.IInterfaceDevice
    {
        public CEthercatSymbolSettings EthercatSymbolInfo { get; set; } = new CEthercatSymbolSettings();
        public string ParentIpAddress { get; set; } = "";
        public bool IsReadOnly { get; set; }
    }
}

namespace qualelia.Plugins
{
    /// <summary>
    /// A device page: the tabs General (pnlGeneral over the actions panel pnlActions with its action link ctlAction),
    /// Analog and Digital (the device's signals, ctlSignals); Init hands it the device's node (tnBase) and device
    /// (m_objModule). While it is visible it polls the device's diagnostics under DiagnosticsRequestID.
    /// </summary>
    internal class TabbedDeviceControl : UserControl
    {
        protected Panel pnlActions;
        protected LinkLabel ctlAction;
        protected TabControl tabControl;
        protected TabPage tabGeneral;
        protected Panel pnlGeneral;
        protected PictureBox ctlSignals;
        protected TabPage tabAnalog;
        protected TabPage tabDigital;
        protected object tnBase;
        protected qualelia.Helpers.IInterfaceDevice m_objModule;

        private static int s_nextRequestId = 0x4500;

        public TabbedDeviceControl()
        {
            pnlActions = new Panel { Dock = DockStyle.Bottom, Height = 46, Name = "pnlActions" };
            ctlAction = new LinkLabel { Location = new System.Drawing.Point(3, 25), AutoSize = true, Name = "ctlAction", Text = IOManagerStrings.Get("Refresh") };
            ctlAction.Click += delegate { ForceDiagnosticsRetrieval(); };
            pnlActions.Controls.Add(ctlAction);
            pnlGeneral = new Panel { Dock = DockStyle.Fill, Name = "pnlGeneral" };
            ctlSignals = new PictureBox { Dock = DockStyle.Fill, Name = "ctlSignals" };
            tabGeneral = new TabPage("General");
            tabGeneral.Controls.Add(pnlGeneral);
            tabGeneral.Controls.Add(pnlActions);
            tabAnalog = new TabPage("Analog");
            tabAnalog.Controls.Add(ctlSignals);
            tabDigital = new TabPage("Digital");
            tabControl = new TabControl { Dock = DockStyle.Fill, Name = "tabControl" };
            tabControl.TabPages.Add(tabGeneral);
            tabControl.TabPages.Add(tabAnalog);
            tabControl.TabPages.Add(tabDigital);
            tabControl.SelectionChanged += (tc, oldPage, newPage) => OnTabControlSelectedIndexChanged(tc, oldPage, newPage);
            Controls.Add(tabControl);
        }

        /// <summary>The id of this page's diagnose requests.</summary>
        public int DiagnosticsRequestID { get; private set; } = -1;

        /// <summary>Shows a device: its node of the interface tree and the device.</summary>
        public virtual void Init(object objNode, object objDeviceModuleInterface)
        {
            tnBase = objNode;
            m_objModule = objDeviceModuleInterface as qualelia.Helpers.IInterfaceDevice;
            UpdateControlActions();
        }

        /// <summary>Enables the actions the device allows.</summary>
        protected virtual void UpdateControlActions()
        {
            ctlAction.Enabled = m_objModule != null;
        }

        protected override void SetVisibleCore(bool value)
        {
            base.SetVisibleCore(value);
            DoSetVisibleCore(value);
        }

        protected virtual void DoSetVisibleCore(bool value)
        {
            if (value)
                ForceDiagnosticsRetrieval();
        }

        /// <summary>Adds the page's diagnose requests (the device's state) to the list.</summary>
        protected virtual void OnRequestDiagnostics(IDiagnoseProvider provider, List<DiagnoseRequest> list, ref int count)
        {
        }

        /// <summary>The answers to the page's requests.</summary>
        public virtual void OnAnswerDiagnostics(string sErr, int request, object[] data)
        {
        }

        protected virtual void OnTabControlSelectedIndexChanged(TabControl tc, TabPage tpOld, TabPage tpNew)
        {
        }

        /// <summary>Asks the server for the page's diagnostics anew (a new request id; answers to older ones are dropped).</summary>
        protected void ForceDiagnosticsRetrieval()
        {
            IDiagnoseProvider provider = iomjp.Instance?.iomhb(false);
            if (provider == null || !Visible)
                return;
            List<DiagnoseRequest> list = new List<DiagnoseRequest>();
            int count = 0;
            OnRequestDiagnostics(provider, list, ref count);
            if (list.Count == 0)
                return;
            DiagnosticsRequestID = provider.SetRequests(list.ToArray(), 500);
        }
    }
}

namespace qualelia.Plugins
{
    /// <summary>
    /// The diagnostics tab of an EtherCAT device page: the device's diagnostics (the EtherCAT diagnose connection of
    /// the device's address, DiagnoseRequestType.ECATTelegramList) as name/value rows.
    /// </summary>
    internal class EthercatDeviceDiagnosticsControl : UserControl
    {
        private readonly qualelia.Helpers.IInterfaceDevicePropertiesProvider owner;
        private readonly ListView list = new ListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, FullRowSelect = true };
        private int m_index = -1;

        public EthercatDeviceDiagnosticsControl(qualelia.Helpers.IInterfaceDevicePropertiesProvider owner)
        {
            this.owner = owner;
            list.Columns.Add(IOManagerStrings.Get("Name"), 200);
            list.Columns.Add(IOManagerStrings.Get("Value"), 200);
            Controls.Add(list);
        }

        public void RequestDiagnostics(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int count)
        {
            m_index = requests.Count;
            requests.Add(new DiagnoseRequest(DiagnoseRequestType.ECATTelegramList, 0, 0, 0) { Extra = owner.MachineLayerIpAddress });
            count++;
        }

        public void ProcessDiagnostics(object[] data)
        {
            list.Items.Clear();
            object answer = data != null && m_index >= 0 && m_index < data.Length ? data[m_index] : null;
            if (answer == null)
                return;
            System.Collections.IEnumerable items = answer as System.Collections.IEnumerable;
            if (items == null || answer is string)
                items = new[] { answer };
            int i = 0;
            foreach (object item in items)
                list.Items.Add(new ListViewItem(new[] { (i++).ToString(), Convert.ToString(item) }));
        }
    }
}

namespace qualelia.Plugins
{
    internal static class EthercatModuleControlCalls
    {
        /// <summary>The EtherCAT symbol source changed: the shown EtherCAT module page shows its connection anew.</summary>
        public static void UpdateSourceStatus(this EthercatModuleControl control)
        {
            (qualelia.Client.IoManager.ModuleControlCache.Controls["EtherCATModuleControl"] as qualelia.Client.EtherCATPanel)?.RefreshPage();
        }
    }
}

/// <summary>The main window as the device pages reach it: its cache of page controls by name (iomt).</summary>
public partial class iomjp
{
    public System.Collections.Hashtable m_controlsDictionary => iomt;
}
