/*
 * Holds all marker definitions of one FFT view, a list of static definitions plus one interactive
 * definition, together with shared display options such as bold flags, dash styles per line kind
 * and label and harmonic visibility. A new instance first applies defaults and then overwrites the
 * display options and the interactive harmonic and sideband settings from the profile store.
 * LoadFromXml and Clone therefore both start from those profile values before applying their own.
 * SaveToRegistry writes only display options and interactive harmonic settings, while SaveToXml
 * also writes every definition and both enable flags. The list properties each build a fresh list
 * and differ in which definitions they include and where the interactive one goes.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Xml;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    /// <summary>
    /// keeps track of all markers and their settings
    /// </summary>
    public class MarkerSettings : MainRegistrySettings
    {
        /// <summary>
        /// Name of both the profile section and the XML element that wrap these settings.
        /// </summary>
        private const string section = "Markers";

        /// <summary>
        /// Static definitions in stored order; each entry's Active flag decides whether the
        /// filtered list properties below include it.
        /// </summary>
        public List<MarkerDefinition> StaticMarkerDefinitions;
        public MarkerDefinition InteractiveMarkerDefinition;
        /// <summary>
        /// Together with StaticMarkersEnabled, this flag affects only
        /// AllCurrentEnabledMarkerDefintions; the other list properties ignore both flags.
        /// </summary>
        public bool InteractiveMarkerEnabled;
        public bool StaticMarkersEnabled;
        public bool BoldFundamental;
        public bool BoldHarmonics;
        public bool BoldSidebands;
        public DashStyle DashStyleFundamental;
        public DashStyle DashStyleHarmonics;
        public DashStyle DashStyleSidebands;

        public bool ShowHarmonicLabels;
        public bool ShowMarkerLabel;
        public bool ShowHarmonicLabelsInteractive;
        public bool ShowHarmonicsInteractive;
        public bool ShowSidebandsInteractive;
        public bool ShowMarkerLabelInteractive;
        public bool ConnectMarkerDots;
        public bool HideMarkerDots;
        /// <summary>
        /// Copied by Clone and reset to 1 by LoadFromRegistry, but written to neither the profile
        /// store nor XML.
        /// </summary>
        public double MarkerFactorManualMovement;
        public bool EnableCollapsedMarkers;
        public bool EnableFactoredLabeling;
        /// <summary>
        /// Reset to false on each registry load and never persisted, so a new or cloned instance
        /// always starts with it false.
        /// </summary>
        public bool HideTemporarily;

        public MarkerSettings(FFTView.ViewMode mode)
            : base(mode)
        {
            // The defaults set here serve as fallbacks for LoadFromRegistry, which passes each
            // current value to the profile reader as its default; they must therefore be set
            // before that call.
            StaticMarkerDefinitions = new List<MarkerDefinition>();
            InteractiveMarkerDefinition = new MarkerDefinition();
            InteractiveMarkerDefinition.Factor = 1;
            InteractiveMarkerDefinition.Active = true;
			// The interactive marker starts active, with factor 1, a frequency built from 1, and
			// both units in ticks.
			InteractiveMarkerDefinition.Freq = new DynValueSettings(1);
			InteractiveMarkerDefinition.OrderUnit = OrderUnit.TickUnit;
            InteractiveMarkerDefinition.SidebandUnit = OrderUnit.TickUnit;
            EnableCollapsedMarkers = false;

            ShowHarmonicLabelsInteractive = true;
            ShowHarmonicsInteractive = true;
            ShowSidebandsInteractive = true;
            ShowMarkerLabel = true;
            ShowMarkerLabelInteractive = true;

            DashStyleFundamental = DashStyle.Solid;
            DashStyleHarmonics = DashStyle.Dash;
            DashStyleSidebands = DashStyle.Dot;
            LoadFromRegistry();
        }

        private void LoadFromRegistry()
        {
            // These values are fixed rather than read: each load enables the interactive marker,
            // disables static markers and empties the static list.
            InteractiveMarkerEnabled = true;
            StaticMarkersEnabled = false;
            StaticMarkerDefinitions.Clear();
            MarkerFactorManualMovement = 1;
            HideTemporarily = false;
            // ShowHarmonicLabels, ConnectMarkerDots, HideMarkerDots and EnableFactoredLabeling get
            // no constructor value, so their fallback is false.
            ShowHarmonicLabels = Profiler.ReadProfileBool(section, "showBaseLabels", ShowHarmonicLabels);
            ConnectMarkerDots = Profiler.ReadProfileBool(section, "connectMarkerDots", ConnectMarkerDots);
            HideMarkerDots = Profiler.ReadProfileBool(section, "hideMarkerDots", HideMarkerDots);
            EnableCollapsedMarkers = Profiler.ReadProfileBool(section, "enableCollapsedMarkers", EnableCollapsedMarkers);
            EnableFactoredLabeling = Profiler.ReadProfileBool(section, "enableFactoredLabeling", EnableFactoredLabeling);

            ShowHarmonicLabelsInteractive = Profiler.ReadProfileBool(section, "ShowHarmonicLabelsInteractive", ShowHarmonicLabelsInteractive);
            ShowHarmonicsInteractive = Profiler.ReadProfileBool(section, "ShowHarmonicsInteractive", ShowHarmonicsInteractive);
            ShowSidebandsInteractive = Profiler.ReadProfileBool(section, "ShowSidebandsInteractive", ShowSidebandsInteractive);
            ShowMarkerLabel = Profiler.ReadProfileBool(section, "ShowMarkerLabel", ShowMarkerLabel);
            ShowMarkerLabelInteractive = Profiler.ReadProfileBool(section, "ShowMarkerLabelInteractive", ShowMarkerLabelInteractive);

            InteractiveMarkerDefinition.HarmonicBelow = Profiler.ReadProfileInt(section, "harmonicBelow", InteractiveMarkerDefinition.HarmonicBelow);
            InteractiveMarkerDefinition.HarmonicAbove = Profiler.ReadProfileInt(section, "harmonicAbove", InteractiveMarkerDefinition.HarmonicAbove);
            InteractiveMarkerDefinition.SidebandCount = Profiler.ReadProfileInt(section, "sidebandCount", InteractiveMarkerDefinition.SidebandCount);
            // The mode is stored as its integer value and cast back, so the numeric values of the
            // enum are what the profile holds; the same holds for the dash styles below.
            InteractiveMarkerDefinition.Mode = (MarkerHarmonicsMode) Profiler.ReadProfileInt(section, "markerHarmonicsMode", (int)InteractiveMarkerDefinition.Mode);
            // The sideband offset's channel is cleared, and only its default value comes from the
            // profile, with 1.0 passed as the fallback.
            InteractiveMarkerDefinition.SidebandOffset.ChannelId = null;
            InteractiveMarkerDefinition.SidebandOffset.DefaultValue = Profiler.ReadProfileDouble(section, "sidebandOffset", 1.0);
            BoldFundamental = Profiler.ReadProfileBool(section, "BoldFundamental", BoldFundamental);
            BoldHarmonics = Profiler.ReadProfileBool(section, "BoldHarmonics", BoldHarmonics);
            BoldSidebands = Profiler.ReadProfileBool(section, "BoldSidebands", BoldSidebands);
            DashStyleFundamental = (DashStyle)Profiler.ReadProfileInt(section, "DashStyleFundamental", (int)DashStyleFundamental);
            DashStyleHarmonics = (DashStyle)Profiler.ReadProfileInt(section, "DashStyleHarmonics", (int)DashStyleHarmonics);
            DashStyleSidebands = (DashStyle)Profiler.ReadProfileInt(section, "DashStyleSidebands", (int)DashStyleSidebands);

            // The interactive marker's color is not part of these keys; it is taken from the
            // resource settings for this view mode.
            ResourceSettings RS = ResourceSettings.LoadFromRegistry(this.Mode, false);
            InteractiveMarkerDefinition.Color = RS.markerColor;
        }

        /// <summary>
        /// Writes the same keys that LoadFromRegistry reads. The static definitions, the two enable
        /// flags and the interactive marker's frequency and color are not written here.
        /// </summary>
        public void SaveToRegistry()
        {
            Profiler.WriteProfileBool(section, "showBaseLabels", ShowHarmonicLabels);
            Profiler.WriteProfileBool(section, "connectMarkerDots", ConnectMarkerDots);
            Profiler.WriteProfileBool(section, "hideMarkerDots", HideMarkerDots);
            Profiler.WriteProfileBool(section, "enableCollapsedMarkers", EnableCollapsedMarkers);
            Profiler.WriteProfileBool(section, "enableFactoredLabeling", EnableFactoredLabeling);
            Profiler.WriteProfileBool(section, "ShowHarmonicLabelsInteractive", ShowHarmonicLabelsInteractive);
            Profiler.WriteProfileBool(section, "ShowHarmonicsInteractive", ShowHarmonicsInteractive);
            Profiler.WriteProfileBool(section, "ShowSidebandsInteractive", ShowSidebandsInteractive);
            Profiler.WriteProfileBool(section, "ShowMarkerLabel", ShowMarkerLabel);
            Profiler.WriteProfileBool(section, "ShowMarkerLabelInteractive", ShowMarkerLabelInteractive);

            Profiler.WriteProfileInt(section, "harmonicBelow", InteractiveMarkerDefinition.HarmonicBelow);
            Profiler.WriteProfileInt(section, "harmonicAbove", InteractiveMarkerDefinition.HarmonicAbove);
            Profiler.WriteProfileInt(section, "sidebandCount", InteractiveMarkerDefinition.SidebandCount);
            Profiler.WriteProfileInt(section, "markerHarmonicsMode", (int)InteractiveMarkerDefinition.Mode);
            Profiler.WriteProfileDouble(section, "sidebandOffset", InteractiveMarkerDefinition.SidebandOffset.DefaultValue);
            Profiler.WriteProfileBool(section, "BoldFundamental", BoldFundamental);
            Profiler.WriteProfileBool(section, "BoldHarmonics", BoldHarmonics);
            Profiler.WriteProfileBool(section, "BoldSidebands", BoldSidebands);
            Profiler.WriteProfileInt(section, "DashStyleFundamental", (int)DashStyleFundamental);
            Profiler.WriteProfileInt(section, "DashStyleHarmonics", (int)DashStyleHarmonics);
            Profiler.WriteProfileInt(section, "DashStyleSidebands", (int)DashStyleSidebands);
        }

        /// <summary>
        /// Builds a new list on each call, in StaticMarkerDefinitions order, with only Active
        /// entries and without regard to StaticMarkersEnabled.
        /// </summary>
        public List<MarkerDefinition> ActiveStaticMarkerDefinitions
        {
            get
            {
                var result = new List<MarkerDefinition>();
                foreach (var md in this.StaticMarkerDefinitions)
                {
                    if (md.Active)
                        result.Add(md);
                }
                return result;
            }
        }

        public List<MarkerDefinition> AllCurrentMarkerDefinitions
        {
            get
            {
                // ActiveStaticMarkerDefinitions returns a fresh list, so the insert below does not
                // change StaticMarkerDefinitions.
                var result = ActiveStaticMarkerDefinitions;
                // The interactive definition goes first when active: two active statics A and B
                // give [interactive, A, B].
                if (this.InteractiveMarkerDefinition.Active)
                    result.Insert(0, this.InteractiveMarkerDefinition);
                return result;
            }
        }

        /// <summary>
        /// Includes every definition regardless of Active or the enable flags, with the interactive
        /// one appended last rather than first.
        /// </summary>
        public List<MarkerDefinition> AllMarkerDefinitions
        {
            get
            {
                return new List<MarkerDefinition>(StaticMarkerDefinitions) { InteractiveMarkerDefinition };
            }
        }

        /// <summary>
        /// Uses the same order as AllCurrentMarkerDefinitions, but each group also needs its enable
        /// flag. With InteractiveMarkerEnabled false and statics enabled, active A and B give [A,
        /// B].
        /// </summary>
        public List<MarkerDefinition> AllCurrentEnabledMarkerDefintions
        {
            get
            {
                var result = new List<MarkerDefinition>();
                if (this.InteractiveMarkerDefinition.Active && InteractiveMarkerEnabled)
                    result.Add(this.InteractiveMarkerDefinition);
                if (StaticMarkersEnabled)
                {
                    foreach (var md in this.StaticMarkerDefinitions)
                    {
                        if (md.Active)
                            result.Add(md);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Checks the interactive definition first, then returns the first static match, and
        /// returns null when no id matches.
        /// </summary>
        public MarkerDefinition GetMarkerDefinitionWithId(Guid id)
        {
            if (InteractiveMarkerDefinition.Id == id)
                return InteractiveMarkerDefinition;
            foreach (var md in StaticMarkerDefinitions)
            {
                if (md.Id == id)
                    return md;
            }
            return null;
        }

        /// <summary>
        /// The new instance already holds the registry values; when there is no Markers child,
        /// those are returned unchanged.
        /// </summary>
        public static MarkerSettings LoadFromXml(FFTView.ViewMode mode, XmlNode node)
        {
            var ms = new MarkerSettings(mode);
            node = node[section];
            if (node != null)
            {
                ms.StaticMarkerDefinitions.Clear();
                List<Guid> currentIds = new List<Guid>();
                // Ids of currentMarkerDefinitionId children that parse as GUIDs are collected, and
                // entries that fail to parse are skipped.
                foreach (XmlNode idNode in node.SelectNodes("child::currentMarkerDefinitionId"))
                {
                    string idString = idNode.Value;
                    Guid parsedVal = Guid.Empty;
                    if (Guid.TryParse(idString, out parsedVal))
                        currentIds.Add(parsedVal);
                }
                XmlNode staticMarkerNode = node.SelectSingleNode("child::StaticMarkers");
                if (staticMarkerNode != null)
                {
                    // Each MarkerDefinition child becomes a static definition, in document order.
                    foreach (XmlNode staticNode in staticMarkerNode.SelectNodes("child::MarkerDefinition"))
                        ms.StaticMarkerDefinitions.Add(MarkerDefinition.LoadFromXml(staticNode));
                }

                XmlNode interactiveMarkerNode = node.SelectSingleNode("child::InteractiveMarker");
                if (interactiveMarkerNode != null)
                {
                    var inodeList = interactiveMarkerNode.SelectNodes("child::MarkerDefinition");
                    // Only the first MarkerDefinition child is used. With none, the constructor's
                    // interactive definition stays, and its Name is cleared in both cases.
                    if (inodeList.Count > 0)
                        ms.InteractiveMarkerDefinition = MarkerDefinition.LoadFromXml(inodeList[0]);
                    ms.InteractiveMarkerDefinition.Name = string.Empty;
                }

                ms.ShowHarmonicLabels = XmlHelper.LoadElementBool(node, "showBaseLabels", ms.ShowHarmonicLabels);
                // Unlike the registry load, missing XML elements here fall back to fixed defaults
                // instead of the registry values; only showBaseLabels keeps the registry value as
                // its fallback.
                ms.ConnectMarkerDots = XmlHelper.LoadElementBool(node, "connectMarkerDots", false);
                ms.HideMarkerDots = XmlHelper.LoadElementBool(node, "hideMarkerDots", false);
                ms.EnableCollapsedMarkers = XmlHelper.LoadElementBool(node, "enableCollapsedMarkers", false);
                ms.EnableFactoredLabeling = XmlHelper.LoadElementBool(node, "enableFactoredLabeling", false);

                ms.InteractiveMarkerEnabled = XmlHelper.LoadElementBool(node, "interactiveMarkerEnabled", true);
                ms.StaticMarkersEnabled = XmlHelper.LoadElementBool(node, "staticMarkersEnabled", false);

                ms.ShowHarmonicLabelsInteractive = XmlHelper.LoadElementBool(node, "ShowHarmonicLabelsInteractive", true);
                ms.ShowHarmonicsInteractive = XmlHelper.LoadElementBool(node, "ShowHarmonicsInteractive", true);
                ms.ShowSidebandsInteractive = XmlHelper.LoadElementBool(node, "ShowSidebandsInteractive", true);
                ms.ShowMarkerLabel = XmlHelper.LoadElementBool(node, "ShowMarkerLabel", true);
                ms.ShowMarkerLabelInteractive = XmlHelper.LoadElementBool(node, "ShowMarkerLabelInteractive", true);
                ms.BoldFundamental = XmlHelper.LoadElementBool(node, "BoldFundamental", false);
                ms.BoldHarmonics = XmlHelper.LoadElementBool(node, "BoldHarmonics", false);
                ms.BoldSidebands = XmlHelper.LoadElementBool(node, "BoldSidebands", false);
                ms.DashStyleFundamental = (DashStyle)XmlHelper.LoadElementInt(node, "DashStyleFundamental", (int)DashStyle.Solid);
                ms.DashStyleHarmonics = (DashStyle)XmlHelper.LoadElementInt(node, "DashStyleHarmonics", (int)DashStyle.Dash);
                ms.DashStyleSidebands = (DashStyle)XmlHelper.LoadElementInt(node, "DashStyleSidebands", (int)DashStyle.Solid);

                // SaveToXml always writes versionWithMarkerDefinitions as true, so this block runs
                // only for XML without that flag set.
                if (!XmlHelper.LoadElementBool(node, "versionWithMarkerDefinitions", false))
                {
                    // for compatibility with views saved before marker definitions existed
                    double freq = XmlHelper.LoadElementDouble(node, "freq", -1);
                    // freq defaults to -1, so a missing element leaves the interactive definition
                    // untouched. A stored freq of 50 becomes a static default of 50, with
                    // harmonics and sidebands read from the flat elements and missing ones counted
                    // as 0.
                    if (freq >= 0)
                    {
                        ms.InteractiveMarkerDefinition.OrderUnit = OrderUnit.TickUnit;
                        ms.InteractiveMarkerDefinition.Mode = MarkerHarmonicsMode.Both;
                        ms.InteractiveMarkerDefinition.Factor = 1;
                        ms.InteractiveMarkerDefinition.Freq.ChannelId = "";
                        ms.InteractiveMarkerDefinition.Freq.DefaultValue = freq;
                        ms.InteractiveMarkerDefinition.HarmonicAbove = XmlHelper.LoadElementInt(node, "harmonicAbove", 0);
                        ms.InteractiveMarkerDefinition.HarmonicBelow = XmlHelper.LoadElementInt(node, "harmonicBelow", 0);
                        ms.InteractiveMarkerDefinition.SidebandCount = XmlHelper.LoadElementInt(node, "sidebandCount", 0);
                        ms.InteractiveMarkerDefinition.SidebandOffset.DefaultValue = XmlHelper.LoadElementDouble(node, "sidebandOffset", 0);
                        ms.InteractiveMarkerDefinition.SidebandOffset.ChannelId = null;
                    }
                }
            }
            return ms;
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            // Writes, in order, the static definitions, the interactive definition, the enable
            // flags, the layout flag and then the display options.
            xmlOut.WriteStartElement(section);

            xmlOut.WriteStartElement("StaticMarkers");
            for (int i = 0; i < StaticMarkerDefinitions.Count; i++)
                this.StaticMarkerDefinitions[i].SaveToXml(xmlOut);
            xmlOut.WriteEndElement();

            xmlOut.WriteStartElement("InteractiveMarker");
            this.InteractiveMarkerDefinition.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();

            XmlHelper.AddElement(xmlOut, "interactiveMarkerEnabled", InteractiveMarkerEnabled);
            XmlHelper.AddElement(xmlOut, "staticMarkersEnabled", StaticMarkersEnabled);

            // Marks the output as using the definition layout, so LoadFromXml skips its conversion
            // of flat fields.
            XmlHelper.AddElement(xmlOut, "versionWithMarkerDefinitions", true);

            XmlHelper.AddElement(xmlOut, "connectMarkerDots", ConnectMarkerDots);
            XmlHelper.AddElement(xmlOut, "hideMarkerDots", HideMarkerDots);
            XmlHelper.AddElement(xmlOut, "showBaseLabels", ShowHarmonicLabels);
            XmlHelper.AddElement(xmlOut, "enableCollapsedMarkers", EnableCollapsedMarkers);
            XmlHelper.AddElement(xmlOut, "enableFactoredLabeling", EnableFactoredLabeling);

            XmlHelper.AddElement(xmlOut, "ShowHarmonicLabelsInteractive", ShowHarmonicLabelsInteractive);
            XmlHelper.AddElement(xmlOut, "ShowHarmonicsInteractive", ShowHarmonicsInteractive);
            XmlHelper.AddElement(xmlOut, "ShowSidebandsInteractive", ShowSidebandsInteractive);
            XmlHelper.AddElement(xmlOut, "ShowMarkerLabel", ShowMarkerLabel);
            XmlHelper.AddElement(xmlOut, "ShowMarkerLabelInteractive", ShowMarkerLabelInteractive);
            XmlHelper.AddElement(xmlOut, "BoldFundamental", BoldFundamental);
            XmlHelper.AddElement(xmlOut, "BoldHarmonics", BoldHarmonics);
            XmlHelper.AddElement(xmlOut, "BoldSidebands", BoldSidebands);
            XmlHelper.AddElement(xmlOut, "DashStyleFundamental", (int)DashStyleFundamental);
            XmlHelper.AddElement(xmlOut, "DashStyleHarmonics", (int)DashStyleHarmonics);
            XmlHelper.AddElement(xmlOut, "DashStyleSidebands", (int)DashStyleSidebands);

            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// The copy starts from a fresh instance, so it first receives registry values and then has
        /// each listed field overwritten. Definitions are copied through their own Clone, not
        /// shared.
        /// </summary>
        public MarkerSettings Clone()
        {
            var ms = new MarkerSettings(Mode);
            ms.ShowHarmonicLabels = this.ShowHarmonicLabels;
            ms.StaticMarkerDefinitions.Clear();
            foreach (var md in this.StaticMarkerDefinitions)
                ms.StaticMarkerDefinitions.Add(md.Clone());
            ms.InteractiveMarkerDefinition = this.InteractiveMarkerDefinition.Clone();
            ms.InteractiveMarkerEnabled = this.InteractiveMarkerEnabled;
            ms.StaticMarkersEnabled = this.StaticMarkersEnabled;
            ms.MarkerFactorManualMovement = this.MarkerFactorManualMovement;
            ms.ConnectMarkerDots = this.ConnectMarkerDots;
            ms.HideMarkerDots = this.HideMarkerDots;
            ms.EnableCollapsedMarkers = this.EnableCollapsedMarkers;
            ms.EnableFactoredLabeling = this.EnableFactoredLabeling;
            ms.ShowHarmonicLabelsInteractive = this.ShowHarmonicLabelsInteractive;
            ms.ShowHarmonicsInteractive = this.ShowHarmonicsInteractive;
            ms.ShowSidebandsInteractive = this.ShowSidebandsInteractive;
            ms.ShowMarkerLabel = this.ShowMarkerLabel;
            ms.ShowMarkerLabelInteractive = this.ShowMarkerLabelInteractive;
            ms.BoldFundamental = this.BoldFundamental;
            ms.BoldHarmonics = this.BoldHarmonics;
            ms.BoldSidebands = this.BoldSidebands;
            ms.DashStyleFundamental = this.DashStyleFundamental;
            ms.DashStyleHarmonics = this.DashStyleHarmonics;
            ms.DashStyleSidebands = this.DashStyleSidebands;
            return ms;
        }
    }
}
