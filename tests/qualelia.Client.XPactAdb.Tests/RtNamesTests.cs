/*
 * Checks the name-table reader on small CSV files written to the temp folder: how it finds the
 * header, looks up columns and splits a data line into segments. The constructor reads up to and
 * including the header, so the first NextNonEmptyLine call lands on the first data row.
 */
using System;
using System.IO;
using Xunit;

namespace qualelia.Client.XPactAdb.Tests
{
    public class RtNamesTests
    {
        static string Write(string text)
        {
            string file = Path.Combine(Path.GetTempPath(), "xpadv-names-" + Guid.NewGuid().ToString("N") + ".csv");
            File.WriteAllText(file, text);
            return file;
        }

        [Fact]
        public void HeaderIsTheSecondNonEmptyLineAndTheFirstDuplicateColumnWins()
        {
            // The header is the second non-empty line. " Name " is padded, and Name appears again
            // at index 2.
            string file = Write("\r\nRTNameSF\r\n\r\n Name , Level,Name,Type\r\n");
            using (XPAdvRtNames names = new XPAdvRtNames(file))
            {
                // The padding is trimmed, and the first of the duplicate columns is the one
                // returned.
                Assert.Equal(0, names.GetColumnIndex("Name", false));
                Assert.Equal(1, names.GetColumnIndex("Level", false));
                Assert.Equal(3, names.GetColumnIndex("Type", false));
                // With true, a missing column returns -1. With false, the call throws, as the next
                // line shows.
                Assert.Equal(-1, names.GetColumnIndex("Longname", true));
                Exception e = Assert.Throws<Exception>(() => names.GetColumnIndex("Size", false));
                Assert.Equal("Column 'Size' does not exist in file '" + file + "'", e.Message);
                Assert.Equal(4, names.LineNr);
            }
            File.Delete(file);
        }

        [Fact]
        public void QuotedTextKeepsSeparatorsAndTrailingSeparatorGivesEmptySegment()
        {
            string file = Write("x\r\nA,B,C\r\n\"1\", \"a, b\" ,\\\"q,\r\n");
            using (XPAdvRtNames names = new XPAdvRtNames(file))
            {
                Assert.True(names.NextNonEmptyLine());
                Assert.Equal(4, names.NrSegments);
                Assert.Equal("1", names[0]);
                Assert.Equal("a, b", names[1]);
                // The backslash escapes nothing. A quote that does not open the segment stays in
                // the text.
                Assert.Equal("\\\"q", names[2]);
                Assert.Equal("", names[3]);
                Assert.False(names.NextNonEmptyLine());
                // At the end of the file the segment count drops back to 0.
                Assert.Equal(0, names.NrSegments);
                Assert.True(names.IsEof());
            }
            File.Delete(file);
        }
    }
}
