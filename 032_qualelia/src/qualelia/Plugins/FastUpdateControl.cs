using DevExpress.XtraGrid.Views.Grid;

namespace qualelia.Plugins
{
    /// <summary>
    /// Keeps a page's grid showing the data of one provider (Provider: the interface it belongs to): Update
    /// shows the rows again, Release lets the grid go once the page shows another provider.
    /// </summary>
    internal class FastUpdateControl
    {
        private GridView view;

        public FastUpdateControl(GridView view, string provider, int views)
        {
            this.view = view;
            Provider = provider;
        }

        public string Provider { get; }

        public void Update()
        {
            view?.RefreshData();
        }

        public void Release()
        {
            view = null;
        }
    }
}
