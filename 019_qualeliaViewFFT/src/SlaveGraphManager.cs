/*
 * Drives one graph-style slave window of the FFT view: a chart with base and value axes, an
 * optional table area under it, a legend, markers and an overlay window. The slave's bounds are
 * split between graph and table by the GraphFactor kept in the general settings, and a draggable
 * line between the two changes that factor. Scaling, zoom and axis queries go to the base-axis
 * manager (abManager) and the value-axis manager (acManager). After a scale change the usual order
 * is layout, then marker update, then paint data, then invalidation. Key presses and
 * Ctrl+mouse-wheel step the interactive marker through two AdvancedRatchetStep helpers and two
 * timers; settings, XML, printing, pausing and legend drag-and-drop are handled here too.
 */
namespace qualelia.View.FFT {
  using qualelia.Data;
  using qualelia.Utility;
  using qualelia.View.FFT.LayoutControls;
  using qualelia.View.Utility;
  // using qualelia.Utility.Math; (no such namespace; declared it would hide System.Math in qualelia.Utility code of other parts)
  using cytaRio.Shared.Inspectra;
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using System.Windows.Forms;
  using System.Xml;
  using System.Linq;
  using qualelia.Client.View;

  /// <summary>
  /// Abstract base for graph slaves. Only the layout manager, the step helpers and the timers are
  /// created here. The chart, abManager, acManager, legend, overlay manager and marker manager are
  /// protected fields for derived classes to assign. Members below dereference most of them without
  /// a null check, except markerManager, which is checked in many places.
  /// </summary>
  public abstract class SlaveGraphManager : SlaveManagerBase, IGraphManager, IManager, IMouseWheelHandler, IManagerWithMarkers
  {
    #region constructor & members

    #region members
    /// <summary>
    /// Control the curves are drawn on. IsVisible, Invalidate, printing and control add/remove all
    /// go through it.
    /// </summary>
    protected SlaveChart chart;

    /// <summary>
    /// Positions the chart and axis controls inside this slave's bounds; created in the constructor
    /// with this manager as owner.
    /// </summary>
    protected SlaveLayoutManager layoutManager;
    protected AbManager abManager;
    protected SlaveAcManager acManager;
    protected SlaveLegend legend;
    protected AdditionalLegend additionalLegend;
    protected StackManager stackManager;
    protected OverlayWindowManager olwManager;
    protected SlaveMarkerManager markerManager;

    /// <summary>
    /// One entry per table shown under the graph. An empty list means HasTableManagers is false,
    /// and printing and invalidation skip tables.
    /// </summary>
    protected List<TableManager> tableManagers = new List<TableManager>();

    /// <summary>
    /// Host control for the tables. It can be null, and every use below checks that before touching
    /// it.
    /// </summary>
    protected CustomPrintControlChild controlWithTables;

    /// <summary>
    /// Curve ids kept by OnDragEnterFromLegend and used by OnDragDropFromLegend; reset to null at
    /// the start of each drag enter.
    /// </summary>
    protected string[] dragStrings;

    /// <summary>
    /// Used to keep track of the key-presses for the marker
    /// </summary>
    private AdvancedRatchetStep keyStep;
    /// <summary>
    /// Second ratchet, used only for Ctrl+wheel runs. It is set to SimpleOperation in the
    /// constructor and reset by mousewheelHandlerTimer after a pause in wheel input.
    /// </summary>
    private AdvancedRatchetStep keyStepMouseWheel;
    /// <summary>
    /// Fires 300 ms after the last Ctrl+wheel notch and ends the current wheel run.
    /// </summary>
    private Timer mousewheelHandlerTimer;

    protected ManualScrollPanel ScrollPanel;

    /// <summary>
    /// Receiver for HandleMouseWheel; when null, wheel input is dropped.
    /// </summary>
    private IMouseWheelHandler mouseWheelHandler;

    /// <summary>
    /// Together with mouseWheelUp and mouseWheelDown, records whether a wheel run is in progress
    /// and its direction, so a new notch in the same direction continues the run instead of
    /// resetting it.
    /// </summary>
    private bool mouseWheelControlPressed = false;
    private bool mouseWheelUp = false;
    private bool mouseWheelDown = false;

    private Point lastDragLocation;

    /// <summary>
    /// Second argument to ChangeStaticStepSize when Shift is released in the middle of a key run.
    /// </summary>
    private int numberOfStepsFromShiftToNormal = 1;
    /// <summary>
    /// Step size used for Shift+arrow marker runs in ProcessKeyDown.
    /// </summary>
    private int staticStepSizeMaxSteps = 15;
    #endregion

    public SlaveGraphManager(FFTView view,
      AllSlavesManager allSlavesManager, bool plrHost)
      : base(view, allSlavesManager, plrHost)
    {
      // Only the ratchets, layout manager and timers are created here; every other manager field
      // is left for the derived class.
      keyStep = new AdvancedRatchetStep();
      layoutManager = new SlaveLayoutManager(this);

      // dragLineTimer comes from a field initializer, which runs before this body, so it already
      // exists here. It ticks every 230 ms while the table/graph split line is dragged.
      dragLineTimer.Interval = 230;
      dragLineTimer.Tick += dragLineTimer_Tick;

      // Written fully qualified, though this is the same Windows Forms Timer type as the
      // unqualified dragLineTimer.
      mousewheelHandlerTimer = new System.Windows.Forms.Timer();
      mousewheelHandlerTimer.Interval = 300;
      mousewheelHandlerTimer.Tick += mousewheelHandlerTimer_Tick;

      keyStepMouseWheel = new AdvancedRatchetStep();
      // The wheel ratchet is only advanced by explicit Increase calls from MouseWheelUpWithControl
      // and MouseWheelDownWithControl.
      keyStepMouseWheel.SimpleOperation = true;
    }

    /// <summary>
    /// Disposes the base first, then the value-axis and overlay managers, then the timers. Each
    /// timer's Tick handler is detached before the timer is disposed, so no tick reaches a disposed
    /// manager.
    /// </summary>
    public override void Dispose()
    {
      base.Dispose();
      acManager.Dispose();
      olwManager.Dispose();

      dragLineTimer.Tick -= dragLineTimer_Tick;
      dragLineTimer.Dispose();

      if (keyStep != null)
        keyStep.Dispose();
      if (keyStepMouseWheel != null)
        keyStepMouseWheel.Dispose();

      if (mousewheelHandlerTimer != null)
      {
        mousewheelHandlerTimer.Tick -= this.mousewheelHandlerTimer_Tick;
        mousewheelHandlerTimer.Dispose();
      }
    }
    #endregion

    /// <summary>
    /// Specifies whether this is a bandspectrum slave manager.
    /// </summary>
    public virtual bool BandSpectrum
    {
      // The base implementation always reports false; derived managers can override.
      get { return false; }
    }

    internal bool HasTableManagers
    {
      get { return tableManagers.Count > 0; }
    }

    internal List<TableManager> TableManagers
    {
      get { return tableManagers; }
    }

    internal CustomPrintControlChild ControlWithTables
    {
      get
      {
        return controlWithTables;
      }
    }

    /// <summary>
    /// Adds this slave's graph and table visibility to the state built by the base class.
    /// </summary>
    public override SlaveState State
    {
      get
      {
        SlaveState s = base.State;
        s.GraphVisible = GraphVisible;
        s.TableVisible = TableVisible;
        return s;
      }
    }

    /// <summary>
    /// Visible if either the chart or the table host control is visible; the table host counts only
    /// when it exists.
    /// </summary>
    public override bool IsVisible()
    {
      if (chart.Visible)
        return true;
      if (controlWithTables != null && controlWithTables.Visible)
        return true;
      return false;
    }

    #region layout

    /// <summary>
    /// Stored in GraphSlaveGeneralSettings. generalSettings must be of that type or the cast
    /// throws.
    /// </summary>
    public bool GraphVisible
    {
      get { return ((GraphSlaveGeneralSettings)generalSettings).GraphVisible; }
      set
      {
        ((GraphSlaveGeneralSettings)generalSettings).GraphVisible = value;
        // The overlay window is shown only when the graph is shown, the slave is active and it is
        // not hidden. HiddenCommon and the Active setter apply the same rule.
        olwManager.Visible = value && Active && !bHidden;
      }
    }

    public bool TableVisible
    {
      get { return ((GraphSlaveGeneralSettings)generalSettings).TableVisible; }
      set { ((GraphSlaveGeneralSettings)generalSettings).TableVisible = value; }
    }

    public double GraphFactor
    {
      get { return ((GraphSlaveGeneralSettings)generalSettings).GraphFactor; }
      set { ((GraphSlaveGeneralSettings)generalSettings).GraphFactor = value; }
    }

    /// <summary>
    /// After the base stores the new bounds, the layout runs, the view repaints the managers in the
    /// same set that was handed to the layout, paint data is recomputed for all curves, and the
    /// markers follow the new scale.
    /// </summary>
    protected override void OnBoundsChanged(Rectangle oldValue, Rectangle newValue)
    {
      base.OnBoundsChanged(oldValue, newValue);
      HashSet<IGraphManager> layoutAlreadyDone = new HashSet<IGraphManager>();
      layoutManager.DoLayout(layoutAlreadyDone);
      allSlavesManager.View.Invalidate(layoutAlreadyDone);
      CalcPaintData(null);
      if (markerManager != null)
        UpdateScaleDependentThings();
    }

    /// <summary>
    /// End points of the split line between graph and table. Both stay Point.Empty unless graph and
    /// table are both visible, which disables dragging.
    /// </summary>
    private Point dragLinePointLeft = Point.Empty;
    private Point dragLinePointRight = Point.Empty;
    private Timer dragLineTimer = new Timer();

    /// <summary>
    /// Table rectangle inside the slave, using print bounds while printing and leaving out the
    /// gripper strip on the left. Returns Rectangle.Empty when the table has no height or the width
    /// is zero.
    /// </summary>
    public Rectangle TableBounds
    {
      get
      {
        Rectangle b = allSlavesManager.Printing ? printBounds : bounds;
        b.X += GripperBounds.Width;
        b.Width -= GripperBounds.Width;
        Point p = new Point();
        int h = 0;
        GetTableLeftPointAndHeight(b, out p, out h);
        if (h == 0 || b.Width == 0)
          return Rectangle.Empty;
        return new Rectangle(p, new Size(b.Width, h));
      }
    }

