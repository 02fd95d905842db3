/*
 * Shows the state of an EtherCAT telegram in read-only text boxes. UpdateGlobalState writes a
 * status text and colour, and fills the cycle period, turnaround time and telegram counter only
 * when the global state is 0. GetStatus turns a nonzero state code into a text from the resources.
 * All box updates go through TBHelper.
 */
using System;
using System.Text;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Utility;
using System.Drawing;
using qualelia.Client;

namespace qualelia
{
    internal partial class EthercatTelegramDeviceControl : UserControl, IEthercatTelegramDevice
    {
        private System.ComponentModel.IContainer components;

        public EthercatTelegramDeviceControl()
        {
            InitializeComponent();
        }

        // Implementation of qualelia.IEthercatTelegramDevice interface

        #region IEthercatTelegramDevice Members

        public void UpdateSlave(int Index, int State)
        {

        }

        /// <summary>
        /// A null info shows the "process image not existent" text on red. A state of 0 shows "OK"
        /// on lime. Any other state shows an error text on red.
        /// </summary>
        public void UpdateGlobalState(CEtherCATTelegramList info, CEtherCATTelegramData cfg)
        {
            // update status field
            if (info == null) // does not exist
            {
                TBHelper.Update(tbStatus, qualelia.Client.IOManagerResources.ProcessImageNotExistent);
                TBHelper.UpdateBackColor(tbStatus, Color.Red);
            }
            else if (info.GlobalState == 0) // OK
            {
                TBHelper.Update(tbStatus, "OK");
                TBHelper.UpdateBackColor(tbStatus, Color.Lime);
            }
            else // Error occured, try to provide a better error description
            {
                bool knownstate;
                // A state with its own resource text uses that text. Otherwise info's own state
                // string is used if it is not empty, and the generic unknown text if it is. The
                // code is appended in parentheses, e.g. an unknown state 5 with an empty string
                // shows "<unknown text> (5)".
                string status = GetStatus((int)info.GlobalState, out knownstate);
                if (!knownstate && !string.IsNullOrEmpty(info.GlobalStateString))
                    status = info.GlobalStateString;
                TBHelper.Update(tbStatus, string.Format("{0} ({1})", status, info.GlobalState));
                TBHelper.UpdateBackColor(tbStatus, Color.Red);
            }

            // The timing fields are emptied whenever there is no valid OK state, so stale values
            // are not left on screen.
            if ((info == null) || (info.GlobalState != 0)) // Clear the fields in these cases
            {
                TBHelper.Update(tbCycle, "");
                TBHelper.Update(tbTurnaround, "");
                TBHelper.Update(tbCounter, "");
            }
            else
            {
                // Values are shown with three decimals, e.g. 1.5 becomes "1.500 ms".
                TBHelper.Update(tbCycle, info.CyclePeriod.ToString("f3") + " ms");
                TBHelper.Update(tbTurnaround, info.TurnaroundTime.ToString("f3") + " ms");
                TBHelper.Update(tbCounter, info.TelegramCounter);
            }
        }

        /// <summary>
        /// Looks up the resource key "ECATGlobalState" followed by the code, e.g.
        /// "ECATGlobalState4". knownstate reports whether that key was found, and if it was not,
        /// the generic unknown text is returned.
        /// </summary>
        private string GetStatus(int status, out bool knownstate)
        {
            string s;
            knownstate = ResMan.GetString("ECATGlobalState" + status, out s);

            if (!knownstate)
                s = ResMan.GetString("ECATGlobalStateUnknown");

            return s;
        }

        #endregion

    
        /// <summary>
        /// Releases the designer container when disposing, then the base control.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EthercatTelegramDeviceControl));
            this.label5 = new System.Windows.Forms.Label();
            this.tbStatus = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbCycle = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbTurnaround = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbCounter = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // tbStatus
            // 
            resources.ApplyResources(this.tbStatus, "tbStatus");
            this.tbStatus.Name = "tbStatus";
            this.tbStatus.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbCycle
            // 
            resources.ApplyResources(this.tbCycle, "tbCycle");
            this.tbCycle.Name = "tbCycle";
            this.tbCycle.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbTurnaround
            // 
            resources.ApplyResources(this.tbTurnaround, "tbTurnaround");
            this.tbTurnaround.Name = "tbTurnaround";
            this.tbTurnaround.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbCounter
            // 
            resources.ApplyResources(this.tbCounter, "tbCounter");
            this.tbCounter.Name = "tbCounter";
            this.tbCounter.ReadOnly = true;
            // 
            // EthercatTelegramDeviceControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbCounter);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbTurnaround);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbCycle);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbStatus);
            this.Name = "EthercatTelegramDeviceControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private Label label5;
        private TextBox tbStatus;
        private Label label1;
        private TextBox tbCycle;
        private Label label2;
        private TextBox tbTurnaround;
        private Label label3;
        private TextBox tbCounter;
    }

}
