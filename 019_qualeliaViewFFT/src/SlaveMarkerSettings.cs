/*
 * SlaveMarkerSettings stores the saved settings of a set of markers: global display flags and line
 * styles, plus parallel lists in which index i of every list describes the same marker. An
 * instance is filled from XML, from live marker definitions through RetrieveSlaveMarkerSettings,
 * or by Clone. SaveToXml writes the fields inside a Markers element, and LoadFromXmlHelp looks for
 * that element under the node it receives. Per-marker edits find entries by Guid. Subclasses
 * override SaveToXmlHelp and Clone to add fields, and they reuse the static helpers to fill an
 * instance of their own type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Drawing.Drawing2D;
using qualelia.View.Utility;
using System.Drawing;


namespace qualelia.View.FFT
{
    public class SlaveMarkerSettings
    {
        private const string section = "Markers";

        public bool Enabled;
        public bool EnableCollapsedMarkers;
        public bool EnableFactoredLabeling;
        public bool ShowHarmonicLabels;
        public bool ShowMarkerLabel;
        public bool ShowHarmonicLabelsInteractive;
        public bool ShowHarmonicsInteractive;
        public bool ShowSidebandsInteractive;
        public bool ShowMarkerLabelInteractive;
        public bool BoldFundamental;
        public bool BoldHarmonics;
        public bool BoldSidebands;
        public DashStyle DashStyleFundamental;
        public DashStyle DashStyleHarmonics;
        public DashStyle DashStyleSidebands;

        /// <summary>
        /// These are parallel per-marker lists. Saving indexes every list up to freq.Count, so each
        /// list must be at least that long, and adding or removing a marker must change every list
        /// at the same index.
        /// </summary>
        public List<Guid> Ids;
        public List<double> freq;
        public List<double> sidebandOffset;
        public List<int> harmonicBelow;
        public List<int> harmonicAbove;
        public List<int> sidebandCount;
        public List<MarkerHarmonicsMode> MarkerHarmonicsModeList;

        public bool FirstMovable;

        public List<Color> Colors;

        public List<string> Names;

        public List<bool> Collapsed;

        public List<int> InspectraModuleNumbers;
        
        public SlaveMarkerSettings()
        {
            freq = new List<double>();
            sidebandOffset = new List<double>();
            harmonicBelow = new List<int>();
            harmonicAbove = new List<int>();
            sidebandCount = new List<int>();
            Ids = new List<Guid>();
            MarkerHarmonicsModeList = new List<MarkerHarmonicsMode>();
            Colors = new List<Color>();
            Names = new List<string>();
            Collapsed = new List<bool>();
            InspectraModuleNumbers = new List<int>();
            // Default line styles: solid for the fundamental, dashed for harmonics and dotted for
            // sidebands.
            DashStyleFundamental = DashStyle.Solid;
            DashStyleHarmonics = DashStyle.Dash;
            DashStyleSidebands = DashStyle.Dot;
        }

        public static void LoadFromXmlHelp(SlaveMarkerSettings s, XmlNode node)
        {
            // The caller passes the parent node, and every field is read from its Markers child.
            node = node[section];
            s.Enabled = XmlHelper.LoadElementBool(node, "enabled", s.Enabled);
            s.ShowHarmonicLabels = XmlHelper.LoadElementBool(node, "showBaseLabels", s.ShowHarmonicLabels);
            s.FirstMovable = XmlHelper.LoadElementBool(node, "firstMovable", false);

            s.EnableCollapsedMarkers = XmlHelper.LoadElementBool(node, "enableCollapsedMarkers", false);
            s.EnableFactoredLabeling = XmlHelper.LoadElementBool(node, "enableFactoredLabeling", false);

            s.ShowMarkerLabel = XmlHelper.LoadElementBool(node, "ShowMarkerLabel", s.ShowMarkerLabel);
            s.ShowHarmonicLabelsInteractive = XmlHelper.LoadElementBool(node, "ShowHarmonicLabelsInteractive", s.ShowHarmonicLabelsInteractive);
            s.ShowHarmonicsInteractive = XmlHelper.LoadElementBool(node, "ShowHarmonicsInteractive", s.ShowHarmonicsInteractive);
            s.ShowSidebandsInteractive = XmlHelper.LoadElementBool(node, "ShowSidebandsInteractive", s.ShowSidebandsInteractive);
            s.ShowMarkerLabelInteractive = XmlHelper.LoadElementBool(node, "ShowMarkerLabelInteractive", s.ShowMarkerLabelInteractive);
            s.BoldFundamental = XmlHelper.LoadElementBool(node, "BoldFundamental", false);
            s.BoldHarmonics = XmlHelper.LoadElementBool(node, "BoldHarmonics", false);
            s.BoldSidebands = XmlHelper.LoadElementBool(node, "BoldSidebands", false);
            // The dash styles are stored as the integer value of the DashStyle enum and cast back
            // here.
            s.DashStyleFundamental = (DashStyle)XmlHelper.LoadElementInt(node, "DashStyleFundamental", (int)DashStyle.Solid);
            s.DashStyleHarmonics = (DashStyle)XmlHelper.LoadElementInt(node, "DashStyleHarmonics", (int)DashStyle.Dash);
            s.DashStyleSidebands = (DashStyle)XmlHelper.LoadElementInt(node, "DashStyleSidebands", (int)DashStyle.Solid);

            // The lists below are cleared before new entries are appended, so loading into an
            // existing instance replaces their contents instead of extending them.
            s.freq.Clear();
            s.harmonicAbove.Clear();
            s.harmonicBelow.Clear();
            s.sidebandCount.Clear();
            s.sidebandOffset.Clear();
            s.MarkerHarmonicsModeList.Clear();
            s.Names.Clear();
            s.Ids.Clear();
            s.Collapsed.Clear();
            s.InspectraModuleNumbers.Clear();

            // With no Markers child the cleared lists stay empty.
            if (node != null)
            {
                XmlNodeList nll = node.SelectNodes("child::SomeMarker");
                foreach (XmlNode n in nll)
                {
                    Guid id;
                    // An entry whose id is missing or is not a valid Guid is skipped entirely, so
                    // no list receives a value for it and the lists stay aligned.
                    if (Guid.TryParse(XmlHelper.LoadElementString(n, "id", ""), out id))
                    {
                        s.Ids.Add(id);

                        s.freq.Add(XmlHelper.LoadElementDouble(n, "freq", 0));
                        s.harmonicBelow.Add(XmlHelper.LoadElementInt(n, "harmonicBelow", 0));
                        s.harmonicAbove.Add(XmlHelper.LoadElementInt(n, "harmonicAbove", 0));
                        s.sidebandCount.Add(XmlHelper.LoadElementInt(n, "sidebandCount", 0));
                        s.Colors.Add(XmlHelper.LoadElementColor(n, "color", Color.Black));
                        s.sidebandOffset.Add(XmlHelper.LoadElementDouble(n, "sidebandOffset", 0));
                        s.MarkerHarmonicsModeList.Add((MarkerHarmonicsMode)XmlHelper.LoadElementInt(n, "markerHarmonicsMode", 0));
                        s.Names.Add(XmlHelper.LoadElementString(n, "name", ""));
                        s.Collapsed.Add(XmlHelper.LoadElementBool(n, "collapsed", false));
                        // A missing module number loads as -1.
                        s.InspectraModuleNumbers.Add(XmlHelper.LoadElementInt(n, "inspectraModuleNumber", -1));
                    }
                }
            }
        }

        public static SlaveMarkerSettings LoadFromXml(XmlNode node)
        {
            SlaveMarkerSettings s = new SlaveMarkerSettings();
            LoadFromXmlHelp(s, node);
            return s;
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            // The settings are wrapped in a Markers element so that LoadFromXmlHelp can find them
            // under the same parent node.
            xmlOut.WriteStartElement(section);
            SaveToXmlHelp(xmlOut);
            xmlOut.WriteEndElement();
        }

        public virtual void SaveToXmlHelp(XmlTextWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "enabled", Enabled);
            XmlHelper.AddElement(xmlOut, "showBaseLabels", ShowHarmonicLabels);
            XmlHelper.AddElement(xmlOut, "firstMovable", FirstMovable);

            XmlHelper.AddElement(xmlOut, "enableCollapsedMarkers", EnableCollapsedMarkers);
            XmlHelper.AddElement(xmlOut, "enableFactoredLabeling", EnableFactoredLabeling);

            XmlHelper.AddElement(xmlOut, "ShowMarkerLabel", ShowMarkerLabel);
            XmlHelper.AddElement(xmlOut, "ShowHarmonicLabelsInteractive", ShowHarmonicLabelsInteractive);
            XmlHelper.AddElement(xmlOut, "ShowHarmonicsInteractive", ShowHarmonicsInteractive);
            XmlHelper.AddElement(xmlOut, "ShowSidebandsInteractive", ShowSidebandsInteractive);
            XmlHelper.AddElement(xmlOut, "ShowMarkerLabelInteractive", ShowMarkerLabelInteractive);
            XmlHelper.AddElement(xmlOut, "BoldFundamental", BoldFundamental);
            XmlHelper.AddElement(xmlOut, "BoldHarmonics", BoldHarmonics);
            XmlHelper.AddElement(xmlOut, "BoldSidebands", BoldSidebands);
            XmlHelper.AddElement(xmlOut, "DashStyleFundamental", (int)DashStyleFundamental);
            XmlHelper.AddElement(xmlOut, "DashStyleHarmonics", (int)DashStyleHarmonics);
            XmlHelper.AddElement(xmlOut, "DashStyleSidebands", (int)DashStyleSidebands);

            // The loop is driven by freq.Count; every other list is indexed with the same i.
            for (int i = 0; i < freq.Count; i++)
            {
                xmlOut.WriteStartElement("SomeMarker");

                XmlHelper.AddElement(xmlOut, "freq", freq[i]);
                XmlHelper.AddElement(xmlOut, "harmonicBelow", harmonicBelow[i]);
                XmlHelper.AddElement(xmlOut, "harmonicAbove", harmonicAbove[i]);
                XmlHelper.AddElement(xmlOut, "sidebandCount", sidebandCount[i]);
                XmlHelper.AddElement(xmlOut, "sidebandOffset", sidebandOffset[i]);
                XmlHelper.AddElement(xmlOut, "markerHarmonicsMode", (int)MarkerHarmonicsModeList[i]);
                // The id is written as text and read back with Guid.TryParse when loading.
                XmlHelper.AddElement(xmlOut, "id", Ids[i].ToString());
                XmlHelper.AddElement(xmlOut, "color", Colors[i]);
                XmlHelper.AddElement(xmlOut, "name", Names[i]);
                XmlHelper.AddElement(xmlOut, "collapsed", Collapsed[i]);
                XmlHelper.AddElement(xmlOut, "inspectraModuleNumber", InspectraModuleNumbers[i]);
                xmlOut.WriteEndElement();
            }
        }

        /// <summary>
        /// Copies the flags and styles and builds a new list from each per-marker list, so changes
        /// to the clone's lists do not affect this instance. The elements are value types or
        /// strings, so a copied list shares nothing that can change.
        /// </summary>
        protected void CloneHelp(SlaveMarkerSettings s)
        {
            s.Enabled = Enabled;
            s.ShowHarmonicLabels = ShowHarmonicLabels;
            s.FirstMovable = this.FirstMovable;
            s.EnableCollapsedMarkers = EnableCollapsedMarkers;
            s.EnableFactoredLabeling = EnableFactoredLabeling;

            s.Ids = new List<Guid>(this.Ids);
            s.freq = new List<double>(this.freq);
            s.harmonicBelow = new List<int>(this.harmonicBelow);
            s.harmonicAbove = new List<int>(this.harmonicAbove);
            s.sidebandCount = new List<int>(this.sidebandCount);
            s.sidebandOffset = new List<double>(this.sidebandOffset);
            s.MarkerHarmonicsModeList = new List<MarkerHarmonicsMode>(this.MarkerHarmonicsModeList);
            s.Colors = new List<Color>(this.Colors);
            s.Names = new List<string>(this.Names);
            s.Collapsed = new List<bool>(this.Collapsed);
            s.InspectraModuleNumbers = new List<int>(this.InspectraModuleNumbers);

            s.ShowMarkerLabel = ShowMarkerLabel;
            s.ShowHarmonicLabelsInteractive = ShowHarmonicLabelsInteractive;
            s.ShowHarmonicsInteractive = ShowHarmonicsInteractive;
            s.ShowSidebandsInteractive = ShowSidebandsInteractive;
            s.ShowMarkerLabelInteractive = ShowMarkerLabelInteractive;
            s.BoldFundamental = BoldFundamental;
            s.BoldHarmonics = BoldHarmonics;
            s.BoldSidebands = BoldSidebands;
            s.DashStyleFundamental = DashStyleFundamental;
            s.DashStyleHarmonics = DashStyleHarmonics;
            s.DashStyleSidebands = DashStyleSidebands;
        }

        /// <summary>
        /// Subclasses override this method to create their own type, call CloneHelp, and then copy
        /// their extra fields.
        /// </summary>
        public virtual SlaveMarkerSettings Clone()
        {
            SlaveMarkerSettings s = new SlaveMarkerSettings();
            CloneHelp(s);
            return s;
        }

        /// <summary>
        /// Rebuilds the settings from live marker state. The display flags come from ms, and each
        /// marker combines its definition in ms with the caller's per-marker values.
        /// </summary>
        protected static void RetrieveSlaveMarkerSettingsHelp(SlaveMarkerSettings s, MarkerSettings ms,
            List<Guid> ids, List<double> tickFreqs, List<double> sidebandOffsets, List<Color> colors, List<string> names,
            List<bool> collapsed, List<int> moduleNumbers)
        {
            // The settings count as enabled exactly when at least one marker id is passed in.
            s.Enabled = ids.Count > 0;
            s.ShowHarmonicLabels = ms.ShowHarmonicLabels;
            
            s.EnableCollapsedMarkers = ms.EnableCollapsedMarkers;
            s.EnableFactoredLabeling = ms.EnableFactoredLabeling;

            s.ShowMarkerLabel = ms.ShowMarkerLabel;
            s.ShowHarmonicLabelsInteractive = ms.ShowHarmonicLabelsInteractive;
            s.ShowHarmonicsInteractive = ms.ShowHarmonicsInteractive;
            s.ShowSidebandsInteractive = ms.ShowSidebandsInteractive;
            s.ShowMarkerLabelInteractive = ms.ShowMarkerLabelInteractive;
            s.BoldFundamental = ms.BoldFundamental;
            s.BoldHarmonics = ms.BoldHarmonics;
            s.BoldSidebands = ms.BoldSidebands;
            s.DashStyleFundamental = ms.DashStyleFundamental;
            s.DashStyleHarmonics = ms.DashStyleHarmonics;
            s.DashStyleSidebands = ms.DashStyleSidebands;
            
            s.freq.Clear();
            s.Ids.Clear();
            s.harmonicBelow.Clear();
            s.harmonicAbove.Clear();
            s.sidebandCount.Clear();
            s.sidebandOffset.Clear();
            s.MarkerHarmonicsModeList.Clear();
            s.Colors.Clear();
            s.Names.Clear();
            s.Collapsed.Clear();
            s.InspectraModuleNumbers.Clear();

            // tickFreqs, sidebandOffsets, colors, names, collapsed and moduleNumbers are read at
            // the same index as ids. Each of them must hold at least ids.Count entries, or the
            // List indexer throws ArgumentOutOfRangeException.
            for (int i = 0; i < ids.Count; i++)
            {
                Guid id = ids[i];
                // The harmonic counts, sideband count and mode come from the definition that ms
                // holds for this id; the frequency and the other values come from the caller's
                // lists.
                MarkerDefinition m = ms.GetMarkerDefinitionWithId(id);
                s.Ids.Add(m.Id);

                s.freq.Add(tickFreqs[i]);
                s.harmonicBelow.Add(m.HarmonicBelow);
                s.harmonicAbove.Add(m.HarmonicAbove);
                s.sidebandCount.Add(m.SidebandCount);
                s.MarkerHarmonicsModeList.Add(m.Mode);
                s.sidebandOffset.Add(sidebandOffsets[i]);
                s.Colors.Add(colors[i]);
                s.Names.Add(names[i]);
                s.Collapsed.Add(collapsed[i]);
                s.InspectraModuleNumbers.Add(moduleNumbers[i]);
            }

            // FirstMovable is true only when the first stored marker is the interactive one; the
            // count check keeps Ids[0] from being read on an empty list.
            s.FirstMovable = s.Ids.Count > 0 && ms.InteractiveMarkerDefinition.Id == s.Ids[0];
        }

        public static SlaveMarkerSettings RetrieveSlaveMarkerSettings(MarkerSettings ms, List<Guid> ids, List<double> tickFreqs,
            List<double> sidebandOffsets, List<Color> colors, List<string> names, List<bool> collapsed, List<int> moduleNumbers)
        {
            SlaveMarkerSettings s = new SlaveMarkerSettings();
            RetrieveSlaveMarkerSettingsHelp(s, ms, ids, tickFreqs, sidebandOffsets, colors, names, collapsed, moduleNumbers);
            return s;
        }

        public void ChangeTickValue(Guid markerId, double tickValue)
        {
            // Every entry with a matching id is updated, so duplicate ids all receive the value;
            // an unknown id changes nothing.
            for (int i = 0; i < Ids.Count; i++)
            {
                if (Ids[i] == markerId)
                {
                    freq[i] = tickValue;
                }
            }
        }

        public void ChangeSidebandOffsetValue(Guid markerId, double sidebandOffsetValue)
        {
            // Same matching rule as ChangeTickValue, applied to the sideband offset.
            for (int i = 0; i < Ids.Count; i++)
            {
                if (Ids[i] == markerId)
                {
                    sidebandOffset[i] = sidebandOffsetValue;
                }
            }
        }

        public void RemoveMarkerWithId(Guid markerId)
        {
            // IndexOf finds only the first match, so one call removes one entry; an unknown id
            // returns without changes.
            int index = Ids.IndexOf(markerId);
            if (index < 0)
                return;
            Ids.RemoveAt(index);
            freq.RemoveAt(index);
            harmonicBelow.RemoveAt(index);
            harmonicAbove.RemoveAt(index);
            sidebandCount.RemoveAt(index);
            InspectraModuleNumbers.RemoveAt(index);
            MarkerHarmonicsModeList.RemoveAt(index);
            sidebandOffset.RemoveAt(index);
            Colors.RemoveAt(index);
            Names.RemoveAt(index);
            // Collapsed is removed only when it reaches this index, so a shorter Collapsed list
            // does not cause an exception here.
            if (index < Collapsed.Count)
                Collapsed.RemoveAt(index);
        }
    }
}
