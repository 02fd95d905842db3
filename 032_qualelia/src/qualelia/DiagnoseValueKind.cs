namespace qualelia
{
    /// <summary>Which values of a link's channels a diagnose page requests.</summary>
    public enum DiagnoseValueKind
    {
        Current,
    }
}
