namespace qualelia.Client
{
    /// <summary>A GCOM link page: UpdateGui reads the link and sets its requests, OnAsyncResult gets the answers (request = the requests' id).</summary>
    public interface IGcomLink
    {
        void UpdateGui(IDiagnoseProvider prov);
        void OnAsyncResult(string hostname, int request, object[] msgs);
    }
}
