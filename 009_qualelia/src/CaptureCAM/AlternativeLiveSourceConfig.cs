using qualelia.CaptureCAM.Utility;
using System;
using System.Text;
using System.Xml;

namespace qualelia.CaptureCAM
{
    /// <summary>
    /// A second live stream for a camera, with its own port and an optional copy of the source
    /// settings.
    /// </summary>
    public class AlternativeLiveSourceConfig : ICCConfiguration
    {
        const int Version = 1; //the version of this config...
        private string savedConfig;

        private IAlternativeLiveSourceConfig _source;

        public bool ReadOnly { get; private set; }
        /// <summary>
        /// Id 0 is the original stream and -1 marks the entry as deleted; other values are free to
        /// use.
        /// </summary>
        public int Id { get; set; } //0 = original id, -1 = deleted..., others can be freely used.

        public int PortNr { get; set; }


        public CameraSourceConfig CamSource
        {
            get { return _source as CameraSourceConfig; }
        }

        public AlternativeLiveSourceConfig(CameraType camtype)
            : this(camtype, null)
        {
            // Camera types other than Axis, Onvif and RTSP have no source, so there is no flag to
            // set.
            if (_source != null)
                _source.SetAlternativeFlag();
        }

        /// <summary>
        /// Initialize a new AlternativeLiveSourceConfig based on itself and the parent's config
        /// parentsource will be imported (not just copied) if it's of the same type as the AlternativeLiveSource itself.
        /// </summary>
        public AlternativeLiveSourceConfig(CameraType camtype, CameraSourceConfig parentsource)
        {
            ReadOnly = false;
            savedConfig = string.Empty;
            Id = 0;

            // Only Axis, Onvif and RTSP cameras get a source here; for any other type the
            // alternative holds just an Id and a port.
            switch (camtype)
            {
                case CameraType.Axis:
                    _source = new AxisSourceConfig();
                    break;
                case CameraType.OnvifCam:
                case CameraType.RTSPCam:
                    _source = new OnvifSourceConfig();
                    break;
                default:
                    _source = null;
                    break;
            }
            if (_source != null && parentsource != null && _source.GetType() == parentsource.GetType())
            {
                //we need to import the parent's information into our own sourceconfig...
                //we'll do that by exporting the parent
                //and loading that inside the child...
                var xml = new XmlDocument();
                var writerSettings = new XmlWriterSettings();
                // The writer writes into a StringBuilder, so the encoding setting only changes the
                // declaration that gets written.
                writerSettings.Encoding = Encoding.Unicode;
                var sb = new StringBuilder();
                using (XmlWriter writer = XmlWriter.Create(sb, writerSettings))
                {
                    if (!parentsource.ReadOnly)
                        writer.WriteStartElement("Source");

                    parentsource.SaveToXml(writer);
                    if (!parentsource.ReadOnly)
                        writer.WriteEndElement();
                }
                xml.LoadXml(sb.ToString());
                XmlNode sourceNode = xml.GetElementsByTagName("Source")[0];
                if (sourceNode != null)
                {
                    // The alternative flag is dropped during the load so the parent's data is read
                    // as a normal source, then set again.
                    _source.RemoveAlternativeFlag();
                    _source.LoadFromXml(sourceNode, ReadOnly);
                    _source.SetAlternativeFlag();
                }
            }
        }

        /// <summary>
        /// Sets the edit flag.
        /// If the config was never saved to disk, editing is always possible, so call this function to be able to edit the config.
        /// </summary>
        public void EnableEditing()
        {
            this.ReadOnly = false;
            if (this._source != null)
                this._source.EnableEditing();
        }

        public void SaveToXml(XmlWriter writer)
        {
            if (this.ReadOnly)
            {
                writer.WriteRaw(savedConfig);
                return;
            }

            writer.WriteStartElement("AlternativeLiveSource");
            XmlHelper.AddElement(writer, "Version", Version);

            XmlHelper.AddElement(writer, "Id", Id);
            XmlHelper.AddElement(writer, "PortNr", PortNr);

            if (_source != null)
            {
                writer.WriteStartElement("SourceInfo");

                _source.SaveToXml(writer);

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        public void LoadFromXml(XmlNode root, bool bIsReadOnly)
        {
            // A missing version counts as 1, which matches the current Version.
            if (bIsReadOnly || XmlHelper.LoadElementInt(root, "Version", 1) != AlternativeLiveSourceConfig.Version)
            {
                this.ReadOnly = true;
                this.savedConfig = XmlHelper.Serialize(root);
            }

            this.Id = XmlHelper.LoadElementInt(root, "Id");
            this.PortNr = XmlHelper.LoadElementInt(root, "PortNr");

            XmlNode sourceConfigNode = root["SourceInfo"];
            if (sourceConfigNode != null)
            {
                if (_source != null)
                {
                    _source.SetAlternativeFlag();
                    // The source is loaded with the same read-only state as this config, so both
                    // write back raw XML together.
                    _source.LoadFromXml(sourceConfigNode, ReadOnly);
                }
            }
        }

        public bool IsSame(AlternativeLiveSourceConfig other)
        {
            if (other == null)
                return false;

            if (this.Id != other.Id)
                return false;

            if (this.PortNr != other.PortNr)
                return false;

            var camOther = other.CamSource;

            // Sources are compared through CamSource, so a source that is not a CameraSourceConfig
            // counts as null on the other side.
            if (_source == null && camOther == null)
                return true;
            else if (_source == null && camOther != null)
                return false;
            else if (_source != null && camOther == null)
                return false;
            else if (_source != null && camOther != null && _source.IsSame(camOther) == false)
                return false;

            return true;
        }

        /// <summary>
        /// returns a format based on the alternative's FrameDuration and image sizes
        /// </summary>
        public VideoFormat GetFormat()
        {
            var sourceConfig = CamSource;
            if (sourceConfig == null)
                return null;

            VideoFormat format = new VideoFormat() { Width = sourceConfig.Width, Height = sourceConfig.Height, FrameDuration = sourceConfig.FrameDuration };

            return format;
        }

    }
}
