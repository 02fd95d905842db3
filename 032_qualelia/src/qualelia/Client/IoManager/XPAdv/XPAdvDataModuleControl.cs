/*
 * Module control for this data module, built on ModuleControlBase, which supplies the tab control,
 * its pages, the grids and m_configData. The constructor builds the components and then drops the
 * PLC Device II page. SetTabPagesVisibility keeps the input and output pages in the tab control
 * only while the configuration holds data in the Data address area for that direction. Each page
 * it keeps also has its grid refilled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using jallaNex.XPAdv;
using qualeliaClientIOControl;
using qualelia;
using qualelia.Address;
using qualelia.CHPCiGenTool;
using qualelia.Utility.Grids;

namespace qualelia.Client.IoManager.XPAdv
{
    //--------------------------------------------------------------------------
    class XPAdvDataModuleControl : ModuleControlBase
    {
        #region Methods

        public XPAdvDataModuleControl()
        {

            InitializeComponent();

            // Done after InitializeComponent, which still references this page when it sets the
            // child index.
            tabControl.TabPages.Remove(plcDevice2TabPage); // removes PLC Device II
        }
        //----------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            // Components are released only on an explicit dispose, but base.Dispose runs in both
            // cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            

            base.Dispose(disposing);
        }

        //----------------------------------------------------------------------


        protected override void SetTabPagesVisibility(bool replace)
        {
          
            // The same replace flag goes to the data query and to the grid fill, so the page's
            // presence and its contents come from the same view of the configuration.
            if (m_configData.GetInputData(ioCAddressArea.Data, replace).Length > 0)
            {
                // Make sure the tab is added
                if (!tabControl.TabPages.Contains(inputTabPage))
                {
                    // Inserting at index 0 keeps the input page ahead of any other page; Add is
                    // used when the collection is empty.
                    if ((tabControl.TabPages).Count >= 1)
                        tabControl.TabPages.Insert(0, inputTabPage);
                    else
                        tabControl.TabPages.Add(inputTabPage);
                }

                // Fill the grid
                inputDataControl.FillGridsFromIOConfiguration(m_configData, true, replace);
            }
            else
            {
                // Make sure that the page is removed
                if (tabControl.TabPages.Contains(inputTabPage))
                    tabControl.TabPages.Remove(inputTabPage);
            }

            //--------------------------------

            if (m_configData.GetOutputData(ioCAddressArea.Data, replace).Length > 0)
            {
                // The output page is appended, so it follows the input page when both are present.
                if (!tabControl.TabPages.Contains(outputTabPage))
                    tabControl.TabPages.Add(outputTabPage);
                // false selects the output side, where the input fill passes true.
                outputDataControl.FillGridsFromIOConfiguration(m_configData, false, replace);
            }
            else
            {
                // Removed rather than left empty when there is no output data.
                if (tabControl.TabPages.Contains(outputTabPage))
                    tabControl.TabPages.Remove(outputTabPage);
            }
        }


        //----------------------------------------------------------------------

        #endregion
        #region Data Fields

        private System.ComponentModel.IContainer components = null;

        //----------------------------------------------------------------------
        //  Initialization
        //----------------------------------------------------------------------
        
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabControl.SuspendLayout();
            this.plcDevice2TabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.plcDevice2Grid)).BeginInit();
            this.inputTabPage.SuspendLayout();
            this.outputTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
       
            this.tabControl.Controls.SetChildIndex(this.plcDevice2TabPage, 0);
            // 
            // XPAdvDataModuleControl
            // 
           
            this.Name = "XPAdvDataModuleControl";
  
            this.tabControl.ResumeLayout(false);
            this.plcDevice2TabPage.ResumeLayout(false);
            this.plcDevice2TabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.plcDevice2Grid)).EndInit();
            this.inputTabPage.ResumeLayout(false);
            this.outputTabPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
