/*
 * Settings of a region item: four boundaries, each a DynValueSettings with a channel id and a
 * default value, plus color, fill intensity, axis indices, a tick-binding flag and a full-height
 * flag. Both constructors run Init for defaults, and the layout variant then takes a name from
 * GetAvailableName. Clone copies the boundaries through their own Clone. SaveToXml and LoadFromXml
 * must use the same element names to round-trip. EnsureCompatibility maps an older colorIndex
 * element onto a color from a supplied pool.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using qualelia.Data;
using qualelia.View.Orbit.Settings;
using qualelia.View.Utility;
using cytaRioOrbitDLL;
using System.Drawing.Drawing2D;
using cytaRio.Shared.Inspectra;
using System.Xml;

namespace qualelia.View.Orbit
{
	class ItemRegionSettings : IItemSettings
    {
        private int intensity;
        private Color color;
		private int drawPosition;
		private string name;
		/// <summary>
		/// Axis indices default to 0 and are kept as plain numbers; nothing here checks them
		/// against existing axes.
		/// </summary>
		private int xAxisIndex = 0;            
		private int yAxisIndex = 0;            
		/// <summary>
		/// The four boundaries. Each instance owns its own objects, created in Init and copied in
		/// Clone.
		/// </summary>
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
			set { xAxisIndex = value; }
		}

        public int YAxis
		{
			get { return this.yAxisIndex; }
			set { yAxisIndex = value; }
		}
		public DynValueSettings DynLeft
		{
			get { return this.dynValueSettingsLeft; }
			set { dynValueSettingsLeft = value; }
		}
		public DynValueSettings DynRight
		{
			get { return this.dynValueSettingsRight; }
			set { dynValueSettingsRight = value; }
		}
		public DynValueSettings DynTop
		{
			get { return this.dynValueSettingsTop; }
			set { dynValueSettingsTop = value; }
		}
		public DynValueSettings DynBottom
		{
			get { return this.dynValueSettingsBottom; }
			set { dynValueSettingsBottom = value; }
		}
		public bool BindToTicks
		{
			get { return this.bBindToTicks; }
			set { bBindToTicks = value; }
		}
		public bool FullHeight
		{
			get { return this.bFullHeight; }
			set { bFullHeight = value; }
		}

		/// <summary>
		/// The ControlRegion is made by the delegate and bound to this settings instance.
		/// </summary>
		public DynamicViewPropertiesNode CreatePropertiesNode(ControlDialogInfo info, ManagerSettings managerSettings, cytaRio.Shared.ProfileBaseType profileType)
        {
            return new DynamicViewPropertiesNode(FDPropertiesForm.GetItemName(this), Properties.Resources.regionImage,
                () => new ControlRegion(info, managerSettings, this), false);
        }

		public ItemRegionSettings(AcSettings acSettings)
		{
			Init(0);
			// Init first sets the numbered default name, which this then replaces.
			name = AcManager.GetAvailableName(acSettings, typeof(ItemRegion));
		}

		public ItemRegionSettings(int number)
		{
			Init(number);
		}
		
		/// <summary>
		/// Fresh boundary objects are needed here because LoadFromXml and the editors set their
		/// properties in place.
		/// </summary>
		private void Init(int number)
		{
			this.Color = Control.DefaultForeColor;
			this.name = AcManager.GetInitialName(typeof(ItemRegion), number);

			this.xAxisIndex = 0;
			this.yAxisIndex = 0;
			drawPosition = -50;

			dynValueSettingsTop = new DynValueSettings(0);
			dynValueSettingsBottom = new DynValueSettings(0);
			dynValueSettingsLeft = new DynValueSettings(0);
			dynValueSettingsRight = new DynValueSettings(0);

			bBindToTicks = false;
			bFullHeight = false;
			this.intensity = 40;
		}

		public IItemSettings Clone()
		{
			// Color is a struct and is copied by value, while each boundary goes through
			// DynValueSettings.Clone rather than sharing the reference.
			ItemRegionSettings cloneItem = new ItemRegionSettings(0);

			cloneItem.Color = this.Color;
			cloneItem.name = this.name;
			cloneItem.xAxisIndex = this.xAxisIndex;
			cloneItem.yAxisIndex = this.yAxisIndex;
			cloneItem.drawPosition = drawPosition;

			cloneItem.dynValueSettingsTop = dynValueSettingsTop.Clone();
			cloneItem.dynValueSettingsBottom = dynValueSettingsBottom.Clone();
			cloneItem.bBindToTicks = bBindToTicks;

			cloneItem.dynValueSettingsLeft = dynValueSettingsLeft.Clone();
			cloneItem.dynValueSettingsRight = dynValueSettingsRight.Clone();
			cloneItem.bFullHeight = bFullHeight;
			cloneItem.intensity = intensity;


			return cloneItem;
		}

		public void SaveToXml(XmlTextWriter xmlOut)
		{
			// Element names here must match those read in LoadFromXml. Each boundary becomes two
			// flat elements, its channel id and its default value.
			Utility.XmlHelper.AddElement(xmlOut, "Color", this.Color);
			Utility.XmlHelper.AddElement(xmlOut, "drawPosition", this.drawPosition);
			Utility.XmlHelper.AddElement(xmlOut, "name", this.name);

			Utility.XmlHelper.AddElement(xmlOut, "xAxis", this.xAxisIndex);
			Utility.XmlHelper.AddElement(xmlOut, "yAxis", this.yAxisIndex);
		
			// axis values
			Utility.XmlHelper.AddElement(xmlOut, "rightChannelID", dynValueSettingsRight.ChannelId);
			Utility.XmlHelper.AddElement(xmlOut, "rightDefaultValue", dynValueSettingsRight.DefaultValue);
			Utility.XmlHelper.AddElement(xmlOut, "leftChannelID", dynValueSettingsLeft.ChannelId);
			Utility.XmlHelper.AddElement(xmlOut, "leftDefaultValue", dynValueSettingsLeft.DefaultValue);
			Utility.XmlHelper.AddElement(xmlOut, "topChannelID", dynValueSettingsTop.ChannelId);
			Utility.XmlHelper.AddElement(xmlOut, "topDefaultValue", dynValueSettingsTop.DefaultValue);
			Utility.XmlHelper.AddElement(xmlOut, "bottomChannelID", dynValueSettingsBottom.ChannelId);
			Utility.XmlHelper.AddElement(xmlOut, "bottomDefaultValue", dynValueSettingsBottom.DefaultValue);
			Utility.XmlHelper.AddElement(xmlOut, "bindToTicks", bBindToTicks);
			Utility.XmlHelper.AddElement(xmlOut, "fullHeight", bFullHeight);
			Utility.XmlHelper.AddElement(xmlOut, "intensity", this.intensity);
		}

		public static ItemRegionSettings LoadFromXml(XmlNode node, int number)
		{
			ItemRegionSettings itemRegionSettings = new ItemRegionSettings(number);

			try
			{
				// A missing Color element yields Color.Empty, not Init's foreground color.
				// drawPosition and the axes likewise fall back to 0, while the other fields keep
				// Init's defaults.
				itemRegionSettings.Color = Utility.XmlHelper.LoadElementColor(node, "Color", Color.Empty);

				itemRegionSettings.drawPosition = Utility.XmlHelper.LoadElementInt(node, "drawPosition", 0);
				itemRegionSettings.name = Utility.XmlHelper.LoadElementString(node, "name", itemRegionSettings.name);

				itemRegionSettings.xAxisIndex = Utility.XmlHelper.LoadElementInt(node, "xAxis", 0);
				itemRegionSettings.yAxisIndex = Utility.XmlHelper.LoadElementInt(node, "yAxis", 0);
				
                //axis values
				itemRegionSettings.dynValueSettingsRight.ChannelId = Utility.XmlHelper.LoadElementString(node, "rightChannelID", itemRegionSettings.dynValueSettingsRight.ChannelId);
				itemRegionSettings.dynValueSettingsLeft.ChannelId = Utility.XmlHelper.LoadElementString(node, "leftChannelID", itemRegionSettings.dynValueSettingsLeft.ChannelId);
				itemRegionSettings.dynValueSettingsTop.ChannelId = Utility.XmlHelper.LoadElementString(node, "topChannelID", itemRegionSettings.dynValueSettingsTop.ChannelId);
				itemRegionSettings.dynValueSettingsBottom.ChannelId = Utility.XmlHelper.LoadElementString(node, "bottomChannelID", itemRegionSettings.dynValueSettingsBottom.ChannelId);

				// Values are written into the boundary objects created by the constructor, so no
				// new DynValueSettings is needed.
				itemRegionSettings.dynValueSettingsRight.DefaultValue = Utility.XmlHelper.LoadElementDouble(node, "rightDefaultValue", itemRegionSettings.dynValueSettingsRight.DefaultValue);
				itemRegionSettings.dynValueSettingsLeft.DefaultValue = Utility.XmlHelper.LoadElementDouble(node, "leftDefaultValue", itemRegionSettings.dynValueSettingsLeft.DefaultValue);
				itemRegionSettings.dynValueSettingsTop.DefaultValue = Utility.XmlHelper.LoadElementDouble(node, "topDefaultValue", itemRegionSettings.dynValueSettingsTop.DefaultValue);
				itemRegionSettings.dynValueSettingsBottom.DefaultValue = Utility.XmlHelper.LoadElementDouble(node, "bottomDefaultValue", itemRegionSettings.dynValueSettingsBottom.DefaultValue);

				itemRegionSettings.bBindToTicks = Utility.XmlHelper.LoadElementBool(node, "bindToTicks", itemRegionSettings.bBindToTicks);
				itemRegionSettings.bFullHeight = Utility.XmlHelper.LoadElementBool(node, "fullHeight", itemRegionSettings.bFullHeight);
				itemRegionSettings.intensity = Utility.XmlHelper.LoadElementInt(node, "intensity", itemRegionSettings.intensity);
			}
			catch (Exception)
			{

			}

			// Any exception above is swallowed: fields read before it keep their loaded values,
			// the rest keep the defaults, and the settings are still returned.
			return itemRegionSettings;
		}

		/// <summary>
		/// Maps the older colorIndex element onto a pool color. With 8 pool colors, colorIndex 3
		/// sets Color to colorPool[3], while 8 or more keeps the current Color. A node without the
		/// element falls back to 0, so any non-empty pool sets colorPool[0]. A negative index would
		/// make the array access throw.
		/// </summary>
		public void EnsureCompatibility(XmlNode node, Color[] colorPool)
		{
#pragma warning disable CS0612 // Type or member is obsolete
			int colorIndex = Utility.XmlHelper.LoadElementInt(node, "colorIndex", 0);
#pragma warning restore CS0612 // Type or member is obsolete
			if(colorIndex < colorPool.Length)
			{
				Color = colorPool[colorIndex];
			}
		}
    }
}
