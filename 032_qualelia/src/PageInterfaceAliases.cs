// Readable names the pages give to the window's page interfaces: a page of the configuration
// (loaded with its object, storing the edits back) is an iomid, a page receiving diagnose answers an
// iomih. Each page maps its own member names onto them in a partial piece beside it.
global using IIoConfigurationControl = iomid;
global using ISettingsProvider = iomid;
global using IDiagnoseReceiver = iomih;
// The IEC 61850 analyzer interface page: IoConfigSet/CopyToIoConfig and OnOpen/OnGetResponse.
global using IIec61850Interface = iomid;
global using IDiagnoseListener = iomih;
// The interface pages' name for a page of the configuration (OpcClientInterfaceControl: CreateInterface/UpdateRdData).
global using IInterfaceControl = iomid;
// The multi-station page: SetObject/SaveObject and SetDiagPort/ProcessDiagnoseResult.
global using iIoMngrConfObject = iomid;
global using iIoMngrDiagObject = iomih;
