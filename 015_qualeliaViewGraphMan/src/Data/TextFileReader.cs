/*
 * Reads a delimited text file as if it were a measurement data file, using the row positions,
 * delimiter, decimal point and X-column layout given in TextFileSettings. ReadNextLine splits each
 * line into fields and appends them to an in-memory line cache. GetConfig drives one full scan of
 * the file. It reads an optional first row of signal ids, then the name, unit and info-field rows.
 * It derives the timebase from the first two X values, reads the rest of the file into the cache
 * and closes the stream. Open must come before GetConfig, and the numeric signal reads then serve
 * columns from the cache until Close drops it.
 */
using qualelia.Data;
using qualelia.DatFile;
using qualelia.Data.Utility;
using qualelia.IO;
using qualelia.Logging;
using qualelia.Processing;
using qualelia.View.GraphMan.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using qualelia.IoConfiguration;
using qualelia.Utility;

namespace qualelia.View.GraphMan.Data
{
    /// <summary>
    /// Reads text files, like DAT but without importing
    /// </summary>
    class TextFileReader : IPdaDatFileReader
    {
        TextFileSettings settings;
        string fileName;
        StreamReader reader;
        /// <summary>
        /// One field array per line read, in file order, so a line's zero-based row number is its
        /// index here.
        /// </summary>
        List<string[]> lineCache;
        /// <summary>
        /// Info-field values keyed by lowercased name, plus the unit-of-length entry, which is
        /// added under its mixed-case key.
        /// </summary>
        Dictionary<string, string> infoFields;
        /// <summary>
        /// Start of the X axis: the first parsed X time, or the current time when the file gives
        /// none.
        /// </summary>
        DateTime startTime;
        /// <summary>
        /// Timebase in ticks; the manual setting until GetConfig derives one from the X column.
        /// </summary>
        int actTimebase;
        /// <summary>
        /// Ticks of the first relative X value, returned as the X offset of every numeric signal.
        /// </summary>
        long actXOffset;
        /// <summary>
        /// Used for all numeric parsing, so the file's decimal separator can differ from the
        /// current culture's.
        /// </summary>
        NumberFormatInfo nf;

        /// <summary>
        /// Instantiate from settings
        /// </summary>
        /// <param name="settings"></param>
        public TextFileReader(TextFileSettings settings)
        {
            this.settings = settings;
            // CurrentInfo is read-only, so a clone is changed instead.
            nf = (NumberFormatInfo)NumberFormatInfo.CurrentInfo.Clone();
            nf.NumberDecimalSeparator = settings.DecimalPoint;
        }

        #region public interface
        /// <summary>
        /// Opening again closes any previous stream first. The cache and the info fields start
        /// empty, so reads find no data until GetConfig has filled them.
        /// </summary>
        public void Open(string fileName, string user, string password, string filePassword)
        {
            if (reader != null)
                Close();
            this.fileName = fileName;
            reader = new StreamReader(fileName);

            lineCache = new List<string[]>();
            infoFields = new Dictionary<string, string>();
            startTime = DateTime.Now;
            actTimebase = settings.ManualXBase;
        }

        public CIoConfig OpenAndReadHeader(string fileName, string user, string password, string filePassword)
        {
            Open(fileName, user, password, filePassword);
            return GetConfig();
        }

        /// <summary>
        /// Clearing the cache makes the signal reads return null afterwards; errors while closing
        /// are only logged.
        /// </summary>
        public void Close()
        {
            try
            {
                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }
                lineCache = null;
            }
            catch (Exception ex)
            {
                qualeliaLogger.DebugFormat("Error closing text file: {0}", ex);
            }
        }

