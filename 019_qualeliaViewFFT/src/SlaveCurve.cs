/*
 * Base class for a curve drawn in a slave graph. It pairs the curve's settings with a painter
 * built for its style. A style or fill of MainWindow is resolved through the main view by curve
 * id. Subclasses set paintData; CalcPaintData then refills the painter from it, and Paint draws
 * the painter's contents. ApplySettings swaps in new settings and sets flags on SettingsActions
 * for the redraw work the change needs. A held copy in pausedPaintData becomes current again
 * through UnPause.
 */
using System;
using System.Drawing;
using System.Xml;
using cytaRio.Shared.Inspectra;
using qualelia.Logging;

namespace qualelia.View.FFT
{
    public abstract class SlaveCurve : ICurve
    {
        protected SlaveGraphManager slaveManager;

        protected SlaveCurveSettings settings;

        protected GraphPainter painter;

        /// <summary>
        /// Null means nothing is plotted: NbVisualPlanes is 0, GetVisibleExtremes returns false and
        /// VisibleValueAt returns NaN.
        /// </summary>
        protected SlaveCurveData paintData;

        /// <summary>
        /// Copied into paintData by UnPause; ClearPaintData resets both fields.
        /// </summary>
        protected SlaveCurveData pausedPaintData;

        public SlaveCurve(SlaveGraphManager slaveManager, SlaveCurveSettings settings)
        {
            this.slaveManager = slaveManager;

            this.settings = settings;

            paintData = null;

            // Built from the configured style; ApplySettingsStyleCommon rebuilds it whenever the
            // effective style changes.
            painter = (GraphPainter)Painter.Create(slaveManager, this, this.CurveStyle);
        }

        public void Dispose()
        {

        }

        public ITeachCalculationInformation TeachCalculationInformation 
        {
            get
            {
                // Looks up the main-view curve with the same id; when there is none, the result is
                // null.
                Curve curve = slaveManager.View.Manager.AcManager.GetCurveWithCurveId(GetCurveId());
                if (curve != null)
                    return curve.TeachCalculationInformation;
                return null;

            }
        }

        public virtual InspectraAnalogSignalFunction BandCurveFunction { get { return InspectraAnalogSignalFunction.NO_BAND_CURVE; } }
        public virtual InspectraAnalogSignalFunction RealBandCurveFunction { get { return this.BandCurveFunction; } }

        public SlaveGraphManager Manager
        {
            get
            {
                return slaveManager;
            }
        }

        public int NbVisualPlanes
        {
            get
            {
                if (paintData != null) return 1;
                return 0;
            }
        }

        public int ColorIndex
        {
            get { return settings.ColorIndex; }
            set { settings.ColorIndex = value; }
        }

        public CurveStyle CurveStyle
        {
            get { return settings.CurveStyle; }
        }

        public FillStyle FillStyle
        {
            // A Lines curve never reports a fill, whatever the stored fill style is.
            get { return (settings.CurveStyle != CurveStyle.Lines) ? settings.FillStyle : FillStyle.None; }
        }

        public bool IsInspectra
        {
            get { return !string.IsNullOrEmpty(settings.InspectraId); }
        }

        public double MaxBase
        {
            get { return settings.MaxBase; }
        }

        public double DeltaBase
        {
            get { return settings.DeltaBase; }
        }

        public bool Hidden
        {
            get { return settings.Hidden; }
            set { settings.Hidden = value; }
        }

        public Guid GetCurveId()
        {
            return settings.CurveId;
        }

        public SlaveCurveData PaintData
        {
            get
            {
                return paintData;
            }
        }

        #region ICurve Members

        public CurveStyle GetCurveStyle()
        {
            return this.CurveStyle;
        }

        public FillStyle GetFillStyle()
        {
            return this.FillStyle;
        }

        public CurveStyle GetRealCurveStyle()
        {
            // MainWindow is not drawable itself, so the style of the main view's curve with the
            // same id is used.
            if (this.CurveStyle == CurveStyle.MainWindow)
            {
                return this.slaveManager.View.GetCurveStyle(this.settings.CurveId);
            }
            else
            {
                return this.CurveStyle;
            }
        }

        public FillStyle GetRealFillStyle()
        {
            if (this.FillStyle == FillStyle.MainWindow)
            {
                return this.slaveManager.View.GetFillStyle(this.settings.CurveId);
            }
            else
            {
                return this.FillStyle;
            }
        }

