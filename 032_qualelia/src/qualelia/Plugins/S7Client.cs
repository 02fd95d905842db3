// The S7 symbol client: the CPUs of the S7 address books (*.adr, as S7AddressbookGenerator writes them)
// in the folder adbPath. S7AdbClientBase (iomads) derives from it and keeps that folder in step with the server.
global using S7Cpu = iocayw;
global using S7SymbolInfo = iocayz;
// The download and upload dialogs of the address books are the server file transfer dialogs iomb and iomc
// (same constructors); the client's texts are the I/O manager's (IOManagerResources.GetString).
global using DownloadProgressForm = iomb;
global using FileDownloadProgressForm = iomc;
global using S7AdbClientRes = qualelia.Client.IOManagerResources;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using qualelia.IoConfiguration;
using qualelia.Logging;

namespace qualelia.Plugins
{
    internal class S7Client
    {
        /// <summary>The instance in use (S7AdbClientBase.S7Instance sets it).</summary>
        protected static S7Client ms_instance3;

        /// <summary>While set, a refresh that forces an export is refused.</summary>
        protected bool m_dontrefresh;

        /// <summary>The folder of the address books.</summary>
        protected string adbPath = "";

        /// <summary>The CPUs of the address books read by the last refresh, one per book (the book's name).</summary>
        protected readonly List<S7Cpu> pdaCpus = new List<S7Cpu>();

        public List<S7Cpu> iocq
        {
            get { return pdaCpus; }
        }

        /// <summary>Reads the address books of adbPath again; true when the folder could be read.</summary>
        public virtual bool Refresh(bool noForceExport)
        {
            pdaCpus.Clear();
            if (string.IsNullOrEmpty(adbPath) || !Directory.Exists(adbPath))
                return false;
            string[] files = Directory.GetFiles(adbPath, "*.adr");
            Array.Sort(files, StringComparer.OrdinalIgnoreCase);
            foreach (string file in files)
            {
                try
                {
                    pdaCpus.Add(ReadAddressbook(file));
                }
                catch (Exception ex)
                {
                    LogError(false, string.Format("Error reading S7 addressbook {0} : {1}", file, ex.Message));
                }
            }
            return true;
        }

        /// <summary>Forgets the CPUs read, so the next refresh reads the books again.</summary>
        public void ClearAddressbookCache()
        {
            pdaCpus.Clear();
        }

