/*
 * Describes one S7 program, built either from a TIA project path plus a CPU name or from a
 * backslash-separated full name that is split into project, station, CPU and program.
 */
using System;
using System.IO;

namespace qualelia.S7Adb
{
	public class S7Program
	{
		public bool IsTia;

		public string FullName;

		public string Project;

		public string Station;

		public string Cpu;

		public string Program;

		public int Id;

		public S7Program(string tiaProject, string cpuName)
		{
			this.IsTia = true;
			this.Id = -1;
			this.FullName = cpuName;
			this.Project = Path.GetFileNameWithoutExtension(tiaProject);
			this.Station = "";
			// Double quotes are stripped, so "PLC_1" in quotes becomes PLC_1.
			this.Cpu = cpuName.Replace("\"", "");
			this.Program = "";
		}

		public S7Program(string fullName)
		{
			this.IsTia = false;
			this.Id = -1;
			this.FullName = fullName;
			// The full name needs at least four parts, e.g. P\S\C\Prog; fewer makes the indexing
			// below throw.
			string[] array = fullName.Split(new char[1] { '\\' });
			this.Project = array[0];
			this.Station = array[1];
			this.Cpu = array[2];
			this.Program = array[3];
		}
	}
}