    /// <summary>
    /// Graph rectangle, computed the same way as TableBounds. When the graph is hidden it comes out
    /// at the origin with zero height and is not replaced by Rectangle.Empty.
    /// </summary>
    public Rectangle GraphBounds
    {
      get
      {
        Rectangle b = allSlavesManager.Printing ? printBounds : bounds;
        int margin = GripperBounds.Width;
        b.X += margin;
        b.Width -= margin;
        Point p = new Point();
        int h = 0;
        GetGraphLeftPointAndHeight(b, out p, out h);

        return new Rectangle(p, new Size(b.Width, h));
      }
    }

    /// <summary>
    /// Tests the current cursor position, converted to the coordinates of the all-slaves control,
    /// against GraphBounds; always false while the graph is hidden.
    /// </summary>
    public bool MouseIsInGraphBounds()
    {
      if (!GraphVisible)
        return false;

      if (GraphBounds.Contains(allSlavesManager.AllSlavesControl.PointToClient(Cursor.Position)))
        return true;
      else
        return false;
    }

    public bool MouseIsInTableBounds()
    {
      if (!TableVisible)
        return false;

      if (TableBounds.Contains(allSlavesManager.AllSlavesControl.PointToClient(Cursor.Position)))
        return true;
      else
        return false;
    }

    /// <summary>
    /// Keeps a 2 px margin at the top and bottom, plus a 4 px gap when the table is also shown.
    /// Example: height 208 with both visible gives total 200; with GraphFactor 0.6 the graph is 120
    /// px high and starts at bounds.Y + 2. Height is clamped at 0 for very small bounds.
    /// </summary>
    private void GetGraphLeftPointAndHeight(Rectangle bounds, out Point graphLeftPoint, out int graphHeight)
    {
      if (!GraphVisible)
      {
        graphLeftPoint = Point.Empty;
        graphHeight = 0;
      }
      else
      {
        int totalHeight = 0;
        if (TableVisible)
          totalHeight = Math.Max(0, bounds.Height - 8);
        else
          totalHeight = Math.Max(0, bounds.Height - 4);

        if (TableVisible)
          graphHeight = (int)Math.Round(totalHeight * GraphFactor);
        else
          graphHeight = totalHeight;
        graphLeftPoint = new Point(bounds.X, bounds.Y + 2);
      }
    }

    /// <summary>
    /// Derives the table area from the graph area so that the two always add up to the total.
    /// Continuing the example (height 208, factor 0.6): table height = 200 - 120 = 80, and the top
    /// = Y + 2 + 120 + 4 = Y + 126. The bottom margin is then 208 - 126 - 80 = 2.
    /// </summary>
    private void GetTableLeftPointAndHeight(Rectangle bounds, out Point tableLeftPoint, out int tableHeight)
    {
      if (!TableVisible)
      {
        tableLeftPoint = Point.Empty;
        tableHeight = 0;
      }
      else
      {
        int totalHeight = 0;

        if (GraphVisible)
          totalHeight = Math.Max(0, bounds.Height - 8);
        else
          totalHeight = Math.Max(0, bounds.Height - 4);



        if (!GraphVisible)
        {
          tableLeftPoint = new Point(bounds.X, bounds.Y + 2);
          tableHeight = totalHeight;
        }
        else
        {
          Point graphLeftPoint;
          int graphHeight;
          GetGraphLeftPointAndHeight(bounds, out graphLeftPoint, out graphHeight);
          tableLeftPoint = new Point(bounds.X, graphLeftPoint.Y + graphHeight + 4);
          tableHeight = totalHeight - graphHeight;
        }
      }
    }

    #endregion

    #region properties and getters

    /// <summary>
    /// Overlay window manager, which is shown or hidden together with the graph, the Active state
    /// and the Hidden state.
    /// </summary>
    public OverlayWindowManager OlwManager { get { return olwManager; } }

    public bool IsZoomed()
    {
      // Zoom state is taken from the base-axis manager only.
      return AbManager.IsZoomed();
    }

    public ColorManager ColorManager
    {
      get { return view.Manager.ColorManager; }
    }

    public SlaveMarkerManager MarkerManager
    {
      get { return markerManager; }
    }

    public SlaveLegend Legend
    {
      get { return legend; }
    }

    public AdditionalLegend AdditionalLegend
    {
      get { return additionalLegend; }
    }

    public StackManager StackManager
    {
      get { return stackManager; }
    }

    public SlaveLayoutManager LayoutManager
    {
      get { return layoutManager; }
    }

    public SlaveChart Chart
    {
      get { return chart; }
    }

    public override AbManager AbManager
    {
      get { return abManager; }
    }

    public SlaveAcManager AcManager
    {
      get { return acManager; }
    }

    #endregion

    /// <summary>
    /// Relayouts only when the slave is becoming visible, is active and not collapsed, and the view
    /// is not being disposed. The overlay visibility is updated on every call, even when the hidden
    /// state did not change.
    /// </summary>
    protected override void HiddenCommon(bool value)
    {
      if (bHidden != value)
      {
        bHidden = value;
        if (!allSlavesManager.View.DisposedOrDisposing() && !value)
        {
          if (Active && !collapsed)
          {
            HashSet<IGraphManager> layoutAlreadyDone = new HashSet<IGraphManager>();
            DoLayout(layoutAlreadyDone);
          }
        }
      }
      olwManager.Visible = !value && Active && GraphVisible;
    }

    public virtual bool IsInteractiveMarkerSupported()
    {
      return true; 
    }

    public virtual string GetAdditionalLegendText(List<PlaceholderInstance> placeholderInstances, string placeholderText)
    {
      // Placeholder text returned by default; derived managers override to supply a real legend
      // line.
      return "additional legend not supported yet here";
    }

    public Size GetFrontPlaneOffset()
    {
      return new Size(0, 0);
    }

    public virtual double GetInteractiveMarkerMultiplier()
    {
      return 1.0;
    }

    #region IGraphManager memberfunctions
    /// <summary>
    /// Returns false with -1.0 when the interactive marker is disabled or inactive; otherwise the
    /// marker manager supplies the Y value for the given curve.
    /// </summary>
    public bool GetInteractiveMarkerY(Guid curveGuid, out double yValue)
    {
      if (!markerManager.InteractiveMarkerEnabledAndActive)
      {
        yValue = -1.0;
        return false;
      }
      return markerManager.GetYValueOfInteractiveMarker(curveGuid, out yValue);
    }

    /// <summary>
    /// Same gating as GetInteractiveMarkerY. When active, the X value is the marker's tick value
    /// and the result is always true.
    /// </summary>
    public bool GetInteractiveMarkerX(out double xValue)
    {
      if (!markerManager.InteractiveMarkerEnabledAndActive)
      {
        xValue = -1.0;
        return false;
      }
      xValue = markerManager.GetTickValueOfInteractiveMarker();
      return true;
    }

    public virtual bool GetInteractiveMarkerActiveAndEnabled()
    {
      return markerManager.InteractiveMarkerEnabledAndActive;
    }

    public AxisBase GetBaseAxis()
    {
      return abManager.BaseAxis;
    }

    /// <summary>
    /// The cast gives null for curves that are not SlaveCurve, and that null is passed on to the
    /// value-axis manager.
    /// </summary>
    public AxisValue GetValueAxis(ICurve curve)
    {
      return AcManager.GetValueAxis(curve as SlaveCurve);
    }

    /// <summary>
    /// A graph slave always has a single plane, a horizontal base and a vertical value axis, and is
    /// never flipped; the position mappers below return their input unchanged.
    /// </summary>
    public int GetPlaneCount()
    {
      return 1;
    }

    public Alignment GetBaseAlign()
    {
      return Alignment.Horizontal;
    }

    public bool GetPrinting()
    {
      return allSlavesManager.Printing;
    }

    public ResourceSettings GetResourceSettings()
    {
      return resourceSettings;
    }


    public Position GetValuePos(Position pos)
    {
      return pos;
    }

    public Position GetBasePos(Position pos)
    {
      return pos;
    }

    public bool IsValueFlipped()
    {
      return false;
    }

    public bool IsBaseFlipped()
    {
      return false;
    }

    public Alignment GetValueAlign()
    {
      return Alignment.Vertical;
    }
    #endregion


    #region new layout function
    /// <summary>
    /// Runs the base layout with the shared set, then lays out this slave's controls with the given
    /// graphics and alignment.
    /// </summary>
    public void DoLayout(Graphics gfx, Alignment calcAlign,
      HashSet<IGraphManager> iManagersAlsoHavingNewLayout)
    {
      base.DoLayout(iManagersAlsoHavingNewLayout);
      layoutManager.DoLayout(gfx, calcAlign, iManagersAlsoHavingNewLayout);
    }
    #endregion

    #region old layout functions...

    /// <summary>
    /// This function should be called through Manager's DoLayout.
    /// See description in Manager.
    /// </summary>
    public override void DoLayout(HashSet<IGraphManager> iManagersAlsoHavingNewLayout)
    {
      base.DoLayout(iManagersAlsoHavingNewLayout);
      layoutManager.DoLayout(iManagersAlsoHavingNewLayout);
    }

    /// <summary>
    /// Starts from a fresh set that is not passed on, and asks the layout manager for its
    /// non-recursive layout.
    /// </summary>
    public void DoLayoutNonRecursive()
    {
      base.DoLayout(new HashSet<IGraphManager>());
      layoutManager.DoLayoutNonRecursive();
    }

    public void UpdatePositions()
    {
      acManager.UpdatePositions();
    }

    #endregion

    #region acManager wrappers
    public bool IsAloneAc(AxisValue vAxis)
    {
      return acManager.IsAlone(vAxis);
    }

    public List<ICurve> GetCurves(AxisValue vAxis)
    {
      // Returns a copy, so callers can change the list without touching the value-axis manager's
      // data.
      return new List<ICurve>(acManager.GetCurves(vAxis));
    }

