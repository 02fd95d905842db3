using qualelia.Client.View;
using qualelia.Data;
using qualelia.View.Utility;

#if ANCLIENT
using cytaRio.Shared.PQU;
#endif

using System;
using System.Drawing;
using System.Xml;
using qualelia.Utility;


namespace FlexibleDiagram
{
    internal class ItemRegionSettings : IItemSettings
    {
        #region IItemSettings Members

        private int intensity;
        private Color color;
        private int drawPosition;
        private string name;
        private int xAxisIndex;
        private int yAxisIndex;

        private DynValueSettings dynValueSettingsLeft;
        private DynValueSettings dynValueSettingsRight;
        private DynValueSettings dynValueSettingsTop;
        private DynValueSettings dynValueSettingsBottom;
        private bool bBindToTicks;
        private bool bFullHeight;

        public int Intensity
        {
            get { return this.intensity; }
            set { this.intensity = value; }
        }

        public Color Color
        {
            get { return this.color; }
            set { this.color = value; }
        }

        public int DrawPosition
        {
            get { return this.drawPosition; }
            set { this.drawPosition = value; }
        }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }
        public int XAxis
        {
            get { return this.xAxisIndex; }
            set { this.xAxisIndex = value; }
        }
        public int YAxis
        {
            get { return this.yAxisIndex; }
            set { this.yAxisIndex = value; }
        }

        public DynValueSettings DynLeft
        {
            get { return dynValueSettingsLeft; }
            set { dynValueSettingsLeft = value; }
        }
        public DynValueSettings DynRight
        {
            get { return dynValueSettingsRight; }
            set { dynValueSettingsRight = value; }
        }
        public DynValueSettings DynTop
        {
            get { return dynValueSettingsTop; }
            set { dynValueSettingsTop = value; }
        }
        public DynValueSettings DynBottom
        {
            get { return dynValueSettingsBottom; }
            set { dynValueSettingsBottom = value; }
        }
        public bool BindToTicks
        {
            get { return bBindToTicks; }
            set { bBindToTicks = value; }
        }
        public bool FullHeight
        {
            get { return bFullHeight; }
            set { bFullHeight = value; }
        }

        public DynamicViewPropertiesNode CreatePropertiesNode(IViewHost3 host, ManagerSettings managerSettings, bool bLicensed,
            bool bPQUView, bool bPQUItem)
        {
            return new DynamicViewPropertiesNode(
                FDPropertiesForm.GetItemName(this),
                Properties.Resources.regionImage,
                (() => new Settings.ControlRegion(managerSettings, this, false, host)), false
                );
        }



        public ItemRegionSettings(AcSettings acSettings)
        {
            this.Init(0);
            this.name = AcManager.GetAvailableName(acSettings, typeof(ItemRegion), false);
        }

        public ItemRegionSettings(int number)
        {
            this.Init(number);
        }

        private void Init(int number)
        {
            Color = Color.FromArgb(255, 255, 85);
            this.name = AcManager.GetInitialName(typeof(ItemRegion), number, false);
            this.xAxisIndex = 0;
            this.yAxisIndex = 0;
            this.drawPosition = -50;
            this.dynValueSettingsTop = new DynValueSettings(0);
            this.dynValueSettingsBottom = new DynValueSettings(0);
            this.dynValueSettingsLeft = new DynValueSettings(0);
            this.dynValueSettingsRight = new DynValueSettings(0);
            this.bBindToTicks = false;
            this.bFullHeight = false;
            this.intensity = 40;
        }

