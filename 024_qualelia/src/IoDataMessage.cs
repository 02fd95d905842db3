using System;
using System.Runtime.InteropServices;

namespace qualelia
{
	// service contract between clients and PDA server

	[Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BoolData
	{
        public UInt16 data;

        /// <summary>
        /// The signed value is stored bit for bit, so for example -1 becomes 0xFFFF with every flag
        /// set.
        /// </summary>
        public BoolData(Int16 d)
        {
            this.data = (UInt16)d;
        }

		/// <summary>
		/// Count of the data.
		/// </summary>
		public int Count
		{
			// Count and the two flag bits share one 16 bit word: bits 0-13 hold the count, 0x4000
			// marks validity and 0x8000 holds the boolean state.
			get
			{
							// lower 14 bits (several bits must be hidden because they are used by ACE)
				return data & 0x3FFF;
			}
			set
			{	
				// Values above 0x3FFF are masked off, so a count of 0x4001 is stored as 1 and the
				// flag bits stay as they were.
				UInt16 tmpVal = (UInt16)value;
							// highest and third bit (4th bit for ACE) must be preserved
				this.data = (UInt16)((data & 0xC000) | (tmpVal & 0x3FFF));
			}
		}

		/// <summary>
		/// Value of the data.
		/// </summary>
		public float Value
		{
			get
			{
				// highest bit is data quality; third bit is validity
                if ((data & 0x4000) == 0)
					return float.NaN;
                // The state bit is read only after validity, so a cleared 0x4000 gives NaN
                // whatever 0x8000 holds.
                if ((data & 0x8000) == 0)
					return 0.0f;
				else
					return 1.0f;
			}
			set
			{
				if (Utility.SingleEx.IsNaNOrInfinity(value))
				{
					// NaN or infinity clears both flags so the sample reads back as invalid; the
					// count bits are kept.
					data = (UInt16)(data & 0x3FFF);
				}
				else if (value == 0.0f)
				{
					// Zero sets the validity bit and clears the state bit; any other finite value
					// sets both.
					data = (UInt16)((data | 0x4000) & 0x7FFF);
				}
				else
				{
					data = (UInt16)(data | 0xC000);
				}
			}
		}

		/// <summary>
		/// An all-zero word has the validity bit cleared, so Value reads NaN and Count is 0.
		/// </summary>
		public static BoolData InvalidData
		{
			get
			{
                return new BoolData(0);
			}
		}
	}

	[Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Int16Data
	{
		/// <summary>
		/// The one byte Count, packed before the value, marks the block; 255 means invalid.
		/// </summary>
		public byte Count;							// length of block (if 255, block is invalid)
		public Int16 Value;					// value of data

		public Int16Data(byte count, Int16 val)
		{
			Count = count;
			Value = val;
            
		}

		public static Int16Data InvalidData
		{
			get
			{
				return new Int16Data(255, 0);
			}
		}
	}

	[Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RealData
	{
		public byte Count;
		public Single Value;
		
		public RealData(byte count, Single val)
		{
			Count = count;
			Value = val;
		}

		public static RealData InvalidData
		{
			get
			{
				// An invalid real has Count 255 and a NaN value, so both checks see it as invalid.
				return new RealData(255, Single.NaN);
			}
		}
	}

	[Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DoubleData
	{
		public byte Count;
		public Double Value;
		
		public DoubleData(byte count, Double val)
		{
			Count = count;
			Value = val;
		}

		public static DoubleData InvalidData
		{
			get
			{
				return new DoubleData(255, Double.NaN);
			}
		}
	}

	[Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Int64Data
	{
		public byte Count;
		public Int64 Value;

		public Int64Data(byte count, Int64 val)
		{
			Count = count; 
			Value = val;
		}

		public static Int64Data InvalidData
		{
			get
			{
				// Int64 has no NaN, so Int64.MinValue is the value placed in an invalid block.
				return new Int64Data(255, Int64.MinValue);
			}
		}
	}

    [Serializable]
    public class SignalRequest
    {
        public SignalId signalId;
        public bool valid;

        public SignalRequest(SignalId id)
        {
            this.signalId = id;
        }
    }

    [Serializable]
    public class IoDataMessage
    {
        public Int32 requestId;              // to be sent back in result
        public Int64 systemTime;	// time of PDA system in milliseconds since 1970-1-1
        public TimeRange timeRange;		// starttime of (system - timerange.start, system - timerange.start + timerange.duration)
        /// <summary>
        /// One Array per data type, in data type order; a reader must use the same order to match
        /// each array to its type.
        /// </summary>
        public Array[] data;		// array with data, ordered by data type        
    }

	[Serializable]
	public class InspectraDataRequest
	{
		public Int32 moduleId;
		public bool valid = false;
        
        // Just calculate for a maximum of in ExpectedResultsPerSecond after
        // each other double calculation results.
        // This is a replacement for only calculating 1/x th part. This will
        // reduce the overhead when the vis client asks for the calculation
        // results.
        // Effectively, the client will see the signals as calculated with
        // a part/x compared to the calculation in Inspectra.
        public Int32 ExpectedResultsPerSecond = 0;

		public InspectraDataRequest(Int32 moduleId)
		{
			this.moduleId = moduleId;
		}
	}

	[Serializable]
	public class InspectraDataSubMessage
	{		
		public Int64 x;
		/// <summary>
		/// Readers must cast by position in the order given below, because the object array is not
		/// typed.
		/// </summary>
		public Object inspectraCalculationResult; //inspectraCalculationResult is of type:
                                                  // object[0] is of type: float[]
                                                  // object[1] is of type: int []
                                                  // object[2] is of type: float[][] (2D)
                                                  // object[3] is of type: float[][] (2D)
                                                  // object[4] is of type: uint[][](2D);
                                                  // object[5] is of type: string[]
                                                  // object[6] is of type: QualeliaAnalyzer.DiagnosticMessages

        public Int32 moduleId;
	}

	[Serializable]
	public class InspectraDataMessage
	{
		public System.Collections.Generic.List<InspectraDataSubMessage> messages;
	}
}
