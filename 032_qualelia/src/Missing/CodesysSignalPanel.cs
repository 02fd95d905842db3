using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;

namespace qualelia.Driver.Controls
{
    /// <summary>
    /// The signal grid of a Codesys module's diagnostics page: one row per analog (or digital) signal
    /// of the module, numbered from 0, showing "?" until the server's answer (UpdateSignals) gives the
    /// signal's name, symbol, data type and value; inactive signals are greyed.
    /// </summary>
    internal class CodesysSignalPanel : UserControl
    {
        readonly GridControl grid = new GridControl { Dock = DockStyle.Fill, Name = "grid" };
        readonly GridView view = new GridView();
        Row[] rows = new Row[0];

        public CodesysSignalPanel()
        {
            grid.MainView = view;
            view.GridControl = grid;
            view.OptionsView.ShowGroupPanel = false;
            view.OptionsBehavior.Editable = false;
            foreach (string field in new[] { "Nr", "Name", "Symbol", "DataType", "Value" })
                view.Columns.Add(new GridColumn { FieldName = field, Caption = iomf.ioma(field), Visible = true });
            view.CustomDrawCell += OnCustomDrawCell;
            Controls.Add(grid);
        }

        /// <summary>Shows a row for each analog (digital: each digital) signal of the module, inactive ones too; a null module shows none.</summary>
        public void SetModule(IoModule module, bool digital)
        {
            // the configuration's modules (iocalv) keep their signals in their own links
            iocalv configured = module as iocalv;
            int count = configured != null ? (digital ? configured.iocl(iocahb.Digital, true).Length : configured.iocj(iocahb.All, true).Length)
                : module == null ? 0 : (digital ? module.GetDigitalSignals(IoSignalDirection.Input, false) : module.GetAnalogSignals(IoSignalDirection.Input, false)).Length;
            SetRows(count);
        }

        /// <summary>Puts the server's answer on the rows by position (a longer answer adds rows); null shows "?" again.</summary>
        public void UpdateSignals(CCodesysSignalInfo[] signals)
        {
            if (signals != null && signals.Length > rows.Length)
                SetRows(signals.Length);
            for (int i = 0; i < rows.Length; i++)
                rows[i].info = signals != null && i < signals.Length ? signals[i] : null;
            view.RefreshData();
        }

        void SetRows(int count)
        {
            rows = new Row[count];
            for (int i = 0; i < count; i++)
                rows[i] = new Row(i);
            grid.DataSource = rows;
        }

        void OnCustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            Row row = view.GetRow(e.RowHandle) as Row;
            if (row != null && row.info != null && !row.info.Active)
                e.Appearance.ForeColor = SystemColors.GrayText;
        }

        /// <summary>A row: its number and the signal's answer (null: none yet).</summary>
        internal class Row
        {
            internal CCodesysSignalInfo info;

            public Row(int nr)
            {
                Nr = nr;
            }

            public int Nr { get; }

            public string Name => info == null ? "?" : info.Name;

            public string Symbol => info == null ? "?" : info.Symbol;

            public string DataType => info == null ? "?" : info.Active ? info.Type.ConvertToString() : "";

            public string Value
            {
                get
                {
                    if (info == null)
                        return "?";
                    if (!info.Active)
                        return "";
                    string value = info.Type.IsText() ? (info as CCodesysTextSignalInfo)?.TextValue ?? ""
                        : info.Type == qualelia.DataType.dtBool ? (info.Value < 0.5 ? "0" : "1")
                        : info.Value.ToString("g6");
                    return string.IsNullOrEmpty(info.Unit) ? value : value + " " + info.Unit;
                }
            }
        }
    }
}
