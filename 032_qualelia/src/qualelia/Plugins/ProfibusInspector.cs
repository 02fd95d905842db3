using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace qualelia.Plugins
{
    /// <summary>Which data of a slave a byte is taken from.</summary>
    internal enum ProfibusDataDirection
    {
        Output,
        Input,
    }

    /// <summary>
    /// A byte of a slave's output or input data chosen in the PROFIBUS inspector to lay on a signal: the slave
    /// (ModuleIndex) on its card (AdmIndex), the direction, the byte, the name index and data type the hex view gives;
    /// invalid (valid false) when no byte is chosen.
    /// </summary>
    internal class ProfibusModuleChange
    {
        public static readonly ProfibusModuleChange invalid = new ProfibusModuleChange();

        public readonly bool valid;
        public readonly int ModuleIndex, AdmIndex, ByteIndex, NameIndex;
        public readonly ProfibusDataDirection Direction;
        public readonly DataType Type;

        private ProfibusModuleChange()
        {
        }

        public ProfibusModuleChange(int moduleIndex, int admIndex, ProfibusDataDirection direction, int byteIndex, int nameIndex, DataType type)
        {
            valid = true;
            ModuleIndex = moduleIndex;
            AdmIndex = admIndex;
            Direction = direction;
            ByteIndex = byteIndex;
            NameIndex = nameIndex;
            Type = type;
        }
    }

    /// <summary>A slave the inspector lists: its station (ModuleIndex) on the card (AdmIndex), its title and tag name.</summary>
    internal class DeviceInspectorModel
    {
        public int ModuleIndex { get; set; }
        public int AdmIndex { get; set; }
        public string Name { get; set; } = "";
        public string TagName { get; set; } = "";
    }

    /// <summary>The panel of a slave in the inspector (DeviceSlaveControl).</summary>
    internal interface IDeviceSubInspector
    {
        void setImageList(ProfibusInspector inspector);
        void sub_initialize(string name, int nImageIndex, DeviceInspectorModel m, string slaveFriendlyName, string slaveTagName);
        ProfibusModuleChange GetCurrentEditParams();
        void UpdateHex();
    }

    /// <summary>
    /// What the PROFIBUS inspector works on: the slaves it lists, the diagnose id of their card, whether their data
    /// may be edited, what a chosen byte becomes (applyChange, its owner's signal) and whether live data is asked for
    /// (updateDataChangeActivation: while an inspector shows).
    /// </summary>
    internal abstract class ProfibusInspectorModel
    {
        public bool allowEdit;
        public int DiagId;
        public readonly List<DeviceInspectorModel> Slaves = new List<DeviceInspectorModel>();

        public abstract void applyChange(ProfibusModuleChange change);
        public abstract void updateDataChangeActivation();
    }

    /// <summary>The statistics counters of a slave as its panel shows them (requests and responses per service).</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct ProfibusDiagnosticDataStruct
    {
        public uint DataReq, DataResp, NoDataReq, NoDataResp, GetDiagReq, GetDiagResp, GetConfigReq, GetConfigResp;
        public uint CheckConfigReq, CheckConfigResp, ParReq, ParResp, SAPReadReq, SAPReadResp, SAPWriteReq, SAPWriteResp;
        public uint FDLStatusReq, FDLStatusResp, Timeout, CommDown, Other, Id;
    }

    /// <summary>
    /// The PROFIBUS inspector: the model's slaves in a tree and the panel of the selected one (DeviceSlaveControl);
    /// while a slave is selected its combined data is asked for.
    /// </summary>
    internal class ProfibusInspector : UserControl
    {
        private readonly TreeView tree;
        private readonly Panel panel;
        private readonly DeviceSlaveControl slavePanel;

        public ProfibusInspector(ProfibusInspectorModel model)
        {
            Model = model;
            ImageList = new ImageList();
            tree = new TreeView { Dock = DockStyle.Left, Width = 180, HideSelection = false, Name = "tree" };
            panel = new Panel { Dock = DockStyle.Fill, Name = "pnlSlave" };
            slavePanel = new DeviceSlaveControl { Dock = DockStyle.Fill };
            slavePanel.setImageList(this);
            Controls.Add(panel);
            Controls.Add(tree);
            foreach (DeviceInspectorModel slave in model.Slaves)
                tree.Nodes.Add(new TreeNode(slave.Name) { Tag = slave });
            tree.AfterSelect += (s, e) => ShowSlave(e.Node.Tag as DeviceInspectorModel);
        }

        public ImageList ImageList { get; private set; }
        public ProfibusInspectorModel Model { get; private set; }

        /// <summary>Lists only assignments that can be laid on a signal.</summary>
        public bool showValidAssignments { get; set; }

        private DeviceInspectorModel Selected { get { return tree.SelectedNode != null ? tree.SelectedNode.Tag as DeviceInspectorModel : null; } }

        private void ShowSlave(DeviceInspectorModel slave)
        {
            panel.Controls.Clear();
            if (slave == null)
                return;
            slavePanel.sub_initialize(slave.Name, 3, slave, slave.Name, slave.TagName);
            panel.Controls.Add(slavePanel);
        }

        /// <summary>The slave panel's tag name was edited.</summary>
        public void SetSlaveName(DeviceInspectorModel slave, string name)
        {
            slave.TagName = name;
        }

        /// <summary>Asks for the combined data of the selected slave (bus: its card, slave: its station).</summary>
        public void handleDiagnoseRequests(IDiagnoseProvider provider, List<DiagnoseRequest> reqs, ref int newSize)
        {
            DeviceInspectorModel slave = Selected;
            if (slave == null)
                return;
            reqs.Add(new DiagnoseRequest { RequestType = DiagnoseRequestType.BS_DIAG_REQUEST_DP_COMB_SLAVE, Id = Model.DiagId, Offset = slave.AdmIndex, Size = slave.ModuleIndex });
            newSize = reqs.Count;
        }

        /// <summary>New answers came: the slave's hex view is drawn again.</summary>
        public void setParameterRequests(object[] arr)
        {
            UpdateHex();
        }

        public ProfibusModuleChange GetCurrentEditParams()
        {
            return Selected != null ? slavePanel.GetCurrentEditParams() : ProfibusModuleChange.invalid;
        }

        public void UpdateHex()
        {
            slavePanel.UpdateHex();
        }

        /// <summary>Takes the size (when forced or larger than now).</summary>
        public void setInspectorSize(bool force, int width, int height)
        {
            if (force || width > Width || height > Height)
                Size = new Size(width, height);
        }
    }
}
