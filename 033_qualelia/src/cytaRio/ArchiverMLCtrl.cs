/*
 * Extends the base control by embedding a length-base editor into groupBox2 and shrinking the
 * layout around it. Loading runs through iomax: the base loads first, then the length-base editor
 * is filled and enabled only when not locked. Saving runs through iomay. It first hands the dirty
 * flag to ArchiverMeasuringLocationsCtrl.ReloadXref, then stops if locked, and otherwise saves the
 * base before the length-base editor. Edits to the name box are trimmed into ibak and refresh the
 * tree, but they are reverted while locked.
 */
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
    partial class ArchiverMLCtrl : ibahk, iomii
    {
        protected GroupBox groupBox2;
        private ibaho lengthbaseCtrl;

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
            // heightDiff ends as the height freed by fitting the group box to the editor plus 14.
            // For example, 120 - (80 + 14) = 26, so the signal tree label moves up 26 and grows
            // 26. The grid is then aligned to it and stretched to 5 pixels above groupBox1.
            int heightDiff = groupBox2.Height;
            groupBox2.Height = lengthbase.ibai.Height + 14;
            heightDiff -= groupBox2.Height;
            lengthbase.ibai.Dock = DockStyle.Fill;
            lblSignalTree.Top -= heightDiff;
            lblSignalTree.Height += heightDiff;
            gridControl1.Top = lblSignalTree.Top;
            gridControl1.Height = groupBox1.Top - gridControl1.Top - 5;
            showLengthProfiles = true;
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
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemTextEdit1)).BeginInit();
            this.SuspendLayout();

            resources.ApplyResources(lbProfiles, "label3");
            resources.ApplyResources(lbSignals, "label4");
            resources.ApplyResources(lblSignalTree, "lblSignalTree");
            resources.ApplyResources(cbDefProfile, "cbDefProfile");
            resources.ApplyResources(ckDefProfile, "ckDefProfile");
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lbLengthbase);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.SetChildIndex(this.lbLengthbase, 0);
            this.groupBox1.Controls.SetChildIndex(this.label1, 0);
            this.groupBox1.Controls.SetChildIndex(this.label2, 0);
            this.groupBox1.Controls.SetChildIndex(this.lbTimebase, 0);
            this.groupBox1.Controls.SetChildIndex(this.lbCompression, 0);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            // 
            // lbTimebase
            // 
            resources.ApplyResources(this.lbTimebase, "lbTimebase");
            // 
            // lbCompression
            // 
            resources.ApplyResources(this.lbCompression, "lbCompression");
            // 
            // ckTextSignalValueAtStart
            // 
            resources.ApplyResources(ckTextSignalValueAtStart, "ckTextSignalValueAtStart");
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
            this.Controls.SetChildIndex(ckTextSignalValueAtStart, 0);
            this.Controls.SetChildIndex(lblSignalTree, 0);
            this.Controls.SetChildIndex(lbProfiles, 0);
            this.Controls.SetChildIndex(lbSignals, 0);
            this.Controls.SetChildIndex(ckDefProfile, 0);
            this.Controls.SetChildIndex(cbDefProfile, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemTextEdit1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        protected override void CreateSignalTree()
        {
            base.CreateSignalTree();
            // Clears only the ShowInputs bit and keeps the other filter flags.
            signalTree.Filter = signalTree.Filter & ~SignalTreeFilter.ShowInputs;
        }

        public override void iomax(object data)
        {
            base.iomax(data);
            lengthbaseCtrl.ibaj.Enabled = !locked;
            lengthbaseCtrl.ibbi((ibagr)data, locked);
            lengthbaseCtrl.ibaj.Text = lengthbaseCtrl.ibak;
        }

        public override void iomay()
        {
            // The dirty flag is handed off and cleared before the lock check, so even a locked
            // control makes the measuring-locations grid reload on its next iomax.
            ArchiverMeasuringLocationsCtrl.ReloadXref = dirty;
            dirty = false;
            if (locked)
            {
                return;
            }

            base.iomay();
            lengthbaseCtrl.ibbj();
        }


        protected override void UpdateProfileInfo()
        {
            base.UpdateProfileInfo();
            var prof = this.CurrentProfile;
            if (prof == null)
                return;
            if (prof.LengthBased)
            {
                // Lengthbase is divided by 1000.0, so 2500 shows as "2.5" followed by the unit.
                // The filter mode text is looked up under "Str" plus the enum name.
                lbLengthbase.Text = string.Format("{0} {1}, {2}: {3}", new object[]{(prof.Lengthbase / 1000.0).ToString(), ibagn.Instance.UnitOfLength, 
                    ibalm.ibaa("StrFilter"), ibalm.ibaa("Str" + prof.LengthFilterMode.ToString())});
            }
            else
            {
                lbLengthbase.Text =  "-";
            }
        }

        public override void ibay(List<global::qualelia.Server.Archiver.Profile> list)
        {
            base.ibay(list);
            // Focuses the first profile descriptor named "1" plus the length unit. If none
            // matches, the focus is left as it is.
            string name1 = "1" + ibagn.Instance.UnitOfLength;
            for (int i = 0; i < profileDescriptors.Length; i++)
            {
                if (profileDescriptors[i].Name == name1)
                {
                    gridView1.FocusedRowHandle = i;
                    return;
                }
            }
        }

        private void tbName_TextChanged(object sender, EventArgs e)
        {
            TextBox t = sender as TextBox;
            // When a locked revert writes ibak back, TextChanged fires again, but the texts are
            // then equal, so the handler stops there.
            if (t.Text != lengthbaseCtrl.ibak)
            {
                if (locked)
                {
                    t.Text = lengthbaseCtrl.ibak;
                    return;
                }
                lengthbaseCtrl.ibak = t.Text.Trim();
                ibagn.Instance.RefreshTree();
            }
        }

        protected override bool SupportsDefaultProfile { get { return false; } }

        #region iomii Members

        public void iombb()
        {
            if (locked)
            {
                return;
            }

            // Forwards only when the length-base editor also implements iomii.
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
