/*
 * Displays one text item on the diagram, showing either a fixed user string or the current value
 * of one data channel. ItemText reads an ItemTextSettings object, keeps a brush, a StringFormat
 * and the cached string, and holds a provider reference to the channel while it is dynamic.
 * ApplySettings, run by the constructor, sets the alignment and the channel. After that, each
 * AdvanceTime call recomputes the string and invalidates the chart, and Paint draws the last
 * cached string. ItemTextSettings holds the configuration, copies it with Clone, and writes it to
 * XML or reads it back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View.Utility;

namespace FlexibleDiagram
{
    internal class ItemText : IItem, IDisposable
    {
        /// <summary>
        /// Resource string that the rest of the program can use as the initial display name for
        /// this item type.
        /// </summary>
        static public string InitialName = Properties.Resources.Text;
        #region Members
        /// <summary>
        /// The settings object passed in is stored by reference, not copied, so changes made to it
        /// later are seen at the next update or paint.
        /// </summary>
        Manager manager;
        ItemTextSettings settings;

        /// <summary>
        /// Brush built once from the fore colour at construction; if ForeColor changes later, this
        /// brush does not follow it.
        /// </summary>
        SolidBrush drawBrush;

        /// <summary>
        /// Provider reference to the dynamic channel; null when the item is static or the provider
        /// returned nothing.
        /// </summary>
        IChannelInfo2 channel;
        StringFormat stringFormat;
        /// <summary>
        /// Cached text that Paint draws; starts empty and is only replaced by ApplySettings or
        /// UpdateText.
        /// </summary>
        string currentText;
        #endregion Members

        #region Constructor
        // *****************************************************************
        //		Constructor
        // *****************************************************************
        public ItemText(Manager manager, ItemTextSettings settings)
        {
            this.manager = manager;
            this.settings = settings;

            // Created before ApplySettings so that Paint and Dispose always find a brush.
            drawBrush = new SolidBrush(settings.ForeColor);
            currentText = string.Empty;
            channel = null;

            // The default StringFormat is kept when the item is not cornered, because
            // ApplySettings then leaves it untouched.
            stringFormat = new StringFormat();
            ApplySettings();
        }
        #endregion Constructor

        // ***************************************************************
        //		Create a clone
        // *****************************************************************
        public ItemTextSettings CreateSettings()
        {
            // Returns an independent copy, so an editor can change it without touching the live
            // item.
            return (ItemTextSettings)settings.Clone();
        }

        /// <summary>
        /// Maps the corner to horizontal and vertical alignments, then binds the channel or
        /// resolves the static string. The channel reference is always released first, so a
        /// dynamic-to-static switch does not keep the old reference. It also means AddChannel
        /// always starts with a null channel when called from here.
        /// </summary>
        private void ApplySettings()
        {
            if (settings.IsCornered)
            {
                // Each corner maps to a pair (horizontal, vertical). For example, BottomRight
                // becomes Far/Far, and Paint then puts the text in the lower right of the clip
                // bounds.
                switch (settings.Corner)
                {
                    case ContentAlignment.TopLeft:
                        stringFormat.Alignment = StringAlignment.Near; stringFormat.LineAlignment = StringAlignment.Near;
                        break;

                    case ContentAlignment.TopCenter:
                        stringFormat.Alignment = StringAlignment.Center; stringFormat.LineAlignment = StringAlignment.Near;
                        break;

                    case ContentAlignment.TopRight:
                        stringFormat.Alignment = StringAlignment.Far; stringFormat.LineAlignment = StringAlignment.Near;
                        break;

                    case ContentAlignment.MiddleLeft:
                        stringFormat.Alignment = StringAlignment.Near; stringFormat.LineAlignment = StringAlignment.Center;
                        break;

                    case ContentAlignment.MiddleCenter:
                        stringFormat.Alignment = StringAlignment.Center; stringFormat.LineAlignment = StringAlignment.Center;
                        break;

                    case ContentAlignment.MiddleRight:
                        stringFormat.Alignment = StringAlignment.Far; stringFormat.LineAlignment = StringAlignment.Center;
                        break;

                    case ContentAlignment.BottomLeft:
                        stringFormat.Alignment = StringAlignment.Near; stringFormat.LineAlignment = StringAlignment.Far;
                        break;

                    case ContentAlignment.BottomCenter:
                        stringFormat.Alignment = StringAlignment.Center; stringFormat.LineAlignment = StringAlignment.Far;
                        break;

                    case ContentAlignment.BottomRight:
                        stringFormat.Alignment = StringAlignment.Far; stringFormat.LineAlignment = StringAlignment.Far;
                        break;
                }
            }

            RemoveChannelReference();

            if (settings.IsDynamic)
            {
                AddChannel(settings.DynamicValue);
                // Passing null selects the numeric path's fallback time, the end of the available
                // range, so the text gets a value before the first AdvanceTime.
                UpdateText(null);
            }
            else
                currentText = settings.StaticValue.Resolve(manager.View.Host);
        }
        
        /// <summary>
        /// Recomputes currentText for the given advance. While the manager is paused, the old text
        /// is kept unchanged.
        /// </summary>
        private void UpdateText(AdvanceInfo[] advanceInfos)
        {
            if (manager.Paused)
                return;

            if (!settings.IsDynamic)
            {
                currentText = settings.StaticValue.Resolve(manager.View.Host);
                return;
            }

            // If the channel is missing or not valid, the previous text stays on screen.
            if (channel != null && channel.Valid)
            {
                // The advance array is indexed by the channel's provider id. A null array gives
                // InvalidStamp, which the numeric branch turns into a fallback time.
                long advanceTime = (advanceInfos == null) ? AdvanceInfo.InvalidStamp : advanceInfos[channel.ProviderId].AdvanceTime;

                ITextChannelInfo textChannel = channel as ITextChannelInfo;
                if (textChannel?.IsTextChannel == true)
                {
                    ITextChannelData txtChData = textChannel.GetTextData();
                    if (txtChData != null)
                    {
                        // A null result from the text channel becomes the empty string, so Paint
                        // never gets null.
                        currentText = txtChData.GetValue(advanceTime);
                        if (currentText == null)
                        {
                            currentText = string.Empty;
                        }
                    }
                }
                else
                {
                    IChannelData data = channel.Data;
                    if (data == null)
                        return;

                    // With no valid stamp, the code reads the latest sample: the end of the
                    // available range minus one TimebaseL step.
                    if (advanceTime == AdvanceInfo.InvalidStamp)
                        advanceTime = data.AvailableTimeRange.End - data.TimebaseL;

                    double tempVal = data.GetDouble(advanceTime);
                    // A NaN reading leaves currentText as it was, so the last valid value stays
                    // shown instead of a blank.
                    if (!double.IsNaN(tempVal))
                    {
                        currentText = settings.NumberFormatter.Format(tempVal);
                        // The unit is appended only when the channel has one and DisplayUnit is
                        // set; for example, 3.14 with unit "V" becomes "3.14 V", if the formatter
                        // gives "3.14".
                        if (!string.IsNullOrEmpty(channel.Channel.Unit) && settings.DisplayUnit)
                        {
                            currentText += " " + channel.Channel.Unit;
                        }
                    }
                }
            }

        }

        #region Private Functions
        /// <summary>
        /// Binds the channel with the given id through the provider. Asking again for the id
        /// already held does nothing, which avoids a second reference. If the provider returns no
        /// channel, the field stays null and IsActive reports false.
        /// </summary>
        private void AddChannel(string id)
        {
            if (channel != null && channel.Id == id)
                return;

            if (channel != null)
                RemoveChannelReference();

            IChannelInfo2[] chans;
            manager.View.Provider.AddReferencesEx(new string[] { id }, out chans);

            if (chans.Length > 0)
                channel = chans[0];
        }

        /// <summary>
        /// Releases the provider reference held for the current channel and clears the field.
        /// Calling it again, or with no channel, does nothing.
        /// </summary>
        private void RemoveChannelReference()
        {
            if (channel == null)
                return;

            manager.View.Provider.RemoveReferences(new string[] { channel.Id });
            channel = null;
        }
        #endregion PrivateFunctions

        #region Properties
        public Manager Manager
        {
            get { return manager; }
        }

        /// <summary>
        /// This item has no colour index; 0 is always returned and assignments are ignored.
        /// </summary>
        public int ColorIndex { get { return 0; } set { } }
        public int DrawPosition { get { return settings.DrawPosition; } }
        public string Name { get { return settings.Name; } }
        /// <summary>
        /// Passes on the settings' axis values, which are fixed at -1; setting them has no effect.
        /// </summary>
        public int XAxis { get { return settings.XAxis; } set { } }
        public int YAxis { get { return settings.YAxis; } set { } }

        public bool LicenseRequired { get { return false; } }
        #endregion Properties

        #region IItem Members
        /// <summary>
        /// A dynamic item is inactive only when no channel could be bound. A static item is always
        /// active.
        /// </summary>
        public bool IsActive()
        {
            if (settings.IsDynamic && channel == null)
                return false;

            return true;
        }

        public void Paint(System.Drawing.Graphics gfx, int zIndex)
        {
            // Text is drawn only on the last (top) plane, so lower planes never cover it.
            if (zIndex < manager.LayoutManager.PlaneCount - 1)
                return;

            if (settings.IsCornered)
            {
                // When cornered, the whole clip rectangle is used as the layout box, and the
                // alignment pair places the text in the chosen corner or edge.
                gfx.DrawString(currentText, settings.Font, drawBrush, gfx.ClipBounds, stringFormat);

            }
            else
            {
                // When not cornered, the text's top-left corner is placed at the fixed X/Y
                // position from the settings.
                gfx.DrawString(currentText, settings.Font, drawBrush, new System.Drawing.PointF(settings.X, settings.Y));
            }
        }
        public void Paint(IntPtr hdc, int zIndex)
        {
        }

        public void SaveToXml(IViewHost3 viewHost, System.Xml.XmlTextWriter xmlOut)
        {
            settings.SaveToXml(xmlOut);
        }

        public void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            // The text is updated before the chart is invalidated, so the repaint shows the new
            // value.
            UpdateText(advanceInfos);
            manager.Chart.Invalidate();
        }

        public void GetChannels(List<string> channels)
        {
            // Static items report no channels; dynamic ones report their channel id even if it
            // could not be bound.
            if (settings.IsDynamic)
                channels.Add(settings.DynamicValue);
        }

        public void Dispose()
        {
            if (drawBrush != null)
                drawBrush.Dispose();
            if (stringFormat != null)
                stringFormat.Dispose();
            // Releases the channel reference as well, so the provider is not left holding a
            // reference for a disposed item.
            RemoveChannelReference();
        }
        #endregion
    }

    /// <summary>
    /// Plain configuration for a text item. It sets its defaults, gives itself a unique name,
    /// copies itself, builds its property page, and writes itself to XML or reads itself back.
    /// </summary>
    internal class ItemTextSettings : IItemSettings
    {
        UserStrings.UI.UserString staticValue;
        string dynamicValue;
        bool bIsDynamic;
        NumberFormatter numFormat;
        bool bDisplayUnit;

        string name;
        int drawPosition;
        Font font;
        Color foreColor;
        bool bIsCornered;
        ContentAlignment corner;
        int x;
        int y;

        public ItemTextSettings()
        {
            staticValue = UserStrings.UI.UserString.FromString(string.Empty);
            DynamicValue = string.Empty;
            IsDynamic = false;
            NumberFormatter = new NumberFormatter();
            DisplayUnit = true;

            Name = string.Empty;
            DrawPosition = -1;
            Font = System.Windows.Forms.Control.DefaultFont;
            ForeColor = Color.FromArgb(85, 255, 255);
            IsCornered = true;
            Corner = ContentAlignment.TopLeft;
            X = 0;
            Y = 0;
        }
        public ItemTextSettings(int number)
            : this()
        {
            // The name is built from a sequence number for a new item.
            Name = AcManager.GetInitialName(typeof(ItemText), number, false);
        }
        public ItemTextSettings(AcSettings acSettings)
            : this()
        {
            // The name is chosen so it does not clash with names already in acSettings.
            Name = AcManager.GetAvailableName(acSettings, typeof(ItemText), false);
        }

        /// <summary>
        /// StaticValue is cloned, but NumberFormatter and Font are reference types assigned as is.
        /// The copy and the original therefore share one formatter instance, and changing its
        /// digits through either one affects both.
        /// </summary>
        public IItemSettings Clone()
        {
            return new ItemTextSettings()
            {
                StaticValue = StaticValue.Clone(),
                DynamicValue = DynamicValue,
                IsDynamic = IsDynamic,
                NumberFormatter = NumberFormatter,
                DisplayUnit = DisplayUnit,

                Name = Name,
                DrawPosition = DrawPosition,
                Font = Font,
                ForeColor = ForeColor,
                IsCornered = IsCornered,
                Corner = Corner,
                X = X,
                Y = Y,
            };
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
        /// <summary>
        /// Text items are not tied to an axis, so both axes always read -1 and setters are ignored.
        /// </summary>
        public int XAxis { get { return -1; } set { } }
        public int YAxis { get { return -1; } set { } }

        public DynamicViewPropertiesNode CreatePropertiesNode(IViewHost3 host, ManagerSettings managerSettings, bool bLicensed, bool bPQUView, bool bPQUItem)
        {
            // The property page control is created lazily through the delegate, only when the node
            // asks for it.
            return new DynamicViewPropertiesNode(FDPropertiesForm.GetItemName(this), Properties.Resources.newText,
                delegate { return new Settings.ControlText(this, host); }, false);
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            // The order of the elements does not matter to LoadFromXml, which looks each one up by
            // name.
            xmlOut.WriteStartElement("Text");

            StaticValue.SaveToXml(xmlOut, "StaticValue");
            XmlHelper.AddElement(xmlOut, "DynamicValue", DynamicValue);
            XmlHelper.AddElement(xmlOut, "IsDynamic", IsDynamic);
            XmlHelper.AddElement(xmlOut, "NumberFormatter_NrBeforePoint", NumberFormatter.NrBeforePoint);
            XmlHelper.AddElement(xmlOut, "NumberFormatter_NrAfterPoint", NumberFormatter.NrAfterPoint);
            XmlHelper.AddElement(xmlOut, "NumberFormatter_PositiveSign", NumberFormatter.PositiveSign);
            XmlHelper.AddElement(xmlOut, "DisplayUnit", DisplayUnit);
            XmlHelper.AddElement(xmlOut, "Name", Name);
            XmlHelper.AddElement(xmlOut, "DrawPosition", DrawPosition);
            XmlHelper.AddElement(xmlOut, "Font", Font);
            XmlHelper.AddElement(xmlOut, "ForeColor", ForeColor);
            XmlHelper.AddElement(xmlOut, "IsCornered", IsCornered);
            XmlHelper.AddElement(xmlOut, "Corner", (int)Corner);
            XmlHelper.AddElement(xmlOut, "X", X);
            XmlHelper.AddElement(xmlOut, "Y", Y);

            //Check for channel references
            XmlHelper.AddElement(xmlOut, "ChannelID", IsDynamic ? DynamicValue : string.Empty);
            xmlOut.WriteEndElement();
        }

        #region Properties
        public UserStrings.UI.UserString StaticValue { get { return staticValue; } set { staticValue = value; } }
        public string DynamicValue { get { return dynamicValue; } set { dynamicValue = value; } }
        public NumberFormatter NumberFormatter { get { return numFormat; } set { numFormat = value; } }
        public bool DisplayUnit { get { return bDisplayUnit; } set { bDisplayUnit = value; } }
        public bool IsDynamic { get { return bIsDynamic; } set { bIsDynamic = value; } }

        public Font Font { get { return font; } set { font = value; } }
        public Color ForeColor { get { return foreColor; } set { foreColor = value; } }
        public bool IsCornered { get { return bIsCornered; } set { bIsCornered = value; } }
        public ContentAlignment Corner { get { return corner; } set { corner = value; } }
        public int X { get { return x; } set { x = value; } }
        public int Y { get { return y; } set { y = value; } }
        #endregion

        #region NodeContainer
        /// <summary>
        /// Reads each element by name; a missing element keeps the current value. The formatter
        /// settings are the exception: a missing element resets them to fixed defaults of 1, 2 and
        /// a single space. StaticValue and NumberFormatter are changed in place, not replaced.
        /// </summary>
        public void LoadFromXml(XmlNode xmlIn)
        {
            XmlElement staticValElem = xmlIn["StaticValue"];
            if (staticValElem != null)
                StaticValue.LoadFromXml(staticValElem);

            DynamicValue = XmlHelper.LoadElementString(xmlIn, "DynamicValue", DynamicValue);
            IsDynamic = XmlHelper.LoadElementBool(xmlIn, "IsDynamic", IsDynamic);
            NumberFormatter.NrBeforePoint = XmlHelper.LoadElementInt(xmlIn, "NumberFormatter_NrBeforePoint", 1);
            NumberFormatter.NrAfterPoint = XmlHelper.LoadElementInt(xmlIn, "NumberFormatter_NrAfterPoint", 2);
            NumberFormatter.PositiveSign = XmlHelper.LoadElementString(xmlIn, "NumberFormatter_PositiveSign", " ");
            DisplayUnit = XmlHelper.LoadElementBool(xmlIn, "DisplayUnit", DisplayUnit);
            Name = XmlHelper.LoadElementString(xmlIn, "Name", Name); ;
            DrawPosition = XmlHelper.LoadElementInt(xmlIn, "DrawPosition", DrawPosition);
            Font = XmlHelper.LoadElementFont(xmlIn, "Font", Font);
            ForeColor = XmlHelper.LoadElementColor(xmlIn, "ForeColor", ForeColor);
            IsCornered = XmlHelper.LoadElementBool(xmlIn, "IsCornered", IsCornered);
            // The corner is stored as its integer value and cast back here without checking its
            // range. An unknown value matches no case in ApplySettings, so the StringFormat
            // alignment stays as it was.
            Corner = (ContentAlignment)XmlHelper.LoadElementInt(xmlIn, "Corner", (int)Corner);
            X = XmlHelper.LoadElementInt(xmlIn, "X", X);
            Y = XmlHelper.LoadElementInt(xmlIn, "Y", Y);
        }
        #endregion
    }
}
