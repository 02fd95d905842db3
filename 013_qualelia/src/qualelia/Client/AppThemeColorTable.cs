using System.Windows.Forms;

namespace qualelia.Client
{
	/// <summary>
	/// Colours of the tray menu drawn by AppThemeRenderer: the professional table's own colours,
	/// not the system's, so the menu looks the same under every Windows theme.
	/// </summary>
	public class AppThemeColorTable : ProfessionalColorTable
	{
		public AppThemeColorTable()
		{
			UseSystemColors = false;
		}
	}
}
