/*
 * Holds orbit-plot settings and turns X/Y shaft signals plus a keyphasor pulse signal into orbit
 * calculations. ApplyConfiguration must run first: it resolves the three signal iterators, builds
 * the OrbitSettings from the profile and reports missing or mismatched signals as validation
 * messages instead of throwing. Calculate then processes one X range in two passes. The first pass
 * collects the rising edges of the keyphasor. The second pass walks the X/Y samples together,
 * starts a raw rotation at each edge, adds scaled samples to it, and moves each finished valid
 * calculation into the inherited calculations list. bSpeedArmed, currentCalculation and
 * cycleCounter keep their values between Calculate calls, so a rotation or a pulse can span two
 * consecutive ranges.
 */
using System;
using qualelia.Utility;

namespace cytaRio.Shared.Inspectra
{
#region Calculation Properties

	/// <summary>
	/// Holds orbit calculation settings. The angles, offsets, clearance diameter, keyphasor angle
	/// and direction are EnumOrDouble values, so each can hold either a fixed number or a
	/// ConfigureFromOutsideEnum value.
	/// </summary>
	[Serializable]
	[System.Reflection.Obfuscation]
	public class OrbitCalculationProperties
	{
		protected EnumOrString<InspectraUnit> sensorUnit;

		protected EnumOrDouble<ConfigureFromOutsideEnum> angleX;
		protected EnumOrDouble<ConfigureFromOutsideEnum> angleY;
		protected EnumOrDouble<ConfigureFromOutsideEnum> offsetX;
		protected EnumOrDouble<ConfigureFromOutsideEnum> offsetY;
		public const double DefaultClearanceDiameter = 1;
		protected EnumOrDouble<ConfigureFromOutsideEnum> clearanceDiameter;
		public const double DefaultAngleKeyPhasor = 0;
		protected EnumOrDouble<ConfigureFromOutsideEnum> angleKeyPhasor;
		public const int DefaultNrOrbitsPerCalculation = 10;
		protected int nrOrbitsPerCalculation;
		public const int DefaultNrSamplesPerRevolution = 100;
		protected int nrSamplesPerRevolution;
		public const int DefaultNrPulsesPerRevolution = 1;
		protected int nrPulsesPerRevolution;
		public const InspectraAveragingType DefaultAveragingType = InspectraAveragingType.Linear;
		protected InspectraAveragingType averagingType;
		public const OrbitShaftPosition DefaultShaftHomePosition = OrbitShaftPosition.Bottom;
		protected OrbitShaftPosition shaftHomePosition;
		public const double DefaultDirection = 1;
		protected EnumOrDouble<ConfigureFromOutsideEnum> direction;


		public OrbitCalculationProperties()
		{
			sensorUnit = new EnumOrString<InspectraUnit>();

			// The angles and offsets keep whatever the EnumOrDouble parameterless constructor
			// sets. Only the clearance diameter, keyphasor angle and direction get explicit
			// DoubleValue defaults.
			angleX = new EnumOrDouble<ConfigureFromOutsideEnum>();
			angleY = new EnumOrDouble<ConfigureFromOutsideEnum>();
			offsetX = new EnumOrDouble<ConfigureFromOutsideEnum>();
			offsetY = new EnumOrDouble<ConfigureFromOutsideEnum>();
			clearanceDiameter = new EnumOrDouble<ConfigureFromOutsideEnum>(); clearanceDiameter.DoubleValue = DefaultClearanceDiameter;
			angleKeyPhasor = new EnumOrDouble<ConfigureFromOutsideEnum>(); angleKeyPhasor.DoubleValue = DefaultAngleKeyPhasor;
			direction = new EnumOrDouble<ConfigureFromOutsideEnum>(); direction.DoubleValue = DefaultDirection;

			nrOrbitsPerCalculation = DefaultNrOrbitsPerCalculation;
			nrSamplesPerRevolution = DefaultNrSamplesPerRevolution;
			nrPulsesPerRevolution = DefaultNrPulsesPerRevolution;
			shaftHomePosition = DefaultShaftHomePosition;
			averagingType = DefaultAveragingType;
		}

