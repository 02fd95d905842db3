using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using qualelia.CaptureCAM;
using qualelia.CaptureCAM.Utility;
using qualelia.Server;

namespace qualelia.Server
{
	/// <summary>A licence the server access control reserves for one client: its client and/or QPanel licence.</summary>
	public class SACReservedLicense : SACLicense
	{
		public bool ClientLicense { get; set; } = true;
		public bool QPanelLicense { get; set; }

		public override void SaveToXml(XmlWriter xmlOut)
		{
			base.SaveToXml(xmlOut);
			XmlHelper.AddElement(xmlOut, "ClientLicense", ClientLicense);
			XmlHelper.AddElement(xmlOut, "QPanelLicense", QPanelLicense);
		}

		public override void LoadFromXml(XmlNode node)
		{
			base.LoadFromXml(node);
			ClientLicense = XmlHelper.LoadElementBool(node, "ClientLicense", ClientLicense);
			QPanelLicense = XmlHelper.LoadElementBool(node, "QPanelLicense", QPanelLicense);
		}

		public override object Clone()
		{
			return new SACReservedLicense { Name = Name, ClientLicense = ClientLicense, QPanelLicense = QPanelLicense };
		}
	}

	/// <summary>An IPv4/IPv6 address range whose clients may connect; the address texts are kept in step with From and To.</summary>
	public class SACNetworkRange
	{
		public string Name { get; set; } = "";
		public IPAddress From { get; set; } = IPAddress.Any;
		public IPAddress To { get; set; } = IPAddress.Broadcast;

		/// <summary>Text of From; a text that is no address leaves From unchanged.</summary>
		public string FromAddress
		{
			get { return From.ToString(); }
			set { if (IPAddress.TryParse(value, out IPAddress a)) From = a; }
		}

		public string ToAddress
		{
			get { return To.ToString(); }
			set { if (IPAddress.TryParse(value, out IPAddress a)) To = a; }
		}
	}

	/// <summary>
	/// The server access control configuration: reserved licences, the allowed client address ranges
	/// and the encryption of the main and data connections. Exchanged with the server as LZ4 compressed
	/// XML (like the archiver configuration); a newer version than this one is read but flagged not
	/// compatible, so the form shows it read-only.
	/// </summary>
	public class SACConfig
	{
		public const int Version = 1;

		public bool EnableReservedLicenses;
		public List<SACReservedLicense> ReservedLicenses = new List<SACReservedLicense>();
		public bool EnableAllowedClients;
		public List<SACNetworkRange> AllowedClients = new List<SACNetworkRange>();
		/// <summary>0 when the connection is not encrypted.</summary>
		public ConnectionEncryption MainConnection;
		public ConnectionEncryption DataConnection;

		public bool IsVersionCompatible { get; private set; } = true;

		/// <summary>The reserved client (Client) or QPanel (QPanel) licences.</summary>
		public List<SACReservedLicense> GetReservedLicenses(ReservedLicenseType type)
		{
			return ReservedLicenses.Where(l => type == ReservedLicenseType.QPanel ? l.QPanelLicense : l.ClientLicense).ToList();
		}

		public CompressedXml Compress()
		{
			MemoryStream stream = new MemoryStream();
			XmlWriterSettings settings = new XmlWriterSettings { Indent = false, Encoding = new UTF8Encoding(false) };
			using (XmlWriter xmlOut = XmlWriter.Create(stream, settings))
				SaveToXml(xmlOut);
			int size = (int)stream.Length;
			return new CompressedXml
			{
				Bytes = LZ4cc.LZ4Codec.Encode32(stream.GetBuffer(), 0, size),
				UncompressedSize = size,
			};
		}

		/// <summary>Replaces this configuration by the compressed one; null leaves the empty default.</summary>
		public void Uncompress(CompressedXml compressed)
		{
			XmlDocument doc = qualelia.Server.Archiver.ArchiverConfiguration.UncompressToXmlDocument(compressed);
			if (doc?.DocumentElement != null)
				LoadFromXml(doc.DocumentElement);
		}

