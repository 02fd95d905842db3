/*
 * Shows one system-diagnostic result for the selected module. Update asks an IDiagnoseProvider3
 * for the data, and DisplayData fills the read-only text boxes and binds the operand list to the
 * grid, or blanks them all when no data arrives. Before binding, the row-indicator column is sized
 * to fit the highest row number, which ctRowIndicator then draws right-aligned. ctText shows the
 * Size column in bytes or bits.
 */
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;
using qualelia.Properties;
using qualelia.Utility;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Client
{
    public partial class iomaka : UserControl
    {
        /// <summary>
        /// Created on the first custom draw and reused for every later row.
        /// </summary>
        private StringFormat strF;

        public iomaka()
        {
            InitializeComponent();
        }

        public void Update(IDiagnoseProvider dp, iocalv selected)
        {
            CS7UdpRequestSystemDiag data = null;
            // A provider that is not IDiagnoseProvider3, or a null selection, leaves data null, so
            // DisplayData clears the view.
            var dpNew = dp as IDiagnoseProvider3;
            if (dpNew != null && selected != null)
            {
                // The offset encodes the selection type: module 5 becomes 1000005 as iocsn and
                // 2000005 as iocasn, while other types pass unchanged.
                int modNr = selected.ModuleNr;
                if (selected is iocsn)
                    modNr += 1000000;
                else if (selected is iocasn)
                    modNr += 2000000;
                // The as cast yields null if the command returns another type, which also clears
                // the view.
                data = dpNew.DoCommandEx(DiagCommandType.GetS7RequestSystemDiag, modNr) as CS7UdpRequestSystemDiag;
            }
            DisplayData(data);
        }

        public void Update(int number, object[] values)
        {
        }

        private void DisplayData(CS7UdpRequestSystemDiag data)
        {
            if (data == null)
            {
                TBHelper.Update(tbDBVer, "");
                TBHelper.Update(tbFBVer, "");
                TBHelper.Update(tbMaxOp, "");
                TBHelper.Update(tbUsedOp, "");
                TBHelper.Update(tbMaxBytes, "");
                TBHelper.Update(tbUsedBytes, "");
                gridOperands.DataSource = null;
            }
            else
            {
                TBHelper.Update(tbDBVer, data.DBVersion);
                TBHelper.Update(tbFBVer, data.FBVersion);
                TBHelper.Update(tbMaxOp, data.MaxOperands);
                TBHelper.Update(tbUsedOp, data.UsedOperands);
                TBHelper.Update(tbMaxBytes, data.MaxBytes);
                TBHelper.Update(tbUsedBytes, data.UsedBytes);

                // Width is set before binding so the first draw already fits the numbers.
                SetRowIndicatorWidth(data.Operands != null ? data.Operands.Count : 0);
                gridOperands.DataSource = data.Operands;
            }
        }

        private void SetRowIndicatorWidth(int maxcnt)
        {
            // An empty or missing list falls back to a fixed 20-pixel width.
            if (maxcnt == 0)
            {
                gridViewOperands.IndicatorWidth = 20;
                return;
            }

            // Rows are numbered from 0, so for 12 operands the widest label measured is "11".
            string sl = (maxcnt - 1).ToString();
            using (Graphics gr = gridOperands.CreateGraphics())
            {
                AppearanceObject row = gridViewOperands.Appearance.Row;
                SizeF sz = gr.MeasureString(sl, row.Font);
                int width = (int)Math.Ceiling(sz.Width);
                gridViewOperands.IndicatorWidth = width;
            }
        }

        private void ctRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;
            // Negative handles keep the grid's default drawing.
            if (e.RowHandle < 0 || view == null)
                return;
            // Clearing text and image lets DrawObject paint only the indicator background before
            // the number is drawn.
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);
            if (strF == null)
            {
                strF = new StringFormat();
                strF.Alignment = StringAlignment.Far;
            }

            Rectangle r = new Rectangle(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);

            e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(), r, strF);
            // Without Handled the grid would paint its own indicator over this one.
            e.Handled = true;
        }

        private void ctText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column != colSize)
                return;

            if (e.Value is int)
            {
                var val = (int)e.Value;
                // The value counts bits: 16 shows SizeByte with 2, and 12 shows SizeBit with 12.
                if (val % 8 == 0)
                    e.DisplayText = qualelia.Properties.Resources.SizeByte.qualeliaFormat(val / 8);
                else
                    e.DisplayText = qualelia.Properties.Resources.SizeBit.qualeliaFormat(val);
            }
        }
    }
}
