using System;
using System.Collections.Generic;
using System.Linq;
using qualelia.IoConfiguration;

/// <summary>
/// Methods callers invoke under the name of a property of the same class (iocagx.iocf/iocaf/iocaw, iocarg.ioca,
/// iocarf.ioca/iocab/iocac, iocalv.iocc): as extension methods a call finds them while a read finds
/// the property.
/// </summary>
public static class IoConfigurationCalls
{
    /// <summary>The interface with the address (interface type and number), or null.</summary>
    public static iocarg iocf(this iocagx config, PhysId id)
    {
        return config.iocd.Find(i => i.iocb.InterfaceType == id.InterfaceType && i.iocb.InterfaceNr == id.InterfaceNr);
    }

    /// <summary>Removes a PC interface from the configuration, releasing the links assigned to its connection points first.</summary>
    public static void iocaf(this iocagx config, iocarg itf)
    {
        if (itf == null || !config.iocd.Contains(itf))
            return;
        foreach (iocarf p in itf.iocc.Concat(itf.ioce))
            foreach (iocals link in p.iocac.ToList())
                itf.iocad(link);
        config.iocd.Remove(itf);
        config.ioci(false);
    }

    /// <summary>The number of signal groups at the top of the configuration.</summary>
    public static int iocaw(this iocagx config)
    {
        return config.iocc.Count;
    }

    /// <summary>
    /// Brings the signal groups up to date before the groups are shown or the configuration is
    /// applied: signals whose module is no longer in the configuration leave every group.
    /// </summary>
    public static void iocay(this iocagx config)
    {
        foreach (iocaaw group in config.iocc)
            RemoveGone(config, group);
    }

    static void RemoveGone(iocagx config, iocaaw group)
    {
        group.iocv.RemoveAll(s => s == null || s.Link == null || s.Link.ioca == null || !config.ioccm.Contains(s.Link.ioca));
        foreach (iocaaw child in group.ioct)
            RemoveGone(config, child);
    }

    /// <summary>Removes a module (one no longer used) from the configuration, releasing its links first.</summary>
    public static void iocaa(this iocagx config, iocalv module)
    {
        if (module == null || !config.ioccm.Contains(module))
            return;
        foreach (iocals link in module.Links)
            if (link.ioch != null)
                link.ioch.iocad(link);
        config.ioccm.Remove(module);
        config.ioci(false);
    }

    /// <summary>
    /// Applies the physical locations (iocf): a board whose wanted number differs from its current one
    /// takes the wanted number when no other board of its type holds it; then the configuration is checked.
    /// </summary>
    public static void iocak(this iocagx config)
    {
        foreach (CPhysicalDevice device in config.iocf.iocl)
        {
            if (device == null || device.SollBoardNr == device.IstBoardNr)
                continue;
            if (config.iocf(new PhysId(device.ItfType, device.SollBoardNr)) != null)
                continue;
            device.IstBoardNr = device.SollBoardNr;
        }
        config.ioci(true);
    }

    /// <summary>The interface types a new PC interface may have: those the interface table offers (iocarc, the add-interface menu's items).</summary>
    public static PcInterfaceType[] iocah(this iocagx config)
    {
        return ((PcInterfaceType[])Enum.GetValues(typeof(PcInterfaceType))).Where(t => iocarc.ioca(t)).Distinct().ToArray();
    }

    /// <summary>The module types that may replace the module of a link: those its interface takes in the link's direction.</summary>
    public static ModuleType[] iocao(this iocagx config, iocals link)
    {
        iocarg itf = link == null || link.iocj.Value == 0 ? null : config.iocf(link.iocj);
        return itf == null ? new ModuleType[0] : itf.iocaa(link.iocc);
    }

    /// <summary>The connection point of the interface with the link number (inputs first), or null.</summary>
    public static iocarf ioca(this iocarg itf, int linkNr)
    {
        return itf.iocc.Concat(itf.ioce).FirstOrDefault(p => p.ioca.LinkNr == linkNr);
    }

