using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Client.IoManager;
using qualelia.Plugins;

namespace qualelia.FORMS.DRIVERMODULES.JALLANEX
{
    /// <summary>An S7 module page as its operand insert and symbol lookup windows fill it: an operand into the focused row (UpdateFrame), symbols from the focused row on (AddSignals).</summary>
    internal interface IS7ModuleControl
    {
        string CPUName { get; }
        void UpdateFrame(S7Operand s7Op);
        void AddSignals(List<PlcSymbol> symbols);
    }

    /// <summary>A signal row of an S7 module: whether it is a bit, its unit and name.</summary>
    internal interface IS7Signal
    {
        bool Digital { get; }
        string Unit { get; set; }
        string Name { get; set; }
    }

    /// <summary>A module whose number of (data type) signals can be set.</summary>
    internal interface IVariableNrConnectorsModule
    {
        int NrConnectors { get; set; }
    }

    /// <summary>The S7 module pages' texts, read once.</summary>
    internal static class S7ModuleResources
    {
        static bool initialized;

        public static void Initialize()
        {
            if (initialized)
                return;
            initialized = true;
            iomf.ioma("Connection");
        }
    }

    /// <summary>The texts of the S7 module pages by key.</summary>
    internal static class Messages
    {
        public static string GetString(string key) => iomf.ioma(key);
        public static string GetString(string key, params object[] args) => iomf.ioma(key, args);
    }

    /// <summary>The node of an interface in the main window's tree, by kind and number.</summary>
    internal static class InterfaceNodeInfo
    {
        public static string GetNodeKey(PcInterfaceType type, int number) => type.ToString();
    }

    /// <summary>The symbols of an S7 CPU (the CPU of an address book): its folders, read when first asked for.</summary>
    internal class PlcSymbolTable
    {
        readonly string cpuName;
        readonly List<PlcSymbolFolder> folders = new List<PlcSymbolFolder>();

        public PlcSymbolTable(string cpuName) { this.cpuName = cpuName; }

        public bool IsLoaded { get; private set; }

        public List<PlcSymbolFolder> Folders
        {
            get { if (!IsLoaded) Load(); return folders; }
        }

        /// <summary>Reads the CPU's folders, blocks and symbols from its address book.</summary>
        public void Load()
        {
            folders.Clear();
            S7AdbClientBase client = S7AdbClientBase.ioma;
            S7Cpu cpu = client == null ? null : client.GetCpuUpdatedIfOlder(cpuName);
            if (cpu != null)
            {
                foreach (iocayx folder in cpu.iocda)
                    folders.Add(new PlcSymbolFolder(folder));
            }
            IsLoaded = true;
        }
    }

    internal class PlcSymbolFolder
    {
        public PlcSymbolFolder(iocayx folder)
        {
            Name = folder.Name;
            foreach (iocayy block in folder.iocdu)
                Blocks.Add(new PlcSymbolBlock(block));
        }

        public string Name { get; }
        public List<PlcSymbolBlock> Blocks { get; } = new List<PlcSymbolBlock>();
    }

    internal class PlcSymbolBlock
    {
        readonly int number;

        public PlcSymbolBlock(iocayy block)
        {
            number = block.ioca();
            foreach (iocayz symbol in block.iocdw)
                Symbols.Add(new PlcSymbol(null, symbol.Name, new S7Operand(symbol.iokz), DeviceType(symbol.iolb)));
        }

        public List<PlcSymbol> Symbols { get; } = new List<PlcSymbol>();

        public int GetNumber() => number;

        /// <summary>0 for a bit, else the size of the value in bytes.</summary>
        static int DeviceType(string dataType)
        {
            switch (dataType)
            {
                case "BOOL": return 0;
                case "BYTE": case "CHAR": case "SINT": case "USINT": return 1;
                case "WORD": case "INT": case "UINT": case "DATE": case "S5TIME": return 2;
                case "LREAL": case "LINT": case "ULINT": case "LWORD": return 8;
                default: return 4;
            }
        }
    }

    /// <summary>The symbol tables of the S7 CPUs by CPU name, and the symbol dragged onto a page.</summary>
    internal class S7SymbolManager
    {
        public static readonly S7SymbolManager Instance = new S7SymbolManager();
        readonly Dictionary<string, PlcSymbolTable> tables = new Dictionary<string, PlcSymbolTable>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Whether a symbol added from the browser gets its name as the signal's name.</summary>
        public bool MapNames { get; private set; }

        public void MapNamesOnBrowserAddNew(bool map) { MapNames = map; }

        /// <summary>The table of the CPU (null: no CPU).</summary>
        public PlcSymbolTable GetSymbolTable(string cpuName)
        {
            if (string.IsNullOrEmpty(cpuName))
                return null;
            PlcSymbolTable table;
            if (!tables.TryGetValue(cpuName, out table))
                tables[cpuName] = table = new PlcSymbolTable(cpuName);
            return table;
        }