        /// <summary>The CPU of the address book of that name, or null.</summary>
        public S7Cpu GetCpu(string cpuName)
        {
            if (string.IsNullOrEmpty(cpuName))
                return null;
            return pdaCpus.Find(c => string.Equals(c.Name, cpuName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The CPU of that name, its address book read again when the file was written since it was read.</summary>
        public S7Cpu GetCpuUpdatedIfOlder(string cpuName)
        {
            S7Cpu cpu = GetCpu(cpuName);
            if (cpu == null)
                return null;
            string file = Path.Combine(adbPath, cpu.Name + ".adr");
            if (!File.Exists(file) || File.GetLastWriteTimeUtc(file) <= cpu.iocb)
                return cpu;
            try
            {
                S7Cpu read = ReadAddressbook(file);
                pdaCpus[pdaCpus.IndexOf(cpu)] = read;
                return read;
            }
            catch (Exception ex)
            {
                LogError(false, string.Format("Error reading S7 addressbook {0} : {1}", file, ex.Message));
                return cpu;
            }
        }

        /// <summary>The symbol of that full name ("block.symbol", or the symbol alone) in the CPU, or null.</summary>
        public S7SymbolInfo FindSymbol(string symbol, S7Cpu cpu)
        {
            if (cpu == null || string.IsNullOrEmpty(symbol))
                return null;
            foreach (iocayx folder in cpu.iocda)
                foreach (iocayy block in folder.iocdu)
                    foreach (iocayz s in block.iocdw)
                        if (s.GetFullSymbolName() == symbol || s.Name == symbol)
                            return s;
            return null;
        }

        public virtual void LogError(bool showMessage, string message)
        {
            qualeliaLogger.Log(Level.Exception, message);
        }

        /// <summary>
        /// Reads one address book: header lines "key:\tvalue" up to "NrBlocks:", an empty line, then each block
        /// "name\tsignals\tblocks" with its signals "\tname\toperand\ttype\tI|O\tcomment" and its sub-blocks.
        /// Each top-level block is a folder; its own symbols and each sub-block are blocks of it.
        /// </summary>
        private static S7Cpu ReadAddressbook(string file)
        {
            S7Cpu cpu = new S7Cpu { Name = Path.GetFileNameWithoutExtension(file) };
            FileInfo info = new FileInfo(file);
            cpu.iocb = info.LastWriteTimeUtc;
            cpu.iocc = info.Length;
            using (StreamReader reader = new StreamReader(file, Encoding.GetEncoding(1252)))
            {
                int nrBlocks = 0;
                string line;
                while ((line = reader.ReadLine()) != null && line.Length > 0)
                {
                    int tab = line.IndexOf(":\t", StringComparison.Ordinal);
                    if (tab < 0)
                        continue;
                    string value = line.Substring(tab + 2);
                    switch (line.Substring(0, tab))
                    {
                        case "Project": cpu.ProjectFile = value; break;
                        case "Program": cpu.ProgramName = value; cpu.TiaProgramName = value; break;
                        case "NrBlocks": nrBlocks = int.Parse(value, CultureInfo.InvariantCulture); break;
                    }
                }
                cpu.IsTia = cpu.ProjectFile.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) || Directory.Exists(cpu.ProjectFile);
                for (int i = 0; i < nrBlocks; i++)
                {
                    string[] head = ReadFields(reader);
                    iocayx folder = new iocayx { Name = head[0] };
                    cpu.iocda.Add(folder);
                    iocayy own = new iocayy(head[0], BlockNumber(head[0]));
                    ReadSymbols(reader, own, int.Parse(head[1], CultureInfo.InvariantCulture));
                    if (own.iocdw.Count > 0)
                        folder.iocdu.Add(own);
                    ReadBlocks(reader, folder, "", int.Parse(head[2], CultureInfo.InvariantCulture));
                }
            }
            cpu.iocg = true;
            return cpu;
        }

        private static void ReadBlocks(StreamReader reader, iocayx folder, string prefix, int count)
        {
            for (int i = 0; i < count; i++)
            {
                string[] head = ReadFields(reader);
                string name = prefix + head[0];
                iocayy block = new iocayy(name, BlockNumber(head[0]));
                ReadSymbols(reader, block, int.Parse(head[1], CultureInfo.InvariantCulture));
                folder.iocdu.Add(block);
                ReadBlocks(reader, folder, name + ".", int.Parse(head[2], CultureInfo.InvariantCulture));
            }
        }

        private static void ReadSymbols(StreamReader reader, iocayy block, int count)
        {
            for (int i = 0; i < count; i++)
            {
                string[] f = ReadFields(reader);
                block.iocdw.Add(new iocayz(block, f[0], f[1], f[2], f.Length > 4 ? f[4] : "") { Direction = f.Length > 3 ? f[3] : "" });
            }
        }

        private static string[] ReadFields(StreamReader reader)
        {
            string line = reader.ReadLine();
            if (line == null)
                throw new InvalidDataException("The address book ends early.");
            return line.TrimStart('\t').Split('\t');
        }

        /// <summary>The number of a block named "DB5", "(DB5) Name" or "(12) Name"; 0 when it has none.</summary>
        private static int BlockNumber(string name)
        {
            int i = 0;
            while (i < name.Length && !char.IsDigit(name[i]))
                i++;
            int start = i;
            while (i < name.Length && char.IsDigit(name[i]))
                i++;
            int number;
            return i > start && int.TryParse(name.Substring(start, i - start), out number) ? number : 0;
        }
    }
}
