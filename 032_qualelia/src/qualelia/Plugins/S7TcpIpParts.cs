// What the S7 TCP/IP interface page and the S7 TCP/IP variable tree's cell editors (qualelia/Plugins/S7TcpIpUI.cs)
// read: their base, the TCP/IP interface page iomlo under the names they use (the interface with its port is
// TcpIpInterfaceInfo, qualelia.IoConfiguration/B3); the
// subscribers panel with its grid of variable rows; the variable tree with its operand and symbol dialogs.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;

namespace qualelia.Plugins
{
    /// <summary>
    /// The TCP/IP interface page iomlo (a property group with the reset button above the grid of the interface's
    /// connections) under the names an interface page of a plug-in uses: Config shows an interface (iomax),
    /// UpdateIface stores the edits (iomay), HandleDiag takes a diagnose answer (iomac), UpdateConnections fills
    /// the grid; the reset button shows when ResetStatsVisible.
    /// </summary>
    internal class InterfaceConfigUI : iomlo
    {
        public InterfaceConfigUI()
        {
            ioman.Visible = ResetStatsVisible;
        }

        protected GroupBox gbProps => iomam;
        protected Button btResetStats => ioman;
        protected PersistentRepository repBaudRate => auy;
        protected RepositoryItemTextEdit repBaudRateItem => iomy;

        /// <summary>The interface the page shows.</summary>
        protected iocarg m_iface => iomap;

        /// <summary>The number under which the page's diagnose request was set; answers to other requests are not the interface's.</summary>
        protected int m_diagType => iomaq;

        protected virtual bool ResetStatsVisible
        {
            get { return false; }
        }

        public virtual void Config(object iface, object diag)
        {
            base.iomax(iface, diag);
        }

        public virtual void UpdateIface()
        {
            base.iomay();
        }

        public virtual void HandleDiag(string ifName, int diagType, object[] diag)
        {
            base.iomac(ifName, diagType, diag);
        }

        public override void iomax(object config, object context)
        {
            Config(config, context);
        }

        public override void iomay()
        {
            UpdateIface();
        }

        public override void iomac(string source, int requestIndex, object[] data)
        {
            HandleDiag(source, requestIndex, data);
        }

        /// <summary>Shows the connections (null empties the grid).</summary>
        protected void UpdateConnections(qualelia.Driver.DiagTcpIpConnection[] connections)
        {
            ioma(connections);
        }
    }

    /// <summary>A diagnostics item a grid row added (its row).</summary>
    public class DiagnosticsItemEventArgs : EventArgs
    {
        public DiagnosticsItemEventArgs(object item)
        {
            Item = item;
        }

        public object Item { get; private set; }
    }

    public delegate void DiagnosticsItemEventHandler(object sender, DiagnosticsItemEventArgs e);

    /// <summary>A row of a grid that asks for a second click (its editor opens on it).</summary>
    public class ForceSecondClickEventArgs : EventArgs
    {
        public ForceSecondClickEventArgs(int rowHandle)
        {
            RowHandle = rowHandle;
        }

        public int RowHandle { get; private set; }
    }

    /// <summary>
    /// A grid of variable rows (GridView); IsWordOperand: its operands are words (an analog grid), else bits.
    /// Raises DiagnosticItemAdded for a row added to the diagnostics and ForceSecondClick for a row whose
    /// editor a click should open.
    /// </summary>
    internal class RepositoryGrid : UserControl
    {
        private readonly GridControl gridControl = new GridControl();

        public RepositoryGrid()
        {
            GridView = new GridView(gridControl);
            gridControl.MainView = GridView;
            gridControl.Dock = DockStyle.Fill;
            Controls.Add(gridControl);
        }

        public GridView GridView { get; private set; }

        public bool IsWordOperand { get; set; }

        public event DiagnosticsItemEventHandler DiagnosticItemAdded;

        public event EventHandler<ForceSecondClickEventArgs> ForceSecondClick;

        protected void OnDiagnosticItemAdded(object item)
        {
            DiagnosticItemAdded?.Invoke(this, new DiagnosticsItemEventArgs(item));
        }

        protected void OnForceSecondClick(int rowHandle)
        {
            ForceSecondClick?.Invoke(this, new ForceSecondClickEventArgs(rowHandle));
        }
    }

    /// <summary>The grid of S7 variable rows: its operand and symbol columns are edited with the S7 operand and symbol dialogs.</summary>
    internal class S7TCPRepositoryGrid : RepositoryGrid
    {
        public S7TCPRepositoryGrid()
        {
            S7OperandEditHelper operandEditor = new S7OperandEditHelper { RepGrid = this };
            S7SymbolGridEditorHelper symbolEditor = new S7SymbolGridEditorHelper { RepGrid = this };
            GridView.Columns.AddVisible("S7OperandName").ColumnEdit = operandEditor.RepositoryItemButtonEdit;
            GridView.Columns.AddVisible("S7Symbol").ColumnEdit = symbolEditor.RepositoryItemButtonEdit;
        }
    }

    /// <summary>The subscribers panel: a grid of the subscribed variables (Grid, in GridPanel) whose events it passes on.</summary>
    internal class SubscribersControl : UserControl
    {
        protected Panel GridPanel = new Panel();
        protected RepositoryGrid Grid = new RepositoryGrid();

