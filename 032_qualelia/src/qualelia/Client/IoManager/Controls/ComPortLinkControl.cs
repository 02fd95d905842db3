/*
 * A user control that edits the serial settings of one CModbusComLink and shows its Modbus
 * diagnostics. OnModuleSelected must run first: it stores the link in mcom and copies its Config
 * into the controls while ignEvents is set, so the change handlers do not write values straight
 * back. ApplyConfig copies the controls back into the config; the Active, port and master handlers
 * push single edits and notify CSetupApp, and btApply also sends the whole config to the diagnosis
 * provider. Diagnostics work as a request/answer pair: UpdateDiagnosticInfo posts a request and
 * keeps its number, DiagAnswer accepts only the matching answer, and UpdateModbusDiag fills the
 * text boxes and the slave panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.IO;
using qualelia.Utility;
using qualelia.IoConfiguration;
using qualelia.Client.IoManager.GuiHelpers;

namespace qualelia.Client.IoManager.Controls
{
	/// <summary>
	/// Summary description for ComPortLinkControl.
	/// </summary>
	public partial class ComPortLinkControl : System.Windows.Forms.UserControl, IModuleControl, IDiagnoseHandler
	{
		private System.Windows.Forms.CheckBox ckActive;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cbPort;
		private System.Windows.Forms.GroupBox gbSlaves;
		private System.Windows.Forms.RadioButton rbAscii;
		private System.Windows.Forms.RadioButton rbRtu;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button btApply;
		private System.Windows.Forms.ComboBox cbParity;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.ComboBox cbStop;
		private System.Windows.Forms.ComboBox cbData;
		private System.Windows.Forms.ComboBox cbBaud;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbSent;
		private System.Windows.Forms.TextBox tbComStatus;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox tbRecv;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox tbIncompl;
		private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Panel pnlSlaves;
		private System.Windows.Forms.TextBox tbCRC;
		private System.Windows.Forms.Label label11;

		/// <summary>
		/// The link being edited. It is null until OnModuleSelected runs, and most handlers use it
		/// without checking.
		/// </summary>
		private CModbusComLink mcom;

		/// <summary>
		/// Number of the last diagnostic request; answers carrying any other number are dropped.
		/// </summary>
		private int requestNr = 0;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton rbSlave;
        private System.Windows.Forms.RadioButton rbMaster;
        private System.Windows.Forms.Label label12;
        private Panel panel2;
        private Label label13;
        private qualelia.View.Utility.ImmediateNumericUpDown spFraming;
        private RadioButton rbFramingManual;
        private RadioButton rbFramingAuto;
        private ModbusSpyPanel modbusSpyPanel;

        /// <summary>
        /// Set while OnModuleSelected loads the controls, so their change events do not write
        /// half-loaded values back into the config.
        /// </summary>
        bool ignEvents = false;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ComPortLinkControl() : base()
		{
            // This call is required by the Win Form Designer.
            InitializeComponent();

			// The slave cell size is 24x24 at the 6x13 design font and is scaled by the actual
			// font ratio, rounding up. For example, with AutoScaleDimensions of 7x15 the cells
			// become ceil(28)=28 wide by ceil(27.7)=28 high.
			int designWidth = 24;
			int designHeight = 24;
			SizeF screenSizeFactor = new SizeF(6F,13F);
			if(this.AutoScaleDimensions != screenSizeFactor)
			{
				designWidth = (int)Math.Ceiling(designWidth * (this.AutoScaleDimensions.Width / screenSizeFactor.Width));
				designHeight = (int)Math.Ceiling(designHeight * (this.AutoScaleDimensions.Height / screenSizeFactor.Height));
			}

            modbusSpyPanel = new ModbusSpyPanel(designWidth, designHeight, 0);
			modbusSpyPanel.Dock = DockStyle.Fill;
			pnlSlaves.Controls.Add(modbusSpyPanel);

            // Starts with blank fields and a full set of slave cells until the first diagnostic
            // answer arrives.
            UpdateModbusDiag(null);
		}

	    public void ApplyConfig()
	    {
            mcom.Config.Active = ckActive.Checked;
            CommBase.CommBaseSettings sets = mcom.Config.ComSettings;
            // An empty port selection falls back to COM1.
            sets.port = cbPort.Text.Length > 0 ? cbPort.Text : "COM1";
            sets.baudRate = int.Parse(cbBaud.Text);
            // Parity and stop bits are taken by list position, so the combo items must stay in the
            // order of the CommBase enums. Baud and data bits are parsed from the text, which
            // throws if it is not a number.
            sets.parity = (CommBase.Parity)cbParity.SelectedIndex;
            sets.dataBits = int.Parse(cbData.Text);
            sets.stopBits = (CommBase.StopBits)cbStop.SelectedIndex;

            mcom.Config.IsAscii = rbAscii.Checked;
            mcom.Config.IsMaster = rbMaster.Checked;
            // The sign of RTUFraming carries the mode: negative means automatic and positive means
            // manual, with the spinner's value as the magnitude. For example, auto with 3 stores
            // -3, and manual with 3 stores 3.
            if (rbFramingAuto.Checked)
                mcom.Config.RTUFraming = -Convert.ToInt32(spFraming.Value);
            else
                mcom.Config.RTUFraming = Convert.ToInt32(spFraming.Value);
        }

        #region IModuleControl Members


        public void OnModuleSelected(object module, object owner)
        {
            mcom = module as CModbusComLink;
            ignEvents = true;
            ckActive.Checked = mcom.Config.Active;

            CommBase.CommBaseSettings sets = mcom.Config.ComSettings;

            // The port list is refreshed before cbPort.Text is set, so the stored port name can
            // match an entry of the current list.
            UpdateComPorts();

            cbPort.Text = sets.port;
            cbBaud.Text = sets.baudRate.ToString();
            // Shown by indexing the combo items with the enum value, the reverse of ApplyConfig's
            // SelectedIndex cast.
            cbParity.Text = cbParity.Items[(int)sets.parity].ToString();
            cbData.Text = sets.dataBits.ToString();
            cbStop.Text = cbStop.Items[(int)sets.stopBits].ToString();

            rbRtu.Checked = !mcom.Config.IsAscii;
            rbAscii.Checked = mcom.Config.IsAscii;

            rbMaster.Checked = mcom.Config.IsMaster;
            rbSlave.Checked = !mcom.Config.IsMaster;

            // A framing of 0 is replaced in the config itself by the automatic default
            // -floor(35000 / baud). For example, 9600 baud gives -floor(3.65) = -3, and 19200 baud
            // gives -1.
            if (mcom.Config.RTUFraming == 0)
            {
                mcom.Config.RTUFraming = (int)(-Math.Floor(35000.0 / sets.baudRate));
            }
            rbFramingAuto.Checked = mcom.Config.RTUFraming <= 0;
            rbFramingManual.Checked = mcom.Config.RTUFraming > 0;

            // The spinner always shows the magnitude. ignEvents keeps this assignment from
            // switching the mode to manual in spFraming_ValueChanged.
            spFraming.Value = Math.Abs(mcom.Config.RTUFraming);

            ignEvents = false;
        }

        #endregion

        private void UpdateComPorts()
        {
            // Assumes mcom.Device is a Serial; the cast throws otherwise.
            string[] portnames = ((Serial)mcom.Device).GetSerialPortNames();
            // The lists are compared by count and then position by position, so a mere reordering
            // also counts as a change.
            bool differs = portnames.Length != cbPort.Items.Count;
            if (!differs)
            {
                for (int i = 0; i < portnames.Length; i++)
                {
                    if (portnames[i] != (string)cbPort.Items[i])
                    {
                        differs = true;
                        break;
                    }
                }
            }

            // Items are rebuilt only when they differ, so an unchanged list keeps its current
            // selection.
            if (differs)
            {
                cbPort.Items.Clear();
                cbPort.Items.AddRange(portnames);
            }
        }

		#region IDiagnoseHandler Members

		public void UpdateDiagnosticInfo(qualelia.IDiagnoseProvider prov)
		{
			if (mcom == null || prov == null)
				return;

			try
			{
				// Asks for the Modbus status of this link only.
				DiagnoseRequest[] reqs = new DiagnoseRequest[1];

                reqs[0] = new DiagnoseRequest();
				reqs[0].Id = (int)mcom.LinkId;
				reqs[0].RequestType = DiagnoseRequestType.DIAG_GET_MODBUS_STATUS;
				// If SetRequests throws, the error is swallowed and requestNr keeps its previous
				// number.
				requestNr = prov.SetRequests(reqs, 250);
			}
			catch (Exception){}
		}

		public void DiagAnswer(string reqType, int reqNr, object[] vals)
		{
			if (requestNr != reqNr)
				return;

			CModbusDiagnostics diag = null;

            // An empty answer, or one whose first value is not a CModbusDiagnostics, leaves diag
            // null, which blanks the display.
            if (vals.Length > 0)
                diag = vals[0] as CModbusDiagnostics;

		    UpdateModbusDiag(diag);
		}

		protected void UpdateModbusDiag(CModbusDiagnostics diag)
		{
		    if (diag == null)
		    {
                TBHelper.Update(tbComStatus, "");
                TBHelper.UpdateBackColor(tbComStatus, SystemColors.Control);
                TBHelper.Update(tbRecv, "");
                TBHelper.Update(tbSent, "");
                TBHelper.Update(tbIncompl, "");
                TBHelper.Update(tbCRC, "");
                UpdateSlaves(null, false);
		    }
		    else
		    {
                TBHelper.Update(tbComStatus, diag.PortStatus);
                // The status background shows PortOk as lime or red; with no data it returns to
                // the normal control color.
                TBHelper.UpdateBackColor(tbComStatus, diag.PortOk ? Color.Lime : Color.Red);
                TBHelper.Update(tbRecv, diag.MessagesReceived);
                TBHelper.Update(tbSent, diag.MessagesSent);
                TBHelper.Update(tbIncompl, diag.IncompleteMessages);
                TBHelper.Update(tbCRC, diag.IncorrectMessages);
                UpdateSlaves(diag.SlavesStatus, diag.PortOk);
            }
        }

        public void UpdateSlaves(ModbusSlaveStatus[] slaves, bool portOk)
        {
            // Without slave data the panel still shows 247 cells, each holding the enum's default
            // value.
            if (slaves == null)
                slaves = new ModbusSlaveStatus[247];

            for (int i = 0; i < modbusSpyPanel.Items.Length; i++)
            {
                ModbusSpyPanel.SlaveItem item = modbusSpyPanel.Items[i];
                // Cells past the end of the array are hidden. Visible cells are labelled from 1,
                // so cell 0 shows slave 1.
                if (i < slaves.Length)
                {
                    item.Text = (i + 1).ToString();
                    if (portOk)
                    {
                        // An Error flag wins over any other bits and gives state 2, exactly Ok
                        // gives 0, and anything else gives 3. When the port is not OK, every cell
                        // gets 3 regardless of its status.
                        if ((slaves[i] & ModbusSlaveStatus.Error) != 0)
                            item.State = 2;
                        else if (slaves[i] == ModbusSlaveStatus.Ok)
                            item.State = 0;
                        else
                            item.State = 3;
                    }
                    else
                        item.State = 3;

                    item.Visible = true;
                }
                else
                    item.Visible = false;
            }
        }


        #endregion

		#region event handlers

		private void cbPort_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (ignEvents)
				return;

			// Only the port name is written here; the other fields wait for ApplyConfig.
			mcom.Config.ComSettings.port = cbPort.Text;
            CSetupApp._Instance.OnBoardConfigChanged(mcom, false);
        }

		private void ckActive_CheckedChanged(object sender, System.EventArgs e)
		{
			// instant effect
			if (ignEvents)
				return;

			mcom.Config.Active = ckActive.Checked;
            CSetupApp._Instance.OnBoardConfigChanged(mcom, false);
        }

		private void btApply_Click(object sender, System.EventArgs e)
		{
			// Without a provider that implements IDiagnoseProvider2 the click does nothing, not
			// even storing the edited values.
			IDiagnoseProvider2 prov = CSetupApp._Instance.GetDiagnosisProvider(true) as IDiagnoseProvider2;
			if (prov == null)
				return;

            // store all values
            ApplyConfig();

			// send current settings
			try
			{
				using (new qualelia.Utility.WaitCursor())
				{
					System.Collections.ArrayList arr = new System.Collections.ArrayList();
					// The command arguments are the link number followed by the whole config
					// object.
					arr.Add(mcom.LinkId.LinkNr);
					arr.Add(mcom.Config);
					prov.DoCommand(DiagCommandType.DIAG_INIT_MODBUS, arr);
				}
			}
			catch (Exception exc)
			{
				// Any failure of the command is shown to the user. The values already stored by
				// ApplyConfig stay in the config.
				MessageBox.Show(CSetupApp._Instance, exc.Message, 
					"", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Only rbMaster has a handler. Selecting rbSlave unchecks rbMaster in the same panel,
		/// which raises this event too, so both directions store all values.
		/// </summary>
		private void rbMaster_CheckedChanged(object sender, System.EventArgs e)
		{
			if (ignEvents)
				return;

            ApplyConfig();
			CSetupApp._Instance.OnBoardConfigChanged(mcom, false);
        }

		private void spFraming_ValueChanged(object sender, System.EventArgs e)
		{
            if(ignEvents)
                return;

            // Editing the spinner by hand switches to manual framing, so ApplyConfig will then
            // store a positive value.
            rbFramingManual.Checked = true;
		}

        #endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Designer defaults: RTU, master and automatic framing start checked, and the combo
		/// contents come from the resource file.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComPortLinkControl));
			this.ckActive = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.rbSlave = new System.Windows.Forms.RadioButton();
			this.rbMaster = new System.Windows.Forms.RadioButton();
			this.label7 = new System.Windows.Forms.Label();
			this.tbComStatus = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.rbAscii = new System.Windows.Forms.RadioButton();
			this.btApply = new System.Windows.Forms.Button();
			this.rbRtu = new System.Windows.Forms.RadioButton();
			this.cbParity = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.cbStop = new System.Windows.Forms.ComboBox();
			this.cbData = new System.Windows.Forms.ComboBox();
			this.cbBaud = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.cbPort = new System.Windows.Forms.ComboBox();
			this.gbSlaves = new System.Windows.Forms.GroupBox();
			this.tbSent = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.tbCRC = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.tbIncompl = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.tbRecv = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.pnlSlaves = new System.Windows.Forms.Panel();
			this.label12 = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.rbFramingManual = new System.Windows.Forms.RadioButton();
			this.rbFramingAuto = new System.Windows.Forms.RadioButton();
			this.spFraming = new qualelia.View.Utility.ImmediateNumericUpDown();
			this.label13 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.gbSlaves.SuspendLayout();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spFraming)).BeginInit();
			this.SuspendLayout();
			// 
			// ckActive
			// 
			resources.ApplyResources(this.ckActive, "ckActive");
			this.ckActive.Name = "ckActive";
			this.ckActive.UseVisualStyleBackColor = true;
			this.ckActive.CheckedChanged += new System.EventHandler(this.ckActive_CheckedChanged);
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.label12);
			this.groupBox1.Controls.Add(this.panel1);
			this.groupBox1.Controls.Add(this.label7);
			this.groupBox1.Controls.Add(this.tbComStatus);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.rbAscii);
			this.groupBox1.Controls.Add(this.btApply);
			this.groupBox1.Controls.Add(this.rbRtu);
			this.groupBox1.Controls.Add(this.cbParity);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.cbStop);
			this.groupBox1.Controls.Add(this.cbData);
			this.groupBox1.Controls.Add(this.cbBaud);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.cbPort);
			this.groupBox1.Controls.Add(this.ckActive);
			this.groupBox1.Controls.Add(this.panel2);
			this.groupBox1.MinimumSize = new System.Drawing.Size(634, 125);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.rbSlave);
			this.panel1.Controls.Add(this.rbMaster);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// rbSlave
			// 
			resources.ApplyResources(this.rbSlave, "rbSlave");
			this.rbSlave.Name = "rbSlave";
			this.rbSlave.TabStop = true;
			this.rbSlave.UseVisualStyleBackColor = true;
			// 
			// rbMaster
			// 
			resources.ApplyResources(this.rbMaster, "rbMaster");
			this.rbMaster.Checked = true;
			this.rbMaster.Name = "rbMaster";
			this.rbMaster.TabStop = true;
			this.rbMaster.UseVisualStyleBackColor = true;
			this.rbMaster.CheckedChanged += new System.EventHandler(this.rbMaster_CheckedChanged);
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// tbComStatus
			// 
			resources.ApplyResources(this.tbComStatus, "tbComStatus");
			this.tbComStatus.Name = "tbComStatus";
			this.tbComStatus.ReadOnly = true;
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
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// rbAscii
			// 
			resources.ApplyResources(this.rbAscii, "rbAscii");
			this.rbAscii.Name = "rbAscii";
			this.rbAscii.TabStop = true;
			this.rbAscii.UseVisualStyleBackColor = true;
			// 
			// btApply
			// 
			resources.ApplyResources(this.btApply, "btApply");
			this.btApply.Name = "btApply";
			this.btApply.UseVisualStyleBackColor = true;
			this.btApply.Click += new System.EventHandler(this.btApply_Click);
			// 
			// rbRtu
			// 
			resources.ApplyResources(this.rbRtu, "rbRtu");
			this.rbRtu.Checked = true;
			this.rbRtu.Name = "rbRtu";
			this.rbRtu.TabStop = true;
			this.rbRtu.UseVisualStyleBackColor = true;
			// 
			// cbParity
			// 
			this.cbParity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbParity.FormattingEnabled = true;
			this.cbParity.Items.AddRange(new object[] {
			resources.GetString("cbParity.Items"),
			resources.GetString("cbParity.Items1"),
			resources.GetString("cbParity.Items2"),
			resources.GetString("cbParity.Items3"),
			resources.GetString("cbParity.Items4")});
			resources.ApplyResources(this.cbParity, "cbParity");
			this.cbParity.Name = "cbParity";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// cbStop
			// 
			this.cbStop.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbStop.FormattingEnabled = true;
			this.cbStop.Items.AddRange(new object[] {
			resources.GetString("cbStop.Items"),
			resources.GetString("cbStop.Items1"),
			resources.GetString("cbStop.Items2")});
			resources.ApplyResources(this.cbStop, "cbStop");
			this.cbStop.Name = "cbStop";
			// 
			// cbData
			// 
			this.cbData.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbData.FormattingEnabled = true;
			this.cbData.Items.AddRange(new object[] {
			resources.GetString("cbData.Items"),
			resources.GetString("cbData.Items1"),
			resources.GetString("cbData.Items2"),
			resources.GetString("cbData.Items3")});
			resources.ApplyResources(this.cbData, "cbData");
			this.cbData.Name = "cbData";
			// 
			// cbBaud
			// 
			this.cbBaud.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbBaud.FormattingEnabled = true;
			this.cbBaud.Items.AddRange(new object[] {
			resources.GetString("cbBaud.Items"),
			resources.GetString("cbBaud.Items1"),
			resources.GetString("cbBaud.Items2"),
			resources.GetString("cbBaud.Items3"),
			resources.GetString("cbBaud.Items4"),
			resources.GetString("cbBaud.Items5"),
			resources.GetString("cbBaud.Items6"),
			resources.GetString("cbBaud.Items7")});
			resources.ApplyResources(this.cbBaud, "cbBaud");
			this.cbBaud.Name = "cbBaud";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// cbPort
			// 
			this.cbPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbPort.FormattingEnabled = true;
			resources.ApplyResources(this.cbPort, "cbPort");
			this.cbPort.Name = "cbPort";
			this.cbPort.SelectedIndexChanged += new System.EventHandler(this.cbPort_SelectedIndexChanged);
			// 
			// gbSlaves
			// 
			resources.ApplyResources(this.gbSlaves, "gbSlaves");
			this.gbSlaves.Controls.Add(this.tbSent);
			this.gbSlaves.Controls.Add(this.label11);
			this.gbSlaves.Controls.Add(this.tbCRC);
			this.gbSlaves.Controls.Add(this.label10);
			this.gbSlaves.Controls.Add(this.tbIncompl);
			this.gbSlaves.Controls.Add(this.label9);
			this.gbSlaves.Controls.Add(this.tbRecv);
			this.gbSlaves.Controls.Add(this.label8);
			this.gbSlaves.Controls.Add(this.pnlSlaves);
			this.gbSlaves.Name = "gbSlaves";
			this.gbSlaves.TabStop = false;
			// 
			// tbSent
			// 
			resources.ApplyResources(this.tbSent, "tbSent");
			this.tbSent.Name = "tbSent";
			this.tbSent.ReadOnly = true;
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// tbCRC
			// 
			resources.ApplyResources(this.tbCRC, "tbCRC");
			this.tbCRC.Name = "tbCRC";
			this.tbCRC.ReadOnly = true;
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// tbIncompl
			// 
			resources.ApplyResources(this.tbIncompl, "tbIncompl");
			this.tbIncompl.Name = "tbIncompl";
			this.tbIncompl.ReadOnly = true;
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// tbRecv
			// 
			resources.ApplyResources(this.tbRecv, "tbRecv");
			this.tbRecv.Name = "tbRecv";
			this.tbRecv.ReadOnly = true;
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// pnlSlaves
			// 
			resources.ApplyResources(this.pnlSlaves, "pnlSlaves");
			this.pnlSlaves.Name = "pnlSlaves";
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.label13);
			this.panel2.Controls.Add(this.spFraming);
			this.panel2.Controls.Add(this.rbFramingManual);
			this.panel2.Controls.Add(this.rbFramingAuto);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// rbFramingManual
			// 
			resources.ApplyResources(this.rbFramingManual, "rbFramingManual");
			this.rbFramingManual.Name = "rbFramingManual";
			this.rbFramingManual.TabStop = true;
			this.rbFramingManual.UseVisualStyleBackColor = true;
			// 
			// rbFramingAuto
			// 
			resources.ApplyResources(this.rbFramingAuto, "rbFramingAuto");
			this.rbFramingAuto.Checked = true;
			this.rbFramingAuto.Name = "rbFramingAuto";
			this.rbFramingAuto.TabStop = true;
			this.rbFramingAuto.UseVisualStyleBackColor = true;
			// 
			// spFraming
			// 
			resources.ApplyResources(this.spFraming, "spFraming");
			this.spFraming.Name = "spFraming";
			this.spFraming.ValueChanged += new System.EventHandler(this.spFraming_ValueChanged);
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// ComPortLinkControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gbSlaves);
			this.Controls.Add(this.groupBox1);
			this.Name = "ComPortLinkControl";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.gbSlaves.ResumeLayout(false);
			this.gbSlaves.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spFraming)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
    }
}
