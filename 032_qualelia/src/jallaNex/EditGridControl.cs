using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;

namespace jallaNex
{
    /// <summary>
    /// Grid of a request module page (gridDA: the analog signals, gridDB: the digital ones): a row per signal with its
    /// number, name and requested symbol (and, analog, the data type); the Symbol cells have the symbol button
    /// (SDRepositoryItemGridLookUpEdit), which opens the page's symbol dialog for the focused row.
    /// </summary>
    internal class EditGridControl : UserControl
    {
        readonly GridControl control = new GridControl { Dock = DockStyle.Fill, Name = "grid" };
        readonly SDRepositoryItemGridLookUpEdit symbolEdit = new SDRepositoryItemGridLookUpEdit();

        public EditGridControl(bool analog)
        {
            ShowAnalogView = analog;
            Grid = new GridView(control);
            control.MainView = Grid;
            Grid.Columns.AddVisible("SignalNr", iomf.ioma("No"));
            Grid.Columns.AddVisible("Name", iomf.ioma("Name"));
            Grid.Columns.AddVisible("Symbol", iomf.ioma("Symbol")).ColumnEdit = symbolEdit.RepositoryItem;
            if (analog)
                Grid.Columns.AddVisible("DataType", iomf.ioma("DataType"));
            symbolEdit.ShownGrid = this;
            Controls.Add(control);
        }

        /// <summary>The grid's view: a row per signal.</summary>
        public GridView Grid { get; }

        /// <summary>The grid lists analog signals (the symbol dialog then offers word symbols, else bit symbols).</summary>
        public bool ShowAnalogView { get; }

        /// <summary>Symbols can't be changed.</summary>
        public bool ReadOnly { get { return !Grid.OptionsBehavior.Editable; } set { Grid.OptionsBehavior.Editable = !value; } }

        /// <summary>Lists the signals (none: empty).</summary>
        public void Fill(CSDReqSymbol[] signals)
        {
            // the rows are the signals (CSDReqSignal), whose data type the analog grid shows
            control.DataSource = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OfType<CSDReqSignal>(signals ?? new CSDReqSymbol[0]));
            Grid.RefreshData();
        }
    }
}
