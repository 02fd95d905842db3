/*
 * A user control that shows read-only diagnostic values for a fob link controller. The interface
 * methods iooq and ioor forward to OnShowing and OnUpdate. OnShowing adds two memory read requests
 * to a shared request list and records where they start. OnUpdate later gets the results in the
 * same order and picks its two byte arrays from that position. OnUpdate also sets the data mode on
 * the controller saved by OnShowing, so OnShowing must run first.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.Data;
using qualelia.IO;
using qualelia.Utility;
using FobLinkController = iocxh;
using IIOManagerControl = iomiz;

namespace qualelia.Client
{
    public class FobLinkInfoControl : System.Windows.Forms.UserControl, IIOManagerControl
    {
        private GroupBox groupBox1;
        private TextBox tbEE;
        private Label label13;
        private TextBox tbEB;
        private Label label12;
        private TextBox tbE8;
        private Label label11;
        private TextBox tbE5;
        private Label label10;
        private TextBox tbCommErr;
        private Label label9;
        private TextBox tbInactivity;
        private Label label8;
        private TextBox tbVer1;
        private Label label7;
        private TextBox tbChainErrors;
        private Label label6;
        private TextBox tbChainCount;
        private Label label5;
        private TextBox tbTestPat;
        private Label label4;
        private TextBox tbBaud;
        private Label label3;
        private TextBox tbMode;
        private Label label2;
        private TextBox tbVer2;
        private Label label1;

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Number of requests already in the list when OnShowing ran, which is also the index of
        /// this control's first result.
        /// </summary>
        int m_count;
        /// <summary>
        /// Controller from the last OnShowing call; OnUpdate writes its DataMode.
        /// </summary>
        FobLinkController m_fob;

        public FobLinkInfoControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FobLinkInfoControl));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbEE = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.tbEB = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.tbE8 = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.tbE5 = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.tbCommErr = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tbInactivity = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tbVer1 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbChainErrors = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbChainCount = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbTestPat = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbBaud = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbMode = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbVer2 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleDescription = IOManagerResources.AccessibleText;
            this.groupBox1.AccessibleName = IOManagerResources.AccessibleText;
            this.groupBox1.Controls.Add(this.tbEE);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.tbEB);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.tbE8);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.tbE5);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.tbCommErr);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.tbInactivity);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.tbVer1);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.tbChainErrors);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.tbChainCount);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.tbTestPat);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.tbBaud);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.tbMode);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.tbVer2);
            this.groupBox1.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tbEE
            // 
            this.tbEE.AccessibleDescription = IOManagerResources.AccessibleText;
            this.tbEE.AccessibleName = IOManagerResources.AccessibleText;
            resources.ApplyResources(this.tbEE, "tbEE");
            this.tbEE.Name = "tbEE";
            this.tbEE.ReadOnly = true;
            // 
            // label13
            // 
            this.label13.AccessibleDescription = IOManagerResources.AccessibleText;
            this.label13.AccessibleName = IOManagerResources.AccessibleText;
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // tbEB
            // 
            this.tbEB.AccessibleDescription = IOManagerResources.AccessibleText;
            this.tbEB.AccessibleName = IOManagerResources.AccessibleText;
            resources.ApplyResources(this.tbEB, "tbEB");
            this.tbEB.Name = "tbEB";
            this.tbEB.ReadOnly = true;
            // 
            // label12
            // 
            this.label12.AccessibleDescription = IOManagerResources.AccessibleText;
            this.label12.AccessibleName = IOManagerResources.AccessibleText;
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // tbE8
            // 
            this.tbE8.AccessibleDescription = IOManagerResources.AccessibleText;
            this.tbE8.AccessibleName = IOManagerResources.AccessibleText;
            resources.ApplyResources(this.tbE8, "tbE8");
            this.tbE8.Name = "tbE8";
            this.tbE8.ReadOnly = true;
            // 
            // label11
            // 
            this.label11.AccessibleDescription = IOManagerResources.AccessibleText;
            this.label11.AccessibleName = IOManagerResources.AccessibleText;
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // tbE5
            // 
            this.tbE5.AccessibleDescription = IOManagerResources.AccessibleText;
            this.tbE5.AccessibleName = IOManagerResources.AccessibleText;
            resources.ApplyResources(this.tbE5, "tbE5");
            this.tbE5.Name = "tbE5";
            this.tbE5.ReadOnly = true;
            // 
            // label10
            // 
            this.label10.AccessibleDescription = IOManagerResources.AccessibleText;
            this.label10.AccessibleName = IOManagerResources.AccessibleText;
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // tbCommErr
            // 
            this.tbCommErr.AccessibleDescription = IOManagerResources.AccessibleText;
            this.tbCommErr.AccessibleName = IOManagerResources.AccessibleText;
            resources.ApplyResources(this.tbCommErr, "tbCommErr");
            this.tbCommErr.Name = "tbCommErr";
            this.tbCommErr.ReadOnly = true;
            // 
            // label9
            // 
            this.label9.AccessibleDescription = IOManagerResources.AccessibleText;
            this.label9.AccessibleName = IOManagerResources.AccessibleText;
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // tbInactivity
            // 
            this.tbInactivity.AccessibleDescription = IOManagerResources.AccessibleText;
            this.tbInactivity.AccessibleName = IOManagerResources.AccessibleText;
            resources.ApplyResources(this.tbInactivity, "tbInactivity");
            this.tbInactivity.Name = "tbInactivity";
            this.tbInactivity.ReadOnly = true;
            // 
            // label8
            // 
            this.label8.AccessibleDescription = IOManagerResources.AccessibleText;
            this.label8.AccessibleName = IOManagerResources.AccessibleText;
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // tbVer1
            // 
            this.tbVer1.AccessibleDescription = IOManagerResources.AccessibleText;
            this.tbVer1.AccessibleName = IOManagerResources.AccessibleText;
            resources.ApplyResources(this.tbVer1, "tbVer1");
            this.tbVer1.Name = "tbVer1";
            this.tbVer1.ReadOnly = true;
            // 
            // label7
            // 
            this.label7.AccessibleDescription = IOManagerResources.AccessibleText;
            this.label7.AccessibleName = IOManagerResources.AccessibleText;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // tbChainErrors
            // 
            this.tbChainErrors.AccessibleDescription = IOManagerResources.AccessibleText;
            this.tbChainErrors.AccessibleName = IOManagerResources.AccessibleText;
            resources.ApplyResources(this.tbChainErrors, "tbChainErrors");
            this.tbChainErrors.Name = "tbChainErrors";
            this.tbChainErrors.ReadOnly = true;
            // 
            // label6
            // 
            this.label6.AccessibleDescription = IOManagerResources.AccessibleText;
            this.label6.AccessibleName = IOManagerResources.AccessibleText;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tbChainCount
            // 
            this.tbChainCount.AccessibleDescription = IOManagerResources.AccessibleText;
            this.tbChainCount.AccessibleName = IOManagerResources.AccessibleText;
            resources.ApplyResources(this.tbChainCount, "tbChainCount");
            this.tbChainCount.Name = "tbChainCount";
            this.tbChainCount.ReadOnly = true;
            // 
            // label5
            // 
            this.label5.AccessibleDescription = IOManagerResources.AccessibleText;
            this.label5.AccessibleName = IOManagerResources.AccessibleText;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // tbTestPat
            // 
            this.tbTestPat.AccessibleDescription = IOManagerResources.AccessibleText;
            this.tbTestPat.AccessibleName = IOManagerResources.AccessibleText;
            resources.ApplyResources(this.tbTestPat, "tbTestPat");
            this.tbTestPat.Name = "tbTestPat";
            this.tbTestPat.ReadOnly = true;
            // 
            // label4
            // 
            this.label4.AccessibleDescription = IOManagerResources.AccessibleText;
            this.label4.AccessibleName = IOManagerResources.AccessibleText;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // tbBaud
            // 
            this.tbBaud.AccessibleDescription = IOManagerResources.AccessibleText;
            this.tbBaud.AccessibleName = IOManagerResources.AccessibleText;
            resources.ApplyResources(this.tbBaud, "tbBaud");
            this.tbBaud.Name = "tbBaud";
            this.tbBaud.ReadOnly = true;
            // 
            // label3
            // 
            this.label3.AccessibleDescription = IOManagerResources.AccessibleText;
            this.label3.AccessibleName = IOManagerResources.AccessibleText;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbMode
            // 
            this.tbMode.AccessibleDescription = IOManagerResources.AccessibleText;
            this.tbMode.AccessibleName = IOManagerResources.AccessibleText;
            resources.ApplyResources(this.tbMode, "tbMode");
            this.tbMode.Name = "tbMode";
            this.tbMode.ReadOnly = true;
            // 
            // label2
            // 
            this.label2.AccessibleDescription = IOManagerResources.AccessibleText;
            this.label2.AccessibleName = IOManagerResources.AccessibleText;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbVer2
            // 
            this.tbVer2.AccessibleDescription = IOManagerResources.AccessibleText;
            this.tbVer2.AccessibleName = IOManagerResources.AccessibleText;
            resources.ApplyResources(this.tbVer2, "tbVer2");
            this.tbVer2.Name = "tbVer2";
            this.tbVer2.ReadOnly = true;
            // 
            // label1
            // 
            this.label1.AccessibleDescription = IOManagerResources.AccessibleText;
            this.label1.AccessibleName = IOManagerResources.AccessibleText;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // FobLinkInfoControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "FobLinkInfoControl";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Explicit interface members that only forward, so subclasses can override the public
        /// virtual methods instead.
        /// </summary>
        void iomiz.iooq(iocxh module, ArrayList requests) { OnShowing(module, requests); }

        void iomiz.ioor(object[] results) { OnUpdate(results); }

        public virtual void OnShowing(FobLinkController c, ArrayList key)
        {
            m_fob = c;
            // The count is taken before adding requests, so with 3 existing requests the results
            // for this control arrive at indexes 3 and 4.
            m_count = key.Count;
            int cid = (int)c.ControllerId;

            DiagnoseRequest dr = new DiagnoseRequest();
            dr.RequestType = DiagnoseRequestType.Read;
            dr.Id = cid;
            dr.Offset = 0x2800;			// global variables
            // 0x16 is 22 bytes, which covers the highest index OnUpdate reads, b[21].
            dr.Size = 0x16;
            key.Add(dr);
            dr = new DiagnoseRequest();
            dr.RequestType = DiagnoseRequestType.Read;
            dr.Id = cid;
            dr.Offset = 0x4080;				// fob port config flags
            // Only the first byte of these two is read.
            dr.Size = 2;
            key.Add(dr);
        }

        /// <summary>
        /// Returns without changes when the array is too short; each block is skipped if its entry
        /// is not a byte array.
        /// </summary>
        public virtual void OnUpdate(object[] values)
        {
            // check size of result array
            // 2 values: globals & config flags
            if (values.Length < m_count + 2)
                return;

            //handle global link variables
            byte[] b = values[m_count] as byte[];
            if (b != null)
            {
                // BitConverter uses the machine's byte order; bytes 8-9 and 14-15 are not
                // displayed.
                TBHelper.Update(tbE5, BitConverter.ToUInt16(b, 0));
                TBHelper.Update(tbE8, BitConverter.ToUInt16(b, 2));
                TBHelper.Update(tbEB, BitConverter.ToUInt16(b, 4));
                TBHelper.Update(tbEE, BitConverter.ToUInt16(b, 6));
                TBHelper.Update(tbCommErr, BitConverter.ToUInt16(b, 10));
                TBHelper.Update(tbInactivity, BitConverter.ToUInt16(b, 12));

                TBHelper.Update(tbChainCount, b[16]);
                TBHelper.Update(tbChainErrors, b[17]);

                // Higher byte first, two digits each: b[19]=1 and b[18]=5 give "01.05".
                TBHelper.Update(tbVer2, string.Format("{0}.{1}", b[19].ToString("d2"), b[18].ToString("d2")));
                TBHelper.Update(tbVer1, string.Format("{0}.{1}", b[21].ToString("d2"), b[20].ToString("d2")));
            }

            //handle config flags from memory port
            b = values[m_count + 1] as byte[];
            if (b != null)
            {
                bool floating = (b[0] & 0x80) != 0;					// floating point values flag
                // Besides display, the mode read from hardware is stored on the controller.
                m_fob.DataMode = floating ? IoConfiguration.FobLinkModeEnum.Float : IoConfiguration.FobLinkModeEnum.Integer;
                TBHelper.Update(tbMode, floating ? "real" : "integer");

                // Bit 0x04 set gives 2 Mbit, clear gives 3.3 Mbit.
                string s = (b[0] & 0x04) != 0 ? "2 Mbit" : "3.3 Mbit";
                TBHelper.Update(tbBaud, s);

                // Bit 0x10 is shown as "1" or "0".
                TBHelper.Update(tbTestPat, (b[0] & 0x10) != 0 ? "1" : "0");
            }
        }
    }
}
