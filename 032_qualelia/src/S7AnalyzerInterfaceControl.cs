/// <summary>
/// Configuration User control for S7 IO-Analyzer interface
/// </summary>

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using qualelia;
using qualelia.Data;
using qualelia.Controls;
using qualelia.IoConfiguration;
using qualelia.Client.IoManager.S7Analyzer;
using DevExpress.Utils;

partial class S7AnalyzerInterfaceControl : UserControl, IConfigUserControl, IDiagnoseDisplay
{
    #region variables
    /// <summary>
    /// Assigned in SetConfig. SaveConfig, the Adb button and the outputs checkbox all dereference
    /// it, so SetConfig must be called with an S7AnalyzerInterfaceConfig before any of them run.
    /// </summary>
    private S7AnalyzerInterfaceConfig m_config;
    /// <summary>
    /// Tag returned by the provider for the request set up in SendDiagnoseRequests.
    /// UpdateDisplayValues drops any data whose tag differs, so replies to older requests are
    /// ignored.
    /// </summary>
    private int m_previousDiagReq;
    /// <summary>
    /// Fixed table of 240 rows, indexed by the device number from the diagnosis data. It is the
    /// grid's data source and is updated in place, never replaced.
    /// </summary>
    private S7ConnectionInfo[] m_connectionInfos;
    /// <summary>
    /// Pixel padding kept between the indicator text and the right edge of the indicator cell.
    /// </summary>
    private const int indicatorMargin = 2;
    private BandedGridViewColumnPositionController _columnController;
    #endregion

    #region constructors
    public S7AnalyzerInterfaceControl()
    {
        // Must run first: the grid, view and columns used below are created here.
        InitializeComponent();
        m_redString = Localizer.Localize("S7RedundantStandby");
        // Every slot gets an object before binding, so the grid always shows 240 rows and the
        // drawing handlers never meet a null row.
        m_connectionInfos = new S7ConnectionInfo[240];
        for (int i = 0; i <  m_connectionInfos.Length; i++)
            m_connectionInfos[i] = new S7ConnectionInfo();
        gridControl1.DataSource = m_connectionInfos;
        foreach (DevExpress.XtraGrid.Columns.GridColumn col in gridView1.Columns)
        {
            // Captions from resources hold the escaped text "\r\n", which is turned into a real
            // line break so a header can wrap.
            col.Caption = col.Caption.Replace("\\r\\n", "\r\n");
        }
        // OnCustomDrawCell casts each column's Tag to ColType, so every column in the view needs a
        // tag. colAvg uses AvgUpdateTime, which that handler draws as the average cycle time.
        colName.Tag = ColType.Name;
        colError.Tag = ColType.Errors;
        colRead.Tag = ColType.Read;
        colWrite.Tag = ColType.Write;
        colWriteLost.Tag = ColType.WriteLost;
        colUpdateTime.Tag = ColType.UpdateTime;
        colActUpdate.Tag = ColType.ActUpdateTime;
        colAct.Tag = ColType.ActCycleTime;
        colAvg.Tag = ColType.AvgUpdateTime;
        colMin.Tag = ColType.MinCycleTime;
        colMax.Tag = ColType.MaxCycleTime;

        //obsolete columns
        colUpdateTime.Visible = false;
        colWriteLost.Visible = false;
        colWrite.Visible = false;
        colRead.Visible = false;

        // Widens the row indicator so the longest row label fits.
        AdjustIndicatorWidth();
        _columnController = new BandedGridViewColumnPositionController(gridView1, "S7Xplorer", 1);
    }
    #endregion

    #region IConfigUserControl Members
    /// <summary>
    /// Only the three option checkboxes are copied here; EnableOutputs is written as soon as its
    /// checkbox changes.
    /// </summary>
    public void SaveConfig()
    {
        m_config.m_allowClear = ckClear.Checked;
        m_config.m_allowInAccessible = ckAllowInaccessible.Checked;
        m_config.m_allowInAccessibleOperands = ckAllowInaccessibleOperands.Checked;
    }

