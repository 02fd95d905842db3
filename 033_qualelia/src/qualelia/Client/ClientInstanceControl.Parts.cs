using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Docking;
using qualelia.Client.View;
using qualelia.HD.Common;
using qualelia.HD.View;

namespace qualelia.Client
{
	// Members of ClientInstanceControl that the readable pieces (.ServerConnection/.MenusAndToolbars/.WindowMenuAndLanguage, the .cs file and the designer file)
	// name but none declares. Most are the control's own parts under the names those pieces use.
	public partial class ClientInstanceControl
	{
		#region Parts under the names of the readable pieces

		/// <summary>The docking manager of the side panels (the obfuscated pieces call it hu).</summary>
		private DockingService m_DockingManager { get { return hu; } }
		private DockingService m_dockingManager { get { return hu; } }

		/// <summary>The document area that holds the layout's views (ht).</summary>
		private RecorderContainer m_docManager { get { return ht; } }

		/// <summary>The configuration that holds the server the client talks to.</summary>
		private ClientConfiguration m_ServerOptions { get { return m_config; } }

		/// <summary>The user management of the connected server (the security dialog edits it).</summary>
		private qualelia.User.IPdaUserManager m_security { get { return ibaa; } }

		private DevicesView m_devicesView;
		/// <summary>The views of the layout as the connection and session handlers drive them.</summary>
		private DevicesView m_DevicesView { get { return m_devicesView ?? (m_devicesView = new DevicesView(this)); } }

		private AcquisitionIndicator m_acquisitionIndicator;
		/// <summary>Shows in the status bar whether the server acquires.</summary>
		private AcquisitionIndicator acquisitionIndicator { get { return m_acquisitionIndicator ?? (m_acquisitionIndicator = new AcquisitionIndicator(this)); } }

		private LayoutState m_layoutState;
		/// <summary>The layouts as the connect code asks for them (a local layout file, the open layouts).</summary>
		private LayoutState m_LayoutManager { get { return m_layoutState ?? (m_layoutState = new LayoutState(this)); } }

		/// <summary>
		/// The display style asked for by the menus, shortcuts and host commands (ibaas.ibaa: none asked for);
		/// UpdateDisplayStyle brings the window to it, CurrentDisplayStyle is the style shown.
		/// </summary>
		internal ibaas DisplayStyleSetting { get; set; }

		private ClientInfo m_clientInfo;
		/// <summary>The servers of the configuration, the status bar's display style and the printed page.</summary>
		private ClientInfo m_ClientInfoControl { get { return m_clientInfo ?? (m_clientInfo = new ClientInfo(this)); } }

		/// <summary>The HD signal tree (its names follow the signal name mode).</summary>
		private HdSignalTree signalList { get { return ii; } }

		private ComponentManager m_componentManager;
		/// <summary>The docked components (signal trees, event log, archiver status, watch window, digital meters).</summary>
		private ComponentManager componentManager { get { return hu == null ? null : (m_componentManager ?? (m_componentManager = new ComponentManager(this))); } }

		#endregion

		#region Layouts

		/// <summary>
		/// Shows another layout; the one shown before goes onto the history that "previous layout" (Ctrl+Backspace)
		/// walks back, except while that walk itself switches.
		/// </summary>
		private void SwitchLayout(LayoutInfo layout)
		{
			if (layout == null)
				return;
			LayoutInfo current = ShortCutManager.ActiveLayout;
			if (current != null && current.ID == layout.ID)
				return;
			if (current != null && !switchingToPreviousLayout)
				layoutHistory.Push(current.ID);
			SelectLayoutByName(layout.Name);
		}

		/// <summary>
		/// Loads the layouts of an HD user from the HD server. Returns true when they were read; changedLayout is
		/// true when the loaded layout was also applied. When the server holds no layout in the user's directory,
		/// the views and the current layout file stay as they are.
		/// </summary>
		private bool LoadLayouts(string userDirectory, out bool changedLayout)
		{
			changedLayout = false;
			if (!ha.UserManager.HasLayout(userDirectory))
				return false;
			bool notApplied = RetrieveLayoutFromHdServer(userDirectory, out bool loaded);
			changedLayout = loaded && !notApplied;
			return loaded;
		}

		private void OnLayoutTreeSelectionChanged(object sender, EventArgs e)
		{
			SwitchLayout(m_layoutTreeView.SelectedLayout);
		}

		/// <summary>
		/// The HD server changed the references of channels: the views read their channels again, once what changed
		/// them is done (a view that releases its channels while it is closed is no longer among the views then).
		/// </summary>
		private void ReferencesChanged(object sender, EventArgs e)
		{
			if (IsHandleCreated)
				BeginInvoke(new Action(() => ht.OnChannelsUpdated()));
			else
				ht.OnChannelsUpdated();
		}

		#endregion

		/// <summary>The status bar shows whether the users are logged on (greyed out while not).</summary>
		private void UpdateUserStatus(cytaRioUser pdaUser, bool pdaLoggedIn, bool hdLoggedIn)
		{
			if (lblPdaUser != null)
			{
				lblPdaUser.Enabled = pdaLoggedIn;
				lblPdaUser.ToolTipText = pdaUser != null ? pdaUser.UserName : null;
			}
			if (lblHdUser != null)
				lblHdUser.Enabled = hdLoggedIn;
		}

		/// <summary>
		/// The HD user's layout rights apply: the rights-dependent layout buttons follow. The layouts themselves are
		/// not rebuilt here (LoadLayouts has shown the server's layouts when it read them).
		/// </summary>
		private void UpdateHdLayoutButtons()
		{
			UpdateRights();
		}

