/*
 * Describes one link of a module and moves it to and from a "Link" XML element. Save writes the
 * link's attributes and then each signal through Signals. Load first makes the link object for the
 * module's kind. It then turns each Signal element into an object of the module's own signal class
 * and stores analog and digital signals in arrays typed with those classes. iocalv's queries copy
 * these element types, so the arrays they return can be cast by callers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using qualelia.IoConfiguration;

/// <summary>
/// A link of a module: its number (iocb), direction (iocc), the board type it carries (iocd), the
/// physical address (iocj) and its analog (iocag) and digital (iocah) signals.
/// </summary>
public partial class iocals
{
    /// <summary>The module that owns the link.</summary>
    public iocalv ioca { get; internal set; }
    public int iocb { get; set; }
    /// <summary>
    /// Saved as its integer value and cast back on load. Params and Caps in the other part of the
    /// class use it to choose between input and output signals.
    /// </summary>
    public iocahb iocc { get; set; }
    public ModuleType iocd { get; set; }
    public PhysId iocj { get; set; }
    /// <summary>The kind of the link (a signal link, a fixed input, ...), saved with the link.</summary>
    public LinkType LinkType { get; set; }
    /// <summary>
    /// These start empty, so Signals, Save and iocalv's signal queries work on a new link. The
    /// arrays' element types matter, because iocalv.iocj and iocl build their result arrays from
    /// them.
    /// </summary>
    public iocbap[] iocag { get; set; } = new iocbap[0];
    public iocbao[] iocah { get; set; } = new iocbao[0];

    /// <summary>The connection point of an interface the link is assigned to (iock), or null.</summary>
    public iocarf ioch { get; internal set; }
    public bool iock { get { return ioch != null; } }

    /// <summary>Valid (iocf) and the error text when it is not (iocg); set by iocagx.ioci.</summary>
    public bool iocf { get; internal set; } = true;
    public string iocg { get; internal set; } = "";

    public string Name { get; set; }
    public bool IsReadOnly { get { return ioca != null && ioca.IsReadOnly; } }

    /// <summary>
    /// Analog signals come before digital ones. Save writes them in this order, and iocalv.iocl and
    /// ioco see them in the same order.
    /// </summary>
    internal IEnumerable<iocbao> Signals
    {
        get
        {
            foreach (iocbao s in iocag) yield return s;
            foreach (iocbao s in iocah) yield return s;
        }
    }

    internal void Save(XmlWriter w, bool full)
    {
        w.WriteStartElement("Link");
        w.WriteAttributeString("Nr", iocb.ToString());
        w.WriteAttributeString("Dir", ((int)iocc).ToString());
        w.WriteAttributeString("Type", ((int)iocd).ToString());
        w.WriteAttributeString("PhysId", iocj.Value.ToString());
        // The kind is written only when it is not LinkSignal, and the name only when it is set.
        // XmlElement.GetAttribute returns "" for a missing attribute, so a null Name comes back as
        // an empty one.
        if (LinkType != LinkType.LinkSignal) w.WriteAttributeString("LinkType", ((int)LinkType).ToString());
        if (!string.IsNullOrEmpty(Name)) w.WriteAttributeString("Name", Name);
        foreach (iocbao s in Signals)
            s.Save(w, full);
        w.WriteEndElement();
    }

    /// <summary>A link of the kind the module's kind has: a current-loop unit's links are the links its clients connect to (ioczw), a fibre-optic ring module's hold its ring positions (iocgn).</summary>
    internal static iocals OfKind(ModuleType kind)
    {
        return kind == ModuleType.UR_CURRENT_I4 ? new ioczw() : kind == ModuleType.SIXU_TAH1 ? new iocgn() : new iocals();
    }

    internal static iocals Load(XmlElement e, iocalv module)
    {
        // module.iojn must already be set, as iocalv.Load does before reading the links. The owner
        // is set before the signals are made because some of them are built with the link.
        iocals link = OfKind(module.iojn);
        link.ioca = module;
        link.iocb = iocagx.Int(e, "Nr");
        link.iocc = (iocahb)iocagx.Int(e, "Dir");
        link.iocd = (ModuleType)iocagx.Int(e, "Type");
        // A missing or empty attribute gives 0. Any other text must parse as an unsigned integer
        // or uint.Parse throws; for example, "42" gives PhysId(42).
        link.iocj = new PhysId(uint.Parse(e.GetAttribute("PhysId") == "" ? "0" : e.GetAttribute("PhysId")));
        link.Name = e.GetAttribute("Name");
        link.LinkType = (LinkType)iocagx.Int(e, "LinkType");
        List<iocbao> analog = new List<iocbao>(), digital = new List<iocbao>();
        bool opcUa = module.iojn == ModuleType.OpcUAServerModule;
        foreach (XmlElement s in e.GetElementsByTagName("Signal"))
        {
            // Only the exact text "1" marks a digital signal; a missing attribute gives an analog
            // one.
            bool isDigital = s.GetAttribute("Digital") == "1";
            // The first matching test wins, so the order matters. The OPC UA server check comes
            // before the class tests. A module whose branch applies to one kind only (iocbje only
            // for digital, ModuleLookup only for analog) falls through to the later tests and ends
            // at the plain iocbao or iocbap. For example, a SigmatekModule's Signal with
            // Digital="1" becomes an iocbad with Digital set.
            iocbao signal = iocbao.Load(s, opcUa ? (isDigital ? (iocbao)new iocanl(link, 0) : new iocanj(link, 0)) : module is iocamj ? (isDigital ? (iocbao)new OPCBinaryItem() : new OPCAnalogItem()) : module is iocacz ? new iocbbf() : module is iocaji ? new iocajf() : module is iocanq ? new iocanh() : module is ioclo ? new ioclp() : module is iocakb ? new iocajy() : module.iojn == ModuleType.Mmc ? new iocakk() : module is SigmatekModule ? (isDigital ? (iocbao)new iocbad { Digital = true } : new iocbac()) : module is CAbPlcModule ? new qualelia.Controls.PLCProvider() : module is IoModuleSimotion ? new IoConfigRow() : module is iocaxh ? new PviSignal() : module is TCNetSymModule or CCodesysModuleConfig or qualeliaIoConfig.FM458RequestModuleConfigData or SinamicsModule ? new iocbah() : module is CSDRequestModule ? new CSDReqSignal() : module is iocabo ? (isDigital ? (iocbao)new iocabs { Digital = true } : new iocabq()) : module is SMFlexModule ? (isDigital ? (iocbao)new FlexDigitalSignal() : new FlexAnalogSignal()) : module is iocdr ? (isDigital ? (iocbao)new iocbba { Digital = true } : new iocbay()) : module is iocbje && isDigital ? new iocbjm() : module is ModuleLookup && !isDigital ? new ProjectSignal() : module is CPlaybackCameraChannel && !isDigital ? new CPlaybackCameraAnalogSignalDescr() : module is iocbkq ? new iocbks() : module is iocxw && !isDigital ? new iocxx() : module is iocarq ? (isDigital ? (iocbao)new iocarw() : new iocarv()) : isDigital ? new iocbao() : new iocbap());
            // The list is chosen by the loaded signal's Digital value, not by the attribute read
            // above.
            signal.Link = link;
            (signal.Digital ? digital : analog).Add(signal);
        }
        // The OPC UA server's write tag module keeps its signals as arrays of their own types.
        link.iocag = opcUa ? analog.Cast<iocanj>().ToArray() : module is iocacz ? analog.Cast<iocbbf>().ToArray() : module is iocaji ? analog.Cast<iocajf>().ToArray() : module is ioclo ? analog.Cast<ioclp>().ToArray() : module is iocakb ? analog.Cast<iocajy>().ToArray() : module.iojn == ModuleType.Mmc ? analog.Cast<iocakk>().ToArray() : module is SigmatekModule ? analog.Cast<iocbac>().ToArray() : module is CAbPlcModule ? analog.Cast<qualelia.Controls.PLCProvider>().ToArray() : module is IoModuleSimotion ? analog.Cast<IoConfigRow>().ToArray() : module is iocaxh ? analog.Cast<PviSignal>().ToArray() : module is TCNetSymModule or CCodesysModuleConfig or qualeliaIoConfig.FM458RequestModuleConfigData or SinamicsModule ? analog.Cast<iocbah>().ToArray() : module is CSDRequestModule ? analog.Cast<CSDReqSignal>().ToArray() : module is iocabo ? analog.Cast<iocabq>().ToArray() : module is SMFlexModule ? analog.Cast<FlexAnalogSignal>().ToArray() : module is iocdr ? analog.Cast<iocbay>().ToArray() : module is iocbkq ? analog.Cast<iocbks>().ToArray() : module is iocarq ? analog.Cast<iocarv>().ToArray() : analog.Cast<iocbap>().ToArray();
        // Cast checks each element, so the class named here must match the one made for the module
        // in the loop. Modules with no branch here, such as iocacz or iocaji, keep a plain
        // iocbao[] for their digital signals.
        link.iocah = opcUa ? digital.Cast<iocanl>().ToArray() : module is ioclo ? digital.Cast<ioclp>().ToArray() : module is iocakb ? digital.Cast<iocajy>().ToArray() : module.iojn == ModuleType.Mmc ? digital.Cast<iocakk>().ToArray() : module is SigmatekModule ? digital.Cast<iocbad>().ToArray() : module is CAbPlcModule ? digital.Cast<qualelia.Controls.PLCProvider>().ToArray() : module is IoModuleSimotion ? digital.Cast<IoConfigRow>().ToArray() : module is iocaxh ? digital.Cast<PviSignal>().ToArray() : module is TCNetSymModule or CCodesysModuleConfig or qualeliaIoConfig.FM458RequestModuleConfigData or SinamicsModule ? digital.Cast<iocbah>().ToArray() : module is CSDRequestModule ? digital.Cast<CSDReqSignal>().ToArray() : module is iocabo ? digital.Cast<iocabs>().ToArray() : module is SMFlexModule ? digital.Cast<FlexDigitalSignal>().ToArray() : module is iocdr ? digital.Cast<iocbba>().ToArray() : module is iocbje ? digital.Cast<iocbjm>().ToArray() : module is iocbkq ? digital.Cast<iocbks>().ToArray() : module is iocarq ? digital.Cast<iocarw>().ToArray() : digital.ToArray();
        return link;
    }
}
