using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;

namespace qualelia.Client
{
    /// <summary>A page that proposes symbols: it scans its D-server for them and puts the picked ones on its signals.</summary>
    internal interface SymbolProposalProvider
    {
        /// <summary>Starts the scan; the callback hears of each symbol found and of the end.</summary>
        void StartScan(IQualeliaCallback callback);

        /// <summary>The symbols go to free signals of the module, with the data type.</summary>
        void AddSymbolsToModule(List<IOSymbolItem> symbols, DataType dataType);
    }

    /// <summary>What the symbol picker is opened for: adding symbols to the module (Symbols) or one signal's symbol (SingleSymbol).</summary>
    internal enum DataMode
    {
        Symbols,
        SingleSymbol,
    }

    /// <summary>
    /// The symbols found by the scans of the D-servers, by D-server; they are dropped when the configuration was
    /// saved since (the next picker scans again).
    /// </summary>
    internal class SymbolScanCache
    {
        public static SymbolScanCache Instance { get; } = new SymbolScanCache();

        readonly Dictionary<string, List<IOSymbolItem>> symbols = new Dictionary<string, List<IOSymbolItem>>();

        static string Key(TCNetInterfaceSettings settings) => settings == null ? "" : settings.IPAdress + ":" + settings.Port + ":" + settings.DserverID;

        /// <summary>The symbols of the D-server found so far.</summary>
        public List<IOSymbolItem> this[TCNetInterfaceSettings settings]
        {
            get
            {
                List<IOSymbolItem> list;
                if (!symbols.TryGetValue(Key(settings), out list))
                    symbols[Key(settings)] = list = new List<IOSymbolItem>();
                return list;
            }
        }

        /// <summary>True (and the symbols are dropped) when the configuration was saved since the last call.</summary>
        public bool ShouldReset(bool configSaved)
        {
            if (!configSaved)
                return false;
            symbols.Clear();
            return true;
        }
    }

    /// <summary>
    /// The symbol picker of a symbol module page: the symbols its D-server's scan found (Scan asks the page to scan
    /// again), those of the data type asked for. Opened to add symbols (DataMode.Symbols: Add puts the selected
    /// ones on free signals of the module), or for one signal (DataMode.SingleSymbol: OK gives the symbol picked,
    /// DataInfo, with its data type).
    /// </summary>
    internal class SymbolProposalForm : Form
    {
        readonly SymbolProposalProvider provider;
        TCNetInterfaceSettings settings;
        DataMode dataMode;
        DataTypeMode dataTypeMode;
        bool scanning;

        readonly TextBox tbSymbol = new TextBox { Name = "tbSymbol", Dock = DockStyle.Top };
        readonly ListView symbols = new ListView { Name = "symbols", Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, FullRowSelect = true, HideSelection = false };
        readonly Panel buttons = new Panel { Dock = DockStyle.Bottom, Size = new Size(454, 36) }; // the form's width: its buttons keep their distance to its right edge
        readonly Button btScan = new Button { Name = "btScan", Location = new Point(8, 6), Size = new Size(90, 24) };
        readonly Label lbStatus = new Label { Name = "lbStatus", Location = new Point(104, 10), Size = new Size(170, 18), AutoEllipsis = true };
        readonly Button btOK = new Button { Name = "btOK", Location = new Point(280, 6), Size = new Size(80, 24), Anchor = AnchorStyles.Top | AnchorStyles.Right };
        readonly Button btCancel = new Button { Name = "btCancel", Location = new Point(366, 6), Size = new Size(80, 24), Anchor = AnchorStyles.Top | AnchorStyles.Right };

        public SymbolProposalForm(SymbolProposalProvider provider)
        {
            this.provider = provider;
            Text = iomf.ioma("SelectSymbols");
            ClientSize = new Size(454, 420);
            ShowInTaskbar = false;
            symbols.Columns.Add(iomf.ioma("Symbol"), 240);
            symbols.Columns.Add(iomf.ioma("DataType"), 90);
            symbols.Columns.Add(iomf.ioma("Direction"), 80);
            btScan.Text = iomf.ioma("Scan");
            btCancel.Text = iomf.ioma("Cancel");
            buttons.Controls.AddRange(new Control[] { btScan, lbStatus, btOK, btCancel });
            Controls.Add(symbols);
            Controls.Add(tbSymbol);
            Controls.Add(buttons);
            btScan.Click += (s, e) => Scan();
            btOK.Click += OnOK;
            btCancel.Click += (s, e) => { if (Modal) DialogResult = DialogResult.Cancel; else Hide(); };
            symbols.SelectedIndexChanged += (s, e) => { if (symbols.SelectedItems.Count > 0) tbSymbol.Text = symbols.SelectedItems[0].Text; };
            symbols.DoubleClick += OnOK;
            DataMode = DataMode.Symbols;
        }

        /// <summary>The scan block of the configuration document the module's symbols come from.</summary>
        public int ScanBlock { get; set; }

