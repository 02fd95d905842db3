/*
 * Holds the back plane's horizontal and vertical centre factors for a slave layout, with fixed
 * horizontal base and vertical value alignments. The constructor sets the defaults to 0.75 and
 * 0.25. LoadFromXml reads both factors from a Layout child element, and SaveToXml writes that same
 * element. The two methods stay compatible because they share the element names fctPlaneH and
 * fctPlaneV.
 */
using System.Xml;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    public class SlaveLayoutSettings
    {
        public double fctBackPlaneCenterH;
        public double fctBackPlaneCenterV;

        public Alignment BaseAlign
        {
            get { return Alignment.Horizontal; }
        }
        public Alignment ValueAlign
        {
            get { return Alignment.Vertical; }
        }

        public SlaveLayoutSettings()
        {
            fctBackPlaneCenterH = 0.75;
            fctBackPlaneCenterV = 0.25;
        }

        /// <summary>
        /// Both factors are doubles, so the copy is fully independent of this instance.
        /// </summary>
        public SlaveLayoutSettings Clone()
        {
            return new SlaveLayoutSettings
            {
                fctBackPlaneCenterH = fctBackPlaneCenterH,
                fctBackPlaneCenterV = fctBackPlaneCenterV
            };
        }
        
        public static SlaveLayoutSettings LoadFromXml(XmlNode node)
        {
            SlaveLayoutSettings s = new SlaveLayoutSettings();

            // Without a Layout child element, the constructor defaults are returned unchanged.
            node = node["Layout"];
            if (node != null)
            {
                // is further loaded with default values in the constructor overridden by Set methods
                s.fctBackPlaneCenterH = XmlHelper.LoadElementDouble(node, "fctPlaneH", s.fctBackPlaneCenterH);
                s.fctBackPlaneCenterV = XmlHelper.LoadElementDouble(node, "fctPlaneV", s.fctBackPlaneCenterV);
            }

            return s;
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            // Writes the element that LoadFromXml looks up by the name Layout.
            xmlOut.WriteStartElement("Layout");
            XmlHelper.AddElement(xmlOut, "fctPlaneH", fctBackPlaneCenterH);
            XmlHelper.AddElement(xmlOut, "fctPlaneV", fctBackPlaneCenterV);
            xmlOut.WriteEndElement();
        }
    }

}
