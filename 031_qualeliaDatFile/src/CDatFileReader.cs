/*
 * Reads a measurement data file through QualeliaFileReader and turns it into an I/O configuration
 * plus on-demand signal data. Open connects to a network share when needed, opens the file and
 * remembers its parameters, so a repeat call with the same parameters reuses the open file.
 * GetConfig builds the configuration once per opened file: channels become signals, are sorted
 * into module builders (plain or connector-structured) and optional group builders, and the result
 * is cached until Close. The Read, info field, time range and incremental reader methods look
 * channels up by their parsed ID in the currently open file and return null or defaults when no
 * file is open.
 */
using qualelia.IoConfiguration;
using qualelia.qualeliaFilesLiteDotNet;
using qualelia.Utility;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

namespace qualelia.DatFile
{
    public class CDatFileReader : IPdaDatFileReader
    {
        #region local flags

        /// <summary>
        /// Filter flags fixed at construction: whether info fields, text channels and groups are
        /// extracted, and whether time-based, length-based and capture channels are accepted by
        /// CreateSignal.
        /// </summary>
        private bool bExtractInfofields;
        private bool bExtractTextChannels;
        private bool bExtractGroups;
        private bool bAllowTime;
        private bool bAllowLength;
        private bool bAllowCapture;

        #endregion

        #region members

        /// <summary>
        /// Non-null only while a file is open; every public read method checks it first and returns
        /// null or a default otherwise.
        /// </summary>
        private QualeliaFileReader qualeliaFile = null;
        /// <summary>
        /// Share root connected in Open for UNC paths with a user; Close disconnects it and resets
        /// it to null.
        /// </summary>
        private string computer;

        //needed for updates
        private string currentFile;
        /// <summary>
        /// These four values are compared in Open to decide whether the open file can be reused or
        /// must be closed and reopened.
        /// </summary>
        private string currentUser;
        private string currentPass;
        private string currentFilePassword;

        /// <summary>
        /// Configuration built by InternalGetConfig; Close clears it so a newly opened file gets a
        /// fresh one.
        /// </summary>
        private CFileIoConfig cachedConfig;

        /// <summary>
        /// Total number of channels in the file, including ones later filtered out; AddGroups uses
        /// it as the upper bound for group positions.
        /// </summary>
        private int channelCount;
        
        #endregion

        #region constructors

        /// <summary>
        /// Defaults: text channels, time-based channels and capture are enabled; info fields,
        /// groups and length-based channels are disabled.
        /// </summary>
        public CDatFileReader()
            : this(false, true, false, true, false, true)
        {
        }

        public CDatFileReader(bool bExtractInfofields, bool bExtractTextChannels, bool bExtractGroups, bool bAllowTime, bool bAllowLength, bool bAllowCapture)
        {
            this.bExtractInfofields = bExtractInfofields;
            this.bExtractTextChannels = bExtractTextChannels;
            this.bExtractGroups = bExtractGroups;
            this.bAllowTime = bAllowTime;
            this.bAllowLength = bAllowLength;
            this.bAllowCapture = bAllowCapture;
        }

        #endregion

        #region methods

        public void Open(string fileName, string user, string password, string filePassword)
        {
            // Forwards with preLoad false.
            this.Open(fileName, user, password, filePassword, false);
        }

        /// <summary>
        /// The file reader's PreLoad is set to true below whatever preLoad is passed.
        /// </summary>
        public void Open(string fileName, string user, string password, string filePassword, bool preLoad)
        {
            //skip if file is the same...
            if (!(fileName == currentFile && user == currentUser &&
                password == currentPass && filePassword == currentFilePassword))
            {
                // On the first call the stored values are null, so this Close runs and does
                // nothing beyond clearing state.
                Close(); //different parameters than previous call -> close previous file and reconnect, etc.
            }

            // Reached with an open file only when all four parameters match the previous call, so
            // the existing reader and cached configuration stay in use.
            if (qualeliaFile != null)
                return; //already open

            // Stored before opening, so a failed open followed by a retry with the same parameters
            // skips Close and tries again, since qualeliaFile is null.
            currentFile = fileName;
            currentUser = user;
            currentPass = password;
            currentFilePassword = filePassword;

            computer = null;
            try
            {
                // A share connection is made only for UNC paths ("\\server\...") and only when a
                // user is given; otherwise the current credentials are used.
                if (fileName.StartsWith("\\\\") && ! String.IsNullOrEmpty(user))
                {
                    // For a UNC path the root is the "\\server\share" part, which is what gets
                    // connected and later disconnected.
                    computer = Path.GetPathRoot(fileName);
                    int result = Shares.ConnectToComputer(computer, user, password);
                    if (result != 0)
                    {
                        // A nonzero result is turned into an exception carrying the share error
                        // text; the catch below then closes and rethrows it.
                        throw new Exception(Shares.GetErrorMessage(result));
                    }
                }

                qualeliaFile = new QualeliaFileReader();
                qualeliaFile.PreLoad = true;
                qualeliaFile.Open(fileName, filePassword); //throws exception when error
            }
            catch (Exception)
            {
                // Undoes a partial open (share connection, half-created reader) so the object is
                // left closed before the exception propagates.
                Close();
                throw;
            }
        }

