/*
 * Holds the complete archiver setup (profiles, external triggers, ordinary archiver levels, an
 * optional QDR level, and HD, database, Kafka, MindSphere and MQTT stores) and moves it to and
 * from XML. SaveToXml writes the sections in a fixed order. LoadFromXml reads them back by element
 * name, and every instance it builds starts from the constructor's defaults. Other forms wrap
 * these two: SerializeToXml and DeserializeFromXml use strings, SaveToXml and LoadFromXml use
 * files, and Compress and Uncompress use LZ4-packed bytes. Only Uncompress checks the saved
 * "VersionCompat" numbers and clears IsVersionCompatible when a section needs a newer reader.
 * IsSame, CountActiveLicenses, GetProcessingStats and the enumerators then walk the loaded
 * collections.
 */
namespace qualelia.Server.Archiver 
{
	using System;
	using System.Collections.Generic;
	using System.Collections;
	using System.Text;
	using System.Xml;
	using System.Globalization;
	using qualelia.IoConfiguration;
	using qualelia.Utility;
	using System.Linq;
	using qualelia.Certificates;

	public class ArchiverConfiguration : ICertifiable
	{
		// This must be synchronized with the macro ARCHIVER_CONFIG_VERSION in ArchPdaStrings\ArchServerDefine.h
		public const int Version = 21;
		/// <summary>
		/// Version threshold for WasV6Config: a stored "Version" below 20 marks the file as
		/// older-format. A missing attribute reads as 0, so it also counts as old.
		/// </summary>
		private const int V7Version = 20;

		/// <summary>
		/// Set only by LoadFromXml, from the root "Version" attribute compared with V7Version.
		/// </summary>
		public bool WasV6Config;

		/// <summary>
		/// Invariant number format shared by every instance, so numbers print the same under any
		/// culture.
		/// </summary>
		public static NumberFormatInfo NI = NumberFormatInfo.InvariantInfo;

		/// <summary>
		/// Kept as a plain array: AddLevel and RemoveLevel replace it with a new array instead of
		/// resizing it.
		/// </summary>
		public ArchiverLevelConfiguration[] Levels;
		/// <summary>
		/// Null when the configuration has no QDR level; every user of it checks for null first.
		/// </summary>
		public QdrLevelConfiguration QdrLevel;
		public List<HDArchiverLevelConfiguration> HDLevels;
		public List<DBLevelConfiguration> DBLevels;
		public List<KafkaLevelConfiguration> KafkaLevels;
		public List<MindSphereLevelConfiguration> MindSphereLevels;
		public List<MqttLevelConfiguration> MqttLevels;
		public List<Profile> Profiles;
		public List<ExternalTrigger> ExternalTriggers;
		public List<ExternalTrigger> UnSyncedExternalTriggers;

		/// <summary>
		/// Backing field. Through the property it is never left null or empty.
		/// </summary>
		protected string unitOfLength;
		public string UnitOfLength
		{ 
			get { return unitOfLength; }
			set
			{
				// Null or empty input falls back to "m", so the comparison in IsSame and the
				// "UnitOfLength" element always have a value.
				if(String.IsNullOrEmpty(value))
					unitOfLength = "m";//m stands for meter
				else
					unitOfLength = value; 
			}
		}

		/// <summary>
		/// Starts true. Only the compatibility-checking load path in LoadFromXml sets it to false.
		/// </summary>
		private bool bIsVersionCompatible;
		public bool IsVersionCompatible
		{
			get { return bIsVersionCompatible; }
			set { bIsVersionCompatible = value; }
		}

		/// <summary>
		/// Builds a default configuration with one "As is" profile, one archiver level (index 0)
		/// and empty store lists. LoadFromXml passes null for ioConfig and then replaces the level
		/// array and the profiles.
		/// </summary>
		public ArchiverConfiguration(CIoConfig ioConfig)
		{
			// Initial capacity only; the list grows as profiles are added.
			Profiles = new List<Profile>(4);
			Profile profile = Profile.CreateProfile("As is", ProfileType.Normal, true);
			Profiles.Add(profile);
			ExternalTriggers = new List<ExternalTrigger>();
			UnSyncedExternalTriggers = new List<ExternalTrigger>();
            UnitOfLength = "m";
			IsVersionCompatible = true;
			// Exactly one level to start. The loop gives each level its index and a back reference
			// to this configuration.
			Levels = new ArchiverLevelConfiguration[1];
			for (int i = 0; i < Levels.Length; ++i)
			{
				Levels[i] = new ArchiverLevelConfiguration(i, ioConfig, this);
			}
			QdrLevel = null;
			HDLevels = new List<HDArchiverLevelConfiguration>();
			DBLevels = new List<DBLevelConfiguration>();
			KafkaLevels = new List<KafkaLevelConfiguration>();
			MindSphereLevels = new List<MindSphereLevelConfiguration>();
			MqttLevels = new List<MqttLevelConfiguration>();
			// Clears a shared singleton. Any new configuration, including one built while loading,
			// resets the MQTT id tracking held there.
			MqttIdDuplicatesChecker.Instance.Clear(true);
		}

