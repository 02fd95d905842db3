/*
 * Edits a float display format from a grid cell: digits before the point, decimals and plus-sign
 * mode. EmailFormatEditor gives the grid a read-only button editor. Its ellipsis button opens
 * EmailFormatEditForm on the cell's EventFloatFormat. The form previews every change with a
 * scratch format and copies the settings into the passed-in object only on OK, so Cancel leaves it
 * untouched.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;

namespace qualelia.Controls
{
    public class EmailFormatEditForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Label lbExample1;
        private System.Windows.Forms.Label lbExample2;
        private System.Windows.Forms.NumericUpDown spBefore;
        private System.Windows.Forms.NumericUpDown spAfter;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbPlus;

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The caller's object, written only by OnOk.
        /// </summary>
        private qualelia.Server.Archiver.EventFloatFormat m_format;

        public EmailFormatEditForm(qualelia.Server.Archiver.EventFloatFormat format)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            m_format = format;
            // Each assignment raises ValueChanged or SelectedIndexChanged, so the examples refresh
            // while loading. Values outside the spinner ranges (1–20 digits, 0–15 decimals) throw,
            // as does a plus-sign index beyond the three entries.
            this.spAfter.Value = format.NrDecimals;
            this.spBefore.Value = format.NrDigits;
            this.cbPlus.SelectedIndex = (int)format.PlusSign;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmailFormatEditForm));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lbExample1 = new System.Windows.Forms.Label();
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.lbExample2 = new System.Windows.Forms.Label();
            this.spBefore = new System.Windows.Forms.NumericUpDown();
            this.spAfter = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.cbPlus = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.spBefore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spAfter)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // lbExample1
            // 
            resources.ApplyResources(this.lbExample1, "lbExample1");
            this.lbExample1.Name = "lbExample1";
            // 
            // btOK
            // 
            resources.ApplyResources(this.btOK, "btOK");
            this.btOK.Name = "btOK";
            this.btOK.Click += new System.EventHandler(this.OnOk);
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.Click += new System.EventHandler(this.OnCancel);
            // 
            // lbExample2
            // 
            resources.ApplyResources(this.lbExample2, "lbExample2");
            this.lbExample2.Name = "lbExample2";
            // 
            // spBefore
            // 
            resources.ApplyResources(this.spBefore, "spBefore");
            this.spBefore.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.spBefore.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spBefore.Name = "spBefore";
            this.spBefore.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spBefore.ValueChanged += new System.EventHandler(this.OnChanged);
            // 
            // spAfter
            // 
            resources.ApplyResources(this.spAfter, "spAfter");
            this.spAfter.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.spAfter.Name = "spAfter";
            this.spAfter.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spAfter.ValueChanged += new System.EventHandler(this.OnChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // cbPlus
            // 
            resources.ApplyResources(this.cbPlus, "cbPlus");
            this.cbPlus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPlus.FormattingEnabled = true;
            this.cbPlus.Items.AddRange(new object[] {
            resources.GetString("cbPlus.Items"),
            resources.GetString("cbPlus.Items1"),
            resources.GetString("cbPlus.Items2")});
            this.cbPlus.Name = "cbPlus";
            this.cbPlus.SelectedIndexChanged += new System.EventHandler(this.OnChanged);
            // 
            // EmailFormatEditForm
            // 
            this.AcceptButton = this.btOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ControlBox = false;
            this.Controls.Add(this.cbPlus);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.spAfter);
            this.Controls.Add(this.spBefore);
            this.Controls.Add(this.lbExample2);
            this.Controls.Add(this.lbExample1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.Name = "EmailFormatEditForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.spBefore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spAfter)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        private void OnChanged(object sender, System.EventArgs e)
        {
            OnChanged();
        }

        /// <summary>
        /// Builds a scratch format from the controls, so previewing never alters m_format.
        /// </summary>
        private void OnChanged()
        {
            qualelia.Server.Archiver.EventFloatFormat format = new qualelia.Server.Archiver.EventFloatFormat();
            format.NrDigits = Convert.ToInt32(spBefore.Value);
            format.NrDecimals = Convert.ToInt32(spAfter.Value);
            format.PlusSign = (qualelia.Server.Archiver.EventFloatFormatPlusSign)cbPlus.SelectedIndex;
            // The example is 10^(digits-1), the smallest whole number filling every digit before
            // the point. With 3 digits it is 100, so the labels show Format(100) and Format(-100).
            double value = 1 * Math.Pow(10, (format.NrDigits - 1));
            lbExample1.Text = format.Format(value);
            lbExample2.Text = format.Format(-value);
        }

        private void OnOk(object sender, System.EventArgs e)
        {
            // Changes the caller's format in place. Setting DialogResult then closes the modal
            // dialog with OK.
            m_format.NrDigits = Convert.ToInt32(spBefore.Value);
            m_format.NrDecimals = Convert.ToInt32(spAfter.Value);
            m_format.PlusSign = (qualelia.Server.Archiver.EventFloatFormatPlusSign)cbPlus.SelectedIndex;
            this.DialogResult = DialogResult.OK;
        }

        private void OnCancel(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
    }

    
    class EmailFormatEditor
    {
        protected DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit m_editor;
        private DevExpress.XtraGrid.Views.Grid.GridView m_gridView;

        public DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit Editor
        {
            get { return m_editor; }
        }
        public EmailFormatEditor(DevExpress.XtraGrid.Views.Grid.GridView gridView)
        {
            m_gridView = gridView;
            // Creates a read-only text box with a single ellipsis button and registers it in the
            // grid control's repository items.
            m_editor = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            m_editor.Name = "EmailFormatEditor";
            m_editor.AutoHeight = false;
            m_editor.Buttons.Clear();
            m_editor.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis));
            m_editor.ReadOnly = true;
            m_editor.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(OnButtonPressed);
            gridView.GridControl.RepositoryItems.Add(m_editor);
        }
        
        public bool Enabled
        {
            get
            {
                // Buttons[0] is the only button, the ellipsis added in the constructor.
                return m_editor.Buttons[0].Enabled;
            }
            set
            {
                m_editor.Buttons[0].Enabled = value;
            }
        }
        protected virtual void OnButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            DevExpress.XtraEditors.ButtonEdit be = sender as DevExpress.XtraEditors.ButtonEdit;

            // Cells whose value is not an EventFloatFormat are ignored.
            qualelia.Server.Archiver.EventFloatFormat ff = be.EditValue as qualelia.Server.Archiver.EventFloatFormat;
            if (ff == null)
                return;

            using (EmailFormatEditForm dlg = new EmailFormatEditForm(ff))
            {
                // The dialog edits ff in place. On OK it is assigned back to the cell and the
                // in-place editor is closed.
                if (dlg.ShowDialog(m_gridView.GridControl) == DialogResult.OK)
                {
                    be.EditValue = ff;
                    m_gridView.CloseEditor();
                }
            }
        }
    }
    
}
