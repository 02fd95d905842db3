/*
 * Wraps scatter-chart marker values as a slave curve. UpdateData builds a ScatterSlaveCurveData
 * from the scatter manager and the marker values. It stores that data as the live paint data, or
 * as the paused data while the manager is paused. Applied settings are forced to dots without
 * fill. Extremes come from the live data, limited to the base axis's current scale.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    public class ScatterSlaveCurve : SlaveCurve
    {
        public ScatterSlaveCurve(ScatterManager scatterManager, SlaveCurveSettings settings)
			:base(scatterManager, settings)
        { }

        public void UpdateData(List<MarkerValue> markerValues)
        {
            // While paused, new data goes to pausedPaintData, so the shown picture stays as it is
            // while data keeps arriving.
            if (!slaveManager.Paused)
                paintData = new ScatterSlaveCurveData((slaveManager as ScatterManager), markerValues);
            else
                pausedPaintData = new ScatterSlaveCurveData((slaveManager as ScatterManager), markerValues);
        }

        public override void SaveToXml(XmlTextWriter xmlOut)
        {
            base.SaveToXml(xmlOut);
        }

        public static ScatterSlaveCurve LoadFromXml(ScatterManager manager, XmlNode node)
        {
            SlaveCurveSettings settings = SlaveCurveSettings.LoadFromXml(new SlaveCurveSettings(Guid.Empty), node);

            return new ScatterSlaveCurve(manager, settings);
        }

        public override void ApplySettings(SlaveCurveSettings newSettings, SettingsActions actions)
        {
            // The style is written onto the passed-in settings object before base.ApplySettings,
            // so a caller's curve and fill style are always replaced.
            newSettings.CurveStyle = CurveStyle.Dots;
            newSettings.FillStyle = FillStyle.None;
            base.ApplySettings(newSettings, actions);
            // If the painter is not a DotPainter, scatter mode is simply not set.
            DotPainter dp = painter as DotPainter;
            if (dp != null)
                dp.ScatterMode = true;
        }

        public override bool GetVisibleExtremes(out double min, out double max)
        {
            max = double.NegativeInfinity;
            min = double.PositiveInfinity;
            // The out values are assigned first, so with no data yet the method returns false with
            // min at +infinity and max at -infinity.
            if (this.paintData == null) return false;
            ScaleDouble sd = this.slaveManager.AbManager.BaseAxis.CurrentScale;
            (this.paintData as ScatterSlaveCurveData).GetMinAndMax(sd.Min, sd.Max, out min, out max);
            return true;
        }

        public override double VisibleValueAt(double baseValue, ScaleType scaleType)
        {
            // for the scatter chart only the minimum and maximum values matter
            return double.MaxValue;
        }
    }
}