        public CIoConfig GetConfig()
        {
            bool b = false;

            List<string> infoFields = new List<string>();
            List<string> vectors = new List<string>();
            List<string> groups = new List<string>();

            actTimebase = settings.ManualXBase;

            // With an X column, column 0 holds the X values and signals start at column 1.
            int xChannelOffset = settings.XBaseColumn == TextFileXBaseColumn.None ? 0 : 1;
            bool lengthBased = settings.Lengthbased;
            SignalId curSigId = new SignalId(0, 0, false);
            int infoFieldId = 0;

            string[] signals;
            signals = ReadNextLine();

            List<CFileSignal> cSignals = new List<CFileSignal>();
            if (signals != null)
            {
                for (int i = xChannelOffset; i < signals.Length; i++)
                {
                    bool bValid;
                    bool isInfoField = false;
                    // A cell that is not a signal id ends the id row, unless it is written in
                    // brackets; then it becomes an info-field signal under module 8191 with
                    // consecutive signal numbers.
                    SignalId sigId = SignalId.Parse(signals[i], out bValid, true);
                    if (!bValid)
                    {
                        if (!signals[i].StartsWith("[") || !signals[i].EndsWith("]"))
                            break;
                        sigId = new SignalId(8191, infoFieldId++, false);
                        isInfoField = true;
                    }
                    cSignals.Add(new CFileSignal(sigId, i.ToString(), actTimebase, lengthBased, isInfoField));
                }
                // The first line is consumed here only if it held ids; otherwise it stays in
                // signals and the loop below handles it as row 0.
                if (cSignals.Count > 0)
                {
                    signals = ReadNextLine();

                    //get next ModuleNr
                    int maxMod = -1;
                    foreach (var sigInfo in cSignals)
                    {
                        int curModNr = (int)sigInfo.Id.ModuleNr;
                        if (!sigInfo.IsExpression && curModNr > maxMod)
                            maxMod = curModNr;
                    }
                    // Generated signals go into the module after the highest module number among
                    // the non-expression id signals.
                    curSigId = new SignalId(maxMod + 1, 0, false);
                }//if cSignals.Count
            }//if signals.Length>0

            // -1 disables a row kind. The data-row test comes first, so info rows are the rows
            // from RowInfoFields up to RowData that are neither the name row nor the unit row.
            int nameRow = settings.HasNames ? settings.RowNames : -1;
            int unitRow = settings.HasUnits ? settings.RowUnits : -1;
            int infoRow = settings.HasInfoFields ? settings.RowInfoFields : -1;
            int row = settings.RowData; //will read all data anyway...

            bool bHasX = settings.XBaseColumn != TextFileXBaseColumn.None;
            // Reset so that the first parsed X value defines the start.
            startTime = DateTime.MinValue;
            double firstSig = 0f;
            for (; signals != null; signals = ReadNextLine())
            {
                // ReadNextLine has just added this line to the cache, so this is its zero-based
                // row number.
                int curRow = lineCache.Count - 1;
                // Without an id row, the first data row produces one signal per column, numbered
                // on from curSigId. With one, the first data row trims signals that have no
                // column: five ids, an X column and four fields keep three signals.
                if (curRow >= row)
                {
                    //create default signals if none created
                    if (cSignals.Count == 0)
                    {
                        for (int i = xChannelOffset; i < signals.Length; i++)
                        {
                            cSignals.Add(new CFileSignal(curSigId, i.ToString(), actTimebase, lengthBased, false));
                            curSigId.SignalNr++;
                        }
                    }
                    else if (curRow == row && cSignals.Count > signals.Length - xChannelOffset) // first row containing data hints to the number of channels
                        cSignals.RemoveRange(signals.Length - xChannelOffset, cSignals.Count - signals.Length + xChannelOffset);
                    if (bHasX && signals.Length > 0) //determine timebase row
                    {
                        DateTime xbase = DateTime.MinValue;
                        // Absolute X values must match the fixed day.month.year pattern with six
                        // fractional digits; anything else counts as not parsed.
                        if (settings.XBaseColumn == TextFileXBaseColumn.Absolute)
                        {
                            //try parsing date with format
                            if (!DateTime.TryParseExact(signals[0], "dd.MM.yyyy HH:mm:ss.ffffff", CultureInfo.InvariantCulture,
                                DateTimeStyles.AllowInnerWhite | DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AssumeLocal,
                                out xbase))
                                xbase = DateTime.MinValue;
                        }
                        else
                        {
                            // Relative X values are seconds. The first one is anchored at the
                            // current time and kept in firstSig. The next one is placed at
                            // startTime plus its distance from firstSig, so only the difference
                            // between them matters.
                            double x;
                            if (double.TryParse(signals[0], NumberStyles.Float, nf, out x))
                            {
                                if (startTime != DateTime.MinValue)
                                    xbase = startTime + TimeSpan.FromTicks((long)((x - firstSig) * TimeSpan.TicksPerSecond));
                                else
                                {
                                    firstSig = x;
                                    xbase = DateTime.Now + TimeSpan.FromTicks((long)(x * TimeSpan.TicksPerSecond));
                                }
                            }
                        }
                        // Rows whose X does not parse are passed over, and the next row is tried.
                        if (xbase != DateTime.MinValue)
                        {
                            if (startTime == DateTime.MinValue)
                                startTime = xbase;
                            else
                            {
                                bHasX = false; //we have another row, stop parsing for timebase
                                // The step between the first two parsed X rows becomes the
                                // timebase, clamped to 10 through 2,000,000,000 ticks. Example:
                                // 0.00 and 0.01 seconds give 100,000 ticks. The signals are
                                // updated only when the value changes.
                                long timebase = Math.Max(10, Math.Min(2000000000, (xbase - startTime).Ticks));
                                if (actTimebase != (int)timebase)
                                {
                                    actTimebase = (int)timebase;
                                    foreach (var s in cSignals)
                                        s.SetTimebase(actTimebase);
                                }
                            }
                        }
                    }//if bHasX

                    // Once the timebase is settled, or there is no X column, the scan stops here.
                    // The remaining lines are still read into the cache after the loop.
                    if (!bHasX)//we don't need to store data, as we always read whole file
                        break;
                }
                else if (curRow == nameRow)
                {
                    // Name and unit rows can add signals for columns beyond those already known.
                    for (int i = xChannelOffset; i < signals.Length; i++)
                    {
                        int abs_i = i - xChannelOffset;
                        if (abs_i >= cSignals.Count)
                        {
                            cSignals.Add(new CFileSignal(curSigId, i.ToString(), actTimebase, lengthBased, false));
                            curSigId.SignalNr++;
                        }
                        cSignals[abs_i].SetName(signals[i]);
                    }
                }
                else if (curRow == unitRow)
                {
                    for (int i = xChannelOffset; i < signals.Length; i++)
                    {
                        int abs_i = i - xChannelOffset;
                        if (abs_i >= cSignals.Count)
                        {
                            cSignals.Add(new CFileSignal(curSigId, i.ToString(), actTimebase, lengthBased, false));
                            curSigId.SignalNr++;
                        }
                        cSignals[abs_i].SetUnit(signals[i]);
                    }
                }
                else if (infoRow != -1 && curRow >= infoRow)
                {
                    // The first field is the name and the second the value. Empty names and names
                    // already seen are skipped, so the first occurrence wins. Names with the
                    // vector_ or group_ prefix are also collected for the group step below.
                    if (signals.Length == 0 || string.IsNullOrEmpty(signals[0]))
                        continue;
                    string name = signals[0].ToLower();
                    if (this.infoFields.ContainsKey(name))
                        continue;
                    this.infoFields.Add(name, signals.Length > 1 ? signals[1] : string.Empty);
                    infoFields.Add(signals[0]);
                    if (name.StartsWith("vector_"))
                        vectors.Add(signals[0].Substring("vector_".Length));
                    else if (name.StartsWith("group_"))
                        groups.Add(signals[0].Substring("group_".Length));
                }
            }//while signals != null

            // Example: a first relative X of 2.5 seconds gives 25,000,000 ticks; with an absolute
            // X column or none, firstSig stays 0.
            actXOffset = (long)(firstSig * TimeSpan.TicksPerSecond);
            if (startTime == DateTime.MinValue)
                startTime = DateTime.Now;

            // Length-based files always report a unit of length, taken from the settings unless
            // the file has one.
            if (lengthBased && !this.infoFields.ContainsKey("$QDR_UnitOfLength".ToLower()))
            {
                this.infoFields.Add("$QDR_UnitOfLength", settings.LengthUnit);
                infoFields.Add("$QDR_UnitOfLength");
            }

            while ((signals = ReadNextLine()) != null) ;
            // The stream is closed here, after the remaining lines were read only to fill the
            // cache, so GetConfig works once per Open.
            reader.Close();
            reader = null;

            //sort config
            cSignals.Sort();
            // Modules are built from runs of equal module numbers in the sorted list. A module's
            // expression flag comes from its first signal, and each signal goes into the analog or
            // the digital list.
            List<CModule> modules = new List<CModule>();
            int curModule = -1;
            bool bExpression = false;
            List<CSignal> analog = new List<CSignal>();
            List<CSignal> digital = new List<CSignal>();
            foreach (var cSignal in cSignals)
            {
                if (cSignal.Id.ModuleNr != curModule)
                {
                    if (analog.Count > 0 || digital.Count > 0)
                        modules.Add(CreateModule(curModule, analog.ToArray(), digital.ToArray(), bExpression));
                    analog.Clear();
                    digital.Clear();
                    curModule = (int)cSignal.Id.ModuleNr;
                    bExpression = cSignal.IsExpression;
                }
                if (cSignal.Digital)
                    digital.Add(cSignal);
                else
                    analog.Add(cSignal);
            }
            if (analog.Count > 0 || digital.Count > 0)
                modules.Add(CreateModule(curModule, analog.ToArray(), digital.ToArray(), bExpression));

            List<CGroup> cGroups = new List<CGroup>(groups.Count + vectors.Count);

            if (groups.Count > 0 || vectors.Count > 0)
            {
                // Groups are handled before vectors. Each one is an info field listing
                // comma-separated signal ids. Ids that do not parse or match no signal are
                // ignored, and a group with no matching signal is left out.
                for (int i = 0; i < 2; i++)
                {
                    string pre = i == 0 ? "group_" : "vector_";
                    foreach (string name in (i == 0 ? groups : vectors))
                    {
                        // The collected name keeps its original case; ReadInfoField falls back to
                        // the lowercased key that the dictionary holds.
                        string value = ReadInfoField(null, pre + name);
                        if (!string.IsNullOrEmpty(value))
                        {
                            string[] ids = value.Split(',');
                            List<CSignal> groupSignals = new List<CSignal>(ids.Length);
                            foreach (string id in ids)
                            {
                                SignalId sigId = SignalId.Parse(id, out b);
                                if (b)
                                {
                                    CSignal s = cSignals.Find(s2 => s2.Id == sigId);
                                    if (s != null)
                                        groupSignals.Add(s);
                                }
                            }
                            if (groupSignals.Count > 0)
                                cGroups.Add(new CGroup(name, i == 1, groupSignals.ToArray()));
                        }
                    }
                }
            }

            // InfoFields gets the original-case names in the order they appeared.
            return new CFileIoConfig(fileName, modules.ToArray(), cGroups.ToArray()) { InfoFields = infoFields };
        }

