using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager.ModbusMaster
{
    /// <summary>
    /// One table of the Modbus master diagnose control (its analog or its digital signals): the
    /// live values of the module's signals on the chosen register page, a row each, in the grid of
    /// the Modbus diagnose pages.
    /// </summary>
    internal class ModbusMasterDiagnoseTablePageBase : qualelia.Client.ModbusMasterDiagGrid
    {
        /// <summary>
        /// Turns the table to another module or page: the old rows go, the new module's rows come
        /// with the first answer (UpdateData).
        /// </summary>
        public void setCurSignalNr(iocalv module, ModbusMasterPage page, bool digital)
        {
            UpdateValues(new CModbusMasterSignalInfo[0]);
        }

        /// <summary>The answer to the live signals request: one row per signal; none clears the values.</summary>
        public void UpdateData(CModbusMasterSignalInfo[] signals)
        {
            UpdateValues(signals ?? new CModbusMasterSignalInfo[0]);
        }
    }
}
