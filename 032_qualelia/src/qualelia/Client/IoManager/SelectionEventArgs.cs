using System;

namespace qualelia.Client.IoManager
{
    /// <summary>The event data of a changed selection, for SelectionEventHandler (TreeModuleNode.cs); no file raises it yet.</summary>
    public class SelectionEventArgs : EventArgs
    {
    }
}
