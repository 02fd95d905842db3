/*
 * Configures the setup view for a module exposed as iocawo. The constructor prepares the analog
 * grid: a Disabled row filter, row type iocawd, multi-select, and editor and draw handlers. It
 * then adds the analog tab. OnLoad builds harmonics and interharmonics submenus, which the grid's
 * context menu shows for editable modules. Edits to InputWrapper, HarmonicType,
 * EnablePhaseCalculation and IntervalType recompute through ioceh and/or reload through iomb. The
 * PQUFunctionWrapper combo items are rebuilt from iocawd.iocb(true) at setup, on focused-row
 * change and on cell change. ionk opens a dialog for the module and recomputes on OK.
 */
using qualeliaDBCloudLib;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using qualelia.Client;
using qualelia.IoConfiguration;
using cytaRio.Shared.PQU;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using System.ComponentModel;

namespace qualelia.Client.IoManager
{
    internal class PQUSpectrumSubModuleControl : iomgd, iocaun
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// These ten menu items are created in OnLoad, not by the designer, so they are not in
        /// components and Dispose releases each one separately.
        /// </summary>
        private ToolStripMenuItem harmonicsMenuItem;
        private ToolStripMenuItem enableAllHarmonicsMenuItem;
        private ToolStripMenuItem enableEvenHarmonicsMenuItem;
        private ToolStripMenuItem enableOddHarmonicsMenuItem;
        private ToolStripMenuItem disableAllHarmonicsMenuItem;
        private ToolStripMenuItem disableEvenHarmonicsMenuItem;
        private ToolStripMenuItem disableOddHarmonicsMenuItem;
        private ToolStripMenuItem interharmonicsMenuItem;
        private ToolStripMenuItem enableAllInterharmonicsMenuItem;
        private ToolStripMenuItem disableAllInterharmonicsMenuItem;

        #region Constructor / Destructor

