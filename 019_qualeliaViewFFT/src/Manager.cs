/*
 * Runs one FFT or cycle chart view. The constructor reads settings from the registry profile,
 * builds the chart and its helper managers, and starts a 75 ms WinForms timer. On each tick,
 * tAdvance_Tick collects curves that report new data and hands them to ProcessNewData; unless
 * paused, it then rescales axes, redoes layout, and updates markers, observers and slave views.
 * Settings travel as ManagerSettings snapshots: CreateSettings copies the current state, and
 * ApplySettings pushes clones into each manager, collecting a SettingsActions object that
 * PerformActions turns into data resets, layout, paint-data recalculation and invalidation.
 * Keyboard and mouse-wheel stepping go through two AdvancedRatchetStep instances, and the class
 * also handles channel-id drag and drop, zoom and scale commands, printing and the properties
 * tree.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Xml;

using qualelia.View.Utility;
using qualelia.FFT.Managed;
using qualelia.Utility;
using cytaRio.Shared.Inspectra;
using qualelia.PropertiesNode;
using qualelia.Client.Connector;
using qualelia.Client.Connector.ProxyServices;
using System.Linq;
using qualelia.Client.View;
using qualelia.Client.Data;
using qualelia.Logging;
using System.Threading;

namespace qualelia.View.FFT
{
    /// <summary>
    /// Manager that has a lot of the tasks
    /// Most of the things happen here
    /// </summary>
    public class Manager : IDisposable, IGraphManager, IManager, IMouseWheelHandler, IManagerWithMarkers, IPaintMetadataRetriever
    {
        /// <summary>
        /// Owning view. The manager reads its Mode, Provider, Printing flag, OfflineHost flag and
        /// AllSlavesManager, and returns it as the print control.
        /// </summary>
        FFTView view;
        #region FIELDS
        #region IN Plugin
        /// <summary>
        /// These settings objects are reassigned to clones in ApplySettings. Callers should read
        /// them through the properties rather than keep references across an apply.
        /// </summary>
        GeneralSettings generalSettings;
        ResourceSettings resSettings;
        UserInteractionSettings userInteractionSettings;
        PrintSettings printSettings;

        /// <summary>
        /// the chart
        /// </summary>
        ChartBase chart;
        /// <summary>
        /// Wraps the current chart. ConfigureChart disposes and rebuilds it whenever the chart type
        /// changes, and the stack manager is created on top of it.
        /// </summary>
        OverlayWindowManager olwManager;

        /// <summary>
        /// The marker manager, both legends and the layout manager are created once in the
        /// constructor. ConfigureChart re-creates the marker manager and both legends for a new
        /// chart, carrying their settings over.
        /// </summary>
        MarkerManager markerManager;
        AdditionalLegend additionalLegend;
        Legend legend;
        LayoutManager layManager;
        /// <summary>
        /// managing the GDI+ recourses like Pens, Fonts brushes
        /// </summary>
        ResourceManager resManager;
        /// <summary>
        /// managing Zones (i.e. green and red areas)
        /// </summary>
        ZoneManager zoneManager;
        /// <summary>
        /// managing all AcPairs in the chart
        /// </summary>
        AcManager acManager;
        /// <summary>
        /// managing all AbAxes in the chart
        /// </summary>
        AbManager abManager;
        /// <summary>
        /// managing the timeAxis
        /// </summary>
        Atmanager atManager;
        /// <summary>
        /// managing the pause data
        /// </summary>
        PauseManager pauseManager;
        /// <summary>
        /// Built from olwManager and chart, so ConfigureChart replaces it together with them.
        /// </summary>
        StackManager stackManager;
        WaterfallAxisManager waterfallAxisManager;
        ColorManager colorManager;
        #endregion
        #region Periodic Calculation
        /// <summary>
        /// if paused then the chart is not updated
        /// </summary>
        bool paused = false;
        /// <summary>
        /// timer to start periodic calculating
        /// </summary>
        System.Windows.Forms.Timer tAdvance;
        /// <summary>
        /// saves the alle curves that advance and but not yet have advanced
        /// </summary>
        List<Curve> zAdvanceList = new List<Curve>();
        /// <summary>
        /// helper class that can take care of the StepResults 1 q and shift up down
        /// </summary>
        AdvancedRatchetStep keyStep;

        /// <summary>
        /// A second ratchet used only for wheel notches. SimpleOperation is switched on in the
        /// constructor, and the 300 ms timer below resets it.
        /// </summary>
        AdvancedRatchetStep keyStepMouseWheel;
        /// <summary>
        /// Started after each wheel notch and stopped by the next one. It fires only after a 300 ms
        /// pause, and its tick clears the wheel state.
        /// </summary>
        System.Windows.Forms.Timer mousewheelHandlerTimer;
        /// <summary>
        /// Target for HandleMouseWheel. When it is null, wheel deltas are ignored.
        /// </summary>
        IMouseWheelHandler mouseWheelHandler;
        /// <summary>
        /// These three flags remember the kind of the previous notch (control or not, up or down).
        /// A following notch of the same kind only calls Increase on the running ratchet instead of
        /// resetting it with a new handler.
        /// </summary>
        bool mouseWheelControlPressed = false;
        bool mouseWheelUp = false;
        bool mouseWheelDown = false;

        /// <summary>
        /// Passed to every ChangeStaticStepSize call when Shift is pressed or released during
        /// stepping.
        /// </summary>
        int numberOfStepsFromShiftToNormal = 1;
        int staticStepSizeMaxSteps = 15;
        #endregion
        #endregion

        /// <summary>
        /// Set through SetSelected. The scale and zoom commands refresh the view's zoom and
        /// manual-scale buttons only while this is true.
        /// </summary>
        bool selected;
        public Manager(FFTView view, bool plrHost)
        {
            this.view = view;
            // Runs first, so any values it migrates and saves to the registry are the ones the
            // LoadFromRegistry calls below read.
            CopyOldPreferences(plrHost);

            userInteractionSettings = new UserInteractionSettings(ViewPlugin.GetMainProfile(view.Mode));
            userInteractionSettings.LoadFromRegistry();
            printSettings = new PrintSettings(view.Mode);
            generalSettings = new GeneralSettings(view.Mode);

            // plrHost selects the registry variant. The loaded back color is copied onto the view
            // control at once.
            resSettings = ResourceSettings.LoadFromRegistry(view.Mode, plrHost);
            (view as Control).BackColor = resSettings.backColor;

            LayoutSettings ls = new LayoutSettings(view.Mode);

            // The saved layout mode picks the chart class: Contour creates a ContourChart, any
            // other mode a GraphChart. ConfigureChart later swaps the class when the mode changes.
            chart = (ls.LayoutMode == LayoutMode.Contour) ? (ChartBase)new ContourChart(this) : (ChartBase)new GraphChart(this);
            // The chart starts hidden. VisualizeSubControls toggles it together with the axes when
            // the bounds become empty or non-empty.
            chart.Visible = false;
            (view as Control).Controls.Add(chart);

            olwManager = new OverlayWindowManager(chart);
            olwManager.Visible = true;
            // The manager is passed twice, once for each interface role StackManager expects,
            // together with the triangle height constant of SpectrumSlaveChart.
            stackManager = new StackManager(olwManager, this, this, chart, SpectrumSlaveChart.TrianglePixelHeight);

            markerManager = new MarkerManager(this);
            legend = new Legend(this);
            // Must come after the legend, because AdditionalLegend receives it.
            additionalLegend = new AdditionalLegend(chart, this, legend);
            layManager = new LayoutManager(this);
            resManager = new ResourceManager();
            
            zoneManager = new ZoneManager(this);
            acManager = new AcManager(this);
            abManager = new AbManager(this, null, false);
            atManager = new Atmanager(this);
            waterfallAxisManager = new WaterfallAxisManager(this);
            colorManager = new ColorManager(this);

            zAdvanceList = new List<Curve>();
            // Each tick stops this timer and restarts it only when processing ends. Ticks
            // therefore never overlap, and the 75 ms count starts after the previous tick's work.
            tAdvance = new System.Windows.Forms.Timer();
            tAdvance.Tick += new EventHandler(tAdvance_Tick);
            tAdvance.Interval = 75; //every 75ms new data is retrieved
            tAdvance.Start();

            // Needs the data provider, so it is created after the view's Provider is available.
            pauseManager = new PauseManager(view.Provider, this);

            keyStep = new AdvancedRatchetStep();
            keyStepMouseWheel = new AdvancedRatchetStep();
            keyStepMouseWheel.SimpleOperation = true;
            // Not started here. The wheel methods start it on each notch.
            mousewheelHandlerTimer = new System.Windows.Forms.Timer();
            mousewheelHandlerTimer.Interval = 300;
            mousewheelHandlerTimer.Tick += new EventHandler(mousewheelHandlerTimer_Tick);
            // Starts empty so that DragAllowed and DragStrings work before any drag has happened.
            dragStrings = new List<string>();
        }

        /// <summary>
        /// Reads the general settings that are current at call time, so it follows every
        /// ApplySettings.
        /// </summary>
        public bool BandSpectrum => generalSettings.bandSpectrum;

        /// <summary>
        /// Pauses the advance timer.
        /// </summary>
        public void PauseAdvanceTimer()
        {
            tAdvance.Stop(); //stop Advanceing the timer so that no (redundant) new calculations are done (and the new data curves are reused instead)
        }
        /// <summary>
        /// Unpauses the advance timer.
        /// </summary>
        /// <param name="callTimerTickMethodOnce">if true the eventhandler tAdvance_Tick will be called once after the unpausing</param>
		public void UnPauseAdvanceTimer(bool callTimerTickMethodOnce)
        {
            // Restarting before the optional forced tick is harmless, because the tick stops the
            // timer itself and starts it again at the end.
            tAdvance.Start();
            if (callTimerTickMethodOnce)
                ForceAdvanceTick();
        }

		internal void ForceAdvanceTick()
		{
			// Calls the handler directly with a null sender, which it ignores. The tick ends by
			// starting tAdvance, so a forced tick leaves the timer running even after
			// PauseAdvanceTimer, unless the view is disposing, in which case the tick returns
			// before restarting it.
			tAdvance_Tick(null, new EventArgs());
		}

		/// <summary>
		/// Returns the InputMode of the main/lowest planecurve.
		/// </summary>
		public FFTInputMode MainInputMode
        {
            get
            {
                // Falls back to Instance when no synchronization curve exists, for example while
                // the view has no curves.
                Curve c = acManager.GetSynchronizationCurve();
                if (c == null) return FFTInputMode.Instance;
                return c.InputMode;
            }
        }

        /// <summary>
        /// One-time migration of the legacy "Preferences\FFTView" or "FFTViewPlr" profile keys into
        /// ManagerSettings. It runs only when the Resources section has no positive version and the
        /// view is in FFT mode, and it writes the result back with SaveToRegistry.
        /// </summary>
        void CopyOldPreferences(bool plrHost)
        {
            qualelia.View.Utility.Profiler prof = ViewPlugin.GetMainProfile(view.Mode);
            // The section name depends on plrHost, so the plr and non-plr hosts are migrated
            // separately.
            int settingsVersion = prof.ReadProfileInt(plrHost ? "Resources_plr" : "Resources", "version", 0);
            if (settingsVersion > 0)
                return;
            if (view.Mode != FFTView.ViewMode.FFT)
                return;

            ManagerSettings s = ManagerSettings.LoadFromRegistry(plrHost, view.Mode);
            LayoutSettings layS = s.layoutSettings;
            ResourceSettings resS = s.resourceSettings;
            // Assumes at least one base axis, one value axis and one curve setting. The first
            // curve setting must be an FFTCurveSettings, otherwise the as-cast yields null and the
            // later assignments throw.
            AxisBaseSettings baseS = s.abSettings.axisSettingsList[0];
            FFTCurveSettings fftCurveSettings = s.acSettings.curveSettingsList[0] as FFTCurveSettings;
            AxisValueSettings valueS = s.acSettings.axisSettingsList[0];


            string name = "Preferences\\" + (plrHost ? "FFTViewPlr" : "FFTView");

            // Any nonzero AxisXType becomes Logarithmic, and only 0 (also the default when the key
            // is missing) gives Linear.
            s.abSettings.scaleType = prof.ReadProfileInt(name, "AxisXType", 0) == 0 ? ScaleType.Linear : ScaleType.Logarithmic;

            layS.baseFlipped = prof.ReadProfileBool(name, "FlipXScale", layS.baseFlipped);
            layS.valueFlipped = prof.ReadProfileBool(name, "FlipYScale", layS.baseFlipped);

            layS.baseAlign = (Alignment)prof.ReadProfileInt(name, "alignment", (int)layS.baseAlign);

            // AxisPlacement is stored as AnchorStyles flags and defaults to Bottom|Left. Which
            // flag positions which axis depends on the base alignment: with a vertical base, Top
            // places the value axis and Left places the base axis; with a horizontal base the
            // roles swap. For example, Bottom|Left with a horizontal base puts the base axis at
            // BottomRight and the value axis at TopLeft.
            AnchorStyles align = (AnchorStyles)prof.ReadProfileInt(name, "AxisPlacement", (int)(AnchorStyles.Bottom | AnchorStyles.Left));
            if (layS.baseAlign == Alignment.Vertical)
            {
                valueS.prefPosition = (align & AnchorStyles.Top) != 0 ? Position.TopLeft : Position.BottomRight;
                baseS.Position = (align & AnchorStyles.Left) != 0 ? Position.TopLeft : Position.BottomRight;
            }
            else
            {
                baseS.Position = (align & AnchorStyles.Top) != 0 ? Position.TopLeft : Position.BottomRight;
                valueS.prefPosition = (align & AnchorStyles.Left) != 0 ? Position.TopLeft : Position.BottomRight;
            }

            // One legacy key can feed several new fields: "font" sets the axis, label and legend
            // fonts, "colorFore" sets foreground and grid, and "colorBack" sets view and chart
            // background.
            resS.fontAxis = prof.ReadProfileFont(name, "font", resS.fontAxis);
            resS.fontLabel = prof.ReadProfileFont(name, "font", resS.fontLabel);
            resS.fontLegend = prof.ReadProfileFont(name, "font", resS.fontLegend);
            resS.foreColor = prof.ReadProfileColor(name, "colorFore", resS.foreColor);
            resS.gridColor = prof.ReadProfileColor(name, "colorFore", resS.gridColor);
            resS.backColor = prof.ReadProfileColor(name, "colorBack", resS.backColor);
            resS.chartColor = prof.ReadProfileColor(name, "colorBack", resS.chartColor);

            resS.colorPool[0] = prof.ReadProfileColor(name, "colorOk", resS.colorPool[0]);
            // A nonzero limitMode becomes one vertical zone. Its color comes from colorNok
            // (default OrangeRed) and its static limit from limitValue (default 0.75).
            int limitMode = prof.ReadProfileInt(name, "limitMode", 0);
            if (limitMode != 0)
            {
                VerticalZoneSettings vs = new VerticalZoneSettings();
                vs.Color = prof.ReadProfileColor(name, "colorNok", Color.OrangeRed);
                vs.DynSettings.SetStatic(prof.ReadProfileDouble(name, "limitValue", 0.75));
                s.zoneSettings.ySettings.Add(vs);
            }

            fftCurveSettings.CurveStyle = (CurveStyle)prof.ReadProfileInt(name, "style", (int)fftCurveSettings.CurveStyle);
            fftCurveSettings.CalcSettings.ResData = prof.ReadProfileInt(name, "nrBins", fftCurveSettings.CalcSettings.ResData);
            fftCurveSettings.CalcSettings.SurpressDc = prof.ReadProfileBool(name, "suppressDC", fftCurveSettings.CalcSettings.SurpressDc);
            fftCurveSettings.CalcSettings.Window = (FFTWindow)prof.ReadProfileInt(name, "win", (int)fftCurveSettings.CalcSettings.Window);
            fftCurveSettings.CalcSettings.ValueMode = (FFTValueMode)prof.ReadProfileInt(name, "yMode", (int)fftCurveSettings.CalcSettings.ValueMode);
            fftCurveSettings.AverageCount = prof.ReadProfileInt(name, "averageCount", fftCurveSettings.AverageCount);
            fftCurveSettings.EnableAveraging = prof.ReadProfileBool(name, "applyAveraging", fftCurveSettings.EnableAveraging);
            fftCurveSettings.CalcSettings.AveragingType = (AveragingType)prof.ReadProfileInt(name, "averagingType", (int)fftCurveSettings.CalcSettings.AveragingType);

            // acquisitionType 0 means no overlap. Any other value turns overlapValue from percent
            // into a fraction, so the default 50 becomes 0.5.
            if (prof.ReadProfileInt(name, "acquisitionType", 0) == 0) //instance (no retrigger)
                fftCurveSettings.CalcSettings.Overlap = 0;
            else // retrigger
                fftCurveSettings.CalcSettings.Overlap = .01f * prof.ReadProfileInt(name, "overlapValue", 50);

            // A nonzero AxisYType overrides the stored component and forces Complex.
            fftCurveSettings.CalcSettings.Component = (FFTComponent)prof.ReadProfileInt(name, "component", (int)FFTComponent.No);
            if (prof.ReadProfileInt(name, "AxisYType", 0) != 0)
                fftCurveSettings.CalcSettings.Component = FFTComponent.Complex;

            valueS.min = prof.ReadProfileDouble(name, "scaleYMin", valueS.min);
            valueS.max = prof.ReadProfileDouble(name, "scaleYMax", valueS.max);
            valueS.scalingMode = (ScalingMode)prof.ReadProfileInt(name, "scaleYMode", (int)valueS.scalingMode);

            // Persists the migrated settings, so the registry loads in the constructor see them.
            s.SaveToRegistry();

        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // All disposals that release provider references run inside this Begin/End bracket.
            // The zone and base-axis managers get the provider explicitly for that.
            view.Provider.BeginRemoveReferences();

            acManager.Dispose();
            markerManager.Dispose();
            pauseManager.Dispose();
            zoneManager.Dispose(view.Provider);
            olwManager.Dispose();
            resSettings.Dispose();
            resManager.Dispose();

            // Unsubscribes before disposing, so a pending tick cannot run against managers that
            // are already disposed.
            tAdvance.Tick -= new EventHandler(tAdvance_Tick);
            tAdvance.Dispose();

            // Null checks guard the wheel timer and the ratchets.
            if (mousewheelHandlerTimer != null)
            {
                mousewheelHandlerTimer.Tick -= new EventHandler(mousewheelHandlerTimer_Tick);
                mousewheelHandlerTimer.Dispose();
            }
            if (null != keyStep)
                keyStep.Dispose();
            if (null != keyStepMouseWheel)
                keyStepMouseWheel.Dispose();
            legend.CustomDispose();

            abManager.Dispose(view.Provider);

            view.Provider.EndRemoveReferences();
        }

        /// <summary>
        /// Output parameters into the xmlWriter
        /// </summary>
        /// <param name="xmlOut"></param>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            try
            {
                // Written first. LoadFromXml returns without changes for any document whose
                // version element is not 2.
                XmlHelper.AddElement(xmlOut, "version", 2); //new config files are not compatible with old ones, not used since 4.3.0

                // Element order mirrors the manager structure. LoadNewXmlSettings reads each block
                // back by name, not by position.
                userInteractionSettings.SaveToXml(xmlOut);
                printSettings.SaveToXml(xmlOut);
                resSettings.SaveToXml(xmlOut);
                generalSettings.SaveToXml(xmlOut);
                
                layManager.SaveToXml(xmlOut);
                markerManager.SaveToXml(xmlOut);
                zoneManager.SaveToXml(xmlOut);
                acManager.SaveToXml(xmlOut);
                abManager.SaveToXml(xmlOut);
                atManager.SaveToXml(xmlOut);

                colorManager.SaveToXml(xmlOut);
                additionalLegend.SaveToXml(xmlOut);
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Retrieves input from the XmlNode
        /// Is called by the plugin when a view should be loaded
        /// </summary>
        /// <param name="node"></param>
        public void LoadFromXml(XmlNode node)
        {
            try
            {
                // A missing version element reads as 0, so documents without it are ignored and
                // the current settings stay untouched.
                int version = XmlHelper.LoadElementInt(node, "version", 0);
                if (version != 2)
                    return;

                // Starts from a snapshot of the current state. LoadNewXmlSettings then replaces
                // most members and loads user interaction settings in place; the legacy loaders
                // patch s.acSettings afterwards, so they work on the curve list that
                // acManager.LoadFromXml produced.
                ManagerSettings s = CreateSettings(); // s will be configured from xml
                LoadNewXmlSettings(node, s);
                LoadOldBandSettings(node, s.acSettings);
                LoadOldMechanicalSetting(node, s.acSettings);
                LoadOldAdvanceUnitSettings(node, s.acSettings);
                LoadOldAmplitudeScaling(node, s.acSettings);

                // Applies everything in one pass, so the data resets, layout and invalidation
                // happen once for the whole document.
                ApplySettings(s);

                // Activates the view and lays it out only when curves were created; an empty
                // document leaves the view's Active flag as it was.
                if (acManager.Curves.Count > 0)
                {
                    view.Active = true;
                    layManager.DoLayout(new HashSet<IGraphManager>());
                }

                var managerUpdatedObject = new ManagerUpdatedObject(true);
                // Tells every slave view that the manager changed after a load.
                view.AllSlavesManager.ManagerUpdated(managerUpdatedObject, false);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static void LoadOldBandSettings(XmlNode node, AcSettings acSettings)
        {
            //old style of loading band settings
            XmlNode sl = node["Slave"];
            // Walks Slave/SpectrumManager/AcManager/AcPair, returning quietly at the first missing
            // element. Documents without this legacy structure are left unchanged.
            if (sl == null) return;
            XmlNode sn = sl["SpectrumManager"];
            if (sn == null) return;
            XmlNode acN = sn["AcManager"];
            if (acN == null) return;
            XmlNode acP = acN["AcPair"];
            if (acP == null) return;
            XmlNodeList curves = acP.SelectNodes("child::Curve");
            if (curves == null) return;
            // Becomes true after the first Curve node. Only that node carries the bands-and-events
            // block, and a failed load of it aborts the whole method.
            bool first = false;
            foreach (XmlNode c in curves)
            {
                if (!first)
                {
                    first = true;
                    if (!BandsAndEventsSettings.LoadFromXml(acSettings.bandsAndEventsSettings, c))
                        return;
                }

                Guid gId;
                // Curve nodes without a parseable Guid id, or whose id matches no curve setting,
                // are skipped.
                if (Guid.TryParse(XmlHelper.LoadElementString(c, "id", ""), out gId))
                {
                    CurveSettings match = acSettings.curveSettingsList.Find(x => { return x.CurveId == gId; });
                    if (match != null)
                    {
                        XmlNodeList sblist = c.SelectNodes("child::SpectrumBandMetadata");
                        // Existing band metadata is cleared only when the node holds replacement
                        // entries, so a curve node without SpectrumBandMetadata keeps what the
                        // new-style loader produced.
                        if (sblist.Count > 0) match.BandMetadata.Clear();
                        foreach (XmlNode n in sblist)
                        {
                            ViewBandMetadata vmetadata = new ViewBandMetadata();
                            ViewBandMetadata.LoadFromXml(vmetadata, n);
                            match.BandMetadata.Add(vmetadata);
                        }
                    }
                }
            } //end foreach curves

        }
        private static void LoadOldMechanicalSetting(XmlNode node, AcSettings acSettings)
        {
            //if mechanical was previously checked, also check latest signals for usage of all data
            XmlNode ng = node["General"];
            if (ng == null)
                return;
            // A missing "mechanical" element reads as false and changes nothing.
            bool mechanical = XmlHelper.LoadElementBool(ng, "mechanical", false);
            if (mechanical)
            {
                foreach (CurveSettings curveset in acSettings.curveSettingsList)
                {
                    FFTCurveSettings fftcurveset = curveset as FFTCurveSettings;
                    if (fftcurveset == null)
                        continue;
                    // Only FFT curve settings without an InspectraId get UseAllBins switched off.
                    if (!String.IsNullOrEmpty(curveset.InspectraId))
                        continue; //we can't set this option on chIns signals as its always 'UseAllBins' = true
                    fftcurveset.UseAllBins = false;
                }
            }
        }

        private static void LoadOldAdvanceUnitSettings(XmlNode node, AcSettings acSettings)
        {
            // Runs on every load, not only legacy ones. Any FFT curve still using SecondBinary is
            // remapped: Retrigger input gives ValueRetrigAbsolute, and every other input mode
            // gives ValueInstanceAbsolute.
            foreach (CurveSettings curveset in acSettings.curveSettingsList)
            {
                FFTCurveSettings fftcurveset = curveset as FFTCurveSettings;
                if (fftcurveset == null)
                    continue;
                if (fftcurveset.AdvanceUnit == InspectraUnit.SecondBinary)
                {
                    if (fftcurveset.CalcSettings.InputMode == FFTInputMode.Retrigger)
                        fftcurveset.AdvanceUnit = InspectraUnit.ValueRetrigAbsolute;
                    else
                        fftcurveset.AdvanceUnit = InspectraUnit.ValueInstanceAbsolute;
                }
            }
        }

        private static void LoadOldAmplitudeScaling(XmlNode node, AcSettings acSettings)
        {
            //old style of loading amplitude scaling settings
            XmlNode acN = node["AcManager"];
            // Reads AcManager from the document root, not under Slave as the band loader does.
            if (acN == null) return;
            XmlNodeList acPList = acN.SelectNodes("child::AcPair");

            // Tracks value axes that already received a scaling, so when several curves share an
            // axis, only the first scaled curve sets it.
            List<AxisValueSettings> sets = new List<AxisValueSettings>();

            foreach (XmlNode ac in acPList)
            {
                XmlNodeList curves = ac.SelectNodes("child::Curve");
                for (int i = 0; i < curves.Count; i++)
                {
                    XmlNode c = curves[i];

                    string id = XmlHelper.LoadElementString(c, "id", "");

                    // A missing element reads as None, and such curves are skipped.
                    InspectraAmplitudeScaling oldScaling = (InspectraAmplitudeScaling)XmlHelper.LoadElementInt(c, "amplitudeScaling", (int)InspectraAmplitudeScaling.None);
                    if (oldScaling != InspectraAmplitudeScaling.None)
                    {
                        FFTCurveSettings match = acSettings.GetCurveSettings(id) as FFTCurveSettings;
                        if (match != null)
                        {
                            double factor = AxisValueSettings.GetAmplitudeScalingFactor(oldScaling, false);
                            // Divides the curve factor by the scaling factor. If
                            // GetAmplitudeScalingFactor returned 2, a factor of 1 would become
                            // 0.5.
                            match.Factor = match.Factor / factor;
                            if (!String.IsNullOrEmpty(id))
                            {
                                // The axis lookup needs a non-empty id. Curves without one only
                                // get their factor adjusted.
                                AxisValueSettings valAx = acSettings.GetAxisValueSettingsOfCurve(id);
                                if (valAx != null && !sets.Contains(valAx))
                                {
                                    sets.Add(valAx);
                                    valAx.amplitudeScaling = oldScaling;
                                }
                            }
                        }
                    }
                }
            }
        }

        void LoadNewXmlSettings(XmlNode node, ManagerSettings s)
        {
            // Loaded in place into the clone from CreateSettings, while most other members below
            // are replaced by freshly loaded objects.
            s.userInteractionSettings.LoadFromXml(node);
            s.printSettings = PrintSettings.LoadFromXml(view.Mode, node);
            // The current resource settings are passed along as well.
            s.resourceSettings = ResourceSettings.LoadFromXml(view.Mode, node, resSettings);
            s.generalSettings = GeneralSettings.LoadFromXml(view.Mode, node);

            // Order matters here. Marker settings must be loaded before OldLabelManager, which
            // receives them, and the old labels it returns are handed on to AbManager.LoadFromXml.
            s.layoutSettings = LayoutSettings.LoadFromXml(view.Mode, node);
            s.markerSettings = MarkerSettings.LoadFromXml(view.Mode, node);
            s.zoneSettings = ZoneManagerSettings.LoadFromXml(node);
            List<OldLabelSettings> oldLabels = OldLabelManager.LoadFromXml(node, s.markerSettings);

            // An instance call that needs the general settings loaded just above.
            s.acSettings = acManager.LoadFromXml(node, s.generalSettings);
            s.abSettings = AbManager.LoadFromXml(view.Mode, node, oldLabels);
            s.atSettings = Atmanager.LoadFromXml(view.Mode, node);

            s.colorSettings = ColorManager.LoadFromXml(view.Mode, node);
            // Uses the property, which returns the same field. Without an additional legend,
            // alSettings keeps the value from CreateSettings.
            if (AdditionalLegend != null)
                s.alSettings = AdditionalLegend.LoadFromXml(node);
        }


        /// <summary>
        /// Snapshot of the whole manager. The four plain settings objects are cloned, and each
        /// sub-manager builds its own settings object. LoadFromXml, GetProperties and OnCurveChange
        /// all start from this snapshot.
        /// </summary>
        public ManagerSettings CreateSettings()
        {
            ManagerSettings s = new ManagerSettings();
            s.userInteractionSettings = userInteractionSettings.Clone();
            s.printSettings = printSettings.Clone();
            s.resourceSettings = resSettings.Clone();
            s.generalSettings = generalSettings.Clone();

            s.layoutSettings = layManager.CreateSettings();
            s.markerSettings = markerManager.CreateSettings();
            s.zoneSettings = zoneManager.CreateSettings();
            s.acSettings = acManager.CreateSettings();
            s.abSettings = abManager.CreateSettingsWithAxesSettings();
            s.atSettings = atManager.CreateSettings();
            s.colorSettings = colorManager.CreateSettings();
            // alSettings stays unset when there is no additional legend.
            if (additionalLegend != null)
                s.alSettings = additionalLegend.CreateSettings();
            return s;
        }

        public void ApplySettings(ManagerSettings newSettings)
        {
            SettingsActions a = new SettingsActions(false, false);
            var managerUpdatedObject = new ManagerUpdatedObject(false);
            // False while a properties-dialog snapshot exists (ApplyingShownProperties), and
            // passed on to the layout manager's ApplySettings.
            bool conf = !ApplyingShownProperties;

            PreconfigureSettings(newSettings);

            // Every manager update that may drop provider references runs between Begin and
            // EndRemoveReferences.
            view.Provider.BeginRemoveReferences();

            userInteractionSettings = newSettings.userInteractionSettings.Clone();
            printSettings = newSettings.printSettings.Clone();

            // Resources and general settings are applied first, because later managers may read
            // Res and General back through this manager while they apply their own settings.
            ApplyResources(newSettings.resourceSettings.Clone(), a, managerUpdatedObject);
            ApplyGeneral(newSettings.generalSettings.Clone(), a);

            pauseManager.ApplySettings(newSettings.generalSettings.Clone(), a);

            // The synchronization curve is chosen before layout and curve settings are applied, so
            // both see the new choice.
            acManager.ApplySynchronizationCurve(newSettings.acSettings.SynchronizationCurveId, newSettings.acSettings.curveSettingsList, a);
            layManager.ApplySettings(newSettings.layoutSettings.Clone(), a, managerUpdatedObject, false, conf);

            zoneManager.ApplySettings(newSettings.zoneSettings.Clone(), view.Provider, a, managerUpdatedObject);
            markerManager.ApplySettings(newSettings.markerSettings.Clone(), a, managerUpdatedObject);
            acManager.ApplySettings(newSettings.acSettings, a, managerUpdatedObject, false);
            abManager.ApplySettings(newSettings.abSettings, a, managerUpdatedObject);
            atManager.ApplySettings(newSettings.atSettings, a);
            colorManager.ApplySettings(newSettings.colorSettings, a);
            legend.ApplySettings(a);
            additionalLegend.ApplySettings(newSettings.alSettings, a);

            // Mode value 0 is the FFT mode. The layout manager is told the largest sample count
            // for FFT, or the largest value count for cycle mode.
            if ((int)view.Mode == 0) //FFT mode
                layManager.TakeMaxNumberOfSamplesIntoAccount_FFT(acManager.GetMaxNumberOfSamples_FFT());
            else
                layManager.TakeMaxNumberOfValuesIntoAccount_Cycle(acManager.GetMaxNumberOfValues_Cycle());

            view.Provider.EndRemoveReferences();

            view.ClearLeftWidth();
            // First pass with only the data-clearing and paint-data flags, so the view's
            // ManagerUpdated sees reset and recalculated paint data. The full action set,
            // including layout and invalidation, runs afterwards.
            SettingsActions a2 = new SettingsActions(false, false);
            a2.clearAllData = a.clearAllData;
            a2.clearAllDataOffline = a.clearAllDataOffline;
            a2.calcPaintData = a.calcPaintData;
            PerformActions(a2);

            view.ManagerUpdated(managerUpdatedObject);

            PerformActions(a);
        }

        private static void PreconfigureSettings(ManagerSettings ms)
        {
        }

        void ApplyResources(ResourceSettings newSettings, SettingsActions actions, ManagerUpdatedObject managerUpdatedObject)
        {
            // The comparisons need the old instance, so it is kept before resSettings is replaced.
            ResourceSettings resOld = resSettings;

            // Evaluated before the swap, because afterwards resSettings already points to the new
            // object.
            bool equalsNotOverride = resOld.EqualsNotOverride(newSettings);

            resSettings = newSettings;

            // A color change clears the cached GDI objects, forces new paint data and a full
            // invalidate, and updates the view's background.
            if (!resOld.ColorsEqual(resSettings))
            {
                resManager.Clear();
                actions.calcPaintData = true;
                actions.InvalidateAll = true;
                view.ChangeBackColor(resSettings.backColor);
            }
            // Only the axis font triggers a full layout, since axis sizes depend on it.
            if (!resOld.fontAxis.Equals(resSettings.fontAxis))
            {
                actions.FullLayout = true;
            }

            // Any difference reported by EqualsNotOverride invalidates everything and tells
            // listeners that the resource settings changed.
            if (!equalsNotOverride)
            {
                actions.InvalidateAll = true;
                managerUpdatedObject.ResourceSettings = true;
            }
        }

        public void ApplyGeneral(GeneralSettings newSettings, SettingsActions actions)
        {
            GeneralSettings general = generalSettings;
            // The new object is stored first. The old one is kept in "general" only for
            // comparison.
            generalSettings = newSettings;

            view.ShowToolbarMethod(newSettings.showToolbar, actions);

            if (general.showGrid != newSettings.showGrid)
            {
                actions.invalidateChart = true;
            }

            // Offline hosts get plane synchronization forced to 0 on the new settings object, and
            // the change check below is skipped for them.
            if (view.OfflineHost)
                newSettings.synchronizePlanes = 0;
            else if (general.synchronizePlanes != newSettings.synchronizePlanes || general.bandSpectrum != newSettings.bandSpectrum)
            {
                // A change in plane synchronization or band mode makes existing paint data and the
                // pending zAdvanceList wrong, so both are dropped and a full layout is requested.
                foreach (Curve c in acManager.Curves)
                    c.ClearPaintData();
                zAdvanceList.Clear();
                actions.FullLayout = true;
            }
            view.UpdateAdaptPlanesButton();
            view.UpdateOrderButton();
        }

        /// <summary>
        /// Do the tasks required to perform some specified actions like layout and invalidate and calc paint data
        /// </summary>
        /// <param name="actions"></param>
        public void PerformActions(SettingsActions actions)
        {
            // Filled by the layout manager with other graph managers whose layout also changed. It
            // stays empty unless the local DoLayout branch runs, and it is invalidated last.
            HashSet<IGraphManager> iManagersAlsoHavingNewLayout = new HashSet<IGraphManager>();
            // Data is cleared before any layout or paint work. The offline variant also resets the
            // advance parameters of both axis managers and asks the view to refresh results.
            if (actions.clearAllData || actions.clearAllDataOffline)
            {
                ResetAllData();
                if (actions.clearAllDataOffline)
                {
                    AcManager.ResetAdvanceParameters();
                    AbManager.ResetAdvanceParameters();
                    view.UpdateResults(actions);
                }
            }

            if (actions.planecountChanged)
                atManager.OnPlanecountChanged();

            // A full layout of the main view and its slaves replaces both local layout steps.
            if (actions.FullLayoutMainAndSlaves)
            {
                view.DoLayout();
            }
            else
            {
                // A local layout is skipped when the layout mode changed, because
                // UpdateLayoutOnNewLayoutMode handles that case.
                if (actions.layout && !actions.layoutModeChanged)
                {
                    layManager.DoLayout(iManagersAlsoHavingNewLayout);
                }
                if (actions.layoutModeChanged)
                {
                    layManager.UpdateLayoutOnNewLayoutMode();
                }
            }

            // Paint data is recalculated only after the layout step.
            if (actions.calcPaintData)
                CalcPaintData(null, false);

            if (actions.invalidateAxes)
            {
                foreach (Axis a in abManager.Axes)
                    a.Control.Invalidate();
                foreach (AxisValue a in acManager.ValueAxes)
                    a.Control.Invalidate();
                atManager.Axis.Control.Invalidate();
            }
            
            // Markers depend on layout and paint data, so they are refreshed when either changed,
            // not only when marker invalidation was requested.
            if (actions.layout || actions.calcPaintData || actions.invalidateMarkers)
                markerManager.Update();

            if (actions.invalidateMarkers)
            {
                // With an overlay, markers live in the overlay window, and only that window is
                // invalidated. Without one, the chart itself is repainted.
                if (markerManager.UseOverlay)
                    markerManager.InvalidateMarkersOverlayWindow();
                else
                    chart.Invalidate();
                stackManager.Invalidate();
            }
            if (actions.invalidateChart)
                chart.Invalidate();

            View.Invalidate(iManagersAlsoHavingNewLayout);
        }


        /// <summary>
        /// settings that specify printing
        /// </summary>
        public PrintSettings PrintSettings => printSettings;

        public UserInteractionSettings UserInteractionSettings => userInteractionSettings;

        /// <summary>
        /// Null-conditional access makes this false when MainControl is not a CustomPrintControl.
        /// </summary>
        public bool Printing => (View.MainControl as CustomPrintControl)?.Printing == true;

        public FFTView View => view;

        /// <summary>
        /// the chart
        /// </summary>
        public ChartBase Chart => chart;
        /// <summary>
        /// the general settings
        /// </summary>
        public GeneralSettings General => generalSettings;

        public ResourceSettings Res => resSettings;

        /// <summary> managing the GDI+ recourses like Pens, Fonts brushes </summary>
        public virtual ResourceManager ResourceManager => resManager;

        /// <summary> managing the layout of all elements </summary>
        public LayoutManager LayoutManager => layManager;
        /// <summary> managing all AcPairs in the chart</summary>
        public AcManager AcManager => acManager;
        /// <summary> managing all AbAxes in the chart</summary>
        public AbManager AbManager => abManager;
        /// <summary> managing the timeAxis </summary>
        public Atmanager AtManager => atManager;
        /// <summary> managing Zones (i.e. green and red areas)</summary>
        public ZoneManager ZoneManager => zoneManager;

        /// <summary>
        /// true iff the view is zoomed in some direction
        /// </summary>
        public bool IsZoomed()
        {
            if (AbManager.IsZoomed()) return true;
            // A zoomed time axis counts only in Contour mode, where that axis is shown.
            if (layManager.LayoutMode == LayoutMode.Contour && atManager.Axis.IsZoomed()) return true;
            return false;
        }

        public OverlayWindowManager OlwManager => olwManager;

        /// <summary>
        /// The legend on the left side
        /// </summary>
        public Legend Legend => legend;

        public AdditionalLegend AdditionalLegend => additionalLegend;

        public MarkerManager MarkerManager => markerManager;

        /// <summary>
        /// The PauseManager, that helps data being period
        /// </summary>
        public PauseManager PauseManager => pauseManager;

        /// <summary>
        /// The StackManager.
        /// </summary>
        public StackManager StackManager => stackManager;

        /// <summary>
        /// The WaterfallAxisManager.
        /// </summary>
        public WaterfallAxisManager WaterfallAxisManager => waterfallAxisManager;
        public ColorManager ColorManager => colorManager;

        #region Layout
        Rectangle bounds;
        Rectangle printBounds;
        bool emptyBounds;

        /// <summary>
        /// The area available for the view.
        /// On setting new bounds the layout of the chart is performed
        /// </summary>
        public Rectangle Bounds
        {
            // Screen and print bounds are kept separately, so printing does not overwrite the
            // on-screen geometry.
            get { return view.Printing ? printBounds : bounds; }
            set
            {
                // A zero or negative width or height hides the axes and chart and marks the bounds
                // as empty. Nothing is laid out for such a size.
                if (value.Height <= 0 || value.Width <= 0)
                {
                    VisualizeSubControls(false);
                    emptyBounds = true;
                    if (view.Printing)
                        printBounds = value;
                    else
                        bounds = value;
                }
                else
                {
                    // Controls come back only when the previous bounds were empty, the view is
                    // active and the main window is visible. A resize from 0x300 to 400x300
                    // re-shows them; a resize from 300x300 to 400x300 does not touch visibility.
                    if (emptyBounds && IsActive() && !LayoutManager.MainWindowInvisible)
                    {
                        emptyBounds = false;
                        VisualizeSubControls(true);
                    }
                    if (view.Printing)
                        printBounds = value;
                    HashSet<IGraphManager> iManagersAlsoHavingNewLayout = new HashSet<IGraphManager>();
                    // Screen bounds are kept while printing.
                    if (!view.Printing)
                        bounds = value;
                    // Layout, paint data and markers are recomputed for every non-empty size,
                    // while the full invalidate happens only on screen.
                    LayoutManager.DoLayout(iManagersAlsoHavingNewLayout);
                    CalcPaintData(null, false);
                    MarkerManager.Update();
                    if (!view.Printing)
                        View.FullInvalidate();
                }
            }
        }

        /// <summary>
        /// Visualize or invisualize all subcontrols, this means all controls except the chart itself
        /// </summary>
        public void VisualizeSubControls(bool visible)
        {
            // Each curve's value axis is toggled. A curve without an axis is skipped.
            foreach (Curve c in acManager.Curves)
            {
                AxisValue aV = acManager.GetValueAxis(c);
                if (aV != null)
                    aV.Control.Visible = visible;
            }
            abManager.Visible = visible;
            // The time axis is shown only in Contour mode and is otherwise hidden, whatever the
            // argument.
            atManager.Axis.Control.Visible = layManager.LayoutMode == LayoutMode.Contour ? visible : false;
            // The overlay appears only when the view is also active and not hidden.
            olwManager.Visible = visible && view.Active && !view.Hidden;
            chart.Visible = visible;
        }

        /// <summary>
        /// Calculates the height needed by a horizontal axis.
        /// </summary>
        public int HorAxisHeight(Graphics g, int additionalWidth)
        {
            try
            {
                // Measures "]" with the axis font and returns its height plus half its width plus
                // 1 plus additionalWidth. A 14x8 glyph gives 14 + 4 + 1 = 19 before
                // additionalWidth. Any measuring exception yields 0.
                Size s = g.MeasureString("]", Res.fontAxis).ToSize();
                return s.Height + s.Width / 2 + 1 + additionalWidth;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public void UpdateAxisPositions()
        {
            abManager.UpdatePositions();
            acManager.UpdatePositions();
            atManager.UpdatePosition();
        }

        /// <summary>
        /// Side lists for layout and printing. With a horizontal base, base axes' top-left entries
        /// go on top; with a vertical base, they go on the left. Value axes follow the base side
        /// when ApplyBaseAlignmentToValueAxis is set, and otherwise take the other side.
        /// </summary>
        public List<Axis> TopAxes
        {
            get
            {
                var result = new List<Axis>();
                if (layManager.BaseAlign == Alignment.Horizontal)
                {
                    if (layManager.ApplyBaseAlignmentToValueAxis)
                        result.AddRange(acManager.TopLeftAxes);
                    result.AddRange(abManager.TopLeftAxes);
                }
                else
                {
                    if (!layManager.ApplyBaseAlignmentToValueAxis)
                        result.AddRange(acManager.TopLeftAxes);
                }

                // In Contour mode the time axis is appended to the side across from the base axes:
                // top or bottom for a vertical base, left or right for a horizontal one, chosen by
                // its preferred position.
                if (layManager.LayoutMode == LayoutMode.Contour &&
                    layManager.BaseAlign == Alignment.Vertical &&
                    atManager.Axis.PrefPos == Position.TopLeft)
                {
                    result = new List<Axis>(result);
                    result.Add(atManager.Axis);
                }
                return result;
            }
        }
        public List<Axis> LeftAxes
        {
            get
            {

                var result = new List<Axis>();
                if (layManager.BaseAlign == Alignment.Horizontal)
                {
                    if (!layManager.ApplyBaseAlignmentToValueAxis)
                        result.AddRange(acManager.TopLeftAxes);
                }
                else
                {
                    if (layManager.ApplyBaseAlignmentToValueAxis)
                        result.AddRange(acManager.TopLeftAxes);
                    result.AddRange(abManager.TopLeftAxes);
                }

                if (layManager.LayoutMode == LayoutMode.Contour &&
                    layManager.BaseAlign == Alignment.Horizontal &&
                    atManager.Axis.PrefPos == Position.TopLeft)
                {
                    result = new List<Axis>(result);
                    result.Add(atManager.Axis);
                }
                return result;
            }
        }
        public List<Axis> RightAxes
        {
            get
            {

                var result = new List<Axis>();
                if (layManager.BaseAlign == Alignment.Horizontal)
                {
                    if (!layManager.ApplyBaseAlignmentToValueAxis)
                        result.AddRange(acManager.BottomRightAxes);
                }
                else
                {
                    if (layManager.ApplyBaseAlignmentToValueAxis)
                        result.AddRange(acManager.BottomRightAxes);
                    result.AddRange(abManager.BottomRightAxes);
                }

                if (layManager.LayoutMode == LayoutMode.Contour &&
                    layManager.BaseAlign == Alignment.Horizontal &&
                    atManager.Axis.PrefPos == Position.BottomRight)
                {
                    result = new List<Axis>(result);
                    result.Add(atManager.Axis);
                }
                return result;
            }
        }

        public List<Axis> BottomAxes
        {
            get
            {

                var result = new List<Axis>();
                if (layManager.BaseAlign == Alignment.Horizontal)
                {
                    if (layManager.ApplyBaseAlignmentToValueAxis)
                        result.AddRange(acManager.BottomRightAxes);
                    result.AddRange(abManager.BottomRightAxes);
                }
                else
                {
                    if (!layManager.ApplyBaseAlignmentToValueAxis)
                        result.AddRange(acManager.BottomRightAxes);
                }

                if (layManager.LayoutMode == LayoutMode.Contour &&
                    layManager.BaseAlign == Alignment.Vertical &&
                    atManager.Axis.PrefPos == Position.BottomRight)
                {
                    result = new List<Axis>(result);
                    result.Add(atManager.Axis);
                }
                return result;
            }
        }

        /// <summary>
        /// Keeps every axis that is not a value axis, plus value axes whose Hidden flag is false.
        /// </summary>
        public List<Axis> TopAxesNotHidden => TopAxes.FindAll(delegate (Axis axis) { return !(axis is AxisValue) || (axis is AxisValue && !(axis as AxisValue).Hidden); });

        public List<Axis> LeftAxesNotHidden => LeftAxes.FindAll(delegate (Axis axis) { return !(axis is AxisValue) || (axis is AxisValue && !(axis as AxisValue).Hidden); });

        public List<Axis> RightAxesNotHidden => RightAxes.FindAll(delegate (Axis axis) { return !(axis is AxisValue) || (axis is AxisValue && !(axis as AxisValue).Hidden); });

        public List<Axis> BottomAxesNotHidden => BottomAxes.FindAll(delegate (Axis axis) { return !(axis is AxisValue) || (axis is AxisValue && !(axis as AxisValue).Hidden); });

        #endregion

        #region recalculate stuff


        public void OnCurveChange(bool layReq, bool noZoomChanges = false)
        {
            // Checks the selected record first, before the base-axis updates below run.
            acManager.CheckSelectedRecord();
            var managerUpdateObject = new ManagerUpdatedObject(false);
            // Each call sits on the left of ||, so the update runs even when layReq is already
            // true. The flag only collects whether any step needs a layout.
            layReq = abManager.UpdateUnitOfBaseAxisOnCurveChange(acManager.CreateSettings(), managerUpdateObject, view.GetMainAdvanceSignalUnit()) || layReq;
            layReq = abManager.UpdateBaseExtremes(false) || layReq;
            if (!noZoomChanges && IsZoomed()) //allows setting zoom, e.g. when advancetimer tick computed new data on time => noZoomChanges = true
            {
                layReq = true;
                ZoomClear(false);
            }
            // With a layout required, layout, markers, paint data and invalidation all run.
            // Otherwise only the chart repaints.
            if (layReq)
            {
                HashSet<IGraphManager> iManagersAlsoHavingNewLayout = new HashSet<IGraphManager>();
                layManager.DoLayout(iManagersAlsoHavingNewLayout);
                markerManager.Update();
                CalcPaintData(null, false);
                Invalidate();
                View.Invalidate(iManagersAlsoHavingNewLayout);
            }
            else chart.Invalidate();
            legend.Update();
            // The view is told that curves, base axes and markers changed, whichever path ran.
            managerUpdateObject.AcManager = true;
            managerUpdateObject.AbManager = true;
            managerUpdateObject.MarkerManager = true;
            view.ManagerUpdated(managerUpdateObject);
        }

        public void OnCurveAdded(bool layReq, bool noZoomChanges = false)
        {
            // The first curve activates the view. The synchronization curve is re-chosen before
            // OnCurveChange, so base-axis units and extremes follow it.
            if (acManager.Curves.Count == 1)
                view.Active = true;
            acManager.UpdateSynchronizationCurve();
            OnCurveChange(layReq, noZoomChanges);
            markerManager.SyncMarkersWithServer();
        }

        public void OnCurveRemoved(bool layReq, bool noZoomChanges = false)
        {
            // The view goes inactive once no value axis remains. Linked markers pointing to
            // removed curves are cleaned up at the end.
            if (acManager.ValueAxes.Count == 0)
                view.Active = false;
            acManager.UpdateSynchronizationCurve();
            OnCurveChange(layReq, noZoomChanges);
            markerManager.RemoveOldLinkedMarkers();
        }

        public void CalcPaintData(Axis axis, bool bReuseResults)
        {
            // Both a null argument and a non-value axis select every curve. A value axis limits
            // the work to its own curves.
            var vAxis = axis as AxisValue;//null if axis is not a valueaxis
            List<Curve> affectedCurves;
            if (vAxis == null)
                affectedCurves = acManager.Curves;
            else
                affectedCurves = acManager.GetCurves(vAxis);

            foreach (Curve c in affectedCurves)
            {
                // The spectrum slave decides per curve whether band colors are used in the main
                // window.
                bool applyBandColor = View.AllSlavesManager.SpectrumManager.ShouldApplyBandColorToMainWindow(
                    c.GetCurveId());
                c.CalcPaintData(applyBandColor, bReuseResults);
            }
        }

        public void Invalidate()
        {
            foreach (Axis a in abManager.Axes)
                a.Control.Invalidate();
            foreach (AxisValue a in acManager.ValueAxes)
                a.Control.Invalidate();
            atManager.Axis.Control.Invalidate();
            chart.Invalidate();
            legend.Update();
        }
        /// <summary>
        /// When align matches the base alignment, only base axes repaint; otherwise only value axes
        /// do. The time axis is not included, and the chart repaints in both cases.
        /// </summary>
        public void Invalidate(Alignment align)
        {
            if(this.layManager.BaseAlign == align)
            {
                foreach (Axis a in abManager.Axes)
                    a.Control.Invalidate();
            }
            else
            {
                foreach (AxisValue a in acManager.ValueAxes)
                    a.Control.Invalidate();
            }
            chart.Invalidate();
        }

        public void Invalidate(HashSet<IGraphManager> managersToInvalidate)
        {
            View.Invalidate(managersToInvalidate);
        }

        #endregion
        #region pause and unpause
        public bool Paused => paused;

        public void Pause()
        {
            // Only sets the flag. The advance timer keeps running, and ticks still collect new
            // data while paused.
            paused = true;
            view.UpdatePausePlayButtons();
        }
        public void UnPause(bool doReqCalc)
        {
            // Returns without clearing the flag while the view is disposing.
            if (view.DisposedOrDisposing())
                return;
            if (paused)
            {
                // Online, the paused curves catch up here. Offline hosts let the view refresh its
                // results instead.
                if (!view.OfflineHost)
                {
                    using (Graphics gfx = view.CreateGraphics())
                    {
                        // Layout of the view and its direct children is suspended for the whole
                        // catch-up and resumed in reverse order at the end.
                        view.SuspendLayout();
                        foreach (Control c in view.Controls)
                            c.SuspendLayout();
                        abManager.UpdateFactorAxes(gfx, out _, out _);
                        // Each curve learns whether it already received data during the current
                        // synchronization round.
                        foreach (Curve c in acManager.Curves)
                            c.UnPause(zAdvanceList.Contains(c));

                        CalcPaintData(null, false);
                        markerManager.Update();

                        view.AllSlavesManager.SourcePaintDataUpdated(acManager.GetAllCurveIds(), false, true, true);
                        view.AllSlavesManager.FrequencyMarkerMoved();

                        // A full layout of all managers and a reset of the left width happen only
                        // when requested.
                        if (doReqCalc)
                        {
                            View.DoLayoutAllManagers();
                            view.ResetLeftWidth();
                        }
                        Invalidate();
                        View.AllSlavesManager.Invalidate();
                        foreach (Control c in view.Controls)
                            c.ResumeLayout();
                        view.ResumeLayout();
                    }
                }
                else
                    view.RefreshResultsAfterPause();
            }
            // Cleared even if the manager was not paused, and the play/pause buttons are refreshed
            // either way.
            paused = false;
            view.UpdatePausePlayButtons();
        }

        #endregion

        #region OnTimerTick

        /// <summary>
        /// using timer objects to update the channel list such that new data arriving is detected
        /// also does this while paused
        /// </summary>
        void ProcessNewData(List<Curve> newDataCurves, List<bool> newDataCalc)
        {
            // Without plane synchronization, or with only one curve, each new result is simply
            // appended. The loop stops at the shorter of the two lists.
            if (generalSettings.synchronizePlanes == 0 || acManager.Curves.Count == 1)
            {
                for (int i = 0; i < newDataCurves.Count && i < newDataCalc.Count; ++i)
                {
                    Curve c = newDataCurves[i];
                    bool applyBandColor = View.AllSlavesManager.SpectrumManager.ShouldApplyBandColorToMainWindow(
                       c.GetCurveId());
                    c.AddNewData(newDataCalc[i], applyBandColor);
                }
            }
            else
            {
                // With synchronization, a round ends when every curve has advanced once. A curve's
                // first result in a round is appended and recorded in zAdvanceList; further
                // results in the same round replace that newest entry. For example, with curves A
                // and B: A, then A again, then B gives append A, replace A, append B, after which
                // the tick clears the list.
                for (int i = 0; i < newDataCurves.Count && i < newDataCalc.Count; ++i)
                {
                    Curve c = newDataCurves[i];
                    bool applyBandColor = View.AllSlavesManager.SpectrumManager.ShouldApplyBandColorToMainWindow(
                       c.GetCurveId());

                    if (zAdvanceList.Contains(c))
                        c.ReplaceNewestData(newDataCalc[i], applyBandColor);
                    else
                    {
                        zAdvanceList.Add(c);
                        c.AddNewestData(newDataCalc[i], applyBandColor);
                    }
                }
            }
        }

        void tAdvance_Tick(object sender, EventArgs e)
        {
            // Stopped at once so a long tick is not followed by queued ticks. On a disposed view
            // the method returns before the restart at the end, so the timer stays off.
            tAdvance.Stop();
            if (view.DisposedOrDisposing())
                return;

            // Only curves reporting new data are processed. Each gets a false flag in the parallel
            // newDataCalc list.
            List<Curve> newDataCurves = acManager.Curves.FindAll(delegate (Curve c) { return c.HasNewData(); });
            List<bool> newDataCalc = new List<bool>(newDataCurves.Count);
            if (newDataCurves.Count > 0)
            {
                foreach (Curve c in newDataCurves)
                    newDataCalc.Add(false);

                ProcessNewData(newDataCurves, newDataCalc);

                // While paused, only round bookkeeping happens. Rescaling, layout and painting
                // wait until UnPause.
                if (paused)
                {
                    if (zAdvanceList.Count == acManager.Curves.Count)
                        zAdvanceList.Clear();
                }
                else
                {
                    bool baseExtremesChanged = false;
                    bool fullLayReq = false;
                    bool baseFactorChanged = false;

                    List<AxisValue> changedAxValList = new List<AxisValue>(acManager.ValueAxes.Count);

                    using (Graphics gfx = view.CreateGraphics())
                    {
                        // A dynamic manual base range may move with the data, so its extremes are
                        // recomputed each tick.
                        if (abManager.IsManualScale && abManager.ManualMinMax.IsDynamic)
                            baseExtremesChanged = abManager.UpdateBaseExtremes(false);

                        // Reports whether any base factor changed. The layout choice below depends
                        // on it.
                        abManager.UpdateFactorAxes(gfx, out _, out baseFactorChanged);
                        foreach (Curve c in newDataCurves)
                        {
                            AxisValue axVal = acManager.GetValueAxis(c);
                            // An axis is skipped unless it is a DynAuto axis with a dynamic manual
                            // range whose ManualScale call succeeds, or DynAutoScale reports a
                            // change at the current time. Short-circuiting means ManualScale runs
                            // only for DynAuto axes with a dynamic range, and DynAutoScale runs
                            // only when that first test failed.
                            if ((axVal.Mode != ScalingMode.DynAuto || !axVal.ManualMinMax.IsDynamic || !axVal.ManualScale())
                                && !axVal.DynAutoScale(DateTime.Now.Ticks))
                                continue;
                            // A value axis layout can also change the base extremes, and that
                            // feeds the layout choice below.
                            baseExtremesChanged = axVal.Layout.DoLayout(gfx) || baseExtremesChanged;
                            axVal.Control.Invalidate();
                            changedAxValList.Add(axVal);
                        }
                        bool contour = layManager.LayoutMode == LayoutMode.Contour;
                        bool atAuto = atManager.Axis.CurrentAxisTimeType == AxisTimeType.TimeStamps;
                        // In Contour mode with a timestamp time axis, the time axis moves with
                        // every data tick, so a layout along the value alignment is forced.
                        if (contour && atAuto)
                            baseFactorChanged = true;

                        // Priority: a full layout when both flags are set, then a layout along the
                        // value alignment for a base factor change, then a layout along the base
                        // alignment for changed base extremes. With none of these, no layout
                        // happens.
                        if (baseFactorChanged && fullLayReq) //base factor requires full layout
                        {
                            layManager.DoLayout(gfx, new HashSet<IGraphManager>());
                        }
                        else if (baseFactorChanged)
                        {
                            layManager.DoLayout(gfx, layManager.ValueAlign, new HashSet<IGraphManager>());
                        }
                        else if (baseExtremesChanged)
                        {
                            layManager.DoLayout(gfx, layManager.BaseAlign, new HashSet<IGraphManager>());
                        }
                    }

                    // Ends the synchronization round once every curve has advanced.
                    if (zAdvanceList.Count == acManager.Curves.Count)
                        zAdvanceList.Clear();

                    // Observers get one record per updated curve, built from the curve, the marker
                    // values on its last plane, its input mode and the current min and max of its
                    // value axis.
                    if (view.HasObservers())
                    {
                        foreach (Curve c in newDataCurves)
                        {
                            ObserverData observerData = new ObserverData();
                            c.FillObserverData(observerData);
                            markerManager.FillObserverData(observerData,
                                c.GetCurveData(LayoutManager.PlaneCountSetting - 1));
                            observerData.inputMode = (InputMode)c.InputMode;
                            AxisValue vAx = acManager.GetValueAxis(c);
                            ScaleDouble currentScale = vAx.Scale;
                            observerData.yMin = currentScale.Min;
                            observerData.yMax = currentScale.Max;
                            view.FireObserverResult(observerData);
                        }
                    }

                    // Markers are refreshed only when some marker is enabled. Markers that depend
                    // on speed or dynamic sideband offsets also tell the slaves that the frequency
                    // marker moved.
                    if (markerManager.InteractiveMarkerEnabled ||
                        markerManager.StaticMarkersEnabled)
                    {
                        markerManager.Update();
                        if (markerManager.SomeMarkerDependsOnSpeedOrDynamicSidebandOffset)
                            View.AllSlavesManager.FrequencyMarkerMoved(true);
                    }

                    //update legend
                    if (additionalLegend != null)
                        additionalLegend.Update();

                    //update spectrumslaveview
                    List<Guid> changedCurves = new List<Guid>();
                    foreach (Curve curve in newDataCurves)
                        changedCurves.Add(curve.GetCurveId());
                    View.MainPaintDataUpdated(changedCurves);
                    // Asks the chart to re-run its mouse-move handling after the next paint,
                    // because the data under the cursor has changed.
                    if (changedCurves.Count > 0)
                        chart.CallOnMouseMoveAfterPaint = true;

                    // Earlier results can be reused only when no value axis was re-laid out in
                    // this tick.
                    CalcPaintData(null, changedAxValList.Count == 0);
                    
                    view.AllSlavesManager.CalcPaintDataInSlaves();

                    waterfallAxisManager.Update();

                    View.FullInvalidate();
                }
            }
            // Reached on every path except the early return for a disposed view.
            tAdvance.Start();
        }

        #endregion

        #region Drag functions

        /// <summary>
        /// Current validated drag ids. It is replaced or cleared on each drag event, and DropCurve
        /// consumes it.
        /// </summary>
        List<string> dragStrings;
        /// <summary>
        /// Are the actual dragStrings usable in this view for putting them in
        /// AddMainSignals/ReplaceMainSignals
        /// </summary>
        public bool DragAllowed
        {
            get
            {
                return this.dragStrings.Count > 0;
            }
        }

        /// <summary>
        /// Locked views still accept signal changes when the user-interaction settings allow it.
        /// </summary>
        public bool AllowChangeSignals => !view.Locked || userInteractionSettings.AllowChangeSignals;

        /// <summary>
        /// Needs to be to called by the view from SetData
        /// </summary>
        public string[] DragStrings
        {
            set
            {
                // Copies the array into a fresh list. A null array makes the List constructor
                // throw ArgumentNullException.
                dragStrings = new List<string>(value);
            }
            get
            {
                return dragStrings.ToArray();
            }
        }

        /// <summary>
        /// Removes the ids that are not valid drag ids for this view.
        /// </summary>
        /// <param name="ids"></param>
        public void RemoveInvalidDragIds(List<string> ids)
        {
            //remove invalid channel ids
            for (int i = ids.Count - 1; i >= 0; i--)
            {
                // Walks backwards so that RemoveAt does not shift entries that have not been
                // checked yet.
                if (!IsValidDragId(ids[i]))
                    ids.RemoveAt(i);
            }
        }

        /// <summary>
        /// Returns true iff the given drag id is valid for this fft view
        /// </summary>
        public bool IsValidDragId(string id)
        {
            // Null or empty ids are rejected. Data columns and constants are accepted only in FFT
            // mode, and Inspectra signals in every mode.
            if (String.IsNullOrEmpty(id))
                return false;
            ChannelType type = view.ChannelParser.GetChannelType(id);
            if (view.Mode == FFTView.ViewMode.FFT) // fft mode, allows fft time series
            {
                if (type == ChannelType.DataColumn || type == ChannelType.Constant) return true;
            }
            if (type == ChannelType.InspectraSignal)
                return true;//inspectra is allowed in all modes
            return false;
        }


        public bool SetDragStrings(string[] ids)
        {
            var ret = false;
            // Filters a copy, so the caller's array is not changed. The filtered ids then replace
            // the previous contents, and DragAllowed shows whether any survived.
            var cleanedIds = new List<string>(ids);
            RemoveInvalidDragIds(cleanedIds);

            if (dragStrings == null)
                dragStrings = new List<string>();
            else
                dragStrings.Clear();

            dragStrings.AddRange(cleanedIds);

            return ret;
        }

        /// <summary>
        /// Sets the values of dragStrings, based on the given IDataObject.
        /// Really should also work if IDataObject comes from the channel tree of the console.
        /// </summary>
        /// <param name="dataObject"></param>
        private bool SetDragStrings(IDataObject dataObject)
        {
            bool ret = false;

            // Cleared first, so a drag carrying nothing usable leaves DragAllowed false.
            if (dragStrings == null)
                dragStrings = new List<string>();
            else
                dragStrings.Clear();

            // GetData returns null for absent formats. The checks below take the first available
            // source: legend object, then the gucci channel-tree object, then the ucki Inspectra
            // object, then text from the clipboard format.
            var gucci = (ChannelDragObject)dataObject.GetData(typeof(ChannelDragObject));
            var ucki = (InspectraChannelDragObject)dataObject.GetData(typeof(InspectraChannelDragObject));
            var lementDragObj = (LegendDragObject)dataObject.GetData(typeof(LegendDragObject));
            // A legend drag contributes one id, and only when it is valid for this view.
            if (lementDragObj != null && !String.IsNullOrEmpty(lementDragObj.Id) && IsValidDragId(lementDragObj.Id)) //drag from legend/slaveview in own-view
            {
                if (IsValidDragId(lementDragObj.Id))
                {
                    dragStrings.Add(lementDragObj.Id);
                    ret = true;
                }
            }
            else if (ucki != null && ucki.Ids != null && ucki.Ids.Length > 0)
            {
                var ids = new List<string>(ucki.Ids);
                this.RemoveInvalidDragIds(ids);
                dragStrings.AddRange(ids);
                ret = dragStrings.Count > 0;
            }
            else if (gucci != null && gucci.Ids != null && gucci.Ids.Length > 0) //drag from channeltree in console or offline
            {
                var ids = new List<string>(gucci.Ids);
                this.RemoveInvalidDragIds(ids);
                dragStrings.AddRange(ids);
                ret = dragStrings.Count > 0;
            }
            else // clipboard?
            {
                // IsValidDragId rejects null or empty results, so an unusable clipboard payload
                // adds nothing.
                string id = view.GetChannelIdFromClipboard(dataObject);
                if (IsValidDragId(id))
                {
                    dragStrings.Add(id);
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Sets the value of dragStrings and the allowed drag effect, based on the given drag event
        /// Really should be called from the DragEnter and DragOver events
        /// </summary>
        /// <param name="drgevent"></param>
        public void SetDragStrings(DragEventArgs drgevent)
        {
            SetDragStrings(drgevent, drgevent.AllowedEffect);
        }

        public void SetDragStrings(DragEventArgs drgevent, DragDropEffects resultingEffects)
        {
            // The requested effect is granted only for a usable payload on a view that allows
            // signal changes. Otherwise the cursor shows None.
            if (SetDragStrings(drgevent.Data) && AllowChangeSignals && DragAllowed)
            {
                drgevent.Effect = resultingEffects;
            }
            else drgevent.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Sets the value of dragStrings and the allowed drag effect, based on the given drag event
        /// Drag effect is set to copy
        /// </summary>
        /// <param name="drgevent"></param>
        public void SetDragStringCopy(DragEventArgs drgevent)
        {
            SetDragStrings(drgevent, DragDropEffects.Copy);
        }

        /// <summary>
        /// Sets the value of dragStrings and the allowed drag effect, based on the given drag event
        /// Drag effect is set to move
        /// </summary>
        /// <param name="drgevent"></param>
        public void SetDragStringMove(DragEventArgs drgevent)
        {
            SetDragStrings(drgevent, DragDropEffects.Move);
        }

        /// <summary>
        /// Called when the dragged signals are dropped onto an axis
        /// </summary>
        /// <param name="axis">the axis to which the new Curve will be attached</param>
        /// <param name="bSameAxisIfAxisIsNull">if axis is null: last Axis will be used</param>
        public List<ICurve> DropCurve(Axis axis, bool bSameAxisIfAxisIsNull, bool bReplace)
        {
            var vAxis = axis as AxisValue;//null if axis is not a valueaxis
            var result = new List<ICurve>();
            SettingsActions actions = new SettingsActions(false, false);
            // In replace mode, drag string i rewrites existing curve i. Once i reaches the curve
            // count, replace mode is switched off for the rest. With 3 curves and 5 strings, the
            // first 3 replace and the last 2 are added.
            for (int i = 0; i < dragStrings.Count; ++i)
            {
                string currentDragString = dragStrings[i];
                if (i >= acManager.Curves.Count)
                    bReplace = false;
                if (!bReplace)
                {
                    // Inspectra ids are first resolved to a data id. When resolution returns null,
                    // the string is skipped without adding a curve.
                    if (View.ChannelParser.GetChannelType(currentDragString) == ChannelType.InspectraSignal)
                    {
                        bool isInstance;
                        string dataId = View.RetrieveInfoFromInspectraId(currentDragString, out isInstance);
                        if (dataId != null)
                        {
                            ICurve curve = acManager.AddCurve(
                                dataId, "", currentDragString, false, vAxis);
                            if (curve != null)
                                result.Add(curve);
                        }
                    }
                    else
                    {
                        ICurve curve = acManager.AddCurve(
                            currentDragString, "", "", false, vAxis);
                        if (curve != null)
                            result.Add(curve);
                    }

                    // After the first added curve, a null target axis with bSameAxisIfAxisIsNull
                    // makes later curves go onto the newest value axis instead of getting one
                    // each.
                    if (vAxis == null & bSameAxisIfAxisIsNull && (acManager.ValueAxes.Count > 0))
                        vAxis = acManager.ValueAxes[acManager.ValueAxes.Count - 1];
                }
                else
                {
                    Curve curve = acManager.Curves[i];
                    // Replacement works on a copy of the curve's settings with new data and
                    // Inspectra ids. Actions from every replaced curve are collected and performed
                    // once after the loop.
                    CurveSettings newCurveSettings = curve.CreateSettings();
                    if (View.ChannelParser.GetChannelType(currentDragString) == ChannelType.InspectraSignal)
                    {
                        bool isInstance;
                        string dataId = View.RetrieveInfoFromInspectraId(currentDragString, out isInstance);
                        if (dataId != null)
                        {
                            newCurveSettings.InspectraId = currentDragString;
                            newCurveSettings.DataId = dataId;
                        }
                    }
                    else
                        newCurveSettings.DataId = currentDragString;
                        
                    curve.ApplySettings(newCurveSettings, actions, true);
                }
            }
            PerformActions(actions);
            // Holds only added curves. Replaced curves are not included.
            return result;
        }

        public IMouseWheelHandler MouseWheelHandler { get => mouseWheelHandler; set => mouseWheelHandler = value; }

        public virtual void HandleMouseWheel(int delta)
        {
            // Without a handler, wheel deltas are dropped.
            if (mouseWheelHandler != null)
                mouseWheelHandler.HandleMouseWheel(delta);
        }

        #endregion

        #region key handling
        private void mousewheelHandlerTimer_Tick(object sender, EventArgs e)
        {
            // Fires 300 ms after the last notch, so the next notch always starts a new ratchet
            // run.
            mousewheelHandlerTimer.Stop();
            keyStepMouseWheel.Reset();
            mouseWheelControlPressed = false;
            mouseWheelUp = false;
            mouseWheelDown = false;
        }
        /// <summary>
        /// Control+wheel up steps the interactive marker through the Right handlers. A new handler
        /// is installed only when the previous notch was of a different kind; notches of the same
        /// kind just increase the running ratchet.
        /// </summary>
        public void MouseWheelUpWithControl()
        {
            mousewheelHandlerTimer.Stop();
            // keyStep.Mode is also set, because ProcessKeyUp reads it when Shift is released.
            if (!mouseWheelControlPressed || mouseWheelDown == true || mouseWheelUp == false)
            {
                // not already pressed
                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    // up+shift
                    keyStep.Mode = KeyMode.RightWithShift;
                    keyStepMouseWheel.ResetAndAddHandler(new StepHandler(KeyRightWithShift), 0);
                }
                else
                {
                    // up
                    keyStep.Mode = KeyMode.RightWithoutShift;
                    keyStepMouseWheel.ResetAndAddHandler(new StepHandler(KeyRightWithoutShift), 0);
                }
            }
            keyStepMouseWheel.Increase();
            // Restarting the debounce timer after every notch keeps the ratchet alive while
            // notches keep coming within 300 ms.
            mousewheelHandlerTimer.Start();

            // remember
            mouseWheelControlPressed = true;
            mouseWheelUp = true;
            mouseWheelDown = false;
        }
        /// <summary>
        /// Wheel up without Control steps the selected record with one of the record-decreasing
        /// handlers, with the same restart-only-on-change rule.
        /// </summary>
        public void MouseWheelUpWithoutControl()
        {
            mousewheelHandlerTimer.Stop();
            if (mouseWheelControlPressed == true || mouseWheelDown == true || mouseWheelUp == false)
            {
                // not already pressed
                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    // up+shift
                    keyStep.Mode = KeyMode.UpWithShift;
                    keyStepMouseWheel.ResetAndAddHandler(new StepHandler(KeyUpWithoutShift), 0);
                }
                else
                {
                    // up
                    keyStep.Mode = KeyMode.UpWithoutShift;
                    keyStepMouseWheel.ResetAndAddHandler(new StepHandler(KeyUpWithShift), 0);
                }
            }
            keyStepMouseWheel.Increase();
            mousewheelHandlerTimer.Start();

            // remember
            mouseWheelControlPressed = false;
            mouseWheelUp = true;
            mouseWheelDown = false;
        }
        /// <summary>
        /// Control+wheel down steps the interactive marker through the Left handlers.
        /// </summary>
        public void MouseWheelDownWithControl()
        {
            mousewheelHandlerTimer.Stop();
            if (!mouseWheelControlPressed || mouseWheelUp == true || mouseWheelDown == false)
            {
                // not already pressed
                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    // down+shift
                    keyStepMouseWheel.ResetAndAddHandler(new StepHandler(KeyLeftWithShift), 0);
                    keyStep.Mode = KeyMode.LeftWithShift;
                }
                else
                {
                    // down
                    keyStepMouseWheel.ResetAndAddHandler(new StepHandler(KeyLeftWithoutShift), 0);
                    keyStep.Mode = KeyMode.LeftWithoutShift;
                }
            }
            keyStepMouseWheel.Increase();
            mousewheelHandlerTimer.Start();

            // remember
            mouseWheelControlPressed = true;
            mouseWheelUp = false;
            mouseWheelDown = true;
        }
        /// <summary>
        /// Wheel down without Control steps the selected record with the record-increasing
        /// handlers.
        /// </summary>
        public void MouseWheelDownWithoutControl()
        {
            mousewheelHandlerTimer.Stop();
            if (mouseWheelControlPressed == true || mouseWheelUp == true || mouseWheelDown == false)
            {
                // not already pressed
                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    // down+shift
                    keyStep.Mode = KeyMode.DownWithShift;
                    keyStepMouseWheel.ResetAndAddHandler(new StepHandler(KeyDownWithShift), 0);
                }
                else
                {
                    // down
                    keyStep.Mode = KeyMode.DownWithoutShift;
                    keyStepMouseWheel.ResetAndAddHandler(new StepHandler(KeyDownWithoutShift), 0);
                }
            }
            keyStepMouseWheel.Increase();
            mousewheelHandlerTimer.Start();

            // remember
            mouseWheelControlPressed = false;
            mouseWheelUp = false;
            mouseWheelDown = true;
        }

        public void KeyUpWithoutShift(int stepsize)
        {
            // Up moves to a lower record index, and Down to a higher one. Both Shift variants
            // behave like the plain ones; only the step size passed in by the ratchet differs.
            AcManager.DecreaseSelectedRecord(stepsize);
            Invalidate();
        }
        public void KeyUpWithShift(int stepsize)
        {
            AcManager.DecreaseSelectedRecord(stepsize);
            Invalidate();
        }
        public void KeyDownWithoutShift(int stepsize)
        {
            AcManager.IncreaseSelectedRecord(stepsize);
            Invalidate();
        }
        public void KeyDownWithShift(int stepsize)
        {
            AcManager.IncreaseSelectedRecord(stepsize);
            Invalidate();
        }
        public void KeyLeftWithoutShift(int stepsize)
        {
            // Control adds the extra argument 1 for the plain left and right moves. The Shift
            // variants always pass 0. Every marker move is reported to the slaves.
            bool ctrl = (Control.ModifierKeys & Keys.Control) == Keys.Control;
            MarkerManager.MoveInteractiveMarkerUpOrDown(false, stepsize, false, ctrl ? 1 : 0);
            View.AllSlavesManager.FrequencyMarkerMoved();
        }
        public void KeyLeftWithShift(int stepsize)
        {
            MarkerManager.MoveInteractiveMarkerUpOrDown(false, stepsize, false, 0);
            View.AllSlavesManager.FrequencyMarkerMoved();
        }
        public void KeyRightWithoutShift(int stepsize)
        {
            Boolean ctrl = (Control.ModifierKeys & Keys.Control) == Keys.Control;
            // The first argument true moves the marker right, and false (above) moves it left.
            MarkerManager.MoveInteractiveMarkerUpOrDown(true, stepsize, false, ctrl ? 1 : 0);
            View.AllSlavesManager.FrequencyMarkerMoved();
        }
        public void KeyRightWithShift(int stepsize)
        {
            MarkerManager.MoveInteractiveMarkerUpOrDown(true, stepsize, false, 0);
            View.AllSlavesManager.FrequencyMarkerMoved();
        }

        public bool ProcessKeyDown(Keys keys)
        {
            // True for any modifier, Shift included, so Shift+P is also left to the caller.
            bool control = Control.ModifierKeys != Keys.None;
            bool shift = ((Control.ModifierKeys & Keys.Shift) == Keys.Shift);
            // The Shift step for records is one twentieth of the plane count, using integer
            // division: 100 planes give 5, and fewer than 20 give 0.
            int bigStepSizeFftHorCalcBoxes = LayoutManager.PlaneCountSetting / 20;
            // The Shift step for marker moves is a fixed 3.
            int smallStepSizeFftHorDisplayed = 3;

            switch (keys)
            {
                case Keys.Up:
                    // In SingleSpectrum mode, Up and Down do nothing but still return true, so the
                    // key counts as handled.
                    if (LayoutManager.LayoutMode != LayoutMode.SingleSpectrum)
                    {
                        if (shift == false)
                        {
                            // Auto-repeated key-downs of the same kind find the ratchet already
                            // running in that mode and change nothing. Only a new direction, or a
                            // stopped ratchet, restarts it.
                            if (!keyStep.timer.Enabled ||
                                (keyStep.Mode != KeyMode.UpWithoutShift &&
                                keyStep.timer.Enabled))
                            {
                                // is not already run in the style
                                keyStep.Mode = KeyMode.UpWithoutShift;
                                keyStep.ResetAndAddHandler(new StepHandler(KeyUpWithoutShift), 0);
                            }
                        }
                        else
                        {
                            // Pressing Shift while the plain step is running switches to the big
                            // step without restarting. The handler stays the same because both
                            // handlers do the same thing.
                            if (keyStep.Mode == KeyMode.UpWithoutShift && keyStep.timer.Enabled)
                            {
                                keyStep.Mode = KeyMode.UpWithShift;
                                keyStep.ChangeStaticStepSize(bigStepSizeFftHorCalcBoxes, numberOfStepsFromShiftToNormal);
                            }
                            else if (!keyStep.timer.Enabled ||
                                (keyStep.Mode != KeyMode.UpWithShift &&
                                keyStep.timer.Enabled))
                            {
                                // is not already run in the style
                                keyStep.Mode = KeyMode.UpWithShift;
                                keyStep.ResetAndAddHandler(new StepHandler(KeyUpWithShift), bigStepSizeFftHorCalcBoxes);
                            }
                        }
                    }
                    return true;
                case Keys.Down:
                    if (LayoutManager.LayoutMode != LayoutMode.SingleSpectrum)
                    {
                        if (shift == false)
                        {
                            if (!keyStep.timer.Enabled ||
                                (keyStep.Mode != KeyMode.DownWithoutShift &&
                                keyStep.timer.Enabled))
                            {
                                // is not already run in the style
                                keyStep.Mode = KeyMode.DownWithoutShift;
                                keyStep.ResetAndAddHandler(new StepHandler(KeyDownWithoutShift), 0);
                            }
                        }
                        else
                        {
                            if (keyStep.Mode == KeyMode.DownWithoutShift && keyStep.timer.Enabled)
                            {
                                keyStep.Mode = KeyMode.DownWithShift;
                                keyStep.ChangeStaticStepSize(bigStepSizeFftHorCalcBoxes, numberOfStepsFromShiftToNormal);
                            }
                            else if (!keyStep.timer.Enabled ||
                                (keyStep.Mode != KeyMode.DownWithShift &&
                                keyStep.timer.Enabled))
                            {
                                // is not already run in the style
                                keyStep.Mode = KeyMode.DownWithShift;
                                keyStep.ResetAndAddHandler(new StepHandler(KeyDownWithShift), bigStepSizeFftHorCalcBoxes);
                            }
                        }
                    }
                    return true;
                case Keys.Right:
                case Keys.R:
                    // Left, Right, L and R act only when the interactive marker is enabled. They
                    // still report the key as handled when it is not.
                    if (markerManager.InteractiveMarkerEnabled == true)
                    {
                        if (shift == false)
                        {
                            if (!keyStep.timer.Enabled ||
                                (keyStep.Mode != KeyMode.RightWithoutShift &&
                                keyStep.timer.Enabled))
                            {
                                // is not already run in the style
                                keyStep.Mode = KeyMode.RightWithoutShift;
                                keyStep.ResetAndAddHandler(new StepHandler(KeyRightWithoutShift), 0);
                            }
                        }
                        else
                        {
                            if (keyStep.Mode == KeyMode.RightWithoutShift && keyStep.timer.Enabled)
                            {
                                keyStep.Mode = KeyMode.RightWithShift;
                                keyStep.ChangeStaticStepSize(smallStepSizeFftHorDisplayed, numberOfStepsFromShiftToNormal);
                            }
                            else if (!keyStep.timer.Enabled ||
                                (keyStep.Mode != KeyMode.RightWithShift &&
                                keyStep.timer.Enabled))
                            {
                                // is not already run in the style
                                keyStep.Mode = KeyMode.RightWithShift;
                                keyStep.ResetAndAddHandler(new StepHandler(KeyRightWithShift), smallStepSizeFftHorDisplayed);
                            }
                        }
                    }
                    return true;
                case Keys.Left:
                case Keys.L:
                    if (markerManager.InteractiveMarkerEnabled == true)
                    {
                        if (shift == false)
                        {
                            if (!keyStep.timer.Enabled ||
                                (keyStep.Mode != KeyMode.LeftWithoutShift &&
                                keyStep.timer.Enabled))
                            {
                                // is not already run in the style
                                keyStep.Mode = KeyMode.LeftWithoutShift;
                                keyStep.ResetAndAddHandler(new StepHandler(KeyLeftWithoutShift), 0);
                            }
                        }
                        else
                        {
                            if (keyStep.Mode == KeyMode.LeftWithoutShift && keyStep.timer.Enabled)
                            {
                                keyStep.Mode = KeyMode.LeftWithShift;
                                keyStep.ChangeStaticStepSize(smallStepSizeFftHorDisplayed, numberOfStepsFromShiftToNormal);
                            }
                            else if (!keyStep.timer.Enabled ||
                                (keyStep.Mode != KeyMode.LeftWithShift &&
                                keyStep.timer.Enabled))
                            {
                                // is not already run in the style
                                keyStep.Mode = KeyMode.LeftWithShift;
                                keyStep.ResetAndAddHandler(new StepHandler(KeyLeftWithShift), smallStepSizeFftHorDisplayed);
                            }
                        }
                    }
                    return true;
                case Keys.P:
                    // With any modifier held, P is left to the caller. Otherwise it jumps the
                    // interactive marker to the nearest peak.
                    if (control == true)
                        return false;
                    if (markerManager.InteractiveMarkerEnabled == true)
                    {
                        markerManager.InteractiveMarkerGoToNearestPeak(false);
                        View.AllSlavesManager.FrequencyMarkerMoved();
                    }
                    return true;
                // Returning false lets the caller process keys this manager does not handle.
                default:
                    return false;
            }
        }

        public void DeleteDown()
        {
            chart.OnDeleteDown();
        }

        public void StopKeyStepTimers()
        {
            keyStep.Reset();
        }

        public bool ProcessKeyUp(Keys keys)
        {
            switch (keys)
            {
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                case Keys.L:
                case Keys.R:
                    // Releasing any stepping key stops the keyboard ratchet at once.
                    keyStep.Reset();
                    return true;
                case Keys.ShiftKey:
                    // Releasing Shift while the keyboard or wheel ratchet runs turns the current
                    // Shift mode back into the plain one. It sets a static step of 0 and swaps the
                    // handler without a reset, so stepping continues. Only keyStep is changed, but
                    // the wheel methods also set keyStep.Mode.
                    if (keyStep.timer.Enabled || keyStepMouseWheel.timer.Enabled)
                    {
                        if (keyStep.Mode == KeyMode.UpWithShift)
                        {
                            keyStep.Mode = KeyMode.UpWithoutShift;
                            keyStep.ChangeStaticStepSize(0, numberOfStepsFromShiftToNormal);
                            keyStep.ChangeHandlerWithoutReset(new StepHandler(KeyUpWithoutShift));
                        }
                        if (keyStep.Mode == KeyMode.DownWithShift)
                        {
                            keyStep.Mode = KeyMode.DownWithoutShift;
                            keyStep.ChangeStaticStepSize(0, numberOfStepsFromShiftToNormal);
                            keyStep.ChangeHandlerWithoutReset(new StepHandler(KeyDownWithoutShift));
                        }
                        if (keyStep.Mode == KeyMode.RightWithShift)
                        {
                            keyStep.Mode = KeyMode.RightWithoutShift;
                            keyStep.ChangeStaticStepSize(0, numberOfStepsFromShiftToNormal);
                            keyStep.ChangeHandlerWithoutReset(new StepHandler(KeyRightWithoutShift));
                        }
                        if (keyStep.Mode == KeyMode.LeftWithShift)
                        {
                            keyStep.Mode = KeyMode.LeftWithoutShift;
                            keyStep.ChangeStaticStepSize(0, numberOfStepsFromShiftToNormal);
                            keyStep.ChangeHandlerWithoutReset(new StepHandler(KeyLeftWithoutShift));
                        }
                    }
                    return true;
                // F3, F4 and F5 are routed to the view's zoom-undo, zoom-clear and auto-scale-all
                // button handlers.
                case Keys.F3:
                    view.BtnZoomUndoClick(this, EventArgs.Empty);
                    return true;
                case Keys.F4:
                    view.BtnZoomClearClick(this, EventArgs.Empty);
                    return true;
                case Keys.F5:
                    view.BtnAutoScaleAllClick(this, EventArgs.Empty);
                    return true;
                default:
                    return false;
            }
        }

        #endregion

        #region Print

        /// <summary>
        /// Non-null only while print resources are active. It holds the screen settings to restore.
        /// </summary>
        ResourceSettings resBackup; //used when using print resources

        public bool UsePrintResources
        {
            set
            {
                // Switching on backs up a clone and applies the print settings to the live
                // resource settings, clearing the GDI cache before and after. The transparency
                // flag is copied into the resource manager.
                if (value)
                {
                    resManager.Clear();
                    resBackup = resSettings.Clone();
                    resSettings.ApplyPrintSettings(printSettings);

                    resManager.AllowTransParant = resSettings.allowTransparant;
                }
                else
                {
                    // Switching off without an active backup does nothing. Otherwise the
                    // print-modified instance is disposed and the backup becomes current again.
                    if (resBackup != null)
                    {
                        resManager.Clear();
                        resSettings.Dispose();
                        resSettings = resBackup;

                        resManager.AllowTransParant = resSettings.allowTransparant;
                        resBackup = null;
                    }
                }
            }
        }
        public void Print(System.Drawing.Graphics gfx)
        {
            HashSet<IGraphManager> iManagersAlsoHavingNewLayout = new HashSet<IGraphManager>();
            // Layout uses the printer Graphics, so sizes match the device. Nothing is painted when
            // the chart ends up without area.
            layManager.DoLayout(gfx, iManagersAlsoHavingNewLayout);
            if (chart.Width > 0 && chart.Height > 0)
            {

                // Every side list is painted into each axis control's own client rectangle on the
                // same Graphics.
                foreach (Axis a in TopAxes)
                    a.Layout.Paint(gfx, a.Control.ClientRectangle);
                foreach (Axis a in LeftAxes)
                    a.Layout.Paint(gfx, a.Control.ClientRectangle);
                foreach (Axis a in RightAxes)
                    a.Layout.Paint(gfx, a.Control.ClientRectangle);
                foreach (Axis a in BottomAxes)
                    a.Layout.Paint(gfx, a.Control.ClientRectangle);

                legend.Update(gfx);

                CalcPaintData(null, false);
                markerManager.Update(gfx);

                //PaintChart
                System.Drawing.Drawing2D.GraphicsState state = gfx.Save();

                Region oldClip = gfx.Clip.Clone();
                System.Drawing.Drawing2D.Matrix oldTrans = gfx.Transform.Clone();
                // Chart, legend, overlay markers and stack are painted clipped to the chart
                // rectangle and translated to its origin. Clip, transform and Graphics state are
                // restored at the end.
                gfx.SetClip(chart.ClientRectangle);
                gfx.TranslateTransform(chart.ClientRectangle.X, chart.ClientRectangle.Y);
                chart.DoPaint(gfx);

                if (legend.Visible)
                    legend.DoPaint(gfx, legend.InnerBounds, legend.Bounds);

                if (markerManager.InteractiveMarkerEnabled || markerManager.StaticMarkersEnabled)
                {
                    // With UseOverlay, markers are not part of the chart's own paint
                    // (PerformActions repaints the overlay window for them), so for print they are
                    // drawn here.
                    if (markerManager.UseOverlay)
                        markerManager.PaintMarkers(gfx);
                }
                if (stackManager != null)
                    stackManager.OnPaint(gfx);

                gfx.Transform = oldTrans;
                gfx.Clip = oldClip;
                gfx.Restore(state);
            }
        }

        /// <summary>
        /// To print the chart the print should be called from this controls for the device to be know
        /// </summary>
        /// <returns></returns>
        public CustomPrintControlChild GetPrintControl()
        {
            return view;
        }
        #endregion

        #region right-mouse-button stuff

        public void ResetAllData()
        {
            // Drops paint data of all curves and every marker value derived from curves.
            AcManager.ResetPaintData();
            MarkerManager.ClearAllCurveDependentValues();
        }

        /// <summary>
        /// True as soon as one requested axis can be manually scaled. The time axis counts only in
        /// Contour mode.
        /// </summary>
        public bool CanDoManualScale(bool bHor, bool bVer, bool bTime)
        {
            if (bVer)
            {
                foreach (AxisValue aV in AcManager.ValueAxes)
                {
                    if (aV.CanManualScale())
                        return true;
                }
            }
            if (bHor)
            {
                if (AbManager.BaseAxis.CanManualScale(AbManager)) return true;
            }
            if (bTime && layManager.LayoutMode == LayoutMode.Contour)
            {
                if (atManager.Axis.CanManualScale()) return true;
            }
            return false;
        }

        public void ManualScale(Object sender, EventArgs args)
        {
            ManualScale();
        }

        public void ManualScale()
        {
            ManualScale(true, true, true);
        }

        public void ManualScale(bool bBase, bool bValue, bool bTime)
        {
            // Only axes whose ManualScale reports a change get their own layout. A full layout,
            // paint data and invalidation follow in every case.
            using (Graphics gfx = CreateGraphics())
            {
                if (bValue && CanDoManualScale(false, true, false))
                {
                    foreach (AxisValue aV in AcManager.ValueAxes)
                    {
                        if (aV.ManualScale())
                            aV.Layout.DoLayout(gfx);
                    }
                }
                if (bBase && CanDoManualScale(true, false, false))
                {
                    if (AbManager.BaseAxis.ManualScale(abManager))
                        AbManager.BaseAxis.Layout.DoLayout(gfx);
                }
                if (bTime && CanDoManualScale(false, false, true))
                {
                    if (atManager.Axis.ManualScale())
                        atManager.Axis.Layout.DoLayout(gfx);
                }
                HashSet<IGraphManager> iManagersAlsoHavingNewLayout = new HashSet<IGraphManager>();
                LayoutManager.DoLayout(gfx, iManagersAlsoHavingNewLayout);
                CalcPaintData(null, false);
                Invalidate();
                view.Invalidate(iManagersAlsoHavingNewLayout);
            }
            // Button state is refreshed only for the selected manager.
            if (this.IsSelected())
                view.UpdateButtonsZoomClearAndManualScale();
        }

        public void ZoomClear(bool bUpdate)
        {
            ZoomClear(bUpdate, true, true, true);
        }

        public void ZoomClear(bool update, bool bBase, bool bValue, bool bTime)
        {

            if (bBase)
            {
                // After clearing the base zoom, a manual range is applied when possible;
                // otherwise, if allowed, autoscaling runs without its own update.
                AbManager.BaseAxis.ZoomClear(true);

                if (CanDoManualScale(true, false, false))
                    ManualScale(true, false, false);
                else if (AbManager.CanDoAutoscale())
                    AutoScale(false, true, false, false);
            }
            if (bValue)
            {
                foreach (AxisValue aV in AcManager.ValueAxes)
                    aV.ZoomClear(true);
            }
            // The time axis is reset only in Contour mode, followed by its manual range when one
            // applies.
            if (bTime && layManager.LayoutMode == LayoutMode.Contour)
            {
                atManager.Axis.ZoomClear(true);
                if (CanDoManualScale(false, false, true))
                    ManualScale(false, false, true);
            }
            // With update set, base axes are recalculated (when cleared), then layout, markers,
            // paint data and invalidation run.
            if (update)
            {
                using (Graphics gfx = view.CreateGraphics())
                {
                    if (bBase)
                        AbManager.CalcAxes(gfx);

                    HashSet<IGraphManager> iManagersAlsoHavingNewLayout = new HashSet<IGraphManager>();
                    LayoutManager.DoLayout(gfx, iManagersAlsoHavingNewLayout);

                    MarkerManager.Update();
                    CalcPaintData(null, false);
                    Invalidate();
                    view.Invalidate(iManagersAlsoHavingNewLayout);
                }
            }
            // Unlike ManualScale and ZoomUndo, the buttons are refreshed here even when this
            // manager is not selected.
            View.UpdateButtonsZoomClearAndManualScale();
        }

        public void ZoomUndo(Object sender, EventArgs e)
        {
            ZoomUndo();
        }

        public void ZoomUndo()
        {
            ZoomUndo(true, true, true);
        }

        public void ZoomUndo(bool bBase, bool bValue, bool bTime)
        {
            // With no axis requested, nothing runs. Nothing is undone unless IsZoomed reports a
            // zoom.
            if (!bBase && !bValue && !bTime)
                return;
            if (IsZoomed())
            {
                if (bBase)
                    AbManager.BaseAxis.ZoomUndo(true);
                if (bValue)
                {
                    foreach (AxisValue aV in AcManager.ValueAxes)
                        aV.ZoomUndo(true);
                }
                if (bTime && layManager.LayoutMode == LayoutMode.Contour)
                {
                    atManager.Axis.ZoomUndo(true);
                }

                // Buttons are refreshed before the relayout, and again at the end when this
                // manager is selected.
                View.UpdateButtonsZoomClearAndManualScale();

                using (Graphics gfx = View.CreateGraphics())
                {
                    if (bBase)
                        AbManager.CalcAxes(gfx);

                    HashSet<IGraphManager> iManagersAlsoHavingNewLayout = new HashSet<IGraphManager>();
                    LayoutManager.DoLayout(gfx, iManagersAlsoHavingNewLayout);

                    MarkerManager.Update();
                    CalcPaintData(null, false);
                    Invalidate();
                    view.Invalidate(iManagersAlsoHavingNewLayout);
                }
            }
            if (IsSelected())
                view.UpdateButtonsZoomClearAndManualScale();
        }

        public void ZoomClear(Object sender, EventArgs e)
        {
            ZoomClear(true, true, true, true);
        }

        public void AutoScale(bool bUpdate, bool bBase, bool bValue, bool bTime)
        {

            using (Graphics gfx = View.CreateGraphics())
            {
                // Only value axes whose AutoScale reports a change get their own layout.
                if (bValue)
                {
                    foreach (AxisValue aV in AcManager.ValueAxes)
                    {
                        if (aV.AutoScale())
                            aV.Layout.DoLayout(gfx);
                    }
                }
                if (bBase)
                {
                    // The managers' full-layout request is discarded. The optional update below
                    // always does a full layout.
                    bool dummy = false;
                    abManager.AutoScale(gfx, ref dummy);
                }
                if (bTime)
                {
                    bool dummy = false;
                    atManager.AutoScale(gfx, ref dummy);
                }

                if (bUpdate)
                {
                    HashSet<IGraphManager> iManagersAlsoHavingNewLayout = new HashSet<IGraphManager>();
                    LayoutManager.DoLayout(gfx, iManagersAlsoHavingNewLayout);

                    CalcPaintData(null, false);
                    MarkerManager.Update();
                    Invalidate();
                    view.Invalidate(iManagersAlsoHavingNewLayout);
                }
            }
            if (IsSelected())
                view.UpdateButtonsZoomClearAndManualScale();
        }

        public void AutoScale(Object sender, EventArgs e)
        {
            // The menu variant autoscales value axes only, with a full update.
            AutoScale(true, false, true, false);
        }

        public void OnRectZoom()
        {
            if (IsSelected())
                view.UpdateButtonsZoomClearAndManualScale();
        }

        public void AutoColor()
        {
            // New colors change the paint data, so paint data, legend and controls are refreshed
            // after recoloring.
            AcManager.AutoColor();
            CalcPaintData(null, false);
            this.Legend.Update();
            Invalidate();
        }

        #endregion

        #region IGraphControl Members

        public bool IsInteractiveMarkerSupported() { return true; }

        public Size GetFrontPlaneOffset()
        {
            return LayoutManager.FrontPlaneOffset;
        }

        public double GetInteractiveMarkerMultiplier()
        {
            return MarkerManager.GetTickValueOfInteractiveMarker();
        }

        /// <summary>
        /// Returns the y-scale value of the interactive marker.
        /// </summary>
        /// <param name="curveGuid">the Guid of Curve that corres/ponds to the plane that the interactive marker is positioned.
        /// Especially when computing cycle analysis this parameter is required</param>
        /// <param name="yValue">the y-scale value of the interactive marker</param>
        public bool GetInteractiveMarkerY(
            Guid curveGuid, out double yValue)
        {
            // A disabled marker yields -1 and false without asking the marker manager.
            if (!markerManager.InteractiveMarkerEnabled)
            {
                yValue = -1;
                return false;
            }
            return MarkerManager.GetYValueOfInteractiveMarker(curveGuid, out yValue);
        }

        /// <summary>
        /// Returns the x-scale value of the interactive marker.
        /// </summary>
        /// <param name="xValue">the x-scale value of the interactive marker</param>
        public bool GetInteractiveMarkerX(out double xValue)
        {
            // Same contract for x: -1 and false when the interactive marker is disabled.
            if (markerManager.InteractiveMarkerEnabled)
            {
                xValue = MarkerManager.GetTickValueOfInteractiveMarker();
                return true;
            }
            xValue = -1;
            return false;
        }

        public bool GetInteractiveMarkerActiveAndEnabled()
        {
            return MarkerManager.InteractiveMarkerEnabledAndActive;
        }

        public AxisBase GetBaseAxis()
        {
            return abManager.BaseAxis;
        }

        public AxisValue GetValueAxis(ICurve curve)
        {
            // Non-Curve implementations of ICurve reach AcManager as null after the as-cast.
            return AcManager.GetValueAxis(curve as Curve);
        }

        public int GetPlaneCount()
        {
            return LayoutManager.PlaneCount;
        }

        public Alignment GetBaseAlign()
        {
            return layManager.BaseAlign;
        }

        public bool GetPrinting()
        {
            return Printing;
        }

        public ResourceSettings GetResourceSettings()
        {
            return Res;
        }

        public ResourceManager GetResourceManager()
        {
            return ResourceManager;
        }

        public Position GetValuePos(Position pos)
        {
            return LayoutManager.GetValuePos(pos);
        }

        public Position GetTimePos(Position pos)
        {
            return LayoutManager.GetValuePos(pos);
        }

        public Position GetBasePos(Position pos)
        {
            return LayoutManager.GetBasePos(pos);
        }

        public bool IsValueFlipped()
        {
            return LayoutManager.ValueFlipped;
        }

        public bool IsTimeFlipped()
        {
            return LayoutManager.TimeFlipped;
        }

        public bool IsBaseFlipped()
        {
            return LayoutManager.BaseFlipped;
        }

        public Alignment GetValueAlign()
        {
            return LayoutManager.ValueAlign;
        }

        public Alignment GetTimeAlign()
        {
            return LayoutManager.ValueAlign;
        }

        public void DoLayout(System.Drawing.Graphics gfx, Alignment calcAlign,
            HashSet<IGraphManager> iManagersAlsoHavingNewLayout)
        {
            LayoutManager.DoLayout(gfx, calcAlign, iManagersAlsoHavingNewLayout);
        }

        public void DoLayout(HashSet<IGraphManager> iManagersAlsoHavingNewLayout)
        {
            LayoutManager.DoLayout(iManagersAlsoHavingNewLayout);
        }

        public void DoLayoutNonRecursive()
        {
            LayoutManager.DoLayoutNonRecursive();
        }

        public void UpdatePositions()
        {
            acManager.UpdatePositions();
            atManager.UpdatePosition();
        }

        public bool IsAloneAc(AxisValue vAxis)
        {
            return AcManager.IsAlone(vAxis);
        }

        public List<ICurve> GetCurves(AxisValue vAxis)
        {
            // Returns a new list, so callers can change it without affecting AcManager's own list.
            return new List<ICurve>(AcManager.GetCurves(vAxis));
        }

        public void RemoveAxisAc(AxisValue vAxis)
        {
            AcManager.Remove(vAxis);
        }

        public bool GetShowUnitsAb()
        {
            return AbManager.showUnits;
        }

        public void AcManagerClear()
        {
            AcManager.Clear();
        }

        public double GetSynchronizationCurveMaxBase()
        {
            Curve currentCurve = acManager.GetSynchronizationCurve();
            if (currentCurve != null)
            {
                return currentCurve.GetMaxBase();
            }
            // 1 is returned when there is no synchronization curve.
            return 1;
        }

        public CurveData GetSynchronizedCurveData()
        {
            Curve currentCurve = acManager.GetSynchronizationCurve();
            if (currentCurve != null)
            {
                // Reads the plane at index PlaneCountSetting - 1, the same index the observer data
                // in the tick uses. Returns null without a synchronization curve.
                return currentCurve.GetCurveData(this.LayoutManager.PlaneCountSetting - 1);
            }
            return null;
        }

        public CurveData GetSelectedSynchronizedCurveData()
        {
            Curve currentCurve = acManager.GetSynchronizationCurve();
            if (currentCurve != null)
            {
                // Reads the record currently selected in AcManager instead of the last plane.
                return currentCurve.GetCurveData(acManager.SelectedRecord); // -1 as index for curvestuff
            }
            return null;
        }

        public bool AutoScaleAt(Graphics gfx, ref bool fullLayReq)
        {
            return atManager.AutoScale(gfx, ref fullLayReq);
        }

        public void RemoveAxisAb(Axis axis)
        {
            abManager.Remove(axis);
            // Slaves are told that the base axes changed after the removal.
            var managerUpdatedObject = new ManagerUpdatedObject(false);
            managerUpdatedObject.AbManager = true;
            view.AllSlavesManager.ManagerUpdated(managerUpdatedObject, false);
        }

        public bool AutoScaleAb(Graphics gfx, ref bool fullLayReq)
        {
            return abManager.AutoScale(gfx, ref fullLayReq);
        }

        public bool PanAb(int pixFrom, int pixTo, Graphics gfx, ref bool fullLayReq)
        {
            return abManager.Pan(pixFrom, pixTo, gfx, ref fullLayReq);
        }

        public bool ZoomAb(double fctZoomCenter, float fctZoom, Graphics gfx, ref bool fullLayReq)
        {
            return abManager.Zoom(fctZoomCenter, fctZoom, gfx, ref fullLayReq);
        }

        public void SetIgnoreFactorUpdateAb(bool value)
        {
            abManager.IgnoreFactorUpdate = value;
        }

        public Axis GetTickAxis()
        {
            return abManager.TickAxis;
        }

        public bool IsAloneAb(Axis axis)
        {
            return abManager.IsAlone(axis);
        }

        public ScaleType GetAbScaleType() { return abManager.scaleType; }
        public DoubleTickList GetTicklistAb()
        {
            return abManager.TickList;
        }

        public void SetMouseWheelHandler(IMouseWheelHandler handler)
        {
            mouseWheelHandler = handler;
        }
        public IMouseWheelHandler GetMouseWheelHandler() { return mouseWheelHandler; }

        public void UpdateBtnManualScale()
        {
            View.UpdateBtnManualScale();
        }

        public void UpdateZoomButtons()
        {
            View.UpdateButtonsZoomClearAndManualScale();
        }

        public double GetForcedUpperVisibleYValue()
        {
            return double.MinValue;
        }
        public double GetForcedLowerVisibleYValue()
        {
            return double.MaxValue;
        }

        public FFTView GetView()
        {
            return View;
        }

        public bool IsLocked()
        {
            return View.Locked;
        }

        public EventHandler GetEventHandlerOnShowProperties()
        {
            return new EventHandler(this.OnShowProperties);
        }

        public System.Windows.Forms.Control.ControlCollection GetControls()
        {
            return view.GetControls();
        }

        public bool IsActive()
        {
            return view.Active;
        }

        public Graphics CreateGraphics()
        {
            return view.CreateGraphics();
        }

        public void InvalidateChart()
        {
            chart.Invalidate();
        }

        public void UpdateScaleDependentThings()
        {
            MarkerManager.Update();
        }

        public void CenterInteractiveMarker()
        {
            // Centers the marker on the visible tick-axis range: a scale from 0 to 1000 puts it at
            // 500. The update flag it returns is ignored.
            double centerOfScale = (AbManager.TickAxis.CurrentScale.Min + AbManager.TickAxis.CurrentScale.Max) / 2;
            bool doUpdate;
            MarkerManager.BringInteractiveMarkerTo(centerOfScale, out doUpdate);
        }

        public void ResetMarkerManager()
        {
            MarkerManager.Reset();
        }

        #endregion

        #region Properties Form
        public void OnShowProperties(Object sender, EventArgs e)
        {
            // The page to open comes from the sender's Tag. Without one, the manager itself is
            // passed, which selects the general page.
            object ro = null;
            if (sender is ToolStripMenuItem)
                ro = (sender as ToolStripMenuItem).Tag;
            if (ro == null && sender is ToolStripItem)
                ro = (sender as ToolStripItem).Tag;
            if (ro == null) // in getproperties windows will chose a page because of this tag being set to manager/pv
                ro = this;
            View.ShowProperties(null, ro);
        }

        public ManagerSettings GetProperties(
            GenericViewProperties prop, IViewPreferencesNode parent, object propertyCaller, ref IViewPreferencesNode nodeToSelect)
        {
            // Band zones are refreshed before the snapshot, so it contains them.
            zoneManager.UpdateBandZones(false);
            // Every page delegate below edits this one shared snapshot. It stays alive until
            // StopGettingProperties and is what OnApplyProperties applies.
            PropSettingsForForm = CreateSettings();
            spectrumSlaveAcSettings = View.AllSlavesManager.SpectrumManager.AcManager.CreateSettings() as SpectrumSlaveAcSettings;
            string name = string.Empty;
            System.Drawing.Image image = null;
            FFTView fftView = View;
            if (fftView != null)
            {
                name = ((int)fftView.Mode == 0) ? qualelia.View.FFT.Properties.Resources.FFTview : qualelia.View.FFT.Properties.Resources.CycleView;
                image = ((int)fftView.Mode == 0) ? qualelia.View.FFT.Properties.Resources.fft_small : qualelia.View.FFT.Properties.Resources.inCycleView_small;
            }
            // Pages are created lazily through delegates, when their node is opened. nodeToSelect
            // is chosen by comparing propertyCaller with the object each node stands for.
            IViewPreferencesNode generalNode = prop.AddNode(name, image, parent, delegate ()
            {
                return new Dialogs.ControlGeneral(Dialogs.ControlDialogInfo.Get(this, bPreferences: false), PropSettingsForForm, view.ContourLicensed);
            }, dlg: false);
            if (propertyCaller == this || propertyCaller is PerspectiveSettings)
            {
                nodeToSelect = generalNode;
            }
            view.OnPropertiesShown(generalNode);
            prop.AddNode(qualelia.View.FFT.Properties.Resources.Visuals, qualelia.View.FFT.Properties.Resources.palette, generalNode, delegate ()
            {
                return new Dialogs.ControlVisuals(Dialogs.ControlDialogInfo.Get(this, bPreferences: false), PropSettingsForForm);
            }, dlg: false);
            bool bandTableCaller = false;
            // The band table opens the Bands page by passing a two-element array whose first
            // element is the band table manager.
            if (propertyCaller is object[])
            {
                object[] callerArray = propertyCaller as object[];
                if (callerArray.Length == 2 && callerArray[0] == (object)View.AllSlavesManager.SpectrumManager.BandTableManager)
                {
                    bandTableCaller = true;
                }
            }
            IViewPreferencesNode bandEventsNode = prop.AddNode(qualelia.View.FFT.Properties.Resources.Bands, qualelia.View.FFT.Properties.Resources.img_zones, generalNode, delegate ()
            {
                return new Dialogs.SpectrumSpecificBandsAndEventsControl(Dialogs.ControlDialogInfo.Get(this, bPreferences: false), PropSettingsForForm, view);
            }, dlg: false);
            if (bandTableCaller)
            {
                nodeToSelect = bandEventsNode;
            }
            IViewPreferencesNode markersNode = prop.AddNode(qualelia.View.FFT.Properties.Resources.Markers, qualelia.View.FFT.Properties.Resources.marker1, generalNode, delegate ()
            {
                return new Dialogs.ControlMarkers(Dialogs.ControlDialogInfo.Get(this, bPreferences: false), PropSettingsForForm, view, false);
            }, dlg: false);
            if (propertyCaller == MarkerManager)
            {
                nodeToSelect = markersNode;
            }
            IViewPreferencesNode baseNode = prop.AddNode(qualelia.View.FFT.Properties.Resources.BaseAxes, qualelia.View.FFT.Properties.Resources.x_axis, generalNode, delegate ()
            {
                return new Dialogs.ControlAxesBase(Dialogs.ControlDialogInfo.Get(this, bPreferences: false), PropSettingsForForm);
            }, dlg: false);
            if (propertyCaller is AxisBase && (propertyCaller as AxisBase).Manager == this || propertyCaller is AxisFactor && (propertyCaller as AxisFactor).Manager == this)
            {
                nodeToSelect = baseNode;
            }
            List<Curve> curveList = AcManager.Curves;
            List<AxisValue> axisValueList = AcManager.ValueAxes;
            int axisIdx = 0;
            int curveIdx = 0;
            // curveIdx walks the flat curve list across all axes, using each axis's order list for
            // its curve count. The list must hold curves in axis order, and at least as many as
            // the order lists add up to.
            for (; axisIdx < PropSettingsForForm.acSettings.axisSettingsList.Count; ++axisIdx)
            {
                int curveIndexToSelect = -1;
                List<int> curveOrder = PropSettingsForForm.acSettings.order[axisIdx];
                for (int j = 0; j < curveOrder.Count; ++j)
                {
                    if (propertyCaller == (object)curveList[curveIdx])
                    {
                        curveIndexToSelect = j;
                    }
                    ++curveIdx;
                }
                // axisIdx is declared outside the loop, so a delegate capturing it would see its
                // final value. The per-iteration copy gives each page its own axis index.
                int index = axisIdx;
                IViewPreferencesNode curveNode = prop.AddNode(qualelia.View.FFT.Properties.Resources.AxisValue + " " + (axisIdx + 1).ToString(), qualelia.View.FFT.Properties.Resources.y_axis, generalNode, delegate ()
                {
                    return new Dialogs.ControlAxisValue(Dialogs.ControlDialogInfo.Get(this, bPreferences: false), PropSettingsForForm, index, curveIndexToSelect);
                }, dlg: false);
                // Assumes one live value axis for each axis entry in the snapshot.
                if (propertyCaller == axisValueList[axisIdx])
                {
                    nodeToSelect = curveNode;
                }
            }
            IViewPreferencesNode tNode = prop.AddNode(qualelia.View.FFT.Properties.Resources.TimeAxis, qualelia.View.FFT.Properties.Resources.zaxis, generalNode, delegate ()
            {
                return new Dialogs.ControlAxisTime(Dialogs.ControlDialogInfo.Get(this, bPreferences: false), PropSettingsForForm);
            }, dlg: false);
            if (propertyCaller is AxisTime)
            {
                nodeToSelect = tNode;
            }
            generalNode.Nodes.Add(new UserInteractionPropertiesNode(PropSettingsForForm.userInteractionSettings));
            generalNode.Nodes.Add(new PrintPropertiesNode(PropSettingsForForm.printSettings));
            // Subscribed on every call. StopGettingProperties removes the handler and disposes the
            // snapshot's resource settings.
            prop.Save += this.OnApplyProperties;
            return PropSettingsForForm;
        }

        public void StopGettingProperties(GenericViewProperties prop)
        {
            prop.Save -= this.OnApplyProperties;
            if (PropSettingsForForm != null)
            {
                PropSettingsForForm.resourceSettings.Dispose();
                PropSettingsForForm = null;
            }
        }

        /// <summary>
        /// True between GetProperties and StopGettingProperties. ApplySettings passes the inverse
        /// to the layout manager.
        /// </summary>
        public bool ApplyingShownProperties => PropSettingsForForm != null;

        public ManagerSettings PropSettingsForForm;
        private SpectrumSlaveAcSettings spectrumSlaveAcSettings;

        private void CopyIdSettingsToSpectrumSlaveAcSettings(ManagerSettings ms, SpectrumSlaveAcSettings spectrumSlaveAcSettings)
        {
            // Matches slave entries to curves by CurveId and copies advance id (empty for non-FFT
            // curves), Inspectra id and data id. curveIds and slaveCurveSettingsList must be
            // index-parallel.
            foreach (CurveSettings settings in ms.acSettings.curveSettingsList)
            {
                for (int j = 0; j < spectrumSlaveAcSettings.curveIds.Count; j++)
                {
                    if (spectrumSlaveAcSettings.curveIds[j] == settings.CurveId)
                    {
                        spectrumSlaveAcSettings.slaveCurveSettingsList[j].AdvanceId = settings is FFTCurveSettings ? ((FFTCurveSettings)settings).AdvanceId : string.Empty;
                        spectrumSlaveAcSettings.slaveCurveSettingsList[j].InspectraId = settings.InspectraId;
                        spectrumSlaveAcSettings.slaveCurveSettingsList[j].DataId = settings.DataId;
                    }
                }
            }
        }

        public void OnApplyProperties(Object sender, EventArgs e)
        {
            // Properties saved after the view started disposing are ignored.
            if (view.DisposingOrDisposed)
            {
                return;
            }

            // Ids are copied into the slave snapshot before the main settings are applied.
            CopyIdSettingsToSpectrumSlaveAcSettings(PropSettingsForForm, spectrumSlaveAcSettings);
            ApplySettings(PropSettingsForForm);
            view.UpdateBtnManualScale();
            view.UpdateOrderButton();
        }

        #endregion

        public void OnDragDropFromLegend(DragEventArgs drgevent, AxisValue axisValue = null)
        {
            bool drgEventHasLegendData = drgevent.Data.GetDataPresent(typeof(LegendDragObject));
            bool forOwnLegend = false;
            // A drop coming from this view's own legend is not treated as new signals. It goes to
            // the slave manager's legend handling instead.
            if (drgEventHasLegendData && (drgevent.Data.GetData(typeof(LegendDragObject)) as LegendDragObject).View == view)
                forOwnLegend = true;

            var numOfIds = ((DragStrings == null) ? 0 : DragStrings.Length);
            // Without drag strings, the method returns before the slaves see the drop at all.
            if (numOfIds == 0)
                return;

            // Exact comparisons: Control alone means replace, Shift alone means reuse the axis,
            // and Control+Shift means neither.
            bool replace = (Control.ModifierKeys == Keys.Control);
            bool useSameAxis = (Control.ModifierKeys == Keys.Shift);
            if (AllowChangeSignals && DragAllowed && !forOwnLegend)
            {
                if (!view.OfflineHost)
                {
                    foreach (ICurve curve in DropCurve(axisValue, useSameAxis, replace))
                        this.view.AllSlavesManager.CurveDropped(curve.GetCurveId());
                }
                else
                {
                    // Offline drops are allowed only if the memory test passes for 1.2 times the
                    // configured megabyte limit, rounded up (100 becomes 120, 250 becomes 300),
                    // and the number of ids. They are then added or replaced through the host's
                    // IOfflineInputs service.
                    if (DropMemoryTesterAnalyzer.TestDrop((int)Math.Ceiling(1.2 * generalSettings.maxDataMemoryMegabytes), numOfIds))
                    {
                        IOfflineInputs testApp = view.ViewHost3.GetService(typeof(IOfflineInputs)) as IOfflineInputs;
                        if (testApp != null)
                        {
                            if (replace)
                                testApp.ReplaceMainSignals(new List<string>(DragStrings));
                            else
                                testApp.AddMainSignals(new List<string>(DragStrings));
                        }
                    }
                }
            }
            else if (forOwnLegend)
                view.AllSlavesManager.OnDragDropFromLegend(drgevent);

            // Every drop that reaches this point is also forwarded to the slave manager.
            this.view.AllSlavesManager.OnDragDrop(drgevent);
        }

        /// <summary>
        /// Performs the set of event calls to perform a drag drop operation
        /// on the legend..
        /// </summary>
        /// <param name="drgevent"></param>
        public void OnDragEnterFromLegend(DragEventArgs drgevent)
        {
            bool drgEventHasLegendData = drgevent.Data.GetDataPresent(typeof(LegendDragObject));
            bool forOwnLegend = false;
            bool comingFromSlave = false;
            // Drags from this view's own legend reorder legend entries (Scroll effect with
            // swapping), unless they came from a slave, which gets None. Other legends' drags are
            // accepted as Move.
            if (drgEventHasLegendData)
            {
                var drgEventLegend = (drgevent.Data.GetData(typeof(LegendDragObject)) as LegendDragObject);
                if (drgEventLegend.View == this.View)
                    forOwnLegend = true;
                if (drgEventLegend.ComingFromSlave)
                    comingFromSlave = true;
            }
            if (forOwnLegend)
            {
                if (!comingFromSlave)
                {
                    drgevent.Effect = DragDropEffects.Scroll;
                    this.Legend.EnableSwapping();
                }
                else
                {
                    drgevent.Effect = DragDropEffects.None;
                }
            }
            else if (drgEventHasLegendData)
            {
                SetDragStrings(drgevent, DragDropEffects.Move);
            }
            else if (drgevent.AllowedEffect == DragDropEffects.Move)
            {
                SetDragStrings(drgevent, DragDropEffects.Move);
            }
            else if (drgevent.AllowedEffect == DragDropEffects.Copy)
            {
                SetDragStrings(drgevent, DragDropEffects.Copy);
            }

            view.AllSlavesManager.OnDragOver(drgevent);
        }

        public void OnDragOverFromLegend(DragEventArgs dragEvent)
        {
            view.AllSlavesManager.OnDragOver(dragEvent);
        }

        public void OnDragLeaveFromLegend()
        {
            // Clears the legend's drag position and turns swapping off, undoing
            // OnDragEnterFromLegend.
            this.Legend.LeftMouseDrag(Point.Empty);
            legend.DisableSwapping();
        }

        public void OnMouseEnterChart()
        {
        }

        public double GetXMouse()
        {
            // The mouse position is shifted by the front-plane offset. The coordinate along the
            // base direction is used, and it is converted only while it lies between the axis
            // pixel bounds, in either order for flipped axes. With bounds 40 and 540, pixel 600
            // yields NaN.
            Point lastMouseLoc = chart.GetLastMouseLocation() - layManager.FrontPlaneOffset;
            int retPosScreen = (layManager.BaseAlign == Alignment.Horizontal ? lastMouseLoc.X : lastMouseLoc.Y);
            int scrMin = abManager.BaseAxis.Control.PixelMin;
            int scrMax = abManager.BaseAxis.Control.PixelMax;
            if ((scrMin < scrMax && retPosScreen >= scrMin && retPosScreen <= scrMax) ||
                (scrMin >= scrMax && retPosScreen <= scrMin && retPosScreen >= scrMax))
                return abManager.BaseAxis.CurrentScale.TransformToScale(retPosScreen);
            else
                return double.NaN;
        }

        public double GetYMouse()
        {
            Point lastMouseLoc = chart.GetLastMouseLocation() - layManager.FrontPlaneOffset;
            // Uses the coordinate across the base direction and the synchronization curve's value
            // axis. Without that axis, the result is NaN.
            int retPosScreen = (layManager.BaseAlign == Alignment.Horizontal ? lastMouseLoc.Y : lastMouseLoc.X);
            Curve c = acManager.GetSynchronizationCurve();
            AxisValue vAxis = acManager.GetValueAxis(c);
            if (vAxis == null)
                return double.NaN;
            int scrMin = vAxis.Control.PixelMin;
            int scrMax = vAxis.Control.PixelMax;
            
            if ((scrMin < scrMax && retPosScreen >= scrMin && retPosScreen <= scrMax) ||
                (scrMin >= scrMax && retPosScreen <= scrMin && retPosScreen >= scrMax))
                return vAxis.CurrentScale.TransformToScale(retPosScreen);
            else
                return double.NaN;
        }

        public long GetTMouse()
        {
            Point lastMouseLoc = chart.GetLastMouseLocation();
            // A coordinate of int.MinValue means there is no mouse location, which is reported as
            // long.MinValue.
            if (lastMouseLoc.X == int.MinValue || lastMouseLoc.Y == int.MinValue)
                return long.MinValue;
            // Unlike the x and y variants, no front-plane offset is subtracted. Contour maps the
            // pixel through the time-axis scale to a real time; other modes ask the layout for a
            // continuous record number and the synchronization curve for its time.
            if (layManager.Contour)
            {
                int retPosScreen = (layManager.BaseAlign == Alignment.Horizontal ? lastMouseLoc.Y : lastMouseLoc.X);
                double valueOnAxisAt = atManager.Axis.CurrentScale.TransformToScale(retPosScreen);
                qualeliaLogger.DebugFormat(valueOnAxisAt.ToString());
                return atManager.Axis.GetRealTimeByValue(valueOnAxisAt);
            }
            else
            {
                Curve c = acManager.GetSynchronizationCurve();
                if (c != null)
                {
                    double retPosContinous = layManager.GetContinuousRecordNr(lastMouseLoc);
                    return c.GetTime(retPosContinous);
                }
            }
            return long.MinValue;
        }

        public double GetXMarkerValue()
        {
            return MarkerManager.GetXMarkerValue();
        }

        public double GetYMarkerValue()
        {
            return MarkerManager.GetYMarkerValue();
        }

        public long GetTMarkerValue()
        {
            return MarkerManager.GetTMarkerValue();
        }

        public string GetMarkerDescriptionOfMarkerValue()
        {
            return MarkerManager.GetMarkerDescriptionOfMarkerValue();
        }

        public void UpdateNearestMarkerValue()
        {
            MarkerManager.UpdateNearestMarkerValue();
        }

        #region IPageControl Members

        public bool IsSelected()
        {
            return this.selected;
        }

        public void SetSelected(bool selected)
        {
            this.selected = selected;
        }

        public bool IsVisible()
        {
            return chart.Visible;
        }

        #endregion

        #region ISlaveControl Members

        public bool IsCollapsed() { return false; }
        public void SetCollapsed(bool collapsed) { }
        public PaintMetadata GetPaintMetadata()
        {
            PaintMetadata metadata = new PaintMetadata();
            AxisControl vertControl;
            // Null when every value axis is hidden. Orientation and flip come from the first
            // visible value axis's parent layout.
            if (this.AcManager.NotHiddenValueAxes.Count == 0)
                return null;
            vertControl = this.AcManager.NotHiddenValueAxes[0].Control;
            metadata.VControlVertical = vertControl.Parent.Layout.Align == Alignment.Vertical;
            metadata.FlipVertical = vertControl.Parent.Layout.Flipped;
            metadata.LayoutMode = LayoutManager.LayoutMode;
            // The tick axis counts as being on the other side when it sits at TopLeft.
            metadata.TickaxisOnOtherSide = (AbManager.TickAxis.Layout.Position == Position.TopLeft);
            metadata.ResourceManager = this.ResourceManager;
            metadata.HScale = this.AbManager.TickAxis.CurrentScale;
            return metadata;
        }

        public void HandleScrolling()
        {

        }

        #endregion

        public void ResetValueScalesIfDynamicScale()
        {
            acManager.ResetValueScales();
        }

        public string GetAdditionalLegendText(List<PlaceholderInstance> placeholderInstances, string placeholderText)
        {
            // Empty when no placeholders are given or the spectrum slave's chart is not a
            // SpectrumSlaveChart. The local variable shadows the chart field.
            if (placeholderInstances == null)
                return string.Empty;
            SpectrumSlaveChart chart = View.AllSlavesManager.SpectrumManager.Chart as SpectrumSlaveChart;
            if (chart != null)
            {
                return chart.GetSomeLabelHelp(placeholderText, this, placeholderInstances);
            }
            return string.Empty;
        }

        public bool ConfigureChart()
        {
            bool cont = (LayoutManager.LayoutMode == LayoutMode.Contour);
            // The is-test binds tighter than !=, so this is true exactly when the chart's type
            // does not match the layout mode.
            bool changed = chart is ContourChart != cont;
            if (changed)
            {
                // The overlay and chart are disposed and rebuilt first, because the stack manager
                // and additional legend are created on top of the new ones.
                olwManager.Dispose();
                olwManager = null;
                view.Controls.Remove(chart);
                chart.Dispose();
                if (cont)
                {
                    chart = new ContourChart(this);
                }
                else
                {
                    chart = new GraphChart(this);
                }

                olwManager = new OverlayWindowManager(chart);
                view.Controls.Add(chart);


                legend.CustomDispose();
                legend = null;
                legend = new Legend(this);

                // Marker and additional-legend settings are captured from the old instances and
                // applied to the new ones, so they survive the chart swap.
                MarkerSettings markerSetting = markerManager.CreateSettings();
                markerManager = null;
                markerManager = new MarkerManager(this);
                markerManager.ApplySettings(markerSetting, new SettingsActions(false, false), new ManagerUpdatedObject(false));

                stackManager = null;
                stackManager = new StackManager(olwManager, this, this, chart, SpectrumSlaveChart.TrianglePixelHeight);

                AdditonalLegendSettings addlSetting = additionalLegend.CreateSettings();
                additionalLegend = new AdditionalLegend(chart, this, legend);
                additionalLegend.ApplySettings(addlSetting, SettingsActions.Dummy);

            }
            // True tells the caller that the chart and its dependent objects were rebuilt.
            return changed;
        }

        //can be used to increase plane count without restricting to offline analyzer
        public void ChangePlaneCountTo(int newPlaneCount, SettingsActions a)
        {
            LayoutSettings ls = LayoutManager.CreateSettings();
            AtSettings ats = AtManager.CreateSettings();
            // Clamped to at least 1: 0 or -5 become 1.
            newPlaneCount = Math.Max(1, newPlaneCount);
            if (ls.planeCount != newPlaneCount)
            {
                ls.planeCount = newPlaneCount;
                // The time-axis settings captured before the change are applied again after the
                // layout settings take the new plane count.
                LayoutManager.ApplySettings(ls, a, new ManagerUpdatedObject(false), false, false);
                AtManager.ApplySettings(ats, a);
            }
        }
    }
}
