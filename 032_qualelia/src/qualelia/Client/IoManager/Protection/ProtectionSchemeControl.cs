using System;
using System.Windows.Forms;
using cytaRio.Shared;


namespace qualelia.Client.IoManager.Protection
{
  public partial class ProtectionSchemeControl : UserControl
  {
    //The connected dongle (for the add button)
    protected ProtectionSchemesTab ParentTab;

    /// <summary>
    /// The scheme currently displayed. When it is null, there is nothing to save and the add-dongle
    /// button does nothing.
    /// </summary>
    protected CProtectionScheme shownScheme;

    /// <summary>
    /// The requested read-only state. It is kept separately because the dongle box's own ReadOnly
    /// also depends on the checkbox.
    /// </summary>
    private bool _ReadOnly;

    /// <summary>
    /// Raised from the text and checkbox change handlers. Loading a scheme sets control values in
    /// code, which can raise it as well.
    /// </summary>
    private EventHandler UIChanged;
    private bool _bNewFileVersions;
    //bNewFileVersions is a parameter that will be set and never changed again.

    public ProtectionSchemeControl(bool isNew, bool bNewFileVersions)
    {
      InitializeComponent();
      _bNewFileVersions = bNewFileVersions;

      // The control starts read-only until the caller changes this.
      ReadOnly = true;
      toolTip1.SetToolTip(tbDongleSerialsValue, IOManagerResources.ProtectionDongleMultilineString);

      tbNameValue.GotFocus += new EventHandler(textBox_GotFocus);

      ParentTab = null;
      if (!bNewFileVersions)
      {
        btnAddConnectedDongle.Visible = false;
        // Gives the space left by the hidden button to the dongle box. Example: if the control is
        // 200 high and the box ends at 170, size is 30, so the box grows by 30 and the control
        // height becomes 170.
        var size = Math.Max(0, this.Height - tbDongleSerialsValue.Bottom);
        tbDongleSerialsValue.Height += size;
        this.Height = Math.Max(0, this.Height - size);
      }
    }

    public ProtectionSchemesTab parent
    {
      set { ParentTab = value; }
    }

    void textBox_GotFocus(object sender, EventArgs e)
    {
      tbNameValue.SelectAll();
    }



    /// <summary>
    /// Handlers receive the changed text box or the checkbox as sender.
    /// </summary>
    public new event EventHandler Changed
    {
      add { UIChanged += value; }
      remove { UIChanged -= value; }
    }

    public bool ReadOnly
    {
      get { return _ReadOnly; }
      set
      {
        _ReadOnly = value;
        tbNameValue.ReadOnly = value;
        tbAuthorValue.ReadOnly = value;
        tbCopyrightValue.ReadOnly = value;
        tbDongleSerialsValue.ReadOnly = value;
        // Id and version stay read-only whatever value is set.
        tbIdValue.ReadOnly = true;
        tbVersionValue.ReadOnly = true;

        //Also the dongle check must be considered here.
        tbDongleSerialsValue.ReadOnly = value || !cbCheckDongle.Checked;

        //Add button disabled when textbox is read only.
        btnAddConnectedDongle.Enabled = !tbDongleSerialsValue.ReadOnly;
        cbCheckDongle.Enabled = !value;
      }
    }

    /// <summary>
    /// Assigning the fields fires the TextChanged and CheckedChanged handlers. Those handlers raise
    /// Changed and re-apply ReadOnly.
    /// </summary>
    private void Display(CProtectionScheme scheme)
    {
      shownScheme = scheme;
      if (scheme == null)
      {
        tbNameValue.Text = "-";
        tbAuthorValue.Text = "-";
        tbCopyrightValue.Text = "";
        tbDongleSerialsValue.Text = "";
        tbIdValue.Text = "-";
        tbVersionValue.Text = "-";
        cbCheckDongle.Checked = false;
      }
      else
      {
        tbNameValue.Text = scheme.Name;
        tbAuthorValue.Text = scheme.Author;
        tbCopyrightValue.Text = scheme.Copyright;
        tbDongleSerialsValue.Text = scheme.ProtectionInfo.DongleString;
        tbIdValue.Text = scheme.Identifier.GetIdString();
        tbVersionValue.Text = scheme.Identifier.GetVersionString();
        cbCheckDongle.Checked = scheme.ProtectionInfo.DongleCheckRequired;
      }
      // Re-applies the read-only state so the dongle box matches the check flag that was just
      // loaded.
      this.ReadOnly = _ReadOnly;
    }


    public void SetProperties(CProtectionScheme scheme)
    {
      Display(scheme);
    }

    /// <summary>
    /// Returns false when nothing is shown or validation fails, leaving the scheme untouched. The
    /// clone taken beforehand is used only to detect whether the edit changed any settings.
    /// </summary>
    public bool SaveProperties()
    {
      bool bOk = false;
      if (shownScheme != null)
      {
        bOk = CheckBuffer();
        if (bOk)
        {
          CProtectionScheme tempScheme = shownScheme.Clone();

          shownScheme.Name = tbNameValue.Text;
          shownScheme.Author = tbAuthorValue.Text;
          shownScheme.Copyright = tbCopyrightValue.Text;
          shownScheme.ProtectionInfo.DongleCheckRequired = cbCheckDongle.Checked;

          StoreDongleString(shownScheme);

          if (!tempScheme.EqualsSettings(shownScheme, false)) //for now just ignore comments
          {
            if (!_bNewFileVersions)
            {
              // The version rises only in old-version mode and only when settings differ. The id
              // and version boxes are refreshed after any change.
              shownScheme.Identifier.IncreaseVersionNumber();
            }
            tbIdValue.Text = shownScheme.Identifier.GetIdString();
            tbVersionValue.Text = shownScheme.Identifier.GetVersionString();
          }
        }
      }
      return bOk;
    }

