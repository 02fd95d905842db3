/*
 * Holds the persisted settings of the Plr view and the rules for conditional visibility.
 * PlrSettings and its nested PrintSettings and DynamicSettings each fill themselves from the
 * shared PlrViewPlugin.Profiler store when constructed, can then be overlaid from a layout XML
 * node, and can be written back to either place. Registry values act as fallbacks for anything the
 * XML lacks. GlobalPlrSettings keeps design-window flags in static fields loaded once.
 * SignalOrUserCondition stores a channel id, allowed users and PropertyCondition flags, decides
 * visibility from the connected users and reads older XML layouts, while
 * SignalOrUserConditionEvaluator turns a channel sample into a three-state signal result.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml;
using qualelia.Client.Data;
using qualelia.View.Utility;
using IChannelInfo2 = qualelia.Client.Data.IChannelInfo2;


namespace qualelia.Client.View.Plr.QPanelSettings
{
    /// <summary>
    /// Surface settings of a Plr view: size, background colour or image, and auto-hide and
    /// auto-resize flags, kept as public fields that callers edit directly before saving.
    /// </summary>
    public class PlrSettings
    {
        #region Members

        public Size Size;
        public Color BackColor;
        public string BackgroundImageFile;
        public bool UseBackgroundImage;
        public bool AutoHide;
        public bool AutoResize;
        /// <summary>
        /// Stored under the key BackupBackgroundImageInLayout in both the registry and XML, not
        /// under the field's name, so existing profiles and layouts depend on that key.
        /// </summary>
        public bool SaveBackgroundImageInLayout;

        #endregion

        #region CTOR

        /// <summary>
        /// Starting from registry values means a fresh instance already reflects the last saved
        /// profile, and LoadFromXml only needs to override what a layout contains.
        /// </summary>
        public PlrSettings()
        {
            LoadFromRegistry();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Each read supplies the fallback used when the key is absent: 640×480, black background,
        /// no image file, and every flag off.
        /// </summary>
        public void LoadFromRegistry()
        {
            Profiler prof = PlrViewPlugin.Profiler;

            Size = prof.ReadProfileSize("PlrView", "Size", new Size(640, 480));

            BackColor = prof.ReadProfileColor("PlrView", "BackColor", Color.Black);
            BackgroundImageFile = prof.ReadProfileString("PlrView", "BackgroundImage", string.Empty);
            UseBackgroundImage = prof.ReadProfileBool("PlrView", "UseBackgroundImage", false);
            SaveBackgroundImageInLayout = prof.ReadProfileBool("PlrView", "BackupBackgroundImageInLayout", false);
            AutoHide = prof.ReadProfileBool("PlrView", "AutoHide", false);
            AutoResize = prof.ReadProfileBool("PlrView", "AutoResize", false);
        }

        /// <summary>
        /// Writes the same PlrView keys that LoadFromRegistry reads; the two lists must stay in
        /// step or a value reverts to its default on the next load.
        /// </summary>
        public void SaveToRegistry()
        {
            Profiler prof = PlrViewPlugin.Profiler;

            prof.WriteProfileSize("PlrView", "Size", Size);

            prof.WriteProfileColor("PlrView", "BackColor", BackColor);
            prof.WriteProfileString("PlrView", "BackgroundImage", BackgroundImageFile);
            prof.WriteProfileBool("PlrView", "UseBackgroundImage", UseBackgroundImage);
            prof.WriteProfileBool("PlrView", "BackupBackgroundImageInLayout", SaveBackgroundImageInLayout);
            prof.WriteProfileBool("PlrView", "AutoHide", AutoHide);
            prof.WriteProfileBool("PlrView", "AutoResize", AutoResize);

        }

        /// <summary>
        /// Each element falls back to the field's current value, so anything missing from the
        /// Surface node keeps what the constructor loaded from the registry.
        /// </summary>
        public void LoadFromXml(XmlElement parentNode)
        {
            XmlElement surfaceNode = parentNode["Surface"];

            Size = XmlHelper.LoadElementSize(surfaceNode, "Size", Size);

            BackColor = XmlHelper.LoadElementColor(surfaceNode, "BackColor", BackColor);
            BackgroundImageFile = XmlHelper.LoadElementString(surfaceNode, "BackgroundImage", BackgroundImageFile);
            UseBackgroundImage = XmlHelper.LoadElementBool(surfaceNode, "UseBackgroundImage", UseBackgroundImage);
            SaveBackgroundImageInLayout = XmlHelper.LoadElementBool(surfaceNode, "BackupBackgroundImageInLayout", SaveBackgroundImageInLayout);
            AutoHide = XmlHelper.LoadElementBool(surfaceNode, "AutoHide", AutoHide);
            AutoResize = XmlHelper.LoadElementBool(surfaceNode, "AutoResize", AutoResize);
        }

        /// <summary>
        /// Writes one Surface element whose child names match those LoadFromXml looks up.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("Surface");
            XmlHelper.AddElement(xmlOut, "Size", Size);
            XmlHelper.AddElement(xmlOut, "BackColor", BackColor);
            XmlHelper.AddElement(xmlOut, "BackgroundImage", BackgroundImageFile);
            XmlHelper.AddElement(xmlOut, "UseBackgroundImage", UseBackgroundImage);
            XmlHelper.AddElement(xmlOut, "BackupBackgroundImageInLayout", SaveBackgroundImageInLayout);
            XmlHelper.AddElement(xmlOut, "AutoHide", AutoHide);
            XmlHelper.AddElement(xmlOut, "AutoResize", AutoResize);
            xmlOut.WriteEndElement();

        }
        #endregion

        /// <summary>
        /// Printer colour settings for the Plr view with a single entry, the background, which is
        /// always at index 0 of printColors.
        /// </summary>
        internal class PrintSettings : PrintColorSettings
        {
            

            #region Members

            /// <summary>
            /// Registry section for print colours; each colour is keyed by its ColorPurpose name.
            /// </summary>
            private const string section = "PlrView\\Printing";

            #endregion

            #region CTOR

            public PrintSettings()
            {
                // Loading here guarantees that printColors has its entry before BackColor or
                // LoadFromXml index it.
                LoadFromRegistry();
            }

            #endregion

            #region Properties

            public Color BackColor => printColors[0].Color;

            #endregion

            #region Methods

            /// <summary>
            /// Rebuilds the list from scratch with the background colour read under the enum name
            /// of ColorPurpose.Background, white if absent, and sets the inherited defaults flag
            /// that LoadFromXml clears.
            /// </summary>
            public void LoadFromRegistry()
            {
                defaults = true;
                printColors = new List<PrintColor>(1);
                printColors.Add(new PrintColor(Plr.Properties.Resources.Background,
                    ColorPurpose.Background,
                    PlrViewPlugin.Profiler.ReadProfileColor(section, "" + ColorPurpose.Background, Color.White)));
                
            }

            /// <summary>
            /// Writes every entry in printColors, not just the background, each under its own
            /// purpose name.
            /// </summary>
            public override void SaveToRegistry()
            {
                foreach (PrintColor printColor in printColors)
                    PlrViewPlugin.Profiler.WriteProfileColor(section, "" + printColor.Purpose, printColor.Color);
            }

            /// <summary>
            /// Clears the defaults flag even if nothing is read. A null input node throws
            /// NullReferenceException from the indexer, which is caught so the registry colour
            /// stays. The fallback passed for a missing element is white, not the current colour.
            /// </summary>
            public void LoadFromXml(XmlNode xmlIn)
            {
                defaults = false;
                try
                {
                    xmlIn = xmlIn["Printing"];
                    printColors[0].Color = XmlHelper.LoadElementColor(xmlIn, "" + ColorPurpose.Background, Color.White);
                }
                catch (System.NullReferenceException)
                {
                    //use default values
                }
            }

            /// <summary>
            /// Writes the background colour inside a Printing element under the same enum-derived
            /// name that LoadFromXml reads.
            /// </summary>
            public void SaveToXml(XmlTextWriter xmlOut)
            {
                xmlOut.WriteStartElement("Printing");
                XmlHelper.AddElement(xmlOut, "" + ColorPurpose.Background, this.BackColor);
                xmlOut.WriteEndElement();
            }

            #endregion
        }

        /// <summary>
        /// PlrView Global settings that we will use to determine our runtime environment
        /// </summary>
        internal class DynamicSettings
        {
            /// <summary>
            /// Registry section for the dynamic-behaviour flags.
            /// </summary>
            private const string section= "PlrView\\Dynamic";

            #region Constructors/destructors
            /// <summary>
            /// Registry values are loaded at construction, so XML loading only overrides them.
            /// </summary>
            public DynamicSettings()
            {
                LoadFromRegistry();
            }
            #endregion
            #region Members
            private bool bAllowMovables;
            private bool bAllowVisibles;
            private bool bOnlyDisplaySelectedAdorners;
            #endregion
            #region Properties

            public bool AllowMovable { get => bAllowMovables;
                set => bAllowMovables = value; }
            public bool AllowVisible { get => bAllowVisibles;
                set => bAllowVisibles = value; }
            public bool OnlyDisplaySelectedAdorners { get => bOnlyDisplaySelectedAdorners;
                set => bOnlyDisplaySelectedAdorners = value; }

            #endregion

            #region Methods

            /// <summary>
            /// All three flags default to true when their keys are absent.
            /// </summary>
            public void LoadFromRegistry()
            {
                AllowMovable = PlrViewPlugin.Profiler.ReadProfileBool(section, "AllowMovable", true);
                AllowVisible = PlrViewPlugin.Profiler.ReadProfileBool(section, "AllowVisible", true);
                OnlyDisplaySelectedAdorners = PlrViewPlugin.Profiler.ReadProfileBool(section, "OnlyDisplaySelectedAdorners", true);
            }

            public void SaveToRegistry()
            {
                PlrViewPlugin.Profiler.WriteProfileBool(section, "AllowMovable", this.AllowMovable);
                PlrViewPlugin.Profiler.WriteProfileBool(section, "AllowVisible", this.AllowVisible);
                PlrViewPlugin.Profiler.WriteProfileBool(section, "OnlyDisplaySelectedAdorners", this.OnlyDisplaySelectedAdorners);
            }

            /// <summary>
            /// Without a Dynamic child the method returns and all flags keep their registry values;
            /// otherwise each missing element keeps its current value.
            /// </summary>
            public void LoadFromXml(XmlNode xmlIn)
            {
                xmlIn = xmlIn["Dynamic"];
                if (xmlIn == null) {
                    return;
                }
                AllowMovable = XmlHelper.LoadElementBool(xmlIn, "AllowMovable", AllowMovable);
                AllowVisible = XmlHelper.LoadElementBool(xmlIn, "AllowVisible", AllowVisible);
                OnlyDisplaySelectedAdorners = XmlHelper.LoadElementBool(xmlIn, "OnlyDisplaySelectedAdorners", OnlyDisplaySelectedAdorners);
            }

            /// <summary>
            /// Writes the three flags inside a Dynamic element, using the element names LoadFromXml
            /// expects.
            /// </summary>
            public void SaveToXml(XmlTextWriter xmlOut)
            {
                xmlOut.WriteStartElement("Dynamic");
                XmlHelper.AddElement(xmlOut, "AllowMovable", AllowMovable);
                XmlHelper.AddElement(xmlOut, "AllowVisible", AllowVisible);
                XmlHelper.AddElement(xmlOut, "OnlyDisplaySelectedAdorners", OnlyDisplaySelectedAdorners);
                xmlOut.WriteEndElement();

            }
            #endregion
        }
    }

    /// <summary>
    /// Contains global settings for the Plr design windows
    /// </summary>
    public class GlobalPlrSettings
    {
        #region Constructors
        /// <summary>
        /// A static constructor runs once, before the first use of any static member, so the flags
        /// are read from the profile on first access; LoadAutoDesignWindows is private and is
        /// called only here.
        /// </summary>
        static GlobalPlrSettings()
        {
            LoadAutoDesignWindows();
            
   
        }
        #endregion
        #region Properties
        #region Auto Hidden Design window functions
        /// <summary>
        /// Public mutable statics, shared by every user of this class in the process.
        /// </summary>
        public static bool AutoHideDesignWindows;
        public static bool ShowToolbox;
        public static bool ShowControlLibrary;
        public static bool ShowProperties;
        public static bool ShowDynamics;
        public static bool ShowSimulator;
        public static string FloatingDesignerState;
        #endregion
        #endregion
        #region Methods

        #region Load/Save to registry
        /// <summary>
        /// When no Profiler is available yet, nothing is read and every flag keeps its type default
        /// of false, unlike the registry default of true for AutoHideDesignWindows and ShowToolbox.
        /// </summary>
        private static void LoadAutoDesignWindows()
        {
            Profiler prof = PlrViewPlugin.Profiler;

            if (prof != null)
            {
                AutoHideDesignWindows = prof.ReadProfileBool("PlrView", "AutoHideDesignWindows", true);
                ShowToolbox = prof.ReadProfileBool("PlrView", "ShowToolbox", true);
                ShowControlLibrary = prof.ReadProfileBool("PlrView", "ShowControlLibrary", false);
                ShowProperties =prof.ReadProfileBool("PlrView", "ShowProperties", false);
                ShowDynamics = prof.ReadProfileBool("PlrView", "ShowDynamics", false);
                ShowSimulator = prof.ReadProfileBool("PlrView", "ShowSimulator", false);
            }
        }

        /// <summary>
        /// Writes the six flags read by LoadAutoDesignWindows under the same PlrView keys.
        /// </summary>
        public static void SaveToRegistry()
        {
            Profiler prof = PlrViewPlugin.Profiler;

            prof.WriteProfileBool("PlrView", "AutoHideDesignWindows", AutoHideDesignWindows);
            prof.WriteProfileBool("PlrView", "ShowToolbox", ShowToolbox);
            prof.WriteProfileBool("PlrView", "ShowControlLibrary", ShowControlLibrary);
            prof.WriteProfileBool("PlrView", "ShowProperties", ShowProperties);
            prof.WriteProfileBool("PlrView", "ShowDynamics", ShowDynamics);
            prof.WriteProfileBool("PlrView", "ShowSimulator", ShowSimulator);
        }
        #endregion
        #endregion            



    }

    /// <summary>
    /// Determines whether we will use some sort of condition. This condition uses a signal and/or a user permission.
    /// This function will return true when we will use the default value when we can not determine it.
    /// </summary>
    public class SignalOrUserCondition
    {
        #region Public EnDecoding
        /// <summary>
        /// Default condition: channel "unassigned", no allowed users and PropertyCondition.True, so
        /// Evaluate returns true.
        /// </summary>
        public SignalOrUserCondition() : this("unassigned", new List<UserInfo>(), PropertyCondition.True) { }

        /// <summary>
        /// Keeps the given list instance, so any later change the caller makes to that list shows
        /// up here.
        /// </summary>
        public SignalOrUserCondition(string channelId, List<UserInfo> allowedUsers, PropertyCondition condition)
        {
            this.ChannelId = channelId;
            this.AllowedUsers = allowedUsers;
            this.Condition = condition;
        }

        public string ChannelId
        {
            get; set;
        }
        public List<UserInfo> AllowedUsers
        {
            get; set;
        }
        public PropertyCondition Condition { get; set; }


        /// <summary>
        /// True unless every bit of PropertyCondition.False is set in Condition.
        /// </summary>
        public bool DefaultValue => (this.Condition & PropertyCondition.False) != PropertyCondition.False;
        /// <summary>
        /// These test single flag bits, so each stays true when its flag is combined with others;
        /// for example, User | Signal makes both true.
        /// </summary>
        public bool SignalCondition => (this.Condition & PropertyCondition.Signal) != 0;
        public bool UserCondition => (this.Condition & PropertyCondition.User) != 0;


        /// <summary>
        /// Only an exact True or False short-circuits. Any other combination is decided by the user
        /// part alone, and the signal part is not consulted here. The user check runs only when the
        /// User bit is set and surfaceAllowVisible is true; otherwise the result is true. Example:
        /// with Condition = User, no PDA user and an allowed user connected on HD, the result is
        /// true; with neither connected, it is false.
        /// </summary>
        public bool Evaluate(IUserInfoProvider userInfoProvider, bool surfaceAllowVisible)
        {
            
            switch (this.Condition)
            {
                case PropertyCondition.False:
                    return false;
                case PropertyCondition.True:
                    return true;
                default:
                    if (UserCondition && surfaceAllowVisible)
                    {
                        // With no provider there is no current user to check, so the condition
                        // counts as met.
                        if (userInfoProvider == null) return true;
                        // The PDA user is tried first; the HD user is checked only when the PDA
                        // user is absent or not allowed.
                        if (userInfoProvider.IsPdaConnected && IsUserAllowed(userInfoProvider.CurrentUserPda))
                        {
                            return true;
                        }
                        else if (userInfoProvider.IsHdConnected && IsUserAllowed(userInfoProvider.CurrentUserHd))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return true;
                    }
            }
        }

        /// <summary>
        /// Admins pass regardless of the list; other users need a UserInfo.Matches hit against at
        /// least one listed user, so an empty list admits only admins.
        /// </summary>
        protected bool IsUserAllowed(UserInfo user)
        {
            return user.IsAdmin || this.AllowedUsers.Any(u => user.Matches(u));
        }

        /// <summary>
        /// ChannelID is written only when the Signal bit is set and is empty otherwise, while
        /// SignalConditionID always carries the id; LoadFromXml reads only the latter. Users are
        /// written as two parallel tab-joined lists, so names "op1" and "op2" with types 1 and 2
        /// become "op1" tab "op2" and "1" tab "2". The condition is written as its integer value.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut,"ChannelID",this.SignalCondition ? this.ChannelId : string.Empty);
            XmlHelper.AddElement(xmlOut, "SignalConditionID", this.ChannelId);

            List<string> names = new List<string>();
            List<int> types = new List<int>();
            // A null user list produces empty strings instead of entries.
            this.AllowedUsers?.ForEach(u => names.Add(u.Name));
            this.AllowedUsers?.ForEach(u => types.Add((int) u.Type));

            XmlHelper.AddElement(xmlOut,"AllowedUsers2",names.Count == 0 ? string.Empty: string.Join("\t",names));
            XmlHelper.AddElement(xmlOut,"AllowedUserTypes2",types.Count == 0 ? string.Empty : string.Join("\t",types));
            XmlHelper.AddElement(xmlOut,"PropertyCondition", (int)Condition);
        }

        /// <summary>
        /// Rebuilds the user list from scratch. The tab-separated AllowedUsers2/AllowedUserTypes2
        /// pair is used when AllowedUsers2 exists; otherwise the older backslash-separated
        /// AllowedUsers/AllowedUserTypes pair is read. A missing PropertyCondition, read as -1,
        /// triggers conversion from the older SignalCondition/UserCondition booleans.
        /// </summary>
        public void LoadFromXml(XmlNode xmlIn)
        {

            // A null node leaves every property unchanged.
            if (xmlIn == null) return;
            ChannelId = XmlHelper.LoadElementString(xmlIn, "SignalConditionID", this.ChannelId);

            AllowedUsers = new List<UserInfo>();
            string[] names = new string[0];
            string[] types = new string[0];
            if (xmlIn["AllowedUsers2"] != null)
            {
                // An empty string would split into one empty element, so an empty list is left
                // empty.
                string namesText = XmlHelper.LoadElementString(xmlIn, "AllowedUsers2", string.Empty);
                if (namesText.Length > 0)
                {
                    names = namesText.Split('\t');
                    types = XmlHelper.LoadElementString(xmlIn, "AllowedUserTypes2", string.Empty).Split('\t');
                }
            }
            else
            {
                names = XmlHelper.LoadElementString(xmlIn, "AllowedUsers", string.Empty).Split('\\');
                types = XmlHelper.LoadElementString(xmlIn, "AllowedUserTypes", string.Empty).Split('\\');
            }
            // Names and types are paired by position; a type that does not parse as an integer
            // becomes (UserType)0.
            for (int i = 0; i < names.Length; i++)
            {
                UserType uType = (UserType)0;
                if (int.TryParse(types[i], out int typeValue))
                    uType = (UserType)typeValue;
                // Users built from XML carry only a type and a name; the third constructor
                // argument is null.
                AllowedUsers.Add(new UserInfo(uType, names[i], null));
            }
            var condition = XmlHelper.LoadElementInt(xmlIn, "PropertyCondition",-1);
            if (condition == -1)
            {
                //convert old condition to new condition
                bool SignalCondition = XmlHelper.LoadElementBool(xmlIn, "SignalCondition", false);
                bool UserCondition = XmlHelper.LoadElementBool(xmlIn, "UserCondition", false);
                // Example: SignalCondition true and UserCondition false give
                // PropertyCondition.Signal; both false give True, so the element is always on.
                if (SignalCondition && UserCondition)
                {
                    Condition = PropertyCondition.User | PropertyCondition.Signal;
                }
                else if (SignalCondition)
                {
                    Condition =PropertyCondition.Signal;
                }
                else if (UserCondition)
                {
                    Condition = PropertyCondition.User;
                }
                else //in this code path both are false, since we must have at least one condition
                {
                    Condition = PropertyCondition.True;
                }
            }
            else
            {
                Condition = (qualelia.Client.View.Plr.QPanelSettings.PropertyCondition) condition;
            }
        }

        

        #endregion

        /// <summary>
        /// Two conditions are equal when the channel id, the flags and the allowed users match,
        /// with users compared in order by UserInfo.Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is SignalOrUserCondition condition)) return false;
            if (this.ChannelId != condition.ChannelId) return false;
            if (this.Condition != condition.Condition) return false;
            if (!this.AllowedUsers.SequenceEqual(condition.AllowedUsers)) return false;
            return true;
        }

        /// <summary>
        /// Starts from 17 and mixes in, with factor 31, the channel id, the condition and each
        /// allowed user's name.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 31 + this.ChannelId.GetHashCode();
            hash = hash * 31 + this.Condition.GetHashCode();
            foreach (var user in this.AllowedUsers)
            {
                hash *= 31 + user.Name.GetHashCode();
            }

            return hash;
        }

        /// <summary>
        /// ToList gives the clone its own list, so adding or removing users on one side does not
        /// affect the other; the UserInfo objects themselves are shared.
        /// </summary>
        public SignalOrUserCondition Clone()
        {
            return new SignalOrUserCondition
            {
                AllowedUsers = this.AllowedUsers.ToList(),
                ChannelId = this.ChannelId,
                Condition = this.Condition
            };
        }
    }

    /// <summary>
    /// Evaluates a SignalOrUserCondition
    /// </summary>
    internal class SignalOrUserConditionEvaluator : IDynamicObjectChannel
    {
        #region Public Properties

        /// <summary>
        /// Bound channel whose samples decide the result; GetValueAt dereferences it, so it must be
        /// set before that call.
        /// </summary>
        public IChannelInfo2 Channel { get; set; }
        #endregion
        #region Public overrides
       public string ChannelId { get; set; }
        public bool StaticValue { get; set; }

        /// <summary>
        /// A dynamic value is needed only when StaticValue is true and a channel is bound.
        /// </summary>
        public bool NeedToEvaluateDynamicValue => StaticValue && Channel != null;

        /// <summary>
        /// Samples the channel at the advance time of its own provider, using ProviderId as an
        /// index into advanceInfos. Values above 0.5 are True and the rest are False, so 0.7 gives
        /// True and 0.5 gives False; an invalid channel, missing data or a NaN sample gives
        /// Unknown.
        /// </summary>
        public SignalResult GetValueAt(AdvanceInfo[] advanceInfos)
        {
            if (!Channel.Valid || Channel.Data == null) return SignalResult.Unknown;
            float value = Channel.Data.GetFloat(advanceInfos[Channel.ProviderId].AdvanceTime);
            if (!float.IsNaN(value))
            {
                if (value > 0.5f)
                {
                    return SignalResult.True;
                }
                else
                {
                    return SignalResult.False;
                }
            }
            else
            {
                return SignalResult.Unknown;
            }
        }
        #endregion
    }
}
