/*
 * Provides a popup grid editor whose drop-down is a tree of devices, each with four MirrorLink
 * child entries. The edit value is an int equal to interface number times four plus link index.
 * SetCurrentIoConfig stores the configuration and marks the tree stale. The tree is rebuilt on the
 * next popup. A click handler is attached when the popup opens and detached on close-up. The
 * display text decodes the int back into a board and link label.
 */
using System;
using System.Collections.Generic;

using DevExpress.XtraEditors.Repository;
using Crownwood.DotNetMagic.Controls;
using DevExpress.XtraEditors;
using System.ComponentModel;
using qualelia.IoConfiguration;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;


namespace qualelia.Client.IoManager.MultiStation
{
	class StationGridEdit
	{
		TreeControl tree;
		RepositoryItemPopupContainerEdit itemId;
		PopupContainerControl popup;
		PopupContainerEdit popEdit = null;
		iocagx ioo_ = null;
		bool bUpdateList;

		public StationGridEdit()
		{
			// Starts true so the first popup builds the tree.
			this.bUpdateList = true;
			//definitions
			this.tree = new TreeControl();
			this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tree.ImageList = qualelia.IoConfiguration.SignalTreeImageList.List;
			this.tree.BorderStyle = Crownwood.DotNetMagic.Controls.TreeBorderStyle.None;
			this.tree.LabelEdit = false;
			this.tree.FontChanged += new EventHandler(font_changed);

			this.popup = new PopupContainerControl();
			this.popup.Controls.Add(this.tree);

			this.itemId = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
			this.itemId.PopupSizeable = false;
			this.itemId.ShowPopupCloseButton = false;
			this.itemId.ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.SingleClick;
			this.itemId.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.itemId.PopupControl = this.popup;
			this.itemId.QueryPopUp += new CancelEventHandler(m_item_QueryPopUp);
			this.itemId.CloseUp += new CloseUpEventHandler(m_item_CloseUp);
			this.itemId.QueryDisplayText += new QueryDisplayTextEventHandler(m_item_QueryDisplayText);
		}

		public void DisposeEditors()
		{
			this.itemId.Dispose();
			this.popup.Dispose();
			this.tree.Dispose();

		}

		void font_changed(object sender, EventArgs e)
		{
			this.tree.Font = SystemFonts.DefaultFont;
		}

		public RepositoryItem MirrorIdEditor
		{
			get { return itemId; }
		}

		public void SetCurrentIoConfig(iocagx ioConfig)
		{
			this.ioo_ = ioConfig;
			bUpdateList = true;
		}

		void m_item_QueryPopUp(object sender, CancelEventArgs e)
		{
			// Without a configuration the popup is cancelled.
			if (this.ioo_ == null)
			{
				e.Cancel = true;
				return;
			}

			if (this.bUpdateList)
			{
				bUpdateList = false;
				this.tree.Nodes.Clear();
				int cnt = 0;
				//iterate over devices
				foreach (iocarg d in ioo_.iocd)
				{
					iocwr ret = d as iocwr;
					// Only devices that cast to iocwr with iocn false get a node.
					if (ret != null && !ret.iocn)
					{
						Node n = new Node(ret.iocb.InterfaceNr.ToString() + ": " + ret.ioccz, ret.iocv);
						this.tree.Nodes.Add(n);
						cnt++;
						for (int i = 0; i < 4; i++)
						{
							Node no = new Node(qualelia.Languages.ExternalResStr.Resolve("MirrorLink", i), 34);
							// Key example: InterfaceNr 2 with link 3 gives 2*4+3 = 11.
							no.Tag = ret.iocb.InterfaceNr * 4 + i;
							no.Key = no.Tag;
							n.Nodes.Add(no);
							cnt++;
						}
					}
				}
				this.tree.ExpandAll();
				// Allows 20 pixels per node. The popup only grows and never shrinks.
				int height = cnt * 20;
				if (height > this.popup.Height)
					this.popup.Height = height;
			}

			popEdit = sender as PopupContainerEdit;
			if (popEdit == null)
				return;
			this.popup.Width = popEdit.Width;
			// EditValue must hold an int, otherwise the cast throws.
			int sel = (int)popEdit.EditValue;
			Crownwood.DotNetMagic.Controls.Node nodeSel = this.tree.GetNodeFromKey(sel);
			this.tree.SelectedNode = nodeSel;

			// Attached on every opening and removed in CloseUp, so clicks act only while a popup
			// is open.
			this.tree.MouseClick += new MouseEventHandler(tree_MouseClick);
		}

		void tree_MouseClick(object sender, MouseEventArgs e)
		{
			Crownwood.DotNetMagic.Controls.Node node = this.tree.GetNodeAt(e.Location);
			// Only link nodes carry int tags. Clicking a device node does nothing and the popup
			// stays open.
			if (node != null && node.Tag is Int32 && this.popEdit != null)
			{
				popEdit.EditValue = (int)node.Tag;
				popEdit.ClosePopup();
			}

		}

		void m_item_CloseUp(object sender, CloseUpEventArgs e)
		{
			this.tree.MouseClick -= new MouseEventHandler(tree_MouseClick);
			popEdit = null;
		}

		void m_item_QueryDisplayText(object sender, QueryDisplayTextEventArgs e)
		{
			if (!(e.EditValue is Int32))
				return;
			int val = (int)e.EditValue;
			// Decodes the value: 11 gives board 11/4 = 2 and link 11%4 = 3. If no device matches,
			// the text falls back to "Board n".
			PhysId boardId = iocbbk.ioca(PcInterfaceType.MirrorLink, val / 4);
			iocarg dev = this.ioo_.iocf(boardId);
			if (dev != null)
			{
				e.DisplayText = boardId.InterfaceNr + ": "
					+ dev.ioccz + ", " + qualelia.Languages.ExternalResStr.Resolve("MirrorLink", val % 4);
			}
			else
				e.DisplayText = string.Format("Board {0}, {1}", val / 4, qualelia.Languages.ExternalResStr.Resolve("MirrorLink", val % 4));
		}

	}
}
