/*
 * Lets the user choose how many modules of the new type one module is split into. The constructor
 * maps each module type to a digital count and sets the spinner maximum to the old type's count
 * divided by the new type's count. The spinner starts at that maximum, and Nr returns the chosen
 * value once the dialog closes with OK.
 */
namespace qualelia.Controls
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using qualelia.Data;
	using qualelia.IoConfiguration;

	public class ModuleSplitForm : System.Windows.Forms.Form
	{
		#region private vars
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lbModType;
		private System.Windows.Forms.NumericUpDown spNr;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion


		#region Constructor and cleanup
		public ModuleSplitForm(ModuleType mod, ModuleType newMod)
		{
			InitializeComponent();

			// Page8MC, PageCVD18 and any unlisted type count as 8, Page16MC as 16, Page32MC as 32
			// and Page16S7 as 64.
			int maxDigNr = 8;
			switch (mod)
			{
				case ModuleType.Page8MC:
				case ModuleType.PageCVD18:
					maxDigNr = 8;
					break;
				case ModuleType.Page16MC:
					maxDigNr = 16;
					break;
				case ModuleType.Page32MC:
					maxDigNr = 32;
					break;
				case ModuleType.Page16S7:
					maxDigNr = 64;
					break;
				default:
					maxDigNr = 8;
					break;
			}

			// Integer division: splitting a Page16S7 (64) into Page16MC (16) allows up to 4. If
			// newMod is not listed, the designer maximum of 8 stays.
			switch (newMod)
			{
				case ModuleType.Page8MC:
				case ModuleType.PageCVD18:
					spNr.Maximum = maxDigNr/8;
					break;
				case ModuleType.Page16MC:
					spNr.Maximum = maxDigNr/16;
					break;
				case ModuleType.Page32MC:
					spNr.Maximum = maxDigNr/32;
					break;
				case ModuleType.Page16S7:
					spNr.Maximum = maxDigNr/64;
					break;
			}
			
			// The spinner starts at the largest count, and its text is selected so that typing
			// replaces it.
			spNr.Value = spNr.Maximum;
			spNr.Select(0, spNr.Text.Length);
			lbModType.Text = qualelia.IoConfiguration.Global.TextForModuleType(newMod);
			// MainForm.Instance must already exist when this dialog is built.
			Icon = MainForm.Instance.Icon;
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		}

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
		#endregion


		#region windows form designer stuff
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModuleSplitForm));
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.lbModType = new System.Windows.Forms.Label();
			this.spNr = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.spNr)).BeginInit();
			this.SuspendLayout();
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
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// lbModType
			// 
			resources.ApplyResources(this.lbModType, "lbModType");
			this.lbModType.Name = "lbModType";
			// 
			// spNr
			// 
			resources.ApplyResources(this.spNr, "spNr");
			this.spNr.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
			this.spNr.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.spNr.Name = "spNr";
			this.spNr.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// ModuleSplitForm
			// 
			this.AcceptButton = this.btOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btCancel;
			this.Controls.Add(this.spNr);
			this.Controls.Add(this.lbModType);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ModuleSplitForm";
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.spNr)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Propertiesvar
		public int Nr
		{
			// The spinner has no decimal places and its minimum is 1, so this returns a whole
			// number of at least 1.
			get { return Convert.ToInt32(spNr.Value); }
		}
		#endregion


		#region Eventhandlers
		private void btOK_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult on a modal form closes it and hands OK back to ShowDialog.
			this.DialogResult = DialogResult.OK;
		}

		private void btCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
		#endregion

	}
}
