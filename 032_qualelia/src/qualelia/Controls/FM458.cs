// The FM458/TDC request module page (Plugins/FM458RequestModuleControl.cs) under the names it uses: its signal rows are
// the module's signals (iocbao; an FM458 module's are the symbol-addressed iocbah), Symbol the TDC symbol a signal reads
// (its source, "" when free, TwinCATXplorerJoins.cs), its signal grids the module page's grids (z), a link direction is iocahb.
global using ConfigTag = iocbao;
global using SymbolGridContainer = z;
global using DirectionEnum = iocahb;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;
using qualeliaIoConfig;
using qualelia.Client.IoManager;
using DataTypeMode = qualelia.Client.IoManager.DataTypeMode;

public partial class ModuleControl
{
    /// <summary>The module shown.</summary>
    protected iocalv m_m => iomcz;

    protected PropertyGrid m_pgModule => iomcx;

    // The analog and digital signal grids.
    protected z m_analogData => iomdd;
    protected z m_digitalData => iomde;

    /// <summary>
    /// The direction of the module, as a request module's links are laid out: input when its second link reads the
    /// replies (its first sends the requests), else output (its one link).
    /// </summary>
    protected iocahb Direction => iomcz != null && iomcz.Links.Length > 1 && iomcz.Links[1].iocc == iocahb.Input ? iocahb.Input : iocahb.Output;
}

public partial class z
{
    public GridView TheGridView => iomb;
}

public static class ModuleTypeNumber
{
    extension(iocalv module)
    {
        /// <summary>The module's type.</summary>
        public ModuleType TypeNumber => module.iojn;
    }
}

namespace qualelia.Controls
{
    /// <summary>A panel whose background runs from BackColorTop at the top to BackColor at the bottom.</summary>
    public class GradientPanel : Panel
    {
        private Color backColorTop = SystemColors.ControlLight;

        public Color BackColorTop
        {
            get { return backColorTop; }
            set { backColorTop = value; Invalidate(); }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (ClientRectangle.Width <= 0 || ClientRectangle.Height <= 0)
                return;
            using (LinearGradientBrush brush = new LinearGradientBrush(ClientRectangle, backColorTop, BackColor, LinearGradientMode.Vertical))
                e.Graphics.FillRectangle(brush, ClientRectangle);
        }
    }
}

namespace qualelia.Controls.Designer.Controllers
{
    internal static class NamespaceMarker { }
}

namespace qualelia.Controls.Designer
{
    /// <summary>What a TDC symbol editor hands its choices to: the module page whose signals get the symbols.</summary>
    public interface ISymbolEditorOwner
    {
        /// <summary>Puts the symbol (full name "CPU\symbol") on a signal; false when no signal takes it.</summary>
        bool AddSymbol(string symbol, TdcSymbol tag);

        /// <summary>The TDC CPU whose symbols the module reads.</summary>
        string TypeOfCPU();
    }

    /// <summary>An object of a TDC project: a CPU, a chart, a block or a connection (TdcSymbol), with its children.</summary>
    public class TdcObject
    {
        public TdcObject(string name, TdcObject parent)
        {
            Name = name;
            Parent = parent;
            if (parent != null)
                parent.Children.Add(this);
        }

        public string Name { get; private set; }

        public TdcObject Parent { get; private set; }

        public List<TdcObject> Children { get; } = new List<TdcObject>();
    }

    /// <summary>A CPU of the TDC project.</summary>
    public class TdcCpu : TdcObject
    {
        public TdcCpu(string name) : base(name, null)
        {
        }
    }

    /// <summary>A connection of a block of a chart of a TDC CPU (Parent: block, its Parent: chart, its Parent: the CPU).</summary>
    public class TdcSymbol : TdcObject
    {
        public TdcSymbol(string name, TdcObject block, string typeName) : base(name, block)
        {
            TypeName = typeName ?? "";
        }

        /// <summary>The connection's type, e.g. "R" (real), "I" (integer), "BO" (bool).</summary>
        public string TypeName { get; private set; }

        public bool IsDigital => TypeName == "BO" || TypeName == "BOOL";

        /// <summary>Only connections of a known type can be read.</summary>
        public bool IsSupported => TypeName.Length > 0;

        /// <summary>Its path below the CPU: chart.block.connection.</summary>
        public string GetFullSymbolName()
        {
            string name = Name;
            for (TdcObject o = Parent; o != null && !(o is TdcCpu); o = o.Parent)
                name = o.Name + "." + name;
            return name;
        }
    }

