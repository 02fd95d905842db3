/*
 * Drives the InspectraExpert envelope editor against the store under the server's Envelopes folder
 * and reads the result back through FormManageReferenceCurves.ioma, which maps a module number to
 * its curves. Each test opens a main window on a new ServerManager, adds its modules to the shared
 * IoManagerApp.Instance.Configuration and removes them again. The Envelopes folder is deleted in
 * finally, so no curve is left for the next test.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using cytaRio.Shared.Inspectra;
using IOManagerDialog;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using qualeliaShared.Inspectra;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The envelope editor of an expert module edits the module's reference spectra: a curve cloned there and OK'd is
// kept in the server's envelope store beside the original.
public class EnvelopeFormTests
{
    [Fact]
    public void ACurveClonedInTheEnvelopeEditorIsKeptOnTheServer()
    {
        // Resolved before the try so the finally block can remove the curves the test writes, even
        // when an assertion fails.
        string folder = ServerFiles.Resolve("%serverpath%Envelopes");
        try
        {
            using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
            {
                window.Show();
                var module = new ModuleConfig { ModuleNr = 2, Name = "expert", ModuleType = ModuleType.InspectraExpert, Configuration = IoManagerApp.Instance.Configuration };
                IoManagerApp.Instance.Configuration.Modules.Add(module);
                var holder = new InspectraEnvelopeHolder(2, EnvelopeSource.Spectrum);
                holder.Envelope.Name = "reference";
                holder.Envelope.ConditionNumber = 3; // the store names a curve by its condition (a clone has none)
                var envelopes = new Dictionary<int, List<InspectraEnvelopeHolder>> { { 2, new List<InspectraEnvelopeHolder> { holder } } };
                using (var form = new EnvelopeForm(module, envelopes, new EnvelopeServerStorage(EnvelopeSource.Spectrum)))
                {
                    form.Show();
                    Find<CheckBox>(form, "cbFilter").Checked = false; // the curves of every profile
                    // Cloning works on the current curve, here the only one; buttonOk then has the
                    // editor write its curves to the EnvelopeServerStorage given to the form.
                    Find<ToolStrip>(form, "toolStrip1").Items["cloneButtonItem"].PerformClick();
                    Find<Button>(form, "buttonOk").PerformClick();
                }
                IoManagerApp.Instance.Configuration.Modules.Remove(module);

                // Assert.Contains returns the list stored for module 2; both sides are sorted by
                // name because the store's order is not part of the check: "reference" plus the
                // clone's InspectraEnvelope.DefaultName.
                List<InspectraEnvelopeHolder> read = Assert.Contains(2, new FormManageReferenceCurves(EnvelopeSource.Spectrum).ioma());
                Assert.Equal(new[] { "reference", InspectraEnvelope.DefaultName }.OrderBy(n => n), read.Select(h => h.Envelope.Name).OrderBy(n => n));
            }
        }
        finally
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }
    }

    // Curves added in the editor to two expert modules that had none are both kept on the server.
    [Fact]
    public void CurvesAddedToTwoNewModulesAreBothKeptOnTheServer()
    {
        string folder = ServerFiles.Resolve("%serverpath%Envelopes");
        // Modules 2 and 3 are created outside the try, so the finally block can remove them from
        // the shared configuration even when opening the window fails.
        var modules = new[] { 2, 3 }.Select(nr => new ModuleConfig { ModuleNr = nr, Name = "expert" + nr, ModuleType = ModuleType.InspectraExpert, Configuration = IoManagerApp.Instance.Configuration }).ToList();
        try
        {
            using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
            {
                window.Show();
                IoManagerApp.Instance.Configuration.Modules.AddRange(modules);
                using (var form = new EnvelopeForm(modules[0], new Dictionary<int, List<InspectraEnvelopeHolder>>(), new EnvelopeServerStorage(EnvelopeSource.Spectrum)))
                {
                    form.Show();
                    ToolStripItem add = Find<ToolStrip>(form, "toolStrip1").Items["addButtonItem"];
                    add.PerformClick();
                    ComboBox combo = Find<ComboBox>(form, "comboModules");
                    // The combo's items expose the module number only as a public field ModuleNr,
                    // read by reflection; picking module 3 makes the second add target it instead
                    // of module 2.
                    combo.SelectedItem = combo.Items.Cast<object>().Single(i => (int)i.GetType().GetField("ModuleNr").GetValue(i) == 3);
                    add.PerformClick();
                    Find<Button>(form, "buttonOk").PerformClick();
                }

                var read = new FormManageReferenceCurves(EnvelopeSource.Spectrum).ioma();
                // Assert.Single on each list checks one curve per module: the first add went to
                // module 2, the second to module 3.
                Assert.Single(Assert.Contains(2, read));
                Assert.Single(Assert.Contains(3, read));
            }
        }
        finally
        {
            modules.ForEach(m => IoManagerApp.Instance.Configuration.Modules.Remove(m));
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }
    }
}
