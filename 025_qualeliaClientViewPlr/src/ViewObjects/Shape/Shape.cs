/*
 * Implements the view plugin for a shape. It owns one ShapeControl, returns it from every
 * GetControl call and forwards settings and time advances to it. Its settings are ShapeSettings,
 * edited in a SettingsControl. ApplySettings casts the settings, hands them to the control and
 * then raises SettingsApplied. SetRealTime only repaints, and no channels are reported.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using qualelia.View.Utility;
using qualelia.View.Utility.SettingSupport;
using qualelia.Client.View.Plr.ViewObjects.Shared;

namespace qualelia.Client.View.Plr.ViewObjects.Shape
{
	public class Shape : ViewDetails
	{
		public const string PluginViewType = "Shape";

		private readonly IViewHost3 viewHost3;
		private readonly ShapeControl shapeControl;

		public Shape(IViewHost3 viewHost3)
		{
			this.viewHost3 = viewHost3;
			shapeControl = new ShapeControl(this);
		}

		public override Control GetControl()
		{
			return shapeControl;
		}

		public override Control CreateSettingsControl(Settings settings)
		{
			return new SettingsControl((ShapeSettings)settings, this, viewHost3);
		}

		public override Settings CreateSettings()
		{
			return new ShapeSettings();
		}

		public event EventHandler SettingsApplied;

		public override void ApplySettings(Settings settings)
		{
			ShapeSettings shapeSettings = (ShapeSettings)settings;

			shapeControl.ApplySettings(shapeSettings);

			// Raised only after the control has taken the settings; ?. skips the call when nobody
			// has subscribed.
			SettingsApplied?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// The advance information is ignored; the control advances on its own.
		/// </summary>
		public override void AdvanceTime(AdvanceInfo[] advanceInfos)
		{
			shapeControl.AdvanceTime();
		}

		public override void GetChannels(List<string> channels)
		{
		}

		public override void SetRealTime(bool realTime)
		{
			shapeControl.Invalidate();
		}

		public override void Dispose()
		{
		}
	}
}
