/*
 * Builds a fixed set of WinForms menu items once, in the constructor, and turns each item's click
 * into a typed event that owning code subscribes to. Items are exposed as public fields so callers
 * can place them in their own menus. Most handlers forward the click unchanged, with this class
 * instance as sender. Module, PC-interface and factory items instead carry a Tag set in the
 * constructor, which their handler reads back to choose the event and its argument.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.IoConfiguration;

public class iomkz
{
	/// <summary>
	/// Per-type icons are looked up as imageList.Images[imageOffset + index], where the index comes
	/// from iocalf or iocarc; with offset 10 and an index of 3, image 10 + 3 = 13 is used. The
	/// fixed items index the list directly (0, 7, 8, 9, 14, 16) and ignore the offset.
	/// </summary>
	public iomkz(ImageList imageList, int imageOffset)
	{
		// The array has one slot per ModuleType value counted by iocalf.ioca(). Slots whose type
		// fails the iocalf.ioca(type) check are left null, so code reading iomae must skip null
		// entries.
		iomae = new ToolStripMenuItem[iocalf.ioca()];
		for (int index = 0; index < iomae.Length; ++index)
		{
			if (iocalf.ioca((ModuleType)index))
			{
				var item = new ToolStripMenuItem(iocalf.ioca((ModuleType)index),
				imageList.Images[imageOffset + iocalf.ioca((ModuleType)index)]);
				// ModuleItem_Click reads this iomkx Tag back and uses its iomb field to decide
				// whether event ioma or iomb fires.
				item.Tag = new iomkx((ModuleType)index);
				item.Click += ModuleItem_Click;
				iomae[index] = item;
			}
		}

		iomag = new ToolStripMenuItem[iocarc.ioca()];
		for (int index = 0; index < iomag.Length; ++index)
		{
			if (iocarc.ioca((PcInterfaceType)index))
			{
				// ToolStripMenuItem treats a single '&' as a mnemonic marker, so doubling it makes
				// any ampersand in the interface name show as literal text.
				var item = new ToolStripMenuItem(iocarc.ioca((PcInterfaceType)index).Replace("&", "&&"),
				imageList.Images[imageOffset + iocarc.ioca((PcInterfaceType)index)]);
				// The enum value is stored boxed in Tag and is unboxed by PcInterfaceItem_Click.
				item.Tag = (PcInterfaceType)index;
				item.Click += PcInterfaceItem_Click;
				iomag[index] = item;
			}
		}

		// These four named items reuse interface values 1 and 41 for both Tag and icon. Two items
		// therefore raise iomc with the same type, and the subscriber has to tell them apart by
		// the item passed as the second argument.
		iomah = new ToolStripMenuItem("qualeliaFOB-4io-S", imageList.Images[imageOffset + iocarc.ioca((PcInterfaceType)1)]);
		iomah.Tag = (PcInterfaceType)1;
		iomah.Click += PcInterfaceItem_Click;
		iomai = new ToolStripMenuItem("qualeliaFOB-4io-X", imageList.Images[imageOffset + iocarc.ioca((PcInterfaceType)1)]);
		iomai.Tag = (PcInterfaceType)1;
		iomai.Click += PcInterfaceItem_Click;
		iomaj = new ToolStripMenuItem("qualeliaFOB-io-ExpressCard", imageList.Images[imageOffset + iocarc.ioca((PcInterfaceType)41)]);
		iomaj.Tag = (PcInterfaceType)41;
		iomaj.Click += PcInterfaceItem_Click;

		iombm = new ToolStripMenuItem("qualeliaFOB-io-USB", imageList.Images[imageOffset + iocarc.ioca((PcInterfaceType)41)]);
		iombm.Tag = (PcInterfaceType)41;
		iombm.Click += PcInterfaceItem_Click;

		iomaf = new ToolStripMenuItem(global::iomf.ioma("delete"), imageList.Images[0]);
		iomaf.Click += new EventHandler(DeleteItem_Click);
		// This icon comes from the shared SignalTreeImageList rather than the list passed in.
		iomak = new ToolStripMenuItem(global::iomf.ioma("AddGroup"), SignalTreeImageList.List.Images[3]);
		iomak.Click += new EventHandler(AddGroupItem_Click);
		iomal = new ToolStripMenuItem(global::iomf.ioma("Rename"));
		iomal.Click += new EventHandler(RenameItem_Click);

		// The four factory arrays below are built the same way. Each item's text is "iocc : iocd",
		// so iocc "X" with iocd "Y" shows as "X : Y", and iocd alone is the tooltip. The iomky Tag
		// is what FactoryItem_Click dispatches on.
		iomam = new ToolStripMenuItem[iocbgo.iocg.Length];
		for (int index = 0; index < iocbgo.iocg.Length; ++index)
		{
			iocbgn info = iocbgo.iocg[index];
			ToolStripMenuItem item = new ToolStripMenuItem(string.Format("{0} : {1}", info.iocc, info.iocd));
			item.ToolTipText = info.iocd;
			item.Tag = new iomky(info);
			item.Click += FactoryItem_Click;
			iomam[index] = item;
		}

		ioman = new ToolStripMenuItem[iocbgo.ioch.Length];
		for (int index = 0; index < iocbgo.ioch.Length; ++index)
		{
			iocbgn info = iocbgo.ioch[index];
			ToolStripMenuItem item = new ToolStripMenuItem(string.Format("{0} : {1}", info.iocc, info.iocd));
			item.ToolTipText = info.iocd;
			item.Tag = new iomky(info);
			item.Click += FactoryItem_Click;
			ioman[index] = item;
		}

		// ioca(false) and ioca(true) return two separate lists, which fill iomao and iomap
		// respectively.
		var inputInterfaces = iocbgo.ioca(false);
		iomao = new ToolStripMenuItem[inputInterfaces.Length];
		for (int index = 0; index < inputInterfaces.Length; ++index)
		{
			iocbgn info = inputInterfaces[index];
			ToolStripMenuItem item = new ToolStripMenuItem(string.Format("{0} : {1}", info.iocc, info.iocd));
			item.ToolTipText = info.iocd;
			item.Tag = new iomky(info);
			item.Click += FactoryItem_Click;
			iomao[index] = item;
		}

		var outputInterfaces = iocbgo.ioca(true);
		iomap = new ToolStripMenuItem[outputInterfaces.Length];
		for (int index = 0; index < outputInterfaces.Length; ++index)
		{
			iocbgn info = outputInterfaces[index];
			ToolStripMenuItem item = new ToolStripMenuItem(string.Format("{0} : {1}", info.iocc, info.iocd));
			item.ToolTipText = info.iocd;
			item.Tag = new iomky(info);
			item.Click += FactoryItem_Click;
			iomap[index] = item;
		}

		// Callers reach these four grid items by fixed position, 0 to 3. The item at position 3 is
		// created with empty text.
		iomaq = new ToolStripMenuItem[4];

		var gridItem = new ToolStripMenuItem(global::iomf.ioma("GridShowScaledValues"));
		iomaq[0] = gridItem;

		gridItem = new ToolStripMenuItem(global::iomf.ioma("GridReplace"), imageList.Images[8]);
		iomaq[1] = gridItem;

		gridItem = new ToolStripMenuItem(global::iomf.ioma("hexViewAddress"));
		iomaq[2] = gridItem;

		gridItem = new ToolStripMenuItem(System.String.Empty);
		iomaq[3] = gridItem;

		// This overload attaches the click handler in the constructor call, like the later items
		// do.
		iomas = new ToolStripMenuItem(global::iomf.ioma("Copy"), imageList.Images[7], new EventHandler(CopyItem_Click));
		iomau = new ToolStripMenuItem(global::iomf.ioma("Autodetect"), imageList.Images[9], new EventHandler(AutodetectItem_Click));

		iomav = new ToolStripMenuItem(global::iomf.ioma("replaceSubModule"), null, new EventHandler(ReplaceSubModuleItem_Click));
		iomaw = new ToolStripMenuItem(global::iomf.ioma("Export"), imageList.Images[14], new EventHandler(ExportItem_Click));
		iomax = new ToolStripMenuItem(global::iomf.ioma("Menu.ExportModules"), imageList.Images[16], new EventHandler(ExportModulesItem_Click));

		// This item shares DeleteItem_Click with iomaf. Both raise iomd with this instance as
		// sender, so a subscriber cannot tell from the event which of the two was clicked.
		iomay = new ToolStripMenuItem(global::iomf.ioma("InspectraDeleteDirectory"), null, new EventHandler(DeleteItem_Click));
		iomaz = new ToolStripMenuItem(global::iomf.ioma("InspectraAddDirectory"), null, new EventHandler(AddDirectoryItem_Click));
		iomba = new ToolStripMenuItem(global::iomf.ioma("InspectraRenameDirectory"), null, new EventHandler(RenameDirectoryItem_Click));
		iombb = new ToolStripMenuItem(global::iomf.ioma("InspectraMoveDirectoryUp"), null, new EventHandler(MoveDirectoryUpItem_Click));
		iombc = new ToolStripMenuItem(global::iomf.ioma("InspectraMoveDirectoryDown"), null, new EventHandler(MoveDirectoryDownItem_Click));
		iombd = new ToolStripMenuItem(global::iomf.ioma("InspectraMultiAdd"), null, new EventHandler(MultiAddItem_Click));
		iombe = new ToolStripMenuItem(global::iomf.ioma("RemoveLinkRecursively"), null, new EventHandler(RemoveLinkItem_Click));
		iombf = new ToolStripMenuItem(global::iomf.ioma("DPSwapBuses"), null, new EventHandler(SwapBusesItem_Click));
		iombg = new ToolStripMenuItem(global::iomf.ioma("DPMoveToOtherBus"), null, new EventHandler(MoveToOtherBusItem_Click));
		iombh = new ToolStripMenuItem(global::iomf.ioma("InspectraMoveModuleUp"), null, new EventHandler(MoveModuleUpItem_Click));
		iombi = new ToolStripMenuItem(global::iomf.ioma("InspectraMoveModuleDown"), null, new EventHandler(MoveModuleDownItem_Click));

		iombk = new ToolStripMenuItem(global::iomf.ioma("ConfigureStandards"), null, new EventHandler(ConfigureStandardsItem_Click));
		iombj = new ToolStripMenuItem(global::iomf.ioma("Hide"), null, new EventHandler(HideItem_Click));
		iombl = new ToolStripMenuItem(global::iomf.ioma("HideEmptySlots"), null, new EventHandler(HideEmptySlotsItem_Click));
		iombn = new ToolStripMenuItem(global::iomf.ioma("RemoveAllModules"), null, new EventHandler(RemoveAllModulesItem_Click));

		// The handlers for these two items send iombp.Tag as the sender argument rather than the
		// item itself.
		iombp = new ToolStripMenuItem(global::iomf.ioma("treeExpandAll"), null, new EventHandler(ExpandAllItem_Click));
		iombo = new ToolStripMenuItem(global::iomf.ioma("treeCollapseAll"), null, new EventHandler(CollapseAllItem_Click));
	}

	public ToolStripMenuItem[] iomae; //device menu
	public ToolStripMenuItem iomaf; //delete menu item
	public ToolStripMenuItem[] iomag;
	public ToolStripMenuItem iomah;
	public ToolStripMenuItem iomai;
	public ToolStripMenuItem iomaj;
	public ToolStripMenuItem iomak;
	public ToolStripMenuItem iomal;
	public ToolStripMenuItem[] iomam;
	public ToolStripMenuItem[] ioman;
	public ToolStripMenuItem[] iomao;
	public ToolStripMenuItem[] iomap;
	public ToolStripMenuItem[] iomaq;
	public ToolStripMenuItem iomar;
	public ToolStripMenuItem iomas;
	public ToolStripMenuItem iomat;
	public ToolStripMenuItem iomau;
	public ToolStripMenuItem iomav;
	public ToolStripMenuItem iomaw;
	public ToolStripMenuItem iomax;
	public ToolStripMenuItem iomay;
	public ToolStripMenuItem iomaz;
	public ToolStripMenuItem iomba;
	public ToolStripMenuItem iombb;
	public ToolStripMenuItem iombc;
	public ToolStripMenuItem iombd;
	public ToolStripMenuItem iombe;
	public ToolStripMenuItem iombf;
	public ToolStripMenuItem iombg;
	public ToolStripMenuItem iombh;
	public ToolStripMenuItem iombi;
	public ToolStripMenuItem iombj;
	public ToolStripMenuItem iombk;
	public ToolStripMenuItem iombl;
	public ToolStripMenuItem iombm;
	public ToolStripMenuItem iombn;
	public ToolStripMenuItem iombo;
	public ToolStripMenuItem iombp;

	/// <summary>
	/// Raised by ModuleItem_Click with the ModuleType stored in the clicked item's Tag, one event
	/// or the other depending on that Tag's iomkw value.
	/// </summary>
	public event iomko ioma;
	public event iomkp iomb;

	/// <summary>
	/// The cast assumes sender is a ToolStripMenuItem whose Tag is an iomkx, which holds for every
	/// item in iomae. If iomb matches neither iomkw.ioma nor iomkw.iomb, no event is raised.
	/// </summary>
	private void ModuleItem_Click(object sender, EventArgs e)
	{
		iomkx info = (iomkx)((ToolStripMenuItem)sender).Tag;
		if (info.iomb == iomkw.ioma)
		{
			ioma?.Invoke(info.ioma);
		}
		else if (info.iomb == iomkw.iomb)
		{
			iomb?.Invoke(info.ioma);
		}
	}

	/// <summary>
	/// Receives both the interface type and the clicked item, which lets subscribers separate items
	/// that share a type, such as iomah and iomai.
	/// </summary>
	public event iomkq iomc;

	private void PcInterfaceItem_Click(object sender, EventArgs e)
	{
		ToolStripMenuItem item = (ToolStripMenuItem)sender;
		iomc?.Invoke((PcInterfaceType)item.Tag, item);
	}

	public event EventHandler iomd;

	/// <summary>
	/// Passes this instance, not the clicked item, as sender. The same forwarding pattern is used
	/// by most handlers below.
	/// </summary>
	void DeleteItem_Click(object sender, EventArgs e)
	{
		iomd?.Invoke(this, e);
	}

	public event EventHandler iome;

	private void AddGroupItem_Click(object sender, EventArgs e)
	{
		iome?.Invoke(this, e);
	}

	public event iomkr iomf;
	public event iomks iomg;

	/// <summary>
	/// Uses the same two-way dispatch as ModuleItem_Click, but passes the iocbgn from the iomky Tag
	/// to iomf or iomg.
	/// </summary>
	private void FactoryItem_Click(object sender, EventArgs e)
	{
		iomky info = ((ToolStripMenuItem)sender).Tag as iomky;
		if (info.iomb == iomkw.ioma)
		{
			iomf?.Invoke(info.ioma);
		}
		else if (info.iomb == iomkw.iomb)
		{
			iomg?.Invoke(info.ioma);
		}

	}

	public event EventHandler iomh;

	void CopyItem_Click(object sender, EventArgs e)
	{
		iomh?.Invoke(this, e);
	}

	public event EventHandler iomi;

	void AutodetectItem_Click(object sender, EventArgs e)
	{
		iomi?.Invoke(this, e);
	}

	public event EventHandler iomj;

	private void RenameItem_Click(object sender, EventArgs e)
	{
		iomj?.Invoke(this, e);
	}

	public event EventHandler iomk;

	void ReplaceSubModuleItem_Click(object sender, EventArgs e)
	{
		iomk?.Invoke(this, e);
	}

	public event EventHandler ioml;

	void ExportItem_Click(object sender, EventArgs e)
	{
		ioml?.Invoke(this, e);
	}

	public event EventHandler iomm;

	void ExportModulesItem_Click(object sender, EventArgs e)
	{
		iomm?.Invoke(this, e);
	}

	public event EventHandler iomn;

	private void AddDirectoryItem_Click(object sender, EventArgs e)
	{
		iomn?.Invoke(this, e);
	}

	public event EventHandler iomo;

	private void RenameDirectoryItem_Click(object sender, EventArgs e)
	{
		iomo?.Invoke(this, e);
	}

	public event EventHandler iomp;

	private void MoveDirectoryUpItem_Click(object sender, EventArgs e)
	{
		iomp?.Invoke(this, e);
	}

	public event EventHandler iomq;

	private void MoveDirectoryDownItem_Click(object sender, EventArgs e)
	{
		iomq?.Invoke(this, e);
	}

	public event EventHandler iomr;

	private void MultiAddItem_Click(object sender, EventArgs e)
	{
		iomr?.Invoke(this, e);
	}

	public event iomku ioms;

	/// <summary>
	/// recursive is true only when the item's Tag is exactly the string "All". iombe is created
	/// here without a Tag, so it passes false unless a caller sets that Tag first. Nothing is read
	/// when there are no subscribers.
	/// </summary>
	private void RemoveLinkItem_Click(object sender, EventArgs e)
	{
		if (ioms != null)
		{
			ToolStripMenuItem item = (ToolStripMenuItem)sender;
			bool recursive = item != null && item.Tag as string == "All";
			ioms(recursive);
		}
	}

	public event EventHandler iomt;

	private void SwapBusesItem_Click(object sender, EventArgs e)
	{
		iomt?.Invoke(this, e);
	}

	public event EventHandler iomu;

	private void MoveToOtherBusItem_Click(object sender, EventArgs e)
	{
		iomu?.Invoke(this, e);
	}

	public event EventHandler iomv;

	private void MoveModuleUpItem_Click(object sender, EventArgs e)
	{
		iomv?.Invoke(this, e);
	}

	public event EventHandler iomw;

	private void MoveModuleDownItem_Click(object sender, EventArgs e)
	{
		iomw?.Invoke(this, e);
	}

	public event EventHandler iomx;

	private void ConfigureStandardsItem_Click(object sender, EventArgs e)
	{
		iomx?.Invoke(this, e);
	}

	internal event Action<iomrc, iocalv> iomy;

	/// <summary>
	/// Lets other code in the assembly raise iomy directly. No menu item here is wired to it.
	/// </summary>
	internal void RaiseAction(iomrc target, iocalv action)
	{
		iomy?.Invoke(target, action);
	}

	public event EventHandler iomz;

	private void HideItem_Click(object sender, EventArgs e)
	{
		iomz?.Invoke(this, e);
	}

	public event EventHandler iomaa;

	private void HideEmptySlotsItem_Click(object sender, EventArgs e)
	{
		iomaa?.Invoke(this, e);
	}

	public event EventHandler iomab;

	private void RemoveAllModulesItem_Click(object sender, EventArgs e)
	{
		iomab?.Invoke(this, e);
	}

	public event EventHandler iomac;

	/// <summary>
	/// Acts only when the click came from iombp. Whatever a caller stored in iombp.Tag beforehand
	/// is sent as the event's sender and then cleared. A value set before one click is therefore
	/// delivered once, and the next click sends null.
	/// </summary>
	void ExpandAllItem_Click(object sender, EventArgs e)
	{
		if (sender == iombp)
		{
			iomac?.Invoke(iombp.Tag, e);
			iombp.Tag = null;
		}
	}

	public event EventHandler iomad;

	/// <summary>
	/// Ignores any sender other than iombo, so the event fires only for that item's own clicks.
	/// </summary>
	void CollapseAllItem_Click(object sender, EventArgs e)
	{
		if (sender == iombo)
		{
			iomad?.Invoke(iombp.Tag, e);
			iombp.Tag = null;
		}
	}
}
