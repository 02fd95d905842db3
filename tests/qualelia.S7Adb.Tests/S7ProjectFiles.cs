/*
 * Builds on-disk inputs for the addressbook tests: dBase III tables written byte by byte, a STEP 7
 * project folder made of such tables plus an SCL source, a station hardware configuration and a
 * TIA XML export. Each maker writes below a folder the caller chooses and returns the path that
 * the tests pass to S7AddressbookGenerator.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace qualelia.S7Adb.Tests
{
    /// <summary>Makes a small STEP 7 project folder, a hardware configuration and a TIA XML export.</summary>
    static class S7ProjectFiles
    {
        /// <summary>Writes a dBase III table; fields are "NAME:C:length" or "NAME:N:length".</summary>
        public static void WriteDbf(string path, string[] fields, params string[][] records)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Each record starts with a one-byte deletion flag, so the length is 1 plus the field
            // widths. For the object table that is 1 + 8 + 4 + 24 = 37.
            int recordLength = 1;
            foreach (string f in fields)
                recordLength += int.Parse(f.Split(':')[2]);
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                w.Write((byte)3); w.Write((byte)124); w.Write((byte)1); w.Write((byte)1);
                // After the four leading bytes come the 32-bit record count, the header length and
                // the record length. Twenty zero bytes then fill out the 32-byte header.
                w.Write(records.Length);
                // The header length counts the 32-byte header, one 32-byte descriptor per field
                // and the 0x0D terminator: 32 + 3 × 32 + 1 = 129 for three fields.
                w.Write((ushort)(32 + 32 * fields.Length + 1));
                w.Write((ushort)recordLength);
                w.Write(new byte[20]);
                foreach (string f in fields)
                {
                    string[] p = f.Split(':');
                    // Each descriptor holds the name from offset 0, the type letter at offset 11
                    // and the width at offset 16; all other bytes stay zero.
                    byte[] desc = new byte[32];
                    Encoding.ASCII.GetBytes(p[0]).CopyTo(desc, 0);
                    desc[11] = (byte)p[1][0];
                    desc[16] = byte.Parse(p[2]);
                    w.Write(desc);
                }
                w.Write((byte)0x0D);
                foreach (string[] r in records)
                {
                    // A space in the flag byte marks the record as not deleted.
                    w.Write((byte)' ');
                    for (int i = 0; i < fields.Length; i++)
                    {
                        string[] p = fields[i].Split(':');
                        int len = int.Parse(p[2]);
                        // Numbers are right-aligned and text left-aligned in the fixed width.
                        // Padding makes every value at least len long, and Substring cuts anything
                        // longer.
                        string v = p[1] == "N" ? r[i].PadLeft(len) : r[i].PadRight(len);
                        // Values are written in code page 1252, one byte per character, so each
                        // field takes exactly its declared width.
                        w.Write(Encoding.GetEncoding(1252).GetBytes(v.Substring(0, len)));
                    }
                }
                // The 0x1A byte ends the file after the last record.
                w.Write((byte)0x1A);
            }
        }

        /// <summary>Project P1: station Station1 (1) - CPU315 (2) - S7 Program (3); returns the .s7p path.</summary>
        public static string MakeStep7Project(string dir)
        {
            Directory.CreateDirectory(dir);
            string s7p = Path.Combine(dir, "P1.s7p");
            File.WriteAllText(s7p, "P1");
            // Objects 1 to 3 are the station, the CPU and the program. The link table chains 1 to
            // 2 and 2 to 3, which gives the path P1\Station1\CPU315\S7 Program and the id 3 that
            // the tests expect.
            WriteDbf(Path.Combine(dir, "hOmSave7", "HOBJECT1.DBF"), new[] { "ID:N:8", "OBJTYP:N:4", "NAME:C:24" },
                new[] { "1", "1", "Station1" }, new[] { "2", "2", "CPU315" }, new[] { "3", "3", "S7 Program" });
            WriteDbf(Path.Combine(dir, "s7links.dbf"), new[] { "SOI:N:8", "TOI:N:8", "RID:N:4" },
                new[] { "1", "2", "1" }, new[] { "2", "3", "2" });
            // The symbol table sits in a folder named after the program id 3.
            WriteDbf(Path.Combine(dir, "YDBs", "3", "SYMLIST.DBF"), new[] { "_SKZ:C:24", "_OPHIST:C:12", "_DATATYP:C:10", "_COMMENT:C:40" },
                new[] { "Start", "I 0.0", "BOOL", "start button" },
                new[] { "Motor", "Q 4.0", "BOOL", "motor on" },
                new[] { "Speed", "MW 10", "INT", "" });
            string scl = Path.Combine(dir, "s7asrcom", "3");
            // This source folder's link table points at object 3, the program.
            WriteDbf(Path.Combine(scl, "s7links.dbf"), new[] { "TOI:N:8", "RID:N:4" }, new[] { "3", "99" });
            File.WriteAllText(Path.Combine(scl, "db10.scl"),
                "DATA_BLOCK DB10\nSTRUCT\n  Ready : BOOL;\n  Count : INT;\n  Level : REAL;\nEND_STRUCT\nBEGIN\nEND_DATA_BLOCK\n");
            return s7p;
        }

        public static string MakeHwConfig(string dir)
        {
            string cfg = Path.Combine(dir, "Station1.cfg");
            // The tests expect the slot-4 module as 16 inputs from address 0, with I 1.7 as the
            // last one.
            File.WriteAllText(cfg,
                "DPSUBSYSTEM 1, \"DP master system (1)\"\n" +
                "DPSUBSYSTEM 1, DPADDRESS 3, \"6ES7 153-1AA03-0XB0\", \"IM 153-1\"\n" +
                "BEGIN\nEND\n" +
                "DPSUBSYSTEM 1, DPADDRESS 3, SLOT 4, \"6ES7 321-1BH02-0AA0\", \"DI16xDC24V\"\n" +
                "BEGIN\n  LOCAL_IN_ADDRESSES\n    ADDRESS  0, 0, 2, 0, 0, 0\n  SYMBOL  I , 0, \"Start\", \"\"\nEND\n");
            return cfg;
        }

        public static string MakeTiaExport(string dir)
        {
            Directory.CreateDirectory(dir);
            string xml = Path.Combine(dir, "Tia1.ap15.xml");
            // PLC_1 has a tag with a comment in language 1033, a non-optimized DB with offsets and
            // an optimized DB without offsets. PLC_2 is empty but is still listed as a program.
            File.WriteAllText(xml,
                "<TiaExport>\n" +
                " <Device Name=\"PLC_1\">\n" +
                "  <TagTable Name=\"Default tag table\"><Tag Name=\"Start\" DataType=\"Bool\" Address=\"%I0.0\"><Comment Lang=\"1033\">start</Comment></Tag></TagTable>\n" +
                "  <Block Name=\"Data\" Number=\"1\" Type=\"GlobalDB\" Optimized=\"false\"><Interface>\n" +
                "   <Member Name=\"Count\" DataType=\"Int\" Offset=\"2\"/><Member Name=\"On\" DataType=\"Bool\" Offset=\"0.1\"/>\n" +
                "  </Interface></Block>\n" +
                "  <Block Name=\"Opt\" Type=\"GlobalDB\" Optimized=\"true\"><Interface><Member Name=\"Level\" DataType=\"Real\"/></Interface></Block>\n" +
                " </Device>\n" +
                " <Device Name=\"PLC_2\"/>\n" +
                "</TiaExport>\n");
            return xml;
        }
    }

    /// <summary>
    /// Records every status and error message, and keeps only the most recent progress value.
    /// </summary>
    class Reporter : IS7AdbProgressReporter
    {
        public readonly List<string> Status = new List<string>(), Errors = new List<string>();
        public int Progress;
        public void ReportStatus(string status, int progress) { Status.Add(status); Progress = progress; }
        public void ReportProgress(int progress) { Progress = progress; }
        public void ReportError(string msg) { Errors.Add(msg); }
    }
}
