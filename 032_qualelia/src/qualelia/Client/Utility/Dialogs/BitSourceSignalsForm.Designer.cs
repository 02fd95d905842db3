using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using qualelia.Client.Utility.Controls.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace qualelia.Client.Utility.Dialogs
{
    class BitSourceSignalsForm : Form
    {
        private BitSourceSignal[] signals;
        private SignalId[] ids;
        private DevExpress.XtraGrid.GridControl grid;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private DevExpress.XtraGrid.Columns.GridColumn colBitNr;
        private DevExpress.XtraGrid.Columns.GridColumn colSignal;
        private Button btOk;
        private Button btCancel;

        private IContainer components = null;

        private BitSourceSignalTreeEdit editor;

        private Label lbInfo;
        private PictureBox pictureBox1;

        /// <summary>
        /// Initializes a new instance of the <see cref="BitSourceSignalsForm"/> class.
        /// </summary>
        public BitSourceSignalsForm()
        {
            InitializeComponent();

            editor = new BitSourceSignalTreeEdit(gridView);
            grid.RepositoryItems.Add(editor.SignalTreeEdit);
            colSignal.ColumnEdit = editor.SignalTreeEdit;
        }

        /// <summary>
        /// Gets / sets the number of signals
        /// </summary>
        public int NumberOfSignals
        {
            get
            {
                return ids.Length;
            }
            set
            {
                if (ids != null && ids.Length == value)
                    return; // no changes
                ids = new SignalId[value];
                signals = new BitSourceSignal[value];
                for (int i = 0; i < value; i++)
                {
                    ids[i] = SignalId.Unassigned;
                    signals[i] = new BitSourceSignal(ids, i);
                }
                grid.DataSource = signals;
            }
        }

        public void ResetDataSource()
        {
            editor.RecreateTree = true;
        }

        /// <summary>
        /// Returns a CanRead link converted from the content of this control.
        /// </summary>
        public String CanReadLink
        {
            get
            {
                return CanReadLinkGenerator.Create(ids);
            }
            set
            {
                CanReadLinkGenerator.Parse(value, ids);
                grid.RefreshDataSource();
            }
        }

        private void onOkClick(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void onCancelClick(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void gridView_MouseUp(object sender, MouseEventArgs e)
        {
            GridView view = sender as GridView;
            if (view == null)
                return;

            if (e.Button != MouseButtons.Left)
                return;

            GridHitInfo hitInfo = view.CalcHitInfo(new Point(e.X, e.Y));
            if (hitInfo.InColumn && hitInfo.Column == colSignal)
            {
                int index = view.FocusedRowHandle;
                if (index == Int32.MinValue)
                    return;
                BitSourceSignal bitSignal = view.GetRow(index) as BitSourceSignal;
                SignalId id = bitSignal.Id;
                if (id == SignalId.Unassigned)
                {
                    view.BeginUpdate();
                    for (int i = index + 1; i < view.DataRowCount; i++)
                        view.SetRowCellValue(i, colSignal, "");
                    view.EndUpdate();
                }
                else
                {
                    CanReadSignal cr = IOManagerSession.Instance.Config.FindCanReadSignal(id);
                    if (cr == null)
                        return;
                    CanReadSignal[] crs = cr.Parent.Signals;

                    view.BeginUpdate();
                    int crIndex = Array.IndexOf<CanReadSignal>(crs, cr);
                    for (int i = index + 1; i < view.DataRowCount; i++)
                    {
                        do
                        {
                            crIndex++;
                        } while (crIndex < crs.Length && !crs[crIndex].Active);
                        if (crIndex >= crs.Length)
                            break;

                        view.SetRowCellValue(i, colSignal, crs[crIndex].Id.ToString());
                    }
                    view.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BitSourceSignalsForm));
            this.grid = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colBitNr = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSignal = new DevExpress.XtraGrid.Columns.GridColumn();
            this.btOk = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.lbInfo = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // grid
            // 
            resources.ApplyResources(this.grid, "grid");
            this.grid.MainView = this.gridView;
            this.grid.Name = "grid";
            this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.Appearance.EvenRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.EvenRow.BackColor")));
            this.gridView.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridView.Appearance.OddRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.OddRow.BackColor")));
            this.gridView.Appearance.OddRow.Options.UseBackColor = true;
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colBitNr,
            this.colSignal});
            this.gridView.GridControl = this.grid;
            this.gridView.Name = "gridView";
            this.gridView.OptionsCustomization.AllowColumnMoving = false;
            this.gridView.OptionsCustomization.AllowFilter = false;
            this.gridView.OptionsCustomization.AllowGroup = false;
            this.gridView.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridView.OptionsCustomization.AllowSort = false;
            this.gridView.OptionsMenu.EnableColumnMenu = false;
            this.gridView.OptionsMenu.EnableFooterMenu = false;
            this.gridView.OptionsMenu.ShowAutoFilterRowItem = false;
            this.gridView.OptionsView.EnableAppearanceEvenRow = true;
            this.gridView.OptionsView.EnableAppearanceOddRow = true;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridView_MouseUp);
            // 
            // colBitNr
            // 
            resources.ApplyResources(this.colBitNr, "colBitNr");
            this.colBitNr.FieldName = "BitNr";
            this.colBitNr.Name = "colBitNr";
            this.colBitNr.OptionsColumn.AllowEdit = false;
            this.colBitNr.OptionsColumn.AllowSize = false;
            this.colBitNr.OptionsColumn.FixedWidth = true;
            this.colBitNr.OptionsColumn.ReadOnly = true;
            // 
            // colSignal
            // 
            resources.ApplyResources(this.colSignal, "colSignal");
            this.colSignal.FieldName = "Signal";
            this.colSignal.Name = "colSignal";
            // 
            // btOk
            // 
            resources.ApplyResources(this.btOk, "btOk");
            this.btOk.Name = "btOk";
            this.btOk.UseVisualStyleBackColor = true;
            this.btOk.Click += new System.EventHandler(this.onOkClick);
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.onCancelClick);
            // 
            // lbInfo
            // 
            resources.ApplyResources(this.lbInfo, "lbInfo");
            this.lbInfo.Name = "lbInfo";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = global::qualelia.Client.IOManagerResources.info;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // BitSourceSignalsForm
            // 
            this.AcceptButton = this.btOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lbInfo);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOk);
            this.Controls.Add(this.grid);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BitEncoderSourceSignalsForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
