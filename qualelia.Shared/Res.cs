using System.Drawing;
using System.Globalization;
using System.IO;
using System.Resources;

namespace qualelia.Shared
{
	/// <summary>Images and icons shared by the programs, looked up by file name.</summary>
	public static class Res
	{
		/// <summary>The image of the given file name (e.g. "lock.png") if embedded, otherwise the blank placeholder.</summary>
		public static Image loadImage(string name)
		{
			using (Stream s = Find(name))
			{
				if (s == null)
				{
					return loadIcon(null).ToBitmap();
				}
				using (var image = new Bitmap(s))
				{
					return new Bitmap(image);
				}
			}
		}

		/// <summary>The icon of the given file name (e.g. "admin.ico") if embedded, otherwise the blank placeholder.</summary>
		public static Icon loadIcon(string name)
		{
			using (Stream s = Find(name) ?? Find("Placeholder.ico"))
			{
				return new Icon(s);
			}
		}

		private static Stream Find(string name)
		{
			return name == null ? null : typeof(Res).Assembly.GetManifestResourceStream("qualelia.Shared." + name);
		}
	}

	/// <summary>Texts of the client program.</summary>
	public static class Res_Client
	{
		private static readonly ResourceManager manager = new ResourceManager("qualelia.Shared.Res_Client", typeof(Res_Client).Assembly);

		/// <summary>Formats a text of this class with its arguments (the text itself without arguments).</summary>
		public static string _(string text, params object[] args)
		{
			return args == null || args.Length == 0 ? text : string.Format(CultureInfo.CurrentCulture, text, args);
		}

		public static string ErrCannotFindConfigFile => manager.GetString(nameof(ErrCannotFindConfigFile));
		public static string ErrorLoadCfg => manager.GetString(nameof(ErrorLoadCfg));
		public static string ErrorSaveCfg => manager.GetString(nameof(ErrorSaveCfg));
		public static string ShortcutOverwrite => manager.GetString(nameof(ShortcutOverwrite));
		public static string ClientConnectionTooltip => manager.GetString(nameof(ClientConnectionTooltip));
		public static string ClientConnectionEncrypted => manager.GetString(nameof(ClientConnectionEncrypted));
		public static string ClientConnectionUnencrypted => manager.GetString(nameof(ClientConnectionUnencrypted));
		public static string NoLicenseUsedToolTip => manager.GetString(nameof(NoLicenseUsedToolTip));
	}

	/// <summary>Texts common to the programs.</summary>
	public static class Res_Common
	{
		private static readonly ResourceManager manager = new ResourceManager("qualelia.Shared.Res_Common", typeof(Res_Common).Assembly);

		public static string LicenseClient => manager.GetString(nameof(LicenseClient));
		public static string LicenseQPanel => manager.GetString(nameof(LicenseQPanel));
		public static string LicenseReserved => manager.GetString(nameof(LicenseReserved));
	}
}
