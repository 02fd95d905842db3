using System;

namespace qualelia.Client.IoManager
{
    /// <summary>The event data of a tree node that was removed, for NodeRemovedEventHandler (TreeModuleNode.cs); no file raises it yet.</summary>
    public class NodeRemovedEventArgs : EventArgs
    {
    }
}
