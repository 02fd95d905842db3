using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Utility;

// What the I/O manager's panels expect of the pages and dialogs they host, each worked out from
// the panel that calls it and the classes that implement it.

/// <summary>
/// The Logix connection as its symbol browser sees it (iomafi, the Logix module panel): iorg puts
/// the browsed tags (each with its tree key) into the signal grids, iory asks the server to read the
/// controller's tags again and reports to the callback.
/// </summary>
public interface iomafh
{
    void iorg(List<Pair<iocajb, string>> signals);

    void iory(IQualeliaCallback callback);
}

/// <summary>
/// Detail page of an HPCi controller view (iomvs): adds its own diagnose requests after the CPU
/// status request (iopy) and gets the answers to all of them (iopz).
/// </summary>
public interface iomvr
{
    void iopy(ArrayList requests);

    void iopz(object[] results);
}

/// <summary>
/// Detail page of the MMC navigator (iomwr): adds its diagnose requests after the MMC info request
/// (ioqe) and gets the answers to all of them (ioqf).
/// </summary>
public interface IMmcDiagVeControl
{
    void ioqe(List<DiagnoseRequest> requests);

    void ioqf(object[] results);
}

/// <summary>
/// Link information panel of a fibre optic interface, one per link rate (iomaim picks it): adds the
/// requests for the device's link (iotd) and shows their answers, knowing whether the link is up
/// (iote).
/// </summary>
public interface iomail
{
    void iotd(iocwt device, List<DiagnoseRequest> requests);

    void iote(bool connected, object[] results);
}

/// <summary>
/// Connection page of a module panel (CodesysRequestModuleControl, compare CodesysAnalyzerModuleControl's
/// page): its control (iond), loading the module (ioqx) and storing the edits back (ioqy), read-only
/// state (ioqz), running a diagnose command (iora) and the diagnose requests it adds (ioqv) and
/// their answers (ioqw).
/// </summary>
public interface iomyu
{
    Control iond { get; }

    void ioqx(iocalv module);

    void ioqy();

    void ioqz(bool readOnly);

    void iora(DiagCommandType command, IQualeliaCallback callback = null);

    void ioqv(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int index);

    void ioqw(object[] results);
}

/// <summary>
/// Settings page of a PVI line (PVIConnControl shows the one of the chosen line): reads the line's
/// fields from the PVI configuration (iort), writes them back (ioru), read-only state (iorv).
/// </summary>
public interface iomaaz
{
    void iort(CPVIConfig config);

    void ioru(CPVIConfig config);

    void iorv(bool readOnly);
}

/// <summary>
/// A cached I/O manager control that is told when the MicroSigma address books were loaded again
/// (MicroSigmaAddressbookAccess calls iotc on every such control after a reload).
/// </summary>
public interface iomahr
{
    void iotc();
}
