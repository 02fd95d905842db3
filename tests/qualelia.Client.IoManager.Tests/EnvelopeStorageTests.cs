using System.Collections.Generic;
using System.IO;
using cytaRio.Shared.Inspectra;
using qualelia.Server.Host;
using qualeliaShared.Inspectra;
using Xunit;

// The reference curves (envelopes) the server keeps per module: the envelope storage saves them into the module's
// folder on the server, and the reference curve manager of the Inspectra panels reads them back through it.
public class EnvelopeStorageTests
{
    [Fact]
    public void AReferenceSpectrumSavedOnTheServerIsReadBackForItsModule()
    {
        string folder = ServerFiles.Resolve("%serverpath%Envelopes");
        try
        {
            using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
            {
                window.Show();
                var holder = new InspectraEnvelopeHolder(2, EnvelopeSource.Spectrum);
                holder.Envelope.Name = "reference";
                holder.Envelope.ConditionNumber = 3;
                holder.Envelope.ProfileHash = "ab12";
                var envelopes = new Dictionary<int, List<InspectraEnvelopeHolder>> { { 2, new List<InspectraEnvelopeHolder> { holder } } };
                Assert.True(new EnvelopeServerStorage(EnvelopeSource.Spectrum).SaveEnvelopes(envelopes));

                Dictionary<int, List<InspectraEnvelopeHolder>> read = new FormManageReferenceCurves(EnvelopeSource.Spectrum).ioma();

                InspectraEnvelopeHolder curve = Assert.Single(Assert.Contains(2, read));
                Assert.Equal("reference", curve.Envelope.Name);
                Assert.Equal(3, curve.Envelope.ConditionNumber);
            }
        }
        finally
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }
    }
}
