/*
 * A Windows Forms editor for one email message's settings: the account, the recipients, the
 * subject, the body, the attachment, the trigger signal, the dead time and the retry timing.
 * LoadData copies the settings into the controls and SaveData writes them back. Bracketed field
 * placeholders reach the text boxes by drag-drop or double-click from the field tree. Each box's
 * Tag limits which fields it accepts, and every text change re-highlights the placeholders. A test
 * send runs on a thread-pool worker, which calls back through Report and Finished. The shared
 * abortRequested flag lets the same button cancel the send by making the next Report throw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using cytaRio.Shared.Gui.Controls.Tree;

using qualelia;
using qualelia.IoConfiguration;
using qualelia.Client;
using qualelia.Server.Archiver;
using qualelia.View.Utility;

internal class EmailModuleMsgCtrl : UserControl, IQualeliaCallback
{
    // data
    EmailMessageConfiguration messageConfig = null;
    /// <summary>
    /// Stays null until LoadData gets a configuration; HighlightFields returns early while it is
    /// null.
    /// </summary>
    IOManagerConfiguration managerConfig = null;
    CIoConfig ioConfig = null;
    List<CEmailAccountSettings> accounts = null;

    SignalTreeSelector triggerSelector;
    FieldTree fieldTree;
    RichTextBoxRichtPreview statusBox;
    /// <summary>
    /// Fetched on the first LoadData that gets past the configuration check and kept for later
    /// loads.
    /// </summary>
    ArchiverConfiguration archiverConfig = null;

    // send test email info
    bool abortRequested = false;
    bool testRunning = false;

    // window messages
    const uint WM_SETREDRAW = 0x0B;
    /// <summary>
    /// These messages let HighlightFields freeze painting and save and restore the scroll offset
    /// while it reselects text.
    /// </summary>
    const uint EM_GETSCROLLPOS = 0x04DD;
    const uint EM_SETSCROLLPOS = 0x04DE;
    Font boldFont;

    /// <summary>
    /// The target for double-click insertion, updated whenever a set-up text box loses focus; null
    /// until one has.
    /// </summary>
    TextBoxBase lastFocusedTextBox = null;

    #region P/Invoke stuff

    [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    private static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

    [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    private static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, ref Point lParam);

    #endregion
    #region ctors

    public EmailModuleMsgCtrl()
    {
        //
        // The InitializeComponent() call is required for Windows Forms designer support.
        //
        InitializeComponent();

        // The selector is built over tbDummyTrigger and limited to digital signals; the start and
        // stop triggers are added as extra choices keyed by their compact numbers.
        triggerSelector = SignalTreeSelector.Create(tbDummyTrigger, SignalTreeFilter.Digital, true, null, 53);
        SignalId triggerId = CEmailMessageSettings.TriggerAtStartId;
        triggerSelector.AddSpecialSignal(triggerId.CompactNr, IOManagerResources.TriggerAtStart, 304);
        triggerId = CEmailMessageSettings.TriggerAtStopId;
        triggerSelector.AddSpecialSignal(triggerId.CompactNr, IOManagerResources.TriggerAtStop, 282);

        fieldTree = new FieldTree
        {
            Dock = DockStyle.Fill
        };
        fieldTree.FieldDoubleClicked += new EventHandler(OnFieldDoubleClicked);
        pnlFields.Controls.Add(fieldTree);

        // The status box takes the designer placeholder's position and size, and then the
        // placeholder is removed and disposed.
        statusBox = new RichTextBoxRichtPreview
        {
            Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
            ReadOnly = true,
            Location = pnlStatus.Location,
            Size = pnlStatus.Size,
            TabStop = false
        };
        mainContainer.Panel2.Controls.Remove(pnlStatus);
        mainContainer.Panel2.Controls.Add(statusBox);
        pnlStatus.Dispose();

        btnTest.Text = IoManagerStrings.GetString("EmailSendTestEmail");

        // set BOLD fontstyle
        boldFont = new Font(rtbBody.Font, FontStyle.Bold);

        // activate drag/drop
        SetupTextBox(rtbTo, false, false, "TextOnly");
        SetupTextBox(rtbCc, false, false, "TextOnly");
        SetupTextBox(rtbBcc, false, false, "TextOnly");
        SetupTextBox(rtbBody, true, true);
        SetupTextBox(rtbSubject, false, false);
        SetupTextBox(rtbAttachment, true, false, "Attachment");

        lastFocusedTextBox = null;
    }

    /// <summary>
    /// Wires one box for highlighting, drag-drop, focus tracking and paste filtering, and
    /// optionally builds its cue from its tooltip. DragOver shares the DragEnter handler, so the
    /// drop effect is re-evaluated as the pointer moves between boxes.
    /// </summary>
    void SetupTextBox(RichTextBoxWithCue txb, bool setCue, bool fullTip, string tag = null)
    {
        txb.AllowDrop = true;
        txb.TextChanged += new EventHandler(OnTextChanged);
        txb.DragEnter += new DragEventHandler(OnDragEnter);
        txb.DragOver += new DragEventHandler(OnDragEnter);
        txb.DragDrop += new DragEventHandler(OnDragDrop);
        txb.LostFocus += new EventHandler(OnLostFocus);
        txb.KeyDown += new KeyEventHandler(OnKeyDown);

        string tip = toolTip.GetToolTip(txb);
        if ((setCue == true) && (!string.IsNullOrEmpty(tip)))
        {
            if (fullTip)
                txb.Cue = tip.Replace("\r\n", "");
            else
            {
                // A short cue keeps only the first tooltip line, so "Line1\r\nLine2" becomes
                // "Line1"; if '\r' is the first character, the whole tip is kept.
                int itip = tip.IndexOf('\r');
                if (itip > 0)
                    tip = tip.Substring(0, itip);
                txb.Cue = tip;
            }
        }
        txb.Tag = tag;
    }
    #endregion

    #region Data exchange

    /// <summary>
    /// Returns early on null data or a null Configuration. messageConfig is assigned before the
    /// configuration check, so SaveData can still write after an early return.
    /// </summary>
    public void LoadData(EmailMessageConfiguration data)
    {
        if (data == null) return;

        messageConfig = data;
        managerConfig = data.Configuration;
        if (managerConfig == null) return;

        accounts = managerConfig.EmailAccounts;
        ioConfig = IoManagerGui.Instance.IoConfigProvider.CreateConfiguration();

        triggerSelector.IoConfig = ioConfig;

        if (archiverConfig == null) archiverConfig = IoManagerGui.Instance.GetArchiverConfiguration();

        fieldTree.Initialize(managerConfig.EmailFields, archiverConfig, ioConfig);

        // Clearing the DataSource first makes the combo rebind even when it receives the same list
        // instance again.
        cbAccount.DataSource = null;
        cbAccount.DataSource = accounts;
        if (accounts.Count > 0)
        {
            // Selection order: the stored account ID wins; with no stored ID the default account
            // is used; a stored ID that matches nothing leaves the combo empty, which disables the
            // test button.
            CEmailAccountSettings account = accounts.Find(IsSelectedAccount);
            if (account != null)
            {
                cbAccount.SelectedItem = account;
            }
            else if (messageConfig.Settings.AccountID == Guid.Empty)
            {
                account = accounts.Find(IsDefaultAccount);
                if (account != null)
                {
                    cbAccount.SelectedItem = account;
                }
            }
            else
            {
                cbAccount.SelectedIndex = -1;
                cbAccount.SelectedItem = null;
            }
        }

        rtbTo.Text = messageConfig.Settings.ToField;
        rtbCc.Text = messageConfig.Settings.CcField;
        rtbBcc.Text = messageConfig.Settings.BccField;

        rtbSubject.Text = messageConfig.Settings.Subject;
        rtbBody.Text = messageConfig.Settings.Body;
        rtbAttachment.Text = messageConfig.Settings.Attachment;

        triggerSelector.Signal = messageConfig.Settings.Trigger;

        // Clamps the stored dead time into the control's range; for example, a stored 100000
        // becomes the designer maximum of 86400.
        numDeadTime.Value = Math.Min(Math.Max(numDeadTime.Minimum, messageConfig.Settings.DeadTime), numDeadTime.Maximum);
        sudRetryPeriod.TimeSpanValue = messageConfig.Settings.RetryPeriod;
        sudRetryTotal.TimeSpanValue = messageConfig.Settings.TotalRetryTime;
        ckMarkDelayed.Checked = messageConfig.Settings.MarkDelayed;

        statusBox.Clear();

        // update styled text boxes
        OnTextChanged(rtbTo, EventArgs.Empty);
        OnTextChanged(rtbCc, EventArgs.Empty);
        OnTextChanged(rtbBcc, EventArgs.Empty);
        OnTextChanged(rtbSubject, EventArgs.Empty);
        OnTextChanged(rtbBody, EventArgs.Empty);
        OnTextChanged(rtbAttachment, EventArgs.Empty);

        // Syncs the test button with the selection even if no SelectedIndexChanged fired during
        // binding.
        OnAccountChanged(null, EventArgs.Empty);
    }

    /// <summary>
    /// Without a selected account, the previously stored AccountID is kept rather than cleared.
    /// </summary>
    public void SaveData()
    {
        if (messageConfig == null) return;

        // MAIL COMPOSE
        messageConfig.Settings.AccountID = (cbAccount.SelectedItem as CEmailAccountSettings)?.GUID ?? messageConfig.Settings.AccountID;
        messageConfig.Settings.ToField = rtbTo.Text;
        messageConfig.Settings.CcField = rtbCc.Text;
        messageConfig.Settings.BccField = rtbBcc.Text;

        messageConfig.Settings.Subject = rtbSubject.Text;
        messageConfig.Settings.Body = rtbBody.Text;
        messageConfig.Settings.Attachment = rtbAttachment.Text;

        messageConfig.Settings.Trigger = triggerSelector.Signal;

        messageConfig.Settings.DeadTime = Decimal.ToInt32(numDeadTime.Value);

        messageConfig.Settings.RetryPeriod = sudRetryPeriod.TimeSpanValue;
        messageConfig.Settings.TotalRetryTime = sudRetryTotal.TimeSpanValue;

        messageConfig.Settings.MarkDelayed = ckMarkDelayed.Checked;
    }
    #endregion

    #region IQualeliaCallback methods

    /// <summary>
    /// Resets the test state and restores the button and cursors. When called from the worker it
    /// re-enters itself on the UI thread through Invoke. Any exception raised here is swallowed.
    /// </summary>
    public void Finished()
    {
        try
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(Finished));
                return;
            }

            testRunning = false;
            abortRequested = false;

            btnTest.Enabled = true;
            btnTest.Text = IoManagerStrings.GetString("EmailSendTestEmail");
            IoManagerGui.Instance.Cursor = Cursors.Default;
            statusBox.Cursor = Cursors.Default;
        }
        catch (Exception)
        {

        }
    }

    delegate void EmailDiagStatusCallback(qualeliaMessageType msgType, string s, bool bAnimated);
    /// <summary>
    /// The abort check runs before marshalling, so the exception is thrown into whichever code
    /// called Report on its own thread. The flag is cleared first so that the error report which
    /// follows is not aborted again.
    /// </summary>
    public void Report(qualeliaMessageType msgType, string s, bool b)
    {
        if (abortRequested)
        {
            abortRequested = false;
            throw new Exception("Aborted by user");
        }

        if (InvokeRequired)
        {
            Invoke(new EmailDiagStatusCallback(Report), new object[] { msgType, s, b });
            return;
        }

        statusBox.AddMessage(msgType, s, b);
    }
    #endregion

    #region Processing RTF fields

    /// <summary>
    /// Matching is case-insensitive because both the text and "[NAME]" are upper-cased. The
    /// permission check runs only once a match exists. Each later search starts at the previous
    /// match's closing bracket: in "[A][A]" the first match is at 0, the next search begins at 2
    /// and finds 3.
    /// </summary>
    void HighlightField(EmailField field, RichTextBox rtb)
    {
        if (!string.IsNullOrEmpty(field.Name))
        {
            string allText = rtb.Text.ToUpperInvariant();
            string search = "[" + field.Name.ToUpperInvariant() + "]";

            int index = allText.IndexOf(search);
            if (index < 0) return;

            if (!IsFieldAllowed(new EmailFieldInfo(field, ioConfig), rtb))
                return;

            while (index >= 0)
            {
                rtb.Select(index, search.Length);
                rtb.SelectionFont = boldFont;
                rtb.SelectionColor = Color.Red;

                index = allText.IndexOf(search, index + search.Length - 1);
            }
        }
    }

    /// <summary>
    /// Rebuilds all highlighting: it resets the whole text to the default font and colour, then
    /// marks configuration fields and field-tree fields. Painting is suspended throughout, and the
    /// caret position and scroll offset are restored afterwards. Any selection length is lost,
    /// because only the start is restored.
    /// </summary>
    void HighlightFields(RichTextBox rtf)
    {
        if ((managerConfig == null) || (rtf == null)) return;
        SendMessage(rtf.Handle, WM_SETREDRAW, new IntPtr(0), new IntPtr(0));
        Point pt = Point.Empty;
        SendMessage(rtf.Handle, EM_GETSCROLLPOS, new IntPtr(0), ref pt);

        int selStart = rtf.SelectionStart;

        rtf.Select(0, rtf.Text.Length);
        rtf.SelectionFont = rtf.Font;
        rtf.SelectionColor = rtf.ForeColor;

        // fields defined in the configuration
        foreach (EmailField field in managerConfig.EmailFields)
        {
            HighlightField(field, rtf);
        }

        // regular fields in field tree
        foreach (EmailField field in fieldTree.Fields)
        {
            HighlightField(field, rtf);
        }

        // An empty selection at the end is given the default style so that newly typed text does
        // not inherit red bold.
        rtf.Select(rtf.Text.Length, 0);
        rtf.SelectionFont = rtf.Font;
        rtf.SelectionColor = rtf.ForeColor;

        rtf.Select(selStart, 0);
        SendMessage(rtf.Handle, EM_SETSCROLLPOS, new IntPtr(0), ref pt);
        SendMessage(rtf.Handle, WM_SETREDRAW, new IntPtr(1), new IntPtr(0));

        rtf.Invalidate();
    }

    #endregion

    #region events

    void OnTextChanged(object sender, EventArgs e)
    {
        HighlightFields(sender as RichTextBox);
    }

    /// <summary>
    /// Allows a copy only for FieldDragInfo data that has at least one field this box accepts.
    /// </summary>
    void OnDragEnter(object sender, DragEventArgs e)
    {
        Control control = sender as Control;
        if (control == null)
        {
            e.Effect = DragDropEffects.None;
            return;
        }

        if (!e.Data.GetDataPresent(typeof(FieldDragInfo)))
        {
            e.Effect = DragDropEffects.None;
            return;
        }

        FieldDragInfo info = e.Data.GetData(typeof(FieldDragInfo)) as FieldDragInfo;

        e.Effect = (info.Fields.Any(fi => IsFieldAllowed(fi, control))) ? DragDropEffects.Copy : DragDropEffects.None;
    }

    /// <summary>
    /// Each accepted field is inserted at the caret, and InsertField moves the caret past it, so
    /// several dropped fields appear one after another in drag order.
    /// </summary>
    void OnDragDrop(object sender, DragEventArgs e)
    {
        // get info
        FieldDragInfo info = e.Data.GetData(typeof(FieldDragInfo)) as FieldDragInfo;
        if (info == null) return;

        // get target textbox
        TextBoxBase textBox = sender as TextBoxBase;
        if (textBox == null) return;

        // insert field at cursor
        foreach (EmailFieldInfo fi in info.Fields)
        {
            if (IsFieldAllowed(fi, textBox))
            {
                InsertField(fi.Field.Name, textBox);
            }
        }
    }

    void OnLostFocus(object sender, EventArgs e)
    {
        // keep track of last focused textbox (when double clicking a field)
        lastFocusedTextBox = sender as TextBoxBase;
    }

    /// <summary>
    /// Ctrl+V and Shift+Insert are suppressed for images and file lists. RTF is pasted as plain
    /// text so its formatting cannot mix with the highlighting. Plain text falls through to the
    /// normal paste.
    /// </summary>
    void OnKeyDown(object sender, KeyEventArgs e)
    {
        // block paste
        if ((e.Control && (e.KeyCode == Keys.V)) || // block ctrl-v
            (e.Shift && (e.KeyCode == Keys.Insert))) // block shift-ins
        {
            if (Clipboard.ContainsImage() || Clipboard.ContainsFileDropList())
            {
                e.Handled = true;
            }
            else if (Clipboard.ContainsData(DataFormats.Rtf)) // paste text only
            {
                RichTextBox txb = sender as RichTextBox;
                if (txb != null)
                {
                    txb.Paste(DataFormats.GetFormat(DataFormats.Text));
                    e.Handled = true;
                }
            }
        }
    }

    /// <summary>
    /// Wraps the text in brackets and inserts it at the clamped caret. Replacing Text raises
    /// TextChanged, which re-highlights the box. The caret ends just after the insertion.
    /// </summary>
    void InsertField(string text, TextBoxBase txb)
    {
        string guid = text;

        if (!string.IsNullOrEmpty(guid))
        {
            int tbStart = txb.SelectionStart;
            if (tbStart >= txb.Text.Length)
                tbStart = txb.Text.Length;

            string addedText = '[' + guid + ']';

            // watch for separator marker ';', automatic insert it
            if (txb == rtbAttachment && txb.Text.Length > 0 && tbStart > 0)
            {
                char before = txb.Text[tbStart - 1];
                if (before != ';')
                    addedText = ';' + addedText;
            }

            txb.Text = txb.Text.Insert(tbStart, addedText);
            txb.SelectionStart = tbStart + addedText.Length;
            txb.SelectionLength = 0;
        }
    }

    /// <summary>
    /// The field tree passes the clicked EmailFieldInfo as the sender, not a control.
    /// </summary>
    void OnFieldDoubleClicked(object sender, EventArgs e)
    {
        EmailFieldInfo info = sender as EmailFieldInfo;
        if (info == null) return;

        if (lastFocusedTextBox != null && IsFieldAllowed(info, lastFocusedTextBox))
        {
            InsertField(info.Field.Name, lastFocusedTextBox);
        }
    }

    /// <summary>
    /// Decides by the target's Tag; a box with no recognised tag accepts every field.
    /// </summary>
    bool IsFieldAllowed(EmailFieldInfo field, Control textBox)
    {
        object tag = textBox.Tag;
        string tagString = tag?.ToString();
        if (tagString == @"Attachment")
        {
            return field.Owner == FieldSelectionOwner.Attachments ||
                   field.Owner == FieldSelectionOwner.Both;
        }
        //textfield in email text
        if (tagString == @"TextOnly")
        {
            return field.Owner == FieldSelectionOwner.Both;
        }
        return true;
    }

    /// <summary>
    /// While a test runs, a click only requests the abort. Otherwise the current edits are saved
    /// first so the test uses them. The button stays enabled and is relabelled so that it acts as
    /// the abort button.
    /// </summary>
    void OnSendTestMsg(object sender, EventArgs e)
    {
        if (testRunning)
        {
            abortRequested = true;
            return;
        }

        SaveData();

        IDiagnoseProvider diagProvider = IoManagerGui.Instance.GetDiagnoseProvider(false);
        if (diagProvider == null) return;

        abortRequested = false;
        testRunning = true;
        btnTest.Enabled = true;
        btnTest.Text = IoManagerStrings.GetString("EmailAbortTestEmail");
        statusBox.Text = "";
        ThreadPool.QueueUserWorkItem(SendTestEmail, diagProvider);
        IoManagerGui.Instance.Cursor = Cursors.WaitCursor;
        statusBox.Cursor = Cursors.WaitCursor;
    }

    /// <summary>
    /// Runs on a thread-pool thread. The callback wrapper routes progress to Report and completion
    /// to Finished. Any exception, including the user abort thrown by Report, is shown as an error,
    /// and Finished then restores the UI.
    /// </summary>
    void SendTestEmail(object to)
    {
        IDiagnoseProvider3 diag = to as IDiagnoseProvider3;
        CIoManApplication callback = new CIoManApplication(this);
        try
        {
            diag.DoCommand(DiagCommandType.dctSendTestEmail, new object[] { messageConfig.Settings, managerConfig.GetEmailAccount(messageConfig.Settings.AccountID), callback });
        }
        catch (Exception ex)
        {
            abortRequested = false;
            Report(qualeliaMessageType.qualeliaError, ex.Message, false);
            Finished();
        }
    }

    /// <summary>
    /// A test send is possible only while an account is selected.
    /// </summary>
    void OnAccountChanged(object sender, EventArgs e)
    {
        btnTest.Enabled = cbAccount.SelectedIndex > -1;
    }

    /// <summary>
    /// Moves focus to lbFields whenever this control contains focus and the splitter is moved.
    /// </summary>
    void OnScrolled(object sender, SplitterEventArgs e)
    {
        if(ContainsFocus)
            lbFields.Select();
    }

    /// <summary>
    /// Switching the tooltip off and on resets it so it can pop up again; it is wired to MouseEnter
    /// on the attachment box.
    /// </summary>
    void OnEnter(object sender, EventArgs e)
    {
        toolTip.Active = false;
        toolTip.Active = true;
    }
    #endregion

    #region clean up

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    System.ComponentModel.IContainer components;
    System.Windows.Forms.Panel pnlStatus;
    System.Windows.Forms.Label lbAccount;
    System.Windows.Forms.ComboBox cbAccount;
    System.Windows.Forms.Label lbTo;
    System.Windows.Forms.Label lbCc;
    System.Windows.Forms.Label lbBcc;
    System.Windows.Forms.Label lbSubject;
    System.Windows.Forms.Button btnTest;
    System.Windows.Forms.Label label1;
    System.Windows.Forms.TextBox tbDummyTrigger;
    System.Windows.Forms.Label lbTrigger;
    qualelia.View.Utility.RichTextBoxWithCue rtbBody;
    System.Windows.Forms.Label lbDeadTime;
    System.Windows.Forms.NumericUpDown numDeadTime;
    System.Windows.Forms.Label lbDeadSeconds;
    System.Windows.Forms.SplitContainer mainContainer;
    System.Windows.Forms.Label lbFields;
    qualelia.View.Utility.RichTextBoxWithCue rtbSubject;
    qualelia.View.Utility.RichTextBoxWithCue rtbAttachment;
    System.Windows.Forms.ToolTip toolTip;
    System.Windows.Forms.Label label4;
    System.Windows.Forms.Label label2;
    TimeSpanUpDown sudRetryTotal;
    TimeSpanUpDown sudRetryPeriod;
    System.Windows.Forms.Label label3;
    System.Windows.Forms.Panel pnlFields;
    qualelia.View.Utility.RichTextBoxWithCue rtbBcc;
    qualelia.View.Utility.RichTextBoxWithCue rtbCc;
    qualelia.View.Utility.RichTextBoxWithCue rtbTo;
    System.Windows.Forms.CheckBox ckMarkDelayed;

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmailModuleMsgCtrl));
        this.mainContainer = new System.Windows.Forms.SplitContainer();
        this.pnlFields = new System.Windows.Forms.Panel();
        this.lbFields = new System.Windows.Forms.Label();
        this.ckMarkDelayed = new System.Windows.Forms.CheckBox();
        this.rtbBcc = new qualelia.View.Utility.RichTextBoxWithCue();
        this.rtbCc = new qualelia.View.Utility.RichTextBoxWithCue();
        this.rtbTo = new qualelia.View.Utility.RichTextBoxWithCue();
        this.label3 = new System.Windows.Forms.Label();
        this.sudRetryTotal = new TimeSpanUpDown();
        this.sudRetryPeriod = new TimeSpanUpDown();
        this.label4 = new System.Windows.Forms.Label();
        this.label2 = new System.Windows.Forms.Label();
        this.rtbAttachment = new qualelia.View.Utility.RichTextBoxWithCue();
        this.rtbSubject = new qualelia.View.Utility.RichTextBoxWithCue();
        this.pnlStatus = new System.Windows.Forms.Panel();
        this.lbAccount = new System.Windows.Forms.Label();
        this.lbDeadSeconds = new System.Windows.Forms.Label();
        this.numDeadTime = new System.Windows.Forms.NumericUpDown();
        this.btnTest = new System.Windows.Forms.Button();
        this.cbAccount = new System.Windows.Forms.ComboBox();
        this.lbDeadTime = new System.Windows.Forms.Label();
        this.label1 = new System.Windows.Forms.Label();
        this.lbTo = new System.Windows.Forms.Label();
        this.rtbBody = new qualelia.View.Utility.RichTextBoxWithCue();
        this.lbCc = new System.Windows.Forms.Label();
        this.lbSubject = new System.Windows.Forms.Label();
        this.tbDummyTrigger = new System.Windows.Forms.TextBox();
        this.lbTrigger = new System.Windows.Forms.Label();
        this.lbBcc = new System.Windows.Forms.Label();
        this.toolTip = new System.Windows.Forms.ToolTip(this.components);
        ((System.ComponentModel.ISupportInitialize)(this.mainContainer)).BeginInit();
        this.mainContainer.Panel1.SuspendLayout();
        this.mainContainer.Panel2.SuspendLayout();
        this.mainContainer.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.sudRetryTotal)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.sudRetryPeriod)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.numDeadTime)).BeginInit();
        this.SuspendLayout();
        // 
        // mainContainer
        // 
        resources.ApplyResources(this.mainContainer, "mainContainer");
        this.mainContainer.Name = "mainContainer";
        // 
        // mainContainer.Panel1
        // 
        this.mainContainer.Panel1.Controls.Add(this.pnlFields);
        this.mainContainer.Panel1.Controls.Add(this.lbFields);
        resources.ApplyResources(this.mainContainer.Panel1, "mainContainer.Panel1");
        // 
        // mainContainer.Panel2
        // 
        this.mainContainer.Panel2.Controls.Add(this.ckMarkDelayed);
        this.mainContainer.Panel2.Controls.Add(this.rtbBcc);
        this.mainContainer.Panel2.Controls.Add(this.rtbCc);
        this.mainContainer.Panel2.Controls.Add(this.rtbTo);
        this.mainContainer.Panel2.Controls.Add(this.label3);
        this.mainContainer.Panel2.Controls.Add(this.sudRetryTotal);
        this.mainContainer.Panel2.Controls.Add(this.sudRetryPeriod);
        this.mainContainer.Panel2.Controls.Add(this.label4);
        this.mainContainer.Panel2.Controls.Add(this.label2);
        this.mainContainer.Panel2.Controls.Add(this.rtbAttachment);
        this.mainContainer.Panel2.Controls.Add(this.rtbSubject);
        this.mainContainer.Panel2.Controls.Add(this.pnlStatus);
        this.mainContainer.Panel2.Controls.Add(this.lbAccount);
        this.mainContainer.Panel2.Controls.Add(this.lbDeadSeconds);
        this.mainContainer.Panel2.Controls.Add(this.numDeadTime);
        this.mainContainer.Panel2.Controls.Add(this.btnTest);
        this.mainContainer.Panel2.Controls.Add(this.cbAccount);
        this.mainContainer.Panel2.Controls.Add(this.lbDeadTime);
        this.mainContainer.Panel2.Controls.Add(this.label1);
        this.mainContainer.Panel2.Controls.Add(this.lbTo);
        this.mainContainer.Panel2.Controls.Add(this.rtbBody);
        this.mainContainer.Panel2.Controls.Add(this.lbCc);
        this.mainContainer.Panel2.Controls.Add(this.lbSubject);
        this.mainContainer.Panel2.Controls.Add(this.tbDummyTrigger);
        this.mainContainer.Panel2.Controls.Add(this.lbTrigger);
        this.mainContainer.Panel2.Controls.Add(this.lbBcc);
        resources.ApplyResources(this.mainContainer.Panel2, "mainContainer.Panel2");
        this.mainContainer.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.OnScrolled);
        // 
        // pnlFields
        // 
        resources.ApplyResources(this.pnlFields, "pnlFields");
        this.pnlFields.Name = "pnlFields";
        // 
        // lbFields
        // 
        resources.ApplyResources(this.lbFields, "lbFields");
        this.lbFields.Name = "lbFields";
        // 
        // ckMarkDelayed
        // 
        resources.ApplyResources(this.ckMarkDelayed, "ckMarkDelayed");
        this.ckMarkDelayed.Name = "ckMarkDelayed";
        this.ckMarkDelayed.UseVisualStyleBackColor = true;
        // 
        // rtbBcc
        // 
        resources.ApplyResources(this.rtbBcc, "rtbBcc");
        this.rtbBcc.Cue = "";
        this.rtbBcc.Name = "rtbBcc";
        this.toolTip.SetToolTip(this.rtbBcc, resources.GetString("rtbBcc.ToolTip"));
        // 
        // rtbCc
        // 
        resources.ApplyResources(this.rtbCc, "rtbCc");
        this.rtbCc.Cue = "";
        this.rtbCc.Name = "rtbCc";
        this.toolTip.SetToolTip(this.rtbCc, resources.GetString("rtbCc.ToolTip"));
        // 
        // rtbTo
        // 
        resources.ApplyResources(this.rtbTo, "rtbTo");
        this.rtbTo.Cue = "";
        this.rtbTo.Name = "rtbTo";
        this.toolTip.SetToolTip(this.rtbTo, resources.GetString("rtbTo.ToolTip"));
        // 
        // label3
        // 
        resources.ApplyResources(this.label3, "label3");
        this.label3.Name = "label3";
        // 
        // sudRetryTotal
        // 
        resources.ApplyResources(this.sudRetryTotal, "sudRetryTotal");
        this.sudRetryTotal.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
        this.sudRetryTotal.Maximum = new decimal(new int[] {
            86400,
            0,
            0,
            0});
        this.sudRetryTotal.Name = "sudRetryTotal";
        this.sudRetryTotal.AllowZero = false;
        this.sudRetryTotal.TimeSpanValue = System.TimeSpan.Parse("00:00:00");
        // 
        // sudRetryPeriod
        // 
        resources.ApplyResources(this.sudRetryPeriod, "sudRetryPeriod");
        this.sudRetryPeriod.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
        this.sudRetryPeriod.Maximum = new decimal(new int[] {
            86400,
            0,
            0,
            0});
        this.sudRetryPeriod.Name = "sudRetryPeriod";
        this.sudRetryPeriod.AllowZero = true;
        this.sudRetryPeriod.TimeSpanValue = System.TimeSpan.Parse("00:00:00");
        // 
        // label4
        // 
        resources.ApplyResources(this.label4, "label4");
        this.label4.Name = "label4";
        // 
        // label2
        // 
        resources.ApplyResources(this.label2, "label2");
        this.label2.Name = "label2";
        // 
        // rtbAttachment
        // 
        resources.ApplyResources(this.rtbAttachment, "rtbAttachment");
        this.rtbAttachment.Cue = null;
        this.rtbAttachment.Name = "rtbAttachment";
        this.toolTip.SetToolTip(this.rtbAttachment, resources.GetString("rtbAttachment.ToolTip"));
        this.rtbAttachment.MouseEnter += new System.EventHandler(this.OnEnter);
        // 
        // rtbSubject
        // 
        resources.ApplyResources(this.rtbSubject, "rtbSubject");
        this.rtbSubject.Cue = "";
        this.rtbSubject.Name = "rtbSubject";
        this.toolTip.SetToolTip(this.rtbSubject, resources.GetString("rtbSubject.ToolTip"));
        // 
        // pnlStatus
        // 
        resources.ApplyResources(this.pnlStatus, "pnlStatus");
        this.pnlStatus.Name = "pnlStatus";
        // 
        // lbAccount
        // 
        resources.ApplyResources(this.lbAccount, "lbAccount");
        this.lbAccount.Name = "lbAccount";
        // 
        // lbDeadSeconds
        // 
        resources.ApplyResources(this.lbDeadSeconds, "lbDeadSeconds");
        this.lbDeadSeconds.Name = "lbDeadSeconds";
        // 
        // numDeadTime
        // 
        resources.ApplyResources(this.numDeadTime, "numDeadTime");
        this.numDeadTime.Maximum = new decimal(new int[] {
            86400,
            0,
            0,
            0});
        this.numDeadTime.Name = "numDeadTime";
        // 
        // btnTest
        // 
        resources.ApplyResources(this.btnTest, "btnTest");
        this.btnTest.Name = "btnTest";
        this.btnTest.UseVisualStyleBackColor = true;
        this.btnTest.Click += new System.EventHandler(this.OnSendTestMsg);
        // 
        // cbAccount
        // 
        resources.ApplyResources(this.cbAccount, "cbAccount");
        this.cbAccount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cbAccount.FormattingEnabled = true;
        this.cbAccount.Name = "cbAccount";
        this.cbAccount.SelectedIndexChanged += new System.EventHandler(this.OnAccountChanged);
        // 
        // lbDeadTime
        // 
        resources.ApplyResources(this.lbDeadTime, "lbDeadTime");
        this.lbDeadTime.Name = "lbDeadTime";
        // 
        // label1
        // 
        resources.ApplyResources(this.label1, "label1");
        this.label1.Name = "label1";
        // 
        // lbTo
        // 
        resources.ApplyResources(this.lbTo, "lbTo");
        this.lbTo.Name = "lbTo";
        // 
        // rtbBody
        // 
        this.rtbBody.AcceptsTab = true;
        resources.ApplyResources(this.rtbBody, "rtbBody");
        this.rtbBody.Cue = "";
        this.rtbBody.DetectUrls = false;
        this.rtbBody.Name = "rtbBody";
        this.toolTip.SetToolTip(this.rtbBody, resources.GetString("rtbBody.ToolTip"));
        // 
        // lbCc
        // 
        resources.ApplyResources(this.lbCc, "lbCc");
        this.lbCc.Name = "lbCc";
        // 
        // lbSubject
        // 
        resources.ApplyResources(this.lbSubject, "lbSubject");
        this.lbSubject.Name = "lbSubject";
        // 
        // tbDummyTrigger
        // 
        resources.ApplyResources(this.tbDummyTrigger, "tbDummyTrigger");
        this.tbDummyTrigger.Name = "tbDummyTrigger";
        // 
        // lbTrigger
        // 
        resources.ApplyResources(this.lbTrigger, "lbTrigger");
        this.lbTrigger.Name = "lbTrigger";
        // 
        // lbBcc
        // 
        resources.ApplyResources(this.lbBcc, "lbBcc");
        this.lbBcc.Name = "lbBcc";
        // 
        // toolTip
        // 
        this.toolTip.AutoPopDelay = 20000;
        this.toolTip.InitialDelay = 500;
        this.toolTip.ReshowDelay = 100;
        // 
        // EmailModuleMsgCtrl
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.mainContainer);
        this.Name = "EmailModuleMsgCtrl";
        this.mainContainer.Panel1.ResumeLayout(false);
        this.mainContainer.Panel1.PerformLayout();
        this.mainContainer.Panel2.ResumeLayout(false);
        this.mainContainer.Panel2.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.mainContainer)).EndInit();
        this.mainContainer.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.sudRetryTotal)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.sudRetryPeriod)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.numDeadTime)).EndInit();
        this.ResumeLayout(false);

    }

    /// <summary>
    /// A predicate for List.Find that compares against the ID stored in the current message
    /// settings.
    /// </summary>
    bool IsSelectedAccount(CEmailAccountSettings account)
    {
        return account.GUID == messageConfig.Settings.AccountID;
    }

    /// <summary>
    /// A predicate for List.Find that compares against the manager configuration's default account
    /// ID.
    /// </summary>
    bool IsDefaultAccount(CEmailAccountSettings account)
    {
        return account.GUID == managerConfig.DefaultAccountId;
    }
    #endregion
    #endregion
}
