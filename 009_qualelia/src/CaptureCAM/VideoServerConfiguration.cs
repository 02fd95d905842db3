using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using qualelia.CaptureCAM.Utility;
using System.IO;

namespace qualelia.CaptureCAM
{
    /// <summary>
    /// class VideoServerConfiguration This is the top level of the video server configuration. It
    /// has one member for each kind of configuration element.
    /// </summary>
    public class VideoServerConfiguration
    {
        /// <summary>
        /// Configuration version. Increment this when the xml becomes incompatible
        /// </summary>
        private const int Version = 2;
        /// <summary>
        /// Stores the configuration file if it cannot be read and therefore
        /// will be handed back to the server 
        /// </summary>
        private string savedConfig;
        /// <summary>
        /// Flags if the configuration was created from a file.
        /// </summary>
        public bool CreatedFromFile { get; set; }

        public bool ReadOnly { get; private set; }


        #region variables


        // Member variables
        public GeneralServerConfig GeneralSettings;
        public PdaCommConfig PdaComm;
        public SNMPConfig Snmp;
        public SACPriorityConfig LiveViewPriorities;
        public PTPConfig PTP;
        public GeneralCameraConfig GlobalCameraSettings;
        public RtspServerConfig RtspServerConfig;
        public List<CameraConfig>       Cameras;

        public List<string> CamIdsMarkedForStorageDeletion;

        /// <summary>
        /// Extra logging for ftp debugging
        /// </summary>
        public bool ExtraDebugLogging;

        public bool DebugFrameProcTimes;
        public int DebugFrameProcTimesInterval = 5;

        public bool DebugONVIF;
        public bool DebugWriterSizeQueues;

        public bool DumpInvalidFrames;

        public bool CheckIndexFileConsistency;

        public bool EnforceValidation;  // this setting is not saved in xml

        #endregion
        /// <summary>
        /// This is the factory function to create the default remote access configuration.
        /// </summary>
        /// <returns> The default configuration </returns>
        public static VideoServerConfiguration CreateDefaultConfiguration(bool bServerIsV4)
        {
            VideoServerConfiguration config = new VideoServerConfiguration();
            config.ServerIsV4 = bServerIsV4;
            config.GeneralSettings = new GeneralServerConfig();
            config.PdaComm = new PdaCommConfig();
            config.Snmp = new SNMPConfig();
            config.LiveViewPriorities = new SACPriorityConfig();
            config.PTP = new PTPConfig();
            config.GlobalCameraSettings = new GeneralCameraConfig();
            config.RtspServerConfig = new RtspServerConfig();
            return config;
        }

        /// <summary>
        /// Base constructor
        /// </summary>
        private VideoServerConfiguration()
        {
            ReadOnly = false;
            savedConfig = string.Empty;
            Cameras = new List<CameraConfig>();
            CamIdsMarkedForStorageDeletion = new List<string>();
            ExtraDebugLogging = false;
        }

        #region Serialize / Deserialize to XML
        /// <summary>
        /// This function is used to create a transferable version of this object
        /// </summary>
        public string SerializeToXml(bool bServerIsV4)
        {
            ServerIsV4 = bServerIsV4;
            return SerializeToXml();
        }

        public string SerializeToXml()
        {
            // Create an XML document and store this object in the list element.
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings xmlSettings = new XmlWriterSettings();
            xmlSettings.Indent = false;
            xmlSettings.Encoding = System.Text.Encoding.Unicode;
            XmlWriter writer = XmlWriter.Create(sb, xmlSettings);
            SaveToXml(writer);
            writer.Close();
            return sb.ToString();
        }

        /// <summary>
        /// Creates this object from an XML-formatted string.
        /// </summary>
        /// <param name="xml">The XML string that defines the object</param>
        public static VideoServerConfiguration DeserializeFromXml(string xml, bool serverIsV4)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            VideoServerConfiguration cfg = new VideoServerConfiguration();
            cfg.LoadFromXml(doc, serverIsV4);
            return cfg;
        }
        #endregion

        #region File Saving and Loading
        /// <summary>
        /// Saves the object to an XML file
        /// </summary>
        /// <param name="fileName">The file name (full path)</param>
        public void SaveToFile(string fileName)
        {
            // Make sure the directory exists
            string dir = Path.GetDirectoryName(fileName);
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);

