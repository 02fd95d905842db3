using System;
using System.Windows.Forms;
using qualelia.HD.Client.Interfaces;
using qualelia.IoConfiguration;
using qualelia.View.Utility.UserStrings.UI;

namespace qualelia.Client
{
	// Members of ClientInstanceControl that its pieces and its helpers (ChannelIdParser, the host
	// command handler, the I/O manager and dictionary menus) name and no piece declares.
	public partial class ClientInstanceControl
	{
		/// <summary>The HD server reader under the name the readable piece .6 uses.</summary>
		private IHdReader hdClient
		{
			get { return m_client; }
		}

		/// <summary>The live I/O configuration of the connected server (null while not connected), as ChannelIdParser reads it.</summary>
		internal CIoConfig ibab
		{
			get { return _config; }
		}

		/// <summary>Tools → User strings: edits the user strings the views show.</summary>
		private void OnShowDictionaryMenuClicked(object sender, EventArgs e)
		{
			using (UserStringDictionaryEditor editor = new UserStringDictionaryEditor())
				editor.ShowDialog(this);
		}

		/// <summary>
		/// Tools → I/O manager: the I/O manager window of the connected server. It is 032's main window
		/// (iomjp), which 032 does not build yet (see its NotCompilingYet list): ShowIoManager is written
		/// once it builds.
		/// </summary>
		private void OnIoManagerMenuClicked(object sender, EventArgs e)
		{
			ShowIoManager();
		}

		partial void ShowIoManager();
	}
}

/// <summary>The obfuscated look-ups ChannelIdParser makes in the live I/O configuration (ClientInstanceControl.ibab).</summary>
public static class LiveIoConfigCalls
{
	/// <summary>The module with the number (GetModule).</summary>
	public static CModule ibar(this CIoConfig config, int moduleNr)
	{
		return config.GetModule(moduleNr);
	}

	/// <summary>The signal with the id or name (Search).</summary>
	public static CSignal ibao(this CIoConfig config, string name)
	{
		return config.Search(name);
	}

	/// <summary>The group with exactly this name; null when there is none.</summary>
	public static CGroup ibaq(this CIoConfig config, string name)
	{
		return config.Groups == null ? null : Array.Find(config.Groups, g => g.Name == name);
	}
}
