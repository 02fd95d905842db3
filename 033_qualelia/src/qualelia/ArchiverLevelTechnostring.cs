/*
 * A settings page that edits one archiver file configuration: which signals become info fields,
 * whether info fields are reused, whether they are written at start or at close, and optional
 * replacement texts for colons and points. DataToControls copies a LinkedInfo's configuration,
 * signal tree and group lock state into the controls. ControlsToData writes the controls back into
 * that same configuration object, and GroupLocked applies the remembered lock state. The acon
 * reference and the locked flag are shared by these calls, so DataToControls must run before
 * either of the others.
 */
namespace qualelia
{
    #region Using directives

    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using Crownwood.DotNetMagic.Controls;

    using cytaRio.Shared.Gui.Controls.Tree;

    using qualelia.IoConfiguration;
    using qualelia.Enums;
    using qualelia.Server.Archiver;
    using qualelia.Processing;

    #endregion

    public class ArchiverLevelTechnostring : UserControl, ibagl, iomeg
    {
        #region Fields
        private Label label7;
        private RadioButton infoFieldOpenRadioButton;
        private RadioButton infoFieldCloseRadioButton;
        private CheckBox reuseInfoFieldsCheckBox;
        private Label label15;
        private CSignalTreeEx tree;
        private Panel pnlLeft;
        private TextBox textBoxReplacePoint;
        private TextBox textBoxReplaceColon;
        private CheckBox chkReplacePoint;
        private ToolTip toolTip1;
        private Label label1;
        private CheckBox chkReplaceColon;
        private IContainer components;
        /// <summary>
        /// Configuration currently shown; ControlsToData writes into this same object, so changes
        /// reach every holder of the LinkedInfo's Fileconf.
        /// </summary>
        private ArchiverFileConfiguration acon;
        /// <summary>
        /// Copied from the group on each DataToControls; while true, ControlsToData stores nothing
        /// and GroupLocked disables the left panel and locks the tree.
        /// </summary>
        protected bool locked = false;
        #endregion

