using System;
using System.Text;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;
using qualelia.Utility;
using Xunit;

namespace qualelia.Tests
{
    public class ArchiverConfigurationTests
    {
        /// <summary>The encryptor a program installs at start; marks how it was asked to encrypt.</summary>
        static void InstallEncryptor()
        {
            // Encrypt puts "B:" or "N:" before the Base64 of the UTF-8 text, so "secret" becomes
            // "N:c2VjcmV0". Decrypt drops the two-character mark before decoding, so it reads both
            // kinds. The last two delegates add a "T:" mark and strip any two-character mark.
            Crypt.Initialize(
                (text, backwards) => (backwards ? "B:" : "N:") + Convert.ToBase64String(Encoding.UTF8.GetBytes(text)),
                text => Encoding.UTF8.GetString(Convert.FromBase64String(text.Substring(2))),
                text => "T:" + text,
                (text, maxDiff) => text.Substring(2));
        }

        /// <summary>
        /// Fills each part the transfer test compares: the first level's signals, start trigger and
        /// limits, one HD level with a password, and one external trigger.
        /// </summary>
        static ArchiverConfiguration CreateSetup()
        {
            ArchiverConfiguration config = new ArchiverConfiguration(null);
            Profile asIs = config.GetProfile("As is");
            // Levels[0] is used without adding a level, so a new configuration already holds at
            // least one level.
            ArchiverLevelConfiguration level = config.Levels[0];
            level.Name = "Cold mill";
            level.Signals.Add(new ArchiverSignal(new SignalId(1, 0, false), asIs));
            level.Signals.Add(new ArchiverSignal(new SignalId(1, 3, true), asIs));
            level.UnconditionalStart = false;
            level.StartTrigger.TriggerSignal = new SignalId(2, 5, true);
            level.StartTrigger.Type = TriggerType.RisingEdge;
            level.MaxRecordTime = TimeSpan.FromMinutes(30);
            level.ExtensionLimit = 25; // clamped to 10

            HDTimeArchiverLevelConfiguration hd = new HDTimeArchiverLevelConfiguration();
            hd.HDStoreName = "HD1";
            // Plain text that must not appear anywhere in the saved XML.
            hd.HDPassword = "secret";
            hd.Signals.Add(new ArchiverSignal(new SignalId(1, 0, false), asIs));
            config.HDLevels.Add(hd);
            config.ExternalTriggers.Add(new ExternalTrigger { ModuleNr = 7, ModuleName = "Station B", SlaveName = "B" });
            return config;
        }

        [Fact]
        public void SetupSurvivesTextAndCompressedTransfer()
        {
            InstallEncryptor();
            ArchiverConfiguration config = CreateSetup();

            // as the client saves it and the server reads it
            string xml = config.SerializeToXml();
            Assert.DoesNotContain("secret", xml);
            // Saved as text, the password carries the "N:" mark, meaning the encryptor was asked
            // for the non-backwards-compatible form.
            Assert.Contains("<HDPassword>N:", xml);
            ArchiverConfiguration read = ArchiverConfiguration.DeserializeFromXml(xml);
            Assert.True(config.IsSame(read));
            // The level was given 25, so reading back 10 shows the clamped value is what gets
            // saved.
            Assert.Equal(10, read.Levels[0].ExtensionLimit);
            Assert.Equal(new SignalId(2, 5, true), read.Levels[0].StartTrigger.TriggerSignal);
            Assert.Equal("secret", ((HDTimeArchiverLevelConfiguration)read.HDLevels[0]).HDPassword);
            Assert.Equal("Station B", read.ExternalTriggers[0].ModuleName);

            // as it travels between client and server: LZ4 block, passwords backwards compatible
            CompressedXml compressed = config.Compress();
            Assert.True(compressed.Bytes.Length < compressed.UncompressedSize);
            // Inside the compressed block the same password carries "B:", so compressing asks the
            // encryptor for the backwards-compatible form.
            Assert.Contains("<HDPassword>B:", ArchiverConfiguration.UncompressToXmlDocument(compressed).OuterXml);
            ArchiverConfiguration uncompressed = ArchiverConfiguration.Uncompress(compressed);
            Assert.True(uncompressed.IsVersionCompatible);
            Assert.True(config.IsSame(uncompressed));
            // The backwards-compatible switch is off again after the transfer, so later text saves
            // get "N:" once more.
            Assert.False(Crypt.BackWardsCompatible.Value);

            // Dropping one signal from the copy must make IsSame fail, which shows the comparison
            // looks into a level's signal list.
            uncompressed.Levels[0].Signals.RemoveAt(1);
            Assert.False(config.IsSame(uncompressed));
        }

