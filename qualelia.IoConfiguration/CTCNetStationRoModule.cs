using System.ComponentModel;
using System.Xml;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A TCNet station module read raw (ModuleType.TCNetStationRo): the signals of one scan block of the TCNet
    /// network, read at their addresses. 032's TCNet raw module page (qualelia/IO/TCPUDP/TCNetRawModuleControl.cs)
    /// shows it; its scan block is kept as an attribute of the module's element.
    /// </summary>
    public class CTCNetStationRoModule : CTCNetModule
    {
        /// <summary>When the scan block was last read (the address book editor's time information).</summary>
        [Browsable(false)]
        public string UpdateTimeStr { get; set; } = "";

        internal override void SaveSettings(XmlWriter w)
        {
            w.WriteAttributeString("ScanBlock", ScanBlock.ToString());
        }

        internal override void LoadSettings(XmlElement e)
        {
            int scanBlock;
            ScanBlock = int.TryParse(e.GetAttribute("ScanBlock"), out scanBlock) ? scanBlock : 0;
        }
    }
}