        public IoConfiguration.CIoConfig OpenAndReadHeader(string fileName, string user, string password, string filePassword)
        {
            // Returns null only if Open returns without an open file; failures throw from Open
            // instead.
            Open(fileName, user, password, filePassword);
            return GetConfig();
        }

        /// <summary>
        /// Safe to call repeatedly; each part is released only when present, and errors from
        /// disposing the reader are swallowed so the share is still disconnected.
        /// </summary>
        public void Close()
        {
            if (qualeliaFile != null)
            {
                try
                {
                    qualeliaFile.Dispose();
                }
                catch (Exception) { }
                qualeliaFile = null;
            }
            if (computer != null)
            {
                Shares.DisconnectFromComputer(computer, false);
                computer = null;
            }
            cachedConfig = null;
        }

        /// <summary>
        /// Returns null when no file is open, otherwise the cached configuration, building it on
        /// first use.
        /// </summary>
        public IoConfiguration.CIoConfig GetConfig()
        {
            if (qualeliaFile == null)
                return null;

            if (cachedConfig != null)
                return cachedConfig;

            Stopwatch w = new Stopwatch();
            w.Start();

            InternalGetConfig();

            w.Stop();

            return cachedConfig;
        }

        /// <summary>
        /// Converts the file's channels into a CFileIoConfig and stores it in cachedConfig; called
        /// only from GetConfig after checking qualeliaFile is not null.
        /// </summary>
        private void InternalGetConfig()
        {
            double clock_txt;
            // Default timebase of 10,000 in units of 100 ns (the same units produced by the 10e6
            // factor below), used when "clk" is missing or unparseable.
            long clock = 10 * 1000L;
            // Invariant culture means "0.001" parses but "0,001" does not; SafeQueryInfoByName
            // returns "" for a missing field, which fails the parse and keeps the default.
            if (double.TryParse(qualeliaFile.SafeQueryInfoByName("clk"), NumberStyles.Float, CultureInfo.InvariantCulture, out clock_txt))
            {
                if (clock_txt > 1) //timebase is capped at 1 second
                    clock_txt = 1;
                // 10e6 equals 1e7, converting seconds to 100 ns units; for example "0.001" gives
                // 0.001 * 1e7 = 10,000, and anything above 1 is clipped to 1e7.
                clock = (long)Math.Round(clock_txt * 10e6);
            }

            //flag for cytaRio/qualeliaAnalyzer versions
            string versionInfo = qualeliaFile.SafeQueryInfoByName("version");
            // When the version field starts with either prefix, duplicate file signal IDs are kept
            // instead of being dropped below.
            bool bCytaRio = versionInfo.ToLower().StartsWith("cytario") || versionInfo.ToLower().StartsWith("ibaanalyzer");

            //look for quantity module enhancements
            bool bHasWelderEntryTimes = !string.IsNullOrEmpty(qualeliaFile.SafeQueryInfoByName("$QDR_WelderEntryTime")) &&
                                        !string.IsNullOrEmpty(qualeliaFile.SafeQueryInfoByName("$QDR_UnitOfLength"));

            // Builders collect signals in file order; they are sorted by number and converted to
            // final objects only after all channels are seen.
            List<CModuleBuilder> modules = new List<CModuleBuilder>();
            List<CGroupBuilder> groups = new List<CGroupBuilder>();

            //WARNING -> for removing the multiple times calibrated analog signals
            Dictionary<string, SignalId> idList = new Dictionary<string, SignalId>();
            // idList linked with "FileSignalId" property

            CModuleBuilder currentModule = null;

            // Counted before the main loop because AddGroups needs the total while channels are
            // still being processed.
            channelCount = 0;
            foreach (QualeliaChannelReader reader in qualeliaFile.Channels)
                channelCount++;

            foreach (QualeliaChannelReader reader in qualeliaFile.Channels)
            {
                // Null means the channel is filtered out by x-base type, tag, or an invalid ID,
                // and it does not appear anywhere in the configuration.
                CFileSignal signal = CreateSignal(reader, clock);
                if (signal == null)
                    continue;

                bool add = true;
                //for removing double signals
                if (!bCytaRio)
                {
                    // The first channel with a given FileSignalId wins; later channels with the
                    // same ID are skipped entirely, including their groups.
                    if (idList.ContainsKey(signal.FileSignalId))
                    {
                        add = false;
                    }
                    else
                    {
                        idList.Add(signal.FileSignalId, signal.Id);
                    }
                }

                if (add)
                {
                    // Text channels are left out unless text extraction is on; group membership is
                    // then skipped too, since AddGroups runs inside this block.
                    if (signal.DataType != DataType.IoTextSignal || bExtractTextChannels)
                    {
                        int moduleNr = (int)signal.Id.ModuleNr;
                        // Consecutive channels from the same module reuse the current builder;
                        // only a module change triggers the list lookup.
                        if (currentModule == null || currentModule.ModuleNr != moduleNr)
                        {
                            currentModule = GetModuleBuilder(modules, moduleNr);
                            if (currentModule == null)
                            {
                                // Fallback icon chosen by whether the signal is an expression,
                                // replaced by the module's own icon when the file describes the
                                // module.
                                int imageIndex = signal.IsExpression ? 33 : 13;
                                QualeliaModuleReader module = null;
                                // TryGetValue leaves module null when the number is not in the
                                // dictionary.
                                qualeliaFile.Modules.TryGetValue(moduleNr, out module); //out-parameter will be null when not found
                                if (module != null)
                                    imageIndex = module.IconIndex;
                                // Name lookup order: the expressions resource for expressions,
                                // else the "Module_name_N" info field, else the module reader's
                                // name, else an empty string.
                                string moduleName = signal.IsExpression ? Properties.Resources.ExpressionsModule
                                    : qualeliaFile.SafeQueryInfoByName("Module_name_" + moduleNr);

                                if (String.IsNullOrEmpty(moduleName) && module != null)
                                    moduleName = module.Name;
                                if (moduleName == null)
                                    moduleName = "";

                                // The builder type is fixed by the first signal that creates the
                                // module; a later non-sub signal for a structured module is
                                // dropped by its AddSignal.
                                if (signal.Id.IsSubSignal)
                                {
                                    if (bHasWelderEntryTimes)
                                        imageIndex = 265; //ImageIndex Quantity_MV from qualeliaAnalyzer.ico
                                    // Structured modules get the 265 icon only when both quantity
                                    // info fields are present; that icon also changes the
                                    // connector icon chosen in CStructuredModuleBuilder.
                                    currentModule = new CStructuredModuleBuilder(moduleNr, moduleName, imageIndex, 280);
                                }
                                else
                                {
                                    currentModule = new CModuleBuilder(moduleNr, moduleName, imageIndex, 98);
                                }
                                modules.Add(currentModule);
                            }
                        }

                        // The reader is passed so a structured builder can read the connector name
                        // from the channel's info fields.
                        currentModule.AddSignal(signal, reader);

                        if (bExtractGroups)
                        {
                            AddGroups(groups, signal, reader);
                        }
                    }
                }
            }

            //order modules
            modules.Sort();
            // Modules are sorted by module number before conversion, so the configuration lists
            // them in ascending order.
            IoConfiguration.CModule[] mods = new IoConfiguration.CModule[modules.Count];
            for (int i = 0; i < modules.Count; i++)
                mods[i] = modules[i].ToModule();

            //order groups
            groups.Sort();
            // Groups are sorted by group number; the ungrouped group uses 8191 and so sorts after
            // groups with lower numbers.
            IoConfiguration.CGroup[] grs = new IoConfiguration.CGroup[groups.Count];
            for (int i = 0; i < groups.Count; i++)
            {
                grs[i] = groups[i].ToGroup();
            }

            // Built with the current file name, so the cached configuration refers to the file
            // that was open when it was created.
            var config = new CFileIoConfig(currentFile, mods, grs);
            //info fields can contain behavior relevant info...
            if (bExtractInfofields)
                config.ExtractInfoFields(qualeliaFile);

            // Cached until Close; later GetConfig calls return this same object.
            cachedConfig = config; //cache
        }

