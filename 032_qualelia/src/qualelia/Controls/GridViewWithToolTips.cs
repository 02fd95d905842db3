/*
 * Grid view that also allows hints while a cell is being edited, by adding IsEditing to the base
 * CanShowHint condition; GridControlWithToolTips creates it by this ViewName.
 */
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Layout;

namespace qualelia.Controls
{
	internal class GridViewWithToolTips : GridView
	{
		public GridViewWithToolTips()
		{
		}

		public GridViewWithToolTips(GridControl grid)
			: base(grid)
		{
		}

		protected override string ViewName
		{
			get
			{
				return "GridViewWithToolTips";
			}
		}

		protected override bool CanShowHint
		{
			get
			{
				return base.CanShowHint || base.IsEditing;
			}
		}
	}
}
