/*
 * Holds every setting of a command button view object and moves them between two stores: the user
 * profile section "CommandButton" and the "CommandButtonViewObject" element of a layout XML. The
 * constructor fills all fields from the profile, and LoadFromXml then overlays layout values,
 * using the current field values and the first profile command as fallbacks, so the profile must
 * be loaded before any XML is read. The button's actions live in Commands; the profile stores them
 * as flat keys with an index suffix, while the XML stores them as a Commands list plus flat copies
 * of the first command. Images are kept in the host's layout backup storage and referenced by
 * ImagePath, and an image loaded asynchronously from there raises SettingsChanged.
 */
using qualelia.Client.View.Plr.Properties;
using qualelia.View.Utility.UserStrings.UI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.CommandButton
{
    /// <summary>
    /// Mutable settings bag for one command button; all fields are public and are read and written
    /// directly by the persistence methods below.
    /// </summary>
    class CommandButtonSettings
    {
        /// <summary>
        /// Profile section shared by every key this class reads and writes; per-command keys add a
        /// numeric suffix inside this section rather than using sub-sections.
        /// </summary>
        private const string RegistrySection = "CommandButton";

        /// <summary>
        /// Plain public delegate field rather than an event; the only caller in this class is
        /// OnSettingsChanged, which runs from the asynchronous image-load callback in LoadFromXml.
        /// </summary>
        public EventHandler SettingsChanged;

        public UserString Text;
        public Font Font;
        public ContentAlignment TextAlign;
        public int WhilePressedInterval;
        /// <summary>
        /// Id of the image inside the layout backup storage, taken from the layout XML or set by
        /// MigrateImageToBackupSection to a hash string; it is not read from the profile, which
        /// resets it to empty.
        /// </summary>
        public string ImagePath;
        /// <summary>
        /// Decoded image; after LoadFromXml it may still be null and be assigned later from the
        /// backup-storage callback.
        /// </summary>
        public Image Image = null;
        public ContentAlignment ImageAlign;
        public Keys ShortcutKey = Keys.None;
        public string ChannelID;
        /// <summary>
        /// Ordered list of actions; LoadFromXml treats index 0 as the fallback source for every
        /// command it reads, and SaveToXml also writes index 0 as flat legacy elements.
        /// </summary>
        public List<CommandButtonCommand> Commands = null;
        public SizeMode SizeMode;
        public Color ForeColor;
        public Color BackColor;
        public bool UseTransparentBackground = false;
        public bool UseAutoUpdateBackground = false;
        public int AutoUpdateInterval;
        public bool ShowBorderInDesignMode;
        public int BorderSize;
        public Color BorderColor;
        public bool MouseOverChangeBackground;
        public bool MouseOverChangeCursor;
        public bool MouseOverShowFrame;
        public int ChangeBackgroundBrightness;
        public int ShowFrameBorderSize;
        public Color ShowFrameBorderColor;
        /// <summary>
        /// When true, SaveToXml asks the layout backup service to back up the file named by
        /// ImagePath.
        /// </summary>
        public bool SaveInLayout;
        public bool ShowTooltip;
        public UserString Tooltip;

        /// <summary>
        /// Default colors are instance fields so they can serve both as profile fallbacks and as
        /// the reference values in IsDefaultSetting.
        /// </summary>
        readonly Color DefaultBorderColor = Color.FromArgb(0xAD, 0xAD, 0xAD);
        readonly Color DefaultForeColor = Color.FromArgb(0x00, 0x00, 0x00);

        internal static string PreviousLayoutString = "{previous}";

        /// <summary>
        /// Loading in the constructor ensures each field, including Text, Tooltip and Commands,
        /// holds a value before LoadFromXml uses the current values as fallbacks.
        /// </summary>
        public CommandButtonSettings()
        {
            LoadFromRegistry();
        }

        /// <summary>
        /// Replaces every field with the profile value or its built-in default; Image and ImagePath
        /// are always cleared and ShortcutKey is reset, because the profile holds none of them.
        /// </summary>
        public void LoadFromRegistry()
        {
            var profile = PlrViewPlugin.Profiler;
            // The encryption service may be absent; the password handling below then falls back to
            // the plain value.
            var encryption = PlrViewPlugin.GetHostService<IEncryptionService>();

            // With no stored text, the caption comes from the localized resource string.
            Text = UserString.FromString(profile.ReadProfileString(RegistrySection, "Text", Resources.CB_Pause));
            Font = profile.ReadProfileFont(RegistrySection, "Font", Control.DefaultFont);
            // 0x20 is ContentAlignment.MiddleCenter, used as the default for both text and image
            // alignment.
            TextAlign = (ContentAlignment)profile.ReadProfileInt(RegistrySection, "TextAlign", 0x20);
            WhilePressedInterval = profile.ReadProfileInt(RegistrySection, "WhilePressedInterval", 100);
            ImagePath = string.Empty;
            Image = null;
            ImageAlign = (ContentAlignment)profile.ReadProfileInt(RegistrySection, "ImageAlign", 0x20);
            ChannelID = profile.ReadProfileString(RegistrySection, "ChannelID", string.Empty);

            ShortcutKey = Keys.None;

            Commands = new List<CommandButtonCommand>(4);
            // Default of 1 gives a fresh profile one command built from defaults; a stored 0 or
            // negative count leaves Commands empty.
            int totalCommands = profile.ReadProfileInt(RegistrySection, "NrCommands", 1);
            for (int n = 0; n < totalCommands; n++)
            {
                // add new command
                var cmd = new CommandButtonCommand();
                Commands.Add(cmd);

                // load type
                string suffix = (n == 0) ? string.Empty : n.ToString();

                // The first command uses bare key names and later ones append their index, e.g.
                // the third command reads "CommandType2" and "Layout2".
                cmd.CommandType = (CommandButtonType)profile.ReadProfileInt(RegistrySection, "CommandType" + suffix, 6);
                cmd.CommandEvent = (CommandButtonEvent)profile.ReadProfileInt(RegistrySection, "CommandEvent" + suffix, 1);
                cmd.Layout = profile.ReadProfileString(RegistrySection, "Layout" + suffix, string.Empty);
                cmd.CmdLineCommand = profile.ReadProfileString(RegistrySection, "CmdLineCommand" + suffix, string.Empty);
                cmd.CmdLineParameters = profile.ReadProfileString(RegistrySection, "CmdLineParameters" + suffix, string.Empty);

                // application
                cmd.Application.WindowTitle = profile.ReadProfileString(RegistrySection, "ApplicationTitle" + suffix, null);
                // A missing ApplicationTitle is detected by the null default; the older
                // "Application" value is then reduced to the text after its first " - ", e.g. "A -
                // B - C" becomes "B - C", or to empty when there is no separator.
                if (cmd.Application.WindowTitle == null)
                {
                    // read old behaviour
                    string app = profile.ReadProfileString(RegistrySection, "Application" + suffix, string.Empty);
                    int pos = app.IndexOf(" - ");
                    if (pos != -1)
                    {
                        cmd.Application.WindowTitle = app.Substring(pos + 3);
                    }
                    else
                    {
                        cmd.Application.WindowTitle = string.Empty;
                    }
                }
                cmd.ShowPrintSetup = profile.ReadProfileBool(RegistrySection, "ShowPrintSetup" + suffix, false);
                cmd.PrintTitle = profile.ReadProfileString(RegistrySection, "PrintTitle" + suffix, string.Empty);

                // The profile key keeps the name PulseDigChannelID although it fills
                // CommandChannelID; SaveToRegistry writes the same key.
                cmd.CommandChannelID = profile.ReadProfileString(RegistrySection, "PulseDigChannelID" + suffix, string.Empty);
                cmd.AllViews = profile.ReadProfileBool(RegistrySection, "AllViews" + suffix, false);
                cmd.Value.DefaultValue = profile.ReadProfileDouble(RegistrySection, "Value" + suffix, 0.0);

                cmd.ServerAddress = profile.ReadProfileString(RegistrySection, "ServerAddress" + suffix, string.Empty);
                cmd.ServerPort = profile.ReadProfileInt(RegistrySection, "ServerPort" + suffix, 9170);
                cmd.ServerUserName = profile.ReadProfileString(RegistrySection, "ServerUserName" + suffix, string.Empty);
                // The plain password key is read first so it can serve as the fallback in both
                // directions below.
                string pw = profile.ReadProfileString(RegistrySection, "ServerPassword" + suffix, string.Empty);
                // The crypted key's default is the encrypted plain value, so a profile with only
                // the plain key still yields a value for Decrypt; with no encryption service both
                // calls yield null and the plain value is used.
                cmd.ServerPassword = encryption?.Decrypt(profile.ReadProfileString(RegistrySection, "ServerPasswordCrypted" + suffix, encryption?.Encrypt(pw))) ?? pw;
            }

            SizeMode = (SizeMode)profile.ReadProfileInt(RegistrySection, "SizeMode", 3);
            ForeColor = profile.ReadProfileColor(RegistrySection, "ForeColor", DefaultForeColor);
            BackColor = profile.ReadProfileColor(RegistrySection, "BackColor", Control.DefaultBackColor);
            UseTransparentBackground = profile.ReadProfileBool(RegistrySection, "UseTransparentBackground", false);
            UseAutoUpdateBackground = profile.ReadProfileBool(RegistrySection, "UseAutoUpdateBackground", false);
            AutoUpdateInterval = profile.ReadProfileInt(RegistrySection, "AutoUpdateInterval", 100);
            ShowBorderInDesignMode = profile.ReadProfileBool(RegistrySection, "ShowBorderInDesignMode", true);
            BorderSize = profile.ReadProfileInt(RegistrySection, "BorderSize", 1);
            BorderColor = profile.ReadProfileColor(RegistrySection, "BorderColor", DefaultBorderColor);
            MouseOverChangeBackground = profile.ReadProfileBool(RegistrySection, "MouseOverChangeBackground", true);
            MouseOverChangeCursor = profile.ReadProfileBool(RegistrySection, "MouseOverChangeCursor", false);
            MouseOverShowFrame = profile.ReadProfileBool(RegistrySection, "MouseOverShowFrame", false);
            ChangeBackgroundBrightness = profile.ReadProfileInt(RegistrySection, "ChangeBackgroundBrightness", 90);
            // These defaults are the BorderSize and BorderColor just read, so these two lines must
            // stay after the border lines above.
            ShowFrameBorderSize = profile.ReadProfileInt(RegistrySection, "ShowFrameBorderSize", BorderSize);
            ShowFrameBorderColor = profile.ReadProfileColor(RegistrySection, "ShowFrameBorderColor", BorderColor);
            SaveInLayout = profile.ReadProfileBool(RegistrySection, "SaveInLayout", true);
            ShowTooltip = profile.ReadProfileBool(RegistrySection, "ShowTooltip", false);
            Tooltip = UserString.FromString(profile.ReadProfileString(RegistrySection, "Tooltip", string.Empty));
        }

        /// <summary>
        /// Compares only the three colors with their defaults; fonts, sizes, commands and all other
        /// settings are ignored.
        /// </summary>
        public bool IsDefaultSetting()
        {
            return 
                ForeColor == DefaultForeColor &&
                BackColor == Control.DefaultBackColor &&
                BorderColor == DefaultBorderColor;
        }

        /// <summary>
        /// Writes the same keys LoadFromRegistry reads; ImagePath and ShortcutKey are not stored in
        /// the profile.
        /// </summary>
        public void SaveToRegistry()
        {
            var profile = PlrViewPlugin.Profiler;
            var encryption = PlrViewPlugin.GetHostService<IEncryptionService>();

            profile.WriteProfileString(RegistrySection, "Text", Text.Content);
            profile.WriteProfileFont(RegistrySection, "Font", Font);
            profile.WriteProfileInt(RegistrySection, "TextAlign", (int)TextAlign);
            profile.WriteProfileInt(RegistrySection, "WhilePressedInterval", WhilePressedInterval);
            Image = null;
            profile.WriteProfileInt(RegistrySection, "ImageAlign", (int)ImageAlign);
            profile.WriteProfileString(RegistrySection, "ChannelID", ChannelID);

            // The count is written first so LoadFromRegistry knows how many suffixed key groups to
            // read; keys with higher suffixes from a longer earlier list are not removed but are
            // never read past this count.
            profile.WriteProfileInt(RegistrySection, "NrCommands", Commands.Count);
            for (int n = 0; n < Commands.Count; n++)
            {
                var cmd = Commands[n];
                string suffix = (n == 0) ? string.Empty : n.ToString();
                profile.WriteProfileInt(RegistrySection, "CommandType" + suffix, (int)cmd.CommandType);
                profile.WriteProfileInt(RegistrySection, "CommandEvent" + suffix, (int)cmd.CommandEvent);
                profile.WriteProfileString(RegistrySection, "Layout" + suffix, cmd.Layout);
                profile.WriteProfileString(RegistrySection, "CmdLineCommand" + suffix, cmd.CmdLineCommand);
                profile.WriteProfileString(RegistrySection, "CmdLineParameters" + suffix, cmd.CmdLineParameters);
                profile.WriteProfileString(RegistrySection, "ApplicationTitle" + suffix, cmd.Application.WindowTitle);
                profile.WriteProfileBool(RegistrySection, "ShowPrintSetup" + suffix, cmd.ShowPrintSetup);
                profile.WriteProfileString(RegistrySection, "PrintTitle" + suffix, cmd.PrintTitle);

                profile.WriteProfileString(RegistrySection, "PulseDigChannelID" + suffix, cmd.CommandChannelID);
                profile.WriteProfileBool(RegistrySection, "AllViews" + suffix, cmd.AllViews);
                profile.WriteProfileDouble(RegistrySection, "Value" + suffix, cmd.Value.DefaultValue);

                profile.WriteProfileString(RegistrySection, "ServerAddress" + suffix, cmd.ServerAddress);
                profile.WriteProfileInt(RegistrySection, "ServerPort" + suffix, cmd.ServerPort);
                profile.WriteProfileString(RegistrySection, "ServerUserName" + suffix, cmd.ServerUserName);
                // With encryption available only the crypted key is written; otherwise the
                // password goes to the plain key.
                if (encryption != null)
                {
                    profile.WriteProfileString(RegistrySection, "ServerPasswordCrypted" + suffix, encryption.Encrypt(cmd.ServerPassword));
                }
                else
                {
                    profile.WriteProfileString(RegistrySection, "ServerPassword" + suffix, cmd.ServerPassword);
                }
            }

            profile.WriteProfileInt(RegistrySection, "SizeMode", (int)SizeMode);
            profile.WriteProfileColor(RegistrySection, "ForeColor", ForeColor);
            profile.WriteProfileColor(RegistrySection, "BackColor", BackColor);
            profile.WriteProfileBool(RegistrySection, "UseTransparentBackground", UseTransparentBackground);
            profile.WriteProfileBool(RegistrySection, "UseAutoUpdateBackground", UseAutoUpdateBackground);
            profile.WriteProfileInt(RegistrySection, "AutoUpdateInterval", AutoUpdateInterval);
            profile.WriteProfileBool(RegistrySection, "ShowBorderInDesignMode", ShowBorderInDesignMode);
            profile.WriteProfileInt(RegistrySection, "BorderSize", BorderSize);
            profile.WriteProfileColor(RegistrySection, "BorderColor", BorderColor);
            profile.WriteProfileBool(RegistrySection, "MouseOverChangeBackground", MouseOverChangeBackground);
            profile.WriteProfileBool(RegistrySection, "MouseOverChangeCursor", MouseOverChangeCursor);
            profile.WriteProfileBool(RegistrySection, "MouseOverShowFrame", MouseOverShowFrame);
            profile.WriteProfileInt(RegistrySection, "ChangeBackgroundBrightness", ChangeBackgroundBrightness);
            profile.WriteProfileInt(RegistrySection, "ShowFrameBorderSize", ShowFrameBorderSize);
            profile.WriteProfileColor(RegistrySection, "ShowFrameBorderColor", ShowFrameBorderColor);
            profile.WriteProfileBool(RegistrySection, "SaveInLayout", SaveInLayout);
            profile.WriteProfileBool(RegistrySection, "ShowTooltip", ShowTooltip);
            profile.WriteProfileString(RegistrySection, "Tooltip", Tooltip.Content);
        }

        /// <summary>
        /// Overlays values from the layout's CommandButtonViewObject element; each missing element
        /// keeps the field's current value, and a layout without that element leaves everything
        /// unchanged.
        /// </summary>
        public void LoadFromXml(IViewHost3 viewHost, XmlNode xmlIn)
        {
            // go to layout element
            XmlNode xmlNode = xmlIn["CommandButtonViewObject"];
            if (xmlNode == null)
            {
                return;
            }
            var encryption = PlrViewPlugin.GetHostService<IEncryptionService>();
        
            if (xmlNode["Text"] != null)
            {
                // Text is updated in place, so it must already exist, which the constructor's
                // profile load provides.
                Text.LoadFromXml(xmlNode["Text"]);
            }

            Font = xmlNode.LoadElementFont("Font", Font);
            TextAlign = (ContentAlignment)xmlNode.LoadElementInt("TextAlign", (int)TextAlign);
            WhilePressedInterval = xmlNode.LoadElementInt("WhilePressedInterval", WhilePressedInterval);
            ImagePath = xmlNode.LoadElementString("ImagePath", ImagePath);
            // An image embedded in the layout is still accepted; its fallback is null, so any
            // image present before this call is dropped.
            Image = xmlNode.LoadElementImage("Image", null);
            ILayoutFileBackupStorage backupStorage = viewHost.GetService<ILayoutFileBackupStorage>();
            // Only when no embedded image was found is the backup storage asked for the file named
            // by ImagePath; the callback may run after this method returns, assigning Image then.
            if (Image == null && backupStorage != null && !string.IsNullOrEmpty(ImagePath))
            {
                backupStorage.LoadAsync(ImagePath, (stream, isFromFile) =>
                {
                    try
                    {
                        Image = Image.FromStream(stream);
                        // Listeners are notified only when the callback reports isFromFile;
                        // decoding failures are swallowed and leave Image null.
                        if (isFromFile)
                            OnSettingsChanged();
                    }
                    catch (Exception)
                    {
                        // Can't load it, therefore just do nothing.
                    }
                } );
            }
            ImageAlign = (ContentAlignment)xmlNode.LoadElementInt("ImageAlign", (int)ImageAlign);
            ChannelID = xmlNode.LoadElementString("ChannelID", ChannelID);

            // ShortcutKey comes only from the layout, since the profile never stores it.
            ShortcutKey = (Keys)xmlNode.LoadElementInt("ShortcutKey", (int)ShortcutKey);

            SizeMode = (SizeMode)xmlNode.LoadElementInt("SizeMode", (int)SizeMode);
            ForeColor = xmlNode.LoadElementColor("ForeColor", ForeColor);
            BackColor = xmlNode.LoadElementColor("BackColor", BackColor);
            UseTransparentBackground = xmlNode.LoadElementBool("UseTransparentBackground", UseTransparentBackground);
            UseAutoUpdateBackground = xmlNode.LoadElementBool("UseAutoUpdateBackground", UseAutoUpdateBackground);
            AutoUpdateInterval = xmlNode.LoadElementInt("AutoUpdateInterval", AutoUpdateInterval);
            ShowBorderInDesignMode = xmlNode.LoadElementBool("ShowBorderInDesignMode", ShowBorderInDesignMode);
            BorderSize = xmlNode.LoadElementInt("BorderSize", BorderSize);
            BorderColor = xmlNode.LoadElementColor("BorderColor", BorderColor);
            MouseOverChangeBackground = xmlNode.LoadElementBool("MouseOverChangeBackground", MouseOverChangeBackground);
            MouseOverChangeCursor = xmlNode.LoadElementBool("MouseOverChangeCursor", MouseOverChangeCursor);
            MouseOverShowFrame = xmlNode.LoadElementBool("MouseOverShowFrame", MouseOverShowFrame);
            ChangeBackgroundBrightness = xmlNode.LoadElementInt("ChangeBackgroundBrightness", ChangeBackgroundBrightness);
            ShowFrameBorderSize = xmlNode.LoadElementInt("ShowFrameBorderSize", ShowFrameBorderSize);
            ShowFrameBorderColor = xmlNode.LoadElementColor("ShowFrameBorderColor", ShowFrameBorderColor);
            SaveInLayout = xmlNode.LoadElementBool("SaveInLayout", SaveInLayout);
            ShowTooltip = xmlNode.LoadElementBool("ShowTooltip", ShowTooltip);
            if (xmlNode["Tooltip"] != null)
            {
                Tooltip.LoadFromXml(xmlNode["Tooltip"]);
            }

            // The first profile command is captured before the list is cleared so its values can
            // act as per-field defaults; an empty list substitutes a freshly constructed command.
            CommandButtonCommand defaultCmd = (Commands.Count > 0) ? Commands[0] : new CommandButtonCommand();
            Commands.Clear();
            if (xmlNode["Commands"] != null)
            {
                // GetElementsByTagName matches Command elements at any depth below Commands, in
                // document order.
                var commandNodes = xmlNode["Commands"].GetElementsByTagName("Command");
                foreach (XmlNode commandNode in commandNodes)
                {
                    var cmd = new CommandButtonCommand();
                    cmd.CommandType = (CommandButtonType)commandNode.LoadElementInt("CommandType", (int)defaultCmd.CommandType);
                    cmd.CommandEvent = (CommandButtonEvent)commandNode.LoadElementInt("CommandEvent", (int)defaultCmd.CommandEvent);
                    cmd.Layout = commandNode.LoadElementString("Layout", defaultCmd.Layout);
                    // The presence of CmdLineCommand marks the split format; otherwise the
                    // combined CmdLine element is split into command and parameters.
                    if (commandNode["CmdLineCommand"] != null)
                    {
                        // new format
                        cmd.CmdLineCommand = commandNode.LoadElementString("CmdLineCommand", "");
                        cmd.CmdLineParameters = commandNode.LoadElementString("CmdLineParameters", "");
                        XmlNode phNode = commandNode["CmdLinePlaceHolders"];
                        // PlaceHolders is replaced only when the element has children; each child
                        // node becomes one PlaceholderItem in order.
                        if (phNode != null && phNode.HasChildNodes)
                        {
                            cmd.PlaceHolders = new List<PlaceholderItem>();
                            foreach (XmlNode item in phNode.ChildNodes)
                            {
                                var phi = new PlaceholderItem();
                                phi.LoadFromXml(item);
                                cmd.PlaceHolders.Add(phi);
                            }
                        }
                    }
                    else
                    {
                        // load and split up commandline, because earlier versions didn't use this
                        string cmdLine = commandNode.LoadElementString("CmdLine", "");
                        // SplitCommandLine separates the program from its arguments, e.g. "\"my
                        // tool.exe\" -a" gives "my tool.exe" and "-a".
                        SplitCommandLine(cmdLine, out cmd.CmdLineCommand, out cmd.CmdLineParameters);
                    }

                    // application
                    cmd.Application.WindowTitle = commandNode.LoadElementString("ApplicationTitle", null);
                    // Same title rule as the profile loader: text after the first " - " of the
                    // older Application value, or empty.
                    if (cmd.Application.WindowTitle == null)
                    {
                        //read old behaviour
                        string app = commandNode.LoadElementString("Application", string.Empty);
                        int pos = app.IndexOf(" - ");
                        if (pos != -1)
                        {
                            cmd.Application.WindowTitle = app.Substring(pos + 3);
                        }
                        else
                        {
                            cmd.Application.WindowTitle = string.Empty;
                        }
                    }

                    cmd.ShowPrintSetup = commandNode.LoadElementBool("ShowPrintSetup", defaultCmd.ShowPrintSetup);
                    cmd.PrintTitle = commandNode.LoadElementString("PrintTitle", defaultCmd.PrintTitle);

                    // In the Command list the channel uses the CommandChannelID element, while the
                    // flat legacy form below reads PulseDigChannelID.
                    cmd.CommandChannelID = commandNode.LoadElementString("CommandChannelID", defaultCmd.CommandChannelID);
                    cmd.AllViews = commandNode.LoadElementBool("AllViews", defaultCmd.AllViews);

                    // The scalar default value is always read, but the full CommandValue element
                    // is applied only to SetChannelValue commands, matching what SaveToXml writes.
                    cmd.Value.DefaultValue = commandNode.LoadElementDouble("Value", defaultCmd.Value.DefaultValue);
                    if (cmd.CommandType == CommandButtonType.SetChannelValue && commandNode["CommandValue"] != null)
                        cmd.Value.LoadFromXml(commandNode["CommandValue"]);

                    cmd.ServerAddress = commandNode.LoadElementString("ServerAddress", defaultCmd.ServerAddress);
                    cmd.ServerPort = commandNode.LoadElementInt("ServerPort", defaultCmd.ServerPort);
                    cmd.ServerUserName = commandNode.LoadElementString("ServerUserName", defaultCmd.ServerUserName);
                    string pw = commandNode.LoadElementString("ServerPassword", defaultCmd.ServerPassword);
                    // Same password scheme as the profile loader: the crypted element wins, the
                    // plain element is the fallback.
                    cmd.ServerPassword = encryption?.Decrypt(commandNode.LoadElementString("ServerPasswordCrypted", encryption?.Encrypt(pw))) ?? pw;

                    // Keep only the language part of the stored culture code for backwards compatibility.
                    cmd.CultureCode = ApplyBackwardsCompatiblity(commandNode.LoadElementString("CultureCode", defaultCmd.CultureCode));

                    // WindowState and DisplayStyle fall back to the first profile command's values
                    // when the layout lacks them.
                    cmd.WindowState = (FormWindowState)commandNode.LoadElementInt("WindowState", (int)defaultCmd.WindowState);
                    cmd.DisplayStyle = (DisplayStyle)commandNode.LoadElementInt("DisplayStyle", (int)defaultCmd.DisplayStyle);

                    Commands.Add(cmd);
                }
            }
            else
            {
                // backwards compatibility: load only one command
                defaultCmd.CommandType = (CommandButtonType)xmlNode.LoadElementInt("CommandType", (int)defaultCmd.CommandType);
                defaultCmd.CommandEvent = (CommandButtonEvent)xmlNode.LoadElementInt("CommandEvent", (int)defaultCmd.CommandEvent);
                defaultCmd.Layout = xmlNode.LoadElementString("Layout", defaultCmd.Layout);

                // load and split up commandline, because earlier versions didn't use this
                string cmdLine = xmlNode.LoadElementString("CmdLine", "");
                SplitCommandLine(cmdLine, out defaultCmd.CmdLineCommand, out defaultCmd.CmdLineParameters);

                // application
                defaultCmd.Application.WindowTitle = xmlNode.LoadElementString("ApplicationTitle", null);
                if (defaultCmd.Application.WindowTitle == null)
                {
                    //read old behaviour
                    string app = xmlNode.LoadElementString("Application", string.Empty);
                    int pos = app.IndexOf(" - ");
                    if (pos != -1)
                    {
                        defaultCmd.Application.WindowTitle = app.Substring(pos + 3);
                    }
                    else
                    {
                        defaultCmd.Application.WindowTitle = string.Empty;
                    }
                }

                defaultCmd.ShowPrintSetup = xmlNode.LoadElementBool("ShowPrintSetup", defaultCmd.ShowPrintSetup);
                defaultCmd.PrintTitle = xmlNode.LoadElementString("PrintTitle", defaultCmd.PrintTitle);

                defaultCmd.CommandChannelID = xmlNode.LoadElementString("PulseDigChannelID", defaultCmd.CommandChannelID);
                defaultCmd.AllViews = xmlNode.LoadElementBool("AllViews", defaultCmd.AllViews);

                Commands.Add(defaultCmd);
            }
        }

        /// <summary>
        /// Splits a combined command line at a leading quoted program or at the first blank.
        /// Examples: "notepad a.txt" gives "notepad" and "a.txt"; an empty string gives two empty
        /// strings.
        /// </summary>
        private void SplitCommandLine(string cmdLine, out string command, out string args)
        {
            command = string.Empty;
            args = string.Empty;

            cmdLine = cmdLine.Trim();
            if (cmdLine.StartsWith("\""))
            {
                // The search starts at index 1 to skip the opening quote, so a found index is
                // always above 0.
                int firstQuote = cmdLine.IndexOf('"', 1);
                if (firstQuote > 0)
                {
                    command = cmdLine.Substring(1, firstQuote - 1);
                    // Everything after the closing quote becomes the arguments; leading blanks are
                    // removed by the final Trim.
                    args = cmdLine.Remove(0, firstQuote + 1);
                }
                else
                {
                    // With no closing quote the whole trimmed text, including its opening quote,
                    // is kept as the command.
                    command = cmdLine;
                    args = string.Empty;
                }
            }
            else
            {
                // The line is already trimmed, so the first blank can never be at index 0.
                int firstBlank = cmdLine.IndexOf(' ', 0);
                if (firstBlank > 0)
                {
                    command = cmdLine.Substring(0, firstBlank);
                    args = cmdLine.Remove(0, firstBlank);
                }
                else
                {
                    command = cmdLine;
                    args = string.Empty;
                }
            }
            // Removes the blank that separated the command from its arguments, e.g. " a.txt"
            // becomes "a.txt".
            args = args.Trim();
        }

         /// <summary>
         /// Null-conditional invoke, so raising with no handler attached does nothing.
         /// </summary>
         private void OnSettingsChanged()
        {
            SettingsChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Writes one CommandButtonViewObject element; before writing, an image held only in memory
        /// is moved into backup storage so the XML can refer to it by ImagePath alone.
        /// </summary>
        public void SaveToXml(IViewHost3 viewHost, XmlTextWriter xmlOut)
        {
            var encryption = PlrViewPlugin.GetHostService<IEncryptionService>();
            
            // An image with no path is migrated first, because only ImagePath is written and the
            // image itself never appears in the XML.
            if (string.IsNullOrWhiteSpace(ImagePath) && Image != null)
                MigrateImageToBackupSection(viewHost);

            ILayoutFileBackupSaving backupSaving = viewHost.GetService<ILayoutFileBackupSaving>();
            // The backup request depends on both the host offering the service and SaveInLayout
            // being set.
            if (backupSaving != null && SaveInLayout)
            {
                backupSaving.BackupFile(ImagePath);
            }

            xmlOut.WriteStartElement("CommandButtonViewObject");

            Text.SaveToXml(xmlOut, "Text");
            xmlOut.AddElement("Font", Font);
            xmlOut.AddElement("TextAlign", (int)TextAlign);
            xmlOut.AddElement("WhilePressedInterval", WhilePressedInterval);
            xmlOut.AddElement("ImagePath", ImagePath);
            xmlOut.AddElement("ImageAlign", (int)ImageAlign);
            xmlOut.AddElement("ChannelID", ChannelID);
            // ShortcutKey is written as its integer Keys value and read back by the same cast in
            // LoadFromXml.
            xmlOut.AddElement("ShortcutKey", (int)ShortcutKey);

            // With no commands, the flat first-command elements are left out and an empty
            // Commands element is written; all other settings are still written.
            if (Commands.Count > 0)
            {
                //save comands
                var cmd = Commands[0];
                // The first command is repeated as flat elements so readers of the single-command
                // form still find it; LoadFromXml ignores these when a Commands element exists.
                xmlOut.AddElement("CommandType", (int)cmd.CommandType);
                xmlOut.AddElement("CommandEvent", (int)cmd.CommandEvent);
                xmlOut.AddElement("Layout", cmd.Layout);
                // Write complete command line for backwards compatibility
                xmlOut.AddElement("CmdLine", cmd.CmdLineCommand + " " + cmd.CmdLineParameters);
                xmlOut.AddElement("ApplicationTitle", cmd.Application.WindowTitle);
                xmlOut.AddElement("ShowPrintSetup", cmd.ShowPrintSetup);
                xmlOut.AddElement("PrintTitle", cmd.PrintTitle);

                // pulsdig channel id got removed but is kept for backwards compatibility
                xmlOut.AddElement("PulseDigChannelID", cmd.CommandChannelID);
                xmlOut.AddElement("AllViews", cmd.AllViews);
            }

            // save all commands
            xmlOut.WriteStartElement("Commands");
            // Each command gets its own Command element using the split command-line format that
            // LoadFromXml recognizes by the CmdLineCommand element.
            foreach (CommandButtonCommand byCmd in Commands)
            {
                xmlOut.WriteStartElement("Command");
                xmlOut.AddElement("CommandType", (int)byCmd.CommandType);
                xmlOut.AddElement("CommandEvent", (int)byCmd.CommandEvent);
                xmlOut.AddElement("Layout", byCmd.Layout);
                xmlOut.AddElement("CmdLineCommand", byCmd.CmdLineCommand);
                xmlOut.AddElement("CmdLineParameters", byCmd.CmdLineParameters);
                // write placeholders
                if (byCmd.PlaceHolders != null && byCmd.PlaceHolders.Count > 0)
                {
                    // The placeholder block is written only when it has items; on load an absent
                    // block leaves PlaceHolders unchanged.
                    xmlOut.WriteStartElement("CmdLinePlaceHolders");
                    foreach (var item in byCmd.PlaceHolders)
                    {
                        xmlOut.WriteStartElement("PlaceHolder");
                        item.SaveToXml(xmlOut);
                        xmlOut.WriteEndElement();
                    }
                    xmlOut.WriteEndElement();
                }
                xmlOut.AddElement("ApplicationTitle", byCmd.Application.WindowTitle);
                xmlOut.AddElement("ShowPrintSetup", byCmd.ShowPrintSetup);
                xmlOut.AddElement("PrintTitle", byCmd.PrintTitle);
                xmlOut.AddElement("CommandChannelID", byCmd.CommandChannelID);
                xmlOut.AddElement("AllViews", byCmd.AllViews);
                xmlOut.AddElement("Value", byCmd.Value.DefaultValue);
                // The full CommandValue is written only for SetChannelValue commands; the scalar
                // Value above is written for every type.
                if (byCmd.CommandType == CommandButtonType.SetChannelValue)
                {
                    xmlOut.WriteStartElement("CommandValue");
                    byCmd.Value.SaveToXml(xmlOut);
                    xmlOut.WriteEndElement();
                }

                xmlOut.AddElement("ServerAddress", byCmd.ServerAddress);
                xmlOut.AddElement("ServerPort", byCmd.ServerPort);
                xmlOut.AddElement("ServerUserName", byCmd.ServerUserName);
                // As in the profile, only one password element is written: the crypted one when
                // encryption is available, otherwise the plain one.
                if (encryption != null)
                {
                    xmlOut.AddElement("ServerPasswordCrypted", encryption.Encrypt(byCmd.ServerPassword));
                }
                else
                {
                    xmlOut.AddElement("ServerPassword", byCmd.ServerPassword);
                }

                // Written in full; LoadFromXml keeps only the part before the first hyphen.
                xmlOut.AddElement("CultureCode", byCmd.CultureCode);

                // WindowState/DisplayStyle was not saved in earlier versions, therefore always save it to keep them consistent.
                xmlOut.AddElement("WindowState", (int)byCmd.WindowState);
                xmlOut.AddElement("DisplayStyle", (int)byCmd.DisplayStyle);
                xmlOut.WriteEndElement();
            }
            xmlOut.WriteEndElement();

            // Appearance settings follow the Commands element; LoadFromXml looks elements up by
            // name, so their order is not significant when reading.
            xmlOut.AddElement("SizeMode", (int)this.SizeMode);
            xmlOut.AddElement("ForeColor", ForeColor);
            xmlOut.AddElement("BackColor", BackColor);
            xmlOut.AddElement("UseTransparentBackground", UseTransparentBackground);
            xmlOut.AddElement("UseAutoUpdateBackground", UseAutoUpdateBackground);
            xmlOut.AddElement("AutoUpdateInterval", AutoUpdateInterval);
            xmlOut.AddElement("ShowBorderInDesignMode", ShowBorderInDesignMode);
            xmlOut.AddElement("BorderSize", BorderSize);
            xmlOut.AddElement("BorderColor", BorderColor);
            xmlOut.AddElement("MouseOverChangeBackground", MouseOverChangeBackground);
            xmlOut.AddElement("MouseOverChangeCursor", MouseOverChangeCursor);
            xmlOut.AddElement("MouseOverShowFrame", MouseOverShowFrame);
            xmlOut.AddElement("ChangeBackgroundBrightness", ChangeBackgroundBrightness);
            xmlOut.AddElement("ShowFrameBorderSize", ShowFrameBorderSize);
            xmlOut.AddElement("ShowFrameBorderColor", ShowFrameBorderColor);
            xmlOut.AddElement("SaveInLayout", SaveInLayout);
            xmlOut.AddElement("ShowTooltip", ShowTooltip);
            Tooltip.SaveToXml(xmlOut, "Tooltip");

            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Cuts the tag at the first hyphen, e.g. "zh-Hant-TW" becomes "zh"; a tag without a hyphen
        /// is returned unchanged and a leading hyphen yields an empty string.
        /// </summary>
        public static string ApplyBackwardsCompatiblity(string languageTag)
        {
            //only keep the language and remove the locale
            //before: de-DE
            //after: de
            int pos = languageTag.IndexOf('-');
            if (pos >= 0)
            {
                return languageTag.Remove(pos);
            }
            return languageTag;
        }

        /// <summary>
        /// Stores the in-memory image in the layout backup storage and points ImagePath at it;
        /// without that service it returns, leaving ImagePath empty.
        /// </summary>
        private void MigrateImageToBackupSection(IViewHost3 viewHost)
        {
            ILayoutFileBackupStorage backupStorage = viewHost.GetService<ILayoutFileBackupStorage>();
            if (backupStorage == null)
                return;
            
            using (var ms = new System.IO.MemoryStream())
            {
                // The image is encoded as PNG so the stored bytes and the hash below come from the
                // same encoding.
                Image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                // GetBuffer hands back the stream's underlying array without copying; that array
                // is both hashed and stored.
                byte[] buffer = ms.GetBuffer();
                var sha1 = System.Security.Cryptography.SHA1.Create();
                // BitConverter formats the 20-byte SHA-1 hash as dash-separated hex pairs such as
                // "AB-12-..."; identical encoded images therefore get the same id.
                string id = BitConverter.ToString(sha1.ComputeHash(buffer));
                backupStorage.AddBackup(id, buffer);
                ImagePath = id;
            }
        }
    }
}