        /// <summary>
        /// Linear search returning the first builder with the module number, or null so the caller
        /// creates one.
        /// </summary>
        private CModuleBuilder GetModuleBuilder(List<CModuleBuilder> modules, int moduleNr)
        {
            foreach (CModuleBuilder builder in modules)
            {
                if (builder.ModuleNr == moduleNr)
                    return builder;
            }

            return null; //none matching found
        }

        /// <summary>
        /// Adds the signal to every group named by a "group" or "vector" info field
        /// (case-insensitive); a signal with several such fields lands in several groups, and one
        /// with none goes to the ungrouped group.
        /// </summary>
        private void AddGroups(List<CGroupBuilder> groupBuilders, CFileSignal signal, QualeliaChannelReader reader)
        {
            bool bFound = false;
            foreach (KeyValuePair<string, string> kvp in reader.InfoFields)
            {
                bool bGroup = (string.Compare(kvp.Key, "group", true) == 0);
                // A key cannot be both; "vector" is checked only when the key is not "group", and
                // it makes the created group a vector group.
                bool bVector = (! bGroup) && (string.Compare(kvp.Key, "vector", true) == 0);
                if (bGroup || bVector)
                {
                    int groupIndex = -1;
                    int signalIndex = -1;

                    // The current format is "group.position"; for example "3.5" puts the signal at
                    // position 5 of group 3, named by the file info field "group_name_3" or
                    // "vector_name_3".
                    string[] values = kvp.Value.Split('.');
                    CGroupBuilder builder = null;
                    if (values.Length == 2 &&
                        int.TryParse(values[0], out groupIndex) &&
                        int.TryParse(values[1], out signalIndex))
                    {
                        // Numeric groups are found by group number, so all channels naming group 3
                        // share one builder whatever their order in the file.
                        builder = GetGroup(groupBuilders, groupIndex);
                        if (builder == null)
                        {
                            builder = new CGroupBuilder(qualeliaFile.SafeQueryInfoByName((bVector ? "vector_name_" : "group_name_") + groupIndex), bVector, groupIndex);
                            groupBuilders.Add(builder);
                        }
                        // Positions outside 0 to channelCount - 1 are treated as unknown and the
                        // signal is appended at the end of the group.
                        if (signalIndex < 0 || signalIndex >= channelCount)
                            signalIndex = builder.NrSignals;
                    }
                    else //signals with old group formats: groups in group info fields
                    {
                        // Older files store the group name itself as the value; such groups are
                        // matched by name and numbered by how many groups exist when they are
                        // created.
                        builder = GetGroup(groupBuilders, kvp.Value);
                        if (builder == null)
                        {
                            builder = new CGroupBuilder(kvp.Value, bVector, groupBuilders.Count);
                            groupBuilders.Add(builder);
                            // First signal of a new name-based group takes position 0; later ones
                            // are appended.
                            signalIndex = 0;
                        }
                        else
                        {
                            signalIndex = builder.NrSignals;
                        }
                    }
                    builder.AddSignal(signal, signalIndex);
                    bFound = true;
                }
            }

            //add to "default group"
            if (!bFound)
            {
                // Signals with no group field share one group named by the resource string and
                // numbered 8191, created on first use.
                CGroupBuilder builder = GetGroup(groupBuilders, Properties.Resources.UngroupedGroup);
                if (builder == null)
                {
                    builder = new CGroupBuilder(Properties.Resources.UngroupedGroup, false, 8191);
                    groupBuilders.Add(builder);
                }
                builder.AddSignal(signal, builder.NrSignals);
            }
        }

