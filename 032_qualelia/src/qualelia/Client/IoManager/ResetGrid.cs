using System;
using System.Collections.Generic;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The channel grid of the PADU-SIT, UCO and IEPE pages (the module page's signal grid z): it
    /// shows the module's signals as the page lays them out, or, through UpdateGrid, the elements
    /// a page picks from a module's links (CalculateElements) in the columns it sets up
    /// (ReturnElements). On a locked sub-module a cell is edited only when a FilteringApplied
    /// handler lets it through.
    /// </summary>
    public class ResetGrid : z
    {
        /// <summary>Picks the elements the grid shows from a module's links.</summary>
        public delegate NodeElement[] ElementsHandler(ResetGrid grid, UscModule module, bool includeDI, InputTypeMode type, bool isSplit);

        /// <summary>A cell of a locked sub-module is about to be edited.</summary>
        public delegate void FilteringHandler(GridView sender, GridRowCellRowArgs e);

        /// <summary>A button cell got its editor.</summary>
        public delegate void ButtonEditInitHandler(RepositoryItemButtonEdit editor, GridColumn column, ColumnDefinition definition);

        /// <summary>The column setup of the grid, asked from ReturnElements when the grid is filled.</summary>
        public class SetupArgs : EventArgs
        {
            public SetupArgs(ResetGridSetup view) { View = view; }
            public ResetGridSetup View { get; }
        }

        /// <summary>The columns a page sets up for a grid, the layout name they are saved under and the kind of grid.</summary>
        public class ResetGridSetup
        {
            internal readonly List<ColumnDefinition> Columns = new List<ColumnDefinition>();
            public string StateName { get; set; } = "";
            public int GridType { get; set; }
            /// <summary>Starts a new column setup.</summary>
            public void ColumnSetup() { Columns.Clear(); }
            public void SetColumns(params ColumnDefinition[] columns) { Columns.AddRange(columns); }
        }

        readonly List<RepositoryItem> ownEditors = new List<RepositoryItem>();

        public ResetGrid()
        {
            iomm += OnCellEditing;
        }

        public event ElementsHandler CalculateElements;
        public event EventHandler<SetupArgs> ReturnElements;
        public event FilteringHandler FilteringApplied;
        public event ButtonEditInitHandler ButtonEditInit;
        /// <summary>A multi-line text cell changed its height.</summary>
        public event EventHandler TextBoxMultilineChanged;

        public event CustomColumnSortEventHandler CustomColumnSort
        {
            add { View.CustomColumnSort += value; }
            remove { View.CustomColumnSort -= value; }
        }

        /// <summary>The module whose elements the grid shows last (UpdateGrid).</summary>
        public object Configuration { get; set; }

        /// <summary>Cells of expressions are evaluated when they are shown.</summary>
        public bool AllowExpressionEvaluation { get; set; }

        /// <summary>The rows belong to a locked sub-module: a cell is edited only when a FilteringApplied handler lets it through.</summary>
        public bool Locked { get; set; }

        /// <summary>The layout name of the last column setup.</summary>
        public string StateName { get; private set; } = "";

        void OnCellEditing(GridView view, iombz e)
        {
            if (!Locked)
                return;
            GridRowCellRowArgs args = new GridRowCellRowArgs(e.iomc, e.iomb);
            FilteringApplied?.Invoke(view, args);
            e.ioma = !args.Continue;
        }

        /// <summary>Shows the elements the page picks from the module's links (all elements of its first link when it picks none).</summary>
        public void UpdateGrid(UscModule module, bool includeDI, bool updateGraphic, InputTypeMode mode)
        {
            Configuration = module;
            NodeElement[] elements = null;
            if (module != null)
            {
                elements = CalculateElements != null ? CalculateElements(this, module, includeDI, mode, false)
                    : module.Links.Length > 0 ? module.Links[0].NodeElements : new NodeElement[0];
            }
            SetupColumns();
            // The rows are bound as the elements they are (a signal's columns), not as bare elements.
            grid.DataSource = new List<object>(elements ?? new NodeElement[0]);
            View.RefreshData();
        }

        void SetupColumns()
        {
            if (ReturnElements == null)
                return;
            ResetGridSetup setup = new ResetGridSetup();
            ReturnElements(this, new SetupArgs(setup));
            StateName = setup.StateName;
            View.BeginUpdate();
            try
            {
                View.Columns.Clear();
                int index = 0;
                foreach (ColumnDefinition definition in setup.Columns)
                {
                    GridColumn column = View.Columns.AddField(definition.FieldName);
                    column.Caption = global::iomf.ioma(definition.CaptionKey);
                    bool hidden = definition.EditType == GridEditType.Hidden || definition.WidthRatio < 0;
                    column.Visible = !hidden;
                    if (!hidden)
                        column.VisibleIndex = index++;
                    column.OptionsColumn.AllowEdit = definition.EditType != GridEditType.ReadOnly && definition.EditType != GridEditType.FixedText;
                    if (definition.EditType == GridEditType.Bool)
                    {
                        RepositoryItemCheckEdit check = new RepositoryItemCheckEdit();
                        ownEditors.Add(check);
                        column.ColumnEdit = check;
                    }
                    else if (definition.EditType == GridEditType.Edit)
                    {
                        RepositoryItemButtonEdit editor = new RepositoryItemButtonEdit();
                        ownEditors.Add(editor);
                        column.ColumnEdit = editor;
                        ButtonEditInit?.Invoke(editor, column, definition);
                    }
                }
            }
            finally
            {
                View.EndUpdate();
            }
        }

        /// <summary>Lays the columns out again and shows the rows anew.</summary>
        public void ResizeGrid()
        {
            View.RefreshData();
            View.LayoutChanged();
        }

        /// <summary>Shows the values of the rows again.</summary>
        public void RefreshGrid()
        {
            View.RefreshData();
        }

        /// <summary>Lets the cell editors the grid made go.</summary>
        public void DisposeItemRepository()
        {
            foreach (RepositoryItem editor in ownEditors)
                editor.Dispose();
            ownEditors.Clear();
        }
    }
}
