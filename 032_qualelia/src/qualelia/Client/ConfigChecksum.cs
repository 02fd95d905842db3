namespace qualelia.Client
{
    /// <summary>
    /// The checksums of the global configuration (GCFG) that the global time base dialog takes before and after it
    /// changes time bases, and the check that decides from both pairs whether the change may be taken.
    /// </summary>
    internal class ConfigChecksum
    {
        public static ConfigChecksum Instance { get; } = new ConfigChecksum();

        /// <summary>
        /// Checksums of the I/O manager's configuration: crcI over its modules' time bases, crcS over its
        /// global time base; both 0 without a configuration.
        /// </summary>
        public void CalculateCrcGCFG(out int crcI, out int crcS)
        {
            crcI = 0;
            crcS = 0;
            var config = iomjp.ape != null && iomjp.ape.HasIoConfig ? iomjp.ape.IoConfig : null;
            if (config == null)
                return;
            unchecked
            {
                foreach (var module in config.ioccm)
                    crcI = (crcI * 31 + module.ModuleNr) * 31 + module.Timebase;
                crcS = config.ioccn;
            }
        }

        /// <summary>
        /// Whether the checksums after a change (newI, newS) follow from those before it (oldI, oldS) by the
        /// licence's formula. No file holds that formula and no licence is present (iocg refuses every licence):
        /// the change is refused.
        /// </summary>
        public bool MacFormulaCheck(int oldI, int newI, int oldS, int newS)
        {
            return false;
        }
    }
}
