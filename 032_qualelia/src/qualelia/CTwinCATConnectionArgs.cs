using System;
using qualelia.IoConfiguration;

namespace qualelia
{
    /// <summary>
    /// Arguments of the diagnose commands on a TwinCAT connection (DiagCommandType.TwinCATTestConnection,
    /// TwinCATCreateAddressbook): the connection's settings, the size of the icons in the reports and the
    /// callback the server reports to.
    /// </summary>
    [Serializable]
    public class CTwinCATConnectionArgs
    {
        public CTwinCATConnectionArgs(CTwinCATConfig config, int iconSize, IQualeliaCallback callback)
        {
            Config = config;
            IconSize = iconSize;
            Callback = callback;
        }

        public CTwinCATConfig Config { get; }
        public int IconSize { get; }
        public IQualeliaCallback Callback { get; }
    }
}