    public void SetConfig(object o, object m)
    {
        // Assigned before the checkboxes are set, because setting ckEnableOutputs raises its
        // CheckedChanged handler, which reads m_config. The stored value already equals the new
        // Checked state, so no warning appears.
        m_config = o as S7AnalyzerInterfaceConfig;
        ckClear.Checked = m_config.m_allowClear;
        ckAllowInaccessible.Checked = m_config.m_allowInAccessible;
        ckAllowInaccessibleOperands.Checked = m_config.m_allowInAccessibleOperands;
        ckEnableOutputs.Checked = m_config.EnableOutputs;
    }
    #endregion

    #region IDiagnoseDisplay Members
    public void SendDiagnoseRequests(qualelia.IDiagnoseProvider p)
    {
        if (m_config == null || p == null)
            return;
        try
        {
            // One request of type DiagIoManagerS7Xplorer, refreshed every 250 ms. If SetRequests
            // throws, the exception is discarded and the previous tag stays in place.
            DiagnoseRequest[] requests = new DiagnoseRequest[1];
            requests[0] = new DiagnoseRequest();
            requests[0].RequestType = DiagnoseRequestType.DiagIoManagerS7Xplorer;
            m_previousDiagReq = p.SetRequests(requests, 250);// refresh each 250ms
        }
        catch(Exception) { }
    }

    /// <summary>
    /// Device numbers outside 0..239 are skipped. Any row not named in the reply is cleared with
    /// UpdateInfo(null). For example, a reply for devices 3 and 5 updates those two rows and clears
    /// the other 238. If a device number repeats, the later entry wins.
    /// </summary>
    public void UpdateDisplayValues(string host, int requestTag, object[] data)
    {
        if (m_previousDiagReq != requestTag)
            return;
        var infos = data[0] as List<CS7AnalyzerDiag>;
        if (infos == null)
            return;

        bool rebuildColumns = false;
        bool[] infosFilled = new bool[m_connectionInfos.Length];
        for (int i = 0; i < infos.Count; i++)
        {
            int modRack = infos[i].DeviceNr;
            if (modRack >= 0 && modRack < m_connectionInfos.Length)
            {
                bool redundant = m_connectionInfos[modRack].IsRedundant;
                m_connectionInfos[modRack].UpdateInfo(infos[i]);
                // A row that becomes or stops being redundant changes the indicator labels, so the
                // width is measured again.
                if (m_connectionInfos[modRack].IsRedundant != redundant)
                    rebuildColumns = true;
                infosFilled[modRack] = true;
            }
        }
        for (int i = 0; i < infosFilled.Length; i++)
            if (!infosFilled[i])
                m_connectionInfos[i].UpdateInfo(null);
        if (rebuildColumns)
            AdjustIndicatorWidth();
        // The grid isn't told that the array changed in place, so a repaint is forced.
        gridView1.Invalidate();
    }
    #endregion

    #region event handlers
    // click event from the log button
    private void OnOpenLogClick(object sender, EventArgs e)
    {
        AnalyzerManager.Instance.OpenServerFile("%serverpath%Log", "s7log.txt");
    }

    #endregion

    /// <summary>
    /// The widest label is taken as "239", unless a redundant row exists. In that case the highest
    /// redundant index i gives "(i-1)+i", for example "238+239". The width is only ever increased,
    /// never shrunk.
    /// </summary>
    private void AdjustIndicatorWidth()
    {
        string maxModRack = (m_connectionInfos.Length - 1).ToString();
        for (int i = m_connectionInfos.Length - 1; i >= 0; i--)
        {
            if (m_connectionInfos[i].IsRedundant)
            {
                maxModRack = (i - 1) + "+" + i;
                break;
            }
        }
        using (Graphics g = gridControl1.CreateGraphics())
        {
            var appearance = gridView1.Appearance.Row;
            SizeF size = g.MeasureString(maxModRack, appearance.Font);
            int newWidth = (int)Math.Ceiling(size.Width);
            if (newWidth > gridView1.IndicatorWidth)
                gridView1.IndicatorWidth = newWidth;
        }
    }

