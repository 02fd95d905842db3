using qualelia;
using System.Collections.Generic;
using System.Xml;
using qualelia.IoConfiguration;

/// <summary>
/// A module of the I/O configuration document (iocc): its type (iojn), state, time base and links.
/// </summary>
[System.ComponentModel.TypeDescriptionProvider(typeof(ModulePropertyChecks))]
public partial class iocalv : IoModule
{
    /// <summary>Whether the logged-on user may change database-related settings of modules.</summary>
    public static bool iocrw;

    public ModuleType iojn { get; set; }
    public override ModuleType Type { get { return iojn; } }
    public bool Enabled { get; set; } = true;
    public bool Locked { get; set; }

    /// <summary>Time base in microseconds.</summary>
    public int Timebase { get; set; } = 1000;

    /// <summary>Tree image index of the module.</summary>
    public int iocv { get; set; }

    public new iocals[] Links { get; set; } = new iocals[0];

    /// <summary>Valid (iocd) and the error text when it is not (iocm); set by iocagx.ioci.</summary>
    public bool iocd { get; internal set; } = true;
    public string iocm { get; internal set; } = "";

    /// <summary>The module needs a licence (is counted by the licence check).</summary>
    public bool ioce { get; set; } = true;

    /// <summary>Text results of the module's expressions are XML documents (their channels get DataType.XmlDocument).</summary>
    public bool ioij { get; set; }

    /// <summary>A fixed module of the system: it can't be edited, replaced or removed.</summary>
    public bool ioct { get; set; }

    /// <summary>The module has its own time base, not bound to the configuration's base time (ioccn).</summary>
    public bool iocu { get; set; }

    /// <summary>The configuration document that holds the module.</summary>
    public iocagx iocc { get; internal set; }

    [System.ComponentModel.Browsable(false)]
    public iocagx Configuration => iocc;

    /// <summary>The configuration the module's data comes from (the readable module pages' m_source.Source).</summary>
    [System.ComponentModel.Browsable(false)]
    public iocagx Source => iocc;

    public string ModTypeAsString { get { return iojn.ToString(); } }

    public string DisplayName { get { return ModuleNr + ": " + Name; } }

    /// <summary>Number of links of the given direction.</summary>
    public int iocb(iocahb direction)
    {
        int n = 0;
        foreach (iocals link in Links)
            if (link.iocc == direction)
                n++;
        return n;
    }

    /// <summary>
    /// The digital signals of the links of a direction (Input/Output; the other modes give every
    /// link), the counterpart of iocj; All gives the analog signals too. Inactive signals only when
    /// includeInactive. The array has the signals' common class, so callers can cast it to the
    /// module's signal class.
    /// </summary>
    public iocbao[] iocl(iocahb mode, bool includeInactive)
    {
        List<iocbao> result = new List<iocbao>();
        bool onlyDigital = mode != iocahb.All;
        System.Type type = null, linkType = null;
        foreach (iocals link in Links)
        {
            // Without signals the array has the element type of the links' digital arrays (callers cast it to the module's signal class).
            linkType = linkType ?? link.iocah.GetType().GetElementType();
            if ((mode == iocahb.Input || mode == iocahb.Output) && link.iocc != mode)
                continue;
            foreach (iocbao s in link.Signals)
                if ((!onlyDigital || s.Digital) && (includeInactive || s.Active))
                {
                    result.Add(s);
                    for (type = type ?? s.GetType(); !type.IsInstanceOfType(s); type = type.BaseType) { }
                }
        }
        iocbao[] array = (iocbao[])System.Array.CreateInstance(type ?? linkType ?? typeof(iocbao), result.Count);
        result.CopyTo(array);
        return array;
    }

    /// <summary>
    /// The signals of type T of the links of a direction (as iocl): analog and/or digital ones,
    /// inactive ones only when includeInactive.
    /// </summary>
    public IEnumerable<T> ioco<T>(iocahb mode, bool analog, bool digital, bool includeInactive) where T : class
    {
        foreach (iocals link in Links)
        {
            if ((mode == iocahb.Input || mode == iocahb.Output) && link.iocc != mode)
                continue;
            foreach (iocbao s in link.Signals)
            {
                T t = s as T;
                if (t != null && (s.Digital ? digital : analog) && (includeInactive || s.Active))
                    yield return t;
            }
        }
    }

