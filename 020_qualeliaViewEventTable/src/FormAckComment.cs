/*
 * Shows an acknowledgement comment dialog whose input is a DevExpress combo box built from a
 * supplied repository item, replacing the designer's TextBox. Enter on the closed box, or a pick
 * from the open list, closes it with OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DevExpress.XtraEditors.Repository;

namespace qualelia.View.EventTable
{
  public partial class FormAckComment : Form
  {
    DevExpress.XtraEditors.ComboBoxEdit edit;
    HashSet<string> set;

    public FormAckComment()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Copies tb's geometry, tab order and anchoring before disposing it, so the combo takes its
    /// exact place. Clear, Comment and RawComment need the edit created here.
    /// </summary>
    public FormAckComment(RepositoryItemComboBox repo, HashSet<string> set): this()
    {
      this.set = set;
      edit = new DevExpress.XtraEditors.ComboBoxEdit();
      edit.Properties.Assign(repo);
      edit.Size = tb.Size;
      edit.Location = tb.Location;
      edit.TabIndex = tb.TabIndex;
      edit.Anchor = tb.Anchor;
      edit.KeyDown += Edit_KeyDown;
      edit.SelectedValueChanged += Edit_SelectedValueChanged;

      Controls.Add(edit);
      Controls.Remove(tb);
      tb.Dispose();
      edit.Focus();
    }

    /// <summary>
    /// While the popup is open, Enter belongs to the list, so only Enter on the closed box accepts
    /// the dialog.
    /// </summary>
    private void Edit_KeyDown(object sender, KeyEventArgs e)
    {
      if (edit.IsPopupOpen)
        return;
      if (e.KeyCode == Keys.Return)
        DialogResult = DialogResult.OK;
    }

    private void Edit_SelectedValueChanged(object sender, EventArgs e)
    {
      if (edit.IsPopupOpen)
        DialogResult = DialogResult.OK;
    }

    public void Clear()
    {
      edit.Text = string.Empty;
      edit.EditValue = string.Empty;
    }

    public string Comment { get { return edit.Text; } }
    /// <summary>
    /// Every backslash is doubled, and texts found in set also get a leading backslash-space: "a\b"
    /// becomes "a\\b", or "\ a\\b" when it is in set.
    /// </summary>
    public string RawComment
    {
      get
      {
        string prefix = string.Empty;
        if (set != null && set.Contains(edit.Text))
          prefix = @"\ ";
        return prefix + edit.Text.Replace(@"\", @"\\");
      }
    }
  }
}
