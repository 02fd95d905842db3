/*
 * Holds the general FFT-view options and moves them between the registry profile and an XML
 * "General" element: legend, toolbar, grid, plane synchronization, pause, offline zooming,
 * plane-count adaptation, band spectrum and a data memory limit. Construction always reads the
 * registry first, so XML loading and cloning start from registry values and then overwrite them.
 * Registry saving is split into general, visual and time-axis groups, which SaveToRegistry runs
 * together. Of the loaders here, only XML sets the memory limit; otherwise it stays at a computed
 * static default.
 */
using System;
using System.Xml;
using qualelia.View;
using qualelia.FFT.Managed;
using qualelia.View.Utility;
using qualelia.View.Interfaces;

namespace qualelia.View.FFT
{
    public class GeneralSettings : MainRegistrySettings
    {
        /// <summary>
        /// Static initializers run in textual order, so this must stay above
        /// MaxSamplesAllPlanesDefault, which is derived from it; placed below, that derivation
        /// would read 0.
        /// </summary>
        public static int MaxDataMemoryMegabytesDefault = LayoutManager.GetMaxMB_FFT(524288);
        public static int MaxSamplesAllPlanesDefault = LayoutManager.GetMaxSamplesAllPlanes_FFT(MaxDataMemoryMegabytesDefault);

        public bool showGrid;
        
        public bool showLegend;
        public bool showToolbar;
        /// <summary>
        /// Stored under the key "modeZ" in both the registry and XML, not under its own name.
        /// </summary>
        public int synchronizePlanes;
        public string pauseChannel;
        public bool pauseEnable;
        public bool offlineZooming;
        public bool adaptPlaneCount;
        public int maxDataMemoryMegabytes;
        public bool bandSpectrum;

        private const string section = "General";

        /// <summary>
        /// Every field is set here, from LoadFromRegistry or fixed values, and the memory limit is
        /// reset to the static default on each construction.
        /// </summary>
        public GeneralSettings(FFTView.ViewMode viewMode) : base(viewMode)
        {
            LoadFromRegistry();
            maxDataMemoryMegabytes = MaxDataMemoryMegabytesDefault; //do not remember this
        }

        /// <summary>
        /// The pause channel and pause flag are set to empty and false rather than read, so a pause
        /// state is not restored by a registry load.
        /// </summary>
        public void LoadFromRegistry()
        {
            showLegend = Profiler.ReadProfileBool(section, "showLegend", true);
            showToolbar = Profiler.ReadProfileBool(section, "showToolbar", true);
            showGrid = Profiler.ReadProfileBool(section, "showGrid", true);
            synchronizePlanes = Profiler.ReadProfileInt(section, "modeZ", 0);
            pauseChannel = String.Empty;
            pauseEnable = false;
            offlineZooming = Profiler.ReadProfileBool(section, "offlineZooming", false);
            adaptPlaneCount = Profiler.ReadProfileBool(section, "adaptPlaneCount", true);
            bandSpectrum = Profiler.ReadProfileBool(section, "bandSpectrum", false);
        }
        /// <summary>
        /// Runs all three group writers; a caller that changed only one group can call that group's
        /// method alone.
        /// </summary>
        public void SaveToRegistry()
        {
            SaveToRegistryGeneral();
            SaveToRegistryVisuals();
            SaveToRegistryAxisTime();
        }
        public void SaveToRegistryGeneral()
        {
            Profiler.WriteProfileBool(section, "pauseEnable", pauseEnable);
            Profiler.WriteProfileBool(section, "offlineZooming", offlineZooming);
            Profiler.WriteProfileBool(section, "bandSpectrum", bandSpectrum);
        }
        public void SaveToRegistryAxisTime()
        {
            Profiler.WriteProfileInt(section, "modeZ", synchronizePlanes);
            Profiler.WriteProfileBool(section, "adaptPlaneCount", adaptPlaneCount);
        }
        public void SaveToRegistryVisuals()
        {
            Profiler.WriteProfileBool(section, "showLegend", showLegend);
            Profiler.WriteProfileBool(section, "showToolbar", showToolbar);
            Profiler.WriteProfileBool(section, "showGrid", showGrid);
        }

