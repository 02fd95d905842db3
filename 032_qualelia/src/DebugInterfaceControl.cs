/*
 * Shows a window of a module's memory in a HexViewer and keeps it current through the diagnose
 * provider. ionl reads the visible range, shows it, and registers a single ReadMemory request
 * whose id is kept. OnRefresh runs on load and whenever the viewer's view changes; it drops
 * pending requests, rereads the visible range and re-registers the same request for the new range.
 * iomac accepts only replies carrying the current request id, and bytes edited in the viewer go
 * back through WriteMemory. iomax must set the module before ionl or a refresh uses it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using qualelia;
using qualelia.Controls;
using qualelia.IoConfiguration;


public class DebugInterfaceControl : UserControl, iomid, iomih
	{
 	private System.ComponentModel.Container components; // required designer variable

	private HexViewer hexEditor;

	/// <summary>
	/// Before the first read, the viewer shows these 1024 zero bytes.
	/// </summary>
	private byte[] buffer = new byte[1024];  // local buffer for bytes
	/// <summary>
	/// -1 means no request is registered, so iomac ignores every reply.
	/// </summary>
	private int requestId = -1;
	/// <summary>
	/// The only element stays null until ionl builds the request, and until then OnRefresh does
	/// nothing.
	/// </summary>
	private qualelia.DiagnoseRequest[] requests = new qualelia.DiagnoseRequest[1];
	private iocarg module = null;

	public DebugInterfaceControl()
		{
		InitializeComponent();
		InitializeHexEditor();
		}

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool a)
		{
		if( a && components != null)
			{
			components.Dispose();
			}
		base.Dispose( a );
		}

	#region Component Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
		{
		this.SuspendLayout();
		//
		// DebugInterfaceControl
		//
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Name = "DebugInterfaceControl";
		this.Size = new System.Drawing.Size(706, 540);
		this.ResumeLayout(false);
		}
	#endregion

	protected override void OnLoad(EventArgs a)
	{
		base.OnLoad(a);

		// Fills the height with a 3-pixel margin at the top and bottom, and centers the viewer
		// horizontally.
		hexEditor.Height = this.Height - 6;
		hexEditor.Location = new Point(this.Width/2 - hexEditor.Width/2, 3);

		// trigger refresh
		OnRefresh(this, EventArgs.Empty);
	}

	public void iomay()
		{
	   hexEditor.CloseWriteForm();
		}

	public void iomax(object a, object @as)
	{
		this.module = a as iocarg;
	}

	public void ionl(IDiagnoseProvider a)
		{
		try
			{
			// Any exception here, including one from a missing module or a failed read, is
			// swallowed, and requestId then keeps its previous value.
			int moduleId = (int)this.module.iocb;
			this.buffer = a.ReadMemory(moduleId, hexEditor.FirstVisibleAddress, hexEditor.VisibleByteCount);
			// A null read result is passed on through the one-argument SetData.
			if (this.buffer != null)
				hexEditor.SetData(this.buffer, hexEditor.FirstVisibleAddress, 10240);
			else
				hexEditor.SetData(this.buffer);

			this.requests = new DiagnoseRequest[1];
			this.requests[0] = new DiagnoseRequest();
			this.requests[0].RequestType = DiagnoseRequestType.ReadMemory;
			this.requests[0].Id = moduleId;
			this.requests[0].Offset = hexEditor.FirstVisibleAddress;
			this.requests[0].Size = hexEditor.VisibleByteCount;
			this.requestId = a.SetRequests(this.requests, 250);
			}
		catch (System.Exception)
			{
			}
		}

	public void iomac(string a, int @as, object[] by)
		{
		// Replies to an earlier request, such as one made before the last view change, carry
		// another id and are dropped.
		if (@as != requestId)
			return;
		byte[] data = by[0] as byte[];
		if (data != null)
			{
			hexEditor.UpdateData(data, 0, data.Length, 0);
			}
		}

	private void InitializeHexEditor()
		{
		hexEditor = new HexViewer();
		hexEditor.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
		hexEditor.SetData(buffer);
		hexEditor.ViewChanged += new EventHandler(OnRefresh);
		hexEditor.WriteData += new iomae(OnBytesChanged); //byte was set by user, so write to memory
		this.Controls.Add(hexEditor);
		}
	private void OnRefresh(object a, EventArgs @as)
	{
		IDiagnoseProvider provider = iomjp.ape.iomhb(false);
		if (provider != null &&           // is connection ok?
			requests != null && requests[0] != null)
		{
			// clear requests
			requestId = -1;
			provider.ClearRequests();

			// update local buffer
			int c = (int)this.module.iocb;
			buffer = provider.ReadMemory(c, hexEditor.FirstVisibleAddress, hexEditor.VisibleByteCount);
			if (buffer != null)
				hexEditor.ReplaceData(buffer, 0, buffer.Length, 0, hexEditor.FirstVisibleAddress);

			// The request object from ionl is reused, so its Id and type are kept and only the
			// window changes.
			requests[0].Offset = hexEditor.FirstVisibleAddress;
			requests[0].Size = hexEditor.VisibleByteCount;
			requestId = provider.SetRequests(requests, 250);
		}
	}
	private void OnBytesChanged(int a, byte[] @as)
	{
		IDiagnoseProvider provider = iomjp.ape.iomhb(false);
		// Empty or null edits are skipped, and the module-relative position `a` is passed to
		// WriteMemory as-is.
		if (provider != null && @as != null && @as.Length > 0)
		{
			// write bytes to memory
			int c = (int)this.module.iocb;
			provider.WriteMemory(c, a, @as);
		}
	}
}
