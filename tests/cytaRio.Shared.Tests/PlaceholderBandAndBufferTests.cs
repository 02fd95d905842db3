/*
 * Tests placeholder collection and renumbering in computation and spectrum profiles, expression
 * scaling, band RMS sums, identifier persistence and two ring buffers. EmptyConfig is an IConfig
 * with no signals, preprocessors or protection schemes. Its CreateCompiler hands back a new
 * OfflineCompiler, so placeholder handling that needs a config and a compiler runs without a real
 * setup.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;
using qualelia;
using qualelia.Expressions.Data;
using Xunit;

namespace cytaRio.Shared.Tests
{
    /// <summary>A configuration without signals whose compiler is the offline one.</summary>
    internal class EmptyConfig : IConfig
    {
        public CProtectionScheme GetProtectionScheme(IProtectableElement protectableElement) { return null; }
        public void ReplaceProtectableElement(IProtectableElement e, Guid schemeIdentifier) { }
        public ISignal GetSignalWithSignalId(SignalId signalId) { return null; }
        public ISignal GetSignalWithIdString(string idString) { return null; }
        public qualelia.IoConfiguration.CIoConfig CreateConfiguration() { return null; }
        public List<ISignal> GetInputSignals() { return new List<ISignal>(); }
        public List<string> GetPreprocessors(bool bForExpressionsOnly, bool bPublicProfilesOnly) { return new List<string>(); }
        /// <summary>
        /// A new compiler on every call; the circular reference flag is ignored.
        /// </summary>
        public CExpressionCompilerBase CreateCompiler(bool bCheckCircularReferences) { return new OfflineCompiler(); }
        public List<ISignal> GetIntellisenseSignals(bool bAnalog, bool bDigital) { return new List<ISignal>(); }
        public CircularReferenceIdCacheBase CreateCircularReferenceCache() { return null; }
    }

    public class PlaceholderBandAndBufferTests
    {
        [Fact]
        public void AddingPlaceholdersCompilesDigitalComputationsAsDigital()
        {
            var profile = new InspectraComputationProfile();
            // Analog false makes this a digital computation, and the expression is a comparison,
            // whose type the last assertion checks.
            var computation = new Computation { Analog = false, Number = 0, Name = "high" };
            computation.ExpressionInfo.Expression = "{limit} > 1";
            profile.InsertComputation(computation, null);

            // The test expects the unknown name limit to become the profile's only placeholder and
            // the expression to be compiled.
            profile.AddNewPlaceholdersToProfile(new EmptyConfig());

            Assert.Equal("limit", Assert.Single(profile.Placeholders).PlaceholderString);
            Assert.NotNull(computation.ExpressionInfo.CompiledExpression);
            Assert.True(computation.ExpressionInfo.TypeOk);
        }

        [Fact]
        public void IncreasingSignalNumbersKeepsConsecutiveReferencesApart()
        {
            var profile = new InspectraComputationProfile();
            // Four computations numbered 0 to 3, read back below through AnalogComputations.
            for (int i = 0; i < 4; i++)
            {
                var c = new Computation { Number = i, Name = "c" + i };
                c.ExpressionInfo.Expression = "1";
                profile.InsertComputation(c, null);
            }
            // Building the ids with the helper keeps the test independent of the id format.
            string id2 = ComputationPlaceholderDefinition.GetComputationId(2, true, "", false);
            string id3 = ComputationPlaceholderDefinition.GetComputationId(3, true, "", false);
            string id4 = ComputationPlaceholderDefinition.GetComputationId(4, true, "", false);
            profile.AnalogComputations[0].ExpressionInfo.Expression = "{" + id2 + "} + {" + id3 + "}";

            // References numbered 2 and up move by 1, so 2 becomes 3 and 3 becomes 4. If the new 3
            // were shifted again it would also become 4 and the text would hold id4 twice, which
            // the expected result rules out.
            profile.IncreaseSignalNumberOfresultPlaceholders(new EmptyConfig(), true, 2, 1);

            Assert.Equal("{" + id3 + "} + {" + id4 + "}", profile.AnalogComputations[0].ExpressionInfo.Expression);
        }

        [Fact]
        public void InsertingABandKeepsReferencesToConsecutiveBandsApart()
        {
            var profile = new InspectraSpectrumProfile();
            for (int i = 1; i < 4; i++)
                profile.InsertBand(new CInspectraBand("b" + i, i, profile.EventMode), false, null);
            string peak2 = BandPlaceholderDefinition.GetPeakBandId(2, "", false);
            string peak3 = BandPlaceholderDefinition.GetPeakBandId(3, "", false);
            string peak4 = BandPlaceholderDefinition.GetPeakBandId(4, "", false);
            profile.ProfileBands[0].CenterExpressionInfo.Expression = "{" + peak2 + "} + {" + peak3 + "}";

            // A new band at number 1, with the config given; the test expects references to bands
            // 2 and 3 to become 3 and 4, without both ending as 4.
            profile.InsertBand(new CInspectraBand("new", 1, profile.EventMode), true, new EmptyConfig());

            Assert.Equal("{" + peak3 + "} + {" + peak4 + "}", profile.ProfileBands[0].CenterExpressionInfo.Expression);
        }

        [Fact]
        public void ScalingAPlaceholderWithoutACloneScalesTheGivenExpression()
        {
            var info = new ExpressionInfo(null, "{speed} + 2");

            // Passing false asks for no clone, so the given ExpressionInfo is changed and
            // returned, with the factor 0.5 written right after the placeholder.
            ExpressionInfo scaled = PlaceholderDefinition.AddScalingFactorToPlaceholder("speed", info, 0.5, false);

            Assert.Same(info, scaled);
            Assert.Equal("{speed} * 0.5 + 2", scaled.Expression);
        }

        [Fact]
        public void PowerBandOfOneLineGivesTheAmplitudeRms()
        {
            double amplitudeRms, powerRms;
            // One line of amplitude 2 has RMS 2 / √2 = √2; the power call gets the same line
            // squared, 4, and must give the same √2.
            EasyCalculations.GetRMSVibrationOverall(new double[] { 0, 2, 0 }, 1, 1, 1, false, false, 1, InspectraWindow.Rectangle, 0, out amplitudeRms);
            EasyCalculations.GetRMSVibrationOverall(new double[] { 0, 4, 0 }, 1, 1, 1, true, false, 1, InspectraWindow.Rectangle, 0, out powerRms);

            Assert.Equal(Math.Sqrt(2), amplitudeRms, 12);
            Assert.Equal(amplitudeRms, powerRms, 12);
        }

        [Fact]
        public void IntegratedPowerBandGivesTheIntegratedAmplitudeRms()
        {
            // As GenericSpectrumCalculator.CalculateBandsResults calls it: the exponent doubled for power.
            double amplitudeRms, powerRms;
            EasyCalculations.GetRMSVibrationOverall(new double[] { 0, 2, 3, 0 }, 1, 2, 1, false, false, 1, InspectraWindow.Rectangle, 1, out amplitudeRms);
            EasyCalculations.GetRMSVibrationOverall(new double[] { 0, 4, 9, 0 }, 1, 2, 1, true, false, 1, InspectraWindow.Rectangle, 2, out powerRms);

            Assert.Equal(amplitudeRms, powerRms, 12);
        }

        [Fact]
        public void CalculationPropertiesKeepTheirIdThroughSaveAndLoad()
        {
            var doc = new XmlDocument();
            var saved = new InspectraSpectrumCalculationProperties();
            XmlElement content = doc.CreateElement("Content");
            // LoadFromXml is given the Content parent, not the saved element.
            content.AppendChild(saved.SaveToXml(doc));

            var loaded = new InspectraSpectrumCalculationProperties();
            loaded.LoadFromXml(content);

            Assert.Equal(saved.Identifier, loaded.Identifier);
        }

        [Fact]
        public void DummyAddOnAPartlyFilledBufferKeepsTheOldestElement()
        {
            var buffer = new RingBuffer<int>(4);
            buffer.Add(1);
            buffer.Add(2);
            // Two of four slots are filled when DummyAdd runs; the test expects the oldest value
            // to stay at index 0 and the next at index 1.
            buffer.DummyAdd(1);

            Assert.Equal(1, buffer.Get(0));
            Assert.Equal(2, buffer.Get(1));
        }

        [Fact]
        public void ShrinkingAPartlyFilledBufferKeepsItsValues()
        {
            var buffer = new ResizableRingBuffer<int>(5);
            buffer.Add(1);
            buffer.Add(2);
            // Shrinking capacity 5 to 2 while holding exactly 2 values must keep both, in order.
            buffer.DecreaseSize(2);

            Assert.Equal(1, buffer.Get(0));
            Assert.Equal(2, buffer.Get(1));
        }
    }
}
