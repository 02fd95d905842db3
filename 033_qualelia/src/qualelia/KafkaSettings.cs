using System;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.Certificates;
using qualelia.Client;
using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.Utility;

namespace qualelia
{
	/// <summary>Settings page of an archiver level (Kafka, Event Hub): loads a level configuration and writes the edits back.</summary>
	public interface ILevelSettingsControl
	{
		void SetConfig(object configuration);
		void GetConfig();
		void StoreConfig(bool silent);
		void EnableBox();
	}

	/// <summary>A settings page whose server address is a whole connection string.</summary>
	public interface IConnectionStringControl
	{
		string ConnectionString { get; set; }
	}

	/// <summary>
	/// Certificate choice of the Kafka SSL page: lists the server's certificates (by subject and
	/// expiry) and keeps the chosen thumbprint; Save writes it to the certificate info and
	/// remembers it in the user profile under the suffix given to ReplaceControl.
	/// </summary>
	internal class CertInfoComboBox : ComboBox
	{
		private const string ProfileSection = @"Certificates\ComboBox";
		private string keySuffix = "";
		private ICertificateInfo certificateInfo;

		private class Item
		{
			public string Thumbprint;
			public string Text;
			public override string ToString() { return Text; }
		}

		private CertInfoComboBox()
		{
			DropDownStyle = ComboBoxStyle.DropDownList;
		}

		/// <summary>Puts a new box in the place of the designer's combo box and disposes that one.</summary>
		public static CertInfoComboBox ReplaceControl(ComboBox a, string suffix)
		{
			CertInfoComboBox box = new CertInfoComboBox();
			box.Anchor = a.Anchor;
			box.Location = a.Location;
			box.Size = a.Size;
			box.TabIndex = a.TabIndex;
			box.keySuffix = suffix ?? "";
			Control parent = a.Parent;
			if (parent != null)
			{
				parent.Controls.Add(box);
				parent.Controls.Remove(a);
			}
			a.Dispose();
			return box;
		}

		private string ProfileKey { get { return "Thumbprint" + keySuffix; } }

		public void Init(UserManagementFormManager manager, ICertificateInfo info)
		{
			certificateInfo = info;
			Items.Clear();
			Items.Add(new Item { Thumbprint = "", Text = "" });
			if (info == null)
			{
				Enabled = false;
				return;
			}
			string thumbprint = info.Thumbprint;
			if (String.IsNullOrEmpty(thumbprint))
				thumbprint = Profiler.ReadProfileString(ProfileSection, ProfileKey, "");
			int selected = 0;
			try
			{
				IDiagnoseProvider3 provider = manager == null ? null : manager.CertificateProvider();
				List<CCertificate> certificates = provider == null ? null : provider.DoCommandEx(DiagCommandType.GetCertificates, null) as List<CCertificate>;
				if (certificates != null)
				{
					foreach (CCertificate certificate in certificates)
					{
						Item item = new Item
						{
							Thumbprint = certificate.Certificate.Thumbprint,
							Text = CCertificate.GetCertificateAttribute(certificate.Certificate.Subject, "CN=") + " (" + certificate.Certificate.NotAfter.ToShortDateString() + ")"
						};
						int index = Items.Add(item);
						if (String.Equals(item.Thumbprint, thumbprint, StringComparison.OrdinalIgnoreCase))
							selected = index;
					}
				}
			}
			catch (Exception ex)
			{
				qualelia.Logging.qualeliaLogger.DebugFormat("Error when retrieving certificates: {0}", ex);
			}
			// A kept thumbprint the server does not list stays selectable as it is.
			if (selected == 0 && !String.IsNullOrEmpty(thumbprint))
				selected = Items.Add(new Item { Thumbprint = thumbprint, Text = thumbprint });
			SelectedIndex = selected;
		}

		public void Save()
		{
			if (certificateInfo == null)
				return;
			Item item = SelectedItem as Item;
			certificateInfo.Thumbprint = item == null ? "" : item.Thumbprint;
			if (!String.IsNullOrEmpty(certificateInfo.Thumbprint))
				Profiler.WriteProfileString(ProfileSection, ProfileKey, certificateInfo.Thumbprint);
		}
	}
}
