/*
 * Edits a module in the iomcv tab control and keeps its set of tabs in step with the module.
 * iomag(bool) puts a "Connection" tab hosting the iomalg panel iomfa at index 1. For redundant
 * modules it adds a second connection panel at index 2, and while iomie is set and the module's
 * iohc is set it keeps an S7 request info tab last. Property-grid changes are routed either to
 * iomfa or to iomjp.ape for the link that iomdf selects. iomax pushes module values into the
 * panels and iomay pulls them back before the base runs. Diagnostics reach the info panel only
 * while its tab is in iomcv.
 */
using System;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Common;

using qualelia;
using qualelia.Data;

namespace IOManagement
{
	internal class iomald : iomik
	{
		private System.ComponentModel.IContainer components;

		protected Crownwood.DotNetMagic.Controls.TabPage iomez;
		protected Crownwood.DotNetMagic.Controls.TabPage iomgs;
		protected Crownwood.DotNetMagic.Controls.TabPage iomic;
		/// <summary>
		/// Primary connection panel, always created; iomgy is the second one, created only once a
		/// redundant module is shown.
		/// </summary>
		protected iomalg iomfa;
		protected iomalg iomgy;

		protected string iomid;
		/// <summary>
		/// Enables the S7 request info tab; set true in the constructor.
		/// </summary>
		protected bool iomie;
		protected iomaka iomig;
		/// <summary>
		/// Redundancy flag seen at the last iomax, used to rebuild the tabs only when it flips; it
		/// starts false.
		/// </summary>
		private bool wasRedundant;
		#region "Construction"
		public iomald()
		{
			InitializeComponent();
			iomfa = new iomalg();
			iomfa.ConnectionNameChanged += new EventHandler(OnConnectionNameChanged);
			iomfa.OperandModeChanged += new EventHandler(OnS7RequestChanged);
			iomfa.SlaveNrChanged += new EventHandler(OnLinkSettingChanged);
			iomgy = null;
			iomie = true;
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				// Pages and panels taken out of iomcv are disposed here; those still held by iomcv
				// are left alone.
				if (iomgy != null && iomgy.Parent == null)
					iomgy.Dispose();
				if (iomgs != null && !this.iomcv.TabPages.Contains(this.iomgs))
					iomgs.Dispose();
				if (iomic != null && !this.iomcv.TabPages.Contains(this.iomic))
					iomic.Dispose();

				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			this.SuspendLayout();
			// 
			// DpmsS7RequestModuleControl
			// 
			this.Name = "DpmsS7RequestModuleControl";
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
		#region "Protected"
		protected override void iomag(bool p)
		{
			base.iomag(p);

			if (iomez == null)
			{
				iomid = global::iomf.ioma("Connection");
				iomez = new Crownwood.DotNetMagic.Controls.TabPage(iomid, iomfa, this.iomcv.ImageList, 89);
				this.iomcv.TabPages.Insert(1, iomez);
			}
			else
			{
				// The tab is moved back to index 1 if a base rebuild shifted it.
				if (this.iomcv.TabPages.IndexOf(iomez) != 1)
				{
					if (this.iomcv.TabPages.Contains(iomez))
						this.iomcv.TabPages.Remove(iomez);
					this.iomcv.TabPages.Insert(1, iomez);
				}
			}

			iocazf module = iomcz as iocazf;
			if (module != null && module.IsRedundant)
			{
				if (iomgy == null)
				{
					iomgy = new iomalg();
					iomgy.ConnectionNameChanged += new EventHandler(OnConnectionNameChanged);
					iomgy.UseSecondModule = true;
					iomgy.ShowConnName = true;
				}

				iomfa.ShowConnName = true;
				if (iomgs == null)
				{
					iomgs = new Crownwood.DotNetMagic.Controls.TabPage(global::iomf.ioma("Connection") + " " + 1, iomgy, this.iomcv.ImageList, 89);
					this.iomcv.TabPages.Insert(2, iomgs);
				}
				else
				{
					if (this.iomcv.TabPages.IndexOf(iomgs) != 2)
					{
						if (this.iomcv.TabPages.Contains(iomgs))
							this.iomcv.TabPages.Remove(iomgs);
						this.iomcv.TabPages.Insert(2, iomgs);
					}
				}
				// Tab titles come from the module's two connection names, which
				// OnConnectionNameChanged keeps up to date.
				iomez.Title = module.iohe[0];
				iomgs.Title = module.iohe[1];
			}
			else
			{
				iomfa.ShowConnName = false;
				if (iomgs != null && this.iomcv.TabPages.Contains(iomgs))
				{
					this.iomcv.TabPages.Remove(iomgs);
					// The default "Connection" title is restored only when the second tab was
					// actually removed here.
					if (iomez.Title != iomid)
						iomez.Title = iomid;
				}
			}

			int firstIndex = this.iomcv.TabPages.IndexOf(iomdb);
			int secondIndex = this.iomcv.TabPages.IndexOf(iomdc);
			// Makes iomdc follow iomdb. With iomdc at 2 and iomdb at 4, removing iomdc shifts
			// iomdb to 3, and inserting at 4 places iomdc right after it. An index of 0 or -1
			// skips the move.
			if (firstIndex > 0 && secondIndex > 0 && firstIndex > secondIndex)
			{
				if (this.iomcv.TabPages.Contains(iomdc))
					this.iomcv.TabPages.Remove(iomdc);
				this.iomcv.TabPages.Insert(firstIndex, iomdc);
			}

			if (iomie && module != null && module.iohc)
			{
				if (iomig == null)
					iomig = new iomaka();
				if (iomic == null)
				{
					iomic = new Crownwood.DotNetMagic.Controls.TabPage(global::iomf.ioma("S7RequestInfo"), iomig, this.iomcv.ImageList, 65);
					this.iomcv.TabPages.Add(iomic);
				}
				else
				{
					// Keeps the info tab last even after other tabs are inserted ahead of it.
					if (this.iomcv.TabPages.IndexOf(iomic) != this.iomcv.TabPages.Count - 1)
					{
						if (this.iomcv.TabPages.Contains(iomic))
							this.iomcv.TabPages.Remove(iomic);
						this.iomcv.TabPages.Add(iomic);
					}
				}
			}
			else
			{
				if (iomic != null && this.iomcv.TabPages.Contains(iomic))
					this.iomcv.TabPages.Remove(iomic);
			}
		}

		protected override void ionk()
		{
			base.ionk();
			// Both panels follow the module's read-only flag; the second one may still be null.
			iomfa?.DisableControls(iomcz.IsReadOnly);
			iomgy?.DisableControls(iomcz.IsReadOnly);
		}
		#endregion
		#region "Base events"
		protected override void iomae(object sender, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			base.iomae(sender, e);
			if (e.ChangedItem.PropertyDescriptor.Name == "CPUName") // CPU name change
			{
				iomfa.SetCurrentCpu(iomu);
			}
			else if (e.ChangedItem.PropertyDescriptor.Name == "SlaveNr") // SlaveNr change
			{
				iocsn module = iomcz as iocsn;
				if (module != null)
				{
					iomfa.UpdateSlaveNr(module.SlaveNr);
				}
			}
			else if (e.ChangedItem.PropertyDescriptor.Name == "DeviceSlot") // Rack / slot change
			{
				iocasn module = iomcz as iocasn;
				if (module != null)
				{
					iomfa.UpdateSlaveNr(module.DeviceSlot);
					// The link is index 1 when iomdf equals iocahb.bbv and 0 otherwise; the same
					// choice is used in every iomjp.ape call below.
					iomjp.ape.iombs(iomcz.Links[iomdf == iocahb.bbv ? 1 : 0]);
				}
			}
			else if (e.ChangedItem.PropertyDescriptor.Name == "BusNr") // BusNr change
			{
				if (iomcz is iocasn)
				{ // Failsafe change applies only to PLCSIM.
					iomjp.ape.iombs(iomcz.Links[iomdf == iocahb.bbv ? 1 : 0]);
				}
				else
				{ // In all cases other than PLCSIM, the controller's BusNr is irrelevant to us.
					iomjp.ape.iombq(iomcz.Links[iomdf == iocahb.bbv ? 1 : 0]);
				}
			}
			else if (e.ChangedItem.PropertyDescriptor.Name == "IsRedundant")
			{
				iomjp.ape.iombs(iomcz.Links[iomdf == iocahb.bbv ? 1 : 0]);
			}
		}

		public override bool iomv
		{
			get
			{
				return false;
			}
		}

		public override void iomax(object sender, object args)
		{
			base.iomax(sender, args);
			iocazf module = iomcz as iocazf;
			// A change in redundancy rebuilds the tabs before the values are pushed in. The module
			// must be an iocazf, since it is used without a null check.
			if (wasRedundant != module.IsRedundant)
			{
				wasRedundant = module.IsRedundant;
				iomag();
			}
			iomfa.SetValues(module);
			// The second panel is filled only for redundant modules, where the tab rebuild has
			// created it.
			if (module.IsRedundant)
				iomgy.SetValues(module);
		}

		public override void iomay()
		{
			iocazf module = iomcz as iocazf;
			// Panel values are written back to the module before the base class runs its own
			// handling.
			iomfa.GetValues();
			if (module.IsRedundant)
				iomgy?.GetValues();
			base.iomay();
		}

		public override void ionl(qualelia.IDiagnoseProvider provider)
		{
			// Diagnostics are passed on only while the info tab is part of iomcv.
			if (iomig != null && iomcv.TabPages.Contains(iomic))
			{
				iomig.Update(provider, iomcz);
			}
		}

		public override void iomac(string text, int code, object[] values)
		{
			if (iomig != null && iomcv.TabPages.Contains(iomic))
			{
				iomig.Update(code, values);
			}
		}

		protected override void ionr(Crownwood.DotNetMagic.Controls.TabControl tabControl, Crownwood.DotNetMagic.Controls.TabPage tpOld, Crownwood.DotNetMagic.Controls.TabPage tpNew)
		{
			// Leaving the connection tab commits iomfa's values and refreshes the second panel. It
			// then shows or hides iombm from the module's iogz, calling iong only when that
			// visibility changes, and refreshes iomcx.
			if (tpOld == iomez)
			{
				iocazf module = iomcz as iocazf;
				iomfa.GetValues();
				if (iomgy != null)
					iomgy.UpdateControls();
				bool visible = ((iocaze)module).iogz;
				if (visible != iombm.Visible)
				{
					iombm.Visible = visible;
					iong();
				}
				iomcx.Refresh();
			}
			base.ionr(tabControl, tpOld, tpNew);
		}
		#endregion
		#region "Functions"
		private void OnConnectionNameChanged(object sender, EventArgs e)
		{
			iocazf module = iomcz as iocazf;
			if (module == null)
				return;

			if (sender == iomfa)
			{
				// Slot 0 of iohe belongs to the primary panel and slot 1 to the second, matching
				// the titles set in iomag.
				module.iohe[0] = iomfa.ConnectionName;
				iomez.Title = iomfa.ConnectionName;
			}
			else if (sender == iomgy)
			{
				module.iohe[1] = iomgy.ConnectionName;
				iomgs.Title = iomgy.ConnectionName;
			}
		}

		private void OnS7RequestChanged(object sender, EventArgs e)
		{
			iocsn module = iomcz as iocsn;
			// Nothing happens when the module's iohc already equals the panel's OperandModeOff.
			if (module == null || module.iohc == iomfa.OperandModeOff)
				return;

			// The selected tab is remembered because iomr and ioml may rebuild the tabs; it is
			// reselected afterwards if it still exists.
			Crownwood.DotNetMagic.Controls.TabPage selectedPage = iomcv.SelectedTab;

			module.iohc = iomfa.OperandModeOff;
			iomr();
			ioml();

			if (iomcv.Contains(selectedPage))
			{
				if (iomcv.SelectedTab != selectedPage)
					iomcv.SelectedTab = selectedPage;

			}
		}

		private void OnLinkSettingChanged(object sender, EventArgs e)
		{
			// Link settings are pushed only for iocasn modules.
			if (iomcz is iocasn)
			{
				iomjp.ape.iombs(iomcz.Links[iomdf == iocahb.bbv ? 1 : 0]);
			}

		}

		protected override bool ioom()
		{
			iocazf module = iomcz as iocazf;
			// For iocazf modules the result is the module's iohc flag; other modules use the base
			// answer.
			if (module != null)
				return module.iohc;

			return base.ioom();
		}

		#endregion

	}
}
