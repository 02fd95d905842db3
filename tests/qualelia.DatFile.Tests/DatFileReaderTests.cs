/*
 * Writes small qualelia .dat recordings with the file writer and reads them back through the
 * reader that offline trends use. The tests check the configuration it builds (modules, signals,
 * groups, connectors and info fields), sample, double and text reads, the time range, password
 * handling and chunked reading. xUnit makes a new instance for each test, so every test gets its
 * own GUID-named file, which Dispose deletes.
 */
using System;
using System.IO;
using System.Linq;
using qualelia;
using qualelia.DatFile;
using qualelia.IoConfiguration;
using qualelia.qualeliaFilesLiteDotNet;
using Xunit;

namespace qualelia.DatFile.Tests
{
    public class DatFileReaderTests : IDisposable
    {
        private readonly string file = Path.Combine(Path.GetTempPath(), "datfile_" + Guid.NewGuid().ToString("N") + ".dat");
        /// <summary>
        /// A fixed UTC start. The first test compares it, in ticks, with the start of the time
        /// range.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2024, 3, 1, 8, 0, 0, DateTimeKind.Utc);

        public void Dispose()
        {
            if (File.Exists(file)) File.Delete(file);
        }

        /// <summary>
        /// Adds a channel with a 1 ms timebase. Its type is given only through the $PDA_Typ info
        /// field.
        /// </summary>
        private QualeliaChannelWriter Channel(QualeliaFileWriter w, string id, string name, string type, params double[] samples)
        {
            QualeliaChannelWriter c = w.AddChannel(id, name, "");
            c.TimeBase = 0.001f;
            c.InfoFields["$PDA_Typ"] = type;
            c.Samples.AddRange(samples);
            return c;
        }

        /// <summary>A recording as the offline trend meets it: two modules, a group, a text channel and info fields.</summary>
        private void WriteRecording(string password)
        {
            QualeliaFileWriter w = new QualeliaFileWriter { StartTime = Start };
            w.InfoFields["clk"] = "0.001";
            w.InfoFields["version"] = "3.1";
            w.InfoFields["$PDA_Tbase"] = "0.002";
            // Module 1's name comes from this field ("Mill stand") instead of the AddModule name.
            // Module 2 keeps "Cooling".
            w.InfoFields["Module_name_1"] = "Mill stand";
            w.InfoFields["group_name_0"] = "Line";
            w.InfoFields["$QDR_UnitOfLength"] = "m";
            w.InfoFields["Operator"] = "Kim";
            w.AddModule(1, "Mill", 13);
            w.AddModule(2, "Cooling", 40);
            // The NaN sample comes back as float NaN at the same position.
            QualeliaChannelWriter speed = Channel(w, "[1:0]", "Speed", "real", 1, 2, double.NaN, 4, 5);
            speed.Unit = "m/s";
            speed.InfoFields["group"] = "0.1";
            speed.InfoFields["maxscale"] = "10";
            speed.InfoFields["minscale"] = "0";
            // The tab in the name is read back as a space. DoubleData makes the values readable
            // through ReadDoubleSignal.
            Channel(w, "[1:1]", "Force\tTop", "int32", 100000.5, 2e9).DoubleData = true;
            // An id with a dot becomes a digital signal. Group "0.0" puts it before Speed ("0.1")
            // in the group "Line".
            Channel(w, "[1.0]", "Running", "", 0, 1, 1).InfoFields["group"] = "0.0";
            QualeliaChannelWriter coil = Channel(w, "[1:2]", "Coil", "text");
            coil.Texts.Add(new System.Collections.Generic.KeyValuePair<double, string>(0.001, "A1"));
            coil.Texts.Add(new System.Collections.Generic.KeyValuePair<double, string>(0.003, "B2"));
            Channel(w, "[2:0]", "Water", "nr_int16", 7);
            w.Save(file, password);
        }

