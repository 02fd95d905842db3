/*
 * Reads a TIA project's XML export with XPath and turns one Device's tag tables and data blocks
 * into address book blocks. Load uses a cached copy when GetCachedAglFile returns one. Otherwise
 * it parses the export and copies it into the cache with the source's write time. GetBlocks works
 * on the document that Load set. It resets its per-call state (Blocks, Tags, collected comment
 * languages and progress range), fills S7TiaDataBlock and S7TiaVar objects, and then converts them
 * to CDPBlock signals while reporting progress and checking both abort flags.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.XPath;

namespace qualelia.S7Adb
{
    /// <summary>
    /// A TIA project as its XML export: Device nodes (Name) holding TagTable/Tag nodes (Name, DataType,
    /// Address) and Block nodes (Name, Number, Type GlobalDB/InstanceDB, Optimized) with
    /// Interface/Member nodes (Name, DataType, Offset "byte.bit"); Block, Tag and Member carry Comment nodes
    /// (Lang = LCID). The export is kept in the AGL cache with the project's time stamp.
    /// </summary>
    internal partial class S7TiaProject
    {
        /// <summary>
        /// Load sets this document, and GetBlocks reads it.
        /// </summary>
        XPathDocument document;

        /// <summary>
        /// Static and independent of Load: it parses the file again and returns one program per
        /// Device, named by its Name attribute, in document order.
        /// </summary>
        public static S7Program[] GetPrograms(string tiaProject)
        {
            XPathNavigator nav = new XPathDocument(tiaProject).CreateNavigator();
            List<S7Program> programs = new List<S7Program>();
            foreach (XPathNavigator device in nav.Select("//Device"))
                programs.Add(new S7Program(tiaProject, device.GetAttribute("Name", "")));
            return programs.ToArray();
        }

        public void Load(string tiaProjectFile)
        {
            projPath = tiaProjectFile;
            aglinkFile = GetCachedAglFile(tiaProjectFile);
            bLoadFromFile = aglinkFile != null;
            if (bLoadFromFile)
            {
                document = new XPathDocument(aglinkFile);
                return;
            }
            document = new XPathDocument(tiaProjectFile);
            try
            {
                // A caching failure is only logged. The parsed export is still used, and
                // aglinkFile stays null.
                Directory.CreateDirectory(aglCachePath);
                string cached = Path.Combine(aglCachePath, Path.GetFileNameWithoutExtension(tiaProjectFile) + ".agl");
                File.Copy(tiaProjectFile, cached, true);
                // The copy takes the source's write time instead of the time it was copied.
                File.SetLastWriteTimeUtc(cached, File.GetLastWriteTimeUtc(tiaProjectFile));
                aglinkFile = cached;
            }
            catch (Exception ex)
            {
                NativeMethods.WriteErrorMessage(string.Format("Failed to cache {0} in {1}: {2}", tiaProjectFile, aglCachePath, ex.Message));
            }
        }

        /// <summary>The blocks of a CPU: its tag tables, then its data blocks, sorted by name; null when aborted.
        /// Progress runs from offset over multiplier * 100.</summary>
        public List<CDPBlock> GetBlocks(string cpuName, int offset, float multiplier)
        {
            progressOffset = offset;
            progressMultiplier = multiplier;
            bAbort = false;
            Blocks = new List<S7TiaDataBlock>();
            Tags = new List<S7TiaDataBlock>();
            commentLangIds = new HashSet<int>();

            XPathNavigator device = null;
            // If several devices match, the last one is used. The second comparison ignores double
            // quotes, so a device name written in quotes still matches the bare CPU name.
            foreach (XPathNavigator d in document.CreateNavigator().Select("//Device"))
                if (d.GetAttribute("Name", "") == cpuName || d.GetAttribute("Name", "").Replace("\"", "") == cpuName)
                    device = d;
            if (device == null)
                throw new ArgumentException(string.Format("CPU {0} not found in {1}", cpuName, projPath));

            foreach (XPathNavigator table in device.Select("TagTable"))
            {
                S7TiaDataBlock block = new S7TiaDataBlock(table.GetAttribute("Name", ""));
                block.DbNr = -3;
                foreach (XPathNavigator tag in table.Select("Tag"))
                {
                    S7TiaVar v = new S7TiaVar(tag.GetAttribute("Name", ""));
                    v.Type = tag.GetAttribute("DataType", "");
                    // All leading % signs are removed, so %I0.0 becomes I0.0.
                    v.Operand = tag.GetAttribute("Address", "").TrimStart('%');
                    v.Comments = ReadComments(tag);
                    block.Vars.Add(v);
                }
                Tags.Add(block);
            }

            foreach (XPathNavigator db in device.Select("Block"))
            {
                S7TiaDataBlock block = new S7TiaDataBlock(db.GetAttribute("Name", ""));
                int nr;
                // Only non-optimized blocks with a numeric Number attribute get a DbNr.
                if (db.GetAttribute("Optimized", "") != "true" && int.TryParse(db.GetAttribute("Number", ""), out nr))
                    block.DbNr = nr;
                block.DbType = db.GetAttribute("Type", "") == "InstanceDB" ? 1 : 0;
                block.Comments = ReadComments(db);
                foreach (XPathNavigator member in db.Select("Interface/Member"))
                {
                    S7TiaVar v = new S7TiaVar(member.GetAttribute("Name", ""));
                    v.Type = member.GetAttribute("DataType", "");
                    v.Comments = ReadComments(member);
                    // Members of optimized blocks get a symbolic operand such as "Data".Speed.
                    // Other members get an absolute operand built from their Offset. A member
                    // whose Offset cannot be parsed is reported and left out.
                    v.Operand = block.IsOptimized ? "\"" + block.Name + "\"." + v.Name : AbsoluteOperand(block.DbNr, v.Type, member.GetAttribute("Offset", ""));
                    if (v.Operand == null)
                    {
                        ReportError(string.Format("No offset of {0}.{1}", block.Name, v.Name), int.MaxValue);
                        continue;
                    }
                    block.Vars.Add(v);
                }
                Blocks.Add(block);
            }
            // The data blocks are sorted with S7TiaDataBlock's own ordering. The tag tables stay
            // in document order and come first in the result.
            Blocks.Sort();

            List<CDPBlock> result = new List<CDPBlock>();
            // Progress counts tag tables and blocks together. With 4 items it reaches 25 after the
            // first. Math.Max prevents a division by zero for a device with no items.
            int total = Tags.Count + Blocks.Count, done = 0;
            foreach (S7TiaDataBlock block in Tags.Concat(Blocks))
            {
                if (bAbort || NativeMethods.AbortRequested)
                    return null;
                // Tag table names are kept unchanged, while block names lose their quotes. The
                // second value is "Tags", empty for optimized blocks, or DB followed by the block
                // number.
                CDPBlock adbBlock = new CDPBlock(block.IsTags ? block.Name : block.Name.Replace("\"", ""), block.IsTags ? "Tags" : block.IsOptimized ? "" : "DB" + block.DbNr);
                foreach (S7TiaVar v in block.Vars)
                {
                    // A tag counts as an input only when its operand starts with I. Every data
                    // block member counts as an input.
                    bool input = v.Operand.StartsWith("I", StringComparison.OrdinalIgnoreCase) || !block.IsTags;
                    adbBlock.Signals.Add(S7AddressbookGenerator.MakeSignal(v.Name, GetCommentString(v.Comments), v.Operand,
                        NativeMethods.GetTypeNr(v.Type), input, 0));
                }
                result.Add(adbBlock);
                ReportProgress(100 * ++done / Math.Max(total, 1));
            }
            return result;
        }

        /// <summary>
        /// Collects each Comment whose Lang attribute is numeric as an LCID and text pair, and adds
        /// the LCID to commentLangIds. Comments without a numeric Lang are dropped.
        /// </summary>
        List<S7LocalizedComment> ReadComments(XPathNavigator node)
        {
            List<S7LocalizedComment> comments = new List<S7LocalizedComment>();
            foreach (XPathNavigator c in node.Select("Comment"))
            {
                int lcid;
                if (!int.TryParse(c.GetAttribute("Lang", ""), out lcid))
                    continue;
                commentLangIds.Add(lcid);
                comments.Add(new S7LocalizedComment(lcid, c.Value));
            }
            return comments;
        }

        /// <summary>The absolute operand of a member of a data block, e.g. DB1.DBW 2; null without an offset.</summary>
        static string AbsoluteOperand(int dbNr, string type, string offset)
        {
            // An offset of "2.3" gives byte 2, bit 3, and "4" gives byte 4, bit 0. An empty or
            // non-numeric part gives null.
            string[] parts = offset.Split('.');
            int byteNr, bitNr = 0;
            if (!int.TryParse(parts[0], out byteNr) || (parts.Length > 1 && !int.TryParse(parts[1], out bitNr)))
                return null;
            // The widths follow the same type-number grouping as ReadSclDataBlocks. For example,
            // type number 3 at offset 2 in DB1 gives DB1.DBW 2.
            switch (NativeMethods.GetTypeNr(type))
            {
                case 0: return string.Format(CultureInfo.InvariantCulture, "DB{0}.DBX {1}.{2}", dbNr, byteNr, bitNr);
                case 1: case 2: return string.Format(CultureInfo.InvariantCulture, "DB{0}.DBB {1}", dbNr, byteNr);
                case 3: case 4: case 8: case 10: return string.Format(CultureInfo.InvariantCulture, "DB{0}.DBW {1}", dbNr, byteNr);
                default: return string.Format(CultureInfo.InvariantCulture, "DB{0}.DBD {1}", dbNr, byteNr);
            }
        }
    }
}
