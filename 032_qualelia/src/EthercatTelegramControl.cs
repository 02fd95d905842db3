/*
 * Displays one telegram from a list in three linked views: a vertical grid of header values for
 * the output and input directions, a grid of the telegram's datagrams, and two byte viewers for
 * the raw output and input data. UpdateDataDisplay picks the telegram at _telegramIndex, refreshes
 * the two TelegramRecords and the DatagramRecords, then pushes the raw bytes into the viewers.
 * Choosing a datagram row highlights its header, payload and working counter in both viewers. The
 * viewers mirror each other's zoom and telegram index. When signal definition is allowed, the
 * selection in the active viewer is mapped to a datagram address by GetCurrentDefinition.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Events;
using DevExpress.XtraVerticalGrid.Rows;

using qualelia;
using qualelia.IoConfiguration;

internal partial class EthercatTelegramControl : UserControl, ITelegramControl
{
    private EthercatSystemPageControl _page;
    /// <summary>
    /// Pixel margin used between the group boxes and around the viewers.
    /// </summary>
    private const int SPACE = 3;
    /// <summary>
    /// Index 0 is the output viewer and index 1 the input viewer; ActiveViewer,
    /// GetCurrentDefinition and UpdateDataDisplay all rely on this order.
    /// </summary>
    private TelegramDataViewerControl[] _viewer;
    /// <summary>
    /// Reentrancy guard shared by zoom and telegram-index mirroring: setting a value on the other
    /// viewer raises its changed event, which would otherwise bounce back.
    /// </summary>
    private bool _syncingSize;
    private int _telegramIndex;
    /// <summary>
    /// Row handle of the highlighted datagram; a negative value means none, and it may point past
    /// the current rows until new data arrives.
    /// </summary>
    private int _selectedDatagramIndex;
    /// <summary>
    /// Starts empty, never null, so length comparisons in UpdateDataDisplay and the search in
    /// GetCurrentDefinition work before any data arrives.
    /// </summary>
    private DatagramRecord[] _datagrams;
    private TelegramRecord[] _telegrams;
    private int _activeViewer;
    private IContainer components = null;
    private GridControl dgramGrid;
    private GridView dgramGridView;
    private GridColumn colCmd;
    private GridColumn colIrq;
    private GridColumn colFlags;
    private GridColumn colWkcOutput;
    private RepositoryItemTextEdit repositoryItemTextEdit1;
    private GroupBox gbOutput;
    private GroupBox gbInput;
    private Panel pnlData;
    private VGridControl telegramGrid;
    private EditorRow rowHeaders;
    private EditorRow rowSrcMAC;
    private EditorRow rowDestMAC;
    private EditorRow rowLength;
    private EditorRow rowCounter;
    private EditorRow rowCycle;
    private EditorRow rowTime;
    private GridColumn colLength;
    private GridColumn colWkcInput;
    private EditorRow rowStatus;
    /// <summary>
    /// Zero-filled buffer shown in each viewer until real data arrives.
    /// </summary>
    byte[] empty = new byte[100];

    public EthercatTelegramControl(EthercatSystemPageControl page)
    {
        InitializeComponent();
        // Must be set before CreateViewer runs, because CreateViewer reads _page.EtherCatDaq.
        _page = page;

        _viewer = new TelegramDataViewerControl[] { CreateViewer(gbOutput), CreateViewer(gbInput) };

        // Needs _viewer assigned, because the setter reads _viewer[0].Editable.
        ActiveViewer = 0; // Output
        InitTelegramGrid();
        InitDatagramGrid();

    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);

        // The viewers don't exist yet if a resize arrives before the constructor has created them.
        if (_viewer != null)
        {
            // Uses side-by-side layout when two boxes at the viewer's width plus 3-pixel borders
            // fit; e.g. a viewer 300 wide needs (300+6)*2+3 = 615, so a 700-wide panel gives bw =
            // (700-3-6)/2 = 345 per box.
            if ((_viewer[0].Width + 2 * 3) * 2 + SPACE <= pnlData.Width)
            {
                // horizontal
                int bw = (pnlData.Width - SPACE - 2 * 3) / 2;
                gbOutput.Width = bw; 
                gbInput.Width = bw;

                // The height never drops below the group box's minimum height.
                int bh = Math.Max(pnlData.Height - gbOutput.Top - SPACE, gbOutput.MinimumSize.Height);
                gbOutput.Height = bh;
                gbInput.Height = bh;

                // Right-aligns the input box, leaving SPACE at the right edge.
                gbInput.Location = new Point(pnlData.Width - bw - SPACE, gbOutput.Top);
            }
            else
            {
                // vertical
                int bh = Math.Max((pnlData.Height - SPACE - SPACE) / 2, gbOutput.MinimumSize.Height);
                gbOutput.Height = bh;
                gbInput.Height = bh;

                gbOutput.Width = pnlData.Width - (3 * 2); 
                gbInput.Width = pnlData.Width - (3 * 2);

                gbInput.Location = new Point(gbOutput.Left, gbOutput.Bottom + SPACE);
            }

            foreach (Control ctrl in _viewer)
            {
                // Centres each viewer inside its fill-docked panel, but never closer than 1 pixel
                // to the left edge.
                ctrl.Left = Math.Max(1, (ctrl.Parent.Width - ctrl.Width) / 2);
                ctrl.Height = ctrl.Parent.Height - ctrl.Top - SPACE;
            }
        }

        OnTelegramGridResize();
    }

    private TelegramDataViewerControl CreateViewer(Control parent)
    {
        TelegramDataViewerControl v = new TelegramDataViewerControl();
        // Starts 16 pixels plus SPACE below the top, leaving room for the group box caption.
        v.Location = new Point(SPACE, 16 + SPACE);
        v.Height = parent.Height - v.Top - SPACE;
        v.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
        v.ShowData(empty);
        // Viewers are read-only and little-endian unless signal definition is allowed, in which
        // case the byte order comes from the DAQ.
        v.LittleEndian = true;

        if (_page.EtherCatDaq.AllowSignalDefinition)
        {
            v.Editable = true;
            v.LittleEndian = _page.EtherCatDaq.ByteOrder == ByteOrderEnum.LittleEndian;
            v.DataChanged += ViewerDataChanged;
        }

        v.ZoomChanged += ViewerZoomChanged;
        v.TelegramIndexChanged += ViewerTelegramIndexChanged;
        v.GotFocus += ViewerGotFocus;
        // Clicking beside the viewer gives the focus to the viewer.
        Panel internalPanel = new Panel();
        internalPanel.Dock = DockStyle.Fill;
        internalPanel.Click += delegate (object s, EventArgs args)
        {
            (s as Control)?.Controls[0].Focus();
        };
        parent.Controls.Add(internalPanel);
        internalPanel.Controls.Add(v);
        return v;
    }


    private void ViewerZoomChanged(
        object sender, EventArgs e)
    {
        if (_syncingSize) return;
        TelegramDataViewerControl tv = sender as TelegramDataViewerControl;
        if (tv == null) return;

        // Set before assigning so the other viewer's ZoomChanged returns immediately instead of
        // setting this viewer's zoom again.
        _syncingSize = true;

        if (_viewer[0] == tv)
        {
            _viewer[1].Zoom     = tv.Zoom;
        }
        else
        {
            _viewer[0].Zoom     = tv.Zoom;
        }
       
        _syncingSize = false;
    }

    private void ViewerTelegramIndexChanged(object sender, EventArgs e)
    {
        OnViewerTelegramIndexChanged(sender as TelegramDataViewerControl);
    }

    private void OnViewerTelegramIndexChanged(TelegramDataViewerControl viewer)
    {
        if (_syncingSize) return;
        if (viewer == null) return;

        // Uses the same flag as zoom syncing, so a change of either kind ignores the echoed event
        // from the other viewer.
        _syncingSize = true;

        if (_viewer[0] == viewer)
        {
            _viewer[1].TelegramIndex = viewer.TelegramIndex;
        }
        else
        {
            _viewer[0].TelegramIndex = viewer.TelegramIndex;
        }
       
        _syncingSize = false;
    }

    private void ViewerGotFocus(object sender, EventArgs e)
    {
        // Focus arrives from a click on the viewer or on the panel beside it.
        if (sender == _viewer[0])
        {
            ActiveViewer = 0;
            return;
        }
        if (sender == _viewer[1])
        {
            ActiveViewer = 1;
        }
    }


    private int ActiveViewer
    {
        get { return _activeViewer; }
        set
        {
            _activeViewer = value;
            // Both viewers get the same Editable setting in CreateViewer, so checking viewer 0
            // covers both; the active viewer's panel turns blue, the other goes back to the system
            // colour.
            if (_viewer[0].Editable)
            {
                for (int i = 0; i < _viewer.Length; i++)
                {
                    _viewer[i].Parent.BackColor = (_activeViewer == i) ? Color.FromArgb(0, 90, 210) : SystemColors.Control;
                }
            }
        }
    }

    private void ViewerDataChanged(object sender, int offset, int length, DataType dataType)
    {
        TelegramDataViewerControl viewer = sender as TelegramDataViewerControl;
        if (viewer == null || (viewer != _viewer[0] && viewer != _viewer[1])) return;

        // The definition comes from the active viewer's selection, not from the event's offset and
        // length; any of the three checks failing leaves the selection in place.
        TelegramDataDefinition def = GetCurrentDefinition();
        if (def == null || !def.IsValid) return;
        if (!_page.EtherCatDaq.CheckTelegramData(def)) return;

        viewer.ClearSelection();
        if (_page.ParentForm != null) _page.ParentForm.Activate();
    }

    //#################### Telegram grid

    public void SelectTelegram(int typeIndex, int rowIndex)
    {
        // The row index is stored even when it is beyond the current rows, so a later
        // UpdateDataDisplay that changes the datagram records highlights it.
        _telegramIndex = typeIndex;
        _selectedDatagramIndex = rowIndex;

        if (rowIndex >= 0 && rowIndex < dgramGridView.RowCount)
        {
            dgramGridView.FocusedRowHandle = rowIndex;
        }

        UpdateFocusedRegion();
    }

    public void UpdateDataDisplay(CEtherCATTelegramList list, CEtherCATTelegramData data)
    {
        CEtherCATTelegramInfo selectedTelegram = null;
        if (list != null && _telegramIndex < list.Telegrams.Length)
        {
            selectedTelegram = list.Telegrams[_telegramIndex];
        }
        // Data tagged for a different telegram is dropped, so the headers then show the telegram
        // description without raw values.
        if (selectedTelegram == null || (data != null && data.TelegramIndex != _telegramIndex))
        {
            data = null;
        }

        // Header grid
        if (list == null || _telegramIndex >= list.Telegrams.Length)
        {
            // Without a matching telegram, both header records are blanked and the datagram grid
            // is emptied only if it still has rows, avoiding a new DataSource on every call.
            _telegrams[0].Update(null, null);
            _telegrams[1].Update(null, null);
            telegramGrid.RefreshDataSource();

            // Dgram grid
            if(_datagrams.Length != 0)
            {
                _datagrams = new DatagramRecord[0];
                dgramGrid.DataSource = _datagrams;
                UpdateFocusedRegion();
            }
        }
        else
        {
            _telegrams[0].Update(selectedTelegram.Output, data?.OutputData);
            _telegrams[1].Update(selectedTelegram.Input, data?.InputData);
            telegramGrid.RefreshDataSource();

            // Records are rebuilt only when the datagram count changes; otherwise they are updated
            // in place, which keeps the grid's current rows.
            bool newSource = _datagrams.Length != selectedTelegram.Datagrams.Length;
            if (newSource)
            {
                _datagrams = new DatagramRecord[selectedTelegram.Datagrams.Length];
                for (int i = 0; i < _datagrams.Length; i++)
                {
                    _datagrams[i] = new DatagramRecord();
                }
            }

            // Dgram grid
            bool selectionChanged = newSource;
            for (int i = 0; i < selectedTelegram.Datagrams.Length; i++)
            {
                bool changed = _datagrams[i].Update(
                    selectedTelegram.Datagrams[i],
                    data?.OutputData, data?.InputData);

                // A change of any record's payload offset or length moves the highlight bands, so
                // the focused region must be redrawn.
                if (changed) selectionChanged = true;
            }

            if (newSource)
            {
                // A new array needs a new DataSource; otherwise RefreshDataSource just repaints
                // the edited records.
                dgramGrid.DataSource = _datagrams;
            }
            else
            {
                dgramGrid.RefreshDataSource();
            }

            if(selectionChanged) UpdateFocusedRegion();
        }

        UpdateViewerData(gbOutput, _viewer[0], data?.OutputData);
        UpdateViewerData(gbInput, _viewer[1], data?.InputData);
    }

    private void UpdateViewerData(GroupBox gb, TelegramDataViewerControl viewer, byte[] data)
    {
        if (data == null || data.Length == 0)
        {
            // Hides the whole group box when that direction has no bytes.
            gb.Visible = false;
            return;
        }
        else gb.Visible = true;

        // A length change reloads the viewer with ShowData; the same length refreshes the bytes in
        // place.
        if (viewer.DataLength != data.Length)
        {
            viewer.ShowData(data);
        }
        else
        {
            viewer.UpdateData(data, 0, data.Length, 0);
        }
    }

    /// <summary>
    /// Command names indexed by the command byte: index 0 is NOP and 10 is LRD, 15 entries in all.
    /// </summary>
    static string[] _addressTypes = 
        {
            "NOP",
            "APRD", "APWR", "APRW",
            "FPRD", "FPWR", "FPRW",
            "BRD",  "BWR", "BRW",
            "LRD", "LWR", "LRW", 
            "ARMW", "FRMW",
        };

    public static string FormatCommand(byte cmd, uint adr)
    {
        // Unknown command bytes show the number and the full address as eight hex digits.
        if (cmd >= _addressTypes.Length) return string.Format("{0} 0x{1:X8}", cmd, adr);
        
        string type = _addressTypes[cmd];
        if(type[0] == 'L') // LRD, LWR, LRW
        {
            return string.Format("{0} 0x{1:X8}", type, adr);
        }
        else if( type[0] == 'A') // APRD..
        {
            // autoincrement address is 16bit
            short ai = (short)(adr & 0xFFFF);
            ushort st = (ushort)((adr >> 16) & 0xFFFF);
            // The low 16 bits are signed and shown as 1 - ai; e.g. adr 0x0130FFFF gives ai = -1
            // and st = 0x0130, printed "APRD 2 0x0130". ARMW also starts with 'A' and takes this
            // branch.
            return string.Format("{0} {1} 0x{2:X4}", type, 1 - ai, st);
        }
        else // FPxx, BxxxR
        {
            // Also used for NOP and FRMW; e.g. FPRD with adr 0x01301001 prints "FPRD 0x1001
            // 0x0130".
            ushort st = (ushort)(adr & 0xFFFF);
            ushort ado = (ushort)((adr >> 16) & 0xFFFF);
            return string.Format("{0} 0x{1:X4} 0x{2:X4}", type, st, ado);
        }
    }

    static Dictionary<ushort, string> _flagTypes = new Dictionary<ushort, string>()
    {
        { 0x8000, "M" },
        { 0x2000, "C" },
        { 0x8000 | 0x2000, "M, C" },
    };

    /// <summary>
    /// Looks only at the top four bits; e.g. 0xA00C masks to 0xA000, giving "M, C", while 0x100C or
    /// 0xC000 match no key and give "".
    /// </summary>
    public static string FormatFlags(ushort ethercatLength)
    {
        string types;
        if (_flagTypes.TryGetValue((ushort)(ethercatLength & 0xF000), out types))
        {
            return types;
        }
        return "";
    }

    private void InitDatagramGrid()
    {
        _datagrams = new DatagramRecord[0];
        dgramGrid.DataSource = _datagrams;
    }
    private void OnDgramMouseDown(object sender, MouseEventArgs e)
    {
        GridHitInfo hi = dgramGridView.CalcHitInfo(e.Location);
        // Clicks on column headers or outside rows give negative handles and are ignored.
        if (hi.RowHandle < 0) return;
        // Clicking the already selected row neither redraws nor notifies the page.
        if (_selectedDatagramIndex == hi.RowHandle) return;
        
        _selectedDatagramIndex = hi.RowHandle;
        UpdateFocusedRegion();

        // Only a user click notifies the page; SelectTelegram sets the same index without
        // notifying.
        _page?.NotifyDatagramSelected(_telegramIndex, _selectedDatagramIndex);
    }

    private void UpdateFocusedRegion()
    {
        // The row handle doubles as an array position, which holds because InitializeComponent
        // turns off sorting, grouping and filtering.
        DatagramRecord dgram = _selectedDatagramIndex >= 0 ? 
            dgramGridView.GetRow(_selectedDatagramIndex) as DatagramRecord : null;

        if(dgram != null)
        {
            dgram.ShowRegion(_viewer[0]);
            dgram.ShowRegion(_viewer[1]);
        }
        else
        {
            _viewer[0].ClearHighlight();
            _viewer[1].ClearHighlight();
        }
    }

    private void OnDgramRowCellStyle(object sender, RowCellStyleEventArgs e)
    {
        if (e.RowHandle < 0) return;
        // The grid's own focused-row painting is turned off, so this handler draws the selection
        // from _selectedDatagramIndex; the Length cell is light green like the payload band in
        // ShowRegion.
        if(e.RowHandle == _selectedDatagramIndex)
        {
            if(e.Column == colLength)
            {
                e.Appearance.BackColor = Color.LightGreen;
            }
            else e.Appearance.BackColor = dgramGridView.Appearance.FocusedRow.BackColor;
        }
        else e.Appearance.BackColor = dgramGridView.Appearance.Row.BackColor;
    }

    private void DgramGridView_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
    {
        if (_selectedDatagramIndex < 0)
        {
            e.Info.ImageIndex = -1; return;
        }

        if (_selectedDatagramIndex == e.RowHandle)
        {
            // Image 0 marks the selected row; -1 leaves the indicator blank.
            e.Info.ImageIndex = 0;
        }
        else
        {
            e.Info.ImageIndex = -1;
        }
    }
    
    //#################### Telegram infos
    private void InitTelegramGrid()
    {
        // Record 0 is output and record 1 input, matching the _viewer order used in
        // UpdateDataDisplay.
        _telegrams = new TelegramRecord[]
        {
            new TelegramRecord(EthercatDirection.Output),
            new TelegramRecord(EthercatDirection.Input),
        };
        telegramGrid.DataSource = _telegrams;
    }
    private void OnTelegramGridResize()
    {
        if (telegramGrid == null) return;
        // Splits the width minus 6 into thirds, two record columns and the header, with rounding
        // going to the header; e.g. width 400 gives vw = 131 and header 132.
        int vw = (telegramGrid.Width - 6) / 3;
        telegramGrid.RowHeaderWidth = telegramGrid.Width - 6 - (vw * 2);
        telegramGrid.RecordWidth = vw;
    }

    private void TelegramGrid_RecordCellStyle(object sender, GetCustomRowCellStyleEventArgs e)
    {
        if (e.Row == rowHeaders && e.RecordIndex >= 0)
        {
            // Cells of the header row are painted like row headers, so the direction labels look
            // like column captions.
            e.Appearance = telegramGrid.ViewInfo.PaintAppearance.RowHeaderPanel;
        }
    }

    //######################## other

    public TelegramDataDefinition GetCurrentDefinition()
    {
        TelegramDataViewerControl viewer = _viewer[_activeViewer];

        int start = viewer.ViewBegin;
        int length = viewer.ViewLength;
        DataType type = viewer.DataType;

        foreach (DatagramRecord dgram in _datagrams.Where(delegate (DatagramRecord d)
            {
                // Finds datagrams whose payload contains the selection start.
                return start >= d.DataOffsetInTelegram && start < d.DataOffsetInTelegram + d.Length;
            })
        )
        {
            // A value of the selected type starting at start must end inside the payload; e.g.
            // payload offset 20, length 8, Address 0x1000: start 24 with a 4-byte type ends at 28
            // and yields address 0x1004, but start 26 ends at 30 and is skipped.
            if (start + type.GetSize() <= dgram.DataOffsetInTelegram + dgram.Length)
            {
                return new TelegramDataDefinition(
                    dgram.GetAddressType(),
                    _activeViewer == 0 ? DatagramType.Output : DatagramType.Input,
                    (uint)(dgram.Address + start - dgram.DataOffsetInTelegram),
                    length, type);
            }
        }

        // Null when the selection lies in no datagram payload or the value would cross its end.
        return null;
    }

    public void ClearSelection()
    {
        _viewer[this._activeViewer].ClearSelection();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Column FieldNames bind by name to DatagramRecord properties and row FieldNames to
    /// TelegramRecord properties, so renaming a property without updating the FieldName stops that
    /// cell from showing the value.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(EthercatTelegramControl));
        this.dgramGrid = new GridControl();
        this.dgramGridView = new GridView();
        this.colCmd = new GridColumn();
        this.colLength = new GridColumn();
        this.colIrq = new GridColumn();
        this.colFlags = new GridColumn();
        this.colWkcOutput = new GridColumn();
        this.colWkcInput = new GridColumn();
        this.repositoryItemTextEdit1 = new RepositoryItemTextEdit();
        this.gbOutput = new GroupBox();
        this.gbInput = new GroupBox();
        this.pnlData = new Panel();
        this.telegramGrid = new VGridControl();
        this.rowHeaders = new EditorRow();
        this.rowStatus = new EditorRow();
        this.rowSrcMAC = new EditorRow();
        this.rowDestMAC = new EditorRow();
        this.rowLength = new EditorRow();
        this.rowCounter = new EditorRow();
        this.rowCycle = new EditorRow();
        this.rowTime = new EditorRow();
        ((ISupportInitialize)(this.dgramGrid)).BeginInit();
        ((ISupportInitialize)(this.dgramGridView)).BeginInit();
        ((ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
        this.pnlData.SuspendLayout();
        ((ISupportInitialize)(this.telegramGrid)).BeginInit();
        this.SuspendLayout();
        // 
        // dgramGrid
        // 
        resources.ApplyResources(this.dgramGrid, "dgramGrid");
        this.dgramGrid.MainView = this.dgramGridView;
        this.dgramGrid.Name = "dgramGrid";
        this.dgramGrid.RepositoryItems.AddRange(new RepositoryItem[] { this.repositoryItemTextEdit1 });
        this.dgramGrid.ViewCollection.AddRange(new BaseView[] { this.dgramGridView });
        // 
        // dgramGridView
        // 
        this.dgramGridView.Appearance.EvenRow.BackColor = ((Color)(resources.GetObject("dgramGridView.Appearance.EvenRow.BackColor")));
        this.dgramGridView.Appearance.EvenRow.Options.UseBackColor = true;
        this.dgramGridView.Appearance.FocusedRow.BackColor = ((Color)(resources.GetObject("dgramGridView.Appearance.FocusedRow.BackColor")));
        this.dgramGridView.Appearance.FocusedRow.ForeColor = ((Color)(resources.GetObject("dgramGridView.Appearance.FocusedRow.ForeColor")));
        this.dgramGridView.Appearance.FocusedRow.Options.UseBackColor = true;
        this.dgramGridView.Appearance.FocusedRow.Options.UseForeColor = true;
        this.dgramGridView.Appearance.OddRow.BackColor = ((Color)(resources.GetObject("dgramGridView.Appearance.OddRow.BackColor")));
        this.dgramGridView.Appearance.OddRow.Options.UseBackColor = true;
        this.dgramGridView.Appearance.Row.Options.UseTextOptions = true;
        this.dgramGridView.Appearance.Row.TextOptions.HAlignment = HorzAlignment.Center;
        this.dgramGridView.Appearance.Row.TextOptions.VAlignment = VertAlignment.Top;
        this.dgramGridView.Columns.AddRange(new GridColumn[] {
            this.colCmd,
            this.colLength,
            this.colIrq,
            this.colFlags,
            this.colWkcOutput,
            this.colWkcInput});
        this.dgramGridView.FocusRectStyle = DrawFocusRectStyle.None;
        this.dgramGridView.GridControl = this.dgramGrid;
        resources.ApplyResources(this.dgramGridView, "dgramGridView");
        this.dgramGridView.Name = "dgramGridView";
        this.dgramGridView.OptionsBehavior.Editable = false;
        this.dgramGridView.OptionsCustomization.AllowColumnMoving = false;
        this.dgramGridView.OptionsCustomization.AllowFilter = false;
        this.dgramGridView.OptionsCustomization.AllowGroup = false;
        this.dgramGridView.OptionsCustomization.AllowSort = false;
        this.dgramGridView.OptionsMenu.EnableColumnMenu = false;
        this.dgramGridView.OptionsMenu.EnableFooterMenu = false;
        this.dgramGridView.OptionsMenu.EnableGroupPanelMenu = false;
        this.dgramGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
        this.dgramGridView.OptionsSelection.EnableAppearanceFocusedRow = false;
        this.dgramGridView.OptionsSelection.EnableAppearanceHideSelection = false;
        this.dgramGridView.OptionsSelection.UseIndicatorForSelection = false;
        this.dgramGridView.OptionsView.RowAutoHeight = true;
        this.dgramGridView.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
        this.dgramGridView.OptionsView.ShowGroupPanel = false;
        this.dgramGridView.PreviewLineCount = 1;
        this.dgramGridView.CustomDrawRowIndicator += new RowIndicatorCustomDrawEventHandler(this.DgramGridView_CustomDrawRowIndicator);
        this.dgramGridView.RowCellStyle += new RowCellStyleEventHandler(this.OnDgramRowCellStyle);
        this.dgramGridView.MouseDown += new MouseEventHandler(this.OnDgramMouseDown);
        // 
        // colCmd
        // 
        resources.ApplyResources(this.colCmd, "colCmd");
        this.colCmd.FieldName = "Cmd";
        this.colCmd.Name = "colCmd";
        // 
        // colLength
        // 
        resources.ApplyResources(this.colLength, "colLength");
        this.colLength.FieldName = "Length";
        this.colLength.Name = "colLength";
        // 
        // colIrq
        // 
        resources.ApplyResources(this.colIrq, "colIrq");
        this.colIrq.FieldName = "Irq";
        this.colIrq.Name = "colIrq";
        // 
        // colFlags
        // 
        resources.ApplyResources(this.colFlags, "colFlags");
        this.colFlags.FieldName = "Flags";
        this.colFlags.Name = "colFlags";
        // 
        // colWkcOutput
        // 
        resources.ApplyResources(this.colWkcOutput, "colWkcOutput");
        this.colWkcOutput.FieldName = "WkcOutput";
        this.colWkcOutput.Name = "colWkcOutput";
        // 
        // colWkcInput
        // 
        resources.ApplyResources(this.colWkcInput, "colWkcInput");
        this.colWkcInput.FieldName = "WkcInput";
        this.colWkcInput.Name = "colWkcInput";
        // 
        // repositoryItemTextEdit1
        // 
        resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
        this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
        this.repositoryItemTextEdit1.ReadOnly = true;
        // 
        // gbOutput
        // 
        resources.ApplyResources(this.gbOutput, "gbOutput");
        this.gbOutput.Name = "gbOutput";
        this.gbOutput.TabStop = false;
        // 
        // gbInput
        // 
        resources.ApplyResources(this.gbInput, "gbInput");
        this.gbInput.Name = "gbInput";
        this.gbInput.TabStop = false;
        // 
        // pnlData
        // 
        resources.ApplyResources(this.pnlData, "pnlData");
        this.pnlData.Controls.Add(this.gbOutput);
        this.pnlData.Controls.Add(this.gbInput);
        this.pnlData.Name = "pnlData";
        // 
        // telegramGrid
        // 
        resources.ApplyResources(this.telegramGrid, "telGrid");
        this.telegramGrid.Cursor = Cursors.Default;
        this.telegramGrid.Name = "telGrid";
        this.telegramGrid.OptionsBehavior.Editable = false;
        this.telegramGrid.OptionsSelectionAndFocus.EnableAppearanceFocusedRow = false;
        this.telegramGrid.OptionsView.ShowFocusedFrame = false;
        this.telegramGrid.Rows.AddRange(new BaseRow[] {
            this.rowHeaders,
            this.rowStatus,
            this.rowSrcMAC,
            this.rowDestMAC,
            this.rowLength,
            this.rowCounter,
            this.rowCycle,
            this.rowTime});
        this.telegramGrid.RecordCellStyle += new GetCustomRowCellStyleEventHandler(this.TelegramGrid_RecordCellStyle);
        // 
        // rowHeaders
        // 
        resources.ApplyResources(this.rowHeaders, "colHeaders");
        this.rowHeaders.InternalFixed = FixedStyle.Top;
        this.rowHeaders.Name = "colHeaders";
        this.rowHeaders.Properties.FieldName = "TelegramType";
        // 
        // rowStatus
        // 
        this.rowStatus.Name = "rowStatus";
        this.rowStatus.Properties.Caption = resources.GetString("rowStatus.Properties.Caption");
        this.rowStatus.Properties.FieldName = "Status";
        // 
        // rowSrcMAC
        // 
        this.rowSrcMAC.Name = "rowSrcMAC";
        this.rowSrcMAC.Properties.Caption = resources.GetString("rowSrcMAC.Properties.Caption");
        this.rowSrcMAC.Properties.FieldName = "SrcMAC";
        // 
        // rowDestMAC
        // 
        this.rowDestMAC.Name = "rowDestMAC";
        this.rowDestMAC.Properties.Caption = resources.GetString("rowDestMAC.Properties.Caption");
        this.rowDestMAC.Properties.FieldName = "DestMAC";
        // 
        // rowLength
        // 
        this.rowLength.Name = "rowLength";
        this.rowLength.Properties.Caption = resources.GetString("rowLength.Properties.Caption");
        this.rowLength.Properties.FieldName = "Length";
        // 
        // rowCounter
        // 
        this.rowCounter.Name = "rowCounter";
        this.rowCounter.Properties.Caption = resources.GetString("rowCounter.Properties.Caption");
        this.rowCounter.Properties.FieldName = "Counter";
        // 
        // rowCycle
        // 
        this.rowCycle.Name = "rowCycle";
        this.rowCycle.Properties.Caption = resources.GetString("rowCycle.Properties.Caption");
        this.rowCycle.Properties.FieldName = "CycleTime";
        // 
        // rowTime
        // 
        this.rowTime.Name = "rowTime";
        this.rowTime.Properties.Caption = resources.GetString("rowTime.Properties.Caption");
        this.rowTime.Properties.FieldName = "Time";
        // 
        // EthercatTelegramControl
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(this.telegramGrid);
        this.Controls.Add(this.pnlData);
        this.Controls.Add(this.dgramGrid);
        this.Name = "EthercatTelegramControl";
        ((ISupportInitialize)(this.dgramGrid)).EndInit();
        ((ISupportInitialize)(this.dgramGridView)).EndInit();
        ((ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
        this.pnlData.ResumeLayout(false);
        ((ISupportInitialize)(this.telegramGrid)).EndInit();
        this.ResumeLayout(false);
    }

    //############################ record classes
    class DatagramRecord
    {
        private int startIndex;
        /// <summary>
        /// Telegram-relative byte offset of the payload; -1 when the output buffer is too short to
        /// hold the payload and its working counter.
        /// </summary>
        private int dataOffsetInTelegram;

        public DatagramRecord()
        {
            // Starts empty: Cmd is "", Length 0 and, with no buffer, the offset is -1.
            Update(null, null, null);
        }

        /// <summary>
        /// Returns true when the payload offset or length changed, which tells UpdateDataDisplay to
        /// redraw the highlights.
        /// </summary>
        public bool Update(CEtherCATDatagramInfo info, byte[] dataOutput, byte[] dataInput)
        {
            int prevOffset = dataOffsetInTelegram;
            int prevLength = this.Length;

            if (info == null)
            {
                Cmd = "";
                this.Length = 0;
                startIndex = 0;
                Address = 0;
            }
            else
            {
                Cmd = EthercatTelegramControl.FormatCommand(info.Cmd, info.Address);
                this.Length = info.ProcessDataLength;
                var index = info.StartIndex;
                startIndex = index;
                Address = info.Address;
            }

            // set data view offset
            int index2 = startIndex;
            // The payload starts 10 bytes after startIndex; those 10 bytes are the header
            // ShowRegion marks in orange.
            dataOffsetInTelegram = index2 + 10;
            
            // Requires payload plus a 2-byte working counter to fit; e.g. startIndex 14 and Length
            // 4 give offset 24, so the buffer needs at least 30 bytes.
            if (dataOutput == null || dataOffsetInTelegram + (this.Length + 2) > dataOutput.Length)
            {
                Irq = "";
                Flags = "";
                WkcOutput = 0;
                dataOffsetInTelegram = -1;
            }
            else
            {
                // Values are read with BitConverter in the machine's byte order: Irq from the two
                // bytes before the payload, the length word from offset-4, and the working counter
                // right after the payload.
                Irq = "0x" + System.BitConverter.ToUInt16(dataOutput, dataOffsetInTelegram - 2).ToString("X4");
                ushort len = System.BitConverter.ToUInt16(dataOutput, dataOffsetInTelegram - 4);
                Flags = EthercatTelegramControl.FormatFlags(len);
                WkcOutput = System.BitConverter.ToUInt16(dataOutput, dataOffsetInTelegram + this.Length);
            }

            if (dataInput == null || dataOffsetInTelegram + (this.Length + 2) > dataInput.Length)
            {
                WkcInput = 0;
            }
            else
            {
                // The input working counter is read at the same position in the input buffer.
                WkcInput = System.BitConverter.ToUInt16(dataInput, dataOffsetInTelegram + this.Length);
            }

            return prevOffset != dataOffsetInTelegram || prevLength != this.Length;
        }

        public void ShowRegion(TelegramDataViewerControl viewer)
        {
            viewer.ClearHighlight();
            // The offset check excludes the -1 case; e.g. offset 24 and Length 4 mark bytes 14-23
            // and 28-29 orange and 24-27 green.
            if(this.Length > 0 && DataOffsetInTelegram > 0)
            {
                viewer.AddHighlight(DataOffsetInTelegram - 10, 10, Color.Orange);
                viewer.AddHighlight(DataOffsetInTelegram, this.Length, Color.LightGreen);
                viewer.AddHighlight(DataOffsetInTelegram + this.Length, 2, Color.Orange);
            }
        }
        public string Cmd { get; set; }
        public int Length { get; set; }
        public string Irq { get; set; }
        public string Flags { get; set; }
        public ushort WkcOutput { get; set; }
        public ushort WkcInput { get; set; }
        public uint Address { get; set; }


        public int DataOffsetInTelegram { get { return dataOffsetInTelegram;  } }

        public EthercatAddressType GetAddressType()
        {
            // Derived from the first letter of Cmd: FPxx and FRMW are fixed, Lxx logical, and
            // everything else, including empty and numeric commands, physical.
            if (string.IsNullOrEmpty(Cmd)) return EthercatAddressType.Physical;
            char c = Cmd[0];
            if (c == 'F') return EthercatAddressType.Fixed;
            else if (c == 'L') return EthercatAddressType.Logical;
            return EthercatAddressType.Physical;
        }
    }
    

    class TelegramRecord
    {
        public TelegramRecord(EthercatDirection dir)
        {
            // Fixed label per direction, shown by the header row bound to TelegramType.
            TelegramType = (dir == EthercatDirection.Input ? "Input (to master)" : "Output (from master)");
            Update(null, null);
        }

        public void Update(CEtherCATTelegramDirInfo info, byte[] data)
        {
            // A missing info blanks everything; a non-zero error code shows the error text and
            // blanks the other values.
            if (info == null || info.ErrorCode != 0) 
            {
                Status = info != null ? GetErrorMessage(info.ErrorCode) : "";
                Length = "";
                Counter = "";
                CycleTime = "";
                Time = "";
            }
            else
            {
                Status = GetErrorMessage(info.ErrorCode);
                Length = info.Length.ToString();
                Counter = info.TelegramCounter.ToString();
                CycleTime = info.CyclePeriod.ToString("f3") + " ms";
                Time = info.DeltaTime.ToString("f3") + " ms";
            }
            
            if (data == null || data.Length == 0)
            {
                SrcMAC = "";
                DestMAC = "";
            }
            else
            {
                // An Ethernet frame starts with the destination address, so bytes 0-5 are the
                // destination and 6-11 the source.
                SrcMAC = FormatMacAddress(data, 6);
                DestMAC = FormatMacAddress(data, 0);
            }
        }

        public string Status { get; set; }
        public string TelegramType { get; set; }
        public string SrcMAC { get; set; }
        public string DestMAC { get; set; }
        public string Length { get; set; }
        public string Counter { get; set; }
        public string CycleTime { get; set; }
        public string Time { get; set; }

        private string FormatMacAddress(byte[] data, int offset)
        {
            if (data == null || offset >= data.Length) return "";
            return string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}", 
                data[offset], data[offset + 1], data[offset + 2], 
                data[offset + 3], data[offset + 4], data[offset + 5]);
        }

        private string GetErrorMessage(byte errorCode)
        {
            string msg;
            // The key is the prefix plus the decimal code, e.g. "ECATTelegramStatus0"; a missing
            // key falls back to "Error n".
            if (Localization.TryGetString("ECATTelegramStatus" + errorCode, out msg))
            {
                return msg;
            }

            return "Error " + errorCode;
        }
    }
}
