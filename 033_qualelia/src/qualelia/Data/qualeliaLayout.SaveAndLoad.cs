using System.Collections.Generic;
using System.Xml;
using qualelia.Client;

namespace qualelia.Data
{
	// The names the layout collection (qualelia/ibaaz.cs) uses for what this class does.
	public partial class qualeliaLayout
	{
		/// <summary>Keeps the current state of the client in this layout's xml (the layout being left or saved).</summary>
		public void SaveToMemory(ClientInstanceControl client)
		{
			UpdateXml(client);
		}

		/// <summary>Writes this layout into the layout file.</summary>
		public void Save(XmlTextWriter writer, ClientInstanceControl client)
		{
			WriteToXml(writer, client);
		}

		/// <summary>
		/// Reads one Layout element of a layout file; false when the reader is not on one. The signals
		/// the layout uses are added to references (none when they are only referenced while shown).
		/// replaceGuids keeps the guid stored in the file.
		/// </summary>
		public bool Load(XmlTextReader reader, List<string> references, bool replaceGuids, PluginManager pluginManager)
		{
			return MakeFromStream(reader, references, replaceGuids, null);
		}

		/// <summary>
		/// Adds the signals this layout uses to references. A layout that adds its signal references
		/// only while it is shown reports them only when visible is true.
		/// </summary>
		public void GetReferences(List<string> references, bool visible)
		{
			ReplaceResultSignals(references, visible);
		}
	}
}
