/*
 * Grid control that registers GridViewWithToolTips and creates it as its default view; the name
 * passed to CreateView must match that view's ViewName.
 */
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.Base;

namespace qualelia.Controls
{
	internal class GridControlWithToolTips : GridControl
	{
		protected override BaseView CreateDefaultView()
		{
			return base.CreateView("GridViewWithToolTips");
		}

		protected override void RegisterAvailableViewsCore(InfoCollection collection)
		{
			base.RegisterAvailableViewsCore(collection);
			collection.Add(new GridViewWithToolTipsInfoRegistrator());
		}
	}
}
