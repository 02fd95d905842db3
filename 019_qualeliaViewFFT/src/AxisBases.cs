/*
 * Provides the two axes tied to the base direction of an FFT view: a zoomable `AxisBase` and an
 * `AxisFactor` whose values come from a static default or a channel. Each is built from an
 * `AxisBaseSettings`, gives its current state back through `CreateSettings`, and takes changes
 * through `ApplySettings`. That method compares each field, copies the ones that differ and
 * returns whether anything changed, so the caller can decide whether a relayout is needed. The
 * scale type is not taken from the settings but from `manager.GetAbScaleType()`, and the scale is
 * rebuilt whenever the two disagree. `AxisFactor` only creates its `DynValueRetriever` when the
 * manager is a concrete `Manager`, so each use of it checks for null.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using qualelia.View.FFT;
using qualelia.View.Utility;

using qualelia.Utility;
using System.ComponentModel;
using qualelia.Logging;
using static qualelia.View.FFT.Utility;
using qualelia.Client.View;
using qualelia.Client.Data;
using System.Drawing.Drawing2D;

namespace qualelia.View.FFT
{
	public class AxisBase : AxisZoom
	{
		IGraphManager manager;
		Position prefPos;
		ScaleDouble scale;
		AxisLayout layout;
		AxisBaseControl control;
		//unit == the unit of the wished output value, f.e: mg, g and a frequency in Hz
		//so showed base units are units inside the base -> the unit of the wished output value
		//for f.e.: Hz, m/s²
		//unit is the unit for the phsical description: f.e.: percent, m/s², Hz
		//unit is the unit of one of the child of the base axis
		//this is sufficient for a linear base
		//this is not sufficient for an orde base in this case the displayed unit have to be something like this 1/XX.XX
		string valueUnit;
		string displayedUnit;
		bool bVisible;
		AxisBaseType axisBaseType;
		Guid id;

        public AxisBase(IGraphManager manager, AxisBaseType axisBaseType, ScaleType type, AxisBaseSettings s)
		{
			this.manager = manager;
			this.axisBaseType = axisBaseType;
			this.control = new AxisBaseControl(this);
			this.prefPos = s.Position;
			// Extremes and visible range both start at 0..500 and stay there until settings or
			// zooming change them.
			this.scale = ScaleDouble.Create(type, 0, 500, 0, 500);
            // Alignment, screen position and flip come from the manager; the preferred position is
            // mapped through `GetBasePos`.
            layout = new AxisBaseLayout(this, manager.GetBaseAlign(), manager.GetBasePos(prefPos),manager.IsBaseFlipped(), s.Notation, -1);
			valueUnit = s.ValueUnit;
			displayedUnit = s.DisplayedUnit;
			id = s.Id;
			bVisible = s.Visible;
			// The label starts as the displayed unit whatever the show-units state is;
			// `ApplySettings` or `ApplyShowUnit` clear it afterwards when units are hidden.
			layout.Label = s.DisplayedUnit;
		}

        public string ValueUnit
        {
            get { return valueUnit; }
        }
        public string DisplayedUnit
        {
            get { return displayedUnit; }
        }
        public bool Visible
        {
            get { return bVisible; }
        }
		public Guid Id
		{
			get { return id; }
		}

        public AxisBaseSettings CreateSettings()
        {
            AxisBaseSettings settings = new AxisBaseSettings(manager.GetView().Mode, axisBaseType);
            // Reference comparison: only the axis instance the manager currently uses for ticks is
            // marked as tick generator.
            settings.TickGenerator = this == manager.GetTickAxis();

            settings.Notation = layout.Notation;
            settings.DisplayedUnit = displayedUnit;
            settings.ValueUnit = valueUnit;
            settings.Position = prefPos;
            settings.Visible = bVisible;
			settings.Id = id;
            return settings;
        }
        /// <summary>
        /// Returns true as soon as any field, the scale type or the label differed, so callers can
        /// skip a relayout when nothing changed.
        /// </summary>
        public bool ApplySettings(AxisBaseSettings s, bool bShowUnits)
		{
			bool changed = false;
			if (this.axisBaseType != s.AxisType)
			{
				changed = true;
				this.axisBaseType = s.AxisType;
			}
			if (this.displayedUnit != s.DisplayedUnit)
			{
				changed = true;
				this.displayedUnit = s.DisplayedUnit;
			}
			if (this.valueUnit != s.ValueUnit)
			{
				changed = true;
				this.valueUnit = s.ValueUnit;
			}
			if (s.Notation != layout.Notation)
			{
				changed = true;
				layout.Notation = s.Notation;
			}
			if (this.prefPos != s.Position)
			{
				changed = true;
				this.prefPos = s.Position;
			}
            // The wanted type comes from the manager, not from `s`. Zoom is cleared first, then a
            // scale of the new type is created with the old extremes and old min/max, so the
            // visible range survives a linear/log switch.
            if (scale.Type != manager.GetAbScaleType())
            {
                changed = true;
                manager.ZoomClear(false);
                scale = ScaleDouble.Create(manager.GetAbScaleType(), scale.MinExtreme, scale.MaxExtreme, scale.Min, scale.Max);
            }

			if (this.bVisible != s.Visible)
			{
				changed = true;
				this.bVisible = s.Visible;
			}
			if (this.id != s.Id)
			{
				changed = true;
				this.id = s.Id;
			}
            // The label follows `bShowUnits`: either `s.DisplayedUnit` or empty. It counts as a
            // change only when the label actually differs.
            if (bShowUnits)
            {
                if (layout.Label != s.DisplayedUnit)
                {
                    layout.Label = s.DisplayedUnit;
                    changed = true;
                }
            }
			else
			{
				if (layout.Label != string.Empty)
				{
					layout.Label = string.Empty;
					changed = true;
				}
			}
			return changed;			
		}

        /// <summary>
        /// Unlike `ApplySettings`, this reports no change, so the caller must trigger any redraw
        /// itself.
        /// </summary>
        public void ApplyShowUnit(bool newShowUnit)
        {
            if (newShowUnit)
            {
                layout.Label = displayedUnit;
            }
            else
            {
                layout.Label = string.Empty;
            }
        }

        /// <summary>
        /// Returns true only when the scale was replaced. Extremes and the visible range carry
        /// over, and the zoom is cleared first.
        /// </summary>
        public bool ApplyScaleType(ScaleType newScaleType)
        {
            if (scale.Type != newScaleType)
            {
                manager.ZoomClear(false);
                scale = ScaleDouble.Create(newScaleType, scale.MinExtreme, scale.MaxExtreme, scale.Min, scale.Max);
                return true;
            }
            return false;
        }

        public override IGraphManager Manager
		{
			get { return manager; }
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
            get
            {
                return prefPos;
            }
		}
        public override bool AllowMouseEvents()
        {
            return true;
        }
        public override ScaleType CurrentScaleType
        {
            // Reports the manager's type, which can differ from `scale.Type` until `ApplySettings`
            // or `ApplyScaleType` brings the scale in line.
            get { return manager.GetAbScaleType(); }
        }
        public override bool AutoScale()
        {
            return AutoScale(true);
        }
        //to block zoom informations
        public bool AutoScale(bool sendZoomInformation = true)
        {
            // The local shadows the field and works on the `CurrentScale` provided by the base
            // class. Min and max are widened to its own extremes.
            ScaleDouble scale = CurrentScale;
			double oldMin = scale.Min;
			double oldMax = scale.Max;
			scale.SetRange(scale.MinExtreme, scale.MaxExtreme);
            if (sendZoomInformation)
            {
                ZoomInformationAutoScale zoom = new ZoomInformationAutoScale();
                if (ZoomInformationHandler != null)
                    ZoomInformationHandler(zoom);
            }
            // Reports whether the visible range moved. The zoom notification is sent even when
            // nothing moved.
            return oldMin != scale.Min || oldMax != scale.Max;
        }
        public bool CanDoAutoscale()
        {
            ScaleDouble scale = CurrentScale;
            // Returns false as soon as either end sits at its extreme, even when the other end is
            // still zoomed in.
            if (scale.Min == scale.MinExtreme || scale.Max == scale.MaxExtreme) return false;
            return true;
        }
        public override bool IsAlone()
        {
            return manager.IsAloneAb(this);
        }
        public bool ManualScale(AbManager abManager)
        {
            if (!CanManualScale(abManager)) return false;
			// Non-finite extremes would produce an unusable range, so the method stops before
			// touching `CurrentScale`.
			if (DoubleEx.IsNaNOrInfinity(scale.MinExtreme) || DoubleEx.IsNaNOrInfinity(scale.MaxExtreme))
				return false;
			ScaleDouble currentScale = CurrentScale;
            double oldMin = currentScale.Min;
            double oldMax = currentScale.Max;
			// The extremes are taken from the axis's own scale field, but they are applied to
			// `CurrentScale`.
			currentScale.SetRange(this.scale.MinExtreme, this.scale.MaxExtreme);
            return oldMin != currentScale.Min || oldMax != currentScale.Max;
        }
        public bool CanManualScale(AbManager abManager)
        {
            if (!abManager.IsManualScale) return false;
            // When the current range already equals the extremes there is nothing to do; the
            // manual-scale mode itself lives in `abManager`.
            if (scale.MinExtreme == CurrentScale.Min && scale.MaxExtreme == CurrentScale.Max) return false;
            return true;
        }
	}

	/// <summary>
	/// Axis whose unit and values come from a factor source rather than zooming. It derives from
	/// `Axis`, and its `AutoScale` never changes anything.
	/// </summary>
	public class AxisFactor : Axis
	{
		IGraphManager manager;
        Position prefPos;
        ScaleDouble scale;
		AxisLayout layout;
		AxisBaseControl control;
        string valueUnit;
		DynValueRetriever dynVal;
		DynValueSettings dynSettings;
		bool bVisible;
		Guid id;
		AxisBaseType axisBaseType;

		/// <summary>
		/// Default 0 until a caller sets it through `Factor`.
		/// </summary>
		double factor;

		public AxisFactor(IGraphManager manager, ScaleType type, AxisBaseSettings s)
		{
			this.manager = manager;
			this.control = new AxisBaseControl(this);
            this.prefPos = s.Position;
            this.scale = ScaleDouble.Create(type, 0, 500);
			layout = new AxisFactorLayout(this, manager.GetBaseAlign(), manager.GetBasePos(prefPos),manager.IsBaseFlipped(), s.Notation, -1);
            valueUnit = s.ValueUnit;
			// `DisplayedUnit` depends on the base axis's scale type at this moment, so the label
			// may need refreshing later through `ApplySettings`.
			layout.Label = DisplayedUnit;
            id = s.Id;
			bVisible = s.Visible;
			axisBaseType = s.AxisType;
			dynSettings = s.DynSettings;
			// The retriever needs the view's provider, which is only reachable through a concrete
			// `Manager`. With any other manager it stays null, and dynamic lookups fall back.
			if (manager is Manager)
			{
				dynVal = new DynValueRetriever(s.DynSettings, ((Manager)manager).View.Provider, ((Manager)manager));
				dynVal.ApplyConfiguration(s.DynSettings, ((Manager)manager).View.Provider);
			}
		}

		public void Dispose(DelayProvider provider)
		{
			if (dynVal != null && manager is Manager)
				dynVal.Dispose(provider);
		}

		public AxisBaseType AxisType
		{
			get { return axisBaseType; }
		}
		public double Factor
		{
			get { return factor; }
			set { factor = value; }
		}
		public DynValueSettings DynSettings
		{
			get { return dynSettings; }
		}
		public bool Visible
		{
			get { return bVisible; }
		}
		public Guid Id
		{
			get { return id; }
		}
        public string ValueUnit
        {
            get { return valueUnit; }
        }
        /// <summary>
        /// Under an inverted base scale type the unit is flipped by adding or stripping a leading
        /// "1/": "Hz" becomes "1/Hz", and "1/s" becomes "s". Null or empty gives "".
        /// </summary>
        public string DisplayedUnit
        {
            get
            {
                AxisBase baseAxis = manager.GetBaseAxis();
                if (baseAxis != null && AbManager.IsInvertedScaleType(baseAxis.CurrentScaleType))
                {
                    if (string.IsNullOrEmpty(valueUnit)) return "";
                    if (valueUnit.StartsWith("1/"))
                        return valueUnit.Substring(2, valueUnit.Length - 2);
                    else
                        return "1/" + valueUnit;
                }
                else
                {
                    return valueUnit;
                }
            }
        }

        public AxisBaseSettings CreateSettings()
        {
            AxisBaseSettings settings = new AxisBaseSettings(manager.GetView().Mode, axisBaseType);
            settings.TickGenerator = this == manager.GetTickAxis();

            
            settings.Notation = layout.Notation;

            settings.Position = prefPos;
            settings.ValueUnit = valueUnit;
            // Stored empty because this axis always derives its shown unit from `valueUnit` and
            // the base axis.
            settings.DisplayedUnit = "";
			// A clone is stored rather than the axis's own settings instance.
			settings.DynSettings = dynSettings.Clone();
			settings.Visible = bVisible;
			settings.Id = id;
            return settings;
        }

        public bool ApplySettings(AxisBaseSettings s, SettingsActions actions, bool bShowUnits)
		{
			bool changed = false;
			if (s.AxisType != this.axisBaseType)
			{
				changed = true;
				axisBaseType = s.AxisType;
			}
            if (s.ValueUnit != this.valueUnit)
            {
                changed = true;
                this.valueUnit = s.ValueUnit;
            }
            if (s.Notation != layout.Notation)
            {
                changed = true;
                layout.Notation = s.Notation;
            }
            if (this.prefPos != s.Position)
            {
                changed = true;
                this.prefPos = s.Position;
            }
            // Unlike `AxisBase`, the scale is rebuilt here without clearing the zoom first.
            if (scale.Type != manager.GetAbScaleType())
            {
                changed = true;
                scale = ScaleDouble.Create(manager.GetAbScaleType(), scale.MinExtreme, scale.MaxExtreme, scale.Min, scale.Max);
            }

			if (this.bVisible != s.Visible)
			{
				changed = true;
				this.bVisible = s.Visible;
			}
			// New dynamic settings reconfigure the retriever when it exists. They also ask the
			// caller to clear offline data, since values derived under the old source no longer
			// apply.
			if (!dynSettings.EqualsNotOverride(s.DynSettings))
			{
				changed = true;
				dynSettings = s.DynSettings;
				if (dynVal != null && manager is Manager)
				{
					dynVal.ApplyConfiguration(dynSettings, ((Manager)manager).View.Provider);
				}
				actions.clearAllDataOffline = true;
			}
			if (this.id != s.Id)
			{
				changed = true;
				this.id = s.Id;
			}
			if (bShowUnits)
			{
				// Compared against the derived unit, so a change of the base axis's scale type
				// alone can update the label here.
				if (layout.Label != DisplayedUnit)
				{
					layout.Label = DisplayedUnit;
					changed = true;
				}
			}
			else
			{
				if (layout.Label != string.Empty)
				{
					layout.Label = string.Empty;
					changed = true;
				}
			}
			return changed;			
		}

		public override IGraphManager Manager
		{
			get {return manager;}
		}
		public override ScaleDouble Scale
		{
			get {return scale;}
		}
        public override ScaleDouble CurrentScale
        {
            get
            {
                return scale;
            }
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
			get {return prefPos;}
		}
        public override bool AutoScale()
        {
            return false;
        }

        public override bool AllowMouseEvents()
        {
            return true;
        }
        public override ScaleType CurrentScaleType
        {
            get { return manager.GetAbScaleType(); }
        }

        public override bool IsAlone()
        {
            return manager.IsAloneAb(this);
        }

		/// <summary>
		/// Does nothing when no retriever was created.
		/// </summary>
		public void ResetBuffers()
		{
			if (dynVal != null)
				dynVal.Reset();
		}

		public double GetCurrentValue(CurveData cd)
		{
			// A static source ignores the curve data and always yields the configured default.
			if (dynSettings.IsStatic())
				return dynSettings.DefaultValue;
			// Otherwise the averaged value for the configured channel is read from the given curve
			// data.
			return cd.GetAveragedValue(dynSettings.ChannelId);
		}
		/// <summary>
		/// `double.MinValue` serves as the "no value" result, both when there is no retriever and
		/// when the averaged value is reported invalid.
		/// </summary>
		public double GetCurrentValue(qualelia.Client.Data.TimeRange timeRange)
		{
			if (dynSettings.IsStatic())
				return dynSettings.DefaultValue;
			bool calculatedValueValid;
			if (dynVal == null)
				return double.MinValue;
			double val = dynVal.GetAveragedValue(timeRange, out calculatedValueValid);
			if (calculatedValueValid)
				return val;
			else
				return double.MinValue;
		}
		/// <summary>
		/// Time advances are forwarded only when a retriever exists, keeping its buffered window in
		/// step with the view.
		/// </summary>
		public void AdvanceTime(AdvanceInfo[] advanceInfos)
		{
			if (dynVal != null)
				dynVal.AdvanceTime(advanceInfos);
		}
		public void AdvanceTime(long timeRef)
		{
			if (dynVal != null)
				dynVal.AdvanceTime(timeRef);
		}
	}
}
