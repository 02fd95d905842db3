namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The holder of a tree item whose change ItemChangedHandler (TreeModuleNode.cs) reports with the
    /// kind of change. No file raises or handles that change, so neither the host nor the kinds have
    /// members yet.
    /// </summary>
    internal class ItemHost
    {
        /// <summary>The kind of a change of the hosted item.</summary>
        internal enum ChangeKind
        {
        }
    }
}
