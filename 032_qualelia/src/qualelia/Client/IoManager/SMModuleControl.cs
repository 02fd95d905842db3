/*
 * Edits a network module and adds link-mode polling for Flex links. AddPollRequest appends one
 * link-mode request per enabled Flex link after the base requests and records where they start.
 * UpdateDiag reads the reply values from that start index in the same link order and writes any
 * changed link mode into the link's settings. The link tree is refreshed only when something
 * changed. Property-grid edits to a link mode refresh the link modes directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Text;
using System.Windows.Forms;

using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Controls;

using DevExpress.XtraGrid.Views.Base;

using qualelia.BaseClientInterface;
using qualelia.Data;
using qualelia.IoConfiguration;
using qualelia.Plugins;
using qualelia.Processing;
using qualelia.Utility;
using qualelia.Utility.Controls;
using qualelia.Utility.Controls.Grid;

namespace qualelia.Client.IoManager
{
	internal class SMModuleControl : NetworkModuleControl
	{
		private IContainer components;

		public SMModuleControl() : base()
		{          
			InitializeComponent();
		}


		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SMModuleControl));
			this.tabControl1.SuspendLayout();
			this.modTab.SuspendLayout();
			this.analogTab.SuspendLayout();
			this.digitalTab.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.Controls.SetChildIndex(this.modTab, 0);
			// 
			// modTab
			// 
			this.modTab.Name = "modTab";
			this.modTab.Title = resources.GetString("modTab.Title");
			// 
			// propGrid
			// 
			this.propGrid.Name = "propGrid";
			// 
			// pictureBox1
			// 
			this.pictureBox1.Name = "pictureBox1";
			// 
			// analogTab
			// 
			this.analogTab.AccessibleDescription = resources.GetString("analogTab.AccessibleDescription");
			this.analogTab.AccessibleName = resources.GetString("analogTab.AccessibleName");
			this.analogTab.Name = "analogTab";
			this.analogTab.Title = resources.GetString("analogTab.Title");
			// 
			// digitalTab
			// 
			this.digitalTab.AccessibleDescription = resources.GetString("digitalTab.AccessibleDescription");
			this.digitalTab.AccessibleName = resources.GetString("digitalTab.AccessibleName");
			this.digitalTab.Name = "digitalTab";
			this.digitalTab.Title = resources.GetString("digitalTab.Title");
			// 
			// analogGrid
			// 
			this.analogGrid.Name = "analogGrid";
			// 
			// digitalGrid
			// 
			this.digitalGrid.Name = "digitalGrid";
			// 
			// SMModuleControl
			// 
			this.Name = "SMModuleControl";
			this.tabControl1.ResumeLayout(false);
			this.modTab.ResumeLayout(false);
			this.analogTab.ResumeLayout(false);
			this.digitalTab.ResumeLayout(false);
			this.ResumeLayout(false);

        }
        #endregion

        protected override void propGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            String item = e.ChangedItem.PropertyDescriptor.Name;

			// Link-mode edits refresh the link modes and skip the base handler; every other
			// property goes to the base handler.
			if (item == "LinkMode" || item == "Link0Mode" || item == "Link1Mode")
			{
				UpdateLinkModes();
			}
			else
			// propGrid_PropertyValueChanged is declared protected in base class:
			base.propGrid_PropertyValueChanged(s, e);
        }

		/// <summary>
		/// Index of the first link-mode request inside the poll request list; -1 means none were
		/// added and UpdateDiag ignores the extra values.
		/// </summary>
		protected int m_nNbRequestByDefault = -1;


		protected override void AddPollRequest(IDiagnoseProvider proxy, List<DiagnoseRequest> requests, ref int id)
		{
			base.AddPollRequest(proxy, requests, ref id);

			// The base requests come first, so their count is the index where the link-mode
			// requests begin.
			m_nNbRequestByDefault = requests.Count;
			for (int i = 0; i < m_oModuleConfig.Links.Length; ++i)
			{
				IoLinkSettings link = m_oModuleConfig.Links[i];

                if (link.LinkEnabled && link.LinkType == IoLinkType.Flex)
				{
					var request = new DiagnoseRequest();
					request.RequestType = DiagnoseRequestType.eDRT_FobLinkMode;
					request.Id = (int)link.LinkId;

					requests.Add(request);
				}

			}
			// When no Flex link is enabled, the count is unchanged and the marker is reset to -1.
			if (requests.Count == m_nNbRequestByDefault)
				m_nNbRequestByDefault = -1;
		}


		public override void UpdateDiag(string device, int id, object[] values)
        {
            base.UpdateDiag(device, id, values);

            // Only device-info replies carry the link-mode values.
            if (id != m_requestTypeDeviceInfo)
                return;

			if (m_nNbRequestByDefault < 0)
				return;

			bool bTreeUpdate = false;
			// j advances only for enabled Flex links, matching the requests added in
			// AddPollRequest.
			int j = m_nNbRequestByDefault;

			for (int i = 0; i < m_oModuleConfig.Links.Length; ++i)
			{
				IoLinkSettings link = m_oModuleConfig.Links[i];

				if (!link.LinkEnabled || link.LinkType != IoLinkType.Flex)
					continue;

				// A missing or non-int value leaves that link unchanged, but j still advances so
				// later links stay matched to their own requests.
				if (values.Length > j && values[j] is int)
				{
					FobLinkModeEnum enmFobLinkMode = (FobLinkModeEnum)(int)values[j];

					// Both Snmp and Modbus settings hold a FobLinkMode, and a changed value in
					// either one asks for a tree refresh.
					if (link.Settings is SnmpLinkSettings)
					{
						var settings = link.Settings as SnmpLinkSettings;
						if (settings.FobLinkMode != enmFobLinkMode)
						{
							bTreeUpdate = true;
							settings.FobLinkMode = enmFobLinkMode;
						}
					}

					if (link.Settings is ModbusLinkSettings)
					{
						var settings = link.Settings as ModbusLinkSettings;
						if (settings.FobLinkMode != enmFobLinkMode)
						{
							bTreeUpdate = true;
							settings.FobLinkMode = enmFobLinkMode;
						}
					}
				}
				++j;
			}
			if (bTreeUpdate)
				UpdateLinkModes();
        }
      

    }
}
