/*
 * Contains three configuration-page controls and a grid row representation for a device channel.
 * Panel_qualelia_InspectraPadu hosts one tab holding an iomapo control. It passes the iocjb object
 * from iomax to dll.iomb, and the same object to dll.ioma when iomay is called.
 * InspectraSignalControl stores only the iocgp configuration of the signal it receives, and
 * PaduConnectedSignalProperties adds nothing to its base. PaduConnectedChannelGridRep pairs a
 * device with a channel number and forwards its checks either to the device or to the device's
 * first link as iocaov.
 */
using System.ComponentModel;
using System.Windows.Forms;
using cytaRio.Shared.Gui.Controls; // Resources
using DevExpress.XtraGrid.Views.Grid; // GridView
using DevExpress.XtraGrid.Columns; // GridColumn
using Crownwood.DotNetMagic.Controls; // TabPage
using System.Collections.Generic;
using cytaRio.Shared.Inspectra; // InspectraProfileBase
using qualelia.Data; // IStorage, StorageType
using System.Drawing;
using qualelia.Utility;
using qualelia.IoConfiguration; // SignalTreeImageList, ModuleType
using qualelia.Logging;

namespace qualelia.Plugins
{
	/// <summary>
	/// Summary description for Panel_qualelia_InspectraPadu.
	/// </summary>
	public class Panel_qualelia_InspectraPadu : System.Windows.Forms.UserControl, iomid
	{
		private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand15;
		private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand16;		 
		private System.ComponentModel.IContainer components;		
		/// <summary>
		/// Content of the single tab page; created in the constructor before InitializeControls,
		/// which places it on the page.
		/// </summary>
		private iomapo dll;
		private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
		private cytaRio.Shared.Gui.Controls.TabPageEx pageFFT;
		/// <summary>
		/// Object from the last iomax call; it is null when that object was not an iocjb, and then
		/// iomay does nothing.
		/// </summary>
		private iocjb inspectraInterface;

		public Panel_qualelia_InspectraPadu()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Add any constructor code after InitializeComponent call			
			dll = new iomapo();
			InitializeControls();
			// tabControl1 is created in InitializeControls, so it can be added only after that
			// call.
			this.Controls.Add(tabControl1);
		}

		#region Control init
		private void InitializeControls()
		{
			tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
			cytaRio.Shared.Gui.Controls.TabControlStyle.Style(tabControl1);
			tabControl1.ImageList = SignalTreeImageList.List;
			tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			tabControl1.Appearance = VisualAppearance.MultiDocument;
			tabControl1.Name = "tabControl1";
			tabControl1.TextInactiveColor = SystemColors.ControlText;
			tabControl1.MediaPlayerDockSides = false;
			tabControl1.OfficeDockSides = false;
			tabControl1.ShowArrows = false;
			tabControl1.ShowClose = false;
			tabControl1.ShowDropSelect = false;
			tabControl1.TextTips = true;		
			
			// Uses image 2 of SignalTreeImageList.List as the tab icon.
			pageFFT = new cytaRio.Shared.Gui.Controls.TabPageEx(qualelia.Client.IOManagerResources.iomxe, dll, 2);
			this.tabControl1.TabPages.Add(pageFFT);
			
			dll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			pageFFT.Dock = System.Windows.Forms.DockStyle.Top;

			tabControl1.SelectedIndex = 0;
		}
		#endregion

		#region ConfigPage Members
		public void iomax(object objectinfo, object eventInfo)
		{
			// Overwritten on every call, including with null, so a later iomay always refers to
			// the latest object.
			this.inspectraInterface = objectinfo as iocjb;
			if (this.inspectraInterface != null)
			{
                dll.iomb(this.inspectraInterface);
			}
		}

		public void iomay()
		{
			if (this.inspectraInterface != null)
			{
                // Hands back the same object that iomax passed to dll.iomb.
                dll.ioma(this.inspectraInterface);
			}
		}
		#endregion

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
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
            this.gridBand15 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.gridBand16 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.SuspendLayout();
            // 
            // gridBand15
            // 
            this.gridBand15.Caption = "ms";
            this.gridBand15.Name = "gridBand15";
            // 
            // gridBand16
            // 
            this.gridBand16.Caption = "%";
            this.gridBand16.Name = "gridBand16";
            // 
            // InspectraInterfaceControl
            // 
            this.Name = "InspectraInterfaceControl";
            this.Size = new System.Drawing.Size(637, 503);
            this.ResumeLayout(false);
		}
		#endregion
	}

	/// <summary>
	/// denotes the properties on a signal that is connected to a Padu
	/// </summary>
	public class PaduConnectedSignalProperties : iomaim
	{
		public PaduConnectedSignalProperties()
		{
			InitializeComponent();
		}

		private System.ComponentModel.IContainer components;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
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
			this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }		
		#endregion
	}

	#region InspectraSignalControl class
	internal class InspectraSignalControl : System.Windows.Forms.UserControl, iomid, iomih
	{
		private iocgp configuration;
		private System.ComponentModel.IContainer components;
		protected int diagIndex = -1;

		public InspectraSignalControl()
		{
			InitializeComponent();
		}

		#region ConfigPage Members
		public void iomay()
		{
		}

		/// <summary>
		/// objectInfo must be an iocals; for any other object the cast gives null and reading ioca
		/// throws.
		/// </summary>
		public void iomax(object objectInfo, object eventInfo)
		{
			iocals signal = objectInfo as iocals;
			configuration = signal.ioca as iocgp;
		}
		#endregion

		#region Diagnostics Members
		public void ionl(IDiagnoseProvider driver)
		{
		}

		public void iomac(string name, int tag, object[] diagdata)
		{
		}
		#endregion

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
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
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = AutoScaleMode.Font;
		}
		#endregion
	}
	#endregion

	#region PaduConnectedChannelGridRep class

    internal class PaduConnectedChannelGridRep : iocahe
    {
        /// <summary>
        /// The grid row represents one channel on this device.
        /// </summary>
        private iocga device;
        private iocaov link;
        private int channel;
        public PaduConnectedChannelGridRep(iocga device, int channel)
        {
            this.device = device;
            // Cached first link; null if that link is not an iocaov.
            this.link = device.Links[0] as iocaov;
            this.channel = channel;
        }

        public iocga Device
        {
            get
            {
                return device;
            }
        }

        public int Channel
        {
            get
            {
                return this.channel;
            }
        }

        /// <summary>
        /// A locked device is rejected before the link is asked, and strError is then left
        /// unchanged.
        /// </summary>
        public bool iocab(iocals data, ref string strError)
        {
            if (device.Locked)
                return false;
            return link.iocab(data, ref strError);
        }

        /// <summary>
        /// Offers the module types that the first link reports.
        /// </summary>
        public qualelia.IoConfiguration.ModuleType[] iocaa()
        {
            return link.ioca();
        }

        /// <summary>
        /// Checks the data's ioca against this row's channel number.
        /// </summary>
        public bool iocac(iocals data)
        {
            return device.iocc(data.ioca, channel);
        }

        /// <summary>
        /// Unlike iocac, this check passes no channel, only the data's ioca.
        /// </summary>
        public bool iocad(iocals data)
        {
            return device.ioccj(data.ioca);
        }
    }

	#endregion

}