        /// <summary>
        /// Expression modules are named from the resources; others use the module_name_N info
        /// field, or a question mark when it is missing.
        /// </summary>
        private CModule CreateModule(int modNr, CSignal[] analog, CSignal[] digital, bool bIsExpression)
        {
            if (bIsExpression)
                return new CModule(Resources.ExpressionsModule, modNr, 33, 98, analog, digital);

            string name = ReadInfoField(null, "module_name_" + modNr);
            if (string.IsNullOrEmpty(name))
                name = "?";
            return new CModule(name, modNr, 13, 98, analog, digital);
        }

        /// <summary>
        /// The range starts at startTime and lasts the number of cached rows from RowData on times
        /// the timebase. Example: 1003 cached lines with RowData 3 and a 100,000-tick timebase give
        /// 1000 rows, or 10 seconds. Needs the cache, so it only works between Open and Close.
        /// </summary>
        public qualelia.TimeRange GetTimeRange()
        {
            int addElements = Math.Max(0, lineCache.Count - settings.RowData);
            return new TimeRange(startTime.Ticks, TimeSpan.FromTicks((long)addElements * actTimebase));
        }

        /// <summary>
        /// The id is the column index string that GetConfig gave each signal. A non-numeric cell
        /// becomes NaN so positions keep matching the timebase, but the column ends at the first
        /// row too short to hold it. Returns null for a non-integer id or after Close.
        /// </summary>
        public float[] ReadSignal(string id, bool bLengthBased, out long timebase, out long xOffset)
        {
            timebase = actTimebase;
            bLengthBased = settings.Lengthbased;
            xOffset = actXOffset;
            int i;
            if (!int.TryParse(id, out i))
                return null;

            if (lineCache == null)
                return null;

            List<float> data = new List<float>(Math.Max(0, lineCache.Count - settings.RowData));

            for (int row = settings.RowData; row < lineCache.Count; row++)
            {
                string[] rowString = lineCache[row];
                if (i >= rowString.Length)
                    break;

                float value;
                if (float.TryParse(rowString[i], NumberStyles.Float, nf, out value))
                    data.Add(value);
                else
                    data.Add(float.NaN);
            }

            return data.ToArray();
        }

