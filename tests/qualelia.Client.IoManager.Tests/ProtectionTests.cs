using System.Linq;
using System.Windows.Forms;
using cytaRio.Shared;
using qualelia.Client.IoManager.Protection;
using Xunit;

public class ProtectionTests
{
    // Confirming changes of a protected configuration: the typed password is hashed as the scheme stores it,
    // and a matching password closes the dialog with OK.
    [Fact]
    public void ConfirmChangesAcceptsTheSchemesPassword()
    {
        var stored = CPasswordHasher.GetHasher(ProtectionHashType.SHA256).HashPassword("secret");
        using (var form = new ProtectionConfirmChangesPasswordForm(
            h => h.SequenceEqual(stored) ? ProtectionProblem.NoProblem : ProtectionProblem.PasswordIncorrect, "1.2"))
        {
            form.Show();
            Assert.Equal("1.2", form.Controls.Find("tbNewVersion", true).Single().Text);
            form.Controls.Find("textBox1", true).Single().Text = "secret";
            ((Button)form.Controls.Find("btnOk", true).Single()).PerformClick();
            Assert.Equal(DialogResult.OK, form.DialogResult);
        }
    }
}
