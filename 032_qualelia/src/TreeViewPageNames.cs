// The module pages the presenters of TreeViewPresenters.cs create, under the names they use, joined to the built pages that
// are the same page: by the page's own Name (the name it is cached and found under), else the page the built window shows
// for that kind of module.
// Same Name or the readable page of another namespace:
global using AbControl = qualelia.Controls.Plc5ModuleControl;                         // the PLC-5 / SLC 500 page, made for the PLC kind
global using HpciModuleControl = iomvt;                                                 // the HPCi module page (lite or request mode)
global using HpciDataModuleControl = qualelia.Client.IoManager.HPCi.HPCiDataModuleControl;
global using HpciControllerControl = qualelia.HD.PlugIn.iomvm;                          // Name "HPCiControllerControl"
global using HpciCpuControl = qualelia.Client.iomvp;                                    // Name "HPCiCPUControl"
global using MMCModuleControl = qualelia.Controls.MmcModuleControl;
global using XPactConfigurationControl = qualelia.iomtw;                                // Name "XPactConfigurationControl"
global using XPactModuleControl = iomtz;                                                // Name "XPactModuleControl"
global using XPActAdvModuleControl = iomtq;                                             // Name "XPAdvModuleControl"
global using XPAdvDataModuleControl = qualelia.Client.IoManager.XPAdv.XPAdvDataModuleControl;
global using DpmsGenericModuleControl = qualelia.Data.SlavesGenericModuleControl;       // Name "DpmsGenericModuleControl"
global using M1RequestModuleControl = AudioDeviceConfigurationModule;                   // Name "M1RequestModuleControl"
global using qualeliaCaptureModuleControl = iomyg;                                      // Name "qualeliaCaptureModuleControl"
global using AlyzModuleControl = qualelia.Client.IoManager.S7Analyzer.S7AnalyzerModuleControl; // cached as "S7AnalyzerModuleControl", its Name
global using SDRequestModuleControl = jallaNex.SDRequestModuleControl;
global using SimolinkModuleControl = qualelia.DiagnosticPages.SimolinkModuleControl;
global using S7RequestModuleControl = qualelia.DiagnosticPages.S7RequestModuleControl;
global using FM458RequestModuleControl = qualelia.Plugins.FM458RequestModuleControl;
global using AnxDeviceControl = qualelia.Plugins.AnxDeviceControl;
global using DpmsDeviceControl = qualelia.ServerConfig.DpmsDeviceControl;
// The page the built window shows for that kind of module, or the built page made for it that nothing else opens:
global using PcLinkModuleControl = qualelia.Manager.iomve;                             // the PcLink module page
global using EthernetIPModuleControl = iomaqz;                                          // the EtherNet/IP module page answering the connection path requests
global using CP1616ModuleControl = CpnControllerVariablesControl;                        // the CP1616 (PROFINET controller) module page
global using AlzyDiagModuleControl = iomadx;                                            // the S7 analyzer diagnostics module page
global using ModbusSlaveModuleControl = iomux;                                          // the Modbus page of slave number, register and coil
global using WagoPMMTerminalControl = qualelia.Client.IoManager.WagoModuleControl;   // the WAGO terminal page the built window shows terminals on
global using RMDig512ModuleControl = iomwk;                                             // the DIG512 page (connector signals, "dummy" placeholders)
global using PcLinkDig512ModuleControl = iomwk;
global using S7Request512ModuleControl = iomwk;
global using DpmsS7RequestDig512ModuleControl = iomwk;
// Kinds with no page of their own: the generic module page (iomjl, the window's "GenericModuleControl").
global using ReflMemModuleControl = iomjl;
global using SDLiteModuleControl = iomjl;
global using S7RequestUdpModuleControl = iomjl;
global using S7RequestUdpDecoderModuleControl = iomjl;
global using PNS7RequestDecoderModuleControl = iomjl;
global using PlaybackDecoderModuleControl = iomjl;
global using DpDiagModuleControl = iomjl;
global using CloudModuleControl = iomjl;
global using XPactDataModuleControl = iomjl;
global using WagoPMMSubModuleControl = iomjl;