    public void RemoveAxisAc(AxisValue vAxis)
    {
      acManager.Remove(vAxis);
    }

    public void AcManagerClear()
    {
      acManager.Clear();
    }

    /// <summary>
    /// Max base value of the main view's synchronization curve, or 1.0 when there is no such curve.
    /// </summary>
    public double GetSynchronizationCurveMaxBase()
    {
      Curve c = view.Manager.AcManager.GetSynchronizationCurve();      
      if (c != null)
        return c.GetMaxBase();
      return 1.0;
    }

    /// <summary>
    /// Both this method and GetSelectedSynchronizedCurveData return the view's selected
    /// synchronized curve data.
    /// </summary>
    public CurveData GetSynchronizedCurveData()
    {
      return view.GetSelectedSynchronizedCurveData();
    }

    public CurveData GetSelectedSynchronizedCurveData()
    {
      return view.GetSelectedSynchronizedCurveData();
    }

    #endregion

    #region abManager wrappers
    public bool GetShowUnitsAb()
    {
      return abManager.showUnits;
    }

    public void RemoveAxisAb(Axis axis)
    {
      abManager.Remove(axis);
    }

    /// <summary>
    /// Thin forwarders to the base-axis manager; fullLayReq is passed through by reference so the
    /// caller learns whether a full layout is needed.
    /// </summary>
    public bool AutoScaleAb(Graphics gfx, ref bool fullLayReq)
    {
      return abManager.AutoScale(gfx, ref fullLayReq);
    }

    public bool PanAb(int pixFrom, int pixTo, Graphics gfx, ref bool fullLayReq)
    {
      return abManager.Pan(pixFrom, pixTo, gfx, ref fullLayReq);
    }

    public bool ZoomAb(double fctZoomCenter,
        float fctZoom, Graphics gfx, ref bool fullLayReq)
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

    public ScaleType GetAbScaleType()
    {
      return abManager.scaleType;
    }

    public DoubleTickList GetTicklistAb()
    {
      return abManager.TickList;
    }

    #endregion

    #region mouse wheel handler

    public IMouseWheelHandler MouseWheelHandler
    {
      get { return mouseWheelHandler; }
      set { mouseWheelHandler = value; }
    }

    /// <summary>
    /// Passes wheel input to the registered handler, if any; with no handler the input is ignored.
    /// </summary>
    public override void HandleMouseWheel(int delta)
    {
      if (mouseWheelHandler != null)
        mouseWheelHandler.HandleMouseWheel(delta);
    }

    /// <summary>
    /// Ctrl+wheel up moves the marker right. A new run starts when none is active or the last notch
    /// went down; then the wheel ratchet is reset with the right-moving handler, chosen by whether
    /// Shift is held at that moment. Each notch calls Increase and restarts the 300 ms timer, so
    /// notches less than 300 ms apart form one run.
    /// </summary>
    public void MouseWheelUpWithControl()
    {
      mousewheelHandlerTimer.Stop();
      if (!mouseWheelControlPressed || mouseWheelDown || !mouseWheelUp)
      {
        if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
        {
          // The mode is recorded on keyStep, not on the wheel ratchet, because ProcessKeyUp checks
          // keyStep.Mode when Shift is released while the wheel timer runs. Mode 6 goes with the
          // right-with-Shift handler, 5 with right-without-Shift.
          keyStep.Mode = 6;
          keyStepMouseWheel.ResetAndAddHandler(new StepHandler(KeyRightWithShift), 0); //to allow easier calculation of step-size
        }
        else
        {
          keyStep.Mode = 5;
          keyStepMouseWheel.ResetAndAddHandler(new StepHandler(KeyRightWithoutShift), 0);//to allow easier calculation of step-size
        }
      }
      keyStepMouseWheel.Increase();
      mousewheelHandlerTimer.Start();
      mouseWheelControlPressed = true;
      mouseWheelUp = true;
      mouseWheelDown = false;
    }

    /// <summary>
    /// Mirror image of MouseWheelUpWithControl for moving left: mode 8 goes with left-with-Shift
    /// and mode 7 with left-without-Shift.
    /// </summary>
    public void MouseWheelDownWithControl()
    {
      mousewheelHandlerTimer.Stop();
      if (!mouseWheelControlPressed || mouseWheelUp || !mouseWheelDown)
      {
        if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
        {
          keyStepMouseWheel.ResetAndAddHandler(new StepHandler(KeyLeftWithShift), 0);//to allow easier calculation of step-size
          keyStep.Mode = 8;
        }
        else
        {
          keyStepMouseWheel.ResetAndAddHandler(new StepHandler(KeyLeftWithoutShift), 0);//to allow easier calculation of step-size
          keyStep.Mode = 7;
        }
      }
      keyStepMouseWheel.Increase();
      mousewheelHandlerTimer.Start();
      mouseWheelControlPressed = true;
      mouseWheelUp = false;
      mouseWheelDown = true;
    }

    /// <summary>
    /// Ends the wheel run after 300 ms without a notch: stops the timer, resets the wheel ratchet
    /// and clears all three flags, so the next notch starts a new run.
    /// </summary>
    private void mousewheelHandlerTimer_Tick(object sender, EventArgs e)
    {
      mousewheelHandlerTimer.Stop();
      keyStepMouseWheel.Reset();
      mouseWheelControlPressed = false;
      mouseWheelUp = false;
      mouseWheelDown = false;
    }
    #endregion

    #region IManager memberfunctions

    public void SetMouseWheelHandler(IMouseWheelHandler handler)
    {
      mouseWheelHandler = handler;
    }

    public IMouseWheelHandler GetMouseWheelHandler()
    {
      return mouseWheelHandler;
    }

    public void UpdateBtnManualScale()
    {
      allSlavesManager.View.UpdateBtnManualScale();
    }

    public void UpdateZoomButtons()
    {
      allSlavesManager.View.UpdateButtonsZoomClearAndManualScale();
    }

    public void ManualScale(object sender, EventArgs args)
    {
      ManualScale();
    }

    public void ManualScale()
    {
      ManualScale(true, true, false);
    }

    /// <summary>
    /// Value axes are done first, then base axes; an axis is laid out again only when its
    /// ManualScale call returns true. A full layout, paint data recompute and invalidation follow
    /// in every case, and the zoom/manual-scale buttons are refreshed only when this slave is
    /// selected.
    /// </summary>
    public void ManualScale(bool bBase, bool bValue, bool bTime)
    {
      using (Graphics gfx = CreateGraphics())
      {
        if (bValue)
        {          
          foreach (AxisValue v in AcManager.ValueAxes)
          {
            if (v.ManualScale())
              v.Layout.DoLayout(gfx);
          }
        }
        if (bBase)
        {
          foreach (AxisBase a in AbManager.Axes)
          {
            if (a.ManualScale(abManager))
              a.Layout.DoLayout(gfx);
          }
        }

        HashSet<IGraphManager> layoutAlreadyDone = new HashSet<IGraphManager>();
        LayoutManager.DoLayout(gfx, layoutAlreadyDone);
        CalcPaintData(null);
        Invalidate();
        AllSlavesManager.View.Invalidate(layoutAlreadyDone);
      }

      if (IsSelected())
        view.UpdateButtonsZoomClearAndManualScale();
    }

    /// <summary>
    /// True as soon as any value axis (when bVer) or the base axis (when bHor) can be scaled
    /// manually.
    /// </summary>
    public bool CanDoManualScale(bool bHor, bool bVer, bool bTime)
    {
      if (bVer)
      {
        foreach (AxisValue v in AcManager.ValueAxes)
        {
          if (v.CanManualScale())
            return true;
        }
      }
      if (bHor)
      {
        if (AbManager.BaseAxis.CanManualScale(AbManager))
          return true;
      }
      return false;
    }

    public void ZoomClear(object sender, EventArgs e)
    {
      ZoomClear(true);
    }

    public void ZoomClear(bool update)
    {
      ZoomClear(update, true, true, false);
    }

    /// <summary>
    /// Clearing the base zoom is followed by manual scaling if the base axis allows it, otherwise
    /// by an autoscale without update, if autoscale is possible. With update false, the layout,
    /// marker update and repaint are left to the caller, as AfterCurveRemovedOrAdded does.
    /// </summary>
    public void ZoomClear(bool update, bool bBase, bool bValue, bool bTime)
    {
      if (bBase)
      {
        abManager.BaseAxis.ZoomClear(true);
        if (CanDoManualScale(true, false, false))
          ManualScale(true, false, false);
        else
          if (AbManager.CanDoAutoscale())
            AutoScale(false, true, false, false);
      }

      if (bValue)
      {
        foreach (AxisValue a in acManager.ValueAxes)
          a.ZoomClear(true);
      }

      if (update)
      {
        using (Graphics gfx = view.CreateGraphics())
        {
          // The base axes are recalculated before the layout so that the layout sees the cleared
          // range.
          if (bBase)
            abManager.CalcAxes(gfx);

          HashSet<IGraphManager> layoutAlreadyDone = new HashSet<IGraphManager>();
          LayoutManager.DoLayout(gfx, layoutAlreadyDone);
          if (markerManager != null)
            UpdateScaleDependentThings();
          CalcPaintData(null);
          Invalidate();
          allSlavesManager.View.Invalidate(layoutAlreadyDone);
        }
      }
      if (IsSelected())
        view.UpdateButtonsZoomClearAndManualScale();
    }

    public FFTView GetView()
    {
      return AllSlavesManager.View;
    }

    public bool IsLocked()
    {
      return AllSlavesManager.View.IsLocked();
    }

    public bool AllowChangeSignals
    {
      get
      {
        return AllSlavesManager.View.AllowChangeSignals;
      }
    }

    public EventHandler GetEventHandlerOnShowProperties()
    {
      return new EventHandler(OnShowProperties);
    }

    public bool IsActive()
    {
      return view.IsActive();
    }

    public Graphics CreateGraphics()
    {
      return view.CreateGraphics();
    }

    public void LabelManagerHideAxis(int i)
    {
    }

