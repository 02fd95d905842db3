using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Xml;
using LZ4cc;
using qualelia;
using qualelia.IoConfiguration;

/// <summary>
/// The I/O configuration document: the modules (ioccm) with their links and signals. It is read
/// from and written to XML ("IoConfiguration" root, "Module"/"Link"/"Signal" elements), as a
/// file, a document or LZ4-compressed for the server, and gives the client's signal view
/// (CIoConfig).
/// </summary>
public partial class iocagx : IoConfigurationDocument
{
    /// <summary>The modules (ioccm; the global time base dialog reads them under this name).</summary>
    public readonly List<iocalv> modules = new List<iocalv>();

    public iocagx()
    {
        Kind = IocKind.Container;
        IsConfig64 = true;
        iocbl("S7ResponseTimeout").ioce = 1;
    }

    // Global settings of the configuration, set from the I/O manager's settings pages and saved
    // with the document (the "Settings" element): start behaviour, link error reactions of the
    // fibre-optic and plus interfaces, buffers and network options.
    public bool ioco { get; set; }
    public int iocp { get; set; }
    public bool iocq { get; set; }
    public bool iocr { get; set; }
    public bool iocs { get; set; }
    public bool iocx { get; set; }
    public bool iocy { get; set; }
    public bool iocaa { get; set; }
    public bool iocac { get; set; }
    public bool iocad { get; set; }
    public bool iocae { get; set; }
    public bool iocaf { get; set; }
    public bool iocag { get; set; }
    public bool iocai { get; set; }
    public bool iocaj { get; set; }
    public bool iocal { get; set; }
    public bool iocam { get; set; }
    public bool iocan { get; set; }
    public bool iocaq { get; set; }
    public bool iocaz { get; set; }
    public bool iocda { get; set; }
    public bool iocv { get; set; }
    public bool iocw { get; set; }
    public int iocdb { get; set; } = 20;
    public bool iocdc { get; set; }
    public int iocdd { get; set; }
    public bool iocde { get; set; }

    /// <summary>Slowest and fastest time base allowed, in 100 ns units.</summary>
    public int ioccn { get; set; } = 1000000;
    public int ioccr { get; set; } = 10000;
    /// <summary>The step of the slow interval (the general page's spinner), in the same units.</summary>
    public int ioccq { get; set; } = 10000;

    /// <summary>False when the configuration may not be changed (read-only or of another version).</summary>
    public bool iocdk { get; set; } = true;

    private static readonly System.Reflection.PropertyInfo[] settings = System.Array.FindAll(typeof(iocagx).GetProperties(),
        p => (p.Name.StartsWith("ioc") || p.Name == "TimeSyncMode") && p.CanWrite && (p.PropertyType == typeof(bool) || p.PropertyType == typeof(int) || p.PropertyType.IsEnum) && p.Name != "iocdk");

    private void SaveSettings(XmlWriter w)
    {
        w.WriteStartElement("Settings");
        foreach (var p in settings)
            w.WriteAttributeString(p.Name, p.PropertyType == typeof(bool) ? ((bool)p.GetValue(this) ? "1" : "0") : System.Convert.ToInt32(p.GetValue(this)).ToString());
        foreach (iocahq v in values.Values)
            v.Save(w);
        iocat.Save(w);
        SaveTimeSync(w);
        SaveParts(w);
        w.WriteEndElement();
    }

    private void LoadSettings(XmlElement e)
    {
        foreach (var p in settings)
            if (e.HasAttribute(p.Name))
                p.SetValue(this, p.PropertyType == typeof(bool) ? (object)(e.GetAttribute(p.Name) == "1")
                    : p.PropertyType.IsEnum ? System.Enum.ToObject(p.PropertyType, Int(e, p.Name)) : Int(e, p.Name));
        foreach (XmlNode n in e.ChildNodes)
            if (n.Name == "Value")
                iocbl(((XmlElement)n).GetAttribute("Name")).Load((XmlElement)n);
            else if (n.Name == "HPCi")
                iocat.Load((XmlElement)n);
            else if (n.Name == "TimeSync")
                LoadTimeSync((XmlElement)n);
            else if (n is XmlElement)
                LoadPart((XmlElement)n);
    }

    private readonly Dictionary<string, iocahq> values = new Dictionary<string, iocahq>();

    /// <summary>The named setting of the configuration (driver and interface options); made on first use.</summary>
    public iocahq iocbl(string name)
    {
        iocahq v;
        if (!values.TryGetValue(name, out v))
            values[name] = v = new iocahq(name);
        return v;
    }

    /// <summary>Hide the interfaces without address in the interface list.</summary>
    public bool iocao { get; set; }

    /// <summary>Settings of the HPCi time-of-day clock and address book.</summary>
    public CHPCiTOCSettings iocat { get; } = new CHPCiTOCSettings();

    /// <summary>The PC interfaces of the configuration.</summary>
    public List<iocarg> iocd { get; } = new List<iocarg>();

