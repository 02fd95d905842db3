/*
 * Builds address books, which are text files listing blocks of signals, and writes them with
 * WriteAddressbook. CreateAddressbook reads either a TIA XML export, through an S7TiaProject kept
 * between calls, or a STEP 7 project through CreateStep7Blocks, which combines the symbol table,
 * SCL data blocks and an optional hardware configuration. ConnectToPLC followed by
 * CreateAddressbookFromPLC instead probes the data blocks of a live PLC. Status and progress go
 * through ReportStatus and ReportProgress. The long steps check the shared
 * NativeMethods.AbortRequested flag, which CreateAddressbook and CreateAddressbookFromPLC clear
 * when they start.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace qualelia.S7Adb
{
    public unsafe partial class S7AddressbookGenerator
    {
        /// <summary>Highest data block number looked for in a PLC.</summary>
        const int MaxPlcDbNr = 1024;

        /// <summary>Sets up the module once per process: its global locale and a cleared abort flag.</summary>
        public static void Initialize()
        {
            NativeMethods.cih(false);
            NativeMethods.AbortRequested = false;
            bIsInitialized = true;
        }

        /// <summary>
        /// Each call opens the project again, reading its object and link tables, and then lists
        /// its programs. Nothing is cached.
        /// </summary>
        static S7Program[] GetStep7Programs(string projectPath)
        {
            return new S7Step7Project(projectPath).GetPrograms().ToArray();
        }

        static string Text(int id, object arg)
        {
            // ModuleStrings[id] is a format string and arg fills its placeholder. A null arg is
            // formatted as empty text.
            return string.Format(NativeMethods.ModuleStrings[id], arg);
        }

        /// <summary>Creates the address book of a program (STEP 7) or CPU (TIA) and saves it as destFile.
        /// Returns false when aborted.</summary>
        public bool CreateAddressbook(string projectFile, string program, string cpuName, int programId, string hwConfigFile, string destFile)
        {
            // The flag is cleared first so that an abort requested in an earlier run does not stop
            // this one.
            NativeMethods.AbortRequested = false;
            ReportStatus(Text(1, projectFile), 0);
            if (!File.Exists(projectFile))
                throw new FileNotFoundException(null, projectFile);

            List<CDPBlock> blocks;
            // The loaded TIA project is reused when the same path is requested again, compared
            // case-insensitively. A different path closes the old project and loads the new one.
            if (IsTiaProject(projectFile))
            {
                if (tiaProject == null || string.Compare(tiaProject.ProjectPath, projectFile, true) != 0)
                {
                    if (tiaProject != null)
                        tiaProject.Close();
                    tiaProject = new S7TiaProject();
                    tiaProject.Load(projectFile);
                }
                // Offset 10 and multiplier 0.8 make block reading cover progress from 10 to 90
                // percent, which lines up with the 90 reported by the save step.
                blocks = tiaProject.GetBlocks(program, 10, 0.8f);
            }
            else
                blocks = CreateStep7Blocks(projectFile, program, programId, hwConfigFile);

            // Both builders return null when aborted, and in that case no file is written.
            if (blocks == null || NativeMethods.AbortRequested)
                return false;

            ReportStatus(Text(5, destFile), 90);
            WriteAddressbook(destFile, blocks, "Project:\t" + projectFile, "Program:\t" + program, "Cpu:\t" + cpuName);
            ReportProgress(100);
            return true;
        }

        /// <summary>
        /// A negative programId means the program is looked up by its full name. If several
        /// programs match, the last match is used.
        /// </summary>
        List<CDPBlock> CreateStep7Blocks(string projectFile, string program, int programId, string hwConfigFile)
        {
            S7Step7Project project = new S7Step7Project(projectFile);
            if (programId < 0)
            {
                foreach (S7Program p in project.GetPrograms())
                    if (p.FullName == program)
                        programId = p.Id;
                if (programId < 0)
                    throw new ArgumentException(string.Format("Program {0} not found in {1}", program, projectFile));
            }

            ReportStatus(Text(2, program), 10);
            List<CDPBlock> blocks = new List<CDPBlock>();
            Dictionary<string, CDPBlock> areas = new Dictionary<string, CDPBlock>();
            // A native symbol table is filled alongside the blocks so that the hardware
            // configuration parser can resolve slot symbols later. The finally block frees it on
            // every path, including abort and exceptions.
            CSymTable* table = NativeMethods.CreateSymTable();
            try
            {
                foreach (string[] s in project.ReadSymbols(programId))
                {
                    int type = NativeMethods.GetTypeNr(s[2]);
                    NativeMethods.CSymTable_AddItem(table, s[0], s[1], s[3], type);
                    string operand = s[1].ToUpperInvariant();
                    // Operands are grouped by their first letters. For example, "DB5.DBX 0.1" goes
                    // to block DB5, "E 1.0" or "I 1.0" to Inputs, "A" or "Q" to Outputs, and "M"
                    // or "F" to Flags. An operand such as "T 1" matches none of these: it stays in
                    // the symbol table but gets no block.
                    string area = operand.StartsWith("DB") ? operand.Split('.')[0]
                        : operand.StartsWith("I") || operand.StartsWith("E") ? "Inputs"
                        : operand.StartsWith("Q") || operand.StartsWith("A") ? "Outputs"
                        : operand.StartsWith("M") || operand.StartsWith("F") ? "Flags" : null;
                    if (area == null)
                        continue;
                    CDPBlock block;
                    if (!areas.TryGetValue(area, out block))
                    {
                        areas[area] = block = new CDPBlock(area, "");
                        blocks.Add(block);
                    }
                    // Only symbols in Inputs are flagged as inputs, and every symbol gets address
                    // 0.
                    block.Signals.Add(MakeSignal(s[0], s[3], s[1], type, area == "Inputs", 0));
                }
                // The sort runs before the SCL and hardware blocks are appended, so those keep
                // their own order after the symbol blocks.
                blocks.Sort((a, b) => StringNumericComparer.Compare(a.Name, b.Name));
                if (NativeMethods.AbortRequested)
                    return null;

                ReportStatus(Text(4, null), 40);
                string sclPath = project.GetSclPath(programId);
                // SCL data blocks are read only when CheckSclSourcePath accepts the folder.
                if (CheckSclSourcePath(sclPath, programId))
                    blocks.AddRange(S7Step7Project.ReadSclDataBlocks(sclPath));

                if (!string.IsNullOrEmpty(hwConfigFile))
                {
                    ReportStatus(Text(3, hwConfigFile), 60);
                    CHwConfig hw = new CHwConfig();
                    // The parser receives the filled symbol table so that CSlot.AddTo can look up
                    // each channel's symbol.
                    hw.ParseHwConfigFile(hwConfigFile, table);
                    // Each DP system becomes one block numbered with its system number. It holds
                    // one block per slave, and each slave block holds that slave's slot blocks,
                    // which gives three nesting levels in the file.
                    foreach (CDPSystem system in hw.Systems)
                    {
                        CDPBlock sysBlock = new CDPBlock(system.Name, system.SystemNr.ToString(CultureInfo.InvariantCulture));
                        foreach (CDPSlave slave in system.Slaves)
                        {
                            CDPBlock slaveBlock = new CDPBlock(slave.Name, "");
                            slaveBlock.Blocks.AddRange(slave.Blocks);
                            sysBlock.Blocks.Add(slaveBlock);
                        }
                        blocks.Add(sysBlock);
                    }
                }
            }
            finally
            {
                NativeMethods.FreeSymTable(table);
            }
            return blocks;
        }

        /// <summary>
        /// The ANSI copy of the operand is freed in the finally block, so the pointer is valid only
        /// while the CDPSignal constructor runs.
        /// </summary>
        internal static CDPSignal MakeSignal(string name, string comment, string operand, int dataType, bool input, int address)
        {
            IntPtr text = Marshal.StringToHGlobalAnsi(operand);
            try
            {
                return new CDPSignal(name, comment, (sbyte*)text, dataType, input, address);
            }
            finally
            {
                Marshal.FreeHGlobal(text);
            }
        }

        /// <summary>
        /// Writes an address book (code page 1252): header lines "key:\tvalue", the block count, an empty line,
        /// then each block as "name\tsignals\tblocks" followed by its signals "\tname\toperand\ttype\tI|O\tcomment"
        /// and its sub-blocks, indented by one tab per level.
        /// </summary>
        internal static void WriteAddressbook(string destFile, List<CDPBlock> blocks, params string[] header)
        {
            // The target folder is created if it is missing. A bare file name is resolved against
            // the current directory.
            string dir = Path.GetDirectoryName(Path.GetFullPath(destFile));
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            using (StreamWriter output = new StreamWriter(destFile, false, Encoding.GetEncoding(1252)))
            {
                // The assembly version is shortened to three parts, for example 1.2.3.
                output.WriteLine("Author:\tS7 addressbook generator v" + typeof(S7AddressbookGenerator).Assembly.GetName().Version.ToString(3));
                // The invariant culture keeps the time stamp format the same whatever the user's
                // locale.
                output.WriteLine("Created:\t" + DateTime.Now.ToString(CultureInfo.InvariantCulture));
                foreach (string line in header)
                    output.WriteLine(line);
                // NrBlocks counts only top-level blocks. Nested blocks are announced through the
                // child count on their parent's line.
                output.WriteLine("NrBlocks:\t" + blocks.Count.ToString(CultureInfo.InvariantCulture));
                output.WriteLine();
                foreach (CDPBlock block in blocks)
                    WriteBlock(output, block, 0);
            }
        }

        /// <summary>
        /// WriteBlock calls itself with level + 1 for each sub-block, so a slot block under a slave
        /// under a DP system is written at level 2. A block "Inputs" with 3 signals and no
        /// sub-blocks is written as "Inputs\t3\t0", followed by its 3 signal lines.
        /// </summary>
        static void WriteBlock(StreamWriter writer, CDPBlock block, int level)
        {
            string indent = new string('\t', level);
            writer.WriteLine("{0}{1}\t{2}\t{3}", indent, block.Name, block.Signals.Count, block.Blocks.Count);
            foreach (CDPSignal s in block.Signals)
                writer.WriteLine("{0}\t{1}\t{2}\t{3}\t{4}\t{5}", indent, s.Name, s.Operand,
                    new string(NativeMethods.GetTypeName(s.DataType)), s.IsInput ? "I" : "O", s.Comment);
            foreach (CDPBlock child in block.Blocks)
                WriteBlock(writer, child, level + 1);
        }

        /// <summary>Connects to the PLC of an AGLink device (its partner as configured for the device):
        /// opens the device, connects the line and the adapter, and reads the CPU's order number.</summary>
        /// <param name="parameterDir">directory of the device parameters</param>
        /// <param name="deviceNr">AGLink device number</param>
        /// <param name="connNr">connection number for CreateAddressbookFromPLC and DisconnectFromPlc</param>
        /// <param name="mlfb">order number of the CPU</param>
        public void ConnectToPLC(string parameterDir, int deviceNr, out int connNr, out string mlfb)
        {
            // The outputs get defined values before any step runs. On success the device, line,
            // adapter and connection all stay open for CreateAddressbookFromPLC.
            connNr = 0;
            mlfb = null;
            ReportStatus(Text(6, deviceNr), 0);
            // each step is taken only when the ones before succeeded; step counts those that did
            int step = 0;
            int result = NativeMethods.AGL_OpenDevice(deviceNr);
            if (result == 0)
            {
                step = 1;
                result = NativeMethods.AGL_DialUp(deviceNr, 1, 0);
            }
            if (result == 0)
            {
                step = 2;
                result = NativeMethods.AGL_InitAdapter(deviceNr, 1, 0);
            }
            if (result == 0)
            {
                step = 3;
                result = NativeMethods.AGL_PLCConnect(deviceNr, 0, ref connNr, 1, 0);
            }
            if (result == 0)
            {
                step = 4;
                result = NativeMethods.AGL_ReadMLFBNr(connNr, out mlfb, 1, 0);
            }
            // For example, if AGL_InitAdapter fails, step is 2, so AGL_HangUp and AGL_CloseDevice
            // run before ThrowErrorCode receives that failing result together with the device
            // number.
            if (result != 0)
            {
                // undo the steps done, last first
                if (step >= 4) NativeMethods.AGL_PLCDisconnect(connNr, 1, 0);
                if (step >= 3) NativeMethods.AGL_ExitAdapter(deviceNr, 1, 0);
                if (step >= 2) NativeMethods.AGL_HangUp(deviceNr, 1, 0);
                if (step >= 1) NativeMethods.AGL_CloseDevice(deviceNr);
                NativeMethods.ThrowErrorCode(string.Format("Connection to PLC over device {0} failed", deviceNr), result);
            }
        }

        /// <summary>Creates the address book of a connected PLC from its data blocks (each byte a signal) and
        /// saves it in destDir, named after the connection parameters. bCancel is set when aborted.</summary>
        public void CreateAddressbookFromPLC(int connNr, string connectionParameters, string password, string destDir, ref string createdPath, ref bool bCancel)
        {
            NativeMethods.AbortRequested = false;
            ReportStatus(Text(7, null), 10);
            string mlfb;
            // The CPU order number is read again here for the file header. If the read fails, the
            // run ends before any data block is probed.
            int result = NativeMethods.AGL_ReadMLFBNr(connNr, out mlfb, 1, 0);
            if (result != 0)
                NativeMethods.ThrowErrorCode("Reading the CPU type failed", result);

            List<CDPBlock> blocks = new List<CDPBlock>();
            byte probe;
            // DB1 to DB1024 are probed in turn. A DB whose byte 0 cannot be read counts as absent
            // and is skipped.
            for (int dbNr = 1; dbNr <= MaxPlcDbNr; dbNr++)
            {
                if (NativeMethods.AbortRequested)
                {
                    bCancel = true;
                    return;
                }
                // Progress is reported every 64 DBs using integer arithmetic. At DB 512 it is 10 +
                // 80 * 512 / 1024 = 50 percent.
                if (dbNr % 64 == 0)
                    ReportProgress(10 + 80 * dbNr / MaxPlcDbNr);
                if (NativeMethods.AGL_ReadDBBytes(connNr, dbNr, 0, 1, &probe) != 0)
                    continue;
                // length: the first offset that cannot be read (binary search up to 65535)
                int low = 1, high = 65535;
                // The search assumes that readable offsets form one run starting at 0. Offsets
                // below low are readable, and low ends at the first unreadable offset, which is
                // the DB length. For a 10-byte DB, low and high close in to 10 after about 16
                // reads.
                while (low < high)
                {
                    int mid = (low + high) / 2;
                    if (NativeMethods.AGL_ReadDBBytes(connNr, dbNr, mid, 1, &probe) == 0)
                        low = mid + 1;
                    else
                        high = mid;
                }
                CDPBlock block = new CDPBlock("DB" + dbNr.ToString(CultureInfo.InvariantCulture), "");
                // Each offset becomes one input signal with type number 1, named like DB3.DBB7
                // with operand "DB3.DBB 7".
                for (int i = 0; i < low; i++)
                    block.Signals.Add(MakeSignal(string.Format("DB{0}.DBB{1}", dbNr, i), "", string.Format("DB{0}.DBB {1}", dbNr, i), 1, true, i));
                blocks.Add(block);
            }

            // Every character that is invalid in a file name is replaced by '_'. On Windows, for
            // example, "MPI:2" becomes "MPI_2.adr".
            StringBuilder fileName = new StringBuilder(connectionParameters);
            foreach (char c in Path.GetInvalidFileNameChars())
                fileName.Replace(c, '_');
            createdPath = Path.Combine(destDir, fileName + ".adr");
            ReportStatus(Text(5, createdPath), 90);
            // WriteAddressbook creates destDir if it is missing and overwrites any existing file
            // of that name.
            WriteAddressbook(createdPath, blocks, "Source:\tPLC " + connectionParameters, "Cpu:\t" + mlfb);
            ReportProgress(100);
        }
    }
}