    /// <summary>
    /// Returns null in this class; no curves are dropped here.
    /// </summary>
    public List<ICurve> DropCurve(Axis axis, bool bSameAxisIfAxisIsNull, bool bReplace)
    {
      return null;
    }

    public void SetDragStrings(DragEventArgs drgevent)
    {
    }

    public void InvalidateChart()
    {
      chart.Invalidate();
    }

    public virtual void UpdateScaleDependentThings()
    {
      if (markerManager != null)
        markerManager.Update();
    }

    public void ResetMarkerManager()
    {
      if (markerManager != null)
        markerManager.Reset();
    }

    public void OnRectZoom()
    {
      if (IsSelected())
        view.UpdateButtonsZoomClearAndManualScale();
    }

    public void ZoomUndo()
    {
      ZoomUndo(true, true, false);
    }

    /// <summary>
    /// Only acts when the base axes report a zoom; the value axes are undone only inside that same
    /// check. The button refresh at the end runs in every case.
    /// </summary>
    public void ZoomUndo(bool bBase, bool bValue, bool bTime)
    {
      if (IsZoomed())
      {
        if (bBase)
        {
          AbManager.BaseAxis.ZoomUndo(true);
        }
        if (bValue)
        {
          foreach (AxisValue axis in AcManager.ValueAxes)
            axis.ZoomUndo(true);
        }
        AllSlavesManager.View.UpdateButtonsZoomClearAndManualScale();
        using (Graphics gfx = View.CreateGraphics())
        {
          if (bBase)
            AbManager.CalcAxes(gfx);

          HashSet<IGraphManager> layoutAlreadyDone = new HashSet<IGraphManager>();
          LayoutManager.DoLayout(gfx, layoutAlreadyDone);
          if (markerManager != null)
            UpdateScaleDependentThings();
          CalcPaintData(null);
          Invalidate();
          allSlavesManager.View.Invalidate(layoutAlreadyDone);
        }
      }
      if (IsSelected())
        view.UpdateButtonsZoomClearAndManualScale();
    }

    public void ZoomUndo(object obj, EventArgs args)
    {
      ZoomUndo();
    }

    /// <summary>
    /// The fullLayReq result of the base autoscale is discarded. Value axes are laid out only when
    /// their AutoScale returns true. With bUpdate false, no layout, paint data or invalidation is
    /// done.
    /// </summary>
    public void AutoScale(bool bUpdate, bool bBase, bool bValue, bool bTime)
    {
      using (Graphics gfx = View.CreateGraphics())
      {
        if (bBase)
        {
          bool dummy = false;
          abManager.AutoScale(gfx, ref dummy);
        }
        if (bValue)
        {
          foreach (AxisValue v in AcManager.ValueAxes)
          {
            if (v.AutoScale())
              v.Layout.DoLayout(gfx);
          }
        }
        if (bUpdate)
        {
          HashSet<IGraphManager> layoutAlreadyDone = new HashSet<IGraphManager>();
          LayoutManager.DoLayout(gfx, layoutAlreadyDone);
          CalcPaintData(null);
          if (markerManager != null)
            UpdateScaleDependentThings();
          Invalidate();
          AllSlavesManager.View.Invalidate(layoutAlreadyDone);
        }
      }
    }

    /// <summary>
    /// Menu or event entry point; scales only the value axes, as F5 in ProcessKeyUp also does.
    /// </summary>
    public void AutoScale(object obj, EventArgs args)
    {
      AutoScale(true, false, true, false);
    }

    /// <summary>
    /// Height of a horizontal axis from the axis font: glyph height plus half the glyph width plus
    /// 1. Example: "]" measuring 6 x 15 with additionalWidth 0 gives 15 + 3 + 1 = 19.
    /// </summary>
    public int HorAxisHeight(Graphics g, int additionalWidth)
    {
      Size s = g.MeasureString("]", resourceSettings.fontAxis).ToSize();
      return s.Height + s.Width / 2 + 1 + additionalWidth;
    }

    public void UpdateAxisPositions()
    {
      abManager.UpdatePositions();
      acManager.UpdatePositions();
    }

    /// <summary>
    /// TopAxes and BottomAxes copy the base-axis manager's lists. LeftAxes and RightAxes pick value
    /// axes by the preferred position in freshly created settings.
    /// </summary>
    public List<Axis> TopAxes
    {
      get { return new List<Axis>(abManager.TopLeftAxes); }
    }

    public List<Axis> LeftAxes
    {
      get
      {
        return new List<Axis>(acManager.ValueAxes.FindAll(axis => axis.CreateSettings().prefPosition == Position.TopLeft));
      }
    }

    public List<Axis> RightAxes
    {
      get
      {
        return new List<Axis>(acManager.ValueAxes.FindAll(axis => axis.CreateSettings().prefPosition == Position.BottomRight));
      }
    }

    public List<Axis> BottomAxes
    {
      get { return new List<Axis>(abManager.BottomRightAxes); }
    }

    public List<Axis> TopAxesNotHidden
    {
      get
      {
        // Keeps every axis that is not an AxisValue, and keeps an AxisValue only if it is not
        // hidden. The three properties below use the same filter.
        return TopAxes.FindAll(axis => axis is AxisValue == false || ((axis is AxisValue) && ((axis as AxisValue).Hidden == false)));
      }
    }

    public List<Axis> LeftAxesNotHidden
    {
      get
      {
        return LeftAxes.FindAll(axis => (axis is AxisValue == false) || ((axis is AxisValue) && ((axis as AxisValue).Hidden == false)));
      }
    }

    public List<Axis> RightAxesNotHidden
    {
      get
      {
        return RightAxes.FindAll(axis => axis is AxisValue == false || ((axis is AxisValue) && ((axis as AxisValue).Hidden == false)));
      }
    }

    public List<Axis> BottomAxesNotHidden
    {
      get
      {
        return BottomAxes.FindAll(axis => axis is AxisValue == false || ((axis is AxisValue) && ((axis as AxisValue).Hidden == false)));
      }
    }

    /// <summary>
    /// The non-short-circuit | makes UpdateBaseExtremes run even when layReq is already true. With
    /// a layout it follows the full sequence; otherwise only the chart is repainted. The legend is
    /// updated in both cases.
    /// </summary>
    private void OnCurveChange(bool layReq)
    {
      layReq = abManager.UpdateBaseExtremes(false) | layReq;
      if (layReq)
      {
        HashSet<IGraphManager> layoutAlreadyDone = new HashSet<IGraphManager>();
        layoutManager.DoLayout(layoutAlreadyDone);
        if (markerManager != null)
          UpdateScaleDependentThings();
        CalcPaintData(null);
        Invalidate();
        AllSlavesManager.View.Invalidate(layoutAlreadyDone);
      }
      else
        chart.Invalidate();
      legend.Update();

    }

    public void OnCurveAdded(bool layReq)
    {
      OnCurveChange(layReq);
    }

    public void OnCurveRemoved(bool layReq)
    {
      OnCurveChange(layReq);
    }

    /// <summary>
    /// Public form used by callers that pass an axis and a reuse flag; it delegates to the private
    /// version.
    /// </summary>
    public void CalcPaintData(Axis axis, bool bReuse)
    {
      CalcPaintData(axis);
    }

    /// <summary>
    /// A null axis, or one that is not an AxisValue such as a base axis, recomputes all curves; a
    /// value axis limits the work to its own curves. Spectrum curves pass their band-colour flag,
    /// and all others pass false.
    /// </summary>
    private void CalcPaintData(Axis axis)
    {
      AxisValue vAxis = axis as AxisValue;
      List<SlaveCurve> curves = null;
      if (vAxis == null)
      {
        curves = acManager.Curves;
      }
      else
      {
        curves = acManager.GetCurves(vAxis);
      }

      foreach (SlaveCurve c in curves)
      {
        SpectrumSlaveCurve ss = c as SpectrumSlaveCurve;
        bool applyToSpec = false;
        if (ss != null)
          applyToSpec = ss.ApplyBandColorToSpectrum;
        c.CalcPaintData(applyToSpec);
      }
    }

    /// <summary>
    /// While paused, only the base invalidation and the legend update run. Axis controls, tables
    /// and the chart are repainted only when not paused.
    /// </summary>
    public override void Invalidate()
    {
      base.Invalidate();
      if (Paused == false)
      {
        foreach (Axis a in abManager.Axes)
          a.Control.Invalidate();
        foreach (AxisValue a in acManager.ValueAxes)
          a.Control.Invalidate();
        foreach (var tab in tableManagers)
          tab.TableControl.Invalidate();
        chart.Invalidate();
      }
      legend.Update();
    }

    /// <summary>
    /// Repaints the base axes when align matches the layout's base alignment, otherwise the value
    /// axes. The chart, the tables and the gripper are repainted in both cases.
    /// </summary>
    public void Invalidate(Alignment align)
    {
      if (layoutManager.BaseAlign == align)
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
      foreach (var tab in tableManagers)
        tab.TableControl.Invalidate();
      if (slaveGripper != null)
        slaveGripper.Invalidate();
    }

    public void Invalidate( HashSet<IGraphManager> managersToInvalidate)
    {
      View.Invalidate(managersToInvalidate);
    }

    #region marker-managing ////////////////////////////////////

    public void OnMouseEnterChart()
    {
    }

    /// <summary>
    /// Converts the last mouse position on the chart to a base value, using X or Y according to the
    /// base alignment. PixelMin can be greater than PixelMax, so both orders are tested. Example:
    /// pixel range 40 to 500 and position 30 gives NaN.
    /// </summary>
    public double GetXMouse()
    {
      System.Drawing.Point location = chart.GetLastMouseLocation();
      int position = (layoutManager.BaseAlign == Alignment.Horizontal) ? location.X : location.Y;
      int from = abManager.BaseAxis.Control.PixelMin;
      int to = abManager.BaseAxis.Control.PixelMax;
      if (from < to)
      {
        if (position >= from && position <= to)
          return abManager.BaseAxis.CurrentScale.TransformToScale(position);
      }
      else
      {
        if (position <= from && position >= to)
          return abManager.BaseAxis.CurrentScale.TransformToScale(position);
      }
      return double.NaN;
    }