            XmlWriterSettings xmlSettings = new XmlWriterSettings();
            xmlSettings.Encoding = System.Text.Encoding.UTF8;
            xmlSettings.Indent = true;
            XmlWriter writer = XmlWriter.Create(fileName, xmlSettings);
            SaveToXml(writer);        
            writer.Close();
        }
        /// <summary>
        /// This function creates an XML string from the current settings
        /// </summary>
        public void SaveToXml(XmlWriter writer)
        {

            if (ReadOnly)
            {
                writer.WriteRaw(savedConfig);
                return;
            }    
        
            writer.WriteStartElement("Configuration");

            XmlHelper.AddElement( writer, "Version", Version);
            XmlHelper.AddElement( writer, "ExtraDebugLogging", ExtraDebugLogging );
            XmlHelper.AddElement(writer, "DebugFrameProcTimes", this.DebugFrameProcTimes);
            XmlHelper.AddElement(writer, "DebugFrameProcTimesInterval", this.DebugFrameProcTimesInterval);
            XmlHelper.AddElement(writer, "DebugONVIF", this.DebugONVIF);
            XmlHelper.AddElement(writer, "DebugWriterSizeQueues", this.DebugWriterSizeQueues);
            XmlHelper.AddElement(writer, "DumpInvalidFrames", DumpInvalidFrames);
            XmlHelper.AddElement(writer, "CheckIndexFileConsistency", CheckIndexFileConsistency);
            if (ServerIsV4)
            {
                XmlHelper.AddElement(writer, "EnforceValidation", EnforceValidation);
            }

            if (CamIdsMarkedForStorageDeletion.Count > 0)
            {
                XmlHelper.AddElement(writer, "CamIdsMarkedForStorageDeletion", CamIdsMarkedForStorageDeletion);
            }



            // Save general server settings
            if (GeneralSettings != null)
                GeneralServerConfig.SaveToXml(writer, GeneralSettings);

            // Save pocket dialog settings
            if (PdaComm != null)
                PdaCommConfig.SaveToXml(writer, PdaComm);

            // Save SNMP settings
            if (Snmp != null)
                SNMPConfig.SaveToXml(writer, Snmp);

            // Save LiveView Priorities
            if (LiveViewPriorities != null)
                SACPriorityConfig.SaveToXml(writer, LiveViewPriorities, "LivePriorities");

            // Save PTP settings
            if (PTP != null)
                PTPConfig.SaveToXml(writer, PTP);

            // Save GlobalCameraSettings
            if (GlobalCameraSettings != null)
                GeneralCameraConfig.SaveToXml(writer, GlobalCameraSettings);

            // Save RtspServerConfig
            if (RtspServerConfig != null)
                RtspServerConfig.SaveToXml(writer, RtspServerConfig);

            // Save the cameras
            writer.WriteStartElement("Cameras");
            foreach (CameraConfig cam in Cameras)
            {
                if (cam.IsMarkedForDelete)
                    continue;

                cam.ServerIsV4 = ServerIsV4;
                cam.SaveToXml(writer);
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        // Note: This is only to support an original C21 configuration file
        /// <summary>
        /// This function is only used to import a StreamTracker configuration from an XML file
        /// </summary>
        public bool Import(XmlDocument doc, bool serverIsV4)
        {
            ServerIsV4 = serverIsV4;
            XmlElement root = doc["TrackerConfig"];
            if (root == null) return false;

            XmlElement node = root["QUALELIA"];
            if (node != null)
            {
                PdaComm.ListenPortNr = XmlHelper.LoadAttributeInt(node, "ListeningPort", PdaComm.ListenPortNr);
                PdaComm.DiscoveryPortNr = XmlHelper.LoadAttributeInt(node, "DiscoveryPort", PdaComm.DiscoveryPortNr);
                PdaComm.DiscoveryAddress = XmlHelper.LoadAttributeString(node, "DiscoveryAddress", PdaComm.DiscoveryAddress);
                PdaComm.UseTcpForData = !XmlHelper.LoadAttributeBool(node, "UseUDP", !PdaComm.UseTcpForData);
            }


            int numberOfCameras = 0;
            foreach (XmlNode cam in root.GetElementsByTagName("Source"))
            {
                string type = XmlHelper.LoadAttributeString(cam, "Type", "");
                CameraConfig c = null;
                switch (type)
                {
                    case "C21Diligent.C21Diligent":
                        c = new CameraConfig(CameraType.PicoloAnalog, ServerIsV4);
                        break;

                    case "C21Matrox.SoliosGigE":
                        c = new CameraConfig(CameraType.GigE, ServerIsV4);
                        break;

                    case "C21IPCAMMobotix.AxisIP":
                        c = new CameraConfig(CameraType.Axis, ServerIsV4);
                        break;

                    default:
                        break;
                }
                ++numberOfCameras;
                if (c != null)
                {
                    c.Id = numberOfCameras.ToString();
                    c.Import(cam);
                    Cameras.Add(c);
                }

            }

            return true;
        }



        /// <summary>
        /// Creates this object from an XML file. DON'T EVER change the conversion form camelCase to Pascal, because that makes the configuration incompatible with the original server configuration.
        /// </summary>
        /// <param name="fileName">The XML file name (full path)</param>
        public void LoadFromFile(string fileName, bool serverIsV4)
        {
            // Don't catch exceptions, since either we cannot load the file or we don't want to
            // save it!

            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            LoadFromXml(doc, serverIsV4);
            EnableEditing();


        }
        /// <summary>
        /// Creates this object from an XML file. DON'T EVER change the conversion form camelCase to Pascal, because that makes the configuration incompatible with the original server configuration.
        /// </summary>
        public void LoadFromXml(XmlNode root, bool serverIsV4)
        {
            ServerIsV4 = serverIsV4;
            Cameras.Clear();

            if (root.Name != "Configuration")
            {
                root = root["Configuration"];
                if (root == null)
                    throw new ArgumentException("Node", "Configuration");
            }

            int Version = XmlHelper.LoadElementInt(root, "Version", 1);
            if (Version != VideoServerConfiguration.Version)
            {
                // unknown version or a future version to be supported
                // Do not break every thing . read as much information as we can.
                ReadOnly = true;
                savedConfig =  XmlHelper.Serialize(root);

            }

            ExtraDebugLogging = XmlHelper.LoadElementBool(root, "ExtraDebugLogging", false);
            DebugFrameProcTimes = XmlHelper.LoadElementBool(root, "DebugFrameProcTimes", false);
            DebugFrameProcTimesInterval = XmlHelper.LoadElementInt(root, "DebugFrameProcTimesInterval", 5);
            DebugONVIF = XmlHelper.LoadElementBool(root, "DebugONVIF", false);
            DebugWriterSizeQueues = XmlHelper.LoadElementBool(root, "DebugWriterSizeQueues", false);
            DumpInvalidFrames = false; //always init to false, regardless of what is stored in the file...
            EnforceValidation = XmlHelper.LoadElementBool(root, "EnforceValidation", false);
            CheckIndexFileConsistency = XmlHelper.LoadElementBool(root, "CheckIndexFileConsistency", false);
            CamIdsMarkedForStorageDeletion = XmlHelper.LoadElementStringList(root, "CamIdsMarkedForStorageDeletion");
            // General Server config node
            XmlNode gsPropNode = root["GeneralServerConfig"];
            if (gsPropNode != null)
                GeneralSettings = GeneralServerConfig.LoadFromXml(gsPropNode, ReadOnly);

            // Load pocket dialog settings
            XmlNode pdaPropNode = root["PdaComm"];
            if (pdaPropNode != null)
                PdaComm = PdaCommConfig.LoadFromXml(pdaPropNode, ReadOnly);

            // Load SNMP settings
            XmlNode snmpPropNode = root["SNMPConfig"];
            if (snmpPropNode != null)
                Snmp = SNMPConfig.LoadFromXml(snmpPropNode, ReadOnly);

            // Load LiveView Priorities
            XmlNode lprioPropNode = root["LivePriorities"];
            if (lprioPropNode != null)
                LiveViewPriorities = SACPriorityConfig.LoadFromXml(lprioPropNode, ReadOnly);

            // Load PTP settings
            XmlNode ptpPropNode = root["PTPConfig"];
            if (ptpPropNode != null)
                PTP = PTPConfig.LoadFromXml(ptpPropNode, ReadOnly);

            // Load GlobalCameraSettings
            XmlNode gcPropNode = root["GeneralCameraConfig"];
            if (gcPropNode != null)
                GlobalCameraSettings = GeneralCameraConfig.LoadFromXml(gcPropNode, ReadOnly);

            // Load RtspServerConfig
            XmlNode rtspServerPropNode = root["RTSPServerConfig"];
            if (rtspServerPropNode != null)
                RtspServerConfig = RtspServerConfig.LoadFromXml(rtspServerPropNode, ReadOnly);

            // Load the cameras
            XmlNode camNode = root["Cameras"];
            if (camNode != null)
            {
                foreach (XmlNode cam in camNode.ChildNodes)
                {
                    if (cam.Name != "Camera") continue; // invalid node

                    XmlAttribute camType = cam.Attributes["Type"];
                    int type;
                    // valid data?
                    if (camType != null && int.TryParse(camType.Value, out type))
                    {
                        if (type < 1 ||
                            type >= (int)CameraType.MAX)
                        {
                            //unknown CameraType: Could have been type 15 = CameraType.VideoServer (fusion)
                            ReadOnly = true;
                            savedConfig = XmlHelper.Serialize(root);
                            type = (int)CameraType.Unknown;
                        }
                        CameraConfig c = new CameraConfig((CameraType)type, ServerIsV4 );
                        c.LoadFromXml(cam, ReadOnly);
                        Cameras.Add(c);
                    }
                }
            }

            // Check if a PDA assignment exists, if not, create a default one
            if (PdaComm != null)
            {
                if ((pdaPropNode == null) || (pdaPropNode["PDASignalAssignment"] == null))
                {
                    List<int> camIndices = new List<int>();
                    foreach (CameraConfig cam in Cameras) //use data from camera holder
                    {                        
                        int id=-1;
                        if( int.TryParse( cam.Id, out id))
                            camIndices.Add(id); 
                    }
                    PdaComm.SignalAssignments = PdaSignalConfig.CreateDefaultConfig(camIndices);
                }
            }
        }
        #endregion


        /// <summary>
        /// This function puts all objects into an editable state. Read-Only objects can't be converted to editable if this is a new configuration, because in that case not all important properties are set (empty camera list)
        /// </summary>
        public void EnableEditing()
        {
            ReadOnly = false;
            if (GeneralSettings != null)
                GeneralSettings.EnableEditing();
            if (PdaComm != null)
                PdaComm.EnableEditing();
            if (Snmp != null)
                Snmp.EnableEditing();
            if (LiveViewPriorities != null)
                LiveViewPriorities.EnableEditing();
             if (PTP != null)
                 PTP.EnableEditing();
             if (GlobalCameraSettings != null)
                 GlobalCameraSettings.EnableEditing();
            if (RtspServerConfig != null)
                RtspServerConfig.EnableEditing();

             if (Cameras != null)
             {
                 foreach (CameraConfig cam in Cameras)
                     cam.EnableEditing();
             }
        }

        private bool ServerIsV4 { get; set; }
        /// <summary>
        /// This static function returns a new object that is a deep copy of the original object
        /// </summary>
        /// <param name="org">The original object</param>
        /// <returns>The new object</returns>
        public static VideoServerConfiguration Clone(VideoServerConfiguration org)
        {
            if (org == null) return null;
            return DeserializeFromXml(org.SerializeToXml(), org.ServerIsV4);
        }

        public bool IsSameGeneralSettingsConfig(VideoServerConfiguration newConfig)
        {
            if (GeneralSettings == null)
                return newConfig.GeneralSettings == null;
            else
                return GeneralSettings.IsSame(newConfig.GeneralSettings);
        }

        public bool IsSamePdaConfig(VideoServerConfiguration newConfig)
        {
            if (PdaComm == null)
                return newConfig.PdaComm == null;
            else
                return PdaComm.IsSame(newConfig.PdaComm);
        }

        public bool IsSameSnmpConfig(VideoServerConfiguration newConfig)
        {
            if (Snmp == null)
                return newConfig.Snmp == null;
            else
                return Snmp.IsSame(newConfig.Snmp);
        }

        public bool IsSameLiveViewPrioritiesConfig(VideoServerConfiguration newConfig)
        {
            if (LiveViewPriorities == null)
                return newConfig.LiveViewPriorities == null;
            else
                return LiveViewPriorities.IsSame(newConfig.LiveViewPriorities);
        }

        public bool IsSamePTPConfig(VideoServerConfiguration newConfig)
        {
            if (PTP == null)
                return newConfig.PTP == null;
            else
                return PTP.IsSame(newConfig.PTP);
        }

        public bool IsSameGlobalCameraSettingsConfig(VideoServerConfiguration newConfig)
        {
            if (GlobalCameraSettings == null)
                return newConfig.GlobalCameraSettings == null;
            else
                return GlobalCameraSettings.IsSame(newConfig.GlobalCameraSettings);
        }

        public bool IsSameRtspServerConfig(VideoServerConfiguration newConfig)
        {
            if (RtspServerConfig == null)
                return newConfig.RtspServerConfig == null;
            else
                return RtspServerConfig.IsSame(newConfig.RtspServerConfig);
        }

        public bool IsSame(VideoServerConfiguration newConfig)
        {

            if (newConfig == null) return false;

            if (newConfig.EnforceValidation) return false;//always save

            bool bIsSame = this.ExtraDebugLogging == newConfig.ExtraDebugLogging &&
            this.DebugFrameProcTimes == newConfig.DebugFrameProcTimes &&
            this.DebugWriterSizeQueues == newConfig.DebugWriterSizeQueues &&
            this.DebugFrameProcTimesInterval == newConfig.DebugFrameProcTimesInterval &&
            this.DebugONVIF == newConfig.DebugONVIF;

            if (!bIsSame) return false; //nothing else matters! _MUST_ save

            int localCamCnt = this.Cameras != null ? this.Cameras.Count : 0;
            int otherCamCnt = newConfig.Cameras != null ? newConfig.Cameras.Count : 0;
            if (localCamCnt != otherCamCnt) return false; //atleast one camera added/removed

            //nothing changed with cameras
            {

                //same size, means no camera added, new might be different in order 
                //of its elements,new smaller --> whats not in old is not checked 
                if (localCamCnt == 0) return false; //must do for no cameras!

                for (int i = 0; i < localCamCnt; i++)
                {
                    if ( newConfig.Cameras[i].EnforceValidation ||
                        !this.Cameras[i].IsSame(newConfig.Cameras[i])) return false;
                }               
            }

            return true;
        }

        /// <summary>
        /// since some values are private, we cant just copy over, do it here...
        /// </summary>
        public void CopyValidMembersTo(VideoServerConfiguration destConfig)
        {

            destConfig.ReadOnly = this.ReadOnly;
            destConfig.savedConfig = this.savedConfig;

            destConfig.ExtraDebugLogging = this.ExtraDebugLogging;

            destConfig.CreatedFromFile = this.CreatedFromFile;

            destConfig.DebugFrameProcTimes = this.DebugFrameProcTimes;
            destConfig.DebugFrameProcTimesInterval = this.DebugFrameProcTimesInterval;
            destConfig.DebugWriterSizeQueues = this.DebugWriterSizeQueues;
            destConfig.DebugONVIF = this.DebugONVIF;
            destConfig.DumpInvalidFrames = this.DumpInvalidFrames;
            destConfig.CheckIndexFileConsistency = this.CheckIndexFileConsistency;
            destConfig.EnforceValidation = this.EnforceValidation;

            if (this.GeneralSettings != null)
                destConfig.GeneralSettings = this.GeneralSettings;
            if (this.PdaComm != null)
                destConfig.PdaComm = this.PdaComm;
            if (this.Snmp != null)
                destConfig.Snmp = this.Snmp;
            if(this.LiveViewPriorities != null)
                destConfig.LiveViewPriorities = this.LiveViewPriorities;
            if (this.PTP != null)
                destConfig.PTP = this.PTP;
            if (this.GlobalCameraSettings != null)
                destConfig.GlobalCameraSettings = this.GlobalCameraSettings;
            if (this.RtspServerConfig != null)
                destConfig.RtspServerConfig = this.RtspServerConfig;

            destConfig.Cameras = this.Cameras;

        }
    }


}
