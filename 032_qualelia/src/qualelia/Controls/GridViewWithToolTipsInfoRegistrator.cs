/*
 * Registers GridViewWithToolTips under its view name and creates an instance bound to the given
 * grid when the grid control asks for that name.
 */
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.Base;

namespace qualelia.Controls
{
	internal class GridViewWithToolTipsInfoRegistrator : GridInfoRegistrator
	{
		public override string ViewName
		{
			get
			{
				return "GridViewWithToolTips";
			}
		}

		public override BaseView CreateView(DevExpress.XtraGrid.GridControl grid)
		{
			return new GridViewWithToolTips(grid);
		}
	}
}
