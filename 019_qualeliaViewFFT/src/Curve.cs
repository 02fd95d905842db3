namespace qualelia.View.FFT
{
	using qualelia.Client.Data;
	using qualelia.Client.View;
	using qualelia.FFT.Managed;
	using qualelia.Logging;
	using qualelia.View.Utility;
	using DoubleEx = qualelia.View.Utility.DoubleEx;
	using cytaRio.Shared;
	using cytaRio.Shared.Inspectra;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Drawing;
	using System.Linq;
	using System.Xml;

	/// <summary>
	/// Represents a curve of the view. It is responsible for storing the current 
	/// spectrum values and also for painting the spectrum. It has a reference to a
	/// FFTCalculator and passes the calculated fft to its painter (GraphPainter or OscilloscopePainter).
	/// </summary>
	public class Curve : ICalcClient, IDisposable, ICurve
	{
		/// <summary>
		/// Curve of one view. It keeps the settings and channel references, queues new results
		/// through newData, paintData and pauseData, and owns the FFT calculator for curves that
		/// calculate locally.
		/// </summary>
		private Manager manager;
		private CurveSettings settings;

		private IChannelInfo2 iData, iAdvance, iInspectra;
		private IDataRetriever advanceHistoryBuffer;

		/// <summary>
		///  Information retrieved from the server, describing the way the spectrum was calculated there
		/// </summary>
		private CalculationInformation informationFromServer;

		/// <summary>
		/// Last type of profile retrieved from the server
		/// </summary>
		private ProfileBaseType lastProfileType;

		private float fctFill; // filling state of the buffer

		/// <summary>
		/// Painter that takes the fft data and does the actual painting
		/// </summary>
		public Painter painter;

		/// <summary>
		/// Calculator of fft
		/// </summary>
		private FFTCalculator calculator;

		/// <summary>
		/// A new spectrum has arrived, but is not yet being used for painting.
		/// In case we are waiting for trigger data, this new spectrum will not be 
		/// painted, but will remain here, until the trigger data arrives.
		/// In case the view is paused, the new spectrum will remain here
		/// and will not go to pauseData, because we want it to be painted
		/// when the user unpauses the view. Only in case the view is not paused
		/// does a new spectrum go to paintData directly.
		/// </summary>
		private LinkedList<CurveData> newData;

		/// <summary>
		/// List of datas to be painted.
		/// </summary>
		private LinkedList<CurveData> paintData;

		/// <summary>
		/// Those datas whose paintdata was calculated, but
		/// were not painted, because the user paused the view.
		/// Especially in offline mode, this list can become very long...
		/// </summary>
		private LinkedList<CurveData> pauseData;

		private double maxBase;
		private double deltaBase;
		private bool initialized;
		public double MinBase => 0;

		// we always start with this base time, is only used internally, from class curve
		// is originated from no time, so time is 0
		private long lastTimeRefData = -1, lastTimeRefAdvance = -1, lastTimeRefInspectra = -1;

		// If we do advance, with a new timebase, we want to recreate the curve settings with a new timebase.
		// This is however rather extreme on the server side already, and should not be done anyway
		private long lastTimeBaseData = -1, lastTimeBaseAdvance = -1;

		public Curve(Manager manager, CurveSettings settings, bool createChannels)
		{
			// initialized stays false during construction. This makes the InspectraId setter fetch
			// server information even when the id does not change, and stops that setter from
			// creating a calculator before the one below is created.
			initialized = false;
			this.manager = manager;
			this.settings = settings;

			newData = new LinkedList<CurveData>();
			paintData = new LinkedList<CurveData>();
			pauseData = new LinkedList<CurveData>();

			// create painter
			bool bContour = manager.LayoutManager.LayoutMode == LayoutMode.Contour;
			// In contour layout the contour painter is always used, whatever the curve style says.
			painter = Painter.Create(manager, this, bContour ? CurveStyle.Contour : this.CurveStyle);

			if (createChannels)
			{
				// DataId and AdvanceId come before InspectraId, and UpdateFreq runs last.
				// UpdateFreq's time-mode path uses iData and the server information set up by
				// these setters.
				DataId = settings.DataId;
				InspectraId = settings.InspectraId;
				// A missing advance id is stored as an empty string rather than null.
				AdvanceId = FFTSettings != null ? FFTSettings.AdvanceId : "";			

				UpdateFreq();
			}

			fctFill = 0;

			// create calculator
			if (FFTSettings != null)
			{
				// Inspectra curves get their spectra from the server, so no local calculator is
				// created.
				if (!IsInspectraCurve)
				{
					calculator = new FFTCalculator(this, FFTSettings.CalcSettings, manager.View.OfflineHost);
				}
			}

			initialized = true;
		}

		public void Dispose()
		{
			// Clearing the ids through the setters lets the channel references be released before
			// RemoveChannelReferences runs.
			DataId = "";
			AdvanceId = "";
			InspectraId = "";
			informationFromServer = null;

			if (calculator != null)
			{
				calculator.Dispose();
			}

			// A channel still held here after the setters ran is released in one batch call.
			RemoveChannelReferences();
		}
		
		/// <summary>
		/// Exactly what it says
		/// </summary>
		private void RemoveChannelReferences()
		{
			// create collection with channel ids and pass them to: manager.View.Provider.RemoveReferences_(chIDs);

			// we create the list with a capacity of 3, because that should be
			// enough (one or two channels plus perhaps a third inspectra channel)
			var chIDs = new List<string>(3);

			if (iData != null)
			{
				chIDs.Add(iData.Id);
			}

			if (iAdvance != null)
			{
				chIDs.Add(iAdvance.Id);
			}

			if (iInspectra != null)
			{
				chIDs.Add(iInspectra.Id);
			}

			// only call the RemoveReferences function when neccessary...
			if (chIDs.Count > 0)
			{
				// References are released only when at least one channel is held, so no empty call
				// reaches the provider.
				manager.View.Provider.RemoveReferences(chIDs.ToArray());
			}

			// Set all IChannelInfo to null, since we removed the references
			iData = null;
			iAdvance = null;
			iInspectra = null;
		}

		/// <summary>
		/// Get text with a human readable description on how the spectrum was calculated.
		/// </summary>
		public string Info
		{
			get
			{
				if (informationFromServer != null)
				{
					return informationFromServer.Info;
				}
				return string.Empty;
			}
		}

		public SpectrumCalculationInformation SpectrumCalculationInfo => informationFromServer as SpectrumCalculationInformation;

		public CycleCalculationInformation CycleCalculationInfo => informationFromServer as CycleCalculationInformation;

		public ITeachCalculationInformation TeachCalculationInformation => informationFromServer as ITeachCalculationInformation;

		/// <summary>
		/// Spectrum information is tried first, then cycle information. Without either, 0 is
		/// returned.
		/// </summary>
		public int MaximumBandNumber => this.SpectrumCalculationInfo?.MaximumBandNumber ?? this.CycleCalculationInfo?.MaximumBandNumber ?? 0;

		public InspectraEventMode EventMode => informationFromServer?.EventMode ?? InspectraEventMode.LowerUpper;
		/// <summary>
		/// Reference to either the min or max curve.
		///	</summary>
		public InspectraTeachReferenceForLimits TeachReferenceForLimits => this.TeachCalculationInformation?.ReferenceForLimits ?? InspectraTeachReferenceForLimits.MinMax;

		public IBandMetadata BandMetadata => informationFromServer as IBandMetadata;

		public ProfileBaseType LastProfileType => lastProfileType;
		
		/// <summary>
		/// Get the FFTInputMode. If this curve is NOT connected to an FFTCurveSettings
		/// we return FFTInputMode.Time.
		/// </summary>
		public FFTInputMode InputMode
		{
			get
			{
				if (FFTSettings != null)
				{
					return FFTSettings.CalcSettings.InputMode;
				}
				return FFTInputMode.Time;
			}
		}

		/// <summary>
		/// This operation is sometimes performed after a curve has been
		/// loaded from xml. The id of the curve is overruled. Otherwise
		/// a random id is generated.
		/// </summary>
		/// <param name="id">new id</param>
		private void OverruleId(string id)
		{
			// If parsing fails, TryParse leaves Guid.Empty, and the check below replaces it with a
			// new Guid.
			Guid.TryParse(id, out Guid guid);
			this.settings.CurveId = guid;

			if (settings.CurveId == Guid.Empty)
			{
				settings.CurveId = Guid.NewGuid();
			}
		}

		public Guid GetCurveId() => settings.CurveId;

		/// <summary>
		/// Update the frequency base in case the settings changed the
		/// timebase, number of bins or if the user changed the zoom
		/// </summary>
		public bool UpdateFreq()
		{
			double oldMaxBase = maxBase;
			double oldDeltaBase = deltaBase;

			// In case of no band spectrum
			if (FFTSettings != null && !manager.BandSpectrum)
			{
				// in FFT time and no inspectra curve.
				if (FFTSettings.CalcSettings.InputMode == FFTInputMode.Time)
				{
					//this is in time mode, so we need to update the frequency (if we are using inspectra, we need to use the inspectra timebase to determin the update frequency
					if (IsActive())
					{
						double freqRes;
						if ((informationFromServer is SpectrumCalculationInformation) && (informationFromServer as SpectrumCalculationInformation).FFTInputTimebase > 0)
						{
							// Timebases appear to be in units of 100 ns, because 10^7 divided by
							// the timebase gives a sample rate in Hz. Example: timebase 1000 gives
							// 10000 Hz. The server's input timebase takes precedence over the
							// local channel timebase.
							freqRes = (10000000.0 / (informationFromServer as SpectrumCalculationInformation).FFTInputTimebase);
						}
						else
						{
							freqRes = (10000000.0 / iData.Channel.Timebase);
						}
						// Bin spacing is the sample rate divided by the sample count. Example:
						// 10000 Hz over 4096 samples gives about 2.44 Hz. The maximum is half the
						// rate when all bins are used, otherwise the rate divided by 2.56.
						// Example: 10000 Hz gives 5000 Hz or 3906.25 Hz.
						deltaBase = freqRes / FFTSettings.CalcSettings.ResData;
						maxBase = freqRes / (FFTSettings.UseAllBins ? 2 : 2.56);
					}
				}
				else // all other.
				{
					// In order and length mode the abscissa is in 1/ResLength units rather than
					// Hz. Example: ResLength 0.5 gives Delta 2, so bin spacing is 2/ResData.
					double Delta = (1.0 / FFTSettings.CalcSettings.ResLength);
					deltaBase = Delta / (FFTSettings.CalcSettings.ResData);
					maxBase = Delta / (FFTSettings.UseAllBins ? 2 : 2.56);
				}
			}
			else
			if (!manager.BandSpectrum) // in cycle
			{
				maxBase = CycleSettings.Properties.RealNrSamplesPerCycle - 1;
				deltaBase = 1; //because 1 datapoint for each cyclesample.
			}
			else
			{
				//in bandspectrum mode
				int nrOfBands = (informationFromServer as IBandMetadata)?.BandMetadata.Count ?? 0;
				// At least 1, so that an empty or single-band result still gives a non-zero axis
				// range.
				maxBase = Math.Max(1, nrOfBands - 1);
				deltaBase = 1;
			}
			// Reports true only when the axis range really changed. Callers can use this to decide
			// whether to relayout.
			return maxBase != oldMaxBase || deltaBase != oldDeltaBase;
		}

		public CurveSettings CreateSettings()
		{
			return settings.Clone();
		}

		/// <summary>
		/// Take the settings as the new setting of this curve.
		/// Return a structure to indicate which actions to perform
		/// to refresh the whole view.
		/// </summary>
		/// <param name="newSettings">New CurveSettings from Settings Wizard</param>
		/// <param name="actions">SettingsActions from Wizard. </param>
		/// <param name="bUpdateBandZones"> if true, we want to update the SpectrumBandZones based
		/// on the new settings. Only set this to TRUE in case of offline mode, when a new inspectra id was set,
		/// because the new zones will be read from disk. In other cases the server will send us something and then
		/// we do want to update the bandzones, because users sometimes select only one inspectra band (not yet 
		/// calculated) for a new module...</param>
		public void ApplySettings(CurveSettings newSettings, SettingsActions actions, bool bUpdateBandZones)
		{
			if (newSettings is FFTCurveSettings)
			{
				((FFTCurveSettings)newSettings).CalcSettings.DoNotSkipSamples = manager.View.OfflineHost;

			}

			// The read positions are reset first, so the channel setters below start reading from
			// the beginning.
			ResetAdvanceParameters();

			bool bContour = manager.LayoutManager.LayoutMode == LayoutMode.Contour;

			CurveSettings oldSettings = settings;
			FFTCurveSettings oldFFTCS = oldSettings as FFTCurveSettings;

			// A clone is stored, so later changes by the caller do not reach this curve. The
			// settings object passed in is not changed, apart from the offline flag set above.
			this.settings = newSettings.Clone();

			// This assumes the old settings are also FFT settings whenever the new ones are,
			// because oldFFTCS is used without a null check. The same holds for the comparisons
			// below.
			if (FFTSettings != null && !oldFFTCS.CalcSettings.Equals(FFTSettings.CalcSettings))
			{
				actions.clearAllData = true;
				actions.invalidateChart = true;
			}

			DataId = settings.DataId;
			AdvanceId = FFTSettings != null ? FFTSettings.AdvanceId : string.Empty;
			InspectraId = settings.InspectraId;
			UpdateFreq();

			if (FFTSettings != null)
			{
				// Averaging needs at least 2 frames. Averaging turned off is stored as a count of
				// 1.
				FFTSettings.CalcSettings.AveragingCount = FFTSettings.EnableAveraging ? Math.Max(2, FFTSettings.AverageCount) : 1;
			}

			bool recalc = oldSettings.DataId != settings.DataId;
			recalc = recalc || oldSettings.InspectraId != settings.InspectraId;
			recalc = recalc || oldSettings.BandCurveFunction != this.settings.BandCurveFunction;
			recalc = recalc || !oldSettings.BandFunctionDifferenceConfig.EqualsNotOverride(this.settings.BandFunctionDifferenceConfig);

			if (FFTSettings != null) // we want an FFTCurveSettings
			{
				recalc = recalc || oldFFTCS.CalcSettings.InputMode != FFTSettings.CalcSettings.InputMode;
				// The advance channel only affects the result outside time mode, so changing it in
				// time mode does not force a recalculation.
				recalc = recalc || (FFTSettings.CalcSettings.InputMode != FFTInputMode.Time && oldFFTCS.AdvanceId != FFTSettings.AdvanceId);
				recalc = recalc || oldFFTCS.SensorType != FFTSettings.SensorType || oldFFTCS.SpectrumType != FFTSettings.SpectrumType;
				recalc = recalc || oldFFTCS.CalcSettings.TbData != FFTSettings.CalcSettings.TbData || oldFFTCS.CalcSettings.TbAdvance != FFTSettings.CalcSettings.TbAdvance;
				// for example, user switches advance time signal from m/s to D0.33.
				recalc = recalc || GetAdvanceScalingFactorToUse(oldFFTCS.CalcSettings.InputMode, oldFFTCS.AdvanceUnit, oldFFTCS.AdvanceId, manager.View.ViewHost3) !=
					GetAdvanceScalingFactorToUse(FFTSettings.CalcSettings.InputMode, FFTSettings.AdvanceUnit, FFTSettings.AdvanceId, manager.View.ViewHost3);
			}

			if (calculator != null)
			{
				if (FFTSettings != null)
				{
					// The calculator receives the settings object stored on this curve, not the
					// caller's copy.
					calculator.ApplySettings(FFTSettings.CalcSettings, recalc);
				}
			}

			if (recalc)
			{
				actions.calcPaintData = true;
				actions.invalidateChart = true;
				actions.clearAllData = true;
				// After a change that affects the spectrum, all queued planes are discarded,
				// because they no longer match the new settings.
				this.ClearPaintData();
			}

			if (oldSettings.CurveStyle != settings.CurveStyle || 
				(bContour && oldSettings.CurveStyle != CurveStyle.Contour))
			{
				painter = Painter.Create(manager, this, bContour ? CurveStyle.Contour : newSettings.CurveStyle);
				actions.invalidateChart = true;
				actions.calcPaintData = true;
			}

			if (oldSettings.FillStyle != settings.FillStyle)
			{
				actions.calcPaintData = true; // fill contours (Contour view) are not painted correctly, so better to just recalc
				actions.invalidateChart = true;
			}

			if (oldSettings.ColorIndex != settings.ColorIndex)
			{
				AxisValue axis = manager.AcManager.GetValueAxis(this);
				// Only the first curve on an axis sets the axis colour.
				if (manager.AcManager.IsFirst(this, axis))
				{
					axis.ColorIndex = settings.ColorIndex;
					actions.invalidateAxes = true;
				}
				// also need to recalc
				actions.calcPaintData = true;
				actions.invalidateChart = true;
			}

			if (oldSettings.Hidden != settings.Hidden)
			{
				actions.FullLayout = true;
			}

			if (oldSettings.ImproveVisibilityOfCurvesIfNoFill != settings.ImproveVisibilityOfCurvesIfNoFill)
			{
				actions.FullLayout = true;
			}

			if (FFTSettings != null && !string.IsNullOrEmpty(AdvanceId) && iAdvance != null && FFTSettings.CalcSettings.InputMode == FFTInputMode.Order)
			{
				// The history buffer is rebuilt only when the mode or the channel changes, or when
				// none exists yet. It is released outside order mode.
				if (oldFFTCS.CalcSettings.InputMode != FFTSettings.CalcSettings.InputMode || oldFFTCS.AdvanceId != FFTSettings.AdvanceId || advanceHistoryBuffer == null)
				{
					advanceHistoryBuffer = manager.View.CreateDataRetriever(iAdvance);	
				}
			}
			else
			{
				advanceHistoryBuffer = null;
			}

			if (IsInspectraCurve)
			{
				if (oldSettings.InspectraId != settings.InspectraId)
				{
					// Server information is refetched only when the inspectra id really changes.
					InitInformationFromServer();

					if (bUpdateBandZones)
					{
						manager.ZoneManager.UpdateBandZones(false);
					}

					CurveSettings.SyncBandsWithServer(settings, manager.View);
				}
			}

			// if we switched to another advance channel, we have a new abscissa mode
			if (FFTSettings != null && oldFFTCS.AdvanceId != FFTSettings.AdvanceId)
			{
				// A different advance channel changes the abscissa mode, so the order button is
				// refreshed.
				manager.View.UpdateOrderButton();
			}
		}

		/// <summary>
		/// Determines if the current settings are valid in the following cases:
		/// 1) curve is a normal curve and current calcsettings are correct
		/// 2) curve is an inspectra curve (the settings are fixed there)
		/// 3) curve is a cycle settings and we use a master cylce view
		/// </summary>
		public bool SettingsOK
		{
			get
			{
				// if we have a settings and the inputmode does not match with the mainwindow settings => incorrect settings that cannot be visualized in the current view
				if (FFTSettings != null)
				{
					FFTInputMode inputModeSettings = FFTSettings.CalcSettings.InputMode;
					FFTInputMode inputModeMain = manager.MainInputMode;
					if (inputModeSettings != inputModeMain)
					{
						return false;
					}

					// we ok with the inputmode. We now need to check the other settings (time/order/length) to see if they are fine
					if (!IsInspectraCurve)
					{
						// A curve with more than 131072 samples is treated as not showable.
						if (FFTSettings.CalcSettings.ResData > 131072)
						{
							return false;
						}

						// If ok, we need to perform some additional checks based on the
						// soft wiring
						if (inputModeSettings == FFTInputMode.Order)
						{
							if (FFTSettings.CalcSettings.OrderType != FFTOrderType.FFTOrder)
							{
								return false;
							}
						}
					}
				}
				else if (CycleSettings != null)
				{
					// Cycle settings can only be shown when they come from inspectra.
					if (!IsInspectraCurve)
					{
						return false;
					}
				}

				return true;
			}
		}

		/// <summary>
		/// The BandCurveFunction. Indicates if this curve we want to see the U, U- or U+ of the Inspectra bands
		/// </summary>
		public InspectraAnalogSignalFunction BandCurveFunction => settings.BandCurveFunction;

		public DifferenceConfig BandFunctionDifferenceConfig => settings.BandFunctionDifferenceConfig;

		public CurveSettings Settings => settings;

		/// <summary>
		/// Get FFTCurveSettings. Will return null if no FFTCurveSettings
		/// is connected to this curve, i.e. no concrete curve settings
		/// </summary>
		public FFTCurveSettings FFTSettings => this.settings as FFTCurveSettings;

		/// <summary>
		/// Get CycleCurveSettings. Will return null if no FFTCurveSettings
		/// is connected to this curve, i.e. no concrete curve settings
		/// </summary>
		public CycleCurveSettings CycleSettings => this.settings as CycleCurveSettings;

		public List<ViewBandMetadata> ViewBandMetadata => Settings?.BandMetadata ?? new List<ViewBandMetadata>();

		/// <summary>
		/// The number of planes having valid data and therefore to be shown.
		/// </summary>
		public int NbVisualPlanes
		{
			get
			{
				return paintData.Count;
			}
		}

		public int ColorIndex
		{
			get
			{
				return settings.ColorIndex;
			}
			set
			{
				settings.ColorIndex = value;
			}
		}

		public CurveStyle CurveStyle => settings.CurveStyle;

		public FillStyle FillStyle
		{
			get
			{
				// Is this really necessary ? We did not need this before INSPECTRA
				return CurveStyle != CurveStyle.Lines ? settings.FillStyle : FillStyle.None;
			}
		}

		public double MaxFreq
		{
			//In logarithmic view mode, this will be the extremePoint member of the axis
			get
			{
				return maxBase;
			}
		}

		public double DeltaBase
		{
			get
			{
				return deltaBase;
			}
		}

		public double GetDeltaBase()
		{
			return deltaBase;
		}

		public float FillFactor => fctFill;

		public bool IsInspectraCurve => !string.IsNullOrEmpty(InspectraId);

		public bool Hidden => this.settings.Hidden;

		/// <summary>
		/// String describing the curve. It includes the curve style information.
		/// </summary>
		/// <returns></returns>
		public string GetDescription()
		{
			qualelia.Client.Data.IChannelIdParser chIDsManager = manager.View.ChannelParser;
			return Settings.GetDescription(chIDsManager, manager.BandSpectrum);
		}

		/// <summary>
		/// Get the signal text for the attributes pane. This is different from
		/// GetDescription by the fact that the Curve style is ignored.
		/// </summary>
		/// <returns></returns>
		public string GetSignalText()
		{
			return CurveSettings.GetSignalText(manager.View.ChannelParser, this.settings);
		}

		// Is used in observer dll. Uses information from the host for the signal name
		// and Fill it in in the observerdata definition.
		public string GetSignalName()
		{
			if (iData == null || iData.Channel == null)
			{
				return string.Empty;
			}
			return this.iData.Channel.Name ?? "";
		}

		public string GetSignalComment1()
		{
			if (iData == null || iData.Channel == null)
			{
				return string.Empty;
			}
			return this.iData.Channel.Comment1 ?? "";
		}

		public string GetSignalComment2()
		{
			if (iData == null || iData.Channel == null)
			{
				return string.Empty;
			}
			return this.iData.Channel.Comment2;
		}

		/// <summary>
		/// Get the name of the module on inspectra server
		/// </summary>
		public string GetInSpectraModuleName()
		{
			if (informationFromServer == null)
			{
				return string.Empty;
			}
			string name = informationFromServer.ModuleName;
			if (string.IsNullOrEmpty(name))
			{
				name = string.Empty;
			}
			return name;
		}

		/// <summary>
		/// Paradox warning here! 
		/// Parameter bandFunction is not the same as teachProperties.MonitoringMode.With the latter we refer:
		///     - to which kind of teachcurve our spectrum is a calculating result
		///     - which teachcurve(s) have to be showed for limit curve(s) or horizontal line(s) corresponding with the spectrum curve of this class instance
		/// Iow: if we have a CSpectrumTeachProfile while m_spectrumType holds a type for the action profile (process monitoring), then:
		///     - m_teachCalculationProperties.MonitoringMode.GetMonitoredAnalogFunction() returns BandFunction.U
		///     - but: m_spectrumType is of the type SpectrumType.ActionProfile -> bandFunction is SpectrumType.ActionProfile!!
		/// If we have a CSpectrumTeachProfile while m_spectrumType is of the type SpectrumType.AverageValues, then:
		///     - m_teachCalculationProperties.MonitoringMode.GetMonitoredAnalogFunction() returns BandFunction.U
		///     - but: m_spectrumType is of the type SpectrumType.AverageValues -> bandFunction is BandFunction.U
		/// The latter case is chosen because the median spectrum can never be showed when this is the spectrum type of the curve instance:
		///     SpectrumCurveSettings.BandFunction.GetAnalogEvaluationFunction(m_teachPanelForMonitoredSpectrumType) returns BandFunction.U even if m_teachPanelForMonitoredSpectrumType == SpectrumType.MedianValue
		/// </summary>
		public List<int> GetEventNumbersForShowingLimitCurves(InspectraAnalogSignalFunction bandFunction)
		{
			var teachPr = CycleCalculationInfo?.CalculationProperties as ITeachProperties;
			if (teachPr == null)
			{
				teachPr = SpectrumCalculationInfo?.CalculationProperties as ITeachProperties;
			}
			var teachProperties = teachPr;
			if (teachProperties != null)
			{
				return GetEventNumbersForShowingLimitCurvesInternal(bandFunction, teachProperties);
			}
			return GetEventNumbersForShowingLimitCurvesInternal(bandFunction);
		}
		/// <summary>
		/// A normal curve (no teach/monitor curve) shows its own spectrum, median or eval curves
		/// Typically used internally to determine if we should show the teachcurve at all
		/// </summary>
		/// <param name="bandFunction"></param>
		/// <returns></returns>
		private List<int> GetEventNumbersForShowingLimitCurvesInternal(InspectraAnalogSignalFunction bandFunction)
		{
			var list = new List<int>();
			var cycleRelated = CycleSettings != null;
			var teachMode = AnalogFunctionToMonitoringMode.GetMonitoredAnalogFunction(bandFunction);
			// Without teach properties, both event numbers are always returned: one without status
			// events and one with.
			var r1 = EventNumbers.GetEventNumber(EventMode, teachMode, false, cycleRelated);  // row number in CInspectraTeachObject.m_eventQueue (without CInspectraMonitor.MONITOR_SPECTRUM_STATUS_EVENTS) for limit and status or evaluation curve.
			var r2 = EventNumbers.GetEventNumber(EventMode, teachMode, true, cycleRelated);   // row number in CInspectraTeachObject.m_eventQueue (with CInspectraMonitor.MONITOR_SPECTRUM_STATUS_EVENTS) for limit status curve.
			list.Add(r1);
			list.Add(r2);
			return list;
		}

		private List<int> GetEventNumbersForShowingLimitCurvesInternal(InspectraAnalogSignalFunction bandFunction, ITeachProperties teachPr)
		{
			var list = new List<int>();
			var showTeachLimitsOrEvalCurve = false;
			if (manager.BandSpectrum)
			{
				// In band spectrum mode, limits are shown only when the band function monitored by
				// the server is the one this curve shows.
				if (MonitoringModeToAnalogFunction.GetMonitoredAnalogFunction(teachPr.MonitoringMode, lastProfileType) == bandFunction)
				{
					showTeachLimitsOrEvalCurve = true;
				}
			}
			else
			{
				// In other modes, limits are shown only for the four listed monitoring modes.
				if (teachPr.MonitoringMode == InspectraTeachMonitoringMode.AbsoluteValues ||
					teachPr.MonitoringMode == InspectraTeachMonitoringMode.PercentageDeviation ||
					teachPr.MonitoringMode == InspectraTeachMonitoringMode.Evaluation ||
					teachPr.MonitoringMode == InspectraTeachMonitoringMode.ActionProfile)
				{
					showTeachLimitsOrEvalCurve = true;
				}
			}

			var cycleRelated = CycleSettings != null;

			// We see the line of the same monitoring mode as which we expect on the server.
			if (showTeachLimitsOrEvalCurve)
			{
				// Time events use the X extremes and frequency events use the Y extremes.
				if (EventMode == InspectraEventMode.LowerUpper)
				{
					var minEventNumber = TeachEventNumbers.GetInstance(cycleRelated).GetEventNumber(InspectraEventMode.LowerUpper, teachPr.MonitoringMode, BandEventType.LOW);
					var maxEventNumber = TeachEventNumbers.GetInstance(cycleRelated).GetEventNumber(InspectraEventMode.LowerUpper, teachPr.MonitoringMode, BandEventType.UPP);
					list.AddRange(new int[] { minEventNumber, maxEventNumber });
				}
				else
				{
					var minEventNumber = TeachEventNumbers.GetInstance(cycleRelated).GetEventNumber(InspectraEventMode.AlertAlarm, teachPr.MonitoringMode, BandEventType.ALERT);
					var maxEventNumber = TeachEventNumbers.GetInstance(cycleRelated).GetEventNumber(InspectraEventMode.AlertAlarm, teachPr.MonitoringMode, BandEventType.ALARM);
					list.AddRange(new int[] { minEventNumber, maxEventNumber });
				}
			}
			return list;
		}

		/// <summary>
		/// Determine if we are a teach curve now, either FFT or Cycle.
		/// </summary>
		public bool IsTeach => IsTeachCurve(settings, informationFromServer);

		public static bool IsTeachCurve(CurveSettings cs, CalculationInformation ci)
		{
			if (cs is FFTCurveSettings)
			{
				if ((ci as SpectrumCalculationInformation)?.CalculationProperties is InspectraSpectrumTeachCalculationProperties)
				{
					return true;
				}
			}

			if (cs is CycleCurveSettings)
			{
				if ((ci as CycleCalculationInformation)?.CalculationProperties is InspectraCycleTeachCalculationProperties)
				{
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Use module number provider to return the modulenumber for an inspectra Id. Typically used
		/// to determine if curves are in the same module.
		/// </summary>
		/// <param name="inspectraId"></param>
		/// <param name="viewHost3"></param>
		/// <returns></returns>
		public static int GetModuleNumber(string inspectraId, IViewHost3 viewHost3)
		{
			var moduleNumberHost = viewHost3.GetService(typeof(IModuleNumberProvider)) as IModuleNumberProvider;
			if (moduleNumberHost == null)
			{
				return -1;
			}
			return moduleNumberHost.GetModuleNumber(inspectraId);
		}

		/// <summary>
		/// Use module id provider to return the module id for a modulenumber.
		/// </summary>
		/// <param name="moduleNumber"></param>
		/// <param name="viewHost3"></param>
		/// <returns></returns>
		public static string GetModuleId(int moduleNumber, IViewHost3 viewHost3)
		{
			var moduleIdHost = viewHost3.GetService(typeof(IModuleIdProvider)) as IModuleIdProvider;
			if (moduleIdHost == null)
			{
				return string.Empty;
			}
			return moduleIdHost.GetInspectraModuleId(moduleNumber);
		}

		/// <summary>
		/// For time and length synchronization, determine the delta and max x-axis
		/// </summary>
		/// <param name="delta"></param>
		/// <param name="max"></param>
		public void GetInfoForTimeSlave(out double delta, out double max) 
		{
			if (FFTSettings != null)
			{
				GetInfoForTimeSlave(FFTSettings.CalcSettings, out delta, out max);
			}
			else
			{
				delta = 1.0;
				max = 1.0;
			}
		}

		/// <summary>
		/// For time and length synchronization, determine the delta and max x-axis
		/// </summary>
		public static void GetInfoForTimeSlave(CalcSettings calcSettings, out double delta, out double max) 
		{
			if (calcSettings.InputMode == FFTInputMode.Time)
			{
				//time in ms
				double dTimeBase = (double)calcSettings.TbData;
				delta = dTimeBase / 10000000.0;
				// The time axis runs over ResData samples. Example: timebase 1000 and ResData 1024
				// give a spacing of 0.0001 s and a maximum of 0.1023 s.
				max = ((double)(calcSettings.ResData - 1)) * delta;
			}
			else
			{
				// Outside time mode the axis counts samples: spacing 1, maximum ResData minus 1.
				delta = 1;
				max = (double)(calcSettings.ResData - 1);
			}
		}

		/// <summary>
		/// Return unit of curve. Channelinfo must exist to have a signal unit.
		/// </summary>
		/// <returns></returns>
		public string GetAdvanceSignalUnit()
		{
			IChannelInfo IData = AdvanceChannel;
			if (IData == null)
			{
				return string.Empty;
			}
			if (IData.Channel == null)
			{
				return string.Empty;
			}
			return IData.Channel.Unit ?? "";
		}

		/// <summary>
		/// Static version, can be called from outside to get a unit for an id. The IViewHost3 must be provided.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="host3"></param>
		/// <returns></returns>
		public static string GetUnit(string id, IViewHost3 host3)
		{
			if (host3 != null)
			{
				object obj = host3.GetService(typeof(IChannelPropertiesProvider));
				IChannelPropertiesProvider host = (IChannelPropertiesProvider)obj;
				if (host != null)
				{
					IChannel ch = host.GetChannel(id);
					if (ch != null)
					{
						return ch.Unit ?? "";
					}
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Non-static version of GetUnit, which will internally call the generic GetUnit.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		private string GetUnit(string id)
		{
			return GetUnit(id, manager.View.ViewHost3);
		}

		/// <summary>
		/// Id of the channel providing the input data for the FFT computation.
		/// </summary>
		/// <remarks>
		/// Represents the x-coordinate of the FFT-plot in FFT mode and the y-coordinate in otherwise.
		/// Represents the ycoordinate in all modes in InSpectra mode.
		/// </remarks>
		public string DataId
		{
			get
			{
				return settings.DataId;
			}
			set
			{
				string oldId = settings.DataId;
				settings.DataId = value;

				UpdateChannelInfo(ref iData, value);
				// A new id restarts reading from the beginning of that channel.
				if (oldId != value)
				{
					lastTimeRefData = -1;
				}
				if (iData != null && iData.Channel != null)
				{
					// The timebase is copied from the channel, so later comparisons see the value
					// the channel really uses.
					settings.TbData = iData.Channel.Timebase;
				}
			}
		}

		/// <summary>
		/// Get the AdvanceId for this curve. If this is not an FFTCurve, this is
		/// not supported and an empty string will always be returned.
		/// </summary>
		public string AdvanceId
		{
			get
			{
				return this.FFTSettings?.AdvanceId ?? string.Empty;
			}
			set
			{
				if (this.FFTSettings != null)
				{
					string oldId = this.FFTSettings.AdvanceId;
					this.FFTSettings.AdvanceId = value;

					// Time mode needs no advance channel, so an empty id is passed. This drops any
					// held advance reference while the id itself stays in the settings.
					UpdateChannelInfo(ref iAdvance, (this.FFTSettings.CalcSettings.InputMode == FFTInputMode.Time ? "" : value));
					if (oldId != value)
					{
						lastTimeRefAdvance = -1;
					}
					if (iAdvance != null && iAdvance.Channel != null)
					{
						this.FFTSettings.CalcSettings.TbAdvance = iAdvance.Channel.Timebase;
					}
				}
			}
		}

		public string InspectraId
		{
			get
			{
				return settings.InspectraId;
			}
			set
			{
				string oldId = settings.InspectraId;

				// When initialized is false, server information is fetched even if the id is
				// unchanged, so a curve built from settings gets its information. A null value
				// never triggers a fetch.
				bool bNewInspectraId = (settings.InspectraId != value || initialized == false) && value != null;
				settings.InspectraId = value;
				if (bNewInspectraId)
				{
					InitInformationFromServer();
				}

				// A curve with an inspectra id never keeps a local calculator. Clearing the id
				// after construction creates a new one.
				if (!string.IsNullOrEmpty(value) && calculator != null)
				{
					calculator.Dispose();
					calculator = null;
				}
				else
				if (FFTSettings != null && string.IsNullOrEmpty(value) && calculator == null && initialized)
				{
					calculator = new FFTCalculator(this, FFTSettings.CalcSettings, manager.View.OfflineHost);
				}

				// Offline there is no live inspectra channel, so no reference is taken.
				if (!manager.View.OfflineHost)
				{
					UpdateChannelInfo(ref iInspectra, value);
				}
				if (oldId != value)
				{
					lastTimeRefInspectra = -1;
				}
			}
		}

		public int GetInspectraModuleNumber()
		{
			if (!IsInspectraCurve)
			{
				return -1;
			}

			if (informationFromServer == null)
			{
				return -1;
			}

			return informationFromServer.ModuleId;
		}

		/// <summary>
		/// Set the IDataRetriever to a new one. The id is used internally to check
		/// if the parameter this new retriever is new. If so, old retriever's information
		/// is replaced.
		/// </summary>
		private void UpdateChannelInfo(ref IChannelInfo2 info, string id)
		{
			DelayProvider provider = manager.View.Provider;
			if (info != null)
			{
				// Rebinding to the same id keeps the existing reference and does not reset the
				// fill level.
				if (info.Id == id)
				{
					return;
				}
				provider.RemoveReferences(info.Id);
				info = null;
			}
			IChannelInfo2[] chInfos = null;
			// An empty id is still passed to the provider. If nothing comes back, info stays null.
			provider.AddReferencesEx(new string[] { id }, out chInfos);
			if (chInfos != null && chInfos.Length > 0)
			{
				info = chInfos[0];
			}
			// The fill level is reset because the calculator buffer no longer matches the new
			// channel.
			fctFill = 0;
		}

		/// <summary>
		/// ICHannelInfo for the signal that provides the input data for the FFT computation.
		/// </summary>
		/// <remarks>
		/// Represents the x-coordinate of the FFT-plot in FFT mode and the y-coordinate in otherwise.
		/// </remarks>
		public IChannelInfo2 DataChannel
		{
			get
			{
				return iData;
			}
			set
			{
				settings.DataId = value == null ? "" : value.Id;
				SetChannelInfo(ref iData, value);
				if (iData != null && iData.Channel != null)
				{
					settings.TbData = iData.Channel.Timebase;
				}
			}
		}

		/// <summary>
		/// ICHannelInfo for the signal that provides the 'order' data for the FFT computation if <see cref="FFTSettings.CalcSettings.InputMode"/> is Order.
		/// </summary>
		public IChannelInfo2 AdvanceChannel
		{
			get
			{
				return this.iAdvance;
			}
			set
			{
				if (this.FFTSettings != null)
				{
					this.FFTSettings.AdvanceId = value == null ? "" : value.Id;
					SetChannelInfo(ref this.iAdvance, value);
					if (this.iAdvance != null && this.iAdvance.Channel != null)
					{
						this.FFTSettings.CalcSettings.TbAdvance = this.iAdvance.Channel.Timebase;
					}
				}
			}
		}
		/// <summary>
		/// ICHannelInfo for the signal that provides inspectra calculation results.
		/// </summary>
		public IChannelInfo2 InspectraChannel
		{
			get
			{
				return iInspectra;
			}
			set
			{
				settings.InspectraId = value == null ? "" : value.Id;
				SetChannelInfo(ref iInspectra, value);
			}
		}

		private void SetChannelInfo(ref IChannelInfo2 iOld, IChannelInfo2 iNew)
		{
			if (iNew == null)
			{
				UpdateChannelInfo(ref iOld, "");
			}
			else
			{
				// The old reference is released only when the channel object differs. Passing null
				// goes through UpdateChannelInfo with an empty id.
				if (iOld != null && iOld != iNew)
				{
					manager.View.Provider.RemoveReferences(iOld.Id);
				}
				iOld = iNew;
			}
			fctFill = 0;
		}

		/// <summary>
		/// True, if all channels exist and are valid.
		/// </summary>
		public bool IsActive()
		{
			// first condition is OK
			bool bIsActive = SettingsOK && iData != null && iData.Valid;
			if (FFTSettings != null)
			{
				if (FFTSettings.CalcSettings.InputMode != FFTInputMode.Time)
				{
					// The advance channel is only required outside time mode.
					bIsActive &= (iAdvance != null && iAdvance.Valid);
				}
			}
			// Offline, inspectra data comes from AdvanceTimeOffline, so no live inspectra channel
			// is required.
			if (!manager.View.OfflineHost && IsInspectraCurve)
			{
				bIsActive &= (iInspectra != null && iInspectra.Valid);
			}
			return bIsActive;
		}

		/// <summary>
		/// Reset the lastTimeRef. Now next call to AdvanceTime will give all data available
		/// within the time range. 
		/// </summary>
		internal void ResetAdvanceParameters()
		{
			lastTimeRefData = -1;
			lastTimeRefAdvance = -1;
			lastTimeRefInspectra = -1;
		}

		/// <summary>
		/// To be called every time the time on the server has progressed a bit.
		/// </summary>
		/// <param name="timeRef">New time to which we should retrieve information</param>
		public void AdvanceTime(long timeRef)
		{
			// Inactive curves read nothing, and their read positions stay where they were.
			if (!IsActive())
			{
				return;
			}
			//timeRef now given relative to start of record
			if (!IsInspectraCurve)
			{
				AdvanceTimeNoInspectra(timeRef);
			}
			else
			{
				AdvanceTimeInspectra(timeRef);
			}
		}

		/// <summary>
		/// Simulate time advance by reading normal data and passing them to the FFTCalculator.
		/// </summary>
		/// <param name="advanceInfos">Times to advance to, per data provider</param>
		/// <returns>True, if the fft calculation thread has new data, false otherwise</returns>
		public bool AdvanceTimeNoInspectra(AdvanceInfo[] advanceInfos)
		{
			// After a reset only one of the two stamps may be -1. Each one is seeded from the
			// other so that data and advance reads start at the same time. If both are -1 the
			// reads start from -1, which takes all available data.
			if (this.lastTimeRefData < 0)
			{
				this.lastTimeRefData = this.lastTimeRefAdvance;
			}
			// special case.
			if (this.lastTimeRefAdvance < 0)
			{
				this.lastTimeRefAdvance = this.lastTimeRefData;
			}
			var retVal = false;
			
			// performance stopwatch (temporary used for optimizing code audit changes
			var dbgSw = new Stopwatch();

			try
			{
				IChannelDataIterator it;
				SignalSlice dataXToUse = null, dataYToUse = null;

				long sampleCounter = -20;
				// data channel
				if (iData != null && iData.Valid && iData.Data != null)
				{
					if (iData.Channel != null)
					{
						long timebase = iData.Channel.Timebase;
						// if the timebase of the channel has changed, inform the FFT curve settings of this curve, because it doesn't know about this change yet.
						if (timebase != this.lastTimeBaseData)
						{
							// Applying the clone with the new timebase goes through ApplySettings.
							// That resets the last time stamps and may clear paint data, so the
							// reads below restart from -1 when the timebase changes.
							FFTCurveSettings cs = FFTSettings.Clone() as FFTCurveSettings;
							cs.CalcSettings.TbData = (int)timebase;
							ApplySettings(cs, new SettingsActions(true, false), false);
							manager.View.ManagerUpdated(new ManagerUpdatedObject(true));
							manager.View.OnChannelsUpdated();
							this.lastTimeBaseData = timebase;
						}
					}

					// advanceInfos is indexed by ProviderId, so it must hold an entry for every
					// provider that a channel can report.
					long timeRefData = advanceInfos[iData.ProviderId].AdvanceTime;

					if (timeRefData < 0)
					{
						qualeliaLogger.Log(Level.Warning, "Warning: AdvanceTimeNoInspectra: iData timeRef lower or equal to zero: " + timeRefData.ToString());
						return retVal;
					}

					if (timeRefData == lastTimeRefData)
					{
						return retVal;
					}

					var timeRangeAdvance = new TimeRange(lastTimeRefData, timeRefData);
					// The window runs from the last consumed sample to the target time, clipped to
					// what the provider holds. An unchanged target returns early above.
					timeRangeAdvance.Intersect(iData.Data.AvailableTimeRange);

					if (!timeRangeAdvance.IsEmpty)
					{
						// Intersect with available timerange first!
						timeRangeAdvance.Intersect(iData.Data.AvailableTimeRange);

						dbgSw.Start();
						// Read takes the range by ref and may narrow it to the data actually
						// returned. That is why IsEmpty is checked again afterwards.
						it = iData.Data.Read(ref timeRangeAdvance);
						dbgSw.Stop();
						if (it != null && !it.IsEob() && !timeRangeAdvance.IsEmpty)
						{
							// Sample count between the iterator's first X and the exclusive end of
							// the read range, in the channel's timebase units. Example: CurrentX
							// 1000, End 1501, Timebase 100 gives (1501-1-1000)/100+1 = 6 samples,
							// at X 1000, 1100, ... 1500.
							long nbSamplesLong = (timeRangeAdvance.End - 1 - it.CurrentX) / iData.Data.Timebase + 1;

							// convert to int.
							if (nbSamplesLong >= int.MaxValue)
							{
								throw new Exception("This exception is thrown as a warning because the nbSamplesLong variable is much too high. "
									+ "nbSamplesLong = " + nbSamplesLong.ToString() + " timeRangeAdvance.End = " + timeRangeAdvance.End.ToString() + " it.CurrentX = " + it.CurrentX.ToString());
							}
							if (nbSamplesLong > 0 && nbSamplesLong < int.MaxValue)
							{
								int nbSamples = (int)nbSamplesLong;
								dataXToUse = new SignalSlice(it.CurrentX, nbSamples);

								sampleCounter = 0;
								bool nanFail = false;

								dbgSw.Restart();
								while (!it.IsEob())
								{
									if (it.CurrentX < 0)
									{
										qualeliaLogger.DebugFormat("Something is wrong here: negative Current X in iterator");
									}
									// Performance measurement
									dbgSw.Stop();
									dataXToUse.Add(it.CurrentFloat);
									dbgSw.Start();
									if (qualelia.View.Utility.SingleEx.IsNaNOrInfinity(it.CurrentFloat))
									{
										nanFail = true;
									}

									it.Next();
									sampleCounter += 1;
								}
								dbgSw.Stop();

								if (nanFail)
								{
									qualeliaLogger.DebugFormat("NaN or Inf value encountered in Curve.AdvanceTimeNoInspectra");
								}

								// The next call starts from the position where the iterator
								// stopped. This keeps consecutive calls from reading the same
								// samples twice.
								lastTimeRefData = it.CurrentX;
							}
						}
					}
				}

				// advance channel
				if (FFTSettings.CalcSettings.InputMode != FFTInputMode.Time && iAdvance != null && iAdvance.Valid && iAdvance.Data != null)
				{
					if (iAdvance.Channel != null)
					{
						long timebase = iAdvance.Channel.Timebase;
						// if the timebase of the channel has changed, inform the FFT curve settings of this curve, because it doesn't know about this change yet.
						if (timebase != this.lastTimeBaseAdvance)
						{
							FFTCurveSettings cs = this.FFTSettings.Clone() as FFTCurveSettings;
							cs.CalcSettings.TbAdvance = (int)timebase;
							this.ApplySettings(cs, new SettingsActions(true, false), false);
							this.manager.View.ManagerUpdated(new ManagerUpdatedObject(true));
							this.manager.View.OnChannelsUpdated();
							this.lastTimeBaseAdvance = timebase;
						}
					}

					long timeRefData = advanceInfos[iAdvance.ProviderId].AdvanceTime;

					if (timeRefData < 0)
					{
						qualeliaLogger.Log(Level.Warning, "Warning: AdvanceTimeNoInspectra: timeRef lower or equal to zero: " + timeRefData.ToString());
						return retVal;
					}

					var timeRangeAdvance = new TimeRange(lastTimeRefAdvance, timeRefData);
					timeRangeAdvance.Intersect(iAdvance.Data.AvailableTimeRange);

					if (!timeRangeAdvance.IsEmpty)
					{
						it = iAdvance.Data.Read(ref timeRangeAdvance);

						if (it != null && !it.IsEob() && !timeRangeAdvance.IsEmpty)
						{
							// The same count for the advance channel. Unlike the data channel, a
							// count of zero is still accepted here and creates an empty slice.
							long nbSamples = (timeRangeAdvance.End - 1 - it.CurrentX) / iAdvance.Data.Timebase + 1;

							// convert to int.
							if (nbSamples >= int.MaxValue)
							{
								throw new Exception("This exception is thrown as a warning because the nbSamplesLong variable is much too high. "
									+ "timeRangeAdvance.End = " + timeRangeAdvance.End.ToString() + " it.CurrentX = " + it.CurrentX.ToString());
							}
							if (nbSamples >= 0 && nbSamples < int.MaxValue)
							{
								dataYToUse = new SignalSlice(it.CurrentX, (int)nbSamples);
								IDataBuffer idbuffer = dataYToUse as IDataBuffer;

								float advanceScalingFactorToUse = (float)this.GetAdvanceScalingFactorToUse();
								// Exact float comparison is meaningful here, because the scaling
								// factor is either the literal 1.0 or 1/60, for rpm to revolutions
								// per second. Only the slice values are scaled. The IDataBuffer
								// receives the raw value.
								if (advanceScalingFactorToUse == 1.0f)
								{
									while (!it.IsEob())
									{
										dataYToUse.Add(it.CurrentFloat);

										if (idbuffer != null)
										{
											idbuffer.Add(it.CurrentX, it.CurrentFloat);
										}
										it.Next();
									}
								}
								else
								{
									while (!it.IsEob())
									{
										dataYToUse.Add(it.CurrentFloat * advanceScalingFactorToUse);

										if (idbuffer != null)
										{
											idbuffer.Add(it.CurrentX, it.CurrentFloat);
										}
										it.Next();
									}
								}

								lastTimeRefAdvance = it.CurrentX;
							}
						}
					}
				}

				if (FFTSettings.CalcSettings.InputMode == FFTInputMode.Time)
				{
					// only add data from dataX, y is zero.
					if (dataXToUse != null)
					{
						// This spins without yielding until the calculator accepts input, so the
						// calling thread blocks for as long as the calculator is busy. It assumes
						// calculator is not null. The calculator is null for inspectra curves, and
						// those never reach this path.
						this.WaitForCalculatorToBeReady();
						fctFill = calculator.AddTimeData(dataXToUse);
						retVal = true;
					}
				}
				else
				{
					// add both datax and datay
					if (dataXToUse != null && dataYToUse != null)
					{	
						this.WaitForCalculatorToBeReady();
						if (FFTSettings.CalcSettings.InputMode == FFTInputMode.Order)
						{
							fctFill = calculator.AddSpeedData(dataXToUse, dataYToUse);
							retVal = true;
						}
						else
						if (FFTSettings.CalcSettings.InputMode == FFTInputMode.Length)
						{
							fctFill = calculator.AddLengthData(dataXToUse, dataYToUse);
							retVal = true;
						}
					}
				}

			}
			catch (Exception e)
			{
				// Every exception in this method is swallowed and logged, including the
				// intentional overflow throw. This line assumes advanceInfos holds at least two
				// entries.
				qualeliaLogger.Log(e);
				qualeliaLogger.DebugFormat(string.Format("This should not happen. More info about this error: caught exception in " +
						"AdvanceTimeNoInspectra. LastTimeRef = {0} TimeRef PDA = {1} TimeRef HD = {2}",
						lastTimeRefData, advanceInfos[0].AdvanceTime, advanceInfos[1].AdvanceTime));
			}

			return retVal;
		}
		/// <summary>
		/// Simulate time advance by reading normal data and passing them to the FFTCalculator.
		/// </summary>
		/// <param name="timeRef">Time to advance to</param>
		/// <returns>True, if the fft calculation thread has new data, false otherwise</returns>
		public bool AdvanceTimeNoInspectra(long timeRef)
		{
			if (this.lastTimeRefData < 0)
			{
				this.lastTimeRefData = this.lastTimeRefAdvance;
			}
			// special case.
			if (this.lastTimeRefAdvance < 0)
			{
				this.lastTimeRefAdvance = this.lastTimeRefData;
			}

			var retVal = false;

			// performance stopwatch (temporary used for optimizing code audit changes
			var dbgSw = new Stopwatch();

			try
			{
				if (timeRef < 0)
				{
					qualeliaLogger.Log(Level.Warning, "Warning: AdvanceTimeNoInspectra: timeRef lower or equal to zero: " + timeRef.ToString());
					return retVal;
				}

				IChannelDataIterator it;
				SignalSlice dataXToUse = null, dataYToUse = null;

				long sampleCounter = -20;
				// data channel
				if (iData != null && iData.Valid && iData.Data != null)
				{
					var timeRangeAdvance = new TimeRange(lastTimeRefData, timeRef);
					timeRangeAdvance.Intersect(iData.Data.AvailableTimeRange);

					if (!timeRangeAdvance.IsEmpty)
					{
						// Intersect with available timerange first!
						timeRangeAdvance.Intersect(iData.Data.AvailableTimeRange);

						it = iData.Data.Read(ref timeRangeAdvance);
						if (it != null && !it.IsEob() && !timeRangeAdvance.IsEmpty)
						{
							// Sample count between the iterator's first X and the exclusive end of
							// the read range. Example: CurrentX 1000, End 1501, Timebase 100 gives
							// 6 samples. Values of int.MaxValue or more throw and are logged by
							// the catch below, so nothing is fed to the calculator for that call.
							long nbSamplesLong = (timeRangeAdvance.End - 1 - it.CurrentX) / iData.Data.Timebase + 1;

							// convert to int.
							if (nbSamplesLong >= int.MaxValue)
							{
								throw new Exception("This exception is thrown as a warning because the nbSamplesLong variable is much too high. "
									+ "nbSamplesLong = " + nbSamplesLong.ToString() + " timeRangeAdvance.End = " + timeRangeAdvance.End.ToString() + " it.CurrentX = " + it.CurrentX.ToString());
							}
							if (nbSamplesLong > 0 && nbSamplesLong < int.MaxValue)
							{
								int nbSamples = (int)nbSamplesLong;
								dataXToUse = new SignalSlice(it.CurrentX, nbSamples);

								sampleCounter = 0;
								bool nanFail = false;

								dbgSw.Restart();
								while (!it.IsEob())
								{
									if (it.CurrentX < 0)
									{
										qualeliaLogger.DebugFormat("Something is wrong here: negative Current X in iterator");
									}
									// Performance measurement
									dbgSw.Stop();
									dataXToUse.Add(it.CurrentFloat);
									dbgSw.Start();
									if (qualelia.View.Utility.SingleEx.IsNaNOrInfinity(it.CurrentFloat))
									{
										nanFail = true;
									}

									it.Next();
									sampleCounter += 1;
								}
								dbgSw.Stop();

								if (nanFail)
								{
									qualeliaLogger.DebugFormat("NaN or Inf value encountered in Curve.AdvanceTimeNoInspectra");
								}

								lastTimeRefData = it.CurrentX;
							}
						}
					}
				}

				// advance channel
				if (FFTSettings.CalcSettings.InputMode != FFTInputMode.Time && iAdvance != null && iAdvance.Valid && iAdvance.Data != null)
				{
					var timeRangeAdvance = new TimeRange(lastTimeRefAdvance, timeRef);
					timeRangeAdvance.Intersect(iAdvance.Data.AvailableTimeRange);

					if (!timeRangeAdvance.IsEmpty)
					{
						it = iAdvance.Data.Read(ref timeRangeAdvance);

						if (it != null && !it.IsEob() && !timeRangeAdvance.IsEmpty)
						{
							// The same count for the advance channel. A count of zero is still
							// accepted and creates an empty slice.
							long nbSamples = (timeRangeAdvance.End - 1 - it.CurrentX) / iAdvance.Data.Timebase + 1;

							// convert to int.
							if (nbSamples >= int.MaxValue)
							{
								throw new Exception("This exception is thrown as a warning because the nbSamplesLong variable is much too high. "
									+ "timeRangeAdvance.End = " + timeRangeAdvance.End.ToString() + " it.CurrentX = " + it.CurrentX.ToString());
							}
							if (nbSamples >= 0 && nbSamples < int.MaxValue)
							{
								dataYToUse = new SignalSlice(it.CurrentX, (int)nbSamples);
								IDataBuffer idbuffer = dataYToUse as IDataBuffer; // will be used if it's ready, because it's more efficient.

								float advanceScalingFactorToUse = (float)this.GetAdvanceScalingFactorToUse();
								if (advanceScalingFactorToUse == 1.0f)
								{
									while (!it.IsEob())
									{
										dataYToUse.Add(it.CurrentFloat);

										if (idbuffer != null)
										{
											idbuffer.Add(it.CurrentX, it.CurrentFloat);
										}
										it.Next();
									}
								}
								else
								{
									while (!it.IsEob())
									{
										dataYToUse.Add(it.CurrentFloat * advanceScalingFactorToUse);

										if (idbuffer != null)
										{
											idbuffer.Add(it.CurrentX, it.CurrentFloat);
										}
										it.Next();
									}
								}

								lastTimeRefAdvance = it.CurrentX;
							}
						}
					}
				}

				if (FFTSettings.CalcSettings.InputMode == FFTInputMode.Time)
				{
					// only add data from dataX, y is zero.
					if (dataXToUse != null)
					{
						this.WaitForCalculatorToBeReady();
						fctFill = calculator.AddTimeData(dataXToUse);
						retVal = true;
					}
				}
				else
				{
					// add both datax and datay
					if (dataXToUse != null && dataYToUse != null)
					{
						this.WaitForCalculatorToBeReady();
						if (FFTSettings.CalcSettings.InputMode == FFTInputMode.Order)
						{
							fctFill = calculator.AddSpeedData(dataXToUse, dataYToUse);
							retVal = true;
						}
						else if (FFTSettings.CalcSettings.InputMode == FFTInputMode.Length)
						{
							fctFill = calculator.AddLengthData(dataXToUse, dataYToUse);
							retVal = true;
						}
					}
				}

			}
			catch (Exception e)
			{
				qualeliaLogger.Log(e);
				qualeliaLogger.DebugFormat("This should not happen. More info about this error: Catched exception in "
					+ "AdvanceTimeNoInspectra. LastTimeRef = "
					+ lastTimeRefData.ToString()
					+ " TimeRef = "
					+ timeRef.ToString());
			}

			return retVal;
		}

		/// <summary>
		/// Busy wait until the calculator is ready for input.
		/// </summary>
		public void WaitForCalculatorToBeReady()
		{
			// Pure busy wait, with no sleep and no timeout.
			do
			{

			}
			while (!calculator.ReadyForInput);
		}

		/// <summary>
		/// Simulate time advance by reading inspectra information and passing
		/// all new data to the curve.
		/// </summary>
		/// <param name="timeRef">Time to advance to</param>
		public void AdvanceTimeInspectra(long timeRef)
		{
			try
			{
				TimeRange timeRangeAdvance = new TimeRange(lastTimeRefInspectra, timeRef);
				// Nothing is read when the target is not after the last read time.
				if (timeRangeAdvance.IsEmpty)
				{
					return;
				}

				//data channel
				if (iInspectra == null)
				{
					return;
				}

				IInspectraChannelData inspectraData = (iInspectra as IInspectraChannelInfo).GetInspectraData();
				if (inspectraData == null)
				{
					return;
				}

				TimeRange timeRange = new TimeRange(timeRangeAdvance.Begin, timeRangeAdvance.End);
				// remove any results before the starttime of the curve and also not later then the endtime of the available time range.
				// we just return when this happends, because no reads would be done by just reducing the timerange.
				if (timeRange.Begin > inspectraData.AvailableTimeRange.End || inspectraData.AvailableTimeRange.Begin > timeRange.End)
				{
					return;
				}

				if (!(inspectraData.Read(ref timeRange) is IInspectraChannelDataIterator it))
				{
					return;//failure
				}
				//just read in what is there.
				while (!it.IsEob())
				{
					OnNewInspectraResult(it.CurrentResultValue as InspectraResult);
					it.Next();
				}
				// The stamp advances to the requested time, not to the last result read. Results
				// that arrive later with an X at or before timeRef are therefore skipped.
				lastTimeRefInspectra = timeRef;
			}
			catch (Exception ex)
			{
				qualeliaLogger.Log(ex, "The InSpectra/InCycle result could not be handled correctly in the FFT/Cycle view");
			}
		}

		/// <summary>
		/// Advance the time in offline mode, using the Inspectra time.
		/// Normal spectrum and cycle results are shown, all other results clear the paint data.
		/// </summary>
		/// <param name="result"></param>
		public void AdvanceTimeOffline(InspectraResult result)
		{
			if (!manager.View.OfflineHost)
			{
				return;
			}

			if (result == null)
			{
				return;
			}

			if (result is InspectraNormalSpectrumResult || result is InspectraCycleResult)
			{
				OnNewInspectraResult(result);
			}
			else
			{
				ClearPaintData();
				manager.Invalidate();
			}
			// The stamp is updated even for results that only cleared the display.
			lastTimeRefInspectra = result.X;
		}

		private CurveData CreateOfflineCurveData(InspectraSpectrumResult result)
		{
			return null;
		}

		/// <summary>
		/// Called by the FFTCalculator instead of invoking the AsyncProcess
		/// </summary>
		public ISynchronizeInvoke Invoker => manager.View;

		public ResultAvailableHandler ResultAvailable => new ResultAvailableHandler(OnNewResult);

		public EventHandler WaitingForInput => new EventHandler(OnWaitingForInput);

		private void OnWaitingForInput(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Add the data at the end of the list, removing the oldest entries when the list is full.
		/// </summary>
		private void AddTo(CurveData cData, LinkedList<CurveData> list)
		{
			// This keeps at most PlaneCountSetting entries, dropping the oldest first. If
			// PlaneCountSetting is 0 or less, every call empties the list and then still adds the
			// new entry.
			while (list.Count >= manager.LayoutManager.PlaneCountSetting)
			{
				list.RemoveFirst();
			}
			list.AddLast(cData);
		}

		private void ReplaceIn(CurveData cData, LinkedList<CurveData> list)
		{
			if (list.Count > 0)
			{
				list.RemoveLast();
			}
			list.AddLast(cData);
		}

		public void GetSynchronizedAdvanceId(TimeRange timeRange, List<string> idList, List<bool> validList, List<double> valueList)
		{
			if (advanceHistoryBuffer != null)
			{
				bool bValid;
				// Rounded to 7 decimals, the average of the advance channel over the spectrum's
				// time window.
				double dataValue = Math.Round(advanceHistoryBuffer.GetAverage(timeRange.Begin, timeRange.End, out bValid), 7);
				if (this.FFTSettings != null)
				{
					idList.Add(this.FFTSettings.AdvanceId);
				}
				validList.Add(bValid);
				valueList.Add(dataValue);
			}
		}

		/// <summary>
		/// Called when new FFT calculation results arrive.
		/// If in the middle of the current frame, we will have to wait until
		/// the trigger is completely read. Therefore, in that case we just store the 
		/// results for later painting (in the function OnTriggerDataRead)
		/// </summary>
		/// <param name="result">Results of the FFT calculation</param>
		private void OnNewResult(FFTResult result)
		{
			// for performance reasons do nothing. Also done by FFTCalculator
			if (manager.View.OfflineHost && manager.AcManager.AllPlanesAvailable())
			{
				return;
			}

			// We encounter a problem when serializing a delta base which contains very small or very big values
			// This appears when interpreting 1 second as 10^7, according to the inspectra TB. Therefore we filter out
			// zero delta base. Note that such a datablock shouldn't arrive anyway...
			if (DeltaBase <= 0)
			{
				return;
			}
			if (result != null)
			{
				if (result.ResSkipped > 0)
				{
					qualeliaLogger.DebugFormat("FFT Result with skipped results has arrived, # skipped results = " + result.ResSkipped.ToString());
				}

				AxisValue av = manager.AcManager.GetValueAxis(this);
				// apply appropriate correction.
				if (av != null && av.AmplitudeScaling != InspectraAmplitudeScaling.OnlyDisplay)
				{
					double factor = av.GetAmplitudeScalingFactor();
					// The scaling is done in place on result.Data, so the FFTResult passed in is
					// changed.
					for (int i = 0; i < result.Data.Length; ++i)
					{
						result.Data[i] *= factor;
					}
				}

				var idList = new List<string>();
				var validList = new List<bool>();
				var valueList = new List<double>();
				TimeRange timeRange = new TimeRange(result.LowTimeStamp, result.HighTimeStamp);
				if (result.TimeStampsValid)
				{
					manager.MarkerManager.GetSynchronizedSignals(timeRange, idList, validList, valueList);
					manager.AbManager.GetSynchronizedSignals(timeRange, idList, validList, valueList);
					manager.ZoneManager.GetSynchronizedSignals(timeRange, idList, validList, valueList);
					GetSynchronizedAdvanceId(timeRange, idList, validList, valueList);
				}

				// get in the zones for in the frequency axis..., they may have zones which are updated by a spectrum.
				InspectraBandValueRetriever inspectraBandValueRetriever = new InspectraBandValueRetriever(manager.AcManager.Curves, this.GetCurveId(), null);

				// I should create the timeaxiszones one time and reuse them for performance. Only changes
				// if timeaxiszones are updated.
				ZoneData[] zonesForAxis_Y = manager.ZoneManager.GetCurrentZones_Y(timeRange); // getting the zone current zones is fast.
				ZoneData[] zonesForAxis_X = manager.ZoneManager.GetCurrentZones_X(GetCurveId(), timeRange, inspectraBandValueRetriever);
				var curveData = new CurveData(result, null, null, null, null, DeltaBase, MinBase, zonesForAxis_X, zonesForAxis_Y, idList, valueList, validList);
				AddTo(curveData, newData);
			}
		}

		/// <summary>
		/// Called when new inspectra spectrum results arrive.
		/// If in the middle of the current frame, we will have to wait until
		/// the trigger is completely read. Therefore, in that case we just store the 
		/// results for later painting (in the function OnTriggerDataRead)
		/// </summary>
		/// <param name="calculationResult">Results of the calculation</param>
		private void OnNewInspectraResult(InspectraResult calculationResult)
		{
			if (!IsActive())
			{
				return;
			}
			if (informationFromServer == null)
			{
				return;
			}

			var resultWithArray = calculationResult as IResultWithArray;
			if (resultWithArray == null)
			{
				//backward compatibility
				return;
			}

			var resultWithFeatures = calculationResult as IResultWithFeatures;
			if (resultWithFeatures == null)
			{
				//backward compatibility
				return;
			}

			var enableResults = calculationResult as IResultEnableCalculations;
			if (enableResults == null)
			{
				//backward compatibility
				return;
			}

			var resultWithStart = calculationResult as IResultWithStart;
			if (resultWithStart == null)
			{
				//backward compatibility
				return;
			}

			bool bNoResultNoHolding = enableResults.NoResultAndNotHoldingValues;


			var viewHost3 = manager.View.ViewHost3;

			var resultData = resultWithArray.ResultArray;


			if (FFTSettings != null && !manager.BandSpectrum)
			{
				// If this is cyclesynchronous order analysis, the server may fail to send data.
				// E.g. due to a wrong input channel.
				// Then just visualize an empty result.
				if (resultWithArray.ResultArray == null)
				{
					// A placeholder of zeros sized to the displayed bin count, using ResData/2.56.
					// Example: ResData 4096 gives 1600 zeros. This keeps the curve alive when the
					// server sends no array.
					resultData = new double[(int)Math.Round(FFTSettings.CalcSettings.ResData / 2.56)];
				}

				// amplitude scaling normally done at server, but for Order analysis it cannot be done correctly easily.
				// Trick: correct the results at the client.
				var av = manager.AcManager.GetValueAxis(this);

				// apply appropriate correction.
				if (av != null && av.AmplitudeScaling != InspectraAmplitudeScaling.OnlyDisplay)
				{
					double factor = av.GetAmplitudeScalingFactor();
					// A new array is created here, rather than scaling resultData in place.
					// resultData may be the server result's own array.
					double[] resultDataToPutInHost = new double[resultData.Length];
					for (int i = 0; i < resultData.Length; ++i)
					{
						resultDataToPutInHost[i] = resultData[i] * factor;
					}
					resultData = resultDataToPutInHost;
				}
			}

			// This check only passes safely if resultData is not null. Only the FFT non-band path
			// above replaces a null array.
			if (resultData.Length == 0)
			{
				//illegal event probably offline enable = false(or other inspectra parameters) LRA#26858
				return;
			}

			var inputWithTimePar = (calculationResult as IResultWithInput)?.InputData;
			List<BandResult> lBands = resultWithFeatures.FeatureResults.BandResults;
			List<MarkerResult> lMarkers = resultWithFeatures.FeatureResults.MarkerResults;
			List<CombinationResult> lCombs = resultWithFeatures.FeatureResults.CombinationResults;
			InspectraNormalSpectrumResult normalSpectrumResult = calculationResult as InspectraNormalSpectrumResult;
			Dictionary<int, Dictionary<int, MarkerResult>> markers = normalSpectrumResult?.LinkedMarkers;

			TimeInformation[] timeInformations = null;
			if (inputWithTimePar != null && inputWithTimePar.Length != 0)
			{
				timeInformations = GetTimeInformations(inputWithTimePar);
			}
			else //for backward compatibility
			{
				// If the result carries no input data, empty time information is made instead: one
				// entry per average, each with ResData zero samples and every statistic inactive.
				// The paint code therefore always gets a non-null array.
				int nbr = (FFTSettings == null || FFTSettings.CalcSettings.AveragingCount <= 0) ? 1 : FFTSettings.CalcSettings.AveragingCount;
				int nbs = FFTSettings == null ? 1 : FFTSettings.CalcSettings.ResData;
				timeInformations = new TimeInformation[nbr];
				for (int i = 0; i < timeInformations.Length; i++)
				{
					timeInformations[i] = new TimeInformation();
					timeInformations[i].inputForFFT = new double[nbs];
					for (int j = 0; j < timeInformations[i].inputForFFT.Length; j++)
					{
						timeInformations[i].inputForFFT[j] = 0.0;
					}
					timeInformations[i].crestActive = false;
					timeInformations[i].averageActive = false;
					timeInformations[i].minActive = false;
					timeInformations[i].maxActive = false;
					timeInformations[i].rmsActive = false;
				}
			}

			List<BandInformation> bandInformation = null;
			if (lBands != null)
			{
				bandInformation = GetBandInformation(lBands, bNoResultNoHolding);
			}

			List<CombinationInformation> combInformation = null;
			if (lCombs != null)
			{
				combInformation = GetCombinationInformation(lCombs, bNoResultNoHolding);
			}

			List<MarkerInformation> markerInformation = null;
			if (lMarkers != null)
			{
				markerInformation = GetMarkerInformation(lMarkers, bNoResultNoHolding);
			}

			Dictionary<string, Dictionary<int, MarkerInformation>> linkedMarkerInformation;
			if (markers == null)
			{
				linkedMarkerInformation = null;
			}
			else
			{
				linkedMarkerInformation = new Dictionary<string, Dictionary<int, MarkerInformation>>();
				foreach (var modNumberToMarkers in markers)
				{
					var marks = new Dictionary<int, MarkerInformation>();
					foreach (var mark in modNumberToMarkers.Value)
					{
						var create = MarkerInformation.Create(mark.Value, GetMarkerName(mark.Value.MarkerNumber), bNoResultNoHolding);
						if (create != null)
						{
							marks.Add(mark.Key, create);
						}
					}
					// Linked markers are keyed by module id, converted from the server's module
					// number. Two module numbers that map to the same id would make Add throw.
					var moduleId = GetModuleId(modNumberToMarkers.Key, viewHost3);
					linkedMarkerInformation.Add(moduleId, marks);
				}
			}


			TimeRange timeRange = new TimeRange(resultWithStart.XStart, calculationResult.X);

			var idList = new List<string>();
			var validList = new List<bool>();
			var valueList = new List<double>();

			FFTResult result;
			// Time stamps and synchronized signal values are attached only while a data channel is
			// bound. Otherwise the result has no time range.
			if (iData != null && iData.Channel != null)
			{
				result = new FFTResult(resultData, timeInformations, timeRange.Begin, timeRange.End);

				manager.MarkerManager.GetSynchronizedSignals(timeRange, idList, validList, valueList);
				manager.AbManager.GetSynchronizedSignals(timeRange, idList, validList, valueList);
				manager.ZoneManager.GetSynchronizedSignals(timeRange, idList, validList, valueList);
				UpdateSpeed(normalSpectrumResult, idList, validList, valueList);
			}
			else
			{
				result = new FFTResult(resultData, timeInformations);
			}

			// Zero or negative spacing would break the bin arithmetic, so such results are
			// dropped. OnNewResult applies the same filter.
			if (this.DeltaBase > 0)
			{
				InspectraBandValueRetriever inspectraBandValueRetriever = new InspectraBandValueRetriever(manager.AcManager.Curves, this.GetCurveId(), bandInformation);
				ZoneData[] zonesForAxis_Y = manager.ZoneManager.GetCurrentZones_Y(timeRange);
				ZoneData[] zonesForAxis_X = manager.ZoneManager.GetCurrentZones_X(GetCurveId(), timeRange, inspectraBandValueRetriever);
				var newCurveData = new CurveData(result, bandInformation, combInformation, markerInformation, linkedMarkerInformation, DeltaBase, MinBase, zonesForAxis_X, zonesForAxis_Y, idList, valueList, validList);

				AddTo(newCurveData, newData);
			}
		}

		/// <summary>
		/// The speed value is taken from the server result. If that is not possible, the average
		/// from the advance history is used instead.
		/// </summary>
		private void UpdateSpeed(InspectraNormalSpectrumResult normalSpectrumResult, List<string> idList, List<bool> validList, List<double> valueList)
		{
			if (SpectrumCalculationInfo != null && normalSpectrumResult != null)
			{
				TimeRange timeRange = new TimeRange(normalSpectrumResult.XStart, normalSpectrumResult.X);
				var orderChannel = SpectrumCalculationInfo.OrderChannel;
				bool found = false;
				// Comparing with double.NaN using != is always true, so this test only checks the
				// order channel name. The IsNaNOrInfinity calls below are what mark a NaN speed as
				// invalid.
				if (!string.IsNullOrEmpty(orderChannel) && normalSpectrumResult.SpeedValue != double.NaN)
				{
					for (int i = 0; i < idList.Count; ++i)
					{
						if (idList[i] == orderChannel)
						{
							// This overwrites every entry already present for the order channel
							// with the speed the server sent with the spectrum.
							valueList[i] = normalSpectrumResult.SpeedValue;
							validList[i] = !DoubleEx.IsNaNOrInfinity(normalSpectrumResult.SpeedValue);
							found = true;
						}
					}
					if (!found)
					{
						idList.Add(orderChannel);
						valueList.Add(normalSpectrumResult.SpeedValue);
						validList.Add(!DoubleEx.IsNaNOrInfinity(normalSpectrumResult.SpeedValue));
					}
				}
				else
				{
					GetSynchronizedAdvanceId(timeRange, idList, validList, valueList);
				}
			}
		}

		/// <summary>
		/// One time information entry per input block, keeping the input order.
		/// </summary>
		private TimeInformation[] GetTimeInformations(CInputWithTimeParameters[] inputWithTimePar)
		{
			TimeInformation[] result = new TimeInformation[inputWithTimePar.Length];
			int index = 0;
			foreach (var input in inputWithTimePar)
			{
				var ti = new TimeInformation();
				ti.min = input.InputSignalMinimum;
				ti.max = input.InputSignalMaximum;
				ti.average = input.InputSignalAverage;
				ti.rms = input.InputSignalRMS;
				ti.crest = input.InputSignalCrest;
				ti.inputForFFT = input.Input;
				ti.minActive = input.InputSignalMinimumActive;
				ti.maxActive = input.InputSignalMaximumActive;
				ti.averageActive = input.InputSignalAverageActive;
				ti.rmsActive = input.InputSignalRMSActive;
				ti.crestActive = input.InputSignalCrestActive;
				result[index] = ti;
				++index;
			}
			return result;
		}

		/// <summary>
		/// Arrange the marker information in a list of information item with main text, comments left alignment, comments right alignment xml string
		/// </summary>
		/// <param name="listWithMarkerResults"></param>
		/// <returns></returns>
		private List<MarkerInformation> GetMarkerInformation(List<MarkerResult> listWithMarkerResults, bool bNoResultNoHolding)
		{
			List<MarkerInformation> res = new List<MarkerInformation>();
			foreach (var m in listWithMarkerResults)
			{
				// Null markers are not filtered out here, unlike bands and combinations.
				res.Add(MarkerInformation.Create(m, GetMarkerName(m.MarkerNumber), bNoResultNoHolding));
			}
			return res;
		}

		/// <summary>
		/// Arrange the band information in a list of information item. Ignores bands without a name.
		/// </summary>
		/// <param name="listWithBandResults"></param>
		/// <returns></returns>
		private List<BandInformation> GetBandInformation(List<BandResult> listWithBandResults, bool bNoResultNoHolding)
		{
			List<BandInformation> res = new List<BandInformation>();
			
			foreach (var m in listWithBandResults)
			{
				var item = BandInformation.Create(m, GetBandName(m.BandNumber), bNoResultNoHolding);
				if (item != null)
				{
					res.Add(item);
				}
			}
			return res;
		}

		/// <summary>
		/// Arrange the combination information in a list of information item. Ignores items without the right marker numbers.
		/// </summary>
		/// <param name="listWithCombResults"></param>
		/// <returns></returns>
		private List<CombinationInformation> GetCombinationInformation(List<CombinationResult> listWithCombResults, bool bNoResultNoHolding)
		{
			List<CombinationInformation> res = new List<CombinationInformation>();
			foreach (var m in listWithCombResults)
			{
				var item = CombinationInformation.Create(m, GetCombinationName(m.CombinationNumber), bNoResultNoHolding);
				if (item != null)
				{
					res.Add(item);
				}
			}
			return res;
		}

		public bool HasNewData()
		{
			return newData.Count > 0;
		}

		public void AddNewData(bool calc, bool showInspectraXZones)
		{
			if (HasNewData())
			{
				// While paused, results go to pauseData and are not painted. UnPause later moves
				// them to paintData.
				if (manager.Paused)
				{
					foreach (CurveData cd in newData)
					{
						AddTo(cd, pauseData);
					}
				}
				else
				{
					foreach (CurveData cd in newData)
					{
						AddTo(cd, paintData);
						if (calc)
						{
							painter.Add(cd, showInspectraXZones);
						}
					}
				}
				newData.Clear();
			}
		}

		public void AddNewestData(bool calc, bool showInspectraXZones)
		{
			if (HasNewData())
			{
				if (manager.Paused)
				{
					// Only the newest result is kept. Older queued results are discarded by the
					// Clear below.
					AddTo(newData.Last.Value, pauseData);
				}
				else
				{
					AddTo(newData.Last.Value, paintData);
					if (calc)
					{
						painter.Add(newData.Last.Value, showInspectraXZones);
					}
				}
				newData.Clear();
			}
		}

		public void ReplaceNewestData(bool calc, bool showInspectraXZones)
		{
			if (HasNewData())
			{
				if (manager.Paused)
				{
					// The newest result overwrites the last stored one instead of being appended,
					// so the plane count does not grow.
					ReplaceIn(newData.Last.Value, pauseData);
				}
				else
				{
					ReplaceIn(newData.Last.Value, paintData);
					if (calc)
					{
						painter.Replace(newData.Last.Value, showInspectraXZones);
					}
				}
				newData.Clear();
			}
		}

		/// <summary>
		/// Was paused, but now has to accept unpausing
		/// </summary>
		public void UnPause(bool keepLast)
		{
			if (pauseData.Count > 0)
			{
				if (keepLast)
				{
					// When keepLast is set, the newest paused result goes back to newData so that
					// the next Add call paints it as new. The rest go straight to paintData
					// without being passed to the painter.
					AddTo(pauseData.Last.Value, newData);
					pauseData.RemoveLast();
				}
				foreach (CurveData cd in pauseData)
				{
					AddTo(cd, paintData);
				}
				pauseData.Clear();
			}
		}

		/// <summary>
		/// Return the minimum and maximum visible fft-values. Takes the current base axis
		/// into account. Works if NO traces are hidden. Only examines data contained in the
		/// this.paintData list, i.e. currently painted data.
		/// </summary>
		/// <param name="vMin">Minimum value of visible fft-values</param>
		/// <param name="vMax">Maximum value of visible fft-values</param>
		public bool GetVisibleExtremes(out double vMin, out double vMax)
		{
			bool success = false;
			vMax = double.NegativeInfinity;
			vMin = double.PositiveInfinity;

			double[] data;
			int liBase, luBase;

			int nbRanges = manager.LayoutManager.PlaneCount;

			var zoom = manager.AbManager.BaseAxis.CurrentScale;

			// Queued new data is examined as well as the newest painted planes, so axis limits
			// account for data that is about to appear. The total is limited to PlaneCount only
			// while paintData is being added.
			var cDatas = new List<CurveData>(Math.Max(nbRanges, newData.Count));
			cDatas.AddRange(newData);

			for (LinkedListNode<CurveData> node = paintData.Last; node != null && cDatas.Count < nbRanges; node = node.Previous)
			{
				cDatas.Add(node.Value);
			}

			foreach (var cd in cDatas)
			{
				data = cd.GetData(manager.BandSpectrum, BandCurveFunction, BandFunctionDifferenceConfig, EventMode, TeachReferenceForLimits);

				if (data != null && data.Length != 0)
				{
					// The zoom range is converted to bin indices using each plane's own spacing,
					// then clamped to the array. Example: zoom 100 to 200 with spacing 2.5 gives
					// bins 40 through 80.
					liBase = Math.Max(0, Math.Min(data.Length - 1, (int)Math.Floor((zoom.Min - MinBase) / cd.GetDeltaBase())));
					luBase = Math.Max(0, Math.Min(data.Length - 1, (int)Math.Ceiling((zoom.Max - MinBase) / cd.GetDeltaBase())));

					if (data.Length != 0)
					{
						for (int j = liBase; j <= luBase; ++j)
						{
							vMin = Math.Min(vMin, data[j]);
							vMax = Math.Max(vMax, data[j]);
							success = true;
						}
					}
				}
			}
			return success;
		}

		/// <summary>
		/// Return the visible fft-value at freq of the most recent CurveData.
		/// </summary>
		/// <param name="freq">Value on abscissa for which the fft-value should be given</param>
		/// <returns>fft-value</returns>
		public double VisibleValueAt(double freq, ScaleType scaleType)
		{
			double value = double.NaN;
			if (paintData.Count > 0)
			{
				CurveData cd = paintData.Last.Value;

				return VisibleValueAt(cd, freq, scaleType);
			}
			return value; // Not a Number if nothing available...
		}

		/// <summary>
		/// Return the visible fft-value at freq of the specified CurveData.
		/// </summary>
		/// <param name="record">Which CurveData</param>
		/// <param name="freq">Value on abscissa for which the fft-value should be given</param>
		/// <returns>fft-value</returns>
		public double VisibleValueAt(double freq, int record, ScaleType scaleType)
		{
			if (!HasPaintData(record))
			{
				return double.NaN;
			}
			double value = double.NaN;
			if (paintData.Count > 0)
			{
				CurveData cd = GetCurveData(record);

				return VisibleValueAt(cd, freq, scaleType);
			}
			return value; // Not a Number if nothing available...
		}

		/// <summary>
		/// Return the visible fft-value at freq of the specified CurveData.
		/// </summary>
		/// <param name="data">The data with results</param>
		/// <param name="freq">Value on abscissa for which the fft-value should be given</param>
		/// <returns>fft-value</returns>
		private double VisibleValueAt(CurveData data, double freq, ScaleType scaleType)
		{
			double value = double.NaN;
			double[] cdValues = data.GetData(manager.BandSpectrum, BandCurveFunction, BandFunctionDifferenceConfig, EventMode, TeachReferenceForLimits);
			if (cdValues == null || cdValues.Length == 0)
			{
				return value;
			}
			// Truncation picks the bin to the left. Linear mode interpolates linearly between that
			// bin and the next one. Example: freq 101 with spacing 2.5 gives bin 40 and frac 0.4.
			int liBase = (int)((freq - MinBase) / data.GetDeltaBase());
			if (liBase >= 0 && liBase < cdValues.Length)
			{
				if (liBase == (cdValues.Length - 1))
				{
					value = cdValues[cdValues.Length - 1];
				}
				else
				{
					double frac;

					if (scaleType != ScaleType.Logarithmic)
					{
						frac = ((freq - MinBase) - liBase * data.GetDeltaBase()) / data.GetDeltaBase();
						value = cdValues[liBase] + frac * (cdValues[liBase + 1] - cdValues[liBase]);
					}
					else
					{
						// Take log, take frac, take expo with new base, take (value - expo)...
						double logMinBase = Math.Log10(MinBase + liBase * data.GetDeltaBase());
						double logIn = Math.Log10(freq);
						double logMaxBase = Math.Log10(MinBase + (liBase + 1) * data.GetDeltaBase());

						double pos = logIn - logMinBase;
						double cel = logMaxBase - logMinBase;

						frac = pos / cel;

						value = cdValues[liBase] + frac * (cdValues[liBase + 1] - cdValues[liBase]);
					}
				}
			}
			return value;
		}

		// Intended for Observer dll. The data is retrieved in the last CurveData.
		// All information is copied to the ObserverData object.
		public void FillObserverData(ObserverData oData)
		{
			oData.spectrumId = this.DataId;
			oData.color = manager.Res.colorPool[settings.ColorIndex];

			var cd = paintData?.Last?.Value;
			if (cd == null)
			{
				return;
			}

			oData.delta = cd.GetDeltaBase(); //use the delta of the best result
			oData.binValues = cd.GetData(manager.BandSpectrum, BandCurveFunction, BandFunctionDifferenceConfig, EventMode, TeachReferenceForLimits);
			List<double> lMin = new List<double>(cd.ZoneManagerOnlyYZones.Length);
			List<double> lMax = new List<double>(cd.ZoneManagerOnlyYZones.Length);
			List<Color> lColors = new List<Color>(cd.ZoneManagerOnlyYZones.Length);

			foreach (ZoneData z in cd.ZoneManagerOnlyYZones)
			{
				lMin.Add(z.min);
				lMax.Add(z.max);
				lColors.Add(z.color);
			}
			oData.zonesMin = lMin;
			oData.zonesMax = lMax;
			oData.zonesColor = lColors;
		}

		/// <summary>
		/// All paintdata lists are cleared, but the settings remain, so this curve could start
		/// being used again. This method is called from the view, when layout mode or tile count
		/// is changed in our Excel window.
		/// </summary>
		public void ClearPaintData()
		{
			// The painter is cleared together with the lists, so it keeps no planes whose data has
			// been removed.
			painter.Clear();
			newData.Clear();
			paintData.Clear();
			pauseData.Clear();
		}

		/// <summary>
		/// Repaint in painter.
		/// Actually paintData could have been collected over an out dated or incorrect range.
		/// </summary>
		public void CalcPaintData(bool showInspectraXZones, bool bReuse)
		{
			if (!painter.Active)
			{
				return;
			}
			if (bReuse)
			{
				if (paintData.Count > 0)
				{
					// Reuse hands the existing list to the painter without clearing it first.
					painter.AddWithReuse(paintData, showInspectraXZones);
				}
			}
			else
			{
				painter.Clear();
				if (paintData.Count > 0)
				{
					painter.AddMultiple(paintData, showInspectraXZones);
				}
			}
		}

		/// <summary>
		/// This is called by the view.
		/// </summary>
		public void Paint(Graphics gfx, int zIndex, bool thicker, bool suppressBrush)
		{
			if (!painter.Active)
			{
				return;
			}
			if (painter is GraphPainter)
			{
				((GraphPainter)painter).Paint(gfx, zIndex, thicker, suppressBrush);
			}
		}
		public void Paint(IntPtr hdc, int zIndex, bool thicker, bool suppressBrush)
		{
			if (!painter.Active)
			{
				return;
			}
			if (painter is GraphPainter)
			{
				((GraphPainter)painter).Paint(hdc, zIndex, thicker, suppressBrush);
			}
		}

		public static Curve LoadFromXml(Manager manager, XmlNode node)
		{
			CurveSettings settings = LoadCurveSettingsFromXml(manager, node);
			// The settings object is set before the base constructor runs the channel setup.
			// createChannels is false, so no channel references are taken here.
			var c = new Curve(manager, settings, false)
			{
				lastProfileType = (ProfileBaseType)XmlHelper.LoadElementInt(node, "LastProfileType", 0)
			};

			var strId = XmlHelper.LoadElementString(node, "id", "");
			// An unreadable or empty id in the XML results in a new random CurveId, so the loaded
			// curve never ends up with an empty Guid.
			c.OverruleId(strId);
			return c;
		}

		public static Curve LoadOldFromXml(Manager manager, XmlNode node, bool bOldOrder, bool bOldLength)
		{
			CurveSettings settings = LoadOldCurveSettingsFromXml(manager, node, bOldOrder, bOldLength);
			var c = new Curve(manager, settings, false);

			var strId = XmlHelper.LoadElementString(node, "id", "");
			c.OverruleId(strId);
			return c;
		}

		public static CurveSettings LoadCurveSettingsFromXml(Manager manager, XmlNode node)
		{
			CurveSettings settings = null;
			if (CurveSettings.XMLContainsInspectra(node))
			{
				bool bInspectraIsAvailableAtServer = CurveSettings.InspectraIsAvailableAtServer(node, manager.View);
				if (manager.View.Mode == FFTView.ViewMode.FFT)
				{
					if (bInspectraIsAvailableAtServer)
					{
						settings = FFTCurveSettings.LoadFromServer(manager.View.ViewHost3, manager.ZoneManager.GetColorOfBand, node);
					}
					else
					{
						settings = FFTCurveSettings.LoadFromXml(manager.View.ViewHost3, node, true);
					}
				}
				else
				{
					if (bInspectraIsAvailableAtServer)
					{
						settings = CycleCurveSettings.LoadFromServer(manager.View.ViewHost3, manager.ZoneManager.GetColorOfBand, node);
					}
					else
					{
						settings = CycleCurveSettings.LoadFromXml(manager.View.ViewHost3, node, true);
					}
				}
			}

			if (settings == null)
			{
				// old or new version
				if (manager.View.Mode == FFTView.ViewMode.FFT)
				{
					settings = FFTCurveSettings.LoadFromXml(manager.View.ViewHost3, node, true);
				}
				else
				{
					settings = CycleCurveSettings.LoadFromXml(manager.View.ViewHost3, node, true);
				}
			}
			return settings;
		}

		public static FFTCurveSettings LoadOldCurveSettingsFromXml(Manager manager, XmlNode node, bool bOldOrder, bool bOldLength)
		{
			FFTCurveSettings settings = null;
			if (CurveSettings.XMLContainsInspectra(node))
			{
				if (CurveSettings.InspectraIsAvailableAtServer(node, manager.View))
				{
					settings = FFTCurveSettings.LoadFromServer(manager.View.ViewHost3, manager.ZoneManager.GetColorOfBand, node);
				}
				else
				{
					settings = FFTCurveSettings.LoadFromXml(manager.View.ViewHost3, node, true);
					// Old files carry no input mode. It is rebuilt from the flags: Time if the
					// order flag is not set, Length if both flags are set, otherwise Order.
					settings.CalcSettings.InputMode = !bOldOrder ? FFTInputMode.Time :
						bOldLength ? FFTInputMode.Length : FFTInputMode.Order;
				}
			}

			// old or new version
			if (settings == null)
			{
				settings = FFTCurveSettings.LoadFromXml(manager.View.ViewHost3, node, true);
				settings.CalcSettings.InputMode = !bOldOrder ? FFTInputMode.Time :
					bOldLength ? FFTInputMode.Length : FFTInputMode.Order;
			}
			return settings;
		}

		/// <summary>
		/// For serialization. Specify the root node.
		/// </summary>
		public void SaveToXml(XmlTextWriter xmlOut)
		{
			settings.SaveToXml(xmlOut, manager.View.ViewHost3);
			XmlHelper.AddElement(xmlOut, "LastProfileType", (int)lastProfileType);
		}

		public CurveData GetCurveData(int recordNumber)
		{
			// 0 is the oldest... 9 is the newest, first is the oldest data without holes.
			// So the right curvedata should be searched back from the end of the list.
			int i = RecordToPaintDataIndex(recordNumber);

			// Record numbers count across PlaneCountSetting slots, with the newest in the last
			// slot. Example: with 10 slots and 4 planes, records 6 to 9 map to indices 0 to 3.
			if (i >= 0 && paintData.Count > i)
			{
				// Each call copies the whole linked list in order to index it.
				List<CurveData> listCD = new List<CurveData>(paintData); // for the speed maybe a while loop...
				return listCD[i]; //these last operations are very slow
			}
			return null;
		}

		public int GetOldestRecordNumber()
		{
			// The number of empty slots before the oldest painted plane.
			return manager.LayoutManager.PlaneCountSetting - paintData.Count;
		}

		public CurveData GetMostRecentCurveData()
		{
			return GetCurveData(manager.LayoutManager.PlaneCountSetting - 1);
		}

		public CurveData GetOldestCurveData()
		{
			// This throws if paintData is empty, because First is then null.
			return paintData.First.Value;
		}

		public bool HasPaintData(int recordNumber)
		{
			int i = RecordToPaintDataIndex(recordNumber);
			return i >= 0 && paintData.Count > i;
		}

		/// <summary>
		/// Transform the record number to an index in this paintdata linked list.
		/// </summary>
		/// <param name="recordNumber"></param>
		/// <returns></returns>
		public int RecordToPaintDataIndex(int recordNumber)
		{
			// Example: PlaneCountSetting 10 and 4 planes give index = record - 6. Records below 6
			// give a negative index and count as having no data.
			return recordNumber - (manager.LayoutManager.PlaneCountSetting - NbVisualPlanes);
		}

		public CurveStyle GetCurveStyle()
		{
			return this.CurveStyle;
		}

		/// <summary>
		/// Method from IPainterCurve. Only used internally...
		/// </summary>
		/// <returns></returns>
		public CurveStyle GetRealCurveStyle()
		{
			return this.CurveStyle;
		}

		public int GetColorIndex()
		{
			return this.ColorIndex;
		}

		public bool IsHidden()
		{
			if (this.settings.Hidden)
			{
				return true;
			}
			if (this.manager.LayoutManager.LayoutMode == LayoutMode.Contour)
			{
				// In contour layout only the synchronization curve is visible.
				return this.manager.AcManager.GetSynchronizationCurve() != this;
			}
			return false;
		}

		public FillStyle GetFillStyle()
		{
			return this.FillStyle;
		}

		/// <summary>
		/// Method from IPainterCurve. Only used internally...
		/// </summary>
		/// <returns></returns>
		public FillStyle GetRealFillStyle()
		{
			return this.FillStyle;
		}

		public double GetMaxBase()
		{
			return this.MaxFreq;
		}

		public bool GetImproveVisibilityOfCurvesIfNoFill()
		{
			return settings.ImproveVisibilityOfCurvesIfNoFill;
		}

		public bool GetValueUnit(out string unit)
		{
			if (FFTSettings != null)
			{
				return GetSpectrumUnit(out unit);
			}

			return GetInputUnit(out unit);
		}

		/// <summary>
		/// Get the yAxisValue unit of the curve settings
		/// </summary>
		public bool GetInputUnit(out string unit)
		{
			unit = string.Empty;

			// A unit given as text is used as is. The source signal unit requires a valid data
			// channel. Any other enum value is converted to its string.
			if (settings.SensorUnit.IsStringValue)
			{
				unit = settings.SensorUnit.StringValue;
				return true;
			}
			else if (settings.SensorUnit.EnumValue == InspectraUnit.SourceSignalUnit)
			{
				if (iData != null && iData.Valid)
				{
					unit = iData.Channel.Unit ?? "";
					return true;
				}
			}
			else
			{
				unit = cytaRio.Shared.EnumUtilityShared.GetStringByEnum(settings.SensorUnit.EnumValue);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Return the value unit of the curve settings
		/// </summary>
		public bool GetSpectrumUnit(out string unit)
		{
			if (FFTSettings == null)
			{
				unit = string.Empty;
				return false;
			}
			if (GetInputUnit(out unit))
			{
				bool bMultiply = FFTSettings.CalcSettings.Component == FFTComponent.ModulusSquare;
				InspectraUnit input;
				if (SpectrumCalculationProperties.GetUnit(unit, out input))
				{
					if (SpectrumCalculationProperties.UnitDependsOnInputSignal(input))
					{
						InspectraUnit output;
						if (SpectrumCalculationProperties.GetUnitWithFactorBetweenUnitEqualTo(
							input, 1d, FFTSettings.NbDifferentiateOrIntegrate, out output))
						{
							string mliplyFactor = Math.Round(1 / FFTSettings.Factor, 4).ToString();
							unit = EnumUtilityShared.GetStringByEnum(output);
							// For a power spectrum unit in parentheses, the reciprocal factor goes
							// inside the parentheses. Example: factor 0.5 gives "(2 ...".
							// Otherwise it is put in front of the unit.
							if (bMultiply && unit.Length > 0 && unit[0] == '(')
							{
								unit = unit.Insert(1, mliplyFactor + " ");
							}
							else
							{
								unit = mliplyFactor + " " + unit;
							}

							return true;
						}
					}
					else
					{
						InspectraUnit output;
						if (SpectrumCalculationProperties.GetUnitWithFactorBetweenUnitEqualTo(
							input, FFTSettings.Factor, FFTSettings.NbDifferentiateOrIntegrate, out output))
						{
							if (bMultiply)
							{
								output = SpectrumCalculationProperties.GetPowerBelongingUnit(output);
							}
							unit = EnumUtilityShared.GetStringByEnum(output);
							return true;
						}
					}
				}

				// This fallback is reached when the input unit cannot be parsed as an enum or no
				// matching output unit exists. Its text is built from the unit string.
				unit = SpectrumCalculationProperties.SensorUnitToSpectrumUnit(unit, FFTSettings.NbDifferentiateOrIntegrate, bMultiply, FFTSettings.Factor);
				return true;
			}
			return false;
		}

		public string GetBandName(int bandNumber)
		{
			if (BandMetadata == null)
			{
				return string.Empty;
			}
			return BandMetadata.GetNameOfBand(bandNumber);
		}

		public string GetCombinationName(int combinationNumber)
		{
			if (this.SpectrumCalculationInfo == null)
			{
				return string.Empty;
			}
			return this.SpectrumCalculationInfo.GetNameOfCombination(combinationNumber);
		}

		public string GetMarkerName(int markerNumber)
		{
			if (this.SpectrumCalculationInfo == null)
			{
				return string.Empty;
			}
			return this.SpectrumCalculationInfo.GetNameOfMarker(markerNumber);
		}

		/// <summary>
		/// Ask the server for information about how the spectrum we are visualizing was calculated.
		/// Store it internally for use at a later time.
		/// </summary>
		public void InitInformationFromServer()
		{
			if (string.IsNullOrEmpty(this.InspectraId))
			{
				informationFromServer = null;
				return;
			}

			if (manager.View.ViewHost3 != null)
			{
				IInspectraInfoProvider host = manager.View.ViewHost3.GetService(typeof(IInspectraInfoProvider)) as IInspectraInfoProvider;

				// at this moment we should also check if we are visualizing the correct curvetype in this view.
				if (FFTSettings != null)
				{
					// If the server returns the wrong kind of information for this curve type, the
					// as-cast leaves informationFromServer null. This assumes the info provider
					// service is present.
					informationFromServer = host.GetInspectraInfo(InspectraId) as SpectrumCalculationInformation;
				}
				else
				{
					informationFromServer = host.GetInspectraInfo(InspectraId) as CycleCalculationInformation;
				}
			}

			// The profile type follows the new server information. A curve without an inspectra id
			// gets a normal profile from the early return without this update.
			UpdateLastProfileType();
		}

		private void UpdateLastProfileType()
		{
			if (FFTSettings != null)
			{
				lastProfileType = (this.IsTeach ? ProfileBaseType.SpectrumTeach : ProfileBaseType.Spectrum);
			}
			else
			{
				lastProfileType = (this.IsTeach ? ProfileBaseType.CycleTeach : ProfileBaseType.Cycle);
			}
		}

		public void OnServerStartedRunning(IViewHost3 host)
		{
			InitLastTimes();
		}

		public void InitLastTimes()
		{
			lastTimeRefAdvance = -1;
			lastTimeRefData = -1;
			lastTimeRefInspectra = -1;
		}

		public void ClearCalculatorBuffers()
		{
			if (calculator != null)
			{
				calculator.ClearBuffers();
			}
		}

		/// <summary>
		/// Version of GetAdvanceScalingFactorToUse that will
		/// work without a Curve.
		/// </summary>
		public static double GetAdvanceScalingFactorToUse(FFTInputMode inputMode, InspectraUnit advanceUnit, string advanceId, IViewHost3 host)
		{
			if (advanceUnit == InspectraUnit.Hertz_PER_Hertz)
			{
				string unit = GetUnit(advanceId, host);
				InspectraInputMode simpleInputMode = FFTCurveSettings.ConvertToInspectraInputMode(inputMode);
				InspectraUnit realAdvanceUnit = InspectraUnit.MeterPerSecond;
				if (SpectrumCalculationProperties.ParseAdvanceSignalUnit(unit, simpleInputMode, out realAdvanceUnit))
				{
					advanceUnit = realAdvanceUnit;
				}
			}

			if (advanceUnit == InspectraUnit.RevolutionPER_Minute)
			{
				// Rpm is converted to revolutions per second. Hertz per hertz is first resolved to
				// the advance channel's real unit, so an rpm channel also gets 1/60.
				return 1.0 / 60.0;
			}
			return 1.0;
		}

		/// <summary>
		/// If the advance channel input is different, we need to scale his value
		/// to the appropriate order used by the FFT curve settings cs. This unit is typically rpm.
		/// See also function SetAdvance...
		/// </summary>
		public double GetAdvanceScalingFactorToUse()
		{
			if (FFTSettings == null)
			{
				return 1.0;
			}
			return GetAdvanceScalingFactorToUse(FFTSettings.CalcSettings.InputMode, FFTSettings.AdvanceUnit, FFTSettings.AdvanceId, manager.View.ViewHost3);
		}
		/// <summary>
		/// Check if the length of the internal colllections (=nbVisiblePlanes) is smaller than the max amount of planes. 
		/// Transient part of the expanding plane collection features
		/// </summary>
		public bool AllPlanesAvailable()
		{
			// Queued new data counts as used planes, as well as painted planes.
			return this.paintData.Count + this.newData.Count >= this.manager.LayoutManager.PlaneCountSetting;
		}

		/// <summary>
		/// return number of storages that we actually have.
		/// </summary>
		public int GetNumberOfUsedPlanes()
		{
			return paintData.Count + newData.Count;
		}

		/// <summary>
		/// return number of storages that we have to visualize.
		/// </summary>
		public int GetNumberOfPaintedPlanes()
		{
			return paintData.Count;
		}

		/// <summary>
		/// Set the amount of planes to show in this setting. Start of abscissa to show shifts towards the end of the roundbuffer. 
		/// Transient part of the expanding plane collection features.
		/// </summary>
		/// <param name="newNumberOfPlanes"></param>
		public void LimitDataBaseOnNewNumberOfPlanes(int newNumberOfPlanes)
		{
			if (paintData == null || newData == null)
			{
				return;
			}

			//only transient problem: to much data need to remove them!

			// we remove the planes we cannot see anymore while expanding the collection
			int extraPlanes = (paintData.Count + newData.Count) - newNumberOfPlanes;

			// no graphs to remove!
			if (extraPlanes <= 0)
			{
				return;
			}
			//remove the planes from the new data first, because this is the youngest
			int nrToRemove1 = Math.Min(newData.Count, extraPlanes);
			// The youngest data is dropped first, from the end of newData, and only then from the
			// end of paintData. The oldest painted planes are kept.
			for (int i = 0; i < nrToRemove1; ++i)
			{
				newData.RemoveLast();
			}

			extraPlanes -= nrToRemove1;

			//check how many planes to remove from the paintedData list, if nec.
			int nrToRemove2 = Math.Min(paintData.Count, extraPlanes);
			for (int i = 0; i < nrToRemove2; ++i)
			{
				paintData.RemoveLast();
			}
		}

		// expect a not-whole number!!!! 3.5 means in the middle between 3.0 and 4.0
		public long GetTime(double continuousRecordNr)
		{
			//for normal double values we do not use that approach at the moment..
			if (double.IsNaN(continuousRecordNr))
			{
				return long.MinValue;
			}

			CurveData lower = GetCurveData((int)continuousRecordNr);
			// For a whole record number, floor and ceiling are the same record, so ceil is 0 and
			// the record's own centre time is returned.
			CurveData higher = GetCurveData((int)Math.Ceiling(continuousRecordNr));

			// not enough information to interpolate
			if (lower == null || higher == null)
			{
				return long.MinValue;
			}

			double ceil = (continuousRecordNr - (int)continuousRecordNr);
			double floor = 1.0 - ceil;

			// Interpolates between the two planes' centre times, with the time reduced to units of
			// 10000 before weighting and truncated back. Example: record 3.5 between centre times
			// 20000 and 40000 gives 30000.
			double time = (floor * (lower.CenterTime / 10000) + ceil * (higher.CenterTime / 10000));
			long centerTime = (long)time;
			return centerTime * 10000;
		}

		/// <summary>
		/// Show or hide a band in this curve.
		/// </summary>
		/// <param name="visible"></param>
		/// <param name="bandNumber"></param>
		public void VisualizeBand(bool visible, int bandNumber)
		{
			// Only changes to a known band that really change its state trigger a repaint.
			var array = settings.BandMetadata.Find(x => x.BandNumber == bandNumber);
			if (array == null)
			{
				return;
			}
			if (array.ShowBand == visible)
			{
				return;
			}
			array.ShowBand = visible;
			//weird repaint issue
			manager.View.AllSlavesManager.SpectrumManager.BandsUpdated();
		}

		/// <summary>
		/// Show or hide bands in this curve.
		/// </summary>
		/// <param name="visible"></param>
		/// <param name="bandNumbers"></param>
		public void VisualizeBands(bool visible, List<int> bandNumbers)
		{
			bool bAnyChange = false;

			for (int i = 0; i < settings.BandMetadata.Count; ++i)
			{
				int band = settings.BandMetadata[i].BandNumber;
				if (bandNumbers.Contains(band))
				{
					if (settings.BandMetadata[i].ShowBand != visible)
					{
						settings.BandMetadata[i].ShowBand = visible;
						bAnyChange = true;
					}
				}
			}

			// weird repaint issue
			if (bAnyChange)
			{
				manager.View.AllSlavesManager.SpectrumManager.BandsUpdated();
			}
		}

		/// <summary>
		/// Collapse a band in this curve.
		/// </summary>
		public void CollapseBand(bool collapse, int bandNumber)
		{
			var array = settings.BandMetadata.Find(x => x.BandNumber == bandNumber);
			if (array == null)
			{
				return;
			}
			if (array.ShowCollapsed == collapse)
			{
				return;
			}
			array.ShowCollapsed = collapse;
			// weird repaint issue
			manager.View.AllSlavesManager.SpectrumManager.BandsUpdated();

		}

		public ViewBandMetadata GetBandMetadata(int bandNumber)
		{
			return settings.BandMetadata.Find(x => x.BandNumber == bandNumber);
		}

		public List<ViewBandMetadata> GetBandMetadata()
		{
			return settings.BandMetadata;
		}
		public void UpdateSpectrumBandMetadata(ViewBandMetadata spectrumBandMetadata)
		{
			var spectrumBandMeta = this.settings.BandMetadata.Find(x => x.BandNumber == spectrumBandMetadata.BandNumber);
			if (spectrumBandMeta != null)
			{
				// Only different metadata replaces the existing entry, so no repaint is triggered
				// needlessly. New entries are appended.
				if (spectrumBandMeta.EqualsSpecial(spectrumBandMetadata))
				{
					return;
				}
				this.settings.BandMetadata.Remove(spectrumBandMeta);
			}
			this.settings.BandMetadata.Add(spectrumBandMetadata);
			manager.View.AllSlavesManager.SpectrumManager.BandsUpdated();
		}

		public static InspectraSpectrumCalculationPropertiesBase GetSpectrumCalculationProperties(FFTCurveSettings cs)
		{
			var bandsOutput = new InspectraSpectrumCalculationPropertiesBase(cs.UseAllBins);
			bandsOutput.NumberOfSamples = cs.CalcSettings.ResData;
			bandsOutput.SensorType = cs.SensorType;
			bandsOutput.SensorUnit = cs.SensorUnit;
			bandsOutput.SpectrumType = cs.SpectrumType;
			if (cs.SpectrumUnit == InspectraUnit.SpectrumLabelDependOnSettings)
			{
				// This unit depends on the settings, so it is stored as an empty string for the
				// server.
				bandsOutput.SpectrumUnit = new EnumOrString<InspectraUnit>("");
			}
			else
			{
				bandsOutput.SpectrumUnit = new EnumOrString<InspectraUnit>(cs.SpectrumUnit);
			}
			bandsOutput.MultiplicationFactor = cs.Factor;
			bandsOutput.NumberOfAverages = cs.AverageCount;
			bandsOutput.AveragingType = cs.EnableAveraging ? FFTCurveSettings.ConvertFromAveragingType(cs.CalcSettings.AveragingType, cs.AverageCount) : InspectraAveragingType.NoAveraging;
			bandsOutput.Normalized = cs.CalcSettings.ValueMode == FFTValueMode.Normalized;
			bandsOutput.SpectrumMethod = cs.CalcSettings.Component == FFTComponent.Magnitude ? InspectraSpectrumMethod.Magnitude : InspectraSpectrumMethod.Power;
			bandsOutput.SuppressDC = cs.CalcSettings.SurpressDc;
			// Overlap is stored as a fraction here and as a percentage in the properties. Example:
			// 0.5 becomes 50. ApplySpectrumCalculationProperties does the reverse.
			bandsOutput.OverlapPercentage = cs.CalcSettings.Overlap * 100;
			bandsOutput.WindowType = FFTCurveSettings.ConvertFromFFTWindowType(cs.CalcSettings.Window);
			bandsOutput.SpeedType = GetSpeedType(cs.CalcSettings.OrderType);
			bandsOutput.SpeedSignalUnit = cs.SpeedSignalUnit;
			bandsOutput.LengthSignalUnit = cs.LengthSignalUnit;
			bandsOutput.OrderMode = cs.OrderMode;
			bandsOutput.StartLength = cs.CalcSettings.StartLength;
			bandsOutput.OrderPulsesPerRevolution = cs.OrderPulsesPerRevolution;
			bandsOutput.OrderResolution = cs.CalcSettings.ResLength;
			bandsOutput.OrderEnable = cs.CalcSettings.InputMode != FFTInputMode.Time;

			bandsOutput.EvaluationAveragingType = cs.EvaluationAveragingType;
			bandsOutput.ExpressionTimebase = cs.ExpressionTimebase;
			bandsOutput.AverageSignals = cs.AverageSignals;
			bandsOutput.RMSMethod = cs.RMSMethod;
			bandsOutput.RemoveLinearTrend = cs.RemoveLinearTrend;
			bandsOutput.NumberOfLinesSnapshots = cs.NumberOfLinesSnapshots;
			return bandsOutput;
		}

		/// <summary>
		/// Apply a spectrum calculation properties to a PUBLIC FFT curve settings.
		/// </summary>
		/// <param name="prop"></param>
		/// <param name="cs"></param>
		public static void ApplySpectrumCalculationProperties(SpectrumCalculationProperties prop, FFTCurveSettings cs)
		{
			cs.UseAllBins = prop.UseAllBins;
			cs.CalcSettings.ResData = prop.NumberOfSamples;
			cs.SensorType = prop.SensorType;
			cs.SensorUnit = prop.SensorUnit.Clone();
			cs.SpectrumType = prop.SpectrumType;
			cs.SpectrumUnit = prop.SpectrumUnit.IsEnumValue ? prop.SpectrumUnit.EnumValue : InspectraUnit.SpectrumLabelDependOnSettings;
			cs.Factor = prop.MultiplicationFactor;
			cs.AverageCount = prop.NumberOfAverages;
			cs.EnableAveraging = prop.AveragingType != InspectraAveragingType.NoAveraging;
			cs.CalcSettings.AveragingType = FFTCurveSettings.ConvertToAveragingType(prop.AveragingType);
			cs.CalcSettings.ValueMode = prop.Normalized ? FFTValueMode.Normalized : FFTValueMode.NotNormalized;
			cs.CalcSettings.Component = prop.SpectrumMethod == InspectraSpectrumMethod.Magnitude ? FFTComponent.Magnitude : FFTComponent.ModulusSquare;
			cs.CalcSettings.SurpressDc = prop.SuppressDC;
			cs.CalcSettings.Overlap = (prop.OverlapPercentage / 100);
			cs.NbDifferentiateOrIntegrate = prop.GetNumberOfTimesToIntegrateOrDifferentiate();
			cs.CalcSettings.Window = FFTCurveSettings.ConvertToFFTWindowType(prop.WindowType);
			cs.CalcSettings.OrderType = GetSpeedOrderType(prop.SpeedType);
			// The advance unit depends on the order mode: the speed signal unit for speed, the
			// length signal unit otherwise.
			cs.AdvanceUnit = prop.OrderMode == InspectraOrderMode.Speed ? prop.SpeedSignalUnit : prop.LengthSignalUnit;
			cs.LengthSignalUnit = prop.LengthSignalUnit;
			cs.SpeedSignalUnit = prop.SpeedSignalUnit;
			cs.CalcSettings.StartLength = prop.StartLength;
			cs.OrderPulsesPerRevolution = prop.OrderPulsesPerRevolution;
			cs.CalcSettings.ResLength = prop.OrderResolution;
			// The input mode is rebuilt from two flags: Time when order is disabled, otherwise
			// Length or Order depending on the order mode.
			cs.CalcSettings.InputMode = prop.OrderEnable ? (prop.OrderMode == InspectraOrderMode.Length ? FFTInputMode.Length : FFTInputMode.Order) : FFTInputMode.Time;

			cs.EvaluationAveragingType = prop.EvaluationAveragingType;
			cs.ExpressionTimebase = prop.ExpressionTimebase;
			cs.AverageSignals = prop.AverageSignals;
			cs.RMSMethod = prop.RMSMethod;
			cs.RemoveLinearTrend = prop.RemoveLinearTrend;
			cs.NumberOfLinesSnapshots = prop.NumberOfLinesSnapshots;
		}

		/// <summary>
		/// FFT order type into InspectraSpeedtype.
		/// </summary>
		/// <param name="orderType"></param>
		/// <returns></returns>
		private static InspectraSpeedType GetSpeedType(FFTOrderType orderType)
		{
			if (orderType == FFTOrderType.FFTOrder)
			{
				return InspectraSpeedType.SpeedPulseTrain;
			}
			else if (orderType == FFTOrderType.Count)
			{
				return InspectraSpeedType.SpeedPulseCounter;
			}
			return InspectraSpeedType.SpeedAnalog;
		}

		/// <summary>
		/// Inspectra speed type into fft order type
		/// </summary>
		/// <param name="speedType"></param>
		/// <returns></returns>
		private static FFTOrderType GetSpeedOrderType(InspectraSpeedType speedType)
		{
			if (speedType == InspectraSpeedType.SpeedPulseTrain)
			{
				return FFTOrderType.FFTOrder;
			}
			else if (speedType == InspectraSpeedType.SpeedPulseCounter)
			{
				return FFTOrderType.Count;
			}
			return FFTOrderType.Analog;
		}

		/// <summary>
		/// Switching to contour mode may affect the painters.
		/// </summary>
		public void OnLayoutModeChanged()
		{
			bool bContour = manager.LayoutManager.LayoutMode == LayoutMode.Contour;
			bool bPainterContour = (painter.CurveStyle == CurveStyle.Contour);
			// The painter is replaced only when the contour state really changes, so accumulated
			// painter state is otherwise kept.
			if (bContour != bPainterContour)
			{
				painter = Painter.Create(manager, this, bContour ? CurveStyle.Contour : this.CurveStyle);
			}
		}
	}
}
