/*
 * Edits an ArchiverBufferConfiguration through a panel of memory-buffer, file-buffer,
 * periodic-flush and queue settings, and shows live fill levels and last-removal times. A caller
 * loads a settings object with SetData, which copies its values into the controls, then calls
 * ApplyChanges to write the control values back into that same object; ClearData drops the
 * reference. The _updating flag is raised while SetData fills the controls, so the change handlers
 * ignore those programmatic edits. The file-buffer checkbox drives EnableFileBufferControls, which
 * also changes the memory buffer's lower limit. When the settings object is also an iocbml, the
 * queue-size spinner is loaded from it and written back to it, and the pause panel is hidden.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using qualelia;
using qualelia.Server.Archiver;
using qualelia.Utility;

/// <summary>
///     A Configuration Control with all the configuration parameters for FIFO Buffering
/// </summary>
public class FileBufferConfigControl : UserControl
{

    #region members

    /// <summary>
    /// Returns null when iomjp.ape is null or its ioma is not an IPdaServerManager2;
    /// EnsureDefaultFileBufferPath copes with that through its null-conditional call. Because the
    /// method is virtual, a subclass can supply a different manager.
    /// </summary>
    protected virtual IPdaServerManager2 GetServerManager()
    {
        return iomjp.ape?.ioma as IPdaServerManager2;
    }

    /// <summary>
    /// Owner window for the folder dialog in BrowseFolder; virtual, like GetServerManager.
    /// </summary>
    protected virtual Form GetParentForm()
    {
        return iomjp.ape;
    }

    /// <summary>
    /// Captures the designer's panel visibility and the full pnOtherSettings height before any
    /// Show* setter runs, because UpdateOtherSettingsHeight shrinks from that stored height.
    /// </summary>
    public FileBufferConfigControl()
    {
        this.InitializeComponent();
        this._showPauseAfterSending = this.pnPauseAfterSending.Visible;
        this._showMaxQueueSize = this.pnMaxQueueSize.Visible;
        _pnBufferSettingsHeight = this.pnOtherSettings.ClientRectangle.Height;
    }

    /// <summary>
    /// A null settings object disables the control and returns before any control is touched, so
    /// the previously loaded values stay on screen. Passing locked disables the control as well.
    /// </summary>
    public void SetData(ArchiverBufferConfiguration settings, bool locked)
    {
        this._bufferSettings = settings;
        this.Enabled = settings != null && !locked;
        if (settings == null)
            return;
        this.Locked = locked;
        _updating = true;
        iocbml sqlSettings = settings as iocbml;

        if (sqlSettings != null)
        {
            spMaxQSize.Value = sqlSettings.iocc;
            ShowPauseAfterSending = false;
        }

        // The chained assignment overwrites PersistentFileBuffer with UseFileBuffer, and
        // ApplyChanges also keeps the two flags equal. EnableFileBufferControls is then called
        // explicitly, because CheckedChanged does not fire when the checkbox already holds the
        // same value.
        ckUseFileBuffer.Checked = settings.PersistentFileBuffer = settings.UseFileBuffer;
        EnableFileBufferControls(settings.UseFileBuffer);
        // EnableFileBufferControls has already set the spinner's minimum for the chosen mode (0.1
        // or 4) before the stored size is handed to iomao.ioma.
        iomao.ioma(spMaxMemBufferSize, settings.MaxBufferSizeInMB);
        spFileBufferSize.Value = (decimal)settings.MaxFileBufferSizeInGB;
        // MaxFileBufferHours must lie within the spinner's range of 1 to 1000, or assigning Value
        // throws.
        spFileBufferHours.Value = settings.MaxFileBufferHours;
        EnsureDefaultFileBufferPath(settings);
        tbDir.Text = settings.FileBufferPath;
        // The timeout is stored in milliseconds but shown in seconds: 2500 ms appears as 2.500.
        // The value must fall between 10 and 600 seconds, the spinner's range.
        spPeriodicFlush.DecimalPlaces = 3;
        spPeriodicFlush.Value = settings.PeriodicFlushTimeoutMs / 1000m;
        ckPeriodicFlush.Checked = settings.PeriodicFlushEnabled;
        _updating = false;
        // The status boxes show "?" until the status properties below are assigned.
        tbMemoryFillLevel.Text = "?";
        tbFileFillLevel.Text = "?";
        tbFileAllocatedSize.Text = "?";
        tbLastMemoryItemRemoved.Text = "?";
        tbLastFileItemRemoved.Text = "?";
    }

    /// <summary>
    /// Hours are taken from TotalHours, so they do not wrap at a day: 1 day 2 h 3 min 4 s gives
    /// "26:03:04".
    /// </summary>
    protected string FormatTimeSpan(TimeSpan span)
    {
        return string.Format("{0:0}:{1:00}:{2:00}", Math.Floor(span.TotalHours), span.Minutes, span.Seconds);
    }

    /// <summary>
    /// An empty, whitespace-only or "." path is replaced by the server-side local path for the
    /// default buffer folder. If there is no server manager or file handler, the path becomes "".
    /// </summary>
    private void EnsureDefaultFileBufferPath(ArchiverBufferConfiguration settings)
    {
        if (string.IsNullOrWhiteSpace(settings.FileBufferPath) || settings.FileBufferPath.Trim() == ".")
        {
            var fileHandle = GetServerManager ()?.GetServerSideFileHandler ();
            settings.FileBufferPath = fileHandle?.GetLocalPath (@"%serverprogramdata%\qualelia\cytaRio\FileBuffer") ?? "";
        }
    }

    /// <summary>
    /// Does nothing without loaded settings or while Locked. Otherwise it writes every edited value
    /// into the shared settings object, and for an iocbml it also forces ioca to false.
    /// </summary>
    public void ApplyChanges()
    {
        if (_bufferSettings == null)
            return;
        if (this.Locked)
            return;
        iocbml sqlSettings = _bufferSettings as iocbml;
        if (sqlSettings != null)
        {
            sqlSettings.ioca = false;
            sqlSettings.iocc = Convert.ToInt32(this.spMaxQSize.Value);
        }
        _bufferSettings.UseFileBuffer = this.ckUseFileBuffer.Checked;
        _bufferSettings.PersistentFileBuffer = this.ckUseFileBuffer.Checked;
        _bufferSettings.MaxFileBufferSizeInGB = (double)this.spFileBufferSize.Value;
        _bufferSettings.MaxFileBufferHours = (int)this.spFileBufferHours.Value;
        _bufferSettings.FileBufferPath = tbDir.Text;
        _bufferSettings.MaxBufferSizeInMB = (double)this.spMaxMemBufferSize.Value;
        _bufferSettings.PeriodicFlushEnabled = this.ckPeriodicFlush.Checked;
        // Converts seconds back to milliseconds, so 2.500 becomes 2500; the cast to int drops any
        // fraction.
        _bufferSettings.PeriodicFlushTimeoutMs = (int) (this.spPeriodicFlush.Value*1000);
    }

    /// <summary>
    /// Pushes the typed text into the settings first, so the default-path rule works on what the
    /// user sees. Setting tbDir.Text afterwards triggers tbDir_TextChanged, which writes the same
    /// path back.
    /// </summary>
    private void btBrowse_Click(object sender, EventArgs e)
    {
        if (_bufferSettings != null)
        {
            _bufferSettings.FileBufferPath = tbDir.Text;
            EnsureDefaultFileBufferPath(_bufferSettings);
            _bufferSettings.FileBufferPath = BrowseFolder(_bufferSettings.FileBufferPath);
            tbDir.Text = _bufferSettings.FileBufferPath;
        }
    }

    /// <summary>
    /// Returns the incoming path unless the dialog closes with OK. Any exception is swallowed, and
    /// the incoming path is returned unchanged.
    /// </summary>
    private string BrowseFolder(string path)
    {
        string result = path;
        try
        {
            DBSelectFolder dlg;
            dlg = new DBSelectFolder(GetServerManager());
            dlg.UseClientSide = true;
            dlg.ClientPath = false;
            dlg.Path = path;
            dlg.AllowServerApplicationPath = true;
            if (dlg.ShowDialog(GetParentForm()) == System.Windows.Forms.DialogResult.OK)
            {
                result = dlg.Path;
            }
            dlg.Dispose();
        }
        catch (Exception)
        {
        }
        return result;
    }

    /// <summary>
    /// Only stores the flag and does not change Enabled; ApplyChanges and tbDir_TextChanged read it
    /// to refuse edits.
    /// </summary>
    [Category("qualelia"), Description("Locks the control to ensure that editing is not allowed. " +
                                  "This should go along with the module or other entity in which this configuration is used. "
                                  + "If a module is locked, this should also be locked.")]
    public bool Locked
    {
        get { return _locked; }
        set { _locked = value; }
    }

    [Category("qualelia"), Description("Description of the maximum current memory buffer size"), DefaultValue("")]
    public string CurMemBufferSizeText
    {
        get { return this.tbCurMemBufferSize.Text; }
        set { qualelia.Utility.TBHelper.Update(this.tbCurMemBufferSize, value); }
    }

    [Category("qualelia"), Description("Description of the maximum current file buffer size"), DefaultValue("")]
    public string CurFileBufferSizeText
    {
        get { return this.tbCurFileBufferSize.Text; }
        set { qualelia.Utility.TBHelper.Update(this.tbCurFileBufferSize, value); }
    }

    /// <summary>
    /// While locked, typed text is reverted to the stored path, with _updating raised so the revert
    /// does not re-enter this handler. When unlocked, the path goes into the settings immediately,
    /// without waiting for ApplyChanges.
    /// </summary>
    private void tbDir_TextChanged(object sender, EventArgs e)
    {
        if (_updating)
            return;
        if (Locked)
        {
            this._updating = true;
            tbDir.Text = _bufferSettings.FileBufferPath;
            this._updating = false;
        }
        else
        {
            _bufferSettings.FileBufferPath = tbDir.Text;
        }
    }

    /// <summary>
    /// The spinner's range is 0 to 5000, so values outside it throw.
    /// </summary>
    [Category("qualelia"), Description("The number of messages that can be sent per time period of 10ms")]
    public int LimitMessages
    {
        get { return Convert.ToInt32(this.spLimitMessages.Value); }
        set { this.spLimitMessages.Value = value; }
    }
    private void ckUseFileBuffer_CheckedChanged(object sender, EventArgs e)
    {
        this.EnableFileBufferControls(this.ckUseFileBuffer.Checked);
    }

    /// <summary>
    /// The memory buffer's minimum is 0.1 MB with a file buffer and 4 MB without one. With the file
    /// buffer off, a value of 1.5 is raised to 4, and it stays at 4 if the file buffer is switched
    /// back on.
    /// </summary>
    private void EnableFileBufferControls(bool enabled)
    {
        this.spFileBufferSize.Enabled = enabled;
        tbDir.Enabled = enabled;
        btBrowse.Enabled = enabled;
        this.label10.Enabled = enabled;
        this.label13.Enabled = enabled;
        decimal minimum = enabled ? 0.1m : 4.0m;
        if (this.spMaxMemBufferSize.Value < minimum)
        {
            this.spMaxMemBufferSize.Value = minimum;
        }
        this.spMaxMemBufferSize.Minimum = minimum;
        this.pnFlushMemBuffer.Enabled = enabled;
    }

    private void spMaxMemBufferSize_ValueChanged(object sender, EventArgs e)
    {
        if (_updating)
            return;
    }

    /// <summary>
    /// After this call, ApplyChanges and the browse button do nothing until SetData runs again.
    /// </summary>
    internal void ClearData()
    {
        this._bufferSettings = null;
    }

    /// <summary>
    /// The getter reports the panel's actual Visible, which reads false while the control itself is
    /// hidden. For that reason the requested value is also kept in _showMaxQueueSize for
    /// UpdateOtherSettingsHeight.
    /// </summary>
    [Category("qualelia"), Description("Show or hide the maximum queue size setting of the SQL module")]
    public bool ShowMaxQueueSize
    {
        get { return this.pnMaxQueueSize.Visible; }
        set
        {
            this._showMaxQueueSize = value;
            this.pnMaxQueueSize.Visible = value;
            this.UpdateOtherSettingsHeight();
        }
    }

    [Category("qualelia"), Description("Show or hide the pause after sending configuration")]
    public bool ShowPauseAfterSending
    {
        get { return this.pnPauseAfterSending.Visible; }
        set
        {
            this._showPauseAfterSending = value;
            this.pnPauseAfterSending.Visible = value;
            this.UpdateOtherSettingsHeight();
        }
    }

    /// <summary>
    /// Shown with one decimal and a percent sign in the current culture, e.g. 42.345 becomes "42.3
    /// %".
    /// </summary>
    public double MemoryFillLevel
    {
        get { return this._memoryFillLevel; }
        set
        {
            this._memoryFillLevel = value;
            this.tbMemoryFillLevel.Text = string.Format("{0:f1} %", MemoryFillLevel);
        }
    }

    public double FileFillLevel
    {
        get { return this._fileFillLevel; }
        set
        {
            this._fileFillLevel = value;
            this.tbFileFillLevel.Text = string.Format("{0:f1} %", FileFillLevel);
        }
    }

    public double FileAllocatedSize
    {
        get { return this._fileAllocatedSize; }
        set
        {
            this._fileAllocatedSize = value;
            this.tbFileAllocatedSize.Text = string.Format("{0:f1} %", FileAllocatedSize);
        }
    }

    public DateTime LastMemoryItemRemoved
    {
        get { return this._lastMemoryItemRemoved; }
        set
        {
            this._lastMemoryItemRemoved = value;
            this.tbLastMemoryItemRemoved.Text = FormatDateTime(value);
        }
    }

    /// <summary>
    /// Combines the culture's short date and long time patterns and adds milliseconds after the
    /// seconds unless they are already present, e.g. "HH:mm:ss" becomes "HH:mm:ss.fff". A value
    /// equal to DateTime.MinValue in local time counts as never set and is shown as empty text.
    /// </summary>
    static private string FormatDateTime(DateTime date)
    {
        DateTimeFormatInfo fi = CultureInfo.CurrentCulture.DateTimeFormat;
        string time = fi.ShortDatePattern + " " + fi.LongTimePattern;
        if (!time.Contains("fff"))
        {
            time = time.Replace("ss", "ss.fff");
        }
        if (date != DateTime.MinValue.ToLocalTime())
            return date.ToString(time);
        return "";
    }

    public DateTime LastFileItemRemoved
    {
        get { return this._lastFileItemRemoved; }
        set
        {
            this._lastFileItemRemoved = value;
            this.tbLastFileItemRemoved.Text = FormatDateTime(value);
        }
    }

    /// <summary>
    /// Keeps the designer height when either optional row is requested and removes 27 pixels
    /// otherwise; a stored height of 120 becomes 93. The width is left as it is.
    /// </summary>
    private void UpdateOtherSettingsHeight()
    {
        Rectangle rect = this.pnOtherSettings.ClientRectangle;
        if (this._showMaxQueueSize || this._showPauseAfterSending)
        {
            this.pnOtherSettings.Size = new Size(rect.Width, this._pnBufferSettingsHeight);
        }
        else
        {
            this.pnOtherSettings.Size = new Size(rect.Width, this._pnBufferSettingsHeight - 27);
        }
    }

    /// <summary>
    /// Releases the designer's component container before the base control cleanup.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the designer layout and suspends layout until every child is added. The resource
    /// manager applies text, sizes and positions by control name, so renaming a control needs
    /// matching resource keys.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileBufferConfigControl));
        this.tbCurFileBufferSize = new System.Windows.Forms.TextBox();
        this.label7 = new System.Windows.Forms.Label();
        this.btBrowse = new System.Windows.Forms.Button();
        this.tbDir = new System.Windows.Forms.TextBox();
        this.label10 = new System.Windows.Forms.Label();
        this.label8 = new System.Windows.Forms.Label();
        this.label9 = new System.Windows.Forms.Label();
        this.spFileBufferHours = new System.Windows.Forms.NumericUpDown();
        this.ckUseFileBuffer = new System.Windows.Forms.CheckBox();
        this.label11 = new System.Windows.Forms.Label();
        this.label13 = new System.Windows.Forms.Label();
        this.spFileBufferSize = new System.Windows.Forms.NumericUpDown();
        this.tbCurMemBufferSize = new System.Windows.Forms.TextBox();
        this.label14 = new System.Windows.Forms.Label();
        this.label15 = new System.Windows.Forms.Label();
        this.label17 = new System.Windows.Forms.Label();
        this.spMaxMemBufferSize = new System.Windows.Forms.NumericUpDown();
        this.gbMemSize = new System.Windows.Forms.GroupBox();
        this.pnFlushMemBuffer = new System.Windows.Forms.Panel();
        this.label2 = new System.Windows.Forms.Label();
        this.spPeriodicFlush = new System.Windows.Forms.NumericUpDown();
        this.ckPeriodicFlush = new System.Windows.Forms.CheckBox();
        this.gbFileSize = new System.Windows.Forms.GroupBox();
        this.pnPauseAfterSending = new System.Windows.Forms.Panel();
        this.label16 = new System.Windows.Forms.Label();
        this.label12 = new System.Windows.Forms.Label();
        this.spLimitMessages = new System.Windows.Forms.NumericUpDown();
        this.gbOtherSettings = new System.Windows.Forms.GroupBox();
        this.pnMaxQueueSize = new System.Windows.Forms.Panel();
        this.lbStatements = new System.Windows.Forms.Label();
        this.lbMaxQSize = new System.Windows.Forms.Label();
        this.spMaxQSize = new System.Windows.Forms.NumericUpDown();
        this.label1 = new System.Windows.Forms.Label();
        this.tbLastFileItemRemoved = new System.Windows.Forms.TextBox();
        this.label3 = new System.Windows.Forms.Label();
        this.tbFileFillLevel = new System.Windows.Forms.TextBox();
        this.label4 = new System.Windows.Forms.Label();
        this.tbMemoryFillLevel = new System.Windows.Forms.TextBox();
        this.label5 = new System.Windows.Forms.Label();
        this.tbFileAllocatedSize = new System.Windows.Forms.TextBox();
        this.label6 = new System.Windows.Forms.Label();
        this.tbLastMemoryItemRemoved = new System.Windows.Forms.TextBox();
        this.panel1 = new System.Windows.Forms.Panel();
        this.panel2 = new System.Windows.Forms.Panel();
        this.pnOtherSettings = new System.Windows.Forms.Panel();
        this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
        this.groupBox1 = new System.Windows.Forms.GroupBox();
        this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
        this.groupBox2 = new System.Windows.Forms.GroupBox();
        this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
        ((System.ComponentModel.ISupportInitialize)(this.spFileBufferHours)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.spFileBufferSize)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.spMaxMemBufferSize)).BeginInit();
        this.gbMemSize.SuspendLayout();
        this.pnFlushMemBuffer.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.spPeriodicFlush)).BeginInit();
        this.gbFileSize.SuspendLayout();
        this.pnPauseAfterSending.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.spLimitMessages)).BeginInit();
        this.gbOtherSettings.SuspendLayout();
        this.pnMaxQueueSize.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.spMaxQSize)).BeginInit();
        this.panel1.SuspendLayout();
        this.panel2.SuspendLayout();
        this.pnOtherSettings.SuspendLayout();
        this.tableLayoutPanel1.SuspendLayout();
        this.groupBox1.SuspendLayout();
        this.tableLayoutPanel2.SuspendLayout();
        this.groupBox2.SuspendLayout();
        this.tableLayoutPanel3.SuspendLayout();
        this.SuspendLayout();

        resources.ApplyResources(tbCurFileBufferSize, "tbCurFileBufferSize");
        this.tbCurFileBufferSize.Name = "tbCurFileBufferSize";
        this.tbCurFileBufferSize.ReadOnly = true;
        this.tbCurFileBufferSize.TabStop = false;

        resources.ApplyResources(label7, "label7");
        this.label7.Name = "label7";

        resources.ApplyResources(btBrowse, "btBrowse");
        this.btBrowse.Name = "btBrowse";
        this.btBrowse.Click += new System.EventHandler(this.btBrowse_Click);

        resources.ApplyResources(tbDir, "tbDir");
        this.tbDir.Name = "tbDir";
        resources.ApplyResources(label10, "label10");
        this.label10.Name = "label10";
        resources.ApplyResources(label8, "label8");
        this.label8.Name = "label8";
        resources.ApplyResources(label9, "label9");
        this.label9.Name = "label9";
        resources.ApplyResources(spFileBufferHours, "spFileBufferHours");
        this.spFileBufferHours.Maximum = new decimal(new int[] {
        1000,
        0,
        0,
        0});
        this.spFileBufferHours.Minimum = new decimal(new int[] {
        1,
        0,
        0,
        0});
        this.spFileBufferHours.Name = "spFileBufferHours";
        this.spFileBufferHours.Value = new decimal(new int[] {
        24,
        0,
        0,
        0});
        resources.ApplyResources(ckUseFileBuffer, "ckUseFileBuffer");
        this.ckUseFileBuffer.Name = "ckUseFileBuffer";
        this.ckUseFileBuffer.UseVisualStyleBackColor = true;
        this.ckUseFileBuffer.CheckedChanged += new System.EventHandler(this.ckUseFileBuffer_CheckedChanged);
        resources.ApplyResources(label11, "label11");
        this.label11.Name = "label11";
        resources.ApplyResources(label13, "label13");
        this.label13.Name = "label13";
        this.spFileBufferSize.DecimalPlaces = 1;
        resources.ApplyResources(spFileBufferSize, "spFileBufferSize");
        this.spFileBufferSize.Maximum = new decimal(new int[] {
        1000,
        0,
        0,
        0});
        this.spFileBufferSize.Minimum = new decimal(new int[] {
        1,
        0,
        0,
        65536});
        this.spFileBufferSize.Name = "spFileBufferSize";
        this.spFileBufferSize.Value = new decimal(new int[] {
        1,
        0,
        0,
        0});
        resources.ApplyResources(tbCurMemBufferSize, "tbCurMemBufferSize");
        this.tbCurMemBufferSize.Name = "tbCurMemBufferSize";
        this.tbCurMemBufferSize.ReadOnly = true;
        this.tbCurMemBufferSize.TabStop = false;
        resources.ApplyResources(label14, "label14");
        this.label14.Name = "label14";
        resources.ApplyResources(label15, "label15");
        this.label15.Name = "label15";
        resources.ApplyResources(label17, "label17");
        this.label17.Name = "label17";
        this.spMaxMemBufferSize.DecimalPlaces = 1;
        resources.ApplyResources(spMaxMemBufferSize, "spMaxMemBufferSize");
        this.spMaxMemBufferSize.Maximum = new decimal(new int[] {
        512,
        0,
        0,
        0});
        this.spMaxMemBufferSize.Minimum = new decimal(new int[] {
        4,
        0,
        0,
        0});
        this.spMaxMemBufferSize.Name = "spMaxMemBufferSize";
        this.spMaxMemBufferSize.Value = new decimal(new int[] {
        5,
        0,
        0,
        0});
        this.spMaxMemBufferSize.ValueChanged += new System.EventHandler(this.spMaxMemBufferSize_ValueChanged);
        this.gbMemSize.Controls.Add(this.pnFlushMemBuffer);
        this.gbMemSize.Controls.Add(this.label14);
        this.gbMemSize.Controls.Add(this.tbCurMemBufferSize);
        this.gbMemSize.Controls.Add(this.spMaxMemBufferSize);
        this.gbMemSize.Controls.Add(this.label17);
        this.gbMemSize.Controls.Add(this.label15);
        resources.ApplyResources(gbMemSize, "gbMemSize");
        this.gbMemSize.Name = "gbMemSize";
        this.gbMemSize.TabStop = false;
        resources.ApplyResources(pnFlushMemBuffer, "pnFlushMemBuffer");
        this.pnFlushMemBuffer.Controls.Add(this.label2);
        this.pnFlushMemBuffer.Controls.Add(this.spPeriodicFlush);
        this.pnFlushMemBuffer.Controls.Add(this.ckPeriodicFlush);
        this.pnFlushMemBuffer.Name = "pnFlushMemBuffer";
        resources.ApplyResources(label2, "label2");
        this.label2.Name = "label2";
        resources.ApplyResources(spPeriodicFlush, "spPeriodicFlush");
        this.spPeriodicFlush.Maximum = new decimal(new int[] {
        600,
        0,
        0,
        0});
        this.spPeriodicFlush.Minimum = new decimal(new int[] {
        10,
        0,
        0,
        0});
        this.spPeriodicFlush.Name = "spPeriodicFlush";
        this.spPeriodicFlush.Value = new decimal(new int[] {
        10,
        0,
        0,
        0});
        resources.ApplyResources(ckPeriodicFlush, "ckPeriodicFlush");
        this.ckPeriodicFlush.Name = "ckPeriodicFlush";
        this.ckPeriodicFlush.UseVisualStyleBackColor = true;
        this.gbFileSize.Controls.Add(this.ckUseFileBuffer);
        this.gbFileSize.Controls.Add(this.tbDir);
        this.gbFileSize.Controls.Add(this.label10);
        this.gbFileSize.Controls.Add(this.tbCurFileBufferSize);
        this.gbFileSize.Controls.Add(this.spFileBufferSize);
        this.gbFileSize.Controls.Add(this.label13);
        this.gbFileSize.Controls.Add(this.btBrowse);
        this.gbFileSize.Controls.Add(this.label7);
        this.gbFileSize.Controls.Add(this.label11);
        resources.ApplyResources(gbFileSize, "gbFileSize");
        this.gbFileSize.Name = "gbFileSize";
        this.gbFileSize.TabStop = false;
        this.pnPauseAfterSending.Controls.Add(this.label16);
        this.pnPauseAfterSending.Controls.Add(this.label12);
        this.pnPauseAfterSending.Controls.Add(this.spLimitMessages);
        resources.ApplyResources(pnPauseAfterSending, "pnPauseAfterSending");
        this.pnPauseAfterSending.Name = "pnPauseAfterSending";
        resources.ApplyResources(label16, "label16");
        this.label16.Name = "label16";
        resources.ApplyResources(label12, "label12");
        this.label12.Name = "label12";
        resources.ApplyResources(spLimitMessages, "spLimitMessages");
        this.spLimitMessages.Maximum = new decimal(new int[] {
        5000,
        0,
        0,
        0});
        this.spLimitMessages.Name = "spLimitMessages";
        this.gbOtherSettings.Controls.Add(this.pnMaxQueueSize);
        this.gbOtherSettings.Controls.Add(this.label9);
        this.gbOtherSettings.Controls.Add(this.spFileBufferHours);
        this.gbOtherSettings.Controls.Add(this.label8);
        this.gbOtherSettings.Controls.Add(this.pnPauseAfterSending);
        resources.ApplyResources(gbOtherSettings, "gbOtherSettings");
        this.gbOtherSettings.Name = "gbOtherSettings";
        this.gbOtherSettings.TabStop = false;
        this.pnMaxQueueSize.Controls.Add(this.lbStatements);
        this.pnMaxQueueSize.Controls.Add(this.lbMaxQSize);
        this.pnMaxQueueSize.Controls.Add(this.spMaxQSize);
        resources.ApplyResources(pnMaxQueueSize, "pnMaxQueueSize");
        this.pnMaxQueueSize.Name = "pnMaxQueueSize";
        resources.ApplyResources(lbStatements, "lbStatements");
        this.lbStatements.Name = "lbStatements";
        resources.ApplyResources(lbMaxQSize, "lbMaxQSize");
        this.lbMaxQSize.Name = "lbMaxQSize";
        resources.ApplyResources(spMaxQSize, "spMaxQSize");
        this.spMaxQSize.Maximum = new decimal(new int[] {
        2147483647,
        0,
        0,
        0});
        this.spMaxQSize.Minimum = new decimal(new int[] {
        1,
        0,
        0,
        0});
        this.spMaxQSize.Name = "spMaxQSize";
        this.spMaxQSize.Value = new decimal(new int[] {
        1000,
        0,
        0,
        0});
        resources.ApplyResources(label1, "label1");
        this.label1.Name = "label1";
        resources.ApplyResources(tbLastFileItemRemoved, "tbLastFileItemRemoved");
        this.tbLastFileItemRemoved.Name = "tbLastFileItemRemoved";
        this.tbLastFileItemRemoved.ReadOnly = true;
        this.tbLastFileItemRemoved.TabStop = false;
        resources.ApplyResources(label3, "label3");
        this.label3.Name = "label3";
        resources.ApplyResources(tbFileFillLevel, "tbFileFillLevel");
        this.tbFileFillLevel.Name = "tbFileFillLevel";
        this.tbFileFillLevel.ReadOnly = true;
        this.tbFileFillLevel.TabStop = false;
        resources.ApplyResources(label4, "label4");
        this.label4.Name = "label4";
        resources.ApplyResources(tbMemoryFillLevel, "tbMemoryFillLevel");
        this.tbMemoryFillLevel.Name = "tbMemoryFillLevel";
        this.tbMemoryFillLevel.ReadOnly = true;
        this.tbMemoryFillLevel.TabStop = false;
        resources.ApplyResources(label5, "label5");
        this.label5.Name = "label5";
        resources.ApplyResources(tbFileAllocatedSize, "tbFileAllocatedSize");
        this.tbFileAllocatedSize.Name = "tbFileAllocatedSize";
        this.tbFileAllocatedSize.ReadOnly = true;
        this.tbFileAllocatedSize.TabStop = false;
        resources.ApplyResources(label6, "label6");
        this.label6.Name = "label6";
        resources.ApplyResources(tbLastMemoryItemRemoved, "tbLastMemoryItemRemoved");
        this.tbLastMemoryItemRemoved.Name = "tbLastMemoryItemRemoved";
        this.tbLastMemoryItemRemoved.ReadOnly = true;
        this.tbLastMemoryItemRemoved.TabStop = false;
        this.panel1.Controls.Add(this.gbMemSize);
        resources.ApplyResources(panel1, "panel1");
        this.panel1.Name = "panel1";
        this.panel2.Controls.Add(this.gbFileSize);
        resources.ApplyResources(panel2, "panel2");
        this.panel2.Name = "panel2";
        this.pnOtherSettings.Controls.Add(this.gbOtherSettings);
        resources.ApplyResources(pnOtherSettings, "pnOtherSettings");
        this.pnOtherSettings.Name = "pnOtherSettings";
        resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
        this.tableLayoutPanel1.Controls.Add(this.groupBox1, 0, 0);
        this.tableLayoutPanel1.Controls.Add(this.groupBox2, 1, 0);
        this.tableLayoutPanel1.Name = "tableLayoutPanel1";
        this.groupBox1.Controls.Add(this.tableLayoutPanel2);
        resources.ApplyResources(groupBox1, "groupBox1");
        this.groupBox1.Name = "groupBox1";
        this.groupBox1.TabStop = false;
        resources.ApplyResources(tableLayoutPanel2, "tableLayoutPanel2");
        this.tableLayoutPanel2.Controls.Add(this.label6, 0, 1);
        this.tableLayoutPanel2.Controls.Add(this.tbLastMemoryItemRemoved, 1, 0);
        this.tableLayoutPanel2.Controls.Add(this.tbMemoryFillLevel, 1, 1);
        this.tableLayoutPanel2.Controls.Add(this.label4, 0, 0);
        this.tableLayoutPanel2.Name = "tableLayoutPanel2";
        this.groupBox2.Controls.Add(this.tableLayoutPanel3);
        resources.ApplyResources(groupBox2, "groupBox2");
        this.groupBox2.Name = "groupBox2";
        this.groupBox2.TabStop = false;
        resources.ApplyResources(tableLayoutPanel3, "tableLayoutPanel3");
        this.tableLayoutPanel3.Controls.Add(this.label1, 0, 2);
        this.tableLayoutPanel3.Controls.Add(this.label3, 0, 1);
        this.tableLayoutPanel3.Controls.Add(this.tbLastFileItemRemoved, 1, 0);
        this.tableLayoutPanel3.Controls.Add(this.tbFileFillLevel, 1, 2);
        this.tableLayoutPanel3.Controls.Add(this.label5, 0, 0);
        this.tableLayoutPanel3.Controls.Add(this.tbFileAllocatedSize, 1, 1);
        this.tableLayoutPanel3.Name = "tableLayoutPanel3";
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

        this.Controls.Add(this.tableLayoutPanel1);
        this.Controls.Add(this.pnOtherSettings);
        this.Controls.Add(this.panel2);
        this.Controls.Add(this.panel1);
        this.Name = "FileBufferConfigControl";
        ((System.ComponentModel.ISupportInitialize)(this.spFileBufferHours)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spFileBufferSize)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spMaxMemBufferSize)).EndInit();
        this.gbMemSize.ResumeLayout(false);
        this.gbMemSize.PerformLayout();
        this.pnFlushMemBuffer.ResumeLayout(false);
        this.pnFlushMemBuffer.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.spPeriodicFlush)).EndInit();
        this.gbFileSize.ResumeLayout(false);
        this.gbFileSize.PerformLayout();
        this.pnPauseAfterSending.ResumeLayout(false);
        this.pnPauseAfterSending.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.spLimitMessages)).EndInit();
        this.gbOtherSettings.ResumeLayout(false);
        this.gbOtherSettings.PerformLayout();
        this.pnMaxQueueSize.ResumeLayout(false);
        this.pnMaxQueueSize.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.spMaxQSize)).EndInit();
        this.panel1.ResumeLayout(false);
        this.panel2.ResumeLayout(false);
        this.pnOtherSettings.ResumeLayout(false);
        this.tableLayoutPanel1.ResumeLayout(false);
        this.groupBox1.ResumeLayout(false);
        this.tableLayoutPanel2.ResumeLayout(false);
        this.tableLayoutPanel2.PerformLayout();
        this.groupBox2.ResumeLayout(false);
        this.tableLayoutPanel3.ResumeLayout(false);
        this.tableLayoutPanel3.PerformLayout();
        this.ResumeLayout(false);

    }

    #endregion

    #region members

    /// <summary>
    /// Full pnOtherSettings height, read once in the constructor.
    /// </summary>
    private readonly int _pnBufferSettingsHeight;

    /// <summary>
    /// The object edited in place by the handlers and ApplyChanges; it is null before SetData and
    /// after ClearData.
    /// </summary>
    protected ArchiverBufferConfiguration _bufferSettings;
    /// <summary>
    /// True while SetData fills the controls, or while tbDir_TextChanged reverts the text, so the
    /// change handlers skip those programmatic changes.
    /// </summary>
    private bool _updating;
    private System.Windows.Forms.TextBox tbCurFileBufferSize;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.Button btBrowse;
    private System.Windows.Forms.TextBox tbDir;

    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.NumericUpDown spFileBufferHours;
    private System.Windows.Forms.CheckBox ckUseFileBuffer;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.Label label13;
    private System.Windows.Forms.NumericUpDown spFileBufferSize;
    private System.Windows.Forms.TextBox tbCurMemBufferSize;
    private System.Windows.Forms.Label label14;
    private System.Windows.Forms.Label label15;
    private System.Windows.Forms.Label label17;
    private System.Windows.Forms.NumericUpDown spMaxMemBufferSize;
    private System.Windows.Forms.GroupBox gbMemSize;
    private System.Windows.Forms.GroupBox gbFileSize;
    private System.Windows.Forms.Panel pnPauseAfterSending;
    private System.Windows.Forms.Label label16;
    private System.Windows.Forms.Label label12;
    private System.Windows.Forms.NumericUpDown spLimitMessages;
    private System.Windows.Forms.GroupBox gbOtherSettings;
    private System.Windows.Forms.Panel pnMaxQueueSize;
    private System.Windows.Forms.Label lbStatements;
    private System.Windows.Forms.Label lbMaxQSize;
    private System.Windows.Forms.NumericUpDown spMaxQSize;
    private System.Windows.Forms.CheckBox ckPeriodicFlush;
    private System.Windows.Forms.NumericUpDown spPeriodicFlush;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Panel pnFlushMemBuffer;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox tbLastFileItemRemoved;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox tbFileFillLevel;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TextBox tbMemoryFillLevel;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.TextBox tbFileAllocatedSize;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.TextBox tbLastMemoryItemRemoved;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.Panel pnOtherSettings;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;

    /// <summary>
    /// Requested visibility of the two optional rows, which can differ from the panels' current
    /// Visible.
    /// </summary>
    private bool _showMaxQueueSize;
    private bool _showPauseAfterSending;

    private bool _locked;
    private double _memoryFillLevel;
    private double _fileFillLevel;
    private double _fileAllocatedSize;
    /// <summary>
    /// Starts at DateTime.MinValue until a value is assigned.
    /// </summary>
    private DateTime _lastMemoryItemRemoved;
    private DateTime _lastFileItemRemoved;
    private System.ComponentModel.IContainer components;

    #endregion
}
