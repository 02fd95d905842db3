/*
 * Dialog that builds one iocxv channel, either picked from iocxw.StandardAnalogs or made from a
 * name, a unit and one or two maximum values. In add mode it stays open beside
 * Padu16MModuleControl. Each Add passes the channel and the count from spNr to AddAnalog, and the
 * dialog closes once no slot is left. In edit mode it runs modally, hides the count and returns
 * the choice through SelectedAnalog.
 */
namespace qualelia.Client.IoManager.GenUdp
{
    using System;
    using System.Windows.Forms;
	

	using Crownwood.DotNetMagic.Docking;

    using qualelia.Utility;
    using System.IO.Compression;

	
	/// <summary>
	/// Zusammenfassung für PADU16Wizzard.
	/// </summary>
	internal class Padu16MSubModWizard : System.Windows.Forms.Form
	{
        private Padu16MModuleControl modControl;
        private int linkNr;
        private bool edit;
        private iocxv analog;
        /// <summary>
        /// Set by the buttons before a close; while false, OnClosing asks the module control to
        /// close the wizard.
        /// </summary>
        private bool dialogResultOk;
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.NumericUpDown spNr;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btClose;
        private System.Windows.Forms.Button btAdd;
        private System.Windows.Forms.RadioButton rbStandard;
        private System.Windows.Forms.RadioButton rbCustom;
        private System.Windows.Forms.ListView lvStandard;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.TextBox tbMax;
        private System.Windows.Forms.TextBox tbMin;
        private System.Windows.Forms.TextBox tbMin2;
        private System.Windows.Forms.TextBox tbMax2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox tbUnit;
        private System.Windows.Forms.CheckBox ckDualScale;

        private Padu16MSubModWizard()
        {}

		public Padu16MSubModWizard(Padu16MModuleControl mod, bool edit)
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();

			// hook controller to radio buttons
			tbName.DataBindings.Add("Enabled", rbCustom, "Checked");
			// Like tbName, these inputs are enabled only while rbCustom is checked; tbMax2 is
			// handled in ckDualScale_CheckedChanged.
			tbUnit.DataBindings.Add("Enabled", rbCustom, "Checked");
			tbMax.DataBindings.Add("Enabled", rbCustom, "Checked");
			ckDualScale.DataBindings.Add("Enabled", rbCustom, "Checked");

            modControl = mod;
			
			// fill the list of standard values
			lvStandard.BeginUpdate();
			foreach (iocxv an in iocxw.StandardAnalogs)
			{
		        // Each item carries its iocxv in Tag, which btAdd_Click reads back.
		        lvStandard.Items.Add(an.Name).Tag = an;
			}
			lvStandard.EndUpdate();
			
			// edit can only be done with standard values
			this.edit = edit;
			if (edit)
			{
				// Edit replaces a single channel, so the count input is hidden.
				spNr.Visible = false;
                label1.Visible = false;
                btAdd.Text = "OK";
			}
		}

        public void SetAvailableSpSize(int linkNr, int availableScalingProperties)
        {
            // The count is clamped to the new limit: with 6 selected and 3 available, both the
            // value and the maximum become 3.
            spNr.Value = Math.Min(availableScalingProperties,spNr.Value );
            spNr.Maximum = availableScalingProperties;
            this.linkNr = linkNr;
        }


        public iocxv SelectedAnalog
        {
            get { return analog; }
        }
        
        #region Private Handler

        private void ckDualScale_CheckedChanged(object sender, System.EventArgs e)
        {
            // Also wired to rbCustom, so the second maximum is enabled only when dual scaling and
            // custom values are both selected.
            tbMax2.Enabled = ckDualScale.Checked && rbCustom.Checked;
        }

        private void rbStandard_Checked(object sender, System.EventArgs e)
        {
            // Selecting an item in the list switches to standard values.
            rbStandard.Checked = true;
        }

        private void listBox1_DoubleClick(object sender, System.EventArgs e)
        {
            // A double-click acts like Add.
            btAdd_Click(sender, e);
        }

        private void btAdd_Click(object sender, System.EventArgs e)
        {
            iocxv newAnalog = null;

            if (rbStandard.Checked)
            {
                if (lvStandard.SelectedItems.Count > 0)
                    newAnalog = (lvStandard.SelectedItems[0].Tag as iocxv);
            }
            else
            {
                float max;
                // Unparsable maxima fall back to 10; the second maximum stays 0 unless dual
                // scaling is checked.
                if (!float.TryParse(tbMax.Text, out max))
                    max = 10f;
                float max2 = 0f;
                if (ckDualScale.Checked && !float.TryParse(tbMax2.Text, out max2))
                    max2 = 10f;
                newAnalog = new iocxv(tbName.Text, tbUnit.Text, max, max2);
            }

            // In standard mode with nothing selected, the click does nothing.
            if (newAnalog == null)
                return;

            if (edit)
            {
                analog = newAnalog;
                dialogResultOk = true;
                DialogResult = DialogResult.OK;
            }
            else
            {
                int result = modControl.AddAnalog(linkNr, newAnalog, Convert.ToInt32(spNr.Value));
                // AddAnalog returns the slots left: at 0 the wizard closes, otherwise the count
                // limit shrinks to what remains.
                if (result <= 0)
                    btClose_Click(sender, e);
                else
                    SetAvailableSpSize(linkNr, result);
            }
        }

