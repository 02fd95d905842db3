using System;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;

// Tree upkeep of the main window for its hardware views: the handler (Tag) a node gets for an item,
// refreshing the nodes of changed items and selecting the nodes of items. A refresh rebuilds the
// view (RefreshView keeps the collapsed nodes and the selection) and finds the item's new node.
public partial class iomjp
{
    /// <summary>The handler of the node that shows <paramref name="item"/>, chosen by the item's kind.</summary>
    internal iomls iomao(object item)
    {
        switch (item)
        {
            case iocxx subModule: return new iomms(this, subModule);
            case iocaaw group: return new iomoo(this, group);
            case iocbao signal: return new iomop(this, signal);
            case iocix chain: return new iomqx(this, chain);
            case iociu holder: return new iomqh(this, holder);
            case iocarg fieldbus: return new iommd(this, fieldbus);
            // the links of an L2B, GCOM or PCMCIA interface: their link pages as pages of the window's panel
            case iocarf linkPage when linkPage.iocax.iokf is PcInterfaceType.L2B or PcInterfaceType.Gcom or PcInterfaceType.Pcmcia: return new iomLinkPageNode(this, linkPage);
            case iocarf link: return new iomme(this, link);
            case CXPactConfiguration xpactConfiguration: return new iomXPactConfigNode(this, xpactConfiguration);
            // A terminal keeps the direction it already has.
            case iocbgp terminal: return new iommp(this, terminal, terminal.iocl);
            // A WAGO coupler's link (its module iocbkb): the terminal module node, the terminal page with the coupler's terminals and its add-terminal menu.
            case iocals coupler when coupler.ioca is iocbkb: return new iommn(this, coupler);
            // Modules with a page of their own: the OPC module's page on the working configuration, the
            // CaptureCAM page cached under the name the window's closing looks for, the X-Pact page.
            case iocals opc when opc.ioca is iocamj: return new iommh(this, opc, typeof(OPCModuleControl), false);
            case iocals cam when cam.ioca?.iojn == ModuleType.ModuleTypeCaptureLite: return new iommh(this, cam, typeof(qualelia.Client.IoManager.qualeliaCaptureCAMModuleControl));
            case iocals xpactLink when xpactLink.ioca is iocbkr: return new iommg(this, xpactLink, typeof(iomtz));
            case iocals xpact when xpact.ioca?.iojn is ModuleType.XPact or ModuleType.XPactData: return new iommg(this, xpact, typeof(iomtq));
            // Playback modules (CPlaybackChannel): the playback module page, cached under the name the playback interface page refreshes it by.
            case iocals playback when playback.ioca is CPlaybackChannel: return new iommh(this, playback, typeof(qualelia.Client.PlaybackModuleControl));
            // TwinCAT and Codesys modules: the page whose "Select symbols" opens their symbol browser.
            // A TwinCAT request module (ModuleType.TwincatRequest, iocbhq): the TwinCAT request module page, its connection and request data on its Connection tab.
            case iocals twinCatRequest when twinCatRequest.ioca is iocbhq: return new iommg(this, twinCatRequest, typeof(TwinCATRequestModuleControl));
            // A TwinCAT module of a TwinCAT Xplorer interface: the TwinCAT Xplorer module page.
            case iocals xplorer when xplorer.ioca is iocbih && xplorer.ioch?.iocax.iokf == PcInterfaceType.TwinCATXplorer: return new iommg(this, xplorer, typeof(TwinCATXplorerModuleControl));
            case iocals twinCat when twinCat.ioca is iocbih: return new iommg(this, twinCat, typeof(iomTwinCATModulePage));
            // Codesys modules: the readable Codesys module page, cached under its name (the Codesys address book handler looks for it there).
            case iocals codesys when codesys.ioca is CCodesysModuleConfig: return new iommh(this, codesys, typeof(qualelia.Client.CodesysAnalyzerModuleControl));
            case iocals iec when iec.ioca is iocacz: return new iommg(this, iec, typeof(iomagd));
            // Inspectra cycle teach, master fan, fan diagnosis, order transformation and licensed profile modules (orbit-like modules): their panels.
            case iocals cycle when cycle.ioca is qualelia.Inspectra.InspectraCycleProfile: return new iommg(this, cycle, typeof(qualelia.Client.InspectraCycleTeachControl));
            case iocals masterFan when masterFan.ioca is qualelia.Inspectra.InspectraMasterFanProfile: return new iommg(this, masterFan, typeof(qualelia.Client.InspectraTeachModuleControl));
            case iocals fan when fan.ioca is qualelia.Inspectra.InspectraFanDiagProfile: return new iommg(this, fan, typeof(qualelia.Client.InspectraFanDiagControl));
            case iocals order when order.ioca is qualelia.Inspectra.COrderTransformationProfile: return new iommg(this, order, typeof(qualelia.Client.OrderTransformationControl));
            case iocals licensed when licensed.ioca is qualelia.Inspectra.InspectraProfileBaseLicensed: return new iommg(this, licensed, typeof(qualelia.Client.InspectraLicensedProfileControl));
            // Inspectra spectrum (FPGA filled profile) modules: the Inspectra page with the Inspectra diagnostics tab.
            case iocals spectrum when spectrum.ioca is iocafq: return new iommg(this, spectrum, typeof(iomaqj));
            // Inspectra orbit modules: the page whose "Configure profiles" opens the orbit profile editor.
            case iocals orbit when orbit.ioca is iocagd: return new iommg(this, orbit, typeof(InspectraOrbitModuleControl));
            // DP request modules (ModuleType.DeviceRequest, made as ioctb): the request page with the DP inspector on its Diagnostics tab.
            case iocals dp when dp.ioca is ioctb: return new iommg(this, dp, typeof(DPL2BS7ReqModuleControl));
            // A DP master's S7 request module (ModuleType.DpmsS7Request, made as iocsn): the DP master's S7 request page with its
            // Diagnostics tab, cached under its name DpmsS7RequestModuleControl (the S7 address book page looks for it there).
            case iocals dpmsS7 when dpmsS7.ioca is iocsn: return new iommh(this, dpmsS7, typeof(qualelia.Client.DpmsS7RequestModuleControl));
            // S7 analyzer modules (ModuleType.moduleTypeS7Analyzer, S7Driver, S7GenericTrigger, S7S5Analyzer): the S7 analyzer module page with its connection tabs.
            case iocals s7Analyzer when s7Analyzer.ioca is IOConfigurationAnalogS7: return new iommg(this, s7Analyzer, typeof(qualelia.Client.IoManager.S7Analyzer.S7AnalyzerModuleControl));
            // S7 request modules (ModuleType.S7Ana, made as S7AnaModule): the request page with the connection page of its S7 connection.
            case iocals s7Ana when s7Ana.ioca is S7AnaModule: return new iommg(this, s7Ana, typeof(iomik));
            case iocals logix when logix.ioca is iocaji: return new iommg(this, logix, typeof(qualelia.iomafi));
            // OPC UA client and loggers modules: the page with the connection tab and the address space browser.
            case iocals opcUaClient when opcUaClient.ioca is iocanq: return new iommg(this, opcUaClient, typeof(iomann));
            // PVI modules: the readable PVI module page (its Connection and Diagnostics tabs, its "Select symbols" opening the
            // PVI browser on the CPU's address book).
            case iocals pvi when pvi.ioca is iocaxh: return new iommg(this, pvi, typeof(qualelia.Module.Vdaq.PVIXplorerModuleControl));
            // Text creator modules (ModuleType.TextCreator): the text creator page with its preview of the composed text.
            case iocals textCreator when textCreator.ioca is qualelia.Client.IoManager.TextCreator.TextCreatorConfigData: return new iommg(this, textCreator, typeof(qualelia.Client.IoManager.TextCreator.TextCreatorModule));
            // Text splitter modules: the page that shows the received text and splits it into the signals.
            case iocals text when text.ioca is iocbgz: return new iommg(this, text, typeof(iomfj));
            // TCP/IP modules (the Dig512 and generic kinds, or any module on an S7 TCP/IP interface): iomml picks their TCP/IP page.
            case iocals tcpIp when tcpIp.ioca is iocalg or iocbfu || tcpIp.ioch?.iocax.iokf == PcInterfaceType.S7TcpIp: return new iomml(this, tcpIp);
            // Modules of a CP1616 (PROFINET controller) interface: the page with the live values of the controller's variable slots.
            case iocals cpn when cpn.ioch?.iocax.iokf == PcInterfaceType.CP1616: return new iommg(this, cpn, typeof(CpnControllerVariablesControl));
            // Modules on a generic UDP interface: the generic UDP module page (the UDP presenter's page), the Padu16M page for a Padu16M.
            case iocals genUdp when genUdp.ioch?.iocax.iokf == PcInterfaceType.GenUdp:
                return new iommg(this, genUdp, genUdp.ioca is iocxw ? typeof(qualelia.Client.IoManager.GenUdp.Padu16MModuleControl) : typeof(qualelia.Client.IoManager.GenUdp.GenUdpModuleControl));
            // Si-Link (RT6233) modules: the device page that keeps the address and type of their non-data rows read-only.
            case iocals siLink when siLink.ioca?.iojn == ModuleType.RT6233: return new iommg(this, siLink, typeof(SiLinkDeviceControl));
            // RT6214 and RT6227 modules: the readable PADU-SIT device page, whose diagnostics tab shows their extended values.
            case iocals rt when rt.ioca?.iojn is ModuleType.RT6214 or ModuleType.RT6227: return new iommg(this, rt, typeof(global::PaduSitDeviceControl));
            // PcLink symbol modules: the page whose "Select symbols" opens the PcLink symbol browser on the module's host and network.
            case iocals pcLink when pcLink.ioca is iocarq: return new iommg(this, pcLink, typeof(qualelia.Client.IoManager.PcLinkSymbolModuleControl));
            // Other modules of a PcLink interface: the PcLink module page, its data transfer grid (iombw) on the digital page.
            case iocals pcLinkModule when pcLinkModule.ioch?.iocax.iokf == PcInterfaceType.PcLink: return new iommg(this, pcLinkModule, typeof(qualelia.Manager.iomve));
            // Modules of a fibre-optic interface (Fox32Net, DR16): the module page (name, enabled, sync source, status of its links) on its first link, the link page (speed, format, partner id) on the others.
            case iocals fox when fox.ioch?.iocax.iokf is PcInterfaceType.Fox32Net or PcInterfaceType.DR16: return new iommg(this, fox, fox == fox.ioca.Links[0] ? typeof(qualelia.Client.Fox32ModuleControl) : typeof(qualelia.Client.Fox32LinkControl));
            // Modules of a MicroSigma UDP interface: the MicroSigma module page, whose signal grids take signals dropped from the MicroSigma signal browser.
            case iocals microSigma when microSigma.ioch?.iocax.iokf == PcInterfaceType.MicroSigmaUdp: return new iommg(this, microSigma, typeof(qualelia.Client.IoManager.Hitachi.MicroSigmaUdpModuleControl));
            // scanCONTROL laser scanner modules: the control module page with the scanner's link on its Connection tab.
            case iocals scanControl when scanControl.ioca is CScanControlModule: return new iommg(this, scanControl, typeof(qualelia.Plugins.ScanControlModuleControl));
            // Modules of an S7 protocol interface (the real-time interface of the S7 driver): the module page with the Diagnostics tab of its S7 requests.
            case iocals s7Protocol when s7Protocol.ioch?.iocax.iokf == PcInterfaceType.S7_Protocol: return new iommg(this, s7Protocol, typeof(qualelia.DiagnosticPages.S7RequestModuleControl));
            // MMS modules: the page with the connection tab, the diagnostics tab and the MMS symbol browser.
            case iocals mms when mms.ioca is ioclo: return new iommg(this, mms, typeof(MmsModuleControl));
            // Melsec modules: the page with the connection tab, the diagnostics tab and the operand browser ("Add operands").
            case iocals melsec when melsec.ioca is iocakb: return new iommg(this, melsec, typeof(iomafa));
            // PQU spectrum sub-modules (ModuleType.PQUSpectrum, made as iocawo): the spectrum page (its analog signals, the enabled ones, several selectable).
            case iocals pquSpectrum when pquSpectrum.ioca is iocawo: return new iommg(this, pquSpectrum, typeof(qualelia.Client.PQUSpectrumSubModuleControl));
            // PADU-SIT CPU sub-modules (ModuleType.CPU_FDA, made as iocavx): the PADU-SIT CPU page with its status tab.
            case iocals paduSitCpu when paduSitCpu.ioca is iocavx: return new iomPaduSitCpuNode(this, paduSitCpu);
            // PQU modules: the PQU page (its channel grid, the settings with their PQU editors).
            case iocals pqu when pqu.ioca is iocawm: return new iommg(this, pqu, typeof(qualelia.Client.IoManager.iomgd));
            // the AN-X device's page (its address, address book, writing its block configuration), as its presenter in TreeViewPresenters.cs makes it
            case iocals anx when anx.ioca is iocoi: return new iommg(this, anx, typeof(qualelia.Plugins.AnxDeviceControl));
            // MMC modules: the page whose "Select symbols" link and Symbol cells open the MMC symbol browser.
            case iocals mmc when mmc.ioca?.iojn == ModuleType.Mmc: return new iommg(this, mmc, typeof(qualelia.Controls.MmcModuleControl));
            // an EtherNet/IP device's page (iomara: the module page with the device's sniffer diagnostics tab)
            case iocals enip when enip.ioca is iocem: return new iommg(this, enip, typeof(iomara));
            // Audio modules (AudioConfiguration): the audio module page, with the device and channels on its Connection tab.
            case iocals audio when audio.ioca is AudioConfiguration: return new iommg(this, audio, typeof(iomamc));
            // MQTT modules (iocmf): the MQTT module page, with the broker settings on its Connection tab (MqttLinkControl) and the Diagnostics tab.
            case iocals mqtt when mqtt.ioca is iocmf: return new iommg(this, mqtt, typeof(MqttModuleControl));
            // Gocator modules (iocaaq): the Gocator module page, with the sensors, their test, alignment and profiles on its Connection tab (GocatorConnControl).
            case iocals gocator when gocator.ioca is iocaaq: return new iommg(this, gocator, typeof(GocatorModuleControl));
            // Machine vision modules (qualeliaMachineVisionModuleConfig): the module page with the server, program and exchange module on its process tab.
            case iocals mv when mv.ioca is qualeliaMachineVisionModuleConfig: return new iommh(this, mv, typeof(qualeliaMachineVisionModuleControl), true);
            // Screen capture modules (ModuleType.ScreenCam): the module page whose value requests are screen capture requests.
            case iocals screen when screen.ioca?.iojn == ModuleType.ScreenCam: return new iommg(this, screen, typeof(qualeliaCaptureScreenCamModuleControl));
            // Sigmatek modules (SigmatekModule): the Sigmatek module page with the controller's address on its Connection tab and the diagnostics tab.
            case iocals sigmatek when sigmatek.ioca is SigmatekModule: return new iommg(this, sigmatek, typeof(iomxt));
            // The qualelia clock: its module page with the clock diagnose tab.
            case iocals clock when clock.ioca is qualelia.Modules.ClockDevice: return new iommg(this, clock, typeof(qualelia.Modules.qualeliaClockModuleControl));
            // an HPCi data module: its CPU's data interfaces and interface statistics
            case iocals hpciData when hpciData.ioca?.iojn == ModuleType.HPCiData: return new iommg(this, hpciData, typeof(qualelia.Client.IoManager.HPCi.HPCiDataModuleControl));
            // A Raytek pyrometer: its device page with the connection tab.
            case iocals raytek when raytek.ioca is qualelia.Client.IoManager.RaytekDevice: return new iommg(this, raytek, typeof(qualelia.Client.IoManager.RaytekPropertiesControl));
            // A trigger module (iocbje): the trigger module page, whose "Edit triggers" link opens the trigger expression editor on its Digital tab's triggers.
            case iocals trigger when trigger.ioca is iocbje: return new iommg(this, trigger, typeof(qualelia.Controls.TriggerModuleControl));
            // a lookup table module: the lookup module page (its table name and the key signals of its signals)
            case iocals lookup when lookup.ioca is ModuleLookup: return new iommg(this, lookup, typeof(qualelia.Client.LookupModuleControl));
            // a parameter set module: the parameter set module page (its profile and the dialog of the profile's sets)
            case iocals parameterSet when parameterSet.ioca is qualelia.Data.ParameterSetModuleControlData: return new iommg(this, parameterSet, typeof(qualelia.Controls.ParameterSetModuleControl));
            // A TCNet station read raw: the TCNet raw module page (scan block, raw channels).
            case iocals tcNetRaw when tcNetRaw.ioca is CTCNetStationRoModule: return new iommg(this, tcNetRaw, typeof(qualelia.IO.TCPUDP.TCNetRawModuleControl));
            // A TCnet symbol module: the TCnet symbol module page, whose "Select symbols" link and Symbol cells open its symbol picker.
            case iocals tcNetSym when tcNetSym.ioca is TCNetSymModule: return new iommg(this, tcNetSym, typeof(qualelia.Client.TCNetSymModuleControl));
            // An FM458/TDC reply module (ModuleType.FM458Reply/FM458V2Reply): the FM458 request module page, its CPU and slave on its Connection tab, its "Edit FM458 symbols" link opening the TDC symbol editor.
            case iocals fm458 when fm458.ioca is qualeliaIoConfig.FM458RequestModuleConfigData: return new iommg(this, fm458, typeof(qualelia.Plugins.FM458RequestModuleControl));
            // A Simadyn data module: its signal pages (the Simadyn data module page shows no module tab).
            case iocals sdData when sdData.ioca?.iojn == ModuleType.SimadynData: return new iommg(this, sdData, typeof(qualelia.Client.IoManager.Simadyn.SDDataModuleControl));
            // An X-Pact advanced data module: its input and output data pages.
            case iocals xpAdvData when xpAdvData.ioca?.iojn == ModuleType.XPAdvData: return new iommg(this, xpAdvData, typeof(qualelia.Client.IoManager.XPAdv.XPAdvDataModuleControl));
            // A PLC-5 / SLC 500 module: the PLC-5 module page of its controller kind, whose "Select operands" link and Address cells open the PLC-5 address form.
            case iocals abPlc when abPlc.ioca is CAbPlcModule: return new iomAbPlcNode(this, abPlc);
            // An IEPE module opens the IEPE page, a PADU-SIT sub-module the PADU-SIT page with its reset tab, a PADU-S4X
            // SIT diagnose module the PADU-SIT page with its frequency tab, a PADU-S4X UCO module the UCO page.
            case iocals iepe when iepe.ioca is iocapl: return new iommg(this, iepe, typeof(qualelia.Client.IoManager.IepeModuleControl));
            case iocals sit when sit.ioca is iocapd: return new iommg(this, sit, typeof(qualelia.Client.IoManager.PaduSitSubModuleWithResetControl));
            case iocals sitDiag when sitDiag.ioca?.iojn is ModuleType.PaduS4XSitC81Ch16Diag or ModuleType.PaduS431I01Diag: return new iommg(this, sitDiag, typeof(qualelia.Client.IoManager.PaduSitSubModuleWithFreqControl));
            case iocals uco when uco.ioca?.iojn == ModuleType.PaduS4XUcoDiag: return new iommg(this, uco, typeof(qualelia.Client.IoManager.UcoModuleControl));
            // A Simadyn request module: the Simadyn request module page, whose "Select symbols" link and Symbol cells open its symbol dialog.
            case iocals sdRequest when sdRequest.ioca is CSDRequestModule: return new iomSDRequestNode(this, sdRequest);
            // An HPCi request module: the HPCi module page in request mode, whose "Select symbols" link and Symbol cells open the HPCi symbol browser.
            case iocals hpciRequest when hpciRequest.ioca is iocabo: return new iomHPCiRequestNode(this, hpciRequest);
            // A Simotion module: the Simotion module page, whose "Select symbols" link and Symbol cells open its add symbols dialog on the module's address book.
            case iocals simotion when simotion.ioca is IoModuleSimotion: return new iommg(this, simotion, typeof(qualelia.IoManager.Forms.SimotionModuleControl));
            // a SIMOLINK module's page (TreeViewPresenters' SimolinkPresenter makes it): its settings, links and signals, and the upload of its nodes
            case iocals simolink when simolink.ioca?.iojn == ModuleType.Simolink: return new iommg(this, simolink, typeof(qualelia.DiagnosticPages.SimolinkModuleControl));
            // a DPMS module's device page (its address and redundancy mode, diagnostics, the PROFIBUS browser a slave tile of its buses' DPMS bus page opens)
            case iocals dpms when dpms.ioca is DpmsModule: return new iommg(this, dpms, typeof(qualelia.ServerConfig.DpmsDeviceControl));
            // a stand-alone FLEX unit's page (ModuleBase.cs's GenericFlexModuleControl makes it): its signals as the device lists them, its passport, the read of its configuration
            case iocals flex when flex.ioca?.iojn == ModuleType.iQ550Isolated: return new iommg(this, flex, typeof(qualelia.Module.Common.Front.FlexGeneric.FlexGenericModuleControl));
            // an SM flex module's page: its signals at addresses of the board's memory, their values, and the board's diagnostics
            case iocals smFlex when smFlex.ioca is SMFlexModule: return new iommg(this, smFlex, typeof(qualelia.Client.IoManager.SMFlexModuleControl));
            // a SINAMICS drive module's page: the drive's connection, its signals (drive parameters, added by the page's add form) and diagnostics
            case iocals sinamics when sinamics.ioca is SinamicsModule: return new iommg(this, sinamics, typeof(qualelia.Controls.SinamicsModuleControl));
            // an empty slot (a module of type None): the page ioMMG.cs chooses, its FOB link placeholder page as a page of the window's panel
            case iocals emptySlot when emptySlot.ioca?.iojn == ModuleType.None: return new iomEmptySlotNode(this, emptySlot);
            case iocals slot: return new iommg(this, slot);
            default: return new iomls(this, item);
        }
    }

