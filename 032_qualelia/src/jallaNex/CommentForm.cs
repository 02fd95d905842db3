/*
 * Modal dialog for editing two comment strings, exposed through Comment1 and Comment2, which read
 * and write the text boxes directly. OK and Cancel set DialogResult. The designer code makes them
 * the form's Accept and Cancel buttons, so Enter and Escape work too. CommentRepo shows this form
 * and copies the values back only on OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace jallaNex
{
    class CommentForm : Form
    {
        #region Variable Member
        private PictureBox pictureBox1;
        private Label label1;
        private TextBox tbComment1;
        private TextBox tbComment2;
        private Label label2;
        private Button btOK;
        private Button btCancel;
        
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Container components = null;
        #endregion

        public CommentForm()
        {
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// Can be set before ShowDialog to prefill the box, as CommentRepo does.
        /// </summary>
        public string Comment1
        {
            get { return tbComment1.Text; }
            set { tbComment1.Text = value; }
        }
        public string Comment2
        {
            get { return tbComment2.Text;}
            set { tbComment2.Text = value; }
        }

        #endregion Properties

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommentForm));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbComment1 = new System.Windows.Forms.TextBox();
            this.tbComment2 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbComment1
            // 
            resources.ApplyResources(this.tbComment1, "tbComment1");
            this.tbComment1.Name = "tbComment1";
            // 
            // tbComment2
            // 
            resources.ApplyResources(this.tbComment2, "tbComment2");
            this.tbComment2.Name = "tbComment2";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // btOK
            // 
            resources.ApplyResources(this.btOK, "btOK");
            this.btOK.Name = "btOK";
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // CommentForm
            // 
            this.AcceptButton = this.btOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.tbComment2);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbComment1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CommentForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Events
        private void btOK_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult on a modal form closes it, and the value becomes what
            // ShowDialog returns.
            this.DialogResult = DialogResult.OK;
        }

        private void btCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
        #endregion
    }
}
