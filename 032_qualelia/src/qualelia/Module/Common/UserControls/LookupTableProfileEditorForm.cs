/*
 * Edits lookup-table profiles by placing a LookupGrid in the second panel of the inherited split
 * container and driving it through the base form's hooks. A new profile gets an empty grid, an
 * existing profile is loaded into the grid, and the grid writes its data back into the profile
 * before saving.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.IoConfiguration.Modules;
using qualelia.IoConfiguration.ToolStripItems;
using qualelia.Module.Common;
using cytaRio.Shared;
using qualelia.Client.IoManager;

namespace qualelia.Module.Common.UserControls
{
	class LookupTableProfileEditorForm : ProfileEditorForm
	{
		private Container components = null;
		private LookupGrid lookupGrid1;

		public LookupTableProfileEditorForm(LookupTableProfileAdapter creator, ProfileManagerBox owner, CDeviceModuleItem module, bool isNew, ProfileBase toEdit = null)
			: base(ProfileBaseType.LookupTable, creator, owner, module, isNew, toEdit)
		{
			// lookupGrid1 must already exist before it is passed to loadSignalTree.
			InitializeComponent();
			loadSignalTree(lookupGrid1);
			InitButtons();
		}

		/// <summary>
		/// Only builds the controls; no profile, owner or signal tree is set up.
		/// </summary>
		public LookupTableProfileEditorForm()
		{
			InitializeComponent();
		}

		protected override Control MainControl
		{
			get { return lookupGrid1; }
		}

		protected override void SetFormIcon()
		{
			// Uses the LOOKUP_TABLE entry of the signal tree image list as the form's icon;
			// GetHicon creates a native icon handle from that bitmap.
			IntPtr handle = ((Bitmap)SignalTreeImageList.List.Images[qualelia.Utility.ImageProvider.GetImageIndex(ModuleType.LOOKUP_TABLE)]).GetHicon();
			Icon = Icon.FromHandle(handle);
		}

		protected override void OnCreateNewProfile()
		{
			base.OnCreateNewProfile();
			lookupGrid1.Initialize(null); // create with an empty lookup table
		}

		protected override void OnProfileToEditSet(ProfileBase toEdit)
		{
			base.OnProfileToEditSet(toEdit);
			// A profile of any other type casts to null and so loads the same empty table as a new
			// profile.
			lookupGrid1.Initialize(toEdit as LookupTableProfile);
		}

		protected override void OnBeforeSaving()
		{
			base.OnBeforeSaving();
			// Writes the grid's edits into the profile once the base preparation has run.
			lookupGrid1.CommitDataToProfile();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer code
		// Required by WinForm Forms Designer, do not remove

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LookupTableProfileEditorForm));
            this.lookupGrid1 = new LookupGrid();
			this.panel1.SuspendLayout();
			this.panel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonOk
			// 
			resources.ApplyResources(this.buttonOk, "buttonOk");
            // 
            // button3
            // 
            resources.ApplyResources(this.button3, "button3");
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            // 
            // listBox1
            // 
            resources.ApplyResources(this.listBox1, "listBox1");
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            // 
            // splitContainer1
            // 
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.lookupGrid1);
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            // 
            // lookupGrid1
            // 
            resources.ApplyResources(this.lookupGrid1, "lookupGrid1");
            this.lookupGrid1.Name = "lookupGrid1";
            // 
            // LookupTableProfileEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "LookupTableProfileEditorForm";
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
		#endregion

    }
}
