using System;
using System.Collections.Generic;
using System.Xml;
using cytaRio.Shared;
using qualelia;
using qualelia.IoConfiguration;

// The rest of iocagx: more link error reactions, the time synchronisation settings, the interface
// lookup by key and the protection of the configuration's elements (profiles with a password).
public partial class iocagx : IProtectionManager
{
    // Fibre-optic fast: report buffer overflows and the link status; FOB-D: reconnect broken links;
    // plus interfaces: a broken link does not stop the acquisition.
    public new bool iocz { get; set; }
    public new bool iocab { get; set; }
    public bool iocah { get; set; }
    public bool iocak { get; set; }

    /// <summary>Base time of the configuration in 100 ns units (the OPC UA publishing rate can't be faster).</summary>
    public int iocj { get; set; } = 10000;

    /// <summary>How the acquisition's clock is synchronised; the mode's settings are in Data.TimeSync and PTPOptions.</summary>
    public TimeSyncMode TimeSyncMode { get; set; }

    public PTPOptions PTPOptions { get; } = new PTPOptions();

    public IoConfigurationData Data { get; } = new IoConfigurationData();

    /// <summary>The interface with the key's type and number, or null.</summary>
    public iocarg FindPcInterface(PcInterfaceKey key)
    {
        return this.iocf(new PhysId(key.Type, key.Nr));
    }

    private void SaveTimeSync(XmlWriter w)
    {
        TimeSyncSettings t = Data.TimeSync;
        w.WriteStartElement("TimeSync");
        w.WriteAttributeString("PTPMaster", PTPOptions.IsMaster ? "1" : "0");
        for (int i = 0; i < 2; i++)
        {
            w.WriteStartElement("DCF77");
            w.WriteAttributeString("Signal", t.DCF77Signal[i].ToString());
            w.WriteAttributeString("Level", t.DCF77ActiveLvl[i].ToString());
            w.WriteAttributeString("TimeBase", t.DCF77WithTimeBase[i] ? "1" : "0");
            w.WriteAttributeString("SummerTime", t.DCF77UseSummerTime[i] ? "1" : "0");
            w.WriteEndElement();
        }
        w.WriteEndElement();
    }

    private void LoadTimeSync(XmlElement e)
    {
        TimeSyncSettings t = Data.TimeSync;
        PTPOptions.IsMaster = e.GetAttribute("PTPMaster") == "1";
        int i = 0;
        foreach (XmlNode n in e.ChildNodes)
            if (n.Name == "DCF77" && i < 2)
            {
                XmlElement d = (XmlElement)n;
                bool ok;
                SignalId id = SignalId.Parse(d.GetAttribute("Signal"), out ok);
                t.DCF77Signal[i] = ok ? id : SignalId.Unassigned;
                t.DCF77ActiveLvl[i] = (ushort)Int(d, "Level");
                t.DCF77WithTimeBase[i] = d.GetAttribute("TimeBase") == "1";
                t.DCF77UseSummerTime[i++] = d.GetAttribute("SummerTime") == "1";
            }
    }

    // Protection: the configuration keeps which of its elements a scheme protects.
    private readonly CProtectedElementsOnlyProtectionManager protection = new CProtectedElementsOnlyProtectionManager();

    public void ClearProtection() { protection.ClearProtection(); }
    public CProtectionScheme GetProtectionScheme(IProtectableElement element) { return protection.GetProtectionScheme(element); }
    public void AddProtectedElement(IProtectableElement element, CProtectionScheme scheme) { protection.AddProtectedElement(element, scheme); }
    public bool RemoveProtectedElement(IProtectableElement element) { return protection.RemoveProtectedElement(element); }
    public bool IsProtected(IProtectableElement element) { return protection.IsProtected(element); }
    public IProtectableElement GetProtectableElement(Guid identifier) { return protection.GetProtectableElement(identifier); }
    public void AddProtectionScheme(CProtectionScheme scheme) { protection.AddProtectionScheme(scheme); }
    public List<CProtectionScheme> GetProtectionSchemes() { return protection.GetProtectionSchemes(); }
    public CProtectionScheme GetProtectionScheme(string schemeId) { return protection.GetProtectionScheme(schemeId); }
    public Dictionary<IProtectableElement, CProtectionScheme> GetProtectedElements() { return protection.GetProtectedElements(); }
    public Dictionary<IProtectableElement, CProtectionScheme> CloneProtectedElements() { return protection.CloneProtectedElements(); }
}
