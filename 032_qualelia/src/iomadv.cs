/*
 * Edits the drive number of a CS7PCCPConfig with one spinner. iosh loads the value, iosi writes it
 * back as a short, iosj toggles read-only, and a null config is ignored.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Plugins;
using qualelia.Utility;

public partial class iomadv : UserControl, PCCPConfigExtraAddressBase
{
  public iomadv()
  {
    InitializeComponent();
  }

  #region IIocfgСonfigControl2 Members

  public void iosh(
    CS7PCCPConfig config)
  {
    if (config == null)
      return;

    // Clamped because assigning a NumericUpDown.Value outside Minimum..Maximum throws, so a
    // DriveNr of 300 shows as 255.
    spDrive.Value = Math.Max(Math.Min(spDrive.Maximum,
      config.DriveNr), spDrive.Minimum);
  }

  public void iosi(
    CS7PCCPConfig config)
  {
    if (config == null)
      return;

    config.DriveNr = (short) spDrive.Value;
  }

  public void iosj(bool readOnly)
  {
    iomjm.ioma(spDrive, readOnly, 1);
  }

  #endregion IIocfgСonfigControl2 Members
}
