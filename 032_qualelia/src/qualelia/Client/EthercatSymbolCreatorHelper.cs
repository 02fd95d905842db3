using System;

namespace qualelia.Client
{
    /// <summary>The EtherCAT symbol source dialog's check of its settings on the server.</summary>
    internal static class EthercatSymbolCreatorHelper
    {
        /// <summary>
        /// Has the server read the symbol source with the settings (the EtherCAT channels of the file): null
        /// without a server, "" when it could, else the server's message.
        /// </summary>
        public static string VerifyAccess(qualelia.IoConfiguration.CEthercatSymbolSettings settings)
        {
            IDiagnoseProvider3 diagnose = iomjp.ape == null ? null : iomjp.ape.iomhb(true) as IDiagnoseProvider3;
            if (diagnose == null)
                return null;
            try
            {
                diagnose.DoCommandEx(DiagCommandType.GetEthercatChannels, settings);
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