    /// <summary>The interface that holds the links no other interface took (type Unmapped); added on first use.</summary>
    public iocarg ioce
    {
        get
        {
            iocarg unmapped = iocd.Find(i => i.iokf == PcInterfaceType.Unmapped);
            if (unmapped == null)
                iocd.Add(unmapped = new iocarg(this, new PhysId(PcInterfaceType.Unmapped, 0), 0, 0));
            return unmapped;
        }
    }

    /// <summary>The signal groups (top level).</summary>
    public List<iocaaw> iocc { get; } = new List<iocaaw>();

    /// <summary>The physical locations (PC slots) of the boards; iocf(id) (IoConfigurationCalls) finds an interface.</summary>
    public iocbqk iocf { get; } = new iocbqk();

    /// <summary>True for the flex module types, whose channels sit on a linked partner module.</summary>
    public static bool iocfe(ModuleType type)
    {
        return type == ModuleType.SitFlex || type == ModuleType.Fazam_Wago;
    }

    /// <summary>
    /// Checks the configuration after changes: module numbers unique, links assigned to an
    /// existing connection point. Sets the valid flags and error texts of modules, links and
    /// interfaces; withInterfaces also reassigns links to the points their address names.
    /// </summary>
    public void ioci(bool withInterfaces)
    {
        if (withInterfaces)
            AssignLinks();
        foreach (iocalv m in modules)
        {
            bool twice = modules.Exists(o => o != m && o.ModuleNr == m.ModuleNr);
            m.iocd = !twice && !string.IsNullOrEmpty(m.Name);
            m.iocm = twice ? global::iocah.ioca("ModuleNrTwice", m.ModuleNr) : m.iocd ? "" : global::iocah.ioca("ModuleNoName");
            foreach (iocals l in m.Links)
            {
                l.iocf = l.ioch != null || l.iocj.Value == 0;
                l.iocg = l.iocf ? "" : global::iocah.ioca("LinkNotAssigned", l.iocj);
            }
        }
        foreach (iocarg i in iocd)
        {
            i.iocf = true;
            foreach (iocarf p in i.iocc.Concat(i.ioce))
            {
                p.iocb = p.iocac.TrueForAll(l => l.iocf && (l.ioca == null || l.ioca.iocd));
                p.iocm = p.iocb ? "" : global::iocah.ioca("LinkInvalid", p.ioca);
                i.iocf &= p.iocb;
            }
        }
    }

    private void AssignLinks()
    {
        foreach (iocalv m in modules)
            foreach (iocals l in m.Links)
            {
                iocarg itf = l.iocj.Value == 0 ? null : this.iocf(l.iocj);
                iocarf point = itf == null ? null : (l.iocc == iocahb.Output ? itf.ioce : itf.iocc).Find(p => p.ioca.LinkNr == l.iocj.LinkNr);
                if (point != null && l.ioch != point)
                    point.Assign(l);
            }
    }

    /// <summary>Writes the configuration to an XML file; full adds the signals' comments.</summary>
    public void iocbo(string fileName, bool full)
    {
        iocbp(full).Save(fileName);
    }

    public List<iocalv> ioccm { get { return modules; } }

    /// <summary>True when a module of the configuration is locked.</summary>
    public bool ioccs()
    {
        return modules.Exists(m => m.Locked);
    }

    /// <summary>True when the configuration has active output signals (whose output cycle a change of timing affects).</summary>
    public bool iocff()
    {
        return modules.Exists(m => m.iocl(iocahb.Output, false).Length + m.iocj(iocahb.Output, false).Length > 0);
    }

    public IEnumerable<IoModule> Modules { get { return modules; } }

    /// <summary>The module with the given number, or null.</summary>
    public iocalv ioca(int moduleNr)
    {
        return modules.Find(m => m.ModuleNr == moduleNr);
    }

    /// <summary>A new module of the type with the next free module number; AddModule adds it.</summary>
    public iocalv CreateModule(ModuleType type)
    {
        int nr = 0;
        foreach (iocalv m in modules)
            if (m.ModuleNr >= nr)
                nr = m.ModuleNr + 1;
        // A new TwinCAT request module reads over EtherCAT net ids (iocalv.Load reads one saved over UDP as iocbhr).
        iocalv module = type == ModuleType.TwincatRequest ? new iocbhs() : iocalv.OfKind(type);
        module.iojn = type;
        module.ModuleNr = nr;
        module.Name = type.ToString();
        module.iocc = this;
        module.Container = this;
        return module;
    }

    public void AddModule(IoModule module)
    {
        iocalv m = module as iocalv;
        if (m == null || modules.Contains(m))
            return;
        m.iocc = this;
        m.Container = this;
        modules.Add(m);
    }