    private void StoreDongleString(CProtectionScheme scheme)
    {
      // Clears the existing dongles before the text box content is assigned.
      scheme.ProtectionInfo.RemoveAllDongles();
      scheme.ProtectionInfo.DongleString = tbDongleSerialsValue.Text;
    }

    private bool CheckBuffer()
    {
      var mainForm = this.FindForm();
      if (mainForm == null)
        mainForm = MainForm.Instance;
      if (mainForm == null)
        return false;

      if (tbNameValue.Text.Length == 0)
      {
        MessageBox.Show(mainForm, IOManagerResources.NameEmptyErrorString);
        return false;
      }
      else if (tbNameValue.Text.Length > 100)
      {
        MessageBox.Show(mainForm, IOManagerResources.ErrorMaxLength100);
        return false;
      }
      if (tbAuthorValue.Text.Length > 100)
      {
        MessageBox.Show(mainForm, IOManagerResources.ErrorMaxLengthAuthor);
        return false;
      }
      if (tbCopyrightValue.Text.Length > 50000)
      {
        MessageBox.Show(mainForm, IOManagerResources.ErrorMaxLengthCopyright);
        return false;
      }
      if (tbDongleSerialsValue.Text.Length > 500)
      {
        MessageBox.Show(mainForm, IOManagerResources.ErrorMaxLengthDongleSerials);
        return false;
      }
      return true;
    }

    private void tb_TextChanged(object sender, EventArgs e)
    {
      if (UIChanged != null)
        UIChanged(sender, e);
      this.ReadOnly = _ReadOnly;
    }

    /// <summary>
    /// Returns null when nothing is shown. The returned clone lets a caller inspect unsaved edits
    /// without changing shownScheme.
    /// </summary>
    public CProtectionScheme EditedScheme()
    {
      if (shownScheme == null)
        return null;

      CProtectionScheme scheme = shownScheme.Clone();
      scheme.Author = tbAuthorValue.Text;
      scheme.Name = tbNameValue.Text;
      scheme.Copyright = tbCopyrightValue.Text;
      scheme.ProtectionInfo.DongleCheckRequired = cbCheckDongle.Checked;
      StoreDongleString(scheme);

      return scheme;
    }

    public void SetFocus()
    {
      tbNameValue.SelectAll();
    }

    private void cbCheckDongle_CheckedChanged(object sender, EventArgs e)
    {
      if (UIChanged != null)
        UIChanged(sender, e);
      this.ReadOnly = _ReadOnly; // this will change the editability to take the checkbox into account.
    }

    public bool CheckDongle()
    {
      return cbCheckDongle.Checked;
    }

    /// <summary>
    /// Ignored while the dongle box is read-only, which happens in read-only mode or when the check
    /// flag is off. The duplicate test runs on EditedScheme, so it sees unsaved text in the box.
    /// </summary>
    public void AddDongle(string serial)
    {
      if (tbDongleSerialsValue.ReadOnly)
        return;

      var myForm = this.FindForm();
      if (myForm == null)
        myForm = MainForm.Instance;
      if (myForm == null)
        return;

      if (EditedScheme().ProtectionInfo.CheckDongle(serial, true))
      {
        MessageBox.Show(myForm, IOManagerResources.ProtectionDongleAlreadyInList,
          IOManagerResources.ProtectionDongleAlreadyInListCaption);
        return;
      }

      // Adds a line break only when the text is non-empty and does not already end with one.
      // Example: "A" plus "B" gives "A\r\nB", and "A\r\n" plus "B" gives the same result.
      if (tbDongleSerialsValue.Text.EndsWith("\r\n") || String.IsNullOrEmpty(tbDongleSerialsValue.Text))
      {
        tbDongleSerialsValue.Text = tbDongleSerialsValue.Text + serial;
      }
      else
      {
        tbDongleSerialsValue.Text = tbDongleSerialsValue.Text + "\r\n" + serial;
      }
      if (tbDongleSerialsValue.Text.Length > 0)
      {
        tbDongleSerialsValue.SelectionStart = tbDongleSerialsValue.Text.Length - 1;
      }
    }

    private void btnAddConnectedDongle_Click(object sender, EventArgs e)
    {
      //This method handles only if the shownScheme is not empty
      if (shownScheme == null)
      {
        return;
      }
      if (ParentTab == null)
      {
        return;
      }

      // Does nothing unless the parent tab reports a connected dongle. That dongle's serial then
      // goes through AddDongle's read-only and duplicate checks.
      if (!ParentTab.ConnectedDongle.IsConnected)
      {
        return;
      }
      string SelectedText = ParentTab.ConnectedDongle.DongleSerial;
      AddDongle(SelectedText);

    }
  }
}
