// Stand-in for the channel reader of the maker's file library qualeliaFilesLiteDotNet: serves the
// samples and texts of one channel of this stand-in's own XML layout, not of the real .dat format.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace qualelia.qualeliaFilesLiteDotNet
{
    public class QualeliaChannelReader
    {
        private readonly XElement element;
        private readonly ChannelID id;
        private readonly Dictionary<string, string> infoFields = new Dictionary<string, string>();
        private readonly float timeBase;
        private readonly float lengthBase;
        private readonly float xOffset;
        private readonly string kind;
        private double[] samples;
        private double[] positions;
        private string[] texts;
        private int readPosition;
        private bool readRaw;

        internal QualeliaChannelReader(QualeliaFileReader parent, XElement element)
        {
            Parent = parent;
            this.element = element;
            id = ChannelID.Parse((string)element.Attribute("id"));
            Name = (string)element.Attribute("name") ?? "";
            Unit = (string)element.Attribute("unit") ?? "";
            Comment1 = (string)element.Attribute("comment1") ?? "";
            Comment2 = (string)element.Attribute("comment2") ?? "";
            timeBase = ReadFloat("timebase");
            lengthBase = ReadFloat("lengthbase");
            xOffset = ReadFloat("xoffset");
            kind = (string)element.Attribute("data") ?? "float";
            XBaseType type;
            DefaultXBaseType = Enum.TryParse((string)element.Attribute("xbasetype"), out type) ? type : XBaseType.XbaseTime;
            QualeliaFileReader.ReadInfoFields(element, infoFields);
        }

        private float ReadFloat(string name)
        {
            string text = (string)element.Attribute(name);
            return string.IsNullOrEmpty(text) ? 0f : float.Parse(text, CultureInfo.InvariantCulture);
        }

        public QualeliaFileReader Parent { get; private set; }
        public string Name { get; private set; }
        public string Unit { get; private set; }
        public string Comment1 { get; private set; }
        public string Comment2 { get; private set; }
        public XBaseType DefaultXBaseType { get; private set; }
        public Dictionary<string, string> InfoFields { get { return infoFields; } }

        public ChannelID GetID()
        {
            return id;
        }

        /// <summary>Sample spacing in seconds or metres; 0 when the channel has none of that type.</summary>
        public float GetXBase(XBaseType type)
        {
            switch (type)
            {
                case XBaseType.XbaseTime: return timeBase;
                case XBaseType.XbaseLength: return lengthBase;
                default: return 0f;
            }
        }

        /// <summary>Parses the samples or texts once.</summary>
        internal void Load()
        {
            if (samples != null || texts != null)
                return;
            if (kind == "text")
            {
                List<XElement> entries = element.Elements("t").ToList();
                positions = entries.Select(t => double.Parse((string)t.Attribute("x"), CultureInfo.InvariantCulture)).ToArray();
                texts = entries.Select(t => t.Value).ToArray();
                return;
            }
            string values = (string)element.Element("samples") ?? "";
            samples = values.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)
                .Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
        }

        /// <summary>Distance from the recording start to the end of the channel, in the unit of the type.</summary>
        internal double Extent(XBaseType type)
        {
            Load();
            if (texts != null)
                return positions.Length == 0 ? 0 : positions.Max();
            return xOffset + samples.Length * (double)GetXBase(type);
        }

        private double Value(int index, bool raw)
        {
            double v = samples[index];
            return (!raw && double.IsNaN(v)) ? double.PositiveInfinity : v;
        }

        /// <summary>
        /// All samples: float[] (double[] for channels stored as "double", string[] for text channels),
        /// with the spacing and offset of the x-base type asked for.
        /// </summary>
        public void QueryData(XBaseType type, out float xBase, out float offset, out object data)
        {
            Load();
            xBase = GetXBase(type);
            offset = xOffset;
            bool raw = Parent.RawMode;
            if (texts != null)
                data = texts.Clone();
            else if (kind == "double")
                data = Enumerable.Range(0, samples.Length).Select(i => Value(i, raw)).ToArray();
            else
                data = Enumerable.Range(0, samples.Length).Select(i => (float)Value(i, raw)).ToArray();
        }

        /// <summary>Values with their own positions (non-equidistant data); samples are formatted as text.</summary>
        public void QueryNEData(XBaseType type, out double[] xPositions, out string[] strings)
        {
            Load();
            if (texts != null)
            {
                xPositions = (double[])positions.Clone();
                strings = (string[])texts.Clone();
                return;
            }
            double step = GetXBase(type);
            xPositions = Enumerable.Range(0, samples.Length).Select(i => xOffset + i * step).ToArray();
            strings = samples.Select(v => v.ToString("R", CultureInfo.InvariantCulture)).ToArray();
        }

        /// <summary>Starts reading from the first sample, in the file's current read mode.</summary>
        public void InitIncrementalRead(XBaseType type, out float xBase, out float offset)
        {
            Load();
            xBase = GetXBase(type);
            offset = xOffset;
            readRaw = Parent.RawMode;
            readPosition = 0;
        }

        private int Take(int numberOfSamples)
        {
            int count = Math.Max(0, Math.Min(numberOfSamples, (samples == null ? 0 : samples.Length) - readPosition));
            readPosition += count;
            return count;
        }

        public int SkipIncrementalRead(int numberOfSamples)
        {
            return Take(numberOfSamples);
        }

        public int IncrementalRead(int numberOfSamples, out double[] data)
        {
            int first = readPosition;
            data = new double[Take(numberOfSamples)];
            for (int i = 0; i < data.Length; i++)
                data[i] = Value(first + i, readRaw);
            return data.Length;
        }

        public int IncrementalRead(int numberOfSamples, out float[] data)
        {
            double[] values;
            int count = IncrementalRead(numberOfSamples, out values);
            data = values.Select(v => (float)v).ToArray();
            return count;
        }

        /// <summary>Digital reading: any value other than 0 is true.</summary>
        public int IncrementalRead(int numberOfSamples, out bool[] data)
        {
            double[] values;
            int count = IncrementalRead(numberOfSamples, out values);
            data = values.Select(v => v != 0).ToArray();
            return count;
        }

        public int IncrementalRead(int numberOfSamples, out long[] data)
        {
            double[] values;
            int count = IncrementalRead(numberOfSamples, out values);
            data = values.Select(v => double.IsNaN(v) || double.IsInfinity(v) ? 0L : (long)v).ToArray();
            return count;
        }
    }
}