		/// <summary>
		/// Numbers the new level with the current array length, so it gets the next index after the
		/// existing levels.
		/// </summary>
		public ArchiverLevelConfiguration AddLevel(CIoConfig ioConfig)
		{
			ArchiverLevelConfiguration newLevel = new ArchiverLevelConfiguration(this.Levels.Length, ioConfig, this);
			this.AddLevel(newLevel);
			return newLevel;
		}

		/// <summary>
		/// Grows the array by one, copies the old entries and puts the new level last. Callers
		/// holding the old array reference do not see the new level.
		/// </summary>
		public void AddLevel(ArchiverLevelConfiguration newLevel)
		{
			ArchiverLevelConfiguration[] newLevels = new ArchiverLevelConfiguration[this.Levels.Length + 1];
			this.Levels.CopyTo(newLevels, 0);
			newLevels[newLevels.Length - 1] = newLevel;
			this.Levels = newLevels;
		}

		/// <summary>
		/// Finds the level by reference and rebuilds the array without it; returns false when the
		/// level is not present. Example: for three levels with the target at index 1, entry 0 is
		/// copied, then one entry (3-1-1) is copied from index 2 to index 1.
		/// </summary>
		public bool RemoveLevel(ArchiverLevelConfiguration level)
		{
			int indexLevel = Array.IndexOf(this.Levels, level);
			if (indexLevel < 0)
				return false;
			ArchiverLevelConfiguration[] newLevels = new ArchiverLevelConfiguration[this.Levels.Length - 1];
			// Skips the first copy when the removed level is the first one.
			if (indexLevel != 0)
				Array.Copy(this.Levels, 0, newLevels, 0, indexLevel);
			// Skips the tail copy when the removed level is the last one.
			if (indexLevel != this.Levels.Length - 1)
				Array.Copy(this.Levels, indexLevel + 1, newLevels, indexLevel, this.Levels.Length - indexLevel - 1);
			this.Levels = newLevels;
			return true;
		}

		/// <summary>
		/// Name match ignores case, so "as is" finds the default "As is" profile. The first match
		/// in list order wins, and null means no match.
		/// </summary>
		public Profile GetProfile(string name)
		{
			foreach (Profile profile in Profiles)
			{
				if (String.Compare(profile.Name, name, true) == 0)
					return profile;
			}
			return null;
		}

