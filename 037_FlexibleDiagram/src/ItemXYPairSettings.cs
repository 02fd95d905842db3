/*
 * Holds the configuration of an XY pair item: the X, Y, enable and reset channel ids, axes,
 * colour, dot and track sizes, how many pairs to keep, trajectory mode, and the sampling method
 * and period. Init fills in the defaults, and Clone copies every field onto a freshly initialised
 * instance. SaveToXml and LoadFromXml write and read the fields as named elements. LoadFromXml
 * starts from a default instance, so any missing element keeps its default, and it maps older
 * layouts with a triggerId element or flat signal ids onto the current fields.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client.Manager;
using qualelia.Client.View;
using FlexibleDiagram.Settings;
using qualelia.View.Utility;


namespace FlexibleDiagram
{
    /// <summary>
    /// Summary description for ItemXYPairSettings.
    /// </summary>
    internal class ItemXYPairSettings : IItemSettingsWithColorIndex
    {


        /// <summary>
        /// Public static fields read by Init, and by LoadFromXml as fallbacks; changing them
        /// affects every settings object created afterwards.
        /// </summary>
        public static XYSamplingMethod DefaultSamplingMethod = XYSamplingMethod.EveryPeriod;
        public static int DefaultSamplingPeriod = 50;

        private int trackWidth;
        public int TrackWidth
        {
            get { return trackWidth; }
            set { trackWidth = value; }
        }

        private int dotSize;
        public int DotSize
        {
            get { return dotSize; }
            set { dotSize = value; }
        }

        /// <summary>
        /// Maximum number of pairs the item keeps; the default of 1 leaves only the newest point,
        /// shown as a dot with no track.
        /// </summary>
        private int trackedPairs;
        public int TrackedPairs
        {
            get { return trackedPairs; }
            set { trackedPairs = value; }
        }

        /// <summary>
        /// EverySample steps by the X channel timebase; any other method uses SamplingPeriod, which
        /// the item scales by 10000.
        /// </summary>
        private XYSamplingMethod samplingMethod;
        public XYSamplingMethod SamplingMethod
        {
            get { return samplingMethod; }
            set { samplingMethod = value; }
        }

        private int samplingPeriod;
        public int SamplingPeriod
        {
            get { return samplingPeriod; }
            set { samplingPeriod = value; }
        }

        private string ySignalID;
        public string YSignalID
        {
            get { return ySignalID; }
            set { ySignalID = value; }
        }

        private string xSignalID;
        public string XSignalID
        {
            get { return xSignalID; }
            set { xSignalID = value; }
        }

        private int colorIndex;
        public int ColorIndex
        {
            get { return colorIndex; }
            set { colorIndex = value; }
        }


        /// <summary>
        /// Channel id of the enable signal; when empty, every sample is taken.
        /// </summary>
        private string enableId;
        public string EnableID
        {
            get { return enableId; }
            set { enableId = value; }
        }

        /// <summary>
        /// Channel id of the reset signal; a nonzero value at a sample clears the plotted pairs.
        /// </summary>
        private string resetId;
        public string ResetId
        {
            get { return resetId; }
            set { resetId = value; }
        }

        /// <summary>
        /// When on, a gap in the enable signal breaks the line between the pairs on either side of
        /// it.
        /// </summary>
        private bool bTrajectoryMode;
        public bool TrajectoryMode
		{
			get{ return bTrajectoryMode;}
			set{bTrajectoryMode = value;}
		}

        public ItemXYPairSettings(int number)
        {
            Init(number);
        }

        public ItemXYPairSettings(AcSettings acSettings)
        {
            // Init(0) sets a numbered name, which the next line replaces with a name not yet used
            // in acSettings.
            Init(0);

            name = AcManager.GetAvailableName(acSettings, typeof(ItemXYPair), false);
        }

        private void Init(int number)
        {
            // The name is built from the item type and the number.
            name = AcManager.GetInitialName(typeof(ItemXYPair), number, false);
            yAxis = 0;
            xAxis = 0;
            drawPosition = 1;
            colorIndex = 0;
            dotSize = 8;
            trackedPairs = 1;
            trackWidth = 2;
            ySignalID = "";
            xSignalID = "";
            enableId = String.Empty;
            resetId = String.Empty;
            bTrajectoryMode = false;

            samplingMethod = DefaultSamplingMethod;
            samplingPeriod = DefaultSamplingPeriod;
        }
		//_________________________________________________________


		public IItemSettings Clone()
		{
			// The number passed here does not matter: Init runs, but every field, name included,
			// is overwritten below. Any new field must be copied here too, or clones get its Init
			// default.
			ItemXYPairSettings newSettings = new ItemXYPairSettings(0);

			newSettings.name = name;
			newSettings.yAxis = yAxis;
			newSettings.ySignalID = ySignalID;
			newSettings.xAxis = xAxis;
			newSettings.xSignalID = xSignalID;
			newSettings.drawPosition = drawPosition;
			newSettings.colorIndex = colorIndex;
			newSettings.trackedPairs = trackedPairs;
			newSettings.dotSize = dotSize;
			newSettings.trackWidth = trackWidth;
			newSettings.enableId = enableId;
			newSettings.resetId = resetId;
			newSettings.bTrajectoryMode= bTrajectoryMode;

            newSettings.samplingMethod = samplingMethod;
            newSettings.samplingPeriod = samplingPeriod;

			return newSettings;
		}

        private int xAxis;
        public int XAxis
        {
            get { return xAxis; }
            set { xAxis = value; }
        }

        private int yAxis;
        public int YAxis
        {
            get { return yAxis; }
            set { yAxis = value; }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private int drawPosition;
        public int DrawPosition
        {
            get { return drawPosition; }
            set { drawPosition = value; }
        }

        public DynamicViewPropertiesNode CreatePropertiesNode(IViewHost3 host, ManagerSettings managerSettings, bool bLicensed, bool bPQUView, bool bPQUItem)
        {
            // The editing control is created by the factory only when needed and receives this
            // instance, not a copy.
            return new DynamicViewPropertiesNode(
                FDPropertiesForm.GetItemName(this),
                Properties.Resources.XYPair,
                () => new ControlXYPair(managerSettings, this, host),
                false
                );
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "name", this.name);
            XmlHelper.AddElement(xmlOut, "yAxis", this.yAxis);
            XmlHelper.AddElement(xmlOut, "xAxis", this.xAxis);
            XmlHelper.AddElement(xmlOut, "drawPosition", this.drawPosition);
            XmlHelper.AddElement(xmlOut, "colorIndex", this.colorIndex);
            XmlHelper.AddElement(xmlOut, "trackedPairs", this.trackedPairs);
            XmlHelper.AddElement(xmlOut, "dotSize", this.dotSize);
            XmlHelper.AddElement(xmlOut, "trackWidth", this.trackWidth);

            // Signal ids are nested under XSignal and YSignal as ChannelID; LoadFromXml also
            // accepts the flat xSignalID and ySignalID elements.
            xmlOut.WriteStartElement("XSignal");
            XmlHelper.AddElement(xmlOut, "ChannelID", this.xSignalID);
            xmlOut.WriteEndElement();

            xmlOut.WriteStartElement("YSignal");
            XmlHelper.AddElement(xmlOut, "ChannelID", this.ySignalID);
            xmlOut.WriteEndElement();

            // No triggerId element is written here, so it is found on load only in files that
            // already carry it.
            XmlHelper.AddElement(xmlOut, "enableId", this.enableId);
            XmlHelper.AddElement(xmlOut, "resetId", this.resetId);
            XmlHelper.AddElement(xmlOut, "trajectoryMode", this.bTrajectoryMode);
            // The method is stored as its integer value and cast back to the enum on load.
            XmlHelper.AddElement(xmlOut, "samplingMethod", (int)samplingMethod);
            XmlHelper.AddElement(xmlOut, "samplingPeriod", samplingPeriod);
        }

        public static ItemXYPairSettings LoadFromXml(XmlNode node, int number)
        {
            // Because this starts from a default instance, each element read below falls back to
            // its default when absent.
            ItemXYPairSettings newSettings = new ItemXYPairSettings(number);

            newSettings.name = XmlHelper.LoadElementString(node, "name", newSettings.Name);
            newSettings.yAxis = XmlHelper.LoadElementInt(node, "yAxis", newSettings.yAxis);
            newSettings.xAxis = XmlHelper.LoadElementInt(node, "xAxis", newSettings.xAxis);
            newSettings.drawPosition = XmlHelper.LoadElementInt(node, "drawPosition", newSettings.drawPosition);
            newSettings.colorIndex = XmlHelper.LoadElementInt(node, "colorIndex", newSettings.colorIndex);
            newSettings.trackedPairs = XmlHelper.LoadElementInt(node, "trackedPairs", newSettings.trackedPairs);
            newSettings.dotSize = XmlHelper.LoadElementInt(node, "dotSize", newSettings.dotSize);
            newSettings.trackWidth = XmlHelper.LoadElementInt(node, "trackWidth", newSettings.trackWidth);

            // The fallback "old" serves as a marker: any other result means a triggerId element
            // supplied a value.
            bool triggerExisting = XmlHelper.LoadElementString(node, "triggerId", "old") != "old";

            if (triggerExisting) //only used in very old config files without enableId. 
            {
                newSettings.enableId = XmlHelper.LoadElementString(node, "triggerId", String.Empty);
            }
            else
            {
                newSettings.enableId = XmlHelper.LoadElementString(node, "enableId", newSettings.enableId);
                
            }
            // An enable id containing the text valid is dropped, which turns off enable gating for
            // that item.
            if (newSettings.enableId.Contains("valid")) //some maybe confused... those providein the Enable port signals that had ids like "...\valid"
            {
                newSettings.enableId = String.Empty;
            }
            newSettings.resetId = XmlHelper.LoadElementString(node, "resetId", newSettings.resetId);
            newSettings.bTrajectoryMode = XmlHelper.LoadElementBool(node, "trajectoryMode", newSettings.bTrajectoryMode);

            // The nested XSignal form takes precedence; the flat element is read only when XSignal
            // is absent.
            var ydataNode = node["XSignal"];
            if (ydataNode != null)
                newSettings.xSignalID = XmlHelper.LoadElementString(ydataNode, "ChannelID", newSettings.xSignalID);
            else
                newSettings.xSignalID = XmlHelper.LoadElementString(node, "xSignalID", newSettings.xSignalID);

            var xdataNode = node["YSignal"];
            if (xdataNode != null)
                newSettings.ySignalID = XmlHelper.LoadElementString(xdataNode, "ChannelID", newSettings.ySignalID);
            else
                newSettings.ySignalID = XmlHelper.LoadElementString(node, "ySignalID", newSettings.ySignalID);

            if (triggerExisting) //It was set explicitly in a previous config, force every trigger to keep its behavior.
            {
                newSettings.samplingMethod = XYSamplingMethod.EverySample;
            }
            else
            { 
                    // Files without a samplingMethod element fall back to DefaultSamplingMethod.
                    newSettings.samplingMethod = (XYSamplingMethod)XmlHelper.LoadElementInt(node, "samplingMethod", (int)DefaultSamplingMethod);
            }
            // The period is read in both branches, although the item does not use it with
            // EverySample.
            newSettings.samplingPeriod = XmlHelper.LoadElementInt(node, "samplingPeriod", DefaultSamplingPeriod);

            // backward compatibility for the trigger component use every sample method
            if (XmlHelper.LoadElementString(node, "triggerId", "old") != "old")
            {
                // Repeats the triggerId test, so a file carrying triggerId ends with EverySample
                // whatever samplingMethod says.
                newSettings.samplingMethod = XYSamplingMethod.EverySample;
            }

            return newSettings;
        }

    }
}
