/*
 * Holds and persists the time-axis options (`AxisTimeSettings`), and runs the time axis
 * (`AxisTime`) of a view. The axis works in one of two modes. In `NrPlanes` the scale counts
 * planes from 1 to the plane count. In `TimeStamps` it is in milliseconds, with extremes
 * -5·range..range and a visible range of 0..range. Settings are read from the registry as
 * defaults, may be overlaid from XML, and reach the axis through `ApplySettings`. That method
 * rebuilds the scale when the mode or the counts change, moving the `OnScaled` handler that
 * refreshes the manual-scale button. Conversion methods map pixels, axis values and record indexes
 * to absolute timestamps, in ticks, measured back from the manager's last center timestamp.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;

using qualelia.View.FFT;
using qualelia.View.Utility;

using qualelia.Utility;
using qualelia.Logging;
using qualelia.Utility.Profiling;
using static qualelia.View.FFT.Utility;

namespace qualelia.View.FFT
{
    /// <summary>
    /// Public fields are read and written directly by `AxisTime`. Registry and XML use the same key
    /// strings, so a key renamed on one path must be renamed on its load and save sides alike.
    /// </summary>
    public class AxisTimeSettings : MainRegistrySettings
	{
		const string section = "AxisTime";
		public Notation notation;
		public Position prefPosition;
		public ScaleType scaleType;
		public double min;
		public double max;
		public AxisTimeType axisTimeType;
		public int manualNrPlanes;
		public bool manualNrPlanesAutomatic;
		public int manualTimeRangeMs;
		public const double DEF_MIN = 1;
		public const double DEF_MAX = 2;
		public const int DefaultManuelNrPlanes = 50;
		public const int DefaultManualTimeRangeMs = 10000;
		public bool hidden;
		
        #region Registry
        /// <summary>
        /// The scale type is not persisted; every new instance starts as `Linear` after the
        /// registry load.
        /// </summary>
        public AxisTimeSettings(FFTView.ViewMode mode)
            :base(mode)
        {
            LoadFromRegistry();
            scaleType = ScaleType.Linear;
        }

        public void LoadFromRegistry()
        {
            notation = (Notation)Profiler.ReadProfileInt(section, "notation", 0);
            prefPosition = (Position)Profiler.ReadProfileInt(section, "position", 0);
            min = Profiler.ReadProfileDouble(section, "min", DEF_MIN);
            max = Profiler.ReadProfileDouble(section, "max", DEF_MAX);
			manualNrPlanes = Profiler.ReadProfileInt(section, "manualNrPlanes", DefaultManuelNrPlanes);
			manualTimeRangeMs = Profiler.ReadProfileInt(section, "manualTimeRangeMs", DefaultManualTimeRangeMs);
			axisTimeType = (AxisTimeType)Profiler.ReadProfileInt(section, "axisTimeType", 0);
            // A missing key means true here, whereas a missing XML element means false in
            // `LoadFromXmlInternal`.
            manualNrPlanesAutomatic = Profiler.ReadProfileBool(section, "manuelNrPlanesAutomatic", true);
			hidden = false; //always show for new views
        }
        public void SaveToRegistry()
        {
            Profiler.WriteProfileInt(section, "notation", (int)notation);
            Profiler.WriteProfileInt(section, "position", (int)prefPosition);
            Profiler.WriteProfileDouble(section, "min", min);
            Profiler.WriteProfileDouble(section, "max", max);
            Profiler.WriteProfileDouble(section, "manualNrPlanes", manualNrPlanes);
			Profiler.WriteProfileDouble(section, "manualTimeRangeMs", manualTimeRangeMs);
			Profiler.WriteProfileInt(section, "axisTimeType", (int)axisTimeType);
            Profiler.WriteProfileBool(section, "manuelNrPlanesAutomatic", manualNrPlanesAutomatic);
        }
        #endregion

		#region Xml
        /// <summary>
        /// The node is narrowed to its "AxisTime" child. The constructor has already loaded
        /// registry values, and these act as defaults for elements missing from the XML. `hidden`,
        /// `axisTimeType` and `manuelNrPlanesAutomatic` are the exceptions, since they use fixed
        /// defaults.
        /// </summary>
        public static AxisTimeSettings LoadFromXml(FFTView.ViewMode mode, XmlNode node)
        {
            node = node[section];
            AxisTimeSettings s = new AxisTimeSettings(mode);
            s.LoadFromXmlInternal(node);
            return s;
        }
		/// <summary>
		/// Virtual so derived settings can read extra elements from the same node.
		/// </summary>
		protected virtual void LoadFromXmlInternal(XmlNode node)
        {
			notation = (Notation)XmlHelper.LoadElementInt(node, "notation", (int)notation);
			prefPosition = (Position)XmlHelper.LoadElementInt(node, "position", (int)prefPosition);
			min = XmlHelper.LoadElementDouble(node, "min", min);
			max = XmlHelper.LoadElementDouble(node, "max", max);
			manualNrPlanes = XmlHelper.LoadElementInt(node, "manualNrPlanes", manualNrPlanes);
			manualTimeRangeMs = XmlHelper.LoadElementInt(node, "manualTimeRangeMs", manualTimeRangeMs);
			hidden = XmlHelper.LoadElementBool(node, "hidden", false);
			axisTimeType = (AxisTimeType)XmlHelper.LoadElementInt(node, "axisTimeType", 0);
			manualNrPlanesAutomatic = XmlHelper.LoadElementBool(node, "manuelNrPlanesAutomatic", false);
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            // Wraps all fields in one element named after the section, which is what `LoadFromXml`
            // looks up.
            xmlOut.WriteStartElement(section);
            SaveToXmlInternal(xmlOut);
            xmlOut.WriteEndElement();
        }
		protected virtual void SaveToXmlInternal(XmlTextWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "notation", (int)notation);
            XmlHelper.AddElement(xmlOut, "position", (int)prefPosition);
            XmlHelper.AddElement(xmlOut, "min", min);
            XmlHelper.AddElement(xmlOut, "max", max);
			XmlHelper.AddElement(xmlOut, "manualNrPlanes", manualNrPlanes);
			XmlHelper.AddElement(xmlOut, "manualTimeRangeMs", manualTimeRangeMs);
			XmlHelper.AddElement(xmlOut, "hidden", hidden);
			XmlHelper.AddElement(xmlOut, "axisTimeType", (int)axisTimeType);
			XmlHelper.AddElement(xmlOut, "manuelNrPlanesAutomatic", manualNrPlanesAutomatic);
        }

        #endregion

		/// <summary>
		/// The new instance first reads the registry in its constructor, and every persisted field
		/// is then overwritten. `scaleType` is not copied, so the clone keeps `Linear`.
		/// </summary>
		public AxisTimeSettings Clone()
		{
			AxisTimeSettings ret = new AxisTimeSettings(Mode);
			ret.notation = notation;
			ret.prefPosition = prefPosition;
			ret.min = min;
			ret.max = max;
			ret.manualNrPlanes = manualNrPlanes;
			ret.manualTimeRangeMs = manualTimeRangeMs;
			ret.hidden = hidden;
			ret.axisTimeType = axisTimeType;
            ret.manualNrPlanesAutomatic = manualNrPlanesAutomatic;
			return ret;
		}
		/// <summary>
		/// Compares every persisted field; `scaleType` is left out.
		/// </summary>
		public bool EqualsNotOverride(AxisTimeSettings other)
		{
			if (notation != other.notation) return false;
			if (prefPosition != other.prefPosition) return false;
			if (min != other.min) return false;
			if (max != other.max) return false;
			if (manualNrPlanes != other.manualNrPlanes) return false;
			if (manualTimeRangeMs != other.manualTimeRangeMs) return false;
			if (hidden != other.hidden) return false;
			if (axisTimeType != other.axisTimeType) return false;
			if (manualNrPlanesAutomatic != other.manualNrPlanesAutomatic) return false;
			return true;
		}
	}

	/// <summary>
	/// Zoomable time axis. Its state (mode, manual plane count, manual time range) determines how
	/// its scale is built, and `scale` is replaced, not edited, whenever that state changes.
	/// </summary>
	public class AxisTime : AxisZoom
    {
		protected Atmanager atManager;
		protected int manualNrPlanes;
		protected int manualTimeRangeMs;
		protected AxisTimeType axisTimeType;
        protected bool manualNrPlanesAutomatic;
		protected ScaleDouble scale;
		protected AxisLayout layout;
		protected AxisTimeControl control;
		protected Position prefPos;
        /// <summary>
        /// `manualNrPlanesAutomatic` is not copied from the registry settings here. It keeps false
        /// until `ApplySettings` or `LoadFromXml` sets it.
        /// </summary>
        public AxisTime(Atmanager atManager, int colorIndex)
		{
            this.atManager = atManager;
			CreateControl();
			
            AxisTimeSettings s = new AxisTimeSettings(atManager.Manager.View.Mode);
            this.prefPos = s.prefPosition;
			this.axisTimeType = s.axisTimeType;
			this.manualNrPlanes = s.manualNrPlanes;
			this.manualTimeRangeMs = s.manualTimeRangeMs;
			
			//create scale
			int nrPlanes = atManager.Manager.LayoutManager.PlaneCountSetting;
            // With `NrPlanes` and 50 planes, the scale is 1..50 and fully shown. With 0 or 1
            // plane, it becomes 0..1 so the range never collapses.
            if (s.axisTimeType == AxisTimeType.NrPlanes)
            {
                if (nrPlanes <= 1)
                    this.scale = ScaleDouble.Create(ScaleType.Linear, 0, Math.Max(1, nrPlanes), 0, Math.Max(1, nrPlanes));
                else
                    this.scale = ScaleDouble.Create(ScaleType.Linear, 1, Math.Max(1, nrPlanes), 1, Math.Max(1, nrPlanes));
            }
            else
            {
				// Example: a range of 10000 ms gives extremes -50000..10000 and a visible
				// 0..10000, leaving room to zoom out into older data.
				this.scale = ScaleDouble.Create(ScaleType.Linear, -5 * manualTimeRangeMs, manualTimeRangeMs, 0, manualTimeRangeMs);
            }
            // Every scale replacement must detach this handler from the old scale and attach it to
            // the new one.
            scale.Scaled += new EventHandler(OnScaled);
            //create layout
            CreateAxisTimeLayout(colorIndex);
        }
		
		/// <summary>
		/// Both factories run inside the base constructor, so an override runs before the body of
		/// its own class's constructor.
		/// </summary>
		protected virtual void CreateControl()
		{
			control = new AxisTimeControl(this);
		}
		protected virtual void CreateAxisTimeLayout(int colorIndex)
		{
            AxisValueSettings s = new AxisValueSettings(atManager.Manager.GetView().Mode);
            // Notation is taken from the value-axis settings, not from `AxisTimeSettings`, and the
            // position is mapped through `GetTimePos`.
            layout = new AxisTimeLayout(this, atManager.Manager.GetValueAlign(), atManager.Manager.GetTimePos(prefPos), atManager.Manager.IsTimeFlipped(), s.notation, colorIndex);
		}
		

		/// <summary>
		/// In automatic mode this follows the layout's current plane count; otherwise it is the
		/// stored manual count.
		/// </summary>
		public int ManualNrPlanesToUse
		{
            get
            {
                if (manualNrPlanesAutomatic)
                {
                    return atManager.Manager.LayoutManager.PlaneCountSetting;
                }
                else
                {
                    return manualNrPlanes;
                }
            }
		}

		#region settings
        public virtual AxisTimeSettings CreateSettings()
        {
            AxisTimeSettings s = new AxisTimeSettings(atManager.Manager.GetView().Mode);
			CreateSettingsInternal(s);
			return s;
        }
		/// <summary>
		/// The scale type and axis mode are read from the live axis, so the saved values reflect
		/// what is actually shown.
		/// </summary>
		protected virtual void CreateSettingsInternal(AxisTimeSettings s)
		{
			s.prefPosition = this.prefPos;
			s.min = scale.Min;
			s.max = scale.Max;
			s.manualNrPlanes = this.manualNrPlanes;
			s.manualTimeRangeMs = this.manualTimeRangeMs;
            s.manualNrPlanesAutomatic = this.manualNrPlanesAutomatic;
            s.notation = layout.Notation;
			s.scaleType = CurrentScaleType;
			s.axisTimeType = CurrentAxisTimeType;
		}
		public void ApplySettingsOnConstruction(AxisTimeSettings s)
		{
			// A throwaway `SettingsActions` is passed, so layout requests raised while applying
			// are dropped.
			ApplySettings(s, new SettingsActions(false, false), false, true);
		}
        public void ApplySettings(AxisTimeSettings s, SettingsActions actions, bool forceScaleUpdate=false)
        {
			ApplySettings(s, actions, forceScaleUpdate, false);
		}
		public virtual void ApplySettings(AxisTimeSettings s, SettingsActions actions, bool forceScaleUpdate, bool bBlockRescaling)
        {
			int nrPlanes = atManager.Manager.LayoutManager.PlaneCountSetting;
			ScaleType currentScaleType = CurrentScaleType;
			AxisTimeType currentAxisTimeType = CurrentAxisTimeType;
            // The scale is rebuilt on any change of mode, plane or range settings, when the plane
            // count no longer matches the scale's maximum in `NrPlanes` mode, or when forced.
            if (s.scaleType != currentScaleType || currentAxisTimeType != s.axisTimeType 
                || s.manualNrPlanesAutomatic != manualNrPlanesAutomatic
                || s.manualNrPlanes != manualNrPlanes
                || s.manualTimeRangeMs != manualTimeRangeMs ||
                (s.axisTimeType == AxisTimeType.NrPlanes && scale.MaxExtreme != nrPlanes) || forceScaleUpdate)
			{
				// Zoom is cleared and the handler is detached before the scale is replaced, so the
				// old scale no longer calls `OnScaled`.
				atManager.Manager.ZoomClear(false, false, true, true);
				scale.Scaled -= new EventHandler(OnScaled);
				if (s.axisTimeType == AxisTimeType.NrPlanes)
				{
					if (nrPlanes <= 1)
						this.scale = ScaleDouble.Create(ScaleType.Linear, 0, 1, 0, 1);
					else
						this.scale = ScaleDouble.Create(ScaleType.Linear, 1, nrPlanes, Math.Max(1, nrPlanes - (s.manualNrPlanesAutomatic ? nrPlanes : s.manualNrPlanes) + 1), nrPlanes);
				}
				else
				{
					this.scale = ScaleDouble.Create(ScaleType.Linear, -5 * s.manualTimeRangeMs, s.manualTimeRangeMs, 0, s.manualTimeRangeMs);
				}
                this.axisTimeType = s.axisTimeType;
                this.manualTimeRangeMs = s.manualTimeRangeMs;
                this.manualNrPlanes = s.manualNrPlanes;
                this.manualNrPlanesAutomatic = s.manualNrPlanesAutomatic;
                scale.Scaled += new EventHandler(OnScaled);
				actions.FullLayout = true;
			}
            // After a notation change the layout is recomputed with a temporary `Graphics`. If its
            // size changed, a full layout is requested; otherwise only the control is repainted.
            if (s.notation != layout.Notation)
            {
                layout.Notation = s.notation;
                using (Graphics g = control.CreateGraphics())
                    if (layout.DoLayout(g))
                        actions.FullLayout = true;
                    else
                        control.Invalidate();
            }
            // Position changes go through `atManager` so that it can re-place the axis before the
            // full layout.
            if (this.prefPos != s.prefPosition)
            {
                prefPos = s.prefPosition;
                atManager.UpdatePosition();
                actions.FullLayout = true;
            }
        }
		#endregion

        public override IGraphManager Manager
        {
			get {return atManager.Manager;}
        }
        public Atmanager AtManager
        {
            get { return atManager; }
        }
		public override ScaleDouble Scale
        {
			get {return scale;}
        }
        
		public override AxisLayout Layout
        {
			get {return layout;}
        }
		public override AxisControl Control
		{
			get {return control;}
		}
		public override Position PrefPos
		{
			get { return prefPos; }
		}
		public double ManualTimeRangeMs
		{
			get{return manualTimeRangeMs;}
		}

        public override bool IsAlone()
        {
            return false;
        }
        public override bool AllowMouseEvents()
        {
            return true;
        }
        /// <summary>
        /// Unlike `AxisBase`, the type comes from the axis's own scale, which is always built
        /// `Linear` here.
        /// </summary>
        public override ScaleType CurrentScaleType
        {
            get
            {
                return scale.Type;
            }
        }

        public AxisTimeType CurrentAxisTimeType
        {
            get { return axisTimeType; }
        }
        

		/// <summary>
		/// Needs the synchronization curve to know how much data exists. Without it, the method
		/// reports no change.
		/// </summary>
		public override bool AutoScale()
		{
			Curve sc = atManager.Manager.AcManager.GetSynchronizationCurve();
			if (sc == null)
			{
				return false;
			}
			ScaleDouble scale = CurrentScale;
			double fMax = scale.MaxExtreme;
			double fMin = scale.MinExtreme;
            if (axisTimeType == AxisTimeType.NrPlanes)
            {
                // Shows the last `NbVisualPlanes` planes, not going below the extreme: with max 50
                // and 10 planes, the range is 41..50.
                fMin = Math.Max(fMin, fMax - (sc.NbVisualPlanes-1));
            }
			else							// Realtime selected
			{
				CurveData cd=sc.GetOldestCurveData();
				double dTime=GetAxisTimeByRealTime(cd.CenterTime);	//Get the adjusted (=> AxisMS) time of planepair which is the oldest shown plane
				// The oldest shown plane's time in axis milliseconds becomes the lower bound. It
				// is clamped to lie between `MinExtreme` and `MaxExtreme`.
				fMin=Math.Max(fMin,Math.Min(fMax,dTime));
			}
			double oldMin = scale.Min;
			double oldMax = scale.Max;
			scale.SetRange(fMin, fMax);
			// The pixel ratio is refreshed for the new range. An infinite ratio returns false even
			// though the range has already been set.
			scale.UpdatePixelRatio(control.PixelMin, control.PixelMax);
			if (Double.IsInfinity(scale.Ratio))
				return false;
            return oldMin != scale.Min || oldMax != scale.Max;
        }
        /// <summary>
        /// Builds the axis and then overwrites the scale the constructor made from registry
        /// settings. The Scaled handler attached in the constructor stays on the replaced scale.
        /// axisTimeType and manualNrPlanesAutomatic are copied from the XML settings.
        /// </summary>
        public static AxisTime LoadFromXml(XmlNode node, Manager manager)
        {
            AxisTimeSettings s = AxisTimeSettings.LoadFromXml(manager.View.Mode, node);
            AxisTime axis = new AxisTime(manager.AtManager, 0);

            //create scale
            int nrPlanes = manager.LayoutManager.PlaneCountSetting;
            // Same scale rules as in `ApplySettings`: the last `numberOfNumbers` planes of
            // `nrPlanes`, or 0..1 when there is at most one plane.
            if (s.axisTimeType == AxisTimeType.NrPlanes)
            {
                int numberOfNumbers = s.manualNrPlanesAutomatic ? nrPlanes : s.manualNrPlanes;
                if (nrPlanes <= 1)
                    axis.scale = ScaleDouble.Create(ScaleType.Linear, 0, 1, 0, 1);
                else
                    axis.scale = ScaleDouble.Create(ScaleType.Linear, 1, nrPlanes, Math.Max(1, nrPlanes - numberOfNumbers + 1), nrPlanes);
            }
            else
            {
                axis.scale = ScaleDouble.Create(ScaleType.Linear, -5 * s.manualTimeRangeMs, s.manualTimeRangeMs, 0, s.manualTimeRangeMs);
            }
			// The new scale needs its own handler so that scaling still updates the manual-scale
			// button.
			axis.scale.Scaled += new EventHandler(axis.OnScaled);
			axis.manualNrPlanes = s.manualNrPlanes;
			axis.manualTimeRangeMs = s.manualTimeRangeMs;
			axis.axisTimeType = s.axisTimeType;
			axis.manualNrPlanesAutomatic = s.manualNrPlanesAutomatic;
			//create layout
            axis.layout.Notation = s.notation;
            axis.layout.Position = s.prefPosition;
            axis.prefPos = s.prefPosition;

            return axis;
        }
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            AxisTimeSettings s = CreateSettings();
            s.SaveToXml(xmlOut);
        }
		public int ColorIndex
		{
			get { return layout.ColorIndex; }
			set { layout.ColorIndex = value; }
		}
        /// <summary>
        /// Sets `CurrentScale` to the range from `GetMinMaxForManualScale` and returns whether min
        /// or max actually moved.
        /// </summary>
        public bool ManualScale()
        {
            if (!CanManualScale()) return false;
			if (axisTimeType == AxisTimeType.NrPlanes && DoubleEx.IsNaNOrInfinity(ManualNrPlanesToUse))
				return false;
			if (axisTimeType == AxisTimeType.TimeStamps && DoubleEx.IsNaNOrInfinity(manualTimeRangeMs))
				return false;
			double oldMin = CurrentScale.Min;
            double oldMax = CurrentScale.Max;
			int min = 0, max = 0;
			if (GetMinMaxForManualScale(out min, out max))
			{
				CurrentScale.SetRange(min, max);
				return oldMin != CurrentScale.Min || oldMax != CurrentScale.Max;
			}
			return false;
        }
        /// <summary>
        /// Only available with a concrete `Manager`, and only when the current range differs from
        /// the manual range.
        /// </summary>
        public bool CanManualScale()
        {
            if (!(this.Manager is Manager)) return false;
			int min = 0, max = 0;
			return GetMinMaxForManualScale(out min, out max) && 
                !(CurrentScale.Min == min && CurrentScale.Max == max);
        }
		/// <summary>
		/// `NrPlanes` gives the last `ManualNrPlanesToUse` planes, or 0..1 when there is at most
		/// one plane. `TimeStamps` gives 0..`manualTimeRangeMs`. Returns false, with both values
		/// set to 0, when the manager is not a `Manager`.
		/// </summary>
		private bool GetMinMaxForManualScale(out int min, out int max)
		{
			if (!(this.Manager is Manager))
			{
				min = 0;
				max = 0;
				return false;
			}
			Manager manager = (Manager)Manager;
			
			if (axisTimeType == AxisTimeType.NrPlanes)
			{
                if (manager.LayoutManager.PlaneCountSetting <= 1)
				{
					min = 0;
					max = 1;
				}
				else
				{
					min = Math.Max(1, manager.LayoutManager.PlaneCountSetting - ManualNrPlanesToUse + 1);
					max = manager.LayoutManager.PlaneCountSetting;
				}
			}
			else
			{
				min = 0;
				max = manualTimeRangeMs;
			}
			return true;
		}
        
        /// <summary>
        /// Every scale change refreshes the manager's manual-scale button, whose state depends on
        /// the visible range.
        /// </summary>
        void OnScaled(object obj, EventArgs e)
        {
            atManager.Manager.UpdateBtnManualScale();
        }
		public override bool Hidden
		{
			// The axis is shown only in `Contour` layout mode and hidden in every other mode.
			get { return !(atManager.Manager.LayoutManager.LayoutMode == LayoutMode.Contour); }
		}
		/// <summary>
		/// `NrPlanes` maps the 0-based record to plane value record + 1. `TimeStamps` goes through
		/// the record's center time on the synchronization curve. -1 means no pixel could be found.
		/// </summary>
		public int GetPixelByRecord(int selectedRecord)
		{
			if (axisTimeType == AxisTimeType.NrPlanes)
			{
				int value = selectedRecord + 1;
				return CurrentScale.TransformToPixel(value);
			}
			else
			{
				Curve c = atManager.Manager.AcManager.GetSynchronizationCurve();
				if (c != null)
				{
					CurveData cd = c.GetCurveData(selectedRecord);
					if (cd != null)
						return GetPixelByRealTime(cd.CenterTime);
				}
			}
			return -1;
		}
		/// <summary>
		/// returns the pixel, -1 if modus is not right
		/// </summary>
		public int GetPixelByRealTime(long realTime)
		{
			if (axisTimeType != AxisTimeType.TimeStamps) return -1;
			double axisTime = GetAxisTimeByRealTime(realTime);
			return CurrentScale.TransformToPixel(axisTime);
		}
		/// <summary>
		/// Axis value v maps to last − range + v. With a range of 10000 ms, v = 10000 gives the
		/// last center timestamp and v = 0 gives the timestamp 10 s earlier. Both values are
		/// truncated to whole milliseconds before scaling to ticks.
		/// </summary>
		public long GetRealTimeByAxisTime(double axisValueMs)
		{
			long lastTimestamp = atManager.GetLastCenterTimestamp();
			long timeRangeTimestamp = (long)ManualTimeRangeMs * TimeSpan.TicksPerMillisecond;
			long axisValueTimestamp = (long)axisValueMs * TimeSpan.TicksPerMillisecond;
			return lastTimestamp - timeRangeTimestamp + axisValueTimestamp;
		}
		public string GetRealTimeStringByAxisTime(double axisValueMs)
		{
			long realTime = GetRealTimeByAxisTime(axisValueMs);
			return WaterfallAxisManager.ConvertToTime(Manager.GetView().ViewHost3.TimeSynchronizer, realTime);
		}
		/// <summary>
		/// convert pixel to diagram time
		/// </summary>
		public long RealTimeByPixel(int pixel)
		{
			// The pixel is turned into an axis value first, and then interpreted according to the
			// current mode.
			double value = CurrentScale.TransformToScale(pixel);
			return GetRealTimeByValue(value);
		}
		public long GetRealTimeByValue(double axisValue)
		{
			if (axisTimeType == AxisTimeType.NrPlanes)
			{
				Curve c = atManager.Manager.AcManager.GetSynchronizationCurve();
				if (c != null)
				{
					// Subtracting 1 turns the 1-based plane value back into the curve's index, the
					// inverse of `GetPixelByRecord`.
					return c.GetTime(axisValue - 1);
				}
			}
			else
			{
				return GetRealTimeByAxisTime(axisValue);
			}
			// `long.MinValue` signals that no synchronization curve exists in `NrPlanes` mode.
			return long.MinValue;
		}
		/// <summary>
		/// Inverse of `GetRealTimeByAxisTime`: range minus age, in milliseconds. Example: a range
		/// of 10000 ms and a sample 2500 ms older than the last center gives 7500. Data older than
		/// the range gives negative values. The long division truncates before the result becomes a
		/// double.
		/// </summary>
		public double GetAxisTimeByRealTime(long realTime)
		{
			if (axisTimeType != AxisTimeType.TimeStamps) return -1;
			long currentTime = atManager.GetLastCenterTimestamp();
			long maxAgeTimestamp = manualTimeRangeMs * TimeSpan.TicksPerMillisecond;
			long timeOld = currentTime - realTime;
			return (maxAgeTimestamp - timeOld) / TimeSpan.TicksPerMillisecond;
		}
	}
}