        #region Constructor
        public ArchiverLevelTechnostring()
        {
            InitializeComponent();
            // Check boxes are how info-field signals are chosen, and the filter keeps only info,
            // event and output signals in the tree, so only those can be picked.
            tree.CheckBoxes = true;
            tree.Filter = SignalTreeFilter.Info | SignalTreeFilter.Events | SignalTreeFilter.Outputs;
        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            // The designer container owns the tooltip, so disposing it releases that component
            // too.
            if (disposing && components != null)
            {
                components.Dispose();
            } 
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArchiverLevelTechnostring));
            this.label7 = new System.Windows.Forms.Label();
            this.infoFieldOpenRadioButton = new System.Windows.Forms.RadioButton();
            this.infoFieldCloseRadioButton = new System.Windows.Forms.RadioButton();
            this.reuseInfoFieldsCheckBox = new System.Windows.Forms.CheckBox();
            this.label15 = new System.Windows.Forms.Label();
            this.pnlLeft = new System.Windows.Forms.Panel();
            this.textBoxReplacePoint = new System.Windows.Forms.TextBox();
            this.textBoxReplaceColon = new System.Windows.Forms.TextBox();
            this.chkReplacePoint = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.chkReplaceColon = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tree = new cytaRio.Shared.Gui.Controls.Tree.CSignalTreeEx();
            this.pnlLeft.SuspendLayout();
            this.SuspendLayout();
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // infoFieldOpenRadioButton
            // 
            resources.ApplyResources(this.infoFieldOpenRadioButton, "rbInfoFieldOpen");
            this.infoFieldOpenRadioButton.Name = "rbInfoFieldOpen";
            // 
            // infoFieldCloseRadioButton
            // 
            resources.ApplyResources(this.infoFieldCloseRadioButton, "rbInfoFieldClose");
            this.infoFieldCloseRadioButton.Name = "rbInfoFieldClose";
            // 
            // reuseInfoFieldsCheckBox
            // 
            resources.ApplyResources(this.reuseInfoFieldsCheckBox, "ckReuseInfoFields");
            this.reuseInfoFieldsCheckBox.Name = "ckReuseInfoFields";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // pnlLeft
            // 
            this.pnlLeft.Controls.Add(this.textBoxReplacePoint);
            this.pnlLeft.Controls.Add(this.textBoxReplaceColon);
            this.pnlLeft.Controls.Add(this.chkReplacePoint);
            this.pnlLeft.Controls.Add(this.label1);
            this.pnlLeft.Controls.Add(this.chkReplaceColon);
            this.pnlLeft.Controls.Add(this.label15);
            this.pnlLeft.Controls.Add(this.infoFieldCloseRadioButton);
            this.pnlLeft.Controls.Add(this.infoFieldOpenRadioButton);
            this.pnlLeft.Controls.Add(this.reuseInfoFieldsCheckBox);
            this.pnlLeft.Controls.Add(this.label7);
            resources.ApplyResources(this.pnlLeft, "pnlLeft");
            this.pnlLeft.Name = "pnlLeft";
            // 
            // textBoxReplacePoint
            // 
            resources.ApplyResources(this.textBoxReplacePoint, "tbReplaceTextPoint");
            this.textBoxReplacePoint.Name = "tbReplaceTextPoint";
            // 
            // textBoxReplaceColon
            // 
            resources.ApplyResources(this.textBoxReplaceColon, "tbReplaceTextColon");
            this.textBoxReplaceColon.Name = "tbReplaceTextColon";
            // 
            // chkReplacePoint
            // 
            resources.ApplyResources(this.chkReplacePoint, "ckReplacePoint");
            this.chkReplacePoint.Name = "ckReplacePoint";
            this.toolTip1.SetToolTip(this.chkReplacePoint, resources.GetString("ckReplacePoint.ToolTip"));
            this.chkReplacePoint.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // chkReplaceColon
            // 
            resources.ApplyResources(this.chkReplaceColon, "ckReplaceColon");
            this.chkReplaceColon.Name = "ckReplaceColon";
            this.toolTip1.SetToolTip(this.chkReplaceColon, resources.GetString("ckReplaceColon.ToolTip"));
            this.chkReplaceColon.UseVisualStyleBackColor = true;
            // 
            // tree
            // 
            this.tree.AllowInvalids = false;
            resources.ApplyResources(this.tree, "tree");
            this.tree.BlockedModuleNr = -1;
            this.tree.BlockedModuleType = -1;
            this.tree.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tree.EmptyNodeImageIndex = 23;
            this.tree.EmptyNodeText = "No server connected";
            this.tree.ExpandVectors = false;
            this.tree.Name = "tree";
            this.tree.ShowComment2 = true;
            // 
            // ArchiverLevelTechnostring
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tree);
            this.Controls.Add(this.pnlLeft);
            this.Name = "ArchiverLevelTechnostring";
            this.pnlLeft.ResumeLayout(false);
            this.pnlLeft.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #region DataToControls
        public void DataToControls(object data)
        {
            LinkedInfo l = data as LinkedInfo;
            ArchiverFileConfiguration newacon = l.Fileconf;
            // The lock state is read before the early return below, so it stays current even when
            // the configuration is unchanged.
            locked = l.Group.Locked;

            // Receiving the same configuration again skips the reload, so edits not yet stored
            // stay in the controls; a locked group reloads every time, which loses nothing because
            // ControlsToData stores nothing while locked.
            if (newacon == acon && !locked) return;
            acon = newacon;

            // For an archiver the three info-field options are fixed to reuse on and fields at
            // close, with the controls disabled; a later ControlsToData writes these forced values
            // into the configuration.
            if (l.Archiver)
            {
                reuseInfoFieldsCheckBox.Checked = true;
                infoFieldOpenRadioButton.Checked = false;
                infoFieldCloseRadioButton.Checked = true;

                reuseInfoFieldsCheckBox.Enabled = false;
                infoFieldOpenRadioButton.Enabled = false;
                infoFieldCloseRadioButton.Enabled = false;
            }
            else
            {
                reuseInfoFieldsCheckBox.Checked = acon.ReuseInfoFields;
                // Both radio buttons mirror one flag, so exactly one of them ends up checked.
                infoFieldOpenRadioButton.Checked = acon.InfoFieldsAtStart;
                infoFieldCloseRadioButton.Checked = !acon.InfoFieldsAtStart;

                reuseInfoFieldsCheckBox.Enabled = true;
                infoFieldOpenRadioButton.Enabled = true;
                infoFieldCloseRadioButton.Enabled = true;
            }
            chkReplaceColon.Checked = acon.ReplaceColon;
            textBoxReplaceColon.Text = acon.ReplaceTextColon;
            chkReplacePoint.Checked = acon.ReplacePoint;
            textBoxReplacePoint.Text = acon.ReplaceTextPoint;

            // The tree configuration must be set before UpdateTreeChecks, which looks the signal
            // nodes up in it.
            tree.Config = l.Tree;
            this.UpdateTreeChecks();            
        }
        #endregion DataToControls

        #region ControlsToData
        public void ControlsToData()
        {
            if (locked) return;
            acon.ReuseInfoFields = reuseInfoFieldsCheckBox.Checked;
            // Only the open button is read; the close button is its complement.
            acon.InfoFieldsAtStart = infoFieldOpenRadioButton.Checked;
            acon.ReplaceColon = chkReplaceColon.Checked;
            acon.ReplaceTextColon = textBoxReplaceColon.Text;
            acon.ReplacePoint = chkReplacePoint.Checked;
            acon.ReplaceTextPoint = textBoxReplacePoint.Text;

            // Replaces the whole info-field list with the signals checked in the tree.
            StoreTreeChecks();
        }
        #endregion

        #region GroupLocked
        public void GroupLocked()
        {
            // Uses the lock state captured by the last DataToControls.
            this.pnlLeft.Enabled = !locked;
            this.tree.Tree.Locked = locked;
        }
        #endregion

        // the data store dialog calls its pages through ibagl and iomeg
        void iomeg.iomax(object data) { DataToControls(data); }
        void iomeg.iomay() { ControlsToData(); }
        void ibagl.ibaby() { GroupLocked(); }

        #region UpdateTreeChecks
        private void UpdateTreeChecks()
        {
            // Starting from an unchecked tree keeps signals that are not in this configuration
            // from staying checked from a previous one.
            tree.UncheckAllNodes();
            // Check-change handling is suppressed while nodes are set from code, and UpdateChecks
            // runs once after all of them are set, before handling is turned back on.
            tree.IgnoreCheckChange = true;
            foreach (SignalId si in acon.InfoFields)
            {
                Node node = tree.GetSignalNode(si);
                // Signal ids with no node in the current tree are skipped here, and
                // StoreTreeChecks later drops them from the list, because it rebuilds the list
                // only from checked nodes.
                if (node != null)
                    node.Checked = true;
            }
            tree.UpdateChecks();
            tree.IgnoreCheckChange = false;
        }
        #endregion

        #region StoreTreeChecks
        private void StoreTreeChecks()
        {
            // The list is cleared first, so unchecking a node removes its signal id.
            acon.InfoFields.Clear();
            foreach (Node node in tree.Tree.EnumerateCheckedNodes())
            {
                CSignal signal = node.Tag as CSignal;
                // Checked nodes whose Tag is not a CSignal add nothing.
                if (signal != null)
                    acon.InfoFields.Add(signal.Id);
            }
        }
        #endregion
    }
}
