// The admin login asked before a protected action is the password form (user fixed, verify only):
// it checks the password through the server connection and answers OK only when the server accepts it.
global using AdminLoginDialog = qualelia.Forms.AskUserPasswordForm;

using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.View;
using qualelia.HD.Client.Interfaces;
using qualelia.IoConfiguration;
using qualelia.Utility;

namespace qualelia.Client
{
	/// <summary>What the status area of the client shows; the display-style buttons carry it in their Tag.</summary>
	public enum DisplayStyleKind
	{
		Traffic,
		Throughput,
		Points,
		Modules,
		Continuous,
		Settings
	}

	/// <summary>What a client instance serves as; a driver-control client may close views without asking.</summary>
	public enum ClientRole
	{
		Client,
		DriverControl
	}

	/// <summary>How the layout of the devices view may be changed.</summary>
	public enum LayoutMode
	{
		Free,
		Fixed
	}

	/// <summary>Where the signal trees take their signals from.</summary>
	public enum SignalSourceMode
	{
		Pda,
		Hd
	}

	/// <summary>
	/// The client preferences under the names the client instance uses; the values live in
	/// ClientPreferences (profile section "Preferences\Client").
	/// </summary>
	internal static class ClientSettings
	{
		const string Section = "Preferences\\Client";

		public static SignalNameMode SignalNameMode
		{
			get { return ClientPreferences.SignalNameDisplayMode; }
		}

		public static HdSignalNameOptions HdSignalNameOptions
		{
			get { return ClientPreferences.SignalNameOptions; }
		}

		/// <summary>Seconds after which message boxes close themselves; 0 never, -1 shows none.</summary>
		public static int MessageBoxBehavior
		{
			get { return ClientPreferences.MessageboxAutoCloseTime; }
		}

		/// <summary>Placement of the full-screen floating window.</summary>
		public static string FullScreenFormState
		{
			get { return ClientPreferences.FloatingFormState; }
			set { ClientPreferences.FloatingFormState = value; }
		}

		public static LayoutMode LayoutMode
		{
			get { return (LayoutMode)Profiler.ReadProfileInt(Section, "LayoutMode", (int)LayoutMode.Free); }
		}

		public static SignalSourceMode SignalSource
		{
			get { return (SignalSourceMode)Profiler.ReadProfileInt(Section, "SignalSource", (int)SignalSourceMode.Pda); }
		}
	}

	/// <summary>How HD signals are named in the client: by name or comment, with the HD name options.</summary>
	internal static class HdSignalName
	{
		public static SignalNameMode Mode { get; set; }
		public static HdSignalNameOptions Options { get; set; }
	}

	/// <summary>
	/// The I/O configuration the item editors of the views pick signals from, and whether they may
	/// change anything. The client instance keeps it up to date on connect, disconnect and I/O changes.
	/// </summary>
	public class ItemEditorInfo
	{
		public CIoConfig IoConfig { get; set; }
		public CIoMetadata IoMetadata { get; set; }
		public bool ReadOnly { get; set; }
	}

	public partial class ClientInstanceControl
	{
		private readonly ItemEditorInfo itemEditorInfo = new ItemEditorInfo();

		internal ItemEditorInfo ItemEditorInfo
		{
			get { return itemEditorInfo; }
		}
	}

	/// <summary>
	/// The connection-state provider (ibacp) handed to the views; the client instance tells it when the
	/// server connects or disconnects. Instance is null until a client instance registers its provider.
	/// </summary>
	internal static class IoManagerBridge
	{
		public static qualelia.Client.View.ibacp Instance { get; set; }
	}

	/// <summary>
	/// Whether the client may reconnect a lost server connection on its own. Connecting and login dialogs
	/// suspend it while they run (Suspend/Resume nest); Enabled follows the AutoReconnect setting.
	/// </summary>
	internal sealed class ReconnectManager
	{
		public static ReconnectManager Instance { get; } = new ReconnectManager();

		private int suspendCount;

		public bool Enabled { get; set; } = true;

		public bool IsSuspended
		{
			get { return suspendCount > 0; }
		}

		/// <summary>True when a reconnect may be started now.</summary>
		public bool CanReconnect
		{
			get { return Enabled && suspendCount == 0; }
		}

		public void Suspend()
		{
			suspendCount++;
		}

		public void Resume()
		{
			if (suspendCount > 0)
				suspendCount--;
		}
	}

	/// <summary>
	/// Message boxes of the client that may close themselves: with a positive timeout the default button
	/// counts down and is chosen when it reaches zero (MessageBoxForm); otherwise a normal message box.
	/// </summary>
	internal static class MessageBoxProvider
	{
		public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons,
			MessageBoxIcon icon, int timeoutSeconds)
		{
			return Show(owner, text, caption, buttons, icon, MessageBoxDefaultButton.Button1, timeoutSeconds);
		}

		/// <summary>Closing the timed box without a button gives DialogResult.None.</summary>
		public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons,
			MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, int timeoutSeconds)
		{
			if (timeoutSeconds <= 0)
				return MessageBox.Show(owner, text, caption, buttons, icon, defaultButton);

			DialogResult[] results = Results(buttons);
			string[] texts = Array.ConvertAll(results, r => Localizer.GetString(r.ToString()));
			int defaultIndex = defaultButton == MessageBoxDefaultButton.Button3 ? 3 : defaultButton == MessageBoxDefaultButton.Button2 ? 2 : 1;
			int chosen = 0;
			using (MessageBoxForm form = new MessageBoxForm(text, caption, IconOf(icon), texts, defaultIndex, timeoutSeconds, b => chosen = b))
				form.ShowDialog(owner);
			return chosen >= 1 && chosen <= results.Length ? results[chosen - 1] : DialogResult.None;
		}

		private static DialogResult[] Results(MessageBoxButtons buttons)
		{
			switch (buttons)
			{
				case MessageBoxButtons.OKCancel: return new[] { DialogResult.OK, DialogResult.Cancel };
				case MessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
				case MessageBoxButtons.YesNoCancel: return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
				case MessageBoxButtons.YesNo: return new[] { DialogResult.Yes, DialogResult.No };
				case MessageBoxButtons.RetryCancel: return new[] { DialogResult.Retry, DialogResult.Cancel };
				default: return new[] { DialogResult.OK };
			}
		}

		private static Icon IconOf(MessageBoxIcon icon)
		{
			switch (icon)
			{
				case MessageBoxIcon.Hand: return SystemIcons.Hand;
				case MessageBoxIcon.Question: return SystemIcons.Question;
				case MessageBoxIcon.Exclamation: return SystemIcons.Exclamation;
				default: return SystemIcons.Information;
			}
		}
	}
}
