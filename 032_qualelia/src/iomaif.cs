/*
 * Diagnostic view for one module's output link, with an info tab of decoded status fields and a
 * hex tab that shows and writes the link's memory window. iomax must run first, because every
 * other path reads module. ioov builds polling requests for the selected tab, SetRequests returns
 * an id kept in requestId, and iomac drops any results that carry another id. Tab changes,
 * scrolling in the hex viewer and hex edits each re-read memory, rebuild the requests or write
 * through a diagnose provider.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Client;
using qualelia.IoConfiguration;
using qualelia.Utility;
using cytaRio.Shared.Gui.Controls;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

public class iomaif : UserControl, iomid, iomih
{
	private iocwv module;

	private DiagnoseRequest[] requests;

	protected HexViewer iomf;

	private IContainer components;

	protected TabControl iomh;

	protected TabPage iomi;

	protected TabPage iomj;

	private TextBox tbImageSize;

	private Label label4;

	private TextBox tbOutputStatus;

	private Label label2;

	private TextBox tbLinkProt;

	private Label label6;

	private TextBox tbDmaBufSize;

	private Label lbDmaBufSize;

	private int requestId = -1;

	/// <summary>
	/// Size in bytes of one link's memory window. iome is the window's base address, which ionl
	/// recomputes.
	/// </summary>
	protected int iomd = 32768;

	protected int iome = 131072;

	public iomaif()
	{
		this.InitializeComponent();
		TabControlStyle.Style(this.iomh);
		this.iomh.SelectedIndex = 0;
		this.iomh.ImageList = SignalTreeImageList.List;
		this.iomi.ImageIndex = 57;
		this.iomj.ImageIndex = 56;
		this.iomh.SelectionChanged += new SelectTabHandler(this.ioma);
		this.CreateHexEditor();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	public void iomay()
	{
	}

	public void iomax(object obj, object context)
	{
		this.module = obj as iocwv;
		// When module.iocr equals iocwp.iocwx, the DMA buffer size is hidden and iomac takes the
		// image size from the CFobDLinkDiagnose result.
		bool flag = this.module.iocr == iocwp.iocwx;
		this.tbDmaBufSize.Visible = !flag;
		this.lbDmaBufSize.Visible = !flag;
	}

	public void ionl(IDiagnoseProvider provider)
	{
		try
		{
			PhysId physId = ((iocarf)this.module).ioca;
			// Every request and memory access uses the module's PhysId with Position set to 1.
			physId.Position = 1;
			int id = (int)physId;
			// The window base for LinkNr 2 is 131072 + 2 × 32768 = 196608.
			this.iome = 131072 + physId.LinkNr * this.iomd;
			// Reads the visible range at once so the viewer is filled before polling results
			// arrive. Any exception ends the method without registering requests.
			byte[] array = provider.ReadMemory(id, this.iome + this.iomf.FirstVisibleAddress, this.iomf.VisibleByteCount);
			if (array != null)
			{
				this.iomf.SetData(array, this.iomf.FirstVisibleAddress, this.iomd);
			}
			else
			{
				this.iomf.SetData(array);
			}
			this.requests = this.ioov(provider);
			this.requestId = provider.SetRequests(this.requests, 250);
		}
		catch (Exception)
		{
		}
	}

	protected virtual DiagnoseRequest[] ioov(IDiagnoseProvider provider)
	{
		DiagnoseRequest[] array = null;
		PhysId physId = ((iocarf)this.module).ioca;
		physId.Position = 1;
		// The info tab polls 4 bytes at the window base, 8 bytes at base + 64, and the master
		// frame map; iomac reads these as values[0], values[1] and values[2].
		if (this.iomh.SelectedTab == this.iomi)
		{
			array = new DiagnoseRequest[3];
			array[0] = new DiagnoseRequest();
			array[0].RequestType = DiagnoseRequestType.Type1RawMemory;
			array[0].Id = (int)physId;
			array[0].Offset = this.iome;
			array[0].Size = 4;
			array[1] = new DiagnoseRequest();
			array[1].RequestType = DiagnoseRequestType.Type1RawMemory;
			array[1].Id = (int)physId;
			array[1].Offset = this.iome + 64;
			array[1].Size = 8;
			array[2] = new DiagnoseRequest();
			array[2].RequestType = DiagnoseRequestType.Type57MasterFrameMap;
			array[2].Id = (int)physId;
		}
		else if (this.iomh.SelectedTab == this.iomj)
		{
			// The hex tab polls only the visible range, which OnRefreshRequested moves when the
			// view changes.
			array = new DiagnoseRequest[1];
			array[0] = new DiagnoseRequest();
			array[0].RequestType = DiagnoseRequestType.Type1RawMemory;
			array[0].Id = (int)physId;
			array[0].Offset = this.iome + this.iomf.FirstVisibleAddress;
			array[0].Size = this.iomf.VisibleByteCount;
		}
		if (array == null)
		{
			array = new DiagnoseRequest[0];
		}
		return array;
	}

	public void iomac(string name, int id, object[] values)
	{
		// Results from a superseded request set are ignored. requestId is -1 while
		// OnRefreshRequested rebases the hex request.
		if (id != this.requestId)
		{
			return;
		}
		if (this.iomh.SelectedTab == this.iomi)
		{
			if (values == null || values.Length <= 2)
			{
				return;
			}
			if (!(values[0] is byte[] array) || array.Length == 0)
			{
				return;
			}
			// When the low nibble of the second status byte is 2, the status is forced to Enabled
			// and the image size to 0.
			bool flag = (array[1] & 0xF) == 2;
			array = values[1] as byte[];
			if (array == null || array.Length == 0)
			{
				return;
			}
			bool flag2 = this.module.iocr == iocwp.iocwx;
			if (!flag && (array[0] & 1) == 0)
			{
				TBHelper.Update(this.tbOutputStatus, global::iomf.ioma("Disabled"));
				TBHelper.UpdateBackColor(this.tbOutputStatus, Color.Red);
				TBHelper.Update(this.tbLinkProt, "?");
				TBHelper.Update(this.tbImageSize, "0");
			}
			else
			{
				TBHelper.Update(this.tbOutputStatus, global::iomf.ioma("Enabled"));
				TBHelper.UpdateBackColor(this.tbOutputStatus, Color.LimeGreen);
				// The upper nibble of the first control byte indexes the link protocol names,
				// clamped to the last entry. For example, 0x31 shows Enabled with index 3.
				int num = (array[0] & 0xF0) >> 4;
				TBHelper.Update(this.tbLinkProt, iomaim.crh[Math.Min(iomaim.crh.Length - 1, num)]);
				if (flag)
				{
					TBHelper.Update(this.tbImageSize, 0);
				}
				else if (!flag2)
				{
					// The image size is the 16-bit value at byte 4, masked to 12 bits, plus 4. On
					// a little-endian machine, bytes 0x0F 0x10 give 0x100F, masked to 15, shown as
					// 19.
					ushort num2 = (ushort)(BitConverter.ToUInt16(array, 4) & 0xFFF);
					TBHelper.Update(this.tbImageSize, num2 + 4);
				}
			}
			if (!(values[2] is CFobDLinkDiagnose c))
			{
				TBHelper.Update(this.tbDmaBufSize, "?");
			}
			else
			{
				TBHelper.UpdateBytes(this.tbDmaBufSize, (ulong)c.dmaTxBufferSize);
				if (flag2)
				{
					TBHelper.Update(this.tbImageSize, c.imageSize);
				}
			}
		}
		else if (this.iomh.SelectedTab == this.iomj && values[0] is byte[] array2 && this.iomj.Visible)
		{
			// Hex results update the viewer only while the hex page is visible.
			this.iomf.UpdateData(array2, 0, array2.Length, 0);
		}
	}

	protected void ioma(TabControl a, TabPage b, TabPage c)
	{
		// Closes the viewer's write form whenever c is not the hex page, and rebuilds requests
		// only when both b and c are set.
		if (c != this.iomj && this.iomf != null)
		{
			this.iomf.CloseWriteForm();
		}
		if (b != null && c != null)
		{
			this.UpdateRequests();
		}
	}

	private void UpdateRequests()
	{
		iomjp manager = iomjp.ape;
		if (manager == null)
		{
			return;
		}
		IDiagnoseProvider iDiagnoseProvider = manager.iomhb(false);
		if (iDiagnoseProvider != null)
		{
			try
			{
				this.requests = this.ioov(iDiagnoseProvider);
				this.requestId = iDiagnoseProvider.SetRequests(this.requests, 250);
			}
			catch (Exception)
			{
			}
		}
	}

	private void CreateHexEditor()
	{
		this.iomf = new HexViewer();
		// Caps the viewer's height to leave 20 pixels on the hex page and centres it horizontally.
		// It starts with a zero-filled buffer of one window size.
		this.iomf.Height = Math.Min(this.iomf.Height, this.iomj.Height - 20);
		this.iomf.Location = new Point((this.iomj.Width - this.iomf.Width) / 2, 10);
		this.iomf.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
		this.iomf.SetData(new byte[this.iomd]);
		this.iomf.ViewChanged += this.OnRefreshRequested;
		this.iomf.WriteData += this.OnWriteMemory;
		this.iomj.Controls.Add(this.iomf);
	}

	private void OnPageGotFocus(object sender, EventArgs e)
	{
		if (this.iomj.Selected && this.iomf != null)
		{
			this.iomf.Focus();
		}
	}

	private void OnRefreshRequested(object sender, EventArgs e)
	{
		iomjp manager = iomjp.ape;
		if (manager == null)
		{
			return;
		}
		IDiagnoseProvider iDiagnoseProvider = manager.ioma.CreateDiagnoseProvider();
		if (iDiagnoseProvider == null || this.module == null)
		{
			return;
		}
		// With hex polling active, requestId is set to -1 and the requests are cleared so stale
		// results are dropped. The new range is then read at once, and requests[0] is moved to it
		// and registered again under a new id.
		if (this.iomh.SelectedTab == this.iomj && this.requests != null && this.requests[0] != null)
		{
			this.requestId = -1;
			iDiagnoseProvider.ClearRequests();
			byte[] array = iDiagnoseProvider.ReadMemory(this.requests[0].Id, this.iome + this.iomf.FirstVisibleAddress, this.iomf.VisibleByteCount);
			if (array != null)
			{
				this.iomf.ReplaceData(array, 0, array.Length, 0, this.iomf.FirstVisibleAddress);
			}
			this.requests[0].Offset = this.iome + this.iomf.FirstVisibleAddress;
			this.requests[0].Size = this.iomf.VisibleByteCount;
			this.requestId = iDiagnoseProvider.SetRequests(this.requests, 250);
			return;
		}
		// Otherwise only a one-off read of the visible range is done, and polling is left
		// unchanged.
		PhysId physId = ((iocarf)this.module).ioca;
		physId.Position = 1;
		byte[] array2 = iDiagnoseProvider.ReadMemory((int)physId, this.iome + this.iomf.FirstVisibleAddress, this.iomf.VisibleByteCount);
		if (array2 != null)
		{
			this.iomf.ReplaceData(array2, 0, array2.Length, 0, this.iomf.FirstVisibleAddress);
		}
	}

	private void OnWriteMemory(int offset, byte[] data)
	{
		IDiagnoseProvider iDiagnoseProvider = iomjp.ape.iomhb(false);
		if (iDiagnoseProvider != null && data != null && data.Length != 0)
		{
			PhysId physId = ((iocarf)this.module).ioca;
			physId.Position = 1;
			// offset is relative to the viewer, so adding iome turns it into an address in this
			// link's window.
			iDiagnoseProvider.WriteMemory((int)physId, this.iome + offset, data);
		}
	}

	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(iomaif));
		this.iomh = new TabControl();
		this.iomi = new TabPage();
		this.tbDmaBufSize = new TextBox();
		this.lbDmaBufSize = new Label();
		this.tbLinkProt = new TextBox();
		this.label2 = new Label();
		this.label6 = new Label();
		this.label4 = new Label();
		this.tbOutputStatus = new TextBox();
		this.tbImageSize = new TextBox();
		this.iomj = new TabPage();
		this.iomh.SuspendLayout();
		this.iomi.SuspendLayout();
		base.SuspendLayout();
		this.iomh.Appearance = VisualAppearance.MultiDocument;
		componentResourceManager.ApplyResources(this.iomh, "tabControl1");
		this.iomh.MediaPlayerDockSides = false;
		this.iomh.Name = "tabControl1";
		this.iomh.OfficeDockSides = false;
		this.iomh.SelectedIndex = 0;
		this.iomh.ShowArrows = false;
		this.iomh.ShowClose = false;
		this.iomh.ShowDropSelect = false;
		this.iomh.Style = VisualStyle.Plain;
		this.iomh.TabPages.AddRange(new TabPage[2] { this.iomi, this.iomj });
		this.iomh.TextInactiveColor = SystemColors.ControlText;
		this.iomh.TextTips = true;
		this.iomh.PageGotFocus += new EventHandler(this.OnPageGotFocus);
		this.iomi.Controls.Add(this.tbDmaBufSize);
		this.iomi.Controls.Add(this.lbDmaBufSize);
		this.iomi.Controls.Add(this.tbLinkProt);
		this.iomi.Controls.Add(this.label2);
		this.iomi.Controls.Add(this.label6);
		this.iomi.Controls.Add(this.label4);
		this.iomi.Controls.Add(this.tbOutputStatus);
		this.iomi.Controls.Add(this.tbImageSize);
		this.iomi.InactiveBackColor = Color.Empty;
		this.iomi.InactiveTextBackColor = Color.Empty;
		this.iomi.InactiveTextColor = Color.Empty;
		componentResourceManager.ApplyResources(this.iomi, "tabInfo");
		this.iomi.Name = "tabInfo";
		this.iomi.SelectBackColor = Color.Empty;
		this.iomi.SelectTextBackColor = Color.Empty;
		this.iomi.SelectTextColor = Color.Empty;
		componentResourceManager.ApplyResources(this.tbDmaBufSize, "tbDmaBufSize");
		this.tbDmaBufSize.Name = "tbDmaBufSize";
		this.tbDmaBufSize.ReadOnly = true;
		componentResourceManager.ApplyResources(this.lbDmaBufSize, "lbDmaBufSize");
		this.lbDmaBufSize.Name = "lbDmaBufSize";
		componentResourceManager.ApplyResources(this.tbLinkProt, "tbLinkProt");
		this.tbLinkProt.Name = "tbLinkProt";
		this.tbLinkProt.ReadOnly = true;
		componentResourceManager.ApplyResources(this.label2, "label2");
		this.label2.Name = "label2";
		componentResourceManager.ApplyResources(this.label6, "label6");
		this.label6.Name = "label6";
		componentResourceManager.ApplyResources(this.label4, "label4");
		this.label4.Name = "label4";
		this.tbOutputStatus.BackColor = Color.Red;
		componentResourceManager.ApplyResources(this.tbOutputStatus, "tbOutputStatus");
		this.tbOutputStatus.Name = "tbOutputStatus";
		this.tbOutputStatus.ReadOnly = true;
		componentResourceManager.ApplyResources(this.tbImageSize, "tbImageSize");
		this.tbImageSize.Name = "tbImageSize";
		this.tbImageSize.ReadOnly = true;
		this.iomj.InactiveBackColor = Color.Empty;
		this.iomj.InactiveTextBackColor = Color.Empty;
		this.iomj.InactiveTextColor = Color.Empty;
		componentResourceManager.ApplyResources(this.iomj, "tabHex");
		this.iomj.Name = "tabHex";
		this.iomj.SelectBackColor = Color.Empty;
		this.iomj.Selected = false;
		this.iomj.SelectTextBackColor = Color.Empty;
		this.iomj.SelectTextColor = Color.Empty;
		componentResourceManager.ApplyResources(this, "$this");
		base.AutoScaleMode = AutoScaleMode.Font;
		base.Controls.Add(this.iomh);
		base.Name = "FobDOutputInterfaceLinkControl";
		this.iomh.ResumeLayout(false);
		this.iomi.ResumeLayout(false);
		this.iomi.PerformLayout();
		base.ResumeLayout(false);
	}
}
