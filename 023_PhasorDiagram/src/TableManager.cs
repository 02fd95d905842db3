/*
 * Owns the three value tables shown under the diagram, for phasors, power and symmetry, and
 * decides which of them belongs to the grid manager's active graph type. InitializeGrids must run
 * before any other table call, because it creates the tables, hides them and adds them to the grid
 * control. A private TableSettings copy holds the show-table flag, which drives visibility, the
 * height reported for layout and the saved XML state. Vectors push new values through the Update
 * methods, and the grid manager's layout asks for RequiredTableHeight.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

using cytaRio.Shared.PQU;

using qualelia.Client.Data;
using qualelia.View.Utility;

namespace PhasorDiagram
{
    class TableManager
    {
        private GridManager    gridManager;
        private TableSettings  tableSettings;

        private PhasorTable    phasorTable;
        private PowerTable     powerTable;
        private SymmetryTable  symmetryTable;

        public TableManager(GridManager gridManager)
        {
            this.gridManager = gridManager;
            tableSettings = new TableSettings();
        }

        public void InitializeGrids()
        {
            //init phasor table
            phasorTable = new PhasorTable(this);

            // Tables start hidden; UpdateTableVisibility later shows at most the active one.
            phasorTable.Visible = false;

            //init power table
            powerTable = new PowerTable(this);
            powerTable.Visible = false;

            //init symmetry component table
            symmetryTable = new SymmetryTable(this);
            symmetryTable.Visible = false;

            //add tables to diagram
            gridManager.GridControl.Controls.Add(phasorTable);
            phasorTable.SetPrintParent(gridManager.GridControl);

            gridManager.GridControl.Controls.Add(powerTable);
            powerTable.SetPrintParent(gridManager.GridControl);

            gridManager.GridControl.Controls.Add(symmetryTable);
            symmetryTable.SetPrintParent(gridManager.GridControl);
        }
        
        public bool ShowTable
        {
            get { return tableSettings.ShowTable; }
        }

        /// <summary>
        /// Stores a clone so later edits to the caller's object have no effect here; only a change
        /// of ShowTable starts a new layout, because that alone changes RequiredTableHeight.
        /// </summary>
        public void ApplySettings(TableSettings tableSettings)
        {
            TableSettings oldSettings = this.tableSettings;
            this.tableSettings = tableSettings.Clone();

            if (oldSettings.ShowTable != tableSettings.ShowTable)
            {
                gridManager.GridLayoutManager.DoLayout();
            }
        }

        public TableSettings CreateSettings()
        {
            return tableSettings.Clone();
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("Table");
            XmlHelper.AddElement(xmlOut, "tableVisible", tableSettings.ShowTable);
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Leaves the settings untouched when there is no Table child, and passes true, the same
        /// value the TableSettings constructor starts with.
        /// </summary>
        public void LoadFromXml(XmlNode node)
        {
            node = node["Table"];
            if (node == null)
                return;

            tableSettings.ShowTable = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "tableVisible", true);
        }

        /// <summary>
        /// With no active graph manager the method returns and all visibilities stay as they were.
        /// Otherwise the active table is shown only if the grid id is not empty, ShowTable is on
        /// and the graph is supported, and the two inactive tables are always hidden.
        /// </summary>
        public void UpdateTableVisibility()
        {
            GraphManager graphManager = gridManager.ActiveGraphManager;
            if (graphManager == null) return;
            
            bool empty = gridManager.EmptyGridId;
            bool visible = tableSettings.ShowTable;
            bool supported = graphManager.Graph.IsSupported;
            var visibility = !empty && visible && supported;

            Control activeTable = ActiveTable;
            phasorTable.Visible    = activeTable == phasorTable    ? visibility : false;
            powerTable.Visible     = activeTable == powerTable     ? visibility : false;
            symmetryTable.Visible  = activeTable == symmetryTable  ? visibility : false;
        }

        /// <summary>
        /// The choice follows gridManager.ActiveGraphType: Phasors gives the phasor table, Symmetry
        /// the symmetry table, and every other type the power table.
        /// </summary>
        public Control GetTable(GraphType graphType)
        {
            if (gridManager.ActiveGraphType == GraphType.Phasors)
                return phasorTable;
            else if (gridManager.ActiveGraphType == GraphType.Symmetry)
                return symmetryTable;
            else
                return powerTable;
        }

        public PhasorTable PhasorTable
        {
            get { return phasorTable; }
        }

        public PowerTable PowerTable
        {
            get { return powerTable; }
        }

        public SymmetryTable SymmetryTable
        {
            get { return symmetryTable; }
        }

        public Control ActiveTable
        {
            get { return GetTable(gridManager.ActiveGraphType); }
        }

        /// <summary>
        /// A table that does not implement ITable is skipped without error.
        /// </summary>
        public void UpdateActiveTable()
        {
            var table = this.ActiveTable as ITable;
            if (table == null) return;
            table.UpdateDatasource();
        }

        public GridManager GridManager
        {
            get { return this.gridManager; }
        }

        /// <summary>
        /// Asks the active table for its height
        /// </summary>
        public int RequiredTableHeight
        {
            // Returns 0 when the table is switched off or the active table is not an ITable, and
            // clamps a negative reported height to 0.
            get
            {
                if (!this.tableSettings.ShowTable) return 0;
                var table = this.ActiveTable as ITable;
                if (table == null) return 0;
                return Math.Max(0, table.GetRequiredTableHeight());
            }
        }


        /// <summary>
        /// Needs InitializeGrids to have run, since the table fields are null until then.
        /// </summary>
        public void UpdatePhasorValues(PQUInput input)
        {
            this.phasorTable.UpdateValues(input);
        }

        public void UpdatePowerVectorValues(PQUAnalogSignalFunction function)
        {
            this.powerTable.UpdateValues(function);
        }

        public void UpdateSymmetryVectorValues(PQUAnalogSignalFunction function)
        {
            this.symmetryTable.UpdateValues(function);
        }
    }

    class TableSettings
    {
        #region Member variables

        protected bool bShowTable;

        #endregion

        public TableSettings()
        {
            this.bShowTable = true;
        }

        #region Properties

        public bool ShowTable
        {
            get { return this.bShowTable; }
            set { this.bShowTable = value; }
        } 

        #endregion

        /// <summary>
        /// Produces an independent copy, which is how TableManager keeps its settings apart from
        /// the caller's object.
        /// </summary>
        public TableSettings Clone()
        {
            TableSettings ch = new TableSettings();
            ch.bShowTable = this.bShowTable;

            return ch;
        }
    }
}
