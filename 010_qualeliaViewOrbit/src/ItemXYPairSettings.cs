/*
 * Holds the configuration of one X/Y pair item: channel ids for X, Y, enable and reset, drawing
 * sizes, axis and colour indices, trail length and sampling mode. Init supplies defaults for both
 * constructors. Clone copies every field, so the live item and an editor can work on separate
 * instances. SaveToXml and LoadFromXml persist the values, and LoadFromXml also accepts an older
 * layout that used a triggerId element and flat signal ids.
 */
using System;
using System.Linq;
using System.Resources;
using System.Xml;
using System.Windows.Forms;

using qualelia.Data;
using qualelia.Logging;
using qualelia.View.Interfaces;

using qualelia.View.Utility;
using qualelia.View.Data;

using qualelia.View.Orbit.Properties;
using qualelia.View.Orbit.Settings;
using cytaRio.Shared;

namespace qualelia.View.Orbit
{
    class ItemXYPairSettings : IItemSettingsWithColorIndex
    {
        /// <summary>
        /// Pen width for lines between pairs; 0 draws no lines.
        /// </summary>
        private int trackWidth;
        /// <summary>
        /// Diameter of the dot at the newest pair; 0 draws no dot.
        /// </summary>
        private int dotSize;
        /// <summary>
        /// Maximum number of pairs the item keeps in each of its lists.
        /// </summary>
        private int trackedPairs;

        private XYSamplingMethod samplingMethod;
        /// <summary>
        /// Milliseconds between samples; used only when samplingMethod is not EverySample.
        /// </summary>
        private int samplingPeriod;

        private string ySignalID;
        private string xSignalID;
        private int colorIndex;

        /// <summary>
        /// An empty value means every grid step is enabled; a set but unresolved channel stops
        /// sampling.
        /// </summary>
        private string enableId;
        private string resetId;

        /// <summary>
        /// When true, the item breaks its trail after steps where the enable channel was off.
        /// </summary>
        private bool bTrajectoryMode;

        private int xAxis;
        private int yAxis;
        private string name;
        private int drawPosition;

        /// <summary>
        /// Defaults used by Init and as fallbacks in LoadFromXml; they are static and mutable, so a
        /// change affects instances created afterwards.
        /// </summary>
        public static XYSamplingMethod DefaultSamplingMethod = XYSamplingMethod.EveryPeriod;
        public static int DefaultSamplingPeriod = 50;

        #region Public properties
        public int TrackWidth
        {
            get { return trackWidth; }
            set { trackWidth = value; }
        }

        public int DotSize
        {
            get { return dotSize; }
            set { dotSize = value; }
        }

        public int TrackedPairs
        {
            get { return trackedPairs; }
            set { trackedPairs = value; }
        }

        public XYSamplingMethod SamplingMethod
        {
            get { return samplingMethod; }
            set { samplingMethod = value; }
        }

        public int SamplingPeriod
        {
            get { return samplingPeriod; }
            set { samplingPeriod = value; }
        }

        public string YSignalID
        {
            get { return ySignalID; }
            set { ySignalID = value; }
        }

        public string XSignalID
        {
            get { return xSignalID; }
            set { xSignalID = value; }
        }

        public int ColorIndex
        {
            get { return colorIndex; }
            set { colorIndex = value; }
        }

        public string EnableID
        {
            get { return enableId; }
            set { enableId = value; }
        }

        public string ResetId
        {
            get { return resetId; }
            set { resetId = value; }
        }    

        public bool TrajectoryMode
        {
            get { return bTrajectoryMode; }
            set { bTrajectoryMode = value; }
        }
        #endregion

        #region Construction
        public ItemXYPairSettings(int number)
        {
            Init(number);
        }

        /// <summary>
        /// Init computes a numbered initial name, which is immediately replaced by the one
        /// AcManager.GetAvailableName returns for these settings.
        /// </summary>
        public ItemXYPairSettings(AcSettings acSettings)
        {
            Init(0);
            name = AcManager.GetAvailableName(acSettings, typeof(ItemXYPair));
        }

