/*
 * Placeholder definition that is always numeric and also carries an orbit placeholder type, which
 * supplies its display name and is stored as an integer alongside the base definition's XML.
 */
using qualelia.Utility;
using System.Xml;
using qualelia;

namespace cytaRio.Shared.Inspectra
{
	public class OrbitPlaceholderDefinition : PlaceholderDefinition
	{
		public OrbitPlaceholderType PlaceholderType;

		public OrbitPlaceholderDefinition()
			: base(PlaceholderValueType.Numeric)
		{
		}

		#region overriding events

		public override string DisplayName
		{
			get { return PlaceholderType.GetStringByEnum(); }
		}

		#endregion

		#region load/save

		public override XmlElement SaveToXml(XmlDocument pDoc)
		{
			XmlElement root = base.SaveToXml(pDoc);

			root.AddElement("OrbitPlaceholderType", (int)PlaceholderType);

			return root;
		}

		public override void LoadFromXml(XmlNode placeholderNode)
		{
			base.LoadFromXml(placeholderNode);

			// A missing OrbitPlaceholderType element loads as OrbitPlaceholderType.N.
			int iPlaceholderType = placeholderNode.LoadElementInt("OrbitPlaceholderType", (int)OrbitPlaceholderType.N);
			this.PlaceholderType = (OrbitPlaceholderType)iPlaceholderType;
		}

		#endregion
	}
}
