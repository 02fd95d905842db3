/*
 * One grid row: a marker guid, its display text and a DynValueSettings diameter. SaveToXml writes
 * only the guid and the diameter's channel id. LoadFromXml restores those two and leaves the text
 * empty. Clone copies the entry so stored settings and grid rows are separate objects.
 */
using System;
using System.Xml;

using qualelia.Client.Data;
using qualelia.View.Utility;

namespace qualelia.Views.Zaldalin
{
	internal class LabelEntry
	{
		private Guid id;
		private string text;
		private DynValueSettings diameter;

		public LabelEntry(Guid id, string text) : this(id, text, new DynValueSettings(0d))
		{
		}
		public LabelEntry(Guid id, string text, DynValueSettings diameter)
		{
			this.id = id;
			this.text = text;
			this.diameter = diameter;
		}

		public Guid Id		{ get { return id; } set { id = value; } }
		public string Text	{ get { return text; } set { text = value; } }
		public DynValueSettings Diameter { get { return diameter; } set { diameter = value; } }
		
		public void SaveToXml(XmlTextWriter xmlOut)
		{
			xmlOut.WriteStartElement("label");
			XmlHelper.AddElement(xmlOut, "idGuid", id.ToString());
			XmlHelper.AddElement(xmlOut, "channelId", diameter.ChannelId);
			xmlOut.WriteEndElement();
		}

		public static LabelEntry LoadFromXml(XmlNode xmlIn)
		{
			Guid idGuid;
			// Used when idGuid is missing or cannot be parsed.
			if (!Guid.TryParse(XmlHelper.LoadElementString(xmlIn, "idGuid", string.Empty), out idGuid))
			{
				// If no Guid exists, we are loading a settings from an old file.
				// Create a consistent Guid based on its old Id.
				int oldId = XmlHelper.LoadElementInt(xmlIn, "id", -1);
				// The same old id always maps to the same Guid on every load. A missing or
				// negative id gets a new random Guid each time, which matches nothing saved
				// before.
				if (oldId >= 0)
					idGuid = GetGuid(oldId);
				else
					idGuid = Guid.NewGuid();
			}

			DynValueSettings diam = new DynValueSettings(0d);
			diam.ChannelId = XmlHelper.LoadElementString(xmlIn, "channelId", "");

			return new LabelEntry(idGuid, "", diam);
		}

		static Guid GetGuid(int oldId)
		{
			// Only the first field depends on oldId, so old ids 7 and 8 give guids that differ
			// only in that field.
			return new Guid(oldId, 2, 3, 0, 1, 2, 3, 4, 5, 6, 7);
		}

		public LabelEntry Clone()
		{
			// Keeps the same id and text and uses the diameter's own Clone result.
			return new LabelEntry(id, text, diameter.Clone());
		}
	}
}
