namespace qualelia.Expressions
{
    /// <summary>
    /// Decides which functions a formula may use.
    /// </summary>
    public interface IFilterFunctions
    {
        bool IsAllowed(string functionName);
    }
}
