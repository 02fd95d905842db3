/*
 * Keeps the known S7 CPUs and persists them as XML, by default in S7adb_cpus.xml under the
 * directory resolved by ClientPath. Load replaces the contents from a file and Save writes them
 * back, one element per CPU with TIA flag, project file, program, name and hardware configuration
 * file. GetCpu looks up or registers the entry for a project program. The other lookups group
 * entries by project, remove them by project or find name clashes between different CPUs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using qualelia.S7Adb;
using System.Xml;
using System.Windows.Forms;
using System.IO;

namespace qualelia.Client.IoManager.S7Symbol
{
    public class S7AdbCpuList : List<S7AdbCpu> 
    {
        public S7AdbCpuList()
        {           
        }

        #region file i/o
        /// <summary>
        /// Returns false when the file is missing or reading fails; since the list is cleared
        /// first, it is then empty or holds only the entries read before the failure.
        /// </summary>
        public bool Load(string fileName = null)
        {
            Clear();
            XmlTextReader reader = null;
            try
            {
                if (String.IsNullOrEmpty(fileName))
                {
                    fileName = ClientPath.GetAbsolutePath(DEFAULT_LIST_PATH);
                }

                if (!File.Exists(fileName))
                    return false;

                reader = new XmlTextReader(fileName);
                reader.WhitespaceHandling = WhitespaceHandling.None;
                // No external resources such as DTDs or entities are fetched while reading.
                reader.XmlResolver = null;

                XmlDocument doc = new XmlDocument();
                doc.Load(reader);

                // A missing S7Cpus root makes the indexer return null and the resulting exception
                // yields false; a missing child falls back to false or an empty string, but
                // non-numeric IsTia text throws.
                foreach (XmlNode cpuNode in doc[XML_TOPLEVEL].GetElementsByTagName(ELEMENT_NAME))
                {
                    // ProgramId is not in the file and stays -1 here.
                    S7AdbCpu cpu = new S7AdbCpu();
                    cpu.IsTia = XmlHelper.LoadElementBool(cpuNode, S7ADBCPU_IDENT_TIA);
                    cpu.ProjectFile = XmlHelper.LoadElementString(cpuNode, S7ADBCPU_PROJECT_FILE);
                    cpu.Program = XmlHelper.LoadElementString(cpuNode, S7ADBCPU_TIAPROJ_STATION);
                    cpu.CpuName = XmlHelper.LoadElementString(cpuNode, S7ADBCPU_CPU_NAME);
                    cpu.HwConfigFile = XmlHelper.LoadElementString(cpuNode, S7ADBCPU_HWCONFIG_FILE);
                    Add(cpu);
                }

                return true;
            }      
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
        }

        /// <summary>
        /// Overwrites the file; any exception is swallowed, so the caller cannot tell whether
        /// saving worked.
        /// </summary>
        public void Save(string fileName = null)
        {
            try
            {
                if (String.IsNullOrEmpty(fileName))
                {
                    fileName = ClientPath.GetAbsolutePath(DEFAULT_LIST_PATH);
                }

                XmlTextWriter writer = new XmlTextWriter(fileName, Encoding.UTF8);
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument();
                writer.WriteStartElement(XML_TOPLEVEL);

                foreach (S7AdbCpu cpu in this)
                {
                    writer.WriteStartElement(ELEMENT_NAME); // cpu info                            
                    // Written as "1"/"0", the form XmlHelper.LoadElementBool reads back.
                    writer.WriteElementString(S7ADBCPU_IDENT_TIA, cpu.IsTia ? "1" : "0");
                    writer.WriteElementString(S7ADBCPU_PROJECT_FILE, cpu.ProjectFile);
                    writer.WriteElementString(S7ADBCPU_TIAPROJ_STATION, cpu.Program);
                    writer.WriteElementString(S7ADBCPU_CPU_NAME, cpu.CpuName);
                    writer.WriteElementString(S7ADBCPU_HWCONFIG_FILE, cpu.HwConfigFile);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement(); //XML_TOPLEVEL                   
                writer.WriteEndDocument();
                writer.Flush();
                writer.Close();
            }           
            catch (Exception)
            {
                // well, we tried..
            }
        }
        #endregion

        /// <summary>
        /// Matches the project file case-insensitively and the program's full name exactly,
        /// refreshing the id on a hit. On a miss a new entry named "Station (Cpu)" is appended,
        /// e.g. "S1 (CPU315)", or just the CPU without a station; the CpuName filter then applies.
        /// </summary>
        public S7AdbCpu GetCpu(string projFile, S7Program program)
        {
            foreach (S7AdbCpu cpu in this)
            {
                if (String.Compare(cpu.ProjectFile, projFile, true) == 0 &&
                    cpu.Program == program.FullName)
                {
                    cpu.ProgramId = program.Id;
                    return cpu;                    
                }
            }

            string name;
            if (!String.IsNullOrEmpty(program.Station))
                name = program.Station + " (" + program.Cpu + ")";
            else
                name = program.Cpu;

            S7AdbCpu s7cpu = new S7AdbCpu(program.IsTia, projFile, program.FullName, name, program.Id);               

            Add(s7cpu);
            return s7cpu;            
        }

        public S7AdbCpu[] GetCpus()
        {
            return ToArray();
        }

        /// <summary>
        /// Distinct project files in first-seen order; entries differing only in case keep the
        /// first spelling.
        /// </summary>
        public string[] GetProjects()
        {
            List<String> projects = new List<string>();

            foreach (S7AdbCpu cpu in this)
            {
                string path = cpu.ProjectFile;
                bool duplicate = false;
                foreach (string str in projects)
                    if (String.Compare(path, str, true) == 0)
                    {
                        duplicate = true;
                        break;
                    }

                if (!duplicate)
                    projects.Add(path);
            }

            return projects.ToArray();
        }

        /// <summary>
        /// Walks backwards so RemoveAt does not shift entries not yet visited; the project file
        /// comparison here is exact, not case-insensitive.
        /// </summary>
        public void DeleteCpus(string s7File)
        {
            for (int i = Count - 1; i >= 0; --i)
            {
                if (this[i].ProjectFile == s7File)
                {                    
                    RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Returns the first entry whose name equals cpu's ignoring case but which IsSame does not
        /// treat as cpu itself, or null.
        /// </summary>
        public S7AdbCpu FindCpuWithDuplicateName(S7AdbCpu cpu)
        {
            foreach (S7AdbCpu s7 in this)
            {
                if (String.Compare(s7.CpuName, cpu.CpuName, true) == 0
                    && !s7.IsSame(cpu))
                    return s7;
            }
            return null;
        }


        #region private data
        private const string DEFAULT_LIST_PATH = "S7adb_cpus.xml";

        private const string XML_TOPLEVEL = "S7Cpus";
        private const string ELEMENT_NAME = "S7AdbCpu";

        private const string S7ADBCPU_PROJECT_FILE = "ProjectFile";
        private const string S7ADBCPU_IDENT_TIA = "IsTia";
        private const string S7ADBCPU_TIAPROJ_STATION = "Program";
        private const string S7ADBCPU_CPU_NAME = "CpuName";
        private const string S7ADBCPU_HWCONFIG_FILE = "HwConfigFile";
        #endregion
    }
}
