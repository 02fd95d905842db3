/*
 * Tests for settings equality, type converters, preprocessing changes and word wrapping in the
 * shared library. Each test stands alone. The timebase test changes the thread culture and puts it
 * back afterwards. The wrap test runs on its own thread, so a wrap that never ends shows as a
 * failed join instead of a hung run.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Xml;
using cytaRio.Shared;
using cytaRio.Shared.Preprocessing;
using qualelia.Client.Utility.WordWrapping;
using Xunit;

namespace cytaRio.Shared.Tests
{
    public class SettingsAndConverterTests
    {
        /// <summary>
        /// A two-flag enum, so the converters can be tried on a combined value.
        /// </summary>
        [Flags]
        public enum Sides
        {
            Left = 1,
            Right = 2
        }

        [Fact]
        public void SchemesLoadedSeparatelyFromTheSameXmlHaveEqualSettings()
        {
            ProtectionTestHost.Install();
            var scheme = new CProtectionScheme("Line 3", new CProtectionSchemeIdentifier());
            scheme.ProtectionInfo.ChangePassword(new byte[] { 1, 2, 3 });
            scheme.ProtectionInfo.DongleString = "1001\r\n1002";
            XmlElement element = scheme.SaveToXml(new XmlDocument());

            // EqualsSettings compares two independent loads of one saved element, so any field
            // that loading fills differently each time would make the settings unequal.
            var first = new CProtectionScheme();
            first.LoadFromXml(element);
            var second = new CProtectionScheme();
            second.LoadFromXml(element);

            Assert.True(first.EqualsSettings(second, true));
        }

        [Fact]
        public void TimebaseOf1001MillisecondsGives10010Ticks()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Invariant culture makes "1.001" read with a dot as the decimal separator, and 1.001
            // times 10000 gives the expected 10010. The finally block restores the thread's
            // culture for later code on this thread.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                Assert.Equal(10010, new InspectraTimebaseTypeConverter().ConvertFrom("1.001"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void FlagsCombinationConvertsToItsPlainName()
        {
            // Left | Right, which is 3, is expected to convert to the comma-separated list of its
            // flag names.
            var converter = new EnumConverterShared(typeof(Sides));
            Assert.Equal("Left, Right", converter.ConvertTo(null, null, Sides.Left | Sides.Right, typeof(string)));
        }

        [Fact]
        public void OverruledNameConvertsBackBeforeStandardValuesWereRequested()
        {
            var converter = new EnumConverterShared(typeof(Sides));
            // The overruled name must convert back to Right even though standard values were never
            // requested from this converter.
            converter.OverruleEnumName(Sides.Right, "Starboard");
            Assert.Equal(Sides.Right, converter.ConvertFrom(null, null, "Starboard"));
        }

        [Fact]
        public void EnumOrDoubleWithTheSameEnumValueIsEqual()
        {
            var a = new EnumOrDouble<Sides>(Sides.Right);
            var b = new EnumOrDouble<Sides>(Sides.Right);
            Assert.True(a.EqualsNotOverride(b));
        }

        [Fact]
        public void ChangingNoPreprocessingToBandPassGivesABandPassFilter()
        {
            var settings = new CPreprocessSettings();
            // Starting from default settings, changing the type to BandPass is expected to set the
            // filter selectivity to BandPass as well.
            settings.ChangeSpecificPreprocessType(SpecificPreprocessType.BandPass);
            Assert.Equal(FilterSelectivity.BandPass, settings.FilterConfiguration.Selectivity);
        }

        [Fact]
        public void WrapEndsWhenNotEvenOneCharacterFits()
        {
            string wrapped = null;
            // The fit callback rejects every text, so nothing fits. The expected result puts each
            // character on its own line and drops the space. A background thread with a
            // five-second Join keeps a wrap that never ends from blocking the run.
            var thread = new Thread(() => wrapped = "ab cd".WordWrap(s => false, false)) { IsBackground = true };
            thread.Start();
            Assert.True(thread.Join(5000), "WordWrap did not end");
            Assert.Equal("a" + Environment.NewLine + "b" + Environment.NewLine + "c" + Environment.NewLine + "d", wrapped);
        }
    }
}