        public int GetColorIndex()
        {
            return ColorIndex;
        }

        public bool IsHidden()
        {
            return settings.Hidden;
        }

        /// <summary>
        /// Scans only the samples inside the base axis's current range. For example, with a delta
        /// of 0.5, a scale of 1.2..3.1 and 10 samples, floor(2.4)=2 and ceil(6.2)=7, so indices
        /// 2..7 are scanned. Returns false when there is no data.
        /// </summary>
        public virtual bool GetVisibleExtremes(out double min, out double max)
        {
            max = Double.NegativeInfinity;
            min = Double.PositiveInfinity;

            bool retVal = false;

            ScaleDouble xScale = slaveManager.AbManager.BaseAxis.CurrentScale;

            if (paintData == null) return false;

            double[] data = paintData.GetData();

            // Clamping to [0, Length-1] gives 0 for an empty array, so the Length check below is
            // what prevents the read.
            int minIndex = Math.Max(0, Math.Min(data.Length - 1, (int)Math.Floor(xScale.Min / paintData.GetDeltaBase())));
            int maxIndex = Math.Max(0, Math.Min(data.Length - 1, (int)Math.Ceiling(xScale.Max / paintData.GetDeltaBase())));
            if (data.Length != 0)
                for (int i = minIndex; i <= maxIndex; i++)
                {
                    min = Math.Min(min, data[i]);
                    max = Math.Max(max, data[i]);
                    retVal = true;
                }

            return retVal;
        }

        public double GetMaxBase()
        {
            return MaxBase;
        }

        public double GetDeltaBase()
        {
            return DeltaBase;
        }

        public double MinBase
        {
            get
            {
                return 0.0;
            }
        }

        public bool GetImproveVisibilityOfCurvesIfNoFill()
        {
            return false;
        }

        public virtual void ClearPaintData()
        {
            // The painter is cleared too, so stale shapes are not drawn after the data is dropped.
            painter.Clear();
            paintData = null;
            pausedPaintData = null;
        }

        public virtual void CalcPaintData(bool showInspectraXZones)
        {
            // The painter is emptied before it is refilled, so repeated calls do not stack the
            // same data twice.
            painter.Clear();

            if (paintData != null)
                painter.Add(paintData, showInspectraXZones);
        }

        public virtual void Paint(Graphics gfx, int zIndex, bool suppressBrush)
        {
            painter.Paint(gfx, zIndex, false, suppressBrush);
        }

        public void Paint(IntPtr hdc, int zIndex, bool suppressBrush)
        {

            painter.Paint(hdc, zIndex, false, suppressBrush);
        }
        #endregion

        #region SaveToXml

        public virtual void SaveToXml(XmlTextWriter xmlOut)
        {
            this.settings.SaveToXml(xmlOut);
        }

        #endregion

        public SlaveCurveSettings CreateSettings()
        {
            return settings.Clone();
        }

        #region ApplySettings

        public virtual void ApplySettings(SlaveCurveSettings newSettings, SettingsActions actions)
        {
            SlaveCurveSettings oldSettings = this.settings;
            // The swap must come before ApplySettingsCommon, because its colour and hidden checks
            // compare oldSettings against the field.
            this.settings = newSettings;

            ApplySettingsCommon(newSettings, oldSettings, actions);
        }

        protected void ApplySettingsStyleCommon(SlaveCurveSettings newSettings, SlaveCurveSettings oldSettings, SettingsActions actions)
        {
            // A change to a concrete style always rebuilds the painter. For MainWindow, the
            // painter is rebuilt only when it does not match the main view's current style, so
            // unchanged styles avoid needless recreation.
            if (oldSettings.CurveStyle != newSettings.CurveStyle && newSettings.CurveStyle != CurveStyle.MainWindow)
            {
                painter = (GraphPainter)Painter.Create(slaveManager, this, newSettings.CurveStyle);

                actions.invalidateChart = true;
                actions.calcPaintData = true;
            }
            else if (newSettings.CurveStyle == CurveStyle.MainWindow)
            {
                qualelia.View.FFT.CurveSettings curveSettings = slaveManager.View.GetCurveSettings(settings.CurveId);
                if (curveSettings != null)
                {
                    CurveStyle curveStyle = curveSettings.CurveStyle;
                    if (painter == null || !painter.MatchesCurveStyle(curveStyle))
                    {
                        painter = (GraphPainter)Painter.Create(slaveManager, this, curveStyle);

                        actions.invalidateChart = true;
                        actions.calcPaintData = true;
                    }
                }
            }

            // A fill change alone needs recalculation and a redraw, but it does not need a new
            // painter.
            if (oldSettings.FillStyle != newSettings.FillStyle)
            {
                actions.calcPaintData = true;
                actions.invalidateChart = true;
            }
        }