    private StringFormat indicatorFormat;
    /// <summary>
    /// Row handles are used directly as array indexes. This holds because sorting, grouping and
    /// filtering are turned off in the view. Negative handles, such as header cells, keep the
    /// default drawing.
    /// </summary>
    private void OnCustomDrawRowIndicator(object a, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
    {
        var view = a as DevExpress.XtraGrid.Views.Grid.GridView;
        if (e.RowHandle < 0 || view == null)
            return;
        var info = view.GetRow(e.RowHandle) as S7ConnectionInfo;
        if (info == null)
            return;
        if (indicatorFormat == null)
        {
            indicatorFormat = new StringFormat();
            indicatorFormat.Alignment = StringAlignment.Far;
            indicatorFormat.LineAlignment = StringAlignment.Center;
        }
        if (info.IsRedundant)
        {
            // If the next row has the same module number, this is the upper row of a pair and the
            // box extends downward; otherwise it extends upward over the previous row.
            bool redundUpper = (e.RowHandle + 1) < m_connectionInfos.Length
                    && m_connectionInfos[e.RowHandle + 1].ModuleNr == info.ModuleNr;
            Rectangle box;
            if (redundUpper)
                box = new Rectangle(e.Bounds.Left, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height*2);
            else
                box = new Rectangle(e.Bounds.Left, e.Bounds.Top - e.Bounds.Height, e.Bounds.Width, e.Bounds.Height*2);


            Rectangle origrect = e.Info.Bounds;
            // The background is painted over the double-height box, then drawing is clipped to
            // this row. Each row of the pair paints its own half, and the shared label looks
            // centred across both.
            e.Info.Bounds = box;
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);
            e.Info.Bounds = origrect;
            e.Graphics.SetClip(e.Bounds);
            box.Width -= indicatorMargin*2;
            // For a pair in rows 4 and 5, both rows use basenr 4 and draw "4+5".
            int basenr = redundUpper ? e.RowHandle : e.RowHandle - 1;
            string indicatorText = basenr.ToString() + "+" + (basenr + 1).ToString();
            e.Appearance.DrawString(e.Cache, indicatorText, box, indicatorFormat);
            // When the upper partner is scrolled out of view, drawing upward can spill into the
            // header, so the header is repainted.
            if (!redundUpper && view.IsRowVisible(e.RowHandle-1) != DevExpress.XtraGrid.RowVisibleState.Visible)
                view.InvalidateColumnHeader(null);  // avoid distorted header
        }
        else
        {
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);
            Rectangle textbox = new Rectangle(e.Bounds.Left, e.Bounds.Top + indicatorMargin, e.Bounds.Width - indicatorMargin*2, e.Bounds.Height);
            e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(), textbox, indicatorFormat);
        }
        // Stops the grid from drawing its own indicator over this one.
        e.Handled = true;
    }

    private void OnCustomDrawCell(object a, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
    {
        var view = a as DevExpress.XtraGrid.Views.Grid.GridView;
        if (view == null)
            return;
        var info = view.GetRow(e.RowHandle) as S7ConnectionInfo;
        if (info == null)
            return;

        // Unconfigured rows are grey, disconnected rows red, overloaded rows orange and all other
        // connected rows pale green.
        e.Appearance.BackColor = info.Configured
                                    ? (info.Connected
                                        ? (info.IsOverload
                                            ? Color.Orange
                                            : Color.PaleGreen)
                                        : Color.Red)
                                    : Color.Gainsboro;
        e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        if (!info.Configured)
        {
            // An unconfigured row shows "?" in every column.
            e.DisplayText = "?";
            return;
        }
        switch ((ColType)e.Column.Tag)
        {
            case ColType.Name:
                e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                e.DisplayText = info.Name;
                break;
            case ColType.Errors:
                e.DisplayText = info.Errors.ToString();
                break;
            case ColType.Read:
                // A redundant row that isn't active leaves its statistics blank. Its ActUpdateTime
                // column shows the localized standby text instead.
                e.DisplayText = (info.IsRedundant && !info.IsActive) ? "" : info.Reads.ToString();
                break;
            case ColType.Write:
                e.DisplayText = (info.IsRedundant && !info.IsActive) ? "" : info.Writes.ToString();
                break;
            case ColType.WriteLost:
                e.DisplayText = (info.IsRedundant && !info.IsActive) ? "" : info.WritesLost.ToString();
                break;
            case ColType.UpdateTime:
                e.DisplayText = info.UpdateTime.ToString() + " ms";
                break;
            case ColType.ActUpdateTime:
                e.DisplayText = (info.IsRedundant && !info.IsActive) ? m_redString : info.ActUpdateTime.ToString() + " ms";
                break;
            case ColType.ActCycleTime:
                e.DisplayText = (info.IsRedundant && !info.IsActive) ? "" : info.ActCycleTime.ToString() + " ms";
                break;
            case ColType.AvgUpdateTime:
                e.DisplayText = (info.IsRedundant && !info.IsActive) ? "" : info.AvgCycleTime.ToString() + " ms";
                break;
            case ColType.MinCycleTime:
                e.DisplayText = (info.IsRedundant && !info.IsActive) ? "" : info.MinCycleTime.ToString() + " ms";
                break;
            case ColType.MaxCycleTime:
                e.DisplayText = (info.IsRedundant && !info.IsActive) ? "" : info.MaxCycleTime.ToString() + " ms";
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Tooltip cached for the row in _m_tooltipRow. It is rebuilt only when the cursor moves to
    /// another row.
    /// </summary>
    private DevExpress.Utils.ToolTipControlInfo m_lastTooltipInfo = null;
    private string m_redString;
    private int _m_tooltipRow = -1;

    private void toolTipController1_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
    {
        if (e.SelectedControl != gridControl1)
            return;
        var view = gridControl1.GetViewAt(e.ControlMousePosition) as DevExpress.XtraGrid.Views.Grid.GridView;
        if (view == null)
            return;
        var hitInfo = view.CalcHitInfo(e.ControlMousePosition);

        if (hitInfo.InRow)
        {
            if (_m_tooltipRow != hitInfo.RowHandle)
            {
                _m_tooltipRow = hitInfo.RowHandle;
                S7ConnectionInfo info = view.GetRow(_m_tooltipRow) as S7ConnectionInfo;
                if (info != null && info.IsOverload)
                {
                    // The object id joins the hit type and the row handle, so the controller
                    // treats each row as a separate tooltip target.
                    m_lastTooltipInfo = new ToolTipControlInfo(
                        hitInfo.HitTest.ToString() + hitInfo.RowHandle.ToString(),
                        Localizer.Localize("S7AnalyzerOverloadDetected", info.UpdateTime)
                        );
                }
                else
                    m_lastTooltipInfo = null;    // no new info
            }
            if (m_lastTooltipInfo != null)          // second test is inside first test because text has to be reset 
                e.Info = m_lastTooltipInfo;             // when cursor is no longer over the same cell
        }

    }

    //click on reset counters button
    private void btResetCounters_Click(object sender, EventArgs e)
    {
        // If no provider is available, or it doesn't implement IDiagnoseProvider2, the click does
        // nothing. Errors from the command are discarded.
        IDiagnoseProvider2 provider = AnalyzerManager.Instance.GetDiagnoseProvider(false) as IDiagnoseProvider2;
        if (provider == null)
            return;

        try
        {
            provider.DoCommand(DiagCommandType.IoManagerS7ResetStatistics, null);
        }
        catch (Exception) { }
    }

    private void btManageAdb_Click(object sender, EventArgs e)
    {
        // The enabled flag comes from the base configuration class, so m_config must already be
        // set.
        AnalyzerManager.Instance.ShowAdbManager(((InterfaceConfigBase)m_config).m_enabled);
    }

    private void OnCheckBoxEnableOutputsCheckedChanged(object sender, EventArgs e)
    {
        // Only turning outputs on, while the configuration still has them off, asks for
        // confirmation. Turning them off never prompts.
        if (ckEnableOutputs.Checked && !m_config.EnableOutputs)
        {
            var res = MessageBox.Show(this, Localizer.Localize("S7XplorerOutputsWarning"), ckEnableOutputs.Text,
                MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
            if (res == DialogResult.No)
                ckEnableOutputs.Checked = false;
        }
        m_config.EnableOutputs = ckEnableOutputs.Checked;
    }
}
