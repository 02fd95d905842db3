/*
 * Loads and saves FFT view layout settings, including perspective factors, to the profile registry
 * and to XML layout files, and turns legacy label entries into static markers. LayoutSettings
 * reads the registry when it is built, so XML loading falls back to registry values for elements
 * that are missing. It keeps a list of named perspectives plus a separate current perspective,
 * which UpdateCurrentPerspective stores as an unnamed copy. PerspectiveSettings uses the same
 * "Layout" registry section and writes "Perspective" elements both inside a "Perspectives" list
 * and once more for the current one. OldLabelManager reads each legacy Label element into an
 * OldLabelSettings and, unless switched off, adds a matching static MarkerDefinition.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.Security.Cryptography.X509Certificates;

namespace qualelia.View.FFT
{
    /// <summary>
    /// One legacy label read from a Label element: its Guid, its text and the DynValueSettings that
    /// becomes a marker's Freq.
    /// </summary>
    public class OldLabelSettings
    {
        public Guid Id;
        public qualelia.View.Utility.DynValueSettings DynSettings;
        public string Text;

        /// <summary>
        /// Gives a fresh random Guid and value 1.0; LoadFromXml overwrites the Guid with one
        /// derived from the stored id.
        /// </summary>
        public OldLabelSettings()
        {
            Id = Guid.NewGuid();
            Text = "";
            DynSettings = new qualelia.View.Utility.DynValueSettings(1.0);
        }
        public static OldLabelSettings LoadFromXml(XmlNode node)
        {
            OldLabelSettings ols = new OldLabelSettings();

            ols.Text = qualelia.View.Utility.XmlHelper.LoadElementString(node, "text", string.Empty);
            if (!string.IsNullOrEmpty(ols.Text))
            {
                // A stored text of "5" becomes "1/5"; empty text stays empty, so a lone "1/" is
                // never produced.
                ols.Text = "1/" + ols.Text;
            }
            // A missing id element passes 0 to GetGuid; the label and the marker built from it
            // share this Guid.
            ols.Id = AxisBaseSettings.GetGuid(qualelia.View.Utility.XmlHelper.LoadElementInt(node, "id", 0));
            ols.DynSettings.LoadFromXml(node);

            return ols;
        }
    }

    public class OldLabelManager
    {
        /// <summary>
        /// Mutates markerSettings by appending static markers and returns only the labels flagged
        /// to show an axis. With no Labels child it returns an empty list and leaves markerSettings
        /// untouched.
        /// </summary>
        public static List<OldLabelSettings> LoadFromXml(XmlNode node, MarkerSettings markerSettings)
        {
            List<OldLabelSettings> labelsNew = new List<OldLabelSettings>();
            // The XmlNode indexer returns the first child element named Labels, or null.
            node = node["Labels"];
            if (node != null)
            {
                XmlNodeList labels = node.SelectNodes("child::Label");
                foreach (XmlNode labelNode in labels)
                {
                    labelsNew.Add(OldLabelSettings.LoadFromXml(labelNode));
                }
                // A missing flag counts as true, so older files without it still get markers.
                if (qualelia.View.Utility.XmlHelper.LoadElementBool(node, "ShowLabelsAsMarkers", true))
                {
                    // Markers are built for every label before the showAxis filter below, so
                    // hidden-axis labels still become markers.
                    for (int i = 0; i < labelsNew.Count; i++)
                    {
                        OldLabelSettings la = labelsNew[i];
                        MarkerDefinition md = new MarkerDefinition();
                        md.Id = la.Id;
                        md.Factor = 1;
                        md.SidebandOffset = new qualelia.View.Utility.DynValueSettings(0.0);
                        md.Name = la.Text;
                        md.Freq = la.DynSettings.Clone();
                        md.Active = true;
                        // New markers take the colour of the interactive marker definition.
                        md.Color = markerSettings.InteractiveMarkerDefinition.Color;
                        markerSettings.StaticMarkerDefinitions.Add(md);
                        labelsNew[i].Text = labelsNew[i].Text;
                    }
                }
                // Runs backwards so that RemoveAt does not shift the indices still to be visited;
                // labelsNew[i] matches labels[i] because one entry was added per Label node, in
                // order.
                for (int i = labels.Count - 1; i >= 0; i--)
                {
                    // A missing showAxis counts as false. For three labels where only the second
                    // has showAxis true: i=2 is removed, i=1 is kept, i=0 is removed, leaving one
                    // label.
                    if (!qualelia.View.Utility.XmlHelper.LoadElementBool(labels[i], "showAxis", false))
                    {
                        labelsNew.RemoveAt(i);
                    }
                }
            }
            return labelsNew;
        }
    }

    /// <summary>
    /// Layout options for one view mode: axis alignment and flips, layout mode, plane count, window
    /// flags and perspectives, each stored under the "Layout" registry section and XML element.
    /// </summary>
    public class LayoutSettings : MainRegistrySettings
    {
        /// <summary>
        /// Hides the base Section, so every registry key and the XML element here use "Layout".
        /// </summary>
        public new const string Section = "Layout";
        public const int MaxPlaneCount = 500;
        public const int MinPlaneCount = 1;
        public Alignment baseAlign;
        public bool bApplyBaseAlignmentToValueAxis = false;
        public bool baseFlipped = false;
        public bool valueFlipped = false;
        public bool timeFlipped = false;
        public bool mainWindowInvisible = false;

        private const bool ShowCloseButtonsDefault = true;
        public LayoutMode LayoutMode;
        public int planeCount;
        public bool showCloseButtons = ShowCloseButtonsDefault;

        protected PerspectiveSettings currentPerspective;
        protected List<PerspectiveSettings> perspectiveList;

        /// <summary>
        /// The default perspective set here is replaced right away when LoadFromRegistry builds a
        /// current perspective from the registry; the list stays empty.
        /// </summary>
        public LayoutSettings(FFTView.ViewMode mode)
            : base(mode)
        {
            PerspectiveList = new List<PerspectiveSettings>();
            UpdateCurrentPerspective(LayoutManager.GetDefaultPerspective(mode));

            LoadFromRegistry();
        }
        /// <summary>
        /// In Contour mode with the flag set, the value axis follows baseAlign. Otherwise it takes
        /// the perpendicular: any nonzero baseAlign gives Horizontal, zero gives Vertical.
        /// </summary>
        public Alignment ValueAlign
        {
            get
            {
                if (LayoutMode == LayoutMode.Contour && bApplyBaseAlignmentToValueAxis)
                {
                    return baseAlign;
                }

                return (baseAlign != 0) ? Alignment.Horizontal : Alignment.Vertical;
            }
        }
        /// <summary>
        /// Same rule as ValueAlign without the Contour exception: nonzero baseAlign gives
        /// Horizontal, zero gives Vertical.
        /// </summary>
        public Alignment TimeAlign
        {
            get
            {
                return (baseAlign != 0) ? Alignment.Horizontal : Alignment.Vertical;
            }
        }

        public List<PerspectiveSettings> PerspectiveList
        {
            get
            {
                return perspectiveList;
            }
            set
            {
                perspectiveList = value;
            }
        }

        public PerspectiveSettings CurrentPerspective
        {
            get { return currentPerspective; }
        }

        /// <summary>
        /// Stores a new object made by Clone with its name cleared and Default false, so editing
        /// the current perspective leaves the list entry it came from unchanged.
        /// </summary>
        public void UpdateCurrentPerspective(PerspectiveSettings sourcePerspective)
        {
            currentPerspective = sourcePerspective.CreateCurrentPerspective();
        }

        /// <summary>
        /// The constructor reads the registry first, then every field is overwritten from this
        /// instance, so the registry does not affect the result. Perspectives are cloned one by
        /// one.
        /// </summary>
        public LayoutSettings Clone()
        {
            LayoutSettings ls = new LayoutSettings(Mode);

            ls.baseAlign = baseAlign;
            ls.bApplyBaseAlignmentToValueAxis = bApplyBaseAlignmentToValueAxis;
            ls.baseFlipped = baseFlipped;
            ls.valueFlipped = valueFlipped;
            ls.timeFlipped = timeFlipped;
            ls.planeCount = planeCount;
            ls.LayoutMode = LayoutMode;
            ls.mainWindowInvisible = mainWindowInvisible;
            ls.showCloseButtons = showCloseButtons;
            ls.PerspectiveList  = new List<PerspectiveSettings>();
            foreach (PerspectiveSettings ps in PerspectiveList)
            {
                PerspectiveSettings psn = ps.Clone();
                ls.PerspectiveList.Add(psn);
            }
            // Passing through UpdateCurrentPerspective means the clone's current perspective has
            // an empty name and Default false, even when this one was marked Default by an
            // old-file load.
            ls.UpdateCurrentPerspective(currentPerspective);

            return ls;
        }

        /// <summary>
        /// Unlike the other flips, timeFlipped defaults to true when the key is absent.
        /// </summary>
        public void LoadFromRegistry()
        {
            baseAlign = (Alignment)Profiler.ReadProfileInt(Section, "baseAlign", 0);
            bApplyBaseAlignmentToValueAxis = Profiler.ReadProfileBool(Section, "applyBaseAlignmentToValueAxis", false);
            valueFlipped = Profiler.ReadProfileBool(Section, "valueFlipped", false);
            baseFlipped = Profiler.ReadProfileBool(Section, "baseFlipped", false);
            timeFlipped = Profiler.ReadProfileBool(Section, "timeFlipped", true);
            // When "layoutMode" is absent, the legacy "showPlanes" flag is used, read as 1 for
            // true and 0 for false and cast to LayoutMode.
            LayoutMode = (LayoutMode)Profiler.ReadProfileInt(Section, "layoutMode", ReadOldShowPlanesFromRegistry());
            planeCount = Profiler.ReadProfileInt(Section, "planeCount", 10);
            mainWindowInvisible = Profiler.ReadProfileBool(Section, "mainWindowInvisible", false);
            showCloseButtons = Profiler.ReadProfileBool(Section, "showCloseButtons", ShowCloseButtonsDefault);
            // Replaces only the current perspective; PerspectiveList is not touched.
            UpdateCurrentPerspective(new PerspectiveSettings(Mode));
        }

        /// <summary>
        /// Reads the FFT mode's main profile whatever mode this instance has. Any exception yields
        /// 0.
        /// </summary>
        private static int ReadOldShowPlanesFromRegistry()
        {
            try
            {
                return (ViewPlugin.GetMainProfile(FFTView.ViewMode.FFT).ReadProfileBool(Section, "showPlanes", false) ? 1 : 0);
            }
            catch (Exception)
            { }// ignore exception
            return 0;
        }

        /// <summary>
        /// Each of the three groups can also be saved on its own.
        /// </summary>
        public void SaveToRegistry()
        {
            SaveToRegistryVisuals();
            SaveToRegistryGeneral();
            SaveToRegistryAxisTime();
        }

        public void SaveToRegistryVisuals()
        {
            // save stuff to registry
            Profiler.WriteProfileInt(Section, "baseAlign", (int)baseAlign);
            Profiler.WriteProfileBool(Section, "applyBaseAlignmentToValueAxis", bApplyBaseAlignmentToValueAxis);
            Profiler.WriteProfileBool(Section, "baseFlipped", baseFlipped);
            Profiler.WriteProfileBool(Section, "valueFlipped", valueFlipped);
            Profiler.WriteProfileBool(Section, "timeFlipped", timeFlipped);
        }

        public void SaveToRegistryGeneral()
        {
            // save stuff to registry
            Profiler.WriteProfileBool(Section, "showPlanes", LayoutMode == LayoutMode.Waterfall);
            Profiler.WriteProfileInt(Section, "layoutMode", (int)LayoutMode);
            Profiler.WriteProfileBool(Section, "mainWindowInvisible", mainWindowInvisible);
            Profiler.WriteProfileBool(Section, "showCloseButtons", showCloseButtons);

            // Writes the perspective keys into the same "Layout" section as the fields above.
            CurrentPerspective.SaveToRegistry();
        }

        public void SaveToRegistryAxisTime()
        {
            // save stuff to registry
            Profiler.WriteProfileInt(Section, "planeCount", planeCount);
        }

        /// <summary>
        /// If the Layout element is missing, the settings come back as the constructor loaded them
        /// from the registry.
        /// </summary>
        public static LayoutSettings LoadFromXml(FFTView.ViewMode mode, XmlNode node)
        {
            LayoutSettings ls = new LayoutSettings(mode);
            node = node[Section];
            if (node != null)
            {
                // Most defaults here are the registry-loaded values, but
                // applyBaseAlignmentToValueAxis, mainWindowInvisible and showCloseButtons fall
                // back to fixed defaults instead.
                ls.baseAlign = (Alignment)qualelia.View.Utility.XmlHelper.LoadElementInt(node, "baseAlign", (int)ls.baseAlign);
                ls.bApplyBaseAlignmentToValueAxis = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "applyBaseAlignmentToValueAxis", false);
                ls.valueFlipped = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "valueFlipped", ls.valueFlipped);
                ls.baseFlipped = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "baseFlipped", ls.baseFlipped);
                ls.timeFlipped = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "timeFlipped", ls.timeFlipped);
                // Older files without "layoutMode" fall back to their "showPlanes" flag.
                ls.LayoutMode = (LayoutMode)qualelia.View.Utility.XmlHelper.LoadElementInt(node, "layoutMode", ReadOldShowPlanesFromXml(node));
                ls.planeCount = qualelia.View.Utility.XmlHelper.LoadElementInt(node, "planeCount", ls.planeCount);
                ls.mainWindowInvisible = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "mainWindowInvisible", false);
                ls.showCloseButtons = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "showCloseButtons", ShowCloseButtonsDefault);
                LoadPerspectives(ls, mode, node);
            }

            return ls;
        }

        /// <summary>
        /// Any exception while reading "showPlanes" yields 0.
        /// </summary>
        private static int ReadOldShowPlanesFromXml(XmlNode node)
        {
            try
            {
                return (qualelia.View.Utility.XmlHelper.LoadElementBool(node, "showPlanes", false) ? 1 : 0);
            }
            catch (Exception)
            { } // ignore exception
            return 0;
        }

        /// <summary>
        /// Writes the perspective list and the current perspective between planeCount and the
        /// window flags; LoadFromXml reads elements by name.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement(Section);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "baseAlign", (int)baseAlign);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "applyBaseAlignmentToValueAxis", bApplyBaseAlignmentToValueAxis);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "valueFlipped", valueFlipped);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "baseFlipped", baseFlipped);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "timeFlipped", timeFlipped);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "layoutMode", (int)LayoutMode);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "showPlanes", LayoutMode == LayoutMode.Waterfall); // for backwards compatibility
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "planeCount", planeCount);
            SavePerspectives(xmlOut);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "mainWindowInvisible", mainWindowInvisible);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "showCloseButtons", showCloseButtons);

            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// node is the Layout element itself.
        /// </summary>
        private static void LoadPerspectives(LayoutSettings s, FFTView.ViewMode mode, XmlNode node)
        {
            XmlNode perspectivesNode = node["Perspectives"];
            if (perspectivesNode != null)
            {
                s.PerspectiveList = PerspectiveSettings.LoadListFromXml(mode, perspectivesNode);
                // node["Perspective"] is Layout's first direct child of that name, which is the
                // current perspective that SavePerspectives writes after the list. If it is
                // absent, LoadFromXml returns a registry-initialized perspective.
                s.UpdateCurrentPerspective(PerspectiveSettings.LoadFromXml(mode, node["Perspective"]));
            }
            else // old layout file compatibility
            {
                // Older files keep the plane factors directly under Layout.
                s.CurrentPerspective.fctBackPlaneCenterH = qualelia.View.Utility.XmlHelper.LoadElementDouble(node, "fctPlaneH", PerspectiveSettings.fctBackPlaneCenterHDefault);
                s.CurrentPerspective.fctBackPlaneCenterV = qualelia.View.Utility.XmlHelper.LoadElementDouble(node, "fctPlaneV", PerspectiveSettings.fctBackPlaneCenterVDefault);
                // Marking Default makes ToString show the default-perspective text;
                // PerspectiveList stays as the constructor left it, empty.
                s.CurrentPerspective.Default = true;
            }
        }

        /// <summary>
        /// Nests the list inside "Perspectives", then writes the current perspective as a sibling
        /// so that LoadPerspectives can tell them apart.
        /// </summary>
        void SavePerspectives(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("Perspectives");
            foreach (PerspectiveSettings ps in PerspectiveList)
            {
                ps.SaveToXml(xmlOut);
            }
            xmlOut.WriteEndElement();
            CurrentPerspective.SaveToXml(xmlOut);
        }
    }

    /// <summary>
    /// Horizontal and vertical back-plane centre factors plus a display name, stored in the
    /// registry and in "Perspective" XML elements.
    /// </summary>
    public class PerspectiveSettings : MainRegistrySettings
    {
        public static double fctBackPlaneCenterHDefault = 0.75;
        public static double fctBackPlaneCenterVDefault = 0.25;
        public double fctBackPlaneCenterH;
        public double fctBackPlaneCenterV;
        public string name;

        private bool bDefault;

        /// <summary>
        /// Registry values are loaded first, then the name read from the registry is cleared and
        /// Default is set to false.
        /// </summary>
        public PerspectiveSettings(FFTView.ViewMode mode)
            : base(mode)
        {
            LoadFromRegistry();
            bDefault = false;
            name = String.Empty;
        }

        public bool Default
        {
            get
            {
                return bDefault;
            }
            set
            {
                bDefault = value;
            }
        }
        public double FctBackPlaneCenterH
        {
            get
            {
                return fctBackPlaneCenterH;
            }
            set
            {
                fctBackPlaneCenterH = value;
            }
        }
        public double FctBackPlaneCenterV
        {
            get
            {
                return fctBackPlaneCenterV;
            }
            set
            {
                fctBackPlaneCenterV = value;
            }
        }
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Precedence: a default perspective shows the default text, an unnamed one shows the
        /// custom text, and otherwise the name is shown.
        /// </summary>
        public override string ToString()
        {
            if (bDefault)
            {
                return Properties.Resources.DefaultPerspective;
            }
            if (string.IsNullOrEmpty(name))
            {
                return Properties.Resources.CustomPerspective;
            }
            return name;
        }

        /// <summary>
        /// All four fields overwrite what the constructor read from the registry.
        /// </summary>
        public PerspectiveSettings Clone()
        {
            PerspectiveSettings ps = new PerspectiveSettings(Mode);
            ps.Default = bDefault;
            ps.FctBackPlaneCenterH = fctBackPlaneCenterH;
            ps.fctBackPlaneCenterV = fctBackPlaneCenterV;
            ps.Name = name;

            return ps;
        }
        /// <summary>
        /// An empty name and Default false make ToString show the custom-perspective text.
        /// </summary>
        public PerspectiveSettings CreateCurrentPerspective()
        {
            PerspectiveSettings ps = Clone();
            ps.Name = string.Empty;
            ps.Default = false;
            return ps;
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("Perspective");
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "fctPlaneH", fctBackPlaneCenterH);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "fctPlaneV", fctBackPlaneCenterV);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "name", name);
            xmlOut.WriteEndElement();
        }
        /// <summary>
        /// Writes only the "Perspective" elements; the caller supplies any enclosing element.
        /// </summary>
        public static void SaveToXml(XmlTextWriter xmlOut, List<PerspectiveSettings> settings)
        {
            foreach (PerspectiveSettings ps in settings)
            {
                ps.SaveToXml(xmlOut);
            }
        }

        /// <summary>
        /// A null node returns a perspective initialized from the registry. Missing factors fall
        /// back to the static defaults, not to registry values.
        /// </summary>
        public static PerspectiveSettings LoadFromXml(FFTView.ViewMode mode, XmlNode perspectiveNode)
        {
            PerspectiveSettings ps = new PerspectiveSettings(mode);
            if (perspectiveNode == null)
            {
                return ps;
            }
            ps.FctBackPlaneCenterH = qualelia.View.Utility.XmlHelper.LoadElementDouble(perspectiveNode, "fctPlaneH", fctBackPlaneCenterHDefault);
            ps.FctBackPlaneCenterV = qualelia.View.Utility.XmlHelper.LoadElementDouble(perspectiveNode, "fctPlaneV", fctBackPlaneCenterVDefault);
            // A missing name becomes the localized "Perspective" resource text.
            ps.Name = qualelia.View.Utility.XmlHelper.LoadElementString(perspectiveNode, "name", Properties.Resources.Perspective);
            return ps;
        }
        /// <summary>
        /// Only direct Perspective children are read, so the current perspective stored beside the
        /// list is not included. No children gives an empty list.
        /// </summary>
        public static List<PerspectiveSettings> LoadListFromXml(FFTView.ViewMode mode, XmlNode node)
        {
            List<PerspectiveSettings> perspectives = new List<PerspectiveSettings>();
            var perspectiveNodes = node.SelectNodes("child::Perspective");
            foreach (XmlNode n in perspectiveNodes)
            {
                PerspectiveSettings ps = LoadFromXml(mode, n);
                perspectives.Add(ps);
            }
            return perspectives;
        }

        /// <summary>
        /// Uses the literal "Layout" section, the same one as LayoutSettings.Section, with the same
        /// fctPlaneH and fctPlaneV keys.
        /// </summary>
        public void LoadFromRegistry()
        {
            fctBackPlaneCenterH = Profiler.ReadProfileDouble("Layout", "fctPlaneH", fctBackPlaneCenterHDefault);
            fctBackPlaneCenterV = Profiler.ReadProfileDouble("Layout", "fctPlaneV", fctBackPlaneCenterVDefault);
            name = Profiler.ReadProfileString("Layout", "perspectiveName", String.Empty);
        }

        public void SaveToRegistry()
        {
            Profiler.WriteProfileDouble("Layout", "fctPlaneH", fctBackPlaneCenterH);
            Profiler.WriteProfileDouble("Layout", "fctPlaneV", fctBackPlaneCenterV);
            Profiler.WriteProfileString("Layout", "perspectiveName", name);
        }

        /// <summary>
        /// Compares the two factors for exact equality and ignores name and Default; 0.75/0.25
        /// against 0.75/0.25 gives true, and null gives false.
        /// </summary>
        public bool HasEqualFactors(PerspectiveSettings other)
        {
            if (other == null)
            {
                return false;
            }
            return other.fctBackPlaneCenterH == fctBackPlaneCenterH && other.fctBackPlaneCenterV == fctBackPlaneCenterV;
        }
        /// <summary>
        /// Overwrites all four fields of other, including Default; other must not be null.
        /// </summary>
        public void CopyTo(PerspectiveSettings other)
        {
            other.bDefault = bDefault;
            other.fctBackPlaneCenterH = fctBackPlaneCenterH;
            other.fctBackPlaneCenterV = fctBackPlaneCenterV;
            other.name = name;
        }
    }
}
