using System.Collections.Generic;
using System.Xml;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    /// <summary>
    /// Settings of the base (x) axes: the main axis first, then the factor axes. The scale switches
    /// start from the "AxisBase" section of the main profile.
    /// </summary>
    public class AbSettings : MainRegistrySettings
    {
        const string Section = "AxisBase";

        public List<AxisBaseSettings> axisSettingsList = new List<AxisBaseSettings>();
        public ScaleType scaleType;
        public bool showUnits;
        public bool SyncScale;
        public bool manualScale;
        public DynValueSettings manualMin = new DynValueSettings(AxisBaseSettings.DEF_MIN);
        public DynValueSettings manualMax = new DynValueSettings(AxisBaseSettings.DEF_MAX);

        public AbSettings(FFTView.ViewMode mode) : base(mode)
        {
            scaleType = (ScaleType)Profiler.ReadProfileInt(Section, "scaleType", (int)ScaleType.Linear);
            showUnits = Profiler.ReadProfileBool(Section, "showUnits", true);
            SyncScale = Profiler.ReadProfileBool(Section, "syncScale", false);
        }

        /// <summary>Reads the switches written by SaveToXml from the AbManager element; the axes are read by the caller.</summary>
        public static AbSettings LoadFromXml(FFTView.ViewMode mode, XmlNode node)
        {
            var s = new AbSettings(mode);
            s.scaleType = (ScaleType)XmlHelper.LoadElementInt(node, "scaleType", (int)s.scaleType);
            s.showUnits = XmlHelper.LoadElementBool(node, "showUnits", s.showUnits);
            s.SyncScale = XmlHelper.LoadElementBool(node, "syncScale", s.SyncScale);
            s.manualScale = XmlHelper.LoadElementBool(node, "manualScale", s.manualScale);
            if (node["manualMin"] != null) s.manualMin.LoadFromXml(node["manualMin"]);
            if (node["manualMax"] != null) s.manualMax.LoadFromXml(node["manualMax"]);
            return s;
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "scaleType", (int)scaleType);
            XmlHelper.AddElement(xmlOut, "showUnits", showUnits);
            XmlHelper.AddElement(xmlOut, "syncScale", SyncScale);
            XmlHelper.AddElement(xmlOut, "manualScale", manualScale);
            xmlOut.WriteStartElement("manualMin");
            manualMin.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
            xmlOut.WriteStartElement("manualMax");
            manualMax.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
        }
    }
}
