namespace qualelia.Client.IoManager.DTBox
{
    /// <summary>The counter a column of the DTBox request page's connection grid shows (the column's Tag).</summary>
    enum DTBoxDiagColumn
    {
        Endpoint,
        RcvOk,
        InvalidMsg,
        FailoverCount,
        ActUpdate,
        AvgUpdate,
        MinUpdate,
        MaxUpdate
    }
}
