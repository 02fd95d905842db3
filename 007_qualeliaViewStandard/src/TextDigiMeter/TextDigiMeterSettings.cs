/*
 * Holds the display settings for a text digital meter view and moves them between the application
 * profile, an XML layout and a copy made by Clone. The constructor picks a profile section from
 * the host flag and loads the profile at once, so a new instance starts with stored values or
 * built-in defaults. LoadFromXml then replaces these with per-view values, mostly falling back to
 * the values already loaded. Both loaders turn an older boolean custom-title setting into a
 * TitleMode when no title mode was stored. The save methods write the same keys back, and the
 * interaction settings load and save themselves last through their own methods.
 */
namespace qualelia.View.Standard.TextDigiMeter
{
    using System.Xml;
    using System.Drawing;
    using qualelia.Utility;
    using qualelia.View.Utility;
    using qualelia.Client.View;
    
    using System;
    using qualelia.View.Utility.UserStrings.UI;

    using qualelia.View.Standard.DigiMeter;
    using qualelia.View.Standard.Properties;


    internal class TextDigiMeterSettings
    {
        /// <summary>
        /// Used only by Clone, so the copy skips the profile read and gets every field assigned
        /// explicitly.
        /// </summary>
        private TextDigiMeterSettings()
        {
        }

        public TextDigiMeterSettings(bool plrHost)
        {
            this.plrHost = plrHost;
            // Separate sections keep the two hosts' stored preferences apart: with plrHost true,
            // every key is read and written under "TextDigiMeterPlr".
            this.section = plrHost ? "TextDigiMeterPlr" : "TextDigiMeter";
            // customTitle and userInteractionSettings must exist before LoadFromRegistry, which
            // writes into customTitle and calls userInteractionSettings.LoadFromRegistry.
            customTitle = UserString.FromString(String.Empty);
            channelId = String.Empty;
            userInteractionSettings = new UserInteractionSettings(StandardViewsPlugin.Profiler);
            LoadFromRegistry();
        }

        /// <summary>
        /// Reference members get new instances: the font, customTitle through its own Clone, and
        /// userInteractionSettings through its copy constructor. Changing these members on one
        /// object therefore does not show in the other. Colors are value types and strings cannot
        /// change, so they are simply assigned.
        /// </summary>
        public TextDigiMeterSettings Clone()
        {
            TextDigiMeterSettings ret = new TextDigiMeterSettings();

            ret.plrHost = this.plrHost;
            ret.section = this.section;
            // The clone gets its own Font instance, so disposing one copy's font leaves the other
            // usable.
            ret.font = new Font(this.font, this.font.Style);
            ret.updateTime = this.updateTime;
            ret.channelId = this.channelId;
            ret.customTitle = this.customTitle.Clone();
            ret.titleMode = this.titleMode;
            ret.back = this.back;
            ret.fore = this.fore;
            ret.ledBack = this.ledBack;
            ret.ledChar = this.ledChar;
            ret.ledCharCountAuto = this.ledCharCountAuto;
            ret.ledCharCount = this.ledCharCount;
            ret.userInteractionSettings = new UserInteractionSettings(userInteractionSettings);
            return ret;
        }

        /// <summary>
        /// Each key falls back to a built-in default when it is absent: 250 for updateTime, Arial 9
        /// for the font, 16 for ledCharCount, and automatic character count on.
        /// </summary>
        private void LoadFromRegistry()
        {
            Profiler prof = StandardViewsPlugin.Profiler;
            updateTime = prof.ReadProfileInt(section, "updateTime", 250);
            font = prof.ReadProfileFont(section, "font", new Font("Arial", 9f));

            // -1 means the key is unset. In the branch below, customTitle's current content and
            // dictionary flag serve as the defaults.
            int mode = prof.ReadProfileInt(section, "titleMode", -1);
            //The "use Custom Title" setting was moved to title mode, and replaced with custom title.
            //Check the replaced setting when titleMode is not set.
            if (mode >= 0)
            {
                titleMode = (TitleMode)mode;
                customTitle.Content = prof.ReadProfileString(section, "titleCustomText", customTitle.Content);
                customTitle.UseDictionary = prof.ReadProfileBool(section, "titleUseDictionary", customTitle.UseDictionary);
            }
            else
            {
                // Only the old flag is read here, so the custom text stays empty. True maps to
                // Custom and false maps to ShowSignal.
                bool UseCustomTitle = prof.ReadProfileBool(section, "useCustomTitle", false);
                titleMode = UseCustomTitle ? TitleMode.Custom : TitleMode.ShowSignal;
            }

            back = prof.ReadProfileColor(section, "back", Color.LightGray);
            fore = prof.ReadProfileColor(section, "fore", Color.Black);
            ledBack = prof.ReadProfileColor(section, "ledBack", Color.Black);
            ledChar = prof.ReadProfileColor(section, "ledChar", Color.Yellow);
            ledCharCountAuto = prof.ReadProfileBool(section, "ledCharCountAuto", true);
            ledCharCount = prof.ReadProfileInt(section, "ledCharCount", 16);
            userInteractionSettings.LoadFromRegistry();
        }