    /// <summary>Link direction of the M1 request modules' data (iocaj: the second link).</summary>
    public static iocahb iocry { get; set; } = iocahb.Input;

    /// <summary>
    /// Checks the module before it is written to a device: every active signal needs a name, and
    /// names must be unique. Errors go to messages; with reportOk an ok message ends the check.
    /// </summary>
    public virtual bool ioccc(IQualeliaCallback messages, bool reportOk)
    {
        bool ok = true;
        HashSet<string> names = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);
        foreach (iocbao s in iocl(iocahb.All, false))
        {
            string error = null;
            if (string.IsNullOrEmpty(s.Name))
                error = DisplayName + ": signal " + s.SignalNr + " has no name.";
            else if (!names.Add(s.Name))
                error = DisplayName + ": the name " + s.Name + " is used twice.";
            if (error != null)
            {
                ok = false;
                if (messages != null)
                    messages.Report(qualeliaMessageType.Error, error, false);
            }
        }
        if (ok && reportOk && messages != null)
            messages.Report(qualeliaMessageType.Info, DisplayName + ": ok", false);
        return ok;
    }

    /// <summary>
    /// The analog signals of the links of a direction (as iocl). The array has the element type of
    /// the links' analog arrays, so callers can cast it to the module's signal class.
    /// </summary>
    public iocbap[] iocj(iocahb mode, bool includeInactive)
    {
        List<iocbap> result = new List<iocbap>();
        System.Type type = null, linkType = null;
        foreach (iocals link in Links)
        {
            // Without a link of the direction the array has the element type of the module's links' analog arrays.
            linkType = linkType ?? link.iocag.GetType().GetElementType();
            if ((mode == iocahb.Input || mode == iocahb.Output) && link.iocc != mode)
                continue;
            System.Type t = link.iocag.GetType().GetElementType();
            type = type == null || type == t ? t : typeof(iocbap);
            foreach (iocbap s in link.iocag)
                if (includeInactive || s.Active)
                    result.Add(s);
        }
        iocbap[] array = (iocbap[])System.Array.CreateInstance(type ?? linkType ?? typeof(iocbap), result.Count);
        result.CopyTo(array);
        return array;
    }

    /// <summary>The module holds active signals (is not empty, ioca).</summary>
    public bool iojm { get { return !ioca(); } }

    /// <summary>The module is empty: it has no active signal.</summary>
    public bool ioca()
    {
        return iocl(iocahb.All, false).Length == 0;
    }

    /// <summary>The module's layout changed (e.g. a hardware setting read back): checks the configuration again.</summary>
    public virtual void iocar()
    {
        if (iocc != null)
            iocc.ioci(false);
    }

    internal void Save(XmlWriter w, bool full)
    {
        w.WriteStartElement("Module");
        w.WriteAttributeString("Nr", ModuleNr.ToString());
        w.WriteAttributeString("Type", ((int)iojn).ToString());
        w.WriteAttributeString("Name", Name ?? "");
        w.WriteAttributeString("Device", DeviceNr.ToString());
        w.WriteAttributeString("Enabled", Enabled ? "1" : "0");
        w.WriteAttributeString("Locked", Locked ? "1" : "0");
        w.WriteAttributeString("Timebase", Timebase.ToString());
        w.WriteAttributeString("Image", iocv.ToString());
        if (ioct) w.WriteAttributeString("Fixed", "1");
        if (iocu) w.WriteAttributeString("OwnTimebase", "1");
        SaveSettings(w);
        foreach (iocals link in Links)
            link.Save(w, full);
        w.WriteEndElement();
    }

    /// <summary>Writes the settings of the module's kind (attributes of its element).</summary>
    internal virtual void SaveSettings(XmlWriter w) { }

    /// <summary>Reads the settings of the module's kind from its element.</summary>
    internal virtual void LoadSettings(XmlElement e) { }

    /// <summary>A module object of the class that keeps the settings of its kind (read and new modules alike).</summary>
    internal static iocalv OfKind(ModuleType kind)
    {
        return kind == ModuleType.IMAQ ? new iocbkb() : kind == ModuleType.XPactLink ? new iocbkr() : kind is ModuleType.Fazam_Wago or ModuleType.SitFlex ? new iocapb() : kind == ModuleType.OPC ? new iocamj() : kind == ModuleType.S7Ana ? new S7AnaModule() : kind is ModuleType.moduleTypeS7Analyzer or ModuleType.moduleTypeS7Driver or ModuleType.moduleTypeS7GenericTrigger ? new IOConfigurationAnalogYMulti() : kind == ModuleType.moduleTypeS7S5Analyzer ? new IOConfigurationAnalogS5() : kind == ModuleType.itfTwincat ? new iocbih() : kind == ModuleType.CodesysAnalyzer ? new CCodesysModuleConfig() : kind == ModuleType.Iec61850 ? new iocacz() : kind == ModuleType.Logix ? new iocaji() : kind == ModuleType.PVIXplorer ? new iocaxh() : kind == ModuleType.Mms ? new ioclo() : kind == ModuleType.Melsec ? new iocakb() : kind == ModuleType.AudioDevice ? new AudioConfiguration() : kind == ModuleType.MachineVisionIn ? new qualeliaMachineVisionModuleConfig() : kind == ModuleType.Sigmatek ? new SigmatekModule() : kind == ModuleType.ScanControlModule ? new CScanControlModule() : kind == ModuleType.Mqtt ? new iocmf() : kind == ModuleType.Gocator ? new iocaaq() : kind == ModuleType.AnxDevice ? new iocoi() : kind == ModuleType.QualeliaClock ? new qualelia.Modules.ClockDevice() : kind == ModuleType.RaytekDevice ? new qualelia.Client.IoManager.RaytekDevice() : kind == ModuleType.TCNetStationRo ? new CTCNetStationRoModule() : kind == ModuleType.TCNetSym ? new TCNetSymModule() : kind is ModuleType.Plc5 or ModuleType.SLC500 ? new CAbPlcModule() : kind == ModuleType.Simotion ? new IoModuleSimotion() : kind == ModuleType.SDRequest ? new CSDRequestModule() : kind == ModuleType.FM458Reply ? new qualeliaIoConfig.FM458RequestModuleConfigData() : kind == ModuleType.FM458V2Reply ? new qualeliaIoConfig.FM458ConfigData() : kind == ModuleType.HPCiRequest ? new iocabo() : kind == ModuleType.ENIPSniffer ? new ENIPSnifferInfo() : kind == ModuleType.ENIPDevice ? new iocem() : kind == ModuleType.CPQU ? new iocawm() : kind == ModuleType.CPU_FDA ? new iocavx() : kind == ModuleType.PQUSpectrum ? new iocawo() : kind == ModuleType.iQ550Isolated ? new FlexIsolatedUnit() : kind == ModuleType.SMFlex ? new SMFlexModule() : kind == ModuleType.SinamicsDrive ? new SinamicsModule() : kind == ModuleType.TextCreator ? new qualelia.Client.IoManager.TextCreator.TextCreatorConfigData() : kind == ModuleType.TriggerModule ? new iocbje() : kind == ModuleType.LOOKUP_TABLE ? new ModuleLookup() : kind == ModuleType.ParameterSet ? new qualelia.Data.ParameterSetModuleControlData() : kind == ModuleType.Iepe ? new iocapl() : kind == ModuleType.PaduS4XSitC81Ch16Diag ? new PaduS4XSitC81Ch16Diag() : kind is ModuleType.PaduS4XUcoDiag or ModuleType.PaduS431I01Diag ? new UnitConfiguration() : kind is ModuleType.SitModule or ModuleType.SitModuleSplitDest or ModuleType.SitModuleSplitSource or ModuleType.SitFvs or ModuleType.SitPadu or ModuleType.SitPaduSurround ? new iocapd() : kind == ModuleType.ModuleTypeCaptureLite ? new qualeliaCaptureCAMModule() : kind == ModuleType.InspectraOrbit ? new iocagd() : kind == ModuleType.InspectraProcessCondition ? new ProcessConditionModule() : kind == ModuleType.FPGAFilledProfile ? new iocafq() : kind == ModuleType.InspectraFanDiag ? new qualelia.Inspectra.InspectraFanDiagProfile() : kind == ModuleType.InspectraOrderTransformation ? new qualelia.Inspectra.COrderTransformationProfile() : kind == ModuleType.InspectraLicensedProfile ? new qualelia.Inspectra.InspectraProfileBaseLicensed() : kind == ModuleType.InspectraCycleTeach ? new qualelia.Inspectra.InspectraCycleProfile() : kind == ModuleType.InspectraMasterFan ? new qualelia.Inspectra.InspectraMasterFanProfile() : kind == ModuleType.Iks_diag ? new iocdq() : kind == ModuleType.Iks_drives_analog ? new iocdr() : kind == ModuleType.DeviceRequest ? new ioctb() : kind == ModuleType.DpmsS7Request ? new iocsn() : kind == ModuleType.CPCI5565 ? new IocashPNInet() : kind == ModuleType.UD9205_20_3X ? new DpmsModule() : kind is ModuleType.SIX_FC_INPUT or ModuleType.SIX_FC_INPUT_8 or ModuleType.SIX_FC_INPUT_HSLV or ModuleType.X82_ADC or ModuleType.X82_DAC or ModuleType.X82_DIO or ModuleType.X82_LF or ModuleType.X82_CNT ? new iocaoz() : kind == ModuleType.MULTI_HEAD ? new iocxw() : kind is ModuleType.SIXU_TECN2 or ModuleType.SIXU_TECN2X2 ? new iocga() : kind is ModuleType.iogfff or ModuleType.iogfw or ModuleType.iogfy ? new iocbgz() : kind == ModuleType.OpcUAClientModule || kind == ModuleType.OpcUALoggersModule ? new iocanq() : kind == ModuleType.ModuleTypePlayback ? new CPlaybackChannel() : kind is ModuleType.ModuleTypePlaybackCamera or ModuleType.ModuleTypePlaybackStructured ? new CPlaybackCameraChannel() : iocalf.ioca(kind).HasFlag(iocale.FLAG_VIRTUAL) ? new VirtualSignalsModule() : new iocalv();
    }

    internal static iocalv Load(XmlElement e, iocagx owner)
    {
        // A TwinCAT request module is the request class of its data path (UDP or EtherCAT net ids).
        iocalv m = (ModuleType)iocagx.Int(e, "Type") == ModuleType.TwincatRequest && iocagx.Int(e, "DataPath") == (int)TwinCATRequestDataPath.IpAddress ? new iocbhr() : (ModuleType)iocagx.Int(e, "Type") == ModuleType.TwincatRequest ? new iocbhs() : e.HasAttribute("ClientSlot") ? new iocaos() : e.HasAttribute("PcLinkHost") ? new iocarq() : OfKind((ModuleType)iocagx.Int(e, "Type"));
        m.iocc = owner;
        m.Container = owner;
        m.ModuleNr = iocagx.Int(e, "Nr");
        m.iojn = (ModuleType)iocagx.Int(e, "Type");
        m.Name = e.GetAttribute("Name");
        m.DeviceNr = iocagx.Int(e, "Device");
        m.Enabled = e.GetAttribute("Enabled") != "0";
        m.Locked = e.GetAttribute("Locked") == "1";
        m.Timebase = iocagx.Int(e, "Timebase");
        m.iocv = iocagx.Int(e, "Image");
        m.ioct = e.GetAttribute("Fixed") == "1";
        m.iocu = e.GetAttribute("OwnTimebase") == "1";
        m.LoadSettings(e);
        List<iocals> links = new List<iocals>();
        foreach (XmlNode n in e.ChildNodes)
            if (n is XmlElement && n.Name == "Link")
                links.Add(iocals.Load((XmlElement)n, m));
        m.Links = links.ToArray();
        return m;
    }
}