        private void Init(int number)
        {
            name = AcManager.GetInitialName(typeof(ItemXYPair), number);
            yAxis = 0;
            xAxis = 0;
            drawPosition = 1;
            colorIndex = 0;
            dotSize = 8;
            // With one tracked pair, the item shows only a dot at the newest position, since no
            // segment can be drawn.
            trackedPairs = 1;
            trackWidth = 2;
            ySignalID = "";
            xSignalID = "";
            enableId = string.Empty;
            resetId = string.Empty;
            bTrajectoryMode = false;
            samplingMethod = DefaultSamplingMethod; 
            samplingPeriod = DefaultSamplingPeriod;
        }

        #endregion

        #region IItemSettings

        public IItemSettings Clone()
        {
            // Constructing with number 0 runs Init first, and the initializer then overwrites
            // every field, including the name.
            return new ItemXYPairSettings(0)
            {
                name = this.name,
                yAxis = this.yAxis,
                ySignalID = this.ySignalID,
                xAxis = this.xAxis,
                xSignalID = this.xSignalID,
                drawPosition = this.drawPosition,
                colorIndex = this.colorIndex,
                trackedPairs = this.trackedPairs,
                dotSize = this.dotSize,
                trackWidth = this.trackWidth,
                enableId = this.enableId,
                resetId = this.resetId,
                bTrajectoryMode = this.bTrajectoryMode,
                samplingMethod = this.samplingMethod,
                samplingPeriod = this.samplingPeriod

            };
        }
        public int XAxis
        {
            get { return xAxis; }
            set { xAxis = value; }
        }

