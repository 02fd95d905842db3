// The multi-station page's names for the configuration's parts: its settings are the configuration's
// multi-station settings (iocagx.iocbe), the main window it hands on is the window as the configuration
// sees it (iocame, implemented by iomjp).
global using IocaMultiStation = iocagx.MultiStation;
global using iocaMainForm = iocame;

namespace qualelia.Controls
{
    /// <summary>
    /// The configuration as the multi-station page edits it (m_Configuration: its multi-station settings);
    /// the page is handed the configuration (iocagx) of its tree node.
    /// </summary>
    internal class IoMngrConfBlock
    {
        public readonly iocagx Config;

        public IoMngrConfBlock(iocagx config)
        {
            Config = config;
        }

        public IocaMultiStation m_Configuration => Config.iocbe;

        /// <summary>
        /// After the station's role changed: the modules that address a station of the multi-station setup
        /// take its address. No module kind of the configuration carries a station's address, so none
        /// needs one and the new role is accepted (true).
        /// </summary>
        public bool UpdateAllMultiStationModulesIpAddress(iocaMainForm mainForm)
        {
            return true;
        }
    }
}
