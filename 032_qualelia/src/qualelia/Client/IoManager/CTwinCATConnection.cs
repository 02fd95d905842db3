using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The ADS connection of a TwinCAT module (iocbih) as its connection page (TwinCATConnControl) edits
    /// it: the module's connection settings (Config) and the size of the icons in the server's reports on it.
    /// </summary>
    public class CTwinCATConnection : IIOConfigInstance
    {
        readonly iocbih module;

        public CTwinCATConnection(iocbih module)
        {
            this.module = module;
        }

        public CTwinCATConfig Config => module.ioce;

        public int IconSize { get; set; } = 16;

        bool IIOConfigInstance.IsReadOnly => module.IsReadOnly;
    }
}
