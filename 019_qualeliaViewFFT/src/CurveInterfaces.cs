/*
 * Declares the curve and fill styles and the contracts between curves and their data. ICurveData
 * supplies zone segments (optionally built from a ColorManager and a value scale), X zones,
 * GetDeltaBase and GetFirstBaseValue. Main data sources add data and length queries that depend on
 * a band-curve flag. For data, they also take a band function, a difference configuration, an
 * event mode and a limit reference. Slave sources take no arguments. ICurve exposes visibility,
 * visible extremes, styles, color index, id and band function.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.Utility;
using qualelia.Client.Data;
using qualelia.Client.View;
using ClipperLib;
using cytaRio.Shared.Inspectra;

namespace qualelia.View.FFT
{
    public enum CurveStyle
    {
        Bars,
        Dots,
        Lines,
        Curve,
        MainWindow,
        Contour,
        Filled,
        Different
    }
    public enum FillStyle
    {
        None,
        Opaque,
        Trans,
        MainWindow
    }
    public interface ICurveData
    {
        List<ZoneDataSegment> GetZoneSegments();
        List<ZoneDataSegment> GetZoneSegments(ColorManager colorManager, ScaleDouble valueScale);
        ZoneData[] GetZonesX(bool includeInspectraXZones);
        double GetDeltaBase();
        double GetFirstBaseValue();
    }
    public interface ICurveDataMain : ICurveData
    {
        double[] GetData(bool bBandCurve, InspectraAnalogSignalFunction bandCurveFunction, DifferenceConfig dc, InspectraEventMode eventMode, InspectraTeachReferenceForLimits referenceForLimits);
        int GetDataLength(bool bBandCurve);
    }
    public interface ICurveDataSlave : ICurveData
    {
        double[] GetData();
        int GetDataLength();
    }
    public interface ICurve
    {
        bool IsHidden();
        bool GetVisibleExtremes(out double min, out double max);
        double GetMaxBase();
        double GetDeltaBase();
        CurveStyle GetCurveStyle();
        FillStyle GetFillStyle();
        CurveStyle GetRealCurveStyle();
        FillStyle GetRealFillStyle();
        int GetColorIndex();
        Guid GetCurveId();
        bool GetImproveVisibilityOfCurvesIfNoFill();
        InspectraAnalogSignalFunction BandCurveFunction { get; }
    }
}
