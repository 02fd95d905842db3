namespace qualelia
{
    /// <summary>A diagnose page of the selected item: GetData sets its requests, CommandReply gets the answers (tag = the requests' id).</summary>
    public interface IDiagnosePlugin
    {
        void GetData(IDiagnoseProvider diagProvider);
        void CommandReply(string treeNodeFullPath, int tag, object[] values);
        void ConfigurationSelected();
    }
}
