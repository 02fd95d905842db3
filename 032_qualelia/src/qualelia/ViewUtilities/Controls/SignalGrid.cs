using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.ServerConfig;

namespace qualelia.ViewUtilities.Controls
{
    /// <summary>
    /// The grid of a device page's signal tab: one row per signal (name, address, direction) in a grid control with its
    /// grid view. ShowImages shows the row indicator (the rows' image column); the settings set the address column's
    /// width and whether the rows can be edited.
    /// </summary>
    internal class SignalGrid : UserControl
    {
        private const int DigitWidth = 9;

        public SignalGrid()
        {
            GridControl = new GridControl { Dock = DockStyle.Fill, Name = "gridControl" };
            GridView = new GridView(GridControl);
            GridControl.MainView = GridView;
            GridView.OptionsView.ShowGroupPanel = false;
            GridView.Columns.AddVisible("Name", global::iomf.ioma("Name"));
            GridView.Columns.AddVisible("Address", global::iomf.ioma("Address"));
            GridView.Columns.AddVisible("DPDirection", global::iomf.ioma("Direction")).OptionsColumn.AllowEdit = false;
            Controls.Add(GridControl);
        }

        public GridControl GridControl { get; }

        public GridView GridView { get; }

        public bool ShowImages
        {
            get { return GridView.OptionsView.ShowIndicator; }
            set { GridView.OptionsView.ShowIndicator = value; }
        }

        /// <summary>Lays the grid out by the settings and shows the group's signals.</summary>
        public void Init(SignalGridSettings settings, SignalGroup group)
        {
            GridColumn address = GridView.Columns["Address"];
            address.Width = (settings.ws + 2) * DigitWidth;
            GridView.OptionsBehavior.Editable = !settings.ReadOnly;
            SetSignals(group.Signals);
        }

        /// <summary>Shows the signals (the rows are the signal objects).</summary>
        public void SetSignals(List<DpSignalConfig> signals)
        {
            GridControl.DataSource = signals;
            GridControl.RefreshDataSource();
        }
    }
}
