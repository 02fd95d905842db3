/*
 * Covers profile persistence, protection schemes and expression handling from the shared library.
 * OfflineCompiler is a compiler whose channel lookups all return null and whose signal dictionary
 * stays empty. FormulaSignal is a fixed-id signal with a settable name and Active flag.
 * ProtectionTestHost assigns Execution.Execute a handler that converts text to UTF-8 bytes and
 * back. The protection test installs that handler before creating a scheme, and because Execute is
 * static the handler stays assigned for later tests.
 */
using System;
using System.Text;
using System.Xml;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;
using qualelia.Expressions.Data;
using Xunit;

namespace cytaRio.Shared.Tests
{
    /// <summary>A compiler over an empty configuration: no signals, only placeholders.</summary>
    internal class OfflineCompiler : CExpressionCompilerBase
    {
        public OfflineCompiler() : base(null) { }
        public override bool Offline { get { return true; } }
        /// <summary>
        /// With every channel lookup returning null, no name in an expression can resolve to a
        /// channel.
        /// </summary>
        public override IChannelData SearchChannel(string id) { return null; }
        public override IChannelData GetTimeChannel() { return null; }
        public override IChannelData SearchTextChannel(string id) { return null; }
        protected override void CreateSignalDictionary() { }
    }

    /// <summary>A signal whose name and Active flag an expression may update.</summary>
    internal class FormulaSignal : qualelia.ISignal2
    {
        /// <summary>
        /// Every instance reports the same id.
        /// </summary>
        public qualelia.SignalId Id { get { return new qualelia.SignalId(1, 0, false); } }
        public string Name { get; set; }
        public bool Active { get; set; }
        public bool Valid { get { return true; } }
        public bool IsText { get { return false; } }
        public string Unit { get { return ""; } }
        public int Timebase { get { return 1000; } }
        public bool Digital { get { return false; } }
    }

    public class JobTests
    {
        [Fact]
        public void SpectrumProfileRoundTripsThroughXml()
        {
            var profile = new InspectraSpectrumProfile();
            profile.ProfileName = "Gearbox";
            // Band 0 of a new profile is used as is; its center expression is never set here.
            CInspectraBand band = profile.ProfileBands[0];
            band.BandName = "Overall";
            // Find returns the first alarm event that monitors RMS, or null if the band has none.
            CBandEvent alarm = band.GetBandEvents().Find(e => e.Type == BandEventType.ALARM && e.ToMonitor == InspectraToMonitor.RMS);
            alarm.IsUsed = true;
            alarm.LimitExpressionInfoString = "4.5";
            profile.ProfileMarkers.Add(new CInspectraMarker("Mesh", 0) { CenterExpressionString = "{speed} * 23", IsUsed = true });

            var doc = new XmlDocument();
            XmlElement node = profile.SaveToXml(doc);
            // The static loader returns a ProfileBase; the test expects a spectrum profile with
            // the same identifier.
            var loaded = (InspectraSpectrumProfile)ProfileBase.LoadFromXmlStatic(node);

            Assert.Equal("Gearbox", loaded.ProfileName);
            Assert.Equal(profile.Identifier, loaded.Identifier);
            CInspectraBand loadedBand = loaded.ProfileBands[0];
            Assert.Equal("Overall", loadedBand.BandName);
            // The default center expression must survive the round trip untouched.
            Assert.Equal("{fmax} / 2", loadedBand.CenterExpressionString);
            // Only the one event marked used may come back.
            CBandEvent loadedAlarm = Assert.Single(loadedBand.GetUsedBandEvents());
            Assert.Equal(alarm.EventNumber, loadedAlarm.EventNumber);
            Assert.Equal("4.5", loadedAlarm.LimitString);
            Assert.Equal("{speed} * 23", Assert.Single(loaded.ProfileMarkers).CenterExpressionString);
        }

        [Fact]
        public void ProtectionSchemeChecksPasswordAndRefusesDongleBoundSchemeWithoutDongle()
        {
            ProtectionTestHost.Install();
            var scheme = new CProtectionScheme("Line 3", new CProtectionSchemeIdentifier());
            CPasswordHasher hasher = CPasswordHasher.GetHasher(ProtectionHashType.Sha256);
            // Only the hash is passed in, and CheckPassword below is also given hashes.
            scheme.ProtectionInfo.ChangePassword(hasher.HashPassword("s3cret-pw"));

            Assert.True(scheme.ProtectionInfo.CheckPassword(hasher.HashPassword("s3cret-pw")));
            // Differs only in the case of one letter.
            Assert.False(scheme.ProtectionInfo.CheckPassword(hasher.HashPassword("S3cret-pw")));

            // Two dongle numbers, separated by CR LF.
            scheme.ProtectionInfo.DongleString = "1001\r\n1002";
            scheme.ProtectionInfo.DongleCheckRequired = true;
            Assert.False(scheme.AcquisitionAllowed(null));
            Assert.False(scheme.AcquisitionAllowed(string.Empty));
            // Null, empty and an unlisted number are all expected to be refused.
            Assert.False(scheme.AcquisitionAllowed("1003"));
        }

        [Fact]
        public void ExpressionCompilesThroughCompilerBase()
        {
            var compiler = new OfflineCompiler();
            compiler.Profile = new InspectraSpectrumProfile();

            var good = new ExpressionInfo(null, "2 * ({fmax} + 1)");
            compiler.CompileExpression(good, false, true);
            // Errorpos -1 marks a successful compile.
            Assert.Equal(-1, good.Errorpos);
            Assert.NotNull(good.CompiledExpression);

            var bad = new ExpressionInfo(null, "2 * (");
            compiler.CompileExpression(bad, false, true);
            // A failed compile gives a non-negative error position, no compiled expression and a
            // message with a fixed prefix.
            Assert.True(bad.Errorpos >= 0);
            Assert.Null(bad.CompiledExpression);
            Assert.StartsWith("Error in expression at position", bad.CompileError);
        }

        [Fact]
        public void CloningAnExpressionLeavesItsDeactivatedSignalInactive()
        {
            var signal = new FormulaSignal { Name = "Sum" };
            var info = new ExpressionInfo(signal, "1 + 2");
            // The signal is deactivated only after the ExpressionInfo is built, so the check is
            // that Clone does not switch it back on.
            signal.Active = false;

            ExpressionInfo clone = info.Clone();
            Assert.Equal("1 + 2", clone.Expression);
            // The clone shares the signal object rather than holding a copy.
            Assert.Same(signal, clone.Signal);
            Assert.False(signal.Active);
        }
    }

    /// <summary>
    /// Plays the host that installs the configuration encryption behind Execution.Execute
    /// (the arguments are { type, text } to encrypt and { type, bytes } to decrypt).
    /// </summary>
    internal static class ProtectionTestHost
    {
        public static void Install()
        {
            Execution.Execute = (sender, e) =>
            {
                // sender carries { type, payload }; any other length leaves it untouched.
                object[] args = (object[])sender;
                if (args.Length != 2) return;
                // The payload is replaced in place in args[1], so the caller reads the converted
                // value from the same array.
                if (args[1] is string s) args[1] = Encoding.UTF8.GetBytes(s);
                else if (args[1] is byte[] b) args[1] = Encoding.UTF8.GetString(b);
            };
        }
    }
}