        /// <summary>
        /// Finds a group by number; returns the first match or null.
        /// </summary>
        private CGroupBuilder GetGroup(List<CGroupBuilder> groupBuilders, int groupIndex)
        {
            foreach (CGroupBuilder builder in groupBuilders)
            {
                if (builder.GroupNr == groupIndex)
                    return builder;
            }

            return null; //not found
        }

        /// <summary>
        /// Finds a group by exact, case-sensitive name; numeric groups are matched too if their
        /// name equals the given one.
        /// </summary>
        private CGroupBuilder GetGroup(List<CGroupBuilder> groupBuilders, string groupName)
        {
            foreach (CGroupBuilder builder in groupBuilders)
            {
                if (builder.Name == groupName)
                    return builder;
            }
            return null;
        }

        /// <summary>
        /// Returns null for channels whose x-base type is disallowed, whose ID carries a tag, or
        /// whose ID cannot be converted; otherwise builds a CFileSignal using the file-wide
        /// timebase.
        /// </summary>
        private CFileSignal CreateSignal(QualeliaChannelReader reader, long globalTimebase)
        {
            //PDA_TYPES_XBASE_TIME = 0,
            //PDA_TYPES_XBASE_LENGTH = 1,
            if (reader.DefaultXBaseType == XBaseType.XbaseTime && !bAllowTime)
                return null;

            if (reader.DefaultXBaseType == XBaseType.XbaseLength && !bAllowLength)
                return null;

            // The file's channel ID is kept as text in the signal; that text is what ReadSignal
            // and the other read methods parse back.
            ChannelID fileId = reader.GetID();

            //this should prevent V13 tag signals of being part of this package
            if (!string.IsNullOrEmpty(fileId.Tag))
                return null;

            SignalId sigId;
            if (!ConvertFileIdToSignalId(fileId, out sigId))
                return null;

            CFileSignal signal = CFileSignal.CreateSignal(
                    sigId, fileId.ToString(),
                    globalTimebase,
                    fileId.IsExpression,
                    bExtractInfofields,
                    bAllowCapture,
                    reader);

            return signal;
        }

        /// <summary>
        /// Returns the channel's samples as floats, or null with timebase and xOffset at 0 when no
        /// file is open, the ID does not parse or the channel is not found; timebase and offset
        /// come back in 100 ns units.
        /// </summary>
        public float[] ReadSignal(string id, bool bLengthBased, out long timebase, out long xOffset)
        {
            xOffset = 0;
            timebase = 0;

            if (qualeliaFile == null)
                return null;

            ChannelID channelID = null;
            if (! ChannelID.TryParse(id, ref channelID))
                return null; //invalid id

            QualeliaChannelReader channel = qualeliaFile.QueryChannelByID(channelID);
            if (channel == null)
                return null;

            float timebase_f; //in seconds
            float xOffset_f; //in seconds
            object data;
            // The length or time x-base is chosen by the flag; the returned timebase and offset
            // are in seconds for time-based data.
            channel.QueryData(bLengthBased ? XBaseType.XbaseLength : XBaseType.XbaseTime,
                              out timebase_f, out xOffset_f, out data);
            // Same seconds-to-100 ns conversion as the configuration; a 0.0005 s timebase becomes
            // 5,000.
            timebase = (long)Math.Round(timebase_f * 10e6);
            xOffset = (long)Math.Round(xOffset_f * 10e6);

            // The data arrives as either a float or a double array; any other type leaves signal
            // null while timebase and offset are still filled.
            float[] signal = data as float[];
            if (signal != null) //replace values that were replaced by inf during readout
            {
                for (int i = 0; i < signal.Length; i++)
                {
                    // Only positive infinity is mapped to NaN; negative infinity and other values
                    // pass through unchanged, and the replacement is made in the array returned by
                    // QueryData.
                    if (float.IsPositiveInfinity(signal[i]))
                        signal[i] = float.NaN;
                }
            }
            else
            {
                // Double data is copied into a new float array, applying the same
                // positive-infinity-to-NaN rule.
                double[] signal_d = data as double[];
                if (signal_d != null) //convert to float if necessary
                {
                    signal = new float[signal_d.Length];
                    for (int i = 0; i < signal.Length; i++)
                    {
                        if (double.IsPositiveInfinity(signal_d[i]))
                            signal[i] = float.NaN;
                        else
                            signal[i] = (float)signal_d[i];
                    }
                }
            }

            return signal;
        }

