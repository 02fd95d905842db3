/*
 * The constructor loads the project's object and link tables into dictionaries, and the other
 * methods answer queries from them. GetPrograms follows each program's link up to a CPU, then that
 * CPU's link up to a station, to build the full name. ReadSymbols and GetSclPath turn a program id
 * into paths below the project folder. ReadSclDataBlocks is static and works on any SCL folder,
 * assigning absolute operands to the members of data blocks. int.Parse throws if an ID, OBJTYP,
 * SOI or TOI value is not an integer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace qualelia.S7Adb
{
    /// <summary>
    /// Reads a STEP 7 project folder (beside its .s7p file): the objects table hOmSave7\HOBJECT1.DBF (ID, OBJTYP
    /// 1 station / 2 CPU / 3 S7 program, NAME), the links table s7links.dbf (SOI parent, TOI child, RID), the
    /// symbol table of each program YDBs\&lt;program id&gt;\SYMLIST.DBF (_SKZ symbol, _OPHIST operand, _DATATYP,
    /// _COMMENT), and the SCL sources of each program in s7asrcom\&lt;program id&gt;.
    /// </summary>
    internal class S7Step7Project
    {
        public const int ObjStation = 1, ObjCpu = 2, ObjProgram = 3;

        readonly string projectDir;
        readonly string projectName;
        /// <summary>
        /// These are keyed by object ID and hold its OBJTYP, its NAME and, in parents, the source
        /// of its link. A later row with the same key overwrites an earlier one.
        /// </summary>
        readonly Dictionary<int, int> objTypes = new Dictionary<int, int>();
        readonly Dictionary<int, string> objNames = new Dictionary<int, string>();
        readonly Dictionary<int, int> parents = new Dictionary<int, int>();

        public S7Step7Project(string s7pFile)
        {
            // The folder of the .s7p file is the project root. The file name without its extension
            // becomes the first part of every program name.
            projectDir = Path.GetDirectoryName(Path.GetFullPath(s7pFile));
            projectName = Path.GetFileNameWithoutExtension(s7pFile);

            using (CDbfFile objects = new CDbfFile(Path.Combine(projectDir, "hOmSave7", "HOBJECT1.DBF")))
            {
                int fldId = objects.GetFieldIndex("ID"), fldType = objects.GetFieldIndex("OBJTYP"), fldName = objects.GetFieldIndex("NAME");
                while (objects.NextRecord())
                {
                    // Values are trimmed before parsing because DBF fields are padded with spaces.
                    int id = int.Parse(objects[fldId].Trim(), CultureInfo.InvariantCulture);
                    objTypes[id] = int.Parse(objects[fldType].Trim(), CultureInfo.InvariantCulture);
                    objNames[id] = objects[fldName].Trim();
                }
            }
            using (CDbfFile links = new CDbfFile(Path.Combine(projectDir, "s7links.dbf")))
            {
                int fldSoi = links.GetFieldIndex("SOI"), fldToi = links.GetFieldIndex("TOI");
                while (links.NextRecord())
                    parents[int.Parse(links[fldToi].Trim(), CultureInfo.InvariantCulture)] = int.Parse(links[fldSoi].Trim(), CultureInfo.InvariantCulture);
            }
        }

        /// <summary>The S7 programs as "project\station\CPU\program", in the order of the objects table.</summary>
        public List<S7Program> GetPrograms()
        {
            List<S7Program> programs = new List<S7Program>();
            foreach (KeyValuePair<int, int> obj in objTypes)
            {
                // A program is left out when its parent is not a CPU, or when that CPU's parent is
                // not a station.
                if (obj.Value != ObjProgram)
                    continue;
                string cpu = ParentName(obj.Key, ObjCpu);
                // The indexer cannot miss here: a non-null cpu means ParentName found a link for
                // this program.
                string station = cpu == null ? null : ParentName(parents[obj.Key], ObjStation);
                if (station == null)
                    continue;
                // For example, project Plant, station Station1, CPU CPU1 and program Prog give
                // "Plant\Station1\CPU1\Prog". CreateStep7Blocks compares this string with its
                // program argument.
                S7Program program = new S7Program(string.Join("\\", projectName, station, cpu, objNames[obj.Key]));
                program.Id = obj.Key;
                programs.Add(program);
            }
            return programs;
        }

        /// <summary>
        /// Returns the name of the object's direct parent if that parent has the given object type,
        /// and null otherwise.
        /// </summary>
        string ParentName(int id, int type)
        {
            int parent, parentType;
            if (parents.TryGetValue(id, out parent) && objTypes.TryGetValue(parent, out parentType) && parentType == type)
                return objNames[parent];
            return null;
        }

        /// <summary>The symbols of a program: symbol, operand, data type and comment.</summary>
        public List<string[]> ReadSymbols(int programId)
        {
            List<string[]> symbols = new List<string[]>();
            string file = Path.Combine(projectDir, "YDBs", programId.ToString(CultureInfo.InvariantCulture), "SYMLIST.DBF");
            // A program without a symbol list gives an empty list instead of an error.
            if (!File.Exists(file))
                return symbols;
            using (CDbfFile dbf = new CDbfFile(file))
            {
                int fldName = dbf.GetFieldIndex("_SKZ"), fldOp = dbf.GetFieldIndex("_OPHIST");
                int fldType = dbf.GetFieldIndex("_DATATYP"), fldComment = dbf.GetFieldIndex("_COMMENT");
                while (dbf.NextRecord())
                    symbols.Add(new string[] { dbf[fldName].Trim(), dbf[fldOp].Trim(), dbf[fldType].Trim(), dbf[fldComment].Trim() });
            }
            return symbols;
        }

        /// <summary>The folder of a program's SCL sources.</summary>
        public string GetSclPath(int programId)
        {
            // The path is only built here. Whether the folder exists is not checked.
            return Path.Combine(projectDir, "s7asrcom", programId.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Reads the data blocks of SCL sources: DATA_BLOCK DBn, STRUCT, "name : TYPE;" members, END_STRUCT.
        /// Members get absolute addresses (BOOL by bit, BYTE/CHAR 1, WORD/INT 2, DWORD/DINT/REAL/TIME 4 bytes,
        /// words aligned to even bytes).
        /// </summary>
        public static List<CDPBlock> ReadSclDataBlocks(string sclPath)
        {
            List<CDPBlock> blocks = new List<CDPBlock>();
            string[] files = Directory.GetFiles(sclPath, "*.scl");
            // Files are read in case-insensitive name order, and their blocks are added in that
            // order.
            Array.Sort(files, StringComparer.OrdinalIgnoreCase);
            foreach (string file in files)
            {
                CDPBlock block = null;
                int dbNr = 0, bitAddress = 0;
                bool inStruct = false;
                foreach (string raw in File.ReadAllLines(file, Encoding.Default))
                {
                    // Anything after // on a line is removed before matching.
                    string line = raw.Split(new[] { "//" }, StringSplitOptions.None)[0].Trim();
                    string upper = line.ToUpperInvariant();
                    if (upper.StartsWith("DATA_BLOCK"))
                    {
                        string name = line.Substring("DATA_BLOCK".Length).Trim().Trim('"');
                        // Only names made of DB followed by a number start a block, so "DB12"
                        // gives dbNr 12. A name like "Recipe" fails this test and starts no block.
                        if (!name.ToUpperInvariant().StartsWith("DB") || !int.TryParse(name.Substring(2), out dbNr))
                            continue;
                        block = new CDPBlock(name.ToUpperInvariant(), "");
                        // Bit addresses restart at 0 for every data block.
                        bitAddress = 0;
                    }
                    else if (block != null && upper == "STRUCT")
                        inStruct = true;
                    else if (block != null && upper.StartsWith("END_STRUCT"))
                        inStruct = false;
                    else if (block != null && upper.StartsWith("END_DATA_BLOCK"))
                    {
                        // A block is added to the result only when its END_DATA_BLOCK line is
                        // read.
                        blocks.Add(block);
                        block = null;
                    }
                    else if (inStruct && line.Contains(":"))
                    {
                        // Splitting on ':' also splits ":=". So "Speed : INT := 5;" becomes "Speed
                        // ", " INT " and "= 5", and the type is read as "INT".
                        string[] member = line.TrimEnd(';').Split(':');
                        string memberName = member[0].Trim();
                        string typeName = member[1].Split(new[] { ":=" }, StringSplitOptions.None)[0].Trim().ToUpperInvariant();
                        int type = NativeMethods.GetTypeNr(typeName);
                        // The size comes from the type number: 0 is a bit, 1 and 2 are one byte,
                        // 3, 4, 8 and 10 are two bytes, any other non-negative number is four
                        // bytes. A negative number skips the member, which then takes no address
                        // space.
                        int size = type == 0 ? 0 : type == 1 || type == 2 ? 1 : type == 3 || type == 4 || type == 8 || type == 10 ? 2 : type < 0 ? -1 : 4;
                        if (size < 0)
                            continue;
                        // For BOOL a, BOOL b, INT c and BYTE d: a is DBX 0.0 and b is DBX 0.1.
                        // bitAddress 2 is rounded up to 8 and then to 16, so c is DBW 2, and d is
                        // DBB 4.
                        if (size > 0)
                            bitAddress = (bitAddress + 7) / 8 * 8;
                        if (size > 1)
                            bitAddress = (bitAddress + 15) / 16 * 16;
                        int byteAddress = bitAddress / 8;
                        string operand = size == 0 ? string.Format("DB{0}.DBX {1}.{2}", dbNr, byteAddress, bitAddress % 8)
                            : string.Format("DB{0}.DB{1} {2}", dbNr, size == 1 ? "B" : size == 2 ? "W" : "D", byteAddress);
                        // Bits record their bit address and all other members their byte address.
                        // Every member is marked as an input.
                        block.Signals.Add(S7AddressbookGenerator.MakeSignal(memberName, "", operand, type, true, size == 0 ? bitAddress : byteAddress));
                        bitAddress += size == 0 ? 1 : size * 8;
                    }
                }
            }
            return blocks;
        }
    }
}