        [Fact]
        public void TriggerTopicWithoutTriggerSignalIsSavedAndRead()
        {
            // a topic set to send on a trigger before its trigger signal is picked
            InstallEncryptor();
            ArchiverConfiguration config = new ArchiverConfiguration(null);
            MqttLevelConfiguration mqtt = new MqttLevelConfiguration();
            // An empty password still goes through the encryptor: it becomes "N:", and decrypting
            // that gives an empty string again.
            mqtt.Settings.Password = "";
            mqtt.Topics.Add(new MqttTopicConfiguration { SendMode = MqttSendMode.OnTriggerRising });
            config.MqttLevels.Add(mqtt);

            ArchiverConfiguration read = ArchiverConfiguration.DeserializeFromXml(config.SerializeToXml());
            Assert.Equal(MqttSendMode.OnTriggerRising, read.MqttLevels[0].Topics[0].SendMode);
            Assert.Null(read.MqttLevels[0].Topics[0].TriggerSignal);
        }

        [Fact]
        public void EventFieldFormatKeepsItsSignAfterSaving()
        {
            // EventSignalField saves the format's text and reads it back through Parse
            foreach (EventFloatFormatPlusSign sign in Enum.GetValues(typeof(EventFloatFormatPlusSign)))
            {
                EventFloatFormat format = new EventFloatFormat { NrDigits = 3, PlusSign = sign };
                EventFloatFormat read = new EventFloatFormat(format.ToString());
                Assert.Equal(sign, read.PlusSign);
                // Formatting 1.5 the same way shows the digit count survives along with the sign.
                Assert.Equal(format.Format(1.5), read.Format(1.5));
            }
        }

        [Fact]
        public void TechnostringSectionsOfOldFilesBecomeSignals()
        {
            // an I/O configuration with a technostring module, and its technostring definitions
            CSignal[] analog = {
                new CSignal(new SignalId(4, 0, false), "CoilId", "", DataType.dtString0 + 20, 10000, true, false, "", ""),
                new CSignal(new SignalId(4, 1, false), "Grade", "", DataType.dtString0 + 8, 10000, true, false, "", "") };
            CIoConfig io = new CIoConfig(new[] { new CModule("Techno1", 4, 0, 0, analog, new CSignal[0]) }, new CGroup[0]);

            CGlobalTechnostringConfig technos = new CGlobalTechnostringConfig();
            CTechnostringConfig techno = new CTechnostringConfig("Techno1", TechnostringInterfaceType.TCPIP);
            techno.Sections.Add(new CTechnostringConfig.CTechnostringSection("CoilId", 0, 20));
            techno.Sections.Add(new CTechnostringConfig.CTechnostringSection("Grade", 20, 8));
            technos.Technostrings.Add(techno);
            // The technostring definitions are written under a root element and read back from
            // that same root.
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            System.Xml.XmlElement root = doc.CreateElement("Root");
            doc.AppendChild(root);
            root.AppendChild(technos.SaveToXml(doc));
            CGlobalTechnostringConfig reread = new CGlobalTechnostringConfig();
            reread.LoadFromXml(root, null);
            // Sections are looked up as "module.section", so "Techno1.Width" is unknown because no
            // such section was defined.
            Assert.True(reread.ContainsTechnostring("Techno1.Grade"));
            Assert.False(reread.ContainsTechnostring("Techno1.Width"));

            // an older archiver file naming its file name signal by technostring
            ArchiverConfiguration config = new ArchiverConfiguration(io);
            HDMeasuringLocation ml = new HDMeasuringLocation();
            ml.OldCoilIdTechno = "Techno1.Grade";
            // The I/O configuration's converter turns the old name "Techno1.Grade" into the id of
            // module 4's second analog signal, which is (4, 1, false).
            ml.ConvertTechnostrings(io.ConvertTechnostringSectionNamesToIds);
            Assert.Equal(new SignalId(4, 1, false), ml.CoilId);
        }
    }
}
