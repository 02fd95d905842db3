using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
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

                // a save whose upload fails (folders on the server take the new file's name) keeps the saved curve
                string saved = Directory.GetFiles(Path.Combine(folder, "2")).Single();
                string blocked = saved.Replace("3_ab12.txt", "4_ab12.txt");
                Directory.CreateDirectory(Path.Combine(blocked, "4_ab12.txt"));
                holder.Envelope.ConditionNumber = 4;
                bool result = true;
                ClosingMessageBoxes(() => result = new EnvelopeServerStorage(EnvelopeSource.Spectrum).SaveEnvelopes(envelopes));
                Assert.False(result);
                Assert.True(File.Exists(saved));

                // saved again with the upload free, the new curve replaces the old one
                Directory.Delete(blocked, true);
                Assert.True(new EnvelopeServerStorage(EnvelopeSource.Spectrum).SaveEnvelopes(envelopes));
                Assert.Equal(new[] { blocked }, Directory.GetFiles(Path.Combine(folder, "2")));
            }
        }
        finally
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }
    }

    // runs the action, closing each message box it shows
    static void ClosingMessageBoxes(Action action)
    {
        using (Timer timer = new Timer { Interval = 50 })
        {
            timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name.Contains("MessageBox"))?.Close();
            timer.Start();
            action();
        }
    }
}
