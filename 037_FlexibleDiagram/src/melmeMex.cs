/*
 * Manages the base (horizontal) axes of a diagram and keeps them in step with the plotted items
 * and their curve entries. AbManager holds a list of AxisBase controls in which index 0 is the
 * base axis, and two maps that link items and axes in both directions. Settings move in a round
 * trip: LoadFromXml parses AbSettings, ApplySettings rebuilds the axes from them, and
 * CreateSettings takes a snapshot back. Pan, zoom and autoscale change only the base axis scale,
 * and CalcAxes then maps that range onto every other axis. Static helpers keep curve entries and
 * axis ticks aligned, including PQU harmonic ticks on the marker axis.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Drawing.Imaging;
using System.Resources;
using qualelia;
using qualelia.Utility;
using qualelia.View;
using qualelia.Data;
using System.Reflection.Emit;
using AnalysisLib;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using FlexibleDiagram.Properties;
using qualelia.Client.View;
using qualelia.Data.Interfaces;
using qualelia.View.Utility.UserStrings;
using qualelia.View.Utility.UserStrings.UI;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.Calendar;
using qualelia.Charting;
using qualeliaShared.SymbolFramework;
using qualeliaShared.SymbolFramework.Extension;

namespace FlexibleDiagram
{
   /// <summary>
   /// Snapshot of base-axis settings; list position equals axis index, so entry 0 describes the
   /// base axis.
   /// </summary>
   internal class AbSettings
   {
      private const string section = "BaseAxes";

      public AbSettings()
      {
         AxisSettingsList = new List<AxisBaseSettings>();
      }

      /// <summary>
      /// Builds default settings with a single AxisBaseSettings(1, false) entry; no stored values
      /// are read here.
      /// </summary>
      public static AbSettings LoadFromRegistry()
      {
		  AbSettings res= new AbSettings();

		  res.AxisSettingsList.Add(new AxisBaseSettings(1, false));

		  return res;
	  }

      public List<AxisBaseSettings> AxisSettingsList;

      /// <summary>
      /// Compares position by position, so the same axes in a different order compare unequal; a
      /// count mismatch returns false before any element is checked.
      /// </summary>
      public bool EqualsNotOverride(AbSettings other)
      {
         if (AxisSettingsList.Count != other.AxisSettingsList.Count) return false;
         for (int i = 0; i < AxisSettingsList.Count; ++i)
            if (!AxisSettingsList[i].EqualsNotOverride(other.AxisSettingsList[i])) return false;

         return true;
      }
   }

   internal class AbManager
   {
	   /// <summary>
	   /// Leaves exactly one hidden base axis registered with an empty item list, so BaseAxis and
	   /// AxisToItems lookups work right after construction.
	   /// </summary>
	   public AbManager(Manager manager)
      {
         this.manager = manager;

		 // create base axis
		 var settings = new AxisBaseSettings(1, false);
		 var baseAxis = new AxisBase(manager, ScaleType.Linear, settings);
		 baseAxis.Control.Visible = false;
		 manager.View.Controls.Add(baseAxis.Control);
		 axes = new List<AxisBase>();
		 topLeftAxes = new List<Axis>();
		 bottomRightAxes = new List<Axis>();
		 axes.Add(baseAxis);

         ItemToAxis = new Dictionary<IItem, AxisBase>();
         AxisToItems = new Dictionary<AxisBase, List<IItem>>();
		 AxisToItems.Add(baseAxis, new List<IItem>());
      }

      public List<AxisBase> Axes
      {
         get { return axes; }
      }

      /// <summary>
      /// Rebuilt on every access, newest axis first, from the layout manager's mapping of each axis
      /// position to a side.
      /// </summary>
      public List<Axis> TopLeftAxes
      {
         get
         {
            List<Axis> list = new List<Axis>();
            LayoutManager lm = manager.LayoutManager;
            for (int i = axes.Count - 1; i >= 0; --i)
               if (lm.GetBasePos(axes[i].Layout.Position) == AxisPosition.TopLeft) list.Add(axes[i]);
            return list;
         }
      }

      /// <summary>
      /// Complement of TopLeftAxes: every axis whose mapped side is not TopLeft.
      /// </summary>
      public List<Axis> BottomRightAxes
      {
         get
         {
            List<Axis> list = new List<Axis>();
            LayoutManager lm = manager.LayoutManager;
            for (int i = axes.Count-1; i >= 0; --i)
               if (lm.GetBasePos(axes[i].Layout.Position) != AxisPosition.TopLeft) list.Add(axes[i]);
            return list;
         }
      }

      /// <summary>
      /// Counts visible axes on the axis's side; true when exactly one is visible there.
      /// </summary>
      public bool IsAlone(Axis axis)
      {
		  if (axis.Layout.Position == AxisPosition.TopLeft)
         {
            return TopLeftAxes.FindAll(a => a.Control.Visible).Count == 1;
         }
         else
         {
            return BottomRightAxes.FindAll(a => a.Control.Visible).Count == 1;
         }
      }

      /// <summary>
      /// Dictionary indexer, so an unregistered item throws KeyNotFoundException.
      /// </summary>
      public AxisBase GetBaseAxis(IItem item)
      {
         return ItemToAxis[item];
      }

      public List<IItem> GetItems(AxisBase bAxis)
      {
         return AxisToItems[bAxis];
      }

      /// <summary>
      /// Empties each axis's item list but keeps the axis keys, so GetItems still works for every
      /// axis afterwards.
      /// </summary>
      public void ClearItems()
      {
         foreach (KeyValuePair<AxisBase, List<IItem>> pair in AxisToItems)
         {
            pair.Value.Clear();
         }
         ItemToAxis.Clear();
      }

      /// <summary>
      /// Returns NaN when there is no marker axis and 0 for an out-of-range index; ticks are read
      /// from a freshly created settings snapshot.
      /// </summary>
      public double GetInteractiveTickBaseValue(int tickIndex)
      {
         AxisBase tickAxis = TickAxis;
         if (tickAxis == null)
            return double.NaN;
         var ticks = tickAxis.CreateSettings().TickList.ticks;
         if (tickIndex >= 0 && tickIndex < ticks.Count)
            return ticks[tickIndex].RelativePosition;
         return 0d;
      }

      /// <summary>
      /// Same lookup as GetInteractiveTickBaseValue, but both failure cases return null.
      /// </summary>
      public DoubleTick GetInteractiveDoubleTick(int tickIndex)
      {
         AxisBase tickAxis = TickAxis;
         if (tickAxis == null)
            return null;
         var ticks = tickAxis.CreateSettings().TickList.ticks;
         if (tickIndex >= 0 && tickIndex < ticks.Count)
            return ticks[tickIndex];
         return null;
      }

      public AbSettings CreateSettings()
      {
         AbSettings res = new AbSettings();
		 foreach (AxisBase ax in axes)
            res.AxisSettingsList.Add(ax.CreateSettings());

         return res;
      }

      /// <summary>
      /// Disposes all current axes, then creates one axis per settings entry. Settings with no
      /// ticks get a default tick, which mutates the passed settings. The list must hold at least
      /// one entry, because CalcAxes reads axes[0]. ItemToAxis is left empty here.
      /// </summary>
      public void ApplySettings(AbSettings settings, SettingsActions actions)
      {
         Clear();
		 foreach (AxisBaseSettings axSett in settings.AxisSettingsList)
       {
         AddDefaultTickIfNoTicks(axSett);
				 AxisBase axis = new AxisBase(manager, ScaleType.Linear, axSett);
				 axes.Add(axis);
         axis.ApplySettings(axSett);
         axis.Control.Visible = axSett.bShowAxis;
         AxisToItems.Add(axis, new List<IItem>());
				 manager.View.Controls.Add(axis.Control);
				manager.MarkerManager.Update();
       }

         // Scales must be propagated before positions are updated, and the callers are told to do
         // a full relayout.
         using (Graphics gfx = manager.View.CreateGraphics())
         {
            CalcAxes(gfx);
         }
         UpdatePositions();

         actions.FullLayout = true;
         actions.calcPaintData = true;
      }


      /// <summary>
      /// Guarantees at least one tick by adding a tick at position 0 to the given settings in
      /// place.
      /// </summary>
      public static void AddDefaultTickIfNoTicks(AxisBaseSettings s)
      {
         if (s.TickList.ticks.Count == 0)
         {
            // add at least one tick
            s.TickList.ticks.Add(CreateDefaultTick());
         }
      }
      private static DoubleTick CreateDefaultTick()
      {
         return new DoubleTick(0, 0d, Resources.NewTickName);
      }

      /// <summary>
      /// First tick index whose Harmonic matches, or -1 when no tick matches or there is no marker
      /// axis; reads the axis's current tick list rather than a settings snapshot.
      /// </summary>
      public int GetMarkerTickIndexWithHarmonic(int harmonic)
      {
         AxisBase tickAxis = TickAxis;
         if (tickAxis == null)
            return -1;
         DoubleTickList list = tickAxis.GetCurrentTickList();

         for (int i = 0; i < list.ticks.Count; i++)
         {
            if (list.ticks[i].Harmonic == harmonic)
               return i;
         }

         return -1;
      }

      /// <summary>
      /// Reassigns each axis's layout position from its preferred position through the layout
      /// manager.
      /// </summary>
      public void UpdatePositions()
      {
		  foreach (AxisBase axis in axes)
         {
		    axis.Layout.Position = manager.LayoutManager.GetBasePos(axis.PrefPos);
         }
      }
      /// <summary>
      /// Null is ignored. The items are copied to an array first, so the loop never enumerates a
      /// list that removal might change; the removals are bracketed by the provider's
      /// Begin/EndRemoveReferences.
      /// </summary>
      public void Remove(AxisBase axis)
      {
		  if (axis == null)
			  return;

		List<IItem> items = AxisToItems[axis];
         IItem[] s = new IItem[items.Count];
         items.CopyTo(s);

		 manager.View.Provider.BeginRemoveReferences();
         foreach (IItem item in s)
            manager.AcManager.Remove(item);
		 manager.View.Provider.EndRemoveReferences();
      }

      /// <summary>
      /// Drops an axis only when it has no items left and is not the last axis. It then renumbers
      /// every item's XAxis to its axis's new index; for example, with axes [A, B, C] and B
      /// removed, items on C go from 2 to 1. Items with a negative XAxis are left unchanged.
      /// </summary>
      public void HandleItemRemove(AxisBase bAxis)
      {
         if (AxisToItems[bAxis].Count == 0)
         {
            // at least one axis always remain
		    if (axes.Count > 1)
            {
				axes.Remove(bAxis);
               AxisToItems.Remove(bAxis);
			   manager.View.Controls.Remove(bAxis.Control);
               bAxis.Control.Dispose();
					foreach (IItem item in manager.AcManager.Items)
					{
						if (item.XAxis >= 0)
						{
							AxisBase thisaAxis = manager.AbManager.ItemToAxis[item];
							item.XAxis = manager.AbManager.Axes.IndexOf(thisaAxis);
						}
					}
			}
         }
      }

      /// <summary>
      /// Removes every axis, the base axis included, so BaseAxis throws until axes are added again.
      /// </summary>
      public void Clear()
      {
		  foreach (AxisBase axis in axes)
         {
            manager.View.Controls.Remove(axis.Control);
            axis.Control.Dispose();
         }

		 axes.Clear();
		 topLeftAxes.Clear();
		 bottomRightAxes.Clear();

         ItemToAxis.Clear();
         AxisToItems.Clear();
      }

		/// <summary>
		/// Copies the base axis's current min/max onto each other axis through ConvertBaseValue,
		/// then lays out every axis; returns true if any layout changed.
		/// </summary>
		public bool CalcAxes(Graphics gfx)
		{
			double baseMin = BaseAxis.CurrentScale.Min;
			double baseMax = BaseAxis.CurrentScale.Max;

			for (int i = 1; i < axes.Count; ++i)
			{
				axes[i].CurrentScale.SetRange(ConvertBaseValue(axes[i], baseMin), ConvertBaseValue(axes[i], baseMax));
			}

			bool changed = false;
			foreach (AxisBase axis in axes)
			{
				// DoLayout comes first in the OR so it runs for every axis rather than being
				// short-circuited once changed is true.
				changed = axis.Layout.DoLayout(gfx) || changed;
				axis.Control.Invalidate();
			}

			return changed;
		}

		/// <summary>
		/// Maps linearly by extreme spans. With base extremes 0..100 and target extremes 10..20,
		/// the factor is 0.1, so 50 maps to 10 + 50 * 0.1 = 15. A zero base span gives an infinite
		/// or NaN factor rather than an exception, and the check below then returns the value
		/// unchanged.
		/// </summary>
		private double ConvertBaseValue(AxisBase targetAxis, double value)
		{
			if (axes[0] == targetAxis)
				return value;

			double factor = (targetAxis.CurrentScale.MaxExtreme - targetAxis.CurrentScale.MinExtreme) / (axes[0].CurrentScale.MaxExtreme - axes[0].CurrentScale.MinExtreme);
			double targetStart = targetAxis.CurrentScale.MinExtreme;

			if (factor <= 0 || (axes[0].CurrentScale.MaxExtreme - axes[0].CurrentScale.MinExtreme) <= 0)
				return value;

			return targetStart + (value - axes[0].CurrentScale.MinExtreme) * factor;
		}

      /// <summary>
      /// Zoom state is taken from the base axis alone.
      /// </summary>
      public bool IsZoomed()
      {
         return BaseAxis.IsZoomed();
      }
      public bool IsPanning()
      {
         foreach (AxisBase axis in axes)
         {
            if (axis.Control.IsPanning())
               return true;
         }

         return false;
      }
      /// <summary>
      /// Autoscale, pan and zoom all change only the base axis; CalcAxes then propagates the
      /// result. fullLayReq is only ever set to true here, never cleared.
      /// </summary>
      public bool AutoScale(Graphics gfx, ref bool fullLayReq)
      {
		 bool changed = BaseAxis.AutoScale();
         if (changed)
			 fullLayReq = CalcAxes(gfx) || fullLayReq;

         return changed;
      }
      public bool Pan(int pixFrom, int pixTo, Graphics gfx, ref bool fullLayReq)
      {
		  bool changed = BaseAxis.CurrentScale.Pan(pixFrom, pixTo);
         if (changed)
			 fullLayReq = CalcAxes(gfx) || fullLayReq;
         return changed;
      }
      public bool Zoom(double fctZoomCenter, float fctZoom, Graphics gfx, ref bool fullLayReq)
      {
		  bool changed = BaseAxis.CurrentScale.Zoom(fctZoomCenter, fctZoom);
         if (changed)
			 fullLayReq = CalcAxes(gfx) || fullLayReq;
         return changed;
      }

      /// <summary>
      /// Writes one AxisBase element per axis in list order, which LoadFromXml numbers from 1.
      /// </summary>
      public void SaveToXml(XmlTextWriter xmlOut)
      {
		  xmlOut.WriteStartElement("AbManager");

		  foreach (AxisBase axis in axes)
		  {
			  xmlOut.WriteStartElement("AxisBase");
			  axis.SaveToXml(xmlOut);
			  xmlOut.WriteEndElement();
		  }

		  xmlOut.WriteEndElement();
      }

      /// <summary>
      /// Returns empty settings when there is no AbManager child. With no AxisBase children, it
      /// creates a hidden axis and registers it immediately as a side effect. Otherwise it only
      /// parses settings and leaves the axes untouched.
      /// </summary>
      public AbSettings LoadFromXml(XmlNode xmlIn)
      {
         AbSettings settings = new AbSettings();

         xmlIn = xmlIn["AbManager"];
         if (xmlIn == null)
         {
            return settings;
         }

		 XmlNodeList axisNodes = xmlIn.SelectNodes(@"child::AxisBase");

         if (axisNodes != null && axisNodes.Count == 0)
         {
            // this is legacy load
            // create axes
            AxisBase axis = new AxisBase(manager, ScaleType.Linear, new AxisBaseSettings(1, false));
            axis.Control.Visible = false;
            manager.View.Controls.Add(axis.Control);

            AxisToItems.Add(axis, new List<IItem>());

            settings.AxisSettingsList.Add(axis.CreateSettings());
            axes.Add(axis);
         }
         else
         {
			 // now put all axes on base axes list
			 int dummyCount = 1;
			 foreach (XmlNode baseNode in axisNodes)
			 {
				 // The index starts at 1 and grows by one per node.
				 AxisBaseSettings baseSett = AxisBaseSettings.LoadFromXml(baseNode, dummyCount++);	// starts from 1 index
				 settings.AxisSettingsList.Add(baseSett);
			 }
		 }
		

		return settings;
      }

      /// <summary>
      /// Curve entries are synced first; PQU marker ticks are rebuilt only for a PQU view.
      /// </summary>
      public static void UpdateEntriesAndTicks(AbSettings abSettings, AcSettings acSettings, IViewHost3 host, bool pquView)
	{
		UpdateNonPQUCurveEntries(abSettings, acSettings, host);
		if (pquView)
			UpdatePQUTicksInMarkerAxis(abSettings, acSettings);
	}

      /// <summary>
      /// For each non-PQU curve with a valid XAxis, copies position and label from the tick at the
      /// same index, then pads or trims the entries to the tick count. For example, 3 entries and 5
      /// ticks update 3 entries and append 2. Appended entries take the tick's FixedLabel, while
      /// existing entries take its display string.
      /// </summary>
      public static void UpdateNonPQUCurveEntries(AbSettings abSettings, AcSettings acSettings, IViewHost3 host)
      {
         //this function must be called when ticks have been changed for one axis
         //it keeps all curveentries for curves connected to this axis in sync with it

         //ticks are subclass of curveentries, so conversion is easy

         foreach (var settObj in acSettings.ItemSettingsList)
         {
            var curveSettings = settObj as CurveSettings;
            if (curveSettings == null)
               continue;

            if (curveSettings.IsPQU)
               continue;

            int axisIndex = curveSettings.XAxis;
            if (axisIndex < 0 || axisIndex >= abSettings.AxisSettingsList.Count)
               continue;
            AxisBaseSettings axbs = abSettings.AxisSettingsList[axisIndex];
            if (axbs == null)
               continue;

            var entries = curveSettings.CurveEntries;

            for (int i = 0; i < Math.Min(entries.Length, axbs.TickList.ticks.Count); i++)
            {
               var tick = axbs.TickList.ticks[i];
               entries[i].SignalRelativePosition = tick.RelativePosition;
               entries[i].Label = tick.Label.GetDisplayString(host);
            }

            //add
            if (entries.Length < axbs.TickList.ticks.Count)
            {
               List<CurveEntry> list = new List<CurveEntry>(entries);
               for (int i = entries.Length; i < axbs.TickList.ticks.Count; i++)
               {
                  var tick = axbs.TickList.ticks[i];
                  CurveEntry entry = CurveSettings.CreateCurveEntry(false, string.Empty, tick.RelativePosition, tick.FixedLabel);
                  list.Add(entry);
               }
               curveSettings.CurveEntries = list.ToArray();
            }
            //remove
            else if (entries.Length > axbs.TickList.ticks.Count)
            {
               CurveEntry[] newEntries = new CurveEntry[axbs.TickList.ticks.Count];
               for (int i = 0; i < newEntries.Length; i++)
               {
                  newEntries[i] = entries[i];
               }
               curveSettings.CurveEntries = newEntries;
            }
         }
      }
      //update ticks in the marker axis to show PQU harmonics
      //must be in melmeMexs since harmonics are put in curve entries
      //specification in qualeliaPQU does not force representation using curve entries
      public static void UpdatePQUTicksInMarkerAxis(AbSettings abSettings, AcSettings acSettings)
      {
         AxisBaseSettings axbs = null;
         int index = AcManager.GetInteractiveMarkerAxisIndex(acSettings);
         if (index >= 0 && index < abSettings.AxisSettingsList.Count)
            axbs = abSettings.AxisSettingsList[index];

         if (axbs == null)
            return;

         //if equidistant ticks, different harmnics should be on same index
         bool equidistant = axbs.PQUEquidistantTicks;

         List<CurveEntryPQU> list = new List<CurveEntryPQU>();
         for (int i = 0; i < acSettings.ItemSettingsList.Count; i++)
         {
            var curveSettings = acSettings.ItemSettingsList[i] as CurveSettings;
            if (curveSettings != null && curveSettings.IsPQU)
            {
               for (int j = 0; j < curveSettings.CurveEntries.Length; j++)
               {
                  var e = curveSettings.CurveEntries[j];
                  if (e is CurveEntryPQU && ((CurveEntryPQU)e).Enabled)
                     list.Add((CurveEntryPQU)e);
               }
            }
         }

         //sort on harmonic number
         list.Sort((x, y) => x.Harmonic.CompareTo(y.Harmonic));

         List<DoubleTick> ticks = axbs.TickList.ticks;
         DoubleTick lastTick = null;
         HashSet<int> harmonicsDone = new HashSet<int>();
         int maxHarmonic = -1;

         for (int i = 0; i < list.Count; ++i)
         {
            CurveEntryPQU e = list[i];
            int currentHarmonic = e.Harmonic;
            // Find returns the first tick with this harmonic, so a tick created for an earlier
            // entry is reused.
            lastTick = ticks.Find(x => x.Harmonic == currentHarmonic);

            if (lastTick == null)
            {
               lastTick = new DoubleTick();
               lastTick.Harmonic = e.Harmonic;
               lastTick.UpdateFixedLabel(CurveSettings.GetHarmonicAbbreviation(e.Harmonic));
               ticks.Add(lastTick);
            }

            //only introduce gaps in marker axis if equidistant is NOT chosen: quite difficult to get both settings!
            if (!equidistant)
            {
               lastTick.RelativePosition = currentHarmonic;
               e.SignalRelativePosition = currentHarmonic;
            }

            e.Label = lastTick.FixedLabel;
            harmonicsDone.Add(currentHarmonic);
            maxHarmonic = Math.Max(currentHarmonic, maxHarmonic);
         }

         //remove old thd harmonic AND old neg harmonics
         ticks.RemoveAll(x => x.Harmonic < 0);
         //clean up unused ticks too
         //this means removing ticks for all harmonics that are not shown
         for (int i = 0; i < ItemCurve.NrHarmonicsPQU; ++i)
         {
            if (!harmonicsDone.Contains(i))
            {
               ticks.RemoveAll(x => x.Harmonic == i);
            }
         }

         //sort again
         ticks.Sort((x, y) => x.Harmonic.CompareTo(y.Harmonic));

         //make equidistant
         if (equidistant)
         {
            // Positions follow sorted tick order, and every entry with a matching harmonic moves
            // to the same slot.
            for(int i = 0; i < ticks.Count; ++i)
            {
               ticks[i].RelativePosition = i;
               for (int j = 0; j < list.Count; ++j)
               {
                  if (ticks[i].Harmonic == list[j].Harmonic)
                  {
                     list[j].SignalRelativePosition = i;
                  }
               }
            }
         }

         //add THD tick if shown
         if (axbs.PQUShowTHDTick)
         {
            lastTick = new DoubleTick();
            lastTick.Harmonic = -1;
            lastTick.RelativePosition = -1;
            lastTick.UpdateFixedLabel(Resources.THD);
            ticks.Insert(0, lastTick);
         }

         // One slot of margin below the lowest tick: -1 for the THD tick at position -1, or -1
         // below harmonic 0.
         double manMin = axbs.PQUShowTHDTick ? -2 : -1;
         double manMax;

         if (!equidistant)
         {
            manMax = maxHarmonic >= 0 ? maxHarmonic + 1 : 1;
         }
         else
         {
            manMax = harmonicsDone.Count;
         }
         axbs.ManualMin = manMin;
         axbs.ManualMax = manMax;
      }

      /// <summary>
      /// Appends ticks only for entries beyond the current tick count and leaves existing ticks
      /// unchanged; a null curve or one with no entries is ignored.
      /// </summary>
      public static void CreateTicksAfterDrop(CurveSettings curveSettings, ref AxisBaseSettings axisBaseSettings)
      {
         if (curveSettings == null)
            return;

         if (curveSettings.CurveEntries.Length == 0)
            return;

         for(int i = axisBaseSettings.TickList.ticks.Count; i < curveSettings.CurveEntries.Length; i++)
         {
            DoubleTick dt = new DoubleTick();
            dt.Label = UserString.FromString(curveSettings.CurveEntries[i].Label);
            dt.RelativePosition = curveSettings.CurveEntries[i].SignalRelativePosition;
            axisBaseSettings.TickList.ticks.Add(dt);
         }
      }

	  /// <summary>
	  /// Index 0 is the base axis, and list order is the XAxis index stored on items.
	  /// </summary>
	  List<AxisBase> axes;
	  List<Axis> topLeftAxes;
	  List<Axis> bottomRightAxes;
	  Manager manager;


	  /// <summary>
	  /// Two-way maps between items and base axes; AxisToItems holds a key for every axis in axes.
	  /// </summary>
	  public Dictionary<IItem, AxisBase> ItemToAxis;
      public Dictionary<AxisBase, List<IItem>> AxisToItems;

	  /// <summary>
	  /// Recomputes the marker axis index from a fresh AcManager settings snapshot on each access;
	  /// null when that index is out of range.
	  /// </summary>
	  public AxisBase TickAxis
      {
         get
         {
            int index = AcManager.GetInteractiveMarkerAxisIndex(manager.AcManager.CreateSettings());
            if (index >= 0 && index < axes.Count)
               return axes[index];
            return null;
         }
      }

	  /// <summary>
	  /// Throws when axes is empty, for example after Clear.
	  /// </summary>
	  public AxisBase BaseAxis
      { 
		  get 
		  { 
			  return axes[0]; 
		  }
      }
   }

   /// <summary>
   /// Holds settings for the value axes and for the items.
   /// </summary>
   internal class AcSettings
   {
      public AcSettings()
      {
         AxisSettingsList = new List<AxisValueSettings>();
         ItemSettingsList = new List<IItemSettings>();
      }
      /// <summary>
      /// Builds default settings with a single AxisValueSettings(1) entry and no items; no stored
      /// values are read here.
      /// </summary>
      public static AcSettings LoadFromRegistry()
      {
		  AcSettings res = new AcSettings();

		  res.AxisSettingsList.Add(new AxisValueSettings(1));

		  return res;

	  }

      public List<AxisValueSettings> AxisSettingsList;
      public List<IItemSettings> ItemSettingsList;
   }



}
