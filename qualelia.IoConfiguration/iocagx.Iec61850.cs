using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;

// The IEC 61850 server the configuration publishes (its settings page is the I/O manager's
// Iec61850ServerConfigControl): saved in the Settings element as its serialized model, the form its
// items are copied and pasted in.
public partial class iocagx
{
    private iockg iec61850Server;

    public iockg Iec61850Server
    {
        get
        {
            if (iec61850Server == null)
            {
                // a new server: one logical device with its LLN0, as the tree adds no devices
                iec61850Server = new iockg { Name = "IED" };
                iockh device = new iockh { Name = "LD0" };
                iec61850Server.ioca.Add(device);
                device.Link(iec61850Server);
                device.ioca(qualelia.IoConfiguration.Iec61850ServerCfg_LN_Type.LLN0, false);
            }
            return iec61850Server;
        }
        set { iec61850Server = value; }
    }

    private void SaveIec61850Server(XmlWriter w)
    {
        if (iec61850Server == null)
            return;
        using (MemoryStream stream = new MemoryStream())
        {
            new BinaryFormatter().Serialize(stream, iec61850Server);
            w.WriteElementString("Iec61850Server", Convert.ToBase64String(stream.ToArray()));
        }
    }

    private void LoadIec61850Server(XmlElement e)
    {
        using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(e.InnerText)))
            iec61850Server = (iockg)new BinaryFormatter().Deserialize(stream);
        iec61850Server.Link(null);
    }
}
