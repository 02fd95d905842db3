/*
 * Shows a dialog that hosts an axis settings control and closes with OK or Cancel. The constructor
 * builds a base-axis or value-axis control from the type, docks it in the upper panel and calls
 * LoadProperties on it. btnOkay_Click calls SaveProperties before closing with OK, while Cancel
 * closes without saving.
 */
using System;
using System.Windows.Forms;
using qualelia.Client.View;

using FlexibleDiagram.Properties;

namespace FlexibleDiagram.DropCurve
{
	/// <summary>
	/// Form asking for basic axis settings when a new axis is added.
	/// </summary>
	internal class FormNewAxis : Form
	{
		private FlexibleDiagram.ManagerSettings settings;
		private int index;
		private Control ctrlSettings;

		private System.ComponentModel.IContainer components = null;
		private SplitContainer splitContainer1;
		private Button btnCancel;
		private Button btnOkay;

		/// <summary>
		/// Returns the same settings object that was given to the constructor.
		/// </summary>
		public FlexibleDiagram.ManagerSettings MngrSettings { get { return settings; } }

		public enum SettingsType
		{
			BaseAxis,
			ValueAxis,
			Curve
		}

		public FormNewAxis(FlexibleDiagram.ManagerSettings settings, int index, IViewHost host, SettingsType type, bool bPQUView)
		{
			InitializeComponent();
			switch (type)
			{
				case SettingsType.BaseAxis:
					Text = Resources.AddBaseAxis;
					// The explicit cast throws InvalidCastException when host does not implement
					// IViewHost3.
					IViewHost3 iViewHost3 = (IViewHost3)host;
					ctrlSettings = new FlexibleDiagram.Settings.ControlAxisBase(iViewHost3, settings, index, false, bPQUView);
					break;
				case SettingsType.ValueAxis:
					Text = Resources.AddValueAxis;
					ctrlSettings = new FlexibleDiagram.Settings.ControlAxisValue(settings, index, false, host);
					break;
				case SettingsType.Curve:
					break;
				default:
					break;
			}
			ctrlSettings.Dock = DockStyle.Fill;
			splitContainer1.Panel1.Controls.Add(ctrlSettings);
			this.settings = settings;
			this.index = index;

			// call LoadProperties
			qualelia.View.Utility.IViewPropertyControl pc = ctrlSettings as qualelia.View.Utility.IViewPropertyControl;
			// The as-cast yields null for a control without IViewPropertyControl, and loading is
			// then skipped.
			if (pc != null)
				pc.LoadProperties();
		}

		private void btnOkay_Click(object sender, EventArgs e)
		{
			// call SaveProperties
			qualelia.View.Utility.IViewPropertyControl pc = ctrlSettings as qualelia.View.Utility.IViewPropertyControl;
			// Saving must happen before DialogResult is set, because setting it closes the modal
			// form.
			if (pc != null)
				pc.SaveProperties();

			DialogResult = DialogResult.OK;
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormNewAxis));
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOkay = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.splitContainer1, "splitContainer1");
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.btnCancel);
			this.splitContainer1.Panel2.Controls.Add(this.btnOkay);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOkay
			// 
			resources.ApplyResources(this.btnOkay, "btnOkay");
			this.btnOkay.Name = "btnOkay";
			this.btnOkay.UseVisualStyleBackColor = true;
			this.btnOkay.Click += new System.EventHandler(this.btnOkay_Click);
			// 
			// FormNewAxis
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainer1);
			this.Name = "FormNewAxis";
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
