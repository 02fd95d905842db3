/*
 * Provides a dialog for editing one Melsec operand through linked views: free text in EditOperand,
 * an operand-type list with address and bit-number spinners, and an octal/decimal/hexadecimal
 * combo. Typed text is parsed into m_Operand, and UpdateControls then moves the list and spinners
 * to match it. Changes to the list, the spinners or the combo rebuild m_Operand in UpdateOperand
 * and rewrite the text. Because each path raises the other's change events, a guard flag stops
 * them from feeding back. The address mode is stored on the owning grid control rather than in the
 * form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using qualelia.IoConfiguration;
using qualelia.Client.IoManager;
using qualelia.Utility;
using DevExpress.XtraEditors;


namespace qualelia.Plugins.Mitsubishi
{
    partial class MelsecOperandEditForm : Form
    {
        private MelsecCmdType m_Type;
        private MelsecOutputParameterDataGridControl m_DataGridControl;
        /// <summary>
        /// True makes OK append the operand to the grid and keep the form open; false makes OK and
        /// Cancel return a DialogResult.
        /// </summary>
        private bool m_AccessMode;
        private MelsecOperand m_Operand;
        private DataTypeMode m_DataTypeMode;
        /// <summary>
        /// Set while code writes to controls; every change handler returns early while it is set,
        /// so programmatic updates do not loop back into m_Operand.
        /// </summary>
        private bool m_OperandChanging = false;
        private IContainer components;
        private Button buttonOK;
        private Button buttonCancel;
        private MelsecOperandEditor editAddress;
        private Label label3;
        private Label label2;
        private TextBox EditOperand;
        private Label label1;
        private ListBox lbOperand;
        private NumericUpDown maskEditBox;
        private Label lbbit;
        private Label label4;
        private ComboBox comboBoxOperandMode;

        public MelsecOperandEditForm(MelsecOutputParameterDataGridControl dataGridControl)
        {
            InitializeComponent();
            // Starting at Read makes the Write assignment below a real change, so the setter's
            // equality check passes and SetOperandTypeItem runs.
            m_Type = MelsecCmdType.Read;
            m_DataGridControl = dataGridControl;
            m_AccessMode = true;
            m_Operand = new MelsecOperand();

            // Item order must match the index mapping used by UpdateAddressMode and
            // comboBoxOperandMode_SelectedIndexChanged: 0 octal, 1 decimal, 2 hexadecimal.
            comboBoxOperandMode.Items.AddRange(new object[]
            {
                StringLocalizer.Localize("Octal"),
                StringLocalizer.Localize("Decimal"),
                StringLocalizer.Localize("Hexadecimal")
            });

            this.MelsecCmdType = MelsecCmdType.Write;
            UpdateControls();

            FormBorderStyle = FormBorderStyle.FixedDialog;

        }

        public bool AccessMode
        {
            get 
            {
                return m_AccessMode;
            }
            set 
            {
                if (m_AccessMode != value)
                {
                    m_AccessMode = value;
                }
            }
        }

        public MelsecCmdType MelsecCmdType
        {
            get
            {

                return m_Type;
            }
            set
            {
                if (m_Type != value)
                {
                    m_Type = value;
                    SetOperandTypeItem();
                }
            }
        }

        public DataTypeMode DataType
        {
            get
            {
                return m_DataTypeMode;
            }
            set
            {
                if (m_DataTypeMode == value)
                    return;

                // SetOperandTypeItem runs first, then the controls are synced from the operand,
                // and then the operand is rebuilt from the controls, so a bit number does not
                // carry over once the bit spinner no longer applies.
                m_DataTypeMode = value;
                SetOperandTypeItem();
                UpdateControls();
                UpdateOperand();
            }
        }

        public MelsecOperand Operand
        {
            get
            {
                return m_Operand;
            }
        }

        public void SetOperand(MelsecOperand op)
        {
            m_Operand = new MelsecOperand(op);
            string operandText = m_Operand.GetDisplayName(m_DataGridControl.DefaultAddressMode);
            // Writing a different text raises EditOperand_TextChanged, which parses it and calls
            // UpdateControls, so returning here avoids doing that twice; only when the text
            // already matches must the controls be synced directly.
            if (EditOperand.Text != operandText)
            {
                EditOperand.Text = operandText;
                return;
            }

            UpdateControls();
        }

        private void EditOperand_TextChanged(object sender, EventArgs e)
        {
            if (m_OperandChanging)
                return;

            // The text is parsed in the grid's current address mode, and UpdateControls then moves
            // the list and spinners to the parsed result.
            m_Operand.TryParse(EditOperand.Text, m_DataGridControl.DefaultAddressMode);
            UpdateControls();
        }

        private void maskEdit_ValueChanged(object sender, EventArgs e)
        {
            if (m_OperandChanging)
                return;

            UpdateOperand();
        }

        private void editAddress_ValueChanged(object sender, EventArgs e)
        {
            if (m_OperandChanging)
                return;

            UpdateOperand();
        }

        private void lbOperand_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_OperandChanging)
                return;

            // Ranges and bit-spinner visibility are set for the new type before UpdateOperand
            // reads the spinners.
            SelectInListOperand();
            UpdateOperand();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (m_AccessMode)
            {
                // A separate MelsecOperand built from m_Operand is appended, because m_Operand
                // itself is advanced next and reused for the following entry.
                m_DataGridControl.AddToMelsecOutputParameterData(new List<MelsecOperand>{new MelsecOperand(m_Operand)});
                m_Operand.AdvanceAddress();
                // Setting the text raises EditOperand_TextChanged, which re-parses the advanced
                // operand and moves the spinners, ready for the next OK.
                EditOperand.Text = m_Operand.GetDisplayName(m_DataGridControl.DefaultAddressMode);
            }
            else
            {
                DialogResult = DialogResult.OK;
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (m_AccessMode)
            {
                // In direct-add mode no result goes back to a caller, so the form just closes.
                this.Close();
                return;
            }
            DialogResult = DialogResult.Cancel;
        }

        private void SelectInListOperand()
        {
            MelsecTypeInfo.OperandType ot = lbOperand.SelectedItem as MelsecTypeInfo.OperandType;
            if (ot != null)
            {
                // A bit number applies only to non-bit types in digital mode; a Bit type or analog
                // data hides the spinner.
                maskEditBox.Enabled = ot.DataType != MelsecDataType.Bit && m_DataTypeMode != DataTypeMode.Analog;
                lbbit.Visible = maskEditBox.Enabled;

                // The guard is saved and restored rather than cleared, because this runs both from
                // UpdateControls with the guard set and from the list handler without it, and
                // changing the ranges below can change spinner values and fire ValueChanged.
                bool changing = m_OperandChanging;

                m_OperandChanging = true;

                //set min and max
                editAddress.Minimum = 0;
                editAddress.Maximum = ushort.MaxValue;
                maskEditBox.Minimum = 0;
                int nrOfLsf = ot.BitCount;
                // Bit numbers run from 0 to BitCount - 1, e.g. 0 to 15 when BitCount is 16; a
                // BitCount of 0 leaves the full 0 to 65535 range.
                maskEditBox.Maximum = nrOfLsf == 0 ? ushort.MaxValue : nrOfLsf - 1;
                buttonOK.Enabled = true;
                m_OperandChanging = changing;
            }
            else
            {
                maskEditBox.Enabled = false;
                lbbit.Visible = false;
                bool changing = m_OperandChanging;

                m_OperandChanging = true;
                editAddress.Minimum = 0;
                // With no type selected there is no operand to confirm, so OK is disabled.
                buttonOK.Enabled = false;
                m_OperandChanging = changing;
            }
            maskEditBox.Visible = maskEditBox.Enabled;
            lbbit.Visible = maskEditBox.Enabled;
        }

        private void UpdateOperand()
        {
            // The operand is rebuilt from scratch; if no type is selected it stays reset and the
            // text is left unchanged.
            m_Operand.Reset();

            MelsecTypeInfo.OperandType ot = lbOperand.SelectedItem as MelsecTypeInfo.OperandType;
            if (ot == null)
                return;

            m_Operand.Error = false;
            m_Operand.OperandType = ot.Ordinal;
            m_Operand.Address = GetValue(editAddress);

            // BitNr is taken only when the bit spinner applies, so bit types and analog data keep
            // the reset value.
            if (maskEditBox.Enabled)
                m_Operand.BitNr = GetValue(maskEditBox);

            // The guard covers the text write below so EditOperand_TextChanged does not call
            // UpdateControls in the middle of this update; at the end it is cleared rather than
            // restored.
            m_OperandChanging = true;
            m_Operand.UpdateName();
            EditOperand.Text = m_Operand.GetDisplayName(m_DataGridControl.DefaultAddressMode);
            if (!String.IsNullOrEmpty(EditOperand.Text))
            {
                // Parsing the displayed text back keeps m_Operand in line with exactly what the
                // text box shows in the current address mode.
                m_Operand.TryParse(EditOperand.Text, m_DataGridControl.DefaultAddressMode);
            }
            UpdateAddressMode();
            m_OperandChanging = false;
        }

        private void UpdateControls()
        {  
            // The guard keeps the list selection and spinner writes below from calling
            // UpdateOperand, which would reset the operand being displayed.
            m_OperandChanging = true;

            int op = m_Operand.OperandType;
            // A negative OperandType means no type; otherwise the value indexes
            // MelsecTypeInfo.OperandTypes.
            if (op >= 0)
            {
                MelsecTypeInfo.OperandType item = MelsecTypeInfo.OperandTypes[op];
                lbOperand.SelectedItem = item;
            }
            else
                lbOperand.SelectedItem = null;

            SelectInListOperand();

            // Values are clamped into the spinner range because NumericUpDown throws on
            // out-of-range values; e.g. an address of 70000 shows as 65535 and -1 shows as 0.
            editAddress.Value = Math.Min(editAddress.Maximum, Math.Max(editAddress.Minimum, (decimal)m_Operand.Address));
            if (maskEditBox.Enabled) maskEditBox.Value = Math.Min(maskEditBox.Maximum, Math.Max(maskEditBox.Minimum, (decimal)m_Operand.BitNr));

            UpdateAddressMode();

            m_OperandChanging = false;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // When the form is shown, ranges and visibility are re-applied for the current list
            // selection, with the guard set so the operand is not rebuilt.
            m_OperandChanging = true;
            SelectInListOperand();
            m_OperandChanging = false;
        }

        #region ComboBoxItemModes
        private void UpdateAddressMode()
        {
            // The address spinner's display base and the combo are kept in step with the grid's
            // mode; any mode other than octal or hexadecimal shows as decimal.
            editAddress.AddressMode = m_DataGridControl.DefaultAddressMode;
            switch (m_DataGridControl.DefaultAddressMode)
            {
                case MelsecAddressMode.Octal:
                    comboBoxOperandMode.SelectedIndex = 0;
                    break;
                case MelsecAddressMode.Decimal:
                default:
                    comboBoxOperandMode.SelectedIndex = 1;
                    break;
                case MelsecAddressMode.Hexadecimal:
                    comboBoxOperandMode.SelectedIndex = 2;
                    break;
            }
        }

        private void comboBoxOperandMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_OperandChanging)
                return;

            MelsecAddressMode mode;
            switch (comboBoxOperandMode.SelectedIndex)
            {
                case 0:     //octal
                    mode = MelsecAddressMode.Octal;
                    break;
                case 1:     //decimal
                default:
                    mode = MelsecAddressMode.Decimal;
                    break;
                case 2:     //hexadecimal
                    mode = MelsecAddressMode.Hexadecimal;
                    break;
            }

            // Storing the mode on the grid control makes it outlast the dialog and changes how the
            // grid formats operands; UpdateOperand then rewrites the text in the new base.
            m_DataGridControl.DefaultAddressMode = mode;
            UpdateAddressMode();
            UpdateOperand();
        }
       #endregion

        /// <summary>
        /// Reads a spinner as an int and falls back to its Minimum if the conversion throws.
        /// </summary>
        private int GetValue(NumericUpDown upDn)
        {
            try
            {
                return Convert.ToInt32(upDn.Value);
            }
            catch (Exception)
            {
            }
            return Convert.ToInt32(upDn.Minimum);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Each control's text and position come from resources under the key
        /// given to ApplyResources, which can differ from the field name, e.g. buttonOK uses
        /// "btOK". Both spinners are capped at 65535, and editAddress is wrapped in
        /// BeginInit/EndInit, which drives its startup flag.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MelsecOperandEditForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.EditOperand = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lbOperand = new System.Windows.Forms.ListBox();
            this.maskEditBox = new System.Windows.Forms.NumericUpDown();
            this.lbbit = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBoxOperandMode = new System.Windows.Forms.ComboBox();
            this.editAddress = new MelsecOperandEditor();
            ((System.ComponentModel.ISupportInitialize)(this.maskEditBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editAddress)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "btOK");
            this.buttonOK.Name = "btOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "btCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "btCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "lbAddress");
            this.label3.Name = "lbAddress";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // EditOperand
            // 
            resources.ApplyResources(this.EditOperand, "tbOperand");
            this.EditOperand.Name = "tbOperand";
            this.EditOperand.TextChanged += new System.EventHandler(this.EditOperand_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lbOperand
            // 
            resources.ApplyResources(this.lbOperand, "listOperand");
            this.lbOperand.Name = "listOperand";
            this.lbOperand.SelectedIndexChanged += new System.EventHandler(this.lbOperand_SelectedIndexChanged);
            // 
            // maskEditBox
            // 
            resources.ApplyResources(this.maskEditBox, "spBitNr");
            this.maskEditBox.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.maskEditBox.Name = "spBitNr";
            this.maskEditBox.ValueChanged += new System.EventHandler(this.maskEdit_ValueChanged);
            // 
            // lbbit
            // 
            resources.ApplyResources(this.lbbit, "lbBitNr");
            this.lbbit.Name = "lbBitNr";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label3");
            this.label4.Name = "label3";
            // 
            // comboBoxOperandMode
            // 
            this.comboBoxOperandMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOperandMode.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxOperandMode, "cbOperandMode");
            this.comboBoxOperandMode.Name = "cbOperandMode";
            this.comboBoxOperandMode.SelectedIndexChanged += new System.EventHandler(this.comboBoxOperandMode_SelectedIndexChanged);
            // 
            // editAddress
            // 
            resources.ApplyResources(this.editAddress, "spAddress");
            this.editAddress.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.editAddress.Name = "spAddress";
            this.editAddress.AddressMode = MelsecAddressMode.Decimal;
            this.editAddress.ValueChanged += new System.EventHandler(this.editAddress_ValueChanged);
            // 
            // MelsecOperandEditForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.comboBoxOperandMode);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.maskEditBox);
            this.Controls.Add(this.lbbit);
            this.Controls.Add(this.editAddress);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.EditOperand);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lbOperand);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MelsecOperandEditForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.maskEditBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editAddress)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
