using System;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.Fileformats;
using qualelia.Server.Archiver;
using qualelia.Utility;
using cytaRio.Shared.Gui.Controls.Tree;
using cytaRio.Shared.Gui.Controls.Tree.SignalTreeItems;
using cytaRio.Dialogs;

namespace cytaRio
{
    /// <summary>
    /// MLCtlr for Archiver
    /// </summary>
    class ArchiverMLCtrl : ibahk, iomii
    {
        protected GroupBox groupBox2;
        private ibaho lengthbaseCtrl;

        /// <summary>
        /// Private parameterless constructor; instances must be built with a length-base control,
        /// which the layout code below depends on.
        /// </summary>
        private ArchiverMLCtrl() { } //not standard constructor

        /// <summary>
        /// constructor
        /// </summary>
        /// 
        public ArchiverMLCtrl(ibaho lengthbase)
        {
            InitializeComponent();
            lengthbaseCtrl = lengthbase;
            groupBox2.Controls.Add(lengthbase.ibai);
            lengthbase.ibaj.TextChanged += new EventHandler(tbName_TextChanged);
            // Shrink groupBox2 to fit the length-base control plus a 14 px margin, then shift the
            // signal tree label up by the freed height and grow it by the same amount. Example:
            // old height 100, control 60, new height 74, so heightDiff is 26.
            int heightDiff = groupBox2.Height;
            groupBox2.Height = lengthbase.ibai.Height + 14;
            heightDiff -= groupBox2.Height;
            lengthbase.ibai.Dock = DockStyle.Fill;
            apc.Top -= heightDiff;
            apc.Height += heightDiff;
            ibaj.Top = apc.Top;
            // Keep a 5 px gap between the list and the top of groupBox1.
            ibaj.Height = iban.Top - ibaj.Top - 5;
            ibau = true;
            aph = false;
            apj = false;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Required designer method
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArchiverMLCtrl));
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lbLengthbase = new System.Windows.Forms.Label();
            this.iban.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(ibas)).BeginInit();
            this.SuspendLayout();

            resources.ApplyResources(apa, "label3");
            resources.ApplyResources(apb, "label4");
            resources.ApplyResources(apc, "lblSignalTree");
            resources.ApplyResources(apg, "cbDefProfile");
            resources.ApplyResources(ibai, "ckDefProfile");
            // 
            // groupBox1
            // 
            this.iban.Controls.Add(this.lbLengthbase);
            resources.ApplyResources(this.iban, "groupBox1");
            this.iban.Controls.SetChildIndex(this.lbLengthbase, 0);
            this.iban.Controls.SetChildIndex(this.ibao, 0);
            this.iban.Controls.SetChildIndex(this.ibap, 0);
            this.iban.Controls.SetChildIndex(this.ibaq, 0);
            this.iban.Controls.SetChildIndex(this.ibar, 0);
            // 
            // label1
            // 
            resources.ApplyResources(this.ibao, "label1");
            // 
            // label2
            // 
            resources.ApplyResources(this.ibap, "label2");
            // 
            // lbTimebase
            // 
            resources.ApplyResources(this.ibaq, "lbTimebase");
            // 
            // lbCompression
            // 
            resources.ApplyResources(this.ibar, "lbCompression");
            // 
            // ckTextSignalValueAtStart
            // 
            resources.ApplyResources(ibaae, "ckTextSignalValueAtStart");
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // lbLengthbase
            // 
            resources.ApplyResources(this.lbLengthbase, "lbLengthbase");
            this.lbLengthbase.Name = "lbLengthbase";
            // 
            // ArchiverMLCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupBox2);
            this.Name = "ArchiverMLCtrl";
            this.Controls.SetChildIndex(ibaae, 0);
            this.Controls.SetChildIndex(apc, 0);
            this.Controls.SetChildIndex(apa, 0);
            this.Controls.SetChildIndex(apb, 0);
            this.Controls.SetChildIndex(ibai, 0);
            this.Controls.SetChildIndex(apg, 0);
            this.Controls.SetChildIndex(this.iban, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            this.iban.ResumeLayout(false);
            this.iban.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(ibas)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        protected override void ibaw()
        {
            base.ibaw();
            // Inputs are hidden from the signal tree in this control.
            apd.Filter = apd.Filter & ~SignalTreeFilter.ShowInputs;
        }

        public override void iomax(object data)
        {
            base.iomax(data);
            lengthbaseCtrl.ibaj.Enabled = !ibaai;
            lengthbaseCtrl.ibbi((ibagr)data, ibaai);
            lengthbaseCtrl.ibaj.Text = lengthbaseCtrl.ibak;
        }

        public override void iomay()
        {
            // Tell the measuring-locations panel to rebuild its cross-reference table on its next
            // load, then clear the flag so it is passed only once.
            ArchiverMeasuringLocationsCtrl.ReloadXref = ibaaj;
            ibaaj = false;
            // When ibaai is set nothing is written back, neither base settings nor length-base
            // settings.
            if (ibaai)
            {
                return;
            }

            base.iomay();
            lengthbaseCtrl.ibbj();
        }


        protected override void ibaz()
        {
            base.ibaz();
            var prof = this.c_;
            if (prof == null)
                return;
            if (prof.LengthBased)
            {
                // Lengthbase is divided by 1000 for display, e.g. 2500 shows as "2.5".
                lbLengthbase.Text = string.Format("{0} {1}, {2}: {3}", new object[]{(prof.Lengthbase / 1000.0).ToString(), ibagn.akr.ibaa, 
                    ibalm.ibaa("StrFilter"), ibalm.ibaa("Str" + prof.LengthFilterMode.ToString())});
            }
            else
            {
                lbLengthbase.Text =  "-";
            }
        }

        public override void ibay(List<qualelia.Server.Archiver.Profile> list)
        {
            base.ibay(list);
            // Focus the row whose name is "1" followed by ibagn.akr.ibaa, if there is one.
            string name1 = "1" + ibagn.akr.ibaa;
            for (int i = 0; i < ibaal.Length; i++)
            {
                if (ibaal[i].Name == name1)
                {
                    ibak.FocusedRowHandle = i;
                    return;
                }
            }
        }

        private void tbName_TextChanged(object sender, EventArgs e)
        {
            TextBox t = sender as TextBox;
            if (t.Text != lengthbaseCtrl.ibak)
            {
                // While ibaai is set, edits are reverted to the stored name instead of being
                // accepted.
                if (ibaai)
                {
                    t.Text = lengthbaseCtrl.ibak;
                    return;
                }
                // The name is stored trimmed; the text box keeps what was typed.
                lengthbaseCtrl.ibak = t.Text.Trim();
                ibagn.akr.ibal();
            }
        }

        protected override bool ibaf { get { return false; } }

        #region iomii Members

        public void iombb()
        {
            if (ibaai)
            {
                return;
            }

            iomii x = lengthbaseCtrl as iomii;
            if (x != null)
            {
                x.iombb();
            }
        }

        #endregion

        protected Label lbLengthbase;
    }
}