    /// <summary>
    /// Maps the mouse Y through the value axis of the curve matching the view's synchronization
    /// curve id. Returns NaN when that curve or its axis is missing, or when the pointer is outside
    /// the axis pixel range.
    /// </summary>
    public double GetYMouse()
    {
      Point location = chart.GetLastMouseLocation();
      int position = location.Y;
      Guid synchrId = view.GetAcSettings().SynchronizationCurveId;
      SlaveCurve synchCurve = acManager.Curves.Find(x => x.GetCurveId() == synchrId);
      if (synchCurve == null)
        return double.NaN;
      AxisValue axis = acManager.GetValueAxis(synchCurve);
      if (axis == null)
        return double.NaN;
      int from = axis.Control.PixelMin;
      int to = axis.Control.PixelMax;
      if (from < to)
      {
        if (position >= from && position <= to)
          return axis.CurrentScale.TransformToScale(position);
      }
      else
      {
        if (position <= from && position >= to)
          return axis.CurrentScale.TransformToScale(position);
      }

      return double.NaN;
    }

    /// <summary>
    /// Int64.MinValue marks that no synchronized curve is selected; otherwise the result is the
    /// center time of that curve data.
    /// </summary>
    public long GetTMouse()
    {
      CurveData refCurve = view.GetSelectedSynchronizedCurveData();
      if (refCurve == null)
        return Int64.MinValue;
      return refCurve.CenterTime;
    }

    /// <summary>
    /// Moves the marker to the left by stepSize.
    /// </summary>
    public void KeyLeftWithoutShift(int stepsize)
    {
      // The last argument is 1 while Control is held and 0 otherwise; the Shift variants always
      // pass 0.
      bool controlDown = ((Control.ModifierKeys & Keys.Control) == Keys.Control);
      markerManager.MoveInteractiveMarkerUpOrDown(false, stepsize, false, controlDown ? 1 : 0);
      MarkerWasMoved();
    }

    /// <summary>
    /// Moves the marker to the left by stepSize.
    /// </summary>
    public void KeyLeftWithShift(int stepsize)
    {
      markerManager.MoveInteractiveMarkerUpOrDown(false, stepsize, false, 0);
      MarkerWasMoved();
    }

    /// <summary>
    /// Moves the marker to the right by stepSize.
    /// </summary>
    public void KeyRightWithoutShift(int stepsize)
    {
      bool controlDown = ((Control.ModifierKeys & Keys.Control) == Keys.Control);
      markerManager.MoveInteractiveMarkerUpOrDown(true, stepsize, false, controlDown ? 1 : 0);
      MarkerWasMoved();
    }

    /// <summary>
    /// Moves the marker to the right by stepSize.
    /// </summary>
    public void KeyRightWithShift(int stepsize)
    {
      markerManager.MoveInteractiveMarkerUpOrDown(true, stepsize, false, 0);
      MarkerWasMoved();
    }

    /// <summary>
    /// Modes pair with handlers: 5 = right, 6 = right with Shift, 7 = left, 8 = left with Shift. A
    /// key already repeating in the same mode leaves the run alone, so auto-repeat key-downs do not
    /// reset it. Arrow keys and R/L are consumed even when markers are disabled.
    /// </summary>
    public override bool ProcessKeyDown(Keys keys)
    {
      if ( base.ProcessKeyDown(keys) )
        return true;

      // Set by any modifier, including Shift, not only Control. When it is set, P, Delete, Z, M
      // and Space return false and are not handled here.
      bool controlIsDown = (Control.ModifierKeys != Keys.None);
      bool shiftIsDown = ((Control.ModifierKeys & Keys.Shift) == Keys.Shift);
      int stepSize = staticStepSizeMaxSteps;
      switch (keys)
      {
        case Keys.Right:
        case Keys.R:
          if (markerManager.Enabled)
          {
            if (!shiftIsDown)
            {
              if (!keyStep.timer.Enabled || (keyStep.Mode != 5 && keyStep.timer.Enabled))
              {
                keyStep.Mode = 5;
                keyStep.ResetAndAddHandler(new StepHandler(KeyRightWithoutShift), 0);
              }
            }
            else
            {
              // Pressing Shift during a plain right run switches to mode 6 and changes the step
              // size to staticStepSizeMaxSteps without resetting. Starting directly with Shift
              // resets the ratchet with the Shift handler and that step size.
              if ((keyStep.Mode == 5) && (keyStep.timer.Enabled))
              {
                keyStep.Mode = 6;
                keyStep.ChangeStaticStepSize(stepSize, 1);
              }
              else if (!keyStep.timer.Enabled || ((keyStep.Mode != 6) && keyStep.timer.Enabled))
              {
                keyStep.Mode = 6;
                keyStep.ResetAndAddHandler(new StepHandler(KeyRightWithShift), stepSize);
              }
            }
          }
          return true;

        case Keys.Left:
        case Keys.L:
          if (markerManager.Enabled)
          {
            if (!shiftIsDown)
            {
              if (!keyStep.timer.Enabled || (keyStep.Mode != 7 && keyStep.timer.Enabled))
              {
                keyStep.Mode = 7;
                keyStep.ResetAndAddHandler(new StepHandler(KeyLeftWithoutShift), 0);
              }
            }
            else
            {
              if ((keyStep.Mode == 7) && keyStep.timer.Enabled)
              {
                keyStep.Mode = 8;
                keyStep.ChangeStaticStepSize(stepSize, 1);
              }
              else if (!keyStep.timer.Enabled || ((keyStep.Mode != 8) && keyStep.timer.Enabled))
              {
                keyStep.Mode = 8;
                keyStep.ResetAndAddHandler(new StepHandler(KeyLeftWithShift), stepSize);
              }
            }
          }
          return true;

        // Moves the marker to the nearest peak only when markers are enabled, then notifies
        // derived classes through MarkerWasMoved.
        case Keys.P:
          if (controlIsDown)
            return false;
          if (markerManager.Enabled)
          {
            markerManager.GoToNearestPeak();
            this.MarkerWasMoved();
          }
          return true;

        case Keys.Delete:
          if (controlIsDown)
            return false;
          DeleteDown();
          return true;

        case Keys.Z:
          if (controlIsDown)
            return false;
          LetterZDown();
          return true;
        case Keys.M:
          if (controlIsDown)
            return false;
          LetterMDown();
          return true;
        case Keys.Space:
          if (controlIsDown)
            return false;
          SpaceDown();
          return true;
        default:
          return false;
      }
    }

    /// <summary>
    /// Empty hooks for derived managers; ProcessKeyDown and ProcessKeyUp call them for Delete, Z, M
    /// and Space.
    /// </summary>
    public virtual void DeleteDown()
    { }
    public virtual void LetterZDown()
    { }
    public virtual void LetterZUp()
    { }
    public virtual void LetterMDown()
    { }
    public virtual void LetterMUp()
    { }
    public virtual void SpaceDown()
    { }
    public virtual void SpaceUp()
    { }
    #endregion

    /// <summary>
    /// Resets only the keyboard ratchet; the wheel ratchet is reset by its own timer.
    /// </summary>
    public void StopKeyStepTimers()
    {
      keyStep.Reset();
    }

    //reset when left or right key isn't being pressed anymore
    public override bool ProcessKeyUp(Keys keys)
    {
      if ( base.ProcessKeyUp( keys ) )
        return true;
      
      switch (keys)
      {
        case Keys.Left:
        case Keys.Right:
        case Keys.L:
        case Keys.R:
          keyStep.Reset();
          return true;

        // Releasing Shift during a run scales the step back down without resetting. Mode 6 goes
        // back to 5, and mode 8 goes back to 7.
        case Keys.ShiftKey:
          // The Shift check runs when either the key ratchet or the wheel ratchet is active, but
          // only keyStep's mode and handler are changed.
          if (keyStep.timer.Enabled || keyStepMouseWheel.timer.Enabled)
          {
            if (keyStep.Mode == 6)
            {
              keyStep.Mode = 5;
              keyStep.ChangeStaticStepSize(0, numberOfStepsFromShiftToNormal);
              keyStep.ChangeHandlerWithoutReset(new StepHandler(KeyRightWithoutShift));
            }

            if (keyStep.Mode == 8)
            {
              keyStep.Mode = 7;
              keyStep.ChangeStaticStepSize(0, numberOfStepsFromShiftToNormal);
              keyStep.ChangeHandlerWithoutReset(new StepHandler(KeyLeftWithoutShift));
            }
          }
          return true;

        // The zoom and scale shortcuts fire on key release: F3 undoes a zoom, F4 clears zoom with
        // update, and F5 autoscales the value axes.
        case Keys.F3:
          ZoomUndo();
          return true;

        case Keys.F4:
          ZoomClear(true);
          return true;

        case Keys.F5:
          AutoScale(true, false, true, false);
          return true;

        case Keys.Z:
          LetterZUp();
          return true;

        case Keys.M:
          LetterMUp();
          return true;

        case Keys.Space:
          SpaceUp();
          return true;

        default:
          return false;
      }
    }

    /// <summary>
    /// A caller counts as local when the base accepts it, or when it is a base axis, factor axis,
    /// value axis or slave curve whose Manager is this object. The cast to object makes the
    /// comparison a reference check.
    /// </summary>
    protected override bool IsLocalPropertyCaller(object propertyCaller)
    {
      if (base.IsLocalPropertyCaller(propertyCaller))
        return true;
      else
      {
        AxisBase ab = propertyCaller as AxisBase;
        if (ab != null)
          return ab.Manager == (object)this;
        AxisFactor af = propertyCaller as AxisFactor;
        if (af != null)
          return af.Manager == (object)this;
        AxisValue av = propertyCaller as AxisValue;
        if (av != null)
          return av.Manager == (object)this;
        SlaveCurve sc = propertyCaller as SlaveCurve;
        if (sc != null)
          return sc.Manager == (object)this;
      }
      return false;
    }

    #endregion

    #region Settings

    protected override SlaveManagerSettingsBase ConstructManagerSettings()
    {
      return new SlaveGraphManagerSettings();
    }

