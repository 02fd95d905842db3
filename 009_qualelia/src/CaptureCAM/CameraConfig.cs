/*
 * Holds one camera's settings and round-trips them through XML. The camera type picks a
 * type-specific Source config, while Storage, Stream, DisplaySettings and any alternative live
 * sources each serialize themselves inside their own elements. A config loaded read-only, with a
 * different Version, or with an Undefined type keeps its raw XML and writes it back unchanged
 * instead of rebuilding it, and EnableEditing clears that flag down the whole tree. IsSame
 * compares two configs setting by setting, Import reads an attribute-based camera node, and Clone
 * deep-copies by saving to XML and loading the result into a new instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

using qualelia.CaptureCAM.Utility;

namespace qualelia.CaptureCAM
{
    public class CameraConfig : ICCConfiguration
    {
        /// <summary>
        /// Any loaded Version element that differs from this value makes the config read-only. A
        /// missing element is read as 1, so it also counts as different.
        /// </summary>
        const int Version = 2; //the version of this config...
        /// <summary>
        /// Holds the raw XML of the node loaded as read-only; while ReadOnly is true, SaveToXml
        /// writes this back verbatim and ignores any in-memory changes.
        /// </summary>
        private string savedConfig;

        /// <summary>
        /// Backs CamRecordingMode; SaveToXml and LoadFromXml store it as its integer enum value.
        /// </summary>
        private CameraRecordingMode camRecMode;

        /// <summary>
        /// Assigning CamType already runs the setter's switch for any type other than Undefined,
        /// and the switch below then creates the same Source type again. A type missing from both
        /// switches, such as Undefined, leaves Source null.
        /// </summary>
        public CameraConfig(CameraType camType, bool isV4)
        {
            ReadOnly = false;
            savedConfig = string.Empty;
            Enabled = true;
            CamType = camType;
            EnforceValidation = false;
            switch (CamType)
            {
                case CameraType.PicoloAnalog: Source = new PicoloDiligentSourceConfig(); break;
                case CameraType.UxH264Analog: Source = new UxH264SourceConfig(); break;
                case CameraType.Axis: Source = new AxisSourceConfig(); break;
                case CameraType.CNBNetCam: Source = new CNBNetCamSourceConfig(); break;
                case CameraType.SonyNetCam: Source = new SNCSourceConfig(); break;
                case CameraType.GigE: Source = new CGigECamSourceConfig(qualelia.Capture.GigE.GigESDK.MIL); break;
                case CameraType.PanasonicCam: Source = new PanasonicSourceConfig(); break;
                case CameraType.OnvifCam:
                case CameraType.RTSPCam:
                    Source = new OnvifSourceConfig(); break;
                case CameraType.VirtualMachineVisionCam: Source = new qualelia.Capture.MachineVision.MachineVisionSourceConfig(); break;
                case CameraType.HMICam: Source = new qualelia.CaptureCAM.HMI.HMICameraConfig(); break;
                case CameraType.GigE_CVB: Source = new CCvbGigECamSourceConfig(); break;
                case CameraType.GigE_eBUS: Source = new CebusGigECamSourceConfig(); break;
                case CameraType.GigE_eBUS_Slave: Source = new CebusSlaveSourceConfig(); break;
            }
            // isV4 only chooses the storage class here; ServerIsV4, which decides whether
            // EnforceValidation is saved, is a separate property that starts false.
            if (isV4)
                Storage = new CameraStorageConfigV4();
            else
                Storage = new CameraStorageConfig();
            Stream = new CameraStreamConfig();
            DisplaySettings = new CameraDisplayConfig();
            camRecMode = CameraRecordingMode.Always;
            enableLiveVideoWhenNotRecording = false;
            IsMarkedForDelete = false;
            // Null means no alternative sources; IsSame treats null and an empty list as
            // different.
            AlternativeLiveSources = null;
        }

        // Virtual cams (HMI, etc.) will always record but never show video so this doesn't apply to them
        public bool IsDisplayOnlyCam
        {
            get
            {
                // Depends on the recording mode alone: Never makes the camera display-only,
                // whatever its type.
                return ( CamRecordingMode == CameraRecordingMode.Never);
            }
        }

        public CameraRecordingMode CamRecordingMode
        {
            get { return camRecMode; }
            set
            {
                camRecMode = value;
            }
        }

        public bool IsVirtualCam
        {
            get
            {
                return ((CamType == CameraType.HMICam) ||
                    (CamType == CameraType.VirtualMachineVisionCam));
            }
        }

        public bool IsGigECam
        {
            get
            {
                return ((CamType == CameraType.GigE) ||
                    (CamType == CameraType.GigE_CVB) ||
                    (CamType == CameraType.GigE_eBUS) ||
                    (CamType == CameraType.GigE_eBUS_Slave));
            }
        }

        public bool ReadOnly { get; private set; }
        /// <summary>
        /// Kept as a string, but Import and the old-version port check in LoadFromXml parse it with
        /// Int32.Parse, so there it must hold a decimal integer.
        /// </summary>
        public string Id; //unique ID of the camera...

        /// <summary>
        /// Starts as Undefined, so the first CamType assignment of any other type counts as a
        /// change and creates a Source.
        /// </summary>
        protected CameraType camType = CameraType.Undefined;

        /// <summary>
        /// Only used for edited camconfigs. When initializing server, all 'complex' camconfigs are initially marked for delete.
        /// The delete flag is removed when the config is validated and active.
        /// </summary>
        public bool IsMarkedForDelete
        {
            get;
            set;
        }

        ///<summary>
        /// Preferably do not access the name property directly. In serverside the function ProducerNameForNewCam from camtreeviewitem should be used.
        /// That function assures that the producer name is unique and conforms to allowed characters.
        ///</summary>
        private string name = null;
        public string Name
        {
            get { return name; }
            set 
            {
                // Null and empty values are stored as given; any other value is trimmed, so " Cam
                // 1 " becomes "Cam 1".
                if (String.IsNullOrEmpty(value))
                {
                    name = value;
                    return;
                }
                name = value.Trim();
            }
        }

        public CameraType CamType
        {
            get { return camType; }
            set
            {
                // Only a real change replaces Source, with a fresh default config of the new type,
                // and the old source settings are discarded. A type missing from the switch keeps
                // the previous Source object.
                if (camType != value)
                {
                    camType = value;
                    switch (camType)
                    {
                        case CameraType.PicoloAnalog: Source = new PicoloDiligentSourceConfig(); break;
                        case CameraType.UxH264Analog: Source = new UxH264SourceConfig(); break;
                        case CameraType.Axis: Source = new AxisSourceConfig(); break;
                        case CameraType.CNBNetCam: Source = new CNBNetCamSourceConfig(); break;
                        case CameraType.SonyNetCam: Source = new SNCSourceConfig(); break;
                        case CameraType.GigE: Source = new CGigECamSourceConfig(qualelia.Capture.GigE.GigESDK.MIL); break;
                        case CameraType.PanasonicCam: Source = new PanasonicSourceConfig(); break;
                        case CameraType.OnvifCam:
                        case CameraType.RTSPCam:
                            Source = new OnvifSourceConfig(); break;
                        case CameraType.VirtualMachineVisionCam: Source = new qualelia.Capture.MachineVision.MachineVisionSourceConfig(); break;
                        case CameraType.HMICam: Source = new qualelia.CaptureCAM.HMI.HMICameraConfig(); break;
                        case CameraType.GigE_CVB: Source = new CCvbGigECamSourceConfig(); break;
                        case CameraType.GigE_eBUS: Source = new CebusGigECamSourceConfig(); break;
                        case CameraType.GigE_eBUS_Slave: Source = new CebusSlaveSourceConfig(); break;
                    }
                }
            }
        }

        /// <summary>
        /// Written only when not null and loaded with a null default, so a config without it keeps
        /// null through a save and reload; Import sets it to the camera name.
        /// </summary>
        public string C21Name;

        public string CamTypeText
        {
            get
            {
                return this.CamType.ToString();
            }
        }

        public bool Enabled;

        public bool EnforceValidation;

        public CameraSourceConfig Source;

        public ICameraStorageConfig Storage;

        public CameraStreamConfig Stream;

        public List<AlternativeLiveSourceConfig> AlternativeLiveSources;

        public CameraDisplayConfig DisplaySettings;

        public int FrameRate
        {
            get
            {
                if (Source == null)
                    return 0;
                // Divides 10,000,000 by FrameDuration and truncates the result: a FrameDuration of
                // 400000 gives 25, and 333667 gives 29 rather than 29.97.
                return (int)(10000000.0 / Source.FrameDuration);
            }
        }

        /// <summary>
        /// Sets the edit flag.
        /// If the config was never saved to disk, editing is always possible, so call this function to be able to edit the config.
        /// </summary>
        public void EnableEditing()
        {
            // Clears the read-only flag here and on every child, so the next SaveToXml rebuilds
            // each element instead of replaying stored raw XML.
            this.ReadOnly = false;
            if (this.Source != null)
                this.Source.EnableEditing();
            if (this.Storage != null)
                this.Storage.EnableEditing();
            if (this.Stream != null)
                this.Stream.EnableEditing();
            if (this.DisplaySettings != null)
                this.DisplaySettings.EnableEditing();
            if (AlternativeLiveSources != null)
            {
                foreach (var row in AlternativeLiveSources)
                    row.EnableEditing();
            }
        }

        private bool enableLiveVideoWhenNotRecording;

        public bool EnableLiveVideoWhenNotRecording
        {
            get
            {
                return enableLiveVideoWhenNotRecording;
            }
            set
            {
                enableLiveVideoWhenNotRecording = value;
            }
        }


        /// <summary>
        /// to be set before actually saving to xml...Can modify the way the cameraconfig is saved...
        /// </summary>
        public bool ServerIsV4 { get; set; }

        public void SaveToXml(XmlWriter writer)
        {
            // A read-only config replays the XML it was loaded from.
            if (this.ReadOnly)
            {
                writer.WriteRaw(savedConfig);
                return;
            }

            writer.WriteStartElement("Camera");
            // The type is written as its integer enum value in an attribute, but LoadFromXml does
            // not read it, so the caller must create the config with the right type before
            // loading.
            writer.WriteAttributeString("Type", ((int)this.CamType).ToString());
            {
                XmlHelper.AddElement(writer, "Version", Version);

                XmlHelper.AddElement(writer, "Id", this.Id);
                XmlHelper.AddElement(writer, "Name", this.Name);
                XmlHelper.AddElement(writer, "Enabled", this.Enabled);
                // Without ServerIsV4 the element is not written, so EnforceValidation reloads as
                // false.
                if (this.ServerIsV4) // There was no such element previously
                    XmlHelper.AddElement(writer, "EnforceValidation", this.EnforceValidation);
                if (C21Name != null) // There was no such element previously
                    XmlHelper.AddElement(writer, "C21Name", this.C21Name);

                // A read-only child writes back its own saved XML, so the Source element is opened
                // only around an editable child; Storage and DisplaySettings follow the same rule.
                if (this.Source.ReadOnly == false)
                    writer.WriteStartElement("Source");
                this.Source.SaveToXml(writer);
                if (this.Source.ReadOnly == false)
                    writer.WriteEndElement();

                if (this.Storage.ReadOnly == false)
                    writer.WriteStartElement("Storage");
                this.Storage.SaveToXml(writer);
                if (this.Storage.ReadOnly == false)
                    writer.WriteEndElement();

                // Stream is wrapped whatever its ReadOnly state.
                writer.WriteStartElement("Stream");
                this.Stream.SaveToXml(writer);
                writer.WriteEndElement();

                if (this.DisplaySettings.ReadOnly == false)
                    writer.WriteStartElement("DisplaySettings");
                this.DisplaySettings.SaveToXml(writer);
                if (this.DisplaySettings.ReadOnly == false)
                    writer.WriteEndElement();

                // An empty list writes no element, so it reloads as null.
                if (AlternativeLiveSources != null && AlternativeLiveSources.Count > 0)
                {
                    writer.WriteStartElement("AlternativeLiveSources");
                    {
                        foreach (var settings in AlternativeLiveSources)
                        {
                            // Null entries are skipped, so a reloaded list can be shorter than the
                            // saved one.
                            if (settings == null)
                                continue;
                            settings.SaveToXml(writer);
                        }
                    }
                    writer.WriteEndElement();
                }

                XmlHelper.AddElement(writer, "CameraRecordingMode", (int)camRecMode);

                XmlHelper.AddElement(writer, "EnableLiveVideoWhenNotRecording", enableLiveVideoWhenNotRecording);
            }
            writer.WriteEndElement();
        }

        public void LoadFromXml(XmlNode root, bool bIsReadOnly)
        {
            // Any one of three conditions makes the whole config read-only: the caller asks for
            // it, the Version differs (a missing Version reads as 1, not 2), or the type is
            // Undefined. The flag is passed down, so every child then also loads read-only.
            if (bIsReadOnly || XmlHelper.LoadElementInt(root, "Version", 1) != CameraConfig.Version || this.CamType == CameraType.Undefined)
            {
                this.ReadOnly = true;
                this.savedConfig = XmlHelper.Serialize(root);
            }

            // Id and Name keep their current values when their elements are absent.
            this.Id = XmlHelper.LoadElementString(root, "Id", this.Id);
            this.Name = XmlHelper.LoadElementString(root, "Name", this.Name);
            // For an Undefined type only Id and Name are read; the rest survives only in the saved
            // raw XML.
            if (this.CamType == CameraType.Undefined)
                return;
            this.Enabled = XmlHelper.LoadElementBool(root, "Enabled", this.Enabled);
            // Defaults to false rather than to the current value, so a file written without
            // ServerIsV4 always reloads this as false.
            this.EnforceValidation = XmlHelper.LoadElementBool(root, "EnforceValidation", false);
            this.C21Name = XmlHelper.LoadElementString(root, "C21Name", null);

            XmlNode sourceNode = root["Source"];
            // Source and Storage are required; a missing element throws ArgumentException after
            // the fields above have already been overwritten.
            if (sourceNode == null)
                throw new ArgumentException("Node", "Source");
            this.Source.LoadFromXml(sourceNode, this.ReadOnly);

            XmlNode storageNode = root["Storage"];
            if (storageNode == null)
                throw new ArgumentException("Node", "Storage");

            this.Storage.LoadFromXml(storageNode, this.ReadOnly);

            XmlNode streamNode = root["Stream"];
            // Stream and DisplaySettings are optional and keep their constructor defaults when
            // absent.
            if (streamNode != null)
            {
                this.Stream.LoadFromXml(streamNode, this.ReadOnly);
            }

            // for old version
            if (this.Stream.LiveStreamPortNr == -25950)
                this.Stream.LiveStreamPortNr = this.Stream.LiveStreamPortNr - Int32.Parse(this.Id);

            XmlNode displayNode = root["DisplaySettings"];
            if (displayNode != null)
            {
                this.DisplaySettings.LoadFromXml(displayNode, this.ReadOnly);
            }

            // Only children named AlternativeLiveSource are loaded and other children are ignored.
            // The list is created on the first match, so a node with no matching child leaves it
            // as it was.
            XmlNode nodeAlternativeSources = root["AlternativeLiveSources"];
            if (nodeAlternativeSources != null)
            {
                foreach (XmlNode alternativeSrc in nodeAlternativeSources.ChildNodes)
                {
                    if (nodeAlternativeSources != null)
                    {
                        if (alternativeSrc.Name == "AlternativeLiveSource")
                        {
                            if (AlternativeLiveSources == null)
                                AlternativeLiveSources = new List<AlternativeLiveSourceConfig>();

                            // Each entry is built from the already-loaded Source, so for Axis,
                            // Onvif and RTSP cameras the parent's source settings are imported
                            // first and the entry's own SourceInfo then overrides them.
                            AlternativeLiveSourceConfig alternativeSrcConfig = new AlternativeLiveSourceConfig(CamType, Source);
                            alternativeSrcConfig.LoadFromXml(alternativeSrc, ReadOnly);
                            AlternativeLiveSources.Add(alternativeSrcConfig);
                        }
                    }
                }
            }

            // A missing element gives enum value 0, not the constructor's Always default, whereas
            // EnableLiveVideoWhenNotRecording keeps its current value when absent.
            camRecMode = (CameraRecordingMode)XmlHelper.LoadElementInt(root, "CameraRecordingMode", 0);

            enableLiveVideoWhenNotRecording = XmlHelper.LoadElementBool(root, "EnableLiveVideoWhenNotRecording", enableLiveVideoWhenNotRecording);
        }

        public bool IsSame(CameraConfig newConfig)
        {
            // With EnforceValidation set, the config is always reported as different, so it is
            // always treated as changed.
            if (this.EnforceValidation)
                return false;

            // Id, C21Name and ServerIsV4 take no part in the comparison.
            if (this.Enabled != newConfig.Enabled)
                return false;
            if (this.camRecMode != newConfig.CamRecordingMode)
                return false;
            if (this.enableLiveVideoWhenNotRecording != newConfig.EnableLiveVideoWhenNotRecording)
                return false;

            if (this.camType != newConfig.CamType)
                return false;

            if (this.Name != newConfig.Name)
                return false;

            if (!this.Storage.IsSame(newConfig.Storage))
                return false;

            if (!this.Stream.IsSame(newConfig.Stream))
                return false;

            if (!this.DisplaySettings.IsSame(newConfig.DisplaySettings))
                return false;

            if (!this.Source.IsSame(newConfig.Source))
                return false;

            // Null and an empty list count as different. Lists of equal length are compared entry
            // by entry in order, and two null entries at the same position count as equal.
            if ((this.AlternativeLiveSources == null) != (newConfig.AlternativeLiveSources == null))
                return false;
            if (this.AlternativeLiveSources != null && newConfig.AlternativeLiveSources != null)
            {
                if (this.AlternativeLiveSources.Count != newConfig.AlternativeLiveSources.Count)
                    return false;
            }
            if (this.AlternativeLiveSources != null)
            {
                if (newConfig.AlternativeLiveSources == null)
                    return false;

                for (int i = 0; i < AlternativeLiveSources.Count; ++i)
                {
                    AlternativeLiveSourceConfig altSource1 = AlternativeLiveSources[i];
                    AlternativeLiveSourceConfig altSource2 = newConfig.AlternativeLiveSources[i];

                    if (altSource1 == null && altSource2 != null)
                        return false;
                    if (altSource1 != null && altSource2 == null)
                        return false;
                    if (altSource1 == null && altSource2 == null)
                        continue;

                    if (!altSource1.IsSame(altSource2))
                        return false;
                }
            }

            return true;
        } //IsSame

        /// <summary>
        /// Reads attributes rather than elements, and absent attributes keep the current values.
        /// Afterwards the replay port is raised by Id modulo 100; for example, Id "105" adds 5, and
        /// Int32.Parse throws if Id is null or not a decimal integer.
        /// </summary>
        public void Import(XmlNode camNode)
        {
            this.Name = XmlHelper.LoadAttributeString(camNode, "Name", this.Name);
            this.C21Name = this.Name;
            // The Disabled attribute is negated, so Disabled="true" gives Enabled false; when it
            // is absent, the default !Enabled negates back to the current value.
            this.Enabled = !XmlHelper.LoadAttributeBool(camNode, "Disabled", !this.Enabled); // attribute in C21 is inverse

            this.Source.Import(camNode);

            XmlNode storageNode = camNode["Store"];
            if (storageNode != null)
            {
                this.Storage.Directory = XmlHelper.LoadAttributeString(storageNode, "Location", this.Storage.Directory);
                this.Storage.FileSize = XmlHelper.LoadAttributeInt(storageNode, "FileSize", this.Storage.FileSize);
                StorageDataUnit dummy;
                // Volume and protected share are read as percentages, with the current values cast
                // to int as defaults; the unit that the getters report is discarded.
                this.Storage.SetVolume(XmlHelper.LoadAttributeInt(storageNode, "VolumePercent", (int)this.Storage.GetVolume(out dummy)), StorageDataUnit.Pct);
                this.Storage.SetProtected(XmlHelper.LoadAttributeInt(storageNode, "ProtectedPercent", (int)this.Storage.GetProtected(out dummy)), StorageDataUnit.Pct);
                // Joins the camera's SourceID with three storage attributes, each empty when
                // absent, so the result always has three semicolons, e.g. "12;;;" when only
                // SourceID is present.
                this.Storage.LegacyProtectedDatabase = string.Format("{0};{1};{2};{3}",
                    XmlHelper.LoadAttributeString(camNode, "SourceID", ""),
                    XmlHelper.LoadAttributeString(storageNode, "DatabaseProvider", ""),
                    XmlHelper.LoadAttributeString(storageNode, "DataSource", ""),
                    XmlHelper.LoadAttributeString(storageNode, "Catalog", ""));
            }
            // don't transfer the replay portnr from the patterns, but increment it by the cameraid...
            this.Stream.ReplayStreamPortNr += (Int32.Parse(this.Id) % 100);
        }

        public bool Clone(out CameraConfig cloned)
        {
            try
            {
                using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
                {
                    // serialize data
                    XmlWriterSettings writerSettings = new XmlWriterSettings();
                    // Writes UTF-8 without a byte-order mark. Fragment conformance lets a
                    // read-only config write its raw XML with no surrounding root, and CloseOutput
                    // false keeps the stream open for reading after the writer is disposed.
                    writerSettings.Encoding = new UTF8Encoding(false);
                    writerSettings.ConformanceLevel = ConformanceLevel.Fragment;
                    writerSettings.CloseOutput = false;

                    XmlNode node;
                    using (XmlWriter xmlWriter = XmlWriter.Create(stream, writerSettings))
                    {
                        // An editable config is wrapped in a dummy root; the "Camera" element
                        // inside it is the node that LoadFromXml expects.
                        if (!this.ReadOnly)
                            xmlWriter.WriteStartElement("CameraConfig_Root");
                        this.SaveToXml(xmlWriter);
                        if (!this.ReadOnly)
                            xmlWriter.WriteEndElement();
                    }

                    // Rewinds before parsing, since writing left the position at the end.
                    stream.Seek(0, System.IO.SeekOrigin.Begin);
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    doc.Load(stream);

                    // For a read-only config the replayed raw XML is parsed directly, so its first
                    // node is passed on as it is.
                    node = doc.ChildNodes[0];
                    if (!this.ReadOnly)
                        node = node["Camera"];

                    //deserialize data
                    cloned = new CameraConfig(this.camType, this.ServerIsV4);
                    // The copy loads with the original's ReadOnly flag, so a read-only original
                    // gives a read-only clone holding the same raw XML. ServerIsV4 only chooses
                    // the clone's storage class, and the clone's own ServerIsV4 stays false.
                    cloned.LoadFromXml(node, this.ReadOnly);
                }

                return cloned != null;
            }
            catch (Exception e)
            {
                // Any failure, including an XML parse error, is logged and reported as false, with
                // cloned set to null.
                Utility.Logging.HandleSilent(e, "CameraConfig Clone");
                cloned = null;
                return false;
            }
        }
    }
}