        private void btClose_Click(object sender, System.EventArgs e)
        {
            // dialogResultOk is set first so the close that follows does not call CloseWizard
            // again from OnClosing.
            if (edit)
            {
                dialogResultOk = true;
                DialogResult = DialogResult.Cancel;
            }
            else
            {
                dialogResultOk = true;
                modControl.CloseWizard();
            }
        }
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Any close not started by the buttons still makes the module control drop and dispose
            // its wizard.
            if (!dialogResultOk)
                modControl.CloseWizard();
            base.OnClosing(e);
        }
        private void tbMin_TextChanged(object sender, System.EventArgs e)
        {
            // Shared by tbMax and tbMax2: each minimum shows the negative magnitude of its
            // maximum, so 5 and -5 both give -5. Unparsable text leaves the minimum unchanged.
            float v;
            if (float.TryParse(tbMax.Text, out v))
                tbMin.Text = (-Math.Abs(v)).ToString();
            if (float.TryParse(tbMax2.Text, out v))
                tbMin2.Text = (-Math.Abs(v)).ToString();
        }       
        
        #endregion

        #region Designer generated code

		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form-Designer-generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Padu16MSubModWizard));
            this.spNr = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.btClose = new System.Windows.Forms.Button();
            this.btAdd = new System.Windows.Forms.Button();
            this.rbStandard = new System.Windows.Forms.RadioButton();
            this.rbCustom = new System.Windows.Forms.RadioButton();
            this.lvStandard = new System.Windows.Forms.ListView();
            this.tbName = new System.Windows.Forms.TextBox();
            this.tbMax = new System.Windows.Forms.TextBox();
            this.tbMin = new System.Windows.Forms.TextBox();
            this.tbMin2 = new System.Windows.Forms.TextBox();
            this.tbMax2 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.tbUnit = new System.Windows.Forms.TextBox();
            this.ckDualScale = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.spNr)).BeginInit();
            this.SuspendLayout();
            // 
            // spNr
            // 
            resources.ApplyResources(this.spNr, "spNr");
            this.spNr.Maximum = new decimal(new int[] {
            16,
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
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btClose
            // 
            resources.ApplyResources(this.btClose, "btClose");
            this.btClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btClose.Name = "btClose";
            this.btClose.Click += new System.EventHandler(this.btClose_Click);
            // 
            // btAdd
            // 
            resources.ApplyResources(this.btAdd, "btAdd");
            this.btAdd.Name = "btAdd";
            this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
            // 
            // rbStandard
            // 
            resources.ApplyResources(this.rbStandard, "rbStandard");
            this.rbStandard.Checked = true;
            this.rbStandard.Name = "rbStandard";
            this.rbStandard.TabStop = true;
            this.rbStandard.UseVisualStyleBackColor = true;
            // 
            // rbCustom
            // 
            resources.ApplyResources(this.rbCustom, "rbCustom");
            this.rbCustom.Name = "rbCustom";
            this.rbCustom.UseVisualStyleBackColor = true;
            this.rbCustom.CheckedChanged += new System.EventHandler(this.ckDualScale_CheckedChanged);
            // 
            // lvStandard
            // 
            resources.ApplyResources(this.lvStandard, "lvStandard");
            this.lvStandard.HideSelection = false;
            this.lvStandard.Name = "lvStandard";
            this.lvStandard.UseCompatibleStateImageBehavior = false;
            this.lvStandard.View = System.Windows.Forms.View.List;
            this.lvStandard.SelectedIndexChanged += new System.EventHandler(this.rbStandard_Checked);
            this.lvStandard.DoubleClick += new System.EventHandler(this.listBox1_DoubleClick);
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            // 
            // tbMax
            // 
            resources.ApplyResources(this.tbMax, "tbMax");
            this.tbMax.Name = "tbMax";
            this.tbMax.TextChanged += new System.EventHandler(this.tbMin_TextChanged);
            // 
            // tbMin
            // 
            resources.ApplyResources(this.tbMin, "tbMin");
            this.tbMin.Name = "tbMin";
            this.tbMin.ReadOnly = true;
            // 
            // tbMin2
            // 
            resources.ApplyResources(this.tbMin2, "tbMin2");
            this.tbMin2.Name = "tbMin2";
            this.tbMin2.ReadOnly = true;
            // 
            // tbMax2
            // 
            resources.ApplyResources(this.tbMax2, "tbMax2");
            this.tbMax2.Name = "tbMax2";
            this.tbMax2.TextChanged += new System.EventHandler(this.tbMin_TextChanged);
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
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // tbUnit
            // 
            resources.ApplyResources(this.tbUnit, "tbUnit");
            this.tbUnit.Name = "tbUnit";
            // 
            // ckDualScale
            // 
            resources.ApplyResources(this.ckDualScale, "ckDualScale");
            this.ckDualScale.Name = "ckDualScale";
            this.ckDualScale.UseVisualStyleBackColor = true;
            this.ckDualScale.CheckedChanged += new System.EventHandler(this.ckDualScale_CheckedChanged);
            // 
            // Padu16MSubModWizard
            // 
            this.AcceptButton = this.btAdd;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btClose;
            this.Controls.Add(this.ckDualScale);
            this.Controls.Add(this.tbUnit);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbMin2);
            this.Controls.Add(this.tbMax2);
            this.Controls.Add(this.tbMin);
            this.Controls.Add(this.tbMax);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.lvStandard);
            this.Controls.Add(this.rbCustom);
            this.Controls.Add(this.rbStandard);
            this.Controls.Add(this.spNr);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btClose);
            this.Controls.Add(this.btAdd);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Padu16MSubModWizard";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.spNr)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        #endregion
	}
}
