using System;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;

namespace qualelia.Client
{
    /// <summary>
    /// Signal grid of the readable module pages: the module page's signal grid (z) whose row type is set by
    /// LoadAllGridViews, which reports each edited cell as LocalDataModified and keeps the project signal selector
    /// (RepositoryItemProjectSelect) among its cell editors under the name of GridEditType.KeySelector.
    /// AddEditType shows the rows grouped by their type.
    /// </summary>
    public class ListGridBase : z
    {
        public ListGridBase()
        {
            grid.RepositoryItems.Add(new RepositoryItemProjectSelect { Name = GridEditType.KeySelector.ToString() });
            iomh += (sender, e) => LocalDataModified?.Invoke(this, new GridDataModifiedEventArgs(e.iomb, e.iomf));
        }

        public event EventHandler<GridDataModifiedEventArgs> LocalDataModified;

        public bool AddEditType
        {
            get { return vt; }
            set { vt = value; }
        }

        public GridControl GridControlForFocusedView => grid;

        /// <summary>The grid view of the signals.</summary>
        public GridView FocusedGridView => iomb;

        /// <summary>Row filter, e.g. "[Disabled] = false".</summary>
        public void AddDataFilter(string filter)
        {
            iome(filter);
        }

        /// <summary>Shows the analog or binary signals of a module (null: none), the inactive ones too when typeZeroOnly (the module has no active signal).</summary>
        public void SetModuleConfig(iocalv config, bool analog, bool typeZeroOnly)
        {
            iombv(config, analog, typeZeroOnly);
        }

        /// <summary>The columns are the browsable properties of the row type.</summary>
        public void LoadAllGridViews(Type rowType)
        {
            this.iomc(rowType);
        }
    }
}
