namespace qualelia.Client.View
{
    public partial class ibaia
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit buttonEditText;
        private System.Windows.Forms.GroupBox gbEvents;
        private Crownwood.DotNetMagic.Controls.TreeControl tree;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnWizard;
        private DevExpress.XtraGrid.Columns.GridColumn colTextChannel;
        private DevExpress.XtraGrid.Columns.GridColumn colTextName;
        private qualelia.View.Utility.GroupBoxLine hTextfields;
        private DevExpress.XtraGrid.Views.Grid.GridView viewText;
        private DevExpress.XtraGrid.GridControl gridText;
        private DevExpress.XtraGrid.Columns.GridColumn colFloatFormat;
        private qualelia.View.Utility.GroupBoxLine hNumeric;
        private System.Windows.Forms.RichTextBox tbMsgFormat;
        private System.Windows.Forms.Panel panel1;
        private qualelia.View.Utility.GroupBoxLine hFormatting;
        private System.Windows.Forms.SplitContainer splitter;
        private System.Windows.Forms.Label lblComment2;
        private System.Windows.Forms.Label lblComment1;
        private System.Windows.Forms.TextBox tbComment2;
        private System.Windows.Forms.TextBox tbComment1;
        private System.Windows.Forms.TableLayoutPanel tablePanel;
        private System.Windows.Forms.Panel panel2;
        private DevExpress.XtraGrid.GridControl gridFloat;
        private DevExpress.XtraGrid.Views.Grid.GridView viewFloat;
        private DevExpress.XtraGrid.Columns.GridColumn colFloatName;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit buttonEditFloat;
        private DevExpress.XtraGrid.Columns.GridColumn colFloatChannel;
        private System.Windows.Forms.Label lblPriority;
        private qualelia.View.Utility.GroupBoxLine hProperties;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.ComboBox cbPriority;
        private System.Windows.Forms.ToolTip tipRecord;
        private System.Windows.Forms.Button btnAddEvent;
        private System.Windows.Forms.Button btnCopy;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage pageConfig;
        private System.Windows.Forms.TabPage pageView;
        private qualelia.View.Utility.GroupBoxLine hStyle;
        private qualelia.View.Utility.ButtonColorEdit btnColorFore;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.CheckBox cbItalic;
        private System.Windows.Forms.CheckBox cbBold;
        private qualelia.View.Utility.GroupBoxLine hTrend;
        private DevExpress.XtraGrid.GridControl gridSignals;
        private DevExpress.XtraGrid.Views.Grid.GridView viewSignals;
        private DevExpress.XtraGrid.Columns.GridColumn colSignal;
        private DevExpress.XtraGrid.Columns.GridColumn colSignalGraph;
        private DevExpress.XtraGrid.Columns.GridColumn colSignalAxis;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit popupEditSignal;
        private System.Windows.Forms.CheckBox cbTimeSpan;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox comboPostTime;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox comboPreTime;
        private System.Windows.Forms.CheckBox cbStyle;
        private System.Windows.Forms.CheckBox cbSignals;
        private System.Windows.Forms.NumericUpDown udPostTime;
        private System.Windows.Forms.NumericUpDown udPreTime;
        private qualelia.View.Utility.ButtonColorEdit btnColorBack;
        private System.Windows.Forms.Button btnSignalsRemove;
        private System.Windows.Forms.Panel pnlBtnFloat;
        private System.Windows.Forms.Button btnRemoveFieldFloat;
        private System.Windows.Forms.Button btnAddFieldFloat;
        private System.Windows.Forms.Panel pnlBtnText;
        private System.Windows.Forms.Button btnRemoveFieldText;
        private System.Windows.Forms.Button btnAddFieldText;
        private System.Windows.Forms.ImageList signalsImages;
        private DevExpress.XtraEditors.DropDownButton btnSignalsAdd;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.Button btnAddGroup;
        private qualelia.View.Utility.GroupBoxLine hTrigger;
        private TriggeringControl ctrlTrigger;
        private System.Windows.Forms.Panel pnlConnErr;
        private System.Windows.Forms.Button btnConnErr;
    }
}
