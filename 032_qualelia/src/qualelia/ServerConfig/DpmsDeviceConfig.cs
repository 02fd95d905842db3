using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using qualelia.IoConfiguration;
using qualelia.ViewUtilities;

namespace qualelia.ServerConfig
{
    /// <summary>
    /// The configuration of a DPMS device (the page's DPM-S variant is DpmsSDeviceConfig, the FLEX unit
    /// DpmsFlexDeviceConfig): its network address, redundancy mode, and its configuration files. The files' layout is in
    /// no file of the tree: GetConfigFiles writes the signals of the device's modules into one XML file
    /// (Signal elements with Name, Direction and a hex Address) and ApplyConfigFiles reads such files into a module.
    /// </summary>
    internal class DpmsDeviceConfig : DeviceConfig, IDpmsConfiguration
    {
        public const string ConfigFileName = "DpmsConfig.xml";

        public string IpAddress { get; set; } = "";

        public bool RedundancyMode { get; set; }

        /// <summary>The device variant the server's read command tells the files apart by.</summary>
        [Browsable(false)]
        public virtual int DeviceType => 0;

        /// <summary>The device's configuration files, named and filled from the configuration.</summary>
        public GinaConfigArgs GetConfigFiles()
        {
            StringWriter text = new StringWriter();
            using (XmlWriter w = XmlWriter.Create(text, new XmlWriterSettings { Indent = true }))
            {
                w.WriteStartElement("DpmsConfig");
                w.WriteAttributeString("IpAddress", IpAddress ?? "");
                foreach (DpSignalConfig signal in Modules.SelectMany(m => m.Signals()))
                {
                    w.WriteStartElement("Signal");
                    w.WriteAttributeString("Name", signal.Name);
                    w.WriteAttributeString("Direction", signal.DPDirection.ToString());
                    w.WriteAttributeString("Address", signal.Address.ToString("X"));
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            return new GinaConfigArgs(DeviceType, IpAddress) { FileNames = new[] { ConfigFileName }, ConfigFiles = new[] { text.ToString() } };
        }

        /// <summary>Fills the module with the signals the files list (its former signals are replaced).</summary>
        public void ApplyConfigFiles(GinaConfigArgs files, GenericModuleConfig module)
        {
            List<DpSignalConfig> read = new List<DpSignalConfig>();
            foreach (string file in files.ConfigFiles ?? new string[0])
            {
                if (string.IsNullOrEmpty(file))
                    continue;
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(file);
                foreach (XmlElement e in doc.GetElementsByTagName("Signal"))
                {
                    read.Add(new DpSignalConfig
                    {
                        Name = e.GetAttribute("Name"),
                        DPDirection = (DPChannelDirection)Enum.Parse(typeof(DPChannelDirection), e.GetAttribute("Direction")),
                        Address = Convert.ToInt32(e.GetAttribute("Address"), 16),
                        Module = module,
                    });
                }
            }
            List<DpSignalConfig> signals = module.Signals();
            signals.Clear();
            signals.AddRange(read);
        }

        /// <summary>
        /// Checks the configuration and lists each fault in the dialog: the address must be an IPv4 address, and no two
        /// signals of the same direction may share an address (only the enabled modules' unless checkDisabled).
        /// </summary>
        public bool Validate(ValidationDialog dlg, bool checkDisabled)
        {
            int faults = 0;
            IPAddress address;
            if (!IPAddress.TryParse(IpAddress ?? "", out address) || address.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork)
            {
                dlg.AddError("Invalid IP address: " + IpAddress);
                faults++;
            }
            IEnumerable<DpSignalConfig> signals = Modules.Where(m => checkDisabled || m.Enabled).SelectMany(m => m.Signals());
            foreach (var twice in signals.GroupBy(s => new { Output = s.DPDirection == DPChannelDirection.Output, s.Address }).Where(g => g.Count() > 1))
            {
                dlg.AddError(string.Join(", ", twice.Select(s => s.Name)) + ": 0x" + twice.Key.Address.ToString("X"));
                faults++;
            }
            return faults == 0;
        }
    }
}
