/*
 * Provides the settings page for one FFT curve: the data and advance channels, the drawing style,
 * and read-only figures such as the maximum and delta frequency. The constructor swaps the
 * designer's two text boxes for channel tree combos and takes the curve's settings from the
 * manager settings by index. Selected loads the curve into the controls and UnSelected writes them
 * back through SaveTo; the `selected` flag makes both do nothing at other times. Choosing an
 * Inspectra band as data source backs up the plain settings and loads the band's settings from the
 * server, and choosing a plain channel again restores that backup. The static text helpers count
 * timebases in 100 ns steps, and the profile buttons edit, export or import the spectrum
 * calculation properties.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using qualelia.View.Utility;
using qualelia.Client.View;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;
using qualelia;
using qualelia.Client.Data;
using System.Xml;
using cytaRio.Shared.Gui.Inspectra.Controls;
using qualelia.FFT;
using qualelia.FFT.Managed;
using System.IO;
using cytaRio.Shared.Inspectra.RpcClient;
using qualelia.FFT.Calculation;


namespace qualelia.View.FFT.Dialogs
{
	[ToolboxItem(false)]
	internal partial class ControlCurve : UserControl, IViewPropertyControl2, IViewPropertyControl, IApplyToPreferencesControl
	{
		/// <summary>
		/// Dialog context: the host, the view mode and whether the page edits preferences instead
		/// of a live curve.
		/// </summary>
		private ControlDialogInfo info;
		private ManagerSettings settings;
		private FFTCurveSettings curveSettings;
		/// <summary>
		/// Copy of the last settings that did not use an Inspectra band, restored when the data
		/// source changes back to a plain channel.
		/// </summary>
		private CurveSettings nonInspectraBackupCurveSettings;

		private ChannelTreeComboboxInspectraSupport comboData;
		private ChannelTreeCombobox comboAdvance;

		/// <summary>
		/// Reloaded by LoadCalculationInformation; it stays null unless the data channel is an
		/// Inspectra band and the host offers an info provider.
		/// </summary>
		private SpectrumCalculationInformation calcInfo = null;

	    /// <summary>
	    /// True between Selected and UnSelected; LoadProperties and SaveProperties return at once
	    /// while it is false.
	    /// </summary>
	    private bool selected = false;

		public ControlCurve(ControlDialogInfo info, ManagerSettings settings, int curveIndex)
		{ 
			try
			{
				InitializeComponent();
				this.info = info;
				// The page only supports FFT mode; any other view mode makes construction fail.
				if (info.ViewMode != FFTView.ViewMode.FFT)
				{
					throw new Exception("ControlCurve should in FFT mode");
				}

				lblSpeedRateValue.Text = lblDataRateValue.Text = "";
				//Inspectra support part 1
				comboData = new ChannelTreeComboboxInspectraSupport(info.Host);
				// The combo takes over the placeholder text box's bounds, anchor and tab index,
				// and the box is then removed, so the layout is still designed on the text box.
				comboData.Bounds = tbData.Bounds;
				comboData.Anchor = tbData.Anchor;
				comboData.TabIndex = tbData.TabIndex;
				gbSignals.Controls.Remove(tbData);
				gbSignals.Controls.Add(comboData);
				comboData.MultiSource = true;
				comboData.Tree.AfterSelectionChanged += AdvanceOrDataChannelSelectionChanged;

				comboAdvance = new ChannelTreeCombobox(info.Host);
				// The advance channel may be any channel type except trigger and FFT channels.
				comboAdvance.Tree.Filter = ChannelTreeFilter.All & ~(ChannelTreeFilter.Trigger | ChannelTreeFilter.FFT);
				comboAdvance.Bounds = tbAdvance.Bounds;
				comboAdvance.Anchor = tbAdvance.Anchor;
				comboAdvance.TabIndex = tbAdvance.TabIndex;
				comboAdvance.MultiSource = true;
				gbSignals.Controls.Remove(tbAdvance);
				gbSignals.Controls.Add(comboAdvance);
				comboAdvance.Tree.AfterSelectionChanged += AdvanceOrDataChannelSelectionChanged;

				comboColor.DrawItem += comboColor_DrawItem;
				comboColor.SelectedIndexChanged += comboColor_SelectedIndexChanged;
				// One empty item per pool colour, so an item index is also an index into
				// colorPool, which comboColor_DrawItem relies on to paint each swatch.
				for (int i = 0; i < settings.resourceSettings.colorPool.Length; i++)
				{
					comboColor.Items.Add("");
				}

				this.settings = settings;
				curveSettings = settings.acSettings.curveSettingsList[curveIndex] as FFTCurveSettings;

				// Preferences apply to no particular channel, so the signal group is hidden and
				// the groups below it move up by the gap between gbSignals and gbInfo, clamped at
				// 0; e.g. gbSignals at 8 and gbInfo at 120 gives 112, which moves gbInfo to 8.
				if (info.Preferences)
				{ 
					gbSignals.Visible = false;
					int moveDistance = gbInfo.Top - gbSignals.Top;
					gbInfo.Location = new Point(gbInfo.Left, Math.Max(0, gbInfo.Top - moveDistance));
					gbVisuals.Location = new Point(gbVisuals.Left, Math.Max(0, gbVisuals.Top - moveDistance));
					btnLoadProfile.Visible = true;
					btnSaveProfile.Visible = true;

					// The computed figures depend on a concrete channel timebase, so they are
					// hidden in preferences mode as well.
					lblMaxFreq.Visible = false;
					label6.Visible = false;
					lblDeltaFreq.Visible = false;
					label7.Visible = false;
					lbRevPerFFT.Visible = false;
					lbRevPerFFTValue.Visible = false;
					label15.Visible = false;
					lblVisualUpdate.Visible = false;
				}

				//make a backup of the non Inspectra settings.
				nonInspectraBackupCurveSettings = FFTCurveSettings.LoadFromRegistry(FFTInputMode.Time, 0, "", "", false, curveSettings.CurveId);

			}
			catch (System.Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Returns false in Time input mode or outside Spectrum order mode, true for Length or
		/// Speed order types, and otherwise true only when the speed unit is m/s or mm/s. An
		/// endUser unit is first replaced by the unit parsed from the advance channel, if parsing
		/// succeeds.
		/// </summary>
		public bool DisplayRevolutionsPerFFT()
		{
			if (curveSettings.CalcSettings.InputMode == FFTInputMode.Time)
				return false;
			if (curveSettings.OrderMode != InspectraOrderMode.Spectrum)
				return false;
			if (curveSettings.CalcSettings.OrderType == FFTOrderType.Length || curveSettings.CalcSettings.OrderType == FFTOrderType.Speed)
				return true;
			//we are now in the case line speed and enduser mode - (Speed and speed does not yet exist):
			var speedSignalUnit = curveSettings.SpeedSignalUnit;
			if (speedSignalUnit == InspectraUnit.endUser)
			{
				var advanceUnit = Curve.GetUnit(curveSettings.AdvanceId, info.Host);
				InspectraInputMode inspectraInputMode = FFTCurveSettings.ConvertToInspectraInputMode(curveSettings.CalcSettings.InputMode);

				InspectraUnit inspectraUnit;
				if (SpectrumCalculationProperties.ParseAdvanceSignalUnit(advanceUnit, inspectraInputMode, out inspectraUnit))
					speedSignalUnit = inspectraUnit;
			}
			if (speedSignalUnit == InspectraUnit.m_s || speedSignalUnit == InspectraUnit.mm_s)
				return true;
			return false;
		}

		/// <summary>
		/// Refreshes what depends on the advance setup: whether the revolutions value shows, the
		/// advance unit caption, and whether the source label reads speed or length.
		/// </summary>
		private void UpdateRemainingAdvanceStuff()
		{
			//update
			var displayRevolutions = DisplayRevolutionsPerFFT();
			lbRevPerFFTValue.Visible = displayRevolutions;

			lblAdvanceUnit.Text = GetAdvanceSignalUnit();
			if (curveSettings.OrderMode == InspectraOrderMode.Spectrum)
				lblAdvanceSource.Text = qualelia.View.FFT.Properties.Resources.SpeedSource + ":";
			else
				lblAdvanceSource.Text = qualelia.View.FFT.Properties.Resources.LengthSource + ":";
		}

		/// <summary>
		/// Maps m/s and cm/s to mm/s and returns every other unit unchanged.
		/// </summary>
		public static InspectraUnit GetUnitAfterScaling(InspectraUnit inputUnit)
		{
			if (inputUnit == InspectraUnit.m_s || inputUnit == InspectraUnit.cm_s)
				return InspectraUnit.mm_s;
			return inputUnit;
		}

		private string GetLengthUnit()
		{
			var unit = Curve.GetUnit(curveSettings.AdvanceId, info.Host);
			return SpectrumCalculationProperties.GetLengthUnit(curveSettings.AdvanceUnit, unit,
				FFTCurveSettings.ConvertToInspectraInputMode(curveSettings.CalcSettings.InputMode));
		}

		/// <summary>
		/// Time order mode shows a length unit; an endUser unit shows the advance channel's own
		/// unit string, any other unit its enum text.
		/// </summary>
		private string GetAdvanceSignalUnit()
		{
			if (curveSettings.OrderMode == InspectraOrderMode.Time)
				return GetLengthUnit();
			InspectraUnit advanceSignalUnit = curveSettings.AdvanceUnit;
			if (advanceSignalUnit == InspectraUnit.endUser)
			{
				return Curve.GetUnit(curveSettings.AdvanceId, info.Host);
			}
			else
				return EnumUtilityShared.GetStringByEnum(advanceSignalUnit);
		}

		public void Selected()
		{
			// The flag is set before loading because LoadProperties returns early while it is
			// false.
			selected = true;
			LoadProperties();
		}
		
		public void UnSelected()
		{
			// Saving comes before the flag is cleared for the same reason.
			SaveProperties();
			selected = false;
		}

		private int GetTimebaseDataId()
		{
			return CurveSettings.GetTimebase(curveSettings.DataId, info.Host);
		}
		private int GetTimebaseAdvanceId()
		{
			return CurveSettings.GetTimebase(curveSettings.AdvanceId, info.Host);
		}

		/// <summary>
		/// Resets calcInfo first, so it never keeps data from a previously selected channel.
		/// </summary>
		private void LoadCalculationInformation()
		{
			calcInfo = null;
			if (!IsInspectra) return;

			IInspectraInfoProvider infoProvider = info.Host.GetService(typeof(IInspectraInfoProvider)) as IInspectraInfoProvider;
			if (infoProvider != null)
				calcInfo = infoProvider.GetInspectraInfo(comboData.ChannelId) as SpectrumCalculationInformation;
		}


		/// <summary>
		/// Recomputes everything shown from the current channels and settings, then applies the
		/// Inspectra rules that lock the channel combos and profile buttons.
		/// </summary>
		private void CalcAndUpdateControls()
		{
			LoadCalculationInformation();

			//do calculation and updates
			int timebaseData = GetTimebaseDataId();
			int timebaseAdvance = GetTimebaseAdvanceId();
			var calcInputMode = curveSettings.CalcSettings.InputMode;

			//decide whether the labels should be visible, take into account that timebase is unknown when inspectra is connected
			bool inputModeTime = (calcInputMode == FFTInputMode.Time);
			// A timebase of -1 means it is unknown, as when Inspectra is connected; in non-Time
			// input modes the frequency texts do not depend on the data timebase and stay visible.
			lblDataRateValue.Visible = timebaseData != -1;
			lblMaxFreq.Visible = ((inputModeTime) ? (timebaseData != -1) : true);
			lblDeltaFreq.Visible = ((inputModeTime) ? (timebaseData != -1) : true);
			lblVisualUpdate.Visible = ((inputModeTime) ? (timebaseData != -1) : true);
			lblSpeedRateValue.Visible = timebaseAdvance != -1;
			comboAdvance.Enabled = !inputModeTime;
			//set the data and advance rate
			lblDataRateValue.Text = (10000000.0 / timebaseData).ToString() + " " + qualelia.View.FFT.Properties.Resources.Hz;
			lblSpeedRateValue.Text = (10000000.0 / timebaseAdvance).ToString() + " " + qualelia.View.FFT.Properties.Resources.Hz;

			//set the max, delta, and visual update rate
			FFTCurveSettings calcData = curveSettings.Clone() as FFTCurveSettings;
			calcData.CalcSettings.TbData = timebaseData;
			calcData.CalcSettings.TbAdvance = timebaseAdvance;

			lblMaxFreq.Text = GetMaxFrequencyText(calcData, info.Host);
			lblDeltaFreq.Text = GetDeltaFrequencyText(calcData, info.Host);
			lblVisualUpdate.Text = GetVisualUpdateRateText(calcData, info.Host);
			lbRevPerFFTValue.Text = GetRevolutionPerFFTText(calcData, info.Host);

			//connected to inspectra is active?
			btnSaveProfile.Enabled = !IsInspectra;
			btnLoadProfile.Enabled = !IsInspectra;
			btnConfigureProfile.Enabled = !IsInspectra;
			// This overrides the input-mode setting above, so comboAdvance ends up enabled exactly
			// when the data channel is not an Inspectra band.
			comboAdvance.Enabled = !IsInspectra;
			comboData.Enabled = !IsInspectra;

			UpdateRemainingAdvanceStuff();
		}

		public static string GetMaxFrequencyText(FFTCurveSettings curveSettings, qualelia.Client.View.IViewHost3 host)
		{
			// 2.0 when all bins are used, else 2.56. In Time mode with timebase 100 (100000 Hz)
			// and 2.56 the result is 39062.5 Hz; with a non-positive timebase the text is empty.
			double maxFreqMultiplier = (curveSettings.UseAllBins ? 2.0 : 2.56);
			double maxFreqValue;
			if (curveSettings.CalcSettings.InputMode != FFTInputMode.Time)
			{
				string unit = Curve.GetUnit(curveSettings.AdvanceId, host);
				string unitNoLength = GetAdvanceBaseUnit(curveSettings, unit);
				// Outside Time mode the result is per length unit: ResLength 0.01 and multiplier
				// 2.56 give 1 / 0.01 / 2.56 = 39.0625.
				maxFreqValue = 1 / curveSettings.CalcSettings.ResLength / maxFreqMultiplier;

				return maxFreqValue.ToString("g6") + " " + unitNoLength;
			}
			else
			{
				int tb = CurveSettings.GetTimebase(curveSettings.DataId, host);
				if (tb > 0)
				{
					maxFreqValue = 10000000.0 / tb / maxFreqMultiplier; // Step 100ns
					return maxFreqValue.ToString("g6") + " " + qualelia.View.FFT.Properties.Resources.Hz;
				}
				else
					return string.Empty;
			}
		}

		public static string GetDeltaFrequencyText(FFTCurveSettings curveSettings, qualelia.Client.View.IViewHost3 host)
		{
			double deltaFreq;
			if (curveSettings.CalcSettings.InputMode != FFTInputMode.Time)
			{

				string advanceSignalUnit = Curve.GetUnit(curveSettings.AdvanceId, host);
				// check if it is line speed: on one hand it is speed and on the other hand it is length
				string unitNoLength = GetAdvanceBaseUnit(curveSettings, advanceSignalUnit);
				// Bin spacing is one over the analysed length, e.g. ResLength 0.01 and ResData
				// 1024 give 100 / 1024 = 0.0976563 in g6 format.
				deltaFreq = 1 / curveSettings.CalcSettings.ResLength / curveSettings.CalcSettings.ResData;

				return deltaFreq.ToString("g6") + " " + unitNoLength;
			}
			else
			{
				int tb = CurveSettings.GetTimebase(curveSettings.DataId, host);
				if (tb > 0)
				{
					// Timebase 100 and ResData 1024 give 100000 Hz / 1024 = 97.6563 Hz.
					deltaFreq = 10000000.0 / tb / (double)(curveSettings.CalcSettings.ResData);
					return deltaFreq.ToString("g6") + " " + qualelia.View.FFT.Properties.Resources.Hz;
				}
				else
					return string.Empty;
			}
		}

		public static string GetVisualUpdateRateText(FFTCurveSettings curveSettings, qualelia.Client.View.IViewHost3 host)
		{
			if (curveSettings.CalcSettings.InputMode != FFTInputMode.Time)
			{
				//only the speed input signal can be updated (quasi real time)
				if (curveSettings.CalcSettings.InputMode == FFTInputMode.Speed)
					return qualelia.View.FFT.Properties.Resources.SpeedDependant;
				//only the length input signal can be updated (quasi real time)
				else
					return qualelia.View.FFT.Properties.Resources.LengthDependant;
			}
			else
			{
				// TbData is in 100 ns units, so dividing by 10000 gives ms; overlap 0.5, TbData
				// 100 and ResData 1024 give 0.5 * 0.01 * 1024 = 5.12 ms. Unlike the other helpers
				// this reads TbData from the settings, which CalcAndUpdateControls sets on its
				// clone.
				double visualUpdateRateMs = (1 - curveSettings.CalcSettings.Overlap) * curveSettings.CalcSettings.TbData / 10000.0 * curveSettings.CalcSettings.ResData;
				return visualUpdateRateMs.ToString("g6") + " ms";
			}
		}

		public static string GetRevolutionPerFFTText(FFTCurveSettings curveSettings, qualelia.Client.View.IViewHost3 host)
		{
			if (curveSettings.CalcSettings.InputMode != FFTInputMode.Time)
			{
				// ResData 1024 times ResLength 0.01 gives 10.24; Time input mode gives an empty
				// text.
				return (curveSettings.CalcSettings.ResData * curveSettings.CalcSettings.ResLength).ToString("g6");
			}
			else
				return string.Empty;
		}
		public void LoadProperties()
		{
			if (!selected)
				return;
			UpdateComboFilter();
			// combo channel
			//Inspectra support part 2
			if (!string.IsNullOrEmpty(curveSettings.InspectraId))
				comboData.ChannelId = curveSettings.InspectraId;
			else
				comboData.ChannelId = curveSettings.DataId;
			comboAdvance.ChannelId = curveSettings.AdvanceId;

			LoadPropertiesHelp();
		}

	    private void UpdateComboFilter()
	    {
            // The LeqAF bit is only ever OR-ed in here and nothing in this class clears it.
            if (curveSettings.CalcSettings.InputMode != FFTInputMode.LeqLpAFreq)
                comboData.Tree.Filter |= ChannelTreeFilter.LeqAF;
        }

        private void LoadPropertiesHelp()
		{
			//Drawing
			comboStyle.SelectedIndex = (int)curveSettings.CurveStyle;
			comboFill.SelectedIndex = (int)curveSettings.FillStyle;
			comboColor.SelectedIndex = curveSettings.ColorIndex;
			improveVisibiltyCheckbox.Checked = curveSettings.ImproveVisibilityOfCurvesIfNoFill;
			// Same enabling rule as UpdateImproveVisibilityCheckboxEnabledState: no fill, and a
			// Curve or Filled style.
			if ((curveSettings.CurveStyle == CurveStyle.Filled || curveSettings.CurveStyle == CurveStyle.Curve)
				&& curveSettings.FillStyle == FillStyle.None)
				improveVisibiltyCheckbox.Enabled = true;
			else
				improveVisibiltyCheckbox.Enabled = false;

			LoadUnitAndScaling();

			CalcAndUpdateControls();
			UpdateComboFilter();
		}

		/// <summary>
		/// When cs is another object, its calculation properties are first copied from
		/// curveSettings. DataId is restored to its value on entry, so SaveTo leaves it unchanged;
		/// the data channel reaches curveSettings through the selection handler instead.
		/// </summary>
		public void SaveTo(AbSettings abSettings, AcSettings acSettings, FFTCurveSettings cs, bool isInSpectra, bool applyToPreferences)
		{
			string dataBackup = cs.DataId;

			//Inspectra support part 2
			if (cs != curveSettings)
			{
				Curve.ApplySpectrumCalculationProperties(Curve.GetSpectrumCalculationProperties(curveSettings), cs);
			}
			// The Inspectra id is stored only when the caller says the source is Inspectra,
			// otherwise it is cleared.
			cs.InspectraId = (isInSpectra) ? comboData.ChannelId : string.Empty;
			cs.DataId = dataBackup;

			cs.AdvanceId = comboAdvance.ChannelId;
			cs.CurveStyle = (CurveStyle)comboStyle.SelectedIndex;
			cs.FillStyle = (FillStyle)comboFill.SelectedIndex;
			cs.ImproveVisibilityOfCurvesIfNoFill = improveVisibiltyCheckbox.Checked;
			cs.ColorIndex = comboColor.SelectedIndex;

			//apply speed unit to ab and ac settings
			UpdateBaseAxisUnitInAbSettings();

			// Only the preferences path writes to the registry.
			if (applyToPreferences)
				cs.SaveToRegistry();
		}

		/// <summary>
		/// Works on the manager's own settings held in the field, not on the settings passed to
		/// SaveTo.
		/// </summary>
		private void UpdateBaseAxisUnitInAbSettings()
		{
			AbManager.UpdateUnitsInAbSettings(FFTView.ViewMode.FFT, settings.abSettings, settings.acSettings,
					AcManager.GetAdvanceSignalUnit(settings.acSettings, info.Host));
		}

		/// <summary>
		/// Turns the advance signal unit into the unit used for the length-based frequency texts,
		/// according to the curve's unit and input mode.
		/// </summary>
		public static string GetAdvanceBaseUnit(FFTCurveSettings cs, string advanceSignalUnit)
		{
			InspectraInputMode inspectraInputMode = FFTCurveSettings.ConvertToInspectraInputMode(cs.CalcSettings.InputMode);
			return SpectrumCalculationProperties.GetLengthFrequencyUnit(cs.AdvanceUnit, advanceSignalUnit, inspectraInputMode);
		}
		private void LoadUnitAndScaling()
		{
			//Inspectra support part 2
			//settings are updated by inspectra via polling
			if (!IsInspectra && calcInfo != null)//last check not needed, but just in case
			{
				// Copies sensor, spectrum type, unit and factor from the calculation info; the
				// unit is cloned so the curve does not share it.
				curveSettings.SensorType = calcInfo.CalculationProperties.SensorType;
				curveSettings.SpectrumType = calcInfo.CalculationProperties.SpectrumType;
				curveSettings.SensorUnit = calcInfo.CalculationProperties.SensorUnit.Clone();
				curveSettings.SensorType = calcInfo.CalculationProperties.SensorType;
				curveSettings.Factor = calcInfo.CalculationProperties.MultiplicationFactor;
			}
		}

		public void SaveProperties()
		{
			if (!selected)
				return;
			// Writes to the registry only when the page edits preferences.
			SaveTo(settings.abSettings, settings.acSettings, curveSettings, IsInspectra, info.Preferences);
		}

		public void CancelProperties() { }
		public void CloseProperties() { }

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Runs after the control is loaded so the advance labels match the settings even
			// before Selected is called.
			UpdateRemainingAdvanceStuff();
		}

		/// <summary>
		/// Shared by both combos. It syncs the advance id, then switches curveSettings between
		/// Inspectra and plain mode depending on the type of the chosen data channel.
		/// </summary>
		private void AdvanceOrDataChannelSelectionChanged(object sender, EventArgs e)
		{
			//create backup
			curveSettings.AdvanceId = comboAdvance.ChannelId;
			if (IsInspectra)
			{
				// The backup is taken only on the switch from plain to Inspectra, so later band
				// changes do not overwrite it with Inspectra settings.
				if (String.IsNullOrEmpty(curveSettings.InspectraId))
				{
					FFTCurveSettings nonInspectraSettings = new FFTCurveSettings(curveSettings.CurveId);
					// Fills the fresh object from curveSettings and the controls without an
					// Inspectra id and without touching the registry.
					SaveTo(settings.abSettings, settings.acSettings, nonInspectraSettings, false, false);
					this.nonInspectraBackupCurveSettings = nonInspectraSettings;
				}
				curveSettings.InspectraId = comboData.ChannelId;
				// In Inspectra mode the curve is identified by the band id, so the plain data id
				// is cleared.
				curveSettings.DataId = "";
				LoadInspectraSettingsFromServer(curveSettings);
			}
			else
			{
				// Restores only when leaving Inspectra mode and a backup exists.
				if (!String.IsNullOrEmpty(curveSettings.InspectraId) && this.nonInspectraBackupCurveSettings != null)
				{
					// Drawing choices are saved here and put back after the restore, so they
					// survive the switch.
					CurveStyle cs = curveSettings.CurveStyle;
					FillStyle fs = curveSettings.FillStyle;
					int ci = curveSettings.ColorIndex;
					// The backup is written inside a wrapper element and read back into the
					// existing curveSettings, so the object kept in the settings list is updated
					// in place rather than replaced.
					StringWriter sw = new StringWriter();
					XmlTextWriter ww = new XmlTextWriter(sw);
					ww.WriteStartElement("Wrapper");
					this.nonInspectraBackupCurveSettings.SaveToXml(ww, info.Host);
					ww.WriteEndElement();
					XmlDocument doc = new XmlDocument();
					doc.LoadXml(sw.ToString());
					curveSettings.LoadFromXmlNonStatic(info.Host, doc.DocumentElement, false);
					curveSettings.CurveStyle = cs;
					curveSettings.FillStyle = fs;
					curveSettings.ColorIndex = ci;
				}
				curveSettings.InspectraId = "";
				curveSettings.DataId = comboData.ChannelId;

			}
			// Timebases are refreshed for the new channels before the controls are reloaded from
			// the changed settings.
			curveSettings.UpdateTimebases(info.Host);
			LoadPropertiesHelp();
		}

		private void LoadInspectraSettingsFromServer(FFTCurveSettings cs)
		{
			// Passes the band id, the zone settings' band colour lookup and the curve's current
			// drawing values and id.
			FFTCurveSettings.LoadFromServer(cs, info.Host, settings.zoneSettings.GetColorOfBand, cs.InspectraId, cs.BandCurveFunction, cs.ColorIndex, cs.CurveStyle,
				cs.FillStyle, cs.ImproveVisibilityOfCurvesIfNoFill, cs.Hidden, cs.CurveId);
		}
		private void comboStyle_SelectedIndexChanged(object sender, EventArgs e)
		{
			curveSettings.CurveStyle = (CurveStyle)comboStyle.SelectedIndex;
			UpdateImproveVisibilityCheckboxEnabledState();
		}

		private void comboFill_SelectedIndexChanged(object sender, EventArgs e)
		{
			curveSettings.FillStyle = (FillStyle)comboFill.SelectedIndex;
			UpdateImproveVisibilityCheckboxEnabledState();
		}

		private void comboColor_SelectedIndexChanged(object sender, EventArgs e)
		{
			curveSettings.ColorIndex = comboColor.SelectedIndex;
		}

		private void comboColor_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			// The index is negative when there is no item to draw.
			if (e.Index < 0) return;
			// draw color sample
			using (Brush br = new SolidBrush(settings.resourceSettings.colorPool[e.Index]))
			{
				// Paints the pool colour inset by 2 pixels on each side so a border stays around
				// the swatch.
				e.Graphics.FillRectangle(br, Rectangle.Inflate(e.Bounds, -2, -2));
			}
		}

		private void UpdateImproveVisibilityCheckboxEnabledState()
		{
			if (curveSettings.FillStyle == FillStyle.None
				&& (curveSettings.CurveStyle == CurveStyle.Curve || curveSettings.CurveStyle == CurveStyle.Filled))
			{
				improveVisibiltyCheckbox.Enabled = true;
			}
			else
			{
				improveVisibiltyCheckbox.Enabled = false;
			}
		}

		#region IApplyToPreferencesControl Members

		public void ApplyToPreferences()
		{
			// Saves into a new settings object with a fresh id and fresh view settings, so the
			// current curve is not changed while the values go to the registry.
			FFTCurveSettings settings = new FFTCurveSettings(Guid.NewGuid());
			SaveTo(new AbSettings(info.ViewMode), new AcSettings(info.ViewMode), settings, IsInspectra, true);
		}

		public bool CanApplyToPreferences()
		{
			return true;
		}

		#endregion

		#region IViewPropertyControl2 Members

		/// <summary>
		/// Asks the host's channel id parser on every access, so it always reflects the data
		/// combo's current selection.
		/// </summary>
		private bool IsInspectra
		{
			get
			{
				string dataId = comboData.ChannelId;
				var channelIdParser = info.Host.GetService(typeof(IChannelIdParser)) as IChannelIdParser;
				return channelIdParser.GetChannelType(dataId) == ChannelType.InspectraBand;
			}
		}

		#endregion

		private void btnConfigureProfile_Click(object sender, EventArgs e)
		{
			// Saves first so the profile dialog starts from what the controls show.
			SaveProperties();
			var props = Curve.GetSpectrumCalculationProperties(curveSettings);
			bool isInSpectra = !String.IsNullOrEmpty(curveSettings.InspectraId);
			using (var profileForm = new qualelia.View.FFT.Profiles.ProfileForm(props, isInSpectra))
			{
				var detailsForm = FindForm();
				// The dialog is shown only when the page sits on a form; otherwise its
				// DialogResult stays None and nothing is applied.
				if (detailsForm != null)
				{
					profileForm.Icon = detailsForm.Icon;
					profileForm.ShowDialog(detailsForm);
				}
				if (profileForm.DialogResult == DialogResult.OK)
				{
					Curve.ApplySpectrumCalculationProperties(profileForm.NewSpectrumCalculationProperties, curveSettings);
					// LoadProperties does nothing unless the page is selected, so
					// CalcAndUpdateControls is called directly as well.
					LoadProperties();
					CalcAndUpdateControls();
				}
			}
		}

		private void btnSaveProfile_Click(object sender, EventArgs e)
		{
			// Export is only available for plain channels; the button is also disabled in
			// Inspectra mode.
			if (IsInspectra) return;

			var dlg = new SaveFileDialog();
			dlg.DefaultExt = "inSpectraProfile";
			dlg.Filter = Properties.Resources.InspectraExportFilter;
			dlg.AddExtension = true;
			dlg.Title = Properties.Resources.ExportToInspectraProfile;
			dlg.OverwritePrompt = true;
			dlg.ValidateNames = true;

			//request the name of the profile - it is suggested to provide different profile names for the different export profiles
			var nameDialog = new ProfileNameForm();
			nameDialog.StartPosition = FormStartPosition.CenterParent;
			nameDialog.ShowDialog(this);
			DialogResult nameResult = nameDialog.DialogResult;
			nameDialog.Dispose();
			// A cancelled name dialog or an empty name ends the export before the file dialog
			// appears.
			if (nameResult != DialogResult.OK)
				return;

			string profileName = nameDialog.ProfileName;
			if (string.IsNullOrEmpty(profileName))
				return;
			// The profile name becomes the suggested file name.
			dlg.FileName = profileName + ".inSpectraProfile";

			//ask for file path
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				string filePath = dlg.FileName;
				try
				{
					// Saves first so the exported properties match what the controls show.
					SaveProperties();
					//export all properties
					InspectraSpectrumCalculationPropertiesBase spectrumProps = Curve.GetSpectrumCalculationProperties(curveSettings);
					ImportExportSpectrums.SaveToXml(filePath, spectrumProps, Guid.Empty);
				}
				catch (Exception exc)
				{
					// Failures are shown to the user and are not rethrown.
					MessageBox.Show(exc.Message);
				}
			}
			dlg.Dispose();
		}

		private void btnLoadProfile_Click(object sender, EventArgs e)
		{
			var dlg = new OpenFileDialog();
			dlg.DefaultExt = "*.inSpectraProfile";
			dlg.Filter = Properties.Resources.InspectraImportFilter;
			dlg.AddExtension = true;
			dlg.Title = qualelia.View.FFT.Properties.Resources.ImportFromInspectra;
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				string filePath = dlg.FileName;
				try
				{
					// Current edits are saved before the imported properties replace the
					// calculation settings; a null result from the loader changes nothing.
					SaveProperties();
					var props = ImportExportSpectrums.LoadFromXml(filePath);
					if (props != null)
					{
						Curve.ApplySpectrumCalculationProperties(props, curveSettings);
						LoadPropertiesHelp();
					}
				}
				catch (Exception exc)
				{
					MessageBox.Show(exc.Message);
				}
			}
		}


		#region c'tors and Dispose
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				// Disposes the designer's component container, then the base control.
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
	}
}
