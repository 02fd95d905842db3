using System;
using System.ComponentModel;
using System.Drawing;
using qualelia.Dm.Common;
using qualelia.Server.Archiver;
using qualelia.Server.XmlRpc.Impl;
using System.Windows.Forms;

namespace qualelia.Server.GUI.Config
{
	public partial class ArchiverQDRLevelCtrl : UserControl, ILockableControl, IBaseControl, IActiveToggle
	{
		public ArchiverQDRLevelCtrl()
		{
			InitializeComponent();
			lbUnit1.DataBindings.Add("Text", tbUnitOfLength, "Text");
			lbUnit2.DataBindings.Add("Text", tbUnitOfLength, "Text");
			lbUnit3.DataBindings.Add("Text", tbUnitOfLength, "Text");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Designer generated code

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArchiverQDRLevelCtrl));
			this.ckActive = new System.Windows.Forms.CheckBox();
			this.ckLocked = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.tbUnitOfLength = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.spMinEcLength = new System.Windows.Forms.NumericUpDown();
			this.lbUnit1 = new System.Windows.Forms.Label();
			this.ckCutOnlyWhenSync = new System.Windows.Forms.CheckBox();
			this.spMaxLengthDelta = new System.Windows.Forms.NumericUpDown();
			this.label7 = new System.Windows.Forms.Label();
			this.lbUnit2 = new System.Windows.Forms.Label();
			this.ckProductFileMinLength = new System.Windows.Forms.CheckBox();
			this.lbUnit3 = new System.Windows.Forms.Label();
			this.spProductFileMinLength = new System.Windows.Forms.NumericUpDown();
			this.ckDebugMode = new System.Windows.Forms.CheckBox();
			this.label9 = new System.Windows.Forms.Label();
			this.spMaxLogFiles = new System.Windows.Forms.NumericUpDown();
			this.label8 = new System.Windows.Forms.Label();
			this.spStopTime = new System.Windows.Forms.NumericUpDown();
			this.ckStopTime = new System.Windows.Forms.CheckBox();
			this.pnlQdrControls = new System.Windows.Forms.Panel();
			this.ckParallelProcessing = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.spMinEcLength)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spMaxLengthDelta)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spProductFileMinLength)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spMaxLogFiles)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spStopTime)).BeginInit();
			this.pnlQdrControls.SuspendLayout();
			this.SuspendLayout();
			// 
			// ckActive
			// 
			resources.ApplyResources(this.ckActive, "ckActive");
			this.ckActive.Name = "ckActive";
			this.ckActive.CheckedChanged += new System.EventHandler(this.ckActive_CheckedChanged);
			// 
			// ckLocked
			// 
			resources.ApplyResources(this.ckLocked, "ckLocked");
			this.ckLocked.Name = "ckLocked";
			this.ckLocked.CheckedChanged += new System.EventHandler(this.ckLocked_CheckedChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// tbUnitOfLength
			// 
			resources.ApplyResources(this.tbUnitOfLength, "tbUnitOfLength");
			this.tbUnitOfLength.Name = "tbUnitOfLength";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// spMinEcLength
			// 
			this.spMinEcLength.DecimalPlaces = 1;
			resources.ApplyResources(this.spMinEcLength, "spMinEcLength");
			this.spMinEcLength.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.spMinEcLength.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.spMinEcLength.Name = "spMinEcLength";
			this.spMinEcLength.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
			// 
			// lbUnit1
			// 
			resources.ApplyResources(this.lbUnit1, "lbUnit1");
			this.lbUnit1.Name = "lbUnit1";
			// 
			// ckCutOnlyWhenSync
			// 
			resources.ApplyResources(this.ckCutOnlyWhenSync, "ckCutOnlyWhenSync");
			this.ckCutOnlyWhenSync.Name = "ckCutOnlyWhenSync";
			this.ckCutOnlyWhenSync.UseVisualStyleBackColor = true;
			// 
			// spMaxLengthDelta
			// 
			resources.ApplyResources(this.spMaxLengthDelta, "spMaxLengthDelta");
			this.spMaxLengthDelta.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.spMaxLengthDelta.Minimum = new decimal(new int[] {
            3,
            0,
            0,
            0});
			this.spMaxLengthDelta.Name = "spMaxLengthDelta";
			this.spMaxLengthDelta.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// lbUnit2
			// 
			resources.ApplyResources(this.lbUnit2, "lbUnit2");
			this.lbUnit2.Name = "lbUnit2";
			// 
			// ckProductFileMinLength
			// 
			resources.ApplyResources(this.ckProductFileMinLength, "ckProductFileMinLength");
			this.ckProductFileMinLength.Name = "ckProductFileMinLength";
			this.ckProductFileMinLength.UseVisualStyleBackColor = true;
			// 
			// lbUnit3
			// 
			resources.ApplyResources(this.lbUnit3, "lbUnit3");
			this.lbUnit3.Name = "lbUnit3";
			// 
			// spProductFileMinLength
			// 
			this.spProductFileMinLength.DecimalPlaces = 1;
			resources.ApplyResources(this.spProductFileMinLength, "spProductFileMinLength");
			this.spProductFileMinLength.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.spProductFileMinLength.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.spProductFileMinLength.Name = "spProductFileMinLength";
			this.spProductFileMinLength.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
			// 
			// ckDebugMode
			// 
			resources.ApplyResources(this.ckDebugMode, "ckDebugMode");
			this.ckDebugMode.Name = "ckDebugMode";
			this.ckDebugMode.UseVisualStyleBackColor = true;
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// spMaxLogFiles
			// 
			resources.ApplyResources(this.spMaxLogFiles, "spMaxLogFiles");
			this.spMaxLogFiles.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.spMaxLogFiles.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.spMaxLogFiles.Name = "spMaxLogFiles";
			this.spMaxLogFiles.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// spStopTime
			// 
			resources.ApplyResources(this.spStopTime, "spStopTime");
			this.spStopTime.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.spStopTime.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.spStopTime.Name = "spStopTime";
			this.spStopTime.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
			// 
			// ckStopTime
			// 
			resources.ApplyResources(this.ckStopTime, "ckStopTime");
			this.ckStopTime.Name = "ckStopTime";
			// 
			// pnlQdrControls
			// 
			resources.ApplyResources(this.pnlQdrControls, "pnlQdrControls");
			this.pnlQdrControls.Controls.Add(this.ckParallelProcessing);
			this.pnlQdrControls.Controls.Add(this.ckActive);
			this.pnlQdrControls.Controls.Add(this.label8);
			this.pnlQdrControls.Controls.Add(this.spStopTime);
			this.pnlQdrControls.Controls.Add(this.ckStopTime);
			this.pnlQdrControls.Controls.Add(this.label9);
			this.pnlQdrControls.Controls.Add(this.spMaxLogFiles);
			this.pnlQdrControls.Controls.Add(this.label5);
			this.pnlQdrControls.Controls.Add(this.ckDebugMode);
			this.pnlQdrControls.Controls.Add(this.spMinEcLength);
			this.pnlQdrControls.Controls.Add(this.lbUnit3);
			this.pnlQdrControls.Controls.Add(this.lbUnit1);
			this.pnlQdrControls.Controls.Add(this.spProductFileMinLength);
			this.pnlQdrControls.Controls.Add(this.ckCutOnlyWhenSync);
			this.pnlQdrControls.Controls.Add(this.ckProductFileMinLength);
			this.pnlQdrControls.Controls.Add(this.spMaxLengthDelta);
			this.pnlQdrControls.Controls.Add(this.lbUnit2);
			this.pnlQdrControls.Controls.Add(this.label7);
			this.pnlQdrControls.Name = "pnlQdrControls";
			// 
			// ckParallelProcessing
			// 
			resources.ApplyResources(this.ckParallelProcessing, "ckParallelProcessing");
			this.ckParallelProcessing.Name = "ckParallelProcessing";
			this.ckParallelProcessing.UseVisualStyleBackColor = true;
			// 
			// ArchiverQDRLevelCtrl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pnlQdrControls);
			this.Controls.Add(this.tbUnitOfLength);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.ckLocked);
			this.Name = "ArchiverQDRLevelCtrl";
			((System.ComponentModel.ISupportInitialize)(this.spMinEcLength)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spMaxLengthDelta)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spProductFileMinLength)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spMaxLogFiles)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spStopTime)).EndInit();
			this.pnlQdrControls.ResumeLayout(false);
			this.pnlQdrControls.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private System.Windows.Forms.CheckBox ckActive;
		private System.Windows.Forms.CheckBox ckLocked;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbUnitOfLength;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.NumericUpDown spMinEcLength;
		private System.Windows.Forms.Label lbUnit1;
		private System.Windows.Forms.CheckBox ckCutOnlyWhenSync;
		private System.Windows.Forms.NumericUpDown spMaxLengthDelta;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label lbUnit2;
		private System.Windows.Forms.CheckBox ckProductFileMinLength;
		private System.Windows.Forms.Label lbUnit3;
		private System.Windows.Forms.NumericUpDown spProductFileMinLength;
		private System.Windows.Forms.CheckBox ckDebugMode;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.NumericUpDown spMaxLogFiles;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.NumericUpDown spStopTime;
		private System.Windows.Forms.CheckBox ckStopTime;
		private System.Windows.Forms.CheckBox ckParallelProcessing;
		private Panel pnlQdrControls;
		protected QdrLevelConfiguration m_trackingLevel;
		protected ArchiverConfiguration m_configuration;

		#region IBaseControl Members

		public void Set(object data)
		{
			ArchiverMfcConfigCtrl.Data data2 = data as ArchiverMfcConfigCtrl.Data;
			m_configuration = data2.config;
			tbUnitOfLength.Text = m_configuration.UnitOfLength;
			if (m_trackingLevel == data2.config.QdrLevel && !m_trackingLevel.Locked)
			{
				return;
			}
			m_trackingLevel = data2.config.QdrLevel;
			ckLocked.Checked = m_trackingLevel.Locked;
			ckActive.Checked = m_trackingLevel.Active;
			ckCutOnlyWhenSync.Checked = m_trackingLevel.CutOnlyWhenSynchronized;
			ckProductFileMinLength.Checked = m_trackingLevel.ProductFileMinLength > 0;
			spProductFileMinLength.Value = Convert.ToDecimal(Math.Abs(m_trackingLevel.ProductFileMinLength));
			spMinEcLength.Value = Convert.ToDecimal(m_trackingLevel.MinEcLength);
			spMaxLengthDelta.Value = Convert.ToDecimal(m_trackingLevel.MaxLengthDiff);
			ckStopTime.Checked = m_trackingLevel.IsLineStopEnabled;
			spStopTime.Value = Convert.ToDecimal(Math.Abs(m_trackingLevel.LineStopTime.TotalMinutes));
			ckDebugMode.Checked = m_trackingLevel.DebugMode;
			spMaxLogFiles.Value = m_trackingLevel.MaxNrLogFiles;

			ckLocked.Enabled = AppConfig.Instance.Right_Level2;
			ckParallelProcessing.Checked = m_trackingLevel.ParallelProcessing;
		}

		public void Get()
		{
			if (m_trackingLevel.Locked)
			{
				return;
			}
			m_trackingLevel.Locked = ckLocked.Checked;
			m_trackingLevel.Active = ckActive.Checked;
			m_trackingLevel.CutOnlyWhenSynchronized = ckCutOnlyWhenSync.Checked;
			m_trackingLevel.ProductFileMinLength = Convert.ToSingle(spProductFileMinLength.Value);
			if (!ckProductFileMinLength.Checked)
				m_trackingLevel.ProductFileMinLength *= -1;
			m_trackingLevel.MinEcLength = Convert.ToSingle(spMinEcLength.Value);
			m_trackingLevel.MaxLengthDiff = Convert.ToSingle(spMaxLengthDelta.Value);
			m_trackingLevel.LineStopTime = TimeSpan.FromMinutes(Convert.ToDouble(spStopTime.Value));
			m_trackingLevel.IsLineStopEnabled = ckStopTime.Checked;
			m_trackingLevel.DebugMode = ckDebugMode.Checked;
			m_trackingLevel.MaxNrLogFiles = Convert.ToInt32(spMaxLogFiles.Value);
			m_trackingLevel.ParallelProcessing = ckParallelProcessing.Checked;

			if (m_configuration.UnitOfLength != tbUnitOfLength.Text)
			{
				m_configuration.UnitOfLength = tbUnitOfLength.Text;
				ArchiverClient.FireConfigChanged();
			}
		}

		public void UpdateGuiLock()
		{
			bool locked = m_trackingLevel.Locked;
			label1.Enabled = !locked;
			tbUnitOfLength.Enabled = !locked;
			pnlQdrControls.Enabled = !locked;
		}

		private void ckActive_CheckedChanged(object sender, EventArgs e)
		{
			if (m_trackingLevel.Active != ckActive.Checked)
			{
				if (m_trackingLevel.Locked)
				{
					ckActive.Checked = m_trackingLevel.Active;
					return;
				}
				m_trackingLevel.Active = ckActive.Checked;
				ArchiverClient.FireConfigChanged();
			}
		}

		private void ckLocked_CheckedChanged(object sender, EventArgs e)
		{
			if (m_trackingLevel.Locked != ckLocked.Checked)
			{
				if (ckLocked.Checked)
					Get();
				m_trackingLevel.Locked = ckLocked.Checked;
				UpdateGuiLock();
				ArchiverClient.FireConfigChanged();
			}
		}

		public void ToggleActive()
		{
			if (!ckLocked.Checked)
			{
				ckActive.Checked = !ckActive.Checked;
			}
		}

		#endregion
	}
}
