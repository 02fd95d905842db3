using System;

namespace qualelia.Client.IoManager
{
    /// <summary>The event data of a tree node that was moved, for NodeMovedEventHandler (TreeModuleNode.cs); no file raises it yet.</summary>
    public class NodeMovedEventArgs : EventArgs
    {
    }
}
