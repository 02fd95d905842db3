/*
 * Hosts one content control at a time under a header strip and passes diagnose information to it.
 * SetPanel commits the edits of the previous control and clears diagnose requests. It then hands
 * the new control its data, adds it and removes the old one, so the first child of pnlContainer is
 * the active control. OnNewDiagnoseInfo keeps only the latest text, type and arguments under
 * m_diagnoseLock. A UI timer takes that snapshot and gives it to the active control. The timer
 * runs only while the panel is visible.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using qualelia.ib50;
using qualelia.Plugins;

using qualelia.Utility;
using qualelia.Logging;
using qualelia.Controls;
using Interop.C21RTP;

namespace qualelia.Manager
{
	/// <summary>
	/// Summary description for PanelHW.
	/// </summary>
	internal partial class PanelHW : System.Windows.Forms.UserControl, IContentProvider, IDiagnoseEventHandler, IPanelSelector
	{
		private System.Windows.Forms.Panel panel2;
		private HeaderStrip headerStrip;
		private System.Windows.Forms.Splitter splitter2;
		private System.Windows.Forms.Panel pnlContainer;
		private System.Windows.Forms.Timer diagnoseTimer;

		private IIoManager m_IOManager;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Latest pending diagnose data, written by OnNewDiagnoseInfo and read by OnDiagnoseTimer
		/// under m_diagnoseLock. A newer call replaces older data that hasn't been delivered yet.
		/// </summary>
		private string m_diagnoseText;
		private int m_diagnoseType;
		private object[] m_diagnoseParams;
		private bool m_newDiagnoseInfo;
		private object m_diagnoseLock;

		public PanelHW()
		{
			m_diagnoseLock = new object();
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing)
		{
			if( disposing )
			{
				diagnoseTimer.Enabled = false;
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.panel2 = new System.Windows.Forms.Panel();
			this.headerStrip = new qualelia.Controls.HeaderStrip();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.pnlContainer = new System.Windows.Forms.Panel();
			this.diagnoseTimer = new System.Windows.Forms.Timer(this.components);
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.Color.RoyalBlue;
			this.panel2.Controls.Add(this.headerStrip);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(706, 35);
			this.panel2.TabIndex = 10;
			// 
			// headerStrip
			// 
			this.headerStrip.Border3DStyle = System.Windows.Forms.Border3DStyle.Adjust;
			this.headerStrip.Dock = System.Windows.Forms.DockStyle.Fill;
			this.headerStrip.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.headerStrip.ForeColor = System.Drawing.Color.White;
			this.headerStrip.HotTrackingColor = System.Drawing.Color.RoyalBlue;
			this.headerStrip.PressedForeColor = System.Drawing.Color.LightCyan;
			this.headerStrip.Location = new System.Drawing.Point(0, 0);
			this.headerStrip.ExtraTextInfo = HeaderExtraTextDisplayInfo.None;
			this.headerStrip.Name = "lblHeader";
			this.headerStrip.Size = new System.Drawing.Size(706, 35);
			this.headerStrip.TabIndex = 0;
			// 
			// splitter2
			// 
			this.splitter2.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.splitter2.Location = new System.Drawing.Point(0, 35);
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new System.Drawing.Size(706, 3);
			this.splitter2.TabIndex = 11;
			this.splitter2.TabStop = false;
			this.splitter2.Visible = false;
			// 
			// pnlContainer
			// 
			this.pnlContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlContainer.Location = new System.Drawing.Point(0, 38);
			this.pnlContainer.Name = "pnlContainer";
			this.pnlContainer.Size = new System.Drawing.Size(706, 540);
			this.pnlContainer.TabIndex = 0;
			// 
			// diagnoseTimer
			// 
			this.diagnoseTimer.Tick += new System.EventHandler(this.OnDiagnoseTimer);
			// 
			// PanelHW
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pnlContainer);
			this.Controls.Add(this.splitter2);
			this.Controls.Add(this.panel2);
			this.Name = "PanelHW";
			this.Size = new System.Drawing.Size(706, 578);
			this.VisibleChanged += new System.EventHandler(this.OnPanelVisibleChanged);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public IIoManager IOManager
		{
			get { return m_IOManager;  }
			set 
			{
				// Setting the same manager again returns here, so the panel is not advised a
				// second time.
				if (value == m_IOManager)
					return;

				// The panel unadvises from the old manager's provider before advising the new one,
				// so only the current manager sends it diagnose info.
				if (m_IOManager != null)
				{
					IDiagnoseProvider dp = m_IOManager.CreateDiagnoseProvider();
					if (dp != null)
						dp.Unadvise(this);
				}

				m_IOManager = value;

				if (m_IOManager != null)
				{
					IDiagnoseProvider dp = m_IOManager.CreateDiagnoseProvider();
					if (dp != null)
						dp.Advise(this);
				}
			}
		}

		//IContentProvider
		public string HeaderText
		{
			get { return headerStrip.Text; }
			set { headerStrip.Text = value; }
		}

		public string SubHeaderText
		{
			get { return headerStrip.NormalText; }
			set { headerStrip.NormalText = value; }
		}

		//let a diagnose control drop its pending requests
		private void ClearDiagnoseRequests(Control c, IDiagnoseProvider dp)
		{
			IDiagnoseControl dig = c as IDiagnoseControl;
			if (dig != null && dp != null)
			{
				dig.ClearDiagnose(dp);
			}
		}

		//show the new panel in the content area
		public void SetPanel(IPanel newPanel)
		{
			// Pending diagnose requests are cleared before the panel changes.
			IDiagnoseProvider dp = IOManager == null ? null : IOManager.CreateDiagnoseProvider();
			if (dp != null)
				dp.ClearRequests();
			//stop ongoing updates
			Control oldControl = null;
			if (pnlContainer.Controls.Count > 0)
			{
				// Edits in the outgoing control are committed before it is replaced. An iomid
				// control has iomay called instead.
				oldControl = pnlContainer.Controls[0];

				IContentProvider cp = oldControl as IContentProvider;
				if (cp != null)
				{
					cp.ApplyChangesToObject();
				}
				else
					(oldControl as iomid)?.iomay();
			}
			Control newControl = newPanel.GetControl();

			// A blank Control is used when the panel supplies none, so the container never holds
			// null.
			if (newControl == null)//fallback for now
				newControl = new Control();

			newControl.Dock = DockStyle.Fill;
			IContentProvider content = newControl as IContentProvider;
			if (content != null)
				content.SetObject(newPanel.HeaderPanelData, newPanel.SelectionEvent);		//set already here since below triggers requests
			else
				(newControl as iomid)?.iomax(newPanel.HeaderPanelData, newPanel.SelectionEvent);
			// Requests the new control may have started while it took its object are dropped again
			// here.
			ClearDiagnoseRequests(newControl, dp);

			//we can now safely set the new control
			if (newControl != oldControl)
			{
				newControl.Visible = true;
				pnlContainer.Controls.Add(newControl);
				if (oldControl != null)
				{
					oldControl.Visible = false;
					pnlContainer.Controls.Remove(oldControl);
				}
			}
			//set title above content of panel
			SetHeader(newPanel);
		}

		//set header of panel
		public void SetHeader(IPanel newPanel)
		{
			// A null panel clears any extra header text.
			HeaderExtraTextDisplayInfo extra = HeaderExtraTextDisplayInfo.None;
			if (newPanel != null)
				extra = newPanel.HeaderExtraTextInfo();
			headerStrip.ExtraTextInfo = extra;
		}

		public Control ActivePanelControl()
		{
			if (pnlContainer.Controls.Count > 0)
				return pnlContainer.Controls[0];
			return null;
		}

		//extract meaning of standard diagnose info
		public void OnNewDiagnoseInfo(string text, int type, object[] args)
		{
			// This may be called off the UI thread, so it only stores the data and raises the
			// flag. Delivery happens in OnDiagnoseTimer.
			lock (m_diagnoseLock)
			{
				m_diagnoseText = text;
				m_diagnoseType = type;
				m_diagnoseParams = args;
				m_newDiagnoseInfo = true;
			}
		}

		//handle any new diagnose info since we cannot do this from another thread
		private void OnDiagnoseTimer(object sender, EventArgs e)
		{
			// The timer is stopped while it handles the data. Errors are logged rather than
			// thrown, so the timer is turned back on afterwards only if the panel is visible.
			diagnoseTimer.Enabled = false;
			if (m_newDiagnoseInfo)
			{
				try
				{
					string text;
					int type;
					object[] args;
					lock (m_diagnoseLock)
					{
						text = m_diagnoseText;
						type = m_diagnoseType;
						args = m_diagnoseParams;
						m_newDiagnoseInfo = false;
					}
					if (pnlContainer.Controls.Count > 0)
					{
						// The snapshot goes to the active control when it is an IDiagnoseControl,
						// otherwise through iomac when it is an iomih. Other controls drop it.
						IDiagnoseControl dig = pnlContainer.Controls[0] as IDiagnoseControl;
						if (dig != null)
							dig.UpdateDiagnoseInfo(text, type, args);
						else
							(pnlContainer.Controls[0] as iomih)?.iomac(text, type, args);
					}
				}
				catch (Exception ex)
				{
					qualeliaLogger.Log(Level.Exception, "Error in diagnose : " + ex.Message + "\r\n" + ex.StackTrace);
				}
			}
			diagnoseTimer.Enabled = Visible;
		}

		private void OnPanelVisibleChanged(object sender, EventArgs e)
		{
			diagnoseTimer.Enabled = Visible;
		}

		//IContentProvider
		public void ApplyChangesToObject()
		{
			// With no manager set, the hosted control is not committed either.
			if (IOManager == null)
				return;

			IDiagnoseProvider dp = IOManager.CreateDiagnoseProvider();
			if (dp != null)
				dp.ClearRequests();		//stop ongoing updates

			if (pnlContainer.Controls.Count > 0)
			{
				IContentProvider cp = pnlContainer.Controls[0] as IContentProvider;
				if (cp != null)
				{
					cp.ApplyChangesToObject();
				}
				else
					(pnlContainer.Controls[0] as iomid)?.iomay();
			}
		}

		/// <summary>
		/// Nothing happens here; the hosted controls get their objects through SetPanel.
		/// </summary>
		public void SetObject(object obj, object selectionEvent)
		{
		}
	}
}
