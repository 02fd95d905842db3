/*
 * Watches the iomh events of both iomdd and iomde through one shared handler. Whenever the
 * reported iomb names one of four fields (DropNr, RegisterNr, BitNr or Symbol), it calls
 * iomm(true). Any other field name is ignored. Derived controls inherit this wiring from the
 * constructor, so they get the behaviour without subscribing again.
 */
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
	internal class PcLinkModuleControlBase : iomjl
	{
		private IContainer components;

		public PcLinkModuleControlBase()
		{
			InitializeComponent();
			// Both sources go to the same handler, so a change on either one runs the same field
			// check.
			iomdd.iomh += new iomcc(parameter_PropertyChanged);
			iomde.iomh += new iomcc(parameter_PropertyChanged);
		}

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

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		/// <summary>
		/// Field names are compared exactly and case-sensitively. For example "BitNr" calls
		/// iomm(true), while "bitnr" or "Description" do nothing.
		/// </summary>
		protected void parameter_PropertyChanged(object sender, iomcd e)
		{
			if (e.iomb == "DropNr" || e.iomb == "RegisterNr" || e.iomb == "BitNr" || e.iomb == "Symbol")
				iomm(true);
		}
	}
}
