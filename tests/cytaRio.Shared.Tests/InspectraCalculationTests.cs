/*
 * Drives the Inspectra spectrum and orbit calculators and several property helpers without a live
 * acquisition. ArrayIterator serves a fixed array as an equidistant signal. Signals maps ids to
 * those iterators and returns one fixed profile for every profile request, so a calculator built
 * on Signals sees only what a test puts into Its. Other tests build
 * GenericSpectrumCalculatorProperties by hand and feed sample blocks with their timestamps
 * straight into AddDoubleAndCalculateIfNecessary, or check unit lookups, OrbitInfo comparison and
 * profile cloning through XML.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;
using qualelia.Expressions.Data;
using Xunit;

namespace cytaRio.Shared.Tests
{
    public class InspectraCalculationTests
    {
        /// <summary>A signal of equidistant samples from x 0 on, xBase apart.</summary>
        class ArrayIterator : IChannelDataIterator
        {
            readonly double[] values;
            /// <summary>
            /// Position in samples; x is derived from it on demand.
            /// </summary>
            int index;
            public ArrayIterator(int xBase, double[] values) { this.xBase = xBase; this.values = values; }
            public int xBase { get; }
            /// <summary>
            /// x is index times xBase, e.g. index 3 with xBase 1000 gives x 3000.
            /// </summary>
            public long CurrentX { get { return (long)index * xBase; } }
            /// <summary>
            /// Clamping to the last value means a read at the end of the array, where index equals
            /// its length, returns the last sample instead of throwing.
            /// </summary>
            public double CurrentDouble { get { return values[Math.Min(index, values.Length - 1)]; } }
            public bool CurrentBool { get { return CurrentDouble != 0; } }
            /// <summary>
            /// Integer division turns x into a sample index and the result is clamped to 0..length.
            /// For example, x 2500 with xBase 1000 gives index 2, while any x past the end gives
            /// the length, so IsEob becomes true.
            /// </summary>
            public void GotoX(long x) { index = (int)Math.Max(0, Math.Min(values.Length, x / xBase)); }
            /// <summary>
            /// NextX moves the same way as GotoX, backwards included.
            /// </summary>
            public void NextX(long x) { GotoX(x); }
            public void Next() { index++; }
            public bool IsEob() { return index >= values.Length; }
            public qualelia.DataType NativeDataType { get { return default(qualelia.DataType); } }
        }

        class Signals : ISignalSearcher, IProfileGetter
        {
            public readonly Dictionary<string, IChannelDataIterator> Its = new Dictionary<string, IChannelDataIterator>();
            public ProfileBase Profile;
            /// <summary>
            /// The null check comes first because Dictionary.TryGetValue throws on a null key; an
            /// unknown id gives null too.
            /// </summary>
            public IChannelDataIterator Search(string id) { IChannelDataIterator it; return id != null && Its.TryGetValue(id, out it) ? it : null; }
            public string GetUnit(string id) { return "mm"; }
            /// <summary>
            /// Name and type are ignored: every request gets the same Profile.
            /// </summary>
            public ProfileBase GetProfile(string profileName, ProfileBaseType profileType) { return Profile; }
        }

        [Fact]
        public void SpeedSignalFinerThanVibrationPassesOrderValidation()
        {
            var signals = new Signals { Profile = new InspectraSpectrumProfile { OrderEnable = true } };
            // The main signal has 10 samples 1000 apart (x 0 to 9000) and the speed signal 100
            // samples 100 apart (x 0 to 9900), so speed is sampled ten times finer over the same
            // span.
            signals.Its["main"] = new ArrayIterator(1000, new double[10]);
            signals.Its["speed"] = new ArrayIterator(100, new double[100]);

            Validation v = new SpectrumCalculator(signals, signals).ApplyConfiguration(
                new InputSettingsSpectrum { MainId = "main", Speed = "speed" }, new ProfileDefinitions(), "p");

            // The validation messages serve as the failure text, showing why the configuration was
            // refused.
            Assert.True(v.Valid, v.GetAllMessages());
        }

        [Fact]
        public void OneFftModeStopsAfterABlockThatCompletesOneCalculation()
        {
            var profile = new InspectraSpectrumProfile();
            var props = new GenericSpectrumCalculatorProperties
            {
                CalculationProperties = new SpecificCalculationProperties(profile.CalculationProperties, false),
                CalculationsEnabledProperties = new CalculationsEnabledProperties { CalculationsEnabled = CalculationsEnabled.ALWAYS },
                InputInformation = new InputInformation { InputId = "main", InputTimebase = 1000, SpeedExpressionId = string.Empty, OrderId = string.Empty },
                TimeParameterProperties = new TimeParameterProperties(true, false),
                BandDefinitions = new List<BandDefinition>(),
                MarkerDefinitions = new List<MarkerDefinition>(),
                CombinationDefinitions = new List<CombinationDefinition>(),
            };
            // The sample count of one FFT window from the default profile properties, so each
            // block below holds exactly one window.
            int n = props.CalculationProperties.NumberOfSamples;
            var calculator = new GenericSpectrumCalculator(props, null) { DoOnlyOneFFT = true };

            // Each block is exactly one window; the first block's group ends on x (n - 1) * 1000.
            var first = calculator.AddDoubleAndCalculateIfNecessary(new double[n], 0, 1000,
                new List<RetrievedIdsAndValues> { new RetrievedIdsAndValues(new SynchrTimestamp((n - 1) * 1000L, 0)) });
            // The second block starts at x n * 1000, right after the first block's last sample;
            // with DoOnlyOneFFT set, the test expects it to yield nothing.
            var second = calculator.AddDoubleAndCalculateIfNecessary(new double[n], n * 1000L, 1000,
                new List<RetrievedIdsAndValues> { new RetrievedIdsAndValues(new SynchrTimestamp((2 * n - 1) * 1000L, n * 1000L)) });

            Assert.Single(first);
            Assert.Empty(second);
        }

        [Fact]
        public void FirstOrderSpectrumIsIntegratedWithItsOwnSpeed()
        {
            // Acceleration sensor shown as velocity: one integration, whose step in order mode uses the speed.
            var profile = new InspectraSpectrumProfile { OrderEnable = true };
            profile.CalculationProperties.SensorType = InspectraSensorType.Acceleration;
            profile.CalculationProperties.SpectrumType = InspectraSpectrumType.Velocity;
            var props = new GenericSpectrumCalculatorProperties
            {
                CalculationProperties = new SpecificCalculationProperties(profile.CalculationProperties, false),
                CalculationsEnabledProperties = new CalculationsEnabledProperties { CalculationsEnabled = CalculationsEnabled.ALWAYS },
                InputInformation = new InputInformation { InputId = "main", InputTimebase = 1, SpeedExpressionId = "speed", OrderId = "speed" },
                TimeParameterProperties = new TimeParameterProperties(true, true),
                BandDefinitions = new List<BandDefinition>(),
                MarkerDefinitions = new List<MarkerDefinition>(),
                CombinationDefinitions = new List<CombinationDefinition>(),
            };
            int n = props.CalculationProperties.NumberOfSamples;
            double[] samples = new double[n];
            for (int i = 0; i < n; i++)
                samples[i] = Math.Sin(2 * Math.PI * 8 * i / n);
            var ids = new RetrievedIdsAndValues(new SynchrTimestamp(n - 1, 0));
            // The speed 25 is attached to the block's timestamp under the id that both
            // SpeedExpressionId and OrderId name.
            ids.IdsToValues["speed"] = 25;

            var result = (InspectraNormalSpectrumResult)Assert.Single(
                new GenericSpectrumCalculator(props, null).AddDoubleAndCalculateIfNecessary(samples, 0, 1, new List<RetrievedIdsAndValues> { ids }));

            // Requiring no NaN anywhere covers the order-mode integration step that the speed
            // value feeds.
            Assert.DoesNotContain(result.ResultArray, double.IsNaN);
            Assert.True(result.ResultArray[8] > 0);
        }

        [Fact]
        public void OrbitEnableSignalGatesEachSampleAtItsOwnX()
        {
            // Key phasor pulse every 10 samples; enable off for the first half, on for the second.
            const int count = 400;
            double[] x = new double[count], y = new double[count], key = new double[count], enable = new double[count];
            for (int i = 0; i < count; i++)
            {
                x[i] = Math.Sin(i * Math.PI / 5);
                y[i] = Math.Cos(i * Math.PI / 5);
                key[i] = i % 10 == 0 ? 1 : 0;
                // x and y repeat every 10 samples, matching the key pulse spacing, so each pulse
                // interval holds one orbit. Enable is 0 for samples 0 to 199 and 1 for 200 to 399,
                // which leaves 20 pulses in the enabled half for calculations of two orbits each.
                enable[i] = i < count / 2 ? 0 : 1;
            }
            var signals = new Signals { Profile = new InspectraOrbitProfile { NrOrbitsPerCalculation = 2 } };
            signals.Its["x"] = new ArrayIterator(1000, x);
            signals.Its["y"] = new ArrayIterator(1000, y);
            signals.Its["key"] = new ArrayIterator(1000, key);
            signals.Its["enable"] = new ArrayIterator(1000, enable);
            var calculator = new OrbitCalculator(signals, signals);
            calculator.ApplyConfiguration(new InputSettingsOrbit { MainId = "x", Y = "y", KeyPhasor = "key", EnableCalculations = "enable" }, "p");

            // The range 0 to count * 1000 covers the x of every sample.
            calculator.Calculate(0, count * 1000L);

            Assert.NotEmpty(calculator.GetResults());
        }

        [Fact]
        public void PowerUnitOfInchSecondSquaredIsItsSquare()
        {
            Assert.Equal(InspectraUnit.inchSec2Squared, SpectrumCalculationProperties.GetPowerBelongingUnit(InspectraUnit.inchSec2));
        }

        [Fact]
        public void FrequencyAxisFromUnknownOrderSignalUnitIsEmptyWhenNoDefaultIsWanted()
        {
            // New properties take the speed unit from the order signal; this overload has no unit string.
            var properties = new SpectrumCalculationProperties(false) { OrderEnable = true };

            Assert.Equal(string.Empty, properties.GetFrequencyAxisUnit(true));
        }

        [Fact]
        public void LengthUnitOfLengthSignalWithoutUnitStringDoesNotThrow()
        {
            Assert.Null(SpectrumCalculationProperties.GetLengthUnit(InspectraUnit.UnitOfLengthSignal, null, InspectraInputMode.Length));
        }

        [Fact]
        public void OrbitInfoWithoutCalculationPropertiesCompares()
        {
            var bare = new OrbitInfo(1, "m");
            var full = new OrbitInfo(1, "m") { CalculationProperties = new OrbitCalculationProperties() };

            Assert.True(bare.EqualsNotOverride(bare.Clone()));
            // Both directions are compared because only one side carries CalculationProperties.
            Assert.False(bare.EqualsNotOverride(full));
            Assert.False(full.EqualsNotOverride(bare));
        }

        /// <summary>
        /// One instance per profile type; each row runs as its own theory case.
        /// </summary>
        public static IEnumerable<object[]> Profiles()
        {
            yield return new object[] { new InspectraOrbitProfile() };
            yield return new object[] { new InspectraSpectrumProfile() };
            yield return new object[] { new InspectraCycleProfile() };
        }

        [Theory]
        [MemberData(nameof(Profiles))]
        public void CloneLoadedWithNewIdGivesItsCalculationPropertiesThatId(ProfileBase source)
        {
            XmlElement node = source.SaveToXml(new XmlDocument());
            // A fresh, empty instance of the same runtime type as the source.
            var copy = (ProfileBase)Activator.CreateInstance(source.GetType());

            copy.LoadFromXml(node, true);

            Assert.NotEqual(source.Identifier, copy.Identifier);
            // Read by reflection so that one theory covers every profile type, each of which
            // exposes a CalculationProperties property.
            object properties = copy.GetType().GetProperty("CalculationProperties").GetValue(copy);
            Assert.Equal(copy.Identifier, ((IProtectableElement)properties).Identifier);
        }
    }
}