    /// <summary>Sets the mode of an SSI interface (its ioca), as the add-interface menu entries choose it.</summary>
    public static void ioca(this iocib itf, iocia mode)
    {
        itf.ioca = mode;
    }

    /// <summary>The auto-detect arguments of a fibre-optic ring's link: the id of the device at the link position (ring.ioca), null when there is none.</summary>
    public static object ioca(this iocgp ring, int linkNr)
    {
        return linkNr >= 0 && linkNr < ring.ioca.Length ? (object)ring.ioca[linkNr] : null;
    }

    /// <summary>The module whose link is assigned to the X-Pact interface's point at the position (a board link's InterfacePos), or null.</summary>
    public static iocalv ioca(this iocbko itf, int position)
    {
        // the board links are positions on the interface's first point, as the import (iomtw) and a free link's node (iomub) assign them
        iocarf point = IoConfigurationCalls.ioca((iocarg)itf, 0);
        return point?.iocac.Where(l => l.iocj.Position == position).Select(l => l.ioca).FirstOrDefault(m => m != null);
    }

    /// <summary>The input point of the interface with the link number, or null.</summary>
    public static iocarf iocb(this iocarg itf, int linkNr)
    {
        return itf.iocc.FirstOrDefault(p => p.ioca.LinkNr == linkNr);
    }

    /// <summary>True when a link is assigned to one of the interface's points (only enabled modules unless includeDisabled).</summary>
    public static bool ioca(this iocarg itf, bool includeDisabled)
    {
        return itf.iocc.Concat(itf.ioce).Any(p => p.ioca(includeDisabled));
    }

    /// <summary>True when a link of an enabled module is assigned to the point.</summary>
    public static bool ioca(this iocarf point)
    {
        return point.ioca(false);
    }

    /// <summary>True when a link is assigned to the point (only of enabled modules unless includeDisabled).</summary>
    public static bool ioca(this iocarf point, bool includeDisabled)
    {
        return point.iocac.Any(l => includeDisabled || l.ioca == null || l.ioca.Enabled);
    }

    /// <summary>True when the link can be assigned to the point at the position; else message says why.</summary>
    public static bool iocab(this iocarf point, iocals link, int position, ref string message)
    {
        if (link == null)
        {
            message = "No link.";
            return false;
        }
        if (point.IsReadOnly)
        {
            message = point.Name + " is read-only.";
            return false;
        }
        if (link.iocc != point.iocab && (link.iocc == iocahb.Input || link.iocc == iocahb.Output))
        {
            message = point.Name + ": the link has the wrong direction.";
            return false;
        }
        if (position < 0)
        {
            message = point.Name + ": invalid position " + position + ".";
            return false;
        }
        return true;
    }

    /// <summary>True when the link can be assigned to the point; else message says why.</summary>
    public static bool iocab(this iocarf point, iocals link, ref string message)
    {
        return point.iocab(link, 0, ref message);
    }

    /// <summary>The module types the point's interface takes in the point's direction (at any position).</summary>
    public static ModuleType[] iocaa(this iocarf point, int position)
    {
        return point.iocax.iocaa(point.iocab);
    }

    /// <summary>The SD link (connection point) with the link number, or null.</summary>
    public static ioczp ioca(this iocbcj itf, int linkNr)
    {
        return ((iocarg)itf).ioca(linkNr) as ioczp;
    }

    /// <summary>Replaces the channels known on each link by the detected ones (one list a link).</summary>
    public static void ioca(this iocbcj itf, List<CSDChannel>[] channels)
    {
        for (int link = 0; link < itf.iocb.Length; link++)
        {
            itf.iocb[link].Clear();
            if (channels != null && link < channels.Length && channels[link] != null)
                itf.iocb[link].AddRange(channels[link]);
        }
    }

    /// <summary>Assigns the link to the point; false when it can't be assigned there.</summary>
    public static bool iocac(this iocarf point, iocals link)
    {
        string message = null;
        if (!point.iocab(link, 0, ref message))
            return false;
        point.Assign(link);
        return true;
    }

