using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using qualelia;
using qualelia.Certificates;
using qualelia.Client;

/// <summary>
/// What the certificates page (032's CertificatesControl) needs from the data store dialog that shows
/// it (ibagn.Instance): its archiver configuration as certificate store, its server, its rights.
/// Certificates of data stores are no OPC UA certificates, so "used by" asks for data store users (DS).
/// </summary>
internal class ibagh : IOManagerData
{
	private static ibaau Server
	{
		get { return ibagn.Instance?.Server; }
	}

	public override bool IsReadOnly
	{
		get { return ibagn.Instance == null || ibagn.Instance.IsReadOnly; }
	}

	public override ICertifiable GetCertificateStore()
	{
		return ibagn.Instance?.Certifiable;
	}

	/// <summary>The server's diagnose provider; null while not connected.</summary>
	public override IDiagnoseProvider3 RetrieveDiagProvider()
	{
		ibaau server = Server;
		if (server == null || !server.Connected)
			return null;
		return server.GetIoManager().CreateDiagnoseProvider() as IDiagnoseProvider3;
	}

	public override bool IsOPCUA
	{
		get { return false; }
	}

	public override bool OPCUA
	{
		get { return false; }
	}

	public override IWin32Window MainForm
	{
		get { return ibagn.Instance; }
	}

	public override IPdaServerManager2 ServerManager
	{
		get { return Server; }
	}

	public override string HostName
	{
		get { return Server?.Host; }
	}

	/// <summary>The data store dialog lays out its own buttons; the page's toolbar keeps its place.</summary>
	public override void SetButtonOffsets()
	{
	}

	/// <summary>Opens a file that uses a certificate with the program registered for it.</summary>
	public override void OpenUsedByFile(string path)
	{
		if (File.Exists(path))
			Process.Start(path);
		else
			MessageBox.Show(MainForm, path, ibalm.ibaa("Certificates"), MessageBoxButtons.OK, MessageBoxIcon.Information);
	}
}
