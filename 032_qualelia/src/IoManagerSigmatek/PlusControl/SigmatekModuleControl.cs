/*
 * Module panel for PlusControl devices with analog and digital signal tabs, a symbol-selection
 * link and one symbol editor form created on first use. The link opens the editor without
 * blocking, focused on the first signal that has no symbol. AddSymbol then writes each chosen
 * symbol into the next row and spills over into the other tab. Each update asks the address book
 * manager to reload and closes the editor when it reports true. The editor's Disposed handler
 * clears the cached reference so the next request creates a new form.
 */
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace IoManagerSigmatek.PlusControl;

internal partial class SigmatekModuleControl : iomjl {
  private System.ComponentModel.IContainer components;
  private iomw addPanel;
  protected LinkLabel linkEditSymbols;
  private iomzx editorForm;
  /// <summary>
  /// True until the first iomax completes; passed to the address book reload.
  /// </summary>
  private bool firstUpdate;

  public SigmatekModuleControl() {
    this.firstUpdate = true;
    this.InitializeComponent();
    this.iomdd.vt = true;
    this.iomde.vt = true;
    this.linkEditSymbols.Text = iomf.ioma("SelectSymbols");
    // Stretches the link area over the whole localized text, replacing the fixed length of 30 set
    // during initialization.
    this.linkEditSymbols.LinkArea = new LinkArea(0, this.linkEditSymbols.Text.Length);
    this.iomcv.SelectedIndex = 0;
    this.iomcv.AllowDrop = true;
    this.AutoScaleMode = AutoScaleMode.None;
  }

  protected override void Dispose(bool disposing) {
    if (disposing && components != null) {
      components.Dispose();
    }

    base.Dispose(disposing);
  }

