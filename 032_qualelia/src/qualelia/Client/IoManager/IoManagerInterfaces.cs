/*
 * Declares the contracts between the I/O manager window and its views, pages and host application.
 * Many views come in request/result pairs: one member fills a List<DiagnoseRequest> or an
 * ArrayList, and another takes the answers as an object[]. A caller can therefore first collect
 * requests from each view and then hand the results back to the same views. IIoManagerHost gives
 * the views the main form, the server manager and address, the diagnose provider and the
 * read-only, online and expert flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.Certificates;
using qualelia.IoConfiguration;
using cytaRio.Shared;
using qualelia.Client.IoManager.MultiStation;

namespace qualelia.Client.IoManager
{
	internal interface IStatusView
	{
		void SetStatusSource(StatusSource source);
		void AddStatusEntry(string text, int index, StatusKind kind, string detail, string toolTip);
		void UpdateStatusValues(object[] values);
	}

	internal interface IConnectionItem
	{
		void Connect();
		string Name { get; }
		bool IsConnected { get; }
		/// <summary>
		/// Lets a caller find the item for a ConnectionInfo without comparing names; each
		/// implementation decides what counts as the same connection.
		/// </summary>
		bool Matches(ConnectionInfo info);
		ConnectionDetails Details { get; }
	}

	internal interface ISubView
	{
		string Title { get; }
		void Bind(ViewData data);
		void Reset();
		void SetReadOnly(bool readOnly);
	}

	internal interface ITimeSyncView
	{
		TimeSyncMode Mode { get; }
		void LoadIoConfig(CIoConfig config);
		void ApplyTimeSync(TimeSyncSource source);
		void StoreTimeSync(TimeSyncSource source);
		/// <summary>
		/// Appends to the caller's list instead of returning a new one, so several views can add
		/// their requests to one shared list.
		/// </summary>
		void CollectTimeSyncRequests(List<DiagnoseRequest> requests);
		void UpdateTimeSyncResults(object[] results);
	}

	internal interface IParameterSetView
	{
		void LoadProfile(ParameterSetProfile profile);
		void ClearProfile();
	}

	internal interface IOpcUaTagView
	{
		void SetItems(List<OpcUATag> tags);
		void SetDialogCallback(IQualeliaDialogCallback callback);
		void CloseView();
		COpcUAClientConnectionArgs GetConnectionArgs();
	}

	internal interface IDiagnosisView
	{
		void SetDiagnosisSource(DiagnosisSource source);
		/// <summary>
		/// index is passed by value here, unlike the ref index of IDiagnosePage, so the view cannot
		/// report back how many requests it added.
		/// </summary>
		void CollectDiagnosisRequests(List<DiagnoseRequest> requests, int index);
		void UpdateDiagnosisResults(object[] results);
	}

	public interface IStringListView
	{
		void SetLines(string[] lines);
		void ClearLines();
		event EventHandler LinesChanged;
	}

	internal interface IStringListReceiver
	{
		void ReceiveLines(string[] lines);
	}

	public interface ITextSource
	{
		string DisplayText { get; }
		event EventHandler DisplayTextChanged;
		/// <summary>
		/// Changes and commits are separate events, so a listener can follow edits as they happen
		/// and act only once the text is committed.
		/// </summary>
		event EventHandler DisplayTextCommitted;
		string ToolTipText { get; }
	}

	public interface IIoManagerHost
	{
		IDiagnoseProvider3 GetDiagnoseProvider();
		Form MainForm { get; }
		bool IsConnected { get; }
		IPdaServerManager2 ServerManager { get; }
		string ServerAddress { get; }
		void RefreshTree();
		ContextMenuStrip TreeContextMenu { get; }
		ICertifiable GetCertifiable();
		void ApplyConfiguration();
		void ShowHelp(string topic);
		bool IsReadOnly { get; }
		bool IsOnline { get; }
		bool IsExpertMode { get; }
	}

	/// <summary>
	/// ClearValue has the same signature as in IValuePairView, so one class can implement both
	/// interfaces and serve both with a single method.
	/// </summary>
	public interface IValueView
	{
		void ShowValue(object value);
		void ClearValue();
	}

	internal interface IDetailPage
	{
		Control PageControl { get; }
		void ShowDevice(DeviceNodeInfo device);
		void HideDevice();
	}

	public interface IValuePairView
	{
		void ClearValue();
		void ShowValue(object value, object extra);
	}

	public interface IControlProvider
	{
		Control GetControl();
	}

	public interface IDiagnoseClient
	{
		void SetDiagnoseProvider(IDiagnoseProvider provider);
		void OnDiagnoseResult(string key, int index, object[] values);
	}

	public interface IRefreshable
	{
		void RefreshContent();
	}

	internal interface IS7OperandView
	{
		S7OperandEditor GetEditor();
		void SetOperand(S7Operand operand);
		S7OperandSelection GetSelection();
		void SetSymbols(List<S7Symbol> symbols);
		string Address { get; }
		void CloseView();
		bool IsValid { get; }
		bool IsModified { get; }
	}

	internal interface IRequestView
	{
		/// <summary>
		/// The requests are an untyped ArrayList, so implementations must cast each element to the
		/// request type they expect.
		/// </summary>
		void FillRequestList(RequestContext context, ArrayList requests);
		void UpdateRequestResults(object[] results);
	}

	internal interface IListRequestView
	{
		void FillList(ArrayList requests);
		void UpdateList(object[] results);
	}

	internal interface IModuleTypeSelector
	{
		ModuleType GetModuleType();
		/// <summary>
		/// Returns bool instead of throwing, so a caller can try an offset and fall back when no
		/// module fits.
		/// </summary>
		bool TrySelect(string offset, ModuleSelection selection);
	}

	internal interface ITableRequestView
	{
		void FillTable(ArrayList requests);
		void UpdateTable(object[] results);
	}

	internal interface IDiagnoseRequestView
	{
		void CollectRequests(List<DiagnoseRequest> requests);
		void ApplyResults(object[] results);
	}

	internal interface ICodesysView
	{
		void LoadCodesysConfig(CCodesysConfig config);
		void ClearCodesysConfig();
		void SetEditable(bool editable);
		void SetProjects(string[] projects);
		void RefreshCodesysConfig();
		event EventHandler CodesysConfigChanged;
	}

	internal interface IDiagnosePage
	{
		Control Content { get; }
		DeviceNodeInfo Device { get; set; }
		/// <summary>
		/// index is passed by ref, so each page can move the caller's running position on as it
		/// appends requests, and the next page continues from there.
		/// </summary>
		void AddRequests(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int index);
		void ShowResults(object[] results);
	}

	internal interface IDiagnoseCommandPage
	{
		Control CommandControl { get; }
		void ClearPage();
		void SetDevice(DeviceNodeInfo device);
		void SetOnline(bool online);
		/// <summary>
		/// callback defaults to null, so callers may run a command without one, and implementations
		/// have to accept null.
		/// </summary>
		void ExecuteCommand(DiagCommandType command, IQualeliaCallback callback = null);
		void AddCommandRequests(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int index);
		void ShowCommandResults(object[] results);
	}

	internal interface IDeviceListView
	{
		void SetItems(List<DeviceListEntry> items);
		void RunCommand(DiagCommandType command, IQualeliaCallback callback);
		void CloseView();
	}

	internal interface IDeviceCommandPage
	{
		Control PageContent { get; }
		void AssignDevice(DeviceNodeInfo device);
		void ResetPage();
		void SetConnected(bool connected);
		void RunDeviceCommand(DiagCommandType command, IQualeliaCallback callback = null);
	}
}
