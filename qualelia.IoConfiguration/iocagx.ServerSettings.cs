using System.Collections.Generic;
using System.Xml;
using qualelia.IoConfiguration;

// The rest of iocagx: the licence, the watchdog, IEC time, PTP and SNMP settings, and the options
// a loaded configuration offers to apply.
public partial class iocagx
{
    /// <summary>The licence of the configuration (a stand-in that refuses everything).</summary>
    public new iocg ioccx { get; set; } = new iocg();

    public iocbkm iocau { get; } = new iocbkm();
    public iocbhm iocaw { get; } = new iocbhm();
    public iocbhn iocax { get; } = new iocbhn();
    public iocbdu iocba { get; } = new iocbdu();

    /// <summary>The settings of the server's OPC server (the OPC server node's page).</summary>
    public qualelia.OPCConfigProperties OPCServer { get; } = new qualelia.OPCConfigProperties();

    /// <summary>The remote configuration (the remote configuration node's page): whether remote clients may change the configuration.</summary>
    public iocayh RemoteConfig { get; } = new iocayh();

    protected override int Hash()
    {
        return iocbp(true).OuterXml.GetHashCode();
    }

    private void SaveParts(XmlWriter w)
    {
        foreach (var part in new KeyValuePair<string, object>[] { new KeyValuePair<string, object>("Watchdog", iocau),
            new KeyValuePair<string, object>("IecTime", iocaw), new KeyValuePair<string, object>("PTP", iocax), new KeyValuePair<string, object>("OPCServer", OPCServer), new KeyValuePair<string, object>("RemoteConfig", RemoteConfig) })
        {
            w.WriteStartElement(part.Key);
            SettingsXml.Write(w, part.Value);
            w.WriteEndElement();
        }
        iocba.Save(w);
        SaveIec61850Server(w);
        SaveMultiStation(w);
        foreach (Option o in options)
        {
            w.WriteStartElement("Option");
            o.ibb.Save(w);
            w.WriteEndElement();
        }
    }

    /// <summary>Reads a child of the Settings element that SaveParts wrote.</summary>
    private void LoadPart(XmlElement e)
    {
        switch (e.Name)
        {
            case "Watchdog": SettingsXml.Read(e, iocau); break;
            case "IecTime": SettingsXml.Read(e, iocaw); break;
            case "PTP": SettingsXml.Read(e, iocax); break;
            case "OPCServer": SettingsXml.Read(e, OPCServer); break;
            case "RemoteConfig": SettingsXml.Read(e, RemoteConfig); break;
            case "Snmp": iocba.ioca(e); break;
            case "Iec61850Server": LoadIec61850Server(e); break;
            case "MultiStation": iocbe.Read(e); break;
            case "Option":
                XmlElement v = e["Value"];
                if (v != null)
                {
                    iocahq setting = new iocahq(v.GetAttribute("Name"));
                    setting.Load(v);
                    options.Add(new Option(setting));
                }
                break;
        }
    }

    /// <summary>A setting a configuration file offers to apply (ibb: the named setting with its value).</summary>
    public class Option
    {
        public Option(iocahq setting) { ibb = setting; }
        public iocahq ibb { get; private set; }
    }

    private readonly List<Option> options = new List<Option>();

    /// <summary>The options the loaded configuration offers.</summary>
    public IEnumerable<Option> iocdn()
    {
        return options;
    }

    /// <summary>Applies the offered options to the configuration's settings (Yes) or drops them (No); Cancel keeps them offered.</summary>
    public void iocdq(iocagw answer)
    {
        if (answer == iocagw.Cancel)
            return;
        if (answer == iocagw.Yes)
            foreach (Option o in options)
            {
                iocahq s = iocbl(o.ibb.ioca);
                s.ioce = o.ibb.ioce;
                s.iocc = o.ibb.iocc;
            }
        options.Clear();
    }
}
