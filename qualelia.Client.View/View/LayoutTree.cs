using System;
using System.Windows.Forms;

namespace qualelia.Client.View
{
    /// <summary>Raised by a layout tree with the key (GUID path) of the node concerned.</summary>
    public delegate void LayoutNodeEventHandler(object sender, string key);

    /// <summary>A tree of the client's layouts that a view can show to pick one.</summary>
    public interface ILayoutTree
    {
        Control Control { get; }
        /// <summary>True: only layouts that may be opened from the current one are offered.</summary>
        bool Filter { get; set; }
        /// <summary>Key of the selected node: the GUIDs from the root to it; empty when nothing is selected.</summary>
        string SelectedGuidPath { get; set; }
        string SelectedName { get; }
        event LayoutNodeEventHandler AfterSelect;
        event EventHandler AfterSelectionChanged;
        event LayoutNodeEventHandler DoubleClick;
    }
}
