namespace qualelia.Client.IoManager
{
    /// <summary>A Modbus master page showing diagnose data: it registers its requests and takes the answers.</summary>
    public interface IModbusMasterDiagnoseData
    {
        void requestInfo(IDiagnoseProvider diag);
        void DataResilt(string connectionname, int requestNr, object[] requestData);
    }
}
