using qualelia.IoConfiguration;

namespace qualelia.ServerConfig
{
    /// <summary>
    /// Reads the configuration of a FLEX unit in FLEX mode from the unit (through the connected server's read command)
    /// into a new generic module of the configuration, linked to the unit; a module that gets no signals is removed again.
    /// Read is false when there is no server or no answer, and nothing is changed then.
    /// </summary>
    internal class FlexConfigReader
    {
        private readonly DpmsFlexDeviceConfig config;

        public FlexConfigReader(DpmsFlexDeviceConfig config)
        {
            this.config = config;
        }

        public bool Read()
        {
            IDiagnoseProvider3 provider = MainForm.Instance?.GetDiagnoseProvider(false) as IDiagnoseProvider3;
            if (provider == null)
                return false;
            GinaConfigArgs answer = provider.DoCommandEx(DiagCommandType.ReadGinaConfiguration, config.GetConfigFiles()) as GinaConfigArgs;
            if (answer == null)
                return false;
            GenericModuleConfig module = config.Owner.CreateModule(ModuleType.GenericModule) as GenericModuleConfig;
            config.Owner.AddModule(module);
            config.LinkModule(module);
            config.ApplyConfigFiles(answer, module);
            if (module.GetSignalCount() == 0)
                config.Owner.RemoveModule(module);
            else
                MainForm.Instance.OnDeviceConfigChanged(config);
            return true;
        }
    }
}
