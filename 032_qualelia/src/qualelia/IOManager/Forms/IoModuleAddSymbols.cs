using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;

namespace qualelia.IoManager.Forms
{
    /// <summary>
    /// The add symbols dialog of the Simotion module page: the data points of the module's address book (AdbName),
    /// those of the signal type asked for (InitialSigType: Analog, Digital, or Auto for all). With Multiple set it
    /// stays open beside the page and "Add" hands the chosen symbols to the page (AddSymbols); else it is the
    /// dialog of one Symbol cell and OK closes it with the chosen Symbol. InitialSym selects a symbol.
    /// </summary>
    public class IoModuleAddSymbols : Form
    {
        readonly IVariableSignalsModuleHandler owner;
        readonly ListView list = new ListView();
        readonly Button btAdd = new Button();
        readonly Button btCancel = new Button();
        IoModuleSimotion module;
        bool multiple = true;
        DataTypeMode sigType = DataTypeMode.Auto;
        string initialSym = "";

        public IoModuleAddSymbols(IVariableSignalsModuleHandler owner)
        {
            this.owner = owner;
            Text = iomf.ioma("SelectSymbols");
            Name = "IoModuleAddSymbols";
            ClientSize = new Size(420, 400);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            list.Name = "symbols";
            list.View = System.Windows.Forms.View.Details;
            list.FullRowSelect = true;
            list.HideSelection = false;
            list.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            list.Location = new Point(8, 8);
            list.Size = new Size(404, 346);
            list.Columns.Add(iomf.ioma("Symbol"), 280);
            list.Columns.Add(iomf.ioma("DataType"), 100);
            list.DoubleClick += (s, e) => Take();
            btAdd.Name = "btAdd";
            btAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btAdd.Location = new Point(256, 366);
            btAdd.Size = new Size(75, 23);
            btAdd.Click += (s, e) => Take();
            btCancel.Name = "btCancel";
            btCancel.Text = iomf.ioma("Cancel");
            btCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btCancel.Location = new Point(337, 366);
            btCancel.Size = new Size(75, 23);
            btCancel.Click += (s, e) => { if (Modal) DialogResult = DialogResult.Cancel; else Hide(); };
            Controls.Add(list);
            Controls.Add(btAdd);
            Controls.Add(btCancel);
            UpdateMode();
        }

        /// <summary>Symbols are added to the page (true) or one is chosen for a cell (false).</summary>
        public bool Multiple
        {
            get { return multiple; }
            set { multiple = value; UpdateMode(); }
        }

        /// <summary>The signal type whose symbols are offered.</summary>
        internal DataTypeMode InitialSigType
        {
            get { return sigType; }
            set { sigType = value; RefreshSymbols(); }
        }

        /// <summary>The symbol selected when the list is shown.</summary>
        public string InitialSym
        {
            get { return initialSym; }
            set { initialSym = value ?? ""; Select(initialSym); }
        }

        /// <summary>The symbol chosen (the cell's dialog).</summary>
        public string Symbol { get; private set; } = "";

        public void SetModule(IoModuleSimotion module)
        {
            this.module = module;
            RefreshSymbols();
        }

        /// <summary>Lists the data points of the module's address book again.</summary>
        public void RefreshSymbols()
        {
            list.BeginUpdate();
            list.Items.Clear();
            foreach (SimotionSymbol symbol in SimotionSymbolStore.Instance.GetSymbols(module?.AdbName))
            {
                if (sigType == DataTypeMode.Analog && symbol.IsDigital || sigType == DataTypeMode.Digital && !symbol.IsDigital)
                    continue;
                list.Items.Add(new ListViewItem(new[] { symbol.Name, symbol.DataType }) { Tag = symbol });
            }
            list.EndUpdate();
            Select(initialSym);
        }

        void Select(string name)
        {
            foreach (ListViewItem item in list.Items)
            {
                item.Selected = item.Text == name;
                if (item.Selected)
                    item.EnsureVisible();
            }
        }

        void UpdateMode()
        {
            list.MultiSelect = multiple;
            btAdd.Text = iomf.ioma(multiple ? "Add" : "OK");
        }

        void Take()
        {
            List<SimotionSymbol> symbols = new List<SimotionSymbol>();
            foreach (ListViewItem item in list.SelectedItems)
                symbols.Add((SimotionSymbol)item.Tag);
            if (symbols.Count == 0)
                return;
            if (multiple)
            {
                owner.AddSymbols(symbols);
                return;
            }
            Symbol = symbols[0].GetFullSymbolName();
            DialogResult = DialogResult.OK;
        }
    }
}
