namespace qualelia.Client.IoManager
{
    /// <summary>An item that ItemCreatedHandler (TreeModuleNode.cs) reports as created; no file reads it.</summary>
    internal class ItemInfo
    {
    }
}