    /// <summary>
    /// Resource and general settings are cloned. Layout, value-axis, base-axis and table settings
    /// are created fresh by their managers. The table list is cleared first so repeated calls do
    /// not add duplicates.
    /// </summary>
    protected override void CreateSettingsHelp(SlaveManagerSettingsBase settingsBase)
    {
      base.CreateSettingsHelp(settingsBase);

      SlaveGraphManagerSettings s = settingsBase as SlaveGraphManagerSettings;
      if (s != null)
      {
        s.resourceSettings = resourceSettings.Clone();
        s.generalSettings = generalSettings.Clone();
        s.layoutSettings = layoutManager.CreateSettings();
        s.acSettings = acManager.CreateSettings();
        s.abSettings = abManager.CreateSettingsWithAxesSettings();
        s.tableSettingsList.Clear();
        foreach (var tableManager in tableManagers)
          s.tableSettingsList.Add(tableManager.CreateSettings());
      }
    }

    /// <summary>
    /// Order matters: resources and general settings first, then layout, value axes, base axes and
    /// the legend. Resource, general and layout settings are cloned before use, so the incoming
    /// settings object is not shared.
    /// </summary>
    protected override void ApplySettings(SlaveManagerSettingsBase newSettingsBase, SettingsActions actions)
    {
      base.ApplySettings(newSettingsBase, actions);

      SlaveGraphManagerSettings s = newSettingsBase as SlaveGraphManagerSettings;
      if (s != null)
      {
        ApplyResources(s.resourceSettings.Clone(), actions);
        ApplyGeneral(s.generalSettings.Clone(), actions);
        layoutManager.ApplySettings(s.layoutSettings.Clone(), actions);
        acManager.ApplySettings(s.acSettings, actions);
        abManager.ApplySettings(s.abSettings, actions, null);
        legend.ApplySettings(actions);
      }
    }

    /// <summary>
    /// Keeps the old settings before the base replaces them, then compares. A grid change only
    /// repaints the chart; a change in graph or table visibility or in GraphFactor requests a full
    /// layout of main and slave windows. Both objects must be GraphSlaveGeneralSettings.
    /// </summary>
    public override void ApplyGeneral(SlaveGeneralSettings newSettings, SettingsActions actions)
    {
      GraphSlaveGeneralSettings oldgeneralSettings = generalSettings as GraphSlaveGeneralSettings;
      GraphSlaveGeneralSettings newgeneralSettings = newSettings as GraphSlaveGeneralSettings;
      base.ApplyGeneral(newSettings, actions);
      if (oldgeneralSettings.showGrid != newgeneralSettings.showGrid)
        actions.invalidateChart = true;

      if (oldgeneralSettings.GraphVisible != newgeneralSettings.GraphVisible ||
          oldgeneralSettings.TableVisible != newgeneralSettings.TableVisible ||
          oldgeneralSettings.GraphFactor != newgeneralSettings.GraphFactor)
        actions.SetFullLayoutMainAndSlaves();
    }

    /// <summary>
    /// The grid flag follows the main window's setting after the base update.
    /// </summary>
    protected override void UpdateGeneralSettingBasedOnMainWindow()
    {
      base.UpdateGeneralSettingBasedOnMainWindow();
      GeneralSettings fromMainWindow = view.GetGeneralSettings();
      GraphSlaveGeneralSettings generalSettingCasted = generalSettings as GraphSlaveGeneralSettings;
      generalSettingCasted.showGrid = fromMainWindow.showGrid;
      generalSettings = generalSettingCasted;
    }

    /// <summary>
    /// A colour change clears cached resources, requests paint-data recompute and full
    /// invalidation, and sets the view back colour. An axis-font change only requests a full
    /// layout.
    /// </summary>
    protected override void ApplyResources(ResourceSettings newSettings, SettingsActions actions)
    {
      ResourceSettings old = resourceSettings;
      base.ApplyResources(newSettings, actions);
      if (!old.ColorsEqual(resourceSettings))
      {
        resourceManager.Clear();
        actions.calcPaintData = true;
        actions.InvalidateAll = true;
        view.ChangeBackColor(resourceSettings.backColor);
      }
      if (!old.fontAxis.Equals(resourceSettings.fontAxis))
      {
        actions.FullLayout = true;
      }
    }

    /// <summary>
    /// Runs the requested steps in a fixed order: layout, paint data, axis repaint, marker update
    /// (after layout or paint data), then marker and chart repaint. Finally it repaints the
    /// managers in the layout set, which stays empty when no layout ran.
    /// </summary>
    public override void PerformActions(SettingsActions actions)
    {
      HashSet<IGraphManager> layoutAlreadyDone = new HashSet<IGraphManager>();
      if (actions.layout)
      {
        layoutManager.DoLayout(layoutAlreadyDone);
      }
      if (actions.calcPaintData)
      {
        CalcPaintData(null);
      }
      if (actions.invalidateAxes)
      {
        foreach (Axis a in abManager.Axes)
          a.Control.Invalidate();
        foreach (AxisValue vAxis in acManager.ValueAxes)
          vAxis.Control.Invalidate();
      }
      if (actions.layout || actions.calcPaintData)
      {
        if (markerManager != null)
          UpdateScaleDependentThings();
      }
      if (actions.invalidateMarkers)
      {
        if (markerManager != null)
        {
          // Markers drawn on the chart need a chart repaint; overlay markers repaint only the
          // overlay window.
          if (markerManager.UseOverlay == false)
            chart.Invalidate();
          else
            markerManager.InvalidateMarkersOverlayWindow();
        }
      }
      if (actions.invalidateChart)
      {
        chart.Invalidate();
      }
      AllSlavesManager.View.Invalidate(layoutAlreadyDone);
    }

    #endregion

    #region Save To Xml

    /// <summary>
    /// Writes, in order, resources, general settings, layout, markers (when present), value axes
    /// and base axes after the base content.
    /// </summary>
    public override void SaveToXmlHelp(XmlTextWriter xmlOut)
    {
      base.SaveToXmlHelp(xmlOut);
      resourceSettings.SaveToXml(xmlOut);
      generalSettings.SaveToXml(xmlOut);
      layoutManager.SaveToXml(xmlOut);
      if (markerManager != null)
        markerManager.SaveToXml(xmlOut);
      acManager.SaveToXml(xmlOut);
      abManager.SaveToXml(xmlOut);
    }

    protected override void LoadXmlSettingsHelp(XmlNode slaveNode, SlaveManagerSettingsBase s, Type managerType)
    {
      base.LoadXmlSettingsHelp(slaveNode, s, managerType);
      SlaveGraphManagerSettings graphSettingsCasted = s as SlaveGraphManagerSettings;
      if (graphSettingsCasted != null)
      {
        graphSettingsCasted.resourceSettings = qualelia.View.FFT.ResourceSettings.LoadFromXml(view.Mode, slaveNode,
          resourceSettings);
        graphSettingsCasted.layoutSettings = SlaveLayoutSettings.LoadFromXml(slaveNode);
        graphSettingsCasted.acSettings = acManager.LoadFromXml(slaveNode);
        graphSettingsCasted.abSettings = qualelia.View.FFT.AbManager.LoadFromXml(view.Mode, slaveNode);

        //zoom of graph and table
        double d = XmlHelper.LoadElementDouble(slaveNode, "graphFactor", -1.0);
        if (d >= 0.0)
        {
          GraphSlaveGeneralSettings gse = graphSettingsCasted.generalSettings as GraphSlaveGeneralSettings;
          gse.GraphVisible = XmlHelper.LoadElementBool(slaveNode, "GraphVisible", true);
          gse.TableVisible = XmlHelper.LoadElementBool(slaveNode, "TableVisible", false);
          gse.GraphFactor = XmlHelper.LoadElementDouble(slaveNode, "graphFactor", 0.6);
        }
      }
    }

    #endregion

    public override void SourcePaintDataUpdated()
    {
      SourcePaintDataUpdated(acManager.GetAllCurveIds(), false, true, true);
    }

    /// <summary>
    /// Deactivating resets the marker manager. The overlay is shown only when active and not
    /// hidden; unlike the GraphVisible setter, this does not consider graph visibility.
    /// </summary>
    public override bool Active
    {
      set
      {
        base.Active = value;
        if (MarkerManager != null && value == false)
          MarkerManager.Reset();
        olwManager.Visible = value && !bHidden;
      }
    }

    /// <summary>
    /// Before showing, resets the value scale and the view's left width and clears zoom. If the
    /// first value axis uses dynamic auto scaling, its range is then set to -1..1.
    /// </summary>
    public override void PrepareBeforeShowing()
    {
      ResetValueScaleIfDynamicScale();
      view.ResetLeftWidth();
      ZoomClear(true);

      AxisValue axisValue = AcManager.GetFirstValueAxis();
      AxisValueSettings settings = axisValue.CreateSettings();
      if (settings.scalingMode == ScalingMode.DynAuto || settings.scalingMode == ScalingMode.DynAutoInc)
      {
        settings.min = -1.0;
        settings.max = 1.0;
        axisValue.ApplySettings(settings, new SettingsActions(false, false), true);
      }
    }

    /// <summary>
    /// Clears curve paint data and empties every table, skipping null entries.
    /// </summary>
    public override void Reset()
    {
      AcManager.ResetPaintData();
      foreach (var tm in tableManagers)
      {
        if (tm != null)
          tm.ClearTable();
      }
    }

    public bool ContainsCurve(Guid curveGuid)
    {
      return acManager.GetAllCurveIds().Contains(curveGuid);
    }

    /// <summary>
    /// Clears zoom without an update, flags both axis managers as updated, recomputes base
    /// extremes, forces new paint data and refreshes the legend.
    /// </summary>
    public virtual void AfterCurveRemovedOrAdded()
    {
      this.ZoomClear(false);
      ManagerUpdatedObject man = new ManagerUpdatedObject(false);
      man.AbManager = true;
      man.AcManager = true;
      this.ManagerUpdated(man, false);
      this.abManager.UpdateBaseExtremes(false);
      this.ForcePaintDataUpdateInSlave(false);

      this.Legend.Update();
    }

