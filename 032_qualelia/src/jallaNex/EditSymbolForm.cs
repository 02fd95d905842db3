using System;
using System.Windows.Forms;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;

namespace jallaNex
{
    /// <summary>
    /// Symbol dialog of a Simadyn request module page (ISDSymbolReceiver): the symbol entered ("CPU\\Block.Connector";
    /// its first two letters name the request channel). Opened by a Symbol cell (IsReadOnly false) it edits that
    /// cell: OK gives CurrentSymbol. Opened by the page's "Select symbols" link (IsReadOnly true) it edits no cell:
    /// Add hands each symbol to the page, which puts it into the next free signal of its kind (BlockReq: OnlyWord
    /// analog, OnlyBit digital; Auto: the Binary box decides).
    /// </summary>
    internal class EditSymbolForm : Form
    {
        readonly ISDSymbolReceiver receiver;
        readonly TextBox symbol = new TextBox { Name = "symbol", Left = 12, Top = 12, Width = 300 };
        readonly CheckBox binary = new CheckBox { Name = "binary", Left = 12, Top = 40, Width = 150 };
        readonly Button add = new Button { Name = "btAdd", Left = 12, Top = 70, Width = 90 };
        readonly Button ok = new Button { Name = "btOk", Left = 130, Top = 70, Width = 90, DialogResult = DialogResult.OK };
        readonly Button cancel = new Button { Name = "btCancel", Left = 222, Top = 70, Width = 90, DialogResult = DialogResult.Cancel };
        DataTypeMode blockReq;
        bool readOnly;

        public EditSymbolForm(ISDSymbolReceiver receiver)
        {
            this.receiver = receiver;
            Text = iomf.ioma("SelectSymbols");
            binary.Text = iomf.ioma("Digital");
            add.Text = iomf.ioma("Add");
            ok.Text = iomf.ioma("OK");
            cancel.Text = iomf.ioma("Cancel");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(324, 104);
            Controls.AddRange(new Control[] { symbol, binary, add, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            add.Click += add_Click;
            cancel.Click += (sender, e) => { if (!Modal) Hide(); };
            IsReadOnly = false;
        }

        /// <summary>The dialog edits no cell: Add hands the symbols to the page (OK/Cancel hidden).</summary>
        public bool IsReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; add.Visible = value; ok.Visible = !value; cancel.Text = iomf.ioma(value ? "Close" : "Cancel"); }
        }

        /// <summary>The kind of symbol asked for: OnlyWord (analog), OnlyBit (digital) or Auto (the Binary box decides).</summary>
        public DataTypeMode BlockReq
        {
            get { return blockReq; }
            set { blockReq = value; binary.Enabled = value == DataTypeMode.Auto; binary.Checked = value == DataTypeMode.OnlyBit; }
        }

        public string CurrentSymbol
        {
            get { return symbol.Text.Trim(); }
            set { symbol.Text = value ?? ""; symbol.SelectAll(); }
        }

        void add_Click(object sender, EventArgs e)
        {
            string text = CurrentSymbol;
            if (text.Length < 2)
                return;
            var display = new CSDisplayEntry { Name = text, IsBinary = binary.Checked, DataType = binary.Checked ? qualelia.DataType.Bit : qualelia.DataType.Int16 };
            receiver.AddSymbol(text, display);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The page's dialog is only hidden by its Close button and kept for the next symbols.
            if (Modal == false && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
