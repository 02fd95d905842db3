/*
 * Unit tests for the shared inspection rules. They cover how band events are chosen by event mode,
 * how event settings are cloned and copied, combination events, protection schemes with dongle and
 * password checks, unit text parsing and the managed FFT. Each test builds its own objects and
 * checks them only through the public members. The protection tests first call
 * ProtectionTestHost.Install. The tests also show the call order the code expects: for example, an
 * event is marked used and given an expression string before the band is asked whether alerts or
 * alarms are defined.
 */
using System;
using System.Xml;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;
using qualelia.FFT.ThreadSafeNative;
using Xunit;

namespace cytaRio.Shared.Tests
{
    public class BandEventRules
    {
        [Fact]
        public void EventModeAndMonitoringModeSelectTheActiveEvents()
        {
            // In AlertAlarm mode the band exposes event numbers 0 to 3. Switching to LowerUpper
            // swaps the active set to 4 to 7, and event 5 is expected to be of type UPP.
            var band = new CInspectraBand("b", 0, InspectraEventMode.AlertAlarm);
            Assert.Equal(new[] { 0, 1, 2, 3 }, band.GetBandEvents().ConvertAll(e => e.EventNumber));

            band.EventMode = InspectraEventMode.LowerUpper;
            Assert.Equal(new[] { 4, 5, 6, 7 }, band.GetBandEvents().ConvertAll(e => e.EventNumber));
            Assert.Equal(BandEventType.UPP, band.GetBandEvent(5).Type);
            // Event 1 belongs to the AlertAlarm set, so under LowerUpper GetBandEvent is expected
            // to return null for it rather than throw.
            Assert.Null(band.GetBandEvent(1));

            // UseOnlyBandEvents with RMS is expected to set ToMonitor to RMS on every active
            // event.
            band.UseOnlyBandEvents(InspectraTeachMonitoringMode.RMS);
            Assert.All(band.GetBandEvents(), e => Assert.Equal(InspectraToMonitor.RMS, e.ToMonitor));
        }

        [Fact]
        public void CloneAndCopyKeepEventSettings()
        {
            var band = new CInspectraBand("b", 2, InspectraEventMode.AlertAlarm);
            // Marking event 0 as used and giving it a time expression is enough for the band to
            // report an alert but not an alarm, so event 0 counts as an alert in AlertAlarm mode.
            band.GetBandEvent(0).IsUsed = true;
            band.GetBandEvent(0).TimeExpressionInfoString = "0.5";
            Assert.True(band.SomeAlertDefined);
            Assert.False(band.SomeAlarmDefined);

            // The clone keeps band number 2 and carries over the one used event, whose time
            // expression reads back as TimeString "0.5".
            CInspectraBand clone = band.Clone();
            Assert.Equal(2, clone.Number);
            Assert.Equal("0.5", Assert.Single(clone.GetUsedBandEvents()).TimeString);

            var other = new CInspectraBand();
            // A band made with the parameterless constructor takes over the used alert from the
            // source, so HasUsedEvents turns true.
            other.CopyAlertsAndAlarmsFrom(band);
            Assert.True(other.HasUsedEvents());
        }

        [Fact]
        public void CombinationTakesAlarmAndAlertByTypeFromXml()
        {
            var combination = new CInspectraCombination("sum", 1);
            // Only the alarm event is set here. The clone must keep the alarm used, leave the
            // alert unused and compare equal to the source through EqualsNotOverride.
            combination.AlarmBandEvent.IsUsed = true;
            combination.AlarmBandEvent.LimitExpressionInfoString = "7";
            CInspectraCombination copy = combination.Clone();
            Assert.True(copy.AlarmBandEvent.IsUsed);
            Assert.False(copy.AlertBandEvent.IsUsed);
            Assert.True(copy.EqualsNotOverride(combination));
        }
    }

