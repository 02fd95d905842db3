/*
 * A modal dialog that asks for a protection scheme's password before protected elements are
 * exported, or imported in import mode. It shows the scheme id, version and name, and lists the
 * affected elements. The typed password is hashed with SHA256 and handed to the caller's
 * CheckHashedPassword delegate; only a None result sets DialogResult to OK.
 * ConfirmExportWithoutProtection stores the scheme while the dialog runs so its own checker can
 * test against ProtectionInfo. It then clears the scheme and returns OK, Cancel, or Abort for "do
 * not export".
 */
using qualelia.Plugins.Protection;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace cytaRio.Shared.Gui.Protection
{
  public class ProtectionExportEnterPasswordForm : Form
  {
    private CheckHashedPassword checkHashedPasswordHandler;
    CProtectionScheme scheme;
    List<IProtectableElement> elements;

    bool bImportMode;

    public ProtectionExportEnterPasswordForm(CheckHashedPassword checkHashedPasswordHandler, List<IProtectableElement> elements, CProtectionScheme scheme, bool bUseImportForm)
    {
      InitializeComponent();

      this.checkHashedPasswordHandler = checkHashedPasswordHandler;
      this.elements = elements;
      this.scheme = scheme;
      bImportMode = bUseImportForm;

      // Import mode hides the "do not export" button and moves OK into its place; in export mode
      // that button stays and ends the dialog with Abort.
      if(bUseImportForm)
      {
        this.Text = cytaRio.QuadaRo.Properties.Resources.RaiseProtectionForImport;
        btnDoNotExport.Visible = false;
        btnOk.Location = btnDoNotExport.Location;
      }
      else
      {
        this.Text = cytaRio.QuadaRo.Properties.Resources.RaiseProtectionForExport;
        btnDoNotExport.Text = cytaRio.QuadaRo.Properties.Resources.DoNotExport;
      }

      tbSchemeId.Text = scheme.Identifier.GetIdString();
      tbSchemeVersion.Text = scheme.Identifier.GetVersionString();
      tbSchemeName.Text = scheme.Name;

      InitElements();
    }

    /// <summary>
    /// Focuses and selects the password only on the first activation, so returning to the dialog
    /// later keeps the caret where it was.
    /// </summary>
    private bool bAlreadyActivated;
    protected override void OnActivated(EventArgs e)
    {
      if (!bAlreadyActivated)
      {
        tbPassword.Focus();
        tbPassword.SelectAll();
        bAlreadyActivated = true;
      }

      base.OnActivated(e);
    }

    /// <summary>
    /// Writes one line per element as "-&lt;type&gt; &lt;name&gt;"; an empty list leaves the box
    /// empty.
    /// </summary>
    private void InitElements()
    {
      StringBuilder sb = new StringBuilder();
      foreach (IProtectableElement elem in elements)
      {
        string type = EnumUtilityShared.GetStringByEnum(elem.ProtectionType);
        sb.Append("-");
        sb.Append(type);
        sb.Append(" ");
        sb.AppendLine(elem.Name);              
      }

      tbElements.Text = sb.ToString();     
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
      Close();
    }

    private void btnDoNotExport_Click(object sender, EventArgs e)
    {
      // Abort keeps "export without these elements" apart from Cancel.
      DialogResult = DialogResult.Abort;
      Close();
    }

    private void btnOk_Click(object sender, EventArgs e)
    {
      ConfirmAndClose();
    }

    /// <summary>
    /// A wrong password shows an error and leaves the dialog open; setting DialogResult on a modal
    /// form closes it.
    /// </summary>
    private void ConfirmAndClose()
    {
      //hash password and compare to stored hash
      CPasswordHasher hasher = CPasswordHasher.GetHasher(ProtectionHashType.SHA256);
      byte[] hashedInput = hasher.HashPassword(tbPassword.Text);

      //check if password is valid
      ProtectionProblem problem = this.checkHashedPasswordHandler(hashedInput);
      if (problem != ProtectionProblem.None)
      {
        MessageBox.Show(this, cytaRio.QuadaRo.Properties.Resources.ProtectionPasswordIncorrect,
          cytaRio.QuadaRo.Properties.Resources.ProtectionIncorrectPassword, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }

      DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// Enter in the password box or the read-only scheme boxes confirms; Handled stops further
    /// processing of the key.
    /// </summary>
    private void textBox1_KeyPress(object sender, KeyPressEventArgs e)
    {
      if (e.KeyChar == '\r')
      {
        ConfirmAndClose();
        e.Handled = true;
      }
    }

    #region Windows Form Designer generated code

    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProtectionExportEnterPasswordForm));
      this.tbPassword = new System.Windows.Forms.TextBox();
      this.lbText = new System.Windows.Forms.Label();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnOk = new System.Windows.Forms.Button();
      this.lbPassword = new System.Windows.Forms.Label();
      this.lbSchemeName = new System.Windows.Forms.Label();
      this.tbSchemeName = new System.Windows.Forms.TextBox();
      this.tbSchemeId = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.btnDoNotExport = new System.Windows.Forms.Button();
      this.tbElements = new System.Windows.Forms.TextBox();
      this.lbSchemeVersion = new System.Windows.Forms.Label();
      this.tbSchemeVersion = new System.Windows.Forms.TextBox();
      this.SuspendLayout();
      // 
      // tbPassword
      // 
      resources.ApplyResources(this.tbPassword, "tbPassword");
      this.tbPassword.Name = "tbPassword";
      this.tbPassword.UseSystemPasswordChar = true;
      this.tbPassword.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox1_KeyPress);
      // 
      // lbText
      // 
      resources.ApplyResources(this.lbText, "lbText");
      this.lbText.Name = "lbText";
      // 
      // btnCancel
      // 
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // btnOk
      // 
      resources.ApplyResources(this.btnOk, "btnOk");
      this.btnOk.Name = "btnOk";
      this.btnOk.UseVisualStyleBackColor = true;
      this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
      // 
      // lbPassword
      // 
      resources.ApplyResources(this.lbPassword, "lbPassword");
      this.lbPassword.Name = "lbPassword";
      // 
      // lbSchemeName
      // 
      resources.ApplyResources(this.lbSchemeName, "lbSchemeName");
      this.lbSchemeName.Name = "lbSchemeName";
      // 
      // tbSchemeName
      // 
      resources.ApplyResources(this.tbSchemeName, "tbSchemeName");
      this.tbSchemeName.Name = "tbSchemeName";
      this.tbSchemeName.ReadOnly = true;
      this.tbSchemeName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox1_KeyPress);
      // 
      // tbSchemeId
      // 
      resources.ApplyResources(this.tbSchemeId, "tbSchemeId");
      this.tbSchemeId.Name = "tbSchemeId";
      this.tbSchemeId.ReadOnly = true;
      this.tbSchemeId.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox1_KeyPress);
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // btnDoNotExport
      // 
      resources.ApplyResources(this.btnDoNotExport, "btnDoNotExport");
      this.btnDoNotExport.Name = "btnDoNotExport";
      this.btnDoNotExport.UseVisualStyleBackColor = true;
      this.btnDoNotExport.Click += new System.EventHandler(this.btnDoNotExport_Click);
      // 
      // tbElements
      // 
      resources.ApplyResources(this.tbElements, "tbElements");
      this.tbElements.Name = "tbElements";
      this.tbElements.ReadOnly = true;
      // 
      // lbSchemeVersion
      // 
      resources.ApplyResources(this.lbSchemeVersion, "lbSchemeVersion");
      this.lbSchemeVersion.Name = "lbSchemeVersion";
      // 
      // tbSchemeVersion
      // 
      resources.ApplyResources(this.tbSchemeVersion, "tbSchemeVersion");
      this.tbSchemeVersion.Name = "tbSchemeVersion";
      this.tbSchemeVersion.ReadOnly = true;
      this.tbSchemeVersion.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox1_KeyPress);
      // 
      // ProtectionExportEnterPasswordForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.Controls.Add(this.tbElements);
      this.Controls.Add(this.lbSchemeVersion);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.lbSchemeName);
      this.Controls.Add(this.lbPassword);
      this.Controls.Add(this.btnDoNotExport);
      this.Controls.Add(this.btnOk);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.lbText);
      this.Controls.Add(this.tbSchemeVersion);
      this.Controls.Add(this.tbSchemeId);
      this.Controls.Add(this.tbSchemeName);
      this.Controls.Add(this.tbPassword);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ProtectionExportEnterPasswordForm";
      this.ShowIcon = false;
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.TextBox tbPassword;
    private System.Windows.Forms.Label lbText;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnOk;
    private System.Windows.Forms.Label lbPassword;
    private System.Windows.Forms.Label lbSchemeName;
    private System.Windows.Forms.TextBox tbSchemeName;
    private System.Windows.Forms.TextBox tbSchemeId;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Button btnDoNotExport;
    private System.Windows.Forms.TextBox tbElements;
    private System.Windows.Forms.Label lbSchemeVersion;
    private System.Windows.Forms.TextBox tbSchemeVersion;

    #endregion
  }

  /// <summary>
  /// Export-side confirmation: shows the password dialog for a scheme and returns the user's
  /// choice.
  /// </summary>
  public class ConfirmExportWithoutProtection : IConfirmExportWithoutProtection
  {
    CProtectionScheme scheme;

    private Control parentWindow;

    public ConfirmExportWithoutProtection(Control parentWindow)
    {
      this.parentWindow = parentWindow;
    }

    public DialogResult GetPasswordConfirmation(CProtectionScheme scheme, List<IProtectableElement> elements)
    {
      // With no parent window the dialog is not shown and Cancel is returned.
      if (parentWindow == null)
        return DialogResult.Cancel;

      // Must be set before ShowDialog, because CheckHashedPassword reads it while the dialog runs;
      // it is cleared again afterwards.
      this.scheme = scheme;

      ProtectionExportEnterPasswordForm dlgPw = new ProtectionExportEnterPasswordForm(CheckHashedPassword, elements, scheme, false);
      dlgPw.StartPosition = FormStartPosition.CenterParent;

      //use ShowDialog() for modal export dialogs
      dlgPw.ShowDialog(parentWindow);

      // Closing the modal dialog with the window's close box also yields Cancel.
      DialogResult result = dlgPw.DialogResult;

      this.scheme = null;
      dlgPw.Dispose();

      return result;
    }

    public DialogResult GetPasswordConfirmation(CProtectionScheme scheme)
    {
      // Same as above, with no elements listed.
      return GetPasswordConfirmation(scheme, new List<IProtectableElement>());
    }

    /// <summary>
    /// With no stored scheme every hash passes; otherwise the scheme's ProtectionInfo decides.
    /// </summary>
    ProtectionProblem CheckHashedPassword(byte[] hashedPassword)
    {
      if (this.scheme != null)
      {
        if (this.scheme.ProtectionInfo.CheckPassword(hashedPassword))
          return ProtectionProblem.None;
        else
          return ProtectionProblem.IncorrectPassword;
      }

      return ProtectionProblem.None;
    }
  }



}
