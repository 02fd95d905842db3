using System;
using System.Xml;
using cytaRio.Shared;
using qualelia.IoConfiguration;

// The rest of iocagx: the debug switch of the drivers (iocas), the automatic restart (iocar), the multi-station role (iocbe) and
// the Inspectra profiles of the configuration (iocdh), whose protection the configuration keeps.
public partial class iocagx : IProtectionScheme
{
    private ProfileManagerBase profiles;

    /// <summary>The drivers write debug messages (saved with the settings).</summary>
    public bool iocas { get; set; }

    /// <summary>Broken request connections (M1) are restarted automatically.</summary>
    public bool iocar { get; set; }

    /// <summary>
    /// The multi-station settings (ioca: the station's role): the synchronisation timeout (s) and port
    /// of a master or slave, the stations a master synchronises (master_connections) and the stations
    /// that get the data unsynchronised (unsync_connections), sent by UDP multicast from a local
    /// address with a TTL or by TCP unicast on a port.
    /// </summary>
    public class MultiStation
    {
        public MultiStationMode ioca => multistationmode;
        public MultiStationMode multistationmode { get; set; }
        public int timeout { get; set; } = 1;
        public int portnr { get; set; } = 9210;
        public UnSyncedStationsMode unsynch_station_mode { get; set; }
        public string udp_LocalIpAddress { get; set; } = "";
        public string udp_MulticastIpAddress { get; set; } = "";
        public int udp_Port { get; set; } = 9210;
        public int udp_TTL { get; set; } = 2;
        public int unicastPort { get; set; } = 9210;
        public System.Collections.Generic.List<iocaMultiStationMaster> master_connections { get; } = new System.Collections.Generic.List<iocaMultiStationMaster>();
        public System.Collections.Generic.List<iocaMultiStationMaster> unsync_connections { get; } = new System.Collections.Generic.List<iocaMultiStationMaster>();

        internal void Save(XmlWriter w)
        {
            SettingsXml.Write(w, this);
            foreach (var list in new[] { new { Name = "Master", Stations = master_connections }, new { Name = "UnSynced", Stations = unsync_connections } })
                foreach (iocaMultiStationMaster station in list.Stations)
                {
                    w.WriteStartElement(list.Name);
                    SettingsXml.Write(w, station);
                    w.WriteEndElement();
                }
        }

        internal void Read(XmlElement e)
        {
            SettingsXml.Read(e, this);
            master_connections.Clear();
            unsync_connections.Clear();
            foreach (XmlNode n in e.ChildNodes)
            {
                iocaMultiStationMaster station = new iocaMultiStationMaster();
                if (n.Name == "Master")
                    master_connections.Add(station);
                else if (n.Name == "UnSynced")
                    unsync_connections.Add(station);
                else
                    continue;
                SettingsXml.Read((XmlElement)n, station);
            }
        }
    }

    public MultiStation iocbe { get; } = new MultiStation();

    /// <summary>The Inspectra profiles of the configuration.</summary>
    public ProfileManagerBase iocdh
    {
        get { return profiles ?? (profiles = new iocjx(this)); }
    }

    [System.ComponentModel.Browsable(false)]
    public ProfileManagerBase Profiles => iocdh;

    [System.ComponentModel.Browsable(false)]
    public ProfileManagerBase ProfileManager => iocdh;

    /// <summary>Puts a loaded element under the scheme of that id; an unknown scheme leaves it unprotected.</summary>
    public void ReplaceProtectableElement(IProtectableElement e, Guid schemeIdentifier)
    {
        if (e == null)
            return;
        IProtectableElement old = GetProtectableElement(e.Identifier);
        if (old != null)
            RemoveProtectedElement(old);
        CProtectionScheme scheme = GetProtectionScheme(schemeIdentifier.ToString());
        if (scheme != null)
            AddProtectedElement(e, scheme);
    }

    private void SaveMultiStation(XmlWriter w)
    {
        w.WriteStartElement("MultiStation");
        iocbe.Save(w);
        w.WriteEndElement();
    }
}
