/*
 * Shows a project's server plugins in a banded grid, with each plugin's project version and size
 * beside its loaded version and size, and returns Yes, No or Cancel through DialogResult. The
 * constructor wraps each plugin in a ServerPluginInfo row and binds that list to the grid. The
 * CustomDrawCell handler reads the same rows back to color cells green when they match and red
 * when they differ. When loaded is true, the label takes a resource text and grows, and the grid
 * is moved down to make room.
 */
using qualelia.Client;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia
{
	public class LoadServerPluginsForm : Form
	{
		/// <summary>
		/// Row adapter for the grid: each column's FieldName in InitializeComponent matches one of
		/// these property names. A null LoadedFile shows "-" in the loaded columns and counts as
		/// different.
		/// </summary>
		private class ServerPluginInfo
		{
			private ProjectServerPluginInfo info;

			public string Name
			{
				get
				{
					return this.info.Name;
				}
			}

			public string ProjectVersion
			{
				get
				{
					return this.info.ProjectFile.Version;
				}
			}

			public string ProjectSize
			{
				get
				{
					// Divides by 1024.0 and keeps one decimal, so 2560 gives "2.5 KB".
					return $"{this.info.ProjectFile.Size / 1024.0:f1} KB";
				}
			}

			public string LoadedVersion
			{
				get
				{
					if (this.info.LoadedFile == null)
					{
						return "-";
					}
					return this.info.LoadedFile.Version;
				}
			}

			public string LoadedSize
			{
				get
				{
					if (this.info.LoadedFile == null)
					{
						return "-";
					}
					return $"{this.info.LoadedFile.Size / 1024.0:f1} KB";
				}
			}

			/// <summary>
			/// With no loaded file this returns true, so both version cells draw red.
			/// </summary>
			public bool VersionDifferent
			{
				get
				{
					if (this.info.LoadedFile == null)
					{
						return true;
					}
					return this.info.ProjectFile.Version != this.info.LoadedFile.Version;
				}
			}

			public bool SizeDifferent
			{
				get
				{
					if (this.info.LoadedFile == null)
					{
						return true;
					}
					return this.info.ProjectFile.Size != this.info.LoadedFile.Size;
				}
			}

			public ServerPluginInfo(ProjectServerPluginInfo info)
			{
				this.info = info;
			}
		}

		private List<ServerPluginInfo> serverPluginInfos;

		private IContainer components;

		private System.Windows.Forms.Button btYes;

		private System.Windows.Forms.Button btNo;

		private System.Windows.Forms.Label lbInfo;

		private System.Windows.Forms.PictureBox picInfo;

		private DevExpress.XtraGrid.GridControl gridControl1;

		private DevExpress.XtraGrid.Views.BandedGrid.AdvBandedGridView advBandedGridView1;

		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colName;

		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colProjVer;

		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colProjSize;

		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colLoadedVer;

		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colLoadedSize;

		private System.Windows.Forms.Button btCancel;

		private DevExpress.XtraGrid.Views.BandedGrid.GridBand bandName;

		private DevExpress.XtraGrid.Views.BandedGrid.GridBand bandProject;

		private DevExpress.XtraGrid.Views.BandedGrid.GridBand bandLoaded;

		private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand1;

		private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand2;

		private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand4;

		private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand5;

		public LoadServerPluginsForm(PdaProjectInformation info, bool loaded)
		{
			this.InitializeComponent();
			// Warning icon when loaded is true, question icon otherwise.
			this.picInfo.Image = (Image)(loaded ? ((Image)SystemIcons.Warning.ToBitmap()) : ((Image)SystemIcons.Question.ToBitmap()));
			this.serverPluginInfos = new List<ServerPluginInfo>();
			foreach (ProjectServerPluginInfo serverPlugin in info.ServerPlugins)
			{
				this.serverPluginInfos.Add(new ServerPluginInfo(serverPlugin));
			}
			this.gridControl1.DataSource = this.serverPluginInfos;
			if (loaded)
			{
				this.lbInfo.Text = ClientResources.ibakm;
				// num is how far the label grows to reach 100 px. For example, a 40 px label gives
				// num 60, so the grid moves down 60 and shrinks by 60, and its bottom edge stays
				// where it was.
				int num = 100 - this.lbInfo.Height;
				this.lbInfo.Height = 100;
				// Re-centers the icon vertically on the resized label.
				this.picInfo.Top = this.lbInfo.Top + this.lbInfo.Height / 2 - this.picInfo.Height / 2;
				this.gridControl1.Top += num;
				this.gridControl1.Height -= num;
			}
		}

		private void advBandedGridView1_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
		{
			// Only version and size cells are colored. Both cells of a pair read the same flag, so
			// the project and loaded cells always share a color.
			if (e.Column != this.colName)
			{
				ServerPluginInfo row = this.advBandedGridView1.GetRow(e.RowHandle) as ServerPluginInfo;
				if (e.Column == this.colProjVer || e.Column == this.colLoadedVer)
				{
					e.Appearance.ForeColor = ((!row.VersionDifferent) ? Color.Green : Color.Red);
				}
				else if (e.Column == this.colProjSize || e.Column == this.colLoadedSize)
				{
					e.Appearance.ForeColor = ((!row.SizeDifferent) ? Color.Green : Color.Red);
				}
			}
		}

		/// <summary>
		/// Setting DialogResult on a modal form closes it with that result.
		/// </summary>
		private void OnBtnClick_Yes(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.Yes;
		}

		private void OnBtnClick_No(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.No;
		}

		private void OnBtnClick_Cancel(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.Cancel;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// colName spans two rows (RowCount 2), and each size column sits on row 1 under its
		/// version column, so every band stacks version above size.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadServerPluginsForm));
			this.btYes = new System.Windows.Forms.Button();
			this.btNo = new System.Windows.Forms.Button();
			this.lbInfo = new System.Windows.Forms.Label();
			this.picInfo = new System.Windows.Forms.PictureBox();
			this.gridControl1 = new DevExpress.XtraGrid.GridControl();
			this.advBandedGridView1 = new DevExpress.XtraGrid.Views.BandedGrid.AdvBandedGridView();
			this.bandName = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.colName = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.bandProject = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.gridBand1 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.gridBand2 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.colProjVer = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.colProjSize = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.bandLoaded = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.gridBand4 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.gridBand5 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.colLoadedVer = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.colLoadedSize = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.btCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)this.picInfo).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.gridControl1).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.advBandedGridView1).BeginInit();
			base.SuspendLayout();
			resources.ApplyResources(this.btYes, "btYes");
			this.btYes.Name = "btYes";
			this.btYes.UseVisualStyleBackColor = true;
			this.btYes.Click += new System.EventHandler(OnBtnClick_Yes);
			resources.ApplyResources(this.btNo, "btNo");
			this.btNo.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btNo.Name = "btNo";
			this.btNo.UseVisualStyleBackColor = true;
			this.btNo.Click += new System.EventHandler(OnBtnClick_No);
			resources.ApplyResources(this.lbInfo, "lbInfo");
			this.lbInfo.Name = "lbInfo";
			resources.ApplyResources(this.picInfo, "picInfo");
			this.picInfo.Name = "picInfo";
			this.picInfo.TabStop = false;
			resources.ApplyResources(this.gridControl1, "gridControl1");
			this.gridControl1.MainView = this.advBandedGridView1;
			this.gridControl1.Name = "gridControl1";
			this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[1]
			{
				this.advBandedGridView1
			});
			this.advBandedGridView1.Appearance.HeaderPanelBackground.BackColor = (System.Drawing.Color)resources.GetObject("advBandedGridView1.Appearance.HeaderPanelBackground.BackColor");
			this.advBandedGridView1.Appearance.HeaderPanelBackground.Options.UseBackColor = true;
			this.advBandedGridView1.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[3]
			{
				this.bandName,
				this.bandProject,
				this.bandLoaded
			});
			this.advBandedGridView1.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[5]
			{
				this.colName,
				this.colProjVer,
				this.colProjSize,
				this.colLoadedVer,
				this.colLoadedSize
			});
			this.advBandedGridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
			this.advBandedGridView1.GridControl = this.gridControl1;
			this.advBandedGridView1.Name = "advBandedGridView1";
			this.advBandedGridView1.OptionsBehavior.Editable = false;
			this.advBandedGridView1.OptionsCustomization.AllowBandMoving = false;
			this.advBandedGridView1.OptionsCustomization.AllowChangeBandParent = true;
			this.advBandedGridView1.OptionsCustomization.AllowChangeColumnParent = true;
			this.advBandedGridView1.OptionsCustomization.AllowColumnMoving = false;
			this.advBandedGridView1.OptionsCustomization.AllowFilter = false;
			this.advBandedGridView1.OptionsCustomization.AllowGroup = false;
			this.advBandedGridView1.OptionsCustomization.AllowQuickHideColumns = false;
			this.advBandedGridView1.OptionsMenu.EnableColumnMenu = false;
			this.advBandedGridView1.OptionsMenu.EnableFooterMenu = false;
			this.advBandedGridView1.OptionsMenu.EnableGroupPanelMenu = false;
			this.advBandedGridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.advBandedGridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
			this.advBandedGridView1.OptionsSelection.EnableAppearanceHideSelection = false;
			this.advBandedGridView1.OptionsView.ColumnAutoWidth = true;
			this.advBandedGridView1.OptionsView.ShowColumnHeaders = false;
			this.advBandedGridView1.OptionsView.ShowGroupPanel = false;
			this.advBandedGridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(advBandedGridView1_CustomDrawCell);
			resources.ApplyResources(this.bandName, "bandName");
			this.bandName.Columns.Add(this.colName);
			this.bandName.VisibleIndex = 0;
			resources.ApplyResources(this.colName, "colName");
			this.colName.FieldName = "Name";
			this.colName.Name = "colName";
			this.colName.RowCount = 2;
			resources.ApplyResources(this.bandProject, "bandProject");
			this.bandProject.Children.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[1]
			{
				this.gridBand1
			});
			this.bandProject.VisibleIndex = 1;
			resources.ApplyResources(this.gridBand1, "gridBand1");
			this.gridBand1.Children.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[1]
			{
				this.gridBand2
			});
			this.gridBand1.VisibleIndex = 0;
			resources.ApplyResources(this.gridBand2, "gridBand2");
			this.gridBand2.Columns.Add(this.colProjVer);
			this.gridBand2.Columns.Add(this.colProjSize);
			this.gridBand2.VisibleIndex = 0;
			resources.ApplyResources(this.colProjVer, "colProjVer");
			this.colProjVer.FieldName = "ProjectVersion";
			this.colProjVer.Name = "colProjVer";
			resources.ApplyResources(this.colProjSize, "colProjSize");
			this.colProjSize.FieldName = "ProjectSize";
			this.colProjSize.Name = "colProjSize";
			this.colProjSize.RowIndex = 1;
			resources.ApplyResources(this.bandLoaded, "bandLoaded");
			this.bandLoaded.Children.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[1]
			{
				this.gridBand4
			});
			this.bandLoaded.VisibleIndex = 2;
			resources.ApplyResources(this.gridBand4, "gridBand4");
			this.gridBand4.Children.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[1]
			{
				this.gridBand5
			});
			this.gridBand4.VisibleIndex = 0;
			resources.ApplyResources(this.gridBand5, "gridBand5");
			this.gridBand5.Columns.Add(this.colLoadedVer);
			this.gridBand5.Columns.Add(this.colLoadedSize);
			this.gridBand5.VisibleIndex = 0;
			resources.ApplyResources(this.colLoadedVer, "colLoadedVer");
			this.colLoadedVer.FieldName = "LoadedVersion";
			this.colLoadedVer.Name = "colLoadedVer";
			resources.ApplyResources(this.colLoadedSize, "colLoadedSize");
			this.colLoadedSize.FieldName = "LoadedSize";
			this.colLoadedSize.Name = "colLoadedSize";
			this.colLoadedSize.RowIndex = 1;
			resources.ApplyResources(this.btCancel, "btCancel");
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Name = "btCancel";
			this.btCancel.UseVisualStyleBackColor = true;
			this.btCancel.Click += new System.EventHandler(OnBtnClick_Cancel);
			base.AcceptButton = this.btYes;
			resources.ApplyResources(this, "$this");
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.CancelButton = this.btCancel;
			base.ControlBox = false;
			base.Controls.Add(this.btCancel);
			base.Controls.Add(this.gridControl1);
			base.Controls.Add(this.lbInfo);
			base.Controls.Add(this.picInfo);
			base.Controls.Add(this.btNo);
			base.Controls.Add(this.btYes);
			base.Name = "LoadServerPluginsForm";
			((System.ComponentModel.ISupportInitialize)this.picInfo).EndInit();
			((System.ComponentModel.ISupportInitialize)this.gridControl1).EndInit();
			((System.ComponentModel.ISupportInitialize)this.advBandedGridView1).EndInit();
			base.ResumeLayout(false);
		}
	}
}
