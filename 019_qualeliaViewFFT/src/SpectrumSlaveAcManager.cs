/*
 * Manages the spectrum slave window's value axis and curves, plus one flag of its own,
 * showEventsOnDynamicAutoscale. That flag moves through settings objects, the properties dialog
 * and XML. The constructor creates a BandTriangleStackLayer that calls back into this manager
 * through IGetBands, and registers it with the window's stack manager. GetBands then turns the
 * collapsed bands of the shown curves into StackBand entries placed on the base axis.
 */
using System.Collections.Generic;
using System.Xml;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    /// <summary>
    /// Value axis and curves of the spectrum slave window; also supplies the collapsed bands of its
    /// curves to the band triangle layer of the window's stack.
    /// </summary>
    public class SpectrumSlaveAcManager : SlaveAcManager, IGetBands
    {
        /// <summary>
        /// Kept here because the base settings do not have it. CreateSettings, both apply paths,
        /// and the XML load and save all read or write this one field.
        /// </summary>
        private bool showEventsOnDynamicAutoscale;

        public SpectrumSlaveAcManager(SlaveGraphManager slaveManager) : base(slaveManager)
        {
            // The layer receives this instance as its band source. It is created once and
            // registered right away, so the stack asks this manager for bands from construction
            // on.
            BandStackLayer = new BandTriangleStackLayer(this);
            slaveManager.StackManager.AddLayer(BandStackLayer);
        }

        public BandTriangleStackLayer BandStackLayer { get; }

        public bool ShowEventsOnDynamicAutoscale => showEventsOnDynamicAutoscale;

        public override SlaveAcSettings CreateSettings()
        {
            // The flag is set in the initializer before CreateSettingsHelp fills in the shared
            // part.
            SlaveAcSettings settings = new SpectrumSlaveAcSettings { ShowEventsOnDynamicAutoscale = showEventsOnDynamicAutoscale };
            CreateSettingsHelp(ref settings);
            return settings;
        }

        public override void ApplySettings(SlaveAcSettings settings, SettingsActions actions)
        {
            // The base applies the axis and curve part first. The flag is taken only from a
            // SpectrumSlaveAcSettings; any other settings type leaves it unchanged.
            base.ApplySettings(settings, actions);
            if (settings is SpectrumSlaveAcSettings s)
                showEventsOnDynamicAutoscale = s.ShowEventsOnDynamicAutoscale;
        }

        /// <summary>The properties dialog's part: the value axis and the event autoscaling.</summary>
        public void ApplySpectrumSlaveSettingsAxes(SpectrumSlaveAcSettings settings, SettingsActions actions)
        {
            if (settings == null)
                return;
            // The flag is taken even when the window has no value axis. This path applies no curve
            // styles.
            showEventsOnDynamicAutoscale = settings.ShowEventsOnDynamicAutoscale;
            AxisValue axis = GetFirstValueAxis();
            if (axis != null && settings.slaveAxisValueSettings != null)
                axis.ApplySpectrumSlaveSettings(settings.slaveAxisValueSettings, actions);
        }

        public override SlaveCurve LoadSlaveCurveFromXml(SlaveGraphManager slaveManager, XmlNode node)
        {
            return SpectrumSlaveCurve.LoadFromXml(slaveManager, node);
        }

        protected override void LoadFromXmlHelp(XmlNode acManagerNode)
        {
            // The current value is the default, so a file without this element keeps it.
            showEventsOnDynamicAutoscale = XmlHelper.LoadElementBool(acManagerNode, "showEventsOnDynamicAutoscale", showEventsOnDynamicAutoscale);
        }

        protected override void SaveToXmlHelp(XmlTextWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "showEventsOnDynamicAutoscale", showEventsOnDynamicAutoscale);
        }

        /// <summary>
        /// The bands shown collapsed: of each visible curve showing bands in collapsed mode, the bands
        /// with a result whose metadata is shown and collapsed, at the pixel of their centre.
        /// </summary>
        public List<StackBand> GetBands()
        {
            List<StackBand> bands = new List<StackBand>();
            // Without a base axis no pixel position can be computed, so the result is an empty
            // list.
            AxisBase baseAxis = slaveManager.AbManager.BaseAxis;
            if (baseAxis == null)
                return bands;
            ScaleDouble baseScale = baseAxis.CurrentScale;
            foreach (SlaveCurve c in curves)
            {
                SpectrumSlaveCurve curve = c as SpectrumSlaveCurve;
                // A curve is skipped if it is not a spectrum curve, is hidden, does not show
                // bands, or cannot show them collapsed.
                if (curve == null || curve.IsHidden() || !curve.ShowBands || !curve.CollapsedBandSupported)
                    continue;
                // Paint data of another type yields null here, and that curve is skipped below.
                List<BandInformation> bis = (curve.PaintData as SpectrumSlaveCurveData)?.GetBandsInformations();
                CurveSettings cs = slaveManager.View.GetCurveSettings(curve.GetCurveId());
                if (bis == null || cs == null)
                    continue;
                foreach (BandInformation bi in bis)
                {
                    // Bands with no result and no held values have nothing to place.
                    if (bi.NoResultAndNotHoldingValues)
                        continue;
                    // The view's metadata is matched by the band number of the result. The first
                    // match wins, and a band without metadata is skipped.
                    ViewBandMetadata md = cs.BandMetadata.Find(m => m.BandNumber == bi.Result.BandNumber);
                    if (md == null || !md.ShowBand || !md.ShowCollapsed)
                        continue;
                    // The centre is in base axis units; the current scale turns it into the pixel.
                    // Both values are stored so the layer can use either.
                    double x = bi.Result.Center;
                    bands.Add(new StackBand(x, baseScale.TransformToPixel(x), md, bi, curve));
                }
            }
            return bands;
        }
    }
}
