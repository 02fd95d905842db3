/*
 * Turns the channels and header info of a data file, read through QualeliaFileReader and
 * QualeliaChannelReader, into serializable signal and I/O configuration objects.
 * CFileSignal.CreateSignal maps a channel's type info to a DataType, cleans its text fields,
 * derives an int timebase, reads optional min/max, and then builds a camera, scaled or plain
 * signal. CFileIoConfig and CFileSignal each keep a static set of reserved info-field names,
 * filled by their static constructors. The optional info-field lists collect only keys outside
 * those sets. They stay null until ExtractInfoFields runs, or until CreateSignal runs with
 * bExtractInfoFields set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using qualelia.qualeliaFilesLiteDotNet;
using qualelia.IoConfiguration;


namespace qualelia.DatFile
{
    [Serializable]
    public class CFileIoConfig : CIoConfig
    {
        protected string fileName;
        /// <summary>
        /// Null means the info fields were never extracted; an empty list means they were extracted
        /// and none were left after filtering.
        /// </summary>
        protected List<string> infoFields;
        protected static HashSet<string> ReservedInfoFields;


        /// <summary>
        /// Passes an empty file name and zero-length module and group arrays to the main
        /// constructor.
        /// </summary>
        public CFileIoConfig() : this("", new CModule[0], new CGroup[0])
        {
        }

        public CFileIoConfig(string fileName, CModule[] modules, CGroup[] groups)
            : base(modules, groups)
        {
            this.fileName = fileName;
            this.infoFields = null;
        }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public List<string> InfoFields
        {
            get { return infoFields; }
            set { infoFields = value; }
        }

        /// <summary>
        /// Discards any earlier list and builds a new one holding each file-level info key that is
        /// not in ReservedInfoFields, in the order file.InfoFields.Keys enumerates them.
        /// </summary>
        public void ExtractInfoFields(QualeliaFileReader file)
        {
            infoFields = new List<string>();
            foreach (string info in file.InfoFields.Keys)
            {
                if (!ReservedInfoFields.Contains(info))
                    infoFields.Add(info);
            }
        }

        /// <summary>
        /// Runs once, before the first use of the class, so ExtractInfoFields can always rely on
        /// ReservedInfoFields being filled.
        /// </summary>
        static CFileIoConfig()
        {
            ReservedInfoFields = new HashSet<string>();
            ReservedInfoFields.Add("typ");
            ReservedInfoFields.Add("$PDA_RefTimestamp");
            ReservedInfoFields.Add("version");
            ReservedInfoFields.Add("PDAKeyInfo");
            ReservedInfoFields.Add("PDAKeyInfo2");
            ReservedInfoFields.Add("PDADongleId");
            ReservedInfoFields.Add("$PDA_SystemTimeUsed");
        }
    }

    [Serializable]
    public class CFileSignal : CSignal
    {
        protected string fileSignalId;
        protected bool bLengthBased;
        protected bool bIsExpression;
        protected List<string> infoFields;
        protected static HashSet<string> ReservedInfoFields;

        /// <summary>
        /// bLengthBased and bIsExpression stay false here; CreateSignal sets both right after it
        /// constructs the signal.
        /// </summary>
        public CFileSignal(SignalId id, string fileSignalId, string name, string unit, DataType type, int timebase, 
            string comment1, string comment2)
            : base(id, name, unit, type, timebase, true, false, comment1, comment2)
        {
            this.fileSignalId = fileSignalId;
            this.infoFields = null;
        }

        /// <summary>
        /// With no type info given, the data type comes only from the id: Digital for digital ids,
        /// Raw otherwise, with empty name, unit and comments.
        /// </summary>
        public CFileSignal(SignalId id, string fileSignalId, int timebase, bool bLengthBased, bool bIsExpression)
            : base(id, "", "", id.Digital ? DataType.Digital : DataType.Raw, timebase, true, false, "", "")
        {
            this.fileSignalId = fileSignalId;
            this.bLengthBased = bLengthBased;
            this.bIsExpression = bIsExpression;
            this.infoFields = null;
        }

        public string FileSignalId
        {
            get { return fileSignalId; }
        }

        public bool LengthBased
        {
            get { return bLengthBased; }
        }

        public bool IsExpression
        {
            get { return bIsExpression; }
        }

        public List<string> InfoFields
        {
            get { return infoFields; }
        }
        /// <summary>
        /// These setters write the base fields directly, so unlike CreateSignal they do not pass
        /// values through CheckForInvalidCharacters.
        /// </summary>
        public void SetName(string name)
        {
            this.name = name;
        }
        public void SetUnit(string unit)
        {
            this.unit = unit;
        }
        public void SetTimebase(int timebase)
        {
            this.timebase = timebase;
        }

        /// <summary>
        /// Returns null for an analog type it does not know, for a digital channel typed "video",
        /// and for a camera channel when capture is not allowed or no video server is found, so
        /// callers must handle null.
        /// </summary>
        public static CFileSignal CreateSignal(SignalId id, string fileSignalId, long globalTimebase, bool bIsExpression, bool bExtractInfoFields, bool bAllowCapture, QualeliaChannelReader reader)
        {
            // data type
            string dtype = reader.SafeQueryInfoByName("$PDA_Typ");
            DataType type = DataType.Digital;
            string camera = "";
            string videoServer = "";
            // A prefix is stripped before matching, so "nr_int16" and "r3_int16" are both treated
            // as "int16".
            if (!id.Digital)
            {
                // eliminate prefixes of new raw formats
                if (dtype.StartsWith("nr_"))
                    dtype = dtype.Substring(3);
                else if (dtype.StartsWith("r3_"))
                    dtype = dtype.Substring(3);

                // An empty type string also maps to Raw, so an analog channel without type info
                // still becomes a signal.
                if (dtype == "int16" || dtype == "int16dualscale"
                    || dtype == "real" || dtype == "")
                {
                    type = DataType.Raw;
                }
                else if (dtype == "int32" || dtype == "double")
                {
                    type = DataType.Integer;
                }
                else if (dtype == "text")
                {
                    type = DataType.Text;
                }
                else if (dtype == "int64")
                {
                    // could be a video signal
                    camera = reader.SafeQueryInfoByName("$PDA_Camera");
                    if (!string.IsNullOrEmpty(camera))
                    {
                        if (!bAllowCapture)
                            return null;

                        // search for video server. Either module or global specific
                        if (!reader.Parent.Modules[(int)id.ModuleNr].InfoFields.TryGetValue("Capture.VideoServer", out videoServer)
                            && !reader.Parent.InfoFields.TryGetValue(string.Format("Module_{0}.CaptureCAM.VideoServer", id.ModuleNr), out videoServer))
                        {
                            return null;
                        }
                    }
                    type = DataType.Image;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                if (dtype == "video")
                    return null;
            }

            string name = CheckForInvalidCharacters(reader.Name);
            string unit = id.Digital ? "" : CheckForInvalidCharacters(reader.Unit);
            string comment1 = CheckForInvalidCharacters(reader.Comment1);
            string comment2 = CheckForInvalidCharacters(reader.Comment2);
            long timebase = globalTimebase;
            // A positive x base is scaled by 10,000,000 and rounded, e.g. 0.001 gives 10000;
            // otherwise the global timebase is kept.
            float timeFunction_resultingMicroSec = reader.GetXBase(reader.DefaultXBaseType);
            if (timeFunction_resultingMicroSec > 0)
                timebase = (long)Math.Round(timeFunction_resultingMicroSec * 10000000f);

            int finalTimebase;
            // Large values are divided down to fit an int, e.g. 5,000,000,000 gives ratio 2 and a
            // final 5,000,000,000 / 3 = 1,666,666,666; dividing by ratio + 1 keeps the result
            // below Int32.MaxValue.
            if (timebase > Int32.MaxValue)
            {
                long ratio = timebase / Int32.MaxValue;
                finalTimebase = (int)(timebase / (ratio + 1));
            }
            else
            {
                finalTimebase = (int)timebase;
            }

            // optional min and max
            double min = Double.NaN;
            double max = Double.NaN;
            if (!id.Digital)
            {
                // Two different approaches to find min/max.
                // prefer visualmin/max over minscale/maxscale if both are found.
                string visualmin = reader.SafeQueryInfoByName("visualmin");
                // If visualmin is present at all, minscale/maxscale are never consulted, even when
                // visualmin fails to parse; a failed TryParse sets min to 0 while max stays NaN,
                // so a plain signal results.
                if (!string.IsNullOrEmpty(visualmin))
                {
                    if (double.TryParse(visualmin, out min))  // conversion NOT in invariant culture. Seems to be a problem...
                        double.TryParse(reader.SafeQueryInfoByName("visualmax"), out max);  // conversion NOT in invariant culture, leads to max = 0 in these cases.
                }
                else
                {
                    string scalemin = reader.SafeQueryInfoByName("minscale");
                    if (!string.IsNullOrEmpty(scalemin) && double.TryParse(scalemin, out min) )
                        double.TryParse(reader.SafeQueryInfoByName("maxscale"), out max);
                }
            }

            CFileSignal sig = null;
            // A video server takes precedence, so a camera signal never carries min/max even if
            // scale info was read.
            if (!string.IsNullOrEmpty(videoServer))
            {
                sig = new CCameraFileSignal(id, fileSignalId, name, unit, type, finalTimebase, comment1, comment2, videoServer, camera);
            }
            else if (!Double.IsNaN(max) && !Double.IsNaN(min))
            {
                sig = new CScaledFileSignal(id, fileSignalId, name, unit, type, finalTimebase, comment1, comment2, min, max);
            }
            else
            {
                sig = new CFileSignal(id, fileSignalId, name, unit, type, finalTimebase, comment1, comment2);
            }
            // Set after construction because the constructors used above leave these flags false.
            sig.bLengthBased = (reader.DefaultXBaseType == XBaseType.FromX);
            sig.bIsExpression = bIsExpression;
            
            // Filters with the channel-level reserved set, not the file-level one; when not
            // requested, InfoFields stays null.
            if (bExtractInfoFields)
            {
                sig.infoFields = new List<string>();
                foreach (string info in reader.InfoFields.Keys)
                {
                    if (!ReservedInfoFields.Contains(info))
                        sig.InfoFields.Add(info);
                }
            }

            return sig;
        }

        public void ChangeSignalId(SignalId newId)
        {
            this.id = newId;
        }

        static CFileSignal()
        {
            ReservedInfoFields = new HashSet<string>();
            ReservedInfoFields.Add("beginchannel");
            ReservedInfoFields.Add("channel_offset");
            ReservedInfoFields.Add("digchannel");
            ReservedInfoFields.Add("lengthbased");
            ReservedInfoFields.Add("$PDA_Typ");
            ReservedInfoFields.Add("group");
            ReservedInfoFields.Add("vector");
        }
        /// <summary>
        /// Replaces each character below 0x20 (tab, newline and other control characters) with a
        /// space, e.g. "A\tB" becomes "A B". Null passes through unchanged, and the same string
        /// instance is returned when nothing needs replacing. The builder is created only at the
        /// first bad character, and the clean prefix before it is copied in at that point.
        /// </summary>
        public static string CheckForInvalidCharacters(string input)
        {
            if (input == null)
                return input;

            StringBuilder sb = null;
            for (int i = 0; i < input.Length; ++i)
            {
                char c = input[i];
                if (c < 0x20)
                {
                    if (sb == null)
                    {
                        sb = new StringBuilder();
                        sb.Append(input, 0, i);
                    }
                    c = ' ';
                }
                if (sb != null)
                    sb.Append(c);
            }
            return sb == null ? input : sb.ToString();
        }
    }

    /// <summary>
    /// Carries the display or scale range that CreateSignal read from visualmin/visualmax or
    /// minscale/maxscale.
    /// </summary>
    [Serializable]
    public class CScaledFileSignal : CFileSignal
    {
        protected double min;
        protected double max;

        public CScaledFileSignal(SignalId id, string fileSignalId, string name, string unit, DataType type, 
            int timebase, string comment1, string comment2, double min, double max) : 
            base(id, fileSignalId, name, unit, type, timebase, comment1, comment2)
        {
            this.min = min;
            this.max = max;
        }

        public double Min
        {
            get { return min; }
        }
        public double Max
        {
            get { return max; }
        }
    }

    /// <summary>
    /// Built by CreateSignal only for int64 channels that have a camera entry and a video server
    /// found at module or file level.
    /// </summary>
    [Serializable]
    public class CCameraFileSignal : CFileSignal
    {
        protected string videoServer;
        protected string camera;

        public CCameraFileSignal(SignalId id, string fileSignalId, string name, string unit, DataType type, 
            int timebase, string comment1, string comment2, string videoServer, string camera) :
            base(id, fileSignalId, name, unit, type, timebase, comment1, comment2)
        {
            this.videoServer = videoServer;
            this.camera = camera;
        }

        public string VideoServer
        {
            get { return videoServer; }
        }

        public string Camera
        {
            get { return camera; }
        }

        /// <summary>
        /// Lets code that holds a base signal reference tell camera signals apart without a type
        /// check.
        /// </summary>
        public override bool IsCamera => true;
    }

}
