using System.Xml;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager.EGD
{
    /// <summary>The Ethernet Global Data (EGD) interface's configuration as the EGD interface page names it.</summary>
    public static class EGDIMConfig
    {
        /// <summary>
        /// The EGD interface (032 qualelia/Client/EgdInterfaceControl.cs edits it): the UDP port it receives on
        /// (18246 unless set, as the page's Reset sets it) and its address for the diagnose requests.
        /// </summary>
        public class EGDIMClient : iocarg
        {
            public EGDIMClient(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

            public int DiagnosePort { get; set; } = 18246;
            public PhysId LinkId => iocb;

            /// <summary>The port as an attribute of the interface's element (iocarg.Save).</summary>
            internal override void SaveSettings(XmlWriter w) => w.WriteAttributeString("DiagnosePort", DiagnosePort.ToString());

            /// <summary>Reads what SaveSettings wrote.</summary>
            internal override void LoadSettings(XmlElement e)
            {
                if (int.TryParse(e.GetAttribute("DiagnosePort"), out int port))
                    DiagnosePort = port;
            }
        }
    }
}
