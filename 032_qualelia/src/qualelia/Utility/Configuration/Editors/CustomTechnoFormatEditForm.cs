/*
 * Edits a CustomTechnoFormat in a modal dialog. The constructor copies the given format into the
 * controls, every control change rebuilds a scratch format and renders a preview, and OK writes
 * the control values back into the caller's object. Cancel leaves that object untouched. The
 * preview depends on the format type: a byte-order pattern for String, one formatted code value
 * for Ascii, and a positive and a negative sample number for Number.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace qualelia.Utility.Configuration.Editors
{
	public class CustomTechnoFormatEditForm : System.Windows.Forms.Form {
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
		private System.Windows.Forms.RadioButton rbFormatNumber;
		private System.Windows.Forms.RadioButton rbFormatAscii;
		private System.Windows.Forms.RadioButton rbFormatString;
		private System.Windows.Forms.ComboBox cbSwap;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.ComboBox cbDecPoint;
		private System.Windows.Forms.CheckBox ckRemoveTrailingZeros;
		/// Required designer variable.
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// The caller's format, written only by btOK_Click and never by the preview.
		/// </summary>
		private qualelia.IoConfiguration.CustomTechnoFormat m_format;

        public CustomTechnoFormatEditForm(qualelia.IoConfiguration.CustomTechnoFormat format)
		{			
			// Required for Windows Form Designer support
			InitializeComponent();
			FormBorderStyle = FormBorderStyle.FixedSingle;
			m_format = format;
			// NumericUpDown rejects values outside its range, so NrDecimals must lie in 0..15 and
			// NrDigits in 1..20. These assignments may fire the change handlers before all
			// controls are filled.
			spAfter.Value = format.NrDecimals;
			spBefore.Value = format.NrDigits;
			// The enum value is used as the item index, so PlusSign must map to one of the three
			// entries.
			cbPlus.SelectedIndex = (int)format.PlusSign;
            cbDecPoint.SelectedIndex = format.UseComma ? 1 : 0;
			ckRemoveTrailingZeros.Checked = format.RemoveTrailingZeros;
			rbFormatNumber.Checked = format.FormatType == qualelia.IoConfiguration.CustomTechnoFormatType.Number;
			rbFormatAscii.Checked = format.FormatType == qualelia.IoConfiguration.CustomTechnoFormatType.Ascii;
			rbFormatString.Checked = format.FormatType == qualelia.IoConfiguration.CustomTechnoFormatType.String;
			cbSwap.Items.AddRange(new string[]{iocah.ioca("NoSwap"), iocah.ioca("SwapOnDatatype"), iocah.ioca("Swap16Bit"), iocah.ioca("Swap8Bit")});
			// Clamps the stored mode into the list, e.g. 7 becomes 3 and -1 becomes 0.
			cbSwap.SelectedIndex = Math.Min(cbSwap.Items.Count - 1, Math.Max(0, format.SwapMode));
			// Renders the preview from the complete control state, since change events raised
			// above may have run while later controls were still unset.
			UpdateExample();
		}
		/// Clean up any resources being used.
		protected override void Dispose( bool disposing ) {
      if( disposing && components != null ) {
        components.Dispose();
      }
      base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomTechnoFormatEditForm));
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
			this.rbFormatNumber = new System.Windows.Forms.RadioButton();
			this.rbFormatAscii = new System.Windows.Forms.RadioButton();
			this.rbFormatString = new System.Windows.Forms.RadioButton();
			this.cbSwap = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.cbDecPoint = new System.Windows.Forms.ComboBox();
			this.ckRemoveTrailingZeros = new System.Windows.Forms.CheckBox();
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
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btCancel, "btCancel");
			this.btCancel.Name = "btCancel";
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
			// 
			// lbExample2
			// 
			resources.ApplyResources(this.lbExample2, "lbExample2");
			this.lbExample2.Name = "lbExample2";
			// 
			// spBefore
			// 
			resources.ApplyResources(this.spBefore, "spBefore");
			this.spBefore.Maximum = new System.Decimal(new int[] {20, 0, 0, 0});
			this.spBefore.Minimum = new System.Decimal(new int[] {1, 0, 0, 0});
			this.spBefore.Name = "spBefore";
			this.spBefore.Value = new System.Decimal(new int[] {1, 0, 0, 0});
			this.spBefore.ValueChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// spAfter
			// 
			resources.ApplyResources(this.spAfter, "spAfter");
			this.spAfter.Maximum = new System.Decimal(new int[] {15, 0, 0, 0});
			this.spAfter.Name = "spAfter";
			this.spAfter.Value = new System.Decimal(new int[] {1, 0, 0, 0});
			this.spAfter.ValueChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// cbPlus
			// 
			this.cbPlus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbPlus.FormattingEnabled = true;
			this.cbPlus.Items.AddRange(new object[] {
																 resources.GetString("cbPlus.Items"),
																 resources.GetString("cbPlus.Items1"),
																 resources.GetString("cbPlus.Items2")});
			resources.ApplyResources(this.cbPlus, "cbPlus");
			this.cbPlus.Name = "cbPlus";
			this.cbPlus.SelectedIndexChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// rbFormatNumber
			// 
			resources.ApplyResources(this.rbFormatNumber, "rbFormatNumber");
			this.rbFormatNumber.Name = "rbFormatNumber";
			this.rbFormatNumber.TabStop = true;
			this.rbFormatNumber.UseVisualStyleBackColor = true;
			this.rbFormatNumber.CheckedChanged += new System.EventHandler(this.OnFormatTypeChanged);
			// 
			// rbFormatAscii
			// 
			resources.ApplyResources(this.rbFormatAscii, "rbFormatAscii");
			this.rbFormatAscii.Name = "rbFormatAscii";
			this.rbFormatAscii.TabStop = true;
			this.rbFormatAscii.UseVisualStyleBackColor = true;
			this.rbFormatAscii.CheckedChanged += new System.EventHandler(this.OnFormatTypeChanged);
			// 
			// rbFormatString
			// 
			resources.ApplyResources(this.rbFormatString, "rbFormatString");
			this.rbFormatString.Name = "rbFormatString";
			this.rbFormatString.TabStop = true;
			this.rbFormatString.UseVisualStyleBackColor = true;
			// 
			// cbSwap
			// 
			this.cbSwap.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSwap.FormattingEnabled = true;
			resources.ApplyResources(this.cbSwap, "cbSwap");
			this.cbSwap.Name = "cbSwap";
			this.cbSwap.SelectedIndexChanged += new System.EventHandler(this.OnSwapChanged);
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// cbDecPoint
			// 
			this.cbDecPoint.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbDecPoint.FormattingEnabled = true;
			this.cbDecPoint.Items.AddRange(new object[] {
																  resources.GetString("cbDecPoint.Items"),
																  resources.GetString("cbDecPoint.Items1")});
			resources.ApplyResources(this.cbDecPoint, "cbDecPoint");
			this.cbDecPoint.Name = "cbDecPoint";
			this.cbDecPoint.SelectedIndexChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// ckRemoveTrailingZeros
			// 
			resources.ApplyResources(this.ckRemoveTrailingZeros, "ckRemoveTrailingZeros");
			this.ckRemoveTrailingZeros.Name = "ckRemoveTrailingZeros";
			this.ckRemoveTrailingZeros.UseVisualStyleBackColor = true;
			this.ckRemoveTrailingZeros.CheckedChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// CustomTechnoFormatEditForm
			// 
			this.AcceptButton = this.btOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btCancel;
			this.ControlBox = false;
			this.Controls.Add(this.ckRemoveTrailingZeros);
			this.Controls.Add(this.cbDecPoint);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.cbSwap);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.rbFormatString);
			this.Controls.Add(this.rbFormatAscii);
			this.Controls.Add(this.rbFormatNumber);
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
			this.Name = "CustomTechnoFormatEditForm";
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.spBefore)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spAfter)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		protected override void OnLoad(EventArgs e) {
      base.OnLoad( e );
		}
		private void OnValueChanged(object sender, System.EventArgs e) {
			UpdateExample();
		}
		/// <summary>
		/// Only Number and Ascii are wired, yet choosing String still refreshes because the button
		/// being unchecked raises CheckedChanged.
		/// </summary>
		private void OnFormatTypeChanged(object sender, System.EventArgs e) {
			UpdateExample();
		}
		private void OnSwapChanged(object sender, System.EventArgs e) {
			UpdateExample();
		}
		private void UpdateExample() {
			// A fresh object, so previewing never touches m_format.
			qualelia.IoConfiguration.CustomTechnoFormat format = new qualelia.IoConfiguration.CustomTechnoFormat();
			format.NrDigits = Convert.ToInt32(spBefore.Value);
			format.NrDecimals = Convert.ToInt32(spAfter.Value);
			format.PlusSign = (qualelia.IoConfiguration.CustomTechnoPlusSign)cbPlus.SelectedIndex;
			format.FormatType = rbFormatString.Checked ? qualelia.IoConfiguration.CustomTechnoFormatType.String : 
				rbFormatAscii.Checked ? qualelia.IoConfiguration.CustomTechnoFormatType.Ascii : qualelia.IoConfiguration.CustomTechnoFormatType.Number;
			format.SwapMode = cbSwap.SelectedIndex;
			format.RemoveTrailingZeros = ckRemoveTrailingZeros.Checked;
            format.UseComma = cbDecPoint.SelectedIndex == 1;
			if (rbFormatString.Checked) {
				// Shows how the four bytes ABCD are reordered by the chosen swap mode; index 0, or
				// no selection, shows them unchanged.
				switch (cbSwap.SelectedIndex) {
					case 1:
						lbExample1.Text = "DCBA";
						break;
					case 2:
						lbExample1.Text = "CDAB";
						break;
					case 3:
						lbExample1.Text = "BADC";
						break;
					default:
						lbExample1.Text = "ABCD";
						break;
				}
				lbExample2.Text = "";
				return;
			}
			else if (rbFormatAscii.Checked) {
				format.FormatType = qualelia.IoConfiguration.CustomTechnoFormatType.Ascii;
				// A fixed sample code value formatted through the Ascii path.
				double ch = (double)65;
				lbExample1.Text = format.Format(ch);
				lbExample2.Text = "";
				return;
			}
			// Builds a sample with exactly NrDigits integer digits, e.g. NrDigits 3 gives 1.07 *
			// 100 = 107 and NrDigits 1 gives 1.07; the negated copy previews the sign handling.
			double cm = 1.07 * Math.Pow(10, format.NrDigits - 1);
			lbExample1.Text = format.Format(cm);
			lbExample2.Text = format.Format(-cm);
		}
		private void btOK_Click(object sender, System.EventArgs e) {
			m_format.NrDigits = Convert.ToInt32(spBefore.Value);
			m_format.NrDecimals = Convert.ToInt32(spAfter.Value);
			m_format.PlusSign = (qualelia.IoConfiguration.CustomTechnoPlusSign)cbPlus.SelectedIndex;
			m_format.RemoveTrailingZeros = ckRemoveTrailingZeros.Checked;
            m_format.UseComma = cbDecPoint.SelectedIndex == 1;
			m_format.FormatType = rbFormatString.Checked ? qualelia.IoConfiguration.CustomTechnoFormatType.String : 
				rbFormatAscii.Checked ? qualelia.IoConfiguration.CustomTechnoFormatType.Ascii : qualelia.IoConfiguration.CustomTechnoFormatType.Number;
			m_format.SwapMode = cbSwap.SelectedIndex;
			// Setting DialogResult closes the modal dialog and reports acceptance to the caller.
			DialogResult = DialogResult.OK;
		}
		private void btCancel_Click(object sender, System.EventArgs e) {
      DialogResult = DialogResult.Cancel;			
		}
	}
	
}
