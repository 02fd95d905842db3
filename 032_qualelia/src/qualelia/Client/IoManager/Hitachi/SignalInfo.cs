namespace qualelia.Client.IoManager.Hitachi
{
    /// <summary>
    /// A signal picked in the MicroSigma signal browser and dropped on a module page
    /// (MicroSigmaUdpModuleControl.InsertSignals): its symbol and whether it goes to the digital table.
    /// </summary>
    public class SignalInfo
    {
        public string Symbol { get; set; } = "";

        public bool IsDigital { get; set; }
    }
}
