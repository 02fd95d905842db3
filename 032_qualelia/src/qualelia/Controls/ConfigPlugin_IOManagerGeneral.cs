using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using Crownwood.DotNetMagic.Controls;
using qualelia.Data;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;

namespace qualelia.Controls
{
	///<summary>Implements the config plugin for the IOManager</summary> 
	internal class ConfigPlugin_IOManagerGeneral : ConfigPlugin_IOManagerBase
	{
        private TabPage tabPageEmail;
        private EmailFormatControl emailFormatControl;

        private IContainer components;

        ///<summary>Create a general ioManager config form</summary>
		public ConfigPlugin_IOManagerGeneral()
		{
			InitializeComponent();
            this.emailFormatControl = new EmailFormatControl();
			tabControl.SelectedIndex = 0;
			tabControl.SelectionChanged += new SelectTabHandler(SelectionChanged);
            tabControl.AllowDrop = true;//needed for drag&drop support to switch tabs
            this.AutoScaleMode = AutoScaleMode.None;
		}

        /// <summary>
		/// Make sure the e-mail message tab is present at the second position
		/// </summary>
		/// <param name="bShow"></param>
        protected override void ShowOPCTab(bool bShow)
		{
			base.ShowOPCTab(bShow);

			if (this.tabPageEmail == null)
			{
				// The e-mail tab is created lazily on the first call, so the control passed in
				// must already exist from the constructor.
				this.tabPageEmail = new TabPage(ManagerStrings.Get("EmailMessage"), emailFormatControl, this.tabControl.ImageList, 133);
				tabControl.TabPages.Insert(1, tabPageEmail);
			}
			else
			{
				// Other tabs may be added or reordered by the base call, so the e-mail tab is
				// moved back to the second position whenever it has drifted.
				if (tabControl.TabPages.IndexOf(this.tabPageEmail) != 1)
				{
					// Remove before re-inserting so the page never appears twice in the
					// collection.
					if (tabControl.TabPages.Contains(this.tabPageEmail))
						tabControl.TabPages.Remove(this.tabPageEmail);
					this.tabControl.TabPages.Insert(1, tabPageEmail);
				}
			}
		}

        /// <summary>
        /// Return module type.
        /// </summary>
        /// <returns>Module type</returns>
        public virtual qualelia.IoConfiguration.ModuleType GetModuleType()
        {
            return m_nodeModule.ModuleType;
        }

		/// <summary>
		/// Fill the controls with the module information
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        public override void OnModuleSetChanged(object sender, object e)
        {
            base.OnModuleSetChanged(sender, e);
            
			// The module node is cast to EmailSettingsNode without a check, so this plugin only
			// works for modules whose node is of that type.
			emailFormatControl.Initialize((EmailSettingsNode)m_nodeModule);
        }

		/// <summary>
		/// Update the view of the e-mail settings
		/// </summary>
        public override void UpdateView()
        {
            // The e-mail control is refreshed before the base view so any values it pushes to the
            // node are in place when the base class redraws.
            emailFormatControl.UpdateView();
            base.UpdateView();
        }

		/// <summary>
		/// Nothing to diagnose for the general settings
		/// </summary>
		/// <param name="provider"></param>
        public override void Diagnose(qualelia.IDiagnoseProvider provider)
        {}

		/// <summary>
		/// Update all the controls when a property has changed
		/// </summary>
		/// <param name="strParam"></param>
		/// <param name="iObjId"></param>
		/// <param name="strSub"></param>
        public override void UpdateDiag(string strParam, int iObjId, object[] strSub)
        { }

		/// <summary>
		/// follow the user leaving the e-mail configuration tab
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="oldTab"></param>
		/// <param name="newTab"></param>
        private void SelectionChanged(TabControl sender, TabPage oldTab, TabPage newTab)
        {
            // Leaving the e-mail tab commits its view and repaints the set-for-module button,
            // which may depend on what was just edited.
            if (oldTab == tabPageEmail)
            {
                emailFormatControl.UpdateView();
                m_btSetForCurrentModule.Refresh();
            }
        }
		#region IBASEFUNCTION_UPDATED

		/// <summary>
		/// Clean up the resources
		/// </summary>
		/// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#endregion

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support.
		/// </summary>
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

		#endregion
        
    }
}