		/// <summary>
		/// Compares all thirteen fields, using EqualsNotOverride for the wrapped values. A null
		/// ocp, or a null wrapped member on either object, ends in a NullReferenceException. A
		/// field added to the class must also be added here and in CopyEverythingTo.
		/// </summary>
		public bool EqualsNotOverride(OrbitCalculationProperties ocp)
		{
			return
				(ocp.sensorUnit.EqualsNotOverride(this.sensorUnit)) &&
				(ocp.angleX.EqualsNotOverride(this.angleX)) &&
				(ocp.angleY.EqualsNotOverride(this.angleY)) &&
				(ocp.offsetX.EqualsNotOverride(this.offsetX)) &&
				(ocp.offsetY.EqualsNotOverride(this.offsetY)) &&
				(ocp.angleKeyPhasor.EqualsNotOverride(this.angleKeyPhasor)) &&
				(ocp.direction.EqualsNotOverride(this.direction)) &&
				(ocp.nrPulsesPerRevolution == this.nrPulsesPerRevolution) &&
				(ocp.nrOrbitsPerCalculation == this.nrOrbitsPerCalculation) &&
				(ocp.nrSamplesPerRevolution == this.nrSamplesPerRevolution) &&
				(ocp.shaftHomePosition == this.shaftHomePosition) &&
				(ocp.clearanceDiameter.EqualsNotOverride(this.clearanceDiameter)) &&
				(ocp.averagingType == this.averagingType);
		}

		/// <summary>
		/// Copies all of the members of the current OrbitCalculationProperties 
		/// Object to another Object of the same type
		/// </summary>
		/// <param name="ocp">the Object to which to copy the current one</param>
		public virtual void CopyEverythingTo(OrbitCalculationProperties ocp)
		{
			// Each EnumOr member receives the result of Clone() rather than the source reference,
			// so later changes to one object's wrappers do not go through the other.
			ocp.sensorUnit = sensorUnit.Clone();

			ocp.angleX = angleX.Clone();
			ocp.angleY = angleY.Clone();
			ocp.offsetX = offsetX.Clone(); 
			ocp.offsetY = offsetY.Clone(); 
			ocp.angleKeyPhasor = angleKeyPhasor.Clone();
			ocp.direction = direction.Clone();
			ocp.nrPulsesPerRevolution = this.nrPulsesPerRevolution;
			ocp.nrOrbitsPerCalculation = this.nrOrbitsPerCalculation;
			ocp.nrSamplesPerRevolution = this.nrSamplesPerRevolution;
			ocp.shaftHomePosition = this.shaftHomePosition;
			ocp.clearanceDiameter = this.clearanceDiameter.Clone();
			ocp.averagingType = this.averagingType;
		}
		/// <summary>
		/// Clones this OrbitCalculationProperties Object
		/// </summary>
		/// <returns>Returns a copy of this Object</returns>
		public virtual OrbitCalculationProperties Clone()
		{
			// The defaults set by the constructor are all overwritten by CopyEverythingTo.
			OrbitCalculationProperties ocp = new OrbitCalculationProperties();
			CopyEverythingTo(ocp);
			return ocp;
		}

