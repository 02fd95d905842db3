/*
 * Handles the tree and toolbar events of the I/O configuration form: reordering modules within an
 * interface, opening module dialogs, creating a new module from the selected one and placing its
 * links, autodetection on an interface or measurement file, adding sub-interfaces, moving modules
 * between buses, bulk removal, and new, load and save of configurations. Most handlers take the
 * Tag of apc's selected node, cast it and its ioma to the expected model types, and return early
 * on any mismatch. The whole configuration lives in apr. Autodetect, new and load replace apr,
 * either through a compressed XML round trip when aqm supports it or through an IAcqIoConfig
 * passed by ref. RefreshView then rebuilds the tree, and the affected item is looked up again in
 * the new apr and selected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Crownwood.DotNetMagic.Controls;
using ICSharpCode.SharpZipLib.Zip;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia.View.Utility.TaskDialog;
using cytaRio.Shared.Gui.Controls;

public partial class iomjp : System.Windows.Forms.Form, iomie, iocamf, iocame, IEditPreprocessors
{
	#region Tree node drag and drop

	//move the dragged module up or down the tree
	private void iomfc(Node parentNode, Node movedNode, Node otherNode)
	{
		// A null sibling means the node is already first or last under its parent, so nothing is
		// swapped.
		if (otherNode == null)
			return;

		// Both indices are read before any Remove, so they are the original positions of the two
		// nodes, which then trade places.
		int movedIndex = parentNode.Nodes.IndexOf(movedNode);
		int otherIndex = parentNode.Nodes.IndexOf(otherNode);
		
		// The node with the lower index is removed and reinserted first, so the higher index stays
		// valid. Example of moving down with movedIndex 3 and otherIndex 4: other goes to 3,
		// pushing moved to 4, then moved is removed and reinserted at 4.
		if (movedIndex < otherIndex)
		{
			// Before each Remove, selection is put on the node that stays in the tree, and it ends
			// on the moved node.
			apc.SelectedNode = movedNode;
			otherNode.Remove();
			parentNode.Nodes.Insert(movedIndex, otherNode);
			
			apc.SelectedNode = otherNode;
			movedNode.Remove();
			parentNode.Nodes.Insert(otherIndex, movedNode);

			apc.SelectedNode = movedNode;
		}
		else
		{
			apc.SelectedNode = otherNode;
			movedNode.Remove();
			parentNode.Nodes.Insert(otherIndex, movedNode);

			apc.SelectedNode = movedNode;
			otherNode.Remove();
			parentNode.Nodes.Insert(movedIndex, otherNode);
		}

		apc.Invalidate();
	}

	private void iomfd(object sender, EventArgs e)
	{
		// Moves the selected node one place up; the next handler moves it down.
		iomff(apc.SelectedNode, true);
	}

	private void iomfe(object sender, EventArgs e)
	{
		iomff(apc.SelectedNode, false);
	}

	private void iomff(Node node, bool moveUp)
	{
		if (node == null)
			return;

		// Reads apc.SelectedNode rather than node; both callers pass the selected node, so the two
		// agree. Only links whose module is an iocagb can be moved.
		iomls moduleNode = apc.SelectedNode.Tag as iomls;
		if (moduleNode == null)
			return;

		iocals link = moduleNode.ioma as iocals;
		if (link == null)
			return;

		iocagb module = link.ioca as iocagb;
		if (module == null)
			return;

		Node parentNode = node.Parent;
		if (parentNode != null)
		{
			//get the communication interface
			iocix commInterface = null;
			// The parent is either an interface node or a protocol node. For a protocol node, the
			// interface is taken from its route (ioew.iocd).
			iomqx interfaceNode = parentNode.Tag as iomqx;
			iomqh protocolNode = parentNode.Tag as iomqh;
			if (interfaceNode != null)
			{
				commInterface = interfaceNode.ioma as iocix;
			}
			else if (protocolNode != null)
			{
				iociu protocol = protocolNode.ioma as iociu;
				if (protocol == null)
					return;

				commInterface = protocol.ioew.iocd;
			}

			if (commInterface == null)
				return;
			
			Node otherNode;
			if (moveUp)
			{
				// The model order is changed through iocb or iocc first, and then the tree nodes
				// are swapped to match.
				commInterface.iocb(module);
				otherNode = node.PreviousSiblingNode;
			}
			else
			{
				commInterface.iocc(module);
				otherNode = node.NextSiblingNode;
			}

			iomfc(parentNode, node, otherNode);
		}
	}

	#endregion Tree node drag and drop

	#region Tree events

	private void iomfg(object sender, EventArgs e)
	{
		iomls moduleNode = apc.SelectedNode.Tag as iomls;
		if (moduleNode == null)
			return;

		// The dialog's module comes either straight from the node, or through a link whose module
		// is an iocawm, using that module's ioca.
		iocavw module = moduleNode.ioma as iocavw;
		if (module == null)
		{
			//check if it is a iocavx/iocawm module
			iocals link = moduleNode.ioma as iocals;
			if (link != null)
			{
				iocawm linkedModule = link.ioca as iocawm;
				if (linkedModule != null)
					module = linkedModule.ioca;
			}
		}

		if (module == null)
			return;

		iomfh(module);
	}

	private void iomfh(iocavw module)
	{
		// global::iomfg is the dialog class, not this form's handler of the same name.
		global::iomfg dialog = new global::iomfg(module);
		bool accepted = dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK;

		// Both refresh calls run whether or not the dialog was accepted. Only the ioma call on the
		// module's tree node depends on OK.
		iomch(module);
		iomcn(module);

		dialog.Dispose();

		// The casted module's iocb link is used to find its node in the tree.
		Node node = iomcf(((iocawm)module).iocb);
		if (node != null)
		{
			iompr moduleNode = node.Tag as iompr;
			if (moduleNode != null && accepted)
				moduleNode.ioma();
		}
	}
	
	private void iomfi(object sender, EventArgs e)
	{
		iomls moduleNode = apc.SelectedNode.Tag as iomls;
		if (moduleNode == null)
			return;
		
		iocals link = moduleNode.ioma as iocals;
		if (link == null)
			return;

		// iocapb modules continue only when iocava.ioca allows their type, and the four module
		// types below are never used as a source.
		if (link.ioca is iocapb && !iocava.ioca(link.ioca.iojn))
			return;

		if (link.iocd == ModuleType.SAFELOGIC)
			return;
		if (link.iocd == ModuleType.ucoHistory)
			return;
		if (link.iocd == ModuleType.UcoExtProtBuffer)
			return;
		if (link.iocd == ModuleType.ublex)
			return;

		// The new node needs a parent node to be inserted under.
		Node parentNode = apc.SelectedNode.Parent;
		if (parentNode == null)
			return;
		
		//update the selected node
		iomfv();
		
		//create the new module
		iocalv newModule = apr.iocap(link.ioca);
		apr.iocz(newModule);
		
		//appropriate target module?
		iocix targetInterface = null;

		// Placement is tried in this order: a target interface from the link's iocja interface,
		// then the RTU types, then the iocahh hierarchy, then a search over all fieldbuses.
		iocja linkInterface = link.ioch as iocja;
		if (linkInterface != null)
		{
			targetInterface = linkInterface.iofl(link.ioca);
		}
		
		if (targetInterface != null)
		{
			// Only the new module's first link is attached to the target interface.
			iocals newLink = newModule.Links[0];
			if (linkInterface.iocac(newLink, targetInterface))
			{
				// Example: the parent has 3 nodes and the last one is the click-to-add
				// placeholder, so index becomes 2 and the new node goes in just before the
				// placeholder.
				int index = parentNode.Nodes.Count;

				//if the interface has no modules yet, the template for a new module exists!
				if (parentNode.LastNode != null && parentNode.LastNode.Text.Contains(global::iomf.ioma("ClickToAddModule")))
					index--;

				if (index >= 0)
				{
					Node newNode = iombf(parentNode, newLink, index);
					apc.SelectedNode = newNode;
					apc.Invalidate();
				}
			}
			else
			{
				// When the target interface refuses the link, the link goes to apr.ioce and that
				// interface's subtree is rebuilt.
				apr.ioce.iocac(newLink);
				iomcj(apr.ioce, false);
				apc.Invalidate();
			}
		}
		else if (
			(newModule.iojn == ModuleType.IoLogikRtu) ||
			(newModule.iojn == ModuleType.iTemp) ||
			(newModule.iojn == ModuleType.iLogicRtu)
			)
		{
			//assign RTU to an extra own RTU module
			string message = "";

			// RTU types are offered to the link interface's iocax. iock afterwards shows whether
			// the link was taken; if not, it falls back to apr.ioce.
			iocarg rtuInterface = link.ioch.iocax;

			iocals rtuLink = newModule.Links[0];
			if (rtuInterface.iocab(rtuLink, ref message))
				rtuInterface.iocac(rtuLink);

			if (rtuLink.iock)
			{
				iomcj(rtuInterface, true);
			}
			else
			{
				apr.ioce.iocac(rtuLink);
				iomcj(apr.ioce, true);
			}
		}
		else if (newModule is iocahh)
		{
			// iocaos modules get ioef set to -1 before the parent's iodi checks them with iocci.
			if (newModule is iocaos)
				(newModule as iocaos).ioef = -1;

			iocahh parentModule = link.ioca as iocahh;
			// If there is no parent with an iodi, or iocci refuses, the new module is removed from
			// apr again. The method returns without changing the selection.
			if (parentModule == null || parentModule.iodi == null || !parentModule.iodi.iocci(newModule))
			{
				//module has no allowed address
				apr.iocaa(newModule);
				return;
			}
			
			//get device module
			iocalv deviceModule = parentModule.iodi as iocalv;
			// Follows the iodi chain up until a module that is not an iocahh, and refreshes that
			// device module.
			while (deviceModule is iocahh)
				deviceModule = ((iocahh)deviceModule).iodi as iocalv;
					
			iomch(deviceModule);
		}
		else
		{
			// iocahi children are checked and refreshed the same way, but they return right after
			// the refresh, so the final selection step is skipped.
			iocahi childModule = link.ioca as iocahi;
			if (childModule != null && childModule.iodi != null)
			{
				if (!childModule.iodi.iocci(newModule))
				{
					apr.iocaa(newModule);
					return;
				}

				//get device module
				iocalv deviceModule = childModule.iodi as iocalv;
				while (deviceModule is iocahi)
					deviceModule = ((iocahi)deviceModule).iodi as iocalv;

				iomch(deviceModule);
				return;
			}

			string message = "";
			List<iocarg> changedInterfaces = new List<iocarg>();
			// Each link not yet assigned (iock false) goes to the first fieldbus in apr.iocd whose
			// iocab accepts it.
			for (int i = 0; i < newModule.Links.Length; i++)
			{
				iocals moduleLink = newModule.Links[i];

				if (moduleLink.iock)
					continue;
				
				//check interfaces for an unused link
				foreach (iocarg fieldbus in apr.iocd)
				{
					if (fieldbus.iocab(moduleLink, ref message))
					{
						//assign to interface
						fieldbus.iocac(moduleLink);
						// Both branches break out of the search after assignment. The Contains
						// check keeps each fieldbus in the list only once.
						if (changedInterfaces.Contains(fieldbus))
							break;
						changedInterfaces.Add(fieldbus);
						break;
					}
				}

				if (!moduleLink.iock)
				{
					//none found: add an own fieldbus interface
					if (i == 0)
					{
						apr.ioce.iocac(moduleLink);
						if (!changedInterfaces.Contains(apr.ioce))
							changedInterfaces.Add(apr.ioce);
					}
				}
			}

			//update all changed
			foreach (iocarg fieldbus in changedInterfaces)
				iomcj(fieldbus, true);
		}
		
		//select the new module
		iocals firstLink = newModule.Links[0];
		Node linkNode = iomcf(firstLink);
		if (linkNode != null)
			apc.SelectedNode = linkNode;
	}
	
	private void iomfj(object sender, EventArgs e)
	{
		iomls moduleNode = apc.SelectedNode.Tag as iomls;
		if (moduleNode == null)
			return;
		
		// Measurement file nodes go to their own scan in iomfl.
		iomaoi measurementFile = moduleNode.ioma as iomaoi;
		if (measurementFile != null)
		{
			iomfl(measurementFile);
			return;
		}
		
		iocarf submitInterface = null;
		
		// A fieldbus scans through its first iocc entry. A link is only used for the ucoHistory
		// and UcoExtProtBuffer types, through its ioch.
		iocarg fieldbus = moduleNode.ioma as iocarg;
		if (fieldbus != null)
		{
			submitInterface = fieldbus.iocc[0];
		}
		else if (moduleNode.ioma is iocarf)
		{
			//submit from device module
			submitInterface = (iocarf)moduleNode.ioma;
		}
		else if (moduleNode.ioma is iocals)
		{
			iocals rtuLink = (iocals)moduleNode.ioma;
			if (rtuLink.iocd == ModuleType.ucoHistory || rtuLink.iocd == ModuleType.UcoExtProtBuffer)
			{
				submitInterface = rtuLink.ioch;
			}
		}
		
		if (submitInterface == null)
			return;

		//SDC does not support autodetect and writing FO configuration on SD card
		ioczp sdCard = submitInterface as ioczp;
		// An ioczp whose ioca() returns false stops the scan with an error box.
		if (sdCard != null && !sdCard.ioca())
		{
			MessageBox.Show(this, global::iomf.ioma("AutoDetectOnSDCNotPossible"), global::iomf.ioma("AutodetectTaskTitle"),
				MessageBoxButtons.OK, MessageBoxIcon.Error);
			return;
		}

		//autodetect cannot be done while the acquisition is running
		if (iomhv())
		{
			//show dialog with options:
			//0: do not stop
			//1: stop now
			string commands = global::iomf.ioma("AutodetectTaskNoStop") + "|" + global::iomf.ioma("AutodetectTaskStop");
			// A negative choice means the dialog was dismissed. 0 continues while running. 1 stops
			// aqn, and a failed stop aborts with the exception message.
			int choice = qualelia.View.Utility.TaskDialog.cTaskDialog.ShowCommandBox(ape, global::iomf.ioma("AutodetectTaskTitle"),
				global::iomf.ioma("AutodetectTaskMain"), global::iomf.ioma("AutodetectTaskContent"), "", 
				"", "", commands, true, eSysIcons.Warning, eSysIcons.Question);
			if (choice < 0)
				return;

			if (choice == 1)
			{
				try
				{
					aqn.Stop();
				}
				catch (Exception exc)
				{
					MessageBox.Show(this, exc.Message,
						apt.iomau.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			}
		}

		try
		{
			// Update repaints the form before the wait cursor is shown for the blocking scan.
			Update();

			using (new WaitCursor())
				iomfk(submitInterface);
		}
		catch (Exception exc)
		{
			MessageBox.Show(this, exc.Message,
				apt.iomau.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			return;
		}
		
		//update I/O configuration tree
		RefreshView(true, true);

		//select the submit interface
		fieldbus = apr.iocf(submitInterface.ioca);
		if (fieldbus != null)
		{
			int linkNr = submitInterface.ioca.LinkNr;
			// LinkNr must be a valid index into the new fieldbus's iocc list.
			if (linkNr < fieldbus.iocc.Count)
			{
				submitInterface = fieldbus.iocc[linkNr];
				Node node = iomcc(submitInterface);
				if (node != null)
				{
					apc.SelectedNode = node;

					//expand submit interface
					if (submitInterface.ioca(true))
					{
						// The node and its iommg module children are expanded only when ioca(true)
						// returned true.
						node.Expand();

						foreach (Node childNode in node.Nodes)
						{
							//expand the modules
							if (childNode.Tag is iommg)
							{
								childNode.ExpandAll();
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Starts automatic scan of interface for I/O configuration
	/// </summary>
	/// <param name="submitInterface"></param>
	private void iomfk(iocarf submitInterface)
	{
		// The compressed path serializes apr with ioccc, lets the manager update the XML in place,
		// and rebuilds apr from it with ioccd.
		if (aqm is IIoManagerCompressedXml xmlManager)
		{
			var compressedXml = apr.ioccc();
			xmlManager.AutoDetectOnInterfaceCompressed(ref compressedXml, (int)submitInterface.ioca);
			apr = iocagx.ioccd(compressedXml);
			return;
		}

		IAcqIoConfig acqConfig = apr;
		// If the object returned through the ref is not an iocagx, the as cast leaves apr null.
		aqm.AutoDetectOnInterface(ref acqConfig, (int)submitInterface.ioca);
		apr = acqConfig as iocagx;
	}

	/// <summary>
	/// Scan one measurement file
	/// </summary>
	/// <param name="measurementFile"></param>
	private void iomfl(iomaoi measurementFile)
	{
		if (measurementFile == null)
			return;

		int codeModuleNr;
		int codeLinkNr;

		//autodetect cannot be done while the acquisition is running
		if (iomhv())
		{
			//show dialog with options:
			//0: do not stop
			//1: stop now
			string commands = global::iomf.ioma("AutodetectTaskNoStop") + "|" + global::iomf.ioma("AutodetectTaskStop");
			int choice = qualelia.View.Utility.TaskDialog.cTaskDialog.ShowCommandBox(ape, global::iomf.ioma("AutodetectTaskTitle"),
				global::iomf.ioma("AutodetectTaskMain"), global::iomf.ioma("AutodetectTaskContent"), "", 
				"", "", commands, true, eSysIcons.Warning, eSysIcons.Question);
			if (choice < 0)
				return;

			if (choice == 1)
			{
				try
				{
					aqn.Stop();
				}
				catch (Exception exc)
				{
					MessageBox.Show(this, exc.Message,apt.iomau.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			}
		}


		try
		{
			Update();

			using (new WaitCursor())
			{
				// Module and link numbers are saved before the scan, because apr is replaced and
				// the old objects cannot be used for selection afterwards. If the link's module is
				// not an iocgp, the module number is -1 and linkArgs is null.
				var fiberModule = ((iocals)measurementFile.ioma.iocq).ioca as iocgp;
				codeModuleNr = fiberModule?.ModuleNr ?? -1;
				codeLinkNr = measurementFile.ioma.iocaa;
				var linkArgs = fiberModule?.ioca(measurementFile.ioma.iocaa);

				// Only a manager implementing IIoManagerCompressedXml2 scans. Otherwise apr is
				// left unchanged, but the view is still refreshed.
				if (aqm is IIoManagerCompressedXml2 compManager2)
				{
					var compressedXml = apr.ioccc();
					compManager2.AutoDetectOnInterfaceCompressed(ref compressedXml, linkArgs);
					apr = iocagx.ioccd(compressedXml);
				}
			}
		}
		catch (Exception exc)
		{
			MessageBox.Show(this, exc.Message, apt.iomau.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			return;
		}

		//update I/O configuration tree
		RefreshView(true, true);

		//select the submit interface
		var fc = apr.ioca(codeModuleNr) as iocgp;
		if (fc != null)
		{
			var sub = fc.Links[0] as iocgn;
			var cardNode = iomcf(sub);

			// codeLinkNr must index both the card node's children and sub.ioca before the node is
			// expanded.
			if (cardNode != null && codeLinkNr < cardNode.Nodes.Count && codeLinkNr < sub.ioca.Length)
			{
				bool attempted = sub.ioca[codeLinkNr].iocg(true);

				if (attempted)
				{
					//expand submit interface
					cardNode = cardNode.Nodes[codeLinkNr];
					cardNode.Expand();

					foreach (Node childNode in cardNode.Nodes)
					{
						//expand the modules
						if (childNode.Tag is iommg)
						{
							childNode.ExpandAll();
						}
					}
				}
			}
		}
	}
	
	private void iomfm(object sender, EventArgs e)
	{
		// Renames the selected module through the FobMModuleControl registered in apk. The node
		// text follows only when ecv reports success.
		iomms moduleNode = apc.SelectedNode.Tag as iomms;
		if (moduleNode == null)
			return;
		
		iocxx module = moduleNode.ioma as iocxx;
		if (module == null)
			return;

		FobMModuleControl moduleControl = apk["FobMModuleControl"] as FobMModuleControl;
		if (moduleControl == null)
			return;

		if (moduleControl.ecv(module))
			apc.SelectedNode.Text = module.ioca;
	}

	private void iomfn(object sender, EventArgs e)
	{
		// Focus goes to the tree and label editing is switched on before BeginEdit starts editing
		// the selected node.
		apc.Focus();
		Node node = apc.SelectedNode;
		apc.LabelEdit = true;
		node.BeginEdit();
	}

	private void iomfo(object sender, EventArgs e)
	{
		Node node = apc.SelectedNode;
		if (node == null)
			return;

		// On a protocol node, the new interface goes under the protocol's route interface. On an
		// interface node, it goes under that interface, using the protocol from its iocj.ioce.
		iomqh protocolNode = node.Tag as iomqh;
		iomqx interfaceNode = node.Tag as iomqx;
		iocix parentInterface = null;
		iociu protocol = null;
		if (protocolNode != null)
		{
			protocol = protocolNode.ioma as iociu;
			if (protocol == null)
				return;
			parentInterface = protocol.ioew.iocd;
		}
		else if (interfaceNode != null)
		{
			iocix selectedInterface = interfaceNode.ioma as iocix;

			protocol = selectedInterface.iocj.ioce as iociu;
			parentInterface = selectedInterface;
		}
		else
			return;

		if (protocol == null)
			return;

		if (parentInterface == null)
			return;

		iociy route = protocol.ioew;

		// Picks the first free suffix. Example: parent iocg "COM1" with children COM1_0 and COM1_1
		// gives COM1_2. If all 10000 suffixes are taken, uniqueName stays empty.
		string newName = parentInterface.iocg + "_";
		string uniqueName = "";
		for (int i = 0; i < 10000; i++)
		{
			bool exists = false;
			foreach (iocix child in parentInterface.ioch)
			{
				if (child.iocg.Equals(newName + i.ToString()))
					exists = true;
			}

			if (!exists)
			{
				uniqueName = newName + i.ToString();
				break;
			}
		}

		iocix newInterface = new iocix(route, uniqueName);
		parentInterface.ioca(newInterface);

		// The interface added by ioca is taken to be last in ioch, so its node is inserted at
		// Count - 1.
		int index = parentInterface.ioch.Count - 1;
		apc.SelectedNode = iombb(node, newInterface, index);
	}

	private void iomfp(Node node, ref List<iocix> interfaces)
	{
		//check the attached interface
		iomqx interfaceNode = node.Tag as iomqx;
		// Recursively makes visible every interface node whose interface is in the list.
		if (interfaceNode != null)
		{
			iocix attachedInterface = interfaceNode.ioma as iocix;
			
			if (interfaces.Contains(attachedInterface))
				apc.EnsureDisplayed(node);
		}

		//also check the child nodes
		foreach (Node childNode in node.Nodes)
			iomfp(childNode, ref interfaces);
	}

	private void iomfq(object sender, EventArgs e)
	{
		iomrc busNode = apc.SelectedNode.Tag as iomrc;
		if (busNode == null)
			return;

		// Every module on the selected bus moves to the other one. Bus 0 goes to 1, and any other
		// bus number goes to 0.
		int otherBus = (busNode.iomp == 0)
			?1:0;

		foreach (iocsa module in busNode.iomo.iodr)
		{
			if (module.BusNr == busNode.iomp)
				module.BusNr = otherBus;
		}

		// The parent's children are cleared and rebuilt by iombp from the changed BusNr values.
		// The same bus index is then selected again if it still exists.
		Node parentNode = apc.SelectedNode.Parent;
		apc.ClearSelection();
		parentNode.Nodes.Clear();
		iombp(parentNode, busNode.iomo as iocry, busNode.iomq);
		if (busNode.iomp < parentNode.Nodes.Count)
			apc.SelectedNode = parentNode.Nodes[busNode.iomp];
	}
	
	private void iomfr(object sender, EventArgs e)
	{
		iomrc busNode = apc.SelectedNode.Tag as iomrc;
		if (busNode == null)
			return;

		foreach (iocsa module in busNode.iomo.iodr)
		{
			// Swaps buses 0 and 1 for every module in iomo.iodr. Any value other than 0 becomes 0;
			// for example BusNr 2 becomes 0.
			module.BusNr = (module.BusNr == 0) ? 1 : 0;
		}

		Node parentNode = apc.SelectedNode.Parent;
		apc.ClearSelection();
		parentNode.Nodes.Clear();
		iombp(parentNode, busNode.iomo as iocry, busNode.iomq);
		if (busNode.iomp < parentNode.Nodes.Count)
			apc.SelectedNode = parentNode.Nodes[busNode.iomp];
	}

	private void iomfs(object sender, EventArgs e)
	{
		iommd groupNode = apc.SelectedNode.Tag as iommd;
		if (groupNode == null)
			return;

		iocarg fieldbus = groupNode.ioma as iocarg;
		if (fieldbus == null)
			return;

		// Hides the group by clearing the fieldbus's iocg flag and hiding its node, without
		// removing any modules.
		fieldbus.iocg = false;
		apc.SelectedNode.Visible = false;
	}

	private void iomft(object sender, EventArgs e)
	{
		// Toggles the shared IoConfig.iocao flag and rebuilds through iomcl.
		IoConfig.iocao = !IoConfig.iocao;
		iomcl();
	}

	private void iomfu(object sender, EventArgs e)
	{
		iommd groupNode = apc.SelectedNode.Tag as iommd;
		if (groupNode == null)
			return;

		iocarg fieldbus = groupNode.ioma as iocarg;
		if (fieldbus == null)
			return;

		string title = global::iomf.ioma("TitleIOManager");
		// Drops the final six characters of the resource title before using it in the dialogs.
		title = title.Remove(title.Length - 6, 6);
		if (MessageBox.Show(this,
				global::iomf.ioma("RemoveAllModulesWarning", fieldbus.ioccz),
				title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) 
				== DialogResult.No)
			return;
		
		//remove all..
		List<iocarf> submits = apl == cp.iomb ? fieldbus.iocc : fieldbus.ioce;
		// Iterating from the last index keeps lower indices valid if iocaa shrinks these lists.
		// Links with iocd 0 are skipped.
		for (int i = submits.Count - 1; i >= 0; i--)
		{
			iocarf submitInterface = submits[i];
			for (int j = submitInterface.iocac.Count - 1; j >= 0; j--)
			{
				iocals link = submitInterface.iocac[j];
				if (link.iocd != 0)
					apr.iocaa(link.ioca);
			}
		}

		bool removeOthers = false;
		bool asked = false;

		// The user is asked at most once, at the first link with non-zero iocd. asked breaks both
		// loops. With no such link, removeOthers stays false.
		submits = apl == cp.iomb ? fieldbus.ioce : fieldbus.iocc;
		for (int i = submits.Count - 1; i >= 0; i--)
		{
			iocarf submitInterface = submits[i];
			for (int j = submitInterface.iocac.Count - 1; j >= 0; j--)
			{
				if (submitInterface.iocac[j].iocd != 0)
				{
					removeOthers = (MessageBox.Show(this,
						global::iomf.ioma(apl == cp.iomb ? "RemoveOutputModulesQuestion" : "RemoveInputModulesQuestion", fieldbus.ioccz),
						title, MessageBoxButtons.YesNo, MessageBoxIcon.Question)
						== DialogResult.Yes);
					asked = true;
					break;
				}
			}
			if (asked)
				break;
		}

		if (removeOthers)
		{
			for (int i = submits.Count - 1; i >= 0; i--)
			{
				iocarf submitInterface = submits[i];
				for (int j = submitInterface.iocac.Count - 1; j >= 0; j--)
				{
					iocals link = submitInterface.iocac[j];
					if (link.iocd != 0)
						apr.iocaa(link.ioca);
				}
			}
		}

		//update the tree
		iomcj(fieldbus, false);
	}

	private void iomfv()
	{
		//update the control
		if (aox.Controls.Count > 0)
		{
			iomid activeView = aox.Controls[0] as iomid;
			if (activeView != null)
				activeView.iomay();
		}
	}
	private void iomfw()
	{
		if (apc.SelectedNode == null)
			return;

		// Replays the node-selection handler iomad for the current node.
		iomad(apc, new NodeEventArgs(apc.SelectedNode));
	}

	private bool iomfx()
	{
		// Gate for replacing the configuration. It returns false with no configuration. Locked
		// modules (ioccs) need the UnlockModules right plus a Yes answer; without that right, an
		// error is shown.
		if (apr == null)
			return false;

		if (apr.ioccs())
		{
			if (apx.HasRight(PdaServerRightsFlag.UnlockModules))
			{
				if (MessageBox.Show(this, global::iomf.ioma("ErrCommandNotAllowedAskUnlockModules"), Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				{
					return false;
				}
			}
			else
			{
				MessageBox.Show(this, global::iomf.ioma("ErrCommandNotAllowedForLockedModules"), Text,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}
		return true;
	}

	#endregion Tree events

	#region Toolbar button events

	private void iomfy(object sender, EventArgs e)
	{
		if (!iomfx())
			return;
		
		//does the acquisition run?
		bool running = iomhv();
		
		// The command box takes pipe-separated options. The stop-and-autodetect option and its
		// warning are added only while acquisition runs.
		string commands = global::iomf.ioma("NewConfigEmpty") + "|" + global::iomf.ioma("NewConfigAutodetect");
		string comment = "";
		if (running)
		{
			//show dialog with options:
			//0: create empty config with no servers
			//1: create empty config without servers, then autodetect
			//2: stop and autodetect
			commands += "|" + global::iomf.ioma("NewConfigStopAndAutodetect");
			comment = global::iomf.ioma("NewConfigAcquisitionWarning");
		}
		// Turns literal backslash-n sequences from the resource strings into real line breaks.
		commands = commands.Replace("\\n", "\n");

		int choice = qualelia.View.Utility.TaskDialog.cTaskDialog.ShowCommandBox(ape, global::iomf.ioma("Menu.New"),
			global::iomf.ioma("NewConfigTaskMain"), "", "", comment, "", commands, 
			true, eSysIcons.Question, eSysIcons.Warning);
		if (choice < 0)
			return;

		bool emptyConfig = false;

		// Choice 0 asks for an empty configuration. 1 autodetects without stopping. 2 stops aqn
		// first and aborts if the stop fails.
		switch (choice)
		{
			case 0:
				emptyConfig = true;
				break;
			case 1:
				break;
			case 2:
				if (running)
				{
					try
					{
						aqn.Stop();
					}
					catch (Exception exc)
					{
						MessageBox.Show(this, exc.Message, aqs.Text,
							MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
				}
				break;
		}

		try
		{
			using (new WaitCursor())
			{
				if (aqm is IIoManagerCompressedXml xmlManager)
				{
					var compressedXml = xmlManager.AutoDetectIOConfigurationXmlCompressed(emptyConfig);
					apr = iocagx.ioccd(compressedXml);
				}
				else
				{
					apr = aqm.AutoDetectIOConfiguration() as iocagx;
				}

				// arl is read and cleared before RefreshView. If it was set, iomgf and iomp run
				// after the refresh.
				bool pendingStart = arl;
				arl = false;
				RefreshView(true, false);

				if (pendingStart)
				{
					iomgf();
					iomp();
				}

				// A new configuration has no file, so the save dialog starts without a name.
				configPath = "";
			}
		}
		catch (Exception exc)
		{
			MessageBox.Show(this, exc.Message, "Error creating new I/O configuration",
				MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}

	private void iomfz(object sender, EventArgs e)
	{
		if (!iomfx())
			return;

		if (aoo.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
		{
			//load the configuration
			try
			{
				using (new WaitCursor())
				{
					Update();
					// The loaded configuration is validated by aqm (second argument true) before
					// it replaces apr, through the compressed XML route when supported.
					iocagx loadedConfig = iomga(aoo.FileName);
					if (aqm is IIoManagerCompressedXml xmlManager)
					{
						var compressedXml = loadedConfig.ioccc();
						xmlManager.ValidateIOConfigurationCompressed(ref compressedXml, true, null);
						loadedConfig = iocagx.ioccd(compressedXml);
					}
					else
					{
						IAcqIoConfig acqConfig = loadedConfig;
						aqm.ValidateIOConfiguration(ref acqConfig, true, null);
						loadedConfig = acqConfig as iocagx;
					}

					// When iocdn yields options, the user picks from them through iomgv, and iocdq
					// applies the selection.
					if (loadedConfig.iocdn().Any())
					{
						var selectedOptions = iomgv(
							this,
							aqt.Text,
							loadedConfig.iocdn().Select(option => option.ibb.ioca),
							true);
						loadedConfig.iocdq(selectedOptions);
					}
					apr = loadedConfig;

					bool pendingStart = arl;
					arl = false;
					RefreshView(true, false);

					if (pendingStart)
					{
						iomgf();
						iomp();
					}
					configPath = aoo.FileName;			//new name
				}
			}
			catch (Exception exc)
			{
				MessageBox.Show(this, exc.Message, "Error loading IO configuration",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}

	private iocagx iomga(string fileName)
	{
		// The extension test ignores case, so ".ZIP" also counts. Other files are read directly by
		// iocbu.
		if (String.Compare(Path.GetExtension(fileName), ".zip", true) == 0)
		{
			using (ZipFile zip = new ZipFile(fileName))
			{
				var result = iomgb(zip);
				if (result != null)
					return result;
				// A zip file with no usable configuration raises an error, which the load handler
				// shows in a message box.
				throw new Exception("No I/O configuration found in this zip file.");
			}
		}
		else
			return iocagx.iocbu(fileName);
	}

	private iocagx iomgb(ZipFile zip)
	{
		foreach (ZipEntry entry in zip)
		{
			// Only top-level entries are considered; names containing either path separator are
			// skipped.
			if (!entry.Name.Contains("\\") && !entry.Name.Contains("/"))
			{
				// The first top-level .io entry wins and is parsed as XML with no resolver, so
				// external references are not fetched.
				if (entry.Name.EndsWith(".io"))
				{
					Stream xs = zip.GetInputStream(entry);
					XmlDocument doc = new XmlDocument();
					doc.XmlResolver = null;
					doc.Load(xs);
					return iocagx.iocbv(doc);
				}
				else if (entry.Name.EndsWith(".zip"))
				{
					// A nested zip named Project* or PdaServer* is extracted to a temp file and
					// searched recursively. Example: outer.zip holding Project1.zip holding a.io.
					// Its result is returned even when null, which ends the outer search.
					if (entry.Name.StartsWith("Project") || entry.Name.StartsWith("PdaServer"))
					{
						Stream xs = zip.GetInputStream(entry);
						string tempFile = Path.GetTempFileName();
						using (FileStream fs = System.IO.File.OpenWrite(tempFile))
						{
							xs.CopyTo(fs);
						}
						try
						{
							using (ZipFile zipIn = new ZipFile(tempFile))
							{
								return iomgb(zipIn);
							}
						}
						finally
						{
							// The temp file is deleted in finally, and any error from the delete
							// is ignored.
							try
							{
								System.IO.File.Delete(tempFile);
							}
							catch (Exception) { }
						}
					}
				}
			}
		}
		return null;
	}

	private void iomgc(object sender, EventArgs e)
	{
		iomfv();

		// Holding Shift or Ctrl passes true to iomgd as the relative-save flag.
		bool save_relative = (ModifierKeys & (Keys.Shift|Keys.Control)) != 0;

		aop.FileName = configPath;
		// No overwrite prompt is shown, so an existing file is saved over without asking.
		aop.OverwritePrompt = false;
		if (aop.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
		{
			try
			{
				iomgd(aop.FileName, save_relative );
				configPath = aop.FileName;			//new name
			}
			catch (Exception exc)
			{
				MessageBox.Show(this, exc.Message, "Error saving IO configuration",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		// Clearing and then reassigning the same node resets the tree selection after the dialog
		// closes.
		Node selectedNode = apc.SelectedNode;
		apc.ClearSelection();
		apc.SelectedNode = selectedNode;
	}
	#endregion Toolbar button events		
}