        public IItemSettings Clone()
        {
            return new ItemRegionSettings(0)
            {
                Color = this.Color,
                name = this.name,
                xAxisIndex = this.xAxisIndex,
                yAxisIndex = this.yAxisIndex,
                drawPosition = this.drawPosition,

                dynValueSettingsTop = this.dynValueSettingsTop.Clone(),
                dynValueSettingsBottom = this.dynValueSettingsBottom.Clone(),
                bBindToTicks = this.bBindToTicks,
                dynValueSettingsLeft = this.dynValueSettingsLeft.Clone(),
                dynValueSettingsRight = this.dynValueSettingsRight.Clone(),
                bFullHeight = this.bFullHeight,
                intensity = this.intensity,

            };
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "Color", this.Color);
            XmlHelper.AddElement(xmlOut, "drawPosition", this.drawPosition);
            XmlHelper.AddElement(xmlOut, "name", this.name);
            XmlHelper.AddElement(xmlOut, "xAxis", this.xAxisIndex);
            XmlHelper.AddElement(xmlOut, "yAxis", this.yAxisIndex);
            XmlHelper.AddElement(xmlOut, "rightChannelID", dynValueSettingsRight.ChannelId);
            XmlHelper.AddElement(xmlOut, "rightDefaultValue", dynValueSettingsRight.DefaultValue);
            XmlHelper.AddElement(xmlOut, "leftChannelID", dynValueSettingsLeft.ChannelId);
            XmlHelper.AddElement(xmlOut, "leftDefaultValue", dynValueSettingsLeft.DefaultValue);
            XmlHelper.AddElement(xmlOut, "topChannelID", dynValueSettingsTop.ChannelId);
            XmlHelper.AddElement(xmlOut, "topDefaultValue", dynValueSettingsTop.DefaultValue);
            XmlHelper.AddElement(xmlOut, "bottomChannelID", dynValueSettingsBottom.ChannelId);
            XmlHelper.AddElement(xmlOut, "bottomDefaultValue", dynValueSettingsBottom.DefaultValue);
            XmlHelper.AddElement(xmlOut, "bindToTicks", bBindToTicks);
            XmlHelper.AddElement(xmlOut, "fullHeight", bFullHeight);
            XmlHelper.AddElement(xmlOut, "intensity", intensity);
        }

        public static ItemRegionSettings LoadFromXml(XmlNode node, int number)
        {
            ItemRegionSettings settings = new ItemRegionSettings(number);
            try
            {
                settings.Color = XmlHelper.LoadElementColor(node, "Color", Color.Empty);

                settings.drawPosition = XmlHelper.LoadElementInt(node, "drawPosition", 0);
                settings.name = XmlHelper.LoadElementString(node, "name", settings.name);
                settings.xAxisIndex = XmlHelper.LoadElementInt(node, "xAxis", 0);
                settings.yAxisIndex = XmlHelper.LoadElementInt(node, "yAxis", 0);
                settings.dynValueSettingsRight.ChannelId =
                    XmlHelper.LoadElementString(node, "rightChannelID", settings.dynValueSettingsRight.ChannelId);
                settings.dynValueSettingsLeft.ChannelId = XmlHelper.LoadElementString(node, "leftChannelID",
                    settings.dynValueSettingsLeft.ChannelId);
                settings.dynValueSettingsTop.ChannelId =
                    XmlHelper.LoadElementString(node, "topChannelID", settings.dynValueSettingsTop.ChannelId);
                settings.dynValueSettingsBottom.ChannelId =
                    XmlHelper.LoadElementString(node, "bottomChannelID", settings.dynValueSettingsBottom.ChannelId);
                settings.dynValueSettingsRight.DefaultValue = XmlHelper.LoadElementDouble(node, "rightDefaultValue",
                    settings.dynValueSettingsRight.DefaultValue);
                settings.dynValueSettingsLeft.DefaultValue =
                    XmlHelper.LoadElementDouble(node, "leftDefaultValue", settings.dynValueSettingsLeft.DefaultValue);
                settings.dynValueSettingsTop.DefaultValue =
                    XmlHelper.LoadElementDouble(node, "topDefaultValue", settings.dynValueSettingsTop.DefaultValue);
                settings.dynValueSettingsBottom.DefaultValue = XmlHelper.LoadElementDouble(node, "bottomDefaultValue",
                    settings.dynValueSettingsBottom.DefaultValue);
                settings.bBindToTicks = XmlHelper.LoadElementBool(node, "bindToTicks", settings.bBindToTicks);
                settings.bFullHeight = XmlHelper.LoadElementBool(node, "fullHeight", settings.bFullHeight);
                settings.intensity = XmlHelper.LoadElementInt(node, "intensity", settings.intensity);
            }
            catch (Exception)
            {
            }

            return settings;
        }



        public void EnsureCompatibility(XmlNode node, Color[] colorPool)
        {
            int idx = XmlHelper.LoadElementInt(node, "colorIndex", 0);
            if (idx < colorPool.Length)
            {
                this.Color = colorPool[idx];
            }
        }

        #endregion
    }
}
