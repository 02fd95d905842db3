/*
 * Adds a connection tab to the module property view for scan-control modules and forwards
 * diagnostic callbacks to the connection control. ScanControlSecondaryCallBack relays Report,
 * ObjectFound and Finished for one command to a ScanControlConnectionControl and stops relaying
 * after Finished. ScanControlModuleControl creates that connection control and passes it the
 * selected module. It keeps the connection tab at index 1 and the hardware page after the
 * documentation page. It also has the connection control write its configuration before the base
 * class finalizes changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;
using qualelia.Utility;
using qualelia.Data;

using qualelia.Controls;

namespace qualelia.Plugins
{
    // Class containing SecondaryCallback
    class ScanControlSecondaryCallBack : System.MarshalByRefObject, IQualeliaCallback2 
    {
        /// <summary>
        /// Cleared by Finished, so reports and found objects that arrive afterwards are dropped.
        /// </summary>
        ScanControlConnectionControl mParent;
        DiagCommandType mCommand;

        public ScanControlSecondaryCallBack(ScanControlConnectionControl parent, DiagCommandType c)
        {
            mParent = parent;
            mCommand = c;
        }

        // Release object
        public void Finished()
        {
            // The command this callback was created for tells the parent which command ended.
            if (mParent != null)
                mParent.DiagCommandFinished(mCommand);
            mParent = null;
        }

        // show message
        public void Report(qualeliaMessageType type, string msg, bool modal)
        {
            if (mParent != null)
                mParent.ShowMessage(type, msg, modal);
        }

        public void ObjectFound(string object_name, object o)
        {
            if (mParent != null)
                mParent.ObjectFound(object_name, o);
        }
    }

    // Control for a ScanControlModule
    class ScanControlModuleControl : ControlModuleControl
    {
        protected ScanControlConnectionControl mScanConnControl;
        protected Crownwood.DotNetMagic.Controls.TabPage mScanConnPage;
        private CScanControlModule mModule;

        public ScanControlModuleControl() 
        {
            // Virtual, so a subclass can supply its own connection control; the override runs
            // before any subclass constructor body.
            CreateScanControlConnectionControl();

            pictureBox1.Visible = true;
            bnShowStatus.Visible = true;
            bnDownload.Visible = true;
        }

        // Create the connection control
        protected virtual void CreateScanControlConnectionControl()
        {
            mScanConnControl = new ScanControlConnectionControl();
        }

        // Add or select the connection page
        protected override void ShowModuleProperties(bool show_doc)
        {
            base.ShowModuleProperties(show_doc);

            // Add page if needed
            if (mScanConnPage == null)
            {
                // Created once and reused; later calls only move it back to index 1 when it was
                // removed or moved.
                mScanConnPage = new Crownwood.DotNetMagic.Controls.TabPage(Strings.Connection, mScanConnControl.PageView, tcConfig.ImageList, 89);
                tcConfig.TabPages.Insert(1, mScanConnPage);
            }
            else if (tcConfig.TabPages.IndexOf(mScanConnPage) != 1)
            {
                // TabPage isn't in correct position
                // to avoid using hidden internal methods, remove and reinsert!
                if (tcConfig.TabPages.Contains(mScanConnPage))
                    tcConfig.TabPages.Remove(mScanConnPage);
                tcConfig.TabPages.Insert(1, mScanConnPage);
            }

            int index_docpage = tcConfig.TabPages.IndexOf(mDocuPage);
            int index_hwpage = tcConfig.TabPages.IndexOf(mHardwarePage);
            // Both pages must be present and not first. Example: hardware at 2 and documentation
            // at 3; removing hardware shifts documentation to 2, and inserting at 3 places
            // hardware right after it.
            if (index_docpage > 0 && index_hwpage > 0 && index_docpage > index_hwpage)
            {
                // switch positions, put hardware page after documentation, do the same as when connection page was invalid
                // to avoid using hidden internal methods, remove and reinsert!
                if (tcConfig.TabPages.Contains(mHardwarePage))
                    tcConfig.TabPages.Remove(mHardwarePage);
                tcConfig.TabPages.Insert(index_docpage, mHardwarePage);
            }
        }

        protected override void EnableDocView()
        {
            base.EnableDocView();
            // The connection controls follow the read-only state of the comments box.
            mScanConnControl.EnableControls(mComments.IsReadOnly);
        }

        // Current module has been changed, reset info from this module
        public override void SelectionChanged(object sender, object newobj)
        {
            base.SelectionChanged(sender, newobj);
            // Any other type of selected object yields null, which is still passed on to the
            // connection control.
            mModule = newobj as CScanControlModule;

            mScanConnControl.SetModule(mModule);
        }

        protected override void OnPropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            // A renamed module is refreshed in ndMods before the base class handles the change.
            if (e.ChangedItem.PropertyDescriptor.Name == "Name")
                ndMods.Refresh();
            base.OnPropertyValueChanged(sender, e);
        }

        public override void FinalizeChanges()
        {
            // Connection settings are written to the configuration before the base class
            // finalizes.
            mScanConnControl.UpdateConfiguration();
            base.FinalizeChanges();
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScanControlModuleControl));
            this.tcConfig.SuspendLayout();
            this.mGeneralPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.mDocuPage.SuspendLayout();
            this.mHardwarePage.SuspendLayout();
            this.SuspendLayout();
            // 
            // tcConfig
            // 
            this.tcConfig.Controls.SetChildIndex(this.mGeneralPage, 0);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            // 
            // ScanControlModuleControl
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "ScanControlModuleControl";
            this.tcConfig.ResumeLayout(false);
            this.mGeneralPage.ResumeLayout(false);
            this.mGeneralPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.mDocuPage.ResumeLayout(false);
            this.mHardwarePage.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
