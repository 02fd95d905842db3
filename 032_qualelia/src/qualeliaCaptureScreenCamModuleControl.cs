/*
 * Builds the diagnostic requests for a screen-capture module. Nothing is sent when there is no
 * model or everything in it is deleted. Otherwise the base class fills the qualifier request list,
 * and analog-input requests are relabelled as screen-cam requests. The list is then registered
 * with the provider and the returned id stored, or, when it is empty, all requests are cleared.
 */
#region using

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia;
using qualelia.Processing;

#endregion

internal class qualeliaCaptureScreenCamModuleControl : qualeliaModuleControl
{
	private System.ComponentModel.IContainer components;

	#region Consructor

	public qualeliaCaptureScreenCamModuleControl()
	{
		InitializeComponent();
	}


	#endregion

	#region Abstract Methods

	public override void AddQualeliaDiagnosticRequest(IDiagnoseProvider sdk)
	{
		if (this.Model == null || this.Model.IsAllDeleted())
			return;

		try
		{
			// Starting timeout, passed by reference so the base fill can change it before
			// SetRequests uses it.
			int timeout = 200;
			List<DiagnoseRequest> requests = new List<DiagnoseRequest>();

			base.FillQualeliaDiagnosticRequestListForQualifier(sdk, requests, ref timeout);

			if (requests.Count > 0)
			{
				for (int i = 0; i < requests.Count; i++)
				{
					if (requests[i].RequestType == DiagnoseRequestType.AnalogIn)
					{
						requests[i].RequestType = DiagnoseRequestType.ScreenCam;
					}
				}

				base._diagRequestId = sdk.SetRequests(requests.ToArray(), timeout);
			}
			else
				sdk.ClearRequests();
		}
		catch (Exception)
		{
		}
	}

	#endregion

	#region IDisposable Members

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (components != null)
				components.Dispose();
		}

		base.Dispose(disposing);
	}

	#endregion

	private void InitializeComponent()
	{
		this.SuspendLayout();
		this.AutoScaleDimensions = new SizeF(6F, 13F);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.Name = "qualeliaCaptureScreenCamModuleControl";
		this.Size = new Size(706, 540);
		this.ResumeLayout(false);
	}
}