    public class ProtectionRules
    {
        [Fact]
        public void DongleListAndEmptySchemes()
        {
            // Called first in each protection test, before any scheme is created.
            ProtectionTestHost.Install();
            var scheme = new CProtectionScheme();
            // A new scheme is empty, and an empty scheme is expected to allow acquisition even
            // with a null dongle number.
            Assert.True(scheme.IsEmpty);
            Assert.True(scheme.AcquisitionAllowed(null));

            scheme.ProtectionInfo.ChangePassword(CPasswordHasher.DefaultHasher.HashPassword("password1"));
            // Dongle numbers are given one per line. The test expects the line break and the
            // surrounding spaces to be ignored, so "1002" matches while "1003" does not.
            scheme.ProtectionInfo.DongleString = "1001\n 1002 ";
            scheme.ProtectionInfo.DongleCheckRequired = false;
            // With DongleCheckRequired false, a password-protected scheme still allows acquisition
            // without a dongle. Once the check is required, a listed dongle number is needed.
            Assert.True(scheme.AcquisitionAllowed(null));
            scheme.ProtectionInfo.DongleCheckRequired = true;
            Assert.True(scheme.AcquisitionAllowed("1002"));
            Assert.False(scheme.ProtectionInfo.CheckDongle("1003", true));
        }

        [Fact]
        public void SchemeXmlAndVersionInId()
        {
            ProtectionTestHost.Install();
            var id = new CProtectionSchemeIdentifier();
            // A new identifier starts at version 1, and one increase gives the version string "2".
            Assert.Equal(1u, id.VersionNumber);
            id.IncreaseVersionNumber();
            Assert.Equal("2", id.GetVersionString());

            var scheme = new CProtectionScheme("s", id) { Author = "me" };
            scheme.ProtectionInfo.ChangePassword(new byte[] { 1, 2, 3 });
            // Saving and then loading into a fresh scheme must keep the author and the full
            // identifier. The password is checked by its byte content.
            XmlElement element = scheme.SaveToXml(new XmlDocument());
            var loaded = new CProtectionScheme();
            loaded.LoadFromXml(element);
            Assert.Equal("me", loaded.Author);
            Assert.Equal(id.FullId, loaded.Identifier.FullId);
            Assert.True(loaded.ProtectionInfo.CheckPassword(new byte[] { 1, 2, 3 }));
            // The five-character "short" is expected to be rejected.
            Assert.False(CPasswordValidation.IsValidPassword("short"));
        }
    }

    public class UnitsAndTexts
    {
        [Fact]
        public void UnitTextsParseBackAndResourcesResolve()
        {
            Assert.Equal("mm/s", SpectrumCalculationProperties.ToStringOfUnit(InspectraUnit.mmPerSec));
            InspectraUnit unit;
            // The call with true accepts "MM / S", which differs from "mm/s" in case and spacing.
            // The overload without that argument returns false for an unknown text.
            Assert.True(SpectrumCalculationProperties.GetUnit("MM / S", true, out unit));
            Assert.Equal(InspectraUnit.mmPerSec, unit);
            Assert.False(SpectrumCalculationProperties.GetUnit("furlong", out unit));

            Assert.Equal("Alarm", EnumUtilityShared.GetStringByEnum(BandEventType.ALARM));
            // With an empty name, ToString is expected to give "Band" followed by the band number.
            Assert.Equal("Band 3", new CInspectraBand("", 3, InspectraEventMode.AlertAlarm).ToString());
        }

        [Fact]
        public void FftGivesSineAmplitudeAtItsLine()
        {
            const int n = 256;
            var input = new float[n];
            for (int i = 0; i < n; i++) input[i] = (float)(3.0 * Math.Sin(2 * Math.PI * 8 * i / n));
            var fft = new ComplexManagedFFTWrapper(NormFFT.NormalizeFFT, 0, ExpFFT.CExpFFT, ExpChirpZ.CExpFFT, n);
            double[] rin = new double[n / 2], iin = new double[n / 2], rout = new double[n / 2], iout = new double[n / 2], mag = new double[n / 2];
            // The divider goes in as -1 and is passed by ref. The test expects CalculateFFT to set
            // it to 1.
            double divider = -1;
            fft.CalculateFFT(input, rin, iin, rout, iout, mag, ref divider);
            Assert.Equal(3.0, mag[8], 3);
            Assert.Equal(0.0, mag[20], 3);
            Assert.Equal(1.0, divider);
        }
    }
}
