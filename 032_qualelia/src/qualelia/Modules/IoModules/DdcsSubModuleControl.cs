/*
 * Extends the iomjl module view with a Browse link that opens a symbol browser window and writes
 * browsed symbols into two channel grids: iomdd on the iomdb page, used for inputs, and iomde on
 * the iomdc page, used for outputs. Clicking the link opens a DDCSDataSetBrowser for HB_DDCS
 * modules or an iomgz for HB_SSI modules, after focusing the first inactive row of each grid. The
 * browser then calls AddSymbol, which fills the focused row and moves focus down. Editing a
 * channel marks it active unless m_switching is set, and browsers are kept between clicks but
 * disposed when the parent IP address changes or the control is disposed.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Crownwood.DotNetMagic.Controls;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;


namespace qualelia.Modules.IoModules
{
	/// <summary>
	/// base class for DDCS and SSI submodule control
	/// </summary>
	internal partial class DdcsSubModuleControl : iomjl
	{
		private iomw addPanel;
		private LinkLabel linkBrowse;
		/// <summary>
		/// Set while iomax loads data and while a tab other than the two channel pages is shown;
		/// grid changes in that state do not switch channels to active.
		/// </summary>
		private bool m_switching;
		private string m_parentIpAddress;
		private DDCSDataSetBrowser m_symbolBrowser;
		private iomgz m_ssiSymbolBrowser;
		/// <summary>
		/// Set when the last AddSymbol call filled the last grid row; the next call on that same
		/// row is refused with a message.
		/// </summary>
		private bool m_maxRowReached;

		public DdcsSubModuleControl()
		{
			InitializeComponentLocal();

			iomdd.iomh += new iomcc(ChannelGrid_Changed);
			iomdd.iomg += new EventHandler(ChannelActive);
			iomde.iomh += new iomcc(ChannelGrid_Changed);
			iomde.iomg += new EventHandler(ChannelActive);
			iomcv.SelectionChanged += new SelectTabHandler(TabControl_SelectTab);
		}

		public iocqu DriverData
		{
			get
			{
				iocqw module = iomcz as iocqw;
				if (module != null)
				{
					return module.ioca;
				}
				return null;
			}
		}

		private void InitializeComponentLocal()
		{
			this.addPanel = new iomw();
			this.linkBrowse = new System.Windows.Forms.LinkLabel();
			this.iomcv.SuspendLayout();
			this.iomcw.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.iomcy)).BeginInit();
			this.iomdb.SuspendLayout();
			this.iomdc.SuspendLayout();
			this.addPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// iomcv
			// 
			this.iomcv.Controls.SetChildIndex(this.iomcw, 0);
			// 
			// iomcw
			// 
			this.iomcw.Controls.Add(this.addPanel);
			this.iomcw.Controls.SetChildIndex(this.iomcx, 0);
			this.iomcw.Controls.SetChildIndex(this.addPanel, 0);
			this.iomcw.Controls.SetChildIndex(this.iomcy, 0);
			// 
			// iomcx
			// 
			this.iomcx.Size = new System.Drawing.Size(338, 464);
			// 
			// addPanel
			// 
			this.addPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.addPanel.ioma = System.Drawing.SystemColors.ControlDark;
			this.addPanel.Controls.Add(this.linkBrowse);
			this.addPanel.Location = new System.Drawing.Point(16, 475);
			this.addPanel.Name = "addPanel";
			this.addPanel.Size = new System.Drawing.Size(338, 33);
			this.addPanel.TabIndex = 8;
			// 
			// linkBrowse
			// 
			this.linkBrowse.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.linkBrowse.LinkArea = new System.Windows.Forms.LinkArea(0, 30);
			this.linkBrowse.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
			this.linkBrowse.Location = new System.Drawing.Point(3, 8);
			this.linkBrowse.Name = "linkBrowse";
			this.linkBrowse.Size = new System.Drawing.Size(325, 17);
			this.linkBrowse.TabIndex = 0;
			this.linkBrowse.TabStop = true;
			this.linkBrowse.Text = "Browse";
			this.linkBrowse.UseCompatibleTextRendering = true;
			this.linkBrowse.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkBrowse_LinkClicked);
			// 
			// SubModuleControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Name = "DDCSSubModuleControl";
			this.iomcv.ResumeLayout(false);
			this.iomcw.ResumeLayout(false);
			this.iomcw.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.iomcy)).EndInit();
			this.iomdb.ResumeLayout(false);
			this.iomdc.ResumeLayout(false);
			this.addPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private void ChannelGrid_Changed(object sender, iomcd args)
		{
			if(m_switching) return; //we are switching

			// An edit to any column other than Active, with iomd false, switches the edited
			// channel on.
			if(args.iomb != "Active" && args.iomd == false)
				args.ioma.Active = true;
		}

		private void TabControl_SelectTab(Crownwood.DotNetMagic.Controls.TabControl tabControl, Crownwood.DotNetMagic.Controls.TabPage previous, Crownwood.DotNetMagic.Controls.TabPage current)
		{
			if(current == iomdb || current == iomdc)
			{
				m_switching = false;
			}
			else
			{
				m_switching = true;
			}
		}

		/// <summary>
		/// True for the HB_SSI_BE, KUNBUSPN_CC_BE and KUNBUSPN_RT_BE module types; for these the
		/// Browse link stays disabled and no timeout default is pushed into the grids.
		/// </summary>
		protected bool eae()
		{
			switch (iomcz.iojn)
			{
				case qualelia.IoConfiguration.ModuleType.HB_SSI_BE:
				case qualelia.IoConfiguration.ModuleType.KUNBUSPN_CC_BE:
				case qualelia.IoConfiguration.ModuleType.KUNBUSPN_RT_BE:
					return true;
				
			}
			return false;
		}

		public override void iomax(object sender, object data)
		{
			//block all
			m_switching = true;

			// m_switching stays set during the base load, so the grid changes it causes are not
			// taken as edits that activate channels.
			base.iomax(sender, data);

			m_switching = false;

			if (eae())
			{
				linkBrowse.Enabled = false;
				return;
			}

			linkBrowse.Enabled = !iomcz.IsReadOnly;
			// A changed parent IP address disposes both browsers, so the next Browse click builds
			// a fresh one for the new address.
			if(m_parentIpAddress != ((iocapb)DriverData).ParentIpAddress)
			{
				m_parentIpAddress = ((iocapb)DriverData).ParentIpAddress;

				if(m_symbolBrowser != null)
				{ 
					m_symbolBrowser.Dispose();
					m_symbolBrowser = null;
				}

				if (m_ssiSymbolBrowser != null)
				{
					m_ssiSymbolBrowser.Dispose();
					m_ssiSymbolBrowser = null;
				}
			}

			iocqw module = iomcz as iocqw;
			// Copies the module's timeout default into the DefaultValue column of both grids.
			iomdd.iomt("DefaultValue", module.DefaultValueOnTimeout);
			iomde.iomt("DefaultValue", module.DefaultValueOnTimeout);
		}


		public override void iomay()
		{
			base.iomay();
			// The browsers are only hidden here, not disposed, so a later click shows the same
			// window again.
			if (m_symbolBrowser != null && m_symbolBrowser.Visible) m_symbolBrowser.Hide();
			if (m_ssiSymbolBrowser != null && m_ssiSymbolBrowser.Visible) m_ssiSymbolBrowser.Hide();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_symbolBrowser != null)
				{
					// Disposing raises OnSymbolBrowserDisposed, which removes the owned form and
					// clears the field during this call; the assignment below repeats that.
					m_symbolBrowser.Dispose();
					m_symbolBrowser = null;
				}
				if (m_ssiSymbolBrowser != null)
				{
					m_ssiSymbolBrowser.Dispose();
					m_ssiSymbolBrowser = null;
				}
			}
			base.Dispose(disposing);
		}

		public override void ionl(qualelia.IDiagnoseProvider provider)
		{
		}

		public override void iomac(string command, int id, object[] parameters)
		{
		}

		protected override void iomae(object sender, PropertyValueChangedEventArgs e)
		{
			var module = iomcx.SelectedObject as iocqw;
			// A change of DefaultValueOnTimeout in the property grid is mirrored into both channel
			// grids before the base handler runs.
			if (e.ChangedItem.PropertyDescriptor.Name == "DefaultValueOnTimeout")
			{
				iomdd.iomt("DefaultValue", module.DefaultValueOnTimeout);
				iomde.iomt("DefaultValue", module.DefaultValueOnTimeout);
			}
			base.iomae(sender, e);
		}

		private void ChannelActive(object sender, EventArgs args)
		{
			if (eae())
			{
				return;
			}

			// Refreshes the DefaultValue column only in the grid that raised the event.
			if (sender == iomdd)
			{
				iomdd.iomt("DefaultValue", ((iocqw)iomcz).DefaultValueOnTimeout);
			}
			else if (sender == iomde)
			{
				iomde.iomt("DefaultValue", ((iocqw)iomcz).DefaultValueOnTimeout);
			}
		}
		
		private void linkBrowse_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Nothing happens unless the provider returned by iomhb(true) is an
			// IDiagnoseProvider3.
			if (!(iomjp.ape.iomhb(true) is qualelia.IDiagnoseProvider3)) return;

			if (iomcz.iojn == qualelia.IoConfiguration.ModuleType.HB_DDCS)
			{
				//ddcs
				int iActive = FindFirstInactiveRow(iomdd.iomb);
				// Focusing the first inactive row in each grid makes browsed symbols fill free
				// channels first; when every row is active the current focus stays.
				if (iActive >= 0) iomdd.iomb.FocusedRowHandle = iActive;

				iActive = FindFirstInactiveRow(iomde.iomb);
				if (iActive >= 0) iomde.iomb.FocusedRowHandle = iActive;

				if (m_symbolBrowser == null)
				{
					// Created once and reused, placed 10 pixels right of and below the parent
					// form's position.
					m_symbolBrowser = new DDCSDataSetBrowser(this);
					var location = ParentForm.Location;
					location.Offset(10, 10);
					m_symbolBrowser.Location = location;
					m_symbolBrowser.Disposed += new EventHandler(OnSymbolBrowserDisposed);
				}

				// Selects the channel page matching the browser's IsAnalog flag, where true means
				// the iomdb page.
				ShowPage(m_symbolBrowser.IsAnalog);

				// show window
				m_symbolBrowser.Show(iomjp.ape);
			}
			else if (iomcz.iojn == qualelia.IoConfiguration.ModuleType.HB_SSI)
			{
				//ssi
				int iActive = FindFirstInactiveRow(iomdd.iomb);
				if (iActive >= 0) iomdd.iomb.FocusedRowHandle = iActive;

				iActive = FindFirstInactiveRow(iomde.iomb);
				if (iActive >= 0) iomde.iomb.FocusedRowHandle = iActive;

				if (m_ssiSymbolBrowser == null)
				{
					m_ssiSymbolBrowser = new iomgz(this);
					var location = ParentForm.Location;
					location.Offset(10, 10);
					m_ssiSymbolBrowser.Location = location;
					m_ssiSymbolBrowser.Disposed += new EventHandler(OnSsiSymbolBrowserDisposed);
				}

				ShowPage(m_ssiSymbolBrowser.ioma);

				m_ssiSymbolBrowser.Show(iomjp.ape);
			}
		}

		public void ShowPage(bool isInput)
		{
			// True selects iomdb, whose grid iomdd receives inputs in AddSymbol; false selects
			// iomdc.
			Crownwood.DotNetMagic.Controls.TabPage tp = isInput ? iomdb : iomdc;
			if (iomcv.SelectedTab != tp)
			{
				iomcv.SelectedTab = tp;
			}
		}

		private void OnSymbolBrowserDisposed(object sender, EventArgs args)
		{
			if (m_symbolBrowser != null)
			{
				iomjp parent = iomjp.ape;
				// Detaches the closed browser from the main window, unhooks this handler and
				// clears the field so the next Browse click builds a new browser, then brings the
				// main window back to the front.
				if (parent != null) parent.RemoveOwnedForm(m_symbolBrowser);

				m_symbolBrowser.Disposed -= new EventHandler(OnSymbolBrowserDisposed);
				m_symbolBrowser = null;

				if (parent != null) parent.Activate();
			}
		}

		private void OnSsiSymbolBrowserDisposed(object sender, EventArgs args)
		{
			if (m_ssiSymbolBrowser != null)
			{
				iomjp parent = iomjp.ape;
				if (parent != null) parent.RemoveOwnedForm(m_ssiSymbolBrowser);

				m_ssiSymbolBrowser.Disposed -= new EventHandler(OnSsiSymbolBrowserDisposed);
				m_ssiSymbolBrowser = null;

				if (parent != null) parent.Activate();
			}
		}
		
		private int FindFirstInactiveRow(GridView gridView)
		{
			GridColumn colActive = gridView.Columns["Active"];
			// Walks rows 0 to DataRowCount-1, using the index as the row handle, and returns the
			// first whose Active cell is false; -1 means there are no rows or every row is active.
			for (int i = 0; i < gridView.DataRowCount; ++i)
			{
				var curRow = gridView.GetRowCellValue(i, colActive);
				if ((bool)curRow == false) return i;
			}
			return -1;
		}

		public bool AddSymbol(string symbol, string symbolName, bool isInput)
		{
			GridView view;
			if (isInput)
			{
				// Returns false with no change when the target page is not part of the tab
				// control.
				if (iomcv.TabPages.Contains(iomdb)==false)
					return false;

				iomdb.Selected = true;
				view = iomdd.iomb;
			}
			else
			{
				if (iomcv.TabPages.Contains(iomdc) == false)
					return false;
				iomdc.Selected = true;
				view = iomde.iomb;
			}

			int row = view.FocusedRowHandle;
			// With no focused row, row 0 is filled.
			if (row < 0)
			{
				//try solution with first free
				row = 0;
				view.FocusedRowHandle = row;
			}

			// Example with 8 rows: filling row 7 sets m_maxRowReached and keeps focus on 7, so the
			// next call stops here. If focus is moved to another row first, the call goes through
			// and the flag is reset further down.
			if (m_maxRowReached == true && row == (view.DataRowCount - 1))
			{
				//last signal reached, no further free signals to be filled. Display message
				MessageBox.Show(ParentForm, global::iomf.ioma("NoMoreFreeSignals"), ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
			var bitNr = 0;
			//PDA server sends symbols in format @"#1.1.1" or @"#1.1.1.1" or "#Q", not in ZickZack
			string[] parts = symbol.TrimStart('#').Split('.');
			if (parts.Length >= 3)
			{
				int slaveNr;
				int groupNr;
				int tagId;
				// parse the objectId components
				if (Int32.TryParse(parts[0], out slaveNr) &&
					Int32.TryParse(parts[1], out groupNr) &&
					Int32.TryParse(parts[2], out tagId))
				{
					if (!isInput && parts.Length >= 4)
					{
						Int32.TryParse(parts[3], out bitNr);
					}
					view.SetRowCellValue(row, view.Columns["SlaveNr"], slaveNr);
					view.SetRowCellValue(row, view.Columns["GroupNr"], groupNr);
					view.SetRowCellValue(row, view.Columns["SignalNr"], tagId);
					if (!isInput)
					{
						view.SetRowCellValue(row, view.Columns["BitNr"], bitNr);
					}
				}
			}

			if (iomcz.iojn == qualelia.IoConfiguration.ModuleType.HB_DDCS)
			{

				// GetAddress reads the numbers just written above, e.g. "4.5.6" after "#4.5.6",
				// without zero padding.
				var address = GetAddress(view.GetRow(row));
				var name = view.GetRowCellValue(row, view.Columns["NameWithoutPrefix"]) as String;

				//take over name from browsing if column is empty or identical to address
				if (String.Compare(address, name, true) == 0 || string.IsNullOrEmpty(name))
				{
					view.SetRowCellValue(row, view.Columns["NameWithoutPrefix"], symbolName);
				}
			}
			else
			{
				string unit = "";
				if (symbolName.EndsWith("]"))
				{
					//separate unit from symbol, drv: /Aanlage/Wannenantrieb/Regler SUW/Periphrio/Inputs/Pos.Bit[SW][30]
					int firstHook = symbolName.LastIndexOf('[');
					// Example: "Pos.Bit[SW][30]" has its last '[' at index 11, so the unit becomes
					// "30" and the name "Pos.Bit[SW]". A name that starts with '[' or ends in "[]"
					// is kept whole and the unit stays empty.
					if (firstHook > 0 && firstHook != symbolName.Length - 2)
					{
						unit = symbolName.Substring(firstHook + 1, symbolName.Length - firstHook - 2);
						symbolName = symbolName.Substring(0, firstHook);
					}
				}

				// Outside HB_DDCS the browsed name always replaces the row's name; the unit is
				// written only when iomdb is the selected page, which the selection above makes so
				// for inputs.
				view.SetRowCellValue(row, view.Columns["NameWithoutPrefix"], symbolName);

				// take over unit
				if (iomdb.Selected)
					view.SetRowCellValue(row, view.Columns["Unit"], unit);
			}
			//selectnext row
			m_maxRowReached = false;
			++row;
			// Moving past the last row keeps focus on it and sets m_maxRowReached, which arms the
			// check above for the next call.
			if (row >= view.DataRowCount)
			{
				m_maxRowReached = true;
				row = view.DataRowCount - 1;
			}

			view.FocusedRowHandle = row;

			return true;
		}

		/// <summary>
		/// Returns "slave.group.signal" for an iocqx row and adds ".bit" for an iocqy row, without
		/// zero padding; any other row gives an empty string.
		/// </summary>
		private string GetAddress(object rowData)
		{
			var ddcsRow = rowData as iocqx;
			if (ddcsRow != null)
			{
				// return address for ddcs
				return ddcsRow.SlaveNr + "." +
						ddcsRow.GroupNr + "." +
						ddcsRow.SignalNr;
			}
			var sssiRow = rowData as iocqy;
			if (sssiRow != null)
			{
				//return address for ssi
				return sssiRow.SlaveNr + "." +
						sssiRow.GroupNr + "." +
						sssiRow.SignalNr + "." +
						sssiRow.BitNr;
			}
			return "";
		}

		protected override void ionk()
		{
			base.ionk();
			// Enables the link by the same rule as iomax: not read-only and not one of the eae
			// module types.
			linkBrowse.Enabled = !iomcz.IsReadOnly && !eae();
		}
	}
}
