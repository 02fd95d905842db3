/*
 * Edits the pause signal of one archiver level through a tree-backed combo box that lists boolean
 * signals and an "Inactive" entry mapped to SignalId.Unassigned. LevelChanged loads the level's
 * PauseSignal into the selector, LevelGui2Config writes the selection back, and EnableControls
 * disables the whole control while the level is locked.
 */
using System;
using System.Windows.Forms;

using cytaRio.Shared.GuiTools;
using cytaRio.Shared.Gui.Controls.Tree;
using qualelia;
using qualelia.Client;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;

namespace cytaRio.Client.Controls.ArchiverConfig
{
	public partial class ArchiverLevelAdvanced : UserControl, IArchiverLevelControl
	{
		private TreeHelper signalTree;
		private CIoConfig ioConfig = null;
		private ArchiverLevelConfiguration curLevel = null;
		private System.ComponentModel.IContainer components;
		private GroupBox groupBox1;
		private ComboBox cbDummyPause;
		private Label label17;

		public ArchiverLevelAdvanced()
		{
			InitializeComponent();

			this.signalTree = new TreeHelper(cbDummyPause, SignalTreeFilter.BoolSignal, false, null, Icons.Boolean);
			// This extra row lets the user clear the pause signal. Its key is the unassigned id's
			// compact number.
			this.signalTree.AddRow(SignalId.Unassigned.CompactNr, Localizer.GetString(PdaStringTable.Inactive), Icons.Signal);
		}

		public void LevelChanged(object data)
		{
			LevelConfigData local = (LevelConfigData)data;

			bool newLevel = false;
			if (ioConfig != local.Cfg)
			{
				ioConfig = local.Cfg;
				newLevel = true;
			}
			if (curLevel != local.Level)
			{
				curLevel = local.Level;
				newLevel = true;
			}

			// A locked level is reloaded on every call, even when neither the configuration nor
			// the level changed, so the selector never keeps an unsaved choice for it.
			newLevel |= curLevel.Locked;

			if (newLevel == false)
				return;			
	
			signalTree.Sigconfig = ioConfig;		
			signalTree.Id = curLevel.PauseSignal;
		}

		public void LevelGui2Config()
		{
			if (curLevel.Locked)
				return;

			curLevel.PauseSignal = this.signalTree.Id;
		}

		public void EnableControls()
		{
			this.Enabled = !curLevel.Locked;
		}

		/// <summary>
		/// Benutzte Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Vom Komponenten-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArchiverLevelAdvanced));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cbDummyPause = new System.Windows.Forms.ComboBox();
			this.label17 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.cbDummyPause);
			this.groupBox1.Controls.Add(this.label17);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// cbDummyPause
			// 
			resources.ApplyResources(this.cbDummyPause, "cbDummyPause");
			this.cbDummyPause.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbDummyPause.Name = "cbDummyPause";
			// 
			// label17
			// 
			resources.ApplyResources(this.label17, "label17");
			this.label17.Name = "label17";
			// 
			// ArchiverLevelAdvanced
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox1);
			this.Name = "ArchiverLevelAdvanced";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
