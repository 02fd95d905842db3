using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;
using Xunit;

public class InspProfileImportTests
{
    // An orbit profile exported as the profile editors export it (iomamm) and read by the import dialog
    // the editors open: the dialog lists it, and OK adds it to the configuration's profiles.
    [Fact]
    public void ExportedProfileIsImportedIntoAnotherConfiguration()
    {
        string file = Path.Combine(Path.GetTempPath(), "insp-" + System.Guid.NewGuid() + ".inSpectraOrbitProfile");
        try
        {
            var profile = new InspectraOrbitProfile { ProfileName = "Fan shaft", IsPublic = true };
            new CExportInspectraProfilesToIO(new List<IProtectableElement> { profile }, new CProtectedElementsOnlyProtectionManager()).Export(file);
            var config = new iocagx();
            using (var form = new InspectraProfileImportForm { ProfileType = ProfileBaseType.Orbit })
            {
                Assert.True(form.InitFromDat(config.iocdh, config, file, false, true));
                form.Show();
                ((Button)form.Controls.Find("btOk", true).Single()).PerformClick();
                Assert.Equal("Fan shaft", form.LoadedProfile.ProfileName);
            }
            Assert.Equal(new[] { "Fan shaft" }, config.iocdh.GetInspectraProfiles(ProfileBaseType.Orbit, true).Select(p => p.ProfileName));
        }
        finally
        {
            File.Delete(file);
        }
    }
}
