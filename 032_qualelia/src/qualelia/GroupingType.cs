namespace qualelia
{
    /// <summary>The order a module page sorts the signals of its lists in (GenericModuleControl.ShowLayout): as listed, or by name.</summary>
    internal enum GroupingType
    {
        None,
        ByName,
    }
}
