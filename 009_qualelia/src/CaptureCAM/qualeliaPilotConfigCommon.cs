/*
 * Holds configuration sections for cameras, the server, access logging, device communication with
 * signal assignments, clock sync and an RTSP server. Each section writes itself to and reads
 * itself from XML through XmlHelper. The five top-level sections share one pattern: a Version
 * constant, a ReadOnly flag and a savedConfig string. LoadFromXml marks a section read-only and
 * keeps the node's serialized XML when the caller asks for it or when the stored Version differs.
 * SaveToXml then writes that text back verbatim instead of the fields, until EnableEditing clears
 * the flag. Fields are parsed in every case, with the current defaults used for missing elements,
 * and IsSame compares sections value by value.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using qualelia.CaptureCAM.Utility;

namespace qualelia.CaptureCAM
{
    // General configuration per camera
    public class GeneralCameraConfig
    {
        /// <summary>
        /// Written as the Version element. A stored section whose Version differs from this value
        /// loads read-only, while a missing Version element reads as this value and counts as
        /// current.
        /// </summary>
        const int Version = 1;

        /// <summary>
        /// The initial DefaultRootPath of a new config, and the fallback when the DefaultRootPath
        /// element is missing.
        /// </summary>
        public static readonly string DefaultRoot = @"D:\CAPTURESTORAGE";
		public string DefaultRootPath;

		public bool ReadOnly { get; private set; }

        /// <summary>
        /// The serialized XML of the loaded section, written out verbatim while ReadOnly is set. It
        /// is empty for a config built from scratch.
        /// </summary>
        private string savedConfig;

        public GeneralCameraConfig()
        {
			DefaultRootPath = DefaultRoot;
			ReadOnly = false;
			savedConfig = string.Empty;
        }

		/// <summary>
		/// Copy constructor. The read-only state and the saved XML carry over, so the copy saves
		/// the same text as the original.
		/// </summary>
		public GeneralCameraConfig(GeneralCameraConfig config)
		{
			DefaultRootPath = config.DefaultRootPath;
			ReadOnly = config.ReadOnly;
			savedConfig = config.savedConfig;
		}

        /// <summary>
        /// After this call SaveToXml rebuilds the section from the current fields, stamped with the
        /// current Version, instead of writing the saved XML.
        /// </summary>
        public void EnableEditing()
        {
            ReadOnly = false;
        }

        public static void SaveToXml(XmlWriter xmlOut, GeneralCameraConfig config)
        {
			// While the config is read-only, changes to DefaultRootPath are not written; only the
			// saved text is.
			if (config.ReadOnly)
			{
				xmlOut.WriteRaw(config.savedConfig);
			}
			else
			{
				xmlOut.WriteStartElement("GeneralCameraConfig");
				XmlHelper.AddElement(xmlOut, "Version", Version);
				XmlHelper.AddElement(xmlOut, "DefaultRootPath", config.DefaultRootPath);
				xmlOut.WriteEndElement();
			}
        }
        
        public static GeneralCameraConfig LoadFromXml(XmlNode node, bool bIsReadOnly)
        {
            GeneralCameraConfig config = new GeneralCameraConfig();
			// For example, a stored Version of 2 differs from 1, so the section becomes read-only
			// even when bIsReadOnly is false. The fields are still read below, so callers see the
			// stored values.
			if (bIsReadOnly || XmlHelper.LoadElementInt(node, "Version", Version) != Version) // Assuming all config on client is read-only (so defaults, no need to edit)
			{
				config.ReadOnly = true;
				config.savedConfig = XmlHelper.Serialize(node);
			}
			config.DefaultRootPath = XmlHelper.LoadElementString(node, "DefaultRootPath", config.DefaultRootPath);
            return config;
        }

        public bool IsSame(GeneralCameraConfig other)
        {
			if (other == null)
			{
				return false;
			}

			// Only DefaultRootPath takes part, compared ordinally and case-sensitively. ReadOnly
			// and the saved text are ignored.
			return DefaultRootPath.Equals(other.DefaultRootPath);
        }
    }

    // Access logging configuration
    public class AccessLogConfig
    {
        /// <summary>
        /// The element name used both by SaveToXml and by GeneralServerConfig.LoadFromXml to find
        /// this child node.
        /// </summary>
        internal const string RootElement = "AccessLogConfig";
        public AccessLogFormat Format;
        public int RetentionPeriod;
        public bool UseAlternativePath;
        public string AlternativePath;
        public string Username;
        public string Password; // encrypted when written to XML
        
        public AccessLogConfig()
        {
            Format = AccessLogFormat.Default; // use default access log path
            RetentionPeriod = 30;             // 30 days retention period
            UseAlternativePath = false;       // do not use alternative path
            AlternativePath = Username = Password = String.Empty;
        }

        /// <summary>
        /// Copies every field. The GeneralServerConfig copy constructor uses it to give its copy a
        /// separate AccessLogConfig object.
        /// </summary>
        internal AccessLogConfig(AccessLogConfig config)
        {
            Format = config.Format;
            RetentionPeriod = config.RetentionPeriod;
            UseAlternativePath = config.UseAlternativePath;
            AlternativePath = config.AlternativePath;
            Username = config.Username;
            Password = config.Password;
        }

        public void SaveToXml(XmlWriter xmlOut)
        {
            xmlOut.WriteStartElement(RootElement);
            // The enum is stored as its integer value and cast back on load.
            XmlHelper.AddElement(xmlOut, "Format", (int)Format);
            XmlHelper.AddElement(xmlOut, "RetentionPeriod", RetentionPeriod);
            XmlHelper.AddElement(xmlOut, "UseAlternativePath", UseAlternativePath);
            XmlHelper.AddElement(xmlOut, "AlternativePath", AlternativePath);
            XmlHelper.AddElement(xmlOut, "Username", Username);
            // The password is held decrypted in memory and goes through Crypt.Encrypt only when
            // written.
            XmlHelper.AddElement(xmlOut, "Password", Crypt.Encrypt(Password));
            xmlOut.WriteEndElement();
        }
        
        public void LoadFromXml(XmlNode node)
        {
            Format = (AccessLogFormat)XmlHelper.LoadElementInt(node, "Format", (int)Format);
            RetentionPeriod = XmlHelper.LoadElementInt(node, "RetentionPeriod", RetentionPeriod);
            UseAlternativePath = XmlHelper.LoadElementBool(node, "UseAlternativePath", UseAlternativePath);
            AlternativePath = XmlHelper.LoadElementString(node, "AlternativePath", AlternativePath);
            Username = XmlHelper.LoadElementString(node, "Username", Username);
            // The default is the encrypted current password, so a missing element decrypts back to
            // the current value. This relies on Decrypt reversing Encrypt.
            Password = Crypt.Decrypt(XmlHelper.LoadElementString(node, "Password", Crypt.Encrypt(Password)));
        }

        /// <summary>
        /// Compares all six fields. Strings use ordinal equality through ==, so null equals only
        /// null.
        /// </summary>
        public bool IsSame(AccessLogConfig other)
        {
			if (other == null)
			{
				return false;
			}

			if (Format != other.Format)
				return false;
			if (RetentionPeriod != other.RetentionPeriod)
				return false;
			if (UseAlternativePath != other.UseAlternativePath)
				return false;
			if (AlternativePath != other.AlternativePath)
				return false;
			if (Username != other.Username)
				return false;
			if (Password != other.Password)
				return false;

			return true;
        }
    }
    
    // General server configuration
    public class GeneralServerConfig
    {
        /// <summary>
        /// Plays the same role as GeneralCameraConfig.Version and is checked on its own for this
        /// section.
        /// </summary>
        const int Version = 1;

        private string savedConfig;

        public bool ReadOnly { get; private set; }

		public bool EnableRemoteConfiguration;

		public AccessLogConfig AccessLogConfiguration;

        public GeneralServerConfig()
        {
            ReadOnly = false;
            savedConfig = String.Empty;

			EnableRemoteConfiguration = true;
			// Starts with a fresh AccessLogConfig, so the access log defaults remain when the
			// AccessLogConfig element is missing on load.
			AccessLogConfiguration = new AccessLogConfig();
     
        }

		public GeneralServerConfig(GeneralServerConfig config)
		{
			ReadOnly = config.ReadOnly;
			savedConfig = config.savedConfig;

			EnableRemoteConfiguration = config.EnableRemoteConfiguration;
			// Deep-copies the access log settings, so edits to the copy do not reach the original.
			AccessLogConfiguration = new AccessLogConfig(config.AccessLogConfiguration);
		}

        public void EnableEditing()
        {
            ReadOnly = false;
        }
        
        public static void SaveToXml(XmlWriter xmlOut, GeneralServerConfig config)
        {
			if (config.ReadOnly)
			{
				xmlOut.WriteRaw(config.savedConfig);
			}
			else
			{
				xmlOut.WriteStartElement("GeneralServerConfig");
				XmlHelper.AddElement(xmlOut, "Version", Version);
				XmlHelper.AddElement(xmlOut, "EnableRemoteConfiguration", config.EnableRemoteConfiguration);
				// The access log settings are written as a nested element inside
				// GeneralServerConfig, which is where LoadFromXml looks for them.
				config.AccessLogConfiguration.SaveToXml(xmlOut);
				xmlOut.WriteEndElement();
			}
        }
        
        public static GeneralServerConfig LoadFromXml(XmlNode node, bool bIsReadOnly)
        {
            GeneralServerConfig config = new GeneralServerConfig();
			if (bIsReadOnly || XmlHelper.LoadElementInt(node, "Version", Version) != Version) // Assuming all config on client is read-only (so defaults, no need to edit)
			{
				config.ReadOnly = true;
				config.savedConfig = XmlHelper.Serialize(node);
			}
			config.EnableRemoteConfiguration = XmlHelper.LoadElementBool(node, "EnableRemoteConfiguration", config.EnableRemoteConfiguration); 
			// The XmlNode indexer returns the first child element with this name, or null when
			// there is none.
			XmlNode accessLogNode = node[AccessLogConfig.RootElement];
			if (accessLogNode != null)
			{
				config.AccessLogConfiguration.LoadFromXml(accessLogNode);
			}
            return config;
        }

        public bool IsSame(GeneralServerConfig other)
        {
			if (other == null)
			{
				return false;
			}

			// Compares the remote-configuration flag and the nested access log settings. ReadOnly
			// and the saved text are not compared.
			return EnableRemoteConfiguration.Equals(other.EnableRemoteConfiguration)
				&& AccessLogConfiguration.IsSame(other.AccessLogConfiguration);
        }
    }

	//PDA communication config
	public class PdaCommConfig
	{
		const int Version = 1;

		private string savedConfig;

		public bool ReadOnly { get; private set; }

		/// <summary>
		/// In XML, ListenPortNr is stored as ListenPort; DiscoveryPortNr and DebugPortNr likewise
		/// drop the Nr suffix.
		/// </summary>
		public int ListenPortNr;
		public bool UseTcpForData;
		public string DiscoveryAddress;
		public int DiscoveryPortNr;
		public string DebugAddress;
		public int DebugPortNr;

		public PdaSignalConfig SignalAssignments;


		public PdaCommConfig()
		{
			ReadOnly = false;
			savedConfig = String.Empty;

			// Any of these defaults that is missing from stored XML keeps its value, because
			// LoadFromXml starts from a new instance.
			ListenPortNr = 9120;
			UseTcpForData = false;
			DiscoveryAddress = "238.23.7.78";
			DiscoveryPortNr = 2378;
			DebugAddress = "";
			DebugPortNr = 6000;

			SignalAssignments = new PdaSignalConfig();
		}

		public void EnableEditing()
		{
			ReadOnly = false;
		}

		public static void SaveToXml(XmlWriter writer, PdaCommConfig config)
		{
			if (config.ReadOnly)
			{
				writer.WriteRaw(config.savedConfig);
			}
			else
			{
				writer.WriteStartElement("PdaComm");
				XmlHelper.AddElement(writer, "Version", Version);
				XmlHelper.AddElement(writer, "ListenPort", config.ListenPortNr);
				XmlHelper.AddElement(writer, "UseTcpForData", config.UseTcpForData);
				XmlHelper.AddElement(writer, "DiscoveryAddress", config.DiscoveryAddress);
				XmlHelper.AddElement(writer, "DiscoveryPort", config.DiscoveryPortNr);
				XmlHelper.AddElement(writer, "DebugAddress", config.DebugAddress);
				XmlHelper.AddElement(writer, "DebugPort", config.DebugPortNr);
				// The signal assignments are nested inside PdaComm. On load, PdaSignalConfig finds
				// them by their PDASignalAssignment element name.
				config.SignalAssignments.SaveToXml(writer);
				writer.WriteEndElement();
			}
		}

		public static PdaCommConfig LoadFromXml(XmlNode root, bool bIsReadOnly)
		{
			PdaCommConfig config = new PdaCommConfig();
			if (bIsReadOnly || XmlHelper.LoadElementInt(root, "Version", Version) != Version) // Assuming all config on client is read-only (so defaults, no need to edit)
			{
				config.ReadOnly = true;
				config.savedConfig = XmlHelper.Serialize(root);
			}
			config.ListenPortNr = XmlHelper.LoadElementInt(root, "ListenPort", config.ListenPortNr);
            config.UseTcpForData = XmlHelper.LoadElementBool(root, "UseTcpForData", config.UseTcpForData);
            config.DiscoveryAddress = XmlHelper.LoadElementString(root, "DiscoveryAddress", config.DiscoveryAddress);
            config.DiscoveryPortNr = XmlHelper.LoadElementInt(root, "DiscoveryPort", config.DiscoveryPortNr);
            config.DebugAddress = XmlHelper.LoadElementString(root, "DebugAddress", config.DebugAddress);
            config.DebugPortNr = XmlHelper.LoadElementInt(root, "DebugPort", config.DebugPortNr);

			// Passes the section root. PdaSignalConfig.LoadFromXml moves down to the
			// PDASignalAssignment child itself.
			config.SignalAssignments.LoadFromXml(root);

			return config;
		}

		/// <summary>
		/// Compares only ListenPortNr, UseTcpForData and the signal assignments. The addresses, the
		/// other ports and the read-only state are not part of the comparison.
		/// </summary>
		public bool IsSame(PdaCommConfig other)
		{
			if (other == null)
			{
				return false;
			}

			if (SignalAssignments == null && other.SignalAssignments != null)
			{
				return false;
			}

			return ListenPortNr == other.ListenPortNr 
				&& UseTcpForData == other.UseTcpForData 
                && SignalAssignments.IsSame(other.SignalAssignments);
		}
	}

    /// <summary>
    /// Maps each of MaxCameras signal slots, by index, to a camera id, with -1 marking an
    /// unassigned slot.
    /// </summary>
    public class PdaSignalConfig
    {
        // maximum number of signals to assign
        // keep in sync with PDAOPCClient.PDAOPCClient::MAX_PDA_SIGNALS
        // couldn't access this constant from CaptureCAMSDK
        public const int MaxCameras = 64;

        
        /// <summary>
        /// Has MaxCameras entries from construction onward. The setter copies into it and rejects
        /// arrays of any other length, and every index write is bounded, so indexes 0 to MaxCameras
        /// - 1 stay valid.
        /// </summary>
        private int[] assignments;

        /// <summary>
        /// Assigns camera ids to slots in list order. For camIds [7, 3], slot 0 gets 7, slot 1 gets
        /// 3 and slots 2 to 63 stay -1. A null list leaves every slot at -1, and a longer list is
        /// logged and cut to its first 64 ids.
        /// </summary>
        public static PdaSignalConfig CreateDefaultConfig(List<int> camIds)
        {
            PdaSignalConfig config = new PdaSignalConfig();
            if (camIds == null)
                return config;

            int nrActiveCams = camIds.Count;
            if (nrActiveCams > MaxCameras)
            {
                qualelia.Logging.qualeliaLogger.LogFormat(qualelia.Logging.Level.Exception,
                    "PdaSignalConfig CreateDefaultConfig: exceeded the limit of {0} cameras!", MaxCameras);
                nrActiveCams = MaxCameras;
            }
            for (int i = 0; i < nrActiveCams; ++i)
                config.assignments[i] = camIds[i];
            return config;
        }

        /// <summary>
        /// Both the getter and the setter copy, so callers never hold the internal array, and
        /// changing a returned array leaves the config unchanged.
        /// </summary>
        public int[] Assignments
        {
            get
            {
                int[] assignmentsOut = new int[MaxCameras];
                System.Array.Copy(assignments, assignmentsOut, MaxCameras);
                return assignmentsOut;
            }
            set
            {
                // A null or wrong-length array is ignored silently and the current assignments
                // stay.
                if (value == null || value.Length != MaxCameras) return;
                System.Array.Copy(value, assignments, MaxCameras);
            }
        }
        public PdaSignalConfig()
        {
            assignments = new int[MaxCameras];
            for (int i = 0; i < MaxCameras; i++)
            {
                assignments[i] = -1;
            }
        }

        public void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement("PDASignalAssignment");
            for (int i = 0; i < MaxCameras; i++)
            {
                // Unassigned slots are not written, so a config with every slot at -1 produces an
                // empty PDASignalAssignment element.
                if (assignments[i] != -1)
                {
                    writer.WriteStartElement("PDASignal");
                    writer.WriteAttributeString("id", i.ToString());
                    writer.WriteAttributeString("camId", assignments[i].ToString());
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
        }

        public void LoadFromXml(XmlNode root)
        {
            if (root == null) return;

            // correct root
            if (root.Name != "PDASignalAssignment")
            {
                root = root["PDASignalAssignment"];
                if (root == null) return;
            }

            // An element with no children leaves the current assignments untouched. Otherwise
            // every slot is reset to -1 before the listed entries are applied.
            if (root.ChildNodes != null && root.ChildNodes.Count > 0)
            {
                // set to invalid id (-1) -> not mapped to any camera
                for (int i = 0; i < MaxCameras; i++)
                {
                    assignments[i] = -1;
                }
                foreach (XmlNode node in root.ChildNodes)
                {
                    // A missing id reads as -1 and the range check drops that entry. A missing
                    // camId stores -1, the unassigned value, and when an id repeats the later
                    // entry wins.
                    int nr = XmlHelper.LoadAttributeInt(node, "id", -1);
                    int id = XmlHelper.LoadAttributeInt(node, "camId", -1);
                    if (nr >= 0 && nr <= (MaxCameras-1))
                        assignments[nr] = id;
                }
            }
        }

        /// <summary>
        /// Walks both arrays up to the first slot that differs. The configs are the same only when
        /// the walk reaches MaxCameras.
        /// </summary>
        public bool IsSame(PdaSignalConfig other)
        {
            if (other == null) return false;
            int[] otherAssignments = other.Assignments;
            int i = 0;
            while (i < MaxCameras && otherAssignments[i] == assignments[i]) ++i;
            return (i == MaxCameras);
        }
    }

	// PTP configuration
	public class PTPConfig
	{
		const int Version = 1;

        private string savedConfig;

        public bool ReadOnly { get; private set; }

		//Configuration for PTP sync client if enabled
		public bool Enabled;
		//Is this system the PTP time master clock
		public bool EnabledMaster;
		//How to find the adress of interface in network adapter list
		public string NdisName;
		//PTP timing domain
		public int PTPDomain;
		//Do we want to use layer 2 transport instead of UDP
		public bool UseLayer2 { get; private set; }
		//System clock servo controller parameters, do not touch unless you know what you are doing
		public float Ap { get; private set; }
		public float Ai { get; private set; }

		public PTPConfig()
		{
			ReadOnly = false;
			savedConfig = String.Empty;


			Enabled = false;
			EnabledMaster = false;
			NdisName = "";
			PTPDomain = 0;
			UseLayer2 = false;
			Ap = 0.02f;
			Ai = 0.0001f;

		}

		public void EnableEditing()
		{
			ReadOnly = false;
		}

		public static void SaveToXml(XmlWriter xmlOut, PTPConfig config)
		{
			if (config.ReadOnly)
			{
				xmlOut.WriteRaw(config.savedConfig);
			}
			else
			{
				xmlOut.WriteStartElement("PTPConfig");
				XmlHelper.AddElement(xmlOut, "Version", Version);
				XmlHelper.AddElement(xmlOut, "Enabled", config.Enabled);
				XmlHelper.AddElement(xmlOut, "NdisInterfaceName", config.NdisName);
				XmlHelper.AddElement(xmlOut, "Domain", config.PTPDomain);
				// Ai and Ap are widened to double for writing and narrowed back to float on load.
				XmlHelper.AddElement(xmlOut, "Ai", (double)config.Ai);
				XmlHelper.AddElement(xmlOut, "Ap", (double)config.Ap);
				xmlOut.WriteEndElement();
			}
		}

		public static PTPConfig LoadFromXml(XmlNode node, bool bIsReadOnly)
		{
			PTPConfig config = new PTPConfig();
			if (bIsReadOnly || XmlHelper.LoadElementInt(node, "Version", Version) != Version) // Assuming all config on client is read-only (so defaults, no need to edit)
			{
				config.ReadOnly = true;
				config.savedConfig = XmlHelper.Serialize(node);
			}

			// Enabled, NdisName and PTPDomain fall back to literal defaults that match the
			// constructor's, while Ai and Ap fall back to the current values.
			config.Enabled = XmlHelper.LoadElementBool(node, "Enabled", false);
			config.NdisName = XmlHelper.LoadElementString(node, "NdisInterfaceName", "");
			config.PTPDomain = XmlHelper.LoadElementInt(node, "Domain", 0);
            config.Ai = (float)XmlHelper.LoadElementDouble(node, "Ai", config.Ai);
            config.Ap = (float)XmlHelper.LoadElementDouble(node, "Ap", config.Ap);
            return config;
		}

		public bool IsSame(PTPConfig other)
		{
			if (other == null)
			{
				return false;
			}

			// Compares seven settings, with Ai and Ap by exact float equality. ReadOnly and the
			// saved text are not compared.
			return Enabled == other.Enabled
				&& EnabledMaster == other.EnabledMaster
				&& NdisName.Equals(other.NdisName)
				&& PTPDomain == other.PTPDomain
				&& UseLayer2 == other.UseLayer2
				&& Ai == other.Ai
				&& Ap == other.Ap;
		}
	}

	// RTSP server configuration
	public class RtspServerConfig
	{
		public const int Version = 1;

		private string savedConfig;
		/// <summary>
		/// Unlike the other sections, ReadOnly has a public setter here.
		/// </summary>
		public bool ReadOnly { get; set; }

		public bool Enabled;
		public int PortNr;
		public bool EnabledAllCameras;
		public List<string> SelectedCameras;

		public RtspServerConfig()
		{
			ReadOnly = false;
			savedConfig = string.Empty;

			Enabled = false;
			PortNr = 8554;
			EnabledAllCameras = true;
			SelectedCameras = new List<string>();
		}

		public void EnableEditing()
		{
			ReadOnly = false;
		}

		public static void SaveToXml(XmlWriter writer, RtspServerConfig config)
		{
			if (config.ReadOnly)
			{
				writer.WriteRaw(config.savedConfig);
			}
			else
			{
				writer.WriteStartElement("RTSPServerConfig");
				XmlHelper.AddElement(writer, "Version", Version);
				XmlHelper.AddElement(writer, "Enabled", config.Enabled);
				XmlHelper.AddElement(writer, "PortNr", config.PortNr);
				XmlHelper.AddElement(writer, "EnabledAllCameras", config.EnabledAllCameras);
				XmlHelper.AddElement(writer, "SelectedCameras", config.SelectedCameras);
				writer.WriteEndElement();
			}
		}

		public static RtspServerConfig LoadFromXml(XmlNode root, bool bIsReadOnly)
		{
			RtspServerConfig config = new RtspServerConfig();
			if (bIsReadOnly || XmlHelper.LoadElementInt(root, "Version", Version) != Version) // Assuming all config on client is read-only (so defaults, no need to edit)
			{
				config.ReadOnly = true;
				config.savedConfig = XmlHelper.Serialize(root);
			}

			config.Enabled = XmlHelper.LoadElementBool(root, "Enabled", config.Enabled);
			config.PortNr = XmlHelper.LoadElementInt(root, "PortNr", config.PortNr);
			config.EnabledAllCameras = XmlHelper.LoadElementBool(root, "EnabledAllCameras", config.EnabledAllCameras);
			// No current value is passed as a default here, so the list comes entirely from
			// XmlHelper.LoadElementStringList.
			config.SelectedCameras = XmlHelper.LoadElementStringList(root, "SelectedCameras");

			return config;
		}

        /// <summary>
        /// The camera lists match only when both are null, or both hold the same strings in the
        /// same order. A null list and an empty list count as different.
        /// </summary>
        public bool IsSame(RtspServerConfig config)
        {
			bool result = false;

			if (config != null
				&& Enabled == config.Enabled
				&& EnabledAllCameras == config.EnabledAllCameras
				&& PortNr == config.PortNr
				&& ((SelectedCameras == null && config.SelectedCameras == null)
					|| (SelectedCameras != null && config.SelectedCameras != null && SelectedCameras.SequenceEqual(config.SelectedCameras)))
				)
			{
				result = true;
			}

			return result;
        }
	}
}