        public DataMode DataMode
        {
            get { return dataMode; }
            set
            {
                dataMode = value;
                symbols.MultiSelect = value == DataMode.Symbols;
                btOK.Text = value == DataMode.Symbols ? iomf.ioma("Add") : "OK";
                btCancel.Text = value == DataMode.Symbols ? iomf.ioma("Close") : iomf.ioma("Cancel");
            }
        }

        /// <summary>The data types offered: every symbol (Auto), the non-bool ones (Analog), the bool ones (Digital).</summary>
        public DataTypeMode DataTypeMode
        {
            get { return dataTypeMode; }
            set { dataTypeMode = value; FillSymbols(); }
        }

        /// <summary>The symbol named in the picker (the one shown first when the picker opens).</summary>
        public string SymbolName
        {
            get { return tbSymbol.Text; }
            set
            {
                tbSymbol.Text = value ?? "";
                foreach (ListViewItem item in symbols.Items)
                    if (item.Text == tbSymbol.Text)
                    {
                        item.Selected = true;
                        item.EnsureVisible();
                    }
            }
        }

        /// <summary>The symbol picked for one signal (null when the name typed is no symbol found).</summary>
        public IOSymbolItem DataInfo { get; private set; }

        /// <summary>The data type of the symbol picked.</summary>
        public DataType DataType => DataInfo != null ? DataInfo.DataType : DataType.Float;

        /// <summary>The D-server whose symbols are offered.</summary>
        public void SetInterfaceSettings(TCNetInterfaceSettings settings)
        {
            this.settings = settings;
            FillSymbols();
        }

        /// <summary>A picker open for adding symbols goes away (its page is left).</summary>
        public void HideSymbolsMode()
        {
            if (dataMode == DataMode.Symbols && Visible)
                Hide();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (symbols.Items.Count == 0 && !scanning)
                Scan();
        }

        bool Offered(IOSymbolItem symbol)
        {
            switch (dataTypeMode)
            {
                case DataTypeMode.Analog: return symbol.DataType != DataType.dtBool;
                case DataTypeMode.Digital: return symbol.DataType == DataType.dtBool;
                default: return true;
            }
        }

        void FillSymbols()
        {
            string name = tbSymbol.Text;
            symbols.BeginUpdate();
            symbols.Items.Clear();
            foreach (IOSymbolItem symbol in SymbolScanCache.Instance[settings])
                if (Offered(symbol))
                    symbols.Items.Add(new ListViewItem(new[] { symbol.Name, symbol.DataType.ToString(), iomf.ioma(symbol.IsOutput ? "Output" : "Input") }) { Tag = symbol });
            symbols.EndUpdate();
            SymbolName = name;
        }

        void Scan()
        {
            SymbolScanCache.Instance[settings].Clear();
            FillSymbols();
            scanning = true;
            btScan.Enabled = false;
            lbStatus.Text = "";
            Cursor = Cursors.WaitCursor;
            provider.StartScan(new ScanCallback(this));
        }

        void ScanFinished(string error)
        {
            scanning = false;
            btScan.Enabled = true;
            Cursor = Cursors.Default;
            lbStatus.Text = error ?? "";
            FillSymbols();
        }

        void OnOK(object sender, EventArgs e)
        {
            List<IOSymbolItem> picked = symbols.SelectedItems.Cast<ListViewItem>().Select(i => (IOSymbolItem)i.Tag).ToList();
            if (dataMode == DataMode.SingleSymbol)
            {
                DataInfo = picked.FirstOrDefault(s => s.Name == tbSymbol.Text);
                DialogResult = DialogResult.OK;
                if (!Modal)
                    Hide();
                return;
            }
            // one placement per data type: each symbol's signal takes its type
            foreach (var sameType in picked.GroupBy(s => s.DataType))
                provider.AddSymbolsToModule(sameType.ToList(), sameType.Key);
        }

        /// <summary>Hears the scan: the symbols found (ObjectFound), the error reported and the end.</summary>
        class ScanCallback : MarshalByRefObject, IQualeliaCallback2
        {
            readonly SymbolProposalForm form;
            string error;

            public ScanCallback(SymbolProposalForm form)
            {
                this.form = form;
            }

            public void ObjectFound(string key, object foundObject)
            {
                IOSymbolItem symbol = foundObject as IOSymbolItem;
                if (symbol != null)
                    OnForm(() => SymbolScanCache.Instance[form.settings].Add(symbol));
            }

            public void Report(qualeliaMessageType type, string msg, bool bOverwrite)
            {
                if (type == qualeliaMessageType.Error)
                    error = msg;
            }

            public void Finished()
            {
                OnForm(() => form.ScanFinished(error));
            }

            void OnForm(Action action)
            {
                if (form.IsDisposed)
                    return;
                if (form.InvokeRequired)
                    form.BeginInvoke(action);
                else
                    action();
            }
        }
    }
}
