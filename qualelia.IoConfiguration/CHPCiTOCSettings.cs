using System.Xml;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// Settings of the HPCi interfaces kept with the configuration: the time-of-day clock
    /// synchronisation and the address book the requests read their symbols from.
    /// </summary>
    public class CHPCiTOCSettings
    {
        public bool TimeSync { get; set; }

        /// <summary>The clock's time is converted to local time (else it stays UTC).</summary>
        public bool TimeSyncConvertToLocal { get; set; }

        public string AddressbookPath { get; set; } = "";
        public string AddressbookUserName { get; set; } = "";
        public string AddressbookPassword { get; set; } = "";

        internal void Save(XmlWriter w)
        {
            w.WriteStartElement("HPCi");
            w.WriteAttributeString("TimeSync", TimeSync ? "1" : "0");
            w.WriteAttributeString("ToLocal", TimeSyncConvertToLocal ? "1" : "0");
            w.WriteAttributeString("Addressbook", AddressbookPath ?? "");
            w.WriteAttributeString("User", AddressbookUserName ?? "");
            w.WriteAttributeString("Password", AddressbookPassword ?? "");
            w.WriteEndElement();
        }

        internal void Load(XmlElement e)
        {
            TimeSync = e.GetAttribute("TimeSync") == "1";
            TimeSyncConvertToLocal = e.GetAttribute("ToLocal") == "1";
            AddressbookPath = e.GetAttribute("Addressbook");
            AddressbookUserName = e.GetAttribute("User");
            AddressbookPassword = e.GetAttribute("Password");
        }
    }
}