        /// <summary>
        /// Same column read as ReadSignal, in double precision.
        /// </summary>
        public double[] ReadDoubleSignal(string id, bool bLengthBased, out long timebase, out long xOffset)
        {
            timebase = actTimebase;
            bLengthBased = settings.Lengthbased;
            xOffset = actXOffset;
            int i;
            if (!int.TryParse(id, out i))
                return null;

            if (lineCache == null)
                return null;

            List<double> data = new List<double>(Math.Max(0, lineCache.Count - settings.RowData));

            for (int row = settings.RowData; row < lineCache.Count; row++)
            {
                string[] rowString = lineCache[row];
                if (i >= rowString.Length)
                    break;

                double value;
                if (double.TryParse(rowString[i], NumberStyles.Float, nf, out value))
                    data.Add(value);
                else
                    data.Add(double.NaN);
            }

            return data.ToArray();
        }

        /// <summary>
        /// This reader has no text signals; the null result makes FileTextChannelData report a
        /// failed load.
        /// </summary>
        public string[] ReadTextSignal(string id, bool bLengthBased, out long timebase, out long[] timestamps)
        {
            timebase = 0;
            timestamps = null;
            return null;
        }

        /// <summary>
        /// Only file-wide info fields exist, so any channel id yields an empty string. The lookup
        /// tries the exact name, then its lowercase form, and returns an empty string when neither
        /// is present.
        /// </summary>
        public string ReadInfoField(string channelId, string infoName)
        {
            if (!string.IsNullOrEmpty(channelId))
                return string.Empty;
            //General info field
            if (string.IsNullOrEmpty(infoName)) return string.Empty;
            string res;
            if (infoFields.TryGetValue(infoName, out res))
                return res;
            if (infoFields.TryGetValue(infoName.ToLower(), out res))
                return res;
            return string.Empty;
        }

