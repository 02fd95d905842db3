/*
 * Shows how much load each module of a virtual interface carries, as a grid of name, signal count
 * and load, plus a total percentage. UpdateObject(object, object) only stores the CVirtualItf.
 * SetDiagnoserLoad then registers a load request with the diagnose provider and keeps the returned
 * sequence number. Replies arriving through UpdateObject(string, int, object[]) are used only when
 * they carry that number; their modules are sorted by the number in brackets at the end of each
 * name, wrapped in VirtualModLoad rows and drawn by custom cell and row-indicator handlers.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;
using qualelia.Plugins;
using qualelia.Controls;
using qualelia.Utility;
using qualelia.Data;
using qualelia.IoConfiguration;
using qualelia.Client.IoManager;

namespace qualelia.Client
{
	/// <summary>
	/// Shows the load of the modules of a virtual interface
	/// </summary>
	internal partial class VirtualInterfaceControl : System.Windows.Forms.UserControl, IIoInterfaceControl, IDiagnoseClient
    {
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn colSignals;
        private DevExpress.XtraGrid.Columns.GridColumn colLoad;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private System.Windows.Forms.TextBox tbTotalLoad;
        private System.Windows.Forms.Label label1;
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Set by UpdateObject; while it is null, SetDiagnoserLoad sends no request.
        /// </summary>
        CVirtualItf virt;
        /// <summary>
        /// Sequence number returned by the last successful SetRequests call; replies carrying any
        /// other number are ignored.
        /// </summary>
        int seqNr = 0;
        /// <summary>
        /// Maps a module name to its parsed bracket number, so each distinct name is parsed only
        /// once across sorts.
        /// </summary>
        Dictionary<string, int> moduleNumbers;
        /// <summary>
        /// Grid rows: the array is replaced and rebound when the module count changes, and updated
        /// in place otherwise.
        /// </summary>
        VirtualModLoad[] mods;
        StringFormat format = null;

        public VirtualInterfaceControl()
		{
			InitializeComponent();
            // An empty array is bound so the grid has a data source before any reply arrives.
            mods = new VirtualModLoad[0];
            this.gridControl1.DataSource = mods;
            moduleNumbers = new Dictionary<string, int>();

		}

		#region Dispose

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

		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VirtualInterfaceControl));
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSignals = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLoad = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tbTotalLoad = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl1
            // 
            resources.ApplyResources(this.gridControl1, "gridControl1");
            // 
            // 
            // 
            this.gridControl1.EmbeddedNavigator.Name = global::qualelia.Client.IOManagerResources.gridControl1_EmbeddedNavigator;
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName,
            this.colSignals,
            this.colLoad});
            this.gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.AutoSelectAllInEditor = false;
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.gridView1.OptionsCustomization.AllowFilter = false;
            this.gridView1.OptionsCustomization.AllowGroup = false;
            this.gridView1.OptionsCustomization.AllowSort = false;
            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.OptionsMenu.EnableFooterMenu = false;
            this.gridView1.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridView1.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridView1_CustomDrawRowIndicator);
            this.gridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView1_CustomDrawCell);
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            // 
            // colSignals
            // 
            this.colSignals.AppearanceCell.Options.UseTextOptions = true;
            this.colSignals.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colSignals, "colSignals");
            this.colSignals.FieldName = "NrSignals";
            this.colSignals.Name = "colSignals";
            // 
            // colLoad
            // 
            this.colLoad.AppearanceCell.Options.UseTextOptions = true;
            this.colLoad.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colLoad, "colLoad");
            this.colLoad.FieldName = "Load";
            this.colLoad.Name = "colLoad";
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // tbTotalLoad
            // 
            resources.ApplyResources(this.tbTotalLoad, "tbTotalLoad");
            this.tbTotalLoad.Name = "tbTotalLoad";
            this.tbTotalLoad.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // VirtualInterfaceControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbTotalLoad);
            this.Controls.Add(this.gridControl1);
            this.Name = "VirtualInterfaceControl";
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion


        public void StopUpdate()
        {}

        #region IIoInterfaceControl Members


        public void UpdateObject(object o, object owner)
        {
            virt = o as CVirtualItf;
        }

        #endregion

        #region IDiagnoseClient Members

        public void SetDiagnoserLoad(IDiagnoseProvider provider)
        {
            if (virt == null || provider == null)
                return;

            try
            {
                // If SetRequests throws, the exception is swallowed and seqNr keeps its earlier
                // value.
                seqNr = provider.SetRequests(new DiagnoseRequest[] { new DiagnoseRequest { RequestType = DiagnoseRequestType.DR_VirtualItfLoad } }, 1000);
            }
            catch
            { }
        }

        public void UpdateObject(string name, int sequenceNr, object[] objs)
        {
            if (seqNr != sequenceNr)
                return;

            // Only the first reply object is read. If it is not a CVirtualItfLoad, the rows are
            // cleared, and the grid is rebound only when it was not already empty.
            CVirtualItfLoad diag = objs[0] as CVirtualItfLoad;

            if (diag == null)
            {
                if (mods.Length != 0)
                {
                    mods = new VirtualModLoad[0];
                    this.gridControl1.DataSource = mods;
                }
                tbTotalLoad.Update("");
                return;
            }
            //sort
            Array.Sort(diag.Modules, compareDiag);

            if (diag.Modules.Length != mods.Length)
            {
                mods = new VirtualModLoad[diag.Modules.Length];
                for (int i = 0; i < mods.Length; i++)
                    mods[i] = new VirtualModLoad(diag.Modules[i]);
                this.gridControl1.DataSource = mods;
            }
            else
            {
                // With the same count, each row compares its values, and only the rows that
                // changed are repainted.
                for (int i = 0; i < mods.Length; i++)
                {
                    if (mods[i].Update(diag.Modules[i]))
                        this.gridView1.InvalidateRow(i);
                }
            }
            // A TotalLoad of 0.4567 is shown as "45.67 %".
            tbTotalLoad.Update((diag.TotalLoad * 100.0f).ToString("f2") + " %");
        }

        #endregion

        /// <summary>
        /// Null or empty names give -1 without touching the cache.
        /// </summary>
        private int GetModuleNumber(string name)
        {
            if (string.IsNullOrEmpty(name))
                return -1;

            int output;
            if (!moduleNumbers.TryGetValue(name, out output))
            {
                output = DetermineModuleNumber(name);
                moduleNumbers[name] = output;
            }
            return output;
        }

        /// <summary>
        /// For "Drive(12)" (length 9) the last '(' is at index 5, so Substring(6, 9 - 5 - 2 = 2)
        /// yields "12" and 12 is returned. "Drive()", "Drive(x)" and "Drive" each give -1.
        /// </summary>
        private int DetermineModuleNumber(string name)
        {
            //determine the module number, which is the number between the last '(' and ')' in the name, -1 if not found
            if (!name.EndsWith(")"))
                return -1;

            int index1 = name.LastIndexOf('(');
            if (index1 < 0 || index1 == name.Length - 2)
                return -1; //not found or empty brackets
                        
            int number;//in between
            if (!int.TryParse(name.Substring(index1 + 1, name.Length - index1 - 2), out number))
                return -1; //not a number
            return number;
        }

        /// <summary>
        /// Orders modules ascending by bracket number. Names without one get -1 and so come before
        /// those with non-negative numbers, and equal numbers fall back to StringNumericComparer on
        /// the names. For example, "B(2)" comes before "A(10)".
        /// </summary>
        private int compareDiag(CVirtualModLoad x, CVirtualModLoad y)
        {
            int num1 = GetModuleNumber(x.Name);
            int num2 = GetModuleNumber(y.Name);

            if (num1 == num2)
                return StringNumericComparer.Compare(x.Name, y.Name); //compare strings
            else if (num1 < num2)
                return -1;
            return 1;
        }

        /// <summary>
        /// Replaces the default indicator content with the row handle, drawn right-aligned with a
        /// 4-pixel right margin and 2 pixels down. Data rows start at handle 0, so the first row
        /// shows 0, and negative handles keep the default drawing.
        /// </summary>
        private void gridView1_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;
            if ((e.RowHandle < 0) || (view == null))
                return;
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);
            if (format == null)
            {
                format = new StringFormat();
                format.Alignment = StringAlignment.Far;
            }
            Rectangle rect = new Rectangle(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
            e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(), rect, format);
            e.Handled = true;
        }

        private void gridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;
            if (view == null)
                return;
            VirtualModLoad mod = view.GetRow(e.RowHandle) as VirtualModLoad;
            if (mod == null)
                return;
            // The name cell is drawn by hand: first the background, then the module-type icon 1
            // pixel in, then the name shifted past the icon plus 3 pixels, e.g. 19 pixels for a
            // 16-pixel icon.
            if (e.Column == colName)
            {
                e.Appearance.DrawBackground(e.Cache, e.Bounds);

                int image = ModuleTypeImageIndex.GetImageIndex(mod.ModuleType);
                SignalTreeImageList.List.Draw(e.Graphics, e.Bounds.X + 1, e.Bounds.Y, image);

                Rectangle textbounds = e.Bounds;
                textbounds.Offset(1 + SignalTreeImageList.List.ImageSize.Width + 2, 0);
                e.Appearance.DrawString(e.Cache, mod.Name, textbounds);
                e.Handled = true;

            }
            else if (e.Column == colSignals)
                e.DisplayText = mod.NrSignals;
            else if (e.Column == colLoad)
                e.DisplayText = mod.Load;

        }


    }
}

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// A grid row wrapping one CVirtualModLoad. While no diagnose object is held, its string
    /// properties return empty text and ModuleType returns itfNone.
    /// </summary>
    class VirtualModLoad
    {
        CVirtualModLoad diag;

        public VirtualModLoad(CVirtualModLoad diag)
        {
            this.diag = diag;
        }

        /// <summary>
        /// Returns true only when the shown values change. The same reference gives false. A null
        /// on either side, or a different name, signal count or load, stores the new object and
        /// gives true. A new object with equal values is not stored.
        /// </summary>
        public bool Update(CVirtualModLoad newDiag)
        {
            if (diag == newDiag)
                return false;

            if (diag == null || newDiag == null || diag.Name != newDiag.Name || diag.NrSignals != newDiag.NrSignals || diag.Load != newDiag.Load)
            {
                diag = newDiag;
                return true;
            }
            return false;
        }

        public string Name
        {
            get
            {
                if (diag == null)
                    return "";
                return diag.Name;
            }
        }

        public ModuleType ModuleType
        {
            get
            {
                if (diag == null)
                    return qualelia.IoConfiguration.ModuleType.itfNone;
                return diag.ModType;
            }
        }

        public string NrSignals
        {
            get
            {
                if (diag == null)
                    return "";
                return diag.NrSignals.ToString();
            }
        }

        public string Load
        {
            get
            {
                if (diag == null)
                    return "";
                // A Load of 0.125 is shown as "12.50 %".
                return (diag.Load * 100.0f).ToString("f2") + " %";
            }
        }

    }
}
