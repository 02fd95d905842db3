/*
 * A user control that edits a box node's UDP port list and shows per-connection UDP diagnostics in
 * a banded grid. SetDataObject binds a DTBoxNode and loads its port list into the text box, and
 * Deactivating writes the text back to the node. UpdateHWDiagData sends one diagnose request and
 * keeps the sequence number it gets back. UpdateHWDiagReply accepts only the reply carrying that
 * number and wraps each connection entry in a DTBoxDataConnInfo row. The custom draw handlers
 * colour and format cells by the DiagCols value the constructor stores in each column's Tag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Shared.Library;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.BandedGrid;
using qualelia.IoSettings;

namespace qualelia.Client.IoManager
{
    public partial class DTBoxUdpInterfaceControl : UserControl
    {
        #region Vars
        /// <summary>
        /// Node being edited; null until SetDataObject receives a DTBoxNode, and Deactivating and
        /// UpdateHWDiagData do nothing while it is null.
        /// </summary>
        DTBoxNode dtbx;

        /// <summary>
        /// Rows bound to the grid; the array is replaced only when a reply brings a different entry
        /// count, otherwise its row objects are updated in place.
        /// </summary>
        DTBox.DTBoxDataConnInfo[] diag = null;

        /// <summary>
        /// Sequence number returned by the last SetRequests call; UpdateHWDiagReply drops replies
        /// with any other number.
        /// </summary>
        int diagSeqNr = 0;
        /// <summary>
        /// Right-aligned format for row numbers, created on the first indicator draw and reused
        /// afterwards.
        /// </summary>
        StringFormat sFormat2 = null;
        #endregion

        #region Controls
        private IContainer components = null;
        private Button btResetCounters;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private TextBox tbPortList;
        private Label lbPortNr;
        private BandedGridView bandedGridView1;
        private BandedGridColumn colName;
        private BandedGridColumn colEndpoint;
        private BandedGridColumn colRcvOk;
        private BandedGridColumn colAct;
        private BandedGridColumn colAvg;
        private BandedGridColumn colMin;
        private BandedGridColumn colMax;
        private GridBand gridBand1;
        private BandedGridColumn colLocalPort;
        private GridBand gridBand2;
        #endregion

        public DTBoxUdpInterfaceControl()
        {
            InitializeComponent();

            // An empty array is bound first so the grid has a data source before any diagnose
            // reply arrives.
            diag = new DTBox.DTBoxDataConnInfo[0];
            gridControl1.DataSource = diag;

            //Remove new line characters, because during resizing auto new-line feed is removed (works better)
            foreach (BandedGridColumn col in bandedGridView1.Columns)
                col.Caption = col.Caption.Replace("\\r\\n", "\r\n");

            // View_CustomDrawCell casts each column's Tag to DiagCols, so every column drawn there
            // needs its value set here.
            colName.Tag = DiagCols.Name;
            colLocalPort.Tag = DiagCols.LocalPort;
            colEndpoint.Tag = DiagCols.Endpoint;
            colRcvOk.Tag = DiagCols.RcvOk;

            colAct.Tag = DiagCols.Act;
            colAvg.Tag = DiagCols.Avg;
            colMin.Tag = DiagCols.Min;
            colMax.Tag = DiagCols.Max;
        }

        //save parameters when deactivating
        public void Deactivating()
        {
            if (dtbx == null)
                return;

            // Text box edits reach the node only through this assignment, not on each keystroke.
            dtbx.PortList = tbPortList.Text;
        }

        public void SetDataObject(object dataObject, object parent)
        {
            // Any object that is not a DTBoxNode leaves dtbx null, which turns off saving and
            // diagnose requests.
            dtbx = dataObject as DTBoxNode;

            if (dtbx == null)
                return;

            tbPortList.Text = dtbx.PortList;
        }

        private void TextBoxTextChanged(object sender, EventArgs e)
        {
            var str = tbPortList.Text;
            // Only digits, spaces, commas and hyphens are kept, so "80,9a0" becomes "80,90".
            var sb = new StringBuilder(str.Length);

            foreach (char chr in str)
                if (Char.IsDigit(chr) || chr == ' ' || chr == ',' || chr == '-')
                    sb.Append(chr);
                    
            string res = sb.ToString();
            //fix characters for ports in IP addresses
            if (res != str)
            {
                // The caret moves one place left unless it was at str.Length - 1. Typing "x" at
                // the end of "80," gives str "80,x" with the caret at 4; 4 is not 3, so pos
                // becomes 3, the end of "80,". Setting Text raises this handler again, but nothing
                // is stripped on that pass, so it stops.
                int pos = tbPortList.SelectionStart;
                if (pos != str.Length - 1)
                    --pos;

                tbPortList.Text = res;
                tbPortList.SelectionStart = pos;
            }
        }
        
        public void UpdateHWDiagData(IDiagnoseProvider diagProvider)
        {
            if (dtbx == null || diagProvider == null)
                return;

            try
            {
                // One request of type DTBoxUdpConnDiag is sent. If the provider throws, the
                // exception is swallowed and diagSeqNr keeps its previous value.
                DiagnoseRequest[] diagRequests = new DiagnoseRequest[1];
                diagRequests[0] = new DiagnoseRequest();
                diagRequests[0].RequestType = DiagnoseRequestType.DTBoxUdpConnDiag;
                diagSeqNr = diagProvider.SetRequests(diagRequests, 250);
            }
            catch (Exception)
            {
            }

        }

        public void UpdateHWDiagReply(string data, int seqNr, object[] diag)
        {
            // Stale or foreign replies are ignored by comparing against the stored sequence
            // number.
            if(diagSeqNr != seqNr)
                return;

            // Only the first element is read. The parameter shadows the field, hence this.diag
            // below. Anything other than a List<DTBoxUdpConnDiag> is ignored.
            List<DTBoxUdpConnDiag> diags = diag[0] as List<DTBoxUdpConnDiag>;
            if(diags == null)
                return;


            // A count change, including the first reply against the initial empty array, rebuilds
            // the rows. Otherwise entries are matched to existing rows by index.
            if(diags.Count != this.diag.Length)
            {
                //reasign array

                this.diag = new DTBox.DTBoxDataConnInfo[diags.Count];
                for(int i = 0; i < this.diag.Length; i++)
                {
                    this.diag[i] = new DTBox.DTBoxDataConnInfo();
                    this.diag[i].UpdateInfo(diags[i]);
                }
                // The grid must be rebound because a new array replaced the one it was showing.
                gridControl1.DataSource = this.diag;
            }
            else
            {
                //just update
                for (int i = 0; i < diags.Count; i++)
                    this.diag[i].UpdateInfo(diags[i]);
            }

            //redraw
            bandedGridView1.Invalidate();
        }

        private void ButtonResetCountersClick(object sender, EventArgs e)
        {
            // The reset works only with a provider that implements IDiagnoseProvider3. Without one
            // the button does nothing, and errors from the command are swallowed.
            IDiagnoseProvider3 dp = ProjectManager.Instance.GetDiagProvider(false) as IDiagnoseProvider3;
            if (dp == null)
                return;

            try
            {
                dp.DoCommandEx(DiagCommandType.ResetStatistics, false);
            }
            catch (Exception)
            {
            }   
        }

        void View_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;
            // Only data rows (handle 0 and up) get a number, and the number shown is the row
            // handle itself, so the first row shows 0.
            if (e.RowHandle >= 0 && view != null) 
            {
                // Text and image are cleared so the default painter draws only the background.
                e.Info.DisplayText = null;
                e.Info.ImageIndex = -1;
                e.Painter.DrawObject(e.Info); // Draws a default indicator background. 

                if (sFormat2 == null)
                {
                    sFormat2 = new StringFormat();
                    sFormat2.Alignment = StringAlignment.Far;
                }

                // Pass e.Bounds to DrawString's layoutRectangle 
                // to draw the string along the entire indicator region. 
                Rectangle r = new Rectangle(e.Bounds.Left, e.Bounds.Top + 2,
                    e.Bounds.Width - 4, e.Bounds.Height);

                // The rectangle is 2 px lower and 4 px narrower than the indicator, keeping the
                // right-aligned number off the border. Handled stops the grid's own indicator
                // drawing.
                e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(), r, sFormat2);
                e.Handled = true;
            }
        
        }

        void View_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            var view = sender as GridView;
            if(view == null)
                return;

            DTBox.DTBoxDataConnInfo diag = view.GetRow(e.RowHandle) as DTBox.DTBoxDataConnInfo;
            if (diag == null)
                return;

            // Rows with no entry return "" from Endpoint, so they are coloured orange like
            // configured rows with an empty endpoint. Configured rows with an endpoint are pale
            // green.
            e.Appearance.BackColor = string.IsNullOrEmpty(diag.Endpoint) ? Color.Orange : (diag.Configured ? Color.PaleGreen : Color.Gainsboro);
            // Every cell is centred by default, and the Name case switches to left alignment.
            e.Appearance.TextOptions.HAlignment = HorzAlignment.Center;

            // Rows without an entry show "?" in every column.
            if (diag.Configured)
            {
                switch((DiagCols)e.Column.Tag)
                {
                    case DiagCols.Name:
                        e.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
                        e.DisplayText = diag.Name;
                        break;
                    case DiagCols.LocalPort:
                        e.DisplayText = diag.LocalPort.ToString();
                        break;
                    case DiagCols.Endpoint:
                        e.DisplayText = diag.Endpoint.ToString();
                        break;
                    case DiagCols.RcvOk:
                        e.DisplayText = diag.RcvOk.ToString();
                        break;
                    //update lines
                case DiagCols.Act:
                        // Update times are shown with an " ms" suffix, e.g. 12.5 becomes "12.5
                        // ms".
                        e.DisplayText = diag.ActUpdateTime.ToString() + " ms";
                        break;
                case DiagCols.Avg:
                        e.DisplayText = diag.AvgUpdateTime.ToString() + " ms";
                        break;
                case DiagCols.Min:
                        e.DisplayText = diag.MinUpdateTime.ToString() + " ms";
                        break;
                case DiagCols.Max:
                        e.DisplayText = diag.MaxUpdateTime.ToString() + " ms";
                        break;
                }
            }
            else
                e.DisplayText = "?";
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container before the base control.
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Captions here contain literal \r\n text, which the constructor turns into real line
        /// breaks. The first band holds the name, local port, endpoint and received count columns,
        /// and the second band holds the four update-time columns.
        /// </summary>
        private void InitializeComponent()
        {
            this.btResetCounters = new System.Windows.Forms.Button();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.bandedGridView1 = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
            this.gridBand1 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colName = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colLocalPort = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colEndpoint = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colRcvOk = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand2 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colAct = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colAvg = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colMin = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colMax = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tbPortList = new System.Windows.Forms.TextBox();
            this.lbPortNr = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bandedGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // btResetCounters
            // 
            this.btResetCounters.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btResetCounters.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btResetCounters.Location = new System.Drawing.Point(660, 29);
            this.btResetCounters.Name = "btResetCounters";
            this.btResetCounters.Size = new System.Drawing.Size(159, 23);
            this.btResetCounters.TabIndex = 1;
            this.btResetCounters.Text = "Reset counters";
            this.btResetCounters.Click += new System.EventHandler(this.ButtonResetCountersClick);
            // 
            // gridControl1
            // 
            this.gridControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridControl1.Location = new System.Drawing.Point(3, 58);
            this.gridControl1.MainView = this.bandedGridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
            this.gridControl1.Size = new System.Drawing.Size(816, 398);
            this.gridControl1.TabIndex = 2;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.bandedGridView1});
            // 
            // bandedGridView1
            // 
            this.bandedGridView1.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand1,
            this.gridBand2});
            this.bandedGridView1.ColumnPanelRowHeight = 40;
            this.bandedGridView1.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
            this.colName,
            this.colLocalPort,
            this.colEndpoint,
            this.colRcvOk,
            this.colAct,
            this.colAvg,
            this.colMin,
            this.colMax});
            this.bandedGridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.bandedGridView1.GridControl = this.gridControl1;
            this.bandedGridView1.IndicatorWidth = 28;
            this.bandedGridView1.Name = "bandedGridView1";
            this.bandedGridView1.OptionsBehavior.AutoSelectAllInEditor = false;
            this.bandedGridView1.OptionsBehavior.Editable = false;
            this.bandedGridView1.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.bandedGridView1.OptionsCustomization.AllowColumnMoving = false;
            this.bandedGridView1.OptionsCustomization.AllowFilter = false;
            this.bandedGridView1.OptionsCustomization.AllowGroup = false;
            this.bandedGridView1.OptionsCustomization.AllowSort = false;
            this.bandedGridView1.OptionsMenu.EnableColumnMenu = false;
            this.bandedGridView1.OptionsMenu.EnableFooterMenu = false;
            this.bandedGridView1.OptionsMenu.EnableGroupPanelMenu = false;
            this.bandedGridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.bandedGridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.bandedGridView1.OptionsSelection.EnableAppearanceHideSelection = false;
            this.bandedGridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.bandedGridView1.OptionsView.ShowGroupPanel = false;
            this.bandedGridView1.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.View_CustomDrawRowIndicator);
            this.bandedGridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.View_CustomDrawCell);
            // 
            // gridBand1
            // 
            this.gridBand1.Columns.Add(this.colName);
            this.gridBand1.Columns.Add(this.colLocalPort);
            this.gridBand1.Columns.Add(this.colEndpoint);
            this.gridBand1.Columns.Add(this.colRcvOk);
            this.gridBand1.Name = "gridBand1";
            this.gridBand1.OptionsBand.AllowMove = false;
            this.gridBand1.VisibleIndex = 0;
            this.gridBand1.Width = 486;
            // 
            // colName
            // 
            this.colName.Caption = "Name";
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            this.colName.Visible = true;
            this.colName.Width = 138;
            // 
            // colLocalPort
            // 
            this.colLocalPort.Caption = "Local\\r\\nPort";
            this.colLocalPort.FieldName = "LocalPort";
            this.colLocalPort.Name = "colLocalPort";
            this.colLocalPort.Visible = true;
            this.colLocalPort.Width = 107;
            // 
            // colEndpoint
            // 
            this.colEndpoint.Caption = "Remote\\r\\nEndpoint";
            this.colEndpoint.FieldName = "Endpoint";
            this.colEndpoint.Name = "colEndpoint";
            this.colEndpoint.Visible = true;
            this.colEndpoint.Width = 107;
            // 
            // colRcvOk
            // 
            this.colRcvOk.Caption = "Received\\r\\nMessages";
            this.colRcvOk.FieldName = "RcvOk";
            this.colRcvOk.Name = "colRcvOk";
            this.colRcvOk.Visible = true;
            this.colRcvOk.Width = 134;
            // 
            // gridBand2
            // 
            this.gridBand2.Caption = "Update time";
            this.gridBand2.Columns.Add(this.colAct);
            this.gridBand2.Columns.Add(this.colAvg);
            this.gridBand2.Columns.Add(this.colMin);
            this.gridBand2.Columns.Add(this.colMax);
            this.gridBand2.Name = "gridBand2";
            this.gridBand2.OptionsBand.AllowMove = false;
            this.gridBand2.VisibleIndex = 1;
            this.gridBand2.Width = 300;
            // 
            // colAct
            // 
            this.colAct.AppearanceCell.Options.UseTextOptions = true;
            this.colAct.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colAct.Caption = "Actual";
            this.colAct.FieldName = "ActUpdateTime";
            this.colAct.Name = "colAct";
            this.colAct.Visible = true;
            this.colAct.Width = 72;
            // 
            // colAvg
            // 
            this.colAvg.AppearanceCell.Options.UseTextOptions = true;
            this.colAvg.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colAvg.Caption = "Average";
            this.colAvg.FieldName = "AvgUpdateTime";
            this.colAvg.Name = "colAvg";
            this.colAvg.Visible = true;
            this.colAvg.Width = 72;
            // 
            // colMin
            // 
            this.colMin.AppearanceCell.Options.UseTextOptions = true;
            this.colMin.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colMin.Caption = "Min";
            this.colMin.FieldName = "MinUpdateTime";
            this.colMin.Name = "colMin";
            this.colMin.Visible = true;
            this.colMin.Width = 72;
            // 
            // colMax
            // 
            this.colMax.AppearanceCell.Options.UseTextOptions = true;
            this.colMax.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colMax.Caption = "Max";
            this.colMax.FieldName = "MaxUpdateTime";
            this.colMax.Name = "colMax";
            this.colMax.Visible = true;
            this.colMax.Width = 84;
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // tbPortList
            // 
            this.tbPortList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbPortList.Location = new System.Drawing.Point(93, 3);
            this.tbPortList.Name = "tbPortList";
            this.tbPortList.Size = new System.Drawing.Size(726, 20);
            this.tbPortList.TabIndex = 0;
            this.tbPortList.TextChanged += new System.EventHandler(this.TextBoxTextChanged);
            // 
            // lbPortNr
            // 
            this.lbPortNr.AutoSize = true;
            this.lbPortNr.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lbPortNr.Location = new System.Drawing.Point(3, 6);
            this.lbPortNr.Name = "lbPortNr";
            this.lbPortNr.Size = new System.Drawing.Size(69, 13);
            this.lbPortNr.TabIndex = 3;
            this.lbPortNr.Text = "UDP port list:";
            // 
            // DTBoxUdpInterfaceControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tbPortList);
            this.Controls.Add(this.lbPortNr);
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.btResetCounters);
            this.Name = "DTBoxUdpInterfaceControl";
            this.Size = new System.Drawing.Size(822, 459);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bandedGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }

    namespace DTBox
    {
        /// <summary>
        /// One grid row wrapping a single DTBoxUdpConnDiag. With no entry held, each property
        /// returns an empty string or zero.
        /// </summary>
        internal class DTBoxDataConnInfo
        {
            #region Vars
            IoConfiguration.DTBoxUdpConnDiag diag = null;
            #endregion

            public DTBoxDataConnInfo()
            {
            }

            /// <summary>
            /// Replaces the held entry, and passing null makes the row unconfigured.
            /// </summary>
            public void UpdateInfo(IoConfiguration.DTBoxUdpConnDiag diag)
            {
                this.diag = diag;
            }

            #region Properties
            public bool Configured
            {
                get
                {
                    return diag != null;
                }
            }

            public string Name
            {
                get
                {
                    if (Configured)
                        return diag.Name;
                    else
                        return "";
                }
            }

            public UInt16 LocalPort
            {
                get
                {
                    if (Configured)
                        return diag.LocalPort;
                    else
                        return 0;
                }
            }
            public string Endpoint
            {
                get
                {
                    // A null endpoint on a configured entry also yields "".
                    if (Configured)
                        return (diag.Endpoint != null) ? diag.Endpoint.ToString() : "";
                    else
                        return "";
                }
            }

            /// <summary>
            /// Exposes the entry's ReadOk count.
            /// </summary>
            public int RcvOk
            {
                get
                {
                    if (Configured)
                        return diag.ReadOk;
                    else
                        return 0;
                }
            }

            public float ActUpdateTime
            {
                get
                {
                    if (Configured)
                        return diag.ActUpdate;
                    else
                        return 0.0f;
                }
            }
            public float AvgUpdateTime
            {
                get
                {
                    if (Configured)
                        return diag.AvgUpdate;
                    else
                        return 0.0f;
                }
            }
            public float MinUpdateTime
            {
                get
                {
                    // A MinUpdate equal to float.MaxValue is reported as 0, the same as an
                    // unconfigured row.
                    if (Configured && diag.MinUpdate < float.MaxValue)
                        return diag.MinUpdate;
                    else
                        return 0.0f;
                }
            }

            public float MaxUpdateTime
            {
                get
                {
                    if (Configured)
                        return diag.MaxUpdate;
                    else
                        return 0.0f;
                }
            }
            #endregion
        }
    }
}
