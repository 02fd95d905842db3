/*
 * Creates scatter-typed settings for a scatter slave's axes and curves, applies them, loads
 * scatter curves from XML and reports the largest marker value across curves. Applying general
 * settings and the XML load and save hooks are left to the base manager. The scatter-specific
 * apply step works only on existing axes and curves.
 */
using System;
using System.Xml;

namespace qualelia.View.FFT
{
    public class ScatterSlaveAcManager : SlaveAcManager
    {
        #region Constructors and destructor (none yet)

        public ScatterSlaveAcManager(SlaveGraphManager slaveManager) : base(slaveManager)
        {
        }

        #endregion

        #region const SlaveAcSettings CreateSettings() const

        public override SlaveAcSettings CreateSettings()
        {
            SlaveAcSettings settings = new ScatterSlaveAcSettings();
            // The base helper fills the shared fields into the scatter-typed object passed by
            // reference.
            CreateSettingsHelp(ref settings);
            return settings;
        }

        #endregion

        #region void ApplySettings(SlaveAcSettings, SettingsActions)

        public override void ApplySettings(SlaveAcSettings settings, SettingsActions actions)
        {
            base.ApplySettings(settings, actions);
        }

        public void ApplyScatterSlaveSettings(ScatterSlaveAcSettings settings, SettingsActions actions)
        {
            AxisValueSettings axisSettings = settings.slaveAxisValueSettings;

            // With no axes, the axis settings are ignored.
            if (axes.Count > 0)
            {
                //This is only needed for the first axis
                axes[0].ApplySliceSlaveSettings(axisSettings, actions);
            }


            // Curve settings are matched to curves by index. If the counts differ, no curve style
            // changes at all.
            if (curves.Count == settings.slaveCurveSettingsList.Count)
            {
                for (int i = 0; i < settings.slaveCurveSettingsList.Count; ++i)
                {
                    SlaveCurveSettings curveSettings = settings.slaveCurveSettingsList[i];
                    curves[i].ApplyStyleSettings(curveSettings, actions);
                }
            }

        }

        #endregion

        #region SlaveCurve LoadSlaveCurveFromXml(SlaveGraphManager, XmlNode) const

        public override SlaveCurve LoadSlaveCurveFromXml(SlaveGraphManager slaveManager, XmlNode node)
        {
            return ScatterSlaveCurve.LoadFromXml(slaveManager as ScatterManager, node);
        }

        #endregion

        #region void LoadFromXmlHelp(XmlNode)

        protected override void LoadFromXmlHelp(XmlNode acManagerNode)
        {
            base.LoadFromXmlHelp(acManagerNode);
        }

        #endregion

        #region void SaveToXmlHelp(XmlTextWriter) const

        protected override void SaveToXmlHelp(XmlTextWriter xmlOut)
        {
            base.SaveToXmlHelp(xmlOut);
        }

        #endregion

        #region Other const methods

        public double GetMaxBaseValue()
        {
            // Starting at MinValue lets any real marker value replace it. Curves without paint
            // data are skipped. For example, markers 3 and 7 give 7.
            double max = double.MinValue;
            foreach (SlaveCurve curve in curves)
            {
                if (curve.PaintData != null)
                {
                    double value = (curve.PaintData as ScatterSlaveCurveData).MaximumMarkerValue;
                    if (value > max)
                        max = value;
                }
            }
            // If no curve had paint data, max is still MinValue. That case and a MaxValue result
            // both return NaN instead of an extreme value.
            if (max == double.MaxValue || max == double.MinValue)
                max = double.NaN;
            return max;
        }

        #endregion
    }

}
