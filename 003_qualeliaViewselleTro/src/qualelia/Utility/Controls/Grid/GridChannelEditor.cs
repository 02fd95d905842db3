/*
 * Hosts a channel tree in a popup editor for grid cells, where a cell's value is either a channel
 * id or the value of a special node. When the popup opens, the tree is preselected from the cell
 * value and selection handlers are attached. A selection or double-click then closes the popup.
 * The result value is read back from the tree, and special node ids are mapped to their values.
 * Display text comes from the special node, the parser's display name, or the raw value.
 */
using qualelia.Client.Data;
using qualelia.Client.View;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using System.ComponentModel;
using System.Collections.Generic;

using System.Drawing;

namespace qualelia.Utility.Controls.Grid
{
/// <summary>
/// Editor for selecting channels
/// </summary>
internal class GridChannelEditor
{
	private IViewHost3 host;
	private IChannelIdParser parser;

	private IChannelTree channelTree;
	private RepositoryItemPopupContainerEdit editor;
	/// <summary>
	/// Set when the tree could not select the cell's value exactly, so the next AfterSelect is
	/// swallowed instead of closing the popup.
	/// </summary>
	private bool bIgnoreFirst;
	private List<SpecialNode> specialNodes;

	/// <summary>
	/// Constructor
	/// </summary>
	public GridChannelEditor(IViewHost3 host)
	{
		specialNodes = new List<SpecialNode>();

		// With no host, every member except specialNodes stays null: Tree and Editor return null,
		// and AddSpecialNode and Dispose do nothing.
		if (host == null)
			return;

		this.host = host;
		parser = host.GetService(typeof(IChannelIdParser)) as IChannelIdParser;

		// Create tree
		channelTree = ((IViewHost2)host).CreateChannelTree();
		channelTree.MultiSelect = false;

		// Create popup container
		PopupContainerControl popupControl = new PopupContainerControl();
		channelTree.Control.Dock = System.Windows.Forms.DockStyle.Fill;
		popupControl.Controls.Add(channelTree.Control);
		popupControl.Height = 300;

		// Create editor
		editor = new RepositoryItemPopupContainerEdit();
		editor.ShowPopupCloseButton = false;
		editor.PopupControl = popupControl;
		editor.QueryPopUp += new System.ComponentModel.CancelEventHandler(editor_QueryPopUp);
		editor.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(editor_QueryResultValue);
		editor.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(editor_QueryDisplayText);
	}

	/// <summary>
	/// Property Tree
	/// </summary>
	public IChannelTree Tree { get { return channelTree; } }

	/// <summary>
	/// Property Editor
	/// </summary>
	public RepositoryItem Editor { get { return editor; } }

	private void channelTree_AfterSelect(IChannelTree sender, string id)
	{
		if (id == null || bIgnoreFirst)
		{
			bIgnoreFirst = false;
			return;
		}

		// Handlers are detached before closing, so the close happens once per opening;
		// editor_QueryPopUp attaches them again.
		channelTree.AfterSelect -= new ChannelNodeEventHandler(channelTree_AfterSelect);
		channelTree.DoubleClick -= new ChannelNodeEventHandler(channelTree_AfterSelect);
		((PopupContainerEdit)editor.PopupControl.OwnerEdit)?.ClosePopup();
	}

	private void editor_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
	{
		PopupContainerEdit container = sender as PopupContainerEdit;
		string value = container.EditValue as string;

		SpecialNode s = GetSpecialNodeFromValue(value);
		if (s != null)
			value = s.ChannelId;

		// Detaching first keeps the SelectedChannel assignment below from firing
		// channelTree_AfterSelect and closing the popup at once, and stops handlers piling up
		// across openings.
		channelTree.AfterSelect -= new ChannelNodeEventHandler(channelTree_AfterSelect);
		channelTree.DoubleClick -= new ChannelNodeEventHandler(channelTree_AfterSelect);
		channelTree.SelectedChannel = value;
		bIgnoreFirst = channelTree.SelectedChannel != value;
		// The popup is sized one pixel narrower than the editor it drops from.
		channelTree.Control.Parent.Width = container.Width - 1;

		channelTree.AfterSelect += new ChannelNodeEventHandler(channelTree_AfterSelect);
		channelTree.DoubleClick += new ChannelNodeEventHandler(channelTree_AfterSelect);
	}

	private void editor_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
	{
		// Special nodes are checked first because their tree ids are not channel values; with
		// nothing selected, e.Value is left as it is.
		SpecialNode s = GetSpecialNodeFromId(channelTree.SelectedChannel);
		if (s != null)
		{
			e.Value = s.Value;
			return;
		}
		if (channelTree.SelectedChannel != null)
			e.Value = channelTree.SelectedChannel;
	}

	private void editor_QueryDisplayText(object sender, DevExpress.XtraEditors.Controls.QueryDisplayTextEventArgs e)
	{
		string value = e.EditValue as string;
		if (value != null)
		{
			SpecialNode s = GetSpecialNodeFromValue(value);
			// For example, a value stored for a special node named "All" shows "All"; any other id
			// shows the parser's display name, or the id itself when there is no parser.
			e.DisplayText = s != null ? s.DisplayText : (parser != null ? parser.GetDisplayName(value) : value);
		}
		else
			e.DisplayText = string.Empty;
	}

	/// <summary>
	/// Adds a non-channel node
	/// </summary>
	/// <remarks>Make sure to call this before showing the tree</remarks>
	public void AddSpecialNode(string value, string displayText, Image image)
	{
		if (channelTree == null)
			return;

		// The tree assigns an id to the new node, and the stored pair lets values and tree ids be
		// translated both ways.
		string channelId = channelTree.AddSpecialNode(displayText, image);
		specialNodes.Add(new SpecialNode(displayText, image, value, channelId));
	}

	private SpecialNode GetSpecialNodeFromId(string id)
	{
		// Find returns the first match or null, so the earliest added node wins on duplicate ids
		// or values.
		return specialNodes.Find(
			delegate(SpecialNode n) { return n.ChannelId == id; });
	}

	private SpecialNode GetSpecialNodeFromValue(string value)
	{
		return specialNodes.Find(
			delegate(SpecialNode n) { return n.Value == value; });
	}

	/// <summary>
	/// Clean up method
	/// </summary>
	public void Dispose()
	{
		if (editor == null)
			return;

		// The popup control holds the tree control and is disposed before the editor itself.
		editor.PopupControl?.Dispose();
		editor.Dispose();
	}

	private class SpecialNode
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
}
}
