namespace qualelia.Client.IoManager
{
    /// <summary>
    /// A settings page that shows a configuration object (LoadFromDataSource), stores the edits back
    /// (OnCommand), asks a diagnose provider for its data (OnShow) and shows the answers (GetResult).
    /// </summary>
    internal interface IQualeliaRefreshableControl
    {
        void OnCommand();
        void LoadFromDataSource(object obj, object parent);
        void OnShow(IDiagnoseProvider obj);
        void GetResult(string reason, int id, object[] objs);
    }
}
