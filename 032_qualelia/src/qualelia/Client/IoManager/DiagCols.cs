namespace qualelia.Client.IoManager
{
    /// <summary>The columns of a UDP interface page's connection grid, kept in each column's Tag to pick the cell's text.</summary>
    public enum DiagCols
    {
        Name,
        LocalPort,
        Endpoint,
        RcvOk,
        Act,
        Avg,
        Min,
        Max
    }
}
