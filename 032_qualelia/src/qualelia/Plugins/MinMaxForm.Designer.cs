using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using System.Resources;
using System.Globalization;

using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using qualelia.IoConfiguration;
using qualelia.Utility.Controls.Grid;

namespace qualelia.Plugins
{
	/// <summary>
	/// choose min max range for Voltage
	/// </summary>
	public class MinMaxForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panel1;
		private ScalingPictureBox pictureBox1;
		private System.Windows.Forms.TextBox tbX1;
		private System.Windows.Forms.TextBox tbX2;
		private System.Windows.Forms.TextBox tbY1;
		private System.Windows.Forms.TextBox tbY2;
		private System.Windows.Forms.Button btOk;
		private System.Windows.Forms.Button btCancel;

		private AnalogScalingInfo m_info;
		private double m_dX1;
		private double m_dX2;
		private double m_dY1;
		private double m_dY2;
		private ErrorProvider errorProvider1;
		private ErrorProvider errorProvider2;
		private System.Windows.Forms.Label lblPhysRange;
		private System.Windows.Forms.Label lblVolt2;
		private System.Windows.Forms.Label lblVolt1;
		private System.Windows.Forms.CheckBox ckSym;
		
		private System.ComponentModel.IContainer components;
		public MinMaxForm(AnalogScalingInfo info)
		{
			InitializeComponent();
            Size = ClientSize;
	
			m_info = info;
			m_dX1 = m_info.X1;
			m_dX2 = m_info.X2;
			
			double x1,x2,y1,y2;
			x1 = m_info.PhysicalMin;
			x2 = m_info.PhysicalMax;
			y2 = m_info.Max;
			y1 = m_info.Min;
			double m = (y2-y1)/(x2-x1);
			double b = (x2*y1 - x1*y2)/(x2-x1);
			
			m_dY1 = m * m_dX1 + b;
			m_dY2 = m * m_dX2 + b;

			tbX1.Text = m_dX1.ToString();
			tbX2.Text = m_dX2.ToString();

			tbY1.Text = m_dY1.ToString();
			tbY2.Text = m_dY2.ToString();

			if (string.IsNullOrEmpty(info.Unit))
			{
				lblVolt1.Visible = false;
                lblVolt2.Visible = false;
                lblPhysRange.Visible = false;

                // shorten the form
                btOk.Top -= 10;
                btCancel.Top -= 10;
                this.Height -= 18;
            }
			else
			{
				lblVolt1.Text = info.Unit;
				lblVolt2.Text = info.Unit;
				string range = string.Format("{0}{2} ... {1}{2}", x1 > 0 ? "+" + x1.ToString() : x1.ToString(),
					x2 > 0 ? "+" + x2.ToString() : x2.ToString(), info.Unit);
				bool offsetIncluded = false;
                if (info is AnalogOffsetScalingInfo)
                {
                    AnalogOffsetScalingInfo af = info as AnalogOffsetScalingInfo;
                    if (af.OffsetMax != 0 || af.OffsetMin != 0)
                    {
                        range += string.Format("\r\n{0}{2} ... {1}{2}", af.OffsetMin > 0 ? "+" + af.OffsetMin.ToString() : af.OffsetMin.ToString(),
                       af.OffsetMax > 0 ? "+" + af.OffsetMax.ToString() : af.OffsetMax.ToString(), info.Unit);
                        offsetIncluded = true;
                    }
                }
                lblPhysRange.Text = range;

                if (!offsetIncluded)
                {
                    // shorten the form a little
                    this.Height -= 8;
                }
            }

            double w = (m_dX2 * m_dY1 - m_dX1 * m_dY2) / (m_dX2 - m_dX1);
            ckSym.Checked = Math.Abs(w) < 1e-10;

			enableControls();

			AcceptButton = btOk;
			CancelButton = btCancel;
		}

