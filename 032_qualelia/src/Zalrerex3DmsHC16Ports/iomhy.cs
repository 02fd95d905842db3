using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace Zalrerex3DmsHC16Ports {
  /// <summary>
  /// Contains control to display diagnostic info of the SiLink module.
  /// </summary>
  public partial class SiLinkDiagControl : UserControl, iomho {
    #region --- private fields/properties ---

    private ioman linkView = null;
    private bool[] usedLinks = null;
    private iocbbq port = null;
    private iocaoz module = null;
    private iomid mainControl;
    private bool resetCounters = false;
    /// <summary>
    /// Maps IP address to state
    /// </summary>
    private Dictionary<string, SiLinkInfo> infos = null;
    /// <summary>
    /// current selected info
    /// </summary>
    private SiLinkInfo currentInfo = null;

    #endregion
    #region --- ctor/dtor ---

    /// <summary>
    /// default ctor for VS designer
    /// </summary>
    public SiLinkDiagControl() : this(null) { }


    /// <summary>
    /// parameter ctor
    /// </summary>
    /// <param name="parent"></param>
    public SiLinkDiagControl(iomid parent) {
      this.InitializeComponent();

      this.mainControl = parent;

      // new control
      int ah = 26;
      int ai = 26;

      SizeF aa = new SizeF(6, 13);
      if (this.AutoScaleDimensions != aa) {
        // Cell size scales with the font ratio against the 6x13 design base; e.g. dimensions of
        // 7x15 give ceil(26*7/6)=31 by ceil(26*15/13)=30.
        ah = (int)Math.Ceiling((double)(ah * (this.AutoScaleDimensions.Width / aa.Width)));
        ai = (int)Math.Ceiling((double)(ai * (this.AutoScaleDimensions.Height / aa.Height)));
      }
      // create after init, so that correct display is taken
      linkView = new ioman(ah, ai, 64);
      linkView.Dock = DockStyle.Fill;
      linkView.ioma += new iomal(this.LinkView_SelectionChanged);
      this.splitContainer1.Panel1.Controls.Add(linkView);
      // Preselects the first link cell, so the station details have a selection before the user
      // clicks.
      linkView.ioma = linkView.ioma.Length > 0 ? linkView.ioma[0] : null;

      usedLinks = new bool[64];

      port = null;
      infos = new Dictionary<string, SiLinkInfo>();
    }

    #endregion
    #region --- methods ---

    /// <summary>
    /// updates the display of link states
    /// </summary>
    /// <param name="data"></param>
    /// <param name="isOnline"></param>
    public void ioma(byte[] data, bool isOnline) {
      // data == link info from ioconfig
      // currentInfo.LinkStates == link info from diag
      // some common part of information
      if (currentInfo != null) {
        // no data from ioConfig, so it can only be link status or actual replaced by diag
        currentInfo.Update(port.UseFlexProtocol, isOnline, data);
        // From here on the diag link states take precedence whenever they are valid; otherwise
        // this is the config array that was just stored.
        data = currentInfo.LinkStates;
      }

      // if no information from ioConfig and not online -> data == null
      // data can never be null when called by timer update while online
      if (data == null) {
        // An all-clear mask shows every link as down, so used links appear in state 0 and unused
        // ones in state 3.
        data = new byte[8];
      }

      for (int i = 0; i < linkView.ioma.Length; i++) {
        var b = linkView.ioma[i];

        b.ioma = (i + 1).ToString();
        b.iomb = null;
        b.iomd = true;

        // check used Device IO
        b.iomc = usedLinks[i];

        // Bit i of the 8-byte mask is bit (i % 8) of byte i / 8, least significant bit first; e.g.
        // link 10 (i = 9) is bit 1 of byte 1. The mask must hold at least 8 bytes or the loop
        // indexes past its end.
        bool isLinkUp = (data[i / 8] & (1 << (i % 8))) != 0;
        // Offline always shows state 3; online, an up link shows 2, and a down link shows 0 only
        // if it is used by the configuration.
        if (!isOnline) {
          b.ioma = 3;
        }
        else {
          if (isLinkUp) {
            b.ioma = 2;
          }
          else {
            if (usedLinks[i]) {
              b.ioma = 0;
            }
            else {
              b.ioma = 3;
            }
          }
        }
        b.iomb = true;
      }
    }

    /// <summary>
    /// Must be called to pass new configuration for the SiLink module
    /// also see <see cref="iomho.ioma"/>.
    /// </summary>
    /// <param name="ioModule"></param>
    public void ioma(iocaoz ioModule) {
      module = ioModule;

      // just use the first port
      if (ioModule.iodr.Count > 0) {
        port = ioModule.iodr[0] as iocbbq;
        var address = port.ioed.IpAddress;
        // One SiLinkInfo is kept per IP address, so switching between modules keeps each module's
        // last diag state and any running request.
        if (!infos.TryGetValue(address, out currentInfo)) {
          currentInfo = new SiLinkInfo(port);
          infos.Add(address, currentInfo);
        }
      }
      else {
        port = null;
        currentInfo = null;
      }

      var newdata = new bool[64];
      foreach (iocbap i in ioModule.iocj(iocahb.Input, true)) {
        iocbbw x = (iocbbw)i;

        if (x.Source != "DoNotDisplay") {
          // The configured link number is 1-based; a value outside 1..64 throws an
          // IndexOutOfRangeException here.
          newdata[x.ioca - 1] = true;
        }
      }
      foreach (iocbao o in ioModule.iocl(iocahb.Input, true)) {
        iocbbx y = (iocbbx)o;

        if (y.Source != "DoNotDisplay") {
          newdata[y.ioca - 1] = true;
        }
      }

      // The used-link array is swapped in whole, so a redraw never sees a half-filled mask.
      usedLinks = newdata;

      if (currentInfo != null) {
        // initialize
        this.ioma(currentInfo.LinkStates, currentInfo.IsOnline);
        this.UpdateDiagInfo(currentInfo.DiagInfo);
      }
    }

    /// <summary>
    /// Return the online data if the data has no been set via <see cref="iomho.ioma"/>.
    /// </summary>
    /// <returns></returns>
    public byte[] ioma(out bool isOnline) {
      if (currentInfo != null) {
        isOnline = currentInfo.IsOnline;
        return currentInfo.LinkStates;
      }
      else {
        isOnline = false;
        return null;
      }
    }

    #endregion
    #region --- event handler ---

    private void Button_Clear(object sender, EventArgs e) {
      // The flag is consumed by the next poll; calling the tick right away sends the reset without
      // waiting up to 500 ms.
      resetCounters = true;
      Timer_Tick(this, EventArgs.Empty);
    }

    private void LinkView_SelectionChanged(ioman sender, ioman.q e) {
      linkView.ioma = e;
      this.UpdateDeviceInfo(currentInfo != null ? currentInfo.DiagInfo : null);
    }

    /// <summary>
    /// Invoked after visible changed -> if visible, start timer; else stop
    /// </summary>
    /// <param name="e"></param>
    protected override void OnVisibleChanged(EventArgs e) {
      Timer_Tick(this, EventArgs.Empty);
      base.OnVisibleChanged(e);
    }

    /// <summary>
    /// timer tick to poll diag infor from device
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Timer_Tick(object sender, EventArgs e) {
      // The timer is stopped while a tick runs and restarted only while visible, so ticks never
      // overlap and polling stops when hidden.
      timerGet.Enabled = false;

      if (!this.Visible) {
        return;
      }

      // triggers it to poll new diag info
      if (currentInfo != null) {
        qualelia.IoConfiguration.Xml.DiagnosticSiLinkData data;
        // Returns false while a background request is still running; the fields then keep their
        // last values.
        if (currentInfo.GetDiagInfo(out data, resetCounters)) {
          // only displays here, so no synchronization needed
          this.UpdateDiagInfo(data);
        }
        // Cleared even when nothing came back, because GetDiagInfo has already latched the reset
        // request on its own side.
        resetCounters = false;
      }

      if (this.Visible) {
        timerGet.Enabled = true;
      }
    }

    private void UpdateDiagInfo(qualelia.IoConfiguration.Xml.DiagnosticSiLinkData info) {
      try {
        // "dummy" marks the placeholder result left by a failed or skipped request, so it is shown
        // as empty fields.
        if (info == null || info.Name == "dummy" || info.DeviceVersion.SerialNumber == null) {
          TBHelper.Update(this.tbHwVer, "");
          TBHelper.Update(this.tbFWVer, "");

          TBHelper.Update(this.tbSerNr, "");
          TBHelper.Update(this.tbFPGAVer, "");

          TBHelper.Update(this.tbBad, "");
          TBHelper.Update(this.tbDropped0, "");
          TBHelper.Update(this.tbDropped1, "");
        }
        else {
          TBHelper.Update(this.tbHwVer, info.DeviceVersion.VersionHW);
          TBHelper.Update(this.tbFWVer, info.DeviceVersion.VersionSW);

          TBHelper.Update(this.tbSerNr, info.DeviceVersion.SerialNumber);
          
          string fpga = info.DeviceVersion.VersionFPGA;
          fpga = TextHelper.CreateBCDVersionString(fpga);
          TBHelper.Update(this.tbFPGAVer, fpga);

          TBHelper.Update(this.tbBad, info.DeviceIo.BadPacketCounter);
          TBHelper.Update(this.tbDropped0, info.DeviceIo.Link0DroppedPacketCounter);
          TBHelper.Update(this.tbDropped1, info.DeviceIo.Link1DroppedPacketCounter);
        }
        UpdateDeviceInfo(info);
      }
      catch (Exception ex) {
        qualeliaLogger.DebugFormat("Error SiLinkDiagControl.UpdateDiagInfo: {0}", ex);
      }
    }

    private void UpdateDeviceInfo(qualelia.IoConfiguration.Xml.DiagnosticSiLinkData info) {
      try {
        var index = linkView.ioma;

        int slaveIndex;
        qualelia.IoConfiguration.Xml.SlaveData slave = null;

        // The selected cell text is its 1-based link number; only 1..64 are looked up among the
        // slaves.
        if (index != null && int.TryParse(index.ioma, out slaveIndex) && slaveIndex > 0 && slaveIndex < 65) {
          if (info != null && info.Name != "dummy" && info.DeviceVersion.SerialNumber != null) {
            if (info.Slave != null) {
              var key = slaveIndex.ToString();
              foreach (var s in info.Slave) {
                if (s.Number == key) {
                  slave = s;
                  break;
                }
              }
            }
          }
        }

        if (slave == null) {
          TBHelper.Update(this.tbSourceMac, "");
          TBHelper.Update(this.tbDestMac, "");
          
          TBHelper.Update(this.tbPnCycleTime, "");
          TBHelper.Update(this.tbPnCycleCount, "");

          TBHelper.Update(this.tbPnDataStatus, "");
          TBHelper.Update(this.tbPnState, "");
          TBHelper.Update(this.tbPnDataValid, "");
          TBHelper.Update(this.tbPnProviderState, "");
          TBHelper.Update(this.tbPnStation, "");

          TBHelper.Update(this.tbPnTransferStatus, "");
        }
        else {
          TBHelper.Update(this.tbSourceMac, slave.SourceMac);
          TBHelper.Update(this.tbDestMac, slave.DestinationMac);

          short diff;
          if (short.TryParse(slave.PnCycleCounterDiff, out diff)) {
            // The cycle difference counts in units of 1/32 ms; e.g. a diff of 32 shows as "1 ms".
            TBHelper.Update(this.tbPnCycleTime, (diff * 0.03125).ToString() + " ms");
          }
          else {
            TBHelper.Update(this.tbPnCycleTime, "?");
          }
          ushort count;
          if (ushort.TryParse(slave.PnCycleCounter, out count)) {
            // The counter arrives in network byte order and is swapped to host order; if parsing
            // fails the count stays 0.
            count = (ushort)System.Net.IPAddress.NetworkToHostOrder((short)count);
          }
          TBHelper.Update(this.tbPnCycleCount, count);

          byte status;
          if (!byte.TryParse(slave.PnDataStatus, out status)) {
            status = 0;
          }
          TBHelper.Update(this.tbPnDataStatus, "0x" + status.ToString("X2"));
          // Individual bits of the data status byte: 0x01 primary/backup, 0x04 data valid, 0x10
          // provider run/stop, 0x20 station ok/problem.
          TBHelper.Update(this.tbPnState, (status & 0x01) != 0 ? "Primary" : "Backup");
          TBHelper.Update(this.tbPnDataValid, (status & 0x04) != 0 ? "Valid" : "Invalid");
          TBHelper.Update(this.tbPnProviderState, (status & 0x10) != 0 ? "Run" : "Stop");
          TBHelper.Update(this.tbPnStation, (status & 0x20) != 0 ? "Ok" : "Problem");

          byte transfer;
          if (!byte.TryParse(slave.PnTransferStatus, out transfer)) {
            transfer = 0;
          }
          TBHelper.Update(this.tbPnTransferStatus, "0x" + transfer.ToString("X2"));
        }
      }
      catch (Exception ex) {
        qualeliaLogger.DebugFormat("Error SiLinkDiagControl.UpdateDeviceInfo: {0}", ex);
      }
    }


    #endregion
    #region --- interface ---

    #region --- properties ---

    /// <summary>
    /// returns this
    /// </summary>
    public Control iomp {
      get { return this; }
    }

    #endregion
    #region --- methods ---

    /// <summary>
    /// Pass hardware configuration to plugin.
    /// </summary>
    /// <param name="ioModule"></param>
    public void ionw(iocalv ioModule) {
    }

    /// <summary>
    /// Do some action to apply changes before saving.
    /// </summary>
    public void ionx() {
    }

    #endregion

    #endregion
    #region --- tmp methods ---

    private void Button_Firmware(object sender, EventArgs e) {
      if (module == null) {
        return;
      }

      //get modules configuration info -> stops online mode in the main plugin app
      mainControl.iomay();

      this.ionx();

      iomhr iapm = new iomhr(module);
      iapm.eaj();

      this.ionw(module);
    }

    private void Button_Factory(object sender, EventArgs e) {
      if (module == null) {
        return;
      }

      //get modules configuration info -> stops online mode in the main plugin app
      mainControl.iomay();

      this.ionx();

      iomhr iapm = new iomhr(module);
      iapm.iomb();

      this.ionw(module);
    }

    #endregion
  }
  /// <summary>
  /// info block with link states and diag infos maintained per device
  /// </summary>
  internal class SiLinkInfo {
    private int portIndex;
    /// <summary>
    /// ip address
    /// </summary>
    private string ipAddress;
    /// <summary>
    /// diag job state; 0 == idle; 1 == busy
    /// </summary>
    private int jobState = 0;
    /// <summary>
    /// diag request trigger
    /// 0 == reqeust; 1 == query
    /// </summary>
    private int requestTrigger = 1;
    /// <summary>
    /// diag information
    /// </summary>
    private qualelia.IoConfiguration.Xml.DiagnosticSiLinkData diagInfo = null;

    private bool resetCounters = false;
    private bool useFlexProtocol = false;
    private bool isOnline = false;

    private byte[] configLinks;
    private byte[] diagLinks;
    private bool diagValid = false;
    
    public SiLinkInfo(iocbbq port) {
      ipAddress = port.ioed.IpAddress;
      this.portIndex = port.ioee;
      diagLinks = new byte[8];
      configLinks = new byte[8];
    }

    public string IpAddress {
      get { return ipAddress; }
    }
    /// <summary>
    /// Online state from ioconfig xml.
    /// </summary>
    public bool IsOnline {
      get { return isOnline; }
    }
    /// <summary>
    /// Link states from diag or from ioconfig xml.
    /// </summary>
    public byte[] LinkStates {
      get { return diagValid ? diagLinks : configLinks; }
    }

    public qualelia.IoConfiguration.Xml.DiagnosticSiLinkData DiagInfo {
      get { return diagValid ? diagInfo : null; }
    }


    public void Update(bool usesFlexProto, bool isOnline, byte[] states) {
      useFlexProtocol = usesFlexProto;
      this.isOnline = isOnline;
      configLinks = states;

      if (!usesFlexProto || !isOnline) {
        diagValid = false;
      }
    }

    /// <summary>
    /// if <paramref name="refresh"/> = true -> refresh diag info -> return false
    /// else return diag info if possinle and return true
    /// </summary>
    /// <param name="diagInfo"></param>
    /// <param name="refresh"></param>
    /// <returns></returns>
    public bool GetDiagInfo(out qualelia.IoConfiguration.Xml.DiagnosticSiLinkData diagInfo, bool refresh) {
      // The flag only ever gets set here; DoDiagRequest clears it once it has been put into a
      // request.
      if (refresh) {
        resetCounters = refresh;
      }

      bool handled = false;
      // A result is returned only once per completed request: requestTrigger goes back to 1 only
      // in the request's finally block.
      if (jobState == 0 && requestTrigger == 1) {
        requestTrigger = 0;
        diagInfo = this.diagInfo;
        handled = true;
      }
      else {
        diagInfo = null;
      }

      // At most one request runs at a time; none is started for a port that is offline or not
      // using the flex protocol.
      if (jobState != 1 && useFlexProtocol && isOnline) {
        jobState = 1;
        requestTrigger = 0;
        ThreadPool.QueueUserWorkItem(this.DoDiagRequest);
      }

      return handled;
    }

    private void DoDiagRequest(object state) {
      var result = new qualelia.IoConfiguration.Xml.DiagnosticSiLinkData();
      // The "dummy" name stays on the result for every early return or failure, so the control
      // shows blank fields.
      result.Name = "dummy";
      try {
        if (ipAddress == null || !isOnline || !useFlexProtocol) {
          return;
        }

        var diagKit = iomjp.ape.iomhb(false) as qualelia.IDiagnoseProvider3;
        if (diagKit == null) {
          return;
        }
        qualelia.IoConfiguration.Xml.DiagnosticSiLinkData info = new qualelia.IoConfiguration.Xml.DiagnosticSiLinkData();
        info.Name = "qualeliaMS-SiLink";
        info.Version = "1.0";
        info.DeviceVersion = null;

        if (resetCounters) {
          resetCounters = false;
          info.DeviceIo.ResetCounters = "1";
        }

        // Asks only about slaves whose links are currently up, using diag states if valid, else
        // the config states.
        var links = this.LinkStates;
        if (links != null) {
          for (int i = 0; i < 64; i++) {
            if ((links[i / 8] & (1 << (i % 8))) != 0) {
              var slave = new qualelia.IoConfiguration.Xml.SlaveData();
              slave.Number = (i + 1).ToString();
              info.Slave.Add(slave);
            }
          }
        }

        // The port number is 62100 plus the port index, and the request times out after 2000 ms.
        qualelia.SendXmlFileArgs args = new qualelia.SendXmlFileArgs(ipAddress, 62100 + portIndex, info.ioqc(), TimeSpan.FromMilliseconds(2000), false);
        args.CatchException = true;

        // call plugin dll
        string reply = diagKit.DoCommandEx(qualelia.DiagCommandType.GetDiagInfoXml, args) as string;
        if (string.IsNullOrEmpty(reply)) {
          diagValid = false;
          return;
        }

        // unpack info
        result = qualelia.IoConfiguration.Xml.DiagnosticSiLinkData.ioca(reply);

        var valid = result.ValidFlags;
        if (!string.IsNullOrEmpty(valid)) {
          links = new byte[8];

          string[] states = valid.Split(new char[] { ';' });
          if (states.Length == 2) {
            for (int j = 0; j < 2; j++) {
              // Each of the two entries carries a two-character prefix that is dropped before hex
              // parsing; an entry shorter than two characters throws and marks diag invalid.
              string linkState = states[j].Trim().Substring(2);
              int value = 0;
              if (int.TryParse(linkState, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out value)) {
                // Each entry fills 4 bytes little-endian, so entry 0 covers links 1-32 and entry 1
                // covers links 33-64.
                links[j * 4] = (byte)(value & 0xFF);
                links[j * 4 + 1] = (byte)((value >> 8) & 0xFF);
                links[j * 4 + 2] = (byte)((value >> 16) & 0xFF);
                links[j * 4 + 3] = (byte)((value >> 24) & 0xFF);
              }
            }
            // A new array replaces the old one, so the UI thread reading LinkStates never sees it
            // partly written.
            diagLinks = links;
            diagValid = true;
          }
        }
      }
      catch (Exception ex) {
        qualeliaLogger.DebugFormat("Error doing SiLink diagnose request to {0}: {1}", ipAddress, ex.Message);
        diagValid = false;
      }
      finally {
        // Always runs, even after an early return, so the job is marked idle and the next poll can
        // collect the result.
        diagInfo = result;
        jobState = 0;
        requestTrigger = 1;
      }
    }
  }
}
