/*
 * Diagnostic view of one link: a hex viewer over the link's memory plus read-only fields for link
 * info and counters. iomax stores the link. ionl reads the memory and link info once and registers
 * two cyclic requests: memory over the visible hex range, and REDiag for the link number. iomac
 * applies the matching responses. Hex view range changes re-read memory and re-register the
 * requests, edits in the hex view are written back to memory, and the reset button sends a link
 * reset command.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


public class iomva : UserControl, iomih, iomid
{
	private Label label1;
	private Label label2;
	private Label label3;
	private Label label4;
	private Label label5;
	private Label label7;
	private Label label8;
	private TextBox tbName;
	private TextBox tbNdis;
	private TextBox tbMulticast;
	private TextBox tbOpen;
	private TextBox tbBound;
	private TextBox tbRecv;
	private TextBox tbSeqErrors;
	private Button btReset;
	private Panel pnlHex;
	private TextBox tbActive;

	private Label label6;
	private System.ComponentModel.Container components;
	/// <summary>
	/// Id returned by the last SetRequests call; it is -1 until then and while the requests are
	/// being replaced, so iomac drops those responses.
	/// </summary>
	private int requestId;
	/// <summary>
	/// Slot 0 is the memory request and slot 1 the REDiag request; iomac reads results in the same
	/// order.
	/// </summary>
	private qualelia.DiagnoseRequest[] requests;
	private byte[] memory;
	private iocaxr link;
	protected HexViewer hexView;

	public iomva()
	{
		requestId = -1;
		requests = new qualelia.DiagnoseRequest[2];
		// Zero-filled buffer shown until ionl reads the link memory.
		memory = new byte[MemorySize];

		InitializeComponent();

		hexView = new HexViewer();

		hexView.Location = new Point(0, 0);
		hexView.Height = pnlHex.Height;
		hexView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left; // width should be automatic
		hexView.SetData(memory);
		hexView.ViewChanged += hexView_RangeChanged;
		hexView.WriteData += hexView_DataChanged;

		pnlHex.Controls.Add(hexView);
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
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomva));
		this.label1 = new System.Windows.Forms.Label();
		this.label2 = new System.Windows.Forms.Label();
		this.label3 = new System.Windows.Forms.Label();
		this.label4 = new System.Windows.Forms.Label();
		this.label5 = new System.Windows.Forms.Label();
		this.label7 = new System.Windows.Forms.Label();
		this.label8 = new System.Windows.Forms.Label();
		this.tbName = new System.Windows.Forms.TextBox();
		this.tbNdis = new System.Windows.Forms.TextBox();
		this.tbMulticast = new System.Windows.Forms.TextBox();
		this.tbOpen = new System.Windows.Forms.TextBox();
		this.tbBound = new System.Windows.Forms.TextBox();
		this.tbRecv = new System.Windows.Forms.TextBox();
		this.tbSeqErrors = new System.Windows.Forms.TextBox();
		this.btReset = new System.Windows.Forms.Button();
		this.pnlHex = new System.Windows.Forms.Panel();
		this.tbActive = new System.Windows.Forms.TextBox();
		this.label6 = new System.Windows.Forms.Label();
		this.SuspendLayout();
		// 
		// label1
		// 
		resources.ApplyResources(this.label1, "label1");
		this.label1.Name = "label1";
		// 
		// label2
		// 
		resources.ApplyResources(this.label2, "label2");
		this.label2.Name = "label2";
		// 
		// label3
		// 
		resources.ApplyResources(this.label3, "label3");
		this.label3.Name = "label3";
		// 
		// label4
		// 
		resources.ApplyResources(this.label4, "label4");
		this.label4.Name = "label4";
		// 
		// label5
		// 
		resources.ApplyResources(this.label5, "label5");
		this.label5.Name = "label5";
		// 
		// label7
		// 
		resources.ApplyResources(this.label7, "label7");
		this.label7.Name = "label7";
		// 
		// label8
		// 
		resources.ApplyResources(this.label8, "label8");
		this.label8.Name = "label8";
		// 
		// tbName
		// 
		resources.ApplyResources(this.tbName, "tbName");
		this.tbName.Name = "tbName";
		this.tbName.ReadOnly = true;
		// 
		// tbNdis
		// 
		resources.ApplyResources(this.tbNdis, "tbNdis");
		this.tbNdis.Name = "tbNdis";
		this.tbNdis.ReadOnly = true;
		// 
		// tbMulticast
		// 
		resources.ApplyResources(this.tbMulticast, "tbMulticast");
		this.tbMulticast.Name = "tbMulticast";
		this.tbMulticast.ReadOnly = true;
		// 
		// tbOpen
		// 
		resources.ApplyResources(this.tbOpen, "tbOpen");
		this.tbOpen.Name = "tbOpen";
		this.tbOpen.ReadOnly = true;
		// 
		// tbBound
		// 
		resources.ApplyResources(this.tbBound, "tbBound");
		this.tbBound.Name = "tbBound";
		this.tbBound.ReadOnly = true;
		// 
		// tbRecv
		// 
		resources.ApplyResources(this.tbRecv, "tbRecv");
		this.tbRecv.Name = "tbRecv";
		this.tbRecv.ReadOnly = true;
		// 
		// tbSeqErrors
		// 
		resources.ApplyResources(this.tbSeqErrors, "tbSeqErrors");
		this.tbSeqErrors.Name = "tbSeqErrors";
		this.tbSeqErrors.ReadOnly = true;
		// 
		// btReset
		// 
		resources.ApplyResources(this.btReset, "btReset");
		this.btReset.Name = "btReset";
		this.btReset.Click += new System.EventHandler(this.btReset_Click);
		// 
		// pnlHex
		// 
		resources.ApplyResources(this.pnlHex, "pnlHex");
		this.pnlHex.Name = "pnlHex";
		// 
		// tbActive
		// 
		resources.ApplyResources(this.tbActive, "tbActive");
		this.tbActive.Name = "tbActive";
		this.tbActive.ReadOnly = true;
		// 
		// label6
		// 
		resources.ApplyResources(this.label6, "label6");
		this.label6.Name = "label6";
		// 
		// $this
		// 
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.tbActive);
		this.Controls.Add(this.label6);
		this.Controls.Add(this.pnlHex);
		this.Controls.Add(this.btReset);
		this.Controls.Add(this.tbSeqErrors);
		this.Controls.Add(this.tbRecv);
		this.Controls.Add(this.tbBound);
		this.Controls.Add(this.tbOpen);
		this.Controls.Add(this.tbMulticast);
		this.Controls.Add(this.tbNdis);
		this.Controls.Add(this.tbName);
		this.Controls.Add(this.label8);
		this.Controls.Add(this.label7);
		this.Controls.Add(this.label5);
		this.Controls.Add(this.label4);
		this.Controls.Add(this.label3);
		this.Controls.Add(this.label2);
		this.Controls.Add(this.label1);
		this.Name = "REInterfaceLinkControl";
		this.ResumeLayout(false);
		this.PerformLayout();

	}

	#region iomih Members

	/// <summary>
	/// Reads the link memory and link info and registers the diagnose requests
	/// that keep the control's data up to date.
	/// </summary>
	public void ionl(qualelia.IDiagnoseProvider provider)
	{
		if (link == null || provider == null)
			return;

		// An exception ends setup silently at that step, so later fields and the request
		// registration may be skipped.
		try
		{
			// The same id is used for the initial read, the cyclic memory request and writes from
			// the hex view.
			int memoryId = (int)link.ioca;
			// first read the existing memory
			byte[] data = provider.ReadMemory(memoryId, 0, MemorySize);
			// use an empty buffer in case nothing was received
			if (data == null)
				data = new byte[MemorySize];
			hexView.SetData(data, hexView.FirstVisibleAddress, MemorySize);

			// get specific info
			qualelia.IDiagnoseProvider3 provider3 = provider as qualelia.IDiagnoseProvider3;
			qualelia.IoConfiguration.CRawEtherLinkInfo info = provider3 == null ? null : provider3.DoCommandEx(qualelia.DiagCommandType.GetRawEtherLinkInfo, link.ioca.LinkNr) as qualelia.IoConfiguration.CRawEtherLinkInfo;
			// Without IDiagnoseProvider3 or without info, the fields show ? and the active field
			// turns red.
			if (info == null)
			{
				tbActive.Text = "?";
				qualelia.Utility.TBHelper.UpdateBackColor(tbActive, Color.Red);
				tbName.Text = "?";
				tbNdis.Text = "?";
				tbMulticast.Text = "?";
			}
			else
			{
				tbActive.Text = info.Active ? "1" : "0";
				qualelia.Utility.TBHelper.UpdateBackColor(tbActive, info.Active ? Color.LimeGreen : Color.Red);
				tbName.Text = info.Name;
				tbNdis.Text = info.NdisName;
				tbMulticast.Text = info.Multicast;
			}

			requests[0] = new qualelia.DiagnoseRequest();
			requests[0].RequestType = qualelia.DiagnoseRequestType.Memory;
			requests[0].Id = memoryId;
			// Only the currently visible bytes are polled; hexView_RangeChanged moves this window
			// when the view changes.
			requests[0].Offset = hexView.FirstVisibleAddress;
			requests[0].Size = hexView.VisibleByteCount;
			requests[1] = new qualelia.DiagnoseRequest();
			requests[1].RequestType = qualelia.DiagnoseRequestType.REDiag;
			requests[1].Id = link.ioca.LinkNr;
			requests[1].Offset = 0;
			requests[1].Size = 0;

			requestId = provider.SetRequests(requests, 250);
		}
		catch (Exception)
		{
		}
	}

	public void iomac(string name, int id, object[] results)
	{
		// Responses from any earlier or replaced registration are ignored.
		if (id != requestId)
			return;

		// set memory
		byte[] data = results[0] as byte[];
		// use an empty buffer in case nothing was received
		if (data == null)
			data = new byte[MemorySize];
		hexView.UpdateData(data, 0, data.Length, 0);

		// set specific info
		qualelia.Driver.CREDiag diag = results[1] as qualelia.Driver.CREDiag;
		if (diag == null)
		{
			qualelia.Utility.TBHelper.Update(tbOpen, "?");
			qualelia.Utility.TBHelper.Update(tbBound, "?");
			qualelia.Utility.TBHelper.Update(tbRecv, "?");
			qualelia.Utility.TBHelper.Update(tbSeqErrors, "?");
		}
		else
		{
			qualelia.Utility.TBHelper.Update(tbOpen, diag.IsOpen ? "1" : "0");
			qualelia.Utility.TBHelper.Update(tbBound, diag.IsBound ? "1" : "0");
			qualelia.Utility.TBHelper.Update(tbRecv, diag.Received.ToString());
			qualelia.Utility.TBHelper.Update(tbSeqErrors, diag.SequenceErrors.ToString());
		}
	}

	#endregion
	#region iomid Members

	public void iomay()
	{
	}

	public void iomax(object data, object context)
	{
		link = data as iocaxr;
	}
	#endregion

	private void btReset_Click(object sender, EventArgs e)
	{
		// Without an IDiagnoseProvider3 the reset is skipped silently.
		qualelia.IDiagnoseProvider3 provider = iomjp.ape.iomhb(false) as qualelia.IDiagnoseProvider3;
		if (provider == null)
			return;

		qualelia.DiagnoseRequest request = new qualelia.DiagnoseRequest();
		request.RequestType = qualelia.DiagnoseRequestType.REDiag;
		request.Id = link.ioca.LinkNr;
		request.Offset = 1;    // RESET

		provider.DoCommandEx(qualelia.DiagCommandType.ResetRawEtherLink, request);
	}

	/// <summary>
	/// Whenever the shown range of the hex view changes, the memory is read anew
	/// and the cyclic request is adapted to the new range
	/// </summary>
	private void hexView_RangeChanged(object sender, EventArgs e)
	{
		qualelia.IDiagnoseProvider provider = iomjp.ape.iomhb(false);
		// requests[0] is set only once ionl has run, so range changes before then do nothing.
		if (provider != null && requests != null && requests[0] != null)
		{
			// read new memory
			requestId = -1; // ignore responses until the new request is set
			// This replaces the memory field with the read result, which may be null; in that case
			// the view keeps its old bytes.
			memory = provider.ReadMemory(requests[0].Id, hexView.FirstVisibleAddress, hexView.VisibleByteCount);
			if (memory != null)
			{
				hexView.ReplaceData(memory, 0, memory.Length, 0, hexView.FirstVisibleAddress);
			}
			requests[0].Offset = hexView.FirstVisibleAddress;
			requests[0].Size = hexView.VisibleByteCount;
			// Re-registering yields a new requestId, so iomac discards responses to the old range.
			requestId = provider.SetRequests(requests, 250);
		}
	}

	private void hexView_DataChanged(int offset, byte[] data)
	{
		qualelia.IDiagnoseProvider provider = iomjp.ape.iomhb(false);
		// Null or empty edits are not written.
		if (provider != null && data != null && data.Length > 0)
		{
			int memoryId = (int)link.ioca;
			provider.WriteMemory(memoryId, offset, data);
		}
	}

	/// <summary>
	/// Size of the buffer read in ionl and of the fallback buffers used when no data arrives.
	/// </summary>
	private static readonly int MemorySize = 1514;
}
