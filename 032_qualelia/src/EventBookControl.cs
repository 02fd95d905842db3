/*
 * Shows one device eventbook in a DevExpress grid and writes back only its enable flag and its
 * maximum entry count. Entries are fetched step by step through a poll. LoadData picks or creates
 * a cached EventbookData for the config's type and address. GetDiagnoseRequests then asks for that
 * book's status, and UpdateStatus gets the replies. When a reply is live and has a new timestamp,
 * UpdateStatus fetches the newer entries on a worker thread and appends them. Rows are colored by
 * level and can be exported to a tab-separated file or copied.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.Utils;
using DevExpress.XtraPrinting;
using qualelia;
using qualelia.Client;
using qualelia.Client.IoManager.Eventbook;
using qualelia.IoConfiguration;
using qualelia.Utility;
using cytaRio.Shared;

internal class EventBookControl : UserControl, ICopyPasteHandler
{
    /// <summary>
    /// Marks a book whose state has not been reported or whose status reply was empty. It matches
    /// no case in UpdateState, so the status box goes blank. The unchecked cast lets -1 convert
    /// even if the underlying type of iocuu is unsigned.
    /// </summary>
    private const iocuu UnknownState = unchecked((iocuu)(-1));

    private iocva config;

    private EventbookData currentBook;

    /// <summary>
    /// Books are cached by the key built in LoadData. Switching configs back and forth keeps each
    /// book's entries, live flag and last timestamp for the lifetime of the control.
    /// </summary>
    private Dictionary<string, EventbookData> books;

    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.CheckBox ckEnable;

    private DevExpress.XtraGrid.GridControl gridControl1;

    private DevExpress.XtraGrid.Views.Grid.GridView gridView1;

    private System.Windows.Forms.NumericUpDown spMaxEntries;

    private System.Windows.Forms.Label label1;

    private System.Windows.Forms.ToolStrip toolStrip1;

    private GridColumn colTime;

    private GridColumn colSource;

    private GridColumn colEvent;

    private GridColumn colType;

    private System.Windows.Forms.ToolStripButton btPlay;

    private System.Windows.Forms.ToolStripButton btPause;

    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;

    private System.Windows.Forms.ToolStripButton btExport;

    private System.Windows.Forms.TextBox tbCurEntries;

    private System.Windows.Forms.Label label2;

    private System.Windows.Forms.Label label3;

    private System.Windows.Forms.TextBox tbEvStatus;

    private RepositoryItemImageComboBox repMsgTypeEdit;

    private ImageCollection imageCollection1;

    /// <summary>
    /// Row backgrounds by level. The error and debug colors are also used for the status box in
    /// UpdateState.
    /// </summary>
    private System.Drawing.Color warningColor = System.Windows.Forms.ControlPaint.LightLight(System.Drawing.Color.Orange);

    private System.Drawing.Color errorColor = System.Windows.Forms.ControlPaint.LightLight(System.Drawing.Color.Red);

    private System.Drawing.Color infoColor = System.Drawing.Color.White;

    private System.Drawing.Color debugColor = System.Windows.Forms.ControlPaint.LightLight(System.Drawing.Color.Gray);

    public EventBookControl()
    {
        this.InitializeComponent();
        books = new Dictionary<string, EventbookData>();
        // This overrides the "G" format set in InitializeComponent, so it must run after that
        // call. With en-US patterns, "M/d/yyyy" plus "h:mm:ss tt" becomes "M/d/yyyy h:mm:ss.f tt",
        // which shows tenths of a second.
        colTime.DisplayFormat.FormatString = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern.Replace("ss", "ss.f");
        // Image indexes 0 to 3 match the order in which InitializeComponent inserts img_debug,
        // img_info, img_warning and img_error.
        repMsgTypeEdit.Items.Add(global::iomf.ioma("debug"), iomair.ioma, 0);
        repMsgTypeEdit.Items.Add(global::iomf.ioma("info"), iomair.iomb, 1);
        repMsgTypeEdit.Items.Add(global::iomf.ioma("warning"), iomair.iomc, 2);
        repMsgTypeEdit.Items.Add(global::iomf.ioma("error"), iomair.iomd, 3);
    }

    public void LoadData(iocva newConfig)
    {
        config = newConfig;
        // A null config leaves the previous book and grid binding in place.
        if (config == null)
        {
            return;
        }
        ckEnable.Checked = config.iogx.ioca;
        qualelia.Utility.NumericUpDownHelper.SetIntValue(spMaxEntries, config.iogx.iocd);
        // The key joins the type and address, e.g. a Standard book at address "A1" gives
        // "Standard_A1". Reusing a cached book keeps the entries already gathered.
        string key = config.iogx.ioce.ToString() + "_" + config.iogy;
        if (!books.TryGetValue(key, out currentBook))
        {
            currentBook = new EventbookData(config.iogy, config.iogx.ioce);
            books.Add(key, currentBook);
        }
        gridControl1.DataSource = currentBook.Entries;
        FitColumns();
        UpdateState(currentBook.State);
        btPlay.Checked = currentBook.Live;
        btPause.Checked = !currentBook.Live;
        qualelia.Utility.TBHelper.Update(tbCurEntries, currentBook.Entries.Count);
    }

    public void StoreData()
    {
        if (config == null)
        {
            return;
        }
        config.iogx.ioca = ckEnable.Checked;
        config.iogx.iocd = qualelia.Utility.NumericUpDownHelper.GetIntValue(spMaxEntries);
    }

    /// <summary>
    /// Asks for one EventbookStatus per poll, with the type as Id and the address as Extra. The
    /// reply reaches UpdateStatus, which checks that the address matches.
    /// </summary>
    public void GetDiagnoseRequests(qualelia.IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int interval)
    {
        DiagnoseRequest item = new DiagnoseRequest();
        item.RequestType = DiagnoseRequestType.EventbookStatus;
        item.Id = (int)currentBook.Type;
        item.Extra = currentBook.Address;
        requests.Add(item);
        interval = 500;
    }

    /// <summary>
    /// Runs as async void. The current book is captured first, so entries read during the await are
    /// added to the book that asked for them.
    /// </summary>
    public async void UpdateStatus(object[] data)
    {
        EventbookData book = currentBook;
        if (data == null || data.Length == 0 || book == null)
        {
            if (book != null)
            {
                book.State = UnknownState;
            }
            return;
        }
        CEventbookStatus status = data[0] as CEventbookStatus;
        // A reply for another address, such as one that arrives after a switch of book, is
        // ignored.
        if (status == null || status.Address != book.Address)
        {
            return;
        }
        if (book.State != status.State)
        {
            book.State = status.State;
            UpdateState(book.State);
            // In state iomaam the list is emptied and the timestamp reset to 0, so the next read
            // starts again from the beginning.
            if (book.State == iocuu.iomaam)
            {
                book.Entries.Clear();
                book.LastTimestamp = 0L;
            }
        }
        // A read is skipped when the book is paused, is in state iomaam, has nothing newer, or
        // still has a read running. Busy stops polls that arrive during the await from starting a
        // second read.
        if (!book.Live || book.State == iocuu.iomaam || status.LastTimestamp == book.LastTimestamp || book.Busy)
        {
            return;
        }
        book.Busy = true;
        // The request carries the last timestamp seen, so only newer entries are asked for.
        List<CEventbookRawEntry> list = await this.ReadEntriesAsync(new CEventbookArgs(book.Address, book.LastTimestamp));
        if (list != null && list.Count > 0)
        {
            book.AddEntries(list);
            qualelia.Utility.TBHelper.Update(tbCurEntries, currentBook.Entries.Count);
            FitColumns();
        }
        book.Busy = false;
    }

    private Task<List<CEventbookRawEntry>> ReadEntriesAsync(CEventbookArgs args)
    {
        // The provider is looked up on the calling thread, and only the command runs on the thread
        // pool. A missing provider or any exception yields null, which UpdateStatus treats as no
        // new entries.
        qualelia.IDiagnoseProvider3 provider = iomjp.ape.iomhb(false) as qualelia.IDiagnoseProvider3;
        return Task.Run(() => {
            try
            {
                if (provider == null)
                {
                    return null;
                }
                return provider.DoCommandEx(qualelia.DiagCommandType.GetEventbookEntries, args) as List<CEventbookRawEntry>;
            }
            catch (Exception)
            {
                return null;
            }
        });
    }

    /// <summary>
    /// Maps each known state to localized text and a color. Any other value, including
    /// UnknownState, leaves the text empty and the color SystemColors.Control.
    /// </summary>
    public void UpdateState(iocuu state)
    {
        string text = "";
        System.Drawing.Color color = SystemColors.Control;
        switch (state)
        {
            case iocuu.iomaan:
                text = IOManagerResources.iomsj;
                color = errorColor;
                break;
            case iocuu.iomaao:
                text = IOManagerResources.iomsk;
                color = errorColor;
                break;
            case iocuu.iomaam:
                text = IOManagerResources.iomsl;
                color = debugColor;
                break;
            case iocuu.iomaap:
                text = IOManagerResources.iomsm;
                color = errorColor;
                break;
            case iocuu.iomaaq:
                text = IOManagerResources.iomsn;
                color = System.Drawing.Color.Lime;
                break;
        }
        qualelia.Utility.TBHelper.Update(tbEvStatus, text);
        qualelia.Utility.TBHelper.UpdateBackColor(tbEvStatus, color);
    }

    private void FitColumns()
    {
        // FixedWidth is dropped so that BestFit can size the time and source columns to their
        // content. It is then set again so they keep that width, while the event column is left
        // unfixed.
        colTime.OptionsColumn.FixedWidth = false;
        colTime.BestFit();
        colTime.OptionsColumn.FixedWidth = true;
        colSource.OptionsColumn.FixedWidth = false;
        colSource.BestFit();
        colSource.OptionsColumn.FixedWidth = true;
    }

    private void gridView1_RowStyle(object sender, RowStyleEventArgs e)
    {
        // Rows that are not CEventbookEntry, or whose level matches no case, keep the default
        // appearance.
        CEventbookEntry cEventbookEntry = gridView1.GetRow(e.RowHandle) as CEventbookEntry;
        if (cEventbookEntry == null)
        {
            return;
        }
        switch (cEventbookEntry.RawLevel)
        {
            case iomair.iomc:
                e.Appearance.BackColor = warningColor;
                break;
            case iomair.iomd:
                e.Appearance.BackColor = errorColor;
                break;
            case iomair.iomb:
                e.Appearance.BackColor = infoColor;
                break;
            case iomair.ioma:
                e.Appearance.BackColor = debugColor;
                break;
        }
    }

    private void btPlay_Click(object sender, System.EventArgs e)
    {
        if (currentBook == null)
        {
            return;
        }
        // Live only gates fetching in UpdateStatus, and status polls go on while paused. After
        // Play, the next reply with a new timestamp fetches everything since the last read.
        currentBook.Live = true;
        btPlay.Checked = true;
        btPause.Checked = false;
    }

    private void btPause_Click(object sender, System.EventArgs e)
    {
        if (currentBook == null)
        {
            return;
        }
        currentBook.Live = false;
        btPlay.Checked = false;
        btPause.Checked = true;
    }

    private void btExport_Click(object sender, System.EventArgs e)
    {
        // Default name is the config name plus a local timestamp, e.g. Dev1_20240131_154500.tsv;
        // the name part is left empty when config is not an iocalv.
        string fileName = (config is iocalv ? ((iocalv)config).Name : "") + "_" + System.DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".tsv";
        // The dialog is disposed before the export runs. Cancel returns without writing anything.
        using (SaveFileDialog saveFileDialog = new SaveFileDialog())
        {
            saveFileDialog.Title = btExport.Text;
            saveFileDialog.FileName = fileName;
            saveFileDialog.Filter = IOManagerResources.iomso;
            if (saveFileDialog.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            fileName = saveFileDialog.FileName;
        }
        try
        {
            // Tab-separated output in the system default encoding. Failures are shown in a message
            // box and not rethrown.
            CsvExportOptions exportOptions = new CsvExportOptions("\t", System.Text.Encoding.Default);
            gridControl1.ExportToCsv(fileName, exportOptions);
        }
        catch (System.Exception ex)
        {
            System.Windows.Forms.MessageBox.Show(this, ex.Message, btExport.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
    }

    public bool CanCopy()
    {
        // The grid allows multi-select, so any number of selected rows can be copied. Paste is
        // never offered and does nothing.
        return gridView1.SelectedRowsCount > 0;
    }

    public bool CanPaste()
    {
        return false;
    }

    public void Copy()
    {
        gridView1.CopyToClipboard();
    }

    public void Paste()
    {
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            // components owns imageCollection1.
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Sorts by time descending so the newest entries are on top. Offers a contains auto-filter
    /// row, keeps the grid read-only, and limits spMaxEntries to 100 to 100000 in steps of 100,
    /// starting at 1000.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(EventBookControl));
        ckEnable = new System.Windows.Forms.CheckBox();
        gridControl1 = new DevExpress.XtraGrid.GridControl();
        gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
        colType = new GridColumn();
        repMsgTypeEdit = new RepositoryItemImageComboBox();
        imageCollection1 = new ImageCollection(components);
        colTime = new GridColumn();
        colSource = new GridColumn();
        colEvent = new GridColumn();
        spMaxEntries = new System.Windows.Forms.NumericUpDown();
        label1 = new System.Windows.Forms.Label();
        toolStrip1 = new System.Windows.Forms.ToolStrip();
        btPlay = new System.Windows.Forms.ToolStripButton();
        btPause = new System.Windows.Forms.ToolStripButton();
        toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
        btExport = new System.Windows.Forms.ToolStripButton();
        tbCurEntries = new System.Windows.Forms.TextBox();
        label2 = new System.Windows.Forms.Label();
        label3 = new System.Windows.Forms.Label();
        tbEvStatus = new System.Windows.Forms.TextBox();
        ((System.ComponentModel.ISupportInitialize)gridControl1).BeginInit();
        ((System.ComponentModel.ISupportInitialize)gridView1).BeginInit();
        ((System.ComponentModel.ISupportInitialize)repMsgTypeEdit).BeginInit();
        ((System.ComponentModel.ISupportInitialize)imageCollection1).BeginInit();
        ((System.ComponentModel.ISupportInitialize)spMaxEntries).BeginInit();
        toolStrip1.SuspendLayout();
        SuspendLayout();
        componentResourceManager.ApplyResources(ckEnable, "ckEnable");
        ckEnable.Name = "ckEnable";
        ckEnable.UseVisualStyleBackColor = true;
        componentResourceManager.ApplyResources(gridControl1, "gridControl1");
        gridControl1.MainView = gridView1;
        gridControl1.Name = "gridControl1";
        gridControl1.RepositoryItems.AddRange(new RepositoryItem[] { repMsgTypeEdit });
        gridControl1.ViewCollection.AddRange(new BaseView[] { gridView1 });
        gridView1.Columns.AddRange(new GridColumn[] { colType, colTime, colSource, colEvent });
        gridView1.GridControl = gridControl1;
        gridView1.Name = "gridView1";
        gridView1.OptionsBehavior.AutoPopulateColumns = false;
        gridView1.OptionsBehavior.Editable = false;
        gridView1.OptionsCustomization.AllowFilter = false;
        gridView1.OptionsCustomization.AllowQuickHideColumns = false;
        gridView1.OptionsMenu.EnableColumnMenu = false;
        gridView1.OptionsMenu.EnableFooterMenu = false;
        gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
        gridView1.OptionsSelection.MultiSelect = true;
        gridView1.OptionsView.ShowAutoFilterRow = true;
        gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
        gridView1.OptionsView.ShowGroupPanel = false;
        gridView1.OptionsView.ShowIndicator = false;
        gridView1.SortInfo.AddRange(new GridColumnSortInfo[] { new GridColumnSortInfo(colTime, DevExpress.Data.ColumnSortOrder.Descending) });
        gridView1.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.gridView1_RowStyle);
        colType.ColumnEdit = repMsgTypeEdit;
        colType.FieldName = "RawLevel";
        colType.Name = "colType";
        colType.OptionsColumn.FixedWidth = true;
        colType.OptionsColumn.ShowCaption = false;
        componentResourceManager.ApplyResources(colType, "colType");
        componentResourceManager.ApplyResources(repMsgTypeEdit, "repMsgTypeEdit");
        repMsgTypeEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)componentResourceManager.GetObject("repMsgTypeEdit.Buttons")) });
        repMsgTypeEdit.Name = "repMsgTypeEdit";
        repMsgTypeEdit.SmallImages = imageCollection1;
        imageCollection1.ImageStream = (DevExpress.Utils.ImageCollectionStreamer)componentResourceManager.GetObject("imageCollection1.ImageStream");
        imageCollection1.InsertImage(IOManagerResources.iomaaq, "img_debug", typeof(qualelia.Client.IOManagerResources), 0);
        imageCollection1.Images.SetKeyName(0, "img_debug");
        imageCollection1.InsertImage(IOManagerResources.iomaax, "img_info", typeof(qualelia.Client.IOManagerResources), 1);
        imageCollection1.Images.SetKeyName(1, "img_info");
        imageCollection1.InsertImage(IOManagerResources.iomabl, "img_warning", typeof(qualelia.Client.IOManagerResources), 2);
        imageCollection1.Images.SetKeyName(2, "img_warning");
        imageCollection1.InsertImage(IOManagerResources.iomaau, "img_error", typeof(qualelia.Client.IOManagerResources), 3);
        imageCollection1.Images.SetKeyName(3, "img_error");
        componentResourceManager.ApplyResources(colTime, "colTime");
        colTime.DisplayFormat.FormatString = "G";
        colTime.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
        colTime.FieldName = "Time";
        colTime.FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText;
        colTime.Name = "colTime";
        colTime.OptionsColumn.FixedWidth = true;
        colTime.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
        componentResourceManager.ApplyResources(colSource, "colSource");
        colSource.FieldName = "Source";
        colSource.Name = "colSource";
        colSource.OptionsColumn.FixedWidth = true;
        colSource.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
        componentResourceManager.ApplyResources(colEvent, "colEvent");
        colEvent.FieldName = "Message";
        colEvent.Name = "colEvent";
        colEvent.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
        spMaxEntries.Increment = new decimal(new int[] { 100, 0, 0, 0 });
        componentResourceManager.ApplyResources(spMaxEntries, "spMaxEntries");
        spMaxEntries.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
        spMaxEntries.Minimum = new decimal(new int[] { 100, 0, 0, 0 });
        spMaxEntries.Name = "spMaxEntries";
        spMaxEntries.Value = new decimal(new int[] { 1000, 0, 0, 0 });
        componentResourceManager.ApplyResources(label1, "label1");
        label1.Name = "label1";
        componentResourceManager.ApplyResources(toolStrip1, "toolStrip1");
        toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { btPlay, btPause, toolStripSeparator1, btExport });
        toolStrip1.Name = "toolStrip1";
        btPlay.Checked = true;
        btPlay.CheckState = System.Windows.Forms.CheckState.Checked;
        btPlay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        btPlay.Image = IOManagerResources.iomabf;
        btPlay.Name = "btPlay";
        componentResourceManager.ApplyResources(btPlay, "btPlay");
        btPlay.Click += new System.EventHandler(this.btPlay_Click);
        btPause.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        btPause.Image = IOManagerResources.iomabd;
        btPause.Name = "btPause";
        componentResourceManager.ApplyResources(btPause, "btPause");
        btPause.Click += new System.EventHandler(this.btPause_Click);
        toolStripSeparator1.Name = "toolStripSeparator1";
        componentResourceManager.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
        btExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        btExport.Image = IOManagerResources.iomaav;
        componentResourceManager.ApplyResources(btExport, "btExport");
        btExport.Name = "btExport";
        btExport.Click += new System.EventHandler(this.btExport_Click);
        componentResourceManager.ApplyResources(tbCurEntries, "tbCurEntries");
        tbCurEntries.Name = "tbCurEntries";
        tbCurEntries.ReadOnly = true;
        tbCurEntries.TabStop = false;
        componentResourceManager.ApplyResources(label2, "label2");
        label2.Name = "label2";
        componentResourceManager.ApplyResources(label3, "label3");
        label3.Name = "label3";
        componentResourceManager.ApplyResources(tbEvStatus, "tbEvStatus");
        tbEvStatus.Name = "tbEvStatus";
        tbEvStatus.ReadOnly = true;
        tbEvStatus.TabStop = false;
        componentResourceManager.ApplyResources(this, "$this");
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        Controls.Add(label3);
        Controls.Add(tbEvStatus);
        Controls.Add(label2);
        Controls.Add(tbCurEntries);
        Controls.Add(toolStrip1);
        Controls.Add(label1);
        Controls.Add(spMaxEntries);
        Controls.Add(gridControl1);
        Controls.Add(ckEnable);
        Name = "EventBookControl";
        ((System.ComponentModel.ISupportInitialize)gridControl1).EndInit();
        ((System.ComponentModel.ISupportInitialize)gridView1).EndInit();
        ((System.ComponentModel.ISupportInitialize)repMsgTypeEdit).EndInit();
        ((System.ComponentModel.ISupportInitialize)imageCollection1).EndInit();
        ((System.ComponentModel.ISupportInitialize)spMaxEntries).EndInit();
        toolStrip1.ResumeLayout(false);
        toolStrip1.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    /// <summary>
    /// Per-book state shared between the poll, the fetch and the toolbar buttons.
    /// </summary>
    private class EventbookData
    {
        public string Address;

        public EventbookType Type;

        public bool Live;

        public string Description;

        /// <summary>
        /// Read from the last raw entry of the previous fetch and sent with the next request.
        /// </summary>
        public long LastTimestamp;

        public iocuu State;

        public bool Busy;

        public iomaip Entries;

        /// <summary>
        /// Created only for Standard books. For other types it stays null, so AddEntries drops
        /// every entry.
        /// </summary>
        private iomaiq parser;

        public EventbookData(string address, EventbookType type)
        {
            Address = address;
            Type = type;
            Live = true;
            Description = null;
            LastTimestamp = 0L;
            State = UnknownState;
            Entries = new iomaip();
            if (type == EventbookType.Standard)
            {
                parser = new iomaio();
            }
        }

        /// <summary>
        /// Parses the raw entries and appends them. It then takes the first eight bytes of the last
        /// raw entry's data segment as the new LastTimestamp, via BitConverter in host byte order.
        /// E.g. data starting with bytes 10 27 00 00 00 00 00 00 (hex) on a little-endian machine
        /// gives 10000.
        /// </summary>
        public void AddEntries(List<CEventbookRawEntry> rawEntries)
        {
            if (parser == null || rawEntries == null || rawEntries.Count == 0)
            {
                return;
            }
            List<CEventbookEntry> list = parser.iotf(rawEntries);
            Entries.ioma(list);
            CEventbookRawEntry lastEntry = rawEntries[rawEntries.Count - 1];
            LastTimestamp = System.BitConverter.ToInt64(lastEntry.Data.Array, lastEntry.Data.Offset);
        }
    }
}
