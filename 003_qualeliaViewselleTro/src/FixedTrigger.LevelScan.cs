/*
 * Implements a level trigger for the scope. Each AdvanceTime call takes the newest tick for the
 * trigger curve's data provider and scans the recent window of that curve for a crossing of the
 * trigger value with the chosen slope. When Scan reports a tick, the method tells the base axis to
 * fire, rescales, recomputes paint data and redraws. The toolbar buttons built in InitToolBarItems
 * write mode and slope straight into the settings field, which Scan reads on the next cycle.
 * Setting Enabled or TriggerCurve resets prevAdvanceTick, so the next cycle only seeds its state
 * instead of scanning.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.View.Utility;
using System.Drawing;
using qualelia.Client.View;

namespace qualelia.View.selleTro
{
	class FixedTrigger : ScopeTrigger
	{
		private ScopeManager manager;
		private FixedTriggerSettings settings;
		private Curve trigCurve;
		private bool enabled;
		
		private ToolStripSeparator sep;
		private ToolStripDropDownButton btnFixedMode;
		private ToolStripDropDownButton btnFixedSlope;
		
		/// <summary>
		/// Bit flags for the Alternating slope: 1 makes the next scan look for a rising crossing
		/// and 2 for a falling one. The value starts at 0, so the first alternating scan accepts
		/// either direction.
		/// </summary>
		private int alternating;
		/// <summary>
		/// Tick before which Scan skips data. It is set after each fire to prevFiredTick plus the
		/// larger of settings.holdoff and forcedHoldoff, and it is zeroed when the trigger is
		/// enabled.
		/// </summary>
		private long holdOffTick;
		private long forcedHoldoff;
		/// <summary>
		/// Tick of the last fire, or of the window start while seeding; it is also the base for
		/// counting Auto mode intervals.
		/// </summary>
		private long prevFiredTick;
		private long advanceTick;
		/// <summary>
		/// Window start of the previous cycle; zero means the next AdvanceTime only seeds state and
		/// does not scan.
		/// </summary>
		private long prevAdvanceTick;
		
		public FixedTrigger(ScopeManager manager, FixedTriggerSettings settings)
		{
			this.manager = manager;
			this.settings = settings;
			// The index is checked against the curve list, so a negative or out-of-range index
			// leaves the trigger without a curve. Going through TriggerCurve here only stores the
			// curve, because the old curve is still null.
			if (settings.curveIndex >= 0 && manager.AxisCurveManager != null && manager.AxisCurveManager.Curves.Count > settings.curveIndex)
			{
				TriggerCurve = manager.AxisCurveManager.Curves[settings.curveIndex];
			}
			InitToolBarItems(manager.View.ToolBar);
		}

		public override void ApplySettings(TriggerSettings trigSettings, ScopeSettingsActions actions)
		{
			FixedTriggerSettings par = trigSettings.fixedTriggerSettings;

			// When the new settings equal the current ones nothing is done, not even the image
			// refresh.
			if (!this.settings.Equals(par))
			{
				//changed
				if (this.settings.curveIndex != par.curveIndex)
				{
					//curve
					if (par.curveIndex >= 0 && par.curveIndex < manager.AxisCurveManager.Curves.Count)
					{
						// The field is set directly, so the value-axis conversion in the
						// TriggerCurve setter does not run here; an out-of-range index clears the
						// curve.
						trigCurve = manager.AxisCurveManager.Curves[par.curveIndex];
					}
					else
					{
						trigCurve = null;
					}
					actions.updateGridData = true;
					actions.doManagerLayout = true;
				}

				this.settings = par;

				// Image indices are a fixed base plus the enum's numeric value, 7 for modes and 15
				// for slopes, the same mapping used by UpdateBtnFixedMode and UpdateBtnFixedSlope.
				btnFixedMode.Image = Resources.ToolbarImages.Images[7 + (int)settings.mode];
				btnFixedSlope.Image = Resources.ToolbarImages.Images[15 + (int)settings.slope];

				actions.updateOverview = true;
				actions.updateOverlays = true;
			}
		}

		public override TriggerType Type
		{
			get { return TriggerType.Fixed; }
		}
		
		public override Image TriggerImage
		{
			get { return manager.Res.GetImageTriggerSlope(settings.slope); }
		}

		public override Curve TriggerCurve
		{
			get 
			{
				return trigCurve;
			}
			set
			{
				if (value == trigCurve) return;
				
				Curve oldCurve = trigCurve;
				prevAdvanceTick = 0;
				trigCurve = value;

				// The trigger value is carried over only when switching between two curves. Layout
				// runs first so both axes' pixel transforms are current. Value then goes from the
				// old scale to pixels to the new scale, which keeps the trigger line at the same
				// screen height.
				if (oldCurve != null && value != null)
				{
					manager.DoLayout();
					AxisValue oldVaxis = manager.AxisCurveManager.GetValueAxis(oldCurve);
					AxisValue newVaxis = manager.AxisCurveManager.GetValueAxis(trigCurve);
					if (oldVaxis != newVaxis)
					{
						Value = (float)newVaxis.TransformToScaleValue(oldVaxis.TransformToPixelValue(Value));
					}
					if (oldVaxis.Layout.Pos != newVaxis.Layout.Pos)
					{
						//move whole overlays
						manager.OverlayManager.UpdateLayout();
						manager.OverlayManager.UpdateTriggerOverlays(false, true);
					}
				}
			}
		}

		public override AxisValue TriggerAxis
		{
			get 
			{
				return (trigCurve != null) ? manager.AxisCurveManager.GetValueAxis(trigCurve) : null;
			}
		}

		public override bool Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				// Enabling clears the hold-off and prevAdvanceTick, so the first AdvanceTime
				// afterwards only seeds the window and no stale hold-off blocks scanning.
				if (value) 
				{
					this.holdOffTick = 0;
					this.prevAdvanceTick = 0;
					manager.View.StatePic = TriggerState.Scanning;
				} 
				else
				{
					manager.View.StatePic = TriggerState.Disabled;
				}

				enabled = value;
			}
		}
		
		public override float FctMemLength
		{
			get
			{
				return settings.fctBase;
			}

			set
			{
				// Clamped to 0.1 through 0.9, so 0.05 is stored as 0.1 and 0.95 as 0.9.
				// AdvanceTime uses one minus this fraction of the base axis memory as the scan
				// window length.
				if (value < 0.1f)
				{
					value = 0.1f;
				}
				else if (value > 0.9f)
				{
					value = 0.9f;
				}
				settings.fctBase = value;

				manager.View.Overview.CalcTrig(true);
			}
		}
		
		public override double Value
		{
			get
			{
				return settings.value;
			}
			set
			{
				settings.value = value;
			}
		}
		
		public override bool AllowValueChange
		{
			get 
			{
				// In AutoLevel mode Scan overwrites Value on every scan, so a manual change would
				// not last.
				return settings.mode != FixedTriggerMode.AutoLevel;
			}
		}

		public override void InitToolBarItems(ToolStrip toolBar)
		{
			sep = new ToolStripSeparator();
			sep.Margin = new Padding(3, 1, 3, 2);
			ImageList.ImageCollection lg = Resources.ToolbarImages.Images;
			ImageList.ImageCollection sm = Resources.SmallToolbarImages.Images;

			// Mode
			btnFixedMode = new ToolStripDropDownButton(qualelia.View.selleTro.Properties.Resources.FixedModeText, lg[7 + (int)settings.mode]);
			btnFixedMode.DisplayStyle = ToolStripItemDisplayStyle.Image;
			// Each menu item carries its enum value in Tag, and OnFixedModeChange casts it back,
			// so the Tag type must match the handler's cast.
			ToolStripItem fixedModeNormal = btnFixedMode.DropDownItems.Add(qualelia.View.selleTro.Properties.Resources.FixedModeNormal, sm[0], OnFixedModeChange);
			fixedModeNormal.ImageScaling = ToolStripItemImageScaling.None;
			fixedModeNormal.Tag = FixedTriggerMode.Normal;
			ToolStripItem fixedModeSingle = btnFixedMode.DropDownItems.Add(qualelia.View.selleTro.Properties.Resources.FixedModeSingle, sm[1], OnFixedModeChange);
			fixedModeSingle.ImageScaling = ToolStripItemImageScaling.None;
			fixedModeSingle.Tag = FixedTriggerMode.Single;
			ToolStripItem fixedModeAuto = btnFixedMode.DropDownItems.Add(qualelia.View.selleTro.Properties.Resources.FixedModeAuto, sm[2], OnFixedModeChange);
			fixedModeAuto.ImageScaling = ToolStripItemImageScaling.None;
			fixedModeAuto.Tag = FixedTriggerMode.Auto;
			ToolStripItem fixedModeAutoLevel = btnFixedMode.DropDownItems.Add(qualelia.View.selleTro.Properties.Resources.FixedModeAutoLevel, sm[3], OnFixedModeChange);
			fixedModeAutoLevel.ImageScaling = ToolStripItemImageScaling.None;
			fixedModeAutoLevel.Tag = FixedTriggerMode.AutoLevel;

			// Slope
			btnFixedSlope = new ToolStripDropDownButton(qualelia.View.selleTro.Properties.Resources.FixedSlopeText, lg[15 + (int)settings.slope]);
			btnFixedSlope.DisplayStyle = ToolStripItemDisplayStyle.Image;
			// Slope items use small images 8 to 11 and carry TriggerSlope values in Tag, which
			// OnFixedSlopeChange reads.
			ToolStripItem fixedSlopeRising = btnFixedSlope.DropDownItems.Add(qualelia.View.selleTro.Properties.Resources.Rising, sm[8], OnFixedSlopeChange);
			fixedSlopeRising.ImageScaling = ToolStripItemImageScaling.None;
			fixedSlopeRising.Tag = TriggerSlope.Rising;
			ToolStripItem fixedSlopeFalling = btnFixedSlope.DropDownItems.Add(qualelia.View.selleTro.Properties.Resources.Falling, sm[9], OnFixedSlopeChange);
			fixedSlopeFalling.ImageScaling = ToolStripItemImageScaling.None;
			fixedSlopeFalling.Tag = TriggerSlope.Falling;
			ToolStripItem fixedSlopeAlt = btnFixedSlope.DropDownItems.Add(qualelia.View.selleTro.Properties.Resources.Alternating, sm[10], OnFixedSlopeChange);
			fixedSlopeAlt.ImageScaling = ToolStripItemImageScaling.None;
			fixedSlopeAlt.Tag = TriggerSlope.Alternating;
			ToolStripItem fixedSlopeEither = btnFixedSlope.DropDownItems.Add(qualelia.View.selleTro.Properties.Resources.Either, sm[11], OnFixedSlopeChange);
			fixedSlopeEither.ImageScaling = ToolStripItemImageScaling.None;
			fixedSlopeEither.Tag = TriggerSlope.Either;

			toolBar.Items.AddRange(new ToolStripItem[] { sep, btnFixedMode, btnFixedSlope });
		}

		public override void RemoveToolBarItems(ToolStrip toolBar)
		{
			ToolStripItemCollection items = toolBar.Items;
			items.Remove(sep);
			items.Remove(btnFixedMode);
			items.Remove(btnFixedSlope);

			sep.Dispose();
			btnFixedMode.Dispose();
		}
		
		private void OnFixedModeChange(object sender, EventArgs e)
		{
			ToolStripItem item = sender as ToolStripItem;
			if (item != null)
			{
				// Writes the mode into settings, where Scan picks it up on the next cycle.
				settings.mode = (FixedTriggerMode)item.Tag;
				UpdateBtnFixedMode();
			}
		}
		
		private void OnFixedSlopeChange(object sender, EventArgs e)
		{
			ToolStripItem item = sender as ToolStripItem;
			if (item != null)
			{
				settings.slope = (TriggerSlope)item.Tag;
				// Overlays are refreshed because TriggerImage depends on the slope.
				manager.OverlayManager.UpdateTriggerOverlays(false, false);
				UpdateBtnFixedSlope();
			}
		}

		private void UpdateBtnFixedMode()
		{
			btnFixedMode.Image = Resources.ToolbarImages.Images[7 + (int)settings.mode];
		}

		private void UpdateBtnFixedSlope()
		{
			btnFixedSlope.Image = Resources.ToolbarImages.Images[15 + (int)settings.slope];
		}

		public override long ForcedHoldoff
		{
			set
			{
				// Capped at 7500000. After each fire the larger of this and settings.holdoff
				// applies, so a holdoff of 2000 with a forced value of 5000 gives a hold-off of
				// 5000 ticks.
				forcedHoldoff = (value < 7500000) ? value : 7500000;
			}
		}
		
		public override void AdvanceTime(qualelia.Client.View.AdvanceInfo[] advanceInfos)
		{
			// Does nothing while disabled or without an active curve that has channel info; the
			// provider's entry in advanceInfos is indexed by ProviderId.
			if (trigCurve != null && trigCurve.IsActive && enabled
				&& trigCurve.ChannelInfo != null)
			{
				long advTick = advanceInfos[trigCurve.ChannelInfo.ProviderId].AdvanceTime;
				if (advTick == long.MaxValue)
				{
					//error on advanceconnection, skip
					return;
				}
				//move to store ticks every trigger cycle, not every date change
				advanceTick = advTick - (long)((1 - FctMemLength) * manager.BaseAxis.MemoryLength);

				// Example: a memory length of 1000 and FctMemLength 0.3 put advanceTick 700 ticks
				// behind advTick, so frame is 700. prevFrame grows with the time since the last
				// cycle and sets where the scan starts in the curve data.
				if (prevAdvanceTick > 0)
				{
					long frame = advTick - advanceTick;
					long prevFrame = advTick - prevAdvanceTick;
					long scanOffset = trigCurve.GetTriggerStartOffset(prevFrame);
					CurvePairIterator it = trigCurve.GetTriggerPairIterator(scanOffset, frame);
					// Scan returns the fire point as a distance back from advTick, or -1; only a
					// positive result counts as fired.
					long tick = Scan(it, advTick);

					if (tick > 0)
					{

						// Converts the distance to an absolute tick: advTick 10000 and tick 300
						// give 9700.
						prevFiredTick = advTick - tick;

						//fire for whole base window, and fct from base will follow
						long fireTick = prevFiredTick + (long)((1 - FctMemLength) * manager.BaseAxis.MemoryLength);  // start of the zoomed duration
						bool needLayout = manager.BaseAxis.OnTriggerFired(fireTick, advTick - fireTick);
						needLayout = manager.AxisCurveManager.DynAutoScale(needLayout, advTick);
						// Because of the || operator, BaseAxis.DynAutoScale is not called once
						// layout is already needed.
						needLayout = needLayout || manager.BaseAxis.DynAutoScale(advTick);
						//update curves
						foreach (Curve c in manager.AxisCurveManager.Curves)
						{
							c.UpdateVisualData();
						}

						// Memory autoscale repeats on each fire while FirstCurveAdded is set. It
						// is skipped when layout is already needed, and the flag clears only after
						// MemAutoScale reports a color change.
						if (manager.FirstCurveAdded)
						{
							bool changedColor = false;
							//under control of manager, don't do this twice
							needLayout = needLayout || manager.AxisCurveManager.MemAutoScale(out changedColor);
							manager.FirstCurveAdded = !changedColor;
						}

						//calc curvepaintdata also visualcurves and overviewcurves
						manager.CalcCurvePaintData(null, true);

						holdOffTick = prevFiredTick + (settings.holdoff > forcedHoldoff ? settings.holdoff : forcedHoldoff);

						if (needLayout)
						{
							manager.DoLayout();
							manager.Invalidate(true);
						}
						else
						{
							//not needed to update overview
							manager.Chart.Invalidate();
						}

						// Single mode switches the trigger off through the manager after the first
						// fire.
						if (settings.mode == FixedTriggerMode.Single)
						{
							manager.TriggerEnabled = false;
						}
					}
				}
				else
				{
					// The first cycle after a reset only seeds prevFiredTick with the window
					// start, which also starts the Auto mode interval count.
					prevFiredTick = advanceTick;
				}
				// Updated on every valid cycle, fired or not, but not after the long.MaxValue
				// return above.
				prevAdvanceTick = advanceTick;
			}
		}
		
		public long Scan(CurvePairIterator it, long timeRef)
		{
			long triggerTick = -1;
			TriggerState state = TriggerState.Scanning;
			
			if (it != null)
			{
				// Data before holdOffTick is skipped: timeRef minus oFrom is compared with
				// holdOffTick, and the iterator advances by the difference.
				if (timeRef - it.oFrom < holdOffTick)
				{
					//skip part
					it.Skip(holdOffTick - (timeRef - it.oFrom));
				}

				double trigValue;
				
				// for autolevel positioning on highest signal
				if (settings.mode == FixedTriggerMode.AutoLevel)
				{
					// Sets the level halfway between MaxValue and MinVisValue (10 and 2 give 6),
					// stores it in Value and redraws the trigger overlays.
					trigValue = Value = TriggerCurve.MaxValue - (TriggerCurve.MaxValue - TriggerCurve.MinVisValue) / 2;
					manager.OverlayManager.UpdateTriggerOverlays(false, true);
				}
				else
				{
					trigValue = Value;
				}

				// Alternating uses bit 1 for rising and bit 2 for falling. With neither bit set,
				// as at the start, it falls through to the either-slope branch.
				if (settings.slope == TriggerSlope.Rising
					|| (settings.slope == TriggerSlope.Alternating && (alternating & 1) != 0))
				{
					// The loop does not stop at a hit, so the last crossing in the window sets
					// triggerTick.
					while (it.HasNext())
					{
						if (it.vFrom <= trigValue && trigValue <= it.vTo)
						{
							// Linear interpolation: vFrom 0, vTo 10, level 4, Timebase 100 and oTo
							// 500 give 500 + 0.6 * 100 = 560.
							triggerTick = it.oTo + (long)((it.vTo - trigValue) / (it.vTo - it.vFrom) * it.Timebase);
							state = TriggerState.Triggered;
							alternating = 2;
						}
						it.Next();
					}
				}
				else if (settings.slope == TriggerSlope.Falling
					|| (settings.slope == TriggerSlope.Alternating && (alternating & 2) != 0))
				{
					while (it.HasNext())
					{
						if (it.vFrom >= trigValue && trigValue >= it.vTo)
						{
							// Mirror of the rising case: vFrom 10, vTo 0, level 4, Timebase 100
							// and oFrom 600 give 600 - 0.6 * 100 = 540.
							triggerTick = it.oFrom - (long)((it.vFrom - trigValue) / (it.vFrom - it.vTo) * it.Timebase);
							state = TriggerState.Triggered;
							alternating = 1;
						}
						it.Next();
					}
				}
				else
				{
					while (it.HasNext())
					{
						// Either slope tests rising first, and each hit also sets alternating,
						// which matters after a later switch to Alternating.
						if (it.vFrom <= trigValue && trigValue <= it.vTo)
						{
							triggerTick = it.oTo + (long)((it.vTo - trigValue) / (it.vTo - it.vFrom) * it.Timebase);
							state = TriggerState.Triggered;
							alternating = 2;
						}
						else if (it.vFrom >= trigValue && trigValue >= it.vTo)
						{
							triggerTick = it.oFrom - (long)((it.vFrom - trigValue) / (it.vFrom - it.vTo) * it.Timebase);
							state = TriggerState.Triggered;
							alternating = 1;
						}
						it.Next();
					}
				}
			}

			//autorepeat
			if (settings.mode == FixedTriggerMode.Auto || settings.mode == FixedTriggerMode.AutoLevel)
			{
				//check update of fireTime
				if (triggerTick != -1)
				{
					// A real crossing restarts the auto interval count from its own tick.
					prevFiredTick = timeRef - triggerTick;
				}
				// dt is the time from the last fire up to the last data point, or up to the window
				// start when there is no iterator.
				long dt = timeRef - (it != null ? it.oLast : (timeRef - advanceTick));  // precision until last data
				dt -= prevFiredTick;  // until now
				if (dt > settings.autoInterval)
				{
					// Whole intervals only: prevFiredTick 1000, dt 2500 and autoInterval 1000
					// place the auto fire at 3000, returned as timeRef minus 3000.
					triggerTick = timeRef - (prevFiredTick + dt / settings.autoInterval * settings.autoInterval);
					state = TriggerState.AutoTriggered;
				}
			}

			// The state picture is updated after every scan, even when no iterator was given.
			manager.View.StatePic = state;
			return triggerTick;
		}
	}
}
