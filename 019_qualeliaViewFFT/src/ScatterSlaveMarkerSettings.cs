/*
 * Marker settings that start disabled and keep the base class's XML layout. Clone and LoadFromXml
 * build this type, so callers get a ScatterSlaveMarkerSettings back with every base field copied
 * or loaded.
 */
using System.Xml;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    public class ScatterSlaveMarkerSettings : SlaveMarkerSettings
    {
        public ScatterSlaveMarkerSettings()
            : base()
        {
            this.Enabled = false;
        }

        public override void SaveToXmlHelp(XmlTextWriter xmlOut)
        {
            base.SaveToXmlHelp(xmlOut);
        }

        public override SlaveMarkerSettings Clone()
        {
            ScatterSlaveMarkerSettings s = new ScatterSlaveMarkerSettings();
            CloneHelp(s);
            return s;
        }

        public static new ScatterSlaveMarkerSettings LoadFromXml(XmlNode node)
        {
            ScatterSlaveMarkerSettings s = new ScatterSlaveMarkerSettings();
            SlaveMarkerSettings.LoadFromXmlHelp(s, node);
            return s;
        }
    }
}