        public SubscribersControl()
        {
            GridPanel.Dock = DockStyle.Fill;
            Controls.Add(GridPanel);
            Grid.Dock = DockStyle.Fill;
            GridPanel.Controls.Add(Grid);
            Grid.DiagnosticItemAdded += new DiagnosticsItemEventHandler(Grid_DiagnosticsItem);
            Grid.ForceSecondClick += new EventHandler<ForceSecondClickEventArgs>(Grid_ForceSecondClick);
        }

        public event DiagnosticsItemEventHandler DiagnosticItemAdded;

        public event EventHandler<ForceSecondClickEventArgs> ForceSecondClick;

        protected void Grid_DiagnosticsItem(object sender, DiagnosticsItemEventArgs e)
        {
            DiagnosticItemAdded?.Invoke(this, e);
        }

        protected void Grid_ForceSecondClick(object sender, ForceSecondClickEventArgs e)
        {
            ForceSecondClick?.Invoke(this, e);
        }
    }

    /// <summary>
    /// A row of an S7 variable grid: its operand (name and data type), the symbol it was taken from (S7Symbol) and
    /// ExtraValSegment, the further words its value takes after the first; SetS7Connector takes a symbol of the
    /// CPU's address book (Cpu), and its operand with it.
    /// </summary>
    internal class IORowS7
    {
        public S7Operand Operand { get; set; } = new S7Operand("");

        public string Cpu { get; set; } = "";

        public string S7Symbol { get; set; } = "";

        public int ExtraValSegment { get; set; }

        public string S7OperandName
        {
            get { return Operand.GetName(); }
            set { Operand.SetName(value); }
        }

        public S7DataTypeEnum S7DataType
        {
            get { return (S7DataTypeEnum)Operand.GetDataType(); }
            set { Operand.SetDataType((int)value); }
        }

        /// <summary>Takes the symbol; with setOperand also its operand and data type from the address book (a symbol it lacks keeps the operand).</summary>
        public void SetS7Connector(string symbol, bool setOperand)
        {
            S7Symbol = symbol ?? "";
            S7AdbClientBase client = S7AdbClientBase.ioma;
            iocayz found = client == null ? null : client.ioca(S7Symbol, client.ioca(Cpu));
            if (setOperand && found != null)
            {
                Operand.SetName(found.iokz);
                Operand.SetDataTypeAsString(found.iola);
            }
        }
    }

    /// <summary>What a row's operand makes of it.</summary>
    internal static class S7TcpIpRowHelper
    {
        /// <summary>The further 16-bit words the row's value takes after the first: a double word one, a string its length.</summary>
        public static void SetExtraValSegment(IORowS7 row)
        {
            string type = row.Operand.GetDataTypeAsString();
            S7OpTypes.DataTypeItem item = S7OpTypes.CreateDataTypeItem(type);
            int bytes = item.IsString() ? StringLength(type) + 2 : Math.Max(item.Size, 0);
            row.ExtraValSegment = Math.Max(0, (bytes + 1) / 2 - 1);
        }

        private static int StringLength(string type)
        {
            int open = type.IndexOf('['), close = type.IndexOf(']');
            int length;
            return open > 0 && close > open && int.TryParse(type.Substring(open + 1, close - open - 1), out length) ? length : 254;
        }
    }

    /// <summary>The S7 operand dialog as the variable tree opens it: one operand (MultipleSelection off) that it starts from and gives back.</summary>
    internal class S7OperandDialog : S7OperandEditForm
    {
        public S7OperandDialog() : base(null) { }

        public bool MultipleSelection
        {
            get { return InsertMode; }
            set { InsertMode = value; }
        }

        public void SetS7Operand(S7Operand operand)
        {
            InitializeDialog(operand);
        }

        public S7Operand S7Operand
        {
            get { return Operand; }
        }
    }

    /// <summary>The S7 symbol browser as the variable tree opens it: one symbol (MultipleSelection off) of the tree's CPU.</summary>
    internal class S7SymbolDialog : iomadt
    {
        public S7SymbolDialog(iomij owner) : base(owner) { }

        public bool MultipleSelection
        {
            get { return AddMode; }
            set { AddMode = value; }
        }

        public DataTypeMode DataTypeMode
        {
            get { return DataType; }
            set { DataType = value; }
        }

        public string S7Symbol
        {
            get { return Symbol; }
            set { Symbol = value; }
        }
    }

    /// <summary>
    /// The S7 TCP/IP variable tree that hosts the variable grids: the CPU whose address book gives the symbols, whether
    /// its digital variables are 512-bit blocks (UseDig512), and the operand and symbol dialogs its cell editors open.
    /// </summary>
    internal class S7TcpIpVarTree : UserControl, iomij
    {
        public string Cpu { get; set; } = "";

        public bool UseDig512 { get; set; }

        public S7OperandDialog GetOperandDialog()
        {
            return new S7OperandDialog();
        }

        public S7SymbolDialog GetSymbolDialog()
        {
            return new S7SymbolDialog(this);
        }

        bool iomij.iomv
        {
            get { return false; }
        }

        string iomij.iomu
        {
            get { return Cpu; }
        }

        /// <summary>The browser adds symbols only in its add mode, which the tree's dialogs leave off.</summary>
        void iomij.iooj(List<iocayz> symbols)
        {
        }
    }
}
