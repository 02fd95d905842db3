using System;
using System.Collections.Generic;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The reset grid of a PADU-SIT sub-module page: the entries of the module's links a page asks
    /// for (ModuleLinksRequested; the first link's entries when it asks for none) in the columns
    /// its GenericGridControl handler sets up; button columns get an editor the page completes
    /// (UnboundColumnRepEditCreated), e.g. the manual reset of an error signal.
    /// </summary>
    public class SitResetGridControl : ResetGrid
    {
        public delegate IoModuleInfoEntry[] ModuleLinksHandler(SitResetGridControl sender, IoModuleSubModule subModule, bool analog, displayMode mode, bool resetSignalsGridControl);

        public delegate void RepEditCreatedHandler(RepositoryItemButtonEdit repositoryItem, GridColumn column, GridColumnParams columnParams);

        readonly List<RepositoryItem> itemRepository = new List<RepositoryItem>();

        public event EventHandler<GenericGridControlParameters> GenericGridControl;
        public event RepEditCreatedHandler UnboundColumnRepEditCreated;
        public event ModuleLinksHandler ModuleLinksRequested;

        /// <summary>The button editors are made once and kept in the grid's repository.</summary>
        public bool ItemRepositoryCreated { get; set; }

        /// <summary>Shows the entries of the sub-module in the columns set up for it.</summary>
        public void FillInfoForModule(IoModuleSubModule module, bool analog, bool fillControls, displayMode mode)
        {
            GenericGridControlParameters parameters = new GenericGridControlParameters(new GridParams());
            GenericGridControl?.Invoke(this, parameters);
            IoModuleInfoEntry[] entries = null;
            if (module != null)
            {
                entries = ModuleLinksRequested != null ? ModuleLinksRequested(this, module, analog, mode, true)
                    : module.Links.Length > 0 ? module.Links[0].Connections : null;
            }
            if (fillControls)
                SetupColumns(parameters.gridParams);
            grid.DataSource = entries ?? new IoModuleInfoEntry[0];
            View.RefreshData();
        }

        void SetupColumns(GridParams parameters)
        {
            View.BeginUpdate();
            try
            {
                View.Columns.Clear();
                int index = 0;
                foreach (GridColumnParams definition in parameters.Columns)
                {
                    GridColumn column = View.Columns.AddField(definition.FieldName);
                    column.Caption = global::iomf.ioma(definition.Caption);
                    bool hidden = definition.Hidden || definition.EditType == GridEditType.GridEdit_Get_hide;
                    column.Visible = !hidden;
                    if (!hidden)
                        column.VisibleIndex = index++;
                    column.OptionsColumn.AllowEdit = definition.EditType != GridEditType.GridEdit_ReadOnly_Text && definition.EditType != GridEditType.GridEdit_NoEdit;
                    if (definition.EditType == GridEditType.GridEdit_Button)
                    {
                        RepositoryItemButtonEdit editor = new RepositoryItemButtonEdit();
                        itemRepository.Add(editor);
                        column.ColumnEdit = editor;
                        UnboundColumnRepEditCreated?.Invoke(editor, column, definition);
                    }
                }
            }
            finally
            {
                View.EndUpdate();
            }
        }

        /// <summary>Lets the button editors of the grid go.</summary>
        public new void DisposeItemRepository()
        {
            foreach (RepositoryItem editor in itemRepository)
                editor.Dispose();
            itemRepository.Clear();
            base.DisposeItemRepository();
        }
    }
}