    /// <summary>
    /// Detaches the axis controls, chart and table host from the shared control collection; each
    /// removal is guarded by Contains.
    /// </summary>
    public override void RemoveAllControlsFromAllSlavesControl()
    {
      base.RemoveAllControlsFromAllSlavesControl();

      Control.ControlCollection ctrls = allSlavesManager.AllSlavesControl.Controls;

      abManager.RemoveAllControls(ctrls);

      acManager.RemoveAllControls(ctrls);

      if (ctrls.Contains(chart))
        ctrls.Remove(chart);

      if (controlWithTables != null && ctrls.Contains(controlWithTables))
        ctrls.Remove(controlWithTables);

      legend.HideLegend();
    }

    public abstract void ForcePaintDataUpdateInSlave(bool doNotInvalidate = false);
    public abstract void BaseAxesUpdated(bool bMainWindowBaseExtremesChanged);
    public abstract void UpdateSourcePaintDataAfterPause();
    public abstract void UpdateFactorAxesAfterPause();
    public abstract void AddCurve(Guid id);
    public abstract void OnDragDropFromLegendHelp(Guid curveId);
    public abstract void OnDragOverFromLegend(DragEventArgs e);
    public abstract void OnDragLeaveFromLegend();
    public abstract void CenterInteractiveMarker();
    public abstract void ShowSlaveTable(bool show);
    public abstract void ShowSlaveGraph(bool show);

    /// <summary>
    /// Adds controls only when they are not already present and neither they nor the view are
    /// disposed. The chart is made visible even if it was already in the collection.
    /// </summary>
    public override void AddAllControlsToAllSlavesControl()
    {
      base.AddAllControlsToAllSlavesControl();

      Control.ControlCollection ctrls = allSlavesManager.AllSlavesControl.Controls;

      abManager.AddAllControls(ctrls);

      acManager.AddAllControls(ctrls);

      if (!ctrls.Contains(chart) && !chart.IsDisposed && !view.IsAlreadyDisposed())
        ctrls.Add(chart);
      if (!chart.IsDisposed)
        chart.Visible = true;

      if (controlWithTables != null && !ctrls.Contains(controlWithTables) && !controlWithTables.IsDisposed && !view.IsAlreadyDisposed())
        ctrls.Add(controlWithTables);

      legend.VisualizeLegend();
    }

    public override void VisualizeSubControls()
    {
      if (!chart.IsDisposed)
        chart.Visible = true;
      if (controlWithTables != null && !controlWithTables.IsDisposed)
        controlWithTables.Visible = true;
      slaveGripper.Visible = true;
      abManager.VisualizeAxes();
      acManager.VisualizeAxes();
    }

    #region print
    /// <summary>
    /// After printing, switches back to screen resources and repeats the layout, paint data, legend
    /// and marker update for on-screen use.
    /// </summary>
    public override void PostPrint()
    {
      base.PostPrint();
      UsePrintResources = false;

      this.LayoutManager.DoLayout(new HashSet<IGraphManager>());

      CalcPaintData(null);

      this.Legend.Update();

      if (markerManager != null)
        UpdateScaleDependentThings();
    }

    /// <summary>
    /// Lays out against the printer graphics first. Axes, legend, markers, stack and chart are
    /// printed only when the chart has a positive size, but the tables are printed in every case.
    /// </summary>
    public override void PrintTo(Graphics gfx)
    {
      layoutManager.DoLayout(gfx, new HashSet<IGraphManager>());

      if (chart.Width > 0 && chart.Height > 0)
      {
        foreach (Axis a in TopAxes)
        {
          a.Layout.Paint(gfx, a.Control.ClientRectangle);
        }

        foreach (Axis a in LeftAxes)
        {
          a.Layout.Paint(gfx, a.Control.ClientRectangle);
        }

        foreach (Axis a in RightAxes)
        {
          a.Layout.Paint(gfx, a.Control.ClientRectangle);
        }

        foreach (Axis a in BottomAxes)
        {
          a.Layout.Paint(gfx, a.Control.ClientRectangle);
        }

        legend.Update(gfx);
        markerManager.Update(gfx);

        if (stackManager != null)
          stackManager.Update();
        CalcPaintData(null);

        if (markerManager != null)
          markerManager.Update(gfx);

        chart.DoPaint(gfx);

        // Saves clip, transform and state, then clips to the chart rectangle and moves the origin
        // to its corner, so the legend, overlay markers and stack draw in chart coordinates.
        // Afterwards all three are restored.
        GraphicsState gs = gfx.Save();
        Region clipRegion = gfx.Clip.Clone();
        Matrix old = gfx.Transform.Clone();

        gfx.SetClip(chart.ClientRectangle, CombineMode.Intersect);
        gfx.TranslateTransform(chart.ClientRectangle.X, chart.ClientRectangle.Y);

        if (legend.Visible)
        {
          legend.DoPaint(gfx, legend.Bounds);
        }

        if (markerManager != null && markerManager.UseOverlay)
        {
          markerManager.PaintMarkers(gfx);
        }

        if (stackManager != null)
        {
          stackManager.OnPaint(gfx);
        }

        gfx.Transform = old;
        gfx.Clip = clipRegion;
        gfx.Restore(gs);
      }


      if (controlWithTables != null)
        controlWithTables.Print(gfx, controlWithTables.Bounds);
    }
    #endregion

    #region pause
    /// <summary>
    /// Once the base has paused, the legend stops visual updates.
    /// </summary>
    public override void Pause(int reasonForPause)
    {
      base.Pause(reasonForPause);
      if (Paused && !Legend.StallVisualUpdates)
        Legend.ChangeStallVisualUpdates(true);
    }

    /// <summary>
    /// Resumes the legend, recalculates factor axes, unpauses every curve and refreshes paint data
    /// through the derived hooks, in that order. Layout and repaint happen only when doReqCalc is
    /// set, and repainting is skipped while invalidateAfterPause is set.
    /// </summary>
    protected override void UnPauseHelp(bool doReqCalc)
    {
      base.UnPauseHelp(doReqCalc);
      if (Legend.StallVisualUpdates)
        Legend.ChangeStallVisualUpdates(false);
      using (Graphics gfx = view.CreateGraphics())
      {
        bool layReqFactorAxes, redoValueLayout;
        abManager.UpdateFactorAxes(gfx, out layReqFactorAxes, out redoValueLayout);
        foreach (SlaveCurve curve in acManager.Curves)
        {
          curve.UnPause();
        }
        ForcePaintDataUpdateInSlave();
        UpdateFactorAxesAfterPause();
        UpdateSourcePaintDataAfterPause();

        if (doReqCalc)
        {
          HashSet<IGraphManager> layoutAlreadyDone = new HashSet<IGraphManager>();
          if (layReqFactorAxes)
          {
            //this means that the base alignment is (or should be) activated
            layoutManager.DoLayout(gfx, layoutManager.ValueAlign, layoutAlreadyDone);
            CalcPaintData(null);
            if (!invalidateAfterPause)
            {
              Invalidate(layoutManager.ValueAlign);
              AllSlavesManager.View.Invalidate(layoutAlreadyDone);
            }
          }
          else
          {
            CalcPaintData(null);
            if (!invalidateAfterPause)
            {
              chart.Invalidate();
            }
          }
        }
      }
    }
    #endregion
    #region DragAndDropFromLegend
    /// <summary>
    /// Blocked drops get DragDropEffects.None. A legend curve that is known to the view but not yet
    /// in this slave is added alone. Otherwise the ids kept on drag enter are added to the view,
    /// and each returned id goes to OnDragDropFromLegendHelp.
    /// </summary>
    public virtual void OnDragDropFromLegend(DragEventArgs dragEvent, AxisValue axisValue = null)
    {
      if (!AllowChangeSignals)
      {
        dragEvent.Effect = DragDropEffects.None;
        return;
      }

      LegendDragObject arg = dragEvent.Data.GetData(typeof(LegendDragObject)) as LegendDragObject;
      if (arg != null && AcManager.GetCurveWithId(arg.CurveId) == null && allSlavesManager.View.GetCurveSettings(arg.CurveId) != null)
      {
        OnDragDropFromLegendHelp(arg.CurveId);
        return;
      }

      if (dragEvent.Data.GetData(typeof(ChannelDragObject)) is ChannelDragObject && dragStrings != null && dragStrings.Length != 0)
      {
        var array = view.AddCurvesWithIds(dragStrings);
        foreach (Guid curveId in array)
          OnDragDropFromLegendHelp(curveId);
      }
      else if (dragStrings != null && dragStrings.Length != 0)
      {
        var array = view.AddCurvesWithIds(dragStrings);
        foreach (Guid curveId in array)
          OnDragDropFromLegendHelp(curveId);
      }
    }

