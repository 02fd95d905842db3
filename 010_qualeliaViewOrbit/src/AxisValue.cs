/*
 * Drives one value axis of the orbit view: it owns the linear scale, the layout and the control of
 * the axis, plus three dynamic values for the zero label, the manual minimum and the manual
 * maximum. In Manual mode the range follows the dynamic minimum and maximum, which AdvanceTime
 * polls and hands to ManualScale when they change. In the automatic modes, AutoScale and
 * DynAutoScale derive the range from the visible extremes of the active curve and XY items on this
 * axis, and DynAutoInc merges each new range with the old one. Both paths compute a center value
 * and inner and outer circle values that circle mode draws relative to, and they publish the
 * resulting range for the main base axis through the layout manager. Settings move in and out
 * through AxisValueSettings: CreateSettings takes a snapshot, and ApplySettings or LoadFromXml
 * apply one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.Plugins.View;
using qualelia.View.Utility;
using qualelia.View.Utility.UserStrings;
using qualelia.View.Utility.UserStrings.UI;
using qualelia.View.Orbit.Properties;

namespace qualelia.View.Orbit
{
    internal class AxisValue : AxisZoom
    {
        //the manager of this view, passed in the constructor
        private Manager manager;


        //the actual scaling of the axis
        private ScaleDouble scale;

        //properties that can be set in the control panel
        //or by dynamic values
        private string name;
        /// <summary>
        /// Resolved against the view host by UpdateLabel when the label type is Custom.
        /// </summary>
        public UserString customLabel = UserString.FromString("");
        /// <summary>
        /// Text of the zero label, rebuilt by FormatZeroLabel from the current dynamic zero-label
        /// value.
        /// </summary>
        public string labelZero;
        /// <summary>
        /// Selects what UpdateLabel shows: the unit of the first curve on this axis, the custom
        /// label, or an empty text.
        /// </summary>
        public AxisValueLabelType labelType;

        //settings
        private bool bLabelZero;
        private AxisValueColorStyle colorStyle;
        private int customColorIndex;
        
        //display layout
        private AxisLayout layout;

        //the control itself
        private AxisValueControl control;

        //properties that can be set in the control panel
        private ScalingMode mode;
        private Position prefPos;

        //fields related to dynamic values
		private DynValue dynamicZeroLabel;
		/// <summary>
		/// Each DynValue keeps its settings object in the matching field so CreateSettings can
		/// clone the configuration it was built from.
		/// </summary>
		private DynValueSettings dynamicZeroLabelSettings;
		private DynValue dynamicMin;
        private DynValueSettings dynamicMinSettings;
        private DynValue dynamicMax;
        private DynValueSettings dynamicMaxSettings;

        /// <summary>
        /// NaN until AdvanceTime first polls the dynamic values; because NaN equals nothing, the
        /// first poll in Manual mode always counts as a change. ManualScale does nothing while
        /// either is NaN or infinite.
        /// </summary>
        private double previousDynamicMin = double.NaN;
        private double previousDynamicMax = double.NaN;

        //cache used in dynamic autoScale
        private double minCirclePercentage; //In [0,100]
		/// <summary>
		/// MaxValue and MinValue mean that no circle has been computed yet: the ToUse properties
		/// report 0 for them, and the Math.Min and Math.Max merge in DynAutoInc leaves the new data
		/// range unchanged.
		/// </summary>
		private double minCircleValue = double.MaxValue;
		private double maxCircleValue = double.MinValue;
        /// <summary>
        /// Makes the first DynAutoScale also run a full AutoScale; LoadFromXml clears it for Manual
        /// mode.
        /// </summary>
        private bool firstDynScale = true;

        private bool bShowMinMax = false;
        private bool bMainAxis;
        private int decimalPlaces;

        private bool bFlipped;

        private bool bShowAxis;

		/// <summary>
		/// Value drawn at the circle center; set by AutoScale, DynAutoScale and the main-axis
		/// branch of ManualScale, and reset to 0 by ApplySettings.
		/// </summary>
		private double centerValue;

        /// <summary>
        /// Starts from AxisValueSettings built from the profile for this number; LoadFromXml then
        /// overrides most of these fields.
        /// </summary>
        public AxisValue(Manager manager, int colorIndex, int number, bool bMainAxis)
        {
            this.bMainAxis = bMainAxis;
            this.manager = manager;
            control = new AxisValueControl(this);
		
            LayoutManager layoutManager = manager.LayoutManager;

			AxisValueSettings settings = new AxisValueSettings(number, bMainAxis, manager.View.Mode);

            mode = settings.mode;
            prefPos = settings.prefPosition;
            name = settings.name;
            bLabelZero = settings.bLabelZero;
            decimalPlaces = settings.decimalPlaces;
            colorStyle = settings.ColorStyle;
            customColorIndex = settings.CustomColorIndex;
            
            bFlipped = settings.Flipped;
            bShowAxis = settings.ShowAxis;
            labelType = settings.LabelType;
            customLabel = settings.CustomLabel;
            
		    // Each DynValue is configured from the settings clone kept beside it, and
		    // CreateSettings clones that again when saving.
		    dynamicZeroLabelSettings = settings.dynamicZeroLabel.Clone();
		    dynamicZeroLabel = new DynValue();
			dynamicZeroLabel.ApplyConfiguration(dynamicZeroLabelSettings, manager.View.Provider, null);
            dynamicMinSettings = settings.dynamicMin.Clone();
			dynamicMin = new DynValue();
			dynamicMin.ApplyConfiguration(dynamicMinSettings, manager.View.Provider, null);
            dynamicMaxSettings = settings.dynamicMax.Clone();
			dynamicMax = new DynValue();
            dynamicMax.ApplyConfiguration(dynamicMaxSettings, manager.View.Provider, null);

			// The extreme range starts as the full double range; in this code only a main axis
			// narrows it, through SetExtremeRange.
			scale = ScaleDouble.Create(ScaleType.Linear, double.MinValue, double.MaxValue, settings.min, settings.max);
            // Subscribed again in LoadFromXml whenever the scale object is replaced.
            scale.Scaled += OnScaled;
            
            minCirclePercentage = AxisValueSettings.GetMinCirclePercentageDefault(manager.View.Mode);

            layout = new AxisValueLayout(this,
                                         layoutManager.ValueAlign,
                                         layoutManager.GetValuePos(prefPos),
                                         bFlipped,
										 settings.notation, colorIndex);
        }
        
        /// <summary>
        /// Unregisters the three dynamic values from the view's data provider.
        /// </summary>
        public override void Dispose()
        {
            if(dynamicZeroLabel != null) dynamicZeroLabel.Remove(manager.View.Provider);
            if(dynamicMin != null) dynamicMin.Remove(manager.View.Provider);
            if(dynamicMax != null) dynamicMax.Remove(manager.View.Provider);
        }

        /// <summary>
        /// A snapshot of the live state: the range comes from the scale and the position and
        /// notation from the layout, not from stored fields, with new clones of the dynamic
        /// settings.
        /// </summary>
        public AxisValueSettings CreateSettings()
        {
            return new AxisValueSettings(0, bMainAxis, manager.View.Mode)
            {
                mode = mode,
                prefPosition = layout.Position,
                min = scale.Min,
                max = scale.Max,
                notation = layout.Notation,
                name = name,
                bLabelZero = bLabelZero,
                decimalPlaces = DecimalPlaces,
                
                dynamicZeroLabel = dynamicZeroLabelSettings.Clone(),
                dynamicMin = dynamicMinSettings.Clone(),
                dynamicMax = dynamicMaxSettings.Clone(),
                
                minCirclePercentage = minCirclePercentage,
                bShowMinMax = bShowMinMax,
                
                ColorStyle = colorStyle,
                CustomColorIndex = customColorIndex,
                LabelType = labelType,
                CustomLabel = customLabel,

                Flipped = bFlipped,
                ShowAxis = bShowAxis
                
            };
        }

        //change the axis display or scaling layout
        public void ApplySettings(AxisValueSettings s, SettingsActions actions)
        {
            //update notation
			if(s.notation != layout.Notation)
			{
				// When DoLayout returns true after the notation change, the caller is asked for a
				// full layout; otherwise only this control is repainted.
				layout.Notation = s.notation;
                using (Graphics g = control.CreateGraphics())
                    if (layout.DoLayout(g)) actions.FullLayout = true;
                    else control.Invalidate();
			}

            //apply general settings
            bMainAxis = s.MainAxis;
            name = s.name;
            bLabelZero = s.bLabelZero;
            
            dynamicZeroLabelSettings = s.dynamicZeroLabel.Clone();
            dynamicZeroLabel.ApplyConfiguration(dynamicZeroLabelSettings, manager.View.Provider, null);
            dynamicMinSettings = s.dynamicMin.Clone();
            dynamicMin.ApplyConfiguration(dynamicMinSettings, manager.View.Provider, null);
            dynamicMaxSettings = s.dynamicMax.Clone();
            dynamicMax.ApplyConfiguration(dynamicMaxSettings, manager.View.Provider, null);

            minCirclePercentage = s.minCirclePercentage;

            bShowMinMax = s.bShowMinMax;
            
            decimalPlaces = s.decimalPlaces;
            // Formatted after decimalPlaces is updated, so the new precision applies at once.
            labelZero = FormatZeroLabel( dynamicZeroLabel.CurrentValue );

            
            colorStyle = s.ColorStyle;
            customColorIndex = s.CustomColorIndex;
            labelType = s.LabelType;
            customLabel = s.CustomLabel;
            
            bFlipped = s.Flipped;
            bShowAxis = s.ShowAxis;
            
            layout.Flipped = bFlipped;

            // Resetting the circle values to their sentinels makes DynAutoInc start merging afresh
            // and makes the ToUse properties report 0 until the next scaling.
            minCircleValue = double.MaxValue;
            maxCircleValue = double.MinValue;
            centerValue = 0;

            //change the mode
            if (mode != s.mode || s.mode == ScalingMode.Manual)
            {
                // Manual mode is reapplied on every call, even when the mode is unchanged; the
                // automatic modes rescale only when the mode switches.
                mode = s.mode;
                if (mode == ScalingMode.Manual) ManualScale();
                else this.DynAutoScale();

                using (Graphics g = control.CreateGraphics())
                    if (layout.DoLayout(g)) actions.FullLayout = true;
                    else control.Invalidate();
            }

            //change the prefered position
            if (prefPos != s.prefPosition)
            {
                prefPos = s.prefPosition;

                // A new preferred position makes the axis manager recompute positions, and a full
                // layout is requested.
                manager.AcManager.UpdatePositions();

                actions.FullLayout = true;
            }

            manager.AdditionalLegend.UnitUpdated();
        }

        /// <summary>
        /// Returns true only when the shown label text changed. With the Unit type and no curve on
        /// the axis, or with any other type, the label becomes empty.
        /// </summary>
        public bool UpdateLabel()
        {
            string label = string.Empty;
            if(labelType == AxisValueLabelType.Unit)
            {
                List<IItem> safeItems = manager.AcManager.GetItems(this);
                foreach (IItem item in safeItems)
                {
                    // The first ItemCurve found supplies the unit; XY pairs and other items are
                    // passed over.
                    if (item is ItemCurve)
                    {
                        ItemCurve itemCurve = (ItemCurve)item;

                        label = itemCurve.Unit;
                        break;
                    }

                    
                }
            }else if(labelType == AxisValueLabelType.Custom)
            {
                label = customLabel.Resolve(manager.View.Host);
            }
            
            string oldLabel = layout.Label;
            layout.Label = label;
            return oldLabel != label;
        }
        
        public string GetLabel()
        {
            if (!String.IsNullOrEmpty(layout.Label))
            {
                return layout.Label;
            }
            return "";
        }

        //Dynamic values
        public void AdvanceTime(long timeRef)
        {
            // Polls the dynamic values at timeRef: a zero label triggers a redraw on every call,
            // while the manual range redraws only when the polled min or max differs from the last
            // poll.
            bool bRedraw = false;
            
            if (bLabelZero)
            {
				dynamicZeroLabel.UpdateValue( timeRef );
                labelZero = FormatZeroLabel( dynamicZeroLabel.CurrentValue );
                scale.FormatWithPrecision( this, DecimalPlaces );
                bRedraw = true;
            }
             
			if (mode == ScalingMode.Manual)
            {
                //update dyn min max
                dynamicMin.UpdateValue(timeRef);
                double min = dynamicMin.CurrentValue;
                dynamicMax.UpdateValue(timeRef);
                double max = dynamicMax.CurrentValue;
                     
                //only redraw if value has changed
                if(min != previousDynamicMin || max != previousDynamicMax)
                {
                    previousDynamicMin = min;
                    previousDynamicMax = max;

                    // ManualScale reads previousDynamicMin and previousDynamicMax, so they must be
                    // stored first.
                    ManualScale();
                    bRedraw = true;
                }
            }

            if (bRedraw)
            {
                // The layout runs before the repaint so the control draws at its new size.
                manager.LayoutManager.DoLayout();
                control.Invalidate();
            }
        }

        /// <summary>
        /// Uses fixed-point format with decimalPlaces digits, and any negative count falls back to
        /// 0: 3.14159 gives "3.14" with 2 places and "3" with -1.
        /// </summary>
        public string FormatZeroLabel(double value)
        {
            return value.ToString("f" + (decimalPlaces >  -1 ? decimalPlaces.ToString() : "0"));
        }

        /// <summary>
        /// Appends the channel id of each dynamic value that has one, without checking for ids
        /// already in the list.
        /// </summary>
        public void GetChannels(List<string> channels)
        {
            if(!String.IsNullOrEmpty(dynamicZeroLabel.ChannelId))
                channels.Add(dynamicZeroLabel.ChannelId);
            if(!String.IsNullOrEmpty(dynamicMin.ChannelId))
                channels.Add(dynamicMin.ChannelId);
            if (!String.IsNullOrEmpty(dynamicMax.ChannelId))
                channels.Add(dynamicMax.ChannelId);
        }

        public double CenterValue => centerValue;

        //If circle mode is active, return center value.
        //Otherwise, return zero.
        public double CenterValueToUse => EnableCenterValue ? centerValue : 0.0;

        public bool EnableCenterValue =>
            //only in circle mode drawing results are dependent on center value
            manager.View.Mode == OrbitView.ViewMode.Circle;

        public double MinCirclePercentage => minCirclePercentage;

        //These values are used for view
        public double MinCircleValueToUse => 
            EnableCenterValue && minCircleValue != double.MaxValue ? minCircleValue : 0.0;


        /// <summary>
        /// Both ToUse properties report 0 outside circle mode and before any circle has been
        /// computed.
        /// </summary>
        public double MaxCircleValueToUse => 
            EnableCenterValue && maxCircleValue != double.MinValue ? maxCircleValue : 0.0;

        public int DecimalPlaces => decimalPlaces;


        /// <summary>
        /// Gets the factor by which min and max is multiplied, in order to get a beautiful margin-looking value.
        /// </summary>
        protected double MarginFactor => manager.View.Mode == OrbitView.ViewMode.Circle ? 1.1 : 1.4;
        public bool ShowMinMax => bShowMinMax;

        //provide access to internal members  
        /// <summary>
        /// A readonly field, denoting the Manager which represents the control.
        /// </summary>
        public override Manager Manager => manager;

        /// <summary>
        /// Gets the scale, which is the mapping from value domain to pixel domain.
        /// </summary>
        public override ScaleDouble Scale => scale;

        public override AxisLayout Layout => layout;

        public override AxisControl Control => control;

        public override Position PrefPos => prefPos;

        public override bool IsAlone()
        {
            return manager.AcManager.IsAlone(this);
        }

		public bool MainAxis => bMainAxis;

		public override bool AllowMouseEvents()
        {
            return manager.View.AllowInteraction;
        }

        //set the scale (min max) to fit all the data appropriately
        public override bool AutoScale()
        {
            double min, max;
            GetMinMax(out min, out max);

            //to prevent crash cause by the negative or infinite value of min and max
            if (double.IsInfinity(min) || double.IsInfinity(max))
            {
                // GetMinMax reports infinite extremes when no active curve or XY pair is on the
                // axis; the scale is then left as it is, only the base axis is re-adapted, and
                // true is returned.
                manager.LayoutManager.AdaptOrbitBaseScaleToValueScale();
                return true;
            }
            
            //from min and max, find min and max circle
            if (mode == ScalingMode.DynAutoInc)
            {
                // Merging with the previous circle values keeps the range from shrinking between
                // calls; the sentinels set by ApplySettings leave the data range unchanged.
                max = Math.Max(max, maxCircleValue);
                min = Math.Min(min, minCircleValue);
            }
			double dif = max - min;
            double percentage = minCirclePercentage / 100.0;
            
			//apply the min circle
            if( minCirclePercentage > 0 )
			{
			    // Worked example: data 20..100 with minCirclePercentage 20 gives dif 80, norm 0.8,
			    // dif 100 and min 0, so the center sits at 0 and the data minimum 20 lands exactly
			    // on the minimum circle.
			    double norm = 1 - percentage;
				dif /= norm;
				min = max - dif;
			}
			centerValue = min;
			
			//compute minCircleValue, which is determined regardless of mode
			//dif is necessary because min may change in later autoscaling
			dif = max - centerValue;
			// In the example, minCircleValue = 0 + 100 * 0.2 = 20 and maxCircleValue = 100.
			minCircleValue = centerValue + dif * percentage;
			maxCircleValue = max;
			
			// Values are drawn relative to CenterValueToUse (the center in circle mode, zero where
			// they are drawn raw), so the range reaches the value farthest from it.
			dif = Math.Max(max - CenterValueToUse, CenterValueToUse - centerValue);
			// The range is symmetric around zero. With data 20..100 and no minimum circle, circle
			// mode gives dif 80 and a range of -88..88 (factor 1.1); other modes use zero as the
			// reference, giving dif 100 and -140..140 (factor 1.4).
			min = -dif * MarginFactor;
                  max =  dif * MarginFactor;

            // Only the main axis is widened to the pixel ratio of the base axis and given matching
            // extreme limits.
            if( MainAxis ) UpdateMinMaxForMainBaseAxis(ref min, ref max);
            

            ScaleDouble sc = CurrentScale;
            double oldMin = sc.Min, oldMax = sc.Max;

            if( MainAxis ) sc.SetExtremeRange(min, max);
            sc.SetRange(min, max);

            //To get an automatic margin: See what pixels that gets mapped out:
            min = sc.TransformToScale( control.PixelPastMin( 10 ) );
            max = sc.TransformToScale( control.PixelPastMax( 10 ) );
            sc.SetRange(min, max);
			
            // Returns true and re-adapts the base axis only when the final range differs from the
            // range before the call.
            bool res = (oldMin != sc.Min) || (oldMax != sc.Max);
            if(res)
                manager.LayoutManager.AdaptOrbitBaseScaleToValueScale();
            return res;
        }

        /// <summary>
        /// Restores the range for the current mode; in the automatic modes this is a full
        /// AutoScale, not the merging DynAutoScale.
        /// </summary>
        public void ResetMainAxisScale()
        {
            if( mode == ScalingMode.Manual )
            {
                ManualScale();
            }
            else
            {
                this.AutoScale();
            }
        }

        /// <summary>
        /// Gets the name which is displayed in the legend
        /// </summary>
        public string Name => name;

		/// <summary>
		/// Builds the axis from the profile defaults through the constructor, with color index 0,
		/// and then overwrites each setting from the XML.
		/// </summary>
		public static AxisValue LoadFromXml(XmlNode node, Manager manager, int number)
        {
            var settings = AxisValueSettings.LoadFromXml(node, manager.View.Mode, number);
            
            var res = new AxisValue( manager, 0, number, settings.MainAxis );

			//apply general settings
		    res.scale = ScaleDouble.Create(ScaleType.Linear,
		                                  double.MinValue, double.MaxValue,
		                                  settings.min, settings.max);
		    // The replacement scale needs its own Scaled subscription; the scale created by the
		    // constructor is replaced.
		    res.scale.Scaled += res.OnScaled;
		    
			res.mode = settings.mode;
			// So a later switch to an automatic mode skips the initial AutoScale pass in
			// DynAutoScale.
			if( settings.mode == ScalingMode.Manual )
			    res.firstDynScale = false;
			res.layout.Notation = settings.notation;
			res.layout.Position = settings.prefPosition;
			res.prefPos = settings.prefPosition;
				
			res.name = settings.name;

			res.dynamicZeroLabelSettings = settings.dynamicZeroLabel;
			res.dynamicZeroLabel.ApplyConfiguration(settings.dynamicZeroLabel, manager.View.Provider, null);
            res.dynamicMinSettings = settings.dynamicMin;
			res.dynamicMin.ApplyConfiguration(settings.dynamicMin, manager.View.Provider, null);
            res.dynamicMaxSettings = settings.dynamicMax;
			res.dynamicMax.ApplyConfiguration(settings.dynamicMax, manager.View.Provider, null);

            res.bLabelZero = settings.bLabelZero;
            res.decimalPlaces = settings.decimalPlaces;
			res.minCirclePercentage = settings.minCirclePercentage;
            res.bShowMinMax = settings.bShowMinMax;
            res.colorStyle = settings.ColorStyle;
            res.customColorIndex = settings.CustomColorIndex;
            res.labelType = settings.LabelType;
            res.customLabel = settings.CustomLabel;

            res.bFlipped = settings.Flipped;
            res.layout.Flipped = res.bFlipped;
            res.bShowAxis = settings.ShowAxis;
            
			return res;
        }


	    /// <summary>
	    /// Goes through CreateSettings, so the saved range and position are the live scale and
	    /// layout values.
	    /// </summary>
	    public void SaveToXml(XmlTextWriter xmlOut)
        {
            CreateSettings().SaveToXml(xmlOut);
        }

        //public properties to access private fields
	    public AxisValueColorStyle ColorStyle => colorStyle;
        public int CustomColorIndex => customColorIndex;
	    public ScalingMode Mode => mode;
	    public int ColorIndex
	    {
	        get => layout.ColorIndex;
	        set => layout.ColorIndex = value;
	    }
        
        /// <summary>
        /// Overload that discards whether the circle values changed.
        /// </summary>
        public bool DynAutoScale()
        {
            bool bTransformedScaleChanged;
            return DynAutoScale(out bTransformedScaleChanged);
        }

		//returns true when the Zoom has changed
		//bTransformedScaleChanged is set to true when the relative autoscale position has changed
        public bool DynAutoScale(out bool bTransformedScaleChanged)
        {
            // Follows AutoScale, but leaves the scale alone in Manual mode or on NaN or infinite
            // extremes, and merges with the old range in DynAutoInc.
            bool res = false;
            double oldMinCircle = minCircleValue;
            double oldMaxCircle = maxCircleValue;
            double oldCenter = centerValue;
            
            try
            {
                // Early returns still pass through finally, so bTransformedScaleChanged is always
                // assigned by comparing the circle values with the ones saved above.
                if (mode == ScalingMode.Manual)
                    return false;

                double min, max;
                GetMinMax(out min, out max);
                if ( double.IsInfinity(min) || double.IsInfinity(max) ) 
                    return false;
                if ( double.IsNaN(min) || double.IsNaN(max) )
                    return false;

                //from min and max, find min and max circle
                if (mode == ScalingMode.DynAutoInc)
                {
                    max = Math.Max(max, maxCircleValue);
                    min = Math.Min(min, minCircleValue);
                }
                double dif = max - min;
                double percentage = minCirclePercentage / 100.0;

                //apply the min circle
                if (minCirclePercentage > 0)
                {
                    double norm = 1 - percentage;
                    dif /= norm;
                    min = max - dif;
                }
                centerValue = min;
                
                //compute minCircleValue, which is determined regardless of mode
			    //dif is necessary because min may change in later autoscaling
			    dif = max - centerValue;
			    minCircleValue = centerValue + dif * percentage;
			    maxCircleValue = max;

                // Values are drawn relative to CenterValueToUse, as in AutoScale.
                dif = Math.Max(max - CenterValueToUse, CenterValueToUse - centerValue);

                min = -dif * MarginFactor;
                max =  dif * MarginFactor;

                if (MainAxis) UpdateMinMaxForMainBaseAxis(ref min, ref max);

                //update scale at the first time
                if (firstDynScale)
                {
                    firstDynScale = false;
                    // On the first call AutoScale sets the range and circles directly, and res
                    // keeps its result so a change made there is still reported after the code
                    // below sets the range again.
                    res = AutoScale();
                }

                // The span check below keeps max - min at least a millionth of |min|; for example,
                // min -5 forces max up to at least -4.999995.
                double oldMin = scale.Min, oldMax = scale.Max;

                //avoid visualization errors, when scale is too small
                if ((max - min) * 1e6 < Math.Abs(min))
                    max = min + 1e-6 * Math.Abs(min);

                if (MainAxis) scale.SetExtremeRange(min, max);
                scale.SetRange(min, max);

                min = scale.TransformToScale(control.PixelPastMin(10));
                max = scale.TransformToScale(control.PixelPastMax(10));

                //set scale range for inc mode
                if (mode == ScalingMode.DynAutoInc)
                {
                    // In this mode the visible range is widened to cover both the previous range
                    // and the new one.
                    min = Math.Min(oldMin, min);
                    max = Math.Max(oldMax, max);

                    if (MainAxis) scale.SetExtremeRange(min, max);
                    scale.SetRange(min, max);
                }
                else if (MainAxis)
                    scale.SetExtremeRange(min, max);

                res = res || (scale.Min != oldMin) || (scale.Max != oldMax);

				// The final range is then published for the base axis through the layout manager.
				if( manager.AbManager.MainAxis != null )
					manager.LayoutManager.AutoScaleOrbitBaseAxis = new AutoScaleOrbitBaseAxis(scale.Min, scale.Max, manager.AbManager.MainAxis.Scale);
            }
            finally
            {
                bTransformedScaleChanged = centerValue != oldCenter || minCircleValue != oldMinCircle || maxCircleValue != oldMaxCircle;
            }
            
            return res;
        }
        
        //returns the minimum and maximum value of visible items on this axis
        private void GetMinMax( out double vMin, out double vMax)
        {
            // Starting at +infinity and -infinity means an axis with no active curve or XY pair
            // returns infinite extremes, which both autoscale methods test for.
            vMin = double.PositiveInfinity;
            vMax = double.NegativeInfinity;
 
            double min, max;
            foreach (IItem item in manager.AcManager.GetItems(this))
            {
                ItemCurve itemCurve = item as ItemCurve;
                if (itemCurve != null && item.IsActive())
                {
                    itemCurve.GetVisibleExtremes(out min, out max);
                    vMin = Math.Min(vMin, min);
                    vMax = Math.Max(vMax, max);
                }
                else
                {
                    ItemXYPair itemXYPair = item as ItemXYPair;
                    if (itemXYPair != null && item.IsActive())
                    {
                        itemXYPair.GetVisibleExtremes(out min, out max);
                        vMin = Math.Min(vMin, min);
                        vMax = Math.Max(vMax, max);
                    }
                }
            }
        }

        /// <summary>
        /// Worked example: with a value axis 400 pixels long and a base axis of 200, a range of
        /// -10..10 gets ratio 2, mid 0 and half-span 20, and becomes -20..20. Nothing changes if
        /// the base axis has at least as many pixels or either length is 0.
        /// </summary>
        private void UpdateMinMaxForMainBaseAxis(ref double min, ref double max)
        {
            //maybe we need to alter the range for AutoScaling based on the base axis
			AxisBase basis = manager.AbManager.MainAxis;
            
			if( basis == null ) return;
            
            int basisPixels = basis.Control.PixelRange;
			int valuePixels = control.PixelRange;
            if (basisPixels == 0 || valuePixels == 0)
                return;
      
            if (basisPixels < valuePixels)
            {
                //give the scale a margin such that all points can be visible
                double ratio = (double)valuePixels / (double)basisPixels;
                double mid = (max + min) / 2;
                double dif = (max - min) / 2 * ratio;
                min = mid - dif;
                max = mid + dif;
            }
        }

        /// <summary>
        /// Sets the base axis scale sc so that it spans as many value units per pixel as the value
        /// range does on the value axis. Example: -10..10 over 400 pixels and a 200-pixel base axis
        /// give ratio 0.5 and a base range of -5..5, 0.05 units per pixel on both. Returns false
        /// when there is no base axis, a length is 0, or sc already has exactly this range and
        /// these extremes.
        /// </summary>
        public bool AutoScaleOrbitBaseAxis(ScaleDouble sc, double valueAxisMin, double valueAxisMax)
        {
            AxisBase basis = manager.AbManager.MainAxis;
            if (basis == null) return false;
            
            //we first update AxisBase so we have the correct layout info
            using (Graphics g = manager.Chart.CreateGraphics())
            {
                // The base layout is refreshed first so that its PixelRange reflects the current
                // size.
                basis.Layout.DoLayout(g);
            }

            int basisPixels = basis.Control.PixelRange;
            int valuePixels = control.PixelRange;
            if (basisPixels == 0 || valuePixels == 0)
            {
                return false; //somehow, this control has no size assignment
            }

            double ratio = (double)basisPixels / (double)valuePixels;
            double mid = (valueAxisMax + valueAxisMin) / 2;
            double dif = (valueAxisMax - valueAxisMin) / 2 * ratio;
            double min = mid - dif;
            double max = mid + dif;

            if (sc.Min == min && sc.Max == max && sc.MinExtreme == min && sc.MaxExtreme == max)
                return false;
            sc.SetExtremeRange(min, max);
            sc.ZoomByValues(min, max);
            return true;

        }

        /// <summary>
        /// Works from the last polled dynamic min and max, so it returns false until AdvanceTime
        /// has seen finite values. A secondary axis just takes that range; a main axis in cross
        /// mode also fixes its extremes and passes the range to the base axis; the remaining
        /// main-axis case builds a symmetric range around the center.
        /// </summary>
        public bool ManualScale()
        {
            if( DoubleEx.IsNaNOrInfinity(previousDynamicMin) || DoubleEx.IsNaNOrInfinity(previousDynamicMax ) )
			{
                return false;
			}
  
            if( !MainAxis )
            {
                CurrentScale.SetRange(previousDynamicMin,previousDynamicMax); 
            }
            else if( manager.View.Mode == OrbitView.ViewMode.Cross )
            {
                CurrentScale.SetExtremeRange( previousDynamicMin, previousDynamicMax);
                CurrentScale.SetRange(previousDynamicMin,previousDynamicMax); 
				if( manager.AbManager.MainAxis != null )
                    manager.LayoutManager.AutoScaleOrbitBaseAxis = new AutoScaleOrbitBaseAxis(previousDynamicMin, previousDynamicMax, manager.AbManager.MainAxis.CurrentScale);
           }
            else
            {
                //for circle mode
                double max = previousDynamicMax;
                double min = previousDynamicMin;
                double dif = max - min;
                double percentage = minCirclePercentage / 100.0;


                //apply the min circle
                if (minCirclePercentage > 0)
                {
                    double norm = 1 - percentage;
                    dif /= norm;
                    min = max - dif;
                }

				// Worked example: dynamic 20..100 at 20 percent gives dif 100, center 0, a scale
				// of -100..100 and minCircleValue 20. Unlike the autoscale paths, no margin factor
				// is applied, and the 1e-6 floor keeps the range open when min equals max and
				// there is no minimum circle.
				dif = Math.Max(1e-6, dif);
				double cmin = -dif;
                double cmax =  dif;
                
                centerValue = min;
			
			    //compute minCircleValue, which is determined regardless of mode
			    //dif is necessary because min may change in later autoscaling
			    minCircleValue = min + dif * percentage;
			    maxCircleValue = max;
			    
                CurrentScale.SetExtremeRange(cmin,cmax);
                CurrentScale.SetRange(cmin,cmax);
                if( manager.AbManager.MainAxis != null )
				    manager.LayoutManager.AutoScaleOrbitBaseAxis = new AutoScaleOrbitBaseAxis(cmin,cmax,manager.AbManager.MainAxis.CurrentScale);
            }
			

            return true;
        }

        public bool CanManualScale()
        {
            return mode == ScalingMode.Manual;
        }

        public bool Flipped => bFlipped;

        /// <summary>
        /// Every Scaled event refreshes the view's manual-scale button.
        /// </summary>
        private void OnScaled(object obj, EventArgs e)
        {
            manager.View.UpdateBtnManualScale();
        }
    }
}
