/*
 * Module panel for iocxw modules whose analog channels, at most 8 per link, are added through a
 * non-modal Padu16MSubModWizard and replaced through a modal one. ShowWizard creates the add
 * wizard once and shows it on the next idle. The wizard then calls AddAnalog until the link is
 * full or it is closed, after which CloseWizard releases it. Diagnosis gains one range request per
 * scaling link, and DiagnoseResult applies the answers as channel scaling.
 */
namespace qualelia.Client.IoManager.GenUdp
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;
	using DevExpress.XtraGrid.Views.Base;
	using DevExpress.XtraGrid.Views.Grid;

	internal class Padu16MModuleControl : iomjl
	{
		#region Fields

		private const int MaxAnalogsPerLink = 8;

		/// <summary>
		/// Set while AddAnalog updates the tree nodes, so ShowModule and ClearModule calls made
		/// meanwhile return at once.
		/// </summary>
		private bool suppressUpdate;
		private Padu16MSubModWizard wizard;
		/// <summary>
		/// Position of the first range request in the diagnose request list, or -1 when none was
		/// queued.
		/// </summary>
		protected int scalingRequestIndex;

		#endregion

		#region Constructor

		public Padu16MModuleControl()
		{
			scalingRequestIndex = -1;
			AnalogGrid.GridView.ShowingEditor += new CancelEventHandler(AnalogView_ShowingEditor);
			AnalogGrid.GridView.CustomDrawCell += new RowCellCustomDrawEventHandler(AnalogView_CustomDrawCell);
		}

		#endregion

		#region Public methods

		public override void ClearModule()
		{
			if (suppressUpdate)
				return;
			base.ClearModule();
			CloseWizard();
		}

		public override void ShowModule(object selectedObject, object module)
		{
			if (suppressUpdate)
				return;
			base.ShowModule(selectedObject, module);
			UpdateDeviceNodes();

			if (TabControl.TabPages.Contains(AnalogTab))
				AnalogGrid.GridView.ExpandAllGroups();
			DigitalGrid.GridView.ExpandAllGroups();

			if (selectedObject is iocxx)
			{
				TabControl.SelectedTab = AnalogTab;
				FocusAnalog((iocxx)selectedObject);
			}
		}

		public void RefreshAnalogs()
		{
			RefreshView();
			AnalogGrid.RefreshData();
			AnalogGrid.GridView.ExpandAllGroups();
			RequestDiagnostics();
		}

		public void ShowWizard(int linkNr)
		{
			// Free slots on the link: with 3 channels present, up to 5 may be added.
			int available = MaxAnalogsPerLink - m_moduleInterface.Links[linkNr].Analog.Length;
			if (wizard == null)
			{
				wizard = new Padu16MSubModWizard(this, false);
				wizard.SetAvailableSpSize(linkNr, available);
				iomjp.Instance.AddOwnedForm(wizard);
				// the wizard is shown as soon as the application is idle
				Application.Idle += new EventHandler(Application_Idle);
			}
			else
			{
				wizard.SetAvailableSpSize(linkNr, available);
				wizard.Activate();
			}
		}

		public void CloseWizard()
		{
			if (wizard == null)
				return;

			Padu16MSubModWizard closingWizard = wizard;
			// The field is cleared before Close, so the wizard's OnClosing calling back into
			// CloseWizard returns at once.
			wizard = null;
			iomjp.Instance.RemoveOwnedForm(closingWizard);
			closingWizard.Close();
			closingWizard.Dispose();
			iomjp.Instance.Activate();
		}

		public int AddAnalog(int linkNr, iocxv analog, int count)
		{
			iocxw module = (iocxw)m_moduleInterface;
			module.AddAnalogs(linkNr, analog, count);

			suppressUpdate = true;
			iomjp.Instance.UpdateModuleNode(module);
			iomjp.Instance.UpdateLinkNode(module, ((iocalv)module).Links[linkNr]);
			suppressUpdate = false;

			RefreshAnalogs();
			AnalogTab.Selected = true;

			iocbap[] analogs = ((iocalv)module).Links[linkNr].Analog;
			ShowModule(analogs[analogs.Length - 1], module);
			// Returns the slots still free: 5 present plus 2 added leaves 1.
			return MaxAnalogsPerLink - ((iocalv)module).Links[linkNr].Analog.Length;
		}

		public bool EditAnalog(iocxx analog)
		{
			bool changed = false;
			Padu16MSubModWizard editWizard = new Padu16MSubModWizard(this, true);
			if (editWizard.ShowDialog(iomjp.Instance) == DialogResult.OK)
			{
				(m_moduleInterface as iocxw).ReplaceAnalog(analog, editWizard.SelectedAnalog);
				changed = true;
				RefreshAnalogs();
			}
			editWizard.Dispose();
			return changed;
		}

		public override void DiagnoseResult(string diagnoseIdentifier, int requestId, object[] responses)
		{
			base.DiagnoseResult(diagnoseIdentifier, requestId, responses);
			// Range replies are handled only for this control's own request, and only when at
			// least one range request was queued.
			if (requestId != diagnoseRequestId || scalingRequestIndex < 0)
				return;

			// Replies from scalingRequestIndex on match the scaling links in link order, as
			// AddDiagnoseRequests queued them. With one base request and scaling links 0 and 2,
			// responses[1] goes to link 0 and responses[2] to link 2.
			int responseIndex = scalingRequestIndex;
			for (int i = 0; i < m_moduleInterface.Links.Length; i++)
			{
				iocxq link = m_moduleInterface.Links[i] as iocxq;
				if (!IsScalingLink(link) || responses.Length <= responseIndex)
					continue;

				// Old ranges are copied before SetScaling; one changed channel is enough to
				// relayout the grid.
				float[] oldMin = (float[])link.MinValues.Clone();
				float[] oldMax = (float[])link.MaxValues.Clone();
				link.SetScaling(responses[responseIndex++] as float[][]);

				for (int j = 0; j < oldMin.Length; j++)
				{
					if (oldMin[j] != link.MinValues[j] || oldMax[j] != link.MaxValues[j])
					{
						AnalogGrid.GridView.LayoutChanged();
						break;
					}
				}
			}
		}

		#endregion

		#region Protected methods

		protected override void modControl_ModControlChangedEvent(object sender, PropertyValueChangedEventArgs e)
		{
			base.modControl_ModControlChangedEvent(sender, e);

			switch (e.ChangedItem.PropertyDescriptor.Name)
			{
				case "FobMTimebase":
				case "DeviceAddress":
					UpdateDeviceNodes();
					break;
				default:
					break;
			}
		}

		protected override void AddDiagnoseRequests(IDiagnoseProvider diagnoseProvider, List<DiagnoseRequest> requests, ref int requestId)
		{
			base.AddDiagnoseRequests(diagnoseProvider, requests, ref requestId);

			scalingRequestIndex = requests.Count;
			for (int i = 0; i < m_moduleInterface.Links.Length; i++)
			{
				iocxq link = m_moduleInterface.Links[i] as iocxq;
				if (IsScalingLink(link))
				{
					DiagnoseRequest request = new DiagnoseRequest();
					request.RequestType = DiagnoseRequestType.Padu16MRanges;
					request.Id = ((iocals)link).Device.DeviceId;
					requests.Add(request);
				}
			}

			// No scaling link means no range request, marked by -1.
			if (requests.Count == scalingRequestIndex)
				scalingRequestIndex = -1;
		}

		#endregion

		#region Private methods

		private static bool IsScalingLink(iocxq link)
		{
			// A link counts when it exists, is Active and takes its configuration from the device.
			return link != null && ((iocals)link).Active && ((iocals)link).ConfigLocation == ConfigFileLocation.Device;
		}

		private void UpdateDeviceNodes()
		{
			for (int i = 0; i < m_moduleInterface.Links.Length; i++)
			{
				iocxh device = m_moduleInterface.Links[i].Device as iocxh;
				if (device != null)
					iomjp.Instance.UpdateDeviceNode(device);
			}
		}

		private void FocusAnalog(iocxx analog)
		{
			GridView view = AnalogGrid.GridView;
			view.BeginUpdate();
			view.MoveFirst();
			// Moves the focus row by row and expands each group it passes, so its children join
			// the row count. It stops with the focus on the row that is the same object as analog.
			for (int i = 0; i < view.RowCount; i++)
			{
				int rowHandle = view.FocusedRowHandle;
				if (view.IsGroupRow(rowHandle))
					view.SetRowExpanded(rowHandle, true);
				else if (ReferenceEquals(view.GetRow(rowHandle), analog))
					break;
				view.MoveNext();
			}
			view.EndUpdate();
		}

		private void Application_Idle(object sender, EventArgs e)
		{
			// Unsubscribed first so the wizard is shown only once.
			Application.Idle -= new EventHandler(Application_Idle);
			if (wizard != null)
				wizard.Show();
		}

		private void AnalogView_ShowingEditor(object sender, CancelEventArgs e)
		{
			GridView view = AnalogGrid.GridView;
			// A channel with both Min and Max at 0 has no scaling, and its cells cannot be edited.
			iocxx analog = view.GetRow(view.FocusedRowHandle) as iocxx;
			// channels without scaling can't be edited
			e.Cancel = analog != null && analog.Max == 0d && analog.Min == 0d;
		}

		private void AnalogView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
		{
			iocxx analog = AnalogGrid.GridView.GetRow(e.RowHandle) as iocxx;
			// Such channels keep their name, but every other column is drawn empty.
			if (analog != null && e.Column.FieldName != "Name" && analog.Max == 0d && analog.Min == 0d)
				e.DisplayText = "";
		}

		#endregion
	}
}