  private void InitializeComponent() {
    components = new System.ComponentModel.Container();
    System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(SigmatekModuleControl));
    this.addPanel = new iomw();
    this.linkEditSymbols = new LinkLabel();
    this.iomcv.SuspendLayout();
    this.iomcw.SuspendLayout();
    ((System.ComponentModel.ISupportInitialize)this.iomcy).BeginInit();
    this.iomdb.SuspendLayout();
    this.iomdc.SuspendLayout();
    this.addPanel.SuspendLayout();
    this.SuspendLayout();
    this.iomcv.Controls.SetChildIndex(this.iomcw, 0);
    componentResourceManager.ApplyResources(this.iomcv, "tabControl1");
    componentResourceManager.ApplyResources(this.iomcy, "pictureBox1");
    componentResourceManager.ApplyResources(this.iomdb, "analogTab");
    componentResourceManager.ApplyResources(this.iomdc, "digitalTab");
    this.iomcw.Controls.Add(this.addPanel);
    componentResourceManager.ApplyResources(this.iomcw, "modTab");
    this.iomcw.Controls.SetChildIndex(this.iomcx, 0);
    this.iomcw.Controls.SetChildIndex(this.iomcy, 0);
    this.iomcw.Controls.SetChildIndex(this.addPanel, 0);
    this.iomcx.Size = new System.Drawing.Size(338, 463);
    componentResourceManager.ApplyResources(this.iomcx, "propGrid");
    componentResourceManager.ApplyResources(this.addPanel, "addPanel");
    this.addPanel.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
    this.addPanel.ioma = SystemColors.ControlDark;
    this.addPanel.Controls.Add(this.linkEditSymbols);
    this.addPanel.Location = new System.Drawing.Point(16, 476);
    this.addPanel.Name = "addPanel";
    this.addPanel.Size = new System.Drawing.Size(338, 32);
    this.addPanel.TabIndex = 5;
    componentResourceManager.ApplyResources(this.linkEditSymbols, "linkEditSymbols");
    this.linkEditSymbols.AutoSize = true;
    this.linkEditSymbols.ImeMode = ImeMode.NoControl;
    this.linkEditSymbols.LinkArea = new LinkArea(0, 30);
    this.linkEditSymbols.LinkBehavior = LinkBehavior.AlwaysUnderline;
    this.linkEditSymbols.Location = new System.Drawing.Point(5, 8);
    this.linkEditSymbols.Name = "linkEditSymbols";
    this.linkEditSymbols.Size = new System.Drawing.Size(103, 17);
    this.linkEditSymbols.TabIndex = 0;
    this.linkEditSymbols.TabStop = true;
    this.linkEditSymbols.Text = "Select symbols";
    this.linkEditSymbols.UseCompatibleTextRendering = true;
    this.linkEditSymbols.Click += this.OnSelectSymbolsClick;
    componentResourceManager.ApplyResources(this, "$this");
    this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
    this.Name = "SigmatekModuleControl";
    this.iomcv.ResumeLayout(false);
    this.iomcw.ResumeLayout(false);
    this.iomcw.PerformLayout();
    ((System.ComponentModel.ISupportInitialize)this.iomcy).EndInit();
    this.iomdb.ResumeLayout(false);
    this.iomdc.ResumeLayout(false);
    this.addPanel.ResumeLayout(false);
    this.addPanel.PerformLayout();
    this.ResumeLayout(false);
    this.iomcv.SelectedIndex = 0;
    this.iomcv.AllowDrop = true;
  }

  protected override void ionk() {
    base.ionk();
    this.linkEditSymbols.Enabled = !this.iomcz.IsReadOnly;
  }

  protected void UpdateSymbolLinkEnabled() {
    // Also disabled for the module type whose value is 268.
    if (this.iomcz.IsReadOnly || (ModuleType)268 == this.iomcz.iojn) {
      this.linkEditSymbols.Enabled = false;
    } else {
      this.linkEditSymbols.Enabled = true;
    }
  }

  public ioczc Device {
    // First link's device; null when it is not an ioczc.
    get { return this.iomcz.Links[0].ioch.iocax as ioczc; }
  }
  /// <summary>
  /// Creates the form once, offset 10 pixels right and down from the parent form and owned by the
  /// main form; every call rebinds it to the first link's interface number.
  /// </summary>
  public virtual iomzx GetEditorForm() {
    if (this.editorForm == null) {
      this.editorForm = new iomzx(this);
      System.Drawing.Point location = this.ParentForm.Location;
      location.Offset(10, 10);
      this.editorForm.Location = location;
      this.editorForm.Disposed += this.OnEditorFormDisposed;
      iomjp.ape.AddOwnedForm(this.editorForm);
    }

    this.editorForm.SetDevice(this.iomcz.Links[0].iocj.InterfaceNr);
    return this.editorForm;
  }

  /// <summary>
  /// Detaches the form from its owner and this handler and clears the field, then reactivates the
  /// main form.
  /// </summary>
  private void OnEditorFormDisposed(object sender, EventArgs e) {
    if (this.editorForm != null) {
      iomjp form2 = iomjp.ape;
      if (form2 != null) {
        form2.RemoveOwnedForm(this.editorForm);
      }

      this.editorForm.Disposed -= this.OnEditorFormDisposed;
      this.editorForm = null;
      if (form2 != null) {
        form2.Activate();
      }
    }
  }

  /// <summary>
  /// Dispose also runs OnEditorFormDisposed, which clears the same field.
  /// </summary>
  public void CloseEditorForm() {
    if (this.editorForm != null) {
      this.editorForm.Dispose();
      this.editorForm = null;
    }
  }

  private void HideEditorForm() {
    if (this.editorForm != null) {
      this.editorForm.Hide();
    }
  }

  /// <summary>
  /// io.iocb chooses the digital tab, otherwise the analog one; editorForm must exist when a tab
  /// switch calls Activate.
  /// </summary>
  public virtual bool AddSymbol(ioczm io, bool flag) {
    GridView gridView = null;
    bool flag2 = false;
    if (io.iocb) {
      if (!this.iomdc.Selected) {
        this.iomcv.SelectedTab = this.iomdc;
        flag2 = true;
        this.editorForm.Activate();
      }

      gridView = this.iomde.iomb;
    } else {
      if (!this.iomdb.Selected) {
        this.iomcv.SelectedTab = this.iomdb;
        flag2 = true;
        this.editorForm.Activate();
      }

      gridView = this.iomdd.iomb;
    }

    int num = gridView.FocusedRowHandle;
    // After a tab switch the target is the first row with an empty Symbol; if no row is empty, the
    // user is told and nothing is written.
    if (flag2) {
      bool flag3 = false;
      GridColumn column = gridView.Columns["Symbol"];
      for (int i = 0; i < gridView.DataRowCount; i++) {
        object rowCellValue = gridView.GetRowCellValue(i, column);
        if (rowCellValue == null || rowCellValue.ToString() == "") {
          num = i;
          gridView.FocusedRowHandle = num;
          flag3 = true;
          break;
        }
      }

      if (!flag3) {
        MessageBox.Show(this.ParentForm, iomf.ioma("NoMoreFreeSignals"), this.ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        this.editorForm.Activate();
        return false;
      }
    }

    // With no focused row (-1), writing starts at row 0.
    if (num < 0) {
      num = 0;
      gridView.FocusedRowHandle = num;
    }

    ioczf signal = gridView.GetRow(num) as ioczf;
    if (signal == null) {
      return false;
    }

    signal.SetSymbol(io, true, flag);
    gridView.SetRowCellValue(num, gridView.Columns["Symbol"], signal.Symbol);
    num++;
    // Past the last row it wraps to row 0 of the other tab; for example, with 8 rows and row 7
    // focused, num becomes 8 and the other tab takes focus.
    if (num == gridView.DataRowCount) {
      if (this.iomdc.Selected) {
        gridView = this.iomdd.iomb;
        this.iomdb.Selected = true;
        this.editorForm.Activate();
      } else {
        gridView = this.iomde.iomb;
        this.iomdc.Selected = true;
        this.editorForm.Activate();
      }

      gridView.FocusedRowHandle = -1;
      num = 0;
    }

    gridView.FocusedRowHandle = num;
    return true;
  }

  /// <summary>
  /// Finds the first signal with an empty symbol, analog first and digital second, and uses the
  /// last filled symbol before it as the filter; ["A","B",""] gives row 2 and filter "B". If both
  /// tabs are full, it falls back to analog row 0.
  /// </summary>
  private void OnSelectSymbolsClick(object sender, EventArgs e) {
    int num = -1;
    bool flag = true;
    string text = "";
    iocbah[] array = this.iomcz.iocj((iocahb)1, true) as iocbah[];
    text = array.Length != 0 ? array[0].Symbol : "";
    for (int i = 0; i < array.Length; i++) {
      if (array[i].Symbol == "") {
        num = i;
        break;
      }

      text = array[i].Symbol;
    }

    if (num < 0) {
      flag = false;
      array = this.iomcz.iocl((iocahb)1, true) as iocbah[];
      text = array.Length != 0 ? array[0].Symbol : "";
      for (int j = 0; j < array.Length; j++) {
        if (array[j].Symbol == "") {
          num = j;
          break;
        }

        text = array[j].Symbol;
      }
    }

    if (num < 0) {
      num = 0;
      flag = true;
    }

    if (flag) {
      this.iomdb.Selected = true;
      this.iomdd.iomb.FocusedRowHandle = num;
    } else {
      this.iomdc.Selected = true;
      this.iomde.iomb.FocusedRowHandle = num;
    }

    // DialogMode true with Auto type, shown modeless so the user can keep adding symbols.
    iomzx form = this.GetEditorForm();
    form.DialogMode = true;
    form.DataType = DataTypeMode.Auto;
    form.Filter = text;
    form.Show();
    form.Activate();
  }

  public void RefreshEditorForm() {
    if (this.editorForm != null) {
      this.editorForm.ReloadSymbols();
    }
  }

  public override void iomax(object a, object obj) {
    base.iomax(a, obj);
    ioczg moduleItem = this.iomcz as ioczg;
    // Handles the module's ioclv flag once by clearing it and calling iomr.
    if (moduleItem != null && moduleItem.ioclv) {
      moduleItem.ioclv = false;
      this.iomr();
    }

    if (PlusControlAddressBookManager.Instance.iojq(this.firstUpdate)) {
      this.CloseEditorForm();
    }

    this.UpdateSymbolLinkEnabled();
    this.firstUpdate = false;
  }

  public override void iomay() {
    base.iomay();
  }

  /// <summary>
  /// Sets both link signal arrays to NaN wherever the address is negative, so unmapped signals show
  /// no value.
  /// </summary>
  public override void iomac(string a, int obj, object[] ex) {
    base.iomac(a, obj, ex);
    for (int i = 0; i < 2; i++) {
      iocbao[] array = ((i != 0) ? this.iomcz.Links[0].iocah : this.iomcz.Links[0].iocag);
      foreach (iocbao item in array) {
        ioczf signal = (ioczf)(object)item;
        if (signal.Address < 0) {
          item.CurrentValue = double.NaN;
        }
      }
    }
  }
}
