namespace cytaRio.Shared.Inspectra
{
    /// <summary>
    /// Event number = 2 × monitoring mode, +1 for the second of the pair, plus the lower/upper
    /// offset; e.g. mode 3, second, lower/upper, spectrum gives 6 + 1 + 4 = 11.
    /// </summary>
    public class EventNumbers
    {
		public static int GetLowerUpperEventNumberOffset(bool bCycle)
        {
            // The spectrum offset 4 leaves room for only two monitoring modes before lower/upper
            // numbers begin, while cycle profiles get 1024.
            return bCycle ? 1024 : 4;
        }

		public static int GetEventNumber(InspectraEventMode mode, InspectraTeachMonitoringMode teachMonitoringMode, bool bFirstFalseSecondTrue, bool bCycle)
        {
            int value = 2 * (int)teachMonitoringMode;
            if (bFirstFalseSecondTrue)
                ++value;
            if (mode == InspectraEventMode.LowerUpper)
                value += GetLowerUpperEventNumberOffset(bCycle);
            return value;
        }
    }

    /// <summary>
    /// Encodes and decodes event numbers; decoding reverses GetEventNumber only while 2 × mode + 1
    /// is below the offset.
    /// </summary>
    public abstract class TeachEventNumbers
	{
		// alert/alarm event numbers of the first two monitoring modes (peak = 0, RMS = 1): 2 x mode, +1 for alarm
		public const int PeakAlert = 2 * (int)InspectraTeachMonitoringMode.PeakOrMaximum;
		public const int PeakAlarm = PeakAlert + 1;
		public const int RMSAlert = 2 * (int)InspectraTeachMonitoringMode.RMS;
		public const int RMSAlarm = RMSAlert + 1;

		/// <summary>The lowerupper event number for lower/upper event</summary>
		public abstract int LowerUpperEventNumberOffset
		{
			get;
		}

		/// <summary>Gets the event number for the spectrum destNr.</summary>
		/// <param name="mode">The mode for alert alarm or lower upper</param>
		/// <param name="teachMonitoringMode">The teach mode</param>
		/// <param name="eventType">The type of event</param>
		/// <returns>The corresponding event number</returns>
		public int GetEventNumber(InspectraEventMode mode, InspectraTeachMonitoringMode teachMonitoringMode, BandEventType eventType)
		{	
			return GetEventNumber(mode, teachMonitoringMode, eventType, LowerUpperEventNumberOffset);
		}

        /// <summary>Gets the event number for the spectrum destNr.</summary>
        /// <param name="mode">The mode for alert alarm or lower upper</param>
        /// <param name="teachMonitoringMode">The teach mode</param>
        /// <param name="bFirstFalseSecondTrue">First false, second true</param>
        /// <returns>The corresponding event number</returns>
		public int GetEventNumber(InspectraEventMode mode, InspectraTeachMonitoringMode teachMonitoringMode, bool bFirstFalseSecondTrue)
        {
			return GetEventNumber(mode, teachMonitoringMode, bFirstFalseSecondTrue, LowerUpperEventNumberOffset);
        }

		/// <summary>Gets the event number for the spectrum destNr.</summary>
        /// <param name="mode">The mode for alert alarm or lower upper</param>
        /// <param name="teachMonitoringMode">The teach mode</param>
        /// <param name="eventType">The type of event</param>
        /// <param name="eventNumberOffset">The lowerupper event number</param>
        /// <returns>The corresponding event number</returns>
        public static int GetEventNumber(InspectraEventMode mode, InspectraTeachMonitoringMode teachMonitoringMode, BandEventType eventType, int eventNumberOffset)
        {	
			int eventNumber = 2 * ((int) (teachMonitoringMode));
			// Alarm and upper are the odd member of each pair, alert and lower the even one.
			if (eventType == BandEventType.ALARM || eventType == BandEventType.UPP)
			{
				++eventNumber;
			}
			if (mode == InspectraEventMode.LowerUpper)
			{
				eventNumber += eventNumberOffset;
			}
			return eventNumber;
        }

        /// <summary>Gets the event number for the spectrum destNr.</summary>
        /// <param name="mode">The mode for alert alarm or lower upper</param>
        /// <param name="teachMonitoringMode">The teach mode</param>
        /// <param name="bFirstFalseSecondTrue">First false, second true</param>
        /// <param name="eventNumberOffset">The lowerupper event number</param>
        /// <returns>The corresponding event number</returns>
		public static int GetEventNumber(InspectraEventMode mode, InspectraTeachMonitoringMode teachMonitoringMode, bool bFirstFalseSecondTrue, int eventNumberOffset)
        {
            int eventNumber = 2 * ((int)(teachMonitoringMode));
            if (bFirstFalseSecondTrue)
                ++eventNumber;
            if (mode == InspectraEventMode.LowerUpper)
                eventNumber += eventNumberOffset;
            return eventNumber;
        }

		public InspectraEventMode GetEventMode(int eventNumber)
        {
			if (eventNumber >= LowerUpperEventNumberOffset)
            {
				return InspectraEventMode.LowerUpper;
            }
            else
            {
				return InspectraEventMode.AlertAlarm;
            }
        }

		public InspectraTeachMonitoringMode GetTeachMonitoringMode(int eventNumber)
        {
			// E.g. 11 with offset 4 gives (11 % 4) / 2 = 1; for a spectrum this equals the encoded
			// mode only for modes 0 and 1.
			return (InspectraTeachMonitoringMode) (((eventNumber % LowerUpperEventNumberOffset) / 2));
        }

		public BandEventType GetEventType(int eventNumber)
        {
			if (GetEventMode(eventNumber) == InspectraEventMode.AlertAlarm)
            {
				if (eventNumber % 2 != 0)
                {
					return BandEventType.ALARM;
                }
                else
                {
					return BandEventType.ALERT;
                }
            }
            else
            {
				if (eventNumber % 2 != 0)
                {
					return BandEventType.UPP;
                }
                else
                {
					return BandEventType.LOW;
                }
            }
        }
		
		public static int GetLowerUpperEventNumberOffset(bool bCycle)
		{
			return bCycle ? CycleTeachEventNumbers.Instance.LowerUpperEventNumberOffset : SpectrumTeachEventNumbers.Instance.LowerUpperEventNumberOffset;
		}
		
		public static BandEventType GetEventType(bool bCycle, int eventNumber)
		{
			return bCycle ? CycleTeachEventNumbers.Instance.GetEventType(eventNumber) : SpectrumTeachEventNumbers.Instance.GetEventType(eventNumber);
		}
		
		public static TeachEventNumbers GetInstance(bool bCycle)
		{
			return bCycle ? (TeachEventNumbers)CycleTeachEventNumbers.Instance : (TeachEventNumbers)SpectrumTeachEventNumbers.Instance;
		}
	}

	public class SpectrumTeachEventNumbers : TeachEventNumbers
	{
		public static SpectrumTeachEventNumbers Instance = new SpectrumTeachEventNumbers();

		public override int LowerUpperEventNumberOffset
		{
			get
			{
				return EventNumbers.GetLowerUpperEventNumberOffset(false);
			}
		}
	}

	public class CycleTeachEventNumbers : TeachEventNumbers
	{
		public static CycleTeachEventNumbers Instance = new CycleTeachEventNumbers();

		public override int LowerUpperEventNumberOffset
		{
			get
			{
				return EventNumbers.GetLowerUpperEventNumberOffset(true);
			}
		}
	}
}
