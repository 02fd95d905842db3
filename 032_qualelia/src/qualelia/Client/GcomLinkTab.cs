/*
 * A user control that edits one indexed link entry of an iocaaa object. LoadData copies that entry
 * into a checkbox, a mode combo, three ID spinners limited to 0–255, two text boxes and an
 * interface combo, and SaveData writes the same fields back in the same order. The interface combo
 * shows NdisAdaptersList.Names, but the stored value is the NdisNames entry at the same index, so
 * the two arrays are used in parallel. Toggling the checkbox switches the hosting tab page's
 * image, and focusing the grouping box shows a tooltip beside it until focus leaves.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace qualelia.Client
{
    public class GcomLinkTab : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.CheckBox ckActive;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbItf;
        private System.Windows.Forms.NumericUpDown spNetId;
        private System.Windows.Forms.NumericUpDown spMasterId;
        private System.Windows.Forms.NumericUpDown spLoggerId;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbMode;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbMsgGrouping;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.TextBox tbLoggerMAC;
        private System.Windows.Forms.Label label7;
        private IContainer components;
        /// <summary>
        /// Tab page that hosts this control, given to the constructor; ckActive_CheckedChanged
        /// writes its ImageIndex, so it must not be null once the checkbox can change.
        /// </summary>
        private Crownwood.DotNetMagic.Controls.TabPage tabPage;

        public GcomLinkTab(Crownwood.DotNetMagic.Controls.TabPage tabPage)
        {
            InitializeComponent();
            this.tabPage = tabPage;
            // The order of these items fixes the stored encoding: SaveData stores
            // cbMode.SelectedIndex, so index 0 is the passive entry and 1 the active one.
            cbMode.Items.AddRange(new string[] { global::iomf.ioma("Passive"), global::iomf.ioma("Active") });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GcomLinkTab));
            this.ckActive = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbItf = new System.Windows.Forms.ComboBox();
            this.spNetId = new System.Windows.Forms.NumericUpDown();
            this.spMasterId = new System.Windows.Forms.NumericUpDown();
            this.spLoggerId = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cbMode = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.tbMsgGrouping = new System.Windows.Forms.TextBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tbLoggerMAC = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.spNetId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spMasterId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spLoggerId)).BeginInit();
            this.SuspendLayout();
            // 
            // ckActive
            // 
            resources.ApplyResources(this.ckActive, "ckActive");
            this.ckActive.Name = "ckActive";
            this.ckActive.CheckedChanged += new System.EventHandler(this.ckActive_CheckedChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cbItf
            // 
            this.cbItf.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbItf, "cbItf");
            this.cbItf.Name = "cbItf";
            // 
            // spNetId
            // 
            resources.ApplyResources(this.spNetId, "spNetId");
            this.spNetId.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.spNetId.Name = "spNetId";
            // 
            // spMasterId
            // 
            resources.ApplyResources(this.spMasterId, "spMasterId");
            this.spMasterId.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.spMasterId.Name = "spMasterId";
            // 
            // spLoggerId
            // 
            resources.ApplyResources(this.spLoggerId, "spLoggerId");
            this.spLoggerId.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.spLoggerId.Name = "spLoggerId";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // cbMode
            // 
            this.cbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbMode, "cbMode");
            this.cbMode.Name = "cbMode";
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
            // tbMsgGrouping
            // 
            resources.ApplyResources(this.tbMsgGrouping, "tbMsgGrouping");
            this.tbMsgGrouping.Name = "tbMsgGrouping";
            this.tbMsgGrouping.Enter += new System.EventHandler(this.tbMsgGrouping_Enter);
            this.tbMsgGrouping.Leave += new System.EventHandler(this.tbMsgGrouping_Leave);
            // 
            // toolTip
            //
            this.toolTip.AutomaticDelay = 0;
            this.toolTip.AutoPopDelay = 5000;
            this.toolTip.InitialDelay = 0;
            this.toolTip.ReshowDelay = 100;
            // 
            // tbLoggerMAC
            // 
            resources.ApplyResources(this.tbLoggerMAC, "tbLoggerMAC");
            this.tbLoggerMAC.Name = "tbLoggerMAC";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // GcomLinkTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label7);
            this.Controls.Add(this.tbLoggerMAC);
            this.Controls.Add(this.tbMsgGrouping);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cbMode);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.spLoggerId);
            this.Controls.Add(this.spMasterId);
            this.Controls.Add(this.spNetId);
            this.Controls.Add(this.cbItf);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ckActive);
            this.Name = "GcomLinkTab";
            ((System.ComponentModel.ISupportInitialize)(this.spNetId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spMasterId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spLoggerId)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public void LoadData(int index, qualelia.Client.iocaaa info, qualelia.IoConfiguration.NdisAdaptersList ndisAdaptersList)
        {
            ckActive.Checked = info.ioca(index);
            cbMode.SelectedIndex = info.ioca(index);
            spNetId.Value = info.iocb(index);
            spMasterId.Value = info.iocc(index);
            spLoggerId.Value = info.iocd(index);
            tbMsgGrouping.Text = info.iocb(index);
            tbLoggerMAC.Text = info.iocc(index);

            string ndisname = info.ioca(index);

            // The list is cleared before the null check, so with no adapter list the combo stays
            // empty and nothing is selected.
            cbItf.Items.Clear();
            if (ndisAdaptersList == null)
                return;
            // Defaults to 0, so a stored name that matches no NdisNames entry selects the first
            // adapter rather than none; e.g. NdisNames {"A","B"} with a stored "C" gives index 0.
            int popUpValue = 0;
            for (int i = 0; i < ndisAdaptersList.NdisNames.Length; i++)
            {
                if (ndisAdaptersList.NdisNames[i] == ndisname)
                {
                    popUpValue = i;
                    break;
                }
            }
            // The search ran over NdisNames, but the index found is applied to Names, which only
            // works if both arrays list adapters in the same order.
            cbItf.Items.AddRange(ndisAdaptersList.Names);
            // Skips selection when Names is empty or shorter than the found index; with zero
            // adapters, popUpValue stays 0 and 0 < 0 fails.
            if (popUpValue < ndisAdaptersList.Names.Length)
            {
                cbItf.SelectedIndex = popUpValue;
                cbItf.Text = ndisAdaptersList.Names[popUpValue];
            }
        }

        public void SaveData(int index, qualelia.Client.iocaaa info, qualelia.IoConfiguration.NdisAdaptersList ndisAdaptersList)
        {
            info.ioca(index, ckActive.Checked);
            info.ioca(index, cbMode.SelectedIndex);
            info.iocb(index, Convert.ToInt32(spNetId.Value));
            info.iocc(index, Convert.ToInt32(spMasterId.Value));
            info.iocd(index, Convert.ToInt32(spLoggerId.Value));
            info.iocb(index, tbMsgGrouping.Text);
            info.iocc(index, tbLoggerMAC.Text);
            // With no adapter list, the early return leaves the stored interface name as it was;
            // the other fields above have already been written.
            if (ndisAdaptersList == null)
                return;
            // No selection (-1) or an index past NdisNames stores an empty interface name instead
            // of indexing out of range.
            if (cbItf.SelectedIndex < 0 || cbItf.SelectedIndex >= ndisAdaptersList.NdisNames.Length)
                info.ioca(index, "");
            else
                info.ioca(index, ndisAdaptersList.NdisNames[cbItf.SelectedIndex]);

        }

        private void ckActive_CheckedChanged(object sender, System.EventArgs e)
        {
            // Image 0 marks an active link and image 1 an inactive one, taken from the tab
            // control's image list.
            tabPage.ImageIndex = ckActive.Checked ? 0 : 1;
        }

        private void tbMsgGrouping_Enter(object sender, System.EventArgs e)
        {
            Control ctl = tbMsgGrouping;
            if (ctl != null)
            {
                // The box's location is in its parent's coordinates, so it goes to screen and back
                // into this control's coordinates, which keeps the tooltip placement right even if
                // the box sits in a nested container.
                Point p = PointToClient(ctl.Parent.PointToScreen(ctl.Location));
                // Places the tooltip 10 pixels right of the box's right edge, level with its top.
                Point pos = new Point(p.X + ctl.Width + 10, p.Y);
                toolTip.Show(global::iomf.ioma("GCOMMsgGroupingTooltip"), this, pos);
                
            }
        }

        private void tbMsgGrouping_Leave(object sender, System.EventArgs e)
        {
            // Hides using the same window passed to Show in tbMsgGrouping_Enter.
            toolTip.Hide(this);
        }
    }
}
