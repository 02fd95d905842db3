/*
 * Defines a small modal dialog that asks for a name for a writable tag folder and for how many
 * analog and digital tags to create. The designer limits each count to 0 through 1024. The caller
 * fills the fields through SetNames and reads TagName, NoAnalog and NoDigital after the dialog
 * returns OK.
 */
using System;
using System.Windows.Forms;
using qualelia.Utility;

namespace qualelia.Module.Common.UserControls
{
	public class OpcUAServerAddWritableTagsForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
        private Button buttonOk;
        private Button btCancel;
        private Label label1;
        private NumericUpDown numNoAnalog;
        private TextBox tbName;
        private NumericUpDown numNoDigital;
        private Label label2;
        private Label label3;

		public OpcUAServerAddWritableTagsForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public void SetNames(string name, int nA, int nD)
		{
			tbName.Text = name;
			// Clamps the count into the control's range, because NumericUpDown.Value throws for
			// values outside it: 2000 becomes 1024, and -5 becomes 0.
			numNoAnalog.Value = Math.Max(Math.Min(numNoAnalog.Maximum, nA), numNoAnalog.Minimum);
			numNoDigital.Value = Math.Max(Math.Min(numNoDigital.Maximum, nD), numNoDigital.Minimum);
		}

		public string TagName { get { return tbName.Text; } }
		/// <summary>
		/// The values are whole numbers between 0 and 1024, so casting them to int drops nothing.
		/// </summary>
		public int NoAnalog { get { return (int)numNoAnalog.Value;} }
		public int NoDigital { get { return (int)numNoDigital.Value; } }

		/// <summary>
		/// The OK button has no DialogResult in the designer, so this handler sets it, which closes
		/// the modal dialog.
		/// </summary>
		private void OnOk(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}

		private void OnCancel(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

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
            this.buttonOk = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.numNoAnalog = new System.Windows.Forms.NumericUpDown();
            this.tbName = new System.Windows.Forms.TextBox();
            this.numNoDigital = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numNoAnalog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numNoDigital)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.Location = new System.Drawing.Point(194, 104);
            this.buttonOk.Name = "btOK";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 6;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.OnOk);
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(275, 104);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 7;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.OnCancel);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 40);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(78, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Analog signals:";
            // 
            // numNoAnalog
            // 
            this.numNoAnalog.Location = new System.Drawing.Point(112, 38);
            this.numNoAnalog.Maximum = new decimal(new int[] {
            1024,
            0,
            0,
            0});
            this.numNoAnalog.Name = "numNoAnalog";
            this.numNoAnalog.Size = new System.Drawing.Size(65, 20);
            this.numNoAnalog.TabIndex = 3;
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(112, 12);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(200, 20);
            this.tbName.TabIndex = 1;
            // 
            // numNoDigital
            // 
            this.numNoDigital.Location = new System.Drawing.Point(112, 64);
            this.numNoDigital.Maximum = new decimal(new int[] {
            1024,
            0,
            0,
            0});
            this.numNoDigital.Name = "numNoDigital";
            this.numNoDigital.Size = new System.Drawing.Size(65, 20);
            this.numNoDigital.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 66);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(74, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Digital signals:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 15);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(38, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Name:";
            // 
            // OpcUAServerAddWritableTagsForm
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(362, 139);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.numNoDigital);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.numNoAnalog);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.buttonOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OpcUAServerAddWritableTagsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Add new writable tag folder";
            ((System.ComponentModel.ISupportInitialize)(this.numNoAnalog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numNoDigital)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
