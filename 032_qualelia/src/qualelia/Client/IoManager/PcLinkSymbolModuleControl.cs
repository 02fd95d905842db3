/*
 * Extends PcLinkModuleControlBase with a link that opens a single shared PcLinkSymbolBrowser. The
 * link fills parameter rows with the symbols chosen there. linkSelect_Click finds the first row
 * with an empty Symbol (iocj entries first, then iocl), focuses it, and shows the browser in
 * multi-select mode. The browser then calls AddSymbol once per selected symbol. AddSymbol writes
 * the symbol into the focused row of the matching tab and advances focus, wrapping to the other
 * tab after the last row. GetBrowser creates the browser or refreshes its host and network from
 * the iocarq in iomcz. iomay, iomax and the browser's Disposed event hide it, dispose it or clear
 * the reference. The Symbol column shows the symbol together with its drop, register and, for
 * iocarw rows, bit numbers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using qualelia.Data;
using System.Security.Cryptography;
using qualelia.XML;
using qualelia.IoConfiguration;
using qualelia.Plugins;
using qualelia.Utility;
using qualelia.BLL;
using System.Security.Principal;
using qualelia.Controls;
using qualelia.Dialogs;
using qualelia.Client.RemoteConfigPermission;
using qualelia.Processing;
using qualelia.Diagview.Devices;
using qualelia.Client;
using Utility;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using qualelia.Forms;
using DevExpress.XtraGrid.Views.Base;
using qualelia.Client.Diagview;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;

namespace qualelia.Client.IoManager
{
	internal class PcLinkSymbolModuleControl : PcLinkModuleControlBase
	{
		private iomw _addPanel;
        private LinkLabel _linkSelect;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Null until first requested, and reset to null once the browser is disposed.
        /// </summary>
        private PcLinkSymbolBrowser _browser;
		
		public PcLinkSymbolModuleControl()
		{
			InitializeComponent();

			// Both sources share one display handler, which picks the row type from the selected
			// tab.
			iomdd.iomk += new EventHandler<iomck>(parameterGrid_CustomDisplayText);
			iomde.iomk += new EventHandler<iomck>(parameterGrid_CustomDisplayText);

			// Makes the whole caption clickable.
			_linkSelect.LinkArea = new LinkArea(0, _linkSelect.Text.Length);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PcLinkSymbolModuleControl));
            this._addPanel = new iomw();
            this._linkSelect = new System.Windows.Forms.LinkLabel();
            this.iomcv.SuspendLayout();
            this.iomcw.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iomcy)).BeginInit();
            this.iomdb.SuspendLayout();
            this.iomdc.SuspendLayout();
            this._addPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // controls of the base class
            // 
            this.iomcv.Controls.SetChildIndex(this.iomcw, 0);
            this.iomcw.Controls.Add(this._addPanel);
            this.iomcw.Controls.SetChildIndex(this.iomcx, 0);
            this.iomcw.Controls.SetChildIndex(this.iomcy, 0);
            this.iomcw.Controls.SetChildIndex(this._addPanel, 0);
            resources.ApplyResources(this.iomcx, "propGrid");
            // 
            // _addPanel
            // 
            resources.ApplyResources(this._addPanel, "addPanel");
            this._addPanel.ioma = System.Drawing.SystemColors.ControlDark;
            this._addPanel.Controls.Add(this._linkSelect);
            this._addPanel.Name = "addPanel";
            // 
            // _linkSelect
            // 
            resources.ApplyResources(this._linkSelect, "linkSelect");
            this._linkSelect.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this._linkSelect.Name = "linkSelect";
            this._linkSelect.TabStop = true;
            this._linkSelect.Click += new System.EventHandler(this.linkSelect_Click);

            resources.ApplyResources(this, "$this");
            this.Name = "PcLinkSymbolModuleControl";
            this.iomcv.ResumeLayout(false);
            this.iomcw.ResumeLayout(false);
            this.iomcw.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iomcy)).EndInit();
            this.iomdb.ResumeLayout(false);
            this.iomdc.ResumeLayout(false);
            this._addPanel.ResumeLayout(false);
            this._addPanel.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		public override void iomay()
		{
				// Hiding keeps the instance for reuse, unlike CloseBrowser.
				HideBrowser();
				base.iomay(); 
		}

		public override void iomax(object obj, object historian)
		{
			base.iomax (obj, historian);
			// When iomvd.ioma.iomv(false) is true the browser is disposed, so the next GetBrowser
			// builds a new one from the current module.
			if (iomvd.ioma.iomv(false))
				CloseBrowser();
		}

		public PcLinkSymbolBrowser GetBrowser()
		{
			// A direct cast, so iomcz must be an iocarq here, whereas SetNetwork tolerates other
			// types.
			iocarq mif = (iocarq)iomcz;
			if (_browser == null)
			{
				_browser = new PcLinkSymbolBrowser(this, mif.iogf, mif.iogg);
				// Opens 10 pixels right and down from the parent form. For example, a form at
				// (200, 100) places the browser at (210, 110). ParentForm must be non-null.
				Point p = this.ParentForm.Location;
				p.Offset(10, 10);
				_browser.Location = p;
				
				_browser.Disposed += new EventHandler(browser_Disposed);
                iomjp.ape.AddOwnedForm(_browser);
			}
			else
				_browser.UpdateSource(mif.iogf, mif.iogg);
			return _browser;
		}

		public void CloseBrowser()
		{
			if (_browser != null)
			{
				// Dispose raises Disposed, so browser_Disposed detaches the form from the main
				// form before the reference is cleared here.
				_browser.Dispose();
				_browser = null;
			}
		}

		private void browser_Disposed(object sender, EventArgs e)
		{
			// This also covers a browser disposed by other means, so the next GetBrowser builds a
			// fresh one.
			if (_browser != null)
			{
				iomjp main = iomjp.ape;
				if (main != null)
					main.RemoveOwnedForm(_browser);
				_browser.Disposed -= new EventHandler(browser_Disposed);
				_browser = null;
				// Focus returns to the main form.
				if (main != null)
					main.Activate();
			}
		}

		private void HideBrowser()
		{
			if (_browser != null)
				_browser.Hide();
		}

		private void linkSelect_Click(object sender, EventArgs e)
		{
			// determine next symbol number
			int count = -1;
			bool analog = true;
			string currentSymbol = "";
			
			iocarv[] defParams = iomcz.iocj(iocahb.Input, true) as iocarv[];
			// currentSymbol ends as the last filled Symbol before the first empty one. For
			// example, ["A","B",""] gives count 2 and currentSymbol "B".
			if (defParams.Length > 0)
				currentSymbol = defParams[0].Symbol;
			for (int i = 0; i < defParams.Length; ++i)
			{
				if (defParams[i].Symbol == "")
				{
					count = i;
					break;
				}					
				currentSymbol = defParams[i].Symbol;
			}

			// The iocl list is searched only when every iocj entry has a symbol. If it has
			// entries, its first symbol replaces currentSymbol.
			if (count < 0)
			{
				analog = false;
				iocarw[] defBinParams = iomcz.iocl(iocahb.Input, true) as iocarw[];
				if (defBinParams.Length > 0)
					currentSymbol = defBinParams[0].Symbol;
				for (int i = 0; i < defBinParams.Length; ++i)
				{
					if (defBinParams[i].Symbol == "")
					{
						count = i;
						break;
					}					
					currentSymbol = defBinParams[i].Symbol;
				}
			}

			// When neither list has an empty Symbol, row 0 of the iomdb tab is focused.
			if (count < 0)
			{
				count = 0;
				analog = true;
			}

			if (analog)
			{
				iomdb.Selected = true;
				iomdd.iomb.FocusedRowHandle = count;
			}
			else
			{
				iomdc.Selected = true;
				iomde.iomb.FocusedRowHandle = count;
			}
		
			PcLinkSymbolBrowser browser = GetBrowser();
			// Both settings are reapplied on every click because the same browser instance is
			// reused.
			browser.MultiSelect = true;
			browser.TypeMode = qualelia.Client.IoManager.DataTypeMode.Auto;
			browser.SelectedSymbol = currentSymbol;

			browser.Show();
			browser.Activate();
		}

        public bool AddSymbol(CPcLinkSymbol pclSym)
		{
            DevExpress.XtraGrid.Views.Grid.GridView gv = null;
			bool tabChange = false;
            // Digital symbols go to the iomdc tab (iomde view). All others go to the iomdb tab
            // (iomdd view).
            if (pclSym.DType == DataType.Digital)
			{
				if (!iomdc.Selected)
				{
					iomcv.SelectedTab = iomdc;
					tabChange = true;
				}
                gv = iomde.iomb;
			}
			else
			{
				if (!iomdb.Selected)
				{
					iomcv.SelectedTab = iomdb;
					tabChange = true;
				}
				gv = iomdd.iomb;
			}

			int focused = gv.FocusedRowHandle;
			// After a tab switch the first row with an empty Symbol is used. With none, the user
			// is told, and false stops the browser's add loop.
			if (tabChange)
			{
				// find first empty row
				bool found = false;
				DevExpress.XtraGrid.Columns.GridColumn gcSymbol = gv.Columns["Symbol"];
				for (int i = 0; i < gv.DataRowCount; ++i)
				{
					object val = gv.GetRowCellValue(i, gcSymbol);
					if (val == null || val.ToString() == "")
					{
						focused = i;
						gv.FocusedRowHandle = focused;
						found = true;
						break;
					}
				}
				if (!found)
				{
					MessageBox.Show(this.ParentForm, iomf.ioma("NoMoreFreeSignals"), this.ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}

			}	

			// With no focused row on an unchanged tab, row 0 is used.
			if (focused < 0)
			{
				focused = 0;
				gv.FocusedRowHandle = focused;
			}

			if (iomdb.Selected)
			{
				iocarv par = gv.GetRow(focused) as iocarv;
				if (par == null)
					return false;
				par.ioca(pclSym);
				gv.SetRowCellValue(focused, gv.Columns["Symbol"], par.Symbol);
			}
			else
			{
				iocarw binPar = gv.GetRow(focused) as iocarw;
				if (binPar == null)
					return false;
				binPar.ioca(pclSym);
				gv.SetRowCellValue(focused, gv.Columns["Symbol"], binPar.Symbol);
			}

			// Focus advances one row. Past the last row it moves to the other tab. For example, in
			// a 16-row view adding to row 15 gives 16 == DataRowCount, so focus moves to row 0 of
			// the other tab.
			++focused;
			if (focused == gv.DataRowCount)
			{
				if (iomdc.Selected)
				{
					gv = this.iomdd.iomb;
					iomdb.Selected = true;
				}
				else
				{
					gv = this.iomde.iomb;
					iomdc.Selected = true;
				}
				gv.FocusedRowHandle = -1;
				focused = 0;
			}
			gv.FocusedRowHandle = focused;	
			return true;
		}

		public void SetNetwork(string selection)
		{
			// The as cast makes this a no-op when iomcz is not an iocarq.
			iocarq mci = iomcz as iocarq;
			if (mci != null)
				mci.iogg = selection;
		}

		private void parameterGrid_CustomDisplayText(object sender, iomck e)
		{
			DevExpress.XtraGrid.Views.Grid.GridView gv = sender as DevExpress.XtraGrid.Views.Grid.GridView;
			// Only Symbol cells with a non-empty symbol are rewritten. For example, symbol "S"
			// with drop 3 and register 12 shows as "S  3.12", and with bit 4 on the iomdc tab as
			// "S  3.12.4".
			if (e.iomb.FieldName == "Symbol")
			{
				if (iomdb.Selected)
				{
					iocarv par = gv.GetRow(e.wr) as iocarv;
					if (par != null && par.Symbol.Length > 0)
						e.ioma = String.Format("{0}  {1}.{2}", par.Symbol, par.DropNr, par.RegisterNr);
				}
				else
				{
					iocarw par = gv.GetRow(e.wr) as iocarw;
					if (par != null && par.Symbol.Length > 0)
						e.ioma = String.Format("{0}  {1}.{2}.{3}", par.Symbol, par.DropNr, par.RegisterNr, par.BitNr);
				}
			}
		}

        protected override void ionk()
        {
            base.ionk();
            // A read-only iomcz disables the link, so the browser cannot be opened from this
            // control.
            _linkSelect.Enabled = !iomcz.IsReadOnly;
        }
	}
}
