using System.Drawing;
using qualelia.Client;

namespace qualelia.Controls
{
	/// <summary>
	/// Texts, images and icons of the client diagnosis grid: the strings come from the monitor's
	/// ClientResources, images and icons from its "qualelia.Client.Res." streams.
	/// </summary>
	internal static class Resources
	{
		public static string GetString(string name) => ClientResources.GetString(name);

		public static string GetString(string name, params object[] args) => ClientResources.Format(name, args);

		public static Image GetImage(string name) => ClientResources.LoadClientImageResource(name);

		public static Icon GetIcon(string name) => ClientResources.LoadClientIconResource(name);
	}
}
