/*
 * Property grid for aggregation settings. A change to the LinkMode property is handled only by
 * UpdateLinkMode, and the base handler is skipped. Any other property change goes to the base
 * handler. Editing an address, raw data type or bit number in either of the two inherited grids
 * rebuilds the grid columns.
 */
using System.Windows.Forms;
using System.ComponentModel;

namespace IOManager
{
    class PQUAggregationPropertyGrid : PQUPropertyGrid
    {
        private IContainer components = null;

        public PQUAggregationPropertyGrid()
        {
            InitializeComponent();

            // Both grids share one handler, so an edit in either grid triggers the same column
            // rebuild.
            m_aggregationsGrid.Modified += inputsGrid_Modified;
            m_unitFlickerGrid.Modified += inputsGrid_Modified;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        protected override void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            if (e.ChangedItem.PropertyDescriptor.Name == "LinkMode")
            {
                UpdateLinkMode();
                // Returning here keeps the base handler from processing LinkMode as well.
                return;
            }

            base.propertyGrid_PropertyValueChanged(s, e);
        }

        protected void inputsGrid_Modified(object sender, GridModifiedEventArgs e)
        {
            if (e.FieldName == "Address" || e.FieldName == "RawDataTypeString" || e.FieldName == "BitNr")
                UpdateGridColumns(true);
        }
    }
}
