/*
 * Holds the list of technostring configurations, answers lookups by name or interface type, and
 * moves the list to and from XML and the serialization stream. Name lookups first reduce the given
 * name to a technostring name through CTechnostringConfig and treat a disabled entry as absent.
 * Loading appends to the existing list and then sorts it, so the final order depends on how
 * CTechnostringConfig compares.
 */
using System;
using System.Runtime.Serialization;
using System.Collections;
using System.Xml;

namespace qualelia.IoConfiguration
{
    [Serializable]
    public class CGlobalTechnostringConfig : ISerializable
    {
        /// <summary>
        /// Untyped list: every method casts its items to CTechnostringConfig, so any other object
        /// added here makes the foreach loops throw.
        /// </summary>
        public ArrayList Technostrings;


        public CGlobalTechnostringConfig()
        {
            Technostrings = new ArrayList();
        }

        public ArrayList GetTechnostrings(TechnostringInterfaceType itfType)
        {
            ArrayList itfs = new ArrayList();

            // Keeps list order and includes disabled entries, unlike the name lookups; returns an
            // empty list, never null, when nothing matches.
            foreach (CTechnostringConfig technostring in Technostrings)
            {
                if (technostring.ItfConfig.ItfType == itfType)
                    itfs.Add(technostring);
            }

            return itfs;
        }

		public CTechnostringConfig GetTechnostring(string technoName)
		{
			string technostringName = CTechnostringConfig.GetTechnostringName(technoName);
			foreach (CTechnostringConfig technostring in Technostrings)
			{
				// Only the first entry with the name counts: if that entry is disabled the result
				// is null, even when a later duplicate is enabled.
				if (technostring.Name == technostringName)
					return technostring.Enabled ? technostring : null;
			}
			
			return null;
		}
		
        public bool ContainsTechnostring(string technoName)
        {
            string technostringName = CTechnostringConfig.GetTechnostringName(technoName);
            foreach (CTechnostringConfig technostring in Technostrings)
            {
                if (technostring.Name == technostringName)
				{
					if (!technostring.Enabled)
						return false;

					string sectionName = CTechnostringConfig.GetTechnostringSectionName(technoName);
					// When the name has no section part, the whole technostring matches.
					if (sectionName == string.Empty)
						return true;
					else
						return technostring.ContainsSection(sectionName);
				}
            }

            return false;
        }

		#region ISerializable Members

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.Serialize(this, typeof(CGlobalTechnostringConfig), info, Version);
		}

		static readonly int Version = 1;

		/// <summary>
		/// Special constructor for deserializing a CGlobalTechnostringConfig-object.
		/// </summary>
		protected CGlobalTechnostringConfig(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.Deserialize(this, typeof(CGlobalTechnostringConfig), info);
		}

		#endregion
		#region Import/Export

		public XmlElement SaveToXml(XmlDocument doc)
		{
			XmlElement technostrings = doc.CreateElement("GlobalTechnostringConfiguration");

			XmlElement eTechnostrings = doc.CreateElement("Technostrings");
			foreach (CTechnostringConfig technostring in Technostrings)
			{
				eTechnostrings.AppendChild(technostring.SaveToXml(doc));
			}
			technostrings.AppendChild(eTechnostrings);

			return technostrings;
		}

		public void LoadFromXml(XmlNode node, Action<CTechnostringInterfaceConfig> initFunc)
		{
			XmlNode eTechnostrings = node.SelectSingleNode("GlobalTechnostringConfiguration");
			if (eTechnostrings == null)
				return;

			// GetElementsByTagName finds Technostring elements at any depth under Technostrings,
			// not only direct children.
			XmlNodeList technoNodes = (eTechnostrings.SelectSingleNode("Technostrings") as XmlElement).GetElementsByTagName("Technostring");
			foreach (XmlNode tn in technoNodes)
			{
				string nm = tn.Attributes["Name"].Value;
                // The type is stored as the enum's integer value, so a missing attribute or
                // non-numeric text throws.
                TechnostringInterfaceType type = (TechnostringInterfaceType)int.Parse(tn.Attributes["Type"].Value);

                CTechnostringConfig technostring = new CTechnostringConfig(nm, type);

				// initFunc runs on the interface config before its XML is read, so values read
				// from XML can override what it sets.
				if (initFunc != null)
					initFunc(technostring.ItfConfig);

				technostring.LoadFromXml(tn);

				Technostrings.Add(technostring);
			}
			Technostrings.Sort();
		}
		#endregion // Import/Export
    }
}