    /// <summary>
    /// Decides the drop effect and fills dragStrings. A legend item from this view whose curve is
    /// not yet shown gets Copy. One from another view is filtered and gets Move if its id survives.
    /// One already shown here gets None. Channel data gets Copy or Move once invalid ids are
    /// removed.
    /// </summary>
    public virtual void OnDragEnterFromLegend(DragEventArgs dragEvent)
    {
      if (!AllowChangeSignals)
      {
        dragEvent.Effect = DragDropEffects.None;
        return;
      }
      dragStrings = null;
      bool b = false;
      if (dragEvent.Data.GetDataPresent(typeof(LegendDragObject)))
      {
        LegendDragObject data = dragEvent.Data.GetData(typeof(LegendDragObject)) as LegendDragObject;
        b = data.View == view;
        if (b && (AcManager.GetCurveWithId(data.CurveId)) == null)  //just moving around in the same slave window => must be possible
        {
          dragEvent.Effect = DragDropEffects.Copy;
          return;
        }
        if (!b)
        {
          List<String> dragIds = new List<string>() { data.Id };
          allSlavesManager.View.RemoveInvalidDragIds(dragIds);
          dragStrings = dragIds.ToArray();
          if (dragStrings != null && dragStrings.Length != 0)
            dragEvent.Effect = DragDropEffects.Move;
          return;
        }
      }
      if (b)
      {
        dragEvent.Effect = DragDropEffects.None;
        return;
      }
      if (dragEvent.Data.GetDataPresent(typeof(ChannelDragObject)))
      {
        ChannelDragObject data = dragEvent.Data.GetData(typeof(ChannelDragObject)) as ChannelDragObject;
        if (data.Ids != null && data.Ids.Length > 0)
        {
          List<string> dragIds = new List<string>(data.Ids);
          allSlavesManager.View.RemoveInvalidDragIds(dragIds);
          dragStrings = dragIds.ToArray();
          if (dragStrings == null || dragStrings.Length == 0)
            return;
          dragEvent.Effect = DragDropEffects.Copy | DragDropEffects.Move;
          return;
        }
      }
      else
      {
        var dragData = dragEvent.Data;
        if (dragData != null)
        {
          ChannelDragObject data =
            (ChannelDragObject)dragData.GetData(typeof(ChannelDragObject));
          InspectraChannelDragObject inspectraChannels =
            (InspectraChannelDragObject)dragData.GetData(typeof(InspectraChannelDragObject));
          // Inspectra channel ids take precedence over plain channel ids. When no valid id
          // remains, the drop effect is not set here.
          if (inspectraChannels != null && inspectraChannels.Ids != null && inspectraChannels.Ids.Length > 0)
          {
            List<string> dragIds = new List<string>(inspectraChannels.Ids);
            allSlavesManager.View.RemoveInvalidDragIds(dragIds);
            dragStrings = dragIds.ToArray();
          }
          else if (data != null && data.Ids != null && data.Ids.Length > 0)
          {
            List<string> dragIds = new List<string>(data.Ids);
            allSlavesManager.View.RemoveInvalidDragIds(dragIds);
            dragStrings = dragIds.ToArray();
          }
          if (dragStrings == null || dragStrings.Length == 0)
            return;
          dragEvent.Effect = DragDropEffects.Copy | DragDropEffects.Move;
        }
      }
    }
    #endregion

    #region Getting Force By Axis
    /// <summary>
    /// Defaults: upper returns double.MinValue and lower returns double.MaxValue; derived managers
    /// can override both.
    /// </summary>
    public virtual double GetForcedUpperVisibleYValue()
    {
      return double.MinValue;
    }
    public virtual double GetForcedLowerVisibleYValue()
    {
      return double.MaxValue;
    }
    #endregion

    #region Vertical Splitter Horizontal In All Slaves Control
    /// <summary>
    /// Despite the name, nothing is drawn here; the method only computes the split line. It lies 2
    /// px below the graph, in the middle of the 4 px gap before the table; with the earlier example
    /// that is Y + 124.
    /// </summary>
    public void PaintInternalDraggingLine(Graphics g)
    {
      dragLinePointLeft = Point.Empty;
      dragLinePointRight = Point.Empty;
      if (TableVisible && GraphVisible)
      {
        Rectangle graphBounds = this.GraphBounds;
        int y = graphBounds.Bottom + 2;
        int r = graphBounds.Width;
        dragLinePointLeft = new Point(0, y);
        dragLinePointRight = new Point(r, y);
      }
    }

    /// <summary>
    /// Starts a drag only for the left button on the split line, when no drag is running and graph
    /// plus table are at least 65 px tall. The 230 ms timer then keeps updating the split while the
    /// button is held.
    /// </summary>
    public void OnMouseDownForDragging(MouseEventArgs e)
    {
      if (dragLineTimer.Enabled || draggingDragLine)
        return;

      if (e.Button == System.Windows.Forms.MouseButtons.Left && MouseOverDragLine(e.Location))
      {
        draggingDragLine = true;
        double graphBoundsHeight = GraphBounds.Height;
        double tableBoundsHeight = TableBounds.Height;

        if (graphBoundsHeight + tableBoundsHeight < 2 * 32.5)
        { //not enough space to drag the lines (factor becomes NaN)
          draggingDragLine = false;
          return;
        }
        dragLineTimer.Start();
      }
    }

    /// <summary>
    /// Hit test: within 4 px vertically of the split line. When slave collapsing is supported, the
    /// rightmost 60 px of the slaves area are excluded. An empty line point means no line and
    /// always fails.
    /// </summary>
    protected bool MouseOverDragLine(Point location)
    {
      if (!dragLinePointLeft.Equals(Point.Empty))
      {
        int searchRange = 60;
        if(allSlavesManager.View.GetSlaveCollapsingSupported())
        { //we must account for the collapsing controls => so our search range is less
          if(allSlavesManager.Bounds.Right - searchRange < location.X)
          { //mouse is inside slavecollapsingcontrols
            return false;
          }
        }
        Point m = location;
        if (Math.Abs(m.Y - dragLinePointLeft.Y) < 4.0)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Stops the timer, applies the final split at the current cursor position and restores the
    /// default cursor.
    /// </summary>
    public void OnMouseUpForDragging(MouseEventArgs e)
    {
      if (draggingDragLine)
      {
        dragLineTimer.Stop();
        ChangeSlaveBoundsWhileDragging();
        draggingDragLine = false;
        allSlavesManager.AllSlavesControl.Cursor = Cursors.Default;
      }
    }

    /// <summary>
    /// The graph height is taken from the cursor, at least the minimum graph height, then reduced
    /// so the table keeps its minimum. Example: graph 120 + table 80 = 200, graph top at 100,
    /// cursor Y 250 gives 148; with a table minimum of 60 the table would get 52, so the graph
    /// drops to 140 and the factor is 0.7.
    /// </summary>
    protected void ChangeSlaveBoundsWhileDragging()
    {
      Point pos = allSlavesManager.AllSlavesControl.PointToClient(Cursor.Position);
      int graphBoundsHeight = GraphBounds.Height;
      int tableBoundsHeight = TableBounds.Height;
      int boundsHeight = graphBoundsHeight + tableBoundsHeight;

      int newGraphBoundsHeight = Math.Max(pos.Y - (GraphBounds.Y + 2), allSlavesManager.GetMinimumSlaveGraphHeight());
      int newTableBoundsHeight = boundsHeight - newGraphBoundsHeight;
      int minimumSlaveTableHeight = allSlavesManager.GetMinimumSlaveTableHeight();
      if (newTableBoundsHeight < minimumSlaveTableHeight)
      {
        newGraphBoundsHeight -= minimumSlaveTableHeight - newTableBoundsHeight;
      }
      // Returns before the division, so a zero total never produces a NaN or infinite factor.
      if (boundsHeight == 0)
        return;
      double newGraphFactor = (double)newGraphBoundsHeight / boundsHeight;
      GraphFactor = newGraphFactor;
      lastDragLocation = pos;
      allSlavesManager.DoLayoutAllLayoutManagers();
    }

    /// <summary>
    /// Sets the split factor directly and relays out the view and all of its managers.
    /// </summary>
    public void ChangeGraphFactor(double graphFactor)
    {
      GraphFactor = graphFactor;
      view.DoLayout();
      view.DoLayoutAllManagers();
    }

    public void OnMouseMoveForDragging(MouseEventArgs e)
    {
      DragOnMouseMoveHelpMethod(e.Button == System.Windows.Forms.MouseButtons.Left, e.Location);
    }

    /// <summary>
    /// Shows the resize cursor over the split line when no drag is running. The cursor is reset
    /// only if it is still the resize cursor and no left-button drag is in progress.
    /// </summary>
    private void DragOnMouseMoveHelpMethod(bool buttonLeft, Point mouseLocation)
    {
      if (MouseOverDragLine(mouseLocation) && !draggingDragLine)
      {
        allSlavesManager.AllSlavesControl.Cursor = Cursors.SizeNS;
      }
      else if (!(draggingDragLine && buttonLeft) && allSlavesManager.AllSlavesControl.Cursor == Cursors.SizeNS)
      {
        allSlavesManager.AllSlavesControl.Cursor = Cursors.Default;
      }
    }

    private void dragLineTimer_Tick(object sender, EventArgs e)
    {
      ChangeSlaveBoundsWhileDragging();
    }

    #endregion

    #region Printing Marker Information
    public double GetXMarkerValue()
    {
      return markerManager.GetXMarkerValue();
    }

    public double GetYMarkerValue()
    {
      return markerManager.GetYMarkerValue();
    }

    public long GetTMarkerValue()
    {
      return markerManager.GetTMarkerValue();
    }

    public string GetMarkerDescriptionOfMarkerValue()
    {
      return markerManager.GetMarkerDescriptionOfMarkerValue();
    }

    public void UpdateNearestMarkerValue()
    {
      markerManager.UpdateNearestMarkerValue();
    }
    #endregion

    /// <summary>
    /// Virtual method called when the marker was moved
    /// </summary>
    public virtual void MarkerWasMoved()
    {
    }

    /// <summary>
    /// Returns null when there are no value axes. Otherwise it describes the first value axis's
    /// alignment and flip, a single-spectrum layout, the tick axis side and the current tick scale.
    /// </summary>
    public PaintMetadata GetPaintMetadata()
    {
      PaintMetadata paintMetadata = new PaintMetadata();
      if (AcManager.ValueAxes.Count == 0)
        return null;

      AxisControl vControl = AcManager.ValueAxes[0].Control;

      paintMetadata.VControlVertical = vControl.Parent.Layout.Align == Alignment.Vertical;
      paintMetadata.FlipVertical = vControl.Parent.Layout.Flipped;

      paintMetadata.LayoutMode = LayoutMode.SingleSpectrum;
      paintMetadata.TickaxisOnOtherSide = (AbManager.TickAxis.Layout.Position == Position.TopLeft);
      paintMetadata.ResourceManager = ResourceManager;
      paintMetadata.HScale = AbManager.TickAxis.CurrentScale;

      return paintMetadata;
    }

    /// <summary>
    /// Does nothing before the value-axis manager exists; otherwise resets min and max of the first
    /// value axis, passing false.
    /// </summary>
    public void ResetValueScaleIfDynamicScale()
    {
      if(acManager == null)
        return;
      acManager.GetFirstValueAxis().ResetMinAndMax(false);
    }
  }
}