        [Fact]
        public void OfflineTrendReadsConfigSignalsTextsAndInfoFields()
        {
            WriteRecording("secret");
            // as 015's FileDataSource.LoadFile opens a time based .dat file; 033's wrapper forwards the same interface
            IPdaDatFileReader reader = new CDatFileReader(true, true, true, true, false, false);
            reader.Open(file, null, null, "secret");

            CFileIoConfig config = reader.GetConfig() as CFileIoConfig;
            Assert.Equal(new[] { 1, 2 }, config.Modules.Select(m => m.ModuleNr));
            Assert.Equal(new[] { "Mill stand", "Cooling" }, config.Modules.Select(m => m.Name));
            Assert.Equal(new[] { "Speed", "Force Top", "Coil" }, config.Modules[0].Analog.Select(s => s.Name));
            Assert.Equal("Running", config.Modules[0].Digital.Single().Name);
            CFileSignal speed = (CFileSignal)config.Modules[0].Analog[0];
            Assert.IsType<CScaledFileSignal>(speed);
            Assert.Equal("[1:0]", speed.FileSignalId);
            // 0.001 s as 10000 TimeSpan ticks of 100 ns each.
            Assert.Equal(10000, speed.Timebase);
            Assert.Equal(DataType.Integer, config.Modules[0].Analog[1].DataType);
            Assert.True(config.Modules[0].Analog[2].IsText);
            // "Line" comes from group_name_0. Channels without a group are collected under
            // "Ungrouped".
            Assert.Equal(new[] { "Line", "Ungrouped" }, config.Groups.Select(g => g.Name));
            Assert.Equal(new[] { "Running", "Speed" }, config.Groups[0].Signals.Select(s => s.Name));
            // The info field list keeps the written order but leaves out "version".
            Assert.Equal(new[] { "clk", "$PDA_Tbase", "Module_name_1", "group_name_0", "$QDR_UnitOfLength", "Operator" }, config.InfoFields);

            long timebase, xOffset;
            float[] data = reader.ReadSignal("[1:0]", false, out timebase, out xOffset);
            Assert.Equal(new[] { 1f, 2f, float.NaN, 4f, 5f }, data);
            Assert.Equal(10000, timebase);
            Assert.Equal(0, xOffset);
            Assert.Equal(new[] { 100000.5, 2e9 }, reader.ReadDoubleSignal("[1:1]", false, out timebase, out xOffset));

            long[] stamps;
            Assert.Equal(new[] { "A1", "B2" }, reader.ReadTextSignal("[1:2]", false, out timebase, out stamps));
            // The text times of 1 ms and 3 ms come back as ticks. The timebase of 20000 ticks
            // matches $PDA_Tbase, 0.002 s.
            Assert.Equal(new[] { 10000L, 30000L }, stamps);
            Assert.Equal(20000, timebase);

            TimeRange range = reader.GetTimeRange();
            Assert.Equal(Start.Ticks, range.Begin);
            // Five samples 1 ms apart give a range of 5 ms.
            Assert.Equal(TimeSpan.FromMilliseconds(5), range.Range);
            // A null channel id reads a file-level info field.
            Assert.Equal("m", reader.ReadInfoField(null, "$QDR_UnitOfLength"));
            Assert.Equal(10.0, reader.ReadInfoFieldAsDouble("[1:0]", "maxscale"));
            // An unknown channel id returns null instead of throwing.
            Assert.Null(reader.ReadSignal("[9:9]", false, out timebase, out xOffset));

            reader.Close();
            Assert.Null(reader.GetConfig());
        }

        [Fact]
        public void WrongPasswordLeavesTheReaderClosed()
        {
            WriteRecording("secret");
            CDatFileReader reader = new CDatFileReader();
            // A wrong password throws and leaves no configuration, signal data or time range
            // behind.
            Assert.Throws<UnauthorizedAccessException>(() => reader.Open(file, null, null, "guess"));
            Assert.Null(reader.GetConfig());
            long tb, off;
            Assert.Null(reader.ReadSignal("[1:0]", false, out tb, out off));
            Assert.True(reader.GetTimeRange().Range == TimeSpan.Zero);
        }

