/*
 * Checks single behaviours of Inspectra results and profile settings, each on freshly made
 * objects.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Xml;
using cytaRio.Shared.Inspectra;
using Xunit;

namespace cytaRio.Shared.Tests
{
    public class InspectraResultAndProfileTests
    {
        [Fact]
        public void ValueAboveNegativeUpperLimitCountsAsOvershoot()
        {
            // A value of -80 lies 20 above an upper limit of -100; the test expects 20 percent,
            // matching 20 out of the limit's magnitude 100, to 6 decimals.
            Assert.Equal(20, PercentualDifference.GetPercentualDifferenceAlertAlarm(-80, -100), 6);
        }

        [Fact]
        public void OrbitResultGivesPeakToPeakForItsExportedFunction()
        {
            var result = new InspectraOrbitResult { PeakToPeak = 3.5 };
            Assert.Equal(3.5, result.GetValue(InspectraAnalogSignalFunction.OrbitPeakToPeakMax));
        }

        [Fact]
        public void CycleCalculationPropertiesKeepTheirIdThroughXml()
        {
            var saved = new InspectraCycleCalculationProperties { Identifier = Guid.NewGuid() };
            var doc = new XmlDocument();
            XmlElement parent = doc.CreateElement("Curve");
            // LoadFromXml is handed this parent, not the saved element itself.
            parent.AppendChild(saved.SaveToXml(doc, false));

            var loaded = new InspectraCycleCalculationProperties();
            loaded.LoadFromXml(parent);
            Assert.Equal(saved.Identifier, loaded.Identifier);
        }

        [Fact]
        public void ReadingAMissingModelFileFailsWithoutModelChanged()
        {
            var model = new AIModelWithMetadata();
            bool changed = false;
            model.ModelChanged += (s, e) => changed = true;

            // A fresh GUID name makes sure the file does not exist.
            Assert.False(model.Read(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".onnx")));
            Assert.False(changed);
        }

        [Fact]
        public void ResetOfAnOffsetInTheGridGivesZero()
        {
            var limits = new TeachLimitPercentages(true) { AlarmLimitOffset = 5 };
            // ResetValue goes through the property descriptor, as a property grid reset does.
            TypeDescriptor.GetProperties(limits)["AlarmLimitOffset"].ResetValue(limits);
            Assert.Equal(0, limits.AlarmLimitOffset);
        }
    }
}