        /// <summary>
        /// Same lookup, conversion and null rules as ReadSignal, but returns doubles; float data is
        /// widened into a new double array.
        /// </summary>
        public double[] ReadDoubleSignal(string id, bool bLengthBased, out long timebase, out long xOffset)
        {
            xOffset = 0;
            timebase = 0;

            if (qualeliaFile == null)
                return null;

            ChannelID channelID = null;
            if (!ChannelID.TryParse(id, ref channelID))
                return null; //invalid id

            QualeliaChannelReader channel = qualeliaFile.QueryChannelByID(channelID);
            if (channel == null)
                return null;

            float timebase_f; //in seconds
            float xOffset_f; //in seconds
            object data;
            channel.QueryData(bLengthBased ? XBaseType.XbaseLength : XBaseType.XbaseTime,
                              out timebase_f, out xOffset_f, out data);
            timebase = (long)Math.Round(timebase_f * 10e6);
            xOffset = (long)Math.Round(xOffset_f * 10e6);
            // Double data has positive infinity replaced by NaN in place; float data is converted
            // below.
            double[] signal = data as double[];
            if (signal != null) //replace values that were replaced by inf during readout
            {
                for (int i = 0; i < signal.Length; i++)
                {
                    if (double.IsPositiveInfinity(signal[i]))
                        signal[i] = double.NaN;
                }
            }
            else
            {
                float[] signal_d = data as float[];
                if (signal_d != null) //convert to double if necessary
                {
                    signal = new double[signal_d.Length];
                    for (int i = 0; i < signal_d.Length; i++)
                    {
                        if (float.IsPositiveInfinity(signal_d[i]))
                            signal[i] = double.NaN;
                        else
                            signal[i] = signal_d[i];
                    }
                }
            }

            return signal;
        }

        /// <summary>
        /// Reads a text channel as strings with one timestamp per entry; returns null when not
        /// open, the ID is invalid or the channel is missing, with timestamps null and timebase at
        /// its default.
        /// </summary>
        public string[] ReadTextSignal(string id, bool bLengthBased, out long timebase, out long[] timestamps)
        {
            timestamps = null;
            // Default timebase in 100 ns units, used unless the file gives "$PDA_Tbase".
            timebase = 100000; //default value

            if (qualeliaFile == null)
                return null;

            ChannelID channelID = null;
            if (!ChannelID.TryParse(id, ref channelID))
                return null; //invalid id

            QualeliaChannelReader channel = qualeliaFile.QueryChannelByID(channelID);
            if (channel == null)
                return null;

            double[] positions;
            string[] strings;
            channel.QueryNEData(bLengthBased ? XBaseType.XbaseLength : XBaseType.XbaseTime,
                out positions, out strings);
            // Positions are scaled by 1e7, so an entry at 1.5 s gets timestamp 15,000,000; when
            // positions is null, timestamps stays null.
            if (positions != null)
            {
                timestamps = new long[positions.Length];
                double oneHundredNS = 1e7;
                for (int i = 0; i < timestamps.Length; i++)
                { 
                    timestamps[i] = (long)Math.Round(positions[i] * oneHundredNS);
                }
            }

            // The text timebase comes from this file-level field, not from the channel, and
            // overrides the default only when present and parseable.
            string strTimebase = qualeliaFile.SafeQueryInfoByName("$PDA_Tbase"); //When analyzing text signals, we want to use the PDA timebase
            double dTimebase;
            if (!string.IsNullOrEmpty(strTimebase) && double.TryParse(strTimebase, out dTimebase))
            {
                // Scaled by the same 1e7 factor as the other timebases.
                timebase = (long)Math.Round(dTimebase * 10e6);
            }

            return strings;
        }

        /// <summary>
        /// An empty channelId reads a file-level info field; otherwise the field is read from that
        /// channel, giving "" when the channel lacks it and null when the file is closed, the ID is
        /// invalid or the channel is missing.
        /// </summary>
        public string ReadInfoField(string channelId, string infoName)
        {

            if (qualeliaFile == null)
                return null;

            if (string.IsNullOrEmpty(channelId))
                return qualeliaFile.SafeQueryInfoByName(infoName);

            ChannelID channelID = null;
            if (!ChannelID.TryParse(channelId, ref channelID))
                return null; //invalid id

            QualeliaChannelReader channel = qualeliaFile.QueryChannelByID(channelID);
            if (channel != null)
                return channel.SafeQueryInfoByName(infoName);

            return null;
        }


