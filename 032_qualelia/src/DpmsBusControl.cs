/*
 * A Windows Forms user control that shows one or two DPMS bus panels for a configured module and
 * feeds them diagnostic data. AssignObject reads the module and link index from a config node.
 * ArrangeBusPanels then shows either the primary panel alone, or both panels in tabs or stacked.
 * SetupDiagnoseRequests registers requests with the provider and keeps the returned id.
 * ProcessDiagnoseResult accepts only results with that id and hands them to the panels in the
 * order the requests were added. A 500 ms timer repaints the panels while the control is attached
 * and visible.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Client.IoManager.Dpms;
using qualelia.Logging;
using MagicTabControl = Crownwood.DotNetMagic.Controls.TabControl;
using MagicTabPage = Crownwood.DotNetMagic.Controls.TabPage;

#endregion

internal partial class DpmsBusControl : UserControl, IAssignInterfaceTabControl, IGetConfigNotifications
{
	#region "Fields"

	protected DpmsBusPanel primaryBus;
	protected DpmsBusPanel redundantBus;
	protected Timer refreshTimer;
	protected int linkIndex;
	protected DpmsModule module;
	private MagicTabControl tabControl;
	protected byte[] diagnosticData;
	private IContainer components;
	/// <summary>
	/// Holds the id returned by the provider; -1 until requests are set. Results carrying any other
	/// id are ignored.
	/// </summary>
	protected int requestId = -1;

	#endregion

	#region "Constructor"

	/// <summary>
	/// The primary panel (index 0) always exists. The timer is only configured here and starts once
	/// OnParentChanged sees a parent.
	/// </summary>
	public DpmsBusControl()
	{
		InitializeComponent();
		primaryBus = new DpmsBusPanel(0);
		primaryBus.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		primaryBus.Location = new Point(0, 0);
		Controls.Add(primaryBus);
		refreshTimer = new Timer();
		refreshTimer.Tick += RefreshTimer_Tick;
		refreshTimer.Interval = 500;
	}

	#endregion

	#region "Properties"

	/// <summary>
	/// A redundant panel that exists but has been detached, after switching back to non-redundant,
	/// counts as absent.
	/// </summary>
	protected bool HasRedundantBus
	{
		get { return redundantBus != null && redundantBus.Parent != null; }
	}

	#endregion

	#region "Methods"

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			// A detached panel is not in the Controls tree, so base.Dispose would not reach it.
			// Attached panels are disposed through their parent.
			if (redundantBus != null && redundantBus.Parent == null)
			{
				redundantBus.Dispose();
				redundantBus = null;
			}
			refreshTimer.Dispose();
			if (components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose(disposing);
	}

	private void RefreshTimer_Tick(object sender, EventArgs e)
	{
		// The timer is paused during the refresh and restarted only if the control is still
		// visible. Once hidden, the timer stays off until OnVisibleChanged restarts it.
		refreshTimer.Enabled = false;
		primaryBus.RefreshDisplay();
		if (redundantBus != null)
		{
			redundantBus.RefreshDisplay();
		}
		refreshTimer.Enabled = Visible;
	}

	protected override void OnParentChanged(EventArgs e)
	{
		base.OnParentChanged(e);
		refreshTimer.Enabled = Parent != null;
	}

	protected override void OnVisibleChanged(EventArgs e)
	{
		base.OnVisibleChanged(e);
		// The timer resumes when the control is shown again while attached to a parent.
		if (Visible && Parent != null)
		{
			refreshTimer.Enabled = true;
		}
	}

	public void AssignObject(object node, object index)
	{
		// node must be an IoConfigNode whose Entry is a DpmsModule, and index a boxed int;
		// otherwise the cast or the module access throws.
		module = (node as IoConfigNode).Entry as DpmsModule;
		linkIndex = (int)index;
		// Always asks for tabs, so a redundant module gets the tabbed layout and a single bus gets
		// ShowDetails set to true.
		ArrangeBusPanels(module.RedundancyMode, true);
		if (primaryBus != null)
		{
			primaryBus.Module = module;
			primaryBus.UpdateConfiguration();
		}
		if (redundantBus != null)
		{
			redundantBus.Module = module;
			redundantBus.UpdateConfiguration();
		}
	}

	public void ReleaseObject()
	{
	}

	private void ArrangeBusPanels(bool redundant, bool useTabs)
	{
		if (redundant)
		{
			if (redundantBus == null)
			{
				redundantBus = new DpmsBusPanel(1);
				redundantBus.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			}
			primaryBus.LinkIndex = 0;
			if (useTabs)
			{
				if (tabControl == null)
				{
					// A control has only one parent, so both panels are detached before being
					// placed on tab pages. The tab control is built only once.
					primaryBus.Parent?.Controls.Remove(primaryBus);
					redundantBus.Parent?.Controls.Remove(redundantBus);
					tabControl = new MagicTabControl();
					tabControl.SelectedIndex = 0;
					tabControl.Appearance = VisualAppearance.MultiForm;
					tabControl.ShowArrows = false;
					tabControl.ShowClose = false;
					tabControl.ShowDropSelect = false;
					tabControl.Style = VisualStyle.Plain;
					tabControl.TabPages.AddRange(new MagicTabPage[]
					{
						new MagicTabPage(TextResources.GetText("DpmsBus", 0), primaryBus),
						new MagicTabPage(TextResources.GetText("DpmsBus", 1), redundantBus)
					});
					Controls.Add(tabControl);
					tabControl.Dock = DockStyle.Fill;
				}
			}
			else
			{
				RemoveTabControl();
				if (primaryBus.Parent == null)
				{
					Controls.Add(primaryBus);
				}
				primaryBus.Top = 0;
				primaryBus.Height = primaryBus.MinimumSize.Height;
				primaryBus.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				if (redundantBus.Parent == null)
				{
					Controls.Add(redundantBus);
				}
				// Stacks the redundant panel under the primary with a 2 px gap and lets it fill
				// the rest. For example, Height 400 and a minimum height of 150 give Top 152 and
				// height 246.
				redundantBus.Top = primaryBus.Bottom + 2;
				redundantBus.Height = Math.Max(0, Height - redundantBus.Top - 2);
				primaryBus.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			}
		}
		else
		{
			if (HasRedundantBus)
			{
				// The redundant panel is detached but kept, so a later redundant layout reuses it.
				redundantBus.Parent.Controls.Remove(redundantBus);
				RemoveTabControl();
			}
			if (primaryBus.Parent == null)
			{
				Controls.Add(primaryBus);
			}
			primaryBus.Top = 0;
			// Only the single-bus layout takes the assigned link index; the redundant layout fixes
			// the two panels at 0 and 1.
			primaryBus.LinkIndex = linkIndex;
			primaryBus.ShowDetails = useTabs;
			primaryBus.Height = Height;
			primaryBus.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			primaryBus.Visible = true;
		}
	}

	private void RemoveTabControl()
	{
		// Called only where a tab control exists, and one is only created together with the
		// redundant panel, so redundantBus is non-null here.
		if (tabControl == null)
		{
			return;
		}
		// The pages are cleared and the panels detached before disposing the tab control, so the
		// panels survive it. Docking is reset so callers can position them by Top and Height.
		tabControl.TabPages.Clear();
		primaryBus.Parent?.Controls.Remove(primaryBus);
		redundantBus.Parent?.Controls.Remove(redundantBus);
		primaryBus.Dock = DockStyle.None;
		primaryBus.Visible = true;
		redundantBus.Dock = DockStyle.None;
		redundantBus.Visible = true;
		tabControl.Parent?.Controls.Remove(tabControl);
		tabControl.Dispose();
		tabControl = null;
	}

	public void SetupDiagnoseRequests(IDiagnoseProvider provider)
	{
		// With no module, or a disabled one, nothing is requested and requestId keeps its previous
		// value.
		if (module == null || module.IsDisabled())
		{
			return;
		}
		try
		{
			int interval = 250;
			List<DiagnoseRequest> requests = new List<DiagnoseRequest>();
			AddDiagnoseRequests(provider, requests, ref interval);
			requestId = provider.SetRequests(requests.ToArray(), interval);
		}
		catch (Exception ex)
		{
			// A failure is only logged, and requestId keeps its previous value.
			qualeliaLogger.DebugFormat(ex.Message, Array.Empty<object>());
		}
	}

	protected void AddDiagnoseRequests(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int interval)
	{
		// The provider is cast to IDiagnoseProvider3; the cast yields null if the provider does
		// not implement it.
		int deviceId = qualelia.ServerConfig.DpmsDeviceControl.GetDeviceDiagIndex(module.IpAddress, DpDiagDeviceType.DP, provider as IDiagnoseProvider3);
		DiagnoseRequest request = new DiagnoseRequest();
		// The status request is always added first, so result index 0 is always the device status.
		request.RequestType = DiagnoseRequestType.DpmsDeviceStatus;
		request.Id = deviceId;
		request.Offset = 0;
		request.Size = 0;
		requests.Add(request);
		if (primaryBus.IsDiagnosticsEnabled)
		{
			request = new DiagnoseRequest();
			request.RequestType = DiagnoseRequestType.DpmsBusDiagnostics;
			request.Id = deviceId;
			// Offset carries the panel's link index, which selects the bus.
			request.Offset = primaryBus.LinkIndex;
			request.Size = 0;
			requests.Add(request);
		}
		if (HasRedundantBus && redundantBus.IsDiagnosticsEnabled)
		{
			request = new DiagnoseRequest();
			request.RequestType = DiagnoseRequestType.DpmsBusDiagnostics;
			request.Id = deviceId;
			request.Offset = redundantBus.LinkIndex;
			request.Size = 0;
			requests.Add(request);
		}
		interval = 250;
	}

	public void ProcessDiagnoseResult(string source, int id, object[] results)
	{
		if (requestId != id)
		{
			return;
		}
		if (results == null || results.Length < 1)
		{
			primaryBus.SetStatusData(null);
			primaryBus.SetBusData(null);
			if (HasRedundantBus)
			{
				redundantBus.SetStatusData(null);
				redundantBus.SetBusData(null);
			}
		}
		else
		{
			primaryBus.SetStatusData(results[0] as byte[]);
			// Result layout: with both panels enabled it is [status, primary, redundant], so
			// redundantIndex is 2. With the primary disabled it is [status, redundant], so
			// redundantIndex is 1. Both panels get the same status block at index 0.
			int redundantIndex = primaryBus.IsDiagnosticsEnabled ? 2 : 1;
			if (primaryBus.IsDiagnosticsEnabled && results.Length > 1)
			{
				primaryBus.SetBusData(results[1] as byte[]);
			}
			else
			{
				primaryBus.SetBusData(null);
			}
			if (HasRedundantBus)
			{
				redundantBus.SetStatusData(results[0] as byte[]);
				if (redundantBus.IsDiagnosticsEnabled && results.Length > redundantIndex)
				{
					redundantBus.SetBusData(results[redundantIndex] as byte[]);
				}
				else
				{
					redundantBus.SetBusData(null);
				}
			}
		}
	}

	private void InitializeComponent()
	{
		ComponentResourceManager resources = new ComponentResourceManager(typeof(DpmsBusControl));
		SuspendLayout();
		resources.ApplyResources(this, "$this");
		AutoScaleMode = AutoScaleMode.Font;
		Name = "DpmsBusControl";
		ResumeLayout(false);
	}

	#endregion
}
