/*
 * Answers connection-path requests raised through the static iocek.ioca event by adding the ENIP
 * connection paths that join a given origin and target IP. The connection list of one device is
 * fetched through an IDiagnoseProvider3 and cached, and the paths for each IP pair are filtered
 * from it into a second cached list. The constructor subscribes and Dispose unsubscribes, so a
 * disposed instance no longer receives requests.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using qualelia;
using qualelia.Client.IoManager.Dpms;
using qualelia.IoConfiguration;

internal class iomaqz : iomjl
{
  /// <summary>
  /// Measures the age of the cached connection list; it runs from construction and restarts after
  /// each query.
  /// </summary>
  private Stopwatch refreshTimer = new Stopwatch();
  private List<ENIPConnectionInfo> connections;
  private List<iocei> connectionPaths;
  private uint cachedOriginIp;
  private uint cachedTargetIp;
  private string cachedDeviceName;
  /// <summary>
  /// Guards against a request arriving while a query is running; such a request returns without
  /// adding paths.
  /// </summary>
  private bool isQuerying;

  public iomaqz()
  {
    this.refreshTimer.Start();
    this.connections = (List<ENIPConnectionInfo>) null;
    iocek.ioca += new iocej(this.OnConnectionPathsRequested);
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing)
      iocek.ioca -= new iocej(this.OnConnectionPathsRequested);
    base.Dispose(disposing);
  }

  private void OnConnectionPathsRequested(string deviceName, List<iocei> paths, uint originIp, uint targetIp)
  {
    // The list is refetched when missing, older than 5 seconds or for another device. The timer restarts only after a
    // query, so without a provider every request retries.
    if (this.connections == null || this.refreshTimer.Elapsed.TotalSeconds > 5.0 || this.cachedDeviceName != deviceName)
    {
      if (this.isQuerying)
        return;
      this.isQuerying = true;
      // Both caches are emptied before querying, so a failed or missing query leaves no stale
      // paths, and the path list is rebuilt afterwards.
      this.connections = (List<ENIPConnectionInfo>) null;
      this.connectionPaths = (List<iocei>) null;
      IDiagnoseProvider3 diagnoseProvider3 = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
      if (diagnoseProvider3 != null)
      {
        int num = qualelia.ServerConfig.DpmsDeviceControl.GetDeviceDiagIndex(deviceName, DpDiagDeviceType.ENIP, diagnoseProvider3);
        this.connections = diagnoseProvider3.DoCommandEx(DiagCommandType.GetENIPConnections, (object) new DiagnoseRequest(DiagnoseRequestType.ENIPQueryConnectionsRequest, num, 0, 0)) as List<ENIPConnectionInfo>;
        this.cachedDeviceName = deviceName;
        this.refreshTimer.Restart();
      }
      this.isQuerying = false;
    }
    // A null list, including a result that is not a List of ENIPConnectionInfo, adds nothing.
    if (this.connections == null)
      return;
    if (this.connectionPaths == null || (int) this.cachedOriginIp != (int) originIp || (int) this.cachedTargetIp != (int) targetIp)
    {
      this.connectionPaths = new List<iocei>();
      this.cachedOriginIp = originIp;
      this.cachedTargetIp = targetIp;
      foreach (ENIPConnectionInfo connection in this.connections)
      {
        // Connections without a path are skipped; the list is then sorted by iocei's default
        // ordering.
        if (connection.OriginIP == originIp && connection.TargetIP == targetIp && (connection.ConnectionPath != null && connection.ConnectionPath.Length != 0))
          this.connectionPaths.Add(new iocei(connection.ConnectionPath));
      }
      this.connectionPaths.Sort();
    }
    paths.AddRange((IEnumerable<iocei>) this.connectionPaths);
  }
}
