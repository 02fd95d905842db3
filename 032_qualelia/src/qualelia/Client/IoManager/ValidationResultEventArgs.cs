using System;

namespace qualelia.Client.IoManager
{
    /// <summary>The event data of the result of a validation, for ValidationResultEventHandler (TreeModuleNode.cs); no file raises it yet.</summary>
    public class ValidationResultEventArgs : EventArgs
    {
    }
}
