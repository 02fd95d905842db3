namespace qualelia.Client
{
    /// <summary>What an e-mail field shows: a numeric, digital or text signal, an image trigger ("IT:") or a data store ("DS:").</summary>
    internal enum fieldKind
    {
        Numeric,
        Digital,
        Text,
        ImageTrigger,
        DataStore
    }
}
