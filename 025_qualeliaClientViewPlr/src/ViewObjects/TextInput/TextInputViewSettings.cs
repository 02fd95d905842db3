/*
 * Holds every display and behaviour setting of a text input view and moves them between three
 * stores: the user profile through PlrViewPlugin.Profiler, a layout XML element named after
 * RegistrySection, and a layout backup storage that holds the button image. The constructor fills
 * every field from profile defaults. LoadFromXml then overwrites them from a layout, falling back
 * to the value already held. SaveToXml writes the same element names back and first moves an
 * in-memory image into backup storage, so the layout records only its key. An image fetched later
 * from backup storage raises SettingsChanged so listeners can redraw.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using qualelia.Client.View.Plr.Properties;
using qualelia.Client.View.Plr.ViewObjects.CommandButton;
using qualelia.Processing.XStudio.Common.Channel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using qualelia.View.Utility;
using qualelia.Client.Common.Application;
using qualelia.View.Utility.UserStrings.UI;

namespace qualelia.Client.View.Plr.ViewObjects.TextInput
{

    internal class TextInputViewSettings
    {
        /// <summary>
        /// A public delegate field rather than an event, so any holder can replace or clear its
        /// subscribers; it is raised only by the backup-image load callback in LoadFromXml.
        /// </summary>
        public EventHandler SettingsChanged;
        #region Settings

        public bool ButtonVisible;
        public UserString ButtonText;
        public Font ButtonFont;
        public ContentAlignment ButtonTextAlign;
        /// <summary>
        /// Key of the button image inside the layout backup storage. It comes only from XML or from
        /// MigrateImageToBackupSection, and the profile never stores it.
        /// </summary>
        public string ButtonImagePath;
        /// <summary>
        /// Not written to the profile or to XML directly: it is rebuilt from the XML image element
        /// or from backup storage through ButtonImagePath.
        /// </summary>
        public Image ButtonImage;
        public ContentAlignment ButtonImageAlign;
        public TextImageRelation ButtonTextImageRelation;

        public UserString FixedText;
        public bool UseFixedText;
        public Font TextFont;
        public HorizontalAlignment TextAlign;
        public Color TextColor;
        public Color TextBackColor;
        public Color TextBackColorBeforeTrigger;
        public Color TextColorBeforeTrigger;

        /// <summary>
        /// Created in the constructor and then only loaded in place, so every load method depends
        /// on it being non-null.
        /// </summary>
        public NumberFormatter NumberFormatter;
        public int MaxLength;

        /// <summary>
        /// The channel IDs live only in layout XML; LoadFromRegistry resets all four to empty, and
        /// SaveToRegistry does not write them.
        /// </summary>
        public string TriggerChannelID;
        public string DestChannelID;
        public string ResponseChannelID;
        public string TextResetChannelId;

        public IoMode IoMode;
        public Font TextFontIODifferent;
        public Color TextColorIODifferent;
        public Color TextBackColorIODifferent;
        public HorizontalAlignment TextAlignIODifferent;

        public CommandButtonEvent ButtonEvent;

        public TextInputPrintSettings PrintSettings;

        #endregion

        /// <summary>
        /// Used both as the profile section name and as the wrapping XML element name, so renaming
        /// it breaks reading of existing profiles and layouts alike.
        /// </summary>
        private const string RegistrySection = "TextInputViewSettings";

        public TextInputViewSettings()
        {
            // creates the basic object: which it needs to retrieve settings
            NumberFormatter = new NumberFormatter(1, 2, string.Empty);

            LoadFromRegistry();
        }

        /// <summary>
        /// Resets every field to the profile value or the hard-coded default. Calling it again
        /// discards XML-loaded values, including the channel IDs, the image and PrintSettings.
        /// </summary>
        public void LoadFromRegistry()
        {
            Profiler profiler = PlrViewPlugin.Profiler;

            // A fresh UserString is built on each load; LoadFromXml later loads into this same
            // instance instead of replacing it.
            ButtonText = UserString.FromString(profiler.ReadProfileString(RegistrySection, "ButtonText",
                                                                          Resources.Apply));
            ButtonFont = profiler.ReadProfileFont(RegistrySection, "ButtonFont", Control.DefaultFont);
            ButtonTextAlign =
                (ContentAlignment)profiler.ReadProfileInt(RegistrySection, "ButtonTextAlign",
                                                          (int)ContentAlignment.MiddleCenter);
            ButtonVisible = profiler.ReadProfileBool(RegistrySection, "ButtonVisible", true);
            ButtonEvent = (CommandButtonEvent)profiler.ReadProfileInt(RegistrySection, "ButtonEvent", (int)CommandButtonEvent.OnRelease);
            // Dropped on every profile load because the profile has no image entry;
            // ButtonImagePath is left unchanged.
            ButtonImage = null;
            ButtonImageAlign =
                (ContentAlignment)profiler.ReadProfileInt(RegistrySection, "ButtonImageAlign",
                                                          (int)ContentAlignment.MiddleCenter);
            ButtonTextImageRelation =
                (TextImageRelation)profiler.ReadProfileInt(RegistrySection, "ButtonTextImageRelation", (int)TextImageRelation.Overlay);

            // The profile keys for the fixed text are "DefaultText" and "UseDefaultText", and
            // SaveToRegistry and both XML methods use the same names, so they must change
            // together.
            FixedText = UserString.FromString(profiler.ReadProfileString(RegistrySection, "DefaultText", string.Empty));
            UseFixedText = profiler.ReadProfileBool(RegistrySection, "UseDefaultText", false);
            TextFont = profiler.ReadProfileFont(RegistrySection, "TextFont", Control.DefaultFont);
            TextAlign = (HorizontalAlignment)profiler.ReadProfileInt(RegistrySection, "TextAlign", (int)HorizontalAlignment.Left);
            TextColor = profiler.ReadProfileColor(RegistrySection, "TextColor", SystemColors.WindowText);
            TextColorBeforeTrigger = profiler.ReadProfileColor(RegistrySection, "TextColorBeforeTrigger", SystemColors.WindowText);
            TextBackColor = profiler.ReadProfileColor(RegistrySection, "TextBackColor", SystemColors.Window);
            TextBackColorBeforeTrigger = profiler.ReadProfileColor(RegistrySection, "TextBackColorBeforeTrigger", SystemColors.Window);
            // A default of 0 is passed through unchanged. The value is read without any range
            // check.
            MaxLength = profiler.ReadProfileInt(RegistrySection, "MaxLength", 0);

            TextFontIODifferent= profiler.ReadProfileFont(RegistrySection, "TextFontIODifferent", Control.DefaultFont);
            TextAlignIODifferent = (HorizontalAlignment)profiler.ReadProfileInt(RegistrySection, "TextAlignIODifferent", (int)HorizontalAlignment.Left);
            TextColorIODifferent = profiler.ReadProfileColor(RegistrySection, "TextColorIODifferent", SystemColors.WindowText);
            TextBackColorIODifferent = profiler.ReadProfileColor(RegistrySection, "TextBackColorIODifferent", SystemColors.Window);
            IoMode = (IoMode)profiler.ReadProfileInt(RegistrySection, nameof(IoMode), (int)IoMode.IO_Equal);

            TriggerChannelID = "";
            DestChannelID = "";
            ResponseChannelID = "";
            TextResetChannelId = "";

            NumberFormatter.LoadFromRegistry(profiler, RegistrySection);

            // Replaced with a new instance on each load, so any reference to the previous
            // PrintSettings held elsewhere stops tracking this object.
            PrintSettings = new TextInputPrintSettings();
        }

        /// <summary>
        /// Writes the same keys LoadFromRegistry reads, except for the image, its path and the four
        /// channel IDs, which persist only in layout XML.
        /// </summary>
        public void SaveToRegistry()
        {
            Profiler profiler = PlrViewPlugin.Profiler;

            profiler.WriteProfileString(RegistrySection, "ButtonText", ButtonText.Content);
            profiler.WriteProfileFont(RegistrySection, "ButtonFont", ButtonFont);
            profiler.WriteProfileInt(RegistrySection, "ButtonTextAlign", (int)ButtonTextAlign);
            profiler.WriteProfileBool(RegistrySection, "ButtonVisible", ButtonVisible);
            profiler.WriteProfileInt(RegistrySection, "ButtonEvent", (int)ButtonEvent);
            profiler.WriteProfileInt(RegistrySection, "ButtonImageAlign", (int)ButtonImageAlign);
            profiler.WriteProfileInt(RegistrySection, "ButtonTextImageRelation", (int)ButtonTextImageRelation);

            profiler.WriteProfileString(RegistrySection, "DefaultText", FixedText.Content);
            profiler.WriteProfileBool(RegistrySection, "UseDefaultText", UseFixedText);
            profiler.WriteProfileFont(RegistrySection, "TextFont", TextFont);
            profiler.WriteProfileInt(RegistrySection, "TextAlign", (int)TextAlign);
            profiler.WriteProfileColor(RegistrySection, "TextColor", TextColor);
            profiler.WriteProfileColor(RegistrySection, "TextColorBeforeTrigger", TextColorBeforeTrigger);
            profiler.WriteProfileColor(RegistrySection, "TextBackColor", TextBackColor);
            profiler.WriteProfileColor(RegistrySection, "TextBackColorBeforeTrigger", TextBackColorBeforeTrigger);
            profiler.WriteProfileInt(RegistrySection, "MaxLength", MaxLength);

            profiler.WriteProfileFont(RegistrySection, "TextFontIODifferent", TextFontIODifferent);
            profiler.WriteProfileInt(RegistrySection, "TextAlignIODifferent", (int)TextAlignIODifferent);
            profiler.WriteProfileColor(RegistrySection, "TextColorIODifferent", TextColorIODifferent);
            profiler.WriteProfileColor(RegistrySection, "TextBackColorIODifferent", TextBackColorIODifferent);
            profiler.WriteProfileInt(RegistrySection, "IoMode", (int)IoMode);

            NumberFormatter.SaveToRegistry(profiler, RegistrySection);

            PrintSettings.SaveToRegistry();
        }


        /// <summary>
        /// Expects xmlIn to contain a RegistrySection child: xmlNode is dereferenced without a null
        /// check. Most fields fall back to their current value when their element is absent, so a
        /// partial layout keeps profile defaults.
        /// </summary>
        public void LoadFromXml(IViewHost3 viewHost, XmlNode xmlIn)
        {
            ILayoutFileBackupStorage backupStorage = viewHost.GetService<ILayoutFileBackupStorage>();

            XmlNode xmlNode = xmlIn[RegistrySection];

            XmlElement element;

            element = xmlNode["ButtonText"];
            // Loads into the existing UserString, so a missing element keeps the text read from
            // the profile.
            if (element != null) ButtonText.LoadFromXml(element);
            ButtonFont = XmlHelper.LoadElementFont(xmlNode, "ButtonFont", ButtonFont);
            ButtonTextAlign = (ContentAlignment)XmlHelper.LoadElementInt(xmlNode, "ButtonTextAlign", (int)ButtonTextAlign);
            ButtonVisible = XmlHelper.LoadElementBool(xmlNode, "ButtonVisible", ButtonVisible);
            // Unlike the neighbouring fields, the fallback here is always OnRelease, not the
            // current value, so a layout without this element overrides the profile setting.
            ButtonEvent = (CommandButtonEvent)XmlHelper.LoadElementInt(xmlNode, "ButtonEvent", (int)CommandButtonEvent.OnRelease);
            ButtonImagePath = XmlHelper.LoadElementString(xmlNode, "ButtonImagePath", ButtonImagePath);

            // An image embedded in the XML takes precedence. Backup storage is consulted only when
            // none was found and a key was read from ButtonImagePath.
            ButtonImage = XmlHelper.LoadElementImage(xmlNode, "ButtonImage", ButtonImage);
            if (backupStorage != null && ButtonImage == null && ButtonImagePath != null)
            {
                // The image is assigned inside the callback rather than here. If the stream cannot
                // be decoded, the exception is swallowed and ButtonImage stays null.
                backupStorage.LoadAsync(ButtonImagePath, (stream, isFromFile) =>
                {
                    try
                    {
                        this.ButtonImage = Image.FromStream(stream);
                        // Listeners are notified only when isFromFile is true. For any other
                        // source, the new image is picked up silently by whoever reads ButtonImage
                        // next.
                        if (isFromFile)
                        {
                            OnSettingsChanged();
                        }
                    }
                    catch (Exception)
                    {
                    }
                });
            }

            ButtonImageAlign = (ContentAlignment)XmlHelper.LoadElementInt(xmlNode, "ButtonImageAlign", (int)ButtonImageAlign);
            ButtonTextImageRelation = (TextImageRelation)XmlHelper.LoadElementInt(xmlNode, "ButtonTextImageRelation", (int)ButtonTextImageRelation);
            element = xmlNode["DefaultText"];
            if (element != null) FixedText.LoadFromXml(element);
            // Falls back to false rather than the current value, so an absent element turns fixed
            // text off even if the profile enabled it.
            UseFixedText = XmlHelper.LoadElementBool(xmlNode, "UseDefaultText", false);
            TextFont = XmlHelper.LoadElementFont(xmlNode, "TextFont", TextFont);
            TextAlign = (HorizontalAlignment)XmlHelper.LoadElementInt(xmlNode, "TextAlign", (int)TextAlign);
            TextColor = XmlHelper.LoadElementColor(xmlNode, "TextColor", TextColor);
            TextColorBeforeTrigger = XmlHelper.LoadElementColor(xmlNode, "TextColorBeforeTrigger", TextColorBeforeTrigger);
            TextBackColor = XmlHelper.LoadElementColor(xmlNode, "TextBackColor", TextBackColor);
            TextBackColorBeforeTrigger = XmlHelper.LoadElementColor(xmlNode, "TextBackColorBeforeTrigger", TextBackColorBeforeTrigger);
            TextFontIODifferent = XmlHelper.LoadElementFont(xmlNode, "TextFontIODifferent", TextFontIODifferent);
            TextAlignIODifferent = (HorizontalAlignment)XmlHelper.LoadElementInt(xmlNode, "TextAlignIODifferent", (int)TextAlignIODifferent);
            TextColorIODifferent = XmlHelper.LoadElementColor(xmlNode, "TextColorIODifferent", TextColorIODifferent);
            TextBackColorIODifferent = XmlHelper.LoadElementColor(xmlNode, "TextBackColorIODifferent", TextBackColorIODifferent);

            MaxLength = XmlHelper.LoadElementInt(xmlNode, "MaxLength", MaxLength);
            IoMode = (IoMode)XmlHelper.LoadElementInt(xmlNode, nameof(IoMode), (int)IoMode);

            NumberFormatter.LoadFromXml(xmlNode);

            PrintSettings.LoadFromXml(xmlNode);

            // Each channel ID sits in its own wrapper element with a "ChannelID" child, matching
            // SaveToXml. The response channel's wrapper is spelled "RespChannelID".
            element = xmlNode["TriggerChannelID"];
            if (element != null) TriggerChannelID = XmlHelper.LoadElementString(element, "ChannelID", TriggerChannelID);
            element = xmlNode["DestChannelID"];
            if (element != null) DestChannelID = XmlHelper.LoadElementString(element, "ChannelID", DestChannelID);
            element = xmlNode["RespChannelID"];
            if (element != null) ResponseChannelID = XmlHelper.LoadElementString(element, "ChannelID", ResponseChannelID);
            element = xmlNode["TextResetChannelId"];
            // This wrapper's child is named "TextResetChannelId", not "ChannelID", mirroring what
            // SaveToXml writes.
            if (element != null) TextResetChannelId = XmlHelper.LoadElementString(element, "TextResetChannelId", TextResetChannelId);
        }
        private void OnSettingsChanged()
        {
            // The null-conditional call reads the delegate field once, so a concurrent reset to
            // null between the check and the call cannot throw.
            SettingsChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The image itself is never written here. Only ButtonImagePath is, so an image that had no
        /// path and could not be migrated is absent when the layout is reloaded.
        /// </summary>
        public void SaveToXml(IViewHost3 viewHost, XmlTextWriter xmlOut)
        {
            ILayoutFileBackupSaving backupStorage = viewHost.GetService<ILayoutFileBackupSaving>();
            // Migration happens only once per image: after it, ButtonImagePath is non-empty and
            // this condition is false on later saves.
            if (string.IsNullOrEmpty(ButtonImagePath) && ButtonImage != null && backupStorage != null)
            {
                MigrateImageToBackupSection(viewHost);
            }

            xmlOut.WriteStartElement(RegistrySection);

            ButtonText.SaveToXml(xmlOut, "ButtonText");
            XmlHelper.AddElement(xmlOut, "ButtonFont", ButtonFont);
            XmlHelper.AddElement(xmlOut, "ButtonTextAlign", (int)ButtonTextAlign);
            XmlHelper.AddElement(xmlOut, "ButtonVisible", ButtonVisible);
            XmlHelper.AddElement(xmlOut, "ButtonEvent", (int)ButtonEvent);

            // Called with whatever ButtonImagePath holds, including null when there is no image.
            if (backupStorage != null)
                backupStorage.BackupFile(ButtonImagePath);
            XmlHelper.AddElement(xmlOut, "ButtonImagePath", ButtonImagePath);

            XmlHelper.AddElement(xmlOut, "ButtonImageAlign", (int)ButtonImageAlign);
            XmlHelper.AddElement(xmlOut, "ButtonTextImageRelation", (int)ButtonTextImageRelation);
            FixedText.SaveToXml(xmlOut, "DefaultText");
            XmlHelper.AddElement(xmlOut, "UseDefaultText", UseFixedText);
            XmlHelper.AddElement(xmlOut, "TextFont", TextFont);
            XmlHelper.AddElement(xmlOut, "TextAlign", (int)TextAlign);
            XmlHelper.AddElement(xmlOut, "TextColor", TextColor);
            XmlHelper.AddElement(xmlOut, "TextColorBeforeTrigger", TextColorBeforeTrigger);
            XmlHelper.AddElement(xmlOut, "TextBackColor", TextBackColor);
            XmlHelper.AddElement(xmlOut, "TextBackColorBeforeTrigger", TextBackColorBeforeTrigger);
            XmlHelper.AddElement(xmlOut, "MaxLength", MaxLength);
            XmlHelper.AddElement(xmlOut, "TextFontIODifferent", TextFontIODifferent);
            XmlHelper.AddElement(xmlOut, "TextAlignIODifferent", (int)TextAlignIODifferent);
            XmlHelper.AddElement(xmlOut, "TextColorIODifferent", TextColorIODifferent);
            XmlHelper.AddElement(xmlOut, "TextBackColorIODifferent", TextBackColorIODifferent);
            XmlHelper.AddElement(xmlOut, nameof(IoMode), (int)IoMode);

            NumberFormatter.SaveToXml(xmlOut);

            PrintSettings.SaveToXml(xmlOut);

            // The order and names of these wrapper elements must stay in step with the reading
            // block at the end of LoadFromXml.
            xmlOut.WriteStartElement("TriggerChannelID");
            XmlHelper.AddElement(xmlOut, "ChannelID", TriggerChannelID);
            xmlOut.WriteEndElement();
            xmlOut.WriteStartElement("DestChannelID");
            XmlHelper.AddElement(xmlOut, "ChannelID", DestChannelID);
            xmlOut.WriteEndElement();
            xmlOut.WriteStartElement("RespChannelID");
            XmlHelper.AddElement(xmlOut, "ChannelID", ResponseChannelID);
            xmlOut.WriteEndElement();
            xmlOut.WriteStartElement("TextResetChannelId");
            XmlHelper.AddElement(xmlOut, "TextResetChannelId", TextResetChannelId);
            xmlOut.WriteEndElement();

            // Closes the RegistrySection element opened above; the channel wrappers and the
            // formatter and print output are nested inside it.
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Encodes ButtonImage as PNG, names the bytes by their SHA-1 hash and stores them in
        /// backup storage under that name. Equal buffers map to one key, so saving the same image
        /// twice reuses a single backup entry.
        /// </summary>
        private void MigrateImageToBackupSection(IViewHost3 viewHost3)
        {
            var backupStorage = viewHost3.GetService<ILayoutFileBackupStorage>();
            using (var memstrem = new MemoryStream())
            {
                ButtonImage.Save(memstrem, ImageFormat.Png);
                var buffer = memstrem.GetBuffer();
                var sha1 = SHA1.Create();
                // BitConverter.ToString gives uppercase hex pairs joined by hyphens: the 20-byte
                // SHA-1 result becomes 40 hex digits plus 19 hyphens, a 59-character key such as
                // "3F-A0-…".
                var pathString = BitConverter.ToString(sha1.ComputeHash(buffer));
                backupStorage.AddBackup(pathString, buffer);
                // Setting the path after AddBackup ensures the later BackupFile call and the
                // "ButtonImagePath" element in SaveToXml both refer to an entry that exists.
                ButtonImagePath = pathString;
            }
        }
    }
}
