/*
 * Declares what every scope trigger must provide: its trigger curve and value axis, enable state,
 * toolbar items, FctMemLength, Value, image and a forced holdoff, plus time advancing and settings
 * application. Create picks the concrete trigger from saved settings.
 */
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.View;

namespace qualelia.View.selleTro
{
	abstract class ScopeTrigger
	{
		public abstract TriggerType Type { get; }

		public abstract Curve TriggerCurve { get; set; }
		public abstract AxisValue TriggerAxis { get; }

		public abstract bool Enabled { get; set; }
		public abstract void InitToolBarItems(ToolStrip toolBar);
		public abstract void RemoveToolBarItems(ToolStrip toolBar);

		public abstract float FctMemLength { get; set; }
		public abstract double Value { get; set; }
		public abstract bool AllowValueChange { get; }

		public abstract Image TriggerImage { get; }

		public abstract long ForcedHoldoff { set; }

		public abstract void AdvanceTime(AdvanceInfo[] advanceInfos);

		public abstract void ApplySettings(TriggerSettings settings, ScopeSettingsActions actions);

		/// <summary>
		/// Builds a FixedTrigger from the nested fixed settings when the active type is Fixed; any
		/// other type throws NotSupportedException.
		/// </summary>
		public static ScopeTrigger Create(ScopeManager manager, TriggerSettings settings)
		{
			switch (settings.activeType)
			{
				case TriggerType.Fixed:
					return new FixedTrigger(manager, settings.fixedTriggerSettings);
				case TriggerType.Delayed:
					throw new System.NotSupportedException("TriggerType.Delayed not supported yet");
				default:
					throw new System.NotSupportedException("Unknown trigger type");
			}
		}
	}
}
