/*
 * Pairs an InspectraEnvelope with the number of the module it belongs to, and converts it to and
 * from a tab-separated text file. CreateEnvelopeFile writes a header of column titles, then
 * metadata lines that each start with a keyword, then one row per band. ParseEnvelopeFile reads
 * that layout back: it clears the envelope's bands, fills metadata by keyword, and builds a band
 * from each row whose cell count matches the header. ParseEnvelopReport records which value
 * columns the header named. CompareTo orders holders by module number, then by condition number
 * and name.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace cytaRio.Shared.Inspectra
{
    public class InspectraEnvelopeHolder : IComparable<InspectraEnvelopeHolder>
    {
        /// <summary>
        /// The parameterless constructor leaves this null, while most other members read it, so it
        /// has to be assigned before they are called.
        /// </summary>
        public InspectraEnvelope Envelope;

        /// <summary>
        /// -1 marks no module; the parser also turns negative values from a file into -1.
        /// </summary>
        public int ModuleNr = -1;

        public InspectraEnvelopeHolder(int moduleNr, EnvelopeSource envelopeSource)
        {
            ModuleNr = moduleNr;
            Envelope = new InspectraEnvelope(envelopeSource);
        }

        public InspectraEnvelopeHolder()
        { }

        public InspectraEnvelopeHolder Clone()
        {
            // The constructor creates a fresh envelope from the source, and the initializer then
            // replaces it with Envelope.Clone(), so the copy carries a clone rather than this
            // holder's envelope reference.
            return new InspectraEnvelopeHolder(ModuleNr, Envelope.Source) { ModuleNr = this.ModuleNr, Envelope = Envelope.Clone() };
        }

        public override string ToString()
        {
            // The condition number in parentheses, followed by the name when one is set: condition
            // 3 named Pump gives "(3) Pump", and with no name just "(3)".
            string res = "(" + Envelope.ConditionNumber + ")";
            if (!string.IsNullOrEmpty(Envelope.Name))
            {
                res = res + " " + Envelope.Name;
            }
            return res;
        }

        /// <summary>
        /// Holders match when their module numbers are equal and their envelopes are equal by the
        /// envelope's own EqualsNotOverride.
        /// </summary>
        public bool EqualsNotOverride(InspectraEnvelopeHolder other)
        {
            if (this.ModuleNr != other.ModuleNr)
            {
                return false;
            }
            return Envelope.EqualsNotOverride(other.Envelope);
        }

        /// <summary>
        /// Reads a file in the layout CreateEnvelopeFile writes. The first line names the columns;
        /// each later line is metadata when it starts with a known keyword and a band row
        /// otherwise. The bands are cleared before the file is opened, so an unreadable or
        /// header-only file leaves the envelope with no bands. Metadata missing from the file keeps
        /// its earlier values.
        /// </summary>
        public ParseEnvelopReport ParseEnvelopeFile(string fileName)
        {
            ParseEnvelopReport report = new ParseEnvelopReport();

            Envelope.Values.Clear();
            using (var sr = new StreamReader(fileName))
            {
                string line = sr.ReadLine();
                // An empty file returns a report with every flag false.
                if (line == null)
                    return report;
                string[] columns = line.Split(new char[] { '\t' });
                // Fewer than three titles means no value column at all, so no bands are read; a
                // file written with all four Include flags false has only two titles and reads
                // back this way.
                if (columns.Length < 3)
                {
                    return report;
                }
                // The flags reflect the header titles only, not whether any row actually holds
                // values for those columns.
                report.AveragePresent = columns.Contains("average");
                report.LowerPresent = columns.Contains("lower");
                report.UpperPresent = columns.Contains("upper");
                report.StdPresent = columns.Contains("std");

                string curLine = null;
                bool bLastLineWasEmpty = false;
                while (!sr.EndOfStream)
                {
                    curLine = sr.ReadLine();
                    if (string.IsNullOrEmpty(curLine))
                    {
                        if (bLastLineWasEmpty)
                            break;
                    }
                    else if (curLine.StartsWith("moduleNr"))
                    {
                        // Keyword lines are matched by prefix in this order, so a band row whose
                        // first cell started with a keyword would be taken as metadata.
                        // int.TryParse yields 0 for text that does not parse, and any negative
                        // number is stored as -1.
                        string[] split = curLine.Split(new char[] { '\t' });
                        if (split.Length > 1)
                        {
                            int.TryParse(split[1], out ModuleNr);
                            if (ModuleNr < 0)
                                ModuleNr = -1;
                        }
                    }
                    else if (curLine.StartsWith("inputTimebase"))
                    {
                        string[] split = curLine.Split(new char[] { '\t' });
                        if (split.Length > 1)
                        {
                            double dTimebase;
                            int timebase = 0;
                            // Parsed with the invariant culture, scaled by 1e7 and truncated to an
                            // int, so 0.001 becomes 10000; a non-positive or unparsable value
                            // stores 0.
                            double.TryParse(split[1], NumberStyles.Float, CultureInfo.InvariantCulture, out dTimebase);
                            if (dTimebase > 0)
                                timebase = (int)(dTimebase * 1e7);
                            Envelope.GenerationInputTimebase = timebase;
                        }
                    }
                    else if (curLine.StartsWith("condition"))
                    {
                        // A non-integer condition is stored as -1; a keyword line without a tab
                        // leaves the previous condition in place.
                        string[] split = curLine.Split(new char[] { '\t' });
                        if (split.Length > 1)
                        {
                            int condition;
                            if (int.TryParse(split[1], out condition))
                                Envelope.ConditionNumber = condition;
                            else
                                Envelope.ConditionNumber = -1;
                        }
                    }
                    else if (curLine.StartsWith("name"))
                    {
                        // Only the cell after the first tab is kept, and a line with no tab sets
                        // an empty name; profileName and profileHash below follow the same rule.
                        string[] split = curLine.Split(new char[] { '\t' });
                        if (split.Length > 1)
                            Envelope.Name = split[1];
                        else
                            Envelope.Name = string.Empty;
                    }
                    else if (curLine.StartsWith("profileName"))
                    {
                        string[] split = curLine.Split(new char[] { '\t' });
                        if (split.Length > 1)
                            Envelope.ProfileName = split[1];
                        else
                            Envelope.ProfileName = string.Empty;
                    }
                    else if (curLine.StartsWith("profileHash"))
                    {
                        string[] split = curLine.Split(new char[] { '\t' });
                        if (split.Length > 1)
                            Envelope.ProfileHash = split[1];
                        else
                            Envelope.ProfileHash = string.Empty;
                    }
                    else if (curLine.StartsWith("nrSpectrumsLearned"))
                    {
                        // Counts that do not parse store 0; a keyword line without a tab keeps the
                        // previous value. nrSpectrumsToLearnGoal below works the same way.
                        string[] split = curLine.Split(new char[] { '\t' });
                        if (split.Length > 1)
                        {
                            int nrAvg;
                            if (int.TryParse(split[1], out nrAvg))
                                Envelope.NrAveragesLearned = nrAvg;
                            else
                                Envelope.NrAveragesLearned = 0;
                        }
                    }
                    else if (curLine.StartsWith("nrSpectrumsToLearnGoal"))
                    {
                        string[] split = curLine.Split(new char[] { '\t' });
                        if (split.Length > 1)
                        {
                            int nrAvgGoal;
                            if (int.TryParse(split[1], out nrAvgGoal))
                                Envelope.NrAveragesToLearnGoal = nrAvgGoal;
                            else
                                Envelope.NrAveragesToLearnGoal = 0;
                        }
                    }
                    else if (curLine.StartsWith("lastLearningTime"))
                    {
                        string[] split = curLine.Split(new char[] { '\t' });
                        if (split.Length > 1)
                            Envelope.LastLearningTime = split[1];
                        else
                            Envelope.LastLearningTime = "";
                    }
                    else if (curLine.StartsWith("rmsOverall"))
                    {
                        // Parsed with the invariant culture, matching how CreateEnvelopeFile
                        // writes it; text that does not parse stores 0.
                        string[] split = curLine.Split(new char[] { '\t' });
                        if (split.Length > 1)
                        {
                            double rmsOverall;
                            if (double.TryParse(split[1], NumberStyles.Float, CultureInfo.InvariantCulture, out rmsOverall))
                                Envelope.RMSOverall = rmsOverall;
                            else
                                Envelope.RMSOverall = 0;
                        }
                    }
                    else
                    {
                        // Any other line becomes a band only when it has exactly as many cells as
                        // the header has titles; shorter or longer lines are skipped without
                        // notice.
                        string[] split = curLine.Split(new char[] { '\t' });
                        if (columns.Length == split.Length)
                        {
                            // The band is added before its cells are read, so a row whose cells
                            // all fail to parse still adds a band whose values are zero.
                            EnvelopeBand band = new EnvelopeBand(Envelope.BeginEndBands);
                            Envelope.Values.Add(band);
                            double val;
                            for (int i = 0; i < split.Length; i++)
                            {
                                // Each cell is matched to its title by position, so the order of
                                // the columns in the file does not matter, only the title text.
                                string strTitle = columns[i];
                                string strValue = split[i];
                                if (strTitle == "centerFrequency")
                                {
                                    // Which position titles are used depends on the envelope's
                                    // BeginEndBands, not on the header: begin and end columns read
                                    // into a center/delta envelope are ignored, and the reverse as
                                    // well. Positions are kept as the raw strings.
                                    if (!Envelope.BeginEndBands)
                                        band.CenterOrBegin = strValue;
                                }
                                else if (strTitle == "deltaFrequency")
                                {
                                    if (!Envelope.BeginEndBands)
                                        band.DeltaOrEnd = strValue;
                                }
                                else if (strTitle == "begin")
                                {
                                    if (Envelope.BeginEndBands)
                                        band.CenterOrBegin = strValue;
                                }
                                else if (strTitle == "end")
                                {
                                    if (Envelope.BeginEndBands)
                                        band.DeltaOrEnd = strValue;
                                }
                                else if (strTitle == "average")
                                {
                                    // Parsed with the invariant culture; a cell that does not
                                    // parse stores 0, and lower, upper and std below behave the
                                    // same way.
                                    bool result = double.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out val);
                                    if (result)
                                        band.AverageValue = val;
                                    else
                                        band.AverageValue = 0;
                                }
                                else if (strTitle == "lower")
                                {
                                    bool result = double.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out val);
                                    if (result)
                                        band.LowerValue = val;
                                    else
                                        band.LowerValue = 0;
                                }
                                else if (strTitle == "upper")
                                {
                                    bool result = double.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out val);
                                    if (result)
                                        band.UpperValue = val;
                                    else
                                        band.UpperValue = 0;
                                }
                                else if (strTitle == "std")
                                {
                                    bool result = double.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out val);
                                    if (result)
                                        band.StdValue = val;
                                    else
                                        band.StdValue = 0;
                                }
                            }
                        }
                    }
                }
            }

            return report;
        }

        /// <summary>
        /// Filled from the header titles by ParseEnvelopeFile; each flag stays false when the file
        /// is empty or its header has fewer than three titles.
        /// </summary>
        public class ParseEnvelopReport
        {
            public bool LowerPresent = false;
            public bool UpperPresent = false;
            public bool AveragePresent = false;
            public bool StdPresent = false;
        }

        /// <summary>
        /// Writes all four value columns.
        /// </summary>
        public string CreateEnvelopeFile()
        {
            return CreateEnvelopeFile(true, true, true, true);
        }

        /// <summary>
        /// The header titles follow the band layout and are then written in the order average,
        /// lower, upper, std, which differs from the parameter order; ParseEnvelopeFile matches
        /// cells by title, so it reads either order.
        /// </summary>
        public string CreateEnvelopeFile(bool bIncludeLower, bool bIncludeAverage, bool bIncludeUpper, bool bIncludeStd)
        {
            StringBuilder sb = new StringBuilder();
            CultureInfo inv = CultureInfo.InvariantCulture;
            if (Envelope.BeginEndBands)
            {
                sb.Append(string.Format("{0}\t{1}", "begin", "end"));
            }
            else
            {
                sb.Append(string.Format("{0}\t{1}", "centerFrequency", "deltaFrequency"));
            }
            if (bIncludeAverage)
            {
                sb.Append("\taverage");
            }
            if (bIncludeLower)
            {
                sb.Append("\tlower");
            }
            if (bIncludeUpper)
            {
                sb.Append("\tupper");
            }
            if (bIncludeStd)
            {
                sb.Append("\tstd");
            }
            // The first AppendLine ends the header line, and the next two add empty lines before
            // the metadata block.
            sb.AppendLine();
            sb.AppendLine();
            sb.AppendLine();
            // Each metadata line is keyword, tab, value, the form ParseEnvelopeFile recognises by
            // prefix; double values are written with the invariant culture so they parse back with
            // it.
            sb.AppendLine("moduleNr" + "\t" + ModuleNr.ToString());
            // Dividing by 1e7 reverses the parser's scaling, so 10000 is written as 0.001.
            sb.AppendLine("inputTimebase" + "\t" + (Envelope.GenerationInputTimebase / 1e7).ToString(inv));
            // A tab inside the name, profile name or hash would cut the value short when it is
            // read back, because the parser keeps only the second cell.
            sb.AppendLine("name" + "\t" + Envelope.Name);
            sb.AppendLine("profileName" + "\t" + Envelope.ProfileName);
            sb.AppendLine("profileHash" + "\t" + Envelope.ProfileHash);
            sb.AppendLine("condition" + "\t" + Envelope.ConditionNumber.ToString());
            sb.AppendLine("nrSpectrumsLearned" + "\t" + Envelope.NrAveragesLearned.ToString());
            sb.AppendLine("nrSpectrumsToLearnGoal" + "\t" + Envelope.NrAveragesToLearnGoal.ToString());
            sb.AppendLine("rmsOverall" + "\t" + Envelope.RMSOverall.ToString(CultureInfo.InvariantCulture));
            sb.AppendLine("lastLearningTime" + "\t" + Envelope.LastLearningTime);

            // The empty line separates the metadata from the band rows.
            sb.AppendLine();

            for (int i = 0; i < Envelope.Values.Count; i++)
            {
                EnvelopeBand band = Envelope.Values[i];
                // Null entries in Values are skipped, so the file can hold fewer band rows than
                // Values.Count.
                if (band != null)
                {
                    // Positions are written as stored strings, and the value cells follow in
                    // header order, so every row has as many cells as the header has titles, which
                    // the parser requires.
                    sb.Append(band.CenterOrBegin);
                    sb.Append("\t");
                    sb.Append(band.DeltaOrEnd);
                    if (bIncludeAverage)
                    {
                        sb.Append("\t");
                        sb.Append(band.AverageValue.ToString(CultureInfo.InvariantCulture));
                    }
                    if (bIncludeLower)
                    {
                        sb.Append("\t");
                        sb.Append(band.LowerValue.ToString(CultureInfo.InvariantCulture));
                    }
                    if (bIncludeUpper)
                    {
                        sb.Append("\t");
                        sb.Append(band.UpperValue.ToString(CultureInfo.InvariantCulture));
                    }
                    if (bIncludeStd)
                    {
                        sb.Append("\t");
                        sb.Append(band.StdValue.ToString(CultureInfo.InvariantCulture));
                    }
                    sb.AppendLine();
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Joins the condition and the hash: condition 3 with hash abc gives "3_abc.txt".
        /// </summary>
        public static string GetFileName(int conditionNumber, string profileHash)
        {
            return conditionNumber + "_" + profileHash + ".txt";
        }

        /// <summary>
        /// Orders by module number first. Within a module, holders compare 0 when their envelopes
        /// are equal; otherwise they are ordered by condition number, then by name using
        /// string.CompareTo, and finally by hash code. That last step returns 0 only if the two
        /// hash codes coincide.
        /// </summary>
        public int CompareTo(InspectraEnvelopeHolder other)
        {
            if (ModuleNr != other.ModuleNr)
            {
                return ModuleNr.CompareTo(other.ModuleNr);
            }
            if (Envelope.EqualsNotOverride(other.Envelope))
            {
                return 0;
            }
            if (Envelope.ConditionNumber != other.Envelope.ConditionNumber)
            {
                return Envelope.ConditionNumber.CompareTo(other.Envelope.ConditionNumber);
            }
            if (Envelope.Name != other.Envelope.Name)
            {
                return Envelope.Name.CompareTo(other.Envelope.Name);
            }
            return GetHashCode().CompareTo(other.GetHashCode());
        }
    }
}
