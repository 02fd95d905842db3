/*
 * Holds the per-curve settings of a slave graph curve, keyed by the id of the main curve it
 * follows. GetSlaveCurveSettings builds it from a main CurveSettings, and Clone copies it through
 * CloneHelp, which derived classes can reuse. SaveToXml and LoadFromXml use the same element
 * names.
 */
using System;
using System.Xml;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    /// <summary>
    /// Settings of a curve in a slave graph (spectrum, time, slice, scatter). The curve follows a
    /// main curve (same id, channel and colour); DeltaBase and MaxBase give the x step and range.
    /// </summary>
    public class SlaveCurveSettings
    {
        /// <summary>
        /// A field rather than an auto-property, so that LoadFromXml can pass it as the out
        /// argument of Guid.TryParse.
        /// </summary>
        protected Guid curveId;

        /// <summary>
        /// The string ids start empty, never null.
        /// </summary>
        public string AdvanceId { get; set; } = string.Empty;
        public string DataId { get; set; } = string.Empty;
        public string InspectraId { get; set; } = string.Empty;
        public int ColorIndex { get; set; }
        public CurveStyle CurveStyle { get; set; }
        public FillStyle FillStyle { get; set; }
        public bool Hidden { get; set; }
        public double DeltaBase { get; set; }
        public double MaxBase { get; set; }
        /// <summary>
        /// SaveToXml does not write this and LoadFromXml does not read it, so a loaded instance
        /// keeps whatever config it already had.
        /// </summary>
        public DifferenceConfig BandFunctionDifferenceConfig { get; set; } = new DifferenceConfig();

        public Guid CurveId
        {
            get { return curveId; }
            set { curveId = value; }
        }

        public SlaveCurveSettings(Guid id)
        {
            curveId = id;
        }

        /// <summary>The x range without the band spectrum folding; plainly MaxBase here.</summary>
        public virtual double GetRealMaxBaseWithoutBandSpectrum() => MaxBase;

        /// <summary>
        /// Derived classes override this to create their own type and call CloneHelp for the shared
        /// fields.
        /// </summary>
        public virtual SlaveCurveSettings Clone()
        {
            var s = new SlaveCurveSettings(curveId);
            CloneHelp(s);
            return s;
        }

        protected void CloneHelp(SlaveCurveSettings s)
        {
            s.curveId = curveId;
            s.AdvanceId = AdvanceId;
            s.DataId = DataId;
            s.InspectraId = InspectraId;
            s.ColorIndex = ColorIndex;
            s.CurveStyle = CurveStyle;
            s.FillStyle = FillStyle;
            s.Hidden = Hidden;
            s.DeltaBase = DeltaBase;
            s.MaxBase = MaxBase;
            // Receives BandFunctionDifferenceConfig.Clone() instead of the same reference.
            s.BandFunctionDifferenceConfig = BandFunctionDifferenceConfig.Clone();
        }

        /// <summary>
        /// Slave settings following the main curve. Hidden is taken over only when portHidden is
        /// set; AdvanceId comes from an FFT curve.
        /// </summary>
        public static SlaveCurveSettings GetSlaveCurveSettings(CurveSettings curveSettings, double deltaBase, double maxBase, bool portHidden)
        {
            // AdvanceId is only filled when the main settings are FFTCurveSettings; other kinds
            // get an empty string.
            var s = new SlaveCurveSettings(curveSettings.CurveId)
            {
                AdvanceId = (curveSettings as FFTCurveSettings)?.AdvanceId ?? string.Empty,
                DataId = curveSettings.DataId,
                InspectraId = curveSettings.InspectraId,
                ColorIndex = curveSettings.ColorIndex,
                CurveStyle = curveSettings.CurveStyle,
                FillStyle = curveSettings.FillStyle,
                DeltaBase = deltaBase,
                MaxBase = maxBase,
                BandFunctionDifferenceConfig = curveSettings.BandFunctionDifferenceConfig.Clone()
            };
            // Without portHidden, Hidden keeps its default of false.
            if (portHidden)
                s.Hidden = curveSettings.Hidden;
            return s;
        }

        /// <summary>
        /// Each element is read with the instance's current value passed as the fallback. The same
        /// instance is returned.
        /// </summary>
        public static SlaveCurveSettings LoadFromXml(SlaveCurveSettings s, XmlNode node)
        {
            // On a parse failure TryParse writes Guid.Empty, so a malformed id replaces the
            // previous one. A missing element falls back to the current id, which parses to
            // itself.
            Guid.TryParse(XmlHelper.LoadElementString(node, "id", s.curveId.ToString()), out s.curveId);
            // The element name ChannelId carries DataId, matching SaveToXml.
            s.DataId = XmlHelper.LoadElementString(node, "ChannelId", s.DataId);
            s.AdvanceId = XmlHelper.LoadElementString(node, "advanceId", s.AdvanceId);
            s.InspectraId = XmlHelper.LoadElementString(node, "inspectraId", s.InspectraId);
            s.ColorIndex = XmlHelper.LoadElementInt(node, "colorIndex", s.ColorIndex);
            // Enums are stored as their int values.
            s.CurveStyle = (CurveStyle)XmlHelper.LoadElementInt(node, "style", (int)s.CurveStyle);
            s.FillStyle = (FillStyle)XmlHelper.LoadElementInt(node, "fill", (int)s.FillStyle);
            s.Hidden = XmlHelper.LoadElementBool(node, "hidden", s.Hidden);
            s.DeltaBase = XmlHelper.LoadElementDouble(node, "deltaBase", s.DeltaBase);
            s.MaxBase = XmlHelper.LoadElementDouble(node, "maxBase", s.MaxBase);
            return s;
        }

        public virtual void SaveToXml(XmlTextWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "id", curveId.ToString());
            XmlHelper.AddElement(xmlOut, "ChannelId", DataId);
            XmlHelper.AddElement(xmlOut, "advanceId", AdvanceId);
            XmlHelper.AddElement(xmlOut, "inspectraId", InspectraId);
            XmlHelper.AddElement(xmlOut, "colorIndex", ColorIndex);
            XmlHelper.AddElement(xmlOut, "style", (int)CurveStyle);
            XmlHelper.AddElement(xmlOut, "fill", (int)FillStyle);
            XmlHelper.AddElement(xmlOut, "hidden", Hidden);
            XmlHelper.AddElement(xmlOut, "deltaBase", DeltaBase);
            XmlHelper.AddElement(xmlOut, "maxBase", MaxBase);
        }
    }
}
