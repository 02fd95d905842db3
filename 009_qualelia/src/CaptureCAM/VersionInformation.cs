/*
 * Records upgrade-related usage: frame rates per camera, live and replay stream connections, the
 * PDA connection count and the total frame rate. The data travels as data contract members and is
 * written as one UpgradeInfo XML element. The parent opens a Camera or RemoteConnection element
 * around each entry, and each nested type writes only its own child values through
 * XmlHelper.AddElement.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using qualelia.CaptureCAM.Utility;
namespace qualelia.CaptureCAM
{
    /// <summary>
    /// Upgrade version information.
    /// </summary>
    [DataContract]
    public class CCVersionUpgrade
    {
        [DataMember]
        public List<CCFramerateConfig> FrameRateConfig { get; set; }

        [DataMember]
        public List<CCConnectedStream> LiveStreams { get; set; }

        [DataMember]
        public List<CCConnectedStream> ReplayStreams { get; set; }

        [DataMember]
        public int PdaConnections { get; set; }

        [DataMember]
        public int TotalFrameRate { get; set; }

        /// <summary>
        /// These counts are not data members; they come from the list lengths, and a null list
        /// counts as zero.
        /// </summary>
        public int TotalLiveStreams { get { return LiveStreams == null ? 0 : LiveStreams.Count; } }
        public int TotalReplayStreams { get { return ReplayStreams == null ? 0 : ReplayStreams.Count; } }

        /// <summary>
        /// Save in xml.
        /// </summary>
        /// <param name="writer"></param>
        public void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement("UpgradeInfo");
            XmlHelper.AddElement(writer, "TotalFPS", TotalFrameRate);
            XmlHelper.AddElement(writer, "TotalLiveStreams", TotalLiveStreams);
            XmlHelper.AddElement(writer, "TotalReplayStreams", TotalReplayStreams);
            XmlHelper.AddElement(writer, "PDAConnections", PdaConnections);

            // Each container element is written even when its list is null, so readers always find
            // all three containers, possibly empty.
            writer.WriteStartElement("FrameRateConfiguration");
            if (FrameRateConfig != null)
                foreach (var cam in FrameRateConfig)
                {
                    writer.WriteStartElement("Camera");
                    cam.SaveToXml(writer);
                    writer.WriteEndElement();
                }
            writer.WriteEndElement();

            writer.WriteStartElement("LiveStreams");
            if (LiveStreams != null)
                foreach (var connection in LiveStreams)
                {
                    writer.WriteStartElement("RemoteConnection");
                    connection.SaveToXml(writer);
                    writer.WriteEndElement();
                }
            writer.WriteEndElement();

            writer.WriteStartElement("ReplayStreams");
            if (ReplayStreams != null)
                foreach (var connection in ReplayStreams)
                {
                    writer.WriteStartElement("RemoteConnection");
                    connection.SaveToXml(writer);
                    writer.WriteEndElement();
                }
            writer.WriteEndElement();

            // Closes UpgradeInfo. Every WriteStartElement in this method has a matching
            // WriteEndElement, and they must stay balanced.
            writer.WriteEndElement();
        }
    }


    /// <summary>
    /// Frame rate config of a camera.
    /// </summary>
    [DataContract]
    public class CCFramerateConfig
    {
        [DataMember]
        public string CameraId { get; set; }

        [DataMember]
        public string CameraName { get; set; }

        [DataMember]
        public string CameraType { get; set; }

        [DataMember]
        public int FrameRate { get; set; }

        /// <summary>
        /// Save in xml.
        /// </summary>
        /// <param name="writer"></param>
        public void SaveToXml(XmlWriter writer)
        {
            // Writes only child elements; the caller opens and closes the surrounding Camera
            // element.
            XmlHelper.AddElement(writer, "CamId", CameraId);
            XmlHelper.AddElement(writer, "CamName", CameraName);
            XmlHelper.AddElement(writer, "CamType", CameraType);
            XmlHelper.AddElement(writer, "FPS", FrameRate);
        }
    }


    [DataContract]
    public class CCConnectedStream
    {
        [DataMember]
        public string RemoteHost { get; set; }

        [DataMember]
        public int RemotePort { get; set; }

        public void SaveToXml(XmlWriter writer)
        {
            // Writes Host and Port inside the RemoteConnection element opened by the caller.
            XmlHelper.AddElement(writer, "Host", RemoteHost);
            XmlHelper.AddElement(writer, "Port", RemotePort);
        }

    }
}
