using System.Xml;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager.Logix
{
    /// <summary>
    /// The Logix Xplorer interface (032 qualelia/Client/LogixXplorerInterfaceControl.cs edits it): a connection with
    /// errors is disabled for good (DisablePermanently), members and symbols that can't be read are accepted.
    /// </summary>
    public class LogixRuntimeConfigData : iocarg
    {
        public LogixRuntimeConfigData(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

        public bool DisablePermanently { get; set; }
        public bool AllowInaccessibleMembers { get; set; }
        public bool AllowInaccessibleSymbols { get; set; }

        /// <summary>The settings as attributes of the interface's element (iocarg.Save).</summary>
        internal override void SaveSettings(XmlWriter w)
        {
            w.WriteAttributeString("DisablePermanently", DisablePermanently ? "1" : "0");
            w.WriteAttributeString("AllowInaccessibleMembers", AllowInaccessibleMembers ? "1" : "0");
            w.WriteAttributeString("AllowInaccessibleSymbols", AllowInaccessibleSymbols ? "1" : "0");
        }

        /// <summary>Reads what SaveSettings wrote.</summary>
        internal override void LoadSettings(XmlElement e)
        {
            DisablePermanently = e.GetAttribute("DisablePermanently") == "1";
            AllowInaccessibleMembers = e.GetAttribute("AllowInaccessibleMembers") == "1";
            AllowInaccessibleSymbols = e.GetAttribute("AllowInaccessibleSymbols") == "1";
        }
    }
}
