/*
 * Tracks the protocol of each active link and keeps it in step with the hardware. On setup it
 * records each link's configured protocol. Each diagnose round appends one read request per
 * supported link. Each matching reply is parsed, and any change is pushed back into the link's
 * module.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

internal class iomje: iomjl
{
	/// <summary>
	/// Position in the request list of this class's first link request, or -1 when none were added.
	/// </summary>
	protected int firstLinkRequest = -1;
	/// <summary>
	/// One slot per entry in Links, indexed the same way; links that are skipped keep 0.
	/// </summary>
	protected int[] linkProtocols = new int[0];

	public iomje()
	{
	}
    public override void iomax(object owner, object data)
	{
		base.iomax(owner, data);
		this.linkProtocols = new int[this.iomcz.Links.Length];
		for (int i = 0; i < this.iomcz.Links.Length; i++)
		{
			iocyb link = this.iomcz.Links[i] as iocyb;
			// Same filter as in the request and reply methods, which keeps the three loops
			// aligned.
			if (link != null && (bool) link.iock && link.iocc == (iocahb) 1)
			{
				iocxh module = link.ioch as iocxh;
				if (module != null)
				{
					if (module is iocwu)
					{
						this.linkProtocols [i] = (int)module.iocb;
					}
					else
					{
						this.linkProtocols [i] = (int)module.ioeq;
					}
					link.iocar();
					iomjp.ape.iomhd(module);
				}
			}
		}
	}

	protected override void iomar(qualelia.IDiagnoseProvider provider, System.Collections.Generic.List<qualelia.DiagnoseRequest> requests, ref int index)
	{
		base.iomar(provider, requests, ref index);
		// Base requests come first, so link requests begin at the current count.
		this.firstLinkRequest = requests.Count;
		for (int i = 0; i < this.iomcz.Links.Length; i++)
		{
			iocyb link = this.iomcz.Links[i] as iocyb;
			if (link != null && (bool) link.iock && link.iocc == (iocahb) 1)
			{
				qualelia.DiagnoseRequest request = new qualelia.DiagnoseRequest();
				if (link.iocj.InterfaceType == qualelia.IoConfiguration.PcInterfaceType.qualeliaFOB_D)
				{
					request.RequestType = qualelia.DiagnoseRequestType.FobNetProtocol;
					request.Id = (int) link.ioch.ioca;
					request.Offset = 578;
					request.Size = 2;
				}
				else if (link.iocj.InterfaceType == qualelia.IoConfiguration.PcInterfaceType.PCI_SD)
				{
					request.RequestType = qualelia.DiagnoseRequestType.ComConfiguration;
					request.Id = (int) link.ioch.ioca;
					// Each link has its own 32768-byte block after a 131072-byte base; LinkNr 2
					// gives 196608.
					request.Offset = 131072 + link.ioch.ioca.LinkNr * 32768;
					request.Size = 4;
				}
				else
				{
					continue;
				}
				requests.Add(request);
			}
		}
		// No supported links means replies must not be parsed at all.
		if (requests.Count == this.firstLinkRequest)
		{
			this.firstLinkRequest = -1;
		}
	}

	public override void iomac(string name, int id, object[] results)
	{
		base.iomac(name, id, results);
		// Replies for other ids belong to other requests and are ignored here.
		if (id != this.iomdh)
		{
			return;
		}
		if (this.firstLinkRequest < 0)
		{
			return;
		}
		bool changed = false;
		int resultIndex = this.firstLinkRequest;
		for (int i = 0; i < this.iomcz.Links.Length; i++)
		{
			iocyb link = this.iomcz.Links[i] as iocyb;
			// The reply index advances only for links that produced a request, in the same order.
			if (link != null && (bool) link.iock && link.iocc == (iocahb) 1 && results.Length > resultIndex
				&& (link.iocj.InterfaceType == qualelia.IoConfiguration.PcInterfaceType.qualeliaFOB_D
					|| link.iocj.InterfaceType == qualelia.IoConfiguration.PcInterfaceType.PCI_SD))
			{
				byte[] buffer = results[resultIndex++] as byte[];
				if (buffer != null)
				{
					if (link.ioch.ioca.InterfaceType == qualelia.IoConfiguration.PcInterfaceType.qualeliaFOB_D)
					{
						int protocol = (int) buffer[0];
						if (this.linkProtocols[i] != protocol)
						{
							this.linkProtocols [i] = protocol;
							changed = true;
							link.iojh(protocol);
						}
					}
					else if (link.ioch.ioca.InterfaceType == qualelia.IoConfiguration.PcInterfaceType.PCI_SD)
					{
						// High nibble of the second byte plus one: 0x20 gives 3. Values of 5 and
						// above are ignored.
						int protocol = (buffer[1] >> 4) + 1;
						if (protocol < 5 && this.linkProtocols[i] != protocol)
						{
                            this.linkProtocols[i] = protocol;
							
							changed = true;
							((iocwu)link.ioch).iocb = (qualelia.IoConfiguration.FobLinkProtocolEnum) protocol;
							iomjp.ape.iomhe(link.ioch as iocwt);
						}
					}
				}
			}
		}
		// Refresh once after all links, not once per change.
		if (changed)
		{
			this.ioml();
		}
	}

	protected override void iomae(object sender, PropertyValueChangedEventArgs e)
    {
		// A protocol edited in the property grid always goes to link 0's module.
		if (e.ChangedItem.PropertyDescriptor.Name == "LinkProtocol")
		{
			iomjp.ape.iomhe(this.iomcz.Links[0].ioch as iocwt);
			this.ioml();
		}
		else
		{
			base.iomae(sender, e);
		}
    }
}
