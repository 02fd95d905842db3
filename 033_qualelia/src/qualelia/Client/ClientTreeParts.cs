using System.Drawing;

namespace qualelia.Client.Properties
{
	partial class Resources
	{
		/// <summary>The image strip of the signal pane's tabs (blank placeholder image).</summary>
		internal static Bitmap SignalTreeImages => (Bitmap)ResourceManager.GetObject("SignalTreeImages", resourceCulture);
	}
}

namespace qualelia.Client
{
	/// <summary>The colours of the client's tab controls.</summary>
	internal static class ThemeUtil
	{
		/// <summary>The pages of the tab control take the window colours, as the trees on them do.</summary>
		public static void ChangeTabPageColors(Crownwood.DotNetMagic.Controls.TabControl tabControl)
		{
			foreach (Crownwood.DotNetMagic.Controls.TabPage page in tabControl.TabPages)
			{
				page.BackColor = SystemColors.Window;
				page.ForeColor = SystemColors.WindowText;
			}
		}
	}
}