		/// <summary>
		/// These accessors pass values straight to the fields without any range checks. For
		/// example, NrSamplesPerRevolution = 0 is accepted and flows into OrbitSettings.
		/// </summary>
		public int NrPulsesPerRevolution { get { return nrPulsesPerRevolution; } set { nrPulsesPerRevolution = value; } }
		public int NrOrbitsPerCalculation { get { return nrOrbitsPerCalculation; } set { nrOrbitsPerCalculation = value; } }
		public int NrSamplesPerRevolution { get { return nrSamplesPerRevolution; } set { nrSamplesPerRevolution = value; } }
		public OrbitShaftPosition ShaftHomePosition { get { return shaftHomePosition; } set { shaftHomePosition = value; } }
		public EnumOrString<InspectraUnit> SensorUnit { get { return sensorUnit; } set { sensorUnit = value; } }
		public EnumOrDouble<ConfigureFromOutsideEnum> AngleX { get { return angleX; } set { angleX = value; } }
		public EnumOrDouble<ConfigureFromOutsideEnum> AngleY { get { return angleY; } set { angleY = value; } }
		public EnumOrDouble<ConfigureFromOutsideEnum> OffsetX { get { return offsetX; } set { offsetX = value; } }
		public EnumOrDouble<ConfigureFromOutsideEnum> OffsetY { get { return offsetY; } set { offsetY = value; } }
		public EnumOrDouble<ConfigureFromOutsideEnum> ClearanceDiameter { get { return clearanceDiameter; } set { clearanceDiameter = value; } }
		public EnumOrDouble<ConfigureFromOutsideEnum> AngleKeyPhasor { get { return angleKeyPhasor; } set { angleKeyPhasor = value; } }
		public EnumOrDouble<ConfigureFromOutsideEnum> Direction { get { return direction; } set { direction = value; } }
		public InspectraAveragingType AveragingType { get { return averagingType; } set { averagingType = value; } }
	}	
#endregion
#region OrbitCalculator
	
	public class OrbitCalculator : RepetitiveCalculator
	{
		#region Data Members

		/// <summary>
		/// Iterators for the X and Y channels and for the keyphasor. They are set by
		/// ApplyConfiguration and are null when a signal is not found.
		/// </summary>
		protected qualelia.Expressions.Data.IChannelDataIterator itX;
		protected qualelia.Expressions.Data.IChannelDataIterator itY;
		protected qualelia.Expressions.Data.IChannelDataIterator itSpeed;
		/// <summary>
		/// True once a positive keyphasor sample has been recorded as an edge, until a sample at or
		/// below zero is read. Keeping it across Calculate calls stops a pulse that spans two
		/// ranges from being counted twice.
		/// </summary>
		protected bool bSpeedArmed;

		#endregion

		#region Construction and destruction

		public OrbitCalculator(ISignalSearcher signalSearcher, IProfileGetter profileGetter)
			: base(signalSearcher, profileGetter)
		{
			this.signalSearcher = signalSearcher;
			this.profileGetter = profileGetter;
			// Calculate casts the values created from these parameters to COrbitParameterValues.
			parameters = new COrbitParameters();
		}

		#endregion

		#region Properties

		public override ProfileBaseType ProfileType
		{
			get
			{
				return ProfileBaseType.Orbit;
			}
		}
		/// <summary>
		/// These typed views use 'as', so they return null when the stored object has another type.
		/// </summary>
		public InputSettingsOrbit InputSettingsOrbit
		{
			get { return inputSettings as InputSettingsOrbit; }
		}
		public InspectraOrbitProfile OrbitProfile
		{
			get { return profile as InspectraOrbitProfile; }
		}
		public OrbitSettings OrbitSettings
		{
			get { return repetitiveSettings as OrbitSettings; }
		}


		#endregion

		#region Public member functions

