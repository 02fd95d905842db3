/*
 * Adapts the inherited iomjl module page. InitializeComponent only names the inherited tabs and
 * grids and loads their texts and layout from resources. A change to ModuleIndex in the property
 * grid calls ioml. When the control is built with autoLoad, an edit of Address, RawDataTypeString
 * or BitNr in either signal grid calls iomm(true).
 */
using qualelia.IoConfiguration;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Windows.Forms;

namespace qualelia.Client.IoManager
{
	/// <summary>
	/// Summary description for TcpIpModuleControl.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
	internal class TcpIpModuleControl : iomjl
	{
		private IContainer components;

		#region Constructor

		public TcpIpModuleControl(bool autoLoad)
		{
			InitializeComponent();
			// Without autoLoad the grids' iomh events are not subscribed, so signal edits trigger
			// no refresh.
			if (autoLoad)
			{
				iomdd.iomh += OnSignalChange;
				iomde.iomh += OnSignalChange;
			}
		}

		#endregion


		#region Dispose

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			ResourceManager resources = new System.Resources.ResourceManager(typeof(TcpIpModuleControl));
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
			this.iomcw.Title = resources.GetString("modTab.Title");
			// 
			// propGrid
			// 
			this.iomcx.Name = "propGrid";
			// 
			// pictureBox1
			// 
			this.iomcy.Name = "pictureBox1";
			// 
			// analogTab
			// 
			this.iomdb.AccessibleDescription = resources.GetString("analogTab.AccessibleDescription");
			this.iomdb.AccessibleName = resources.GetString("analogTab.AccessibleName");
			this.iomdb.Name = "analogTab";
			this.iomdb.Title = resources.GetString("analogTab.Title");
			// 
			// digitalTab
			// 
			this.iomdc.AccessibleDescription = resources.GetString("digitalTab.AccessibleDescription");
			this.iomdc.AccessibleName = resources.GetString("digitalTab.AccessibleName");
			this.iomdc.Name = "digitalTab";
			this.iomdc.Title = resources.GetString("digitalTab.Title");
			// 
			// analogGrid
			// 
			this.iomdd.Name = "analogGrid";
			// 
			// digitalGrid
			// 
			this.iomde.Name = "digitalGrid";
			// 
			// TcpIpModuleControl
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "TcpIpModuleControl";
			this.RightToLeft = ((RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.iomcv.ResumeLayout(false);
			this.iomcw.ResumeLayout(false);
			this.iomdb.ResumeLayout(false);
			this.iomdc.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		protected override void iomae(object sender, PropertyValueChangedEventArgs e)
		{
			base.iomae(sender, e);
			if (e.ChangedItem.PropertyDescriptor.Name == @"ModuleIndex")
			{
				ioml();
			}
		}

		protected void OnSignalChange(object sender, iomcd e)
		{
			if (e.iomb == @"Address" ||
				e.iomb == @"RawDataTypeString" ||
				e.iomb == @"BitNr")
			{
				iomm(true);
			}
		}


	}
}