        /// <summary>
        /// Returns NaN for a missing, empty or unparseable value; invariant culture with
        /// NumberStyles.Float accepts "2.5" and "1e-3" but not "2,5".
        /// </summary>
        public double ReadInfoFieldAsDouble(string channelId, string infoName)
        {
            string infoValue = ReadInfoField(channelId, infoName);
            if (string.IsNullOrEmpty(infoValue))
                return double.NaN;
            double value;
            if (double.TryParse(infoValue, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return value;
            return double.NaN;
        }

        /// <summary>
        /// Returns the file's start and end times, or a zero-length range at the current time when
        /// no file is open.
        /// </summary>
        public TimeRange GetTimeRange()
        {
            DateTime dt = DateTime.Now;
            if (qualeliaFile == null)
            {
                return new TimeRange(dt.Ticks, TimeSpan.Zero);
            }
            
            try
            {
                // dt is updated first so that if reading EndTime throws, the fallback range starts
                // at the file's start time; if StartTime itself throws, it starts at the current
                // time.
                dt = qualeliaFile.StartTime;
                return new TimeRange(qualeliaFile.StartTime.Ticks, qualeliaFile.EndTime.Ticks);
            }
            catch (Exception)
            {                
                return new TimeRange(dt.Ticks, TimeSpan.Zero);
            }
        }

        /// <summary>
        /// Creates a reader that streams a channel in chunks; returns null under the same
        /// conditions as ReadSignal.
        /// </summary>
        public QualeliaIncrementalSignalReader CreateIncrementalReader(string id, bool bLengthBased, DataType dataType)
        {
            if (qualeliaFile == null)
                return null;

            ChannelID channelID = null;
            if (!ChannelID.TryParse(id, ref channelID))
                return null; //invalid id

            QualeliaChannelReader channel = qualeliaFile.QueryChannelByID(channelID);
            if (channel == null)
                return null;

            // Digital and event channels are read in raw mode; all other data types are not.
            bool digital = dataType == DataType.IoDigital || dataType == DataType.IoEvent;

            return new QualeliaIncrementalSignalReader(channel, bLengthBased ? XBaseType.XbaseLength : XBaseType.XbaseTime, digital);
        }


        /// <summary>
        /// Maps a file channel ID to a configuration SignalId; returns false with a default
        /// SignalId for invalid IDs so CreateSignal skips the channel.
        /// </summary>
        private bool ConvertFileIdToSignalId(ChannelID fileId, out SignalId sigId)
        {
            if (!fileId.Valid)
            {
                sigId = new SignalId();
                return false;
            }

            if (fileId.IsSubChannel)
            {
                // For sub-channels the parent ID uses DigitalSort while the sub-signal uses
                // Digital, giving a two-level ID under the parent signal.
                SignalId parentId = new SignalId(fileId.ModuleNumber, fileId.NumberInModule, fileId.DigitalSort);
                sigId = new SignalId(parentId, fileId.SubChannelNumber, fileId.Digital);
                return true;
            }
            else if (fileId.IsExpression)
            {
                // All expressions are placed under module number 8191, numbered by their
                // expression number.
                sigId = new SignalId(8191, fileId.ExpressionNumber, fileId.Digital);
                return true;
            }
            else
            {
                sigId = new SignalId(fileId.ModuleNumber, fileId.NumberInModule, fileId.Digital);
                return true;
            }
        }

        /// <summary>
        /// Collects a module's signals split into analog and digital lists; the CModule object is
        /// created empty and only gets its arrays in ToModule.
        /// </summary>
        private class CModuleBuilder : IComparable<CModuleBuilder>
        {
            protected IoConfiguration.CModule module;
            protected List<IoConfiguration.CSignal> analog;
            protected List<IoConfiguration.CSignal> digital;

            public CModuleBuilder(int moduleNr, string name, int imageIndex, int moduleType)
            {
                this.module = new IoConfiguration.CModule(name, moduleNr, imageIndex, moduleType,
                    new IoConfiguration.CSignal[0], new IoConfiguration.CSignal[0]);
                this.analog = new List<IoConfiguration.CSignal>();
                this.digital = new List<IoConfiguration.CSignal>();
            }

            public int ModuleNr { get { return module.ModuleNr; } }

            /// <summary>
            /// Signals are sorted by their Digital flag only; the reader is unused here and exists
            /// for the structured override.
            /// </summary>
            public virtual void AddSignal(IoConfiguration.CSignal signal, QualeliaChannelReader reader)
            {
                if (signal.Digital)
                    digital.Add(signal);
                else
                    analog.Add(signal);
            }

            /// <summary>
            /// Sorts both lists; when the first signal is a sub-signal, every CFileSignal in that
            /// list is renumbered 0, 1, 2... within the module in sorted order, so the resulting
            /// IDs are flat and consecutive.
            /// </summary>
            public virtual IoConfiguration.CModule ToModule()
            {
                analog.Sort();
                digital.Sort();
                if (analog.Count > 0)
                {
                    if (analog[0].Id.IsSubSignal)
                    {
                        for (int i = 0; i < analog.Count; i++)
                        {
                            CFileSignal file_signal = analog[i] as CFileSignal;
                            if (file_signal != null)
                                file_signal.ChangeSignalId(new SignalId(module.ModuleNr, i, false));
                        }
                    }
                }
                if (digital.Count > 0)
                {
                    if (digital[0].Id.IsSubSignal)
                    {
                        for (int i = 0; i < digital.Count; i++)
                        {
                            CFileSignal file_signal = digital[i] as CFileSignal;
                            if (file_signal != null)
                                file_signal.ChangeSignalId(new SignalId(module.ModuleNr, i, true));
                        }
                    }
                }

                // Assigns arrays to the same module object each call, so repeated calls return the
                // same instance.
                module.Analog = analog.ToArray();
                module.Digital = digital.ToArray();
                return module;
            }

            /// <summary>
            /// Ascending by module number; subtraction is used, which gives the right sign for
            /// module numbers of normal size.
            /// </summary>
            public int CompareTo(CModuleBuilder other)
            {
                return this.ModuleNr - other.ModuleNr;
            }
        }

        /// <summary>
        /// Module builder that groups sub-signals under connectors, one per distinct SignalNr of
        /// the sub-signal IDs; its analog and digital lists stay empty.
        /// </summary>
        private class CStructuredModuleBuilder : CModuleBuilder
        {
            private List<CConnectorBuilder> connectors;

            public CStructuredModuleBuilder(int moduleNr, string name, int imageIndex, int moduleType)
                : base(moduleNr, name, imageIndex, moduleType)
            {
                this.connectors = new List<CConnectorBuilder>();
            }

            public override void AddSignal(IoConfiguration.CSignal signal, QualeliaChannelReader reader)
            {
                // Non-sub signals are silently dropped, so a structured module contains only
                // connector signals.
                if (!signal.Id.IsSubSignal)
                    return;

                uint connectorNr = (uint)(signal.Id.SignalNr);
                CConnectorBuilder conBuilder = null;
                // Searches from the most recently added connector backwards; the first match is
                // used.
                for (int i = connectors.Count - 1; i >= 0; i--)
                {
                    if (connectors[i].ConnectorNr == connectorNr)
                    {
                        conBuilder = connectors[i];
                        break;
                    }
                }

                if (conBuilder == null)
                {                   
                    // The connector's name and base ID come from the first signal added to it;
                    // later signals on the same connector do not change them.
                    string connectorName = reader.SafeQueryInfoByName("connectorname");
                    // Connector icon depends on whether the module got the 265 icon in
                    // InternalGetConfig.
                    conBuilder = new CConnectorBuilder(signal.Id, connectorName, module.ImageIndex == 265 ? 13 : 50); //some standard icon index 
                    connectors.Add(conBuilder);
                }

                conBuilder.AddSignal(signal);
            }

            /// <summary>
            /// Returns a new CStructuredModule with connectors sorted by number; unlike the base
            /// class, sub-signal IDs are not renumbered.
            /// </summary>
            public override IoConfiguration.CModule ToModule()
            {
                connectors.Sort();
                CConnector[] cons = new CConnector[connectors.Count];
                for (int i = 0; i < connectors.Count; i++)
                    cons[i] = connectors[i].ToConnector();

                return new CStructuredModule(module.Name, module.ModuleNr, module.ImageIndex, module.ModuleType, cons);
            }
        }

        /// <summary>
        /// Holds the signals of one connector in the order they were added, keyed by the SignalNr
        /// of its first signal's ID.
        /// </summary>
        private class CConnectorBuilder : IComparable<CConnectorBuilder>
        {
            private SignalId baseId;
            private string name;
            private int imageIndex;
            private List<IoConfiguration.CSignal> signals;

            public CConnectorBuilder(SignalId baseId, string name, int imageIndex)
            {
                this.baseId = baseId;
                this.name = name;
                this.imageIndex = imageIndex;
                this.signals = new List<IoConfiguration.CSignal>();
            }

            public uint ConnectorNr { get { return this.baseId.SignalNr; } }

            public void AddSignal(IoConfiguration.CSignal signal)
            {
                this.signals.Add(signal);
            }

            public CConnector ToConnector()
            {
                return new CConnector(this.name, this.imageIndex, this.signals.ToArray(), this.baseId);
            }

            public int CompareTo(CConnectorBuilder other)
            {
                // The uint difference cast to int keeps the correct sign for small numbers; for
                // example connectors 3 and 5 give 3 - 5 = 4294967294 as uint, which casts to -2.
                return (int)(ConnectorNr - other.ConnectorNr);
            }
        }

        /// <summary>
        /// Collects a group's signals at explicit positions; groupNr orders groups and is kept
        /// apart from the CGroup object.
        /// </summary>
        private class CGroupBuilder : IComparable<CGroupBuilder>
        {
            private IoConfiguration.CGroup group;
            private int groupNr;
            private List<IoConfiguration.CSignal> signals;

            public CGroupBuilder(string name, bool bVector, int groupNr)
            {
                this.group = new IoConfiguration.CGroup(name, bVector, new IoConfiguration.CSignal[0]);
                this.groupNr = groupNr;
                this.signals = new List<IoConfiguration.CSignal>();
            }

            public string Name { get { return this.group.Name; } }
            public int GroupNr { get { return this.groupNr; } }

            public int NrSignals { get { return this.signals.Count; } }

            /// <summary>
            /// An index below the current count overwrites that slot, so a later signal with the
            /// same position replaces the earlier one.
            /// </summary>
            public void AddSignal(IoConfiguration.CSignal signal, int signalIndex)
            {
                if (signalIndex < signals.Count)
                {
                    signals[signalIndex] = signal;
                    return;
                }
                
                // Gaps are filled with null; with 2 signals and index 5, nulls go to slots 2, 3
                // and 4 and the signal to slot 5, so the final array can contain null entries.
                while (signalIndex > signals.Count) //pad rest until signalIndex too
                {
                    signals.Add(null);
                }

                signals.Add(signal);
            }

            /// <summary>
            /// Copies the list into the group's Signals and returns the same group instance each
            /// time.
            /// </summary>
            public IoConfiguration.CGroup ToGroup()
            {
                this.group.Signals = this.signals.ToArray();
                return this.group;
                
            }

            public int CompareTo(CGroupBuilder other)
            {
                // Ascending by group number via subtraction, matching CModuleBuilder.
                return this.groupNr - other.groupNr;
            }
        }

        #endregion
    }

    public static class QualeliaFileExtensions
    {
        /// <summary>
        /// Looks up a file-level info field, returning "" when the name is missing or the lookup
        /// throws, so callers can test with string.IsNullOrEmpty.
        /// </summary>
        public static string SafeQueryInfoByName(this QualeliaFileReader qualeliaFile, string infoName)
        {
            try
            {
                string val = "";
                if (qualeliaFile.InfoFields.TryGetValue(infoName, out val))
                    return val;
                else
                    return "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Same lookup for a channel's info fields, with "" for a missing name or any exception.
        /// </summary>
        public static string SafeQueryInfoByName(this QualeliaChannelReader reader, string infoName)
        {
            try
            {
                string val = "";
                if (reader.InfoFields.TryGetValue(infoName, out val))
                    return val;
                else
                    return "";
            }
            catch (Exception)
            {
                return "";
            }
        }
        
    }
    /// <summary>
    /// Streams one channel in chunks, keeping a read position inside the channel reader; XBase and
    /// XOffset are set once at construction in 100 ns units.
    /// </summary>
    public class QualeliaIncrementalSignalReader
    {
        public long XBase { get; }
        public long XOffset { get; }

        private QualeliaChannelReader reader;
        private XBaseType xType;
        private bool bUseRawMode;

        internal QualeliaIncrementalSignalReader(QualeliaChannelReader reader, XBaseType xType, bool bUseRawMode)
        {
            this.reader = reader;
            this.xType = xType;

            this.bUseRawMode = bUseRawMode;
            // Raw mode is a setting on the parent file reader, so it is switched on only around
            // InitIncrementalRead and turned off again right after.
            reader.Parent.RawMode = bUseRawMode;

            float timebase;
            float xOffset;
            reader.InitIncrementalRead(xType, out timebase, out xOffset);

            reader.Parent.RawMode = false;

            // Seconds are scaled by 1e7 as in the other read methods; Reset does not update these
            // values.
            this.XBase = (long)Math.Round(timebase * 10e6);
            this.XOffset = (long)Math.Round(xOffset * 10e6);
        }

        /// <summary>
        /// Restarts the incremental read from the beginning with the same x-base and raw mode.
        /// </summary>
        public void Reset()
        {
            reader.Parent.RawMode = bUseRawMode;

            float timebase;
            float xOffset;
            reader.InitIncrementalRead(xType, out timebase, out xOffset);

            reader.Parent.RawMode = false;
        }

        /// <summary>
        /// Passes the count straight to the channel reader and returns its result.
        /// </summary>
        public int Skip(int numberOfSamples)
        {
            return reader.SkipIncrementalRead(numberOfSamples);
        }

        /// <summary>
        /// The Read overloads differ only in element type; each forwards to the channel reader and
        /// returns its count.
        /// </summary>
        public int Read(int numberOfSamples, out float[] data)
        {
            return reader.IncrementalRead(numberOfSamples, out data);
        }

        public int Read(int numberOfSamples, out double[] data)
        {
            return reader.IncrementalRead(numberOfSamples, out data);
        }

        public int Read(int numberOfSamples, out bool[] data)
        {
            return reader.IncrementalRead(numberOfSamples, out data);
        }

        public int Read(int numberOfSamples, out long[] data)
        {
            return reader.IncrementalRead(numberOfSamples, out data);
        }
    }
}
