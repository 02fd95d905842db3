/*
 * SliceSlaveMarkerSettings are marker settings with one extra flag, LinkMarkerWithMainWindow. The
 * flag defaults to true, is written after the base fields inside the Markers element, is read back
 * in LoadFromXml, and is copied by Clone.
 */
using System.Xml;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    public class SliceSlaveMarkerSettings : SlaveMarkerSettings
    {
        public bool LinkMarkerWithMainWindow;

        public SliceSlaveMarkerSettings() : base()
        {
            LinkMarkerWithMainWindow = true;
        }

        public override void SaveToXmlHelp(XmlTextWriter xmlOut)
        {
            base.SaveToXmlHelp(xmlOut);
            // Written after the base fields, so it ends up inside the Markers element that
            // SaveToXml opens.
            XmlHelper.AddElement(xmlOut, "LinkMarkerWithMainWindow", LinkMarkerWithMainWindow);
        }

        public override SlaveMarkerSettings Clone()
        {
            SliceSlaveMarkerSettings s = new SliceSlaveMarkerSettings();
            CloneHelp(s);
            // CloneHelp copies only the base fields, so the extra flag is copied here.
            s.LinkMarkerWithMainWindow = LinkMarkerWithMainWindow;
            return s;
        }

        public static new SliceSlaveMarkerSettings LoadFromXml(XmlNode node)
        {
            SliceSlaveMarkerSettings s = new SliceSlaveMarkerSettings();
            SlaveMarkerSettings.LoadFromXmlHelp(s, node);
            // Read from the "Markers" child, where SaveToXmlHelp writes the element.
            XmlNode markersNode = node["Markers"] ?? node;
            // When the element is absent, the flag loads as true, which matches the constructor
            // default.
            s.LinkMarkerWithMainWindow = XmlHelper.LoadElementBool(markersNode, "LinkMarkerWithMainWindow", true);
            return s;
        }
    }
}
