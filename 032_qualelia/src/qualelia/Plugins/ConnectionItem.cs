namespace qualelia.Plugins
{
    /// <summary>A condition of an AND/OR/NOT calculation: its expression (Info), name and comment.</summary>
    internal class ConnectionItem
    {
        public string Info { get; set; } = "";
        public string NameWithoutPrefix { get; set; } = "";
        public string Comment1 { get; set; } = "";
    }
}
