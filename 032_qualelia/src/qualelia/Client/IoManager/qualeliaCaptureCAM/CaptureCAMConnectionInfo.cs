/*
 * Wraps one capture connection record from the driver diagnostics and turns it into display-ready
 * values: a name, a transport mode, receive counters and a source address. UpdateInfo must be
 * called with each fresh record. It swaps in the stored record and refreshes the cached display
 * name from the IO configuration only when the module number differs. Every getter copes with a
 * missing record by returning zero, false or "?".
 */
using System.ComponentModel;
using System.Drawing.Design;

using qualelia;
using qualelia.Utility;
using qualelia.Manager;
using qualelia.Driver;
using qualelia.IoManager;
using qualelia.Client.IoManager;
using qualelia.UserControls;

namespace qualelia.Client.IoManager.qualeliaCaptureCAM
{
  class CaptureCAMConnectionInfo
  {
    /// <summary>
    /// Latest record passed to UpdateInfo; it is null until the first call or after a null is
    /// passed, and every getter checks for that.
    /// </summary>
    private qualelia.Driver.CCaptureCAMDiag.CCaptureCAMConnection conn;
    /// <summary>
    /// Display name cached from the IO configuration for conn's module; it starts empty and stays
    /// empty when the lookup finds nothing.
    /// </summary>
    private string name;

    public CaptureCAMConnectionInfo()
    {
      this.name = "";
    }

    public void UpdateInfo(qualelia.Driver.CCaptureCAMDiag.CCaptureCAMConnection connection, iocagx ioconfig)
    {
      if (connection != null)
      {
        // The configuration lookup runs only for the first record or when the module number
        // changes, so repeated updates for the same module reuse the cached name. Passing null
        // keeps the name but clears conn, so the next non-null record always triggers a lookup.
        if (conn == null || conn.ModuleNr != connection.ModuleNr)
        {
          iocalv lv = ioconfig.ioca(connection.ModuleNr);
          if (lv != null)
          {
            name = lv.DisplayName;
          }
          else
          {
            name = "";
          }
        }
      }
      conn = connection;
    }

    public bool Connected
    {
      get { return conn != null && conn.Connected != 0; }
    }

    public string Name
    {
      get { return name; }
    }

    private CaptureAppType Application
    {
      get { return conn == null ? 0 : conn.AppType; }
    }

    private bool UDPUsed
    {
      get { return conn == null ? false : !conn.IsTcp; }
    }

    private bool IsInput
    {
      get
      {
        return conn == null || conn.IsInput;
      }
    }

    private bool IsEmpty
    {
      get
      {
        // A record counts as empty when it is null or every checked field holds its default;
        // otherwise it is empty only when an application type is set but the connection flag is
        // zero.
        if (conn != null && (Application != CaptureAppType.CAPP_NONE || conn.RecSourceAddr != 0 || conn.Connected != 0 || conn.ModuleNr != -1))
        {
          return Application != CaptureAppType.CAPP_NONE && conn.Connected == 0;
        }
        return true;
      }
    }

    public string Mode
    {
      get
      {
        if (Connected)
        {
          if (!UDPUsed)
          {
            return "TCP";
          }
          else
          {
            return "UDP";
          }
        }
        // A disconnected or missing record gives "?" rather than a transport name.
        return "?";
      }
    }


    public uint ReceiveMessageCounter
    {
      get { return conn == null ? 0 : conn.RecMessageCounter; }
    }

    public uint ReceiveLengthErrorCounter
    {
      get { return conn == null ? 0 : conn.RecLenErrorCounter; }
    }

    public uint SeqErrorCount
    {
      get { return conn == null ? 0 : conn.RecSeqErrorCounter; }
    }

    public uint LenReceived
    {
      get { return conn == null ? 0 : conn.RecLen; }
    }

    public string SourceIPAddress
    {
      // Connected already guarantees that conn is non-null, so the address is formatted only for a
      // live connection.
      get { return Connected ? qualelia.Utility.TextHelper.PrintIPAddress(conn.RecSourceAddr) : "?"; }
    }

    public qualelia.Driver.CCaptureCAMDiag.CCaptureCAMConnection Exchange
    {
      get { return conn; }
    }

  }
}
