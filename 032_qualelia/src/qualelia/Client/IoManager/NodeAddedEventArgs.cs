using System;

namespace qualelia.Client.IoManager
{
    /// <summary>The event data of a tree node that was added, for NodeAddedEventHandler (TreeModuleNode.cs); no file raises it yet.</summary>
    public class NodeAddedEventArgs : EventArgs
    {
    }
}