        public int YAxis
        {
            get { return yAxis; }
            set { yAxis = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public int DrawPosition
        {
            get { return drawPosition; }
            set { drawPosition = value; }
        }

        public DynamicViewPropertiesNode CreatePropertiesNode(ControlDialogInfo info, ManagerSettings managerSettings, ProfileBaseType profileType)
        {
            // The control is created lazily through the delegate and receives this instance
            // itself, not a clone.
            return new DynamicViewPropertiesNode(FDPropertiesForm.GetItemName(this), Resources.XYPair, () => { return new ControlXYPair(info, managerSettings, this); }, false);
        }

        #endregion

        #region Xml settings loading and saving
        /// <summary>
        /// Signal ids are nested under XSignal and YSignal as ChannelID, the form LoadFromXml tries
        /// first. No triggerId element is written, so a file saved here reloads through the
        /// non-compatibility path.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "name", name);
            XmlHelper.AddElement(xmlOut, "yAxis", yAxis);
            XmlHelper.AddElement(xmlOut, "xAxis", xAxis);
            XmlHelper.AddElement(xmlOut, "drawPosition", drawPosition);
            XmlHelper.AddElement(xmlOut, "colorIndex", colorIndex);
            XmlHelper.AddElement(xmlOut, "trackedPairs", trackedPairs);
            XmlHelper.AddElement(xmlOut, "dotSize", dotSize);
            XmlHelper.AddElement(xmlOut, "trackWidth", trackWidth);
            
            xmlOut.WriteStartElement("XSignal");
            XmlHelper.AddElement(xmlOut, "ChannelID", xSignalID);
            xmlOut.WriteEndElement();

            xmlOut.WriteStartElement("YSignal");
            XmlHelper.AddElement(xmlOut, "ChannelID", ySignalID);
            xmlOut.WriteEndElement();

            XmlHelper.AddElement(xmlOut, "enableId", enableId);
            XmlHelper.AddElement(xmlOut, "resetId", resetId);

            XmlHelper.AddElement(xmlOut, "trajectoryMode", bTrajectoryMode);
            XmlHelper.AddElement(xmlOut, "samplingMethod", (int)samplingMethod);
            XmlHelper.AddElement(xmlOut, "samplingPeriod", samplingPeriod);
        }

        public static ItemXYPairSettings LoadFromXml(XmlNode node, int number)
        {
            // Starting from a fresh instance means every missing element falls back to its Init
            // default.
            ItemXYPairSettings newSettings = new ItemXYPairSettings(number);
            newSettings.name = XmlHelper.LoadElementString(node, "name", newSettings.name);
            newSettings.yAxis = XmlHelper.LoadElementInt(node, "yAxis", newSettings.yAxis);
            newSettings.xAxis = XmlHelper.LoadElementInt(node, "xAxis", newSettings.xAxis);
            newSettings.drawPosition = XmlHelper.LoadElementInt(node, "drawPosition", newSettings.drawPosition);
            newSettings.colorIndex = XmlHelper.LoadElementInt(node, "colorIndex", newSettings.colorIndex);
            newSettings.trackedPairs = XmlHelper.LoadElementInt(node, "trackedPairs", newSettings.trackedPairs);
            newSettings.dotSize = XmlHelper.LoadElementInt(node, "dotSize", newSettings.dotSize);
            newSettings.trackWidth = XmlHelper.LoadElementInt(node, "trackWidth", newSettings.trackWidth);

            // "old" is only the fallback for a missing element; any other triggerId value marks
            // the older format, in which the enable channel was stored under that name.
            bool compatibilityMode = XmlHelper.LoadElementString(node, "triggerId", "old") != "old";
            if (compatibilityMode)
                newSettings.enableId = XmlHelper.LoadElementString(node, "triggerId", string.Empty);
            else
                newSettings.enableId = XmlHelper.LoadElementString(node, "enableId", newSettings.enableId);

            if (newSettings.enableId.Contains("valid"))  // if quick selection invalid is not used anymore
                newSettings.enableId = string.Empty;

            // The reset id has no older form and is read directly, keeping the empty default when
            // absent.
            newSettings.resetId = XmlHelper.LoadElementString(node, "resetId", newSettings.resetId);
            newSettings.bTrajectoryMode = XmlHelper.LoadElementBool(node, "trajectoryMode", newSettings.bTrajectoryMode);

            // Prefers the nested XSignal/ChannelID form and falls back to a flat xSignalID element
            // when XSignal is absent; the Y signal below follows the same pattern.
            XmlNode node2 = node["XSignal"];
            if (node2 != null)
                newSettings.xSignalID = XmlHelper.LoadElementString(node2, "ChannelID", newSettings.xSignalID);
            else
                newSettings.xSignalID = XmlHelper.LoadElementString(node, "xSignalID", newSettings.xSignalID);

            XmlNode node3 = node["YSignal"];

            if (node3 != null)
                newSettings.ySignalID = XmlHelper.LoadElementString(node3, "ChannelID",newSettings.ySignalID);
            else
                newSettings.ySignalID = XmlHelper.LoadElementString(node, "ySignalID", newSettings.ySignalID);

            // Older files are read with EverySample whatever samplingMethod element they hold;
            // newer ones cast the stored integer back to the enum.
            if (compatibilityMode)
                newSettings.samplingMethod = XYSamplingMethod.EverySample;
            else
                newSettings.samplingMethod = (XYSamplingMethod)XmlHelper.LoadElementInt(node, "samplingMethod", (int)DefaultSamplingMethod);
            
            // The period is read in both formats, defaulting to DefaultSamplingPeriod.
            newSettings.samplingPeriod = XmlHelper.LoadElementInt(node, "samplingPeriod", DefaultSamplingPeriod);

            // Same triggerId test as compatibilityMode; for older files, it leaves EverySample in
            // place after the period is read.
            if (XmlHelper.LoadElementString(node, "triggerId", "old") != "old")
                newSettings.samplingMethod = XYSamplingMethod.EverySample; 

            return newSettings;
        }
        #endregion
    }
}