    /// <summary>
    /// Builds the tree of a hardware view (iomb, iome) anew: a node for each card of the
    /// configuration that the view shows, with its modules and add entries (iomas).
    /// </summary>
    private void iomap()
    {
        apc.ClearSelection();
        apc.Nodes.Clear();
        if (apr == null)
            return;
        foreach (iocarg card in apr.iocd)
            iomas(card, apc.Nodes.Count);
        // The configuration's own entries follow the cards: its general page (with the add-interface
        // menu), its address books (found by their key: iomhn, iomho("Addressbooks")), SNMP, protection; the OPC UA server below the general entry.
        Node general = iomConfigNode("General", new qualelia.Client.IoManager.GeneralNodeHandler(this, apr));
        // the OPC server's node (marked off while the server is off) and the OPC UA server's hang below the general node, as in the readable configuration dialog
        Node opcServer = new Node(global::iomf.ioma("OPCServer"), 98) { Key = "OPCServer", Tag = new ConfigNodeTag(this, new qualelia.Client.IoManager.OpcServerNodeHandler(this, apr)) };
        general.Nodes.Add(opcServer);
        iombv(opcServer, apr.OPCServer.Enabled);
        general.Nodes.Add(new Node(global::iomf.ioma("OpcUaServer"), 98) { Key = "OpcUaServer", Tag = new ConfigNodeTag(this, new qualelia.Client.IoManager.OpcUaServerNodeHandler(this, apr)) });
        iomConfigNode("Addressbooks", new qualelia.Client.IoManager.AddressbooksNodeHandler(this, apr));
        iomConfigNode("SNMP", new qualelia.Client.IoManager.SnmpNodeHandler(this, apr));
        // the time synchronisation of the acquisition (its sources, the PTP master, the qualelia clock)
        iomConfigNode("TimeSync", new qualelia.Client.IoManager.TimeSyncNodeHandler(this, apr));
        iomConfigNode("Protection", new qualelia.Client.IoManager.ProtectionNodeHandler(this, apr));
        // whether remote clients may change the configuration
        iomConfigNode("RemoteConfig", new qualelia.Client.IoManager.RemoteConfigNodeHandler(this, apr.RemoteConfig));
        // the multi-station page; its node is marked off while the station runs alone
        iombv(iomConfigNode("MS_Multistation", new qualelia.Client.IoManager.MultiStationNodeHandler(this, apr)), apr.iocbe.multistationmode != MultiStationMode.standalone);
    }

