using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Data
{
	// Members of the layout that the layout collection (qualelia/ibaaz.cs), the layout view and the
	// pipe layout tree name and this class lacks.
	public partial class qualeliaLayout
	{
		/// <summary>Width in pixels the layout's name takes in the layout combo box (SetComboboxNameSize).</summary>
		public int ComboboxNameSize { get; private set; }

		/// <summary>Measures the name for the layout combo box.</summary>
		public void SetComboboxNameSize()
		{
			ComboboxNameSize = TextRenderer.MeasureText(name ?? "", SystemFonts.DefaultFont).Width;
		}

		/// <summary>True when the layout holds no views any more (cleared, or never filled).</summary>
		public bool Disposed
		{
			get { return string.IsNullOrEmpty(xmldata); }
		}

		/// <summary>
		/// The number of signals this layout keeps connected while it is not shown: those of its views,
		/// none when it adds its signal references only while visible.
		/// </summary>
		public int GetConnectionsCount()
		{
			List<string> references = new List<string>();
			ReplaceResultSignals(references, false);
			return references.Count;
		}

		/// <summary>Takes the xml the layout view wrote for this layout, in the current layout version.</summary>
		public void ibaa(string xml)
		{
			xmldata = xml;
			version = VERSION;
			changed = true;
		}

		/// <summary>The layout as an application of the pipe structure: its caption is the layout's name.</summary>
		public string AppCaption
		{
			get { return Name; }
		}

		/// <summary>The key the pipe connections name the layout by: its guid.</summary>
		public System.Guid ButtonCaption
		{
			get { return Guid; }
		}
	}
}

namespace qualelia.Client
{
	/// <summary>The pipe structure of the client (PipeLayoutTree): its applications are the client's layouts.</summary>
	internal class PipeStructure
	{
		private readonly qualeliaLayoutCollection layouts;

		public PipeStructure(qualeliaLayoutCollection layouts)
		{
			this.layouts = layouts;
		}

		public List<qualelia.Data.qualeliaLayout> ApplicationList
		{
			get { return layouts.Layouts; }
		}
	}

	public partial class ClientInstanceControl
	{
		internal PipeStructure PipeStructure
		{
			get { return new PipeStructure(ik); }
		}
	}
}

/// <summary>The obfuscated calls of the view preferences node (ViewPreferences.cs) on ClientPreferencesTab.</summary>
public static class ClientPreferencesTabCalls
{
	/// <summary>Shows the current preferences (InitPref).</summary>
	public static void ibab(this qualelia.Client.ClientPreferencesTab tab)
	{
		tab.InitPref();
	}

	/// <summary>Stores the edited preferences (UpdatePreferences).</summary>
	public static void ibac(this qualelia.Client.ClientPreferencesTab tab)
	{
		tab.UpdatePreferences();
	}
}
