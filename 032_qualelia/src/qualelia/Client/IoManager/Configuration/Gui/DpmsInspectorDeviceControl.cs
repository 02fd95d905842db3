/*
 * Displays status for one device, chosen by a string id, on a device tab plus a hex tab that hosts
 * a hex editor. SetImageList supplies the shared global object, and Update feeds in the id,
 * caption and icon. The status read and the button handlers each get the diagnose provider from
 * IoManagerDllHelper and turn the stored id into a global id before sending a command. Until
 * SetImageList has run, `_global` is null, so Update hides the firmware, factory and bus reset
 * buttons.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using qualelia.Client.IoManager.Dpms;
using qualelia.Utility;
using cytaRio.Shared.Gui.Controls;

namespace qualelia.Client.IoManager.Configuration.Gui
{
  public partial class DpmsInspectorDeviceControl : UserControl, IDpmsInspectorDeviceControl
  {
    /// <summary>
    /// Id from the most recent Update call; every provider command converts it with
    /// DpmsHelpers.GetGlobalId.
    /// </summary>
    private string _lastDeviceID;
    private DpmsInspectorGlobal _global;
    private string[] _liceseIds;
    private Tuple<uint, string>[] _modeStringTable;
    private string _modeStringTableMax;
    /// <summary>
    /// Hex editor on tabHex that views `_buffer`, which is sized to one LicensInfoDataBase.
    /// </summary>
    private DpmsHexEdit _hexEdit;
    private byte[] _buffer;

    public DpmsInspectorDeviceControl()
    {
      InitializeComponent();
      TabControlStyle.Style(tabControl1);
      // Must follow InitializeComponent, because InitHexEdit reads `tabHex.Height` and adds the
      // editor to `tabHex`.
      InitHexEdit();

      _liceseIds = new[]
        {
          LocalizedStrings.Get("LicRedundancy"),
          LocalizedStrings.Get("LicMirror"),
          LocalizedStrings.Get("LicSimulation"),
          LocalizedStrings.Get("LicMapping")
        };

      _modeStringTable = new[]
                     {
                       new Tuple<uint, string>(1u, LocalizedStrings.Get("DPMode_DP64")),
                       new Tuple<uint, string>(2u, LocalizedStrings.Get("DPMode_Simulation")),
                       new Tuple<uint, string>(4u, LocalizedStrings.Get("DPMode_Mapping")),
                       new Tuple<uint, string>(16u, LocalizedStrings.Get("DPMode_Sniffer")),
                       new Tuple<uint, string>(80u, LocalizedStrings.Get("DPMode_Mirror")),
                       new Tuple<uint, string>(144u, LocalizedStrings.Get("DPMode_FastP2P")),
                     };

      _modeStringTableMax = LocalizedStrings.Get("DPMode_Redundancy");
    }

    private bool RedundancySupported
    {
      get { return _global != null && _global.DpmsApi != null && _global.DpmsApi.DpmsIsAvailable; }
    }

    public void SetImageList(DpmsInspectorGlobal global)
    {
      tabControl1.ImageList = global.ImageList;
      _global = global;
    }

    public void Update(string caption, int imageIndex, SelectPageStatus status, string id, string hex)
    {
      // Runs only when the id differs, so repeated updates for the same device keep the version
      // fields.
      if (_lastDeviceID != id)
      {
        // clear device info to avoid reading from wrong device
        TBHelper.Update(tbHwVer, "");
        TBHelper.Update(tbFwVer, "");
        TBHelper.Update(tbDiagVer, "");
        _lastDeviceID = id;
      }

      deviceTab.Title = caption;
      deviceTab.ImageIndex = imageIndex;

      // Same test as RedundancySupported; the firmware and factory handlers dereference
      // `_global.DpmsApi`, so they are shown only when it is non-null.
      bool anyEnabled = _global != null && _global.DpmsApi != null && _global.DpmsApi.DpmsIsAvailable;
      btFactory.Visible = btFirmware.Visible = anyEnabled;

      // bus reset handling
      bool showReset = anyEnabled && ModifierKeys.HasFlag(Keys.Shift);
      btResetBus1.Visible = btResetBus0.Visible = showReset;
    }

    private void InitData()
    {
      string[] m = null;

      var dpmsDeviceProvider = IoManagerDllHelper.GetManager(false) as IDiagnoseProvider3;

      if (dpmsDeviceProvider != null)
      {
        var request = new DiagnoseRequest
        {
          RequestType = DiagnoseRequestType.DiagnoseRequestGetExtendedDeviceStatus
        };
        request.Id = DpmsHelpers.GetGlobalId(_lastDeviceID, DpDiagDeviceType.DP, dpmsDeviceProvider);

        m = dpmsDeviceProvider.DoCommandEx(DiagCommandType.DiagCommandGetDpmsStatus, 
          request) as string[];
      }

      // The first three entries are shown as hardware, firmware and diagnose versions; a shorter
      // or null reply clears them.
      if (m != null && m.Length >= 3)
      {
        if (RedundancySupported)
        {
          // With redundancy support, a leading "DP_" is removed, e.g. "DP_1.4" becomes "1.4".
          if (m[0].StartsWith("DP_"))
          {
            m[0] = m[0].Substring(3);
          }
          if (m[1].StartsWith("DP_"))
          {
            m[1] = m[1].Substring(3);
          }
          TBHelper.Update(tbName, "");
          TBHelper.Update(tbAltName, "");
        }
        else
        {
          // The name is built from the optional fourth entry: m[3] = "2" gives "dpms_2", and a
          // three-entry reply gives "dpms_".
          TBHelper.Update(tbName, "dpms_" + (m.Length > 3 ? m[3] : ""));
          TBHelper.Update(tbAltName, "");
        }

        TBHelper.Update(tbHwVer, m[0]);
        TBHelper.Update(tbFwVer, m[1]);
        TBHelper.Update(tbDiagVer, m[2]);
        // Connect stays enabled only while no status could be read.
        btConnect.Enabled = false;
      }
      else
      {
        TBHelper.Update(tbHwVer, "");
        TBHelper.Update(tbFwVer, "");
        TBHelper.Update(tbDiagVer, "");
        btConnect.Enabled = true;
      }
    }

    unsafe private void InitHexEdit()
    {
      // `unsafe` is needed for sizeof on the LicensInfoDataBase struct.
      _buffer = new byte[sizeof(LicensInfoDataBase)];
      _hexEdit = new DpmsHexEdit();
      _hexEdit.Location = new Point(0, 3);
      // Offset 3 and height minus 6 leave a 3-pixel margin above and below; anchoring to top and
      // bottom only keeps the width fixed.
      _hexEdit.Height = tabHex.Height - 6;
      _hexEdit.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
      _hexEdit.SetBuffer(_buffer);
      tabHex.Controls.Add(_hexEdit);
      tabHex.Resize += TabHiddenDataOnResize;
    }

    private void TabHiddenDataOnResize(object sender, EventArgs eventArgs)
    {
      if (_hexEdit == null)
        return;
      // Centres the editor horizontally: a tab 400 wide and an editor 300 wide give x = 50.
      _hexEdit.Location = new Point((tabHex.Width - _hexEdit.Width) / 2, 3);
      _hexEdit.Height = tabHex.Height - 6;
    }

    private void btConnect_Click(object sender, EventArgs e)
    {
      var dpmsDeviceProvider = IoManagerDllHelper.GetManager(false) as IDiagnoseProvider3;

      if (dpmsDeviceProvider != null)
      {
        try
        {
          using (new WaitCursor())
          {
            var s = dpmsDeviceProvider.DoCommandEx(DiagCommandType.DiagCommandGetDpmsModeNameTable, 
              DpmsHelpers.GetGlobalId(_lastDeviceID, DpDiagDeviceType.DP, dpmsDeviceProvider)) as string;

            // Only a non-empty string reply is shown; an exception from the provider is reported
            // in a message box instead.
            if (!string.IsNullOrEmpty(s))
            {
              MessageBox.Show(s);
            }
          }
        }
        catch (Exception ex)
        {
          MessageBox.Show(ex.Message);
        }
      }
    }

    private void btFactory_Click(object sender, EventArgs e)
    {
      var dlg = new DpmsFirmwareDialog(_global.DpmsApi.DpmsInterface);
      dlg.DoUpload();
    }


    private void btFirmware_Click(object sender, EventArgs e)
    {
      var dlg = new DpmsFirmwareDialog(_global.DpmsApi.DpmsInterface);
      dlg.ShowSelect();
    }

    private void btResetBus_Click(object sender, EventArgs e)
    {
      var dpmsDeviceProvider = IoManagerDllHelper.GetManager(false) as IDiagnoseProvider3;
      if (dpmsDeviceProvider != null)
      {
        try
        {
          using (new WaitCursor())
          {
            // Both reset buttons share this handler; the payload is the global id and then the bus
            // index, 0 for btResetBus0 and 1 otherwise.
            int[] m =
              {
                DpmsHelpers.GetGlobalId(_lastDeviceID, DpDiagDeviceType.DP, dpmsDeviceProvider),
                (sender == btResetBus0 ? 0 : 1) // index
              };
            dpmsDeviceProvider.DoCommand(DiagCommandType.DiagCommandResetDpmsBusEx, m);
          }
        }
        catch (Exception ex)
        {
          MessageBox.Show(ex.Message);
        }
      }
    }

    private void btAddLicense_Click(object sender, EventArgs e)
    {
      // The installer dialog is shown modally and disposed when it closes.
      using (var dlg = new DpmsExternalLicenseInstaller(_lastDeviceID))
        dlg.ShowDialog(this);
    }
  }
}
