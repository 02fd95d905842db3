/*
 * Describes a digital filter of one of four kinds by four (frequency, gain) points plus order,
 * implementation, approximation and window. The point array has four slots, but which slot is a
 * pass or stop edge depends on Selectivity. Pass1, Stop1, Pass2 and Stop2 translate roles into
 * slots and together cover all four slots for every kind: for low-pass the slots are 0,1,2,3; for
 * band-stop 0,1,3,2; for high-pass and band-pass 1,0,2,3. Changing Selectivity remaps the existing
 * points, so the order of assignments matters in Clone and when loading. A filter can also be read
 * from a binary file with length-prefixed strings.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.Drawing.Design;


using System.Resources;


using qualelia.Utility;
using System.Xml.Serialization;

namespace cytaRio.Shared.Preprocessing
{
    /// <summary>
    /// One point of the response. Because it is a struct, the role properties return copies, which
    /// is why the Freq and Gain setters below read the whole point, change one field and write the
    /// point back.
    /// </summary>
    [Serializable]
    public struct FilterPoint
    {
        public double Freq;
        public double Gain;

        /// <summary>
        /// Gain defaults to -3.0, the value InitializePoints uses for pass edges.
        /// </summary>
        public FilterPoint(double f)
        {
            Freq = f;
            Gain = -3.0;
        }

        public FilterPoint(double f, double g)
        {
            Freq = f;
            Gain = g;
        }
    }

    [Serializable]
    public class FilterConfiguration : PreprocessConfiguration
    {
        /// <summary>
        /// These are public mutable statics: changing one changes the defaults used by every later
        /// instance, by Simplify and by XML loading.
        /// </summary>
        public static int DefaultOrder = 0;
        public static double DefaultCutoffFrequency = 100.0;
        public static FilterSelectivity DefaultSelectivity = FilterSelectivity.LowPass;
        public static FilterImplementation DefaultImplementation = FilterImplementation.IIR;
        public static FilterApproximation DefaultApproximation = FilterApproximation.Butterworth;
        public static FilterWindow DefaultFilterWindow = FilterWindow.Rectangular;

        /// <summary>
        /// The smallest gap kept between slots 1 and 2 when a one-edge filter becomes a band
        /// filter.
        /// </summary>
        private static readonly double MinFreqDelta = 0.005;

        protected int order;
        protected FilterSelectivity selectivity;
        /// <summary>
        /// Holds four slots once construction has finished.
        /// </summary>
        protected FilterPoint[] points;

        public FilterConfiguration()
            : this(DefaultSelectivity, DefaultOrder, DefaultCutoffFrequency)
        {

        }

        /// <summary>
        /// freq2 matters only for band kinds, where it becomes the second edge at twice the default
        /// cutoff.
        /// </summary>
        public FilterConfiguration(SpecificPreprocessType specificPreprocessType)
            : this(GetSelectivity(specificPreprocessType), DefaultOrder, DefaultCutoffFrequency, 2 * DefaultCutoffFrequency)
        {

        }

        public FilterConfiguration(FilterSelectivity selectivity)
            : this(selectivity, DefaultOrder, DefaultCutoffFrequency, 2 * DefaultCutoffFrequency)
        {

        }

        public FilterConfiguration(FilterSelectivity sel, int order, double freq1)
            : this(sel, order, freq1, 2 * DefaultCutoffFrequency)
        {

        }

        /// <summary>
        /// The selectivity field is set directly, not through the Selectivity setter, because that
        /// setter reads points, which don't exist yet. Name is assigned again here because the base
        /// constructor read SpecificPreprocessType before selectivity was set.
        /// </summary>
        public FilterConfiguration(FilterSelectivity sel, int order, double freq1, double freq2)
        {
            Implementation = DefaultImplementation;
            Approximation = DefaultApproximation;
            Window = DefaultFilterWindow;

            this.order = order;
            selectivity = sel;
            InitializePoints(freq1, freq2);

            this.Name = EnumUtilityShared.GetStringByEnum(this.SpecificPreprocessType);
            this.Comment = string.Empty;
        }

        /// <summary>
        /// Rebuilds the points from the pass band edge frequencies 
        /// and resets order, implementation, window and approximation to the defaults
        /// </summary>
        public void Simplify()
        {
            // Takes the first pass edge (slot 0 for low-pass and band-stop, slot 1 otherwise) and,
            // for band kinds, the second pass edge, then rebuilds all four points from them.
            // Example: a band-pass filter with pass edges at 100 and 300 becomes (75,-20),
            // (100,-3), (300,-3) and (375,-20). High-pass and low-pass leave freq2 at 0, which
            // InitializePoints doesn't use for them.
            double freq1 = (this.Selectivity == FilterSelectivity.LowPass || this.Selectivity == FilterSelectivity.BandStop)  ? this.points[0].Freq : this.points[1].Freq;
            double freq2 = 0;
            if (this.Selectivity == FilterSelectivity.BandPass) 
                freq2 = this.points[2].Freq;
            else if (this.Selectivity == FilterSelectivity.BandStop)
                freq2 = this.points[3].Freq;

            this.InitializePoints(freq1, freq2);
            Order = FilterConfiguration.DefaultOrder;
            Implementation = FilterConfiguration.DefaultImplementation;
            Window = FilterConfiguration.DefaultFilterWindow;
            Approximation = FilterConfiguration.DefaultApproximation;
        }

        /// <summary>
        /// compares the relevant points (2 for low and high pass, otherwise 4), if 1 is different, returns false
        /// </summary>
        public bool EqualFilterPoints(FilterConfiguration other, FilterSelectivity filterSelectivity)
        {
            // Low-pass and high-pass compare slots 0 and 1; every other kind compares all four
            // slots. The kind passed in decides this, not either object's own Selectivity, and the
            // doubles are compared exactly.
            int num = ((filterSelectivity == FilterSelectivity.HighPass || filterSelectivity == FilterSelectivity.LowPass) ? 2 : 4);
            for (int i = 0; i < Math.Min(num, this.points.Length); i++) 
            {
                if (this.points[i].Freq != other.points[i].Freq || this.points[i].Gain != other.points[i].Gain)
                    return false;
            }
            return true;           
        }
        /// <summary>
        /// Builds all four slots from one or two edge frequencies. Pass edges get -3 and stop edges
        /// get -20 at fixed ratios to the edges. Example, low-pass at 100: (100,-3), (125,-20),
        /// (175,-20), (200,-3). For low-pass and high-pass the last two slots are derived from
        /// freq1 alone.
        /// </summary>
        private void InitializePoints(double freq1, double freq2)
        {
            switch (Selectivity)
            {
                case FilterSelectivity.LowPass:
                    points = new FilterPoint[4]
                    {
                        new FilterPoint(freq1,            -3.0),
                        new FilterPoint(freq1 * 1.25,     -20.0),
                        new FilterPoint(freq1 * 1.75,     -20.0),
                        new FilterPoint(freq1 * 2,         -3.0)
                    };
                    break;
                case FilterSelectivity.HighPass:
                    points = new FilterPoint[4]
                    {
                        new FilterPoint(freq1 * 0.75,    -20.0),
                        new FilterPoint(freq1,            -3.0),
                        new FilterPoint(freq1 * 1.75,    -20.0),
                        new FilterPoint(freq1 * 2,        -3.0)
                    };
                    break;
                case FilterSelectivity.BandPass:
                    points = new FilterPoint[4]
                    {
                        new FilterPoint(freq1 * 0.75,    -20.0),
                        new FilterPoint(freq1,            -3.0),
                        new FilterPoint(freq2,            -3.0),
                        new FilterPoint(freq2 * 1.25,    -20.0)
                    }; 
                    break;
                case FilterSelectivity.BandStop:
                    points = new FilterPoint[4]
                    {
                        new FilterPoint(freq1,            -3.0),
                        new FilterPoint(freq1 * 1.25,    -20.0),
                        new FilterPoint(freq2 * 0.75,    -20.0),
                        new FilterPoint(freq2,            -3.0)
                    };
                    break;
                default:
                    // Any selectivity outside the four kinds throws here, so a constructor given
                    // such a value fails.
                    throw new NotImplementedException();
                
            }
        }

        /// <summary>
        /// Maps the kind back; any other selectivity reports None.
        /// </summary>
        public override SpecificPreprocessType SpecificPreprocessType
        {
            get
            {
                if (Selectivity == FilterSelectivity.LowPass)
                {
                    return SpecificPreprocessType.LowPass;
                }
                else if (Selectivity == FilterSelectivity.HighPass)
                {
                    return SpecificPreprocessType.HighPass;
                }
                else if (Selectivity == FilterSelectivity.BandPass)
                {
                    return SpecificPreprocessType.BandPass;
                }
                else if (Selectivity == FilterSelectivity.BandStop)
                {
                    return SpecificPreprocessType.BandStop;
                }
                else
                {
                    return SpecificPreprocessType.None;
                }
            }
        }

        /// <summary>
        /// Every type that isn't a filter kind, including None, Envelope and DownSample, gets
        /// DefaultSelectivity.
        /// </summary>
        public static FilterSelectivity GetSelectivity(SpecificPreprocessType specificPreprocessType)
        {
            if (specificPreprocessType == SpecificPreprocessType.LowPass)
            {
                return FilterSelectivity.LowPass;
            }
            else if (specificPreprocessType == SpecificPreprocessType.HighPass)
            {
                return FilterSelectivity.HighPass;
            }
            else if (specificPreprocessType == SpecificPreprocessType.BandPass)
            {
                return FilterSelectivity.BandPass;
            }
            else if (specificPreprocessType == SpecificPreprocessType.BandStop)
            {
                return FilterSelectivity.BandStop;
            }
            else
            {
                return FilterConfiguration.DefaultSelectivity;
            }
        }

        public static SpecificPreprocessType GetSpecificPreprocessType(FilterSelectivity filterSelectivity)
        {
            if (filterSelectivity == FilterSelectivity.LowPass)
            {
                return SpecificPreprocessType.LowPass;
            }
            else if (filterSelectivity == FilterSelectivity.HighPass)
            {
                return SpecificPreprocessType.HighPass;
            }
            else if (filterSelectivity == FilterSelectivity.BandPass)
            {
                return SpecificPreprocessType.BandPass;
            }
            else if (filterSelectivity == FilterSelectivity.BandStop)
            {
                return SpecificPreprocessType.BandStop;
            }
            else
            {
                return SpecificPreprocessType.None;
            }
        } 

        public int Order 
        {
            get { return order; }
            set 
            { 
                // Clamped to the range 0 to 200: 250 becomes 200 and -5 becomes 0.
                order = Math.Max(Math.Min(value, 200), 0); 
            }
        }

        public FilterSelectivity Selectivity
        {
            get { return selectivity; }
            // Remaps the existing points before storing the new kind. The lower gain of slots 0
            // and 1 becomes the stop gain and the higher one the pass gain, and both are placed to
            // suit the new layout; if those two gains are equal, all four slots end up equal. Slot
            // 1 is raised to at least slot 0's frequency. Only a change from low-pass or high-pass
            // to a band kind moves slots 2 and 3. Example: the default low-pass at 100 switched to
            // band-pass becomes (100,-20), (125,-3), (175,-3), (200,-20).
            set 
            {
                double minGain = Math.Min(points[0].Gain, points[1].Gain);
                double maxGain = Math.Max(points[0].Gain, points[1].Gain);
                if (value == FilterSelectivity.HighPass || value == FilterSelectivity.BandPass)
                {
                    points[0].Gain = points[3].Gain = minGain;
                    points[1].Gain = points[2].Gain = maxGain;
                }
                else
                {
                    points[0].Gain = points[3].Gain = maxGain;
                    points[1].Gain = points[2].Gain = minGain;
                }

                points[1].Freq = Math.Max(points[0].Freq, points[1].Freq);

                if (value == FilterSelectivity.BandStop || value == FilterSelectivity.BandPass)
                {
                    if (selectivity == FilterSelectivity.LowPass || selectivity == FilterSelectivity.HighPass)
                    {
                        // Slot 2 stays at least MinFreqDelta above slot 1, and slot 3 gets the
                        // same width above slot 2 as slot 1 has above slot 0.
                        points[2].Freq = Math.Max(points[1].Freq + MinFreqDelta, points[2].Freq);
                        points[3].Freq = points[2].Freq + points[1].Freq - points[0].Freq;
                    }
                }

                // Stored last because the branch above compares the new kind with the previous
                // one.
                selectivity = value; 
            }
        }


        public FilterImplementation Implementation { get; set; }

        public FilterApproximation Approximation { get; set; }

        public FilterWindow Window { get; set; }

        public FilterPoint Pass1 
        {
            get 
            {
                return Selectivity == FilterSelectivity.LowPass ||
                       Selectivity == FilterSelectivity.BandStop ? points[0] : points[1];
            }
            set 
            {
                if (Selectivity == FilterSelectivity.LowPass ||
                    Selectivity == FilterSelectivity.BandStop)
                {
                    points[0] = value;
                }
                else
                {
                    points[1] = value;
                }
            }
        }

        public double Pass1Freq
        {
            get { FilterPoint f = Pass1; return f.Freq; }
            set { FilterPoint f = Pass1; f.Freq = value; Pass1 = f; }
        }

        public double Pass1Gain
        {
            get { FilterPoint f = Pass1; return f.Gain; }
            set { FilterPoint f = Pass1; f.Gain = value; Pass1 = f; }
        }

        public FilterPoint Stop1 
        {
            get 
            {
                return Selectivity == FilterSelectivity.LowPass ||
                       Selectivity == FilterSelectivity.BandStop ? points[1] : points[0];
            }
            set 
            {
                if (Selectivity == FilterSelectivity.LowPass ||
                    Selectivity == FilterSelectivity.BandStop)
                {
                    points[1] = value;
                }
                else
                {
                    points[0] = value;
                }
            }
        }

        public double Stop1Freq
        {
            get { FilterPoint f = Stop1; return f.Freq; }
            set { FilterPoint f = Stop1; f.Freq = value; Stop1 = f; }
        }

        public double Stop1Gain
        {
            get { FilterPoint f = Stop1; return f.Gain; }
            set { FilterPoint f = Stop1; f.Gain = value; Stop1 = f; }
        }

        /// <summary>
        /// For low-pass and high-pass, Pass2 and Stop2 are slots 2 and 3. These are not edges of
        /// that kind, but they are still saved and loaded.
        /// </summary>
        public FilterPoint Pass2
        {
            get 
            {
                return Selectivity == FilterSelectivity.BandStop ? points[3] : points[2]; 
            }
            set 
            {
                if (Selectivity == FilterSelectivity.BandStop)
                {
                    points[3] = value;
                }
                else
                {
                    points[2] = value;
                }
            }
        }

        public double Pass2Freq
        {
            get { FilterPoint f = Pass2; return f.Freq; }
            set { FilterPoint f = Pass2; f.Freq = value; Pass2 = f; }
        }

        public double Pass2Gain
        {
            get { FilterPoint f = Pass2; return f.Gain; }
            set { FilterPoint f = Pass2; f.Gain = value; Pass2 = f; }
        }

        public FilterPoint Stop2
        {
            get 
            {
                return Selectivity == FilterSelectivity.BandStop ? points[2] : points[3]; 
            }
            set 
            {
                if (Selectivity == FilterSelectivity.BandStop)
                {
                    points[2] = value;
                }
                else
                {
                    points[3] = value;
                }

            }
        }

        public double Stop2Freq
        {
            get { FilterPoint f = this.Stop2; return f.Freq; }
            set { FilterPoint f = this.Stop2; f.Freq = value; this.Stop2 = f; }
        }

        public double Stop2Gain
        {
            get { FilterPoint f = this.Stop2; return f.Gain; }
            set { FilterPoint f = this.Stop2; f.Gain = value; this.Stop2 = f; }
        }

        /// <summary>
        /// Selectivity must come before the four points in this initializer. The new object starts
        /// as a default low-pass filter, the setter remaps those default points, and then Pass1,
        /// Pass2, Stop1 and Stop2 overwrite all four slots using the new kind's layout. Order goes
        /// through its clamp.
        /// </summary>
        public override PreprocessConfiguration Clone()
        {
            return new FilterConfiguration
            {
                Name = name,
                Comment = comment,
                Selectivity = selectivity,
                Order = Order,
                Approximation = Approximation,
                Implementation = Implementation,
                Window = Window,
                Pass1 = Pass1,
                Pass2 = Pass2,
                Stop1 = Stop1,
                Stop2 = Stop2,
            };
        }

        /// <summary>
        /// Reads, in this order: a signature string, an int version (values below 1 are rejected),
        /// name, comment, four ints for selectivity, implementation, approximation and window, an
        /// ignored flags int, and then four pairs of doubles (frequency, gain) straight into slots
        /// 0 to 3. Order is not in the file and keeps its current value.
        /// </summary>
        public void LoadFromFile(string file)
        {
            try
            {
                using (System.IO.BinaryReader reader = new System.IO.BinaryReader(System.IO.File.Open(file, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite)))
                {
                    if (ReadString(reader) != "QUALELIA_Filter") throw new Exception("InvalidFilterFile");
                    if (reader.ReadInt32() < 1) throw new Exception("InvalidFilterFile");
                    Name = ReadString(reader);
                    Comment = ReadString(reader);
                    // Assigned to the field, skipping the setter, so the file's points are taken
                    // without remapping.
                    this.selectivity = (FilterSelectivity)reader.ReadInt32();
                    this.Implementation = (FilterImplementation)reader.ReadInt32();
                    this.Approximation = (FilterApproximation)reader.ReadInt32();
                    this.Window = (FilterWindow)reader.ReadInt32();
                    reader.ReadInt32(); //flags
                    for (int i = 0; i < 4; i++)
                    {
                        points[i] = new FilterPoint(reader.ReadDouble(), reader.ReadDouble());
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a wrong signature or version, is logged and rethrown as a
                // FileFormatException carrying the file's URI. Fields assigned before the failure
                // keep their new values.
                qualelia.Logging.qualeliaLogger.DebugFormat("Error on parsing filter file: " + file, ex);
                throw new System.IO.FileFormatException(new Uri(file), ex);
            }
        }

        /// <summary>
        /// Reads a length prefix, then length times character-size bytes; one-byte characters are
        /// decoded with Encoding.Default and two-byte characters with Encoding.Unicode.
        /// </summary>
        private string ReadString(System.IO.BinaryReader reader)
        {
            int charSize;
            uint strLength = this.ReadStringLength(reader, out charSize);
            byte[] data = reader.ReadBytes((int)strLength * charSize);
            return charSize == 1 ? System.Text.Encoding.Default.GetString(data) : System.Text.Encoding.Unicode.GetString(data);
        }

        /// <summary>
        /// A variable-length prefix. A byte below 0xFF is the length itself. 0xFF escapes to a
        /// UInt16. A UInt16 of 0xFFFE switches to two-byte characters and starts again with a byte.
        /// A UInt16 of 0xFFFF escapes to a UInt32. Example: the bytes FF FE FF 05 give five
        /// two-byte characters, ten bytes of data.
        /// </summary>
        private uint ReadStringLength(System.IO.BinaryReader reader, out int charSize)
        {
            charSize = 1;
            byte flag = reader.ReadByte();
            if (flag < 0xFF) return flag;

            ushort len = reader.ReadUInt16();
            if (len == 0xfffe) //unicode
            {
                charSize = 2;
                flag = reader.ReadByte();
                if (flag < 0xFF) return flag;

                len = reader.ReadUInt16();
            }

            if (len < 0xffff) return len;

            return reader.ReadUInt32();
        }

    }
}
