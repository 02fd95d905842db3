/*
 * Shows a diagnostic panel for a Flex module and lets the user switch an LED. SetValuesInTextBoxes
 * reads one diagnostic XML element and fills the console mode, address mode, base address and LED
 * fields. Clicking the button only stores a pending LED command in m_enmccm. GetRequestString
 * turns that command into the next request's XML. When a reply reports the LED state the command
 * asked for, the command goes back to None.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using qualelia;
using qualelia.Processing;
using qualelia.Utility;
using qualelia.IoConfiguration;
using qualelia.Data;
using qualelia.Utility.Controls;
using qualelia.Plugins;

namespace qualelia.Client.IoManager
{
	using Utility = qualelia.Utility; // TBHelper is qualelia.Utility's (cytaRio.Shared), not the I/O manager's qualelia.Client.Utility
	internal class SMFlexDiagControl : SMDiagControl
	{
        /// <summary>
        /// LedOn and LedOff equal the LedIDOn values compared in SetValuesInTextBoxes, so these
        /// numbers decide when a pending command counts as done.
        /// </summary>
        enum EmmcCommand { None = 2, LedOn = 1, LedOff = 0 };
		private EmmcCommand m_enmccm;
		private IContainer components;
		private GroupBox groupBox1;
		private TextBox tbConsMode;
		private Label label4;
		private Button btSwitchLED;
		private TextBox tbIdLed;
		private Label label3;
		private TextBox tbBaseAddr;
		private Label label2;
		private TextBox tbAddrMode;
		private Label label1;
		
		public SMFlexDiagControl() : this(null)
		{
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		public SMFlexDiagControl(IDiagControlHost parent) : base(parent)
		{
            //
            // The InitializeComponent() call is required for Windows Forms designer support
            //
			InitializeComponent();
			m_enmccm = EmmcCommand.None;
		}

        private void buttonClick(object sender, EventArgs e)
        {
            // The button text is set from the last reply, so "TurnOn" means the LED is off and the
            // command asks for the opposite state.
            if (btSwitchLED.Text == StaticHelper.GetLocalizedString("TurnOn"))
                m_enmccm = EmmcCommand.LedOn;
            else
                m_enmccm = EmmcCommand.LedOff;
            // Nothing is sent here; the stored command only takes effect when GetRequestString
            // next builds a request.
            ConfigChangeNotifier.SetChanged();
        }

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMFlexDiagControl));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.tbConsMode = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.btSwitchLED = new System.Windows.Forms.Button();
			this.tbIdLed = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tbBaseAddr = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tbAddrMode = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.tbConsMode);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.btSwitchLED);
			this.groupBox1.Controls.Add(this.tbIdLed);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.tbBaseAddr);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.tbAddrMode);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// tbConsMode
			// 
			resources.ApplyResources(this.tbConsMode, "tbConsMode");
			this.tbConsMode.Name = "tbConsMode";
			this.tbConsMode.ReadOnly = true;
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// btSwitchLED
			// 
			resources.ApplyResources(this.btSwitchLED, "btSwitchLED");
			this.btSwitchLED.Name = "btSwitchLED";
			this.btSwitchLED.UseVisualStyleBackColor = true;
			this.btSwitchLED.Click += new System.EventHandler(this.buttonClick);
			// 
			// tbIdLed
			// 
			resources.ApplyResources(this.tbIdLed, "tbIdLed");
			this.tbIdLed.Name = "tbIdLed";
			this.tbIdLed.ReadOnly = true;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// tbBaseAddr
			// 
			resources.ApplyResources(this.tbBaseAddr, "tbBaseAddr");
			this.tbBaseAddr.Name = "tbBaseAddr";
			this.tbBaseAddr.ReadOnly = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// tbAddrMode
			// 
			resources.ApplyResources(this.tbAddrMode, "tbAddrMode");
			this.tbAddrMode.Name = "tbAddrMode";
			this.tbAddrMode.ReadOnly = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox1);
			this.Name = "SMFlexDiagControl";
			this.Controls.SetChildIndex(this.groupBox1, 0);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}
        #endregion

        /// <summary>
        /// None sends an empty Diagnostic element, LedOn sends LedID -1, and LedOff or any other
        /// value sends LedID 0.
        /// </summary>
        protected override string GetRequestString(DiagRequestState request)
        {
            switch (m_enmccm)
            {
                case EmmcCommand.None:
                    return "<?xml version=\"1.0\" encoding=\"utf-8\" ?><Diagnostic></Diagnostic>";
                case EmmcCommand.LedOn:
                    return "<?xml version=\"1.0\" encoding=\"utf-8\" ?><Diagnostic><Display><LedID>-1</LedID></Display></Diagnostic>";
                default:
                    return "<?xml version=\"1.0\" encoding=\"utf-8\" ?><Diagnostic><Display><LedID>0</LedID></Display></Diagnostic>";
            }
        }

        protected override void SetValuesInTextBoxes(XmlElement m_parentElemForDiag)
        {
			// Without a diagnostic element, every field is blanked and the LED box goes back to
			// the neutral control colour.
			if (m_parentElemForDiag == null)
			{
				Utility.TBHelper.Update(tbAddrMode, "");
				Utility.TBHelper.Update(tbBaseAddr, "");
				Utility.TBHelper.Update(tbConsMode, "");
				Utility.TBHelper.UpdateBackColor(tbIdLed, SystemColors.Control);
			}
			else
			{
				// Bit 0x10 of the hex Dip value gives the console mode; the address-mode bits are
				// tested below.
				int iDip = XmlHelper.LoadElementHexInt(m_parentElemForDiag, "Dip", 0);
				Utility.TBHelper.Update(tbConsMode, StaticHelper.GetLocalizedString((iDip & 0x10) != 0 ? "On" : "Off"));

				// The cast to uint stops sign extension; a low word of 0x80000000 would otherwise
				// fill the upper 32 bits with ones before the high word is ORed in.
				long lBaseAddr = (uint)XmlHelper.LoadElementHexInt(m_parentElemForDiag, "BaseAddress32", 0);
				lBaseAddr |= ((long)XmlHelper.LoadElementHexInt(m_parentElemForDiag, "BaseAddress64", 0)) << 32;

				string sAddr = "";
				int widthBase = 0;
				{
					// Every set mode bit adds a label, and widthBase keeps the widest one; Dip
					// 0x300 gives "A32 A24" with width 32.
					if ((iDip & 0x800) != 0)
					{
						sAddr += " A64";
						widthBase = Math.Max(widthBase, 64);
					}
					if ((iDip & 0x400) != 0)
					{
						sAddr += " A40";
						widthBase = Math.Max(widthBase, 40);
					}
					if ((iDip & 0x200) != 0)
					{
						sAddr += " A32";
						widthBase = Math.Max(widthBase, 32);
					}
					if ((iDip & 0x100) != 0)
					{
						sAddr += " A24";
						widthBase = Math.Max(widthBase, 24);
					}
				}
				Utility.TBHelper.Update(tbAddrMode, sAddr.Trim());

				// At 64 the mask is skipped because 1L << 64 shifts by 0 in C#, which would make
				// the mask 0 and clear the address.
				if (widthBase < 64)
					lBaseAddr &= (1L << widthBase) - 1;

				// Uses one hex digit per 4 bits, so A24 prints 6 digits and A64 prints 16; with no
				// mode bit set the field stays empty.
				Utility.TBHelper.Update(tbBaseAddr, (widthBase == 0) ? "" : "0x" + lBaseAddr.ToString("X" + (widthBase / 4)));

				int iLedID = XmlHelper.LoadElementInt(m_parentElemForDiag, "LedIDOn", 0);
				Utility.TBHelper.UpdateBackColor(tbIdLed, (iLedID == 0)? Color.DarkGray : Color.Lime);

				// The pending command is cleared once the reported LedIDOn equals its value, so a
				// command that is not yet confirmed is sent again.
				if (iLedID == (int)m_enmccm)
					m_enmccm = EmmcCommand.None;


				btSwitchLED.Text = StaticHelper.GetLocalizedString((iLedID == 0) ? "TurnOn" : "TurnOff");
			}
        }
    }
}
