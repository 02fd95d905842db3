/*
 * Edits an NE profile: trigger signals picked through a combo box, a dead time, and whether
 * trigger or source timestamps are used. ProfileToGui loads the profile into the controls and
 * GuiToProfile writes the controls back into the same kind of profile.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using cytaRio.Shared.Gui.Controls.Tree;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;
using qualelia.View.Controls;
using qualelia.View.Utility;

namespace qualelia.Client.Archiver
{
	public class NEProfileCtrl : UserControl, IProfileCtrl
	{
		private SignalControl m_signalCtrl;

		private ExceptionStringMaker m_excStringMaker;

		private IContainer components;

		private Label lbInfo;

		private Label label2;

		private Label label4;

		private Label label3;

		private ComboBox cbDummy;

		private FormattedNumericUpDown spDeadTime;

		private Label label1;

		private RadioButton rbTrigger;

		private RadioButton rbSource;

		public NEProfileCtrl(CIoConfig config)
		{
			InitializeComponent();
			// Wraps the combo box in a multi-select signal picker whose tree comes from the
			// configuration.
			m_signalCtrl = SignalControl.Create(cbDummy, SignalTreeFilter.Tool, multiSelect: true, null, 53);
			m_signalCtrl.DataSource = config;
			m_excStringMaker = ExceptionStringMaker.Create(lbInfo);
			m_excStringMaker.Type = ExceptionStringMaker.ExceptionType.Trigger;
		}

		public void ProfileToGui(Profile profile)
		{
			// The profile must be an NEProfile; any other type gives null here and fails on the
			// next line.
			NEProfile nEProfile = profile as NEProfile;
			m_signalCtrl.SignalIds = nEProfile.NETriggerSignalId;
			// The stored dead time is 10000 times the shown value, e.g. 25000 shows as 2.5.
			spDeadTime.Value = (decimal)((double)nEProfile.NEDeadTime / 10000.0);
			rbSource.Checked = !nEProfile.NEUseTriggerTimestamps;
			rbTrigger.Checked = nEProfile.NEUseTriggerTimestamps;
		}

		public void GuiToProfile(Profile profile)
		{
			NEProfile nEProfile = profile as NEProfile;
			nEProfile.NETriggerSignalId = m_signalCtrl.SignalIds;
			// Scaling back truncates to an integer; the control's maximum of 214748 gives
			// 2147480000, which still fits in an int.
			nEProfile.NEDeadTime = (int)((double)Convert.ToDouble(spDeadTime.Value) * 10000.0);
			nEProfile.NEUseTriggerTimestamps = rbTrigger.Checked;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(NEProfileCtrl));
			rbTrigger = new RadioButton();
			rbSource = new RadioButton();
			label2 = new Label();
			lbInfo = new Label();
			label4 = new Label();
			label3 = new Label();
			cbDummy = new ComboBox();
			spDeadTime = new FormattedNumericUpDown();
			label1 = new Label();
			((ISupportInitialize)spDeadTime).BeginInit();
			SuspendLayout();
			resources.ApplyResources(rbTrigger, "rbTrigger");
			rbTrigger.Name = "rbTrigger";
			rbTrigger.TabStop = true;
			rbTrigger.UseVisualStyleBackColor = true;
			resources.ApplyResources(rbSource, "rbSource");
			rbSource.Name = "rbSource";
			rbSource.TabStop = true;
			rbSource.UseVisualStyleBackColor = true;
			resources.ApplyResources(label2, "label2");
			label2.Name = "label2";
			resources.ApplyResources(lbInfo, "lbInfo");
			lbInfo.Name = "lbInfo";
			resources.ApplyResources(label4, "label4");
			label4.Name = "label4";
			resources.ApplyResources(label3, "label3");
			label3.Name = "label3";
			resources.ApplyResources(cbDummy, "cbDummy");
			cbDummy.FormattingEnabled = true;
			cbDummy.Name = "cbDummy";
			resources.ApplyResources(spDeadTime, "spDeadTime");
			spDeadTime.Maximum = new decimal(new int[4]
			{
				214748,
				0,
				0,
				0
			});
			spDeadTime.Name = "spDeadTime";
			spDeadTime.Notation = FormattedNumericUpDown.NotationType.MiliSecond;
			spDeadTime.Value = new decimal(new int[4]
			{
				1,
				0,
				0,
				0
			});
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			resources.ApplyResources(this, "$this");
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(rbTrigger);
			base.Controls.Add(rbSource);
			base.Controls.Add(label3);
			base.Controls.Add(label2);
			base.Controls.Add(label1);
			base.Controls.Add(lbInfo);
			base.Controls.Add(spDeadTime);
			base.Controls.Add(label4);
			base.Controls.Add(cbDummy);
			base.Name = "NEProfileCtrl";
			((ISupportInitialize)spDeadTime).EndInit();
			ResumeLayout(performLayout: false);
			PerformLayout();
		}
	}
}
