/*
 * Modal password confirmation dialog. The typed password is hashed with SHA-256 and passed to the
 * caller's delegate, and the dialog returns OK only when that delegate reports no problem.
 * Pressing Enter in either text box runs the same check as the OK button.
 */
using System;
using System.Windows.Forms;

using cytaRio.Shared;

namespace qualelia.Client.IoManager.Protection
{
  public partial class ProtectionConfirmChangesPasswordForm : Form
  {
    private CheckHashedPassword CheckOk;
    public ProtectionConfirmChangesPasswordForm(CheckHashedPassword checkOk, string oldVersion)
    {
      InitializeComponent();
      CheckOk = checkOk;
      tbNewVersion.Text = oldVersion;
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    private void btnOk_Click(object sender, EventArgs e)
    {
      btnOkClick();
    }

    private void btnOkClick()
    {
      CPasswordHasher hasher = CPasswordHasher.GetHasher(ProtectionHashType.SHA256); //always the new one, otherwise everything breaks.
      byte[] hash = hasher.HashPassword(textBox1.Text);
      if (CheckOk(hash) != ProtectionProblem.NoProblem)
      {
        MessageBox.Show(this, IOManagerResources.WrongPassword, IOManagerResources.ProtectionPasswordCheckerCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }
      // Setting DialogResult closes the modal form. On a failed check this line is never reached,
      // so the dialog stays open for another try.
      this.DialogResult = DialogResult.OK;
    }

    private void textBox1_KeyPress(object sender, KeyPressEventArgs e)
    {
      if (e.KeyChar == (char)Keys.Enter)
      {
        btnOkClick();
        // Marks Enter as handled so the text box does not process the key any further.
        e.Handled = true;
      }
    }
  }
}