        public PQUSpectrumSubModuleControl()
        {
            InitializeComponent();

            string filter = "[Disabled] = false";
            // Filter expression: only rows whose Disabled field is false are shown in the analog
            // grid.
            iomdd.iome(filter);

            iomdd.iomc(typeof(iocawd));

            // Initial binding with no module; iomag binds both grids again once a module is set.
            iomdd.iombv((iocalv)null, true, false);

            iomdd.vt = false;

            ((ColumnView)iomdd.iomb).FocusedRowChanged += AnalogView_FocusedRowChanged;
            ((ColumnView)iomdd.iomb).CellValueChanged += AnalogView_CellValueChanged;
            ((ColumnView)iomdd.iomb).ShowingEditor += AnalogView_ShowingEditor;
            iomdd.iomb.CustomDrawCell += AnalogView_CustomDrawCell;
            // The harmonics submenus are attached to this grid's context menu each time it opens.
            iomdd.iomj += AnalogGrid_ContextMenuOpening;

            ((GridView)iomdd.iomb).OptionsSelection.MultiSelect = true;

            // The analog tab is added to the tab control here rather than in InitializeComponent.
            iomcv.TabPages.Add(iomdb);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // The null checks cover the case where OnLoad skipped building the menus because
                // iomjp.ape was null.
                if (harmonicsMenuItem != null)
                {
                    harmonicsMenuItem.Dispose();
                }
                if (enableAllHarmonicsMenuItem != null)
                {
                    enableAllHarmonicsMenuItem.Dispose();
                }
                if (enableEvenHarmonicsMenuItem != null)
                {
                    enableEvenHarmonicsMenuItem.Dispose();
                }
                if (enableOddHarmonicsMenuItem != null)
                {
                    enableOddHarmonicsMenuItem.Dispose();
                }
                if (disableAllHarmonicsMenuItem != null)
                {
                    disableAllHarmonicsMenuItem.Dispose();
                }
                if (disableEvenHarmonicsMenuItem != null)
                {
                    disableEvenHarmonicsMenuItem.Dispose();
                }
                if (disableOddHarmonicsMenuItem != null)
                {
                    disableOddHarmonicsMenuItem.Dispose();
                }
                if (interharmonicsMenuItem != null)
                {
                    interharmonicsMenuItem.Dispose();
                }
                if (enableAllInterharmonicsMenuItem != null)
                {
                    enableAllInterharmonicsMenuItem.Dispose();
                }
                if (disableAllInterharmonicsMenuItem != null)
                {
                    disableAllInterharmonicsMenuItem.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            iomcv.SuspendLayout();
            iomcw.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iomcy)).BeginInit();
            iomdb.SuspendLayout();
            iomdc.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.iomcv.Controls.SetChildIndex(this.iomcw, 0);
            // 
            // modTab
            // 
            this.iomcw.Title = "Allgemein";
            // 
            // pictureBox1
            // 
            this.iomcy.Location = new System.Drawing.Point(377, 10);
            // 
            // analogTab
            // 
            iomdb.AccessibleDescription = IOManagerResources.iomkg;
            iomdb.AccessibleName = IOManagerResources.iomkg;
            this.iomdb.Title = "Analogique";
            // 
            // digitalTab
            // 
            iomdc.AccessibleDescription = IOManagerResources.iomkg;
            iomdc.AccessibleName = IOManagerResources.iomkg;
            this.iomdc.Title = "Binaire";
            // 
            // PQUSpectrumSubModuleControl
            // 
            this.AccessibleDescription = IOManagerResources.iomkg;
            this.AccessibleName = IOManagerResources.iomkg;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "PQUSpectrumSubModuleControl";
            iomcv.ResumeLayout(false);
            iomcw.ResumeLayout(false);
            iomcw.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iomcy)).EndInit();
            iomdb.ResumeLayout(false);
            iomdc.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion Constructor / Destructor

        #region Properties

        public iocawo ioma
        {
            get
            {
                // Returns null when iomcz is not an iocawo.
                return iomcz as iocawo;
            }
        }
        #endregion Properties

        #region Virtuals

        protected override void iomae(object sender, PropertyValueChangedEventArgs e)
        {
            base.iomae(sender, e);

            // Uses the object shown in the property grid, not iomcz. Edits on any other object
            // reach only the base handler.
            iocawo moduleInSetup = iomcx.SelectedObject as iocawo;
            if (moduleInSetup == null) return;

            switch (e.ChangedItem.PropertyDescriptor.Name)
            {
                // Changing the input source refreshes the property grid, reloads via iomb, and
                // passes the module to iomjp.ape.iomch.
                case "InputWrapper":
                    iomcx.Refresh();
                    iomb();
                    iomjp.ape.iomch(moduleInSetup);
                    break;
                // Both properties recompute via ioceh, then refresh the property grid before
                // reloading.
                case "HarmonicType":
                case "EnablePhaseCalculation":
                    ((iocawm)moduleInSetup).ioceh();
                    iomcx.Refresh();
                    iomb();
                    break;
                // IntervalType recomputes and reloads but leaves the property grid as it is.
                case "IntervalType":
                    ((iocawm)moduleInSetup).ioceh();
                    iomb();
                    break;
            }
        }

        public override void iomax(object newModule, object moduleInSetup)
        {
            // These static assignments come before the base call. Because they are static, each
            // setup overwrites whatever an earlier control instance stored.
            iocatv.ioca = new iomgk(iomcx);

            CInterferenceFactorEditor.Form = ParentForm;
            
            CPQULimitProfileNameEditor.Editor = new PquLimitProfileNameComboBox(); 

            base.iomax(newModule, moduleInSetup);

            // The function combo and the reload run only after the base call has finished.
            UpdateFunctionEditor();
            iomb();
        }

        protected void AnalogView_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var col = iomdd.iomb.FocusedColumn;
            // Both columns are read-only in the grid: their in-place editor is never opened.
            if (col.FieldName == "PQUFunctionWrapper" || col.FieldName == "Unit")
                e.Cancel = true;
        }

        protected void AnalogView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            // Order values are drawn aligned to the near edge, overriding the column's default
            // alignment.
            if (e.Column.FieldName == "Order")
            {
                e.Appearance.Options.UseTextOptions = true;
                e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            }
        }
        #endregion Virtuals

        protected override void OnLoad(EventArgs e)
        {
            // Menus are built only when iomjp.ape is set; otherwise the item fields stay null.
            if (iomjp.ape != null)
            {
                string harmonicsText = iocah.ioca("PQU.Harmonics");
                harmonicsMenuItem = new ToolStripMenuItem(harmonicsText);
                string enableAllText = iocah.ioca("PQU.EnableAllHarmonics");
                enableAllHarmonicsMenuItem = (ToolStripMenuItem)harmonicsMenuItem.DropDownItems.Add(enableAllText, null, EnableAllHarmonics_Click);
                string enableEvenText = iocah.ioca("PQU.EnableAllEvenHarmonics");
                enableEvenHarmonicsMenuItem = (ToolStripMenuItem)harmonicsMenuItem.DropDownItems.Add(enableEvenText, null, EnableEvenHarmonics_Click);
                string enableOddText = iocah.ioca("PQU.EnableAllOddHarmonics");
                enableOddHarmonicsMenuItem = (ToolStripMenuItem)harmonicsMenuItem.DropDownItems.Add(enableOddText, null, EnableOddHarmonics_Click);
                // The separator divides the three enable items from the three disable items.
                harmonicsMenuItem.DropDownItems.Add(new ToolStripSeparator());
                string disableAllText = iocah.ioca("PQU.DisableAllHarmonics");
                disableAllHarmonicsMenuItem = (ToolStripMenuItem)harmonicsMenuItem.DropDownItems.Add(disableAllText, null, DisableAllHarmonics_Click);
                string disableEvenText = iocah.ioca("PQU.DisableAllEvenHarmonics");
                disableEvenHarmonicsMenuItem = (ToolStripMenuItem)harmonicsMenuItem.DropDownItems.Add(disableEvenText, null, DisableEvenHarmonics_Click);
                string disableOddText = iocah.ioca("PQU.DisableAllOddHarmonics");
                disableOddHarmonicsMenuItem = (ToolStripMenuItem)harmonicsMenuItem.DropDownItems.Add(disableOddText, null, DisableOddHarmonics_Click);
                string interharmonicsText = iocah.ioca("PQU.Interharmonics");
                interharmonicsMenuItem = new ToolStripMenuItem(interharmonicsText);
                string enableInterText = iocah.ioca("PQU.EnableAllInterharmonics");
                enableAllInterharmonicsMenuItem = (ToolStripMenuItem)interharmonicsMenuItem.DropDownItems.Add(enableInterText, null, EnableAllInterharmonics_Click);
                string disableInterText = iocah.ioca("PQU.DisableAllInterharmonics");
                disableAllInterharmonicsMenuItem = (ToolStripMenuItem)interharmonicsMenuItem.DropDownItems.Add(disableInterText, null, DisableAllInterharmonics_Click);
            }
            base.OnLoad(e);
        }

        /// <summary>
        /// The six harmonics handlers differ only in the flags passed to ioma.ioca. The first flag
        /// is true for enable and false for disable. The other two are (true,true) for all,
        /// (true,false) for even and (false,true) for odd. Each handler then calls iomdd.iombw().
        /// </summary>
        private void EnableAllHarmonics_Click(object sender, EventArgs e)
        {
            ioma.ioca(true, true, true);
            iomdd.iombw();
        }

        private void EnableEvenHarmonics_Click(object sender, EventArgs e)
        {
            ioma.ioca(true, true, false);
            iomdd.iombw();
        }

        private void EnableOddHarmonics_Click(object sender, EventArgs e)
        {
            ioma.ioca(true, false, true);
            iomdd.iombw();
        }

        private void DisableAllHarmonics_Click(object sender, EventArgs e)
        {
            ioma.ioca(false, true, true);
            iomdd.iombw();
        }

        private void DisableEvenHarmonics_Click(object sender, EventArgs e)
        {
            ioma.ioca(false, true, false);
            iomdd.iombw();
        }

        private void DisableOddHarmonics_Click(object sender, EventArgs e)
        {
            ioma.ioca(false, false, true);
            iomdd.iombw();
        }

        /// <summary>
        /// Interharmonics use the one-argument overload: true for enable all, false for disable
        /// all.
        /// </summary>
        private void EnableAllInterharmonics_Click(object sender, EventArgs e)
        {
            ioma.ioca(true);
            iomdd.iombw();
        }

        private void DisableAllInterharmonics_Click(object sender, EventArgs e)
        {
            ioma.ioca(false);
            iomdd.iombw();
        }

        private void AnalogGrid_ContextMenuOpening(object sender, qualelia.Controls.GridContextMenuEventArgs e)
        {
            iocawo moduleInSetup = iomcz as iocawo;
            // Only modules that are not read-only and whose iojk is false get the bulk menus. The
            // separator sets them apart from the grid's own items.
            if (!iomcz.IsReadOnly && !((iocawm)moduleInSetup).iojk)
            {
                e.TopMenu.Items.Add(new ToolStripSeparator());
                e.TopMenu.Items.Add(harmonicsMenuItem);
                e.TopMenu.Items.Add(interharmonicsMenuItem);
            }
        }

        internal override void iomag()
        {
            base.iomag();
            // Both grids receive the same ready state; the analog grid gets true and the digital
            // grid false as the second argument.
            bool moduleReady = iomcz.ioca();
            iomdd.iombv(iomcz, true, moduleReady);
            iomde.iombv(iomcz, false, moduleReady);
        }

        #region PQU Function stuff

        private void AnalogView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            UpdateFunctionEditor();
        }

        private void AnalogView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            UpdateFunctionEditor();
        }

        private void UpdateFunctionEditor()
        {
            // Each guard below returns early and leaves the combo's current items untouched when
            // its piece is missing.
            iocath module = iomcz as iocath;
            if (module == null)
                return;

            // ain comes from the module, not from the focused row, so the rebuilt list does not
            // depend on which row has focus.
            iocavw ain = ((iocawm)module).ioca;
            if (ain == null)
                return;

            var gridView = iomdd.iomb;
            if (gridView.FocusedColumn == null)
                return;

            // bestColumn is the PQUFunctionWrapper column, and its editor must be a combo box or
            // nothing is rebuilt.
            var bestColumn = gridView.Columns["PQUFunctionWrapper"];
            if (bestColumn == null)
                return;

            var comboEditor = bestColumn.ColumnEdit as DevExpress.XtraEditors.Repository.RepositoryItemComboBox;
            if (comboEditor == null)
                return;

            PQUAnalogSignalFunction[] array = iocawd.iocb(true).ToArray();
            // The list is cleared first so that repeated calls from focus and cell changes do not
            // pile up entries. Example: with three functions from iocawd.iocb(true), every call
            // leaves exactly three items, each an iocawb pairing one function with ain.
            comboEditor.Items.Clear();
            foreach (PQUAnalogSignalFunction cwf in array)
            {
                comboEditor.Items.Add(new iocawb(cwf, ain));
            }
        }
        protected void iomc()
        {
        }

        /// <summary>
        /// Argument a is returned unchanged whatever the dialog result; the method acts on the
        /// module only as a side effect.
        /// </summary>
        public iocawn ionk(iocawn a)
        {
            iocawo module = iomcz as iocawo;
            if (module == null)
                return a;

            iomfe dialog = new iomfe(module);
            // The dialog is modal and owned by iomjp.ape. On OK the module is recomputed, reloaded
            // and the property grid refreshed.
            dialog.ShowDialog(iomjp.ape);
            if (dialog.DialogResult == DialogResult.OK)
            {
                ((iocawm)module).ioceh();
                iomb();
                iomcx.Refresh();
            }
            // Disposed after its result has been read.
            dialog.Dispose();
            return a;
        }
        #endregion PQU Function stuff
    }
}
