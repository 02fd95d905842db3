/*
 * Shows a modal dialog where the user picks one data store type from the flags passed in. The
 * dialog also shows the current and maximum store counts, and stores the chosen type under the
 * "Archiver"/"DatastoreWizard" profile entry. The constructor fills the list and preselects the
 * stored type, falling back to the first item. A selection change switches the count panels and
 * the info text. The OK handler writes the choice back and closes the dialog, and the caller then
 * reads SelectedType.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Logging.Messages;
using qualelia.Server.Archiver;
using qualelia.Utility;
namespace qualelia.Client.Archiver
{
    internal class DatastoreWizard : System.Windows.Forms.Form
    {
        #region UI Controls
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ListView lvType;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Label lbActDatastores;
        private System.Windows.Forms.Label lbActUltrastores;
        private System.Windows.Forms.TextBox tbActStores;
        private System.Windows.Forms.TextBox tbActLiteStores;
        private System.Windows.Forms.Label lbDataStoreInfo;
        private System.Windows.Forms.Panel pnlLiteStores;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Panel pnlNormalStores;
        #endregion

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;
        /// <summary>
        /// Set only in the constructor, true when maxLiteDSCount is above zero; it decides whether
        /// the lite-store count panel may be shown.
        /// </summary>
        private bool showLiteStores;
        /// <summary>
        /// Holds the profile value until OK is clicked, so after Cancel SelectedType still returns
        /// the stored or default type, not the highlighted item.
        /// </summary>
        private DataStoreType selectedType;

        public DatastoreWizard(DataStoreType activeStores, int currentDSCount, int maxDSCount, int currentLiteDSCount, int maxLiteDSCount)
        {
            InitializeComponent();

            lvType.SmallImageList = ibagn.Instance.TreeImages;
            // Normal is the default when the profile holds no value.
            selectedType = (DataStoreType)Profiler.ReadProfileInt("Archiver", "DatastoreWizard", (int)DataStoreType.Normal);

            // Visits the single bits 1, 2, 4 … 256 (the next shift gives 512, which fails i <
            // 511), so a type is listed only if its value is one of these bits.
            for (int i = 1; i < 511; i <<= 1)
            {
                DataStoreType type = (DataStoreType)i;
                if (activeStores.HasFlag(type))
                    lvType.Items.Add(ibagn.GetStoreTypeName(type), ibagn.GetStoreTypeImage(type)).Tag = type;
            }

            // If the stored type is not among the listed items, nothing is selected here.
            foreach (ListViewItem item in lvType.Items)
            {
                if (selectedType == (DataStoreType)item.Tag)
                    item.Selected = true;
            }

            // Precondition: activeStores must contain at least one of the visited bits, otherwise
            // the list is empty and Items[0] throws.
            if (lvType.SelectedItems.Count == 0)
                lvType.Items[0].Selected = true;

            // Shown as "current/max", for example 3 and 10 give "3/10".
            tbActStores.Text = currentDSCount + "/" + maxDSCount;
            if (maxLiteDSCount >0)
            {
                showLiteStores = true;
                tbActLiteStores.Text = currentLiteDSCount + "/" + maxLiteDSCount;
            }
            else
                showLiteStores = false;
            lvType.Select();
        }

        public DataStoreType SelectedType => selectedType;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(DatastoreWizard));
            this.label2 = new System.Windows.Forms.Label();
            this.lvType = new System.Windows.Forms.ListView();
            this.btCancel = new System.Windows.Forms.Button();
            this.btOK = new System.Windows.Forms.Button();
            this.lbActDatastores = new System.Windows.Forms.Label();
            this.lbActUltrastores = new System.Windows.Forms.Label();
            this.tbActStores = new System.Windows.Forms.TextBox();
            this.tbActLiteStores = new System.Windows.Forms.TextBox();
            this.lbDataStoreInfo = new System.Windows.Forms.Label();
            this.pnlLiteStores = new System.Windows.Forms.Panel();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlNormalStores = new System.Windows.Forms.Panel();
            this.pnlLiteStores.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.pnlNormalStores.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lvType
            // 
            resources.ApplyResources(this.lvType, "lvType");
            this.lvType.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lvType.HideSelection = false;
            this.lvType.MultiSelect = false;
            this.lvType.Name = "lvType";
            this.lvType.UseCompatibleStateImageBehavior = false;
            this.lvType.View = System.Windows.Forms.View.List;
            this.lvType.SelectedIndexChanged += new System.EventHandler(this.lvType_SelectedIndexChanged);
            this.lvType.DoubleClick += new System.EventHandler(this.lvType_DoubleClick);
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // btOK
            // 
            resources.ApplyResources(this.btOK, "btOK");
            this.btOK.Name = "btOK";
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // lbActDatastores
            // 
            resources.ApplyResources(this.lbActDatastores, "lbActDatastores");
            this.lbActDatastores.Name = "lbActDatastores";
            // 
            // lbActUltrastores
            // 
            resources.ApplyResources(this.lbActUltrastores, "lbActUltrastores");
            this.lbActUltrastores.Name = "lbActUltrastores";
            // 
            // tbActStores
            // 
            resources.ApplyResources(this.tbActStores, "tbActStores");
            this.tbActStores.Name = "tbActStores";
            this.tbActStores.ReadOnly = true;
            // 
            // tbActLiteStores
            // 
            resources.ApplyResources(this.tbActLiteStores, "tbActLiteStores");
            this.tbActLiteStores.Name = "tbActLiteStores";
            this.tbActLiteStores.ReadOnly = true;
            // 
            // lbDataStoreInfo
            // 
            resources.ApplyResources(this.lbDataStoreInfo, "lbDataStoreInfo");
            this.lbDataStoreInfo.Name = "lbDataStoreInfo";
            // 
            // pnlLiteStores
            // 
            resources.ApplyResources(this.pnlLiteStores, "pnlLiteStores");
            this.pnlLiteStores.Controls.Add(this.lbActUltrastores);
            this.pnlLiteStores.Controls.Add(this.tbActLiteStores);
            this.pnlLiteStores.Name = "pnlLiteStores";
            // 
            // pnlMain
            // 
            resources.ApplyResources(this.pnlMain, "pnlMain");
            this.pnlMain.Controls.Add(this.lbDataStoreInfo);
            this.pnlMain.Controls.Add(this.label2);
            this.pnlMain.Controls.Add(this.lvType);
            this.pnlMain.Name = "pnlMain";
            // 
            // pnlNormalStores
            // 
            resources.ApplyResources(this.pnlNormalStores, "pnlNormalStores");
            this.pnlNormalStores.Controls.Add(this.lbActDatastores);
            this.pnlNormalStores.Controls.Add(this.tbActStores);
            this.pnlNormalStores.Name = "pnlNormalStores";
            // 
            // DatastoreWizard
            // 
            this.AcceptButton = this.btOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ControlBox = false;
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.pnlNormalStores);
            this.Controls.Add(this.pnlLiteStores);
            this.Name = "DatastoreWizard";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.pnlLiteStores.ResumeLayout(false);
            this.pnlLiteStores.PerformLayout();
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.pnlNormalStores.ResumeLayout(false);
            this.pnlNormalStores.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Falls back to Normal when nothing is selected, and saves the choice before setting
        /// DialogResult, which closes the modal dialog; btOK has no DialogResult of its own, so
        /// this line is what ends the dialog.
        /// </summary>
        private void btOK_Click(object sender, EventArgs e)
        {
            selectedType = DataStoreType.Normal;
            if (lvType.SelectedItems.Count > 0)
                selectedType = (DataStoreType)lvType.SelectedItems[0].Tag;
            Profiler.WriteProfileInt("Archiver", "DatastoreWizard", (int)selectedType);
            DialogResult = DialogResult.OK;
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Double-clicking empty space does nothing; a click on an item accepts it like OK.
        /// </summary>
        private void lvType_DoubleClick(object sender, EventArgs e)
        {
            if (lvType.SelectedItems.Count > 0)
                btOK_Click(sender, e);
        }

        /// <summary>
        /// Leaving the selection empty keeps the previous panels and text.
        /// </summary>
        private void lvType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvType.SelectedItems.Count < 1)
                return;

            DataStoreType selected = (DataStoreType)lvType.SelectedItems[0].Tag;
            // The lite panel needs both a Normal selection and a positive lite limit; the normal
            // count panel needs only Normal.
            pnlLiteStores.Visible = (selected == DataStoreType.Normal) && showLiteStores;
            pnlNormalStores.Visible = selected == DataStoreType.Normal;
            // Each known type gets its info text by resource key; any other type clears the label.
            switch (selected)
            {
                case DataStoreType.Normal:
                    lbDataStoreInfo.Text = ibalm.ibaa("ArchiverInfoDatastore");
                    break;
                case DataStoreType.Qdr:
                    lbDataStoreInfo.Text = ibalm.ibaa("ArchiverInfoQDRDatastore");
                    break;
                case DataStoreType.HdTime:
                    lbDataStoreInfo.Text = ibalm.ibaa("ArchiverInfoHDTime");
                    break;
                case DataStoreType.HdEvent:
                    lbDataStoreInfo.Text = ibalm.ibaa("ArchiverInfoHDEvent");
                    break;
                case DataStoreType.HdLength:
                    lbDataStoreInfo.Text = ibalm.ibaa("ArchiverInfoHDLength");
                    break;
                case DataStoreType.DbTime:
                    lbDataStoreInfo.Text = ibalm.ibaa("ArchiverInfoDBTime");
                    break;
                case DataStoreType.KafkaTime:
                    lbDataStoreInfo.Text = ibalm.ibaa("ArchiverInfoKafkaTime");
                    break;
                case DataStoreType.MindSphere:
                    lbDataStoreInfo.Text = ibalm.ibaa("ArchiverInfoMindSphereTime");
                    break;
                case DataStoreType.Mqtt:
                    lbDataStoreInfo.Text = ibalm.ibaa("ArchiverInfoMqttTime");
                    break;
                default:
                    lbDataStoreInfo.Text = "";
                    break;
            }
        }
    }
}
