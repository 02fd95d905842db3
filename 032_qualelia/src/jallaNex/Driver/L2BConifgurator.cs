using qualelia;

namespace JallaNex.Driver
{
    /// <summary>
    /// The L2B driver module the link page works with (s_driverModule): the open main window's diagnose
    /// provider, its read-only state, and the restart of a link's master.
    /// </summary>
    public class L2BConifgurator
    {
        public static readonly L2BConifgurator s_driverModule = new L2BConifgurator();

        /// <summary>Null without an open window or connection; true stops a running acquisition first.</summary>
        public IDiagnoseProvider GetSelectedDiagnoseProvider(bool stopIfRunning)
        {
            return iomjp.Instance?.GetDiagnoseProvider(stopIfRunning);
        }

        /// <summary>True without an open window, or when the configuration may not be changed.</summary>
        public bool IsReadOnly()
        {
            iomjp window = iomjp.Instance;
            return window == null || window.IsReadOnly;
        }

        /// <summary>Restarts the master of the link with that id (its physical address).</summary>
        public void ResetTechMaster(int linkId)
        {
            IDiagnoseProvider2 provider = GetSelectedDiagnoseProvider(false) as IDiagnoseProvider2;
            if (provider != null)
                provider.DoCommand(DiagCommandType.RestartDevice, linkId);
        }
    }
}
