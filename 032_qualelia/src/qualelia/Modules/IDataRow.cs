namespace qualelia.Modules
{
    /// <summary>The data row a property of a device page's property list is read from.</summary>
    public interface IDataRow
    {
    }
}