        /// <summary>
        /// Missing or non-numeric fields give NaN.
        /// </summary>
        public double ReadInfoFieldAsDouble(string channelId, string infoName)
        {
            double res;
            if (double.TryParse(ReadInfoField(channelId, infoName), NumberStyles.Float, nf, out res))
                return res;
            return double.NaN;
        }
        #endregion

        #region private helpers
        /// <summary>
        /// Returns null at end of file. A quote opens quoting only right after a delimiter or at
        /// the start of the line. It closes quoting only right before a delimiter or at the end of
        /// the line. Delimiters inside quotes are kept, and other quotes stay as text. Example with
        /// ';': a;"b;c";d gives a, b;c and d.
        /// </summary>
        private string[] ReadNextLine()
        {
            string line = reader.ReadLine();
            if (line == null)
                return null;
            List<string> pieces = new List<string>();
            StringBuilder sb = new StringBuilder();
            char delimiter = settings.Delimiter;
            char prevChar = delimiter;//no quote
            // With Gather set, empty fields between consecutive delimiters are dropped: a;;b gives
            // a and b instead of a, an empty field and b.
            bool bEmptyAfterDelimiter = !settings.Gather;
            int quoted = 0;
            for (int i = 0; i < line.Length; i++)
            {
                char actChar = line[i];
                if (actChar == delimiter)
                {
                    if (quoted > 0)
                        sb.Append(actChar);
                    else
                    {
                        if (bEmptyAfterDelimiter || sb.Length > 0)
                            pieces.Add(sb.ToString());
                        sb.Clear();
                    }
                }
                else if (actChar == '\"')
                {
                    if (prevChar == delimiter) //start quote
                        quoted++;
                    else if (i < line.Length - 1 && line[i + 1] == delimiter) //end quote
                    {
                        quoted--;
                        // A closing quote without an open quote is kept as a character.
                        if (quoted < 0)
                        {
                            quoted++;//undo, just keep it
                            sb.Append(actChar);
                        }
                    }
                    else if (i == line.Length - 1) //end quote sign
                    {
                        quoted--;
                        if (quoted < 0)
                        {
                            quoted++;//undo, just keep it
                            sb.Append(actChar);
                        }
                    }
                    else
                        sb.Append(actChar);
                }
                else
                    sb.Append(actChar);
                prevChar = actChar;

            }//for i line.Length

            // An empty line, or one that Gather reduces to nothing, still yields one empty field,
            // so a line read never gives an empty array.
            if (bEmptyAfterDelimiter || sb.Length > 0 || pieces.Count == 0)
                pieces.Add(sb.ToString());
            string[] lineRes = pieces.ToArray();
            lineCache.Add(lineRes);
            return lineRes;
        }
        #endregion
    }//class TextFileReader
}//namespace