		private void SaveToXml(XmlWriter xmlOut)
		{
			xmlOut.WriteStartElement("SACConfig");
			XmlHelper.AddElement(xmlOut, "Version", Version);
			XmlHelper.AddElement(xmlOut, "EnableReservedLicenses", EnableReservedLicenses);
			foreach (SACReservedLicense license in ReservedLicenses)
			{
				xmlOut.WriteStartElement("Reserved");
				license.SaveToXml(xmlOut);
				xmlOut.WriteEndElement();
			}
			XmlHelper.AddElement(xmlOut, "EnableAllowedClients", EnableAllowedClients);
			foreach (SACNetworkRange range in AllowedClients)
			{
				xmlOut.WriteStartElement("Range");
				XmlHelper.AddElement(xmlOut, "Name", range.Name);
				XmlHelper.AddElement(xmlOut, "From", range.FromAddress);
				XmlHelper.AddElement(xmlOut, "To", range.ToAddress);
				xmlOut.WriteEndElement();
			}
			XmlHelper.AddElement(xmlOut, "MainConnection", (int)MainConnection);
			XmlHelper.AddElement(xmlOut, "DataConnection", (int)DataConnection);
			xmlOut.WriteEndElement();
		}

		private void LoadFromXml(XmlNode root)
		{
			IsVersionCompatible = XmlHelper.LoadElementInt(root, "Version", Version) <= Version;
			EnableReservedLicenses = XmlHelper.LoadElementBool(root, "EnableReservedLicenses", false);
			EnableAllowedClients = XmlHelper.LoadElementBool(root, "EnableAllowedClients", false);
			MainConnection = (ConnectionEncryption)XmlHelper.LoadElementInt(root, "MainConnection", 0);
			DataConnection = (ConnectionEncryption)XmlHelper.LoadElementInt(root, "DataConnection", 0);
			ReservedLicenses.Clear();
			AllowedClients.Clear();
			foreach (XmlNode node in root.ChildNodes)
			{
				if (node.Name == "Reserved")
				{
					SACReservedLicense license = new SACReservedLicense();
					license.LoadFromXml(node);
					ReservedLicenses.Add(license);
				}
				else if (node.Name == "Range")
				{
					SACNetworkRange range = new SACNetworkRange { Name = XmlHelper.LoadElementString(node, "Name", "") };
					range.FromAddress = XmlHelper.LoadElementString(node, "From", range.FromAddress);
					range.ToAddress = XmlHelper.LoadElementString(node, "To", range.ToAddress);
					AllowedClients.Add(range);
				}
			}
		}
	}
}

namespace qualelia.Client
{
	/// <summary>The connection to a server as the server access control form uses it.</summary>
	public interface QualeliaClientInfo
	{
		CompressedXml GetSACConfig();
		void SetSACConfig(CompressedXml config);
		bool StartEditingSAC(out string editor);
		void StopEditingSAC();
		PdaServerVersionInfo GetVersionInfo();
		ClientInfo[] GetClientInfos();
		LicenseInfo GetLicenseInfo();
		bool SupportsFeature(Feature feature);
		bool MainConnectionEncrypted { get; }
		bool SocketPoolEncrypted { get; }
		void Disconnect();
		bool ConnectToLocalFMO(IWin32Window owner, bool silent, ConnectMode mode);
	}

	/// <summary>Lists the clients connected to the server: name, user, address, version, connection time.</summary>
	public class DiagnosticsControl : UserControl
	{
		private readonly ListView list = new ListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, FullRowSelect = true };

		public DiagnosticsControl()
		{
			foreach (string column in new[] { "Client", "User", "IP address", "Version", "Connected since" })
				list.Columns.Add(column, 120);
			Controls.Add(list);
		}

		/// <summary>Fills the list from the server (lite clients left out); an unreachable server leaves it empty.</summary>
		public void Initializer(QualeliaClientInfo client)
		{
			list.BeginUpdate();
			list.Items.Clear();
			try
			{
				ClientInfo[] infos = client?.GetClientInfos();
				if (infos != null)
					foreach (ClientInfo info in infos.Where(i => !i.LiteMode))
						list.Items.Add(new ListViewItem(new[]
						{
							info.ClientName, info.UserName, info.IPAddress, info.ClientVersion ?? "",
							info.ConnectionTime.ToString()
						}));
			}
			catch (Exception)
			{
				list.Items.Clear();
			}
			finally
			{
				list.EndUpdate();
			}
		}
	}
}