		protected override void Dispose( bool disposing )
            {
                if( disposing )
                {
				    if (components != null) 
				    {
					    components.Dispose();
				    }
			    }
			    
                base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(MinMaxForm));
			this.tbX1 = new System.Windows.Forms.TextBox();
			this.tbX2 = new System.Windows.Forms.TextBox();
			this.tbY1 = new System.Windows.Forms.TextBox();
			this.tbY2 = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.btOk = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
            this.lblPhysRange = new System.Windows.Forms.Label();
            this.ckSym = new System.Windows.Forms.CheckBox();
            this.lblVolt2 = new System.Windows.Forms.Label();
            this.lblVolt1 = new System.Windows.Forms.Label();
			this.pictureBox1 = new ScalingPictureBox();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.errorProvider2 = new System.Windows.Forms.ErrorProvider(this.components);
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider2)).BeginInit();
			this.SuspendLayout();
			// 
			// tbX1
			// 
			resources.ApplyResources(this.tbX1, "tbX1");
			this.tbX1.Name = "tbX1";
			this.tbX1.Validating += new System.ComponentModel.CancelEventHandler(this.tbX1_Validating);
			// 
			// tbX2
			// 
			resources.ApplyResources(this.tbX2, "tbX2");
			this.tbX2.Name = "tbX2";
			this.tbX2.Validating += new System.ComponentModel.CancelEventHandler(this.tbX1_Validating);
			// 
			// tbY1
			// 
			resources.ApplyResources(this.tbY1, "tbY1");
			this.tbY1.Name = "tbY1";
			this.tbY1.Validating += new System.ComponentModel.CancelEventHandler(this.tbX1_Validating);
			// 
			// tbY2
			// 
			resources.ApplyResources(this.tbY2, "tbY2");
			this.tbY2.Name = "tbY2";
			this.tbY2.Validating += new System.ComponentModel.CancelEventHandler(this.tbX1_Validating);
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
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// btOk
			// 
			resources.ApplyResources(this.btOk, "btOk");
			this.btOk.Name = "btOk";
			this.btOk.Click += new System.EventHandler(this.btOk_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btCancel, "btCancel");
			this.btCancel.Name = "btCancel";
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.lblPhysRange);
            this.panel1.Controls.Add(this.ckSym);
            this.panel1.Controls.Add(this.lblVolt2);
            this.panel1.Controls.Add(this.lblVolt1);
			this.panel1.Controls.Add(this.pictureBox1);
			this.panel1.Controls.Add(this.label4);
			this.panel1.Controls.Add(this.tbY2);
			this.panel1.Controls.Add(this.tbY1);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.label3);
			this.panel1.Controls.Add(this.tbX2);
			this.panel1.Controls.Add(this.btOk);
			this.panel1.Controls.Add(this.btCancel);
			this.panel1.Controls.Add(this.tbX1);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.panel1.Name = "panel1";
            // 
            // lblPhysRange
            // 
            resources.ApplyResources(this.lblPhysRange, "lbPhysRange");
            this.lblPhysRange.Name = "lbPhysRange";
            // 
            // ckSym
            // 
            resources.ApplyResources(this.ckSym, "ckSym");
            this.ckSym.Name = "ckSym";
            this.ckSym.UseVisualStyleBackColor = true;
            this.ckSym.CheckedChanged += new System.EventHandler(this.ckSym_CheckedChanged);
            // 
            // lblVolt2
            // 
            resources.ApplyResources(this.lblVolt2, "lblVolt2");
            this.lblVolt2.Name = "lblVolt2";
            // 
            // lblVolt1
            // 
            resources.ApplyResources(this.lblVolt1, "lblVolt1");
            this.lblVolt1.Name = "lblVolt1";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.InitialImage = null;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // errorProvider1
            // 
            this.errorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider1.ContainerControl = this;
            resources.ApplyResources(this.errorProvider1, "errorProvider1");
            // 
            // errorProvider2
            // 
            this.errorProvider2.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider2.ContainerControl = this;
            resources.ApplyResources(this.errorProvider2, "errorProvider2");
            // 
            // MinMaxForm
            // 
            this.AcceptButton = this.btOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
			this.ControlBox = false;
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MinMaxForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider2)).EndInit();
			this.ResumeLayout(false);
		}		

		#region EventHandling

		private void btOk_Click(object sender, System.EventArgs e)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				m_dX1 = double.Parse(tbX1.Text, System.Globalization.NumberStyles.Float);
				m_dX2 = double.Parse(tbX2.Text, System.Globalization.NumberStyles.Float);
				m_dY1 = double.Parse(tbY1.Text, System.Globalization.NumberStyles.Float);
				m_dY2 = double.Parse(tbY2.Text, System.Globalization.NumberStyles.Float);

                double m, b;
                if (ckSym.Checked)
                {
                    if (m_dX1 == 0)
                    {
                        errorProvider2.SetError(tbX1, ResourceHelper.GetString("NotZero"));
                        return;
                    }
                    else if (m_dY1 == 0)
                    {
                        errorProvider2.SetError(tbY1, ResourceHelper.GetString("NotZero"));
                        return;
                    }

                    m = m_dY1 / m_dX1;
                    b = 0;
                    m_dX2 = -m_dX1;
                }
                else
                {
                    if (Math.Abs(m_dX2 - m_dX1) < 1e-20)
                    {
                        errorProvider2.SetError(tbX1, ResourceHelper.GetString("DiffTooSmall"));
                        errorProvider2.SetError(tbX2, ResourceHelper.GetString("DiffTooSmall"));
                        return;
                    }
                    m = (m_dY2 - m_dY1) / (m_dX2 - m_dX1);
                    b = (m_dX2 * m_dY1 - m_dX1 * m_dY2) / (m_dX2 - m_dX1);
                }

				double x1 = m_info.PhysicalMin;
				double x2 = m_info.PhysicalMax;

				m_info.Min = m * x1 + b;
				m_info.Max = m * x2 + b;
				m_info.X1 = m_dX1;
				m_info.X2 = m_dX2;

				this.DialogResult = DialogResult.OK;
				return;
			}
			catch(Exception) {return;}
			finally {Cursor.Current = Cursors.Default;}
											   										
		}
		
		private void btCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
		
		private void tbX1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
            TextBox txtbox = sender as TextBox;
			try
			{
				double dVal = double.Parse(txtbox.Text, System.Globalization.NumberStyles.Float);
				errorProvider1.SetError(txtbox, "");

                double x, y;
                if (txtbox == tbX1)
                {
                    x = dVal;
                    y = double.Parse(tbX2.Text, System.Globalization.NumberStyles.Float);
                }
                else if (txtbox == tbX2)
                {
                    x = double.Parse(tbX1.Text, System.Globalization.NumberStyles.Float);
                    y = dVal;
                }
                else
                {
                    if (txtbox == tbY1 && ckSym.Checked)
                    {
                        if (dVal == 0)
                            errorProvider2.SetError(txtbox, ResourceHelper.GetString("NotZero"));
                        else
                            errorProvider2.SetError(txtbox, "");
                    }
                    return;
                }

                if (ckSym.Checked)
                {
                    if (x == 0)
                        errorProvider2.SetError(tbX1, ResourceHelper.GetString("NotZero"));
                    else
                        errorProvider2.SetError(tbX1, "");
                }
                else
                {
                    if (Math.Abs(y - x) >= 1e-20)
                    {
                        errorProvider2.SetError(tbX1, "");
                        errorProvider2.SetError(tbX2, "");
                        errorProvider2.SetError(tbY1, "");
                        errorProvider2.SetError(tbY2, "");
                    }
                }
			}
			catch(FormatException)
			{
				errorProvider1.SetError(txtbox, ResourceHelper.GetString("InvalidFloat"));
				e.Cancel = true;
			}			
		}

        void ckSym_CheckedChanged(object sender, EventArgs e)
        {
            enableControls();
        }

        private void enableControls()
        {
            if (ckSym.Checked)
            {
                pictureBox1.ScaledImage = ResourceHelper.GetImage("scaling_1pt.png");
                tbX2.Enabled = false;
                tbY2.Enabled = false;
            }
            else
            {
                pictureBox1.ScaledImage = ResourceHelper.GetImage("scaling_2pt.png");
                tbX2.Enabled = true;
                tbY2.Enabled = true;
            }
        }

		#endregion

	}
}
