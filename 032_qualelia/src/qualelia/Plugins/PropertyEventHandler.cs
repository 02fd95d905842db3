namespace qualelia.Plugins
{
    /// <summary>Handles the change of a property of a signal list's row (iomcc under its readable name).</summary>
    public delegate void PropertyEventHandler(object sender, PropertyEventArgs e);
}
