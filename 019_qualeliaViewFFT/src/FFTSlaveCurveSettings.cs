/*
 * Holds the settings of a slave spectrum curve together with its own FFT calculation settings, and
 * reads and writes them as XML elements. LoadFromXml starts from a new instance, lets the base
 * class read the shared slave fields, and then reads each calculation field. It passes the current
 * value of each field as the fallback. SaveToXml writes the same element names after the base
 * fields, so the two methods have to change together. The GetFFTSlaveCurveSettings overloads copy
 * ids, colour and the band difference config from a main FFT curve and clone its calculation
 * settings. They then overwrite the input mode and start length with the values from the view.
 */
using System;
using System.Xml;
using qualelia.FFT.Managed;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    /// <summary>
    /// Settings of a spectrum slave curve in FFT mode: the slave settings plus a copy of the main
    /// curve's FFT calculation settings (input mode, resolution, window, component, ...).
    /// </summary>
    public class FFTSlaveCurveSettings : ValueSlaveCurveSettings
    {
        protected CalcSettings calculationSettings;

        public CalcSettings CalculationSettings
        {
            get { return calculationSettings; }
            set { calculationSettings = value; }
        }

        public FFTSlaveCurveSettings(Guid id)
            : base(id)
        {
            // The values of this fresh CalcSettings are the fallbacks LoadFromXml uses for missing
            // elements.
            calculationSettings = new CalcSettings();
        }

        public static FFTSlaveCurveSettings LoadFromXml(XmlNode node)
        {
            // Created with Guid.Empty; the base LoadFromXml call then fills the shared slave
            // fields from the same node.
            FFTSlaveCurveSettings s = new FFTSlaveCurveSettings(Guid.Empty);
            ValueSlaveCurveSettings.LoadFromXml(s, node);
            CalcSettings c = s.calculationSettings;
            // Enums are stored as ints, and the cast accepts any number, including one that is not
            // a defined member.
            c.InputMode = (FFTInputMode)XmlHelper.LoadElementInt(node, "inputMode", (int)c.InputMode);
            c.ResData = XmlHelper.LoadElementInt(node, "resData", c.ResData);
            c.ResLength = XmlHelper.LoadElementDouble(node, "resLength", c.ResLength);
            c.StartLength = XmlHelper.LoadElementDouble(node, "startLength", c.StartLength);
            c.Window = (FFTWindow)XmlHelper.LoadElementInt(node, "window", (int)c.Window);
            c.Component = (FFTComponent)XmlHelper.LoadElementInt(node, "component", (int)c.Component);
            c.OrderType = (FFTOrderType)XmlHelper.LoadElementInt(node, "orderType", (int)c.OrderType);
            return s;
        }

        public override void SaveToXml(XmlTextWriter xmlOut)
        {
            // Base fields come first, then the calculation fields under the element names
            // LoadFromXml reads.
            base.SaveToXml(xmlOut);
            XmlHelper.AddElement(xmlOut, "inputMode", (int)calculationSettings.InputMode);
            XmlHelper.AddElement(xmlOut, "resData", calculationSettings.ResData);
            XmlHelper.AddElement(xmlOut, "resLength", calculationSettings.ResLength);
            XmlHelper.AddElement(xmlOut, "startLength", calculationSettings.StartLength);
            XmlHelper.AddElement(xmlOut, "window", (int)calculationSettings.Window);
            XmlHelper.AddElement(xmlOut, "component", (int)calculationSettings.Component);
            XmlHelper.AddElement(xmlOut, "orderType", (int)calculationSettings.OrderType);
        }

        public override SlaveCurveSettings Clone()
        {
            FFTSlaveCurveSettings s = new FFTSlaveCurveSettings(curveId);
            CloneHelp(s);
            // The copy gets its own Clone() of the calculation settings instead of this instance's
            // CalcSettings object.
            s.calculationSettings = calculationSettings.Clone();
            return s;
        }

        /// <summary>Builds slave settings from the main FFT curve; the calculation settings are cloned, not shared.</summary>
        public static FFTSlaveCurveSettings GetFFTSlaveCurveSettings(FFTCurveSettings curveSettings, FFTView view, SpectrumManager spectrumManager, double deltaBase, double maxBase, bool bPortHiddenParameter)
        {
            return GetFFTSlaveCurveSettings(curveSettings, new FFTSlaveCurveSettings(curveSettings.CurveId), view, spectrumManager, deltaBase, maxBase, bPortHiddenParameter);
        }

        /// <summary>
        /// Same as the overload above but fills an existing instance (null: a new one) and returns it;
        /// with bPortHiddenParameter it takes the main curve's Hidden flag.
        /// </summary>
        public static FFTSlaveCurveSettings GetFFTSlaveCurveSettings(FFTCurveSettings curveSettings, FFTSlaveCurveSettings slcs, FFTView view, SpectrumManager spectrumManager, double deltaBase, double maxBase, bool bPortHiddenParameter)
        {
            // A null target gets a new instance; a given instance is filled in place and also
            // returned.
            if (slcs == null)
                slcs = new FFTSlaveCurveSettings(curveSettings.CurveId);
            // CurveId is set even on a reused instance, so it always ends up with the main curve's
            // id.
            slcs.CurveId = curveSettings.CurveId;
            slcs.AdvanceId = curveSettings.AdvanceId;
            slcs.ColorIndex = curveSettings.ColorIndex;
            slcs.DataId = curveSettings.DataId;
            slcs.InspectraId = curveSettings.InspectraId;
            slcs.DeltaBase = deltaBase;
            slcs.MaxBase = maxBase;
            slcs.BandFunctionDifferenceConfig = curveSettings.BandFunctionDifferenceConfig.Clone();
            // The cloned settings are taken first, and then the input mode and start length are
            // overwritten with the view's values; the start length is looked up by curve id.
            slcs.CalculationSettings = curveSettings.CalcSettings.Clone();
            slcs.CalculationSettings.InputMode = view.GetInputMode();
            slcs.CalculationSettings.StartLength = view.GetStartLength(curveSettings.CurveId);
            // Without bPortHiddenParameter, a reused instance keeps its own Hidden flag and a new
            // one keeps its default.
            if (bPortHiddenParameter) slcs.Hidden = curveSettings.Hidden;
            return slcs;
        }

        public static FFTSlaveCurveSettings LoadFromRegistry()
        {
            // Nothing is read: the result has an empty id and default calculation settings.
            return new FFTSlaveCurveSettings(Guid.Empty);
        }
    }
}