        [Fact]
        public void DefaultsLeaveOutTextChannelsOnlyWhenAskedAndDropDuplicateIds()
        {
            QualeliaFileWriter w = new QualeliaFileWriter { StartTime = Start };
            Channel(w, "[3:0]", "First", "real", 1);
            Channel(w, "[3:0]", "Copy", "real", 2);
            Channel(w, "[3:1]", "Text", "text").Texts.Add(new System.Collections.Generic.KeyValuePair<double, string>(0, "x"));
            Channel(w, "[3:2]", "Unknown", "blob", 1);
            Channel(w, "[3:3#v13]", "Tagged", "real", 1);
            w.Save(file, null);

            CDatFileReader reader = new CDatFileReader(false, false, false, true, false, true);
            CIoConfig config = reader.OpenAndReadHeader(file, null, null, null);
            // the later copy of an id is dropped, text channels are not extracted, unknown types and tags are skipped
            Assert.Equal(new[] { "First" }, config.Modules.Single().Analog.Select(s => s.Name));
            // With no module name info field and no AddModule call, the module name is empty.
            Assert.Equal("", config.Modules.Single().Name);
            Assert.Empty(config.Groups);
            Assert.Null(((CFileIoConfig)config).InfoFields);
            reader.Close();

            // The second pass sets a version field and reads with the default reader. Copy and
            // Text are now listed, while the unknown type and the tagged id are still left out.
            w.InfoFields["version"] = "cytaRio 8.2";
            w.Save(file, null);
            config = new CDatFileReader().OpenAndReadHeader(file, null, null, null);
            Assert.Equal(new[] { "First", "Copy", "Text" }, config.Modules.Single().Analog.Select(s => s.Name));
        }

        [Fact]
        public void SubChannelsBecomeConnectorsOfAStructuredModule()
        {
            QualeliaFileWriter w = new QualeliaFileWriter { StartTime = Start };
            // Three-part ids put signals under connectors named by connectorname. They are ordered
            // by the middle index, so Zone 0 comes first although it was written last. Temp B has
            // no connectorname and still joins connector 1.
            Channel(w, "[4:1:0]", "Temp A", "real", 1).InfoFields["connectorname"] = "Zone 1";
            Channel(w, "[4:1:1]", "Temp B", "real", 1);
            Channel(w, "[4:0:0]", "Pressure", "real", 1).InfoFields["connectorname"] = "Zone 0";
            Channel(w, "[4:5]", "Plain", "real", 1);
            w.Save(file, null);

            CIoConfig config = new CDatFileReader().OpenAndReadHeader(file, null, null, null);
            CStructuredModule module = Assert.IsType<CStructuredModule>(config.Modules.Single());
            Assert.Equal(new[] { "Zone 0", "Zone 1" }, module.Connectors.Select(c => c.Name));
            Assert.Equal(new[] { "Temp A", "Temp B" }, module.Connectors[1].Signals.Select(s => s.Name));
        }

        [Fact]
        public void IncrementalReaderReadsInChunks()
        {
            WriteRecording(null);
            CDatFileReader reader = new CDatFileReader();
            reader.Open(file, null, null, null);
            // Reads the digital channel with samples 0, 1, 1, at an X base of 10000 ticks (1 ms).
            QualeliaIncrementalSignalReader inc = reader.CreateIncrementalReader("[1.0]", false, DataType.IoDigital);
            Assert.Equal(10000, inc.XBase);
            bool[] bits;
            // Skip returns how many samples it passed. Read asks for 5 but gets only the 2 that
            // are left.
            Assert.Equal(1, inc.Skip(1));
            Assert.Equal(2, inc.Read(5, out bits));
            Assert.Equal(new[] { true, true }, bits);
            // Reset goes back to the first sample, and reading into floats gives the bits as 0 and
            // 1.
            inc.Reset();
            float[] values;
            Assert.Equal(3, inc.Read(3, out values));
            Assert.Equal(new[] { 0f, 1f, 1f }, values);
            // An unknown id gives no reader.
            Assert.Null(reader.CreateIncrementalReader("bad", false, DataType.Raw));
            reader.Close();
        }
    }
}
