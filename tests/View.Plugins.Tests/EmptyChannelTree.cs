using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.View;

/// <summary>The client's channel tree as the views' channel pickers and the property pages' signal boxes drop it down: empty.</summary>
class EmptyChannelTree : IChannelTree
{
    public Control Control { get; } = new TreeView();
    public ChannelTreeFilter Filter { get; set; }
    public string SelectedChannel { get; set; }
    public bool MultiSelect { get; set; }
    public bool AllowDrag { get; set; }
    public string[] GetSelectedChannels() => new string[0];
    public void SelectChannels(string[] channels) { }
    public string AddSpecialNode(string text, Image image) => text;
    public event ChannelNodeEventHandler AfterSelect { add { } remove { } }
    public event EventHandler AfterSelectionChanged { add { } remove { } }
    public event ChannelNodeEventHandler DoubleClick { add { } remove { } }
}
