/*
 * Serves as the iocvi stored in iocwu.iocl while an instance lives. The constructor registers it,
 * and Dispose clears the slot only if it still holds this instance, so a later registration is not
 * erased. Most members return fixed values. ioil forwards XML through the diagnose provider and
 * returns null when there is none.
 */
using System;
using System.Net;

using qualelia.Client;
using qualelia;
using qualelia.IoConfiguration;

internal class iomhs : iocvi, IDisposable {
	private iocvq module;

	public iomhs(iocvq mod) {
		module = mod;
		iocwu.iocl = this;
	}

	public void Dispose() {
		if (iocwu.iocl == this) {
			iocwu.iocl = null;
		}
	}

	public bool ioii(iocwt which, bool activeOnly) {
		return false;
	}

	public byte[] ioij(iocwt which, int module, ref byte[] data) {
		return null;
	}

	public IPAddress ioik() {
		// IPAddress.Parse throws FormatException for a host name such as "localhost".
		return IPAddress.Parse(this.module.IpAddress);
	}

	public string ioil(SendXmlFileArgs args) {
        IDiagnoseProvider3 diagnose = iomjp.ape.iomhb(false) as qualelia.IDiagnoseProvider3;
		if (diagnose != null) {
            return diagnose.DoCommandEx(DiagCommandType.SendXmlFile, args) as string;
		} 
		return null;
	}

	public bool ioim(iocava igm) {
		return true;
	}

	public void ioin() {
	}

    public bool ioio(PhysId ch, int cycle) {
		return false;
	}
}
