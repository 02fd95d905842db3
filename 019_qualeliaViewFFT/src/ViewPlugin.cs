/*
 * Registers two view types with the host (FFT and Cycle), creates an FFTView in the matching mode,
 * pulls the channel ids a saved view needs out of its XML, and builds the preferences tree for
 * both modes. The profilers are static and shared by every plugin instance: the static constructor
 * fills them with the online set of registry keys, and flipping OfflineHost rebuilds all twelve
 * with the other set. The Get*Profile accessors then pick the FFT or Cycle profiler by mode. The
 * host passed to SetHost or CreateView is stored, and GetChannels and GetPreferences later read it
 * as an IViewHost3.
 */
using qualelia.Client;
using qualelia.Client.Common;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View;
using qualelia.View.FFT;
using qualelia.View.FFT.Dialogs;
using qualelia.View.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace qualelia.View.FFT
{
    /// <summary>
    /// Plugin object handed to the host; one instance serves both view types it lists in GetViews.
    /// </summary>
    class ViewPlugin : qualelia.Client.View.IViewPlugin2
    {
        /// <summary>
        /// Whether the plugin runs inside the offline host; it selects which registry key family
        /// the static profilers point at.
        /// </summary>
        public bool OfflineHost
        {
            get => bOfflineHost;
            set
            {
                // InitProfilers runs only when the value really changes. Because the profilers are
                // static, changing this on one instance switches the profiles for every instance.
                if (value != bOfflineHost)
                    InitProfilers(value);
                bOfflineHost = value;
            }
        }
        /// <summary>
        /// Plain flag with no side effect. It is passed into every FFTView and hides most
        /// preference pages in GetPreferences.
        /// </summary>
        public bool PLRHost
        {
            get => plrHost;
            set => plrHost = value;
        }

        /// <summary>
        /// Makes sure the static profilers are never null before any instance exists, using the
        /// non-offline key set because OfflineHost starts out false.
        /// </summary>
        static ViewPlugin()
        {
            InitProfilers(false);
        }

        /// <summary>
        /// Any mode other than FFT gets the Cycle profiler; the five accessors below follow the
        /// same two-way rule.
        /// </summary>
        public static qualelia.View.Utility.Profiler GetMainProfile(FFTView.ViewMode mode)
        {
            if (mode == FFTView.ViewMode.FFT)
                return FFTProfiler;
            else
                return CycleProfiler;
        }

        public static qualelia.View.Utility.Profiler GetSpectrumSlaveProfile(FFTView.ViewMode mode)
        {
            if (mode == FFTView.ViewMode.FFT)
                return FFTSpectrumSlaveProfiler;
            else
                return CycleSpectrumSlaveProfiler;
        }

        public static qualelia.View.Utility.Profiler GetTimeSlaveProfile(FFTView.ViewMode mode)
        {
            if (mode == FFTView.ViewMode.FFT)
                return FFTTimeSlaveProfiler;
            else
                return CycleTimeSlaveProfiler;
        }

        public static qualelia.View.Utility.Profiler GetSliceSlaveProfile(FFTView.ViewMode mode)
        {
            if (mode == FFTView.ViewMode.FFT)
                return FFTSliceSlaveProfiler;
            else
                return CycleSliceSlaveProfiler;
        }

        public static qualelia.View.Utility.Profiler GetScatterSlaveProfile(FFTView.ViewMode mode)
        {
            if (mode == FFTView.ViewMode.FFT)
                return FFTScatterSlaveProfiler;
            else
                return CycleScatterSlaveProfiler;
        }

        public static qualelia.View.Utility.Profiler GetConfigDisplaySlaveProfile(FFTView.ViewMode mode)
        {
            if (mode == FFTView.ViewMode.FFT)
                return FFTConfigDisplaySlaveProfiler;
            else
                return CycleConfigDisplaySlaveProfiler;
        }

        /// <summary>
        /// Recreates all twelve static profilers, six per mode: a main one plus spectrum, time,
        /// slice, scatter and config display slaves. Each gets its own registry key path.
        /// </summary>
        private static void InitProfilers(bool bOffline)
        {
            if (bOffline)
            {
                // Offline key family, rooted under the analyzer's Views\Preferences branch.
                FFTProfiler = new qualelia.View.Utility.Profiler(@"Software\qualelia\qualeliaAnalyzer\Views\Preferences\FFT");
                FFTSpectrumSlaveProfiler = new qualelia.View.Utility.Profiler(@"Software\qualelia\qualeliaAnalyzer\Views\Preferences\FFT\Slave\Spectrum");
                FFTTimeSlaveProfiler = new qualelia.View.Utility.Profiler(@"Software\qualelia\qualeliaAnalyzer\Views\Preferences\FFT\Slave\Time");
                FFTSliceSlaveProfiler = new qualelia.View.Utility.Profiler(@"Software\qualelia\qualeliaAnalyzer\Views\Preferences\FFT\Slave\Slice");
                FFTScatterSlaveProfiler = new qualelia.View.Utility.Profiler(@"Software\qualelia\qualeliaAnalyzer\Views\Preferences\FFT\Slave\Scatter");
                FFTConfigDisplaySlaveProfiler = new qualelia.View.Utility.Profiler(@"Software\qualelia\qualeliaAnalyzer\Views\Preferences\FFT\Slave\ConfigDisplay");

                CycleProfiler = new qualelia.View.Utility.Profiler(@"Software\qualelia\qualeliaAnalyzer\Views\Preferences\FFT_Cycle");
                CycleSpectrumSlaveProfiler = new qualelia.View.Utility.Profiler(@"Software\qualelia\qualeliaAnalyzer\Views\Preferences\FFT\Slave\MainSlave_Cycle");
                CycleTimeSlaveProfiler = new qualelia.View.Utility.Profiler(@"Software\qualelia\qualeliaAnalyzer\Views\Preferences\FFT\Slave\Time_Cycle");
                CycleSliceSlaveProfiler = new qualelia.View.Utility.Profiler(@"Software\qualelia\qualeliaAnalyzer\Views\Preferences\FFT\Slave\Slice_Cycle");
                CycleScatterSlaveProfiler = new qualelia.View.Utility.Profiler(@"Software\qualelia\qualeliaAnalyzer\Views\Preferences\FFT\Slave\Scatter_Cycle");
                CycleConfigDisplaySlaveProfiler = new qualelia.View.Utility.Profiler(@"Software\qualelia\qualeliaAnalyzer\Views\Preferences\FFT\Slave\ConfigDisplay_Cycle");
            }
            else
            {
                // Online key family, rooted under a separate Preferences branch.
                FFTProfiler = new qualelia.View.Utility.Profiler(@"Software\qualelia\cytaRio\Preferences\FFT");
                FFTSpectrumSlaveProfiler = new qualelia.View.Utility.Profiler(@"Software\qualelia\cytaRio\Preferences\FFT\Slave\Spectrum");
                FFTTimeSlaveProfiler = new qualelia.View.Utility.Profiler(@"Software\qualelia\cytaRio\Preferences\FFT\Slave\Time");
                FFTSliceSlaveProfiler = new qualelia.View.Utility.Profiler(@"Software\qualelia\cytaRio\Preferences\FFT\Slave\Slice");
                FFTScatterSlaveProfiler = new qualelia.View.Utility.Profiler(@"Software\qualelia\cytaRio\Preferences\FFT\Slave\Scatter");
                FFTConfigDisplaySlaveProfiler = new qualelia.View.Utility.Profiler(@"Software\qualelia\cytaRio\Preferences\FFT\Slave\ConfigDisplay");

                CycleProfiler = new qualelia.View.Utility.Profiler(@"Software\qualelia\cytaRio\Preferences\FFT_Cycle");
                CycleSpectrumSlaveProfiler = new qualelia.View.Utility.Profiler(@"Software\qualelia\cytaRio\Preferences\FFT_Cycle\Slave\MainSlave_Cycle");
                CycleTimeSlaveProfiler = new qualelia.View.Utility.Profiler(@"Software\qualelia\cytaRio\Preferences\FFT_Cycle\Slave\Time_Cycle");
                CycleSliceSlaveProfiler = new qualelia.View.Utility.Profiler(@"Software\qualelia\cytaRio\Preferences\FFT_Cycle\Slave\Slice_Cycle");
                CycleScatterSlaveProfiler = new qualelia.View.Utility.Profiler(@"Software\qualelia\cytaRio\Preferences\FFT_Cycle\Slave\Scatter_Cycle");
                CycleConfigDisplaySlaveProfiler = new qualelia.View.Utility.Profiler(@"Software\qualelia\cytaRio\Preferences\FFT_Cycle\Slave\ConfigDisplay_Cycle");
            }
        }

        /// <summary>
        /// The two entries give each view type its id, its localized display name and a small and a
        /// large icon. GetViews returns this same array.
        /// </summary>
        public ViewPlugin()
        {
            views = new ViewInfo[]
            {
                new ViewInfo(FFTView.PluginViewTypeFFT, Properties.Resources.FFTview, global::qualelia.View.FFT.Properties.Resources.fft_small, global::qualelia.View.FFT.Properties.Resources.fft_large),
                new ViewInfo(FFTView.PluginViewTypeCycle, Properties.Resources.CycleView, global::qualelia.View.FFT.Properties.Resources.inCycleView_small, global::qualelia.View.FFT.Properties.Resources.inCycleView_large)
            };
        }

        /// <summary>
        /// OfflineHost is set through the property, so a true value rebuilds the static profilers.
        /// A false value leaves them as they are, since it matches the default.
        /// </summary>
        public ViewPlugin(string hostName)
            : this()
        {
            OfflineHost = hostName == "ANALYZER";
            PLRHost = hostName == "PLR";
        }

        /// <summary>
        /// Later CreateView(string) and GetPreferences() calls with no host argument reuse this
        /// host.
        /// </summary>
        public void SetHost(IViewHost host)
        {
            this.host = host;
        }

        public ViewInfo[] GetViews()
        {
            return views;
        }

        /// <summary>
        /// Uses the stored host, which stays null if neither SetHost nor the two-argument overload
        /// has been called.
        /// </summary>
        public IView CreateView(string viewType)
        {
            return CreateView(viewType, host);
        }

        /// <summary>
        /// Overwrites the stored host even when the view type turns out to be unknown. A host that
        /// does not implement IViewHost3 reaches FFTView as null.
        /// </summary>
        public IView CreateView(string viewType, IViewHost host)
        {
            SetHost(host);
            if (viewType == FFTView.PluginViewTypeFFT)
                return new FFTView(plrHost, OfflineHost, FFTView.ViewMode.FFT, host as IViewHost3);
            else if (viewType == FFTView.PluginViewTypeCycle)
                return new FFTView(plrHost, OfflineHost, FFTView.ViewMode.Cycle, host as IViewHost3);
            // Reached for any type id other than the two listed in the constructor.
            throw new Exception("Unknown view type!");
        }

        /// <summary>
        /// Appends to channels the ids that a saved view loads as ordinary channels. ChannelId
        /// elements owned by markers, formula zones or the secondary axis are left out. A second
        /// pass adds the Id attribute of active Channel elements. Existing entries in channels are
        /// kept, and nothing is deduplicated.
        /// </summary>
        public void GetChannels(System.Xml.XmlNode parentNode, List<string> channels)
        {
            // Every ChannelId below parentNode, including the ones excluded further down.
            XmlNodeList ids = parentNode.SelectNodes("descendant::ChannelId");
            // Only the first Slave element is used for the secondary axis exclusion.
            XmlNode secondaryAxisId = parentNode.SelectSingleNode("descendant::Slave");
            // The search starts at parentNode, so only markers and zones of this FFTView are
            // matched.
            XmlNode markersNode = parentNode.SelectSingleNode("descendant-or-self::FFTView/child::Markers");
            XmlNode zonesNode = parentNode.SelectSingleNode("descendant-or-self::FFTView/child::Zones");

            // Collects the exact XmlNode objects to skip. Matching is by node, not by text, so the
            // same id text elsewhere in the XML is still reported.
            List<XmlNode> channelForZones = new List<XmlNode>();
            if (markersNode != null)
            {
                // Every ChannelId inside a marker definition is excluded.
                XmlNodeList markers = markersNode.SelectNodes("child::MarkerDefinition");
                foreach (XmlNode marker in markers)
                {
                    XmlNodeList idList = marker.SelectNodes("descendant::ChannelId");
                    foreach (XmlNode id in idList)
                        channelForZones.Add(id);
                }
            }
            if (zonesNode != null)
            {
                // Zone channels are excluded only when the host's id parser reports them as
                // formula zones. Other zone channels stay in the result, and if no parser service
                // is available none are excluded.
                IChannelIdParser idParser = (IChannelIdParser)(host as IViewHost3).GetService(typeof(IChannelIdParser));
                if (idParser != null)
                {
                    XmlNodeList idList = zonesNode.SelectNodes("descendant::ChannelId");
                    foreach (var id in idList)
                    {
                        // The element is read from a non-generic list, so it is cast back to
                        // XmlNode before its text is used.
                        var text = (id as XmlNode).InnerText;
                        if (text != null && idParser.GetChannelType(text) == ChannelType.FormulaZone)
                            channelForZones.Add(id as XmlNode);
                    }
                }
            }
            // Channels referenced by the secondary axis (Slave) section are excluded as well.
            if (secondaryAxisId != null)
            {
                XmlNodeList idList = secondaryAxisId.SelectNodes("descendant::ChannelId");
                foreach (XmlNode id in idList)
                    channelForZones.Add(id);
            }
            // Example: a ChannelId with text A inside a MarkerDefinition is skipped, while another
            // ChannelId with text A directly under the view is added.
            foreach (XmlNode id in ids)
            {
                if (channelForZones.Contains(id))
                {
                    // Each excluded node occurs once in ids, so it is dropped after its match and
                    // later Contains checks scan a shorter list.
                    channelForZones.Remove(id);
                    continue;
                }

                channels.Add(id.InnerText);
            }

            // Second format: Channel elements carry the id in an attribute instead of a ChannelId
            // child.
            ids = parentNode.SelectNodes("descendant::Channel");
            foreach (XmlNode id in ids)
            {
                XmlAttribute activeAttribute = id.Attributes["Active"];
                // Channels flagged with this attribute are never reported, whatever their Active
                // value.
                if (id.Attributes["ChannelIdThatMustNotBeLoaded"] != null)
                    continue;
                // A missing Active attribute counts as active; any value other than "1" counts as
                // inactive.
                if (activeAttribute == null || activeAttribute.Value == "1")
                    channels.Add(id.Attributes["Id"].Value);
            }
        }

        /// <summary>
        /// Uses the host stored by SetHost or CreateView.
        /// </summary>
        public IViewPreferences GetPreferences()
        {
            return GetPreferences(host);
        }
        /// <summary>
        /// Builds one root node per mode, FFT first, then Cycle, with child pages under it. Each
        /// page is a delegate, so its control is only created when the tree asks for it.
        /// </summary>
        public IViewPreferences GetPreferences(IViewHost host)
        {
            var prefs = new GenericViewProperties();
            FFTView.ViewMode[] modes = new FFTView.ViewMode[] { FFTView.ViewMode.FFT, FFTView.ViewMode.Cycle };
            for (int i = 0; i < modes.Length; ++i)
            {
                FFTView.ViewMode mode = modes[i];
                bool fft = mode == FFTView.ViewMode.FFT;

                // info and prefSettingsAcquisition are declared inside the loop. Each mode's
                // delegates therefore capture that mode's own objects rather than the last
                // iteration's.
                ControlDialogInfo info = ControlDialogInfo.Get(plrHost, host as IViewHost3, mode, OfflineHost, true);
                // The preference pages edit settings freshly loaded from the registry for this
                // mode, not those of an open view.
                ManagerSettings prefSettingsAcquisition = ManagerSettings.LoadFromRegistry(plrHost, mode);

                string nodeTitle = fft ? Properties.Resources.FFTview : Properties.Resources.CycleView;
                // The Cycle root uses a different bitmap from the small icon registered in the
                // constructor.
                Bitmap nodeImage = fft ? global::qualelia.View.FFT.Properties.Resources.fft_small : global::qualelia.View.FFT.Properties.Resources.cycleexpert;
                var nodeMode = prefs.AddNode(
                    nodeTitle,
                    nodeImage,
                    null,
                    delegate ()
                    {
                        return new ControlGeneral(info, prefSettingsAcquisition, true);
                    });
                // The Visuals page is the only child page offered to every host type.
                prefs.AddNode(Properties.Resources.Visuals,
                    global::qualelia.View.FFT.Properties.Resources.palette,
                    nodeMode,
                    delegate ()
                    {
                        return new ControlVisuals(info, prefSettingsAcquisition);
                    });
                // The base, value and time axis pages are hidden when running in the PLR host.
                if (!plrHost)
                {
                    prefs.AddNode(Properties.Resources.BaseAxes,
                        global::qualelia.View.FFT.Properties.Resources.x_axis,
                        nodeMode,
                        delegate ()
                        {
                            return new ControlAxesBase(info, prefSettingsAcquisition);
                        });
                    prefs.AddNode(Properties.Resources.ValueAxes,
                        global::qualelia.View.FFT.Properties.Resources.y_axis,
                        nodeMode,
                        delegate ()
                        {
                            return new ControlAxisValue(info, prefSettingsAcquisition, 0, -1);
                        });
                    prefs.AddNode(Properties.Resources.TimeAxis,
                        global::qualelia.View.FFT.Properties.Resources.zaxis,
                        nodeMode,
                        delegate ()
                        {
                            return new ControlAxisTime(info, prefSettingsAcquisition);
                        });
                }
                // The spectra bands and events page exists only for FFT mode outside the PLR host.
                if (fft && !plrHost)
                {
                    // Loads the static spectrum slave settings before the page can be built, so
                    // the control opens with the stored values.
                    FFTSlaveCurveSettings.LoadFromRegistry();
                    prefs.AddNode("qualeliaInSpectra", global::qualelia.View.FFT.Properties.Resources.inspectra, nodeMode, delegate ()
                    {
                        return new SpectrumSpecificBandsAndEventsControl(info, prefSettingsAcquisition);
                    });
                }
                // The print node and the slave pages are hidden in the PLR host.
                if (!plrHost)
                {
                    // The print node is added directly to the root's Nodes instead of through
                    // AddNode.
                    nodeMode.Nodes.Add(new PrintPropertiesNode(nodeTitle, nodeImage, new PrintSettings(mode)));
                    // These settings objects are created eagerly, once per mode, and the delegate
                    // below reuses the same instances each time it builds the page.
                    GraphSlaveGeneralSettings generalSettingsspectrum = new GraphSlaveGeneralSettings(mode, typeof(SpectrumManager));
                    SpectrumBandTableSettings tableSettings = new SpectrumBandTableSettings(mode);
                    // The same slave page is titled as a spectrum slave in FFT mode and as a curve
                    // slave in Cycle mode.
                    prefs.AddNode(fft ? Properties.Resources.SpectrumSlave : Properties.Resources.CurveSlave, null, nodeMode, delegate ()
                    {
                        return new ControlSpectrumSlave(info, new SpectrumSlaveAcSettings(), new AdditonalLegendSettings(), generalSettingsspectrum, tableSettings);
                    });
                    // The time slave and config display slave pages are offered only in FFT mode.
                    if (fft)
                    {
                        GraphSlaveGeneralSettings generalSettingsTime = new GraphSlaveGeneralSettings(mode, typeof(TimeManager));
                        prefs.AddNode(Properties.Resources.TimeSlave, null, nodeMode, delegate ()
                        {
                            return new ControlTimeSlave(info, generalSettingsTime);
                        });
                        ConfigDisplayGeneralSettings generalSettingsConfigDisplay = new ConfigDisplayGeneralSettings(mode);
                        ConfigDisplaySettings configDisplaySetings = new ConfigDisplaySettings(mode);
                        prefs.AddNode(Properties.Resources.ConfigDisplaySlave, null, nodeMode, delegate ()
                        {
                            return new ControlConfigDisplaySlave(info, configDisplaySetings, generalSettingsConfigDisplay);
                        });
                    }
                }
            }
            return prefs;
        }
        /// <summary>
        /// Set by SetHost; may be null until a host is supplied.
        /// </summary>
        private IViewHost host;
        private bool plrHost;

        /// <summary>
        /// Static profilers selected by mode through the Get*Profile accessors and replaced as a
        /// group by InitProfilers.
        /// </summary>
        private static qualelia.View.Utility.Profiler FFTProfiler;
        private static qualelia.View.Utility.Profiler FFTSpectrumSlaveProfiler;
        private static qualelia.View.Utility.Profiler FFTTimeSlaveProfiler;
        private static qualelia.View.Utility.Profiler FFTSliceSlaveProfiler;
        private static qualelia.View.Utility.Profiler FFTScatterSlaveProfiler;
        private static qualelia.View.Utility.Profiler FFTConfigDisplaySlaveProfiler;
        private static qualelia.View.Utility.Profiler CycleProfiler;
        private static qualelia.View.Utility.Profiler CycleSpectrumSlaveProfiler;
        private static qualelia.View.Utility.Profiler CycleTimeSlaveProfiler;
        private static qualelia.View.Utility.Profiler CycleSliceSlaveProfiler;
        private static qualelia.View.Utility.Profiler CycleScatterSlaveProfiler;
        private static qualelia.View.Utility.Profiler CycleConfigDisplaySlaveProfiler;
        /// <summary>
        /// Filled once in the parameterless constructor and returned as the same array by GetViews.
        /// </summary>
        private ViewInfo[] views;
        /// <summary>
        /// Backing field of OfflineHost; compared in the setter to decide whether the profilers
        /// must be rebuilt.
        /// </summary>
        private bool bOfflineHost;
    }
}
