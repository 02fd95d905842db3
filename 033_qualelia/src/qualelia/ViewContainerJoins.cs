using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client.View;
using qualelia.IoConfiguration;

// Names the view container (RecorderContainer), the layout view and the layout collection (ibaaz.cs)
// use for classes the tree holds under readable names.

/// <summary>The shared tab styles (qualelia.VisualStyle.Set under its obfuscated name).</summary>
internal static class ibaly
{
	public static void ibaa(Crownwood.DotNetMagic.Controls.TabControl tabControl)
	{
		qualelia.VisualStyle.Set(tabControl);
	}

	public static void ibaa(Crownwood.DotNetMagic.Controls.TabControl tabControl, bool pixelBorder, bool headerBorder)
	{
		qualelia.VisualStyle.Set(tabControl, pixelBorder, headerBorder);
	}

	public static void ibaa(Crownwood.DotNetMagic.Controls.TabbedGroups groups)
	{
		qualelia.VisualStyle.Set(groups);
	}
}

/// <summary>The view plug-in manager of the client (ViewPluginManager.Instance).</summary>
internal static class ibada
{
	public static qualelia.Client.ViewPluginManager ibaa
	{
		get { return qualelia.Client.ViewPluginManager.Instance; }
	}
}

namespace qualelia.Client
{
	partial class ViewPluginManager
	{
		/// <summary>The views the loaded plug-ins offer (GetViewInfos).</summary>
		public ViewInfo[] bcu()
		{
			return GetViewInfos();
		}

		/// <summary>A new view of the type, hosted by host (GetView).</summary>
		public IView ibaa(string type, IViewHost host)
		{
			return GetView(type, host);
		}
	}

	/// <summary>
	/// Through which interface the view container requests the licences of its views; the client
	/// asks the acquisition server's licence manager unless the HD access is chosen.
	/// </summary>
	internal sealed class TransferController
	{
		public static TransferController Default { get; } = new TransferController();

		public LicenseRequest CurrentLicenseReqType { get; set; } = LicenseRequest.Driver;
	}

	/// <summary>The print settings of the fixed-size screen print, saved with the layouts ("PrinterSettings").</summary>
	internal static class FixedPrintScreen
	{
		public static viapptool.PrintSettings Instance { get; } = new viapptool.PrintSettings();
	}

	public partial class ClientInstanceControl
	{
		/// <summary>The client instance the layout collection works on (this control).</summary>
		internal ClientInstanceControl Instance
		{
			get { return this; }
		}

		/// <summary>What this instance serves as; a driver-control client may close views without asking.</summary>
		internal ClientRole Role { get; set; } = ClientRole.Client;

		/// <summary>The ids of the channels the views now shown use, each once.</summary>
		internal string[] AllLocalChannels()
		{
			List<string> channels = new List<string>();
			foreach (ContainedView cv in ht.GetContainedViews(null))
				cv.View.GetChannels(channels);
			List<string> unique = new List<string>();
			HashSet<string> seen = new HashSet<string>();
			foreach (string id in channels)
			{
				if (!string.IsNullOrEmpty(id) && seen.Add(id))
					unique.Add(id);
			}
			return unique.ToArray();
		}

		/// <summary>Writes the file backups the given layouts refer to into the layout file.</summary>
		internal void SaveBackups(XmlTextWriter writer, ISet<Guid> layoutIds)
		{
			PdaApp.BackupStorage.Write(writer, layoutIds);
		}

		/// <summary>Reads the file backups of a layout file (the reader is on the BackupStorage element).</summary>
		internal void LoadBackupsLazy(XmlTextReader reader)
		{
			PdaApp.BackupStorage.Read(reader);
		}

		/// <summary>The services the client hands to its views (the view host's services).</summary>
		internal new object GetService(Type serviceType)
		{
			return ServiceHost?.GetService(serviceType);
		}
	}
}

namespace qualelia
{
	/// <summary>
	/// Texts of the layout collection: the client's strings by name, formatted with args. A name
	/// with dots ("Menu.ImportLayouts") is the resource name with underscores.
	/// </summary>
	internal static class StringManager
	{
		public static string GetString(string key, params object[] args)
		{
			string name = key;
			string text;
			if (!Localizer.TryGetString(name, out text) && key.IndexOf('.') >= 0)
				name = key.Replace('.', '_');
			return ibalm.ibaa(name, args);
		}

		/// <summary>The client's icon of the given file name (the main window's taskbar icon).</summary>
		public static System.Drawing.Icon LoadIcon(string name)
		{
			return Localizer.GetIcon(name);
		}
	}
}
