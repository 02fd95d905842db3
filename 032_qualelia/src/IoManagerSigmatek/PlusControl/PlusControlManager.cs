/*
 * Holds the PlusControl pieces of the Sigmatek I/O manager. A grid button editor opens the module
 * control's symbol editor and writes the chosen symbol into the focused signal row. A singleton
 * mirrors ".adr" address books from a server folder into a local folder and tells every open
 * module control to reload its editor. A dialog connects an HD reader and lets the user pick a
 * folder from the store tree. The grid editor only works when its grid sits three parents below a
 * SigmatekModuleControl, and the address book manager registers itself with the base type when
 * Instance is first read.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using qualelia;
using qualelia.Client.IoManager;
using qualelia.HD.Client.Dialogs;
using qualelia.HD.Client.Interfaces;
using qualelia.IoConfiguration;
using qualelia.IoManager.Properties;
using qualelia.Logging;
using qualelia.Utility;
using qualelia.View.Utility.TaskDialog;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DevExpress.XtraTab;

namespace IoManagerSigmatek.PlusControl;
/// <summary>
/// Button editor for the Symbol column; the plus button opens the symbol editor seeded from the
/// cell or the row above.
/// </summary>
internal class PlusControlSymbolGridEditor {
  protected RepositoryItemButtonEdit gridEditor;
  /// <summary>
  /// Must be assigned before the first click, because the click handler reads its view and its ioma
  /// flag before entering the try block.
  /// </summary>
  public z grid;
  public RepositoryItemButtonEdit RepositoryItem => this.gridEditor;

  public PlusControlSymbolGridEditor() {
    this.gridEditor = new RepositoryItemButtonEdit();
    this.gridEditor.Name = "PlusControlSymbolGridEditor";
    this.gridEditor.Buttons.Clear();
    this.gridEditor.Buttons.Add(new EditorButton(ButtonPredefines.Plus));
    this.gridEditor.ButtonClick += this.OnButtonClick;
  }

  protected virtual void OnButtonClick(object sender, ButtonPressedEventArgs e) {
    ButtonEdit buttonEdit = sender as ButtonEdit;
    GridView gridView = this.grid.iomb;
    try {
      // The editor is hosted three parent levels below the module control; with any other layout
      // the cast gives null and the click does nothing.
      SigmatekModuleControl SigmatekModuleControl =
        this.grid.Parent.Parent.Parent as SigmatekModuleControl;
      if (SigmatekModuleControl == null) {
        return;
      }

      ioczf signal =
        gridView.GetRow(gridView.FocusedRowHandle) as ioczf;
      if (signal == null) {
        return;
      }

      // The grid's ioma flag decides the editor's data type, Float when set and Int otherwise.
      bool isAnalog = this.grid.ioma;
      iomzx editorForm = SigmatekModuleControl.GetEditorForm();
      if (editorForm != null) {
        editorForm.DialogMode = false;
        editorForm.DataType = isAnalog ? DataTypeMode.Float : DataTypeMode.Int;
        string text = buttonEdit.Text;
        // An empty cell borrows the previous row's symbol as the filter; for example, with row 3
        // focused and empty and row 2 holding "X", the filter becomes "X".
        if (text == "") {
          int num = gridView.FocusedRowHandle - 1;
          if (num >= 0) {
            ioczf previousSignal =
              gridView.GetRow(num) as ioczf;
            if (previousSignal != null && previousSignal.Symbol != "") {
              text = previousSignal.Symbol;
            }
          }
        }

        editorForm.Filter = text;
        // Only on OK is the value written back: first to the editor text, then to the signal
        // through SetSymbol, and CloseEditor then commits the cell.
        if (DialogResult.OK == editorForm.ShowDialog(this.grid)) {
          buttonEdit.EditValue = editorForm.Filter;
          buttonEdit.SelectAll();
          signal.SetSymbol(editorForm.Filter, true, editorForm.UseComment);
          gridView.CloseEditor();
        }
      }
    } catch (Exception) {
    }
  }
}
/// <summary>
/// Lazily created singleton that keeps local PlusControl address books matched to the server
/// copies.
/// </summary>
internal class PlusControlAddressBookManager : ioczj {
  protected static PlusControlAddressBookManager instance;

  public static PlusControlAddressBookManager Instance {
    get {
      if ((object)instance == null) {
        instance = new PlusControlAddressBookManager();
        // Stores the new instance in the base type's static ioca so that base code reaches this
        // subclass.
        ioczj.ioca = instance;
      }

      return instance;
    }
  }

  protected PlusControlAddressBookManager() {
    // iocd is the local target folder, resolved under the client path.
    this.iocd = ClientPath.GetAbsolutePath("PlusControl");
  }

  /// <summary>
  /// Has no body; calling it through Instance is enough to create and register the singleton.
  /// </summary>
  public void EnsureCreated() {
  }

  /// <summary>The server folder the address books are copied from.</summary>
  protected virtual string ServerFolder => "%serverpath%PlusControl";

  /// <summary>
  /// Runs the base step first, then lists "*.adr" on the server; it quits silently if no server
  /// manager or file handler is available.
  /// </summary>
  protected override void iojr() {
    try {
      base.iojr();
      IPdaServerManager2 pdaServerManager = iomjp.ape.ioma as IPdaServerManager2;
      if ((object)pdaServerManager == null) {
        return;
      }

      IPdaServerFiles serverSideFileHandler = pdaServerManager.GetServerSideFileHandler();
      if ((object)serverSideFileHandler == null) {
        return;
      }

      ServerFileInfo[] filesInfo =
        serverSideFileHandler.GetFilesInfo(this.ServerFolder, "*.adr");
      // With no address books on the server, ioca is called; otherwise a download happens only
      // when the local copies differ.
      if (filesInfo == null || filesInfo.Length == 0) {
        this.ioca();
      } else if (this.HasAddressBooksChanged(filesInfo)) {
        this.DownloadAddressBooks(serverSideFileHandler, filesInfo);
      }
    } catch (Exception ex) {
      // Every failure here is logged at debug level and swallowed, so callers never see it.
      qualeliaLogger.DebugFormat("Error when trying to retrieve PlusControl addressbooks: {0}", ex);
    }
  }

  /// <summary>
  /// Calls ioca before the download dialog and again if the dialog does not end with OK.
  /// </summary>
  protected void DownloadAddressBooks(IPdaServerFiles fileHandler, ServerFileInfo[] files) {
    this.ioca();
    using (iomb dialog = new iomb(files, this.iocd, fileHandler)) {
      if (dialog.ShowDialog() != DialogResult.OK) {
        this.ioca();
      }
    }
  }

  /// <summary>
  /// Compares the books pair by pair by position: a missing directory, a different count, or any
  /// mismatch in UTC write time or size counts as changed, so the same files listed in another
  /// order also count as changed.
  /// </summary>
  protected bool HasAddressBooksChanged(ServerFileInfo[] serverFiles) {
    if (!Directory.Exists(this.iocg)) {
      return true;
    }

    DirectoryInfo directoryInfo = new DirectoryInfo(this.iocg);
    FileInfo[] files = directoryInfo.GetFiles("*.adr");
    if (files.Length != serverFiles.Length) {
      return true;
    }

    for (int i = 0; i < files.Length; i++) {
      if (files[i].LastWriteTimeUtc != serverFiles[i].LastWriteTimeUtc ||
          files[i].Length != serverFiles[i].FileSize) {
        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// When the base reload reports true, every SigmatekModuleControl in the main form's iomt table
  /// reloads its editor's symbols.
  /// </summary>
  public override bool iojq(bool flag) {
    bool flag2 = base.iojq(flag);
    if (flag2) {
      IDictionaryEnumerator enumerator = iomjp.ape.iomt.GetEnumerator();
      while (enumerator.MoveNext()) {
        SigmatekModuleControl SigmatekModuleControl = enumerator.Value as SigmatekModuleControl;
        if (SigmatekModuleControl != null) {
          SigmatekModuleControl.RefreshEditorForm();
        }
      }
    }

    return flag2;
  }

  /// <summary>
  /// Asks the diagnose provider to build the book for the interface; a non-empty returned string is
  /// treated as error text and shown, and with no provider it goes straight to the reload.
  /// </summary>
  public bool CreateAddressBook(int interfaceNr) {
    try {
      IDiagnoseProvider3 diagnoseProvider = iomjp.ape.iomhb(true) as IDiagnoseProvider3;
      if ((object)diagnoseProvider != null) {
        string text = diagnoseProvider.DoCommandEx(DiagCommandType.PlusControlCreateAddressbook, interfaceNr) as string;
        if (!string.IsNullOrEmpty(text)) {
          MessageBox.Show(iomjp.ape, iomf.ioma("AdbCreateFailed", text),
            iomf.ioma("AdbCreating"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
          return false;
        }
      }

      // The reload is forced with true, so open editors refresh after a successful creation.
      return this.iojq(true);
    } catch (Exception ex) {
      MessageBox.Show(iomjp.ape, iomf.ioma("AdbCreateFailed", ex.Message),
        iomf.ioma("AdbCreating"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
      return false;
    }
  }

  /// <summary>
  /// Joins three localized options with "|" and turns literal "\n" sequences into line breaks;
  /// result 2 leaves the device alone and returns false, and result 1 passes true to device.ioca,
  /// any other result false.
  /// </summary>
  public bool UpdatePreferredModules(ioczc device) {
    string text = iomf.ioma("PreferredModulesTaskUpdate") + "|" + iomf.ioma("PreferredModulesTaskReplace") + "|" + iomf.ioma("PreferredModulesTaskDoNotChange");
    text = text.Replace("\\n", "\n");
    int num = cTaskDialog.ShowCommandBox(iomjp.ape, iomf.ioma("PreferredModulesTaskTitle"), iomf.ioma("PreferredModulesTaskMain"), "", "", "", "", text, false, eSysIcons.Question, eSysIcons.Question);
    if (num == 2) {
      return false;
    }

    bool flag = num == 1;
    device.ioca(flag);
    iomjp.ape.iomcj(device, true);
    return true;
  }
}
/// <summary>
/// Folder picker over an HD store tree with signals hidden and editing turned off.
/// </summary>
public class FolderTreeForm : Form, iocbjg {
  private string selectedSignalName;

  private IHdReader reader;
  private System.ComponentModel.IContainer components;

  private ControlEventTree treeCV;

  private Button btnOk;

  private Button btnCancel;

  private Panel panel1;

  public FolderTreeForm(IHdReader hdReader) {
    this.InitializeComponent();
    this.reader = hdReader;
    this.treeCV.Reader = this.reader;
    this.treeCV.HideSignalTree(true);
    this.treeCV.MultiSelect = false;
    this.treeCV.AllowImportExport = false;
    this.treeCV.AllowEditEvents = false;
    this.treeCV.AllowUpDown = false;
  }

  private void OnSelectionNameEdit() {
    // Falls back to an empty name when nothing is selected.
    this.selectedSignalName = this.treeCV.SelectedSignal?.Name ?? "";
  }

  private void OnSelectionChanged() {
    // Only marshals itself onto the tree's UI thread; when already on that thread it does nothing.
    if (this.treeCV.InvokeRequired) {
      this.treeCV.BeginInvoke(new System.Action(this.OnSelectionChanged));
    }
  }

  /// <summary>
  /// Logs in, connects, and continues only if the reader supports ComputedValue; the tree is
  /// filtered to the single store before the dialog is shown.
  /// </summary>
  public bool iopt(qualelia.HD.Common.HdStoreConnection hdStoreConnection, string userName, string password, out string folder) {
    this.reader.UserLoginInfo.UserName = userName;
    this.reader.UserLoginInfo.Password = password;
    this.reader.Connect(hdStoreConnection.HdStoreId.ServerHost, hdStoreConnection.HdStoreId.ServerPort);
    if (this.reader.IsConnected() &&
        this.reader.Supports(new System.Collections.Generic.List<qualelia.HD.Common.ReaderFeature> { qualelia.HD.Common.ReaderFeature.ComputedValue })) {
      this.treeCV.StoreFilter = new System.Collections.Generic.List<string> { hdStoreConnection.HdStoreId.StoreName };
      this.treeCV.UpdateConfig();
      this.treeCV.AllowImportExport = false;
      folder = "";
      if (this.ShowDialog() == DialogResult.OK &&
          this.treeCV.SelectedNodes.Count == 1) {
        Crownwood.DotNetMagic.Controls.Node node =
          this.treeCV.SelectedNodes[0];
        string path;
        // A node without a Tag is a folder and gives its own path; a signal node gives its
        // parent's path; any other tagged node returns true with an empty folder.
        if (node.Tag == null) {
          path = node.FullPath;
        } else {
          if (!this.treeCV.IsSignal(node.Tag)) {
            return true;
          }

          path = node.Parent.FullPath;
        }

        // Drops the first path segment: "Store\A\B" yields "A\B", while a path with no backslash,
        // or one at index 0, leaves the folder empty.
        int num = path.IndexOf(@"\");
        if (num > 0) {
          folder = path.Substring(num + 1);
        }

        return true;
      }
    } else {
      // Shown when the connection fails or the feature is missing; the method then returns false.
      MessageBox.Show(iomf.ioma("HDConnectionError"),
        iomf.ioma("HDConnectionErrorHeader"),
        MessageBoxButtons.OK, MessageBoxIcon.Hand);
    }

    folder = "";
    return false;
  }

  protected override void Dispose(bool disposing) {
    if (disposing && this.components != null) {
      this.components.Dispose();
    }

    base.Dispose(disposing);
  }

  private void InitializeComponent() {
    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FolderTreeForm));
    this.treeCV = new ControlEventTree();
    this.btnOk = new Button();
    this.btnCancel = new Button();
    this.panel1 = new Panel();
    this.panel1.SuspendLayout();
    this.SuspendLayout();
    this.treeCV.AllowNoStoreFilter = false;
    this.treeCV.ButtonsEnabled = true;
    this.treeCV.ButtonsVisible = true;
    this.treeCV.ContextOptions = qualelia.HD.Client.Interfaces.HdTreeContextOptions.All;
    resources.ApplyResources(this.treeCV, "treeCV");
    this.treeCV.EventWizard = null;
    this.treeCV.MultiSelect = true;
    this.treeCV.Name = "treeCV";
    this.treeCV.ReadOnly = false;
    this.treeCV.SelectedSignalId = null;
    this.treeCV.AfterSelectionChanged += this.OnSelectionChanged;
    this.treeCV.AfterSelectionNameEdit += this.OnSelectionNameEdit;
    resources.ApplyResources(this.btnOk, "btnOk");
    this.btnOk.DialogResult = DialogResult.OK;
    this.btnOk.Name = "btnOk";
    this.btnOk.UseVisualStyleBackColor = true;
    resources.ApplyResources(this.btnCancel, "btnCancel");
    this.btnCancel.DialogResult = DialogResult.Cancel;
    this.btnCancel.Name = "btnCancel";
    this.btnCancel.UseVisualStyleBackColor = true;
    this.panel1.Controls.Add(this.btnOk);
    this.panel1.Controls.Add(this.btnCancel);
    resources.ApplyResources(this.panel1, "panel1");
    this.panel1.Name = "panel1";
    this.AcceptButton = this.btnOk;
    resources.ApplyResources(this, "$this");
    this.AutoScaleMode = AutoScaleMode.Font;
    this.CancelButton = this.btnCancel;
    this.Controls.Add(this.treeCV);
    this.Controls.Add(this.panel1);
    this.Name = "FolderTreeForm";
    this.panel1.ResumeLayout(false);
    this.ResumeLayout(false);
  }
}
