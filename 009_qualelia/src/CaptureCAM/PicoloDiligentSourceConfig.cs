/*
 * Holds the capture and encoder settings for one analog Picolo camera input and moves them between
 * objects and XML. Setting VideoStandard also sets frame size and duration, and the picture
 * controls clamp into fixed ranges. The loaders assign through those properties, so loaded values
 * are limited the same way. A version mismatch or a read-only request makes LoadFromXml keep the
 * raw XML, which SaveToXml then writes back instead of the current values. InitSource picks the
 * first connector not used by other cameras of this type.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using qualelia.CaptureCAM.Utility;

namespace qualelia.CaptureCAM
{
    public class PicoloDiligentSourceConfig : CameraSourceConfig, IAnalogSource
    {
        /// <summary>
        /// Written as the Version element; any other stored version makes the loaded config
        /// read-only.
        /// </summary>
        private const int Version = 1;

        /// <summary>
        /// One-based video input number; Import reads it from a VIDn attribute, and InitSource
        /// assigns the lowest free one.
        /// </summary>
        public int Connector;
        protected string videoStandard;
        public string BitrateControl;
        public int AverageBitRate;
        public int VideoQuality;
        public string GopStructure;
        private int brightness;
        private int contrast;
        private int saturation;
        private int surfaceCount;

        public PicoloDiligentSourceConfig()
        {
            Connector = 1;
            VideoStandard = "PAL";
            BitrateControl = "CBR";
            AverageBitRate = 1500000;
            VideoQuality = 90;
            GopStructure = "IPONLY";
            GopSize = 25;
            Brightness = 0;
            Contrast = 1000;
            Saturation = 1000;
            SurfaceCount = 0;
        }

        /// <summary>
        /// Only PAL and NTSC are accepted; any other value, including null, is ignored and keeps
        /// the previous standard and frame geometry. FrameDuration is in 100 ns units, so 400000 ×
        /// 100 ns gives the 40 ms.
        /// </summary>
        public string VideoStandard
        {
            get => videoStandard;
            set
            {
                if (value == "PAL")
                {
                    videoStandard = value;
                    Width = 704;
                    Height = 576;
                    FrameDuration = 400000; // standard PAL duration (PAL runs at 25 frames per second) = 40ms
                }
                else if (value == "NTSC")
                {
                    videoStandard = value;
                    Width = 704;
                    Height = 488;
                    FrameDuration = 333667; // standard NTSC duration (NTSC runs at 29.97 frames per second) =~ 33.3ms
                }
            }
        }

        public int Brightness
        {
            get => brightness;
            // Clamped to -250..250, so 300 is stored as 250 and -400 as -250.
            set => brightness = Math.Max(-250, Math.Min(250, value));
        }

        public int Contrast
        {
            get => contrast;
            // Clamped to 0..1990; the constructor default of 1000 lies inside the range.
            set => contrast = Math.Max(0, Math.Min(1990, value));
        }

        public int Saturation
        {
            get => saturation;
            set => saturation = Math.Max(0, Math.Min(1990, value));
        }

        public int SurfaceCount
        {
            get => surfaceCount;
            set => surfaceCount = Math.Max(0, Math.Min(1000, value));
        }

        public override void SaveToXml(XmlWriter writer)
        {
            // A read-only config writes back the XML captured by LoadFromXml unchanged, so
            // settings from another version are not lost.
            if (ReadOnly)
            {
                writer.WriteRaw(savedConfig);
                return;
            }
            XmlHelper.AddElement(writer, "Version", Version);
            base.SaveToXml(writer);
            XmlHelper.AddElement(writer, "Connector", Connector);
            XmlHelper.AddElement(writer, "VideoStandard", VideoStandard);
            XmlHelper.AddElement(writer, "BitrateControl", BitrateControl);
            XmlHelper.AddElement(writer, "AverageBitRate", AverageBitRate);
            XmlHelper.AddElement(writer, "VideoQuality", VideoQuality);
            XmlHelper.AddElement(writer, "GopStructure", GopStructure);
            XmlHelper.AddElement(writer, "Brightness", Brightness);
            XmlHelper.AddElement(writer, "Contrast", Contrast);
            XmlHelper.AddElement(writer, "Saturation", Saturation);
            XmlHelper.AddElement(writer, "SurfaceCount", SurfaceCount);
        }

        public override void LoadFromXml(XmlNode root, bool bIsReadOnly)
        {
            // A missing Version element defaults to 1, the current version, so XML without it
            // loads as editable.
            if (bIsReadOnly || XmlHelper.LoadElementInt(root, "Version", 1) != Version)
            {
                ReadOnly = true;
                savedConfig = XmlHelper.Serialize(root);
            }
            // Values are still read when read-only, so the object shows the stored settings even
            // though SaveToXml will not write them from it.
            base.LoadFromXml(root, ReadOnly);
            // Each read passes the current value as its default, so a missing element keeps the
            // constructor's value.
            Connector = XmlHelper.LoadElementInt(root, "Connector", Connector);
            VideoStandard = XmlHelper.LoadElementString(root, "VideoStandard", VideoStandard);
            BitrateControl = XmlHelper.LoadElementString(root, "BitrateControl", BitrateControl);
            AverageBitRate = XmlHelper.LoadElementInt(root, "AverageBitRate", AverageBitRate);
            VideoQuality = XmlHelper.LoadElementInt(root, "VideoQuality", VideoQuality);
            GopStructure = XmlHelper.LoadElementString(root, "GopStructure", GopStructure);
            Brightness = XmlHelper.LoadElementInt(root, "Brightness", Brightness);
            Contrast = XmlHelper.LoadElementInt(root, "Contrast", Contrast);
            Saturation = XmlHelper.LoadElementInt(root, "Saturation", Saturation);
            SurfaceCount = XmlHelper.LoadElementInt(root, "SurfaceCount", SurfaceCount);
        }

        public override void Import(XmlNode camNode)
        {
            XmlNode node = camNode["Common"];
            if (node != null)
            {
                // The default is built from the current connector, so a missing attribute leaves
                // Connector unchanged. For example, VID3 sets 3; a value not starting with VID is
                // ignored; a non-numeric tail makes int.Parse throw out of Import.
                string connectorString = XmlHelper.LoadAttributeString(node, "Connector", "VID" + Connector);
                if (connectorString.StartsWith("VID"))
                {
                    Connector = int.Parse(connectorString.Substring(3));
                }
                VideoStandard = XmlHelper.LoadAttributeString(node, "Camera", VideoStandard);
            }

            // Encoder settings come from a separate Compressed node; either node may be absent.
            node = camNode["Compressed"];
            if (node != null)
            {
                BitrateControl = XmlHelper.LoadAttributeString(node, "BitrateControl", BitrateControl);
                AverageBitRate = XmlHelper.LoadAttributeInt(node, "AverageBitrate", AverageBitRate);
                VideoQuality = XmlHelper.LoadAttributeInt(node, "VideoQuality", VideoQuality);
                GopStructure = XmlHelper.LoadAttributeString(node, "GopStructure", GopStructure);
                GopSize = XmlHelper.LoadAttributeInt(node, "GopSize", GopSize);
            }
        }

        public override UInt32 GetColorFormat()
        {
            return 808802372;
        }

        /// <summary>
        /// Null or another config type never matches; otherwise the base fields and then every
        /// field here must be equal.
        /// </summary>
        public override bool IsSame(CameraSourceConfig newConfig)
        {
            if (!(newConfig is PicoloDiligentSourceConfig configData)) return false;
            if (!base.IsSame(newConfig)) return false;

            if (Connector != configData.Connector) return false;
            if (videoStandard != configData.VideoStandard) return false;
            if (BitrateControl != configData.BitrateControl) return false;
            if (AverageBitRate != configData.AverageBitRate) return false;
            if (VideoQuality != configData.VideoQuality) return false;
            if (GopStructure != configData.GopStructure) return false;
            if (brightness != configData.Brightness) return false;
            if (contrast != configData.Contrast) return false;
            if (saturation != configData.Saturation) return false;
            if (surfaceCount != configData.SurfaceCount) return false;
            return true;
        }

        /// <summary>
        /// Collects the connectors of PicoloAnalog cameras whose source is this type and picks the
        /// lowest unused number from 1 upward. For example, used connectors {1, 2, 4} give 3, and a
        /// null list gives 1. If this instance is in the list, its own current connector counts as
        /// used.
        /// </summary>
        public void InitSource(List<CameraConfig> cams)
        {
            int newConnector = 1;
            HashSet<int> usedConnectors = new HashSet<int>();

            if (cams != null)
            {
                foreach (CameraConfig config in cams)
                {
                    if (config != null && config.CamType == CameraType.PicoloAnalog)
                    {
                        if (config.Source is PicoloDiligentSourceConfig sourceConfig)
                        {
                            usedConnectors.Add(sourceConfig.Connector);
                        }
                    }
                }
            }

            while (usedConnectors.Contains(newConnector))
            {
                ++newConnector;
            }

            Connector = newConnector;
        }
    }
}
