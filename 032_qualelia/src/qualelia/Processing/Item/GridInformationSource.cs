namespace qualelia.Processing.Item
{
    /// <summary>The grid whose column layout a GridColumnsNeededEventArgs asks for.</summary>
    public enum GridInformationSource
    {
    }
}
