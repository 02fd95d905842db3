/*
 * Shows a machine-vision module. It embeds a server configuration control as an extra tab, passes
 * the module config to it on init and pulls its edits back on data update. The IsInModel flag
 * given at construction decides whether that control lists a program's input or output modules.
 * For the capture-lite type, one memory request is sent and its reply written as text into the
 * first link's entities. Other types use the base qualifier requests, with analog inputs
 * relabelled as LAN requests.
 */
#region using

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using qualelia.Logging;

using qualelia.Utility;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Processing;
using qualelia.Capture.MachineVision;
using ModuleType = qualelia.IoConfiguration.ModuleType;

#endregion

internal class qualeliaMachineVisionModuleControl : qualeliaModuleControl
{
	#region Private Members

	private Crownwood.DotNetMagic.Controls.TabPage _hostConfigPage;
	private qualeliaMVServerConfigControl _serverConfigControl;
	private bool _isInModel;
	private System.ComponentModel.IContainer components;

	#endregion

	#region Consructor

	public qualeliaMachineVisionModuleControl(bool isInModel)
	{
		InitializeComponent();

		// Must be set before the server control is created, because that control's constructor
		// reads IsInModel to build its placeholder module.
		_isInModel = isInModel;

		// build the controls
		_serverConfigControl = new qualeliaMVServerConfigControl(this);

		tabs.SelectedIndex = 0;
		this.AutoScaleMode = AutoScaleMode.None;
	}

	#endregion

	#region Properties

	public bool IsInModel { get { return _isInModel; } }

	/// <summary>
	/// Null when the model is not a machine-vision config.
	/// </summary>
	public qualeliaMachineVisionModuleConfig ModuleConfig { get { return this.Model as qualeliaMachineVisionModuleConfig; } }

	#endregion

	#region Module Handling

	public override void OnInit(object sender, object data)
	{
		base.OnInit(sender, data);

		_serverConfigControl.InitControl(ModuleConfig);
	}

	public override void OnUpdateData()
	{
		base.OnUpdateData();

	    _serverConfigControl.UpdateModule(ModuleConfig);
	}

	/// <summary>
	/// Creates the host tab on the first call and keeps it at index 1, then moves the layout and
	/// error-log tabs to 2 and 3 when present, so repeated calls keep the same order.
	/// </summary>
	protected override void SetEnableCurrentModuleControls(bool enable)
	{
		base.SetEnableCurrentModuleControls(enable);

		if (_hostConfigPage == null)
		{
			_hostConfigPage = new Crownwood.DotNetMagic.Controls.TabPage(Localizer.GetString("MVProcess"), _serverConfigControl,
				(Image)Localizer.GetImage("computer.png"));
			tabs.TabPages.Insert(1, _hostConfigPage);
		}
		else if (tabs.TabPages.IndexOf(_hostConfigPage) != 1)
		{
			if (tabs.TabPages.Contains(_hostConfigPage))
				tabs.TabPages.Remove(_hostConfigPage);
			tabs.TabPages.Insert(1, _hostConfigPage);
		}

		int layoutIndex = tabs.TabPages.IndexOf(_tabPageLayout);
		if (layoutIndex >= 0 && layoutIndex != 2)
		{
			tabs.TabPages.Remove(_tabPageLayout);
			tabs.TabPages.Insert(2, _tabPageLayout);
		}

		int errorIndex = tabs.TabPages.IndexOf(_tabPageErrorLog);
		if (errorIndex >= 0 && errorIndex != 3)
		{
			tabs.TabPages.Remove(_tabPageErrorLog);
			tabs.TabPages.Insert(3, _tabPageErrorLog);
		}
	}

	#endregion

	#region Abstract Methods

	public override void AddQualeliaDiagnosticRequest(IDiagnoseProvider sdk)
	{
		if (this.Model == null || this.Model.IsAllDeleted())
			return;

		try
		{
			int timeout = 200;
			List<DiagnoseRequest> requests = new List<DiagnoseRequest>();

			if(this.Model.ModuleType == ModuleType.ModuleTypeCaptureLite)
			{
				// Capture-lite modules get a single memory request for the module number instead
				// of the qualifier requests.
				requests.Add(new DiagnoseRequest(DiagnoseRequestType.Mem, this.Model.ModuleNr, 0, 0));
			}
			else
			{
				base.FillQualeliaDiagnosticRequestListForQualifier(sdk, requests, ref timeout);

				for(int i = 0; i < requests.Count; i++)
				{
					if(requests[i].RequestType == DiagnoseRequestType.AnalogIn)
					{
						requests[i].RequestType = DiagnoseRequestType.Lan;
					}
				}
			}

			if(requests.Count > 0)
				base._diagRequestId = sdk.SetRequests(requests.ToArray(), timeout);
			else
				sdk.ClearRequests();
		}
		catch(Exception)
		{
		}
	}

	public override void DiagRequestChanged(string traceMark, int diagReqId, object[] values)
	{
		// Replies to any request other than the last one registered are ignored.
		if(diagReqId != _diagRequestId) return;

		if(this.Model.ModuleType == ModuleType.ModuleTypeCaptureLite)
		{
			// A missing, empty or non-string reply writes null text into every entity.
			string freeMem = values != null && values.Length > 0 ? values[0] as string : null;
			foreach(DataValue value in this.Model.Links[0].Entities)
			{
				((DataValueText)value).CurrentTextValue = freeMem;
			}

			if(!this.Disposing)
				thread_UpdateServerConfigControls();
		}
		else
		{
			base.DiagRequestChanged(traceMark, diagReqId, values);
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
		this.Name = "qualeliaMachineVisionModuleControl";
		this.Size = new Size(706, 540);
		this.ResumeLayout(false);
	}
}
