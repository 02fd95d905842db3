/*
 * Wraps one address book for a grid row and builds its References text once, listing each module
 * in config.ioccm that is an iocbdp whose AdbName matches the book's name.
 */
using System;
using System.Text;
using System.Windows.Forms;

public partial class iomacz : UserControl, iomid
{
  private class SimotionAdbInfo
  {
    private iocbcz adb;
    private string refMods;

    public SimotionAdbInfo( iocbcz adb, iocagx config )
    {
      this.adb = adb;
      System.Text.StringBuilder acc = new System.Text.StringBuilder();
      foreach (iocalv alum in config.ioccm)
      {
        iocbdp moe = alum as iocbdp;
        if (moe != null && moe.AdbName == adb.ioca)
        {
          // One line per module, e.g. "Axis (3)", the form OnGridDoubleClick parses.
          acc.AppendLine( alum.Name + " (" + alum.ModuleNr + ")" );
        }
      }

      // Drop the trailing CRLF so the grid cell doesn't render a blank row.
      if (acc.Length > 0)
        acc.Remove( acc.Length - 2, 2 );
      refMods = acc.ToString();
    }

    public iocbcz Addressbook
    {
      get { return adb; }
    }

    public string Name
    {
      get { return adb.ioca; }
    }

    public DateTime FileTime
    {
      // Stored time is shown converted to local time.
      get { return adb.iocg.ToLocalTime(); }
    }

    public string Project
    {
      get { return adb.ioch; }
    }

    public string References
    {
      get { return refMods; }
    }
  }
}
