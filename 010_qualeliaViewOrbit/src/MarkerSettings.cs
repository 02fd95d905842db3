/*
 * Holds the visibility and the two positions of a pair of markers, using XY positions in Orbit
 * mode and angle positions in every other mode. The constructor picks the kind of position from
 * the mode passed to the base. The XML save and load and the typed accessors all branch on that
 * same Mode, so they work only while the stored positions match it. Cursor requests go to the
 * first or second position by the marker number derived from the dragging type. Clone and
 * EqualsNotOverride copy and compare the positions in depth.
 */
using System.Windows.Forms;
using System.Xml;
using qualelia.View.Utility;

namespace qualelia.View.Orbit
{
    internal class MarkerSettings : RegistrySettings
    {
        private bool markerVisible;

        private MarkerPosition markerPosition1;

        private MarkerPosition markerPosition2;

        public bool MarkerVisible
        {
            get
            {
                return markerVisible;
            }
            set
            {
                markerVisible = value;
            }
        }

        public MarkerPosition MarkerPosition1
        {
            get
            {
                return markerPosition1;
            }
            set
            {
                markerPosition1 = value;
            }
        }

        public MarkerPosition MarkerPosition2
        {
            get
            {
                return markerPosition2;
            }
            set
            {
                markerPosition2 = value;
            }
        }

        /// <summary>
        /// These casts give null when the stored position is of the other kind, for example the XY
        /// accessors outside Orbit mode.
        /// </summary>
        public XYMarkerPosition XYMarkerPosition1 => markerPosition1 as XYMarkerPosition;

        public XYMarkerPosition XYMarkerPosition2 => markerPosition2 as XYMarkerPosition;

        public AngleMarkerPosition AngleMarkerPosition1 => markerPosition1 as AngleMarkerPosition;

        public AngleMarkerPosition AngleMarkerPosition2 => markerPosition2 as AngleMarkerPosition;

        public MarkerSettings(OrbitView.ViewMode mode)
            : base(mode)
        {
            // Orbit mode starts the markers at opposite corners (-1,-1) and (1,1), and other modes
            // start both at angle 0.
            MarkerPosition1  = (mode != OrbitView.ViewMode.Orbit) ? ((MarkerPosition)new AngleMarkerPosition(0.0)) : ((MarkerPosition)new XYMarkerPosition(-1.0, -1.0));
            MarkerPosition2 = (mode != OrbitView.ViewMode.Orbit) ? ((MarkerPosition)new AngleMarkerPosition(0.0)) : ((MarkerPosition)new XYMarkerPosition(1.0, 1.0));
        }

        /// <summary>
        /// Marker number 0 selects the first position and any other number the second, and the
        /// chosen position decides the cursor shape.
        /// </summary>
        public Cursor GetMoveCursor(MarkerDraggingType mdt, bool bHor)
        {
            if (MarkerManager.GetMarkerNr(mdt) == 0)
            {
                return markerPosition1.GetMoveCursor(mdt, bHor);
            }
            return markerPosition2.GetMoveCursor(mdt, bHor);
        }

        public Cursor GetTooltipCursor(MarkerDraggingType mdt)
        {
            if (MarkerManager.GetMarkerNr(mdt) == 0)
            {
                return markerPosition1.GetTooltipCursor(mdt);
            }
            return markerPosition2.GetTooltipCursor(mdt);
        }

        /// <summary>
        /// Writes MarkerVisible, then one element per marker holding either X and Y or Angle
        /// depending on Mode; LoadFromXml reads back this same layout.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "MarkerVisible", markerVisible );
            xmlOut.WriteStartElement("MarkerPosition1");
            if (Mode == OrbitView.ViewMode.Orbit)
            {
                XmlHelper.AddElement(xmlOut, "X", XYMarkerPosition1.X);
                XmlHelper.AddElement(xmlOut, "Y", XYMarkerPosition1.Y);
            }
            else
            {
                XmlHelper.AddElement(xmlOut, "Angle", AngleMarkerPosition1.Angle);
            }
            xmlOut.WriteEndElement();
            xmlOut.WriteStartElement("MarkerPosition2");
            if (Mode == OrbitView.ViewMode.Orbit)
            {
                XmlHelper.AddElement(xmlOut, "X", XYMarkerPosition2.X );
                XmlHelper.AddElement(xmlOut, "Y", XYMarkerPosition2.Y );
            }
            else
            {
                XmlHelper.AddElement(xmlOut, "Angle", AngleMarkerPosition2.Angle);
            }
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Overwrites the fields of the existing position objects instead of replacing them, so any
        /// reference already taken to a position sees the loaded values.
        /// </summary>
        public void LoadFromXml(XmlNode xmlIn)
        {
            markerVisible = XmlHelper.LoadElementBool(xmlIn, "MarkerVisible");
            XmlNode xmlIn2 = xmlIn["MarkerPosition1"];
            if (Mode == OrbitView.ViewMode.Orbit)
            {
                XYMarkerPosition1.X = XmlHelper.LoadElementDouble(xmlIn2, "X");
                XYMarkerPosition1.Y = XmlHelper.LoadElementDouble(xmlIn2, "Y");
            }
            else
            {
                AngleMarkerPosition1.Angle = XmlHelper.LoadElementDouble(xmlIn2, "Angle");
            }
            XmlNode xmlIn3 = xmlIn["MarkerPosition2"];
            if (Mode == OrbitView.ViewMode.Orbit)
            {
                XYMarkerPosition2.X = XmlHelper.LoadElementDouble(xmlIn3, "X");
                XYMarkerPosition2.Y = XmlHelper.LoadElementDouble(xmlIn3, "Y");
            }
            else
            {
                AngleMarkerPosition2.Angle = XmlHelper.LoadElementDouble(xmlIn3, "Angle");
            }
        }

        public MarkerSettings Clone()
        {
            // The constructor creates default positions for the mode, and these are then replaced
            // by clones so the copy shares no position object with this instance.
            MarkerSettings markerSettings = new MarkerSettings(Mode);
            markerSettings.MarkerVisible = markerVisible;
            markerSettings.MarkerPosition1 = markerPosition1.Clone();
            markerSettings.MarkerPosition2 = markerPosition2.Clone();
            return markerSettings;
        }

        public bool EqualsNotOverride(MarkerSettings ms)
        {
            if (ms.MarkerVisible != markerVisible)
            {
                return false;
            }
            // Positions compare by kind and value, so an angle position never equals an XY one.
            if (!ms.MarkerPosition1.EqualsNotOverride(MarkerPosition1))
            {
                return false;
            }
            if (!ms.MarkerPosition2.EqualsNotOverride(MarkerPosition2))
            {
                return false;
            }
            return true;
        }
    }
}
