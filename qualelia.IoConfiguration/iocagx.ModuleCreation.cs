using System.Collections.Generic;
using System.Linq;
using qualelia;
using qualelia.Certificates;
using qualelia.IoConfiguration;

/// <summary>
/// Base of the configuration document holding the methods iocab (make a module), iocz (add it) and
/// ioccx (hash): iocagx also has properties of these names, and a property hides only base members.
/// </summary>
public abstract class IoConfigurationDocument : IocBase
{
    /// <summary>A new module of the type with the next free number and its first link; null when the type can't be made.</summary>
    public iocalv iocab(ModuleType type) { return NewModule(type); }

    /// <summary>Adds a module made by iocab and assigns its links to the connection points their addresses name.</summary>
    public void iocz(iocalv module) { AddNewModule(module); }

    /// <summary>A hash of the whole configuration: a quick check whether it changed (equal hashes don't prove equality).</summary>
    public int ioccx() { return Hash(); }

    protected abstract iocalv NewModule(ModuleType type);
    protected abstract void AddNewModule(iocalv module);
    protected abstract int Hash();
}

// The rest of iocagx: the OPC UA server settings, module creation, connection point lookup and
// the configuration as the server's IAcqIoConfig.
public partial class iocagx : IAcqIoConfig
{
    /// <summary>The OPC UA server settings of the configuration.</summary>
    public iocaoe iocbb { get; } = new iocaoe();

    protected override iocalv NewModule(ModuleType type)
    {
        if (type == ModuleType.None)
            return null;
        iocalv m = CreateModule(type);
        iocals link = iocals.OfKind(type);
        link.ioca = m; link.iocc = iocahb.Input; link.iocd = type; link.Name = m.Name;
        if (type == ModuleType.OpcUAServerModule)
        {
            link.iocag = new iocanj[0];
            link.iocah = new iocanl[0];
        }
        else if (m is ioclo)
        {
            link.iocag = new ioclp[0];
            link.iocah = new ioclp[0];
        }
        else if (m is iocbje)
            link.iocah = new iocbjm[0];
        else if (m is SigmatekModule)
        {
            link.iocag = new iocbac[0];
            link.iocah = new iocbad[0];
        }
        else if (type == ModuleType.Mmc)
        {
            link.iocag = new iocakk[0];
            link.iocah = new iocakk[0];
        }
        else if (m is CAbPlcModule)
        {
            link.iocag = new qualelia.Controls.PLCProvider[0];
            link.iocah = new qualelia.Controls.PLCProvider[0];
        }
        else if (m is iocaxh)
        {
            link.iocag = new PviSignal[0];
            link.iocah = new PviSignal[0];
        }
        else if (m is CSDRequestModule)
        {
            link.iocag = new CSDReqSignal[0];
            link.iocah = new CSDReqSignal[0];
        }
        else if (m is iocabo)
        {
            link.iocag = new iocabq[0];
            link.iocah = new iocabs[0];
        }
        else if (m is IoModuleSimotion)
        {
            link.iocag = new IoConfigRow[0];
            link.iocah = new IoConfigRow[0];
        }
        else if (m is SMFlexModule)
        {
            link.iocag = new FlexAnalogSignal[0];
            link.iocah = new FlexDigitalSignal[0];
        }
        else if (m is iocdr)
        {
            link.iocag = new iocbay[0];
            link.iocah = new iocbba[0];
        }
        else if (m is iocbkq)
        {
            link.iocag = iocbkq.Tags(link, false);
            link.iocah = iocbkq.Tags(link, true);
        }
        else if (m is TCNetSymModule or qualeliaIoConfig.FM458RequestModuleConfigData)
        {
            link.iocag = new iocbah[0];
            link.iocah = new iocbah[0];
        }
        // An SM flex module's second link reads its memory over SNMP.
        m.Links = type == ModuleType.Simolink
            ? new[] { link, new iocals { ioca = m, iocb = 1, iocc = iocahb.Output, iocd = type, Name = m.Name } }
            : m is SMFlexModule
            ? new[] { link, new iocals { ioca = m, iocb = 1, iocc = iocahb.Input, iocd = type, Name = m.Name, iocag = new FlexAnalogSignal[0], iocah = new FlexDigitalSignal[0] } }
            : m is TCNetSymModule
            ? new[] { link, new iocals { ioca = m, iocb = 1, iocc = iocahb.Output, iocd = type, Name = m.Name, iocag = new iocbah[0], iocah = new iocbah[0] } }
            : new[] { link };
        return m;
    }

    /// <summary>
    /// A copy of the module (settings, links and signals) under the next free module number, its links
    /// not yet assigned to a connection point; iocz adds it.
    /// </summary>
    public iocalv iocap(iocalv module)
    {
        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
        using (System.Xml.XmlWriter w = doc.CreateNavigator().AppendChild())
            module.Save(w, true);
        iocalv copy = iocalv.Load(doc.DocumentElement, this);
        copy.ModuleNr = CreateModule(module.iojn).ModuleNr;
        foreach (iocals link in copy.Links)
            link.iocj = new PhysId();
        return copy;
    }

    protected override void AddNewModule(iocalv module)
    {
        AddModule(module);
        AssignLinks();
    }

    /// <summary>The connection point at the address (interface, link number; inputs first), or null.</summary>
    public iocarf iocg(PhysId id)
    {
        iocarg itf = this.iocf(id);
        if (itf == null)
            return null;
        return itf.iocc.Find(p => p.ioca.LinkNr == id.LinkNr) ?? itf.ioce.Find(p => p.ioca.LinkNr == id.LinkNr);
    }

    /// <summary>The client's view of the configuration without the modules of the given numbers.</summary>
    public CIoConfig CreateConfiguration(bool onlyActive, int[] skipModules)
    {
        CIoConfig all = CreateConfiguration(onlyActive);
        if (skipModules == null || skipModules.Length == 0)
            return all;
        return new CIoConfig(all.Modules.Where(m => !skipModules.Contains(m.ModuleNr)).ToArray(), new CGroup[0]);
    }

    /// <summary>Marks the configuration as coming from the I/O manager (IAcqIoConfig).</summary>
    public void Dummy() { }

    /// <summary>The parts that need certificates: the OPC UA server.</summary>
    public IEnumerable<ICertifiable> GetCertifiableChildItems() { yield return iocbb; }

    public IEnumerable<ICertificateInfo> GetCertificateInfo() { return Enumerable.Empty<ICertificateInfo>(); }
}
