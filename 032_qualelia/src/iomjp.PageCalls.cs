// The main window under the readable names the pages call it by (Master, ClientController,
// ModbusMasterApplication, IoManPropPaneHelpers: ReadableNameAliases.cs).
public partial class iomjp
{
    /// <summary>The views the Wago page switches to when the coupler's connection mode changes.</summary>
    public static class ModuleSelection
    {
        public const cp Io750 = cp.iome;
        public const cp Io750_609 = cp.iomb;
    }

    public void ChangeWorkingModule(iocarf device, bool keepSelection) => iomci(device, keepSelection);
    public void ChangeWagoModule(iocalv module) => iomcn(module);
    public void ChangeModuleType(cp view, bool storeCollapsed, bool restoreCollapsed, bool force) => iomu(view, storeCollapsed, restoreCollapsed, force);
    public void SelectMapModule(iocbgp terminal) => iomct(terminal);

    // The diagnose provider of the connected server (iomhb) and a server file shown (iomhy; %serverpath%
    // names the server folder), as the SQL, Modbus master and NetE owner pages call them.
    public qualelia.IDiagnoseProvider GetServerProxy(bool stopIfRunning) => iomhb(stopIfRunning);
    public qualelia.IDiagnoseProvider getDiagDataProvider(bool stopIfRunning) => iomhb(stopIfRunning);
    public qualelia.IDiagnoseProvider GetConfigurationAndDiagnostic(bool stopIfRunning) => iomhb(stopIfRunning);
    public void ShowServerFile(string pathName, string fileName) => iomhy(pathName, fileName);
    public void OpenLog(string pathName, string fileName) => iomhy(pathName, fileName);

    // The COM port page (CSetupApp._Instance): a changed port updates its node in the tree (iomci).
    public static iomjp _Instance => Instance;
    public void OnBoardConfigChanged(iocarf link, bool keepSelection) => iomci(link, keepSelection);
    public qualelia.IDiagnoseProvider GetDiagnosisProvider(bool stopIfRunning) => iomhb(stopIfRunning);

    // The ABB page (iomaoa) manages the address books with its setting for inaccessible operands.
    public void iomhn(bool allowInaccessibleOperands) => ManageAddressBooks(allowInaccessibleOperands);
}
