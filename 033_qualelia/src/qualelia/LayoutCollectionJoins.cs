using System.Collections.Generic;
using qualelia;
using qualelia.Client.View;
using qualelia.FixedSizeAX;
using qualelia.IoConfiguration;

// The obfuscated names ClientInstanceControl's pieces use for its layout collection (ik,
// qualelia/ibaaz.cs), its fixed size settings and the dialog that edits them.

/// <summary>
/// The plug-in manager a layout file is loaded with (ClientInstanceControl.LoadLayout): custom
/// objects of the layouts resolve their signals in the connected server's I/O configuration.
/// </summary>
public class ibaer : PluginManager
{
	public ibaer(CIoConfig ioConfig)
	{
		IoConfig = ioConfig;
	}

	/// <summary>The I/O configuration of the connected server; null while not connected.</summary>
	public CIoConfig IoConfig { get; }
}

/// <summary>
/// The fixed size settings of the layouts (ClientInstanceControl's fixed size display style): ibaa
/// width, bbo height, bbp hide the tab borders, ibac hide the scroll bars, ibad moveable views.
/// </summary>
public class ibab
{
	public ibab(FixedSizeSettings settings)
	{
		Settings = settings;
	}

	public FixedSizeSettings Settings { get; }

	public int ibaa { get { return Settings.width; } }
	public int bbo { get { return Settings.height; } }
	public bool bbp { get { return Settings.hideTabBorders; } }
	public bool ibac { get { return Settings.hideScrollbars; } }
	public bool ibad { get { return Settings.moveable; } }

	public static implicit operator ibab(FixedSizeSettings settings)
	{
		return settings == null ? null : new ibab(settings);
	}
}

/// <summary>The dialog that edits the fixed size settings (ConfigureFixedSize.cs).</summary>
public class ibaa : ConfigureDialog
{
	public ibaa(ibab settings)
		: base(settings.Settings)
	{
	}
}

namespace qualelia
{
	/// <summary>The obfuscated calls of ClientInstanceControl's pieces on its layout collection.</summary>
	public static class qualeliaLayoutCollectionCalls
	{
		/// <summary>Empties the collection (Clear).</summary>
		public static void ibaa(this qualeliaLayoutCollection layouts, bool removeReferences, bool clearUserStrings)
		{
			layouts.Clear(removeReferences, clearUserStrings);
		}

		/// <summary>Shows the view that the advance infos name (CheckAdvanceAndChange).</summary>
		public static bool ibaa(this qualeliaLayoutCollection layouts, AdvanceInfo[] infos)
		{
			return layouts.CheckAdvanceAndChange(infos);
		}

		/// <summary>Replaces the layouts by those of a file (Load).</summary>
		public static void ibaa(this qualeliaLayoutCollection layouts, string pathname, ibaer pluginManager)
		{
			layouts.Load(pathname, pluginManager);
		}

		/// <summary>Adds the layouts of a file to the collection (Combine); true when layouts were added.</summary>
		public static bool bcf(this qualeliaLayoutCollection layouts, string pathname, ibaer pluginManager)
		{
			return layouts.Combine(pathname, pluginManager);
		}
	}
}

namespace qualelia
{
	public partial class qualeliaLayoutCollection
	{
		/// <summary>The layout shown now (the layout combo's selected item), as ClientInstanceControl's pieces name it.</summary>
		public qualeliaLayout ibaa
		{
			get { return SelectedLayout; }
		}
	}
}
