/*
 * Edits an address for PLC-5 or SLC-500 files and keeps two views of it in step in both
 * directions: the address text box, and the structured controls (predefined or custom file,
 * offset, optional sub-element, and the bit or member list). Typing in the text box parses into
 * m_address, and UpdateIU copies the result into the controls. Changing a control runs UpdateInfo,
 * which reshapes the controls for the chosen file, then UpdateAddress, which composes the text and
 * parses it again. The m_updating flag stops each direction's programmatic changes from firing the
 * other. OK either hands m_address to the parent control or sets the dialog result, depending on
 * ShowDialogMode.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.Utility;
using qualelia.View.Utility;

namespace qualelia.Plugins
{
	/// <summary>
	/// Summary description for Plc5AddressEditForm.
	/// </summary>
	internal class Plc5AddressEditForm : Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// True from the constructor. It decides whether OK and Cancel act on the parent and close
		/// directly, or only set DialogResult.
		/// </summary>
		private bool m_showDialog;
		private iocbd m_address;
		private qualelia.Client.IoManager.DataTypeMode m_dataType;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbAddress;
        private System.Windows.Forms.ListBox listDefFiles;
        private System.Windows.Forms.Label label2;
        private Label lbElement;
        private Button btOk;
        private Button btCancel;
        private Label lbSep2;
        private ImmediateNumericUpDown spFileOffset;
        private RadioButton rbDefFile;
        private RadioButton rbCustom;
        private TextBox tbCustomFile;
        private Label lbSep1;
        private Label lbBitNr;
        private ListBox listMembers;
        private Label lbMembers;
        private qualelia.Controls.Plc5ModuleControl m_parent;
        /// <summary>
        /// First entry of the bit/member list, meaning no bit or member; when it is selected,
        /// UpdateAddress leaves out the separator and the value.
        /// </summary>
        private string m_none;
        private ImmediateNumericUpDown spSubElement;
        private Label lbSubElement;
        private Label lbSubSep;
        private Label lbSlot;
        private qualelia.IoConfiguration.ABEthPlcType m_plcType;
        /// <summary>
        /// Reentrancy guard: while it is true, every control event handler returns at once, so
        /// changes made by code do not trigger UpdateIU or UpdateAddress again.
        /// </summary>
        private bool m_updating;

		public Plc5AddressEditForm(qualelia.Controls.Plc5ModuleControl parent, qualelia.IoConfiguration.ABEthPlcType type)
		{
			//
			// Required for Windows Form Designer support
			//
			m_none = "-";
			InitializeComponent();

			this.m_parent = parent;
		    this.m_plcType = type;

			m_showDialog = true;
			m_address = new iocbd(type);
			m_dataType = qualelia.Client.IoManager.DataTypeMode.Auto;

		    // Only the title is adapted for SLC files here; the different offset limit is applied
		    // later in UpdateInfo.
		    if (type == qualelia.IoConfiguration.ABEthPlcType.SlcFile)
			    this.Text = this.Text.Replace("PLC-5", "SLC-500");
		    
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Plc5AddressEditForm));
            this.label1 = new System.Windows.Forms.Label();
            this.tbAddress = new System.Windows.Forms.TextBox();
            this.listDefFiles = new System.Windows.Forms.ListBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lbElement = new System.Windows.Forms.Label();
            this.btOk = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.lbSep2 = new System.Windows.Forms.Label();
            this.spFileOffset = new qualelia.View.Utility.ImmediateNumericUpDown();
            this.rbDefFile = new System.Windows.Forms.RadioButton();
            this.rbCustom = new System.Windows.Forms.RadioButton();
            this.tbCustomFile = new System.Windows.Forms.TextBox();
            this.lbSep1 = new System.Windows.Forms.Label();
            this.lbBitNr = new System.Windows.Forms.Label();
            this.listMembers = new System.Windows.Forms.ListBox();
            this.lbMembers = new System.Windows.Forms.Label();
            this.spSubElement = new qualelia.View.Utility.ImmediateNumericUpDown();
            this.lbSubElement = new System.Windows.Forms.Label();
            this.lbSubSep = new System.Windows.Forms.Label();
            this.lbSlot = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.spFileOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spSubElement)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbAddress
            // 
            resources.ApplyResources(this.tbAddress, "tbAddress");
            this.tbAddress.Name = "tbAddress";
            this.tbAddress.TextChanged += new System.EventHandler(this.tbAddress_TextChanged);
            // 
            // listDefFiles
            // 
            this.listDefFiles.Items.AddRange(new object[] {
            resources.GetString("listDefFiles.Items"),
            resources.GetString("listDefFiles.Items1"),
            resources.GetString("listDefFiles.Items2"),
            resources.GetString("listDefFiles.Items3"),
            resources.GetString("listDefFiles.Items4"),
            resources.GetString("listDefFiles.Items5"),
            resources.GetString("listDefFiles.Items6"),
            resources.GetString("listDefFiles.Items7"),
            resources.GetString("listDefFiles.Items8")});
            resources.ApplyResources(this.listDefFiles, "listDefFiles");
            this.listDefFiles.Name = "listDefFiles";
            this.listDefFiles.SelectedIndexChanged += new System.EventHandler(this.listDefFiles_SelectedIndexChanged);
            this.listDefFiles.Resize += new System.EventHandler(this.listDefFiles_Resize);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lbElement
            // 
            resources.ApplyResources(this.lbElement, "lbElement");
            this.lbElement.Name = "lbElement";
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
            // lbSep2
            // 
            resources.ApplyResources(this.lbSep2, "lbSep2");
            this.lbSep2.Name = "lbSep2";
            // 
            // spFileOffset
            // 
            resources.ApplyResources(this.spFileOffset, "spFileOffset");
            this.spFileOffset.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.spFileOffset.Name = "spFileOffset";
            this.spFileOffset.ValueChanged += new System.EventHandler(this.spFileOffset_ValueChanged);
            // 
            // rbDefFile
            // 
            resources.ApplyResources(this.rbDefFile, "rbDefFile");
            this.rbDefFile.Name = "rbDefFile";
            this.rbDefFile.TabStop = true;
            this.rbDefFile.UseVisualStyleBackColor = true;
            this.rbDefFile.CheckedChanged += new System.EventHandler(this.rbDefFile_CheckedChanged);
            // 
            // rbCustom
            // 
            resources.ApplyResources(this.rbCustom, "rbCustom");
            this.rbCustom.Name = "rbCustom";
            this.rbCustom.TabStop = true;
            this.rbCustom.UseVisualStyleBackColor = true;
            this.rbCustom.CheckedChanged += new System.EventHandler(this.rbDefFile_CheckedChanged);
            // 
            // tbCustomFile
            // 
            resources.ApplyResources(this.tbCustomFile, "tbCustomFile");
            this.tbCustomFile.Name = "tbCustomFile";
            this.tbCustomFile.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbCustomFile_KeyUp);
            // 
            // lbSep1
            // 
            resources.ApplyResources(this.lbSep1, "lbSep1");
            this.lbSep1.Name = "lbSep1";
            // 
            // lbBitNr
            // 
            resources.ApplyResources(this.lbBitNr, "lbBitNr");
            this.lbBitNr.Name = "lbBitNr";
            // 
            // listMembers
            // 
            this.listMembers.Items.AddRange(new object[] {
            resources.GetString("listMembers.Items"),
            resources.GetString("listMembers.Items1"),
            resources.GetString("listMembers.Items2"),
            resources.GetString("listMembers.Items3"),
            resources.GetString("listMembers.Items4"),
            resources.GetString("listMembers.Items5"),
            resources.GetString("listMembers.Items6"),
            resources.GetString("listMembers.Items7"),
            resources.GetString("listMembers.Items8"),
            resources.GetString("listMembers.Items9"),
            resources.GetString("listMembers.Items10"),
            resources.GetString("listMembers.Items11"),
            resources.GetString("listMembers.Items12"),
            resources.GetString("listMembers.Items13"),
            resources.GetString("listMembers.Items14"),
            resources.GetString("listMembers.Items15"),
            resources.GetString("listMembers.Items16")});
            resources.ApplyResources(this.listMembers, "listMembers");
            this.listMembers.Name = "listMembers";
            this.listMembers.SelectedIndexChanged += new System.EventHandler(this.listMembers_SelectedIndexChanged);
            // 
            // lbMembers
            // 
            resources.ApplyResources(this.lbMembers, "lbMembers");
            this.lbMembers.Name = "lbMembers";
            // 
            // spSubElement
            // 
            resources.ApplyResources(this.spSubElement, "spSubElement");
            this.spSubElement.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.spSubElement.Name = "spSubElement";
            this.spSubElement.Value = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.spSubElement.ValueChanged += new System.EventHandler(this.spFileOffset_ValueChanged);
            // 
            // lbSubElement
            // 
            resources.ApplyResources(this.lbSubElement, "lbSubElement");
            this.lbSubElement.Name = "lbSubElement";
            // 
            // lbSubSep
            // 
            resources.ApplyResources(this.lbSubSep, "lbSubSep");
            this.lbSubSep.Name = "lbSubSep";
            // 
            // lbSlot
            // 
            resources.ApplyResources(this.lbSlot, "lbSlot");
            this.lbSlot.Name = "lbSlot";
            // 
            // Plc5AddressEditForm
            // 
            this.AcceptButton = this.btOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.Controls.Add(this.lbSlot);
            this.Controls.Add(this.spSubElement);
            this.Controls.Add(this.lbSubElement);
            this.Controls.Add(this.lbMembers);
            this.Controls.Add(this.listMembers);
            this.Controls.Add(this.lbBitNr);
            this.Controls.Add(this.lbSep1);
            this.Controls.Add(this.tbCustomFile);
            this.Controls.Add(this.rbCustom);
            this.Controls.Add(this.rbDefFile);
            this.Controls.Add(this.spFileOffset);
            this.Controls.Add(this.lbSep2);
            this.Controls.Add(this.lbElement);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbAddress);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOk);
            this.Controls.Add(this.listDefFiles);
            this.Controls.Add(this.lbSubSep);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Plc5AddressEditForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.spFileOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spSubElement)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		public bool ShowDialogMode
		{
			get {return m_showDialog;}
			set {m_showDialog = value;}
		}

		public qualelia.Client.IoManager.DataTypeMode DataTypeMode
		{
			get {return m_dataType;}
			set 
			{
				m_dataType = value;
				// m_updating is not set here, so selection changes while UpdateInfo rebuilds the
				// lists can reach UpdateAddress and rewrite the address text.
				UpdateInfo();
			}
		}

		public iocbd Address
		{
			get {return m_address;}
		}
		
		/// <summary>
		/// Parses s into m_address and shows its canonical text, or N7:0 when that text is empty. A
		/// changed text box raises TextChanged, which parses again and calls UpdateIU; an unchanged
		/// one raises nothing, so UpdateIU is called directly.
		/// </summary>
		public void SetAddress(string s)
		{
			m_address.ioca(s);
			string text = m_address.ToString();
			if(text == "")
				text = "N7:0";
			if(tbAddress.Text != text)
				tbAddress.Text = text;
			else
				UpdateIU();
		}

        private void tbAddress_TextChanged(object sender, System.EventArgs e)
        {
            if (m_updating)
                return;
            // Parses whatever the user has typed so far, then mirrors the result into the
            // controls.
            m_address.ioca(tbAddress.Text);
            UpdateIU();
        }

        private void listDefFiles_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (m_updating)
                return;
            // Checking rbDefFile below raises its CheckedChanged; the guard keeps UpdateInfo and
            // UpdateAddress to a single run here. Afterwards the guard is reset to false rather
            // than restored.
            m_updating = true;
            rbDefFile.Checked = true;
            UpdateInfo();
            UpdateAddress();
            m_updating = false;
        }

        /// <summary>
        /// Uses KeyUp rather than TextChanged, so only typing switches to the custom file; setting
        /// tbCustomFile.Text from UpdateIU does not come back here.
        /// </summary>
        private void tbCustomFile_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (m_updating)
                return;
            m_updating = true;
            rbCustom.Checked = true;
            UpdateInfo();
            UpdateAddress();
            m_updating = false;
        }

		/// <summary>
		/// Reshapes the controls for the currently chosen file, found through a temporary iocbd so
		/// m_address is untouched. A negative index means the file is not in iocbc.ioch: the offset
		/// spinner and the list are disabled, and 16 base-10 bit entries are shown.
		/// </summary>
		private void UpdateInfo()
		{
			int defFileIndex = -1;
			defFileIndex = new iocbd(m_plcType, rbDefFile.Checked 
                ? (string)listDefFiles.SelectedItem
                : tbCustomFile.Text).ioca();
			
			if(defFileIndex < 0)
			{
				spFileOffset.Enabled = false;
				spFileOffset.Width = spSubElement.Left - spFileOffset.Left;

				lbElement.Visible = true;
				lbSlot.Visible = false;
				spSubElement.Visible = false;
				lbSubElement.Visible = false;
				lbSubSep.Visible = false;

				lbSep2.Text = "/";
				lbSep2.Visible =(m_dataType != qualelia.Client.IoManager.DataTypeMode.Analog);
				lbBitNr.Visible = (m_dataType != qualelia.Client.IoManager.DataTypeMode.Analog);
				lbMembers.Visible = false;

				listMembers.Enabled = false;
				listMembers.Visible = (m_dataType != qualelia.Client.IoManager.DataTypeMode.Analog);

				FillBitCombo(false, 16);
				return;
			}

			bool oldVal = m_updating;

			iocbc.iocb abInfo = iocbc.ioch[defFileIndex];
			spFileOffset.Enabled = true;
			// For SLC files the offset is also capped at 255; for example, an iocf of 1000 gives a
			// maximum of 999 on PLC-5 and 255 on SLC-500.
			spFileOffset.Maximum = (m_plcType == qualelia.IoConfiguration.ABEthPlcType.SlcFile
				? Math.Min(abInfo.iocf - 1, 255)
				: abInfo.iocf - 1);

            // The sub-element spinner appears only when iocg is above zero, and the offset spinner
            // then narrows to end at lbSubSep.
            if(abInfo.iocg > 0)
            {
                spFileOffset.Width = lbSubSep.Left - spFileOffset.Left;

                lbElement.Visible = false;
                lbSlot.Visible = true;
                spSubElement.Visible = true;
                spSubElement.Maximum = abInfo.iocg;
                lbSubElement.Visible = true;
                lbSubSep.Visible = true;
            }
            else
            {
                spFileOffset.Width = spSubElement.Left - spFileOffset.Left;

                lbElement.Visible = true;
                lbSlot.Visible = false;
                spSubElement.Visible = false;
                lbSubElement.Visible = false;
                lbSubSep.Visible = false;
            }

			listMembers.Enabled = true;
			// Without a member table the list offers bit numbers: 32 when iocd is 4 and 16
			// otherwise. In Analog mode the bit controls are hidden.
			if(abInfo.iock == null)
			{
				lbSep2.Text = "/";
				lbSep2.Visible = (m_dataType != qualelia.Client.IoManager.DataTypeMode.Analog);
				lbBitNr.Visible = (m_dataType != qualelia.Client.IoManager.DataTypeMode.Analog);
				lbMembers.Visible = false;
				listMembers.Visible = (m_dataType != qualelia.Client.IoManager.DataTypeMode.Analog);

				FillBitCombo(abInfo.ioce, (abInfo.iocd == 4 ? 32 : 16));
			}
			else
			{
				lbSep2.Text = ".";
				lbBitNr.Visible = false;
				lbMembers.Visible = true;
				listMembers.Visible = true;
				
				object oldSelItem = listMembers.SelectedItem;

				listMembers.BeginUpdate();
				listMembers.Items.Clear();

				// Analog mode drops Digital members, Digital mode keeps only Digital members, and
				// Auto keeps all of them.
				for(int i = 0; i < abInfo.iock.Length; ++i)
				{
					if(m_dataType == qualelia.Client.IoManager.DataTypeMode.Analog
						&& abInfo.iock[i].iocd == qualelia.DataType.Digital)
						continue;
					if(m_dataType == qualelia.Client.IoManager.DataTypeMode.Digital
						&& abInfo.iock[i].iocd != qualelia.DataType.Digital)
						continue;

					listMembers.Items.Add(abInfo.iock[i].iocc);
				}

				listMembers.EndUpdate();
				// Restores the earlier member if it survived the filter; otherwise the first entry
				// is selected.
				listMembers.SelectedItem = oldSelItem;
				if(listMembers.SelectedItem == null)
					listMembers.SelectedIndex = 0;
			}

			m_updating = oldVal;
		}

        /// <summary>
        /// Rebuilds the list as m_none followed by 0 to maxValue-1, in base 8 when isDecimal is
        /// true and base 10 otherwise; with 16 entries in base 8 that is -, 0 to 7, then 10 to 17.
        /// The previous entry stays selected if its text still exists, otherwise m_none is
        /// selected.
        /// </summary>
        private void FillBitCombo(bool isDecimal, int maxValue)
		{
			string itemBefore = listMembers.SelectedItem as string;
			listMembers.BeginUpdate();
			listMembers.Items.Clear();
			listMembers.Items.Add(m_none);
			int toBase = (isDecimal ? 8 : 10);
			for(int i = 0; i < maxValue; ++i)
			{
				listMembers.Items.Add(Convert.ToString(i, toBase));
			}
			listMembers.EndUpdate();
			listMembers.SelectedItem = itemBefore;
			if(listMembers.SelectedItem == null)
				listMembers.SelectedIndex = 0;
		}

		/// <summary>
		/// Composes the address text from the controls: file name, lbSep1's text and offset, then
		/// lbSubSep and the sub-element if visible, then lbSep2 and the member unless m_none is
		/// selected. For example, file N7, offset 3 and bit 5 give N7, lbSep1's text, 3, / and 5.
		/// </summary>
		private void UpdateAddress()
		{
			System.Text.StringBuilder newVal = new System.Text.StringBuilder();
			if(rbDefFile.Checked)
				newVal.Append((string)listDefFiles.SelectedItem);
			else
				newVal.Append(tbCustomFile.Text);
			
			newVal.Append(lbSep1.Text);

			newVal.Append(spFileOffset.Value.ToString());

            if(lbSubSep.Visible)
            {
                newVal.Append(lbSubSep.Text);
                newVal.Append(spSubElement.Value.ToString());
            }

			string itemMem = (string)listMembers.SelectedItem;
			if(itemMem != m_none)
			{
				newVal.Append(lbSep2.Text);
				newVal.Append(itemMem);
			}
			
			// The guard stops TextChanged from running UpdateIU on text this method has just
			// built, so the address is parsed directly instead. The previous guard value is
			// restored for callers that already hold the guard.
			bool oldVal = m_updating;
            m_updating = true;
			tbAddress.Text = newVal.ToString();
			m_address.ioca(tbAddress.Text);
            m_updating = oldVal;
		}

        /// <summary>
        /// Copies the parsed address into the controls under the guard, so none of the control
        /// changes call UpdateAddress and rewrite the text the user is typing.
        /// </summary>
        private void UpdateIU()
        {
            bool oldVal = m_updating;
            m_updating = true;
            int defFileIndex = m_address.ioca();
            if (defFileIndex < 0)
            {
                rbCustom.Checked = true;
                tbCustomFile.Text = "";
            }
            else
            {
                // The file name is matched exactly against the predefined list; an unmatched name
                // goes into the custom box.
                string customFile = m_address.ioca();
                bool found = false;
                foreach (string item in listDefFiles.Items)
                {
                    if (item == customFile)
                    {
                        listDefFiles.SelectedItem = item;
                        rbDefFile.Checked = true;
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    rbCustom.Checked = true;
                    tbCustomFile.Text = customFile;
                }
            }
            // UpdateInfo must run before the values below are set, because it sets the offset
            // maximum, the sub-element visibility and the list contents they rely on.
            UpdateInfo();
            // Clamped because NumericUpDown throws on a value above its Maximum.
            spFileOffset.Value = Math.Min(spFileOffset.Maximum, m_address.iocc());
            if(defFileIndex >= 0)
            {
                if (iocbc.ioch[defFileIndex].iocg > 0)
                    NumericUpDownHelper.SetIntValue(spSubElement, m_address.iocd());

                // Bit numbers are formatted in the same base FillBitCombo used for this file, so
                // the text matches a list entry.
                if (iocbc.ioch[defFileIndex].iock != null)
                    listMembers.SelectedItem = m_address.iocb();
                else if(m_address.ioca() == qualelia.DataType.Digital)
                    listMembers.SelectedItem = Convert.ToString(m_address.ioce(),
                        iocbc.ioch[defFileIndex].ioce ? 8 : 10);
                else
                    listMembers.SelectedItem = m_none;
            }
            m_updating = oldVal;
        }

        /// <summary>
        /// With ShowDialogMode true, the address is handed to the parent and the form stays open;
        /// otherwise setting DialogResult ends the modal dialog.
        /// </summary>
        private void btOk_Click(object sender, System.EventArgs e)
        {
            if (m_showDialog)
                m_parent.SetOperand(m_address);
            else
                DialogResult = System.Windows.Forms.DialogResult.OK;
        }

		private void btCancel_Click(object sender, System.EventArgs e)
		{
			if(m_showDialog)
				Close();
			else
				DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}

		/// <summary>
		/// Runs UpdateInfo under the guard, so rebuilding the lists on load does not call
		/// UpdateAddress and overwrite text set by SetAddress.
		/// </summary>
		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad (e);
            m_updating = true;
			UpdateInfo();
            m_updating = false;
		}

		private void listMembers_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            if (m_updating)
                return;

			UpdateAddress();
		}

		/// <summary>
		/// Also handles spSubElement's ValueChanged, so either spinner rebuilds the address.
		/// </summary>
		private void spFileOffset_ValueChanged(object sender, System.EventArgs e)
		{
            if (m_updating)
                return;

			UpdateAddress();
		}

		/// <summary>
		/// Shared by rbDefFile and rbCustom.
		/// </summary>
		private void rbDefFile_CheckedChanged(object sender, System.EventArgs e)
        {
            if (m_updating)
                return;

			m_updating = true;
			UpdateInfo();
			UpdateAddress();
            m_updating = false;
		}

		private void listDefFiles_Resize(object sender, EventArgs e)
		{
			qualeliaLogger.DebugFormat("Resizing listbox: {0}\r\n{1}", listDefFiles.Size, new System.Diagnostics.StackTrace());
		}
	}
}
