using System.Collections.Generic;
using System.Xml;
using qualelia.IoConfiguration;

namespace qualelia.Module.Common
{
    /// <summary>
    /// A FLEX module's signals as its device lists them: per signal the device's name (DisplayName,
    /// the module's name) and the signal's own name, under which the configuration names the signal
    /// "DisplayName Name". Until the device's configuration is read (UpdateIoSignals) the list is the
    /// one the configuration last took from it. The device is reached at its system's address
    /// (ParentSystem: the FLEX device holding the module, or the module itself when it stands alone)
    /// on the service port 62100 + IndexInSystem.
    /// </summary>
    public class ModuleIoNode : IoNode
    {
        public ModuleIoNode(iocalv module)
        {
            Module = module;
            Name = module.Name;
            Type = module.iojn;
            iocapb client = module as iocapb;
            ParentSystem = client != null ? client.ioed : module as iocvq;
            IndexInSystem = client != null ? client.ioee : 0;
            List<LinkInfo> links = new List<LinkInfo>();
            foreach (LinkInfo configured in new IoNode(module).Links)
                links.Add(new LinkInfo { Inputs = Listed(configured.Inputs), Outputs = Listed(configured.Outputs) });
            Links = links.ToArray();
        }

        /// <summary>The device the module is reached through.</summary>
        public iocvq ParentSystem { get; private set; }

        /// <summary>The module's position in its system.</summary>
        public int IndexInSystem { get; private set; }

        SignalInfo[] Listed(SignalInfo[] configured)
        {
            string prefix = (Name ?? "") + " ";
            return System.Array.ConvertAll(configured, s => new SignalInfo
            {
                Id = s.Id,
                DisplayName = Name,
                Name = s.Name != null && s.Name.StartsWith(prefix) ? s.Name.Substring(prefix.Length) : s.Name,
                Unit = s.Unit,
                Digital = s.Digital
            });
        }

        /// <summary>
        /// Takes the signals from the device's configuration: each "Signal" element (Name, Unit,
        /// Digital="1") in order becomes a signal of the module's first link, named after the module
        /// and the device's name; the list follows.
        /// </summary>
        public void UpdateIoSignals(XmlDocument configuration)
        {
            if (configuration == null || Module.Links.Length == 0)
                return;
            iocals link = Module.Links[0];
            List<iocbap> analog = new List<iocbap>();
            List<iocbao> digital = new List<iocbao>();
            List<SignalInfo> listed = new List<SignalInfo>();
            foreach (XmlElement e in configuration.GetElementsByTagName("Signal"))
            {
                bool isDigital = e.GetAttribute("Digital") == "1";
                iocbao signal = isDigital ? new iocbao() : new iocbap();
                signal.Name = Name + " " + e.GetAttribute("Name");
                signal.Unit = e.GetAttribute("Unit");
                signal.Digital = isDigital;
                signal.SignalNr = isDigital ? digital.Count : analog.Count;
                signal.Link = link;
                if (isDigital)
                    digital.Add(signal);
                else
                    analog.Add((iocbap)signal);
                listed.Add(new SignalInfo { Id = signal.Id, DisplayName = Name, Name = e.GetAttribute("Name"), Unit = signal.Unit, Digital = isDigital });
            }
            link.iocag = analog.ToArray();
            link.iocah = digital.ToArray();
            Module.iocar();
            if (Links.Length == 0)
                Links = new[] { new LinkInfo() };
            if (link.iocc == iocahb.Output)
                Links[0].Outputs = listed.ToArray();
            else
                Links[0].Inputs = listed.ToArray();
        }
    }
}
