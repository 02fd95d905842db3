namespace qualelia.IoConfiguration
{
    /// <summary>How a module page lists the module's signals (GenericModuleControl.ShowLayout): link by link, or all by number.</summary>
    internal enum OrganizeStyle
    {
        ByLink,
        ByNumber,
    }
}
