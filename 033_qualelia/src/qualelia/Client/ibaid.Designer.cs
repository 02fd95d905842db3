namespace qualelia.Client
{
    partial class ibaid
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ibaid));
			this.lbClusterAddress = new System.Windows.Forms.Label();
			this.cbAckMode = new System.Windows.Forms.ComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.numMsgTimeoutMs = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.tbClusterAddress = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.cbClusterSecurity = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.btImportFile = new System.Windows.Forms.Button();
			this.btAddParameter = new System.Windows.Forms.Button();
			this.btDeleteParameter = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.numLingerMs = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.pnlGeneral = new System.Windows.Forms.Panel();
			this.btExportToFile = new System.Windows.Forms.Button();
			this.paramGrid = new DevExpress.XtraGrid.GridControl();
			this._viewParam = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.keyGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.valGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.pnlClusterAddress = new System.Windows.Forms.Panel();
			this.pnlClusterSSL = new System.Windows.Forms.Panel();
			this.ksscCluster = new ibagj();
			this.pnlClusterSASL = new System.Windows.Forms.Panel();
			this.ksaslCluster = new ibagi();
			this.pnlSchemRegAddress = new System.Windows.Forms.Panel();
			this.lbSchemRegAddress = new System.Windows.Forms.Label();
			this.tbSchemRegAddress = new System.Windows.Forms.TextBox();
			this.cbSchemRegSecurity = new System.Windows.Forms.ComboBox();
			this.pnlSchemRegSSL = new System.Windows.Forms.Panel();
			this.ksscSchemReg = new ibagj();
			this.pnlSchemRegSASL = new System.Windows.Forms.Panel();
			this.tbSchemRegPassDummy = new System.Windows.Forms.TextBox();
			this.tbSchemRegUsername = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.ckUseSchemReg = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.numMsgTimeoutMs)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numLingerMs)).BeginInit();
			this.pnlGeneral.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.paramGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._viewParam)).BeginInit();
			this.pnlClusterAddress.SuspendLayout();
			this.pnlClusterSSL.SuspendLayout();
			this.pnlClusterSASL.SuspendLayout();
			this.pnlSchemRegAddress.SuspendLayout();
			this.pnlSchemRegSSL.SuspendLayout();
			this.pnlSchemRegSASL.SuspendLayout();
			this.SuspendLayout();
			// 
			// lbClusterAddress
			// 
			resources.ApplyResources(this.lbClusterAddress, "lbClusterAddress");
			this.lbClusterAddress.Name = "lbClusterAddress";
			// 
			// cbAckMode
			// 
			this.cbAckMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbAckMode.FormattingEnabled = true;
			resources.ApplyResources(this.cbAckMode, "cbAckMode");
			this.cbAckMode.Name = "cbAckMode";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// numMsgTimeoutMs
			// 
			resources.ApplyResources(this.numMsgTimeoutMs, "numMsgTimeoutMs");
			this.numMsgTimeoutMs.Maximum = new decimal(new int[] {
            600,
            0,
            0,
            0});
			this.numMsgTimeoutMs.Name = "numMsgTimeoutMs";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// tbClusterAddress
			// 
			resources.ApplyResources(this.tbClusterAddress, "tbClusterAddress");
			this.tbClusterAddress.Name = "tbClusterAddress";
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// cbClusterSecurity
			// 
			this.cbClusterSecurity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbClusterSecurity.FormattingEnabled = true;
			resources.ApplyResources(this.cbClusterSecurity, "cbClusterSecurity");
			this.cbClusterSecurity.Name = "cbClusterSecurity";
			this.cbClusterSecurity.SelectedIndexChanged += new System.EventHandler(this.SecurityChanged);
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// btImportFile
			// 
			resources.ApplyResources(this.btImportFile, "btImportFile");
			this.btImportFile.Image = global::qualelia.Client.Properties.Resources.ibaai;
			this.btImportFile.Name = "btImportFile";
			this.btImportFile.UseVisualStyleBackColor = true;
			this.btImportFile.Click += new System.EventHandler(this.ImportFileClicked);
			// 
			// btAddParameter
			// 
			resources.ApplyResources(this.btAddParameter, "btAddParameter");
			this.btAddParameter.Image = global::qualelia.Client.Properties.Resources.ibaap;
			this.btAddParameter.Name = "btAddParameter";
			this.btAddParameter.UseVisualStyleBackColor = true;
			this.btAddParameter.Click += new System.EventHandler(this.OnAddParameterClicked);
			// 
			// btDeleteParameter
			// 
			resources.ApplyResources(this.btDeleteParameter, "btDeleteParameter");
			this.btDeleteParameter.Image = global::qualelia.Client.Properties.Resources.ibaas;
			this.btDeleteParameter.Name = "btDeleteParameter";
			this.btDeleteParameter.UseVisualStyleBackColor = true;
			this.btDeleteParameter.Click += new System.EventHandler(this.OnDeleteParameterClicked);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// numLingerMs
			// 
			resources.ApplyResources(this.numLingerMs, "numLingerMs");
			this.numLingerMs.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.numLingerMs.Name = "numLingerMs";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// pnlGeneral
			// 
			this.pnlGeneral.Controls.Add(this.btExportToFile);
			this.pnlGeneral.Controls.Add(this.paramGrid);
			this.pnlGeneral.Controls.Add(this.label3);
			this.pnlGeneral.Controls.Add(this.label7);
			this.pnlGeneral.Controls.Add(this.btDeleteParameter);
			this.pnlGeneral.Controls.Add(this.numLingerMs);
			this.pnlGeneral.Controls.Add(this.cbAckMode);
			this.pnlGeneral.Controls.Add(this.btAddParameter);
			this.pnlGeneral.Controls.Add(this.label2);
			this.pnlGeneral.Controls.Add(this.label6);
			this.pnlGeneral.Controls.Add(this.label5);
			this.pnlGeneral.Controls.Add(this.label4);
			this.pnlGeneral.Controls.Add(this.numMsgTimeoutMs);
			this.pnlGeneral.Controls.Add(this.btImportFile);
			resources.ApplyResources(this.pnlGeneral, "pnlGeneral");
			this.pnlGeneral.Name = "pnlGeneral";
			// 
			// btExportToFile
			// 
			resources.ApplyResources(this.btExportToFile, "btExportToFile");
			this.btExportToFile.Image = global::qualelia.Client.Properties.Resources.ibaac;
			this.btExportToFile.Name = "btExportToFile";
			this.btExportToFile.UseVisualStyleBackColor = true;
			this.btExportToFile.Click += new System.EventHandler(this.OnExportToFileClicked);
			// 
			// paramGrid
			// 
			resources.ApplyResources(this.paramGrid, "paramGrid");
			this.paramGrid.EmbeddedNavigator.Margin = ((System.Windows.Forms.Padding)(resources.GetObject("paramGrid.EmbeddedNavigator.Margin")));
			this.paramGrid.MainView = this._viewParam;
			this.paramGrid.Name = "paramGrid";
			this.paramGrid.TabStop = false;
			this.paramGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._viewParam});
			// 
			// _viewParam
			// 
			this._viewParam.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.keyGridColumn,
            this.valGridColumn});
			this._viewParam.GridControl = this.paramGrid;
			this._viewParam.Name = "_viewParam";
			this._viewParam.OptionsBehavior.AutoSelectAllInEditor = false;
			this._viewParam.OptionsBehavior.KeepGroupExpandedOnSorting = false;
			this._viewParam.OptionsCustomization.AllowColumnMoving = false;
			this._viewParam.OptionsCustomization.AllowFilter = false;
			this._viewParam.OptionsCustomization.AllowGroup = false;
			this._viewParam.OptionsCustomization.AllowSort = false;
			this._viewParam.OptionsMenu.EnableColumnMenu = false;
			this._viewParam.OptionsMenu.EnableFooterMenu = false;
			this._viewParam.OptionsMenu.EnableGroupPanelMenu = false;
			this._viewParam.OptionsNavigation.AutoMoveRowFocus = false;
			this._viewParam.OptionsSelection.EnableAppearanceFocusedCell = false;
			this._viewParam.OptionsSelection.EnableAppearanceFocusedRow = false;
			this._viewParam.OptionsSelection.EnableAppearanceHideSelection = false;
			this._viewParam.OptionsSelection.MultiSelect = true;
			this._viewParam.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			this._viewParam.OptionsView.ShowGroupPanel = false;
			// 
			// keyGridColumn
			// 
			resources.ApplyResources(this.keyGridColumn, "keyGridColumn");
			this.keyGridColumn.FieldName = "Key";
			this.keyGridColumn.Name = "keyGridColumn";
			// 
			// valGridColumn
			// 
			resources.ApplyResources(this.valGridColumn, "valGridColumn");
			this.valGridColumn.FieldName = "Value";
			this.valGridColumn.Name = "valGridColumn";
			// 
			// pnlClusterAddress
			// 
			this.pnlClusterAddress.Controls.Add(this.lbClusterAddress);
			this.pnlClusterAddress.Controls.Add(this.label11);
			this.pnlClusterAddress.Controls.Add(this.tbClusterAddress);
			this.pnlClusterAddress.Controls.Add(this.cbClusterSecurity);
			resources.ApplyResources(this.pnlClusterAddress, "pnlClusterAddress");
			this.pnlClusterAddress.Name = "pnlClusterAddress";
			// 
			// pnlClusterSSL
			// 
			this.pnlClusterSSL.Controls.Add(this.ksscCluster);
			resources.ApplyResources(this.pnlClusterSSL, "pnlClusterSSL");
			this.pnlClusterSSL.Name = "pnlClusterSSL";
			// 
			// ksscCluster
			// 
			resources.ApplyResources(this.ksscCluster, "ksscCluster");
			this.ksscCluster.Name = "ksscCluster";
			// 
			// pnlClusterSASL
			// 
			this.pnlClusterSASL.Controls.Add(this.ksaslCluster);
			resources.ApplyResources(this.pnlClusterSASL, "pnlClusterSASL");
			this.pnlClusterSASL.Name = "pnlClusterSASL";
			// 
			// ksaslCluster
			// 
			resources.ApplyResources(this.ksaslCluster, "ksaslCluster");
			this.ksaslCluster.Name = "ksaslCluster";
			// 
			// pnlSchemRegAddress
			// 
			this.pnlSchemRegAddress.Controls.Add(this.ckUseSchemReg);
			this.pnlSchemRegAddress.Controls.Add(this.lbSchemRegAddress);
			this.pnlSchemRegAddress.Controls.Add(this.tbSchemRegAddress);
			this.pnlSchemRegAddress.Controls.Add(this.cbSchemRegSecurity);
			resources.ApplyResources(this.pnlSchemRegAddress, "pnlSchemRegAddress");
			this.pnlSchemRegAddress.Name = "pnlSchemRegAddress";
			// 
			// lbSchemRegAddress
			// 
			resources.ApplyResources(this.lbSchemRegAddress, "lbSchemRegAddress");
			this.lbSchemRegAddress.Name = "lbSchemRegAddress";
			// 
			// tbSchemRegAddress
			// 
			resources.ApplyResources(this.tbSchemRegAddress, "tbSchemRegAddress");
			this.tbSchemRegAddress.Name = "tbSchemRegAddress";
			// 
			// cbSchemRegSecurity
			// 
			this.cbSchemRegSecurity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSchemRegSecurity.FormattingEnabled = true;
			resources.ApplyResources(this.cbSchemRegSecurity, "cbSchemRegSecurity");
			this.cbSchemRegSecurity.Name = "cbSchemRegSecurity";
			this.cbSchemRegSecurity.SelectedIndexChanged += new System.EventHandler(this.SchemaRegSecurityChanged);
			// 
			// pnlSchemRegSSL
			// 
			this.pnlSchemRegSSL.Controls.Add(this.ksscSchemReg);
			resources.ApplyResources(this.pnlSchemRegSSL, "pnlSchemRegSSL");
			this.pnlSchemRegSSL.Name = "pnlSchemRegSSL";
			// 
			// ksscSchemReg
			// 
			resources.ApplyResources(this.ksscSchemReg, "ksscSchemReg");
			this.ksscSchemReg.Name = "ksscSchemReg";
			// 
			// pnlSchemRegSASL
			// 
			this.pnlSchemRegSASL.Controls.Add(this.tbSchemRegPassDummy);
			this.pnlSchemRegSASL.Controls.Add(this.tbSchemRegUsername);
			this.pnlSchemRegSASL.Controls.Add(this.label10);
			this.pnlSchemRegSASL.Controls.Add(this.label13);
			resources.ApplyResources(this.pnlSchemRegSASL, "pnlSchemRegSASL");
			this.pnlSchemRegSASL.Name = "pnlSchemRegSASL";
			// 
			// tbSchemRegPassDummy
			// 
			resources.ApplyResources(this.tbSchemRegPassDummy, "tbSchemRegPassDummy");
			this.tbSchemRegPassDummy.Name = "tbSchemRegPassDummy";
			// 
			// tbSchemRegUsername
			// 
			resources.ApplyResources(this.tbSchemRegUsername, "tbSchemRegUsername");
			this.tbSchemRegUsername.Name = "tbSchemRegUsername";
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// ckUseSchemReg
			// 
			resources.ApplyResources(this.ckUseSchemReg, "ckUseSchemReg");
			this.ckUseSchemReg.Name = "ckUseSchemReg";
			this.ckUseSchemReg.UseVisualStyleBackColor = true;
			this.ckUseSchemReg.CheckedChanged += new System.EventHandler(this.OnUseSchemRegCheckedChanged);
			// 
			// KafkaGeneralSettingsCtrl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pnlGeneral);
			this.Controls.Add(this.pnlSchemRegSSL);
			this.Controls.Add(this.pnlSchemRegSASL);
			this.Controls.Add(this.pnlSchemRegAddress);
			this.Controls.Add(this.pnlClusterSSL);
			this.Controls.Add(this.pnlClusterSASL);
			this.Controls.Add(this.pnlClusterAddress);
			this.Name = "KafkaGeneralSettingsCtrl";
			((System.ComponentModel.ISupportInitialize)(this.numMsgTimeoutMs)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numLingerMs)).EndInit();
			this.pnlGeneral.ResumeLayout(false);
			this.pnlGeneral.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.paramGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._viewParam)).EndInit();
			this.pnlClusterAddress.ResumeLayout(false);
			this.pnlClusterAddress.PerformLayout();
			this.pnlClusterSSL.ResumeLayout(false);
			this.pnlClusterSASL.ResumeLayout(false);
			this.pnlSchemRegAddress.ResumeLayout(false);
			this.pnlSchemRegAddress.PerformLayout();
			this.pnlSchemRegSSL.ResumeLayout(false);
			this.pnlSchemRegSASL.ResumeLayout(false);
			this.pnlSchemRegSASL.PerformLayout();
			this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lbClusterAddress;
        private System.Windows.Forms.ComboBox cbAckMode;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown numMsgTimeoutMs;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbClusterAddress;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ComboBox cbClusterSecurity;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btImportFile;
        private System.Windows.Forms.Button btAddParameter;
        private System.Windows.Forms.Button btDeleteParameter;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numLingerMs;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel pnlGeneral;
        private System.Windows.Forms.Panel pnlClusterAddress;
        private System.Windows.Forms.Panel pnlClusterSSL;
        private ibagj ksscCluster;
        private System.Windows.Forms.Panel pnlClusterSASL;
        private ibagi ksaslCluster;
        private System.Windows.Forms.Panel pnlSchemRegAddress;
        private System.Windows.Forms.Label lbSchemRegAddress;
        private System.Windows.Forms.TextBox tbSchemRegAddress;
        private System.Windows.Forms.ComboBox cbSchemRegSecurity;
        private System.Windows.Forms.Panel pnlSchemRegSSL;
        private ibagj ksscSchemReg;
        private System.Windows.Forms.Panel pnlSchemRegSASL;
        private System.Windows.Forms.TextBox tbSchemRegPassDummy;
        private System.Windows.Forms.TextBox tbSchemRegUsername;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label13;
        private DevExpress.XtraGrid.GridControl paramGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView _viewParam;
        private DevExpress.XtraGrid.Columns.GridColumn keyGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn valGridColumn;
        private System.Windows.Forms.Button btExportToFile;
        private System.Windows.Forms.CheckBox ckUseSchemReg;
    }
}
