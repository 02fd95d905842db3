/*
 * Builds tab-separated addressbook text files in two ways. CreateAddressbook reads a runtime names
 * file row by row and turns rows into a tree of blocks, sub-blocks and variables according to each
 * row's level and kind. CreateRfmAddressbook builds flat blocks of variables with computed byte
 * offsets from configuration queries on CMBRTCom. Both paths sort what they built, then write a
 * header followed by the blocks in code page 1252. The column indexes and the abort flag are
 * instance fields shared by CreateAddressbook and its recursive ParseBlock calls, so the columns
 * must be located before parsing starts.
 */
using qualelia.IoConfiguration;
using qualelia.Utility;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace qualelia.Client.XPactAdb
{
    class XPAdvAdbGen
    {
        /// <summary>
        /// Set by Abort and tested in the parse and query loops. Nothing in this class clears it,
        /// so after one Abort every later build on the same instance stops at its first check
        /// without writing output.
        /// </summary>
        bool bAbort;

        /// <summary>
        /// Type Kind codes read from the names file. They are compared only by equality in switch
        /// statements and tests, never combined as flags, so a row whose kind has several bits set
        /// matches none of them.
        /// </summary>
        const int LCOOS_VAREXP_PRG_INST   = 0x1;
        const int LCOOS_VAREXP_GV_OBJ     = 0x2;
        const int LCOOS_VAREXP_PRG_TYPE   = 0x4;
        const int LCOOS_VAREXP_FB_TYPE    = 0x8;
        const int LCOOS_VAREXP_FUN_TYPE   = 0x10;
        const int LCOOS_VAREXP_STRUCT_TYPE = 0x20;
        const int LCOOS_VAREXP_DIRECT_TYPE = 0x40;
        const int LCOOS_VAREXP_ELEM_TYPE  = 0x80;
        const int LCOOS_VAREXP_ARRAY_TYPE = 0x100;
        const int LCOOS_VAREXP_ARRAY_RANGE = 0x200;
        const int LCOOS_VAREXP_GV_TYPE     = 0x400;

        /// <summary>
        /// Column positions found in the names file by CreateAddressbook and reused by ParseBlock
        /// for every row. maxCol is the largest of them and is used to skip rows that are too
        /// short.
        /// </summary>
        int nameCol;
        int levelCol;
        int typeCol;
        int kindCol;
        int typeNrCol;
        int epNrCol;
        int offsetCol;
        int sizeCol;
        int maxCol;
        int commentCol;

        /// <summary>
        /// Used by Sort to order the variables and sub-blocks of the names-file tree. The RFM tree
        /// is sorted with its element types' own comparison instead.
        /// </summary>
        SymbolObjectNumericComparer naturalComparer = new SymbolObjectNumericComparer();

        public XPAdvAdbGen()
        { }

        public void Abort()
        { bAbort = true; }


        /// <summary>
        /// Parses sourceFile into res.Blocks and writes the result to destFile. It returns without
        /// writing if aborted, and it wraps any exception raised while handling a row with that
        /// row's line number and the file name.
        /// </summary>
        public void CreateAddressbook(CXPAdvResource res, string destFile, string sourceFile, IXPAdvProgressReporter progress)
        {
            // The scale of 100 leaves room above NextLine's progress, which reaches at most 95
            // while reading.
            progress.StartPhase(qualelia.Client.XPactAdb.Properties.Resources.ParseCsvFile, 100);
            // The old output is removed first, so an aborted run leaves no addressbook at
            // destFile.
            if (File.Exists(destFile))
                File.Delete(destFile);

            using (XPAdvRtNames namesFile = new XPAdvRtNames(sourceFile))
            {
                nameCol = namesFile.GetColumnIndex("Name", false);
                levelCol = namesFile.GetColumnIndex("Level", false);
                typeCol = namesFile.GetColumnIndex("Type", false);
                kindCol = namesFile.GetColumnIndex("Type Kind", false);
                typeNrCol = namesFile.GetColumnIndex("Numerical Type", false);
                epNrCol = namesFile.GetColumnIndex("EP-Nr.", false);
                offsetCol = namesFile.GetColumnIndex("Offset", false);
                sizeCol = namesFile.GetColumnIndex("Size", false);
                // Only the Longname column is later checked for a negative index before use; the
                // other columns are indexed directly.
                commentCol = namesFile.GetColumnIndex("Longname", true);
                maxCol = Math.Max(nameCol, Math.Max(levelCol, Math.Max(typeCol, Math.Max(kindCol, 
                                   Math.Max(typeNrCol, Math.Max(epNrCol, Math.Max(offsetCol, Math.Max(sizeCol, commentCol))))))));

                // Cleared when ParseBlock has already read the row that ended a block. That row is
                // then examined again here as a possible next top-level block instead of being
                // skipped.
                bool nextLine = true;

                while (!bAbort)
                {
                    try
                    {
                        if (nextLine)
                            if (!NextLine(namesFile, progress))
                                break;

                        nextLine = true;

                        // Rows with fewer segments than maxCol are skipped before any column is
                        // read.
                        if (namesFile.NrSegments < maxCol)
                            continue;

                        // Dots inside a name are escaped with a backslash, e.g. a.b becomes a\.b.
                        // ParseBlock does the same for nested names.
                        string name = namesFile[nameCol].Replace(".", @"\.");
                        int type;
                        if (!Int32.TryParse(namesFile[kindCol], out type))
                            continue;
                        // Only the five kinds with an image index start a top-level block; rows of
                        // any other kind at this level are skipped.
                        int imageIndex = GetBlockImageIndex(type);
                        if (imageIndex < 0)
                            continue;
                        
                        CXPAdvBlock newBlock = new CXPAdvBlock(res, name, imageIndex);
                        res.Blocks.Add(newBlock);

                        // Unlike the kind, the level uses int.Parse, so a non-numeric level throws
                        // and is reported through the catch below.
                        int curLevel = int.Parse(namesFile[levelCol]);
                        nextLine = false;

                        // A true return means end of file was reached inside the block. A false
                        // return leaves the row that ended the block as the current row, which
                        // nextLine = false makes this loop reuse.
                        if (ParseBlock(namesFile, newBlock, curLevel, progress))
                            break;
                    }
                    catch (Exception e)
                    {
                        throw new Exception(String.Format(Properties.Resources.ErrorAdbResCreate, namesFile.LineNr, namesFile.FileName), e);
                    }
                }
            }

            if (bAbort)
                return;

            // Empty blocks are pruned before sorting and before NrBlocks is written, so the header
            // count matches the blocks that follow.
            RemoveEmptyBlocks(res.Blocks);
            Sort(res);

            string outputDir = Path.GetDirectoryName(destFile);
            if (!Directory.Exists(outputDir))
                Directory.CreateDirectory(outputDir);
            using (StreamWriter output = new StreamWriter(destFile, false, System.Text.Encoding.GetEncoding(1252)))
            {
                // Version.ToString(3) writes only the major, minor and build numbers.
                output.WriteLine("Author:\t" + "X-Pact advanced addressbook builder v" + GetType().Assembly.GetName().Version.ToString(3));
                output.WriteLine("Created:\t" + res.LastModifiedTime.ToString());
                output.WriteLine("Source:\t" + sourceFile);
                output.WriteLine("Resource:\t" + res.GetFullSymbolName());
                output.WriteLine("NrBlocks:\t" + res.Blocks.Count.ToString());
                output.WriteLine();

                foreach (CXPAdvBlock block in res.Blocks)
                    WriteBlock(block, output, 0);
            }
        }

        /// <summary>
        /// Advances to the next non-empty row and returns false at end of file. Every 50th line it
        /// reports the file position scaled to 0..95, e.g. position 400 of a 1000-byte file reports
        /// 38.
        /// </summary>
        bool NextLine(XPAdvRtNames namesFile, IXPAdvProgressReporter progress)
        {
            if (!namesFile.NextNonEmptyLine())
                return false;

            if (namesFile.LineNr % 50 == 0)
                progress.UpdateProgress((int)(namesFile.GetPosition() * 95 / namesFile.FileSize));

            return true;
        }

        /// <summary>
        /// Maps a block-forming kind to the image index stored with the block. The value -1 marks
        /// kinds that form no block, and callers skip those rows.
        /// </summary>
        int GetBlockImageIndex(int kind)
        {
            switch (kind)
            {
                case LCOOS_VAREXP_PRG_INST: return 9;
                case LCOOS_VAREXP_GV_OBJ: return 3;
                case LCOOS_VAREXP_FB_TYPE: return 11;
                case LCOOS_VAREXP_FUN_TYPE: return 10;
                case LCOOS_VAREXP_STRUCT_TYPE: return 23;
                default: return -1;
            }
        }

        /// <summary>
        /// Reads the following rows whose level is greater than curLevel into curBlock as variables
        /// and nested blocks. It returns true at end of file. It returns false on meeting a row
        /// whose level is not greater than curLevel, leaving that row current for the caller, and
        /// it also returns false when aborted.
        /// </summary>
        bool ParseBlock(XPAdvRtNames namesFile, CXPAdvBlock curBlock, int curLevel, IXPAdvProgressReporter progress)
        {
            bool nextLine = true;
            while (!bAbort)
            {
                if (nextLine)
                    if (!NextLine(namesFile, progress))
                        return true;

                nextLine = true;

                if (namesFile.NrSegments < maxCol)
                    continue;

                int level;
                // Rows with a non-numeric level are skipped here, unlike the top-level loop, which
                // throws on them.
                if (!Int32.TryParse(namesFile[levelCol], out level))
                    continue;

                // The row belongs to an enclosing block, so control goes back up. Each caller
                // reprocesses the row with nextLine cleared until the row reaches the level it
                // belongs to.
                if (level <= curLevel)
                    return false;

                string name = namesFile[nameCol].Replace(".", @"\.");
                string datatype = namesFile[typeCol];

                int type;
                if (!Int32.TryParse(namesFile[kindCol], out type))
                    continue;
                // ELEM rows become variables and ARRAY rows consume the range rows that follow
                // them. DIRECT rows are ignored, and any other kind becomes a nested block only if
                // it has an image index.
                switch (type)
                {
                    case LCOOS_VAREXP_ELEM_TYPE:
                        {
                            // These numeric columns use int.Parse, so a bad value throws and ends
                            // the whole build through the caller's exception wrapper.
                            int typeNr = int.Parse(namesFile[typeNrCol]);
                            int epNr = int.Parse(namesFile[epNrCol]);
                            int offset = int.Parse(namesFile[offsetCol]);
                            string comment = commentCol >= 0 ? namesFile[commentCol] : "";

                            curBlock.Variables.Add(new CXPAdvVar(curBlock, name, datatype, typeNr, epNr, offset, comment));
                        }
                        break;
                    case LCOOS_VAREXP_ARRAY_TYPE:
                        {
                            string comment = commentCol >= 0 ? namesFile[commentCol] : "";

                            // Builds the array's type text from the range rows that follow. For
                            // example, range texts [1..3] and [0..1] with INT elements give ARRAY
                            // [1..3][0..1] OF INT.
                            StringBuilder actualDataType = new StringBuilder();
                            actualDataType.Append("ARRAY ");
                            List<string> arrIndices = new List<string>();
                            // The loop stops at the first row whose kind is not ARRAY_RANGE,
                            // leaving that row current and its kind in type for the tests below.
                            // At end of file neither test matches and nothing is added.
                            while (NextLine(namesFile, progress))
                            {
                                type = int.Parse(namesFile[kindCol]);
                                if (type != LCOOS_VAREXP_ARRAY_RANGE)
                                    break;

                                string arrayRng = namesFile[typeCol];
                                actualDataType.Append(arrayRng);
                                
                                // The start is the text between the first character and the first
                                // dot; the end is the text after the last dot without the final
                                // character. For example, [1..3] gives 1 and 3.
                                int k = arrayRng.IndexOf('.');
                                int start = int.Parse(arrayRng.Substring(1, k - 1));
                                k = arrayRng.LastIndexOf('.');
                                int end = int.Parse(arrayRng.Substring(k + 1, arrayRng.Length - k - 2));

                                if (arrIndices.Count == 0)
                                {
                                    for (int i = start; i <= end; i++)
                                        arrIndices.Add("[" + i.ToString() + "]");
                                }
                                else
                                {
                                    List<string> oldIndices = arrIndices;
                                    arrIndices = new List<string>(oldIndices.Count * (end - start + 1));
                                    foreach (string index in oldIndices)
                                        for (int i = start; i <= end; i++)
                                            arrIndices.Add(index + "[" + i.ToString() + "]");
                                }
                            }

                            // The element row supplies the element type, position data and byte
                            // size. nextLine stays true, so that row is consumed as part of the
                            // array.
                            if (type == LCOOS_VAREXP_ELEM_TYPE)
                            {
                                datatype = namesFile[typeCol];
                                int typeNr = int.Parse(namesFile[typeNrCol]);
                                int epNr = int.Parse(namesFile[epNrCol]);
                                int offset = int.Parse(namesFile[offsetCol]);
                                int byteSize = int.Parse(namesFile[sizeCol]);

                                actualDataType.Append(" OF ");
                                actualDataType.Append(datatype);

                                curBlock.Variables.Add(new CXPAdvArrayVar(curBlock, name, actualDataType.ToString(), typeNr, epNr, offset, comment, byteSize));
                                nextLine = true;
                            }
                            else if (type == LCOOS_VAREXP_STRUCT_TYPE)
                            {
                                // An array of structures becomes a block whose members are parsed
                                // relative to the struct row's level. The row that ends that block
                                // is reprocessed here.
                                int imageIndex = GetBlockImageIndex(type);
                                if (imageIndex >= 0)
                                {
                                    int curLvl = int.Parse(namesFile[levelCol]);
                                    int byteSize = int.Parse(namesFile[sizeCol]);

                                    actualDataType.Append(" OF STRUCT");
                                    CXPAdvArrayBlock newBlock = new CXPAdvArrayBlock(curBlock, name, imageIndex, actualDataType.ToString(), byteSize);
                                    curBlock.Blocks.Add(newBlock);

                                    bool endOfFile = ParseBlock(namesFile, newBlock, curLvl, progress);
                                    nextLine = false;

                                    if (endOfFile)
                                        return true;
                                }
                            }
                        }
                        break;
                    // DIRECT rows add nothing, but any deeper rows after one are still read into
                    // curBlock by this loop.
                    case LCOOS_VAREXP_DIRECT_TYPE:
                        break;
                    default:
                        {
                            // Nested blocks are parsed relative to this row's level. After the
                            // recursion returns false, the row that ended the nested block is
                            // examined again in this loop.
                            int imageIndex = GetBlockImageIndex(type);
                            if (imageIndex >= 0)
                            {
                                CXPAdvBlock newBlock = new CXPAdvBlock(curBlock, name, imageIndex);
                                curBlock.Blocks.Add(newBlock);

                                if (ParseBlock(namesFile, newBlock, level, progress))
                                    return true;

                                nextLine = false;
                            }
                        }
                        break;
                }   
            }
            return false;
        }

        /// <summary>
        /// Removes, depth first, every block left with no variables and no sub-blocks once its own
        /// sub-blocks are pruned, so a chain of empty blocks disappears entirely. Iterating
        /// backwards keeps RemoveAt from shifting entries not yet visited.
        /// </summary>
        void RemoveEmptyBlocks(List<CXPAdvBlock> blocks)
        {
            if (blocks.Count == 0)
                return;

            for (int i = blocks.Count - 1; i >= 0; i--)
            {
                CXPAdvBlock block = blocks[i];
                RemoveEmptyBlocks(block.Blocks);
                if (block.Blocks.Count == 0 && block.Variables.Count == 0)
                    blocks.RemoveAt(i);
            }
        }

        /// <summary>
        /// Sorts each top-level block's contents recursively; the top-level list itself keeps file
        /// order.
        /// </summary>
        void Sort(CXPAdvResource res)
        {
            foreach (CXPAdvBlock block in res.Blocks)
            {
                Sort(block);
            }
        }

        void Sort(CXPAdvBlock block)
        {
            block.Variables.Sort(naturalComparer);
            if (block.Blocks.Count > 0)
            {
                block.Blocks.Sort(naturalComparer);
                foreach (CXPAdvBlock b in block.Blocks)
                    Sort(b);
            }
        }

        /// <summary>
        /// Writes the block line with one tab per depth, then its variables one tab deeper, then
        /// its child blocks at level + 1. The counts in the block line give how many variable lines
        /// and child blocks follow it.
        /// </summary>
        void WriteBlock(CXPAdvBlock block, StreamWriter writer, int level)
        {
            string indent = new string('\t', level);
            // A positive Dimension selects the array-block form, which adds two columns: data type
            // and element size.
            if (block.Dimension > 0)
            {
                CXPAdvArrayBlock arrayBlock = block as CXPAdvArrayBlock;
                writer.WriteLine("{0}{1}\t{2}\t{3}\t{4}\t{5}\t{6}",
                    indent, block.Name,
                    block.ImageIndex, block.Variables.Count, block.Blocks.Count,
                    arrayBlock.DataType, arrayBlock.ElementSize
                    );
            }
            else
            {
                writer.WriteLine("{0}{1}\t{2}\t{3}\t{4}",
                    indent, block.Name,
                    block.ImageIndex, block.Variables.Count, block.Blocks.Count
                    );
            }

            foreach (CXPAdvVar v in block.Variables)
            {
                // Array variables get the element size as a final column after the description.
                if (v.Dimension > 0)
                {
                    CXPAdvArrayVar arrayVar = v as CXPAdvArrayVar;
                    writer.WriteLine("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}",
                        indent, v.Name, v.Datatype, v.TypeNr, v.EpNr, v.Offset, v.Description, arrayVar.ElementSize);
                }
                else
                {
                    writer.WriteLine("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}",
                        indent, v.Name, v.Datatype, v.TypeNr, v.EpNr, v.Offset, v.Description);
                }
            }
            foreach (CXPAdvBlock childBlock in block.Blocks)
            {
                WriteBlock(childBlock, writer, level + 1);
            }
        }

        /// <summary>
        /// IsRfmBoard matches board types against this list exactly, including case.
        /// </summary>
        static string[] SupportedRfm = new string[] { "VMICPCI-5565", "VMIPMC-5565", "VMIPCI-5565", "VMIPMC5579", "VMIPCI-5579" };
        public static bool IsRfmBoard(string boardType)
        {
            for (int i = 0; i < SupportedRfm.Length; i++)
                if (SupportedRfm[i] == boardType) return true;

            return false;
        }

        /// <summary>
        /// Builds one RFM block per global variable whose shared-memory name is in the
        /// configuration's list, placing its variables at consecutive byte offsets, then sorts the
        /// blocks and writes them to destFile. It returns without writing if aborted. rfm.Parent
        /// must be a CXPAdvConfig, or the cast throws.
        /// </summary>
        public void CreateRfmAddressbook(CXPAdvRfmVars rfm, string destFile, 
            CMBRTCom mbrt, CDBVariablesList dbVarList, IXPAdvProgressReporter progress, string projectPath)
        {
            if (File.Exists(destFile))
                File.Delete(destFile);

            CXPAdvConfig config = (CXPAdvConfig)rfm.Parent;
            progress.StartPhase(qualelia.Client.XPactAdb.Properties.Resources.LoadShmBlocks, 5);
            CQuery shmQuery = mbrt.GetCfgShmList(config.Id, config.Name);
            Dictionary<string, int> shmList = new Dictionary<string,int>();
            // Only rows whose column 4 is 2 are kept, mapping the name in column 3 to the number
            // in column 1. For a repeated name the first row wins.
            while (shmQuery.Next())
            {
                if (shmQuery.GetInt(4) == 2)
                {
                    string name = shmQuery.GetStr(3);
                    if (!shmList.ContainsKey(name))
                        shmList.Add(name, shmQuery.GetInt(1));
                }              
            }

            if (bAbort)
                return;
            // The phase weights 5 and 95 split the overall progress between the two query stages.
            progress.StartPhase(qualelia.Client.XPactAdb.Properties.Resources.LoadGVars, 95);
            CQuery gvList = mbrt.GetGVList(config.Id, config.Name);
            while (gvList.Next())
            {
                // Every fifth row reports the share of rows read, e.g. row 10 of 40 reports 25.
                if (gvList.CurrentRow % 5 == 0)
                    progress.UpdateProgress((int)(100.0 * gvList.CurrentRow / gvList.Count));

                if (bAbort)
                    return;
                // Global variables with no shared-memory name, or with one not found in shmList,
                // get no block.
                string shmName = gvList.GetStr(2);
                if (shmName.Length == 0)
                    continue;

                int offset;
                if (!shmList.TryGetValue(shmName, out offset))
                    continue;

                int id = gvList.GetInt(0);
                CQuery gvInstQuery = mbrt.GetGVInstList(id);
                // Only the first instance row is used, both for the block name and for the
                // variable query.
                if (gvInstQuery.Next())
                {
                    string instName = gvInstQuery.GetStr(0);
                    CXPAdvRfmBlock block = new CXPAdvRfmBlock(rfm, instName);
                    rfm.Blocks.Add(block);
                    // The block's first variable starts at 2112 plus 4096 per unit of the
                    // looked-up number, e.g. 3 gives 2112 + 12288 = 14400.
                    int byteOffset = 2112 + offset * 4096;

                    CQuery dtVarQuery = mbrt.GetDTVarList(gvInstQuery.GetStr(4), instName);
                    while (dtVarQuery.Next())
                    {
                        string varName = dtVarQuery.GetStr(1);
                        string datatype = dtVarQuery.GetStr(5);
                        string[] desc = dbVarList.GetUnitAndDescription(varName);
                        // The size comes from the known data types. Otherwise it is taken from
                        // element 3 of mbrt.GetDataType when that array has more than three
                        // entries, and it defaults to 4 bytes.
                        CXPactDataType type = CXPactDataType.GetDatatype(datatype);
                        if (type == null)
                        {
                            Array offsetsizeids = mbrt.GetDataType(datatype);
                            if (offsetsizeids.Length > 3)
                                type = new CXPactDataType(datatype, (int)offsetsizeids.GetValue(3));
                            else
                                type = new CXPactDataType(datatype, 4);
                        }
                        // Empty dimensions mean a scalar that takes one slot. Otherwise each
                        // element gets its own variable named with its index.
                        string dims = dtVarQuery.GetStr(4);
                        if (dims.Length == 0)
                        {
                            block.Variables.Add(new CXPAdvRfmVar(block, varName, datatype, desc[0], desc[1], desc[2], byteOffset));
                            byteOffset += type.Size;
                        }
                        else
                        {
                            int start, end;
                            // For example, dimension text [2..4] gives start 2 and end 4,
                            // producing name[2] to name[4] at byteOffset, +size and +2*size. Text
                            // without dots leaves start and end at 0 and yields one element,
                            // name[0].
                            int c = dims.IndexOf('.');
                            int d = dims.LastIndexOf('.');
                            start = 0;
                            end = 0;
                            if (c > 1)
                                start = Int32.Parse(dims.Substring(1, c - 1));
                            if (d > 0 && d < dims.Length)
                                end = Int32.Parse(dims.Substring(d + 1, dims.Length - 2 - d));

                            for (int i = start; i <= end; i++)
                            {
                                block.Variables.Add(new CXPAdvRfmVar(block, string.Format("{0}[{1}]", varName, i.ToString()), datatype, desc[0], desc[1], desc[2], byteOffset));
                                byteOffset += type.Size;
                            }
                        }
                    }
                }
            }

            // Offsets were already fixed in query order, so sorting changes only the order in
            // which blocks and variables are written.
            Sort(rfm);

            string outputDir = Path.GetDirectoryName(destFile);
            if (!Directory.Exists(outputDir))
                Directory.CreateDirectory(outputDir);
            using (StreamWriter output = new StreamWriter(destFile, false, System.Text.Encoding.GetEncoding(1252)))
            {
                // Same header layout as the names-file addressbook, except that Project and
                // Configuration lines replace the Source and Resource lines.
                output.WriteLine("Author:\t" + "X-Pact advanced addressbook builder v" + GetType().Assembly.GetName().Version.ToString(3));
                output.WriteLine("Created:\t" + rfm.LastModifiedTime.ToString());
                output.WriteLine("Project:\t" + projectPath);
                output.WriteLine("Configuration:\t" + config.Name);
                output.WriteLine("NrBlocks:\t" + rfm.Blocks.Count.ToString());
                output.WriteLine();

                foreach (CXPAdvRfmBlock block in rfm.Blocks)
                    WriteBlock(block, output);
            }
        }

        /// <summary>
        /// Writes the block name and its variable count, then one tab-indented line per variable.
        /// Description2 comes last, after the offset.
        /// </summary>
        void WriteBlock(CXPAdvRfmBlock block, StreamWriter writer)
        {
            writer.WriteLine("{0}\t{1}", block.Name, block.Variables.Count);
            foreach (CXPAdvRfmVar v in block.Variables)
            {
                writer.WriteLine("\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}",
                    v.Name, v.Datatype, v.Unit, v.Description, v.RfmOffset, v.Description2);
            }
        }

        /// <summary>
        /// List.Sort is called without a comparer, so both orders come from the block and variable
        /// types' own comparison.
        /// </summary>
        void Sort(CXPAdvRfmVars vars)
        {
            vars.Blocks.Sort();
            foreach (CXPAdvRfmBlock block in vars.Blocks)
                block.Variables.Sort();
        }

    }

    /// <summary>
    /// Maps each variable name to a three-element array of unit, description and extra-language
    /// description, in the order CreateRfmAddressbook passes them on.
    /// </summary>
    class CDBVariablesList : Dictionary<string, string[]>
    {
        /// <summary>
        /// One shared array is returned for every unknown name, so each miss yields the same
        /// instance.
        /// </summary>
        string[] empty = new string[] { "", "", "" };

        public CDBVariablesList(CMBRTCom mbrt, string extraLanguage)
        {
            Dictionary<int, string> languageList = null;
            // Extra-language texts are used only when a language is given and its list is not
            // empty; otherwise the third entry stays empty.
            if (!string.IsNullOrEmpty(extraLanguage))
            {
                languageList = mbrt.GetDescriptionList(extraLanguage);
                if (languageList.Count == 0)
                    languageList = null;
            }
            CQuery query = mbrt.GetVariableList();
            while (query.Next())
            {
                string name = query.GetStr(0);
                string unit = query.GetStr(3);
                // Column 14 holds the description, which is trimmed. Column 17 holds the id looked
                // up in the language list.
                string desc = query.GetStr(14).Trim();
                string desc2 = "";
                if (languageList != null)
                {
                    int id = query.GetInt(17);
                    if (!languageList.TryGetValue(id, out desc2))
                        desc2 = "";
                }

                // Dictionary.Add throws on a repeated variable name, so the query must return each
                // name once.
                Add(name, new string[] { unit, desc, desc2 });
            }
        }

        /// <summary>
        /// Returns the stored entry, or the shared empty array for an unknown name. Entries built
        /// by the constructor and the empty array both have three elements.
        /// </summary>
        public string[] GetUnitAndDescription(string varName)
        {
            string[] tmp;
            if (TryGetValue(varName, out tmp))
                return tmp;

            return empty;
        }
    }
}
