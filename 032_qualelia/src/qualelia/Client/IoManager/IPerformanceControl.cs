namespace qualelia.Client.IoManager
{
    /// <summary>
    /// A device's page that shows its running state: StartShowingPerformance registers its diagnose requests with
    /// the provider, UpdatePerformance receives each answer (the id SetRequests gave).
    /// </summary>
    public interface IPerformanceControl
    {
        void StartShowingPerformance(IDiagnoseProvider diag);
        void UpdatePerformance(string devicename, int requestid, object[] requestdata);
    }
}
