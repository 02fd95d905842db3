using System.Windows.Forms;

namespace qualelia.Client
{
	/// <summary>
	/// The client's toolbar customize menu as the toolbar settings (ToolbarManager) store it: the menu
	/// of the client's tool bars (ContextMenu), whether it is offered (EnableContextMenu), and its
	/// default state (SetDefault: every tool bar entry shown, the menu offered).
	/// </summary>
	public class ToolbarCustomizeMenu
	{
		private readonly ToolStripMenuItem menu;

		public ToolbarCustomizeMenu(ToolStripMenuItem menu)
		{
			this.menu = menu;
		}

		public ToolStripMenuItem ContextMenu
		{
			get { return menu; }
		}

		public bool EnableContextMenu
		{
			get { return menu != null && menu.Available; }
			set { if (menu != null) menu.Available = value; }
		}

		public void SetDefault()
		{
			if (menu == null)
				return;
			SetDefault(menu);
			menu.Available = true;
		}

		private static void SetDefault(ToolStripMenuItem item)
		{
			foreach (ToolStripItem child in item.DropDownItems)
			{
				ToolStripMenuItem childItem = child as ToolStripMenuItem;
				if (childItem == null)
					continue;
				if (childItem.Tag != null)
					childItem.Checked = true;
				SetDefault(childItem);
			}
		}
	}

	public partial class ClientInstanceControl
	{
		/// <summary>The customize menu of the client's tool bars (toolbarsMenuItem), for the toolbar settings.</summary>
		internal ToolbarCustomizeMenu ToolbarCustomizeMenu
		{
			get { return new ToolbarCustomizeMenu(toolbarsMenuItem); }
		}
	}
}