        /// <summary>
        /// Builds a registry-loaded instance, then overwrites its fields from a "General" child if
        /// one exists; without that child the result is the registry state with the default memory
        /// limit. The first four reads pass the registry value as fallback, and the memory limit
        /// falls back to the static default.
        /// </summary>
        public static GeneralSettings LoadFromXml(FFTView.ViewMode mode, XmlNode node)
        {
            GeneralSettings settings = new GeneralSettings(mode);
            // Rebinds node to the named child element; the XmlNode indexer yields null when no
            // such child exists.
            node = node[section];
            if (node != null)
            {
                settings.showLegend = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "showLegend", settings.showLegend);
                settings.showToolbar = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "showToolbar", settings.showToolbar);
                settings.showGrid = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "showGrid", settings.showGrid);
                settings.synchronizePlanes = qualelia.View.Utility.XmlHelper.LoadElementInt(node, "modeZ", settings.synchronizePlanes);
                settings.pauseChannel = qualelia.View.Utility.XmlHelper.LoadElementString(node, "pauseChannel");
                settings.pauseEnable = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "pauseEnable");
                settings.offlineZooming = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "offlineZooming");
                settings.adaptPlaneCount = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "adaptPlaneCount");
                settings.bandSpectrum = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "bandSpectrum");
                settings.maxDataMemoryMegabytes = qualelia.View.Utility.XmlHelper.LoadElementInt(node, "maxDataMem", MaxDataMemoryMegabytesDefault);
            }
            return settings;
        }

        /// <summary>
        /// Turns the legacy integer "inputMode" into the two flags, or reads the separate "bLength"
        /// and "bOrder" elements when it is absent, and returns whether either form was found.
        /// </summary>
        public static bool LoadOldInputModeFromXml(XmlNode node, out bool bLength, out bool bOrder)
        {
            int iMode = qualelia.View.Utility.XmlHelper.LoadElementInt(node, "inputMode", -1);
            // -1 is the fallback, so any non-negative value means the legacy element is present.
            if (iMode >= 0)//old node exists
            {
                switch ((FFTInputMode)iMode)
                {
                    case FFTInputMode.TimeFrequency://time - freq
                        bLength = false;
                        bOrder = false;
                        break;
                    case FFTInputMode.LengthOrder://firstLengthAndOrder
                        bLength = true;
                        bOrder = true;
                        break;
                    // Every other non-negative value, known or not, ends up as order without
                    // length.
                    default://FirstOrderSecondLength
                        bLength = false;
                        bOrder = true;
                        break;
                }
                return true;

            }
            else
            {
                bLength = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "bLength", false);
                bOrder = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "bOrder", false);
                // Reads bLength again with the opposite fallback: if the element is missing, false
                // is compared with true and the method returns false; if it holds "true", true
                // equals true and the method returns true.
                return qualelia.View.Utility.XmlHelper.LoadElementBool(node, "bLength", true) == bLength;
            }
        }

        /// <summary>
        /// Writes one "General" element whose child names match those LoadFromXml reads, including
        /// "modeZ" and "maxDataMem".
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement(section);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "showLegend", showLegend);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "showToolbar", showToolbar);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "showGrid", showGrid);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "modeZ", synchronizePlanes);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "pauseChannel", pauseChannel);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "pauseEnable", pauseEnable);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "offlineZooming", offlineZooming);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "adaptPlaneCount", adaptPlaneCount);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "bandSpectrum", bandSpectrum);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "maxDataMem", maxDataMemoryMegabytes);
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// The constructor reads the registry, then the initializer overwrites all ten fields, so
        /// the copy matches this instance whatever the registry holds.
        /// </summary>
        public GeneralSettings Clone()
        {
            return new GeneralSettings(this.Mode)
            {
                showLegend = this.showLegend,
                showToolbar = this.showToolbar,
                showGrid = this.showGrid,
                synchronizePlanes = this.synchronizePlanes,
                pauseChannel = this.pauseChannel,
                pauseEnable = this.pauseEnable,
                bandSpectrum = this.bandSpectrum,
                offlineZooming = this.offlineZooming,
                adaptPlaneCount = this.adaptPlaneCount,
                maxDataMemoryMegabytes = this.maxDataMemoryMegabytes
            };
        }
    }
}
