namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The virtual module page: the module page whose signals' default values are edited (cytaRio.Client.iomt.iomtj); the
    /// presenters keep one for plain and one for retentive virtual modules (retentive).
    /// </summary>
    internal class VirtualModuleControl : cytaRio.Client.iomt.iomtj
    {
        public VirtualModuleControl(bool retentive)
        {
            Retentive = retentive;
        }

        public bool Retentive { get; }
    }
}
