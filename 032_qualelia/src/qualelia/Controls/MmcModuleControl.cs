/*
 * Extends iomjl with a "Select symbols" link and keeps one lazily created MmcSymbolBrowser shared
 * with the grid editors. The link finds the first channel without a symbol, analog before digital,
 * focuses it and shows the browser modeless in add mode. SetNextSymbol writes a name to the
 * focused row and moves focus onward, with endOfRowsReached stopping a second write to the last
 * row. The browser is hidden on iomay and disposed on iomax when iomwn.ioma.iokt() is true.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;

using qualelia.Data;
using qualelia.Utility;
using qualelia.Processing;
using qualelia.Plugins;

using qualelia.IoConfiguration;
using qualelia.Graphs;


namespace qualelia.Controls

{
    internal partial class MmcModuleControl : iomjl
    {
        /// <summary>
        /// Null whenever no browser exists; set by GetSymbolForm and cleared by CloseSymbolForm or
        /// by the Disposed handler.
        /// </summary>
        private qualelia.iomanager.MmcSymbolBrowser symbolForm = null;
        /// <summary>
        /// Set when SetNextSymbol runs past the last data row; while it is set, another call on the
        /// last row is refused instead of overwriting that row.
        /// </summary>
        private bool endOfRowsReached = false;
        private System.ComponentModel.IContainer components;

        private iomw addPanel;
        private System.Windows.Forms.LinkLabel linkEditSymbols;

        public MmcModuleControl()
        {
            InitializeComponent();

            linkEditSymbols.Text = iomf.ioma("SelectSymbols");
            // Recomputed so that the whole localized text is a link, not the fixed 30 characters
            // from InitializeComponent.
            linkEditSymbols.LinkArea = new LinkArea(0, linkEditSymbols.Text.Length);
        }

        
        protected override void ionk()
        {
            base.ionk();

            linkEditSymbols.Enabled = !iomcz.IsReadOnly;
        }

        public override void ionl(qualelia.IDiagnoseProvider o)
        {
        }

        public override void iomax(object a, object b)
        {
            base.iomax(a, b);
            AttachSymbolEditors();

            if (iomwn.ioma.iokt())
            {
                CloseSymbolForm();
            }
        }

        public override void iomay()
        {
            this.HideSymbolForm();

            base.iomay();
        }

        public qualelia.iomanager.MmcSymbolBrowser GetSymbolForm()
        {
            if (this.symbolForm == null)
            {
                 this.symbolForm = new qualelia.iomanager.MmcSymbolBrowser(this);

                // Placed 10 pixels right of and below the parent form, so ParentForm must exist on
                // the first call.
                Point loc = ParentForm.Location;
                loc.Offset(10, 10);
                this.symbolForm.Location = loc;

            
                this.symbolForm.Disposed += new EventHandler(OnSymbolFormDisposed);
                // Owned by iomjp.ape so it stays above that form; the Disposed handler removes
                // this ownership again.
                iomjp.ape.AddOwnedForm(this.symbolForm);
            }
            // Every fetch clears the end-of-rows stop, so a new selection pass may fill the last
            // row again.
            this.endOfRowsReached = false;
            return this.symbolForm;
        }

        public void CloseSymbolForm()
        {
            if (this.symbolForm != null)
            {
                this.symbolForm.Dispose();
                this.symbolForm = null;
            }
        }

        private void OnSymbolFormDisposed(object sender, EventArgs e)
        {
            // Also runs when the browser is disposed without CloseSymbolForm, so ownership is
            // dropped and focus returns to the owner on either path.
            if (this.symbolForm != null)
            {
                iomjp par = iomjp.ape;
                if (par != null)
                    par.RemoveOwnedForm(this.symbolForm);	
                this.symbolForm.Disposed -= new EventHandler(OnSymbolFormDisposed);
                this.symbolForm = null;
                if (par != null)
                    par.Activate();
            }
        }

        private void HideSymbolForm()
        {
            if (this.symbolForm != null)
            {
                this.symbolForm.Hide();
            }
        }

        public MmcSettings GetMmcSettings()
        {
            iocakh item = iomcz.iocc.iocf(iocbbk.ioca(PcInterfaceType.Mmc, 0)) as iocakh;

            if (item != null)
                return item.ioca;

            return new MmcSettings();
        }

        private void OnSelectSymbolsClick(object a, EventArgs b)
        {
            int selectedRow = -1;
            bool isAnalog = true;
            iocakk lastRow = null;

            // Example: analog symbols "A", "B", "" give selectedRow 2 and lastRow "B", so the
            // browser opens on "B"; digital channels are searched only when no analog channel is
            // free.
            iocakk[] items = iomcz.iocj(iocahb.MmcAnalog, true) as iocakk[];
            lastRow = items.Length > 0 ? (iocakk)items[0] : null;

            for (int i = 0; i < items.Length; ++i)
            {
                if (((iocbah)items[i]).Symbol == "")
                {
                    selectedRow = i;
                    break;
                }
                lastRow = (iocakk)items[i];
            }

            if (selectedRow < 0)
            {
                isAnalog = false;
                iocakk[] itemsDigital = iomcz.iocl(iocahb.Digital, true) as iocakk[];
                lastRow = itemsDigital.Length > 0 ? (iocakk)itemsDigital[0] : null;

                for (int i = 0; i < itemsDigital.Length; ++i)
                {
                    if (((iocbah)itemsDigital[i]).Symbol == "")
                    {
                        selectedRow = i;
                        break;
                    }
                    lastRow = (iocakk)itemsDigital[i];
                }
            }

            if (selectedRow < 0)
            {
                selectedRow = 0;	// we have no unused channels. focusrect on first channel
                isAnalog = true;
            }

            // The selected page must match the focused grid, because SetNextSymbol picks the
            // digital grid only when iomdc is selected.
            if (isAnalog)
            {
                this.iomdb.Selected = true;
                ((GridView)this.iomdd.iomb).FocusedRowHandle = selectedRow;
            }
            else
            {
                this.iomdc.Selected = true;
                ((GridView)this.iomde.iomb).FocusedRowHandle = selectedRow;
            }


            qualelia.iomanager.MmcSymbolBrowser frm = GetSymbolForm();
            // Add mode with a modeless Show, unlike the grid editor, which clears AddMode and
            // shows the browser modally.
            frm.AddMode = true;
            if (lastRow != null)
                frm.SymbolName = ((iocbah)lastRow).Symbol;
            else
                frm.SymbolName = "";
            frm.Show();

            frm.Activate();
        }

        public bool SetNextSymbol(iocakf a, string name)
        {
            GridView iomm = this.iomdc.Selected ? this.iomde.iomb : this.iomdd.iomb;

            int nRow = iomm.FocusedRowHandle;
            if (nRow < 0)
            {
                nRow = 0;
                iomm.FocusedRowHandle = nRow;
            }

            // Example: with 10 rows, filling row 9 runs the loop to row 10, sets the flag and
            // keeps focus on 9; the next call sees the flag on row 9 and shows the message without
            // writing.
            if (this.endOfRowsReached && nRow == iomm.DataRowCount - 1)
            {
                MessageBox.Show(this.ParentForm, iomf.ioma("NoMoreFreeSignals"),
                    this.ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            iocakk item = iomm.GetRow(nRow) as iocakk;
            if (item == null)
                return false;

            item.SetSymbol(a, name);

            // Writing the cell as well makes the grid show the new symbol at once.
            iomm.SetRowCellValue(nRow, iomm.Columns["Symbol"], name);
            this.endOfRowsReached = false;

            bool rowfound = false;
            int nrows = 0;

            // Advances past rows that are not iocakk, giving up after 128 steps and focusing
            // wherever the search stopped.
            do
            {
                nRow++; nrows++;
                if (nRow >= iomm.DataRowCount)
                {
                    this.endOfRowsReached = true;
                    nRow = iomm.DataRowCount - 1;
                    break;
                }
                rowfound = iomm.GetRow(nRow) as iocakk != null || nrows >= 128;
            } while (!rowfound);
            iomm.FocusedRowHandle = nRow;

            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The link panel sits at the bottom left and its Click runs OnSelectSymbolsClick; the Text
        /// set here is replaced in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            addPanel = new iomw();
            linkEditSymbols = new System.Windows.Forms.LinkLabel();
            iomcv.SuspendLayout();
            iomcw.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(iomcy)).BeginInit();
            iomdb.SuspendLayout();
            iomdc.SuspendLayout();
            addPanel.SuspendLayout();
            this.SuspendLayout();
            iomcv.Controls.SetChildIndex(iomcw, 0);
            iomcw.Controls.Add(addPanel);
            iomcw.Controls.SetChildIndex(iomcx, 0);
            iomcw.Controls.SetChildIndex(iomcy, 0);
            iomcw.Controls.SetChildIndex(addPanel, 0);
            iomcx.Size = new System.Drawing.Size(338, 468);
            // 
            // addPanel
            // 
            addPanel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            addPanel.ioma = System.Drawing.SystemColors.ControlDark;
            addPanel.Controls.Add(linkEditSymbols);
            addPanel.Location = new System.Drawing.Point(16, 481);
            addPanel.Name = "addPanel";
            addPanel.Size = new System.Drawing.Size(338, 32);
            addPanel.TabIndex = 7;
            // 
            // linkEditSymbols
            // 
            linkEditSymbols.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            linkEditSymbols.LinkArea = new System.Windows.Forms.LinkArea(0, 30);
            linkEditSymbols.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            linkEditSymbols.Location = new System.Drawing.Point(3, 8);
            linkEditSymbols.Name = "linkEditSymbols";
            linkEditSymbols.Size = new System.Drawing.Size(325, 17);
            linkEditSymbols.TabIndex = 0;
            linkEditSymbols.TabStop = true;
            linkEditSymbols.Text = "Select symbols";
            linkEditSymbols.UseCompatibleTextRendering = true;
            linkEditSymbols.Click += new System.EventHandler(this.OnSelectSymbolsClick);
            // 
            // MmcModuleControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "MmcModuleControl";
            iomcv.ResumeLayout(false);
            iomcw.ResumeLayout(false);
            iomcw.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(iomcy)).EndInit();
            iomdb.ResumeLayout(false);
            iomdc.ResumeLayout(false);
            addPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
