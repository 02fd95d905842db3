/*
 * Describes one model output by index, name and signal count, and round-trips these through an
 * Output XML element. A fresh instance has index -1, an empty name and zero signals, so it adds
 * nothing to a signal total.
 */
using qualelia.Utility;
using System.Xml;

namespace cytaRio.Shared.Inspectra
{
    public class AIOutputMetadata
    {
        public int OutputIndex { get; set; }
        public string Name { get; set; }
        public int NumberOfSignals { get; set; }

        public AIOutputMetadata()
        {
            Name = string.Empty;
            NumberOfSignals = 0;
            OutputIndex = -1;
        }

        public XmlNode SaveToXml(XmlDocument doc)
        {
            XmlElement outputNode = doc.CreateElement("Output");
            XmlHelper.AddElement(outputNode, "OutputIndex", OutputIndex);
            XmlHelper.AddElement(outputNode, "Name", Name);
            XmlHelper.AddElement(outputNode, "NumberOfSignals", NumberOfSignals);
            return outputNode;
        }

        public void LoadFromXml(XmlNode outputNode)
        {
            // Reads back the same element names that SaveToXml writes.
            OutputIndex = XmlHelper.LoadElementInt(outputNode, "OutputIndex");
            Name = XmlHelper.LoadElementString(outputNode, "Name");
            NumberOfSignals = XmlHelper.LoadElementInt(outputNode, "NumberOfSignals");
        }
    }
}
