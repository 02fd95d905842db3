using System;
using System.Collections.Generic;
using System.Xml;
using qualelia.IoConfiguration;

// The device model of an IEC 61850 address book (an SCL file) and the settings of an IEC 61850 client
// module as the configuration stores them.

public partial class Iec61850AddressBook
{
    /// <summary>
    /// The logical devices of the file's IEDs: their logical nodes, the data objects of the nodes'
    /// types (one a functional constraint) and the attributes below them (DataTypeTemplates).
    /// </summary>
    partial void ReadDevices(XmlDocument scl)
    {
        Dictionary<string, XmlElement> types = new Dictionary<string, XmlElement>(StringComparer.Ordinal);
        foreach (XmlElement templates in scl.GetElementsByTagName("DataTypeTemplates"))
            foreach (XmlElement t in templates.ChildNodes.OfElements())
                types[t.GetAttribute("id")] = t;
        foreach (XmlElement ied in scl.GetElementsByTagName("IED"))
            foreach (XmlElement ld in ied.GetElementsByTagName("LDevice"))
            {
                iocadk device = new iocadk { Name = ied.GetAttribute("name") + ld.GetAttribute("inst") };
                foreach (XmlElement ln in ld.ChildNodes.OfElements())
                {
                    XmlElement lnType;
                    if ((ln.LocalName != "LN0" && ln.LocalName != "LN") || !types.TryGetValue(ln.GetAttribute("lnType"), out lnType))
                        continue;
                    iocadl node = new iocadl { Name = ln.GetAttribute("prefix") + ln.GetAttribute("lnClass") + ln.GetAttribute("inst"), Parent = device };
                    foreach (XmlElement dataObject in lnType.GetElementsByTagName("DO"))
                    {
                        Dictionary<Iec61850FC, iocadr> byFC = new Dictionary<Iec61850FC, iocadr>();
                        ReadMembers(types, dataObject.GetAttribute("type"), fc =>
                        {
                            iocadr obj;
                            if (!byFC.TryGetValue(fc, out obj))
                            {
                                byFC[fc] = obj = new iocadr { Name = dataObject.GetAttribute("name"), ioir = fc, Parent = node };
                                List<iocadr> list;
                                if (!node.ioccn.TryGetValue(fc, out list))
                                    node.ioccn[fc] = list = new List<iocadr>();
                                list.Add(obj);
                                Register(obj);
                            }
                            return Tuple.Create((iocadn)obj, obj.iocav);
                        });
                    }
                    device.ioccm.Add(node);
                }
                devices.Add(device);
            }
    }

    /// <summary>The attributes of a data object type (sub data objects included) below the holder of their functional constraint.</summary>
    private void ReadMembers(Dictionary<string, XmlElement> types, string typeId, Func<Iec61850FC, Tuple<iocadn, List<iocadn>>> holder)
    {
        XmlElement type;
        if (!types.TryGetValue(typeId, out type))
            return;
        foreach (XmlElement member in type.ChildNodes.OfElements())
            if (member.LocalName == "SDO")
            {
                Dictionary<Iec61850FC, iocadp> byFC = new Dictionary<Iec61850FC, iocadp>();
                ReadMembers(types, member.GetAttribute("type"), fc =>
                {
                    iocadp sub;
                    if (!byFC.TryGetValue(fc, out sub))
                    {
                        Tuple<iocadn, List<iocadn>> parent = holder(fc);
                        byFC[fc] = sub = new iocadp { Name = member.GetAttribute("name"), ioir = fc, Parent = parent.Item1 };
                        parent.Item2.Add(sub);
                    }
                    return Tuple.Create((iocadn)sub, sub.iocav);
                });
            }
            else if (member.LocalName == "DA")
            {
                Iec61850FC fc;
                if (!Enum.TryParse(member.GetAttribute("fc"), out fc))
                    continue;
                Tuple<iocadn, List<iocadn>> parent = holder(fc);
                parent.Item2.Add(ReadAttribute(types, member, fc, parent.Item1));
            }
    }

    /// <summary>An attribute (DA or BDA): a leaf of a basic type, or a structure (an array when it has a count) of its type's members.</summary>
    private iocadn ReadAttribute(Dictionary<string, XmlElement> types, XmlElement attribute, Iec61850FC fc, iocadn parent)
    {
        string name = attribute.GetAttribute("name");
        if (attribute.GetAttribute("bType") != "Struct")
        {
            iocado leaf = new iocado { Name = name, ioir = fc, Parent = parent, iocy = attribute.GetAttribute("bType") };
            Register(leaf);
            return leaf;
        }
        int count;
        int.TryParse(attribute.GetAttribute("count"), out count);
        iocadp structure = count > 0 ? new iocadq { iocaw = count } : new iocadp();
        structure.Name = name;
        structure.ioir = fc;
        structure.Parent = parent;
        XmlElement type;
        if (types.TryGetValue(attribute.GetAttribute("type"), out type))
            foreach (XmlElement member in type.ChildNodes.OfElements())
                if (member.LocalName == "BDA")
                    structure.iocav.Add(ReadAttribute(types, member, fc, structure));
        return structure;
    }
}

// An IEC 61850 client module keeps its data set, logical device, control blocks and time stamp choice, and the
// connection it reads over (its server's address and address book) as attributes of its element; the
// connection (iocacx) is the module's container.
public partial class iocacz
{
    internal override void SaveSettings(XmlWriter w)
    {
        w.WriteAttributeString("DataSet", iocny);
        w.WriteAttributeString("LogicalDevice", LogicalDevice);
        w.WriteAttributeString("ControlBlock", ControlBlockProp);
        w.WriteAttributeString("GooseControlBlock", GooseControlBlockProp);
        w.WriteAttributeString("ExternalTimestamp", UseExternalTimestamp ? "1" : "0");
        if (ioca != null)
        {
            w.WriteAttributeString("IpAddress", ioca.ioca.IpAddress);
            w.WriteAttributeString("AdbName", ioca.ioca.AdbName);
        }
    }

    internal override void LoadSettings(XmlElement e)
    {
        iocny = e.GetAttribute("DataSet");
        LogicalDevice = e.GetAttribute("LogicalDevice");
        ControlBlockProp = e.GetAttribute("ControlBlock");
        GooseControlBlockProp = e.GetAttribute("GooseControlBlock");
        UseExternalTimestamp = e.GetAttribute("ExternalTimestamp") == "1";
        iocacx connection = new iocacx { Name = Name, iojn = iojn, iocc = iocc, Container = Container };
        connection.ioca.IpAddress = e.GetAttribute("IpAddress");
        connection.ioca.AdbName = e.GetAttribute("AdbName");
        Container = connection;
    }
}
