/*
 * Shows a dialog that lists command-line placeholders beside the text each one currently resolves
 * to, lets the user edit those texts, and hands them back. Initialize must run before the form is
 * shown or GetValues is called, because it builds the values list that the grid binds to and that
 * GetValues reads. The grid edits those same PlaceholderValue objects, so GetValues returns the
 * edited texts in the order of the items passed in.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.CommandButton.CommandSettingsControl
{
    internal class CmdLineTestForm : Form
    {
        [System.Reflection.Obfuscation]
        private class PlaceholderValue
        {
            public PlaceholderValue(string placeholder, string value)
            {
                Placeholder = placeholder;
                Value = value;
            }

            public string Placeholder { get; }

            public string Value { get; set; }
        }

        private List<PlaceholderValue> values;
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraGrid.GridControl gridControlPlaceholders;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewPlaceholders;
        private DevExpress.XtraGrid.Columns.GridColumn colPlaceholder;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemText;
        private DevExpress.XtraGrid.Columns.GridColumn colValue;
        private Button btOk;
        private Button btCancel;
        
        public CmdLineTestForm()
        {
            InitializeComponent();
        }

        public void Initialize(List<PlaceholderItem> items, IViewHost3 host)
        {
            // The as-cast yields null when the host offers no IDataProvider2, and that null is
            // then passed on to ApplyConfiguration and Remove.
            var provider = (host.GetService(typeof(qualelia.Client.Data.IDataProvider2)) as qualelia.Client.Data.IDataProvider2);
            values = new List<PlaceholderValue>(items.Count);
            foreach (var ph in items)
            {
                string val = "";
                // Static placeholders use their default text directly. Any other mode configures a
                // temporary DynValueText against the provider, reads its current text, turning
                // null into an empty string, and then calls Remove on it with the same provider.
                if (ph.Mode == PlaceholderMode.Static)
                    val = ph.Value.DefaultText;
                else
                {
                    DynValueText dyn = new DynValueText();
                    dyn.ApplyConfiguration(ph.Value, provider);
                    val = dyn.CurrentText ?? "";
                    ((DynValue)dyn).Remove(provider);
                }
                values.Add(new PlaceholderValue(ph.Placeholder, val));
            }

            gridControlPlaceholders.DataSource = values;
        }

        public string[] GetValues()
        {
            return values.Select(x => x.Value).ToArray();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only the Value column can be edited, because the Placeholder column is read-only.
        /// AutoPopulateColumns is off, so only these two columns appear. OK and Cancel are the
        /// form's accept and cancel buttons, so Enter and Esc close the dialog with those results.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CmdLineTestForm));
            this.gridControlPlaceholders = new DevExpress.XtraGrid.GridControl();
            this.gridViewPlaceholders = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colPlaceholder = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemText = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.btOk = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlPlaceholders)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewPlaceholders)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemText)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControlPlaceholders
            // 
            resources.ApplyResources(this.gridControlPlaceholders, "gridControlPlaceholders");
            this.gridControlPlaceholders.MainView = this.gridViewPlaceholders;
            this.gridControlPlaceholders.Name = "gridControlPlaceholders";
            this.gridControlPlaceholders.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemText});
            this.gridControlPlaceholders.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewPlaceholders});
            // 
            // gridViewPlaceholders
            // 
            this.gridViewPlaceholders.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colPlaceholder,
            this.colValue});
            this.gridViewPlaceholders.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewPlaceholders.GridControl = this.gridControlPlaceholders;
            this.gridViewPlaceholders.Name = "gridViewPlaceholders";
            this.gridViewPlaceholders.OptionsBehavior.AutoPopulateColumns = false;
            this.gridViewPlaceholders.OptionsCustomization.AllowFilter = false;
            this.gridViewPlaceholders.OptionsMenu.EnableColumnMenu = false;
            this.gridViewPlaceholders.OptionsMenu.EnableFooterMenu = false;
            this.gridViewPlaceholders.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewPlaceholders.OptionsView.ShowGroupPanel = false;
            // 
            // colPlaceholder
            // 
            resources.ApplyResources(this.colPlaceholder, "colPlaceholder");
            this.colPlaceholder.ColumnEdit = this.repositoryItemText;
            this.colPlaceholder.FieldName = "Placeholder";
            this.colPlaceholder.Name = "colPlaceholder";
            this.colPlaceholder.OptionsColumn.AllowEdit = false;
            this.colPlaceholder.OptionsColumn.ReadOnly = true;
            this.colPlaceholder.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
            // 
            // repositoryItemText
            // 
            resources.ApplyResources(this.repositoryItemText, "repositoryItemText");
            this.repositoryItemText.Name = "repositoryItemText";
            // 
            // colValue
            // 
            resources.ApplyResources(this.colValue, "colValue");
            this.colValue.ColumnEdit = this.repositoryItemText;
            this.colValue.FieldName = "Value";
            this.colValue.Name = "colValue";
            // 
            // btOk
            // 
            resources.ApplyResources(this.btOk, "btOk");
            this.btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOk.Name = "btOk";
            this.btOk.UseVisualStyleBackColor = true;
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // CmdLineTestForm
            // 
            this.AcceptButton = this.btOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOk);
            this.Controls.Add(this.gridControlPlaceholders);
            this.Name = "CmdLineTestForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.gridControlPlaceholders)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewPlaceholders)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemText)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
