/*
 * Checks that a generated ONNX autoencoder, loaded into a cycle AI profile, reports almost no
 * reconstruction error for a clean first-harmonic cycle and the squared offset for a shifted one,
 * and that a model with an unsized sample dimension is refused. LoadProfile writes the model bytes
 * to a temporary file for the profile to read. RunCycle pushes one cycle of Samples values through
 * a CycleAICalculation and reads back the error output. The static constructor sets the metadata
 * reader that those reads go through.
 */
using System;
using System.IO;
using cytaRio.Shared.Inspectra;
using Xunit;

namespace cytaRio.Shared.ML.Tests
{
    public class JobTests
    {
        /// <summary>
        /// Sets both the model's input width and the number of values fed per cycle, so the two
        /// must agree.
        /// </summary>
        private const int Samples = 8;

        static JobTests()
        {
            AIModelWithMetadata.MetadataReader = AIMetadataReader.Instance;
        }

        private static InspectraCycleAIProfile LoadProfile(byte[] model)
        {
            // A GUID in N format gives a unique file name, so no two reads share a file.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".onnx");
            File.WriteAllBytes(file, model);
            var profile = new InspectraCycleAIProfile();
            profile.NrCyclesPerCalculation = 1;
            // The finally removes the temporary file even when Read fails the assertion.
            try { Assert.True(profile.ModelWithMetadata.Read(file)); }
            finally { File.Delete(file); }
            return profile;
        }

        /// <summary>One cycle: the first harmonic plus an offset the autoencoder cannot rebuild.</summary>
        private static double RunCycle(InspectraCycleAIProfile profile, OnnxAutoencoder encoder, double offset)
        {
            var calculation = new CycleAICalculation(new CycleAISettings(profile, 10000000, "V"), encoder);
            var cycle = (RawCycle_CycleExpert)calculation.StartRawRotation(0, 1);
            for (int k = 0; k < Samples; k++)
                cycle.AddValue(2 * Math.Sin(2 * Math.PI * k / Samples) + 0.5 * Math.Cos(2 * Math.PI * k / Samples) + offset);
            calculation.FinishRawRotation(10000000);
            calculation.Calculate();
            Assert.NotNull(calculation.GetCycleResult());
            // output 1 ("error"), value 0
            return calculation.GetValue(InspectraAnalogSignalFunction.AI, 1 * 10000 + 0);
        }

        [Fact]
        public void AutoencoderGivesReconstructionErrorOfCycle()
        {
            var profile = LoadProfile(OnnxModelWriter.Autoencoder(Samples));
            Assert.True(profile.ModelWithMetadata.Valid);
            Assert.Equal(Samples, profile.NrSamplesPerSubCycle);
            Assert.Equal(2, profile.NumberOfOutputs);
            Assert.Equal(Samples + 1, profile.NumberOfOutputSignals);

            var encoder = new OnnxAutoencoder(profile.Model.ModelBytes);
            try
            {
                double healthy = RunCycle(profile, encoder, 0);
                double faulty = RunCycle(profile, encoder, 0.5);
                Console.WriteLine($"reconstruction error: healthy cycle {healthy:G4}, offset 0.5 cycle {faulty:G4}");
                Assert.InRange(healthy, 0, 1e-6);
                // Each sample is 2 sin + 0.5 cos of the first harmonic plus the offset. The
                // harmonic lies in the span of W and is rebuilt exactly. A constant sums to zero
                // against every cos and sin column, so the difference is the offset at all 8
                // samples and the mean square is 0.5 squared, 0.25.
                Assert.InRange(faulty, 0.25 - 1e-4, 0.25 + 1e-4);
            }
            finally { encoder.Cleanup(); }
        }

        [Fact]
        public void ModelWithoutSampleCountIsRefused()
        {
            var profile = LoadProfile(OnnxModelWriter.Autoencoder(Samples, fixedSampleCount: false));
            AIMetadata metadata = profile.ModelWithMetadata.Metadata;
            Console.WriteLine($"unsized model: input samples {metadata.NrInputSamples}, output signals {profile.NumberOfOutputSignals}");
            Assert.Equal(-1, metadata.NrInputSamples);
            Assert.False(profile.ModelWithMetadata.Valid);
            Assert.Equal(CycleCalculationProperties.DefaultNrSamplesPerSubCycle, profile.NrSamplesPerSubCycle);
        }
    }
}
