using System.Windows.Forms;
using qualelia.IoConfiguration;

/// <summary>
/// A new slow interval of the configuration (iocagx.ioccn, in 100 ns units): the global time base dialog
/// (qualelia.Client.GlobalTimebaseChangedForm) lists the modules whose time base it would change.
/// </summary>
public static class iomep
{
	/// <summary>Sets the interval unless the user or the dialog's check refuses it; true when set.</summary>
	public static bool ioma(IWin32Window owner, iocagx config, int interval)
	{
		return qualelia.Client.GlobalTimebaseChangedForm.ShowIfNecesary(owner, config, interval);
	}
}
