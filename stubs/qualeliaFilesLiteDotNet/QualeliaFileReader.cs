// Stand-in for the file reader of the maker's file library qualeliaFilesLiteDotNet: it opens this
// stand-in's own XML layout (written by QualeliaFileWriter), the real .dat format is not read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace qualelia.qualeliaFilesLiteDotNet
{
    public class QualeliaFileReader : IDisposable
    {
        private XElement root;
        private readonly Dictionary<string, string> infoFields = new Dictionary<string, string>();
        private readonly Dictionary<int, QualeliaModuleReader> modules = new Dictionary<int, QualeliaModuleReader>();
        private readonly List<QualeliaChannelReader> channels = new List<QualeliaChannelReader>();
        private readonly Dictionary<string, QualeliaChannelReader> channelsById = new Dictionary<string, QualeliaChannelReader>();

        /// <summary>True: all samples are parsed by Open; false: a channel's samples on its first read.</summary>
        public bool PreLoad { get; set; }

        /// <summary>
        /// Read mode taken by a channel when a read starts: raw reads hand out the stored values as they
        /// are; normal reads mark gaps (stored NaN) as positive infinity.
        /// </summary>
        public bool RawMode { get; set; }

        public Dictionary<string, string> InfoFields { get { return infoFields; } }
        public Dictionary<int, QualeliaModuleReader> Modules { get { return modules; } }
        public IEnumerable<QualeliaChannelReader> Channels { get { return channels; } }

        /// <summary>Throws when the file is missing, is not in this layout, or the password does not match.</summary>
        public void Open(string fileName, string password)
        {
            Dispose();
            XElement doc = XDocument.Load(fileName).Root;
            if (doc == null || doc.Name != QualeliaFileWriter.RootName)
                throw new InvalidDataException(fileName + " is no recording file.");
            string hash = (string)doc.Attribute("passwordhash");
            if (!string.IsNullOrEmpty(hash) && hash != QualeliaFileWriter.HashPassword(password))
                throw new UnauthorizedAccessException("Wrong password for " + fileName + ".");

            root = doc;
            ReadInfoFields(doc, infoFields);
            foreach (XElement m in doc.Elements("module"))
            {
                QualeliaModuleReader module = new QualeliaModuleReader((int)m.Attribute("nr"), (string)m.Attribute("name") ?? "", (int?)m.Attribute("icon") ?? 0);
                ReadInfoFields(m, module.InfoFields);
                modules[module.Number] = module;
            }
            foreach (XElement c in doc.Elements("channel"))
            {
                QualeliaChannelReader channel = new QualeliaChannelReader(this, c);
                channels.Add(channel);
                channelsById[channel.GetID().ToString()] = channel;
                if (PreLoad)
                    channel.Load();
            }
        }

        internal static void ReadInfoFields(XElement element, Dictionary<string, string> fields)
        {
            foreach (XElement info in element.Elements("info"))
                fields[(string)info.Attribute("name")] = (string)info.Attribute("value") ?? "";
        }

        /// <summary>Null when the file holds no channel with that id.</summary>
        public QualeliaChannelReader QueryChannelByID(ChannelID id)
        {
            QualeliaChannelReader channel;
            if (id == null || !channelsById.TryGetValue(id.ToString(), out channel))
                return null;
            return channel;
        }

        /// <summary>Start of the recording; throws when no file is open or it carries no start.</summary>
        public DateTime StartTime
        {
            get
            {
                string start = root == null ? null : (string)root.Attribute("start");
                if (string.IsNullOrEmpty(start))
                    throw new InvalidOperationException("No recording start known.");
                return DateTime.Parse(start, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }
        }

        /// <summary>Start plus the longest extent of the time based channels.</summary>
        public DateTime EndTime
        {
            get
            {
                DateTime start = StartTime;
                double seconds = 0;
                foreach (QualeliaChannelReader channel in channels)
                {
                    if (channel.DefaultXBaseType != XBaseType.XbaseLength)
                        seconds = Math.Max(seconds, channel.Extent(XBaseType.XbaseTime));
                }
                return start.AddTicks((long)Math.Round(seconds * TimeSpan.TicksPerSecond));
            }
        }

        public void Dispose()
        {
            root = null;
            infoFields.Clear();
            modules.Clear();
            channels.Clear();
            channelsById.Clear();
        }
    }

    public class QualeliaModuleReader
    {
        private readonly Dictionary<string, string> infoFields = new Dictionary<string, string>();

        internal QualeliaModuleReader(int number, string name, int iconIndex)
        {
            Number = number;
            Name = name;
            IconIndex = iconIndex;
        }

        public int Number { get; private set; }
        public string Name { get; private set; }
        public int IconIndex { get; private set; }
        public Dictionary<string, string> InfoFields { get { return infoFields; } }
    }
}
