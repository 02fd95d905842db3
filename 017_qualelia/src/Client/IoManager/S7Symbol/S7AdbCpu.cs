/*
 * Holds one CPU entry of an address-book CPU list: project file, program path, display name,
 * hardware configuration file and TIA flag; the name is sanitized on assignment and entries
 * compare by name plus project file.
 */
using System;
using qualelia.S7Adb;

namespace qualelia.Client.IoManager.S7Symbol
{
    public class S7AdbCpu 
    {
        public S7AdbCpu()
        {
            IsTia = false;
            ProjectFile = "";
            Program = "";
            CpuName = "";
            ProgramId = -1;
            HwConfigFile = "";
        }

        public S7AdbCpu(bool bIsTia, string projFile, string prog, string name, int progId)
        {
            IsTia = bIsTia;
            ProjectFile = projFile;
            Program = prog;
            CpuName = name;
            ProgramId = progId;
            HwConfigFile = "";
        }

        public bool IsTia;
        public string ProjectFile;
        public string Program;
        /// <summary>
        /// Not written by S7AdbCpuList.Save; -1 until S7AdbCpuList.GetCpu assigns the program's id.
        /// </summary>
        public int ProgramId;
        public string HwConfigFile;

        private string cpuName;
        public string CpuName {
            get 
            { 
                return cpuName; 
            }
            set 
            {
                // Null becomes empty; otherwise path-forbidden characters become underscores, e.g.
                // "Station/CPU:1" is stored as "Station_CPU_1".
                if (String.IsNullOrEmpty(value))
                    cpuName = "";
                else
                    cpuName = Filter(value);
            }
        }

        private string Filter(string path)
        {
            string s = path;            
            char[] forbidden = { '\\', '/', '?', '*', ':', '\0', '"', '<', '>', '|' };
            for (int i = 0; i < forbidden.Length; ++i)
            {
                s = s.Replace(forbidden[i], '_');
            }
            return s;
        }

        public override string ToString()
        {
            return CpuName;
        }

        /// <summary>
        /// cpu must be non-null; names compare case-sensitively, project files case-insensitively.
        /// </summary>
        public bool IsSame(S7AdbCpu cpu)
        {
            if (this == cpu)
                return true;
            if (CpuName != cpu.CpuName)
                return false;
            if (String.Compare(ProjectFile, cpu.ProjectFile, true) != 0)
                return false;
            return true;
        }
    }
}
