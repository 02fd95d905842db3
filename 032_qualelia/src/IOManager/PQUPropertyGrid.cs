using System.Windows.Forms;

namespace IOManager
{
    /// <summary>
    /// The settings panel of a PQU item: its properties in a property grid and its signals in two
    /// grids (the aggregations and the unit's flicker signals). A changed property shows the grids
    /// again; a changed link mode builds their columns anew, as the columns that apply depend on it.
    /// </summary>
    class PQUPropertyGrid : UserControl
    {
        protected PropertyGrid propertyGrid;
        protected PQUGridControl m_aggregationsGrid;
        protected PQUGridControl m_unitFlickerGrid;

        public PQUPropertyGrid()
        {
            propertyGrid = new PropertyGrid { Dock = DockStyle.Left, Width = 340, ToolbarVisible = false };
            m_aggregationsGrid = new PQUGridControl { Dock = DockStyle.Fill };
            m_unitFlickerGrid = new PQUGridControl { Dock = DockStyle.Bottom, Height = 160 };
            Controls.Add(m_aggregationsGrid);
            Controls.Add(m_unitFlickerGrid);
            Controls.Add(propertyGrid);
            propertyGrid.PropertyValueChanged += propertyGrid_PropertyValueChanged;
        }

        /// <summary>The item whose properties and signals are shown.</summary>
        public object SelectedObject
        {
            get { return propertyGrid.SelectedObject; }
            set { propertyGrid.SelectedObject = value; }
        }

        protected virtual void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            UpdateGridColumns(false);
        }

        /// <summary>The link mode changed: the properties and the grids' columns follow.</summary>
        protected void UpdateLinkMode()
        {
            propertyGrid.Refresh();
            UpdateGridColumns(true);
        }

        /// <summary>Builds the grids' columns anew (rebuild) or shows their rows again.</summary>
        protected void UpdateGridColumns(bool rebuild)
        {
            m_aggregationsGrid.UpdateColumns(rebuild);
            m_unitFlickerGrid.UpdateColumns(rebuild);
        }
    }
}
