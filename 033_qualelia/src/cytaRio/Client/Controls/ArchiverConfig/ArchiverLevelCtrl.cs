/*
 * Edits the general settings of one archiver level: active, locked, name, flush interval,
 * asynchronous file access, parallel processing and file password. Active, locked and name are
 * written to the level as soon as their controls change, and each change is reported through
 * ArchiverLevelPage.instance.LevelDataChanged. The other settings reach the level only through
 * LevelGui2Config. Every change handler first compares the control with the level, so loading
 * values in LevelChanged counts as no edit. While the level is locked, edits are reverted or
 * ignored.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using qualelia;
using qualelia.Client;
using qualelia.View.Utility;
using qualelia.Client.Properties;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;

namespace cytaRio.Client.Controls.ArchiverConfig
{
	internal partial class ArchiverLevelCtrl : UserControl, IArchiverLevelControl, IArchiverLevelControlChange
	{
		private IContainer components;
		private System.Windows.Forms.CheckBox ckActive;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbRecorderName;
		private System.Windows.Forms.CheckBox ckLocked;
		private System.Windows.Forms.CheckBox ckFlush;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown spFlush;
		private CheckBox ckAsyncFileAccess;
		private Label label3;
		private TextBox tbIndex;
		private TextBox tbPassDummy;
		private PasswordEditWithConfirmation passRecorder;
		private Label label4;
		private ArchiverLevelConfiguration curLevel;
		/// <summary>
		/// Set during LevelChanged so that ckFlush_CheckedChanged does not ask for confirmation
		/// while values are being loaded.
		/// </summary>
		private bool initializing;
		private ErrorProvider eprov;
		private ToolTip tooltip;
		private CheckBox ckParallelProcessing;

		public ArchiverLevelCtrl()
		{
			InitializeComponent();

			// The designer's placeholder text box is swapped for a password editor with
			// confirmation.
			this.passRecorder = PasswordEditWithConfirmation.ReplaceControl(this.tbPassDummy);
			this.passRecorder.Tooltip = Localizer.GetString(PdaStringTable.FilePasswordTooltip);
			this.passRecorder.ValidatePasswordEvent += new ValidatePasswordDelegate(passRecorder_ValidatePassword);

			this.spFlush.DataBindings.Add("Enabled", this.ckFlush, "Checked");
		}

		/// <summary>
		/// Clean up any resources being used.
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArchiverLevelCtrl));
			this.ckActive = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.tbRecorderName = new System.Windows.Forms.TextBox();
			this.ckLocked = new System.Windows.Forms.CheckBox();
			this.ckFlush = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.spFlush = new System.Windows.Forms.NumericUpDown();
			this.ckAsyncFileAccess = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tbIndex = new System.Windows.Forms.TextBox();
			this.tbPassDummy = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.eprov = new System.Windows.Forms.ErrorProvider(this.components);
			this.tooltip = new System.Windows.Forms.ToolTip(this.components);
			this.ckParallelProcessing = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.spFlush)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.eprov)).BeginInit();
			this.SuspendLayout();
			// 
			// ckActive
			// 
			resources.ApplyResources(this.ckActive, "ckActive");
			this.ckActive.Name = "ckActive";
			this.ckActive.CheckedChanged += new System.EventHandler(this.ckActive_CheckedChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// tbRecorderName
			// 
			resources.ApplyResources(this.tbRecorderName, "tbRecorderName");
			this.tbRecorderName.Name = "tbRecorderName";
			this.tbRecorderName.TextChanged += new System.EventHandler(this.tbRecorderName_TextChanged);
			// 
			// ckLocked
			// 
			resources.ApplyResources(this.ckLocked, "ckLocked");
			this.ckLocked.Name = "ckLocked";
			this.ckLocked.CheckedChanged += new System.EventHandler(this.ckLocked_CheckedChanged);
			// 
			// ckFlush
			// 
			resources.ApplyResources(this.ckFlush, "ckFlush");
			this.ckFlush.Name = "ckFlush";
			this.tooltip.SetToolTip(this.ckFlush, resources.GetString("ckFlush.ToolTip"));
			this.ckFlush.CheckedChanged += new System.EventHandler(this.ckFlush_CheckedChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// spFlush
			// 
			resources.ApplyResources(this.spFlush, "spFlush");
			this.spFlush.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.spFlush.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.spFlush.Name = "spFlush";
			this.spFlush.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
			// 
			// ckAsyncFileAccess
			// 
			resources.ApplyResources(this.ckAsyncFileAccess, "ckAsyncFileAccess");
			this.ckAsyncFileAccess.Name = "ckAsyncFileAccess";
			this.tooltip.SetToolTip(this.ckAsyncFileAccess, resources.GetString("ckAsyncFileAccess.ToolTip"));
			this.ckAsyncFileAccess.UseVisualStyleBackColor = true;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// tbIndex
			// 
			resources.ApplyResources(this.tbIndex, "tbIndex");
			this.tbIndex.Name = "tbIndex";
			this.tbIndex.ReadOnly = true;
			this.tbIndex.TabStop = false;
			// 
			// tbPassDummy
			// 
			resources.ApplyResources(this.tbPassDummy, "tbPassDummy");
			this.tbPassDummy.Name = "tbPassDummy";
			this.tbPassDummy.UseSystemPasswordChar = true;
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// eprov
			// 
			this.eprov.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.eprov.ContainerControl = this;
			// 
			// ckParallelProcessing
			// 
			resources.ApplyResources(this.ckParallelProcessing, "ckParallelProcessing");
			this.ckParallelProcessing.Name = "ckParallelProcessing";
			this.tooltip.SetToolTip(this.ckParallelProcessing, resources.GetString("ckParallelProcessing.ToolTip"));
			this.ckParallelProcessing.UseVisualStyleBackColor = true;
			// 
			// ArchiverLevelCtrl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.ckParallelProcessing);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.tbPassDummy);
			this.Controls.Add(this.tbIndex);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.ckAsyncFileAccess);
			this.Controls.Add(this.spFlush);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.ckFlush);
			this.Controls.Add(this.ckLocked);
			this.Controls.Add(this.tbRecorderName);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.ckActive);
			this.Name = "ArchiverLevelCtrl";
			((System.ComponentModel.ISupportInitialize)(this.spFlush)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.eprov)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void ckActive_CheckedChanged(object sender, System.EventArgs e)
		{
			if (curLevel.Active != ckActive.Checked)
			{
				if (curLevel.Locked)
				{
					// When the level is locked, the check box is put back to the stored value
					// instead of accepting the change.
					ckActive.Checked = curLevel.Active;
					return;
				}

				curLevel.Active = ckActive.Checked;
				ArchiverLevelPage.instance.LevelDataChanged();
			}
		}

		private void ckLocked_CheckedChanged(object sender, System.EventArgs e)
		{
			if (curLevel.Locked != ckLocked.Checked)
			{
				// The pending GUI values are saved before Locked is set, because LevelGui2Config
				// does nothing once the level is locked.
				if (ckLocked.Checked)
					LevelGui2Config();
				
				curLevel.Locked = ckLocked.Checked;
				EnableControls();
				ArchiverLevelPage.instance.LevelDataChanged();
			}
		}

		private void tbRecorderName_TextChanged(object sender, System.EventArgs e)
		{
			if (curLevel.Name != tbRecorderName.Text)
			{
				if (curLevel.Locked)
				{
					tbRecorderName.Text = curLevel.Name;
					return;
				}

				curLevel.Name = tbRecorderName.Text;
				ArchiverLevelPage.instance.LevelDataChanged();
			}
		}

		#region IArchiverLevelControl Members

		public void LevelChanged(object data)
		{
			LevelConfigData local = data as LevelConfigData;

			initializing = true;
			
			curLevel = local.Level;

			ckLocked.Checked = curLevel.Locked;
			ckActive.Checked = curLevel.Active;
			tbRecorderName.Text = curLevel.Name;

			// FlushInterval keeps its magnitude while the sign carries the on/off state. A stored
			// 10 loads as checked and -10 as unchecked, both with 10 in the spinner, and 0 loads
			// as unchecked.
			ckFlush.Checked = curLevel.FlushInterval > 0;
			// An absolute value of 0 or above 1000 is outside the spinner range of 1 to 1000, so
			// it is clamped to that range.
			spFlush.Value = Math.Min(spFlush.Maximum, Math.Max(spFlush.Minimum, Math.Abs((decimal)curLevel.FlushInterval)));
			
			ckAsyncFileAccess.Checked = curLevel.AsyncFileAccess;
			ckParallelProcessing.Checked = curLevel.ParallelProcessing;

			ckLocked.Enabled = ArchiverLevelPage.instance.serverRights.HasRight(PdaServerRightsFlag.ChangeLockedDataStores);

			// Shows the level's position among the levels.
			tbIndex.Text = curLevel.Index.ToString();

			passRecorder.Password = curLevel.Password;

			initializing = false;
		}

		public void LevelGui2Config()
		{
			if (curLevel.Locked) return;

			if (ckFlush.Checked)
				curLevel.FlushInterval = Convert.ToInt32(spFlush.Value);
			else
				curLevel.FlushInterval = -Convert.ToInt32(spFlush.Value);
			curLevel.AsyncFileAccess = ckAsyncFileAccess.Checked;
			curLevel.ParallelProcessing = ckParallelProcessing.Checked;
			curLevel.Password = passRecorder.Password;
		}

		public void EnableControls()
		{
			bool locked = curLevel.Locked;
			ckActive.Enabled = !locked;
			label1.Enabled = !locked;
			label2.Enabled = !locked;

			label3.Enabled = !locked;
			tbIndex.Enabled = !locked;
			tbRecorderName.Enabled = !locked;


			ckFlush.Enabled = !locked;
			// The spinner also depends on the flush check box, matching its data binding.
			spFlush.Enabled = ckFlush.Checked && !locked;
			ckAsyncFileAccess.Enabled = !locked;
			ckParallelProcessing.Enabled = !locked;
			passRecorder.Enabled = !locked;
		}
		#endregion
		#region IArchiverLevelControlChange Members

		public void ToggleActiveIfUnlocked()
		{
			// Flipping the check box runs ckActive_CheckedChanged, which stores and reports the
			// new state.
			if (!ckLocked.Checked)
				ckActive.Checked = !ckActive.Checked;
		}

		#endregion

		private bool passRecorder_ValidatePassword(object sender, string pass, out string message)
		{
			// An empty password is accepted, 1 to 5 characters are rejected with a message, and 6
			// or more are accepted.
			if (pass.Length > 0 && pass.Length < 6)
			{
				message = Resources.FilePassword;
				return false;
			}
			message = null;
			return true;
		}

		private void ckFlush_CheckedChanged(object sender, EventArgs e)
		{
			if (initializing)
				return;
			if (!ckFlush.Checked)
				return;
			// Only switching flushing on asks for confirmation, with No as the default button. Any
			// answer but Yes unchecks the box again, which re-enters this handler and returns at
			// the unchecked test.
			if (MessageBox.Show(this, Resources.FlushWarning, curLevel.Name, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
				ckFlush.Checked = false;
		}
	}
}
