using System;
using System.Windows.Forms;

namespace qualelia.Client.IoManager
{
    partial class LookupGrid
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LookupGrid));
            this.btUp = new System.Windows.Forms.Button();
            this.btDown = new System.Windows.Forms.Button();
            this.btPaste = new System.Windows.Forms.Button();
            this.btCopy = new System.Windows.Forms.Button();
            this.btDelete = new System.Windows.Forms.Button();
            this.grid = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colKey = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.lbValueForUnknownKey = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tbDefaultValue = new System.Windows.Forms.TextBox();
            this.lbKeyIsNumOrText = new System.Windows.Forms.Label();
            this.cbKeyType = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // btUp
            // 
            resources.ApplyResources(this.btUp, "btUp");
            this.btUp.Name = "btUp";
            // 
            // btDown
            // 
            resources.ApplyResources(this.btDown, "btDown");
            this.btDown.Name = "btDown";
            // 
            // btPaste
            // 
            resources.ApplyResources(this.btPaste, "btPaste");
            this.btPaste.Image = global::qualelia.Client.IOManagerResources.qualeliaApplications_Edit_icon_16;
            this.btPaste.Name = "btPaste";
            this.toolTip.SetToolTip(this.btPaste, resources.GetString("btPaste.ToolTip"));
            // 
            // btCopy
            // 
            resources.ApplyResources(this.btCopy, "btCopy");
            this.btCopy.Image = global::qualelia.Client.IOManagerResources.qualeliaApplications_Copy_icon_16;
            this.btCopy.Name = "btCopy";
            this.toolTip.SetToolTip(this.btCopy, resources.GetString("btCopy.ToolTip"));
            // 
            // btDelete
            // 
            resources.ApplyResources(this.btDelete, "btDelete");
            this.btDelete.Name = "btDelete";
            // 
            // grid
            // 
            resources.ApplyResources(this.grid, "grid");
            this.grid.MainView = this.gridView;
            this.grid.Name = "grid";
            this.grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
            this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.Appearance.EvenRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.EvenRow.BackColor")));
            this.gridView.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridView.Appearance.OddRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.OddRow.BackColor")));
            this.gridView.Appearance.OddRow.Options.UseBackColor = true;
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colKey,
            this.colValue});
            this.gridView.GridControl = this.grid;
            this.gridView.Name = "gridView";
            this.gridView.OptionsBehavior.AutoPopulateColumns = false;
            this.gridView.OptionsCustomization.AllowColumnMoving = false;
            this.gridView.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridView.OptionsMenu.EnableColumnMenu = false;
            this.gridView.OptionsSelection.MultiSelect = true;
            this.gridView.OptionsView.EnableAppearanceEvenRow = true;
            this.gridView.OptionsView.EnableAppearanceOddRow = true;
            this.gridView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.ShownEditor += new System.EventHandler(this.gridView_ShownEditor);
            // 
            // colKey
            // 
            resources.ApplyResources(this.colKey, "colKey");
            this.colKey.ColumnEdit = this.repositoryItemTextEdit1;
            this.colKey.FieldName = "NumericKey";
            this.colKey.Name = "colKey";
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // colValue
            // 
            resources.ApplyResources(this.colValue, "colValue");
            this.colValue.ColumnEdit = this.repositoryItemTextEdit1;
            this.colValue.FieldName = "Value";
            this.colValue.Name = "colValue";
            // 
            // lbValueForUnknownKey
            // 
            resources.ApplyResources(this.lbValueForUnknownKey, "lbValueForUnknownKey");
            this.lbValueForUnknownKey.Name = "lbValueForUnknownKey";
            // 
            // tbDefaultValue
            // 
            resources.ApplyResources(this.tbDefaultValue, "tbDefaultValue");
            this.tbDefaultValue.Name = "tbDefaultValue";
            // 
            // lbKeyIsNumOrText
            // 
            resources.ApplyResources(this.lbKeyIsNumOrText, "lbKeyIsNumOrText");
            this.lbKeyIsNumOrText.Name = "lbKeyIsNumOrText";
            // 
            // cbKeyType
            // 
            this.cbKeyType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbKeyType.FormattingEnabled = true;
            resources.ApplyResources(this.cbKeyType, "cbKeyType");
            this.cbKeyType.Name = "cbKeyType";
            this.cbKeyType.SelectedIndexChanged += new System.EventHandler(this.cbKeyType_SelectedIndexChanged);
            // 
            // LookupGrid
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbKeyType);
            this.Controls.Add(this.lbKeyIsNumOrText);
            this.Controls.Add(this.tbDefaultValue);
            this.Controls.Add(this.lbValueForUnknownKey);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.btUp);
            this.Controls.Add(this.btDown);
            this.Controls.Add(this.btPaste);
            this.Controls.Add(this.btCopy);
            this.Controls.Add(this.btDelete);
            this.Name = "LookupGrid";
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btUp;
        private System.Windows.Forms.Button btDown;
        private System.Windows.Forms.Button btPaste;
        private System.Windows.Forms.Button btCopy;
        private System.Windows.Forms.Button btDelete;
        private DevExpress.XtraGrid.GridControl grid;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private DevExpress.XtraGrid.Columns.GridColumn colKey;
        private DevExpress.XtraGrid.Columns.GridColumn colValue;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private Label lbValueForUnknownKey;
        private ToolTip toolTip;
        private TextBox tbDefaultValue;
        private Label lbKeyIsNumOrText;
        private ComboBox cbKeyType;
    }
}
