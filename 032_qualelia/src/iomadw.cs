/*
 * Edits the rack and slot numbers of a CS7PCCPConfig with two spinners. iosh loads them, iosi
 * writes them back, iosj toggles read-only, and ioma sets the spinners' text directly from the
 * given strings.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Plugins;
using qualelia.Utility;

public partial class iomadw : UserControl, PCCPConfigExtraAddressBase
{
  public iomadw()
  {
    InitializeComponent();
  }

  #region IIocfgСonfigControl2 Members

  public void iosh(
    CS7PCCPConfig config)
  {
    if (config == null)
      return;

    // Each value is clamped into its spinner's range before assignment, since an out-of-range
    // Value throws, so a rack number of 300 shows as 255.
    spRack.Value = Math.Max(Math.Min(spRack.Maximum,
      config.RackNr), spRack.Minimum);
    spSlot.Value = Math.Max(Math.Min(spSlot.Maximum,
      config.SlotNr), spSlot.Minimum);
  }

  public void iosi(
    CS7PCCPConfig config)
  {
    if (config == null)
      return;

    config.RackNr = (int) spRack.Value;
    config.SlotNr = (int) spSlot.Value;
  }

  public void ioma(string connection, string rack, string slot)
  {
    spRack.Text = rack;
    spSlot.Text = slot;
  }

  public void iosj(bool readOnly)
  {
    iomjm.ioma(spRack, readOnly, 1);
    iomjm.ioma(spSlot, readOnly, 1);
  }

  #endregion IIocfgСonfigControl2 Members
}
