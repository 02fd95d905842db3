/*
 * Specifies what a graph manager provides on top of IManager, IMouseWheelHandler and
 * IManagerWithMarkers. This covers axis alignment and flipping, layout, curves per value axis,
 * synchronized curve data, Ab axis scaling, zoom and scale commands, invalidation, legend drag and
 * drop, interactive markers and mouse coordinates. Some layout and invalidation members take a
 * HashSet of IGraphManager, so one call can be handed a set of managers beyond the receiver.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using qualelia.Utility;
using qualelia.View.Utility;
using qualelia.Client.View;
using qualelia.Client.Data;


using cytaRio.Shared.Inspectra;


namespace qualelia.View.FFT
{
    public interface IGraphManager : IManager, IMouseWheelHandler, IManagerWithMarkers
    {
        ResourceSettings GetResourceSettings();

        Position GetValuePos(Position pos);
        Position GetBasePos(Position pos);
        bool IsValueFlipped();
        bool IsBaseFlipped();

        Alignment GetValueAlign();
        Alignment GetBaseAlign();
        /// <summary>
        /// The Graphics overload also takes the Alignment to calculate; the other layout overloads
        /// take no Graphics.
        /// </summary>
        void DoLayout(Graphics gfx, Alignment calcAlign, HashSet<IGraphManager> iManagersAlsoHavingNewLayout);
        void DoLayout(HashSet<IGraphManager> iManagersAlsoHavingNewLayout);
        void DoLayoutNonRecursive();
        int GetPlaneCount();
        Size GetFrontPlaneOffset();
        void UpdatePositions();

        /// <summary>
        /// The Ac members work per AxisValue, while the Ab members take a plain Axis or no axis
        /// argument.
        /// </summary>
        bool IsAloneAc(AxisValue vAxis);
        List<ICurve> GetCurves(AxisValue vAxis);
        void RemoveAxisAc(AxisValue vAxis);
        void AcManagerClear();
        double GetForcedUpperVisibleYValue();
        double GetForcedLowerVisibleYValue();

        CurveData GetSynchronizedCurveData();
        CurveData GetSelectedSynchronizedCurveData();
        double GetSynchronizationCurveMaxBase();

        AxisBase GetBaseAxis();
        AxisValue GetValueAxis(ICurve curve);
        Axis GetTickAxis();
        bool IsAloneAb(Axis axis);
        ScaleType GetAbScaleType();
        void RemoveAxisAb(Axis axis);
        
        /// <summary>
        /// fullLayReq is passed by ref, so the call may change it and the caller reads it back
        /// afterwards; the bool result is separate from that flag.
        /// </summary>
        bool AutoScaleAb(Graphics gfx, ref bool fullLayReq);
        /// <summary>
        /// Pan takes pixel positions, while ZoomAb takes a double center factor and a float zoom
        /// factor.
        /// </summary>
        bool PanAb(int pixFrom, int pixTo, Graphics gfx, ref bool fullLayReq);
        bool ZoomAb(double fctZoomCenter, float fctZoom, Graphics gfx, ref bool fullLayReq);
        void SetIgnoreFactorUpdateAb(bool value);
        bool GetShowUnitsAb();
        DoubleTickList GetTicklistAb();
        
        void SetMouseWheelHandler(IMouseWheelHandler handler);
        IMouseWheelHandler GetMouseWheelHandler();
        AbManager AbManager { get; }
        ColorManager ColorManager { get; }

        void UpdateBtnManualScale();
        void UpdateZoomButtons();
        bool CanDoManualScale(bool bHor, bool bVer, bool bTime);
        bool IsZoomed();
        FFTView GetView();
        CustomPrintControlChild GetPrintControl();
        bool IsLocked();
        bool AllowChangeSignals{ get; }
        EventHandler GetEventHandlerOnShowProperties();
        Control.ControlCollection GetControls();

        bool IsActive();
        Graphics CreateGraphics();
        void CalcPaintData(Axis axis, bool bReuse);

        /// <summary>
        /// Each command pairs a short overload with one that takes separate base, value and time
        /// flags.
        /// </summary>
        void ZoomClear(bool update);
        void ZoomClear(bool update, bool bBase, bool bValue, bool bTime);
        void ZoomUndo();
        void ZoomUndo(bool bBase, bool bValue, bool bTime);
        void AutoScale(bool bUpdate, bool bBase, bool bValue, bool bTime);
        void ManualScale();
        void ManualScale(bool bBase, bool bValue, bool bTime);

        void Invalidate(Alignment alignment);
        void Invalidate();

        List<ICurve> DropCurve(Axis axis, bool bSameAxisIfAxisIsNull, bool bReplace);
        void SetDragStrings(DragEventArgs drgevent);
        void OnDragDropFromLegend(DragEventArgs drgevent, AxisValue axisValue);
        void OnDragEnterFromLegend(DragEventArgs drgevent);
        void OnDragOverFromLegend(DragEventArgs e);
        void OnDragLeaveFromLegend();

        void OnRectZoom();
        void StopKeyStepTimers();
        void PerformActions(SettingsActions actions);
        void InvalidateChart();
        void UpdateScaleDependentThings();

        void ResetMarkerManager();
        void CenterInteractiveMarker();
        /// <summary>
        /// Each marker getter returns a bool and hands back the coordinate through an out
        /// parameter; the Y getter also needs the curve Guid.
        /// </summary>
        bool GetInteractiveMarkerX(out double xValue);
        bool GetInteractiveMarkerY(Guid curveGuid, out double yValue);

        bool GetPrinting();
        void Invalidate(HashSet<IGraphManager> managersToInvalidate);
        void StopGettingProperties(qualelia.View.Utility.GenericViewProperties prop);
        string GetAdditionalLegendText(List<PlaceholderInstance> placeholderInstances,  string placeholderText);

        /// <summary>
        /// X and Y are doubles and T is a long, the same types as the X, Y and T marker values in
        /// IManagerWithMarkers.
        /// </summary>
        double GetXMouse();
        double GetYMouse();
        long GetTMouse();
        bool BandSpectrum { get; }
    }
}
