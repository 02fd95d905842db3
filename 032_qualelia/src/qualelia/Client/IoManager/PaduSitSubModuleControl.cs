/*
 * Submodule control with analog and digital grid tabs whose titles come from resources. Changing
 * ShowExtraSignals refreshes both grids and calls iomag. iomax records whether Shift is held in
 * iocapb.ioctq, runs the base logic, then ionp brings each grid's iomm handler in line with ionn.
 * In this class ionn always returns false, so no handler is attached. iomaz appends ".Locked" for
 * locked iocapd modules.
 */
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;

using qualelia;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager {
	internal partial class PaduSitSubModuleControl : iomjl {
		private System.ComponentModel.IContainer components = null;

		private bool analogHandlerAttached = false;

		private bool digitalHandlerAttached = false;

		public PaduSitSubModuleControl()
			: base() {
			InitializeComponent();
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Basic form items

		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PaduSitSubModuleControl));
			this.iomcv.SuspendLayout();
			this.iomcw.SuspendLayout();
			this.iomdb.SuspendLayout();
			this.iomdc.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.iomcv.Name = "tabControl1";
			this.iomcv.Controls.SetChildIndex(this.iomcw, 0);
			// 
			// modTab
			// 
			this.iomcw.Name = "modTab";
			((Crownwood.DotNetMagic.Controls.TabPage)this.iomcw).Title = resources.GetString("modTab.Title");
			// 
			// propGrid
			// 
			this.iomcx.Name = "propGrid";
			// 
			// pictureBox1
			// 
			this.iomcy.Name = "pictureBox1";
			// 
			// AnalogTab
			// 
			this.iomdb.Name = "analogTab";
			this.iomdb.Title = resources.GetString("analogTab.Title");
			// 
			// DigitalTab
			// 
			this.iomdc.Name = "digitalTab";
			this.iomdc.Title = resources.GetString("digitalTab.Title");
			// 
			// AnalogGrid
			// 
			this.iomdd.Name = "analogGrid";
			// 
			// DigitalGrid
			// 
			this.iomde.Name = "digitalGrid";
			// 
			// PaduSitSubModuleControl
			// 
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "PaduSitSubModuleControl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.iomcv.ResumeLayout(false);
			this.iomcw.ResumeLayout(false);
			this.iomdb.ResumeLayout(false);
			this.iomdc.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		protected override void iomae(object sender, PropertyValueChangedEventArgs e) {
			base.iomae(sender, e);
			if (e.ChangedItem.PropertyDescriptor.Name == "ShowExtraSignals") {
				iomdd.iombw();
				iomde.iombw();
				iomag();
			}
		}

        public override void iomax(object context, object returned) {
            iocapb.ioctq = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
            
            base.iomax(context, returned);
			ionp();
		}

		public override void ionl(IDiagnoseProvider diagnose) {
		}

		public override void iomac(string name, int flags, object[] arguments) {
		}

		protected virtual void ionp() {
			// Each flag records whether iono is attached, so a handler is never added twice. For
			// example, with the flag false and ionn(false) true, the flag flips and iono is added
			// once. Repeat calls then change nothing until ionn returns false, and then it is
			// removed. A grid whose iomb is null is skipped.
			if (iomdd != null && iomdd.iomb != null && analogHandlerAttached != ionn(false)) {
				analogHandlerAttached = !analogHandlerAttached;
				if (analogHandlerAttached) {
					iomdd.iomm += iono;
				} else {
					iomdd.iomm -= iono;
				}
			}
			if (iomde != null && iomde.iomb != null && digitalHandlerAttached != ionn(true)) {
				digitalHandlerAttached = !digitalHandlerAttached;
				if (digitalHandlerAttached) {
					iomde.iomm += iono;
				} else {
					iomde.iomm -= iono;
				}
			}
		}

		protected virtual bool ionn(bool isDigital) {
			return false;
		}

		protected virtual void iono(GridView sender, iombz rowHandle) {
		}

		protected override void iomaz(iomcm control, iocahb module, bool modExpanded) {
			base.iomaz(control, module, modExpanded);
			iocapd sft = iomcz as iocapd;
			// The suffix is added only when the module is an iocapd whose ioca is true.
			if (sft != null && sft.ioca) {
				control.wt += ".Locked";
			}
		}
	}
}