        /// <summary>The symbol of the table that is being dragged (null: none).</summary>
        public PlcSymbol GetSymbol(IDataObject data, PlcSymbolTable table)
        {
            PlcSymbol symbol = data.GetData(typeof(PlcSymbol)) as PlcSymbol;
            if (symbol == null)
                return null;
            foreach (PlcSymbolFolder folder in table.Folders)
                foreach (PlcSymbolBlock block in folder.Blocks)
                    if (block.Symbols.Contains(symbol))
                        return symbol;
            return null;
        }
    }

    /// <summary>Reads a symbol table while it shows.</summary>
    internal class SymbolLoadForm : Form
    {
        readonly PlcSymbolTable table;

        public SymbolLoadForm(PlcSymbolTable table)
        {
            this.table = table;
            Text = iomf.ioma("Loading");
            Size = new Size(300, 80);
            StartPosition = FormStartPosition.CenterParent;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            table.Load();
            Close();
        }
    }

    /// <summary>
    /// The operand insert window of an S7 module page: an operand is written into the focused signal row of the
    /// page (Insert), which then shows the next row; the window shows the next operand.
    /// </summary>
    internal class ToBeLinkedForm : Form
    {
        readonly IS7ModuleControl page;
        readonly TextBox operandBox = new TextBox();
        readonly Button insertButton = new Button();

        public ToBeLinkedForm(IS7ModuleControl page)
        {
            this.page = page;
            Text = iomf.ioma("Operand");
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ClientSize = new Size(260, 40);
            operandBox.Name = "operandBox";
            operandBox.SetBounds(8, 10, 160, 20);
            insertButton.Name = "insertButton";
            insertButton.Text = iomf.ioma("Insert");
            insertButton.SetBounds(176, 8, 76, 24);
            insertButton.Click += (s, e) => Insert();
            Controls.Add(operandBox);
            Controls.Add(insertButton);
            AcceptButton = insertButton;
        }

        public S7CPUType CPU { get; set; }
        public bool ExtendedOperands { get; set; }
        public bool InputOutput { get; set; }
        public qualelia.Client.IoManager.DataTypeMode Mode { get; set; }

        /// <summary>Shows the operand.</summary>
        public void UpdateForm(S7Operand operand)
        {
            operandBox.Text = operand.GetName();
        }

        void Insert()
        {
            S7Operand operand = new S7Operand(operandBox.Text, CPU);
            if (operand.GetError() != 0)
            {
                MessageBox.Show(this, Messages.GetString("InvalidOperand"), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            page.UpdateFrame(operand);
            operand.AdvanceAddress();
            UpdateForm(operand);
        }
    }

    /// <summary>
    /// The symbol lookup window of an S7 module page: the symbols of the page's CPU from FirstTag on; the ones
    /// picked are put into the page's signal rows (Add).
    /// </summary>
    internal class SymbolLookupForm : Form
    {
        static string lastLookup = "";
        readonly IS7ModuleControl page;
        readonly ListBox symbols = new ListBox();
        readonly Button addButton = new Button();
        string firstTag = "";

        public SymbolLookupForm(IS7ModuleControl page)
        {
            this.page = page;
            Text = iomf.ioma("Symbols");
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ClientSize = new Size(300, 320);
            symbols.Name = "symbols";
            symbols.SelectionMode = SelectionMode.MultiExtended;
            symbols.SetBounds(8, 8, 284, 270);
            symbols.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            addButton.Name = "addButton";
            addButton.Text = iomf.ioma("Add");
            addButton.SetBounds(216, 286, 76, 24);
            addButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            addButton.Click += (s, e) => Add();
            Controls.Add(symbols);
            Controls.Add(addButton);
        }

        public bool English { get; set; }
        public string CPUName { get; set; } = "";
        public bool SymbolOnly { get; set; }
        public bool HasPlot { get; set; }
        public bool InputOutput { get; set; }
        public qualelia.Client.IoManager.DataTypeMode Mode { get; set; }

        /// <summary>The symbol the list starts at (its full name; "": the last one looked up).</summary>
        public string FirstTag
        {
            get { return firstTag; }
            set { firstTag = value ?? ""; Reload(); }
        }

        /// <summary>A new lookup starts at the beginning of the table.</summary>
        public static void ResetLastLookup() { lastLookup = ""; }

        /// <summary>Lists the supported symbols of the CPU again, the FirstTag (else the last looked-up one) selected.</summary>
        public void Reload()
        {
            symbols.Items.Clear();
            PlcSymbolTable table = S7SymbolManager.Instance.GetSymbolTable(CPUName);
            if (table == null)
                return;
            string start = firstTag != "" ? firstTag : lastLookup;
            foreach (PlcSymbolFolder folder in table.Folders)
                foreach (PlcSymbolBlock block in folder.Blocks)
                    foreach (PlcSymbol symbol in block.Symbols)
                        if (symbol.IsSupported(SymbolOnly))
                        {
                            int index = symbols.Items.Add(symbol);
                            if (symbol.GetFullSymbolName() == start)
                                symbols.SelectedIndex = index;
                        }
        }

        void Add()
        {
            List<PlcSymbol> picked = new List<PlcSymbol>();
            foreach (object item in symbols.SelectedItems)
                picked.Add((PlcSymbol)item);
            if (picked.Count == 0)
                return;
            lastLookup = picked[picked.Count - 1].GetFullSymbolName();
            page.AddSignals(picked);
        }
    }
}
