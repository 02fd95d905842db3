/*
 * A module control that shows its HPCi tabs only when the loaded hardware reports HPCi data for
 * the current online or offline mode. The constructor drops the configuration tab. After the
 * hardware libraries load, On_HardwareDLLsLoaded adds or removes the data interface tab and the
 * interface statistics tab independently. It then fills each shown tab's list view from
 * moduleInfoBase.
 */
using System;
using System.Collections.Generic;

using qualelia.IoConfiguration;



namespace qualelia.Client.IoManager.HPCi
{
    class HPCiDataModuleControl : ControlModule
    {
        protected System.ComponentModel.IContainer components;

        public HPCiDataModuleControl()
        {
            InitializeComponent();
            // Removed right after initialization, so tabConfig is never shown by this module.
            this.tabs.TabPages.Remove(this.tabConfig);
        }

        protected override void Dispose(bool d)
        {
            if (d)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(d);
        }




        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            tabs.SuspendLayout();
            tabConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabOptionPages)).BeginInit();
            tabDataInterfaces.SuspendLayout();
            tabHPCiItfStats.SuspendLayout();
            SuspendLayout();
            // 
            // tabs
            // 
            tabs.Controls.SetChildIndex(tabConfig, 0);
            // 
            // HPCiDataModuleControl
            // 
            Name = "HPCiDataModuleControl";
            tabs.ResumeLayout(false);
            tabConfig.ResumeLayout(false);
            tabConfig.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabOptionPages)).EndInit();
            tabDataInterfaces.ResumeLayout(false);
            tabHPCiItfStats.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion




        // implement abstract methods

        protected override void On_HardwareDLLsLoaded(bool isOnline)
        {
            // A non-empty result from iocj for the HPCi CPU type shows the data interface tab; an
            // empty result hides it.
            if (moduleInfoBase.iocj(iocahb.CpuTypeDP_HPCi, isOnline).Length > 0)
            {
                // HPCi
                if (!this.tabs.TabPages.Contains(this.tabDataInterfaces))
                {
                    // Either branch leaves the data interface tab as the first tab page.
                    if (this.tabs.TabPages.Count >= 1)
                        this.tabs.TabPages.Insert(0, this.tabDataInterfaces);
                    else
                        this.tabs.TabPages.Add(this.tabDataInterfaces);
                }
                // Runs on every load, not only when the tab is first added, so the list follows
                // the current isOnline mode.
                hpciDataInterfaceControl1.InitListView(this.moduleInfoBase, true, isOnline);
            }
            else
            {
                if (this.tabs.TabPages.Contains(this.tabDataInterfaces))
                    this.tabs.TabPages.Remove(this.tabDataInterfaces);
            }


            // Checked separately from the first block using iocl, so either tab can appear without
            // the other.
            if (moduleInfoBase.iocl(iocahb.CpuTypeDP_HPCi, isOnline).Length > 0)
            {
                // HPCi
                if (!this.tabs.TabPages.Contains(this.tabHPCiItfStats))
                    this.tabs.TabPages.Add(this.tabHPCiItfStats);

                hpcCpuItfStatsControl1.InitListView(this.moduleInfoBase, false, isOnline);
            }
            else
            {
                if (this.tabs.TabPages.Contains(this.tabHPCiItfStats))
                    this.tabs.TabPages.Remove(this.tabHPCiItfStats);
            }
        }

    }
}
