/*
 * Holds the event table's display, grouping, colour, command, acknowledgement and column options,
 * and copies them to and from XML or the plugin's profile store. The private constructor fills
 * every field with defaults; LoadFromXml and LoadFromRegistry each start from a fresh default
 * instance and overwrite only what they read, so anything absent keeps its default. Clone gives
 * each copy its own lists, rule objects and font. The Font property also builds four styled
 * variants that GetFont hands out when formatting. SaveToXml writes the same element names and
 * container layout that LoadFromXml reads, and SaveToRegistry writes the keys LoadFromRegistry
 * reads.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;
using System.Drawing;

using hdCommon;

using qualelia.View;
using qualelia.View.Utility;
using qualelia.View.EventTable.Dialogs;

namespace qualelia.View.EventTable
{
    /// <summary> Settings class for galnetro</summary>
    internal class EventTableSettings
    {
        //registry entries
        const string section = "";

        /// <summary>
        /// Stored in XML as 2 when Query and 0 for any other mode, then cast straight back from
        /// that integer on load.
        /// </summary>
        public PlayMode Mode;
        public int MaxRows;
        public int MaxQueryRows;
        /// <summary> Live channel ids </summary>
        public List<string> LiveIds;
        public bool FullLiveSubset;

        public bool AutoClearFilter;

        public bool ShowDate;
        public bool ShowShortYear;
        public bool ShowMilliseconds;

        public bool UseGrouping;
        public string GroupField;
        public string GroupSignalId;
        public bool AutoExpandGroups;

        /// <summary>
        /// Default to the Window, WindowText and ActiveBorder system colours, and are copied by
        /// value in Clone.
        /// </summary>
        public Color BackColor, ForeColor, GridColor;
        public bool CommandAll, CommandOnSelect, CommandPrecedingEvts;

        public List<ColorRule> ColorRules;
        public List<CommandRule> CommandRules;

        /// <summary>
        /// Ordered pairs of column name and width in pixels. The constructor seeds five defaults,
        /// and every loader clears them before adding what it reads.
        /// </summary>
        public List<KeyValuePair<string, int>> VisibleColumns;

        public bool AllowAck, ForceAckComment, AllowAckTextInput;
        public List<string> AckComments;

        public bool UseColumnFields;
        public bool AutoColumnsFields;
        public List<string> ColumnFieldIds;

        public UserInteractionSettings UserInteractionSettings;

        /// <summary>
        /// Every instance, including those made by Clone and both loaders, starts here, so these
        /// values are the fallbacks for anything a loader does not find.
        /// </summary>
        private EventTableSettings()
        {
            MaxRows = 100;
            MaxQueryRows = 500;
            Mode = PlayMode.Live;
            FullLiveSubset = false;
            LiveIds = new List<string>();
            AutoClearFilter = false;
            ShowDate = false;
            ShowShortYear = false;
            ShowMilliseconds = false;
            UseGrouping = false;
            GroupSignalId = String.Empty;
            AutoExpandGroups = true;
            // Assigned through the Font property rather than the field so that the bold, italic
            // and regular variants exist before GetFont can be called.
            Font = new Font("Arial", 9);
            BackColor = SystemColors.Window;
            ForeColor = SystemColors.WindowText;
            GridColor = SystemColors.ActiveBorder;
            CommandAll = true;
            CommandOnSelect = false;
            CommandPrecedingEvts = false;
            ColorRules = new List<ColorRule>();
            CommandRules = new List<CommandRule>();
            VisibleColumns = new List<KeyValuePair<string, int>>
                                 {
                                     new KeyValuePair<string, int>("Name", 60),
                                     new KeyValuePair<string, int>("Stamp", 60),
                                     new KeyValuePair<string, int>("Message", 220),
                                     new KeyValuePair<string, int>("Priority", 45),
                                     new KeyValuePair<string, int>("AckState", 30),
                                 };
            AllowAck = true;
            ForceAckComment = false;
            AllowAckTextInput = true;
            AckComments = new List<string>();
            UseColumnFields = false;
            AutoColumnsFields = false;
            ColumnFieldIds = new List<string>();

            // Built from the plugin's shared Profiler; Clone replaces this instance and
            // LoadFromXml fills it in place.
            UserInteractionSettings = new UserInteractionSettings(EventTablePlugin.Profiler);
        }

        /// <summary> Clone settings </summary>
        public EventTableSettings Clone()
        {
            // Starts from defaults, so the lists below are new and empty, except VisibleColumns,
            // which holds the five seeded columns.
            var s = new EventTableSettings();
            s.Mode = Mode;
            s.MaxRows = MaxRows;
            s.MaxQueryRows = MaxQueryRows;
            // Copies the ids into the clone's own list, so adding to or removing from one settings
            // object's list leaves the other's unchanged.
            s.LiveIds.AddRange(LiveIds);
            s.FullLiveSubset = FullLiveSubset;
            s.AutoClearFilter = AutoClearFilter;
            s.ShowDate = ShowDate;
            s.ShowShortYear = ShowShortYear;
            s.ShowMilliseconds = ShowMilliseconds;
            s.UseGrouping = UseGrouping;
            s.GroupField = GroupField;
            s.GroupSignalId = GroupSignalId;
            s.AutoExpandGroups = AutoExpandGroups;
            // Goes through the Font setter, so the clone gets its own copy of the font plus
            // freshly built styled variants.
            s.Font = font;
            s.BackColor = BackColor;
            s.ForeColor = ForeColor;
            s.GridColor = GridColor;
            s.CommandAll = CommandAll;
            s.CommandOnSelect = CommandOnSelect;
            s.CommandPrecedingEvts = CommandPrecedingEvts;
            // Each rule is cloned rather than shared, so editing a rule in a dialog's copy does
            // not change the original.
            ColorRules.ForEach(r => s.ColorRules.Add(r.Clone()));
            CommandRules.ForEach(r => s.CommandRules.Add(r.Clone()));
            // Clearing first is required: without it the clone would hold the five default columns
            // followed by the copied ones.
            s.VisibleColumns.Clear();
            s.VisibleColumns.AddRange(VisibleColumns);
            s.AllowAck = AllowAck;
            s.ForceAckComment = ForceAckComment;
            s.AllowAckTextInput = AllowAckTextInput;
            s.AckComments.AddRange(AckComments);
            s.UseColumnFields = UseColumnFields;
            s.AutoColumnsFields = AutoColumnsFields;
            s.ColumnFieldIds.AddRange(ColumnFieldIds);
            
            // Overwrites the UserInteractionSettings the constructor created with a clone of this
            // object's own.
            s.UserInteractionSettings = UserInteractionSettings.Clone();

            return s;
        }

        /// <summary> Current font </summary>
        public Font Font
        {
            get
            {
                return font;
            }
            set
            {
                // Keeps a private copy of the caller's font and rebuilds all four variants from
                // it; a null value throws NullReferenceException here.
                font = (Font)value.Clone();
                fontBold = new Font(font, FontStyle.Bold);
                fontItalic = new Font(font, FontStyle.Italic);
                fontRegular = new Font(font, FontStyle.Regular);
                fontBoldItalic = new Font(font, FontStyle.Bold | FontStyle.Italic);
            }
        }

        /// <summary> Gets font for formatting </summary>
        public Font GetFont(bool bold, bool italic)
        {
            // For example, bold true and italic false returns fontBold, and both false returns
            // fontRegular.
            if (bold && italic) return fontBoldItalic;
            else if (bold) return fontBold;
            else if (italic) return fontItalic;
            else return fontRegular;
        }

        /// <summary>
        /// Written only by the Font setter, so the four variants always match the current base
        /// font.
        /// </summary>
        private Font font, fontRegular, fontBold, fontItalic, fontBoldItalic;

        /// <summary> Loads settings from xml </summary>
        public static EventTableSettings LoadFromXml(XmlNode xmlIn)
        {
            var s = new EventTableSettings();
            // A null node yields plain defaults, and UserInteractionSettings is not loaded.
            if (xmlIn == null) return s;

            s.MaxRows = XmlHelper.LoadElementInt(xmlIn, "MaxRows", 100);
            s.MaxQueryRows = XmlHelper.LoadElementInt(xmlIn, "MaxQueryRows", 500);
            s.CommandAll = XmlHelper.LoadElementBool(xmlIn, "CommandAll", true);
            s.CommandOnSelect = XmlHelper.LoadElementBool(xmlIn, "CommandOnSelect", false);
            s.CommandPrecedingEvts = XmlHelper.LoadElementBool(xmlIn, "CommandPrevious", false);
            s.FullLiveSubset = XmlHelper.LoadElementBool(xmlIn, "FullLiveSubset", false);
            // Any integer stored under Mode is cast to PlayMode without a range check.
            s.Mode = (PlayMode)XmlHelper.LoadElementInt(xmlIn, "Mode", (int)PlayMode.Live);
            s.AutoClearFilter = XmlHelper.LoadElementBool(xmlIn, "AutoClearFilter", false);
            
            // From here on the fallback passed in is the constructor's value held in the fresh
            // instance, so defaults live in one place.
            s.ShowDate = XmlHelper.LoadElementBool(xmlIn, "ShowDate", s.ShowDate);
            s.ShowShortYear = XmlHelper.LoadElementBool(xmlIn, "ShowShortYear", s.ShowShortYear);
            s.ShowMilliseconds = XmlHelper.LoadElementBool(xmlIn, "ShowMilliseconds", s.ShowMilliseconds);
            s.UseGrouping = XmlHelper.LoadElementBool(xmlIn, "UseGrouping", s.UseGrouping);
            s.GroupField = XmlHelper.LoadElementString(xmlIn, "GroupField", s.GroupField);
            s.GroupSignalId = XmlHelper.LoadElementString(xmlIn, "GroupSignalId", s.GroupSignalId);
            s.AutoExpandGroups = XmlHelper.LoadElementBool(xmlIn, "AutoExpandGroups", s.AutoExpandGroups);
            // The fallback is the constructor's Arial 9, and the result passes through the setter,
            // which rebuilds the styled fonts.
            s.Font = XmlHelper.LoadElementFont(xmlIn, "Font", s.font);
            s.BackColor = XmlHelper.LoadElementColor(xmlIn, "Back", s.BackColor);
            s.ForeColor = XmlHelper.LoadElementColor(xmlIn, "Fore", s.ForeColor);
            s.GridColor = XmlHelper.LoadElementColor(xmlIn, "Grid", s.GridColor);

            // Ids are appended in document order; with no Live element the list stays empty.
            foreach (XmlNode chan in xmlIn.SelectNodes("child::Live/child::ChannelId"))
            {
                s.LiveIds.Add(chan.InnerText);
            }
            foreach (XmlNode rule in xmlIn.SelectNodes("child::RowStyles/child::*"))
            {
                s.ColorRules.Add(ColorRule.LoadFromXml(rule, false));
            }
            foreach (XmlNode command in xmlIn.SelectNodes("child::Commands/child::*"))
            {
                s.CommandRules.Add(CommandRule.LoadFromXml(command, false));
            }
            //load columns
            s.VisibleColumns.Clear();
            // VisibleColumns was cleared just above, so a document without a Columns element loads
            // with no visible columns rather than the five defaults.
            foreach (XmlNode col in xmlIn.SelectNodes("child::Columns/child::*"))
            {
                // SaveToXml writes a Name attribute; when it is missing the element's own name is
                // used, so <Priority>45</Priority> becomes ("Priority", 45).
                var name = (col.Attributes["Name"]?.InnerText) ?? (col.Name);
                // Maps the column name "Ack" to "AckState", the name the default column list uses.
                if (name == "Ack") name = "AckState";
                // Text that is not an integer gives width 60; for example, an empty element
                // becomes ("Name", 60).
                if (!Int32.TryParse(col.InnerText, out var width)) width = 60;

                s.VisibleColumns.Add(new KeyValuePair<string, int>(name, width));
            }

            s.AllowAck = XmlHelper.LoadElementBool(xmlIn, "AllowAck", s.AllowAck);
            s.ForceAckComment = XmlHelper.LoadElementBool(xmlIn, "ForceAckComment", s.ForceAckComment);
            s.AllowAckTextInput = XmlHelper.LoadElementBool(xmlIn, "AllowAckTextInput", s.AllowAckTextInput);

            foreach (XmlNode comment in xmlIn.SelectNodes("child::AckComments/child::*"))
            {
                s.AckComments.Add(comment.InnerText);
            }
            s.UseColumnFields = XmlHelper.LoadElementBool(xmlIn, "UseColumnFields", s.UseColumnFields);
            s.AutoColumnsFields = XmlHelper.LoadElementBool(xmlIn, "AutoColumnsFields", s.AutoColumnsFields);
            foreach (XmlNode field in xmlIn.SelectNodes("child::ColumnFieldIds/child::*"))
            {
                s.ColumnFieldIds.Add(field.InnerText);
            }

            // Lets UserInteractionSettings read its own elements from the same node.
            s.UserInteractionSettings.LoadFromXml(xmlIn);
            return s;
        }

        /// <summary> Saves settings to xml </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            // Only Query keeps a distinct value; every other mode is saved as 0 and reloads as
            // whatever PlayMode 0 is.
            XmlHelper.AddElement(xmlOut, "Mode", (Mode == PlayMode.Query) ? 2 : 0);
            XmlHelper.AddElement(xmlOut, "FullLiveSubset", FullLiveSubset);
            XmlHelper.AddElement(xmlOut, "CommandAll", CommandAll);
            XmlHelper.AddElement(xmlOut, "CommandOnSelect", CommandOnSelect);
            XmlHelper.AddElement(xmlOut, "CommandPrevious", CommandPrecedingEvts);
            XmlHelper.AddElement(xmlOut, "MaxRows", MaxRows);
            XmlHelper.AddElement(xmlOut, "MaxQueryRows", MaxQueryRows);
            XmlHelper.AddElement(xmlOut, "AutoClearFilter", AutoClearFilter);

            XmlHelper.AddElement(xmlOut, "ShowDate", ShowDate);
            XmlHelper.AddElement(xmlOut, "ShowShortYear", ShowShortYear);
            XmlHelper.AddElement(xmlOut, "ShowMilliseconds", ShowMilliseconds);
            XmlHelper.AddElement(xmlOut, "UseGrouping", UseGrouping);
            XmlHelper.AddElement(xmlOut, "GroupField", GroupField);
            XmlHelper.AddElement(xmlOut, "GroupSignalId", GroupSignalId);
            XmlHelper.AddElement(xmlOut, "AutoExpandGroups", AutoExpandGroups);
            // Writes the private copy held by the settings, not any font the caller passed in.
            XmlHelper.AddElement(xmlOut, "Font", font);
            XmlHelper.AddElement(xmlOut, "Back", BackColor);
            XmlHelper.AddElement(xmlOut, "Fore", ForeColor);
            XmlHelper.AddElement(xmlOut, "Grid", GridColor);

            // Each list goes inside a container element whose name matches the child path
            // LoadFromXml selects, such as Live/ChannelId.
            xmlOut.WriteStartElement("Live");
            LiveIds.ForEach(id => XmlHelper.AddElement(xmlOut, "ChannelId", id));
            xmlOut.WriteEndElement();
            // Each column becomes <Column Name="...">width</Column>, which the loader reads
            // through the Name attribute branch.
            xmlOut.WriteStartElement("Columns");
            foreach (KeyValuePair<string, int> c in VisibleColumns)
            {
                xmlOut.WriteStartElement("Column");
                xmlOut.WriteAttributeString("Name", c.Key);
                xmlOut.WriteString(c.Value.ToString());
                xmlOut.WriteEndElement();
            }
            xmlOut.WriteEndElement();
            xmlOut.WriteStartElement("RowStyles");
            // Rules are written with true and read back with false, using the flag each rule class
            // takes in its own load and save methods.
            ColorRules.ForEach(r => r.SaveToXml(xmlOut, true));
            xmlOut.WriteEndElement();
            xmlOut.WriteStartElement("Commands");
            CommandRules.ForEach(r => r.SaveToXml(xmlOut, true));
            xmlOut.WriteEndElement();

            XmlHelper.AddElement(xmlOut, "AllowAck", AllowAck);
            XmlHelper.AddElement(xmlOut, "ForceAckComment", ForceAckComment);
            XmlHelper.AddElement(xmlOut, "AllowAckTextInput", AllowAckTextInput);

            xmlOut.WriteStartElement("AckComments");
            AckComments.ForEach(c => XmlHelper.AddElement(xmlOut, "Comment", c));
            xmlOut.WriteEndElement();

            XmlHelper.AddElement(xmlOut, "UseColumnFields", UseColumnFields);
            XmlHelper.AddElement(xmlOut, "AutoColumnsFields", AutoColumnsFields);

            xmlOut.WriteStartElement("ColumnFieldIds");
            ColumnFieldIds.ForEach(f => XmlHelper.AddElement(xmlOut, "Field", f));
            xmlOut.WriteEndElement();

            // Written last into the same parent element, matching the call LoadFromXml makes on
            // the same node.
            UserInteractionSettings.SaveToXml(xmlOut);
        }

        /// <summary> Loads settings from registry </summary>
        public static EventTableSettings LoadFromRegistry()
        {
            var p = EventTablePlugin.Profiler;
            var s = new EventTableSettings();
            // Each read passes the fresh instance's default as the fallback, and the font result
            // goes through the setter to rebuild its variants.
            s.Font = p.ReadProfileFont(section, "font", s.font);
            s.ForeColor = p.ReadProfileColor(section, "foreColor", s.ForeColor);
            s.BackColor = p.ReadProfileColor(section, "backColor", s.BackColor);
            s.GridColor = p.ReadProfileColor(section, "gridColor", s.GridColor);
            s.MaxRows = p.ReadProfileInt(section, "maxRows", 100);
            s.MaxQueryRows = p.ReadProfileInt(section, "maxQueryRows", 500);
            s.CommandAll = p.ReadProfileBool(section, "commandAll", true);
            s.CommandOnSelect = p.ReadProfileBool(section, "commandOnSelect", false);
            s.CommandPrecedingEvts = p.ReadProfileBool(section, "commandPrevious", false);
            s.FullLiveSubset = p.ReadProfileBool(section, "fullLiveSubset", false);
            s.AutoClearFilter = p.ReadProfileBool(section, "AutoClearFilter", false);

            // Unlike the constructor and LoadFromXml, an absent key here turns both ShowDate and
            // ShowShortYear on.
            s.ShowDate = p.ReadProfileBool(section, "ShowDate", true);
            s.ShowShortYear = p.ReadProfileBool(section, "ShowShortYear", true);
            s.ShowMilliseconds = p.ReadProfileBool(section, "showMilliseconds", false);
            s.UseGrouping = p.ReadProfileBool(section, "UseGrouping", false);
            s.GroupField = p.ReadProfileString(section, "GroupField", String.Empty);
            s.GroupSignalId = p.ReadProfileString(section, "GroupSignalId", String.Empty);
            s.AutoExpandGroups = p.ReadProfileBool(section, "AutoExpandGroups", true);

            // A null fallback tells a missing key apart from a stored value; when the key is
            // missing, the five constructor columns are kept.
            var snap = p.ReadProfileString(section, "columns", null);
            if (snap != null)
            {
                // Any exception while parsing stops the loop but keeps the columns already added;
                // an empty stored string throws on Substring with a negative length and leaves the
                // list empty.
                try
                {
                    s.VisibleColumns.Clear();
                    // Entries are split on '-', and each one's last four characters are its width:
                    // "Name0060-Message0220" gives ("Name", 60) and ("Message", 220).
                    foreach (string c in snap.Split('-'))
                    {
                        s.VisibleColumns.Add(new KeyValuePair<string, int>(
                        c.Substring(0, c.Length - 4),
                        Int32.Parse(c.Substring(c.Length - 4 ,4))));
                    }
                }
                catch { }
            }

            // The registry form stores only the three ack flags; the ack comments and the other
            // lists are kept only in the XML form.
            s.AllowAck = p.ReadProfileBool(section, "AllowAck", true);
            s.ForceAckComment = p.ReadProfileBool(section, "ForceAckComment", false);
            s.AllowAckTextInput = p.ReadProfileBool(section, "AllowAckTextInput", true);

            s.UseColumnFields = p.ReadProfileBool(section, "UseColumnFields", false);
            s.AutoColumnsFields = p.ReadProfileBool(section, "AutoColumnsFields", false);

            return s;
        }

        /// <summary> Saves settings to the registry </summary>
        public void SaveToRegistry()
        {
            // Writes the same keys LoadFromRegistry reads, including the lowercase
            // "commandPrevious" and "showMilliseconds".
            var p = EventTablePlugin.Profiler;
            p.WriteProfileFont(section, "font", font);
            p.WriteProfileColor(section, "foreColor", ForeColor);
            p.WriteProfileColor(section, "backColor", BackColor);
            p.WriteProfileColor(section, "gridColor", GridColor);
            p.WriteProfileInt(section, "maxRows", MaxRows);
            p.WriteProfileInt(section, "maxQueryRows", MaxQueryRows);
            p.WriteProfileBool(section, "commandAll", CommandAll);
            p.WriteProfileBool(section, "commandOnSelect", CommandOnSelect);
            p.WriteProfileBool(section, "commandPrevious", CommandPrecedingEvts);
            p.WriteProfileBool(section, "fullLiveSubset", FullLiveSubset);
            p.WriteProfileBool(section, "AutoClearFilter", AutoClearFilter);
            p.WriteProfileBool(section, "ShowDate", ShowDate);
            p.WriteProfileBool(section, "ShowShortYear", ShowShortYear);
            p.WriteProfileBool(section, "showMilliseconds", ShowMilliseconds);
            p.WriteProfileBool(section, "UseGrouping", UseGrouping);
            p.WriteProfileString(section, "GroupField", GroupField);
            p.WriteProfileString(section, "GroupSignalId", GroupSignalId);
            p.WriteProfileBool(section, "AutoExpandGroups", AutoExpandGroups);

            // Packs the columns into one string in the format LoadFromRegistry splits apart.
            string snap = String.Empty;
            foreach (KeyValuePair<string, int> c in VisibleColumns)
            {
                // Widths are zero-padded to four digits, so ("Message", 220) appends
                // "Message0220-".
                snap += c.Key + c.Value.ToString("0000") + "-";
            }
            // Drops the trailing '-' from the last entry; with no columns the empty string is
            // stored as it is.
            if (snap.Length > 0) snap = snap.Remove(snap.Length - 1);
            p.WriteProfileString(section, "columns", snap);

            p.WriteProfileBool(section, "AllowAck", AllowAck);
            p.WriteProfileBool(section, "ForceAckComment", ForceAckComment);
            p.WriteProfileBool(section, "AllowAckTextInput", AllowAckTextInput);

            // Only the two column field flags are stored here, not the ColumnFieldIds list itself.
            p.WriteProfileBool(section, "UseColumnFields", UseColumnFields);
            p.WriteProfileBool(section, "AutoColumnsFields", AutoColumnsFields);
        }
    }
}