		public override Validation ApplyConfiguration(InputSettings ips, string profileName)
		{
			Validation v = base.ApplyConfiguration(ips, profileName);
			// When the base returns null, no iterators are searched and the fields keep their
			// earlier values.
			if (v == null)
				return null;

			itX = signalSearcher.Search(InputSettingsOrbit.X);
			itY = signalSearcher.Search(InputSettingsOrbit.Y);
			itSpeed = signalSearcher.Search(InputSettingsOrbit.KeyPhasor);

			bSpeedArmed = false;
			string unit = string.Empty;

			// Picks the unit label. UnitOfInputSignal takes the unit of the X signal, any other
			// enum value is turned into its display string, and a string value is used as is. If
			// the value is an enum and X is missing, the label stays empty.
			if (OrbitProfile.SensorUnit.IsEnumValue)
			{
				if (itX != null)
				{
					if (OrbitProfile.SensorUnit.EnumValue == InspectraUnit.UnitOfInputSignal)
					{
						unit = signalSearcher.GetUnit(InputSettingsOrbit.X);
					}
					else
						unit = EnumUtilityShared.GetStringByEnum(OrbitProfile.SensorUnit.EnumValue);
				}
			}
			else unit = OrbitProfile.SensorUnit.StringValue;

			// A missing X signal gives a timebase of -1.
			repetitiveSettings = new OrbitSettings(OrbitProfile, itX != null ? itX.xBase : -1, unit);
			if (itX == null)
				v.AddValidationMessage(String.Format(Properties.Resources.MessageInvalidSignal, "X"));
			if (itY == null)
				v.AddValidationMessage(String.Format(Properties.Resources.MessageInvalidSignal, "Y"));
			// Calculate advances X and Y together, one sample at a time, so the two must share a
			// timebase.
			if (itX != null && itY != null && itX.xBase != itY.xBase)
				v.AddValidationMessage(String.Format(Properties.Resources.MessageTimebaseMismatch, "X", "Y"));
			if (itSpeed == null)
				v.AddValidationMessage(String.Format(Properties.Resources.MessageInvalidSignal, Properties.Resources.Keyphasor));
			// A missing enable signal is reported unless calculations are configured to run
			// always.
			if ((itEnable == null) && (inputSettings != null) && (inputSettings.EnableCalculations != SpecialSignalValues.AlwaysId.ToString()))
				v.AddValidationMessage(String.Format(Properties.Resources.MessageInvalidSignal, Properties.Resources.EnableCalculations));

			return v;
		}