    /// <summary>Assigns the link to the point at the position (byte offset on the point).</summary>
    public static bool iocac(this iocarf point, iocals link, int position)
    {
        string message = null;
        if (!point.iocab(link, position, ref message))
            return false;
        point.Assign(link);
        link.iocj = new PhysId(point.ioca.InterfaceType, point.ioca.InterfaceNr, point.ioca.LinkNr, position);
        return true;
    }

    /// <summary>The index-th link of the module with the direction (All: of any direction), or null.</summary>
    public static iocals iocc(this iocalv module, iocahb direction, int index)
    {
        return module.Links.Where(l => direction == iocahb.All || l.iocc == direction).ElementAtOrDefault(index);
    }

    /// <summary>The client's view of the configuration (iocagx.CreateConfiguration): iocagx.ioccq is also its slow interval step.</summary>
    public static CIoConfig ioccq(this iocagx config, bool onlyActive) => config.CreateConfiguration(onlyActive);

    public static CIoConfig ioccq(this iocagx config, bool onlyActive, int[] skipModules) => config.CreateConfiguration(onlyActive, skipModules);

    /// <summary>The count of active signals of all modules: what the signal licence counts.</summary>
    public static int ioccr(this iocagx config)
    {
        return config.ioccm.Sum(m => m.iocl(iocahb.All, false).Length);
    }

    /// <summary>The signal of the configuration with the id (its module's number and the signal's number), or null.</summary>
    public static iocbao iocb(this iocagx config, qualelia.SignalId id)
    {
        iocalv module = config.ioca((int)id.ModuleNr);
        return module?.iocl(iocahb.All, true).FirstOrDefault(s => s.Id == id);
    }

    /// <summary>
    /// Writes the configuration as text, tab separated: the modules (all of them, or those of the list, each with
    /// the address of its first link) with the signals of their links, and for All and ModuleGroups the signal groups with their members.
    /// </summary>
    public static void ioccn(this iocagx config, System.IO.TextWriter writer, iocagu what, List<iocalv> modules)
    {
        if (what != iocagu.ModuleGroups)
            foreach (iocalv m in modules ?? config.ioccm)
            {
                writer.WriteLine(string.Join("\t", "Module", m.ModuleNr, m.Name, m.iojn, m.Enabled ? "1" : "0", m.Links.Length > 0 ? m.Links[0].iocj.Value : 0));
                foreach (iocals link in m.Links)
                    foreach (iocbao sig in link.Signals)
                        writer.WriteLine(string.Join("\t", "", sig.Id, sig.Name, sig.Digital ? "Digital" : sig.iogt.ToString(), sig.Unit, sig.Active ? "1" : "0", sig.Comment1, sig.Comment2));
            }
        if (what == iocagu.All || what == iocagu.ModuleGroups)
            foreach (iocaaw g in config.iocc)
                WriteGroup(writer, g, g.iocn);
    }

    static void WriteGroup(System.IO.TextWriter writer, iocaaw group, string path)
    {
        writer.WriteLine(string.Join("\t", "Group", path));
        foreach (iocbao sig in group.iocv)
            writer.WriteLine(string.Join("\t", "", sig.Id, sig.Name));
        foreach (iocaaw child in group.ioct)
            WriteGroup(writer, child, path + "/" + child.iocn);
    }

    /// <summary>Writes the text of ioccn to a file (UTF-8).</summary>
    public static void ioccl(this iocagx config, string fileName, iocagu what, List<iocalv> modules)
    {
        using (System.IO.StreamWriter writer = new System.IO.StreamWriter(fileName, false, System.Text.Encoding.UTF8))
            config.ioccn(writer, what, modules);
    }