        protected void ApplySettingsCommon(SlaveCurveSettings newSettings, SlaveCurveSettings oldSettings, SettingsActions actions)
        {
            ApplySettingsStyleCommon(newSettings, oldSettings, actions);

            // Compares against the field, which ApplySettings has already replaced with the new
            // settings.
            if (oldSettings.ColorIndex != settings.ColorIndex)
            {
                AxisValue axis = slaveManager.AcManager.GetValueAxis(this);
                if (slaveManager.AcManager.IsFirst(this, axis)) // only adjust color of axis if curve is the first vertical axis
                {
                    axis.ColorIndex = settings.ColorIndex;
                    actions.invalidateAxes = true;
                }
                actions.calcPaintData = true;
                actions.invalidateChart = true;
            }

            if (oldSettings.Hidden != settings.Hidden)
            {
                // Showing or hiding a curve changes the layout, not only the chart, so a full
                // layout is requested.
                actions.FullLayout = true;
            }
        }

        public void ApplyStyleSettings(SlaveCurveSettings newSettings, SettingsActions actions)
        {
            // The style check runs while the field still holds the old style and fill; only those
            // two values are copied afterwards, and every other setting is kept.
            ApplySettingsStyleCommon(newSettings, this.settings, actions);

            this.settings.CurveStyle = newSettings.CurveStyle;
            this.settings.FillStyle = newSettings.FillStyle;
        }
        #endregion

        public void UnPause()
        {
            // When nothing is paused, the current data is left untouched; the paused reference
            // itself is not cleared.
            if (pausedPaintData != null)
            {
                paintData = pausedPaintData;
            }
        }

        /// <summary>
        /// Interpolates linearly between the two samples that surround baseValue; the index is
        /// truncated toward zero. For example, with a delta of 2, data [10,20,40] and a base of 3:
        /// index 1, frac 0.5, result 30. The last index returns the last sample, and out-of-range
        /// values give NaN.
        /// </summary>
        public virtual double VisibleValueAt(double baseValue, ScaleType scaleType)
        {
            double retVal = Double.NaN;

            if (paintData != null)
            {
                SlaveCurveData data = paintData;

                double[] curveData = data.GetData();
                int firstBaseIndex = (int)((baseValue - MinBase) / data.GetDeltaBase());
                if (firstBaseIndex >= 0 && firstBaseIndex < curveData.Length)
                {
                    if (firstBaseIndex == curveData.Length - 1)
                        retVal = curveData[curveData.Length - 1];
                    else
                    {
                        double frac;
                        if (scaleType != ScaleType.Logarithmic)
                        {
                            frac = (baseValue - (firstBaseIndex * data.GetDeltaBase() + MinBase)) / data.GetDeltaBase();
                            retVal = curveData[firstBaseIndex] + frac * (curveData[firstBaseIndex + 1] - curveData[firstBaseIndex]);
                        }
                        else
                        {
                            // On a logarithmic scale, frac is measured between log positions. With
                            // a delta of 10 and a base of 15: index 1, log10 values 1, 1.176 and
                            // 1.301, so frac is about 0.585.
                            double firstLog = Math.Log10(MinBase + (firstBaseIndex) * data.GetDeltaBase());
                            double log = Math.Log10(baseValue);
                            double secondLog = Math.Log10(MinBase + (firstBaseIndex + 1) * data.GetDeltaBase());

                            double divi1 = log - firstLog;
                            double divi2 = secondLog - firstLog;

                            frac = divi1 / divi2;

                            retVal = curveData[firstBaseIndex] + frac * (curveData[firstBaseIndex + 1] - curveData[firstBaseIndex]);
                        }
                    }
                }
            }

            return retVal;
        }
    }
}
