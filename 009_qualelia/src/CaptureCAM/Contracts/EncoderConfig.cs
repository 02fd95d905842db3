/*
 * Holds the encoder settings of a camera and the pixel conversion setting applied before encoding,
 * in two small classes that work the same way. Each can be copied with its copy constructor,
 * written as child elements to an XmlWriter, read back from an XmlNode and compared field by field
 * with IsSame. Loading passes each property's current value to XmlHelper as the fallback for that
 * element, so a new object's constructor defaults act as the defaults of the file. Enums are
 * stored as their numbers, so the numbering of Codec, BitrateControlType and BayerGrid must stay
 * stable for saved files to read back the same.
 */
using System.Runtime.Serialization;
using System.Xml;
using qualelia.CaptureCAM.Utility;

namespace qualelia.Capture.Encoders
{
    /// <summary>Settings of the video encoder of a GigE camera, saved as the "Encoder" element.</summary>
    [DataContract]
    public class EncoderConfig
    {
        [DataMember] public int Width { get; set; }
        [DataMember] public int Height { get; set; }
        [DataMember] public int GOPSize { get; set; }
        [DataMember] public double Framerate { get; set; }
        [DataMember] public Codec VideoCodec { get; set; }
        /// <summary>kbit/s</summary>
        [DataMember] public int Bitrate { get; set; }
        [DataMember] public BitrateControlType BitrateControl { get; set; }

        /// <summary>
        /// Width and Height are left at 0 here; only codec, bitrate, bitrate control, GOP size and
        /// frame rate get defaults.
        /// </summary>
        public EncoderConfig()
        {
            VideoCodec = Codec.H264;
            Bitrate = 4000;
            BitrateControl = BitrateControlType.CBR;
            GOPSize = 30;
            Framerate = 25;
        }

        /// <summary>
        /// Field-by-field copy; source must not be null, or the first read throws a
        /// NullReferenceException.
        /// </summary>
        public EncoderConfig(EncoderConfig source)
        {
            Width = source.Width;
            Height = source.Height;
            GOPSize = source.GOPSize;
            Framerate = source.Framerate;
            VideoCodec = source.VideoCodec;
            Bitrate = source.Bitrate;
            BitrateControl = source.BitrateControl;
        }

        /// <summary>
        /// Writes only the child elements; the caller opens and closes the enclosing element.
        /// </summary>
        public void SaveToXml(XmlWriter writer)
        {
            XmlHelper.AddElement(writer, "Width", Width);
            XmlHelper.AddElement(writer, "Height", Height);
            XmlHelper.AddElement(writer, "GOPSize", GOPSize);
            XmlHelper.AddElement(writer, "Framerate", Framerate);
            XmlHelper.AddElement(writer, "VideoCodec", (int)VideoCodec);
            XmlHelper.AddElement(writer, "Bitrate", Bitrate);
            XmlHelper.AddElement(writer, "BitrateControl", (int)BitrateControl);
        }

        /// <summary>
        /// Call on an object already holding the wanted defaults, since each current value is the
        /// fallback passed for its element.
        /// </summary>
        public void LoadFromXml(XmlNode node)
        {
            Width = XmlHelper.LoadElementInt(node, "Width", Width);
            Height = XmlHelper.LoadElementInt(node, "Height", Height);
            GOPSize = XmlHelper.LoadElementInt(node, "GOPSize", GOPSize);
            Framerate = XmlHelper.LoadElementDouble(node, "Framerate", Framerate);
            VideoCodec = (Codec)XmlHelper.LoadElementInt(node, "VideoCodec", (int)VideoCodec);
            Bitrate = XmlHelper.LoadElementInt(node, "Bitrate", Bitrate);
            BitrateControl = (BitrateControlType)XmlHelper.LoadElementInt(node, "BitrateControl", (int)BitrateControl);
        }

        public bool IsSame(EncoderConfig other)
        {
            // Framerate is a double compared exactly, so 25 and 25.0000001 count as different.
            return other != null && Width == other.Width && Height == other.Height && GOPSize == other.GOPSize
                && Framerate == other.Framerate && VideoCodec == other.VideoCodec && Bitrate == other.Bitrate
                && BitrateControl == other.BitrateControl;
        }
    }
}

namespace qualelia.CaptureCAM
{
    using qualelia.Capture.Encoders;

    /// <summary>How raw camera pixels are converted before encoding: the Bayer pattern to demosaic.</summary>
    [DataContract]
    public class CPixelConverterSettings
    {
        [DataMember] public BayerGrid Bayer { get; set; }

        /// <summary>
        /// Bayer starts at default(BayerGrid), the member with value 0.
        /// </summary>
        public CPixelConverterSettings() { }

        public CPixelConverterSettings(CPixelConverterSettings source)
        {
            Bayer = source.Bayer;
        }

        public void SaveToXml(XmlWriter writer)
        {
            XmlHelper.AddElement(writer, "BayerGrid", (int)Bayer);
        }

        public void LoadFromXml(XmlNode node, bool bIsReadOnly)
        {
            // The current Bayer is the fallback passed for a missing "BayerGrid" element.
            Bayer = (BayerGrid)XmlHelper.LoadElementInt(node, "BayerGrid", (int)Bayer);
        }

        public bool IsSame(CPixelConverterSettings other)
        {
            return other != null && Bayer == other.Bayer;
        }
    }
}