		/// <summary>
		/// Calls GotoX and IsEob on itX, itY and itSpeed, so ApplyConfiguration must already have
		/// found all three signals.
		/// </summary>
		public override void Calculate(Int64 firstX, Int64 endX)
		{
			qualelia.TimeRange calcTimeRange = new qualelia.TimeRange(firstX, endX);
			// first lookup the moments where the keyphasor goes from 0 to 1, then start the data caculation from there on...
			// We want the timestamps where the pulses change.
			System.Collections.Generic.List<Int64> KeyPhasorChanges = new System.Collections.Generic.List<Int64>();
			itSpeed.GotoX(firstX);
			
			// Records the X of each rising edge. For example, samples 0, 1, 1, 0, 1 at X = 10..14
			// give edges 11 and 14 when bSpeedArmed starts false.
			while (!itSpeed.IsEob())
			{
				if (itSpeed.CurrentDouble > 0.0)
				{
					if (bSpeedArmed == false)
					{
						KeyPhasorChanges.Add(itSpeed.CurrentX);
						bSpeedArmed = true;
					}
				}
				else
					bSpeedArmed = false;
				itSpeed.Next();
			}

			// In keyPhasorChanges we have now the first timestamp of a revolution
			// now we have the moments from where valid data starts. So we're looking for 2 things:
			// - when is it time to loop back to the initialization
			// - when do we have valid data.
			Int64 nextKeytime = (KeyPhasorChanges.Count > 0) ? KeyPhasorChanges[0] : Int64.MaxValue;
			// With no edges, the index is -1 and the next key time is Int64.MaxValue, so no
			// rotation starts in this range.
			int keyTimeIndex = (KeyPhasorChanges.Count > 0) ? 0 : -1;
			itX.GotoX(firstX);
			itY.GotoX(firstX);
			while (!itX.IsEob())
			{
				Int64 currentXT = itX.CurrentX;
				// An edge is handled at the first X sample at or after it. The rotation is started
				// at the edge time, while the old one is finished at the sample time.
				if (nextKeytime <= currentXT)
				{

					// must create a new calculation
					bool bCreateNew = true;
					// A running calculation either starts its next raw rotation or, once it has
					// enough cycles, is computed and stored. An invalid calculation is dropped,
					// and a new calculation then replaces it.
					if (currentCalculation != null)
					{
						currentCalculation.FinishRawRotation(currentXT);
						if (currentCalculation.RequiresNewRawCycles())
						{
							// continue this calculation
							bCreateNew = false;
							++cycleCounter;
							currentCalculation.StartRawRotation(nextKeytime, cycleCounter);
						}
						else
						{
							if (currentCalculation.Invalid == false)
							{
								currentCalculation.Calculate();
								calculations.Add(currentCalculation);
							}

						}

					}
					if (bCreateNew)
					{
						// Parameter values are captured at the X where the calculation starts.
						currentCalculation =
							new OrbitCalculation(repetitiveSettings as OrbitSettings
							, parameters.CreateValues(currentXT) as COrbitParameterValues);
						++cycleCounter;
						currentCalculation.StartRawRotation(nextKeytime, cycleCounter);
					}

					// Moves on to the next edge. After the last edge, Int64.MaxValue stops further
					// triggering.
					++keyTimeIndex;
					nextKeytime = (keyTimeIndex >= 0 && keyTimeIndex < KeyPhasorChanges.Count) ?
						KeyPhasorChanges[keyTimeIndex] : Int64.MaxValue;
				}


				// we do the hold/holding business here, because if an orbit rotation still exists beyond the cutoff point
				// we keep on calculating on it.
				if (itEnable != null)
				{
					// Moves the enable iterator to the current X position and reads it there.
					// Its position follows itX.CurrentX.
					itEnable.GotoX(currentXT);
					// A low enable sample disables sample collection. If HoldValues is set, it
					// also sets bHoldingLastResult. A high sample clears both flags.
					if (!itEnable.CurrentBool)
					{
						bCalculationsEnabled = false;
						if (inputSettings.HoldValues)
							bHoldingLastResult = true;
					}
					else
					{
						bCalculationsEnabled = true;
						bHoldingLastResult = false;
					}
				}
				else
					bCalculationsEnabled = true;

					
				// Samples before the first edge have no current calculation and are skipped.
				RawCycle_Orbit currentRot = currentCalculation == null ?
					null : currentCalculation.CurrentRawCycle as RawCycle_Orbit;
				if (currentRot != null)
				{

					// Only valid rotations with calculations enabled receive samples. The values
					// are scaled in place before they are added.
					if (bCalculationsEnabled && !currentRot.Invalid)
					{
						double xval = itX.CurrentDouble;
						double yval = itY.CurrentDouble;
						currentRot.CalculateScaledValues(ref xval, ref yval);
						currentRot.AddValues(xval, yval);
					}
					else
					{
						// A disabled sample discards the running rotation at that X. A rotation
						// that is already invalid is left alone.
						if (!currentRot.Invalid)
							currentRot.ThrowAway(currentXT);
					}
				}
				// The loop ends on X's end of buffer. Y is moved in step with it, which is why
				// matching timebases are checked in ApplyConfiguration.
				itX.Next();
				itY.Next();
			}

		}


		/// <summary>
		/// Returns the stored calculations' results typed as InspectraOrbitResult.
		/// </summary>
		public System.Collections.Generic.List<InspectraOrbitResult> GetResults()
		{
			return GetResults<InspectraOrbitResult>();
		}

		#endregion

	}

	/// <summary>
	/// Adds the shaft home position to the repetitive settings and maps the orbit profile values
	/// onto them.
	/// </summary>
	public class OrbitSettings : RepetitiveSettings
	{
		public OrbitShaftPosition ShaftHomePosition;
		public OrbitSettings(InspectraOrbitProfile profile, Int32 xyTimebase, string xyUnit)
			: base(profile, xyTimebase, xyUnit)
		{
			// The samples per revolution become the samples per cycle, and the orbits per
			// calculation become the cycles per calculation.
			NumberOfSamplesPerCycle = profile.NrSamplesPerRevolution;
			NrCyclesPerCalculation = profile.NrOrbitsPerCalculation;
			AveragingType = profile.AveragingType;
			ShaftHomePosition = profile.ShaftHomePosition;
		}
	}
	#endregion
}