		#region Handlers of the designer file

		private void OnDataStoresButtonSelectedIndexChanged(object sender, EventArgs e) { OnArchiverLevelChanged(sender, e); }

		private void OnCreateShortcutMenuClicked(object sender, EventArgs e)
		{
			using (CreateShortcutForm form = new CreateShortcutForm(m_config))
				form.ShowDialog(this);
		}

		private void OnShowCustomization(object sender, EventArgs e) { HandleCustomizeShortcut(sender, e); }

		private void OnResetCustomization(object sender, EventArgs e) { ResetUserInterface(); }

		#endregion

		/// <summary>The layout's views as the connection and acquisition handlers drive them.</summary>
		private sealed class DevicesView
		{
			private readonly ClientInstanceControl owner;

			public DevicesView(ClientInstanceControl owner)
			{
				this.owner = owner;
			}

			private RecorderContainer Views { get { return owner.ht; } }

			public bool LayoutLocked
			{
				get { return Views.Locked; }
				set { Views.Locked = value; }
			}

			public bool AllowInteraction
			{
				get { return Views.AllowInteraction; }
				set { Views.AllowInteraction = value; }
			}

			/// <summary>The views update while the server acquires and stand still otherwise.</summary>
			public void UpdateServerState()
			{
				PdaClient client = owner.ClientInstance;
				SetDataState(client != null && client.Connected && client.Acquiring ? 1 : 0);
			}

			/// <summary>A new acquisition shows live data again.</summary>
			public void OnAcquisitionStarted()
			{
				Views.SetTimer(false);
				Views.Rewind();
			}

			/// <summary>Drops the views of the layout; with addDefault the layout starts again with the default view.</summary>
			public void ResetLayout(bool addDefault)
			{
				Views.DeleteAllViews();
				if (addDefault)
					Views.AddDefaultView();
			}

			/// <summary>0: no data comes (the views stop), 1: data comes (the views update).</summary>
			public void SetDataState(int state)
			{
				if (state == 0)
					Views.Stop();
				else
					Views.Start();
			}

			public void SetBusy(bool busy)
			{
				Views.UseWaitCursor = busy;
				owner.Cursor = busy ? Cursors.WaitCursor : Cursors.Default;
			}
		}

		/// <summary>The docked components: their captions follow the language and the HD tree's filter, the views the user signals.</summary>
		private sealed class ComponentManager
		{
			private readonly ClientInstanceControl owner;

			public ComponentManager(ClientInstanceControl owner)
			{
				this.owner = owner;
			}

			public void UpdateCaptions()
			{
				owner.LocalizeContents();
			}

			/// <summary>The HD signal tree's caption (it names the store filter) and the status bar.</summary>
			public void UpdateStatus()
			{
				if (owner.ia != null)
					owner.ia.Title = owner.GetHdSignalTreeTitle();
				owner.UpdateStatusBar();
			}

			/// <summary>The user signals of the HD server changed: the views read their channels again.</summary>
			public void UpdateUserSignals(bool refreshViews)
			{
				owner.signalList?.UpdateNameMode();
				if (refreshViews)
					owner.ht.OnChannelsUpdated();
			}
		}

		/// <summary>The server label of the status bar shows the acquiring image while the server acquires.</summary>
		private sealed class AcquisitionIndicator
		{
			private readonly ClientInstanceControl owner;
			private bool running;

			public AcquisitionIndicator(ClientInstanceControl owner)
			{
				this.owner = owner;
			}

			public bool Running
			{
				get { return running; }
				set
				{
					running = value;
					if (owner.lblPdaServer != null && owner.isConnected_)
						owner.lblPdaServer.Image = value ? owner.m_imgAcquiring : owner.m_imgConnected;
				}
			}
		}

		private sealed class LayoutState
		{
			private readonly ClientInstanceControl owner;

			public LayoutState(ClientInstanceControl owner)
			{
				this.owner = owner;
			}

			/// <summary>A layout file of this computer is configured and present.</summary>
			public bool HasLocalLayout { get { return owner.HasStartupLayout(); } }

			/// <summary>Names of the layouts the client has open.</summary>
			public string[] GetOpenLayouts()
			{
				return owner.ShortCutManager.Layouts.Select(l => l.Name).ToArray();
			}
		}

		/// <summary>What the connection settings, support file and print commands read: the configured servers,
		/// the style of the status bar's traffic display and the title of the printed page.</summary>
		private sealed class ClientInfo
		{
			private readonly ClientInstanceControl owner;

			public ClientInfo(ClientInstanceControl owner)
			{
				this.owner = owner;
				tabupdate = new PageTitle(owner);
			}

			public ServerInfo ServerInfo { get { return owner.m_config.ServerInfo; } }
			public ServerInfo HdServerInfo { get { return owner.m_config.HdServerInfo; } }
			public DisplayStyleKind DisplayStyle { get; set; }
			/// <summary>The page the print command prints.</summary>
			public readonly PageTitle tabupdate;
		}

		private sealed class PageTitle
		{
			private readonly ClientInstanceControl owner;

			public PageTitle(ClientInstanceControl owner)
			{
				this.owner = owner;
			}

			/// <summary>Title of the page shown: the active layout's name, else the form's title.</summary>
			public string m_Tab
			{
				get
				{
					LayoutInfo layout = owner.ShortCutManager?.ActiveLayout;
					if (layout != null)
						return layout.Name;
					Form form = owner.FindForm();
					return form != null ? form.Text : owner.Text;
				}
			}
		}
	}
}
