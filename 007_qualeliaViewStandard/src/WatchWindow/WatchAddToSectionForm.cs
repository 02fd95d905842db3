/*
 * Modal dialog where the user picks an existing watch section from a combo box or types a new
 * name, closed by OK or Enter and by Cancel or Escape through the buttons' DialogResult values.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;


namespace qualelia.View.Standard.WatchWindow
{
    class WatchAddToSectionForm : Form
    {
        private System.ComponentModel.IContainer components;

        public WatchAddToSectionForm(List<WatchSection> sections, WatchSection selectedSection)
        {
            InitializeComponent();
            // Items show through WatchSection.ToString, so the list displays section names.
            cbSections.Items.AddRange(sections.ToArray());
            cbSections.SelectedItem = selectedSection;
        }

        public string SelectedSection
        {
            // Returns the typed text, not the selected object, so a name matching no section comes
            // back unchanged.
            get { return cbSections.Text; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WatchAddToSectionForm));
            this.cbSections = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btOk = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();

            resources.ApplyResources(this.cbSections, "cbSections");
            this.cbSections.FormattingEnabled = true;
            this.cbSections.Name = "cbSections";

            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";

            resources.ApplyResources(this.btOk, "btOk");
            this.btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOk.Name = "btOk";
            this.btOk.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;

            this.AcceptButton = this.btOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOk);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbSections);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WatchAddToSectionForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private System.Windows.Forms.ComboBox cbSections;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btOk;
        private System.Windows.Forms.Button btCancel;
    }
}