    /// <summary>
    /// The TDC project as the FM458 pages use it: its CPUs by name. A symbol's full name is "CPU\chart.block.connection".
    /// The project is read from no file of the tree: it holds the CPUs added to it.
    /// </summary>
    public class TDCGR
    {
        public static readonly TDCGR Instance = new TDCGR();

        private readonly Dictionary<string, TdcCpu> cpus = new Dictionary<string, TdcCpu>(StringComparer.OrdinalIgnoreCase);
        private bool changed;

        public void Add(TdcCpu cpu)
        {
            cpus[cpu.Name] = cpu;
            changed = true;
        }

        /// <summary>The CPU of that name (null: none).</summary>
        public TdcCpu GetCpu(string name)
        {
            TdcCpu cpu;
            return name != null && cpus.TryGetValue(name, out cpu) ? cpu : null;
        }

        public string GetCpuName(TdcCpu cpu)
        {
            return cpu == null ? "" : cpu.Name;
        }

        /// <summary>
        /// Whether an open symbol editor must be closed because the project changed since it was asked last
        /// (ignore: the first time a page shows, nothing is closed).
        /// </summary>
        public bool NeedsEditorReset(bool ignore)
        {
            bool reset = changed && !ignore;
            changed = false;
            return reset;
        }

        /// <summary>The symbol being dragged, when it is one of that CPU (else null).</summary>
        public TdcSymbol GetDroppedSymbol(IDataObject data, TdcCpu cpu)
        {
            TdcSymbol symbol = data == null ? null : data.GetData(typeof(TdcSymbol)) as TdcSymbol;
            if (symbol == null)
                return null;
            TdcObject o = symbol;
            while (o.Parent != null)
                o = o.Parent;
            return o == cpu ? symbol : null;
        }

        /// <summary>The symbol of a full name within the CPU (its "CPU\" taken off).</summary>
        public static string GetSymbolFromFullName(string fullName, string cpu)
        {
            fullName = fullName ?? "";
            string prefix = (cpu ?? "") + "\\";
            return fullName.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) ? fullName.Substring(prefix.Length) : fullName;
        }

