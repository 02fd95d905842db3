/*
 * Keeps the curves of an FFT or cycle view together with the value axes they are drawn against.
 * Each axis owns an ordered list of curves, and two dictionaries map curve to axis and axis to
 * curves; these must be changed together with the flat curve list. The flat list is rebuilt from
 * the axis order only when the Curves property is read after a change. Adding, removing, hiding or
 * moving a curve updates these structures first, then makes sure one curve stays visible,
 * recolours and shows or hides the axis controls, and notifies the owning manager and view. The
 * class also tracks the synchronization curve id, the selected record (plane), and the band and
 * event settings, and converts all of this to and from AcSettings snapshots and XML.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using qualelia.Data;
using cytaRio.Shared.Gui.Data;
using qualelia.View.Utility;
using qualelia.Client.View;
using qualelia.Utility;
using qualelia.FFT.Managed;
using cytaRio.Shared.Inspectra;
using System.Linq;
using qualelia.Client.Data;
using qualelia.Providers;
using qualelia.Logging;


namespace qualelia.View.FFT
{
   /// <summary>
   /// Axes and curves form a two-level structure: every curve belongs to exactly one axis through
   /// curveToAxis, and every axis in axes has a list in axisToCurves whose order is the drawing and
   /// storage order of its curves.
   /// </summary>
   public class AcManager
   {
      #region fields
      /// <summary>
      /// Owning manager; it supplies the layout manager, the view and its controls, the zone
      /// manager, the marker manager and the colour pool used throughout.
      /// </summary>
      private Manager manager;

      /// <summary>
      /// Set whenever axis membership or order changes. The Curves getter then rebuilds the curves
      /// list in axis order. Code that reads the curves field directly sees the right members but
      /// possibly the old order until the getter has run.
      /// </summary>
      private bool curvesChanged = false;
      /// <summary>
      /// Flat list of all curves. Members are added and removed directly, but its order is only
      /// brought in line with the axes by the Curves getter.
      /// </summary>
      private List<Curve> curves = new List<Curve>();
      /// <summary>
      /// Order of this list defines the order of the flat curve list and of the stored axis
      /// settings.
      /// </summary>
      private List<AxisValue> axes = new List<AxisValue>();
      /// <summary>
      /// Scratch lists refilled on every read of TopLeftAxes and BottomRightAxes; they hold no
      /// state between reads.
      /// </summary>
      private List<Axis> topLeftAxes = new List<Axis>();
      private List<Axis> bottomRightAxes = new List<Axis>();

      /// <summary>
      /// Reverse lookup from a curve to the axis it is plotted on; the indexer throws
      /// KeyNotFoundException for a curve not managed here.
      /// </summary>
      private Dictionary<Curve, AxisValue> curveToAxis = new Dictionary<Curve, AxisValue>();
      /// <summary>
      /// Per-axis curve lists; the first curve is the one the axis falls back to for its colour
      /// when none is visible.
      /// </summary>
      private Dictionary<AxisValue, List<Curve>> axisToCurves = new Dictionary<AxisValue, List<Curve>>();

      /// <summary>
      /// Index of the selected plane, between 0 and PlaneCountSetting - 1; the highest index is the
      /// latest record.
      /// </summary>
      private int selectedRecord;

      /// <summary>
      /// Public field and BandsAndEventsSettings property expose the same object; ApplySettings
      /// replaces it with a clone.
      /// </summary>
      public BandsAndEventsSettings bandsAndEventsSettings;

      /// <summary>
      /// Guid.Empty means no synchronization curve is chosen; GetSynchronizationCurve then falls
      /// back to the first curve.
      /// </summary>
      private Guid synchronizationCurveId = Guid.Empty;

      #endregion

      #region constructor/destructor

      /// <summary>
      /// Starts on the latest record: with PlaneCountSetting 10 the selected record is 9.
      /// </summary>
      public AcManager(Manager manager)
      {
         this.manager = manager;
         selectedRecord = manager.LayoutManager.PlaneCountSetting-1; //latest record
         bandsAndEventsSettings = new BandsAndEventsSettings(manager.View.Mode);
      }

      /// <summary>
      /// Disposes every curve and the channel infos of each axis. An axis control is disposed here
      /// only when the view does not host it and it is not yet disposed; hosted controls are left
      /// to the view.
      /// </summary>
      public void Dispose()
      {
         foreach (Curve curve in curves)
         {
            curve.Dispose();
         }
         foreach (AxisValue axes in axes)
         {
            axes.DisposeChannelInfos();
            if (!manager.GetView().Controls.Contains(axes.Control) && !axes.Control.IsDisposed)
            {
               axes.Control.Dispose();
            }
         }
      }

      #endregion

      #region Properties

      public BandsAndEventsSettings BandsAndEventsSettings => bandsAndEventsSettings;

      /// <summary>
      /// Rebuilds the list lazily by concatenating the curve lists of the axes in axis order.
      /// Example: axes A [c1, c3] and B [c2] give c1, c3, c2. The same list instance is returned
      /// each time.
      /// </summary>
      public List<Curve> Curves
      {
         get
         {
            if (curvesChanged)
            {
               curves.Clear();
               foreach (AxisValue axis in axes)
               {
                  curves.AddRange(axisToCurves[axis]);
               }
               curvesChanged = false;
            }
            return curves;
         }
      }

      public Guid SynchronizationCurveId => synchronizationCurveId;

      /// <summary>
      /// With no id chosen, the first entry of the curves field is used; with an id that matches no
      /// curve, the result is null.
      /// </summary>
      public Curve GetSynchronizationCurve()
      {
         if (synchronizationCurveId == Guid.Empty && curves.Count > 0)
         {
            return curves[0];
         }
         return GetCurveWithCurveId(synchronizationCurveId);
      }

      /// <summary>
      /// Sorts axes by the side the layout manager resolves for their layout position. Axes are
      /// visited from last to first, so both lists end up in reverse axis order, and every axis not
      /// resolved to TopLeft lands in bottomRightAxes.
      /// </summary>
      private void UpdateTopBottomAxes()
      {
         topLeftAxes.Clear();
         bottomRightAxes.Clear();

         LayoutManager lm = manager.LayoutManager;
         for (int i = axes.Count - 1; i >= 0; i--)
         {
            Position vp = lm.GetValuePos(axes[i].Layout.Position);
            if (vp == Position.TopLeft)
            {
               topLeftAxes.Add(axes[i]);
            }
            else
            {
               bottomRightAxes.Add(axes[i]);
            }
         }
      }

      /// <summary>
      /// Recomputed on every read; the returned list is cleared and refilled by the next read of
      /// either side.
      /// </summary>
      public List<Axis> TopLeftAxes
      {
         get
         {
            UpdateTopBottomAxes();
            return topLeftAxes;
         }
      }

      public List<Axis> BottomRightAxes
      {
         get
         {
            UpdateTopBottomAxes();
            return bottomRightAxes;
         }
      }

      /// <summary>
      /// Returns the live internal list, so callers can change axis order without setting
      /// curvesChanged.
      /// </summary>
      public List<AxisValue> ValueAxes => axes;

      /// <summary>
      /// Builds a new list on each call, keeping axis order.
      /// </summary>
      public List<AxisValue> NotHiddenValueAxes
      {
         get
         {
            List<AxisValue> res = new List<AxisValue>();
            foreach (AxisValue axis in axes)
            {
               if (!axis.Hidden)
               {
                  res.Add(axis);
               }
            }
            return res;
         }
      }



      /// <summary>
      /// Compares the axis's raw layout position with the count of the side lists, which are built
      /// from the position resolved by the layout manager.
      /// </summary>
      public bool IsAlone(AxisValue vAxis)
      {
         if (vAxis.Layout.Position == Position.TopLeft)
         {
            return TopLeftAxes.Count == 1;
         }
         else
         {
            return BottomRightAxes.Count == 1;
         }
      }





      /// <summary>
      /// True only when the curve is at index 0 of the axis's curve list; false for an unknown axis
      /// or a curve not on it.
      /// </summary>
      public bool IsFirst(Curve c, AxisValue vAxis)
      {
         return (axisToCurves.ContainsKey(vAxis) && axisToCurves[vAxis] != null && axisToCurves[vAxis].IndexOf(c) == 0);
      }

      /// <summary>
      /// Throws KeyNotFoundException when the curve is not managed here.
      /// </summary>
      public AxisValue GetValueAxis(Curve curve)
      {
         return curveToAxis[curve];
      }







      /// <summary>
      /// Plain setter with no range check and no notification; ChangeSelectedRecord is the checked
      /// path.
      /// </summary>
      public int SelectedRecord
      {
         get { return selectedRecord; }
         set { selectedRecord = value; }
      }

      /// <summary>
      /// A null axis returns the curves field itself, which may still be in the old order if a
      /// rebuild is pending; a non-null axis returns its live curve list.
      /// </summary>
      public List<Curve> GetCurves(AxisValue vAxis)
      {
         if (vAxis == null)
         {
            return curves;
         }
         else
         {
            return axisToCurves[vAxis];
         }
      }

      /// <summary>
      /// Maps each curve of the axis to its position in the rebuilt flat list. With axes A [c1, c3]
      /// and B [c2], axis B gives [2]. CreateSettings stores these as the axis order.
      /// </summary>
      public List<int> GetCurvesIndices(AxisValue vAxis)
      {
         List<Curve> acs = axisToCurves[vAxis];
         List<int> result = new List<int>(acs.Count);
         foreach (Curve ac in acs)
         {
            result.Add(Curves.IndexOf(ac));
         }
         return result;
      }

      public Curve GetFirstCurve()
      {
         return (Curves.Count > 0 ? Curves[0] : null);
      }

      /// <summary>
      /// Appends to the caller's list without removing duplicates: the data id of each curve, its
      /// advance id unless the curve's input mode is Velocity, then whatever each axis adds.
      /// </summary>
      public void GetChannels(List<string> channels)
      {
         foreach (Curve curve in curves)
         {
            channels.Add(curve.DataId);
            if (curve.InputMode != qualelia.FFT.Managed.FFTInputMode.Velocity)
            {
               channels.Add(curve.AdvanceId);
            }
         }
         foreach (AxisValue axis in axes)
         {
            axis.GetChannels(channels);
         }
      }

      /// <summary>
      /// Linear search over the curves field; returns null when no curve carries the id.
      /// </summary>
      public Curve GetCurveWithCurveId(Guid id)
      {
         foreach (Curve curve in curves)
         {
            if (curve.GetCurveId().Equals(id))
            {
               return curve;
            }
         }
         return null;
      }

      /// <summary>
      /// Ids are listed in the order of the curves field.
      /// </summary>
      public List<Guid> GetAllCurveIds()
      {
         List<Guid> curveIds = new List<Guid>();
         foreach (Curve curve in curves)
         {
            curveIds.Add(curve.GetCurveId());
         }
         return curveIds;
      }

      /// <summary>
      /// Works on a settings snapshot rather than live curves. Returns an empty string when no
      /// curve settings carry the synchronization id or when those settings are not FFT settings.
      /// </summary>
      public static string GetAdvanceSignalUnit(AcSettings acSettings, IViewHost3 host)
      {
         // Get my synced curve
         var syncedCurve = acSettings.curveSettingsList.Find(x => x.CurveId == acSettings.SynchronizationCurveId) as FFTCurveSettings;
         return syncedCurve == null ? string.Empty : Curve.GetUnit(syncedCurve.AdvanceId, host);
      }

      /// <summary>
      /// One entry per curve; two curves sharing a colour give the index twice.
      /// </summary>
      private List<int> UsedColorIndices
      {
         get
         {
            List<int> usedColors = new List<int>();
            foreach (Curve curve in curves)
            {
               usedColors.Add(curve.ColorIndex);
            }
            return usedColors;
         }
      }

      /// <summary>
      /// Returns the lowest pool index no curve uses. With a pool of 8 and used indices 0, 1, 3 the
      /// result is 2. When every index is taken it returns 0, so colours then repeat.
      /// </summary>
      public int UnusedColorIndex()
      {
         List<int> usedColorIndices = UsedColorIndices;
         Color[] colorPool = manager.Res.colorPool;
         for (int i = 0; i < colorPool.Length; i++)
         {
            if (!usedColorIndices.Contains(i))
            {
               return i;
            }
         }
         return 0;

      }

      /// <summary>
      /// Assigns colours cyclically in flat-list order: with 4 pool colours and 6 curves the
      /// indices are 0, 1, 2, 3, 0, 1. Each axis then takes its first curve's colour, which needs
      /// every axis to hold at least one curve.
      /// </summary>
      public void AutoColor()
      {
         Color[] col = manager.Res.colorPool;
         for (int i = 0; i < Curves.Count; i++)
         {
            Curves[i].ColorIndex = i % col.Length;
         }
         foreach (AxisValue axisValue in axes)
         {
            axisValue.ColorIndex = axisToCurves[axisValue][0].ColorIndex;
         }
      }

      #endregion

      #region AddRemoveClearCurves

      /// <summary>
      /// Recomputes each axis's layout position from its preferred position through the layout
      /// manager.
      /// </summary>
      public void UpdatePositions()
      {
         foreach (Axis axis in axes)
         {
            axis.Layout.Position = manager.LayoutManager.GetValuePos(axis.PrefPos);
         }
      }



      /// <summary>
      /// Adds a curve on its own new axis. Registry defaults are always loaded first. With an
      /// inspectra id, server settings are requested that reuse the default's colour, styles,
      /// visibility and curve id; if the server gives nothing, fresh registry defaults with a new
      /// id are used instead.
      /// </summary>
      private Curve AddCurve(string dataId, string advanceId, string inspectraId)
      {
         int colorIndex = UnusedColorIndex();
         CurveSettings cs;

         if (manager.View.Mode == FFTView.ViewMode.FFT)
         {
            cs = FFTCurveSettings.LoadFromRegistry(manager.MainInputMode, colorIndex, dataId, advanceId, false, Guid.NewGuid());
         }
         else
         {
            cs = CycleCurveSettings.LoadFromRegistry(colorIndex, dataId, false, Guid.NewGuid());
         }

         CurveSettings csInsp = null;
         if (!string.IsNullOrEmpty(inspectraId))
         {
            if (manager.View.Mode == FFTView.ViewMode.FFT)
            {
               csInsp = FFTCurveSettings.LoadFromServer(
                  manager.View.ViewHost3, manager.ZoneManager.GetColorOfBand, dataId, inspectraId,
                  InspectraAnalogSignalFunction.NO_BAND_CURVE, 
                  cs.ColorIndex, cs.CurveStyle,
                  cs.FillStyle, cs.ImproveVisibilityOfCurvesIfNoFill,
                  cs.Hidden, cs.CurveId, new List<ViewBandMetadata>(), cs.BandFunctionDifferenceConfig);

               if (csInsp == null)
               {
                  csInsp = FFTCurveSettings.LoadFromRegistry(manager.MainInputMode, colorIndex, dataId, advanceId, false, Guid.NewGuid());
               }
            }
            else
            {
               csInsp = CycleCurveSettings.LoadFromServer(
                  manager.View.ViewHost3, manager.View.GetColorOfBand, dataId, inspectraId,
                  InspectraAnalogSignalFunction.NO_BAND_CURVE, cs.ColorIndex, cs.CurveStyle, cs.FillStyle,
                  cs.ImproveVisibilityOfCurvesIfNoFill, cs.Hidden, cs.CurveId,
                  new List<ViewBandMetadata>(), cs.BandFunctionDifferenceConfig);
               if (csInsp == null)
               {
                  csInsp = CycleCurveSettings.LoadFromRegistry(colorIndex, dataId, false, Guid.NewGuid());
               }
            }
         }
         

         // csInsp is null only when no inspectra id was given, so the registry defaults are used
         // exactly in that case.
         Curve c = new Curve(manager, csInsp ?? cs, true);
         curves.Add(c);
         AxisValue axis = CreateAxis(colorIndex);
         // The new axis starts hidden and outside the view's controls; the colour and visibility
         // pass below shows it once it has a visible curve.
         axis.Hidden = true;
         axes.Add(axis);
         curveToAxis.Add(c, axis);
         axisToCurves.Add(axis, new List<Curve>() { c });
         MakeSureOneCurveIsNotHidden();
         CorrectColorIndicesAndVisibilityOfValuesAxes();
         manager.OnCurveAdded(true, false);
         manager.View.ResetLeftWidth();

         // Band zones and band sync are done only for inspectra curves, after the curve is
         // registered, so the zone manager sees it.
         if (csInsp != null && !string.IsNullOrEmpty(inspectraId))
         {
            manager.ZoneManager.UpdateBandZones(true, c.IsTeach);
            CurveSettings.SyncBandsWithServer(csInsp, manager.View);
            HideBandsInCaseOfTeach(c);
         }

         return c;
      }

      /// <summary>
      /// Adds a curve to an existing axis; a null axis falls back to the private overload, which
      /// creates a new axis. The colour index is taken before the curve is added, so it is the
      /// lowest index not yet in use.
      /// </summary>
      public Curve AddCurve(string dataId, string advanceId, string inspectraId, bool hidden, AxisValue vAxis)
      {
         if (vAxis == null)
         {
            return AddCurve(dataId, advanceId, inspectraId);
         }

         CurveSettings cs;
         if (String.IsNullOrEmpty(inspectraId))
         {
            if (manager.View.Mode == FFTView.ViewMode.FFT)
            {
               cs = FFTCurveSettings.LoadFromRegistry(manager.MainInputMode, UnusedColorIndex(), dataId, advanceId, hidden, Guid.NewGuid());
            }
            else
            {
               cs = CycleCurveSettings.LoadFromRegistry(UnusedColorIndex(), dataId, hidden, Guid.NewGuid());
            }
         }
         else
         {
            if (manager.View.Mode == FFTView.ViewMode.FFT)
            {
               cs = FFTCurveSettings.LoadFromServer(
                  manager.View.ViewHost3, manager.ZoneManager.GetColorOfBand, dataId, inspectraId,
                  InspectraAnalogSignalFunction.NO_BAND_CURVE, UnusedColorIndex(), CurveStyle.Curve,
                  FillStyle.None, false, hidden, Guid.NewGuid(),
                  new List<ViewBandMetadata>(), new DifferenceConfig());
            }
            else
            {
               cs = CycleCurveSettings.LoadFromServer(
                  manager.View.ViewHost3, manager.View.GetColorOfBand, dataId, inspectraId,
                  InspectraAnalogSignalFunction.NO_BAND_CURVE, UnusedColorIndex(), CurveStyle.Curve,
                  FillStyle.None, false, hidden, Guid.NewGuid(), new List<ViewBandMetadata>(),
                  new DifferenceConfig());
            }
         }

         // Covers a server load that returned null: registry defaults with a new curve id are
         // used.
         if (cs == null)
         {
            if (manager.View.Mode == FFTView.ViewMode.FFT)
            {
               cs = FFTCurveSettings.LoadFromRegistry(manager.MainInputMode, UnusedColorIndex(), dataId, advanceId, hidden, Guid.NewGuid());
            }
            else
            {
               cs = CycleCurveSettings.LoadFromRegistry(UnusedColorIndex(), dataId, hidden, Guid.NewGuid());
            }
         }

         Curve c = new Curve(manager, cs, true);
         curves.Add(c);
         curveToAxis.Add(c, vAxis);
         axisToCurves[vAxis].Add(c);
         // The curve was appended to the flat list but placed in axis order, so the flat list must
         // be rebuilt.
         curvesChanged = true;
         manager.OnCurveAdded(false, false);
         MakeSureOneCurveIsNotHidden();
         manager.View.ResetLeftWidth();
         CorrectColorIndicesAndVisibilityOfValuesAxes();
         if (!string.IsNullOrEmpty(inspectraId))
         {
            manager.ZoneManager.UpdateBandZones(true, c.IsTeach);
            CurveSettings.SyncBandsWithServer(cs, manager.View);
            HideBandsInCaseOfTeach(c);
         }
         return c;
      }

      /// <summary>
      /// For a teach curve every band is switched off in its settings metadata; other curves are
      /// left as they are.
      /// </summary>
      private void HideBandsInCaseOfTeach(Curve c)
      {
         if (c.IsTeach)
         {
            foreach (var bm in c.Settings.BandMetadata)
            {
               bm.ShowBand = false;
            }
         }
      }

      /// <summary>
      /// With an offline host the curve is not removed here; only the offline input service is
      /// asked to drop the input, and the curve goes away when the view reapplies its server
      /// values. Otherwise the curve is removed at once.
      /// </summary>
      public void Remove(Curve curve)
      {
         if (manager.View.OfflineHost)
         {  
            // remove from the main ui = same functionality here:
            // - remove curve to the measurement specification dialog (same name, different dialog)
            // - update browse data source of the panel designers and save
            // - update the bands? (this is not required, because the server gets the info after the measspec dialog is completed)
            if (manager.View.ViewHost3.GetService(typeof(IOfflineInputs)) is IOfflineInputs inspectraServices)
            {
               inspectraServices.RemoveInput(curve.InspectraId);
            }
            // IMPORTANT: Curve is removed in View SetControlValuesFromServers when called from qualelia Client
         }
         else
         {
            RemoveInternal(curve);
         }
      }

      /// <summary>
      /// Ignores null. Removing the last curve of an axis hands over to Remove(AxisValue), which
      /// also removes the axis control and sends the notifications; otherwise only the curve's own
      /// entries are dropped.
      /// </summary>
      private void RemoveInternal(Curve curve)
      {
         if (curve == null)
         {
            return;
         }
         // Dictionary indexers: a curve not managed here throws KeyNotFoundException before
         // anything has changed.
         AxisValue curveAxis = curveToAxis[curve];
         List<Curve> axesCurves = axisToCurves[curveAxis];
         curve.Dispose();
         curves.Remove(curve);
         axesCurves.Remove(curve);
         if (axesCurves.Count == 0)
         {
            Remove(curveAxis);
         }
         else
         {
            curvesChanged = true;
            curveToAxis.Remove(curve);
            MakeSureOneCurveIsNotHidden();
            manager.OnCurveRemoved(true, false);
            manager.View.ResetLeftWidth();
         }
         // Runs on both branches, so axis colours and band zones reflect the new curve set.
         CorrectColorIndicesAndVisibilityOfValuesAxes();
         manager.ZoneManager.UpdateBandZones(true);
      }

      /// <summary>
      /// Removes an axis with all its curves. Ignores null and throws KeyNotFoundException for an
      /// unknown axis.
      /// </summary>
      public void Remove(AxisValue vAxis)
      {
         if (vAxis == null)
         {
            return;
         }
         List<Curve> axesCurves = axisToCurves[vAxis];
        
         // Disposing the curves is wrapped in Begin/EndRemoveReferences on the provider, so their
         // channel references are released as one batch.
         manager.View.Provider.BeginRemoveReferences();
         
         foreach (Curve c in axesCurves)
         {
            c.Dispose();
            curves.Remove(c);
         }
         manager.View.Provider.EndRemoveReferences();

         axes.Remove(vAxis);
         axisToCurves.Remove(vAxis);
         // The flat list lost a block of curves, so the next Curves read rebuilds it.
         curvesChanged = true;
         foreach (Curve c in axesCurves)
         {
            curveToAxis.Remove(c);
         }
         // The control is removed from the view only when it is hosted there, and is disposed in
         // both cases.
         if (manager.View.Controls.Contains(vAxis.Control))
         {
            manager.View.Controls.Remove(vAxis.Control);
         }
         vAxis.Control.Dispose();
         MakeSureOneCurveIsNotHidden();
         manager.OnCurveRemoved(true, false);
         manager.View.ResetLeftWidth();
         CorrectColorIndicesAndVisibilityOfValuesAxes();
         manager.ZoneManager.UpdateBandZones(true);
     }

      ///<summary>delete all curves and axes</summary>
      public void Clear()
      {
         foreach (Curve curve in curves)
         {
            curve.Dispose();
         }
         foreach (AxisValue axes in axes)
         {
            if (manager.View.Controls.Contains(axes.Control))
            {
               manager.View.Controls.Remove(axes.Control);
            }
            axes.Control.Dispose();
         }
         axes.Clear();
         curves.Clear();
         topLeftAxes.Clear();
         bottomRightAxes.Clear();
         curveToAxis.Clear();
         axisToCurves.Clear();
         curvesChanged = false;
         manager.OnCurveRemoved(true, false);
         manager.View.ClearLeftWidth();
         manager.ZoneManager.UpdateBandZones(false);
      }

      #endregion

      #region Update

      ///<summary>clear curve dependent parameters</summary>
      public void ClearPaintHistory()
      {
         foreach (Curve curve in curves)
         {
            curve.ClearPaintData();
         }
      }

      /// <summary>
      /// When at least one curve exists and all are hidden, the first hidden curve in flat-list
      /// order is shown again. Reading Curves here also applies any pending reorder.
      /// </summary>
      public void MakeSureOneCurveIsNotHidden()
      {
         if (Curves.Count == 0)
            return;
         List<Curve> nonHiddenCurves = Curves.FindAll(
            delegate (Curve cu)
            {
               return (!cu.Hidden);
            });
         if (nonHiddenCurves.Count == 0)
         {
            List<Curve> hiddenCurves = Curves.FindAll(
               delegate (Curve cu)
               {
                  return cu.Hidden;
               });
            if (hiddenCurves.Count > 0)
            {
               HideOrVisualizeCurve(hiddenCurves[0]);
            }
         }
      }


      #region curve Visibility

      ///<summary>invert visibility of a curve</summary>
      public void HideOrVisualizeCurve(Curve c)
      {
         if (!curves.Contains(c))
            return;

         // Works on a settings copy, changing only Hidden and applying it without other actions.
         CurveSettings cs = c.CreateSettings();
         if (c.Hidden || Curves.Count > 1)
         {
            cs.Hidden = !cs.Hidden;
            c.ApplySettings(cs, new SettingsActions(false, false), false);
            // apply visibility of axis
            AxisValue vAxis = curveToAxis[c];
            List<Curve> axesCurves = axisToCurves[vAxis];
            List<Curve> fullCurvesHidden = axesCurves.FindAll(delegate (Curve cu) { return !cu.Hidden; });

            // if all curves are hidden, hide last not hidden
            List<Curve> allCurvesHidden = Curves.FindAll(delegate (Curve cu) { return !cu.Hidden; });
            if (allCurvesHidden.Count == 0)
            {
               // The curve just toggled is excluded so the recursion cannot undo the change
               // itself.
               List<Curve> allCurvesNotHidden = Curves.FindAll(delegate (Curve cu) { return cu.Hidden && cu != c; });
               if (allCurvesNotHidden.Count > 0)
               {
                  HideOrVisualizeCurve(allCurvesNotHidden[0]);
               }
            }

            // Axis visibility and colour follow the first visible curve, so they are recomputed
            // after any visibility change.
            CorrectColorIndicesAndVisibilityOfValuesAxes();

            if (c.Hidden)
            {
               manager.OnCurveRemoved(true, true); // to synchronize markers
            }
            else
            {
               manager.OnCurveAdded(true, true); // to synchronize markers
            }
            manager.View.ResetLeftWidth();
         }
      }

      /// <summary>
      /// Takes the axis control out of the view, if hosted there, and marks the axis hidden.
      /// </summary>
      private void AssureAxisControlIsHidden(AxisValue axisValue)
      {
         if (manager.View.Controls.Contains(axisValue.Control))
         {
            manager.View.Controls.Remove(axisValue.Control);
         }
         axisValue.Hidden = true;
      }

      /// <summary>
      /// Adds the axis control to the view, if not there yet, and marks the axis visible.
      /// </summary>
      private void AssureAxisControlIsNotHidden(AxisValue axisValue)
      {
         if (!manager.View.Controls.Contains(axisValue.Control))
         {
            manager.View.Controls.Add(axisValue.Control);
         }
         axisValue.Hidden = false;
      }


      ///<summary>hide all curves except this one (used for ctrl-click)</summary>
      public void VisualizeOnly(Curve c)
      {
         if (!curves.Contains(c))
            return;
         if (c.Hidden)
         {
            HideOrVisualizeCurve(c);
         }
         List<Curve> visibleCurves = curves.FindAll(delegate (Curve cu)
         {
            return ((!cu.Hidden) && cu != c);
         });
         foreach (Curve curve in visibleCurves)
         {
            HideOrVisualizeCurve(curve);
         }
      }

      #endregion

      #region Update to Offline settings
      /// <summary>
      /// After clearing paint data the selected record may point to a plane without data, so it is
      /// pulled into range.
      /// </summary>
      public void ResetPaintData()
      {
         foreach (Curve curve in curves)
         {
            curve.ClearPaintData();
         }
         CheckSelectedRecord();
      }

      // this method does not take care of the redrawing of curves and bands to make sure
      // that all redrawing happens at once
      internal void UpdateOfflineInspectraInputs(int nrInputs)
      {
         if (nrInputs < Curves.Count)
         {
            for (int i = curves.Count - 1; i >= nrInputs; i--)
            {
               RemoveInternal(curves[i]);
            }
         }
         else
         {
            CheckInspectraIds();

            bool shiftPressed = Control.ModifierKeys == Keys.Shift;
            // Example: two curves on two axes, Shift held and nrInputs 4; both new curves go onto
            // axes[1]. Without Shift vAxis stays null, so every new curve gets its own axis.
            var vAxis = shiftPressed && (curves.Count - 1 >= 0 && curves.Count - 1 < axes.Count) ? axes[curves.Count - 1] : null;

            for (int i = curves.Count; i < nrInputs; i++)
            {
               // The inspectra id is built from the module index i, and the data id is looked up
               // from it through the view.
               var id = CreateInspectraId(i);
               string dataId = manager.View.RetrieveInfoFromInspectraId(id, out var unused);
               AddCurve(dataId, string.Empty, id, false, vAxis);
               if (shiftPressed)
               {
                  // If vAxis was null, AddCurve just created a new axis at the end of the list, so
                  // later curves join that one.
                  vAxis = axes[axes.Count - 1];
               }
            }
         }
      }

      /// <summary>
      /// Position i in the flat list is tied to module i. A curve whose inspectra id differs gets
      /// the id for its position through a settings copy.
      /// </summary>
      private void CheckInspectraIds()
      {
         for (int i = 0; i < Curves.Count; i++)
         {
            if (Curves[i].InspectraId != CreateInspectraId(i))
            {
               CurveSettings cs = Curves[i].CreateSettings();
               cs.InspectraId = CreateInspectraId(i);
               Curves[i].ApplySettings(cs, new SettingsActions(false, false), false);
            }
         }
      }

      /// <summary>
      /// Delegates to PdaId, so ids created here match those used elsewhere for the same module
      /// number.
      /// </summary>
      private string CreateInspectraId(int moduleNr)
      {
         return PdaId.CreateInspectraId(moduleNr);
      }

      #endregion

      #endregion

      #region Swaps curves

      /// <summary>
      /// Moves a dragged curve. A null end curve means insert at the end; an equal end curve moves
      /// nothing but still runs the notifications. shouldBeRedrawn collects graph managers from
      /// DoLayout so the view can invalidate them together.
      /// </summary>
      public void Swap(Curve startCurve, Curve endCurve, bool moveInFront)
      {
         if (startCurve == null)
            return;
         AxisValue startAxis = curveToAxis[startCurve];
         List<Curve> axesCurvesStart = axisToCurves[startAxis];

         HashSet<IGraphManager> shouldBeRedrawn = new HashSet<IGraphManager>();

         if (endCurve == null)
         {
            // insert as last (maybe on a new axis)
            if (axesCurvesStart.Count > 1)
            {
               // make as seperate axis   
               if (axesCurvesStart.IndexOf(startCurve) == 0)
               {
                  startAxis.ColorIndex = axesCurvesStart[1].ColorIndex;
                  startAxis.Control.Invalidate();
               }
               axesCurvesStart.Remove(startCurve);
               AxisValue newAxis = CreateAxis(startCurve.ColorIndex);
               axes.Add(newAxis);

               curveToAxis[startCurve] = newAxis;
               axisToCurves.Add(newAxis, new List<Curve>() { startCurve });
               curvesChanged = true;
               manager.LayoutManager.DoLayout(shouldBeRedrawn);
               manager.View.Controls.Add(newAxis.Control);
            }
            else
            {
               // A curve alone on its axis keeps the axis, which is moved to the end of the axis
               // list.
               axes.Remove(startAxis);
               axes.Add(startAxis);
               curvesChanged = true;
               manager.LayoutManager.DoLayout(shouldBeRedrawn);
            }
         }
         else if (startCurve != endCurve)
         {
            AxisValue endAxis = curveToAxis[endCurve];
            List<Curve> axesCurvesEnd = axisToCurves[endAxis];

            // Both indices are taken before any removal. For the same axis, removing the start
            // curve shifts the target left when the start was before it. Example: [a, b, c, d],
            // start a (0), end c (2); after removal [b, c, d] and indexEnd becomes 1, so in front
            // gives [b, a, c, d] and behind gives [b, c, a, d].
            int indexStart = axesCurvesStart.IndexOf(startCurve);
            int indexEnd = axesCurvesEnd.IndexOf(endCurve);
            if (startAxis.Equals(endAxis))
            {
               // (re)place in the same axis
               axesCurvesEnd.Remove(startCurve);
               if (indexStart < indexEnd)
               {
                  indexEnd--;
               }
               if (moveInFront)
               {
                  axesCurvesEnd.Insert(indexEnd, startCurve);
               }
               else
               {
                  if (indexEnd == axesCurvesEnd.Count - 1)
                  {
                     axesCurvesEnd.Add(startCurve);
                  }
                  else
                  {
                     axesCurvesEnd.Insert(indexEnd + 1, startCurve);
                  }

               }
               curvesChanged = true;
            }
            else
            {
               // Moving to another axis: the end index belongs to a different list, so removing
               // from the start list does not shift it.
               curveToAxis[startCurve] = endAxis;
               axesCurvesStart.Remove(startCurve);
               if (moveInFront)
               {
                  axesCurvesEnd.Insert(indexEnd, startCurve);
               }
               else
               {
                  if (indexEnd == axesCurvesEnd.Count - 1)
                  {
                     axesCurvesEnd.Add(startCurve);
                  }
                  else
                  {
                     axesCurvesEnd.Insert(indexEnd + 1, startCurve);
                  }
               }
               // An emptied start axis is dropped through Remove(AxisValue). The moved curve is no
               // longer in its list, so only the axis and its control go and no curve is disposed.
               if (axesCurvesStart.Count == 0)
               {
                  Remove(startAxis);
               }
               else
               {
                  curvesChanged = true;
               }
            }
         }
         manager.View.Invalidate(shouldBeRedrawn);
         manager.OnCurveChange(false, false); // to synchronize markers
         CorrectColorIndicesAndVisibilityOfValuesAxes();
         manager.LayoutManager.GetFirstNotHiddenAxisValue();
      }

      ///<summary>
      ///for an axis all curves must have same color index;
      ///if not it means that the not first curve has received color index of first ffrom axis to be hidden
      ///</summary>
      private void CorrectColorIndicesAndVisibilityOfValuesAxes()
      {
         foreach (AxisValue axis in ValueAxes)
         {
            bool isDirty = false;
            List<Curve> curvesForAxis = axisToCurves[axis];
            if (curvesForAxis.Count > 0)
            {
               bool shouldBeVisible = false;
               bool showOnlySyncCurveWhenCursoringIsActive = manager.LayoutManager.LayoutMode == LayoutMode.Contour;
               foreach (Curve c in curvesForAxis)
               {
                  if (!c.Hidden && (!showOnlySyncCurveWhenCursoringIsActive || GetSynchronizationCurve() == c))
                  {
                     shouldBeVisible = true;
                     if (axis.ColorIndex != c.ColorIndex)
                     {
                        axis.ColorIndex = c.ColorIndex;
                        isDirty = true;
                     }
                     AssureAxisControlIsNotHidden(axis);
                     break;
                  }
               }
               if (!shouldBeVisible)
               {
                  if (axis.ColorIndex != curvesForAxis[0].ColorIndex)
                  {
                     axis.ColorIndex = curvesForAxis[0].ColorIndex;
                     isDirty = true;
                  }
                  AssureAxisControlIsHidden(axis);
               }
            }
            else
            {
               AssureAxisControlIsHidden(axis);
            }
            if (isDirty)
            {
               axis.Control.Invalidate();
            }

         }
      }
      #endregion

      #region applying Settings

      ///<summary>make storable structure</summary>
      public AcSettings CreateSettings()
      {
         AcSettings acSettings = new AcSettings(manager.View.Mode);
         acSettings.order = new List<int>[ValueAxes.Count];
         foreach (Curve curve in Curves)
         {
            acSettings.curveSettingsList.Add(curve.CreateSettings());
         }
         int i = 0;
         foreach (AxisValue axis in ValueAxes)
         {
            acSettings.axisSettingsList.Add(axis.CreateSettings());
            acSettings.order[i++] = GetCurvesIndices(axis);
         }
         acSettings.SynchronizationCurveId = synchronizationCurveId;
         acSettings.bandsAndEventsSettings = bandsAndEventsSettings.Clone();

         return acSettings;
      }

      /// <summary>
      /// Keeps the id when it matches a curve; otherwise it moves to the first curve, or to
      /// Guid.Empty when there are none. Paint data is reset only when the id actually changed.
      /// </summary>
      public void UpdateSynchronizationCurve()
      {
         var syncCurveId = synchronizationCurveId;
         Curve syncCurve = GetCurveWithCurveId(synchronizationCurveId);
         if (syncCurve == null)
         {
            syncCurve = GetFirstCurve();
            if (syncCurve != null)
            {
               synchronizationCurveId = syncCurve.GetCurveId();
            }
            else
            {
               synchronizationCurveId = Guid.Empty;
            }
         }

         if (synchronizationCurveId != syncCurveId)
         {
            ResetPaintData();
         }
      }

      /// <summary>
      /// The parameter shadows the field. The id is kept only when some given settings carry it;
      /// otherwise the first settings' id is used, or Guid.Empty for an empty list. A change resets
      /// paint data and sets clearAllDataOffline.
      /// </summary>
      public void ApplySynchronizationCurve(Guid synchronizationCurveId, List<CurveSettings> curveSettings, SettingsActions actions)
      {

         var sc1 = this.synchronizationCurveId;
         this.synchronizationCurveId = Guid.Empty;
         foreach (CurveSettings curveSetting in curveSettings)
         {
            if (curveSetting.CurveId == synchronizationCurveId)
            {
               this.synchronizationCurveId = synchronizationCurveId;
            }
         }

         if (this.synchronizationCurveId == Guid.Empty && curveSettings.Count > 0)
         {
            this.synchronizationCurveId = curveSettings[0].CurveId;
         }

         if (this.synchronizationCurveId != sc1)
         {
            ResetPaintData();
            actions.clearAllDataOffline = true;
         }
      }

      ///<summary>apply storable settings</summary>
      public void ApplySettings(AcSettings settings, SettingsActions actions, ManagerUpdatedObject managerUpdatedObject = null, bool checkPlanecount = true)
      {
         try
         {

            CurveSettings synchronizedCurve = settings.curveSettingsList
               .Find(x => x.CurveId == settings.SynchronizationCurveId);
            // The synchronization curve gets its settings first, before the other curves.
            if (synchronizedCurve != null)
            {
               Curves[settings.curveSettingsList.IndexOf(synchronizedCurve)].ApplySettings(synchronizedCurve.Clone(), actions, false);  // Important to Clone because additional Settings("Curvesettings" are stored for the "rest of the Curves")
            }

            for (int i = 0; i < settings.curveSettingsList.Count; i++)
            {
               var cs = settings.curveSettingsList[i];
               if (cs != synchronizedCurve)
               {
                  Curves[i].ApplySettings(cs.Clone(), actions, false);  // Important to Clone because additional Settings("Curvesettings" are stored for the "rest of the Curves")
               }
            }
            for (int i = 0; i < settings.axisSettingsList.Count; i++)
            {
               ValueAxes[i].ApplySettings(settings.axisSettingsList[i], actions, false);
            }

            bandsAndEventsSettings = settings.bandsAndEventsSettings.Clone();

            // Feeds the largest value count of the snapshot to the layout: ResData of FFT settings
            // or ValueLength of cycle settings. The foreach casts throw for settings of the other
            // mode.
            if (checkPlanecount)
            {
               int numberOfValues = 0;
               if (manager.View.Mode == FFTView.ViewMode.FFT)
               {
                  foreach (FFTCurveSettings fftSettings in settings.curveSettingsList)
                  {
                     numberOfValues = Math.Max(fftSettings.CalcSettings.ResData, numberOfValues);
                  }

                  manager.LayoutManager.TakeMaxNumberOfSamplesIntoAccount_FFT(numberOfValues);
               }
               else
               {
                  foreach (CycleCurveSettings cycleSettings in settings.curveSettingsList)
                  {
                     numberOfValues = Math.Max(cycleSettings.ValueLength, numberOfValues);
                  }

                  manager.LayoutManager.TakeMaxNumberOfValuesIntoAccount_Cycle(numberOfValues);
               }
            }

            // Marks both managers as updated for the caller's bookkeeping.
            if (managerUpdatedObject != null)
            {
               managerUpdatedObject.AcManager = true;
               managerUpdatedObject.AbManager = true;
            }

            manager.ZoneManager.UpdateBandZones(false);

            // The snapshot's id is applied, then UpdateSynchronizationCurve may replace it with
            // the first curve; the final result is compared with the id held before.
            Guid oldSyncCurveId = synchronizationCurveId;
            synchronizationCurveId = settings.SynchronizationCurveId;
            CorrectColorIndicesAndVisibilityOfValuesAxes();
            UpdateSynchronizationCurve();

            // On a change of synchronization curve with FFT settings, a marker snapshot is checked
            // against the new curve's input mode and applied when the check passes. A full clear,
            // layout and invalidate are requested in either mode.
            if (oldSyncCurveId != synchronizationCurveId)
            {
               var fs = settings.curveSettingsList.Find(x => x.CurveId == synchronizationCurveId) as FFTCurveSettings;
               if (fs != null)
               {
                  var curveMarker = manager.MarkerManager.CreateSettings();
                  if (MarkerManager.CheckMarkerOrderUnits(fs, fs.CalcSettings.InputMode, curveMarker))
                  {
                     manager.MarkerManager.ApplySettings(curveMarker, actions, managerUpdatedObject);
                  }
               }
               actions.clearAllData = true;
               actions.FullLayout = true;
               actions.InvalidateAll = true;
            }

         }
         catch (Exception ex)
         {
            qualeliaLogger.DebugFormat(ex.StackTrace);
         }
      }

      /// <summary>
      /// Builds a full settings snapshot just to read the maximum.
      /// </summary>
      public int GetMaxNumberOfSamples_FFT()
      {
         return GetMaxNumberOfSamples_FFT(CreateSettings());
      }

      /// <summary>
      /// Largest ResData over all curve settings; 0 for an empty list. Each entry is cast to FFT
      /// settings.
      /// </summary>
      public static int GetMaxNumberOfSamples_FFT(AcSettings acSettings)
      {
         int numberOfValues = 0;

         for (int i = 0; i < acSettings.curveSettingsList.Count; i++)
         {
            numberOfValues = Math.Max((acSettings.curveSettingsList[i] as FFTCurveSettings).CalcSettings.ResData, numberOfValues);
         }

         return numberOfValues;
      }

      /// <summary>
      /// Builds a full settings snapshot just to read the maximum.
      /// </summary>
      public int GetMaxNumberOfValues_Cycle()
      {
         return GetMaxNumberOfValues_Cycle(CreateSettings());
      }

      /// <summary>
      /// Largest ValueLength over all curve settings; 0 for an empty list.
      /// </summary>
      public static int GetMaxNumberOfValues_Cycle(AcSettings acSettings)
      {
         int numberOfValues = 0;

         for (int i = 0; i < acSettings.curveSettingsList.Count; i++)
         {
            numberOfValues = Math.Max(acSettings.curveSettingsList[i].ValueLength, numberOfValues);
         }

         return numberOfValues;
      }

      /// <summary>
      /// True as soon as any settings carry a non-empty inspectra id.
      /// </summary>
      public static bool InspectraIsPresent(List<CurveSettings> curveSettings)
      {
         foreach (var curveSetting in curveSettings)
         {
            if (!String.IsNullOrEmpty(curveSetting.InspectraId))
            {
               return true;
            }
         }

         return false;
      }
      #endregion

      #region registry

      /// <summary>
      /// True only when the curve's "component" element reads 2; the caller then asks for a decibel
      /// scale on the axis.
      /// </summary>
      private bool DecibelIsWanted(XmlNode curveNode)
      {
         int mem = XmlHelper.LoadElementInt(curveNode, "component");
         if (mem == 2)
         {
            return true;
         }
         return false;
      }

      /// <summary>
      /// Reads AcPair nodes under "AcManager", each holding one axis and its curves, and appends
      /// them to what the manager already holds. Old input-mode data under "General" switches curve
      /// loading to the old reader. Channels are then bound, axis controls added to the view, the
      /// record, synchronization id and band settings read, and a snapshot returned.
      /// </summary>
      public AcSettings LoadFromXml(XmlNode node, GeneralSettings gs)
      {
         curvesChanged = true;
         XmlNode genNode = node["General"];
         bool oldVersionHasBeenLoaded = false;
         bool oldInputMode = false;
         bool oldVelocity = false;
         if (genNode != null && GeneralSettings.LoadOldInputModeFromXml(genNode, out oldInputMode, out oldVelocity))
         {
            oldVersionHasBeenLoaded = true;
         }
         node = node["AcManager"];
         foreach (XmlNode subnode in node.SelectNodes("child::AcPair"))
         {
            List<Curve> axisCurves = new List<Curve>();
            XmlNodeList curveNodes = subnode.SelectNodes("child::Curve");

            foreach (XmlNode curveNode in curveNodes)
            {
               if (oldVersionHasBeenLoaded)
               {
                  axisCurves.Add(Curve.LoadOldFromXml(manager, curveNode, oldVelocity, oldInputMode));
               }
               else
               {
                  axisCurves.Add(Curve.LoadFromXml(manager, curveNode));
               }
            }
            AxisValue axisValue = AxisValue.LoadFromXml(subnode, manager);
            if (curveNodes.Count > 0 && DecibelIsWanted(curveNodes[0]))
            {
               axisValue.CreateSettings().scaleType = ScaleType.DecibelAmpl;
            }
            if (axisCurves.Count > 0)
            {
               // An axis starts with its first curve's colour; axes without curves keep the colour
               // from XML.
               axisValue.ColorIndex = axisCurves[0].ColorIndex;
            }
            axes.Add(axisValue);
            foreach (Curve curve in axisCurves)
            {
               curveToAxis.Add(curve, axisValue);
            }
            curves.AddRange(axisCurves);
            axisToCurves.Add(axisValue, axisCurves);
         }

         List<string> dataIds = new List<string>();
         List<string> advanceIds = new List<string>();
         List<string> inspectraIds = new List<string>();
         foreach (Curve c in curves)
         {
            dataIds.Add(c.DataId);
            advanceIds.Add(c.AdvanceId);
            inspectraIds.Add(c.InspectraId);
         }

         IChannelInfo2[] cil = null;
         // Channels come back in request order and are bound by index; the loop stops at the
         // shorter of the two lengths.
         manager.View.Provider.AddReferencesEx(dataIds.ToArray(), out cil);
         for (int i = 0; i < dataIds.Count && i < cil.Length; i++)
         {
            curves[i].DataChannel = cil[i];
         }

         // inspectra channels can hang on the clientprovider: in case of agent 5
         if (!manager.View.OfflineHost)
         {
            cil = null;
            manager.View.Provider.AddReferencesEx(inspectraIds.ToArray(), out cil);
            for (int i = 0; i < inspectraIds.Count && i < cil.Length; i++)
            {
               curves[i].InspectraChannel = cil[i];
            }
         }
         else
         {
            for (int i = 0; i < inspectraIds.Count ; i++)
            {
               curves[i].InspectraId = inspectraIds[i];
            }
         }

         // Advance channels are referenced only when the main input mode is not Velocity.
         if (manager.MainInputMode != qualelia.FFT.Managed.FFTInputMode.Velocity)
         {
            manager.View.Provider.AddReferencesEx(advanceIds.ToArray(), out cil);
            for (int i = 0; i < advanceIds.Count && i < cil.Length; i++)
            {
               curves[i].AdvanceChannel = cil[i];
            }
         }

         foreach (AxisValue axis in axes)
         {
            manager.View.Controls.Add(axis.Control);
         }
         selectedRecord = XmlHelper.LoadElementInt(node, "selectedRecord");
         // When the element is empty, the id is taken from the Markers node's curveIdForCursoring.
         // A value that does not parse leaves Guid.Empty.
         string mem = XmlHelper.LoadElementString(node, "synchronizationCurveId", string.Empty);
         if (String.IsNullOrEmpty(mem))
         {
            XmlNode markersNode = node.ParentNode.SelectSingleNode("child::Markers");
            if (markersNode != null)
            {
               mem = XmlHelper.LoadElementString(markersNode, "curveIdForCursoring", string.Empty);
            }
         }

         Guid memId = Guid.Empty;
         Guid.TryParse(mem, out memId);
         synchronizationCurveId = memId;

         BandsAndEventsSettings.LoadFromXml(bandsAndEventsSettings, node);

         return CreateSettings();
      }

      /// <summary>
      /// Mirrors LoadFromXml: one AcPair per axis in axis order, holding the axis and a Curve
      /// element for each of its curves in order, then the synchronization id, selected record and
      /// band settings.
      /// </summary>
      public void SaveToXml(XmlTextWriter xmlOut)
      {
         xmlOut.WriteStartElement("AcManager");
         foreach (AxisValue axis in axes)
         {
            xmlOut.WriteStartElement("AcPair");
            axis.SaveToXml(xmlOut);
            foreach (Curve curve in axisToCurves[axis])
            {
               xmlOut.WriteStartElement("Curve");
               curve.SaveToXml(xmlOut);
               xmlOut.WriteEndElement();
            }
            xmlOut.WriteEndElement();
         }
         XmlHelper.AddElement(xmlOut, "synchronizationCurveId", synchronizationCurveId.ToString());
         XmlHelper.AddElement(xmlOut, "selectedRecord", selectedRecord);

         BandsAndEventsSettings.SaveToXml(xmlOut);
         xmlOut.WriteEndElement();
      }

      /// <summary>
      /// Maps a channel id to the curve id stored in XML, looking only at the first Curve of each
      /// AcPair. The inspectra ChannelId is preferred, then ChannelIdThatMustNotBeLoaded, then the
      /// same two names on the curve itself. Entries need a parseable "id"; for a duplicate channel
      /// id the first wins.
      /// </summary>
      public static Dictionary<string, Guid> GetIdToCurveGuidDictionary(XmlNode fftViewNode)
      {
         Dictionary<string, Guid> dictionary = new Dictionary<string, Guid>();

         foreach (XmlNode subnode in fftViewNode["AcManager"].SelectNodes("child::AcPair"))
         {
            string idString = string.Empty;
            XmlNode curveNode = subnode["Curve"];
            if (curveNode != null)
            {
               XmlNode inspectraNode = curveNode["Inspectra"];
               if (inspectraNode != null)
               {
                  XmlNode idNode = inspectraNode["ChannelId"];
                  if (idNode == null)
                     idNode = inspectraNode["ChannelIdThatMustNotBeLoaded"];
                  if (idNode != null)
                     idString = idNode.InnerText;
               }

               if (string.IsNullOrEmpty(idString))
               {
                  XmlNode idNode = curveNode["ChannelId"];
                  if (idNode == null)
                     idNode = curveNode["ChannelIdThatMustNotBeLoaded"];
                  if (idNode != null)
                     idString = idNode.InnerText;
               }

               Guid guid;
               if ((curveNode["id"] != null)
                  && (Guid.TryParse(curveNode["id"].InnerText, out guid))
                  && (!string.IsNullOrEmpty(idString))
                  && (!dictionary.ContainsKey(idString)))
               {
                  dictionary.Add(idString, guid);
               }
            }
         }

         return dictionary;
      }
      #endregion

      #region Client-Server communication
      /// <summary>
      /// Scans all curves even after finding an active one; the result is true if any curve is
      /// active.
      /// </summary>
      public bool AtLeastOneCurveIsActive()
      {
         bool res = false;
         foreach (Curve curve in curves)
         {
            if (curve.IsActive())
               res = true;
         }
         return res;
      }

      /// <summary>
      /// Inspectra settings are refreshed first, then every curve reloads its server information.
      /// </summary>
      public void OnServerConnected(IViewHost3 host)
      {
         UpdateInspectraCurveSettings(host);

         foreach (Curve curve in curves)
         {
            curve.InitInformationFromServer();
         }
      }

      public void OnServerDisconnected(IViewHost3 host)
      {
      }

      /// <summary>
      /// Same refresh as on connect, then each curve in flat-list order handles the start.
      /// </summary>
      public void OnServerStartedRunning(IViewHost3 host)
      {
         UpdateInspectraCurveSettings(host);

         foreach (Curve curve in Curves)
         {
            curve.OnServerStartedRunning(host);
         }
      }

      public void OnServerStoppedRunning(IViewHost3 host)
      {
      }

      /// <summary>
      /// Reloads settings from the server for every inspectra curve, keeping its current colour,
      /// styles, visibility, curve id, band metadata and difference config. In FFT mode bands are
      /// synced as well. A null result leaves the curve unchanged.
      /// </summary>
      private void UpdateInspectraCurveSettings(IViewHost3 host)
      {
         foreach (var c in curves)
         {
            if (c.IsInspectraCurve)
            {
               c.InitInformationFromServer();
               bool improveVisibility = c.GetImproveVisibilityOfCurvesIfNoFill();
               CurveSettings cs = null;

               if (manager.View.Mode == FFTView.ViewMode.FFT)
               {
                  cs = FFTCurveSettings.LoadFromServer(
                     host, manager.ZoneManager.GetColorOfBand, c.InspectraId, c.BandCurveFunction, c.ColorIndex,
                     c.CurveStyle, c.FillStyle, improveVisibility, c.Hidden, c.GetCurveId(), c.ViewBandMetadata, c.BandFunctionDifferenceConfig);
                  if (cs != null)
                  {
                     CurveSettings.SyncBandsWithServer(cs as FFTCurveSettings, manager.View);
                  }
               }
               else
               {
                  cs = CycleCurveSettings.LoadFromServer(
                     host, manager.View.GetColorOfBand, c.InspectraId, c.BandCurveFunction,
                     c.ColorIndex, c.CurveStyle, c.FillStyle, improveVisibility, c.Hidden,
                     c.GetCurveId(), c.ViewBandMetadata, c.BandFunctionDifferenceConfig);
               }
               if (cs != null)
               {
                  c.ApplySettings(cs, new SettingsActions(false, false), false);
               }
            }
         }
      }
      #endregion

      #region Get
      /// <summary>
      /// Abbreviation for seconds when the main input mode is Velocity, otherwise for a number.
      /// </summary>
      public string GetTimeUnitForSlave()
      {
         return GetTimeUnitForSlave(manager.MainInputMode);
      }

      public static string GetTimeUnitForSlave(FFTInputMode fftInputMode)
      {
         return fftInputMode == FFTInputMode.Velocity ? Properties.Resources.SecondsAbbreviation : Properties.Resources.NumberAbbreviation;
      }
      #endregion

      #region SendMessage
      /// <summary>
      /// One entry per curve in flat-list order, with Index equal to that position. NumberOfSamples
      /// is -1 for non-FFT curves. The spectrum unit is decibel when the curve's axis uses a
      /// DecibelAmpl scale, otherwise the curve's own value unit.
      /// </summary>
      public List<CurveMetadata> GetCurvesMetadata()
      {
         List<CurveMetadata> metadataList = new List<CurveMetadata>();
         for (int curveIndex = 0; curveIndex < Curves.Count; curveIndex++)
         {
            CurveSettings s = Curves[curveIndex].Settings;
            CurveMetadata metadata = new CurveMetadata();
            metadata.Index = curveIndex;
            metadata.CurveId = Curves[curveIndex].GetCurveId();
            metadata.Description = Curves[curveIndex].GetDescription();
            metadata.ColorIndex = Curves[curveIndex].ColorIndex;

            metadata.SignalText = Curves[curveIndex].GetSignalText();
            metadata.SignalName = Curves[curveIndex].GetSignalName();
            metadata.Comment1 = Curves[curveIndex].GetSignalComment1();
            metadata.Comment2 = Curves[curveIndex].GetSignalComment2();
            metadata.InSpectraModuleName = Curves[curveIndex].GetInSpectraModuleName();

            metadata.TimeBaseData = s.TbData;
            var settingsFFT = s as FFTCurveSettings;
            metadata.NumberOfSamples = settingsFFT != null ? settingsFFT.CalcSettings.ResData : -1;
            string signalUnit;
            if (GetValueAxis(Curves[curveIndex]).Scale.Type == ScaleType.DecibelAmpl)
            {
               signalUnit = qualelia.View.FFT.Properties.Resources.Decibel;
            }
            else
            {
               Curves[curveIndex].GetValueUnit(out signalUnit);
            }
            metadata.SpectrumUnit = signalUnit;
            Curves[curveIndex].GetInputUnit(out signalUnit);
            metadata.InputUnit = signalUnit;

            metadataList.Add(metadata);
         }
         return metadataList;
      }
      #endregion


      #region records
      /// <summary>
      /// minRecord = min(P - n, P - 1) for P planes and n records with data. With P 10 and n 3 it
      /// is 7, so a selected record of 5 moves to 7. With n 0 it is 9. When n exceeds P the result
      /// is negative and nothing changes.
      /// </summary>
      public void CheckSelectedRecord()
      {
         int nbOfRecordsWithData = GetNbOfNotHiddenRecordsWithData();
         int numPlanes = manager.LayoutManager.PlaneCountSetting;
         int minRecord = Math.Min(numPlanes - nbOfRecordsWithData, numPlanes - 1);
         if (minRecord < 0)
         {
            return;
         }
         if (selectedRecord < minRecord)      // is only equal, but to be save use < ;
         {
            ChangeSelectedRecord(minRecord, null);
         }
      }

      /// <summary>
      /// Limits every curve's data to the new plane count, selects the last plane, repaints all
      /// curves and notifies the slaves and legend.
      /// </summary>
      public void PlaneCountUpdated(int numberOfPlanes)
      {
         foreach (var curve in Curves)
         {
            curve.LimitDataBaseOnNewNumberOfPlanes(numberOfPlanes);
         }

         selectedRecord = numberOfPlanes - 1;
         manager.View.MainPaintDataUpdated(GetAllCurveIds(), false, true, true);

         SelectedRecordChanged();
      }

      /// <summary>
      /// Steps back by up to amount records, shrinking the step until a visible curve has data
      /// there. Example: at 9 with amount 3, record 6 empty and 7 filled, the selection moves to 7.
      /// A target below 0 leaves the selection unchanged.
      /// </summary>
      public void DecreaseSelectedRecord(int amount = 1)
      {
         if (amount <= 0)
            return;

         while (!SomeNotHiddenCurveHasRecordData(selectedRecord - amount) && amount > 0)
            amount -= 1;

         if (amount == 0)
            return;

         if (selectedRecord - amount < 0)
            return;

         selectedRecord -= amount;

         manager.View.MainPaintDataUpdated(GetAllCurveIds(), false, true, true);
         SelectedRecordChanged();
      }

      /// <summary>
      /// Mirror of DecreaseSelectedRecord: the step shrinks until a visible curve has data, and a
      /// target past the last plane leaves the selection unchanged.
      /// </summary>
      public void IncreaseSelectedRecord(int amount = 1)
      {
         if (amount <= 0)
            return;

         while (!SomeNotHiddenCurveHasRecordData(selectedRecord + amount) && amount > 0)
            amount -= 1;

         if (amount == 0)
            return;

         if (selectedRecord + amount > manager.LayoutManager.PlaneCountSetting - 1)
            return;

         selectedRecord += amount;
         manager.View.MainPaintDataUpdated(GetAllCurveIds(), false, true, true);
         SelectedRecordChanged();
      }

      /// <summary>
      /// The last plane can always be selected; any other record needs data on a visible curve.
      /// Selecting the current record does nothing, and the source slave manager is passed on with
      /// the notification.
      /// </summary>
      public void ChangeSelectedRecord(int selectedRecord, SlaveGraphManager sourceSlaveManager)
      {
         if (selectedRecord != manager.LayoutManager.PlaneCountSetting - 1)
         {
            if (!SomeNotHiddenCurveHasRecordData(selectedRecord))
               return;
         }

         if (this.selectedRecord == selectedRecord)
            return;

         this.selectedRecord = selectedRecord;
         SelectedRecordChanged(sourceSlaveManager);
      }

      private void SelectedRecordChanged()
      {
         SelectedRecordChanged(null);
      }

      /// <summary>
      /// Tells all slaves whether some marker depends on speed or dynamic sideband offset, then
      /// updates the selected plane in the additional legend.
      /// </summary>
      private void SelectedRecordChanged(SlaveGraphManager sourceSlaveManager)
      {
         manager.View.AllSlavesManager.SelectedRecordChanged(manager.MarkerManager.SomeMarkerDependsOnSpeedOrDynamicSidebandOffset, sourceSlaveManager);
         manager.AdditionalLegend.SelectedPlaneUpdated();
      }

      /// <summary>
      /// Hidden curves are ignored; a record counts when at least one visible curve returns data
      /// for it.
      /// </summary>
      public bool SomeNotHiddenCurveHasRecordData(int recordNumber)
      {
         foreach (var curve in curves)
         {
            if (!curve.Hidden)
            {
               if (curve.GetCurveData(recordNumber) != null)
               {
                  return true;
               }
            }
         }

         return false;
      }

      /// <summary>
      /// Largest painted-plane count among visible curves; 0 when every curve is hidden.
      /// </summary>
      public int GetNbOfNotHiddenRecordsWithData()
      {
         int nbOfRecordsWithData = 0;
         foreach (var curve in curves)
         {
            if (!curve.Hidden)
               nbOfRecordsWithData = Math.Max(nbOfRecordsWithData, curve.GetNumberOfPaintedPlanes());
         }

         return nbOfRecordsWithData;
      }

      /// <summary>
      /// 0 for an unknown id; a negative count from the curve is clamped to 0.
      /// </summary>
      public int GetNbOfRecordsWithData(Guid curveGuid)
      {
         var curve = GetCurveWithCurveId(curveGuid);
         if (curve == null)
            return 0;

         return Math.Max(0, curve.GetNumberOfPaintedPlanes());
      }

      /// <summary>
      /// True as soon as any curve reports all planes available.
      /// </summary>
      public bool AllPlanesAvailable()
      {
         foreach(var curve in curves)
         {
            if(curve.AllPlanesAvailable())
               return true;
         }

         return false;
      }
      #endregion

      #region Other

      /// <summary>
      /// Resets minimum and maximum of every value axis, passing false to each.
      /// </summary>
      public void ResetValueScales()
      {
         foreach (AxisValue axis in axes)
         {
            axis.ResetMinAndMax(false);
         }
      }

      /// <summary>
      /// Notifies the spectrum manager only when the flag actually changes.
      /// </summary>
      public void UpdateShowBands(bool bShow)
      {
         if (bandsAndEventsSettings.ShowBands != bShow)
         {
            bandsAndEventsSettings.ShowBands = bShow;
            manager.View.AllSlavesManager.SpectrumManager.BandsUpdated();
         }
      }

      /// <summary>
      /// Notifies the spectrum manager only when the flag actually changes.
      /// </summary>
      public void UpdateEnableCollapsedBands(bool bShow)
      {
         if (bandsAndEventsSettings.EnableCollapsedBands != bShow)
         {
            bandsAndEventsSettings.EnableCollapsedBands = bShow;
            manager.View.AllSlavesManager.SpectrumManager.BandsUpdated();
         }
      }

      public bool IsShowBands()
      {
         return bandsAndEventsSettings.ShowBands;
      }

      public bool IsEnableCollapsedBands()
      {
         return bandsAndEventsSettings.EnableCollapsedBands;
      }

      /// <summary>
      /// Before layout, axes and curves are told about the new mode and axis visibility is
      /// recomputed, because Contour mode shows only the synchronization curve's axis. After layout
      /// only the axes are told.
      /// </summary>
      public void OnLayoutModeChanged(bool bBeforeDoLayout)
      {
         if (bBeforeDoLayout)
         {
            foreach(var axis in axes)
            {
               axis.OnLayoutModeChanged(bBeforeDoLayout);
            }
            foreach(var curve in curves)
            {
               curve.OnLayoutModeChanged();
            }
            CorrectColorIndicesAndVisibilityOfValuesAxes();
         }
         else
         {
            foreach(var axis in axes)
            {
               axis.OnLayoutModeChanged(bBeforeDoLayout);
            }
         }
      }
      #endregion

      #region CreateSomethings
      /// <summary>
      /// Every axis created here is bound to this manager and starts with the given colour index.
      /// </summary>
      protected AxisValue CreateAxis(int colorIndex)
      {
         return new AxisValue(manager, colorIndex);
      }
      #endregion

      #region advance
      /// <summary>
      /// Passes the advance infos to every value axis in axis order.
      /// </summary>
      public void AdvanceAxes(AdvanceInfo[] advanceInfos)
      {
         foreach (AxisValue axisValue in ValueAxes)
         {
            axisValue.Advance(advanceInfos);
         }
      }

      /// <summary>
      /// Resets every curve's advance parameters, then the auto-scaling history of every axis.
      /// </summary>
      public void ResetAdvanceParameters()
      {
         foreach (Curve curve in Curves)
         {
            curve.ResetAdvanceParameters();
         }

         foreach (AxisValue axisValue in ValueAxes)
         {
            axisValue.ResetAutoScalingHistory();
         }
      }
      #endregion
   }
}
