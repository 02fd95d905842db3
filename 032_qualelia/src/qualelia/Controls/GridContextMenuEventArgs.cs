/*
 * Gives handlers the grid's context menu and the hit information of the click, so they can add
 * menu items that depend on what was clicked.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace qualelia.Controls
{
	public class GridContextMenuEventArgs : EventArgs
	{
		private ContextMenuStrip topMenu;

		private GridHitInfo hitInfo;

		public GridContextMenuEventArgs(ContextMenuStrip pTopMenu, GridHitInfo pGridHitInfo)
		{
			this.topMenu = pTopMenu;
			this.hitInfo = pGridHitInfo;
		}

		public ContextMenuStrip TopMenu
		{
			get
			{
				return this.topMenu;
			}
		}

		public GridHitInfo HitInfo
		{
			get
			{
				return this.hitInfo;
			}
		}
	}
}
