/*
 * Stores view layout options (base alignment, plane count and visibility, back-plane centre
 * factors, legend position and perspective lock) in a registry section and in XML. The constructor
 * reads the registry at once. Every new instance, including those made by Clone and LoadFromXml,
 * therefore starts from the stored registry values before its own fields are overwritten.
 * ValueAlign is derived from baseAlign rather than stored.
 */
using System.Xml;

using qualelia.Data;
using qualelia.Logging;

using qualelia.View.Utility;
using System.Drawing;

namespace qualelia.View.Orbit
{
    class LayoutSettings : RegistrySettings
    {
        public const int MaxPlaneCount = 500;
        public const int MinPlaneCount = 1;

        #region Private Variables

        private const string SECTION = "Layout";
        /// <summary>
        /// Registry section name built by Manager.GetRegistrySection from SECTION and the host
        /// flag; both registry methods read and write here.
        /// </summary>
        private string section;
        private bool plrHost;

        #endregion

        #region Public Variables

        public Alignment baseAlign; // Horizontal/vertical
        public bool showPlanes;
        public int planeCount;

        /// <summary>
        /// Fractions with defaults of 0.75 and 0.25, set in the constructor; they are kept in XML
        /// but not in the registry.
        /// </summary>
        public double fctBackPlaneCenterH;
        public double fctBackPlaneCenterV;

        /// <summary>
        /// Read from XML as valueFlipped and baseFlipped, but not written by SaveToXml or by the
        /// registry methods.
        /// </summary>
        public bool compatFlipValues;
        public bool compatFlipBases;

        public bool LockPerspective;

        // GeneralPurpose Control
        public ContentAlignment LegendPosition;
        #endregion

        #region Utilities

        /// <summary>
        /// Always the opposite of baseAlign; setting it to Horizontal makes baseAlign Vertical, and
        /// any other value makes baseAlign Horizontal.
        /// </summary>
        public Alignment ValueAlign
        {
            get
            {
                return ((baseAlign == Alignment.Horizontal) 
                    ? Alignment.Vertical 
                    : Alignment.Horizontal);
            }
            set
            {
                baseAlign = (value == Alignment.Horizontal
                    ? Alignment.Vertical
                    : Alignment.Horizontal);
            }
        }

        #endregion

        public LayoutSettings(OrbitView.ViewMode mode, bool plrHost)
            : base(mode)
        {
            // These are set before the registry load, which does not touch them, so they hold
            // unless XML overrides them.
            fctBackPlaneCenterH = 0.75;
            fctBackPlaneCenterV = 0.25;

            this.section = Manager.GetRegistrySection(LayoutSettings.SECTION, plrHost);
            this.plrHost = plrHost;
            this.LoadFromRegistry(plrHost);
        }

        public LayoutSettings Clone()
        {
            // The new instance first reloads from the registry in its constructor; the initializer
            // then copies every field over those values.
            return new LayoutSettings(this.Mode, this.plrHost)
            {
                section = this.section,
                baseAlign = this.baseAlign,
                planeCount = this.planeCount,
                showPlanes = this.showPlanes,

                fctBackPlaneCenterH =  this.fctBackPlaneCenterH,
                fctBackPlaneCenterV =  this.fctBackPlaneCenterV,

                LegendPosition = this.LegendPosition,
                
                compatFlipBases = compatFlipBases,
                compatFlipValues = compatFlipValues,
                LockPerspective = LockPerspective,
            };
        }

        #region Registry Settings Loading and Saving
        public void LoadFromRegistry(bool plrHost)
        {
            // Fallbacks when the registry has no value: alignment 0, planes hidden, 10 planes,
            // legend at the top right and perspective unlocked.
            baseAlign = (Alignment)Profiler.ReadProfileInt(section, "baseAlign", 0);
            showPlanes = Profiler.ReadProfileBool(section, "showPlanes", false);
            planeCount = Profiler.ReadProfileInt(section, "planeCount", 10);
            LegendPosition = (ContentAlignment)Profiler.ReadProfileInt(section, "LegendPosition", (int)ContentAlignment.TopRight);
            LockPerspective = Profiler.ReadProfileBool(section, "LockPerspective", false);
        }

        public void SaveToRegistry()
        {
            Profiler.WriteProfileInt(section, "baseAlign", (int)baseAlign);
            Profiler.WriteProfileBool(section, "showPlanes", showPlanes);
            Profiler.WriteProfileInt(section, "planeCount", planeCount);
            Profiler.WriteProfileInt(section, "LegendPosition", (int)LegendPosition);
            Profiler.WriteProfileBool(section, "LockPerspective", LockPerspective);
        }
        #endregion

        #region Xml Settings Loading and Saving
        public static LayoutSettings LoadFromXml(XmlNode node, OrbitView.ViewMode mode, bool bPlr)
        {
            LayoutSettings layoutSetting = new LayoutSettings(mode, bPlr);

            // The settings live in a child element named after SECTION; when that element is
            // missing, the registry values stand unchanged.
            node = node[LayoutSettings.SECTION];
            if (node != null)
            {
                layoutSetting.baseAlign = (Alignment)XmlHelper.LoadElementInt(node, "baseAlign", (int)layoutSetting.baseAlign);
                layoutSetting.compatFlipValues = XmlHelper.LoadElementBool(node, "valueFlipped", layoutSetting.compatFlipValues);
                layoutSetting.compatFlipBases = XmlHelper.LoadElementBool(node, "baseFlipped", layoutSetting.compatFlipBases);

                layoutSetting.showPlanes = XmlHelper.LoadElementBool(node, "showPlanes", layoutSetting.showPlanes);
                layoutSetting.planeCount = XmlHelper.LoadElementInt(node, "planeCount", layoutSetting.planeCount);

                layoutSetting.fctBackPlaneCenterH = XmlHelper.LoadElementDouble(node, "fctPlaneH", layoutSetting.fctBackPlaneCenterH);
                layoutSetting.fctBackPlaneCenterV = XmlHelper.LoadElementDouble(node, "fctPlaneV", layoutSetting.fctBackPlaneCenterV);

                layoutSetting.LegendPosition = (ContentAlignment) XmlHelper.LoadElementInt(node, "LegendPosition", (int)layoutSetting.LegendPosition);
                layoutSetting.LockPerspective = XmlHelper.LoadElementBool(node, "LockPerspective");
            }

            return layoutSetting;
        }

        /// <summary>
        /// Writes under the same SECTION element that LoadFromXml reads; the compatibility flip
        /// flags are not written.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement(LayoutSettings.SECTION);

            XmlHelper.AddElement(xmlOut, "baseAlign", (int)baseAlign);
            XmlHelper.AddElement(xmlOut, "showPlanes", showPlanes);
            XmlHelper.AddElement(xmlOut, "planeCount", planeCount);

            XmlHelper.AddElement(xmlOut, "fctPlaneH", fctBackPlaneCenterH);
            XmlHelper.AddElement(xmlOut, "fctPlaneV", fctBackPlaneCenterV);

            XmlHelper.AddElement(xmlOut, "LegendPosition", (int)LegendPosition);
            XmlHelper.AddElement(xmlOut, "LockPerspective", LockPerspective);

            xmlOut.WriteEndElement();
        }
        #endregion
    }
}
