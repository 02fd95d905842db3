/*
 * ZoneLineSettings holds the color, dash style and thickness of a zone boundary line. ZoneSettings
 * combines a dynamic limit value (DynValueSettings), a fill color and one such line. A Zone XML
 * element holds the limit's own elements, a Color element and a LineSettings child; loading reads
 * them back with a default for each missing element. Zones sort by their limit alone.
 * EqualsNotOverride gives value comparison without overriding Equals, and Clone creates new line
 * and limit objects for the copy.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using qualelia.Utility;
using qualelia.View.Utility;
using qualelia.Client;
using qualelia.Client.View;
using System.Drawing.Drawing2D;

namespace FlexibleDiagram
{
    /// <summary>
    /// Mutable settings for a zone's boundary line. A new instance starts from the static defaults
    /// below.
    /// </summary>
    public class ZoneLineSettings
    {
        #region constants
        public static Color DefaultLineColor = Color.Black;
        public static int DefaultLineThickness = 2;
        public static DashStyleExtended DefaultLineStyle = DashStyleExtended.None;
        #endregion
        #region constructors
        public ZoneLineSettings()
        {
            lineColor = DefaultLineColor;
            lineThickness = DefaultLineThickness;
            lineStyle = DefaultLineStyle;
        }
        #endregion
        #region variables
        DashStyleExtended lineStyle;
        int lineThickness;
        Color lineColor;
        #endregion
        #region properties
        public DashStyleExtended LineStyle
        {
            get
            {
                return lineStyle;
            }
            set
            {
                lineStyle = value;
            }
        }
        public int LineThickness
        {
            get
            {
                return lineThickness;
            }
            set
            {
                lineThickness = value;
            }
        }
        public Color LineColor
        {
            get
            {
                return lineColor;
            }
            set
            {
                lineColor = value;
            }
        }
        #endregion
        #region functions
        /// <summary>
        /// Copies all three fields into a new instance, so changes to the copy do not reach the
        /// zone that owns the original.
        /// </summary>
        public ZoneLineSettings Clone()
        {
            ZoneLineSettings retVal = new ZoneLineSettings
            {
                LineColor = lineColor,
                LineStyle = lineStyle,
                LineThickness = lineThickness
            };
            return retVal;
        }
        /// <summary>
        /// Wraps the three fields in a LineSettings element inside the caller's open Zone element.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("LineSettings");
            XmlHelper.AddElement(xmlOut, "LineColor", lineColor);
            XmlHelper.AddElement(xmlOut, "LineStyle", (int)lineStyle);
            XmlHelper.AddElement(xmlOut, "LineThickness", lineThickness);
            xmlOut.WriteEndElement();
        }
        /// <summary>
        /// If the zone has no LineSettings child, returns the constructor defaults: black,
        /// thickness 2, no line. Individual missing elements fall back to the same defaults.
        /// </summary>
        public static ZoneLineSettings LoadFromXml(XmlNode zoneNode)
        {
            ZoneLineSettings retVal = new ZoneLineSettings();
            XmlNode node = zoneNode["LineSettings"];
            if (node == null)
                return retVal;
            retVal.LineColor = XmlHelper.LoadElementColor(node, "LineColor", DefaultLineColor);
            retVal.LineStyle = (DashStyleExtended)XmlHelper.LoadElementInt(node, "LineStyle", (int)DefaultLineStyle);
            retVal.LineThickness = XmlHelper.LoadElementInt(node, "LineThickness", DefaultLineThickness);

            return retVal;
        }
        /// <summary>
        /// Only the style differs from a default instance, so color and thickness remain but no
        /// line is drawn.
        /// </summary>
        public static ZoneLineSettings GetSettingsWithoutLine()
        {
            ZoneLineSettings retVal = new ZoneLineSettings
            {
                LineStyle = DashStyleExtended.None
            };
            return retVal;
        }
        /// <summary>
        /// Compares color, style and thickness. A null argument throws NullReferenceException.
        /// </summary>
        public bool EqualsNotOverride(ZoneLineSettings ls)
        {
            if (ls.LineColor != lineColor) return false;
            if (ls.LineStyle != lineStyle) return false;
            if (ls.lineThickness != lineThickness) return false;
            return true;

        }
        #endregion
    }
    /// <summary>
    /// Instances are ordered by their limit value through the comparison methods at the end.
    /// </summary>
    public class ZoneSettings : IComparable, IComparable<ZoneSettings>
    {
        #region static
        public static Color DefaultColor = Color.Gray;
        #endregion
        #region constructors
        /// <summary>
        /// A new zone has limit 0.0, gray fill and default line settings, so no member is null
        /// after construction.
        /// </summary>
        public ZoneSettings()
        {
            limitDyn = new DynValueSettings(0.0);
            color = DefaultColor;
            lineSettings = new ZoneLineSettings();
        }
        #endregion
        #region variables
        DynValueSettings limitDyn;
        Color color;
        ZoneLineSettings lineSettings;
        #endregion
        #region properties
        public DynValueSettings DynSettings
        {
            get
            {
                return limitDyn;
            }
            set
            {
                limitDyn = value;
            }
        }
        public Color Color
        {
            get
            {
                return color;
            }
            set
            {
                color = value;
            }
        }
        public ZoneLineSettings LineSettings
        {
            get
            {
                return lineSettings;
            }
            set
            {
                lineSettings = value;
            }
        }
        /// <summary>
        /// These three properties pass straight through to lineSettings. If LineSettings has been
        /// set to null, they throw.
        /// </summary>
        public DashStyleExtended LineStyle
        {
            get
            {
                return lineSettings.LineStyle;
            }
            set
            {
                lineSettings.LineStyle = value;
            }
        }
        public int LineThickness
        {
            get
            {
                return lineSettings.LineThickness;
            }
            set
            {
                lineSettings.LineThickness = value;
            }
        }
        public Color LineColor
        {
            get
            {
                return lineSettings.LineColor;
            }
            set
            {
                lineSettings.LineColor = value;
            }
        }
        /// <summary>
        /// The getter pairs the current style with its display name from the DashStyles resource on
        /// each read. The setter keeps only the enum value and ignores the name.
        /// </summary>
        public EnumWithName<DashStyleExtended> LineStyleForVisualization
        {
            get
            {
                EnumNameRetriever<DashStyleExtended> enr = new EnumNameRetriever<DashStyleExtended>(Properties.Resources.DashStyles);
                return new EnumWithName<DashStyleExtended>(lineSettings.LineStyle, enr.GetName(lineSettings.LineStyle));
            }
            set
            {
                lineSettings.LineStyle = value.Value;
            }
        }

        #endregion
        #region functions
        /// <summary>
        /// The new zone gets clones of the limit and the line settings, not references to this
        /// zone's objects.
        /// </summary>
        public ZoneSettings Clone()
        {
            ZoneSettings retVal = new ZoneSettings
            {
                Color = color,
                DynSettings = limitDyn.Clone(),
                LineSettings = lineSettings.Clone()
            };
            return retVal;
        }
        /// <summary>
        /// Writes one Zone element that holds the limit's elements, the fill color and a
        /// LineSettings child, which is the layout the private LoadFromXml reads.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("Zone");
            limitDyn.SaveToXml(xmlOut);
            XmlHelper.AddElement(xmlOut, "Color", color);
            lineSettings.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Clears the target list first, so previous zones are replaced. Zones are added in the
        /// order of the Zone children in the document.
        /// </summary>
        public static void LoadFromXml(XmlNode node, List<ZoneSettings> zoneSettings)
        {
            zoneSettings.Clear();
            XmlNodeList zoneNodes = node.SelectNodes("child::Zone");
            foreach (XmlNode zoneNode in zoneNodes)
            {
                ZoneSettings zoneSet = LoadFromXml(zoneNode);
                zoneSettings.Add(zoneSet);
            }
        }

        /// <summary>
        /// A missing Color falls back to gray. The limit loads into the instance the constructor
        /// created, while the line settings replace the default object.
        /// </summary>
        static ZoneSettings LoadFromXml(XmlNode zoneNode)
        {
            ZoneSettings zoneSet = new ZoneSettings
            {
                Color = XmlHelper.LoadElementColor(zoneNode, "Color", DefaultColor)
            };
            zoneSet.DynSettings.LoadFromXml(zoneNode);
            zoneSet.LineSettings = ZoneLineSettings.LoadFromXml(zoneNode);
            return zoneSet;
        }

        /// <summary>
        /// Checks line settings, fill color and limit in turn, and returns false at the first
        /// difference.
        /// </summary>
        public bool EqualsNotOverride(ZoneSettings zs)
        {
            if (!lineSettings.EqualsNotOverride(zs.LineSettings))
                return false;
            if (color != zs.Color)
                return false;

            if (!limitDyn.EqualsNotOverride(zs.DynSettings))
                return false;

            return true;
        }
        #endregion


        /// <summary>
        /// Any argument that is not a ZoneSettings arrives as null, and the typed overload then
        /// throws NullReferenceException when it reads other.DynSettings.
        /// </summary>
        public int CompareTo(object other)
        {
            return CompareTo(other as ZoneSettings);
        }

        /// <summary>
        /// Ordering depends only on DynValueSettings.CompareTo. Color and line are ignored, so two
        /// zones can compare as equal while still differing under EqualsNotOverride.
        /// </summary>
        public int CompareTo(ZoneSettings other)
        {
            //return the dynamic limit comparison
            return limitDyn.CompareTo(other.DynSettings);
        }
    }
}