		/// <summary>
		/// Full save (bFull = true) into an unindented string, so VersionCompat attributes are
		/// included.
		/// </summary>
		public string SerializeToXml()
		{
			XmlWriterSettings xmlSettings = new XmlWriterSettings();
			xmlSettings.Indent = false;
			xmlSettings.Encoding = Encoding.UTF8;
			
			// Starting capacity of 64 KB; the builder grows as needed.
			StringBuilder stringBuilder = new StringBuilder(0x10000 /* 64*1024 */);
			XmlWriter xmlOut = XmlWriter.Create(stringBuilder, xmlSettings);

			this.SaveToXml(xmlOut, true);

			xmlOut.Close();
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Writes the full XML as UTF-8 without a byte order mark into memory, then LZ4-encodes it.
		/// The stored UncompressedSize is what UncompressToXmlDocument needs to decode the bytes.
		/// </summary>
		public CompressedXml Compress()
		{
			System.IO.MemoryStream stream = new System.IO.MemoryStream(0x40000); //256 kB
			System.IO.StreamWriter stringwriter = new System.IO.StreamWriter(stream, new UTF8Encoding(false));

			XmlWriterSettings xmlSettings = new XmlWriterSettings();
			xmlSettings.Indent = false;
			xmlSettings.Encoding = Encoding.UTF8;
			// Line breaks inside values are written as character references, so they survive the
			// round trip unchanged.
			xmlSettings.NewLineHandling = NewLineHandling.Entitize;

			XmlWriter xmlOut = XmlWriter.Create(stringwriter, xmlSettings);
			// The flag is raised only for the duration of this save and lowered right after it.
			Crypt.BackWardsCompatible.Value = true;
			this.SaveToXml(xmlOut, true);
			Crypt.BackWardsCompatible.Value = false;
			// Closing flushes the XML writer and the stream writer into the memory stream. Length
			// would be short if it were read before this.
			xmlOut.Close();
			// GetBuffer can return more bytes than were written, so only the first
			// uncompressedSize bytes are encoded.
			int uncompressedSize = (int)stream.Length;
			return new CompressedXml
			{
				Bytes = LZ4cc.LZ4Codec.Encode32(stream.GetBuffer(), 0, uncompressedSize),
				UncompressedSize = uncompressedSize,
			};
		}

		/// <summary>
		/// Writes an indented file with an XML declaration. bFull is false, so no VersionCompat
		/// attributes are written.
		/// </summary>
		public void SaveToXml(string fileName)
		{
			XmlTextWriter xmlOut = new XmlTextWriter(fileName, Encoding.UTF8);
			xmlOut.Formatting = Formatting.Indented;
			xmlOut.WriteStartDocument();
			this.SaveToXml(xmlOut, false);
			xmlOut.WriteEndDocument();
			xmlOut.Flush();
			xmlOut.Close();
		}

		/// <summary>
		/// Writes the sections in a fixed order: unit, profiles, both trigger lists, archiver
		/// levels, optional QDR, then HD, DB, Kafka, MindSphere and MQTT stores. LoadFromXml looks
		/// sections up by name, so it does not depend on this order.
		/// </summary>
		public void SaveToXml(XmlWriter xmlOut, bool bFull)
		{
			int nVersion = ArchiverConfiguration.Version;

			xmlOut.WriteStartElement("ArchiverConfiguration");
			xmlOut.WriteAttributeString("Version", nVersion.ToString());
			// The compatibility number is computed from the profiles and the MQTT store count (see
			// GetVersionCompatibilityNumber).
			if (bFull)
				xmlOut.WriteAttributeString("VersionCompat", GetVersionCompatibilityNumber(false).ToString());

			xmlOut.WriteElementString("UnitOfLength", UnitOfLength);

			ArchiverConfiguration.SaveProfiles(xmlOut, Profiles);
			SaveExternalTriggers(xmlOut, "ExternalTriggers", ExternalTriggers);
			SaveExternalTriggers(xmlOut, "UnSyncedExternalTriggers", UnSyncedExternalTriggers);

			xmlOut.WriteStartElement("ArchiverLevels");
			// The Count attribute is informational. LoadFromXml sizes the array from the child
			// nodes, not from Count.
			xmlOut.WriteAttributeString("Count", Levels.Length.ToString());
			foreach (ArchiverLevelConfiguration level in Levels)
			{
				level.SaveToXml(xmlOut, bFull, this, bFull);
			}
			xmlOut.WriteEndElement();

			// The "QDR" element is written only when a QDR level exists; on load, its absence
			// leaves QdrLevel null.
			if (QdrLevel != null)
			{
				xmlOut.WriteStartElement("QDR");
				QdrLevel.SaveToXml(xmlOut, bFull, this);
				xmlOut.WriteEndElement();
			}

			xmlOut.WriteStartElement("HDArchiverLevels");
			xmlOut.WriteAttributeString("Count", HDLevels.Count.ToString());
			foreach (HDArchiverLevelConfiguration level in HDLevels)
			{
				xmlOut.WriteStartElement("HDArchiverLevel");
				// The store type is written as its integer value. LoadFromXml uses it to choose
				// which concrete class to create.
				xmlOut.WriteAttributeString("Type", ((int)level.StoreType).ToString());
				if (bFull) //this prevents error that WriteAttributeString must be done before child elements are added
					xmlOut.WriteAttributeString("VersionCompat", level.GetVersionCompatibilityNumber(false).ToString());
				level.SaveToXml(xmlOut, bFull);
				xmlOut.WriteEndElement();
			}
			xmlOut.WriteEndElement();

			xmlOut.WriteStartElement("DBArchiverLevels");
			xmlOut.WriteAttributeString("Count", DBLevels.Count.ToString());
			foreach (DBLevelConfiguration level in DBLevels)
			{
				xmlOut.WriteStartElement("DBArchiverLevel");
				xmlOut.WriteAttributeString("Type", ((int)level.StoreType).ToString());
				if (bFull) //this prevents error that WriteAttributeString must be done before child elements are added
					xmlOut.WriteAttributeString("VersionCompat", level.GetVersionCompatibilityNumber(false).ToString());
				level.SaveToXml(xmlOut, bFull);
				xmlOut.WriteEndElement();
			}
			xmlOut.WriteEndElement();

			xmlOut.WriteStartElement("KafkaArchiverLevels");
			xmlOut.WriteAttributeString("Count", KafkaLevels.Count.ToString());
			foreach (KafkaLevelConfiguration level in KafkaLevels)
			{
				xmlOut.WriteStartElement("KafkaArchiverLevel");
				xmlOut.WriteAttributeString("Type", ((int)level.StoreType).ToString());
				if (bFull) //this prevents error that WriteAttributeString must be done before child elements are added
					xmlOut.WriteAttributeString("VersionCompat", level.GetVersionCompatibilityNumber(false).ToString());
				level.SaveToXml(xmlOut, bFull);
				xmlOut.WriteEndElement();
			}
			xmlOut.WriteEndElement();
			
			xmlOut.WriteStartElement("MindSphereArchiverLevels");
			xmlOut.WriteAttributeString("Count", MindSphereLevels.Count.ToString());
			foreach (MindSphereLevelConfiguration level in MindSphereLevels)
			{
				xmlOut.WriteStartElement("MindSphereArchiverLevel");
				xmlOut.WriteAttributeString("Type", ((int)level.StoreType).ToString());
				if (bFull) //this prevents error that WriteAttributeString must be done before child elements are added
					xmlOut.WriteAttributeString("VersionCompat", level.GetVersionCompatibilityNumber(false).ToString());
				level.SaveToXml(xmlOut, bFull);
				xmlOut.WriteEndElement();
			}
			xmlOut.WriteEndElement();

			xmlOut.WriteStartElement("MqttArchiverLevels");
			xmlOut.WriteAttributeString("Count", MqttLevels.Count.ToString());
			foreach (MqttLevelConfiguration level in MqttLevels)
			{
				xmlOut.WriteStartElement("MqttArchiverLevel");
				xmlOut.WriteAttributeString("Type", ((int)level.StoreType).ToString());
				if (bFull) //this prevents error that WriteAttributeString must be done before child elements are added
					xmlOut.WriteAttributeString("VersionCompat", level.GetVersionCompatibilityNumber(false).ToString());
				level.SaveToXml(xmlOut, true); //always do full save, because id is restored elsewhere
				xmlOut.WriteEndElement();
			}
			xmlOut.WriteEndElement();

			xmlOut.WriteEndElement();
		}

		/// <summary>
		/// Shared static helper that writes the profiles wrapped in a "Profiles" element with a
		/// Count attribute. LoadProfiles requires this element.
		/// </summary>
		internal static void SaveProfiles(XmlWriter xmlOut, List<Profile> profiles)
		{
			xmlOut.WriteStartElement("Profiles");
			xmlOut.WriteAttributeString("Count", profiles.Count.ToString());
			foreach (Profile profile in profiles)
			{
				profile.SaveToXml(xmlOut);
			}
			xmlOut.WriteEndElement();
		}

		/// <summary>
		/// nodeName lets the same writer produce both the "ExternalTriggers" and the
		/// "UnSyncedExternalTriggers" sections.
		/// </summary>
		protected void SaveExternalTriggers(XmlWriter xmlOut, string nodeName, List<ExternalTrigger> triggers)
		{
			xmlOut.WriteStartElement(nodeName);
			xmlOut.WriteAttributeString("Count", triggers.Count.ToString());
			foreach (ExternalTrigger trigger in triggers)
			{
				trigger.SaveToXml(xmlOut);
			}
			xmlOut.WriteEndElement();
		}

		/// <summary>
		/// XmlResolver is null, so no external resources are fetched while parsing. No
		/// compatibility check is done on this path.
		/// </summary>
		public static ArchiverConfiguration DeserializeFromXml(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(xml);
			return ArchiverConfiguration.LoadFromXml(doc);
		}
		/// <summary>
		/// Returns null for null input. This is the only public entry point that loads with the
		/// version-compatibility check turned on.
		/// </summary>
		public static ArchiverConfiguration Uncompress(CompressedXml compressed)
		{
			if (compressed == null)
				return null;
			return ArchiverConfiguration.LoadFromXml(UncompressToXmlDocument(compressed), true);
		}
		public static XmlDocument UncompressToXmlDocument(CompressedXml compressed)
		{
			if (compressed == null)
				return null;
			// Decoding needs the original length stored by Compress.
			byte[] bytesUncompressed = LZ4cc.LZ4Codec.Decode32(compressed.Bytes, 0, compressed.Bytes.Length, compressed.UncompressedSize);
			XmlDocument doc = new XmlDocument();
			// Reads the bytes as UTF-8 without expecting a byte order mark, matching the way
			// Compress wrote them.
			XmlReader reader = XmlReader.Create(new System.IO.StreamReader(new System.IO.MemoryStream(bytesUncompressed), new UTF8Encoding(false)));
			doc.Load(reader);
			reader.Close();
			return doc;
		}
		/// <summary>
		/// Loads a file and skips whitespace-only nodes, so ChildNodes counts in LoadFromXml are
		/// not inflated by indentation from the indented file writer. The reader is closed even if
		/// parsing throws.
		/// </summary>
		public static ArchiverConfiguration LoadFromXml(string fileName)
		{
			XmlTextReader xmlOut = null;
			try
			{
				xmlOut = new XmlTextReader(fileName);
				xmlOut.WhitespaceHandling = WhitespaceHandling.None;
				xmlOut.XmlResolver = null;
				XmlDocument doc = new XmlDocument();
				doc.Load(xmlOut);
				return ArchiverConfiguration.LoadFromXml(doc);
			}
			finally
			{
				if (xmlOut != null)
					xmlOut.Close();
			}
		}

		public static ArchiverConfiguration LoadFromXml(XmlDocument doc)
		{
			return LoadFromXml(doc, false);
		}

		/// <summary>
		/// Builds a default configuration, then overwrites each part from the document. The root
		/// element and "ArchiverLevels" are required and throw when missing; "Profiles" is required
		/// inside LoadProfiles. Triggers, QDR and every store section are optional. With
		/// bCheckVersionCompatibility, any element whose VersionCompat exceeds what this reader
		/// supports, and any unknown store type, clears IsVersionCompatible without stopping the
		/// load.
		/// </summary>
		private static ArchiverConfiguration LoadFromXml(XmlDocument doc, bool bCheckVersionCompatibility)
		{
			int nArchVersion = 0;
			ArchiverConfiguration archConfig = new ArchiverConfiguration(null);

			XmlNode rootNode = doc["ArchiverConfiguration"];
			if (rootNode == null)
				throw new InvalidArchiverConfigurationException("ArchiverConfiguration", string.Empty);

			nArchVersion = XmlHelper.LoadAttributeInt(rootNode, "Version", 0);
			// Example: a stored Version of 19 sets WasV6Config to true; 20 or 21 sets it to false.
			archConfig.WasV6Config = nArchVersion < V7Version;
			
			// A missing VersionCompat reads as 0, which never exceeds the loader's number, so
			// older files pass.
			if (bCheckVersionCompatibility && XmlHelper.LoadAttributeInt(rootNode, "VersionCompat", 0) > archConfig.GetVersionCompatibilityNumber(true))
				archConfig.bIsVersionCompatible = false;
			
			// The current value "m" is the fallback when the element is absent.
			archConfig.UnitOfLength = XmlHelper.LoadElementString(rootNode, "UnitOfLength", archConfig.UnitOfLength);

			bool bProfilesVersionCompatible;
			archConfig.Profiles = ArchiverConfiguration.LoadProfiles(rootNode, out bProfilesVersionCompatible);
			// Re-adds the built-in profile when the file lacks it, because LoadProfiles replaced
			// the constructor's list.
			if (archConfig.GetProfile("As is") == null)
				archConfig.Profiles.Add(Profile.CreateProfile("As is", ProfileType.Normal, true));

			if (bCheckVersionCompatibility && !bProfilesVersionCompatible)
				archConfig.bIsVersionCompatible = false;

			
			LoadExternalTriggers(rootNode["ExternalTriggers"], archConfig.ExternalTriggers);
			LoadExternalTriggers(rootNode["UnSyncedExternalTriggers"], archConfig.UnSyncedExternalTriggers);

			XmlNode levelsNode = rootNode["ArchiverLevels"];
			if (levelsNode == null)
				throw new InvalidArchiverConfigurationException(rootNode.Name, "ArchiverLevels");
			// Every child node of "ArchiverLevels" becomes a level, numbered by position. The
			// constructor's default level is discarded.
			archConfig.Levels = new ArchiverLevelConfiguration[levelsNode.ChildNodes.Count];
			for (int i = 0; i < levelsNode.ChildNodes.Count; ++i)
			{
				ArchiverLevelConfiguration level = new ArchiverLevelConfiguration(i);
				XmlNode levelNode = levelsNode.ChildNodes[i];
				level.LoadFromXml(archConfig, levelNode, nArchVersion, bCheckVersionCompatibility);
				archConfig.Levels[i] = level;
				// The level-level compatibility check runs after the level has loaded, and it
				// marks both the level and the whole configuration.
				if (bCheckVersionCompatibility && XmlHelper.LoadAttributeInt(levelNode, "VersionCompat", 0) > level.GetVersionCompatibilityNumber(true))
				{
					level.IsVersionCompatible = false;
					archConfig.IsVersionCompatible = false;
				}
			}

			XmlNode qdrNode = rootNode["QDR"];
			if (qdrNode != null)
			{
				archConfig.QdrLevel = QdrLevelConfiguration.LoadFromXml(archConfig, qdrNode, nArchVersion, bCheckVersionCompatibility);
				if (!archConfig.QdrLevel.IsVersionCompatible)
					archConfig.IsVersionCompatible = false;
			}
			else
				archConfig.QdrLevel = null;

			XmlNode hdNodes = rootNode["HDArchiverLevels"];
			if (hdNodes != null)
			{
				for (int i = 0; i < hdNodes.ChildNodes.Count; ++i)
				{
					HDArchiverLevelConfiguration store = null;
					XmlNode hdNode = hdNodes.ChildNodes[i];
					// A missing Type defaults to DataStoreType.DB. A type that matches none of the
					// three HD types is skipped instead of loaded.
					DataStoreType dsType = (DataStoreType)XmlHelper.LoadAttributeInt(hdNode, "Type", (int)DataStoreType.DB);
					if (dsType == DataStoreType.HdTime)
						store = new HDTimeArchiverLevelConfiguration();
					else if (dsType == DataStoreType.HdEvent)
						store = new HDEventArchiverLevelConfiguration();
					else if (dsType == DataStoreType.HdLength)
						store = new HDLengthArchiverLevelConfiguration();
					else
					{
						// The skipped store is lost from the result. When checking, this is
						// recorded as an incompatibility.
						if (bCheckVersionCompatibility)
							archConfig.IsVersionCompatible = false;
						continue;
					}

					store.LoadFromXml(archConfig, hdNode, nArchVersion);
					archConfig.HDLevels.Add(store);
					if (bCheckVersionCompatibility && XmlHelper.LoadAttributeInt(hdNode, "VersionCompat", 0) > store.GetVersionCompatibilityNumber(true))
					{
						store.IsVersionCompatible = false;
						archConfig.IsVersionCompatible = false;
					}
				}
			}

			XmlNode dbNodes = rootNode["DBArchiverLevels"];
			if (dbNodes != null)
			{
				for (int i = 0; i < dbNodes.ChildNodes.Count; ++i)
				{
					DBLevelConfiguration store = null;
					XmlNode dbNode = dbNodes.ChildNodes[i];
					// Only DBTime stores are accepted in this section; any other type is skipped.
					DataStoreType dsType = (DataStoreType)XmlHelper.LoadAttributeInt(dbNode, "Type", (int)DataStoreType.DB);
					if (dsType == DataStoreType.DBTime)
						store = new DBTimeLevelConfiguration();
					else
					{
						if (bCheckVersionCompatibility)
							archConfig.IsVersionCompatible = false;
						continue;
					}

					store.LoadFromXml(archConfig, dbNode, nArchVersion);
					archConfig.DBLevels.Add(store);
					if (bCheckVersionCompatibility && XmlHelper.LoadAttributeInt(dbNode, "VersionCompat", 0) > store.GetVersionCompatibilityNumber(true))
					{
						store.IsVersionCompatible = false;
						archConfig.IsVersionCompatible = false;
					}
				}
			}

			XmlNode kafkaNodes = rootNode["KafkaArchiverLevels"];
			if (kafkaNodes != null)
			{
				for (int i = 0; i < kafkaNodes.ChildNodes.Count; ++i)
				{
					KafkaLevelConfiguration store = null;
					XmlNode dbNode = kafkaNodes.ChildNodes[i];
					DataStoreType dsType = (DataStoreType)XmlHelper.LoadAttributeInt(dbNode, "Type", (int)DataStoreType.DB);
					// Only KafkaTime stores are accepted in this section; any other type is
					// skipped.
					if (dsType == DataStoreType.KafkaTime)
						store = new KafkaTimeLevelConfiguration();
					else
					{
						if (bCheckVersionCompatibility)
							archConfig.IsVersionCompatible = false;
						continue;
					}

					store.LoadFromXml(archConfig, dbNode, nArchVersion);
					archConfig.KafkaLevels.Add(store);
					if (bCheckVersionCompatibility && XmlHelper.LoadAttributeInt(dbNode, "VersionCompat", 0) > store.GetVersionCompatibilityNumber(true))
					{
						store.IsVersionCompatible = false;
						archConfig.IsVersionCompatible = false;
					}
				}
			}

			XmlNode mindSphereNodes = rootNode["MindSphereArchiverLevels"];
			if (mindSphereNodes != null)
			{
				for (int i = 0; i < mindSphereNodes.ChildNodes.Count; ++i)
				{
					MindSphereLevelConfiguration store = null;
					XmlNode mindSphereNode = mindSphereNodes.ChildNodes[i];
					DataStoreType dsType = (DataStoreType)XmlHelper.LoadAttributeInt(mindSphereNode, "Type", (int)DataStoreType.DB);
					// Only MindSphere stores are accepted in this section; any other type is
					// skipped.
					if (dsType == DataStoreType.MindSphere)
						store = new MindSphereLevelConfiguration();
					else
					{
						if (bCheckVersionCompatibility)
							archConfig.IsVersionCompatible = false;
						continue;
					}

					store.LoadFromXml(archConfig, mindSphereNode, nArchVersion);
					archConfig.MindSphereLevels.Add(store);
					if (bCheckVersionCompatibility && XmlHelper.LoadAttributeInt(mindSphereNode, "VersionCompat", 0) > store.GetVersionCompatibilityNumber(true))
					{
						store.IsVersionCompatible = false;
						archConfig.IsVersionCompatible = false;
					}
				}
			}
			
			XmlNode mqttNodes = rootNode["MqttArchiverLevels"];
			if (mqttNodes != null)
			{
				for (int i = 0; i < mqttNodes.ChildNodes.Count; ++i)
				{
					MqttLevelConfiguration store = null;
					XmlNode mqttNode = mqttNodes.ChildNodes[i];
					DataStoreType dsType = (DataStoreType)XmlHelper.LoadAttributeInt(mqttNode, "Type", (int)DataStoreType.DB);
					// Only Mqtt stores are accepted in this section; any other type is skipped.
					if (dsType == DataStoreType.Mqtt)
						store = new MqttLevelConfiguration();
					else
					{
						if (bCheckVersionCompatibility)
							archConfig.IsVersionCompatible = false;
						continue;
					}

					store.LoadFromXml(archConfig, mqttNode, nArchVersion);
					archConfig.MqttLevels.Add(store);
					if (bCheckVersionCompatibility && XmlHelper.LoadAttributeInt(mqttNode, "VersionCompat", 0) > store.GetVersionCompatibilityNumber(true))
					{
						store.IsVersionCompatible = false;
						archConfig.IsVersionCompatible = false;
					}
				}
			}

			
			return archConfig;
		}

		/// <summary>
		/// Shared static loader that throws when "Profiles" is missing. A child that
		/// Profile.LoadFromXml returns as null is left out and reported through
		/// bIsVersionCompatible = false, instead of failing the load.
		/// </summary>
		internal static List<Profile> LoadProfiles(XmlNode rootNode, out bool bIsVersionCompatible)
		{
			bIsVersionCompatible = true;
			XmlElement profilesNode = rootNode["Profiles"];
			if (profilesNode == null)
				throw new InvalidArchiverConfigurationException(rootNode.Name, "Profiles");

			List<Profile> list = new List<Profile>();
			foreach (XmlNode profileNode in profilesNode.ChildNodes)
			{
				Profile profile = Profile.LoadFromXml(profileNode);
				if (profile != null)
					list.Add(profile);
				else
					bIsVersionCompatible = false;

			}
			return list;
		}

		/// <summary>
		/// Always clears the target list first, so a missing element yields an empty list rather
		/// than keeping the old entries. Loaded triggers are sorted with their default comparison,
		/// so file order is not kept.
		/// </summary>
		protected static void LoadExternalTriggers(XmlNode node, List<ExternalTrigger> triggers)
		{
			triggers.Clear();
			if (node != null)
			{
				foreach (XmlNode triggerNode in node.ChildNodes)
				{
					triggers.Add(ExternalTrigger.LoadFromXml(triggerNode));
				}
				triggers.Sort();
			}
		}

		/// <summary>
		/// A missing attribute yields 0. A present value goes through int.Parse, which throws on
		/// non-numeric text.
		/// </summary>
		public static int ReadIntAttribute(XmlNode node, string attribName)
		{
			XmlAttribute attrib = node.Attributes[attribName];
			if (attrib == null)
				return 0;
			return int.Parse(attrib.Value);
		}


		/// <summary>
		/// Collects the distinct profiles referenced by the signals; the HashSet drops repeats.
		/// </summary>
		public static void AddUsedProfiles(HashSet<Profile> profiles, List<ArchiverSignal> signals)
		{
			foreach (ArchiverSignal signal in signals)
			{
				profiles.Add(signal.Profile);
			}
		}
		public static void AddUsedProfiles(HashSet<Profile> profiles, List<ArchiverTextChannel> signals)
		{
			foreach (ArchiverTextChannel signal in signals)
			{
				profiles.Add(signal.Profile);
			}
		}

		/// <summary>
		/// Applies the conversion to profiles, archiver levels, the QDR level when present, HD
		/// stores and DB stores.
		/// </summary>
		public void ConvertTechnostrings(ConvertTechnostringFunc convert)
		{
			foreach(Profile profile in this.Profiles)
				profile.ConvertTechnostrings(convert);
			foreach(ArchiverLevelConfiguration level in this.Levels)
				level.ConvertTechnostrings(convert);
			if(this.QdrLevel != null)
				this.QdrLevel.ConvertTechnostrings(convert);
			foreach(HDArchiverLevelConfiguration store in this.HDLevels)
				store.ConvertTechnostrings(convert);
			foreach(DBLevelConfiguration store in this.DBLevels)
				store.ConvertTechnostrings(convert);
		}
		/// <summary>
		/// Compares profiles by name, then the remaining collections position by position, so the
		/// same stores in a different order count as different. UnitOfLength matters only when a
		/// QDR level or an HD length store is present.
		/// </summary>
		public bool IsSame(ArchiverConfiguration config)
		{
			if(config == null)
				return false;
			if(!this.AreProfilesSame(config))
				return false;
			bool bQdrComponents = false;

			if(this.Levels.Length != config.Levels.Length)
				return false;
			for(int i = 0; i < this.Levels.Length; i++)
			{
				if(!this.Levels[i].IsSame(config.Levels[i]))
					return false;
			}

			// When only one side has a QDR level: the branch returns false if this side lacks one,
			// and otherwise passes the other side's value to QdrLevel.IsSame.
			if(((this.QdrLevel != null) || (config.QdrLevel != null)))
			{
				if(this.QdrLevel != null)
				{
					bQdrComponents = true;
					if(!this.QdrLevel.IsSame(config.QdrLevel))
						return false;
				}
				else
					return false;
			}

			if(this.HDLevels.Count != config.HDLevels.Count)
				return false;
			for(int i = 0; i < this.HDLevels.Count; i++)
			{
				// The HD-length check looks at the other configuration's store type at each
				// position.
				if((config.HDLevels[i]).StoreType == DataStoreType.HdLength)
					bQdrComponents = true;
				if(!this.HDLevels[i].IsSame(config.HDLevels[i]))
					return false;
			}

			if(bQdrComponents && UnitOfLength != config.UnitOfLength)
				return false;

			if(this.DBLevels.Count != config.DBLevels.Count)
				return false;
			for(int i = 0; i < this.DBLevels.Count; i++)
			{
				if(!this.DBLevels[i].IsSame(config.DBLevels[i]))
					return false;
			}


			if(this.KafkaLevels.Count != config.KafkaLevels.Count)
				return false;
			for(int i = 0; i < this.KafkaLevels.Count; i++)
			{
				if(!this.KafkaLevels[i].IsSame(config.KafkaLevels[i]))
					return false;
			}

			if (this.MindSphereLevels.Count != config.MindSphereLevels.Count)
				return false;
			for (int i = 0; i < this.MindSphereLevels.Count; i++)
			{
				if (!this.MindSphereLevels[i].IsSame(config.MindSphereLevels[i]))
					return false;
			}

			if(this.MqttLevels.Count != config.MqttLevels.Count)
				return false;
			for(int i = 0; i < this.MqttLevels.Count; i++)
			{
				if(!this.MqttLevels[i].IsSame(config.MqttLevels[i]))
					return false;
			}

			return true;
		}
		/// <summary>
		/// Counts must match, then each profile is looked up by name (ignoring case) in the other
		/// list. List order therefore does not matter here, unlike the level comparisons in IsSame.
		/// </summary>
		public bool AreProfilesSame(ArchiverConfiguration config)
		{
			if(this.Profiles.Count != config.Profiles.Count)
				return false;
			for(int i = 0; i < this.Profiles.Count; i++)
			{
				Profile profile = this.Profiles[i];
				Profile otherProfile = config.GetProfile(profile.Name);
				if(otherProfile == null)
					return false;
				if(!profile.IsSame(otherProfile))
					return false;
			}
			return true;
		}
		/// <summary>
		/// Checks only the archiver levels and the QDR level; the store lists are not consulted.
		/// </summary>
		public bool HasLockedLevels()
		{
			for(int i = 0; i < Levels.Length; i++)
			{
				if(Levels[i].Locked)
					return true;
			}
			if(QdrLevel != null)
			{
				if(QdrLevel.Locked)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Hands out full store licenses first, then lite licenses, to active levels ordered by
		/// descending signal count. The outputs count the licenses consumed.
		/// </summary>
		public void CountActiveLicenses(int licStores, int licLiteStores, out int activeStores, out int activeLiteStores) // liteStore = 20 signals in one store
		{
			activeStores = 0;
			activeLiteStores = 0;

			//we cannot assume that level[0] is most important one, this could be inconsistent config
			List<ArchiverLevelConfiguration> levelsCopy = new List<ArchiverLevelConfiguration>(this.Levels);
			// Active levels sort first, and within each group larger SignalCount comes first.
			// Example: active levels with 50 and 10 signals order as 50 then 10.
			levelsCopy.Sort((ArchiverLevelConfiguration l1, ArchiverLevelConfiguration l2) => 
				{
					if (l1.Active != l2.Active)
						return l1.Active ? -1 : 1;
					return l2.SignalCount - l1.SignalCount;
				}
			);
			foreach (ArchiverLevelConfiguration level in levelsCopy)
			{
				// Inactive levels all sort last, so the first inactive one ends the count.
				if (!level.Active)
					return;
				if (licStores > 0)
				{
					++activeStores;
					--licStores;
				}
				else if (licLiteStores > 0)
				{
					// Rounds up to whole lite stores of 20 signals each. Example: 45 signals gives
					// (45 + 19) / 20 = 3 lite stores.
					int n = (level.SignalCount + 20 - 1) / 20;
					activeLiteStores += n;
					licLiteStores -= n;
				}
				else
					++activeStores;
			}
		}


		/// <summary>
		/// Accumulates into one stats object across all levels and stores. QDR contributes only
		/// through its ML entries, and only when the QDR level is active.
		/// </summary>
		public ArchiverProcessingStats GetProcessingStats(CIoConfig ioconfig)
		{
			ArchiverProcessingStats stats = new ArchiverProcessingStats();
			foreach (ArchiverLevelConfiguration level in this.Levels)
				level.UpdateProcessingStats(stats, ioconfig);
			if(this.QdrLevel != null && this.QdrLevel.Active)
			{
				foreach(MLConfiguration ml in this.QdrLevel.MLs)
					ml.UpdateProcessingStats(stats, ioconfig);
			}

			foreach(HDArchiverLevelConfiguration store in HDLevels)
				store.UpdateProcessingStats(stats, ioconfig);
			foreach(DBLevelConfiguration store in DBLevels)
				store.UpdateProcessingStats(stats, ioconfig);

			foreach(KafkaLevelConfiguration store in KafkaLevels)
				store.UpdateProcessingStats(stats, ioconfig);
			foreach (MindSphereLevelConfiguration store in MindSphereLevels)
				store.UpdateProcessingStats(stats, ioconfig);
			foreach (MqttLevelConfiguration store in MqttLevels)
				store.UpdateProcessingStats(stats, ioconfig);

			return stats;
		}

		/// <summary>
		/// When loading, returns the fixed number this reader supports, which LoadFromXml compares
		/// stored values against. When saving, returns the number a reader needs: at least 7.0.1,
		/// raised by any profile's requirement, and further updated for 7.1.0 when MQTT stores
		/// exist.
		/// </summary>
		private int GetVersionCompatibilityNumber(bool bLoading)
		{
			if (bLoading)
				return VersionCompatibility.CreateNumber(7, 3, 6);
			int number = VersionCompatibility.CreateNumber(7, 0, 1);
			foreach (Profile p in Profiles)
				number = Math.Max(number, p.GetVersionCompatibilityNumberForSave());
			if (MqttLevels.Count > 0)
				number = VersionCompatibility.UpdateNumber(number, 7, 1, 0);
			return number;
		}


		/// <summary>
		/// Returns true on the first enabled stop prevention found, checking the QDR level before
		/// the archiver levels.
		/// </summary>
		public bool IsStopPreventionEnabled()
		{
			if (QdrLevel != null && QdrLevel.StopPrevention.Enabled)			
				return true;
			foreach (ArchiverLevelConfiguration level in Levels)
			{
				if (level.StopPrevention.Enabled)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Only Kafka and MQTT stores are exposed as certifiable children.
		/// </summary>
		public IEnumerable<ICertifiable> GetCertifiableChildItems()
		{
			return
				Enumerable.Empty<ICertifiable>()
				.Concat(KafkaLevels)
				.Concat(MqttLevels);
		}

		/// <summary>
		/// The configuration itself carries no certificate info, so this is always an empty
		/// sequence.
		/// </summary>
		public IEnumerable<ICertificateInfo> GetCertificateInfo() 
		{
			return Enumerable.Empty<ICertificateInfo>();
		}

		/// <summary>
		/// Lazily yields every level in a fixed order: QDR (when present), archiver levels, then
		/// HD, DB, Kafka, MindSphere and MQTT stores. Changing the collections while iterating
		/// affects the sequence.
		/// </summary>
		public IEnumerable<IArchiverLevelConfiguration> EnumerateArchiverLevels()
		{
			if (QdrLevel != null)
				yield return QdrLevel;
			foreach (var lvl in Levels)
				yield return lvl;
			foreach (var lvl in HDLevels)
				yield return lvl;
			foreach (var lvl in DBLevels)
				yield return lvl;
			foreach (var lvl in KafkaLevels)
				yield return lvl;
			foreach (var lvl in MindSphereLevels)
				yield return lvl;
			foreach (var lvl in MqttLevels)
				yield return lvl;
		}
	}
}