    private Node iomConfigNode(string key, qualelia.Client.IoManager.ConfigNodeHandler handler)
    {
        Node node = new Node(global::iomf.ioma(key), 98) { Key = key, Tag = new ConfigNodeTag(this, handler) };
        apc.Nodes.Add(node);
        return node;
    }

    // The rest of the short names are the window's readable members of PdaForm.cs.
    private void iombx(Node node, bool updateImages, bool select) => UpdateConfigUI(node, updateImages, select);
    private bool iombz(object item) => OpenSignalId(item);
    private Node iomca(NodeCollection nodes, object item) => GetChildNode(nodes, item);
    private Node iomcd(iocix chain, Node parent) => GetNodeByChain(chain, parent);
    private Node iomcg(string[] path, int index, NodeCollection nodes) => GetNodeByPath(path, index, nodes);
    internal void iomch(iocalv module) => OpenLink(module);
    // A link page that changed only its own link, with no device (the FobD link page's mirror mode), passes null: no node to rebuild.
    internal void iomci(iocarf device, bool keepSelection) { if (device != null) UpdateAssembly(device, keepSelection); }
    internal void iomcj(iocarg assembly, bool keepSelection) => UpdateAssembly(assembly, keepSelection);
    internal void iomck(iocarg assembly) => UpdateAssembly(assembly);
    internal void iomcl() => UpdateAllIos();
    internal void iomcn(iocalv module) => SelectLinks(module);
    private void iomco(iocalv module, iocals link) => SelectLink(module, link);
    internal void iomcr(iocarf device) => OpenDevice(device);
    private void iomcs(iocarg assembly) => OpenAssembly(assembly);
    private void iomct(iocbgp terminal) => UpdateDigital(terminal);
    private void iomcv(object sender, System.Windows.Forms.DragEventArgs e) => OnDragOver(sender, e);
    private void iomcw(object sender, System.Windows.Forms.DragEventArgs e) => OnDragDrop(sender, e);
    // After the selected node's page is shown, the window hands it the diagnose provider (iomhs), as the panel's page switch
    // expects (PanelHW.SetPanel: the page's object is set first, since handing the provider triggers its requests).
    private void iomcx(TreeControl tree, NodeEventArgs e) { OnMouseDownNoteEvent(tree, e); if (apc.SelectedNode == e.Node) iomhs(); }
    private void iomda(TreeControl tree, StartDragEventArgs e) => OnStartNodeDrag(tree, e);
}
