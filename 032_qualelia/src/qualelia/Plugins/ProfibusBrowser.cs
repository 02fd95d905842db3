/*
 * A window hosting a ProfibusInspector that fills its panel, passing diagnose requests, parameter
 * requests and size changes through to it. A 250 ms timer, running only while the window is
 * visible, enables the Add button whenever the inspector's current selection forms a valid change;
 * Add applies that change to the model and refreshes the hex view. Close and a user-initiated
 * close both only hide the window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Plugins
{
	internal class ProfibusBrowser : Form
	{
		private ProfibusInspectorModel model;
		ProfibusInspector inspector;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel pnlInspector;
		private System.Windows.Forms.Button btAdd;
		private System.Windows.Forms.Button btClose;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.CheckBox ckShowValid;

		public ProfibusBrowser(ProfibusInspectorModel model)
		{
			InitializeComponent();

			//create the inspector
			this.model = model;
			inspector = new ProfibusInspector(model);
			inspector.Location = new Point(0, 0);
			inspector.Dock = DockStyle.Fill;
			pnlInspector.Controls.Add(inspector);

			timer1.Enabled = true;
		}

		public void handleDiagnoseRequests(IDiagnoseProvider provider, List<DiagnoseRequest> reqs, ref int newSize)
		{
			// Requests are ignored while hidden, leaving newSize unchanged.
			if (this.Visible) inspector.handleDiagnoseRequests(provider, reqs, ref newSize);
		}

		public void setParameterRequests(object[] arr)
		{
			inspector.setParameterRequests(arr);
		}

		private void OnAddClick(object sender, EventArgs e)
		{
			// Reactivates the form afterwards so it stays in front.
			ProfibusModuleChange pmc = inspector.GetCurrentEditParams();
			model.applyChange(pmc);
			inspector.UpdateHex();
			Activate();
		}

		private void OnCloseClick(object sender, EventArgs e)
		{
			this.Hide();
		}

		private void closeForm(object sender, FormClosingEventArgs e)
		{
			// Cancelling a user close keeps the form alive. Closing by the user only hides it.
			if (e.CloseReason != CloseReason.UserClosing)
				return;
			e.Cancel = true;
			this.Hide();
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			// Stops polling while hidden and lets the model recompute its data-change activation
			// from the new visibility.
			timer1.Enabled = Visible;
			if (model != null)
				model.updateDataChangeActivation();
		}

		private void OnTimerEvent(object sender, EventArgs e)
		{
			if (inspector != null)
			{
				ProfibusModuleChange pmc = inspector.GetCurrentEditParams();
				// Keeps Add, also the AcceptButton, disabled unless the selection is valid.
				btAdd.Enabled = pmc.valid;
			}
			else
				btAdd.Enabled = false;
		}

		private void ckShowValid_CheckedChanged(object sender, EventArgs e)
		{
			inspector.showValidAssignments = ckShowValid.Checked;
		}

		public void setInspectorSize(bool force, int width, int height)
		{
			inspector.setInspectorSize(force, width, height);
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfibusBrowser));
			this.pnlInspector = new System.Windows.Forms.Panel();
			this.btAdd = new System.Windows.Forms.Button();
			this.btClose = new System.Windows.Forms.Button();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.ckShowValid = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// pnlInspector
			// 
			resources.ApplyResources(this.pnlInspector, "pnlInspector");
			this.pnlInspector.Name = "pnlInspector";
			// 
			// btAdd
			// 
			resources.ApplyResources(this.btAdd, "btAdd");
			this.btAdd.Name = "btAdd";
			this.btAdd.UseVisualStyleBackColor = true;
			this.btAdd.Click += new System.EventHandler(this.OnAddClick);
			// 
			// btClose
			// 
			resources.ApplyResources(this.btClose, "btClose");
			this.btClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btClose.Name = "btClose";
			this.btClose.UseVisualStyleBackColor = true;
			this.btClose.Click += new System.EventHandler(this.OnCloseClick);
			// 
			// timer1
			// 
			this.timer1.Interval = 250;
			this.timer1.Tick += new System.EventHandler(this.OnTimerEvent);
			// 
			// ckShowValid
			// 
			resources.ApplyResources(this.ckShowValid, "ckShowValid");
			this.ckShowValid.Name = "ckShowValid";
			this.ckShowValid.UseVisualStyleBackColor = true;
			this.ckShowValid.CheckedChanged += new System.EventHandler(this.ckShowValid_CheckedChanged);
			// 
			// ProfibusBrowser
			// 
			this.AcceptButton = this.btAdd;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btClose;
			this.Controls.Add(this.ckShowValid);
			this.Controls.Add(this.btClose);
			this.Controls.Add(this.btAdd);
			this.Controls.Add(this.pnlInspector);
			this.Name = "DpmsProfibusBrowser";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.closeForm);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
