using System;

namespace qualelia.Driver
{
	/// <summary>Interrupt statistics of the acquisition driver, as the server's diagnose answer carries them
	/// (the general page's diagnostics tab, iomjj, shows them). Part 013 builds its own smaller copy: it is a program.</summary>
	[Serializable]
	public class InterruptInfo
	{
		public uint GlobalInterruptCount;
		public uint PCIQualeliaInterruptCount;
		public uint PCINonQualeliaInterruptCount;
		/// <summary>Interrupts counted per processor, NumberOfCPUs entries.</summary>
		public int NumberOfCPUs;
		public uint[] InterruptCountPerCPU = new uint[0];
		/// <summary>Actual, minimum and maximum interrupt duration in ticks.</summary>
		public long[] InterruptTimes = new long[3];
		/// <summary>Actual, minimum and maximum gap between interrupts in ticks.</summary>
		public long[] InterruptGapTimes = new long[3];
		public long TicksPerSecond;
		public long TicksPerSecondRDTSC;
		public long TicksPerSecondQPC;
		/// <summary>Not 0 when the time stamp counter times the interrupts, else the performance counter.</summary>
		public uint RDTSCUsed;
		public uint AcqTimerInUse;
		public int AcqTimerCorr;
		public uint AcqTimerCount;
		/// <summary>System timer resolution in 100 ns units.</summary>
		public uint AcqTimerSystemTimerResolution;
		public int BlocksInInterruptBuffer;
		public int NBlocks;
		/// <summary>uint.MaxValue where the board does not count them.</summary>
		public uint FOBDMaxInterruptMissedCount;
		public uint FOBDRecoveredInterruptCounter;
	}

	/// <summary>Answer to an interrupt statistics diagnose request.</summary>
	[Serializable]
	public class DiagInterruptInfo
	{
		public InterruptInfo Info;
		/// <summary>Load of the acquisition thread in percent.</summary>
		public int AcqThreadLoad;
	}

	/// <summary>Answer to the asynchronous mode diagnose request: the copy times of the deferred procedure call
	/// in µs, how often it found the buffer busy, and one row per acquisition task.</summary>
	[Serializable]
	public class CAsyncModeDiag
	{
		public int DpcCopyTimesAct;
		public int DpcCopyTimesMin;
		public int DpcCopyTimesMax;
		public uint DpcBusyCounter;
		public AsyncModeTask[] Tasks = new AsyncModeTask[0];
	}

	/// <summary>One acquisition task of the asynchronous mode (a row of the page's task grid).</summary>
	[Serializable]
	public class AsyncModeTask
	{
		public double CycleTime { get; set; }
		public int CopyTimeAct { get; set; }
		public int CopyTimeMin { get; set; }
		public int CopyTimeMax { get; set; }
		public int CopySize { get; set; }
	}
}
