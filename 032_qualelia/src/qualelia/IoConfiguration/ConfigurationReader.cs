using System;
using System.Collections.Generic;
using System.Xml;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// Reads the configuration of a FLEX unit from the unit itself, over the connected server (the
    /// window's diagnose provider): the fixed Configuration request goes to the unit's service port
    /// (62100 + its index in its system) at its system's address, with a 10 second timeout, as the
    /// FLEX unit page does. Each "Signal" element of the answer (Name, Unit, Digital="1") in order
    /// becomes a signal of the unit: analog signals on its first link, binary ones on its binary
    /// link (the second, the first when it has one link only); each takes its place on the unit as
    /// its id. ReadConfiguration is false without a server connection or answer; errors of the
    /// request or of the answer are thrown to the caller.
    /// </summary>
    public class ConfigurationReader
    {
        readonly FlexUnitLink link;

        public ConfigurationReader(FlexUnitLink link)
        {
            this.link = link;
        }

        public bool ReadConfiguration()
        {
            IDiagnoseProvider3 provider = MainForm.Instance?.GetDiagnoseProvider(false) as IDiagnoseProvider3;
            if (provider == null)
                return false;
            SendXmlFileArgs args = new SendXmlFileArgs(link.IpAddress, 62100 + link.IndexInSystem, "<?xml version=\"1.0\" encoding=\"utf-8\" ?><Configuration />", TimeSpan.FromSeconds(10), false);
            string xml = provider.DoCommandEx(DiagCommandType.SendXmlFile, args) as string;
            if (string.IsNullOrEmpty(xml))
                return false;
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            TakeSignals(document);
            return true;
        }

        /// <summary>The unit's links take the signals the configuration lists.</summary>
        void TakeSignals(XmlDocument configuration)
        {
            if (link.Links.Length == 0)
                return;
            UnitLink analogLink = link.Links[0];
            UnitLink binaryLink = link.Links.Length > 1 ? link.Links[1] : link.Links[0];
            List<DeviceSignal> analog = new List<DeviceSignal>();
            List<DeviceSignal> digital = new List<DeviceSignal>();
            foreach (XmlElement e in configuration.GetElementsByTagName("Signal"))
            {
                bool isDigital = e.GetAttribute("Digital") == "1";
                List<DeviceSignal> list = isDigital ? digital : analog;
                SignalId id = new SignalId(link.IndexInSystem, list.Count, isDigital);
                list.Add(new DeviceSignal { Name = e.GetAttribute("Name"), Unit = e.GetAttribute("Unit"), Active = true, Id = id, SignalId = id });
            }
            analogLink.AnalogSignals = analog.ToArray();
            binaryLink.DigitalSignals = digital.ToArray();
        }
    }
}