    public static iocagx iocbv(XmlDocument doc)
    {
        iocagx cfg = new iocagx();
        XmlElement root = doc.DocumentElement;
        if (root == null || root.Name != "IoConfiguration")
            throw new InvalidDataException("The document is no I/O configuration.");
        cfg.Name = root.GetAttribute("Name");
        foreach (XmlNode n in root.ChildNodes)
            if (n is XmlElement && n.Name == "Module")
                cfg.modules.Add(iocalv.Load((XmlElement)n, cfg));
            else if (n is XmlElement && n.Name == "Settings")
                cfg.LoadSettings((XmlElement)n);
            else if (n is XmlElement && n.Name == "Interface")
                cfg.iocd.Add(iocarg.Load((XmlElement)n, cfg));
            else if (n is XmlElement && n.Name == "OpcUaServer")
                cfg.iocbb.Load((XmlElement)n);
        foreach (iocaoz device in cfg.modules.OfType<iocaoz>())
            device.TakeModules(cfg);
        foreach (iocoi device in cfg.modules.OfType<iocoi>())
            device.TakeModules(cfg);
        Dictionary<string, iocbao> signals = new Dictionary<string, iocbao>();
        foreach (iocalv m in cfg.modules)
            foreach (iocals l in m.Links)
                foreach (iocbao s in l.Signals)
                    signals[s.Id.ToString()] = s;
        foreach (XmlNode n in root.ChildNodes)
            if (n is XmlElement && n.Name == "Group")
                cfg.iocc.Add(iocaaw.Load((XmlElement)n, signals));
        cfg.iocdh.LoadFromXml(root);
        cfg.LoadProtection(root);
        cfg.ioci(true);
        return cfg;
    }

    public static iocagx iocbu(string fileName)
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(fileName);
        return iocbv(doc);
    }

    public static iocagx ioccd(CompressedXml xml)
    {
        return iocbv(ioccf(xml));
    }

    /// <summary>The document of a compressed configuration.</summary>
    public static XmlDocument ioccf(CompressedXml xml)
    {
        byte[] text = LZ4Codec.Decode32(xml.Bytes, 0, xml.Bytes.Length, xml.UncompressedSize);
        XmlDocument doc = new XmlDocument();
        doc.Load(new StreamReader(new MemoryStream(text), new UTF8Encoding(false)));
        return doc;
    }

    /// <summary>The configuration as an XML document; full adds the signals' comments.</summary>
    public XmlDocument iocbp(bool full)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(Write(full));
        iocbb.Save(doc, doc.DocumentElement);
        if (iocdh.Profiles.Count > 0)
            doc.DocumentElement.AppendChild(iocdh.SaveToXml(doc));
        SaveProtection(doc);
        return doc;
    }

    public CompressedXml ioccc()
    {
        byte[] text = new UTF8Encoding(false).GetBytes(iocbp(true).OuterXml);
        return new CompressedXml { Bytes = LZ4Codec.Encode32(text, 0, text.Length), UncompressedSize = text.Length };
    }

    /// <summary>True when the configuration equals the compressed one.</summary>
    public bool ioccg(CompressedXml other)
    {
        return other != null && ioccf(other).OuterXml == iocbp(true).OuterXml;
    }

    private string Write(bool full)
    {
        StringBuilder sb = new StringBuilder();
        using (XmlWriter w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
        {
            w.WriteStartElement("IoConfiguration");
            w.WriteAttributeString("Version", "1");
            if (!string.IsNullOrEmpty(Name)) w.WriteAttributeString("Name", Name);
            SaveSettings(w);
            // the interface of the unmapped links (ioce), which a look-up makes, is kept once it has points
            foreach (iocarg i in iocd.Where(i => i.iokf != PcInterfaceType.Unmapped || i.iocd > 0))
                i.Save(w);
            foreach (iocalv m in modules)
                m.Save(w, full);
            foreach (iocaaw g in iocc)
                g.Save(w);
            w.WriteEndElement();
        }
        return sb.ToString();
    }

    public CIoConfig CreateConfiguration()
    {
        return CreateConfiguration(false);
    }

    /// <summary>The client's view of the configuration: per module its analog and digital signals.</summary>
    public CIoConfig CreateConfiguration(bool onlyActive)
    {
        List<CModule> result = new List<CModule>();
        foreach (iocalv m in modules)
        {
            List<CSignal> analog = new List<CSignal>(), digital = new List<CSignal>();
            foreach (iocbao s in m.iocl(iocahb.All, !onlyActive))
                (s.Digital ? digital : analog).Add(new CSignal(s.Id, s.Name, "", s.Digital ? DataType.Digital : DataType.Float,
                    m.Timebase, s.Valid && m.Enabled, !s.Active, s.Comment1, s.Comment2));
            result.Add(new CModule(m.Name, m.ModuleNr, m.iocv, (int)m.iojn, analog.ToArray(), digital.ToArray()));
        }
        return new CIoConfig(result.ToArray(), new CGroup[0]);
    }

    internal static int Int(XmlElement e, string name)
    {
        int v;
        return int.TryParse(e.GetAttribute(name), out v) ? v : 0;
    }
}
