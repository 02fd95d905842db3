/*
 * Time-window slave curve. UpdateData wraps the delta base and the result information in a
 * TimeSlaveCurveData. It stores that data as the live paint data, or as the paused data while the
 * manager is paused.
 */
using System;
using System.Xml;

namespace qualelia.View.FFT
{
    public class TimeSlaveCurve : SlaveCurve
    {
        public TimeSlaveCurve(TimeManager timeManager, SlaveCurveSettings settings)
			: base(timeManager, settings)
        { }

        public void UpdateData(double deltaBase, ResultInformation fftInformation)
        {
            if (!slaveManager.Paused)
                paintData = new TimeSlaveCurveData(deltaBase, fftInformation);
            else
                pausedPaintData = new TimeSlaveCurveData(deltaBase, fftInformation);
        }

        public override void SaveToXml(XmlTextWriter xmlOut)
        {
            base.SaveToXml(xmlOut);
        }

        public static TimeSlaveCurve LoadFromXml(TimeManager manager, XmlNode node)
        {
            // Settings start from an object with an empty Guid before values are read from the
            // node.
            SlaveCurveSettings settings = SlaveCurveSettings.LoadFromXml(new SlaveCurveSettings(Guid.Empty), node);

            return new TimeSlaveCurve(manager, settings);
        }
    }
}
