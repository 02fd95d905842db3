using System.Collections.Generic;
using DevExpress.XtraEditors.Repository;
using qualelia.Client.View;
using System.ComponentModel;
using qualelia.Client.Data;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Editors;
using qualelia.View.GraphMan.Utility;
using DevExpress.XtraGrid.Views.Grid.Handler;
using DevExpress.XtraEditors.Controls;
using System.Drawing;
using qualelia.Client;
using DevExpress.XtraGrid;
using System.Windows.Forms;

// Editor that can be used for a column in an DevExpress grid, which contains tree-view of channels
namespace qualelia.Utility.Controls.Grid
{
	/// <summary>
	/// Builds a popup grid editor holding a single-select channel tree; the cell value is a channel
	/// id, or the value of a special node added through AddSpecialNode.
	/// </summary>
	internal class GridChannelEditor
	{
		#region Constructors

		public GridChannelEditor(IViewHost3 host)
		{
			specialNodes = new List<SpecialNode>();

			// With no host, no tree or editor is built, so Tree and Editor return null and
			// AddSpecialNode does nothing.
			if (host == null) return;
			this.host = host;

			parser = host.GetService(typeof(IChannelIdParser)) as IChannelIdParser;
			channelTree = ((IViewHost2)host).CreateChannelTree();
			channelTree.MultiSelect = false;			//One selection -> one channel

			//Make container for tree
			PopupContainerControl container = new PopupContainerControl();
			channelTree.Control.Dock = DockStyle.Fill;
			container.Controls.Add(channelTree.Control);
			// Popup height is fixed at 300 pixels; the width is set to match the cell each time
			// the popup opens.
			container.Height = 300;

			editor = new RepositoryItemPopupContainerEdit();
			editor.ShowPopupCloseButton = false;
			editor.PopupControl = container;
			editor.QueryPopUp += new CancelEventHandler(editor_QueryPopUp);
			editor.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(editor_QueryResultValue);
			editor.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(editor_QueryDisplayText);
		}

		#endregion

		#region Public properties

		public IChannelTree Tree { get { return channelTree; } }
		public RepositoryItem Editor { get { return editor; } }

		#endregion

		#region Channeltree events

		private void channelTree_AfterSelect(IChannelTree sender, string id)
		{
			//Ignore if the selected id is null
			if (id == null ||
				bIgnoreFirst)
			{
				// The first selection is skipped when the tree could not select the cell's
				// channel, so the fallback selection the tree makes itself does not close the
				// popup.
				bIgnoreFirst = false;
				return;
			}

			//Only use the node as value once, and then close the editor
			channelTree.AfterSelect -= new ChannelNodeEventHandler(channelTree_AfterSelect);
			// Handlers are detached after one accepted selection and attached again on each popup,
			// so they never pile up across openings.
			channelTree.DoubleClick -= new ChannelNodeEventHandler(channelTree_AfterSelect);

			(editor.PopupControl.OwnerEdit as PopupContainerEdit)?.ClosePopup();
		}

		#endregion

		#region Editor events

		void editor_QueryPopUp(object sender, CancelEventArgs e)
		{
			//For code readability
			PopupContainerEdit cEdit = sender as PopupContainerEdit;

			//Get channel from grid, to select tree node
			string id = cEdit.EditValue as string;

			// A special node's stored value is mapped back to its tree id so the matching node is
			// selected.
			SpecialNode sn = GetSpecialNodeFromValue(id);
			if (sn != null) id = sn.ChannelId;

			channelTree.AfterSelect -= new ChannelNodeEventHandler(channelTree_AfterSelect);
			channelTree.DoubleClick -= new ChannelNodeEventHandler(channelTree_AfterSelect);
			channelTree.SelectedChannel = id;

			//Prevent AfterSelect if selected channel is not correct
			bIgnoreFirst = channelTree.SelectedChannel != id;

			//Force width of tree to be the same as the editor
			channelTree.Control.Parent.Width = cEdit.Width - 1;
			// Attached after setting SelectedChannel, so preselecting the current value does not
			// count as the user's choice.
			channelTree.AfterSelect += new ChannelNodeEventHandler(channelTree_AfterSelect);
			channelTree.DoubleClick += new ChannelNodeEventHandler(channelTree_AfterSelect);
		}

		/// <summary>
		/// Used to close the popup, if channel-tree doesn't fire AfterSelect
		/// </summary>
		void editor_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
		{
			// Special node ids are turned back into their stored value; with no selection the
			// previous cell value stays.
			SpecialNode sn = GetSpecialNodeFromId(channelTree.SelectedChannel);
			if (sn != null)
			{
				e.Value = sn.Value;
			}
			else if (channelTree.SelectedChannel != null)
			{
				e.Value = channelTree.SelectedChannel;
			}
		}

		/// <summary>
		/// Used to change the text shown in the grid
		/// </summary>
		void editor_QueryDisplayText(object sender, DevExpress.XtraEditors.Controls.QueryDisplayTextEventArgs e)
		{
			//Make sure the cell isn't empty
			string id = e.EditValue as string;

			if (id != null)
			{
				SpecialNode sn = GetSpecialNodeFromValue(id);
				// Special values show their own text; any other string is passed to the channel
				// parser for a display name.
				e.DisplayText = sn != null ? sn.DisplayText : (parser != null ? parser.GetDisplayName(id) : id);
			}
			else
			{
				e.DisplayText = string.Empty;
			}
		}

		#endregion

		public void AddSpecialNode(string value, string displayText, Image image)
		{
			if (channelTree == null) return;

			string id= channelTree.AddSpecialNode(displayText, image);
			// The id returned by the tree is kept so selections can be mapped back to the value
			// given here.
			specialNodes.Add(new SpecialNode(displayText, image, value, id));
		}

		SpecialNode GetSpecialNodeFromId(string id)
		{
			return specialNodes.Find(n => n.ChannelId == id);
		}

		SpecialNode GetSpecialNodeFromValue(string value)
		{
			return specialNodes.Find(n => n.Value == value);
		}

		class SpecialNode
		{
			public string DisplayText;
			public Image Image;
			public string Value;
			public string ChannelId;
			public SpecialNode(string displayText, Image image, string value, string channelId)
			{
				DisplayText = displayText;
				Image = image;
				Value = value;
				ChannelId = channelId;
			}
		}

		#region Variables

		IViewHost3 host;
		IChannelIdParser parser;
		IChannelTree channelTree;
		RepositoryItemPopupContainerEdit editor;
		bool bIgnoreFirst;
		List<SpecialNode> specialNodes;
		#endregion


        public void Dispose()
		{
			editor?.PopupControl?.Dispose();  
			editor?.Dispose();
		}
    }
}
