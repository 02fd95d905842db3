using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.NonResources;

namespace qualelia.Client.IoManager.Panels.ModuleControls.Pqu
{
    /// <summary>
    /// A signal table of a PQU page (a bridge's edit list): the grid list mL shows the table's rows
    /// (DataSource), the page it belongs to is Control (its module type decides what may be edited)
    /// and mCaller who opened it. The form's default table is the one it focuses when it is shown.
    /// </summary>
    internal class BridgeGUIEditList : UserControl
    {
        /// <summary>The grid of the table and the view its rows are shown and edited in.</summary>
        protected class GridList : UserControl
        {
            public GridList()
            {
                Grid = new GridControl();
                Grid.Dock = DockStyle.Fill;
                Controls.Add(Grid);
            }

            public GridControl Grid { get; }

            public GridView GridView => Grid.MainView as GridView;
        }

        protected readonly GridList mL;
        protected CurentCallerType mCaller;
        private readonly bool isDefaultTable;

        public BridgeGUIEditList(bool makeThisTheDefaultTableForTheForm)
        {
            isDefaultTable = makeThisTheDefaultTableForTheForm;
            mL = new GridList();
            mL.Dock = DockStyle.Fill;
            Controls.Add(mL);
        }

        /// <summary>The page the table belongs to.</summary>
        public IBridgeGUIControl Control { get; set; }

        /// <summary>Who opened the table.</summary>
        public CurentCallerType Caller
        {
            get { return mCaller; }
            set { mCaller = value; }
        }

        /// <summary>The rows of the table.</summary>
        public IList DataSource
        {
            get { return mL.Grid.DataSource as IList; }
            set
            {
                mL.Grid.DataSource = value;
                mL.GridView.RefreshData();
            }
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            Form form = FindForm();
            if (isDefaultTable && form != null)
                form.ActiveControl = mL.Grid;
        }
    }
}