        /// <summary>
        /// titleMode is always written, so the next load takes the titleMode branch. channelId is
        /// not written to the profile; it is kept only in the XML layout.
        /// </summary>
        public void SaveToRegistry()
        {
            Profiler prof = StandardViewsPlugin.Profiler;
            prof.WriteProfileInt(section, "updateTime", updateTime);
            prof.WriteProfileFont(section, "font", font);

            prof.WriteProfileInt(section, "titleMode", (int)titleMode);
            prof.WriteProfileString(section, "titleCustomText", customTitle.Content);
            prof.WriteProfileBool(section, "titleUseDictionary", customTitle.UseDictionary);

            prof.WriteProfileColor(section, "back", back);
            prof.WriteProfileColor(section, "fore", fore);
            prof.WriteProfileColor(section, "ledBack", ledBack);
            prof.WriteProfileColor(section, "ledChar", ledChar);
            prof.WriteProfileBool(section, "ledCharCountAuto", ledCharCountAuto);
            prof.WriteProfileInt(section, "ledCharCount", ledCharCount);
            userInteractionSettings.SaveToRegistry();
        }

        /// <summary>
        /// Expects the parent node that holds a TextDigiMeter child. If that child is missing, it
        /// returns Size.Empty and leaves every setting unchanged. Otherwise it returns the stored
        /// size, or Size.Empty when there is no size element.
        /// </summary>
        public Size LoadFromXml(XmlNode xmlIn)
        {
            Size size = Size.Empty;
            xmlIn = xmlIn["TextDigiMeter"];
            if (xmlIn == null) 
                return size;

            size = xmlIn.LoadElementSize("size", size);
            font = xmlIn.LoadElementFont("font", font);
            updateTime = xmlIn.LoadElementInt("updateTime", updateTime);
            // Unlike the other fields, this falls back to an empty string rather than the current
            // value, so a layout without channelId clears the channel.
            channelId = xmlIn.LoadElementString("channelId", string.Empty);
            customTitle.LoadFromXml(xmlIn["customTitle"]);

            //check if loading old settings
            bool useCustomTitle = xmlIn.LoadElementBool("useCustomTitle", false);
            // An explicit titleMode element wins. Otherwise the old useCustomTitle flag decides,
            // checked against customTitle, which was loaded above: true with text gives Custom,
            // and true with blank text such as "  " gives Automatic. With no flag, the mode is
            // ShowSignal.
            if (xmlIn["titleMode"] != null)
                titleMode = (TitleMode)xmlIn.LoadElementInt("titleMode", (int)titleMode);
            else if (useCustomTitle)
                titleMode = String.IsNullOrWhiteSpace(customTitle.Content) ? TitleMode.Automatic : TitleMode.Custom;
            else
                titleMode = TitleMode.ShowSignal;

            back = xmlIn.LoadElementColor("back", back);
            fore = xmlIn.LoadElementColor("fore", fore);
            ledBack = xmlIn.LoadElementColor("ledBack", ledBack);
            ledChar = xmlIn.LoadElementColor("ledChar", ledChar);
            ledCharCountAuto = xmlIn.LoadElementBool("ledCharCountAuto", ledCharCountAuto);
            ledCharCount = xmlIn.LoadElementInt("ledCharCount", ledCharCount);
            userInteractionSettings.LoadFromXml(xmlIn);
            
            return size;
        }

        /// <summary>
        /// Writes one TextDigiMeter element whose children match what LoadFromXml reads.
        /// useCustomTitle is never written, so a reload always takes the titleMode path. The size
        /// comes from the caller and is not stored in the settings.
        /// </summary>
        public void SaveToXml(System.Xml.XmlTextWriter xmlOut, Size size)
        {
            xmlOut.WriteStartElement("TextDigiMeter");
            xmlOut.AddElement("size", size);
            xmlOut.AddElement("font", font);
            xmlOut.AddElement("updateTime", updateTime);
            xmlOut.AddElement("channelId", channelId);
            customTitle.SaveToXml(xmlOut, "customTitle");
            xmlOut.AddElement("titleMode", (int)titleMode);
            xmlOut.AddElement("back", back);
            xmlOut.AddElement("fore", fore);
            xmlOut.AddElement("ledBack", ledBack);
            xmlOut.AddElement("ledChar", ledChar);
            xmlOut.AddElement("ledCharCountAuto", ledCharCountAuto);
            xmlOut.AddElement("ledCharCount", ledCharCount);
            userInteractionSettings.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// These fields are public and are read and assigned directly by the settings control.
        /// </summary>
        public bool plrHost;
        public Font font;
        public int updateTime;
        public string channelId;
        public TitleMode titleMode;
        public UserString customTitle;
        public Color back;
        public Color fore;
        public Color ledBack;
        public Color ledChar;
        public bool ledCharCountAuto;
        public int ledCharCount;
        public UserInteractionSettings userInteractionSettings;
        /// <summary>
        /// Set in the constructor and copied by Clone. It is not part of the XML.
        /// </summary>
        private string section;
    }
}