        /// <summary>The full name of a symbol of the CPU ("CPU\symbol"; "" for none).</summary>
        public static string GetSymbolFullName(string symbol, string cpu)
        {
            if (string.IsNullOrEmpty(symbol))
                return "";
            string prefix = (cpu ?? "") + "\\";
            return symbol.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) ? symbol : prefix + symbol;
        }
    }

    /// <summary>
    /// The TDC symbol editor of an FM458 page: the connections of the CPU (CPUtype) in a tree, those of the grid's kind
    /// (DataTypeMode) only. Modal, OK takes the symbol (SymbolData); modeless, Add hands each one to the owner.
    /// </summary>
    internal class FM458EditorForm : Form
    {
        private readonly ISymbolEditorOwner owner;
        private readonly TreeView tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        private readonly TextBox symbolBox = new TextBox { Dock = DockStyle.Top };
        private readonly Button okButton = new Button { Text = "OK", Dock = DockStyle.Right, Width = 90 };
        private readonly Button closeButton = new Button { Text = "Cancel", Dock = DockStyle.Right, Width = 90, DialogResult = DialogResult.Cancel };
        private bool modeless;
        private string cpuType = "";

        public FM458EditorForm(ISymbolEditorOwner owner)
        {
            this.owner = owner;
            Text = "FM458 " + StringTable.GetString("Symbols");
            ClientSize = new Size(360, 420);
            ShowInTaskbar = false;
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(okButton);
            buttons.Controls.Add(closeButton);
            Controls.Add(tree);
            Controls.Add(symbolBox);
            Controls.Add(buttons);
            CancelButton = closeButton;
            tree.AfterSelect += (s, e) =>
            {
                TdcSymbol symbol = e.Node.Tag as TdcSymbol;
                if (symbol != null)
                    symbolBox.Text = symbol.GetFullSymbolName();
            };
            tree.DoubleClick += (s, e) => Take();
            okButton.Click += (s, e) => Take();
            closeButton.Click += (s, e) => { if (Modeless) Hide(); };
        }

        public bool Modeless
        {
            get { return modeless; }
            set
            {
                modeless = value;
                okButton.Text = value ? StringTable.GetString("Add") : "OK";
                closeButton.Text = value ? StringTable.GetString("Close") : StringTable.GetString("Cancel");
            }
        }

        public DataTypeMode DataTypeMode { get; set; }

        /// <summary>The CPU whose connections are offered.</summary>
        public string CPUtype
        {
            get { return cpuType; }
            set { cpuType = value ?? ""; FillTree(); }
        }

        /// <summary>The symbol within the CPU (chart.block.connection).</summary>
        public string SymbolData
        {
            get { return symbolBox.Text; }
            set { symbolBox.Text = value ?? ""; }
        }

        private void FillTree()
        {
            tree.Nodes.Clear();
            TdcCpu cpu = TDCGR.Instance.GetCpu(cpuType);
            if (cpu != null)
                Fill(tree.Nodes, cpu);
        }

        private void Fill(TreeNodeCollection nodes, TdcObject parent)
        {
            foreach (TdcObject child in parent.Children)
            {
                TdcSymbol symbol = child as TdcSymbol;
                if (symbol != null && (DataTypeMode == DataTypeMode.Analog && symbol.IsDigital || DataTypeMode == DataTypeMode.Digital && !symbol.IsDigital))
                    continue;
                TreeNode node = nodes.Add(child.Name);
                node.Tag = child;
                Fill(node.Nodes, child);
            }
        }

        private void Take()
        {
            TdcSymbol symbol = tree.SelectedNode == null ? null : tree.SelectedNode.Tag as TdcSymbol;
            if (Modeless)
            {
                if (symbol != null)
                    owner.AddSymbol(TDCGR.GetSymbolFullName(symbol.GetFullSymbolName(), owner.TypeOfCPU()), symbol);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }

    /// <summary>
    /// The connection tab of an FM458 request module page: the CPU, slave number and slave format of the module's
    /// stream, editable unless the module is read only; UpdateValues writes them into the module.
    /// </summary>
    public class FM458streamTab : UserControl
    {
        private readonly TextBox cpuBox = new TextBox();
        private readonly NumericUpDown slaveBox = new NumericUpDown { Maximum = 255 };
        private readonly NumericUpDown formatBox = new NumericUpDown { Maximum = 255 };
        private FM458RequestModuleConfigData module;

        public FM458streamTab()
        {
            string[] labels = { "CPU", StringTable.GetString("SlaveNr"), StringTable.GetString("SlaveFormat") };
            Control[] boxes = { cpuBox, slaveBox, formatBox };
            for (int i = 0; i < boxes.Length; i++)
            {
                Controls.Add(new Label { Text = labels[i], Location = new Point(8, 11 + 28 * i), AutoSize = true });
                boxes[i].Location = new Point(120, 8 + 28 * i);
                boxes[i].Width = 160;
                Controls.Add(boxes[i]);
            }
        }

        public ISymbolEditorOwner Owner { get; set; }

        public void SetUDPBlockingDataBinding(FM458RequestModuleConfigData data)
        {
            module = data;
            ResetValues();
        }

        /// <summary>Shows the module's values.</summary>
        public void ResetValues()
        {
            if (module == null)
                return;
            SetUDPBlockingValue(module.CPUName);
            SetUDPBlockingValue(module.SlaveNr);
            FM458ConfigData formatted = module as FM458ConfigData;
            formatBox.Enabled = formatted != null && slaveBox.Enabled;
            if (formatted != null)
                SetUDPBlockingValue(formatted.SlaveFormat);
        }

        /// <summary>Writes the values shown into the module.</summary>
        public void UpdateValues()
        {
            if (module == null || !cpuBox.Enabled)
                return;
            module.CPUName = cpuBox.Text;
            module.SlaveNr = (int)slaveBox.Value;
            FM458ConfigData formatted = module as FM458ConfigData;
            if (formatted != null)
                formatted.SlaveFormat = (byte)formatBox.Value;
        }

        public void SetUDPBlockingValue(string cpuName)
        {
            cpuBox.Text = cpuName ?? "";
        }

        public void SetUDPBlockingValue(int slaveNr)
        {
            slaveBox.Value = Math.Max(slaveBox.Minimum, Math.Min(slaveBox.Maximum, slaveNr));
        }

        public void SetUDPBlockingValue(byte slaveFormat)
        {
            formatBox.Value = slaveFormat;
        }

        /// <summary>A read-only module's values can't be edited.</summary>
        public void SetUDPBlockingValue(bool readOnly)
        {
            cpuBox.Enabled = slaveBox.Enabled = !readOnly;
            formatBox.Enabled = !readOnly && module is FM458ConfigData;
        }
    }
}
