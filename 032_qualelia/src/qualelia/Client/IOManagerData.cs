using System.Windows.Forms;
using qualelia.Certificates;

namespace qualelia.Client
{
	/// <summary>
	/// What the certificates page (CertificatesControl) needs from the window that shows it: the
	/// certificate store, the server and its diagnose provider, the rights and the owner window.
	/// The I/O manager shows it for OPC UA certificates, the client's data store dialog (ibagh) for
	/// data store certificates.
	/// </summary>
	public abstract class IOManagerData
	{
		public abstract bool IsReadOnly { get; }
		public abstract ICertifiable GetCertificateStore();
		public abstract IDiagnoseProvider3 RetrieveDiagProvider();
		/// <summary>The certificates are OPC UA ones ("used by" asks for I/O users, else data store users).</summary>
		public abstract bool IsOPCUA { get; }
		/// <summary>Files are taken from the OPC UA side, so their paths stay local (no UNC path).</summary>
		public abstract bool OPCUA { get; }
		public abstract IWin32Window MainForm { get; }
		public abstract IPdaServerManager2 ServerManager { get; }
		public abstract string HostName { get; }
		public abstract void SetButtonOffsets();
		public abstract void OpenUsedByFile(string path);
	}
}
