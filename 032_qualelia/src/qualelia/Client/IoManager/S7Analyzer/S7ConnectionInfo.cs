/*
 * Null-tolerant view over a CS7AnalyzerDiag object. UpdateInfo replaces the object, and each
 * property reads from it only when one is set; otherwise it returns a neutral default ("?", 0,
 * false or -1).
 */
using System;
using qualelia.IoConfiguration;
using qualelia.View;

namespace qualelia.Client.IoManager.S7Analyzer
{
	class S7ConnectionInfo
	{
		CS7AnalyzerDiag diag;

		public S7ConnectionInfo() 
		{ }

		public void UpdateInfo(CS7AnalyzerDiag diag)
		{
			this.diag = diag;
		}

		public bool Configured
		{
			get => diag != null;
		}

		public bool Connected
		{
			get => Configured && diag.Connected;
		}

		public string Name
		{
			get => Configured ? diag.Name : "?";
		}

		public uint Errors
		{
			get => Configured ? diag.Errors : 0;
		}

		public uint Reads
		{
			get => Configured ? diag.Reads : 0;
		}

		public uint Writes
		{
			get => Configured ? diag.Writes : 0;
		}

		public uint WritesLost
		{
			get => Configured ? diag.WriteLost : 0;
		}

		public Int32 UpdateTime
		{
			get => Configured ? diag.UpdateTime : 0;
		}

		public Int32 ActUpdateTime
		{
			get => Configured ? diag.ActUpdateTime : 0;
		}

		public Int32 ActCycleTime
		{
			get => Configured ? diag.ActCycle : 0;
		}

		public Int32 AvgCycleTime
		{
			get => Configured ? diag.AvgCycle : 0;
		}

		public Int32 MinCycleTime
		{
			// A MinCycle of Int32.MinValue is reported as 0, the same as the unconfigured case.
			get => (Configured && diag.MinCycle > Int32.MinValue) ? diag.MinCycle : 0;
		}

		public Int32 MaxCycleTime
		{
			get => Configured ? diag.MaxCycle : 0;
		}

		public bool IsOverload
		{
			// Overload means the update time is shorter than the average cycle; for example,
			// UpdateTime 100 with AvgCycle 150 gives true. A disconnected connection, or a
			// redundant one that is not active, never counts as overloaded.
			get
			{
				if (Connected)
				{
					if(IsRedundant && !IsActive) return false;
					return diag.UpdateTime < diag.AvgCycle;
				}
				return false;
			}
		}

		public bool IsActive
		{
			get => Configured && diag.Active;
		}

		public bool IsRedundant
		{
			get => Configured && diag.IsRedundant;
		}

		public int ModuleNr
		{
			// -1 marks an unconfigured connection, distinct from any module number the diagnostics
			// report.
			get => Configured ? diag.ModuleNr : -1;
		}
	}
}