    /// <summary>
    /// Writes the Inspectra profiles to a text file (UTF-8), one line each: "Profile", name, profile type
    /// and the profile's XML (ProfileBase.LoadFromXmlStatic reads it back).
    /// </summary>
    public static void ioccm(this iocagx config, string fileName, List<cytaRio.Shared.ProfileBase> profiles)
    {
        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
        using (System.IO.StreamWriter writer = new System.IO.StreamWriter(fileName, false, System.Text.Encoding.UTF8))
            foreach (cytaRio.Shared.ProfileBase profile in profiles)
                writer.WriteLine(string.Join("\t", "Profile", profile.Name, profile.ProfileType, profile.SaveToXml(doc).OuterXml));
    }
    /// <summary>
    /// Replaces the module of a link by a new module of the type (the tree's "replace module"): the new module
    /// takes the old one's number, place in the configuration and connection point; keepName also keeps its name.
    /// The new module's first link is returned; null when the type can't be made.
    /// </summary>
    public static iocals iocan(this iocagx config, iocals link, ModuleType type, bool keepName)
    {
        iocalv old = link?.ioca;
        iocalv made = config.iocab(type);
        if (old == null || made == null || made.Links.Length == 0)
            return null;
        made.ModuleNr = old.ModuleNr;
        made.Enabled = old.Enabled;
        made.Timebase = old.Timebase;
        if (keepName)
            made.Name = old.Name;
        iocals newLink = made.Links[0];
        newLink.iocc = link.iocc;
        newLink.iocj = link.iocj;
        iocarf point = link.ioch;
        if (point != null)
        {
            point.iocad(link);
            point.Assign(newLink);
        }
        int index = config.ioccm.IndexOf(old);
        if (index >= 0)
            config.ioccm[index] = made;
        else
            config.AddModule(made);
        config.ioci(false);
        return newLink;
    }

    /// <summary>
    /// Adds a PC interface at the address (the add-interface menu): the kind the address names (fibre-optic
    /// HD interface iocwr, DA interface iocib, iur interface iocxe, CaptureCAM server interface iocabx, MELSEC interface iocajw, Modbus master interface, TwinCAT Xplorer interface, Sinumerik interface iocbmx, ABB MMS interface iocll, M1 Xplorer interface Cm1xplnu, Sigmatek interface SigmatekOptions, Logix Xplorer interface LogixRuntimeConfigData, AN-X interface AnxInterfaceConfig, EGD interface EGDIMClient, MQTT interface MqttInterfaceConfig, EtherNet/IP interface IOModuleConfig, Raytek interface RaytekInterface, DTBox UDP interface DTBoxNode, PVI Xplorer interface PVIXplorerSettings, OPC client interface OpcClientConfiguration, FobF and L2B PCI boards iocarl, else a plain one) with one input and one
    /// output point.
    /// </summary>
    public static iocarg iocad(this iocagx config, PhysId id)
    {
        iocarg itf = iocarg.OfKind(config, id, 1, 1);
        config.iocd.Add(itf);
        config.ioci(false);
        return itf;
    }

    /// <summary>The object the settings panel edits for a link node of the module: the link when it is the module's, else the module.</summary>
    public static object ioce(this iocalv module, iocals link)
    {
        return System.Array.IndexOf(module.Links, link) >= 0 ? (object)link : module;
    }

    /// <summary>Puts a sniffer module of the converted block onto this block; returns the modules it became here.</summary>
    public static List<iocalv> ioca(this iocry block, iocsh sniffer)
    {
        List<iocalv> result = new List<iocalv>();
        if (sniffer != null && block.iocci(sniffer))
            result.Add(sniffer);
        return result;
    }

    /// <summary>The preprocessor (Inspectra profile) an expression calls by that name, or null.</summary>
    public static cytaRio.Shared.ProfileBase ioca(this cytaRio.Shared.ProfileManagerBase preprocessors, string name)
    {
        foreach (cytaRio.Shared.ProfileBaseType type in Enum.GetValues(typeof(cytaRio.Shared.ProfileBaseType)))
            foreach (cytaRio.Shared.ProfileBase profile in preprocessors.GetInspectraProfiles(type, false))
                if (profile.Name == name)
                    return profile;
        return null;
    }

    /// <summary>Takes the signal's current value from a raw buffer at the byte address (iocbao.SetCurrentValue).</summary>
    public static void iodv(this iocbao signal, byte[] buffer, int address)
    {
        signal.SetCurrentValue(buffer, address);
    }
}
