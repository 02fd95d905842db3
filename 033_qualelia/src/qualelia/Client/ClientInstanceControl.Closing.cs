using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using qualelia.HD.Common;

namespace qualelia.Client
{
	// Members the readable pieces of ClientInstanceControl (.cs, .WindowMenuAndLanguage) use when the client closes, when
	// the language changes and when the HD properties change.
	public partial class ClientInstanceControl
	{
		private ClientCulture m_persistencyHelper;

		/// <summary>Applies a language in the running client (when the user declines the restart).</summary>
		private ClientCulture persistencyHelper
		{
			get { return m_persistencyHelper ?? (m_persistencyHelper = new ClientCulture(this)); }
		}

		/// <summary>The client's data base cloud setup handed to the server choice; the client keeps none.</summary>
		private object GetDatabaseCloudModel()
		{
			return null;
		}

		/// <summary>Keeps the state of the user tree in the configuration (stored with it when the client closes).</summary>
		private void SaveTreeAndExpandedCheckedState()
		{
			if (m_userTreeState != null && m_config?.ActiveXConfig != null)
				m_config.SetUserTreeSetting(m_config.ActiveXConfig.Guid, m_userTreeState.Serialize());
		}

		/// <summary>Switches the thread's UI culture and the client's texts to a language.</summary>
		internal sealed class ClientCulture
		{
			private readonly ClientInstanceControl owner;

			public ClientCulture(ClientInstanceControl owner)
			{
				this.owner = owner;
			}

			public void SetCurrentCulture(CultureInfo culture)
			{
				if (culture == null)
					return;
				Thread.CurrentThread.CurrentUICulture = culture;
				owner.m_lcMgr?.ChangeLanguage(culture.Name);
			}
		}
	}

	/// <summary>The helper programs layouts start for their options; the client starts none, so closing has nothing to stop.</summary>
	internal static class OptionLayouts
	{
		public static void StopRunningHelpers()
		{
		}
	}

	/// <summary>The settings the client's dock serializer is made with.</summary>
	internal sealed class DockSettings
	{
		public static DockSettings Default { get; } = new DockSettings();
	}

	/// <summary>The client's own texts read by resource name (the language menu's flags).</summary>
	partial class ClientResources
	{
		internal static System.Resources.ResourceManager Mgr
		{
			get { return ResourceManager; }
		}

		/// <summary>The flag of the system language entry (blank placeholder image).</summary>
		internal static System.Drawing.Image flag
		{
			get { return ResourceManager.GetObject("flag", resourceCulture) as System.Drawing.Image; }
		}
	}
}

namespace qualelia.Client.View.Layout
{
	internal partial class LayoutView
	{
		/// <summary>The views take over changed channel properties (names, units) of the HD server.</summary>
		public void UpdateProperties()
		{
			OnChannelsUpdated();
		}

		/// <summary>Redraws every view of the layout.</summary>
		public void RefreshContent()
		{
			foreach (ViewEntry entry in views)
				entry.View.MainControl?.Invalidate(true);
		}
	}
}
