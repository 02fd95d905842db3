/*
 * A modal dialog that edits an IBANETECFG_IMG_DESCR. ioma copies the descriptor into the numeric
 * boxes and iomb writes the box values back. The Fragmented checkbox shows either the fragment
 * size and count panel or the images-per-frame panel. Only the fields of the mode the checkbox
 * selects are loaded or written, so the other mode's values are left as they were. OK and Cancel
 * set DialogResult, which closes the modally shown form.
 */
using System;
using System.Drawing;

using qualelia;
using System.Windows.Forms;

using qualelia.IoConfiguration;
using qualelia.IoConfiguration.qualeliaNetE;


namespace qualelia
{
    /// <summary>
    /// Dialog for editing an image description.
    /// </summary>
    public class iomaqq : System.Windows.Forms.Form
    {
        #region Designer code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Its Maximum is 16777216 and its Minimum keeps the control's default of 0; ioma clamps to
        /// this range.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numImgSize;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.CheckBox ckFragmented;
        private System.Windows.Forms.Panel pnlNonFrag;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown numNonFragImages;
        private System.Windows.Forms.Panel pnlFrag;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numFragSize;
        private System.Windows.Forms.NumericUpDown numFragNumber;
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btCancel = new System.Windows.Forms.Button();
            this.btOK = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.numImgSize = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.ckFragmented = new System.Windows.Forms.CheckBox();
            this.pnlNonFrag = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.numNonFragImages = new System.Windows.Forms.NumericUpDown();
            this.pnlFrag = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.numFragSize = new System.Windows.Forms.NumericUpDown();
            this.numFragNumber = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numImgSize)).BeginInit();
            this.pnlMain.SuspendLayout();
            this.pnlNonFrag.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numNonFragImages)).BeginInit();
            this.pnlFrag.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numFragSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFragNumber)).BeginInit();
            this.SuspendLayout();
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btCancel.Location = new System.Drawing.Point(218, 185);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 4;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // btOK
            // 
            this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btOK.Location = new System.Drawing.Point(137, 185);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(75, 23);
            this.btOK.TabIndex = 3;
            this.btOK.Text = "OK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Image size:";
            // 
            // numImgSize
            // 
            this.numImgSize.Location = new System.Drawing.Point(161, 12);
            this.numImgSize.Maximum = new decimal(new int[] {
            16777216,
            0,
            0,
            0});
            this.numImgSize.Name = "numImgSize";
            this.numImgSize.Size = new System.Drawing.Size(65, 20);
            this.numImgSize.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(232, 14);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(32, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "bytes";
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.ckFragmented);
            this.pnlMain.Controls.Add(this.label1);
            this.pnlMain.Controls.Add(this.numImgSize);
            this.pnlMain.Controls.Add(this.label2);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(305, 65);
            this.pnlMain.TabIndex = 0;
            // 
            // ckFragmented
            // 
            this.ckFragmented.AutoSize = true;
            this.ckFragmented.Location = new System.Drawing.Point(15, 38);
            this.ckFragmented.Name = "ckFragmented";
            this.ckFragmented.Size = new System.Drawing.Size(82, 17);
            this.ckFragmented.TabIndex = 3;
            this.ckFragmented.Text = "Fragmented";
            this.ckFragmented.UseVisualStyleBackColor = true;
            this.ckFragmented.CheckedChanged += new System.EventHandler(this.ckFragmented_CheckedChanged);
            // 
            // pnlNonFrag
            // 
            this.pnlNonFrag.Controls.Add(this.label6);
            this.pnlNonFrag.Controls.Add(this.numNonFragImages);
            this.pnlNonFrag.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlNonFrag.Location = new System.Drawing.Point(0, 65);
            this.pnlNonFrag.Name = "pnlNonFrag";
            this.pnlNonFrag.Size = new System.Drawing.Size(305, 35);
            this.pnlNonFrag.TabIndex = 1;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 8);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(142, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "Number of images per frame:";
            // 
            // numNonFragImages
            // 
            this.numNonFragImages.Location = new System.Drawing.Point(161, 6);
            this.numNonFragImages.Maximum = new decimal(new int[] {
            1024,
            0,
            0,
            0});
            this.numNonFragImages.Name = "numNonFragImages";
            this.numNonFragImages.Size = new System.Drawing.Size(65, 20);
            this.numNonFragImages.TabIndex = 1;
            // 
            // pnlFrag
            // 
            this.pnlFrag.Controls.Add(this.label5);
            this.pnlFrag.Controls.Add(this.label4);
            this.pnlFrag.Controls.Add(this.label3);
            this.pnlFrag.Controls.Add(this.numFragSize);
            this.pnlFrag.Controls.Add(this.numFragNumber);
            this.pnlFrag.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlFrag.Location = new System.Drawing.Point(0, 100);
            this.pnlFrag.Name = "pnlFrag";
            this.pnlFrag.Size = new System.Drawing.Size(305, 62);
            this.pnlFrag.TabIndex = 2;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 34);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(108, 13);
            this.label5.TabIndex = 4;
            this.label5.Text = "Number of fragments:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 8);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(75, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "Fragment size:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(232, 8);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(32, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "bytes";
            // 
            // numFragSize
            // 
            this.numFragSize.Location = new System.Drawing.Point(161, 6);
            this.numFragSize.Maximum = new decimal(new int[] {
            16777216,
            0,
            0,
            0});
            this.numFragSize.Name = "numFragSize";
            this.numFragSize.Size = new System.Drawing.Size(65, 20);
            this.numFragSize.TabIndex = 0;
            // 
            // numFragNumber
            // 
            this.numFragNumber.Location = new System.Drawing.Point(161, 32);
            this.numFragNumber.Maximum = new decimal(new int[] {
            1024,
            0,
            0,
            0});
            this.numFragNumber.Name = "numFragNumber";
            this.numFragNumber.Size = new System.Drawing.Size(65, 20);
            this.numFragNumber.TabIndex = 1;
            // 
            // qualeliaNetEImgDescForm
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(305, 220);
            this.Controls.Add(this.pnlFrag);
            this.Controls.Add(this.pnlNonFrag);
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "qualeliaNetEImgDescForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "qualeliaNetE Image description configuration";
            ((System.ComponentModel.ISupportInitialize)(this.numImgSize)).EndInit();
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.pnlNonFrag.ResumeLayout(false);
            this.pnlNonFrag.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numNonFragImages)).EndInit();
            this.pnlFrag.ResumeLayout(false);
            this.pnlFrag.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numFragSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFragNumber)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Constructor
        /// <summary> 
        /// Initialize a new instance of the form.
        /// </summary>
        public iomaqq()
        {
            InitializeComponent();
            // Running the handler once hides pnlFrag while the box is still unchecked; otherwise
            // both panels would show until the checkbox first changes.
            ckFragmented_CheckedChanged(null, System.EventArgs.Empty);
        }
        #endregion
        public void ioma(IBANETECFG_IMG_DESCR descr)
        {
            // Setting a NumericUpDown Value outside its range throws, so the value is clamped
            // first; for example, a size of 20000000 is shown as 16777216.
            numImgSize.Value = Math.Max(Math.Min(descr.TotalSizeOfImage, numImgSize.Maximum), numImgSize.Minimum);
            // A change in Checked raises CheckedChanged, which swaps the visible panel to match
            // the descriptor.
            ckFragmented.Checked = descr.Fragmented;
            // Only the active mode's boxes are loaded, and the hidden panel keeps its earlier
            // values.
            if(descr.Fragmented)
            {
                numFragSize.Value = Math.Max(Math.Min(descr.FragmentSize, numFragSize.Maximum), numFragSize.Minimum);
                numFragNumber.Value = Math.Max(Math.Min(descr.NumOfFragments, numFragNumber.Maximum), numFragNumber.Minimum);
            }
            else
                numNonFragImages.Value = Math.Max(Math.Min(descr.NumOfImagesAFrame, numNonFragImages.Maximum), numNonFragImages.Minimum);
        }
        
        public void iomb(IBANETECFG_IMG_DESCR descr)
        {
            // The casts can't overflow the uint because Maximum is 16777216; for the ushort fields
            // the cap is 1024, except FragmentSize, whose 16777216 cap is above ushort range, so
            // it is clamped to 65535.
            descr.TotalSizeOfImage = (uint)numImgSize.Value;
            descr.Fragmented = ckFragmented.Checked;
            // The inactive mode's fields in descr are not touched.
            if(descr.Fragmented)
            {
                descr.FragmentSize = (ushort)Math.Min(numFragSize.Value, ushort.MaxValue);
                descr.NumOfFragments = (ushort)numFragNumber.Value;
            }
            else
                descr.NumOfImagesAFrame = (ushort)numNonFragImages.Value;
        }

        private void btOK_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult closes the form and ends ShowDialog with OK; btOK has no
            // DialogResult of its own in the designer code.
            DialogResult = DialogResult.OK;
        }
        private void btCancel_Click(object sender, System.EventArgs e)
        {
            // The Escape key also comes here, because CancelButton clicks btCancel.
            DialogResult = DialogResult.Cancel;
        }

        private void ckFragmented_CheckedChanged(object sender, System.EventArgs e)
        {
            // The two panels are always set opposite, so exactly one is visible.
            bool f = ckFragmented.Checked;
            pnlFrag.Visible = f;
            pnlNonFrag.Visible = !f;
        }
    }
}
