using System.Windows.Forms;
using CTabControl = Crownwood.DotNetMagic.Controls.TabControl;
using CTabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.IO.TCPUDP
{
    /// <summary>
    /// Page of a raw network I/O module (a block of a network's memory read at addresses): the module page's
    /// tabs (tabMain) with the settings tab (the module's settings in the property grid), and the tabs of the
    /// raw channels (the analog and binary channel pages), whose lists (rawInputSignals, rawOutputSignals) report each edited cell.
    /// Its widgets are those of the generic module control, in the order its designer names them, as the raw
    /// debug module page iomalk reads them under their obfuscated names.
    /// </summary>
    internal class NetRawModuleControlBase : ModuleControl
    {
        protected CTabControl tabMain => iomcv;
        protected CTabPage tabPageSetting => iomcw;
        protected PictureBox gridTriggerNetIoParams => iomcy;
        protected CTabPage tabPageRawChannels => iomdb;
        protected CTabPage tabPageRawChannelFilter => iomdc;
        protected z rawInputSignals => iomdd;
        protected z rawOutputSignals => iomde;

        /// <summary>A changed address, data type or bit number places the signals anew: the lists read them again (reload) or show them anew.</summary>
        protected void UpdateModeBox(bool reload) { iomm(reload); }

        /// <summary>A changed module setting (its scan block): the pages are laid out for the module and its signals read again.</summary>
        protected void UpdateModuleSettings()
        {
            iomag(true);
            iomm(true);
        }
    }
}
