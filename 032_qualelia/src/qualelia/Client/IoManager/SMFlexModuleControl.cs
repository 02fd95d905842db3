/*
 * Edits a Flex module's analog and digital signals and supplies SMFlexDiagControl as its
 * diagnostic panel. A grid edit of a signal's Address is clamped so the signal ends within 4 KiB.
 * Each time a grid cell asks for its value, the current values of the configured link signals are
 * copied again from the matching module-description signals.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using qualelia.Processing;
using qualelia.Utility;
using qualelia.IoConfiguration;
using qualelia.Data;
using qualelia.Plugins;
using qualelia.Client;
using qualelia.Client.IoManager;
using qualelia.Utility.Controls.Grid;
using qualelia.Utility.Controls;
using System.Drawing.Design;

namespace qualelia.Client.IoManager
{
	internal class SMFlexModuleControl : FlexModuleControl
	{
		private IContainer components;

		public SMFlexModuleControl() : base(true)
		{
			InitializeComponent();

			analogGrid.CellValueChanged += grid_CellValueChanged;
			digitalGrid.CellValueChanged += grid_CellValueChanged;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControl1.SuspendLayout();
			this.modTab.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.analogTab.SuspendLayout();
			this.digitalTab.SuspendLayout();
			this.SuspendLayout();
			// 
			// SMFlexModuleControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Name = "SMFlexModuleControl";
			this.tabControl1.ResumeLayout(false);
			this.modTab.ResumeLayout(false);
			this.modTab.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.analogTab.ResumeLayout(false);
			this.digitalTab.ResumeLayout(false);
			this.ResumeLayout(false);

        }


        #endregion


        /// <summary>
        /// Every cell request reruns the whole link-signal sweep after the base class has filled
        /// the cell.
        /// </summary>
        public override void Grid_CellValueNeeded(object sender, object e)
        {
            base.Grid_CellValueNeeded(sender, e);
            UpdateLinkedSignals();
        }

        // something has changed: verify it
        private void grid_CellValueChanged(object sender, GridSignal.CellValueChangedEventArgs e)
        {
            if (e.Signal == null)
                return;

            // if address is changed, it might be that we have to clamp the signal to 4kiB
            if (e.Name == "Address")
            {
                // A digital signal takes one unit and an analog signal takes DataSize. For
                // example, address 0x0FFE with size 4 ends at 0x1002, so it is moved back to
                // 0x0FFC.
                int newAddr = Convert.ToInt32(e.Value);
                int size = e.Signal.Digital ? 1 : e.Signal.DataSize;
                if (newAddr + size > 0x1000) // 4kiB = 4096
                {
                    if (e.Signal.Digital)
                        (e.Signal as FlexDigitalSignal).Address = 0x1000 - size;
                    else
                        (e.Signal as FlexAnalogSignal).Address = 0x1000 - size;
                }

            }
        }

        protected override void InitDiagControl()
        {
            m_diagControl = new SMFlexDiagControl(this);
        }

        // update link signals
        protected override void UpdateLinkedSignals()
        {
			// Snmp uses link index 1 and every other link type uses index 0; the check below
			// returns if either array lacks that index.
			int m_iLink = m_linkType == IoLinkType.Snmp ? 1 : 0;

			if (m_iLink >= m_oModuleConfig.Links.Length
				|| m_iLink >= m_oModuleDesc.Links.Length)
				return;

			// Pass 0 handles analog inputs and pass 1 handles digital inputs.
			for (int pass = 0; pass < 2; pass++)
            {
				var linkSignals = pass == 0 ? m_oModuleConfig.Links[m_iLink].AnalogInputSignals : m_oModuleConfig.Links[m_iLink].DigitalInputSignals;
				var moduleSignals = pass == 0 ? m_oModuleDesc.Links[m_iLink].AnalogInputSignals : m_oModuleDesc.Links[m_iLink].DigitalInputSignals;

                foreach (IoLinksSignal linkSignal in linkSignals)
                {
					IoLinksSignal moduleSignal = null;

					qualelia.SignalId id = linkSignal.Id;

					// Only the first entry with the same Id is looked at; if its Source differs,
					// the signal gets no value even if a later entry would match.
					foreach (IoLinksSignal s in moduleSignals)
					{
						if (s.Id == id)
						{
							if (linkSignal.Source == s.Source)
								moduleSignal = s;
							break;
						}
					}

					// NaN marks a configured signal that has no matching module signal.
					if (moduleSignal == null)
						linkSignal.CurrentValue = Double.NaN;
					else
					{
						linkSignal.CurrentValue = moduleSignal.CurrentValue;
                    }
                }
            }
        }

    }

}
