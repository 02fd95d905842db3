using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;

/// <summary>
/// A new slow interval of the configuration (iocagx.ioccn, in 100 ns units): the time base of each module
/// without its own time base must stay a whole multiple of it and not faster (as the main window checks a
/// module's time base, iomjp.iomjf). Modules that would break that are named and the user decides.
/// </summary>
public static class iomep
{
	/// <summary>Sets the interval unless the user refuses it for the modules it breaks; true when set.</summary>
	public static bool ioma(IWin32Window owner, iocagx config, int interval)
	{
		string ms = (interval / 10000.0).ToString() + " ms";
		string[] broken = config.ioccm.Where(m => m.Enabled && !m.iocu && (m.Timebase < interval || m.Timebase % interval != 0))
			.Select(m => iomf.ioma(m.Timebase < interval ? "WarningTimebaseTooFast" : "WarningTimebaseNotMultiple", ms, m.Name)).ToArray();
		if (broken.Length > 0 && MessageBox.Show(owner, string.Join("\n", broken), Application.ProductName,
				MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) != DialogResult.OK)
			return false;
		config.ioccn = interval;
		return true;
	}
}
