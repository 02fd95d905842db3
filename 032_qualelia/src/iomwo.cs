/*
 * Shows diagnostics for one CNode: name, IP address, port, receive and send counters, and a grid
 * of connected VEs with their counts. ioma selects a CNode number and queries at once when the
 * provider supports IDiagnoseProvider3. In batched polling, ioqe appends this control's request
 * and records its position, and ioqf reads the result at that position. A left click on a VE name
 * in the grid passes that name to the navigator.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;

internal class iomwo : UserControl, IMmcDiagVeControl
{
    public iomwo(iomwr navigator)
    {
        this.InitializeComponent();
        m_navigator = navigator;
    }

    public void ioma(int cnodeNr, qualelia.IDiagnoseProvider provider)
    {
        // Re-selecting the same CNode skips the query.
        if (cnodeNr == this.iomb)
        {
            return;
        }
        this.iomb = cnodeNr;
        qualelia.IDiagnoseProvider3 provider3 = provider as qualelia.IDiagnoseProvider3;
        if (provider3 != null)
        {
            qualelia.CMmcCNodeInfo info = provider3.DoCommandEx((qualelia.DiagCommandType)5, (object)this.ioma()) as qualelia.CMmcCNodeInfo;
            this.UpdateView(info);
            return;
        }
        this.UpdateView((qualelia.CMmcCNodeInfo)null);
    }

    protected qualelia.DiagnoseRequest ioma()
    {
        // Request type 43 with the selected CNode number as Id; the direct query and the batch use
        // the same request.
        return new qualelia.DiagnoseRequest()
        {
            RequestType = (qualelia.DiagnoseRequestType)43,
            Id = this.iomb
        };
    }

    public void ioqe(List<qualelia.DiagnoseRequest> requests)
    {
        // Before the add, the list count is exactly the index this request will have, so ioqf
        // reads the matching entry of an equally ordered result array.
        this.m_requestIndex = requests.Count;
        requests.Add(this.ioma());
    }

    public void ioqf(object[] results)
    {
        // A result array too short to contain this control's entry leaves the view unchanged.
        if (this.m_requestIndex < results.Length)
        {
            this.UpdateView(results[this.m_requestIndex] as qualelia.CMmcCNodeInfo);
        }
    }

    private void UpdateView(qualelia.CMmcCNodeInfo info)
    {
        if (info == null)
        {
            // iomb starts at -1, so before any selection the name stays blank; otherwise it shows
            // in hex, e.g. 26 gives "CNODE1A".
            if (this.iomb < 0)
            {
                qualelia.Utility.TBHelper.Update(this.tbName, "");
            }
            else
            {
                qualelia.Utility.TBHelper.Update(this.tbName, "CNODE" + this.iomb.ToString("X"));
            }
            qualelia.Utility.TBHelper.Update(this.tbIpAddress, "");
            qualelia.Utility.TBHelper.Update(this.tbPortNr, "");
            qualelia.Utility.TBHelper.Update(this.tbRecvCount, "");
            qualelia.Utility.TBHelper.Update(this.tbCrc, "");
            qualelia.Utility.TBHelper.Update(this.tbSendRetries, "");
            qualelia.Utility.TBHelper.Update(this.tbSendErrors, "");
            qualelia.Utility.TBHelper.Update(this.tbSendCount, "");
            this.veGrid.Rows.Clear();
            return;
        }
        qualelia.Utility.TBHelper.Update(this.tbName, "CNODE" + info.CNodeNr.ToString("X"));
        // A "host:port" value is split at the colon; without one, the whole string goes to the IP
        // box and the port box is emptied.
        string[] addressParts = info.IpAddress.Split(new char[] { ':' });
        qualelia.Utility.TBHelper.Update(this.tbIpAddress, addressParts[0]);
        qualelia.Utility.TBHelper.Update(this.tbPortNr, addressParts.Length > 1 ? addressParts[1] : "");
        qualelia.Utility.TBHelper.Update(this.tbRecvCount, info.RecvCount);
        qualelia.Utility.TBHelper.Update(this.tbCrc, info.CrcErrors);
        qualelia.Utility.TBHelper.Update(this.tbSendRetries, info.SendRetries);
        qualelia.Utility.TBHelper.Update(this.tbSendErrors, info.SendErrors);
        qualelia.Utility.TBHelper.Update(this.tbSendCount, info.SendCount);
        // The row count is set first, so the grid has exactly one row per connected VE before the
        // cells are written.
        this.veGrid.RowCount = info.ConnectedVes.Length;
        for (int row = 0; row < info.ConnectedVes.Length; row++)
        {
            qualelia.CMmcCNodeInfo.CMmcConnectedVe ve = info.ConnectedVes[row];
            this.veGrid[0, row].Value = ve.Name;
            this.veGrid[1, row].Value = ve.RecvCount;
            this.veGrid[2, row].Value = ve.SendCount;
        }
    }

    private void veGrid_MouseMove(object sender, MouseEventArgs e)
    {
        DataGridView.HitTestInfo hit = this.veGrid.HitTest(e.X, e.Y);
        // The hand cursor appears only over data cells of the name column, the only cells that
        // react to clicks.
        if (hit.Type == DataGridViewHitTestType.Cell && hit.RowIndex >= 0 && hit.ColumnIndex == 0)
        {
            this.veGrid.Cursor = Cursors.Hand;
            return;
        }
        this.veGrid.Cursor = Cursors.Default;
    }

    private void veGrid_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
    {
        if (e.Button == MouseButtons.Left && e.ColumnIndex == 0 && e.RowIndex >= 0)
        {
            // Cell values that are not strings are ignored.
            string veName = this.veGrid[0, e.RowIndex].Value as string;
            if (veName != null)
            {
                m_navigator.ioma(veName, true);
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(iomwo));
        this.tbName = new TextBox();
        this.label6 = new Label();
        this.tbCrc = new TextBox();
        this.tbSendRetries = new TextBox();
        this.tbIpAddress = new TextBox();
        this.label22 = new Label();
        this.label23 = new Label();
        this.label24 = new Label();
        this.tbPortNr = new TextBox();
        this.label1 = new Label();
        this.tbRecvCount = new TextBox();
        this.label2 = new Label();
        this.tbSendErrors = new TextBox();
        this.label3 = new Label();
        this.tbSendCount = new TextBox();
        this.label4 = new Label();
        this.veGrid = new DataGridView();
        this.colName = new DataGridViewTextBoxColumn();
        this.colRecv = new DataGridViewTextBoxColumn();
        this.colSend = new DataGridViewTextBoxColumn();
        this.label5 = new Label();
        ((ISupportInitialize)this.veGrid).BeginInit();
        this.SuspendLayout();
        resources.ApplyResources(this.tbName, "tbName");
        this.tbName.Name = "tbName";
        this.tbName.ReadOnly = true;
        resources.ApplyResources(this.label6, "label6");
        this.label6.Name = "label6";
        resources.ApplyResources(this.tbCrc, "tbCrc");
        this.tbCrc.Name = "tbCrc";
        this.tbCrc.ReadOnly = true;
        resources.ApplyResources(this.tbSendRetries, "tbSendRetries");
        this.tbSendRetries.Name = "tbSendRetries";
        this.tbSendRetries.ReadOnly = true;
        resources.ApplyResources(this.tbIpAddress, "tbIpAddress");
        this.tbIpAddress.Name = "tbIpAddress";
        this.tbIpAddress.ReadOnly = true;
        resources.ApplyResources(this.label22, "label22");
        this.label22.Name = "label22";
        resources.ApplyResources(this.label23, "label23");
        this.label23.Name = "label23";
        resources.ApplyResources(this.label24, "label24");
        this.label24.Name = "label24";
        resources.ApplyResources(this.tbPortNr, "tbPortNr");
        this.tbPortNr.Name = "tbPortNr";
        this.tbPortNr.ReadOnly = true;
        resources.ApplyResources(this.label1, "label1");
        this.label1.Name = "label1";
        resources.ApplyResources(this.tbRecvCount, "tbRecvCount");
        this.tbRecvCount.Name = "tbRecvCount";
        this.tbRecvCount.ReadOnly = true;
        resources.ApplyResources(this.label2, "label2");
        this.label2.Name = "label2";
        resources.ApplyResources(this.tbSendErrors, "tbSendErrors");
        this.tbSendErrors.Name = "tbSendErrors";
        this.tbSendErrors.ReadOnly = true;
        resources.ApplyResources(this.label3, "label3");
        this.label3.Name = "label3";
        resources.ApplyResources(this.tbSendCount, "tbSendCount");
        this.tbSendCount.Name = "tbSendCount";
        this.tbSendCount.ReadOnly = true;
        resources.ApplyResources(this.label4, "label4");
        this.label4.Name = "label4";
        this.veGrid.AllowUserToAddRows = false;
        this.veGrid.AllowUserToDeleteRows = false;
        this.veGrid.AllowUserToResizeRows = false;
        resources.ApplyResources(this.veGrid, "veGrid");
        this.veGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.veGrid.Columns.AddRange(new DataGridViewColumn[] {
            this.colName,
            this.colRecv,
            this.colSend});
        this.veGrid.MultiSelect = false;
        this.veGrid.Name = "veGrid";
        this.veGrid.ReadOnly = true;
        this.veGrid.RowHeadersVisible = false;
        this.veGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        this.veGrid.CellMouseUp += new DataGridViewCellMouseEventHandler(this.veGrid_CellMouseUp);
        this.veGrid.MouseMove += new MouseEventHandler(this.veGrid_MouseMove);
        this.colName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        resources.ApplyResources(this.colName, "colName");
        this.colName.Name = "colName";
        this.colName.ReadOnly = true;
        this.colRecv.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        resources.ApplyResources(this.colRecv, "colRecv");
        this.colRecv.Name = "colRecv";
        this.colRecv.ReadOnly = true;
        this.colSend.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        resources.ApplyResources(this.colSend, "colSend");
        this.colSend.Name = "colSend";
        this.colSend.ReadOnly = true;
        resources.ApplyResources(this.label5, "label5");
        this.label5.Name = "label5";
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(this.label5);
        this.Controls.Add(this.veGrid);
        this.Controls.Add(this.tbSendCount);
        this.Controls.Add(this.label4);
        this.Controls.Add(this.tbSendErrors);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.tbRecvCount);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.tbPortNr);
        this.Controls.Add(this.label1);
        this.Controls.Add(this.tbName);
        this.Controls.Add(this.label6);
        this.Controls.Add(this.tbCrc);
        this.Controls.Add(this.tbSendRetries);
        this.Controls.Add(this.tbIpAddress);
        this.Controls.Add(this.label22);
        this.Controls.Add(this.label23);
        this.Controls.Add(this.label24);
        this.Name = "MmcCNodeControl";
        ((ISupportInitialize)this.veGrid).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private iomwr m_navigator;
    /// <summary>
    /// Selected CNode number; -1 means none selected yet.
    /// </summary>
    protected int iomb = -1;
    /// <summary>
    /// Position of this control's request in the batch last built by ioqe.
    /// </summary>
    private int m_requestIndex;
    private IContainer components;
    private TextBox tbName;
    private Label label6;
    private TextBox tbCrc;
    private TextBox tbSendRetries;
    private TextBox tbIpAddress;
    private Label label22;
    private Label label23;
    private Label label24;
    private TextBox tbPortNr;
    private Label label1;
    private TextBox tbRecvCount;
    private Label label2;
    private TextBox tbSendErrors;
    private Label label3;
    private TextBox tbSendCount;
    private Label label4;
    private DataGridView veGrid;
    private DataGridViewTextBoxColumn colName;
    private DataGridViewTextBoxColumn colRecv;
    private DataGridViewTextBoxColumn colSend;
    private Label label5;
}
