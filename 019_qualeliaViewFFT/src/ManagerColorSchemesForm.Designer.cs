namespace qualelia.View.FFT
{
    partial class ManagerColorSchemesForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManagerColorSchemesForm));
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btCancel = new System.Windows.Forms.Button();
            this.btOK = new System.Windows.Forms.Button();
            this.btNew = new System.Windows.Forms.Button();
            this.btCopy = new System.Windows.Forms.Button();
            this.btPaste = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.btDelete = new System.Windows.Forms.Button();
            this.cbInterpolatePlanes = new System.Windows.Forms.CheckBox();
            this.cbInterpolateFrequencies = new System.Windows.Forms.CheckBox();
            this.btClone = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            resources.ApplyResources(this.listBox1, "listBox1");
            this.listBox1.Name = "listBox1";
            this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            this.textBox1.Validating += new System.ComponentModel.CancelEventHandler(this.textBox1_Validating);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // btOK
            // 
            resources.ApplyResources(this.btOK, "btOK");
            this.btOK.Name = "btOK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // btNew
            // 
            this.btNew.Image = global::qualelia.View.FFT.Properties.Resources.new16x16;
            resources.ApplyResources(this.btNew, "btNew");
            this.btNew.Name = "btNew";
            this.btNew.UseVisualStyleBackColor = true;
            this.btNew.Click += new System.EventHandler(this.btNew_Click);
            // 
            // btCopy
            // 
            this.btCopy.Image = global::qualelia.View.FFT.Properties.Resources.img_copy;
            resources.ApplyResources(this.btCopy, "btCopy");
            this.btCopy.Name = "btCopy";
            this.btCopy.UseVisualStyleBackColor = true;
            this.btCopy.Click += new System.EventHandler(this.btCopy_Click);
            // 
            // btPaste
            // 
            this.btPaste.Image = global::qualelia.View.FFT.Properties.Resources.img_paste;
            resources.ApplyResources(this.btPaste, "btPaste");
            this.btPaste.Name = "btPaste";
            this.btPaste.UseVisualStyleBackColor = true;
            this.btPaste.Click += new System.EventHandler(this.btPaste_Click);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btDelete
            // 
            this.btDelete.Image = global::qualelia.View.FFT.Properties.Resources.remove_small;
            resources.ApplyResources(this.btDelete, "btDelete");
            this.btDelete.Name = "btDelete";
            this.btDelete.UseVisualStyleBackColor = true;
            this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
            // 
            // cbInterpolatePlanes
            // 
            resources.ApplyResources(this.cbInterpolatePlanes, "cbInterpolatePlanes");
            this.cbInterpolatePlanes.Name = "cbInterpolatePlanes";
            this.cbInterpolatePlanes.UseVisualStyleBackColor = true;
            this.cbInterpolatePlanes.CheckedChanged += new System.EventHandler(this.cbInterpolatePlanes_CheckedChanged);
            // 
            // cbInterpolateFrequencies
            // 
            resources.ApplyResources(this.cbInterpolateFrequencies, "cbInterpolateFrequencies");
            this.cbInterpolateFrequencies.Name = "cbInterpolateFrequencies";
            this.cbInterpolateFrequencies.UseVisualStyleBackColor = true;
            this.cbInterpolateFrequencies.CheckedChanged += new System.EventHandler(this.cbInterpolateFrequencies_CheckedChanged);
            // 
            // btClone
            // 
            this.btClone.Image = global::qualelia.View.FFT.Properties.Resources.clone;
            resources.ApplyResources(this.btClone, "btClone");
            this.btClone.Name = "btClone";
            this.btClone.UseVisualStyleBackColor = true;
            this.btClone.Click += new System.EventHandler(this.btClone_Click);
            // 
            // ManagerColorSchemesForm
            // 
            this.AcceptButton = this.btOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.cbInterpolateFrequencies);
            this.Controls.Add(this.cbInterpolatePlanes);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btPaste);
            this.Controls.Add(this.btCopy);
            this.Controls.Add(this.btClone);
            this.Controls.Add(this.btDelete);
            this.Controls.Add(this.btNew);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ManagerColorSchemesForm";
            this.ShowIcon = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Button btNew;
        private System.Windows.Forms.Button btCopy;
        private System.Windows.Forms.Button btPaste;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btDelete;
        private System.Windows.Forms.CheckBox cbInterpolatePlanes;
        private System.Windows.Forms.CheckBox cbInterpolateFrequencies;
        private System.Windows.Forms.Button btClone;
    }
}
