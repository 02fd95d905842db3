/*
 * Handles the control's server connection, archiver toolbar, docking panels and layout files.
 * Connecting may first require an admin login, then runs an optional server picker and a login
 * attempt that can retry with the picked IP address; the result is copied back into
 * gs.HdServerInfo and written with gs.WriteCfg. Stopping a server loops while the user keeps
 * overruling a StopPreventionException. InitializeDocking builds six dockable contents and the
 * toggle and menu handlers keep their visibility and check marks in step. Layouts are read into ik
 * from files, saved from it, and kept in a backup folder from which the newest *.lay file can be
 * restored.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;
using System.Linq;
using System.Security.Principal;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using qualelia.Client.Dialogs;
using qualelia.Client.View;
using qualelia.Client.Data;
using qualelia.Controls;
using qualelia.Data;
using qualelia.Enums.PlotLayout;
using qualelia.HD.Client;
using qualelia.HD.Client.Dialogs;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;
using qualelia.HD.FileMap.Indexer;
using qualelia.HD.View;
using qualelia.IO;
using Newtonsoft.Json;
using System.Xml.XPath;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Common;
using qualelia.drivers;
using qualelia.events;
using qualelia.HD.Common.Files;
using qualelia.Hosting.JobCreator.Utility;
using qualelia.HTML;
using qualelia.Logging;
using qualelia.LogicEngine.Data;
using qualelia.Plot;
using qualelia.Plot.Controls;
using qualelia.Processing.CSV;
using qualelia.Processing.Events;
using qualelia.Profiles;
using qualelia.user.client.Controls;
using qualelia.user.interfaces;
using qualelia.Utility;
using qualelia.View.Utility;
using qualelia.Controls.BusinessTrans;
using qualelia.Controls.plot;
using qualelia.Controls.Tasks;
using qualelia.Dialogs;
using qualelia.Entities;
using qualelia.Events.Controls;
using qualelia.HD.Common.Formulas;
using qualelia.HD.Common.Json;
using qualelia.IoConfiguration;
using qualelia.LogicEngine.Objects;
using qualelia.Processing;
using qualelia.User.Client;
using qualelia.user.client;
using qualelia.user.client.Dialogs;
using qualelia.User.Interfaces;
using qualelia.ServerControlInterface;
using ICSharpCode.SharpZipLib.Zip;

namespace qualelia.Client
{
	public partial class ClientInstanceControl : UserControl
	{
		/// <summary>
		/// If gy.HdUser lacks AllowRemoteLogin, an ibagb login dialog for the admin user name must
		/// end with OK; any other result returns without connecting. The connection then always
		/// goes through the server picker with no extra login options.
		/// </summary>
		private void OnConnectHdServerClick(object sender, EventArgs e)
		{
			if (!gy.HdUser.HasRight(PdaClientUser.ClientFlags.AllowRemoteLogin))
			{
				using (global::ibagb x = new global::ibagb(this, PdaClientUser.Admin.UserName, true, true))
				{
					if (x.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
						return;
				}
			}
			ConnectToHdServer(true, HdUserLoginOptions.None);
		}

		/// <summary>
		/// Returns nothing; success is read from ha.IsConnected(). When the picker is cancelled,
		/// the login block is skipped, but the MRU list is still saved, auto-reconnect is still
		/// restored and iback still runs.
		/// </summary>
		private void ConnectToHdServer(bool showServerPicker, HdUserLoginOptions loginOptions)
		{
			string ipAddress = null;
			bool doLogin = true;
			// There is no return statement below, so each path that does not throw reaches the
			// reset of this flag at the end. StartAutoReconnect then runs only while the server
			// info is enabled.
			ha.DisableAutoReconnect = true;
			if(showServerPicker)
			{
				using (HdFormServerPicker dlg = new HdFormServerPicker(gs.HdServerInfo.Address, gs.HdServerInfo.PortNr))
				{
					dlg.SetCheckedFeatures(ReaderFeature.PdaClient, new List<WriterFeature>{});
					// The MRU list is upper-cased both when loaded and when saved, so the picker
					// only ever sees upper-case server names.
					string s = qualelia.Utility.Profiler.ReadProfileString("Client", "HdServersMRUList", "");
					dlg.LoadMRUList(s.ToUpper());
					if (dlg.ShowDialog(this) != DialogResult.OK)
					{
						doLogin = false;
					}
					else
					{
						// The host name is stored upper-cased. The picked IP address is kept
						// apart, so it is tried only as a fallback when the name fails.
						gs.HdServerInfo.Address = dlg.SelectedServer.ToUpper();
						gs.HdServerInfo.PortNr = dlg.SelectedPort;
						ipAddress = dlg.SelectedIPAddress;
					}
					// This runs for OK and Cancel alike, so changes the user made to the list in
					// the dialog are kept either way.
					s = dlg.SaveMRUList();
					qualelia.Utility.Profiler.WriteProfileString("Client", "HdServersMRUList", s.ToUpper());
				}
			}
			if (doLogin)
			{
				// The offer to save the layout is made only while a connection exists and the user
				// holds SaveLayoutOnHD. The default button is No, so pressing Enter skips ibadh.
				if (ha.IsConnected() && gy.HdUser.HasRight(PdaClientUser.ClientFlags.SaveLayoutOnHD))
				{
					string s1 = global::ibalm.ibaa("AskSaveLayoutOnHdServer");
					string s2 = global::ibalm.ibaa("Disconnecting", ha.ServerHost);
					if (MessageBox.Show(this, s1, s2, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
						ibadh(new List<string>() { gy.ibaa.LayoutDirectory }, true);
				}
				if (gs.HdServerInfo.Enabled)
				{
					using (new WaitCursor())
					{
						// loginInfo is the object held by ha. It is filled from the stored
						// settings before connecting, and its values are read back after the
						// attempt. SavePassword is cleared first, so the password is stored again
						// only if it is set during the attempt.
						HdUserLoginInfo loginInfo = ha.UserLoginInfo;
						loginInfo.SavePassword = false;
						loginInfo.AllowSavePassword = !ClientInstanceControl.IsActiveX;
						loginInfo.UseCurrentWindowsUser = gs.HdServerInfo.UseCurrentWindowsUser;
						loginInfo.UserName = gs.HdServerInfo.UserName;
						loginInfo.Password = gs.HdServerInfo.Password;
						loginInfo.Parent = this;
						ha.UserLoginOptions = loginOptions;
						//if useIpParameter is supplied and connect fails AND it is different from supplied DNS name then ask for override

						bool retry = !string.IsNullOrEmpty(ipAddress);
						// While ConnectEx runs, ha shows no error, so this method can pick between
						// the retry question and the plain error box. The flag is turned back on
						// right after the call.
						ha.ShowConnectionError = false; //we will do it ourselves
						HdConnectResult result = ha.ConnectEx(gs.HdServerInfo.Address, gs.HdServerInfo.PortNr);
						ha.ShowConnectionError = true;
						// Example: the picker gives name SRV1 and a different IP string, and
						// ConnectEx returns InvalidServerOrPort. The user is asked and, on Yes,
						// Address is set to the IP and Connect is called. If that connects, the IP
						// stays as the stored address; if not, SRV1 is put back.
						if (result == HdConnectResult.InvalidServerOrPort && retry && ipAddress != gs.HdServerInfo.Address)
						{
							retry = MessageBox.Show(this, 
									global::ibalm.ibaa("ExceptionServerConnectWithRetry", ha.ConnectionError),
									global::ibalm.ibaa("ErrorHdServerConnect", gs.HdServerInfo.Address),
									MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes;
							if (retry)
							{
								string address = gs.HdServerInfo.Address;
								gs.HdServerInfo.Address = ipAddress;
								retry = false;
								ha.Connect(gs.HdServerInfo.Address, gs.HdServerInfo.PortNr);
								if (!ha.IsConnected()) 
									gs.HdServerInfo.Address = address;
							}
						}
						else if (!ha.IsConnected() && !string.IsNullOrEmpty(ha.ConnectionError))
						{
							MessageBox.Show(this, ha.ConnectionError,
								global::ibalm.ibaa("ErrorHdServerConnect", gs.HdServerInfo.Address),
								MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
						gs.HdServerInfo.UseCurrentWindowsUser = loginInfo.UseCurrentWindowsUser;
						gs.HdServerInfo.UserName = loginInfo.UserName;
						// The password is kept only when SavePassword is set after the attempt;
						// otherwise an empty string replaces it.
						gs.HdServerInfo.Password = loginInfo.SavePassword ? loginInfo.Password : "";
						ClientConfiguration.SavePasswordHd = loginInfo.SavePassword;
						// After a failed attempt with a user name that differs from gy.HdUser,
						// gy.UpdateCurrentUserName is passed the updated server info.
						if (!ha.IsConnected() && gy.HdUser.UserName != loginInfo.UserName)
						{
							gy.UpdateCurrentUserName(gs.HdServerInfo);
						}
					}
					// ia holds the HdSignalTree content created in InitializeDocking, so a connect
					// started from the picker brings that panel into view.
					if (showServerPicker)
					{
						hu.ShowContent(ia);
					}
				}
				else
				{
					ha.Disconnect();
				}

				// WriteCfg runs after every login attempt, failed ones included, so the values
				// copied into gs.HdServerInfo above are what it receives.
				ibaw();
				gs.WriteCfg();
			}
			ha.DisableAutoReconnect = false;
			if(gs.HdServerInfo.Enabled) ha.StartAutoReconnect();
			iback();
		}

		private void OnCommandClick(object sender, EventArgs e)
		{
			ibaaq();
		}

		private void OnServerDialogClick(object sender, EventArgs e)
		{
			ShowServerDialog();
		}

		/// <summary>
		/// The dialog is built only while hj.Connected; otherwise the click just flashes the wait
		/// cursor.
		/// </summary>
		private void OnServerInfoClick(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			if (hj.Connected)
			{
				global::ibaq dialog = new global::ibaq(hj);
				dialog.ibaa();
				dialog.Dispose();
			}
			Cursor = Cursors.Default;
		}

		/// <summary>
		/// Does nothing unless hj.Connected. Without the StopAcquisition right, an admin ibagb
		/// login must succeed first. The warning's default button is No.
		/// </summary>
		private void OnStopServerClick(object sender, EventArgs e)
		{
			if (!hj.Connected)
				return;
			if (!gy.ibaa.HasRight(PdaServerRightsFlag.StopAcquisition))
			{
				using (global::ibagb loginDialog = new global::ibagb(this, cytaRioUser.Admin.UserName, false, false))
				{
					if (loginDialog.ShowDialog(this) != DialogResult.OK)
					{
						return;
					}
				}
			}
			if (MessageBox.Show(this, global::ibalm.ibaa("strServerStopWarning"), "",
					MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				bool tryagain = false;
				do
				{
					try
					{
						// Cleared at the top of each pass, so only an accepted overrule repeats
						// the loop. Any other exception shows one message box and ends the loop.
						tryagain = false;
						using (WaitCursor waitCursor = new WaitCursor())
						{
							hj.Stop();
						}
					}
					catch (StopPreventionException exc)
					{
						string s = exc.Message + "\r\n\r\n" + global::ibalm.ibaa("OverruleStopPrevention");
						if (MessageBox.Show(this, s, ClientResources.ibavb, MessageBoxButtons.YesNo,
								MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
						{
							// The overrule command is sent only if the provider implements
							// IDiagnoseProvider2. DeleteDiagnoseProvider runs either way, pairing
							// with the create call. Stop is then called again on the next pass.
							IDiagnoseProvider2 iDiagProv2 = hj.IoManager.CreateDiagnoseProvider() as IDiagnoseProvider2;
							if (iDiagProv2 != null)
							{
								iDiagProv2.DoCommand(DiagCommandType.AllowStopOverrule, null);
							}
							hj.IoManager.DeleteDiagnoseProvider();
							tryagain = true;
						}
					}
					catch (Exception exc)
					{
						MessageBox.Show(this, exc.Message, mi.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				} while (tryagain);
			}
		}

		/// <summary>
		/// In ActiveX mode ibaco receives null preferences. GC.Collect runs after the modal dialog
		/// closes, and ibahc(false) runs afterwards only while kb is set.
		/// </summary>
		private void OnPreferencesClick(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			IViewPreferences preferences = null;
			if (!IsActiveX)
				preferences = new global::ibabq(this);
			using (ibaco dialog = new ibaco(preferences, hk))
			{
				dialog.ShowDialog(this);
			}
			GC.Collect();
			Cursor = Cursors.Default;
			if (kb)
				this.ibahc(false);
		}

		partial void ShowServerDialog(); // opens the data store dialog ibagn: ClientInstanceControl.DataStore.cs

		/// <summary>
		/// Does nothing in ActiveX mode. li.Tag is left null when there is no server or the
		/// archiver command does not return a list; that case shows a single NoServers text item
		/// and disables li, lj and lm. OnManualTriggerClick tests that null Tag.
		/// </summary>
		protected void UpdateArchiveToolbar(global::ibaau server, global::ibagg clientUser)
		{
			if (IsActiveX)
				return;
			li.Items.Clear();
			List<ArchiverManualTriggerDiag> ls = null;
			if (server != null)
				ls = (server.Archiver as IArchiverCompressedXml).DoCommandEx(
					ArchiverDiagCommandType.GetManualTriggerServers, null) 
					as List<ArchiverManualTriggerDiag>;
			if (ls == null)
			{
				li.Tag = null;
				li.Items.Add(global::ibalm.ibaa("NoServers"));
				lj.Enabled = false;
				lm.Enabled = false;
				li.Enabled = false;
			}
			else
			{
				// Example: the list holds two levels, the first with AllowStart true and AllowStop
				// false, and the user has the manual trigger right. The first level is selected,
				// lj is enabled and lm is disabled. For an empty list, lj follows the right alone
				// and lm stays off.
				li.Tag = ls;
				//ls contains the list of levels which have a manual trigger
				//find out which ones the client is allowed to access...
				bool canTrigger = clientUser != null && clientUser.ibaa(PdaClientRightsFlag.PdaClient_AllowManualTrigger);
				
				foreach (ArchiverManualTriggerDiag alt in ls)
				{
					li.Items.Add(alt);
				}
				if (ls.Count > 0)
				{
					li.SelectedIndex = 0;
					var altf=ls[0];
					lj.Enabled = altf.AllowStart && canTrigger;
					lm.Enabled = altf.AllowStop && canTrigger;
				}
				else
				{
					lj.Enabled = canTrigger;
					lm.Enabled = false;
				}
				li.Enabled = true;
			}
		}

		/// <summary>
		/// Shared by lj and lm: the second argument is true only when lj raised the click. The
		/// right is checked again at click time, so enabled buttons alone do not decide. Errors are
		/// shown with the button text as caption, or an empty caption if the sender is not a
		/// ToolStripButton.
		/// </summary>
		private void OnManualTriggerClick(object sender, EventArgs e)
		{
			if (li.Tag == null)
				return;
			try
			{
				ArchiverManualTriggerDiag diag = li.SelectedItem as ArchiverManualTriggerDiag;
				if (diag != null && gy.ibaa(PdaClientRightsFlag.PdaClient_AllowManualTrigger))
				{
					hj.Archiver.ManualTrigger(diag.LevelIndex, sender == lj);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, (sender as System.Windows.Forms.ToolStripButton)?.Text ?? "", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Re-evaluates both buttons for the newly selected level using the same rule as
		/// UpdateArchiveToolbar. A non-level item, such as the NoServers text, disables both. Focus
		/// then moves to ll.
		/// </summary>
		private void OnArchiverLevelChanged(object sender, EventArgs e)
		{
			ArchiverManualTriggerDiag diag = li.SelectedItem as ArchiverManualTriggerDiag;
			if (diag != null)
			{
				bool canTrigger = hj != null && gy != null && gy.ibaa(PdaClientRightsFlag.PdaClient_AllowManualTrigger);
				lj.Enabled = diag.AllowStart && canTrigger;
				lm.Enabled = diag.AllowStop && canTrigger;
			}
			else
			{
				lj.Enabled = false;
				lm.Enabled = false;
			}
			ll.Focus();
		}

		/// <summary>
		/// The toolbar is rebuilt on every config change, with nulls when hj is unset, which leads
		/// to the NoServers state.
		/// </summary>
		private void OnArchiverConfigChanged(string previousName, string configName)
		{
			if (hj != null)
			{
				UpdateArchiveToolbar(hj, gy);
			}
			else
			{
				UpdateArchiveToolbar(null, null);
			}
			// The comparison reads hj, so it is made only when a server object is set.
			if (hj != null && configName != "" && configName != hj.ibae)
			{
				ibage(global::ibalm.ibaa("ArchiverConfigChanged", configName));
			}
		}


		public global::ibadh DockManager { get { return hu; } }

		/// <summary>
		/// Hooks the docking events, then creates six contents. Each content gets an image from ke,
		/// a title from a resource key, a UniqueName and HideButton set to true. The watch window's
		/// UniqueName is TechnoStatus rather than its title key. ArrangeDefaultLayout must run last
		/// because it reads every content field set here.
		/// </summary>
		private void InitializeDocking()
		{
			hu.TabControlFont = Font;
			hu.InnerControl = ht;

			// Floating windows are allowed only outside ActiveX mode.
			hu.AllowFloating = !IsActiveX;
			hu.ContextMenu += this.OnDockingContextMenu;
			hu.TabControlCreated += OnTabControlCreated;
			hu.ContentHidden += new DockingManager.ContentHandler(this.OnContentVisibilityChanged);
			hu.ContentShown += this.OnContentVisibilityChanged;
			HdSignalName.Options = ClientPreferences.SignalNameOptions;
			HdSignalName.Mode = ClientPreferences.SignalNameDisplayMode;
			cytaRio.Shared.Gui.Controls.Tree.CSignalTreeEx.SignalNameMode = ClientPreferences.SignalNameDisplayMode;

			ic = new global::ibabw(this);
			ic.ModeChanged += new EventHandler(OnSignalTreeModeChanged);
			hv = hu.Contents.Add(ic, global::ibalm.ibaa("SignalTree"));
			hv.FullTitle = hv.Title;
			hv.ImageList = ke;
			hv.ImageIndex = 5;
			hv.UniqueName = "SignalTree";
			hv.HideButton = true;
			
			ib = new global::ibams();
			ib.BackColor = SystemColors.Window;
			hw = hu.Contents.Add(ib, global::ibalm.ibaa("EventLog"));
			hw.FullTitle = hw.Title;
			hw.ImageList = ke;
			hw.ImageIndex = 4;
			hw.UniqueName = "EventLog";
			hw.HideButton = true;

			
			ie = new global::ibac();
			ie.Client = null;
			hx = hu.Contents.Add(ie, global::ibalm.ibaa("ArchiverStatus"));
			hx.DisplaySize = new System.Drawing.Size(150,200);
			hx.FullTitle = hx.Title;
			hx.ImageList = ke;
			hx.ImageIndex = 9;
			hx.UniqueName = "ArchiverStatus";
			hx.HideButton = true;

			ig = ht.AddExternalView("WatchWindow");
			hy = hu.Contents.Add(ig.MainControl, global::ibalm.ibaa("WatchWindow"));
			hy.FullTitle = hy.Title;
			hy.ImageList = ke;
			hy.ImageIndex = 23;
			hy.UniqueName = "TechnoStatus";
			hy.HideButton = true;

			ih = new FloatPanel(ht);
			ih.EmptyText = global::ibalm.ibaa("DigiPanelText");
			ih.DragEnter += this.OnDigitalMetersDragEnter;
			ih.DragOver += this.OnDigitalMetersDragOver;
			ih.DragDrop += this.OnDigitalMetersDragDrop;

			hz = hu.Contents.Add(ih, global::ibalm.ibaa("DigitalMeters"));
			hz.FullTitle = hz.Title;
			hz.ImageList = ke;
			hz.ImageIndex = 20;
			hz.UniqueName = "DigitalMeters";
			hz.HideButton = true;

			HdSignalTree.SetModuleImages(qualelia.IoConfiguration.SignalTreeImageList.List);
			// The property settings are wrapped in BeginStateChange and EndStateChange so they are
			// applied together.
			ii = new HdSignalTree(ha, true);
			ii.BeginStateChange();
			ii.AllowDrag = true;
			ii.ShowAttachments = true;
			ii.StoreTypeFilter = HdTreeTypeFilter.Modules | HdTreeTypeFilter.Recordings | HdTreeTypeFilter.RequestChannels;
			ii.ContextOptions = HdTreeContextOptions.Rename | HdTreeContextOptions.Report | HdTreeContextOptions.Advanced2 | HdTreeContextOptions.Advanced;
			ii.EndStateChange();

			ii.DoubleClick += ibadu;
			// Drags that start in this tree are wrapped in ht's begin and end drag calls.
			ii.BeforeDrag += () => ht.BeginDragOperation();
			ii.AfterDrag += () => ht.EndDragOperation();
			ii.WriteStatusFilterChanged += OnWriteStatusFilterChanged;
			// The title includes the tree's write-status filter text, and
			// OnWriteStatusFilterChanged keeps it current.
			ia = hu.Contents.Add(ii.Control, GetHdSignalTreeTitle());
			ia.FullTitle = ia.Title;
			ia.ImageList = ke;
			ia.ImageIndex = 22;
			ia.UniqueName = "HdSignalTree";
			ia.HideButton = true;
			
			ArrangeDefaultLayout();
		}

		private void OnWriteStatusFilterChanged(object sender, EventArgs e)
		{
			ia.FullTitle = ia.Title = GetHdSignalTreeTitle();
		}

		private string GetHdSignalTreeTitle()
		{
			return global::ibalm.ibaa("HdSignalTree") + " (" + ii.WriteStatusFilterText + ")";
		}

		/// <summary>
		/// Docks hv on the left and puts ia into the same zone at index 1, then hides ia. hx is
		/// docked at the bottom, and hw, hy and hz are added to that same window content as tabs.
		/// </summary>
		private void ArrangeDefaultLayout()
		{
			var wc = hu.AddContentWithState(hv, State.DockLeft);
			hu.AddContentToZone(ia, wc.ParentZone, 1);
			hu.HideContent(ia);

			var wc1 = hu.AddContentWithState(hx, State.DockBottom);
			hu.AddContentToWindowContent(hw, wc1);
			hu.AddContentToWindowContent(hy, wc1);
			hu.AddContentToWindowContent(hz, wc1);
		}

		/// <summary>
		/// Does nothing while hu is null. Otherwise it re-reads every title from resources and asks
		/// the tree, HD tree and ib to relocalize.
		/// </summary>
		private void LocalizeContents()
		{
			if (hu == null) return;
			hv.FullTitle = hv.Title = global::ibalm.ibaa("SignalTree");
			hw.FullTitle = hw.Title = global::ibalm.ibaa("EventLog");
			hx.FullTitle = hx.Title = global::ibalm.ibaa("ArchiverStatus");
			hy.FullTitle = hy.Title = global::ibalm.ibaa("WatchWindow");
			ih.EmptyText = global::ibalm.ibaa("DigiPanelText");
			hz.FullTitle = hz.Title = global::ibalm.ibaa("DigitalMeters");
			ia.FullTitle = ia.Title = GetHdSignalTreeTitle();

			ic.ApplyResources();
			ii.UpdateLocalization();
			ib.ibad();
		}

		/// <summary>
		/// The selected layout is captured before the docking is rearranged and is selected again
		/// after ibacq. A null capture is ignored by SelectLayout.
		/// </summary>
		public void ResetDockingLayout()
		{
			ibaay selectedLayout = ik.CurrentSelectedLayout();

			ArrangeDefaultLayout();

			ibacq();

			SelectLayout(selectedLayout);

			UpdateLayoutForActiveX();
		}

		/// <summary>
		/// Check marks are read from the live visibility each time the menu opens, so they also
		/// match panels closed through the docking UI.
		/// </summary>
		private void OnViewMenuOpening(object sender, EventArgs e)
		{
			nf.Checked = hv.Visible;
			lw.Checked = hw.Visible;
			ng.Checked = hx.Visible;
			lu.Checked = hy.Visible;
			kz.Checked = hz.Visible;
			ny.Checked = ia.Visible;
			nc.Checked = ht.DisplayTabMode == DisplayTabModes.TabsOnBottom;
			nd.Checked = !ht.ShowTabBorder;
			ku.Checked = lp.Visible;
			kv.Checked = lf.Visible;
			kw.Checked = ll.Visible;
		}

		/// <summary>
		/// In ActiveX mode, only menu items tagged with hv, hz or ia stay enabled. The whole menu
		/// is cancelled while ht.Locked is set.
		/// </summary>
		private void OnDockingContextMenu(ContentCollection contents, ContextMenuStrip menu, System.ComponentModel.CancelEventArgs e)
		{
			if (IsActiveX)
			{
				foreach (ToolStripItem mi in menu.Items)
				{
					if (mi.Tag != hv && mi.Tag != hz && mi.Tag != ia) mi.Enabled = false;
				}
			}
			e.Cancel = ht.Locked;
		}

		private void OnTabControlCreated(Crownwood.DotNetMagic.Controls.TabControl tabControl)
		{
			global::ibaly.ibaa(tabControl, true, false);
		}

		/// <summary>
		/// hv, hz and ia are toggled from their current visibility. The event log, archiver status
		/// and watch window handlers below decide from their menu item's Checked state instead.
		/// </summary>
		private void OnToggleSignalTree(object sender, EventArgs e)
		{
			if (!hv.Visible)
			{
				hu.ShowContent(hv);
				hv.BringToFront();
			}
			else
				hu.HideContent(hv);
		}

		private void OnToggleEventLog(object sender, EventArgs e)
		{
			if (lw.Checked)
			{
				hu.ShowContent(hw);
				hw.BringToFront();
			}
			else
				hu.HideContent(hw);
		}

		private void OnToggleDigitalMeters(object sender, EventArgs e)
		{
			if (!hz.Visible)
			{
				hu.ShowContent(hz);
				hz.BringToFront();
			}
			else
				hu.HideContent(hz);
		}

		private void OnToggleHdSignalTree(object sender, EventArgs e)
		{
			if (!ia.Visible)
			{
				hu.ShowContent(ia);
				ia.BringToFront();
			}
			else
				hu.HideContent(ia);
		}

		private void OnToggleArchiverStatus(object sender, EventArgs e)
		{
			if (ng.Checked)
			{
				hu.ShowContent(hx);
				hx.BringToFront();
			}
			else
				hu.HideContent(hx);
		}

		private void OnToggleWatchWindow(object sender, EventArgs e)
		{
			if (lu.Checked)
			{
				hu.ShowContent(hy);
				hy.BringToFront();
			}
			else
				hu.HideContent(hy);
		}

		/// <summary>
		/// Keeps nc and no opposite: tabs on the bottom check nc, tabs on top check no.
		/// </summary>
		private void OnToggleTabPosition(object sender, EventArgs e)
		{
			if (ht.DisplayTabMode == DisplayTabModes.TabsOnTop)
			{
				ht.DisplayTabMode = DisplayTabModes.TabsOnBottom;
				nc.Checked = true;
				no.Checked = false;
			}
			else
			{
				ht.DisplayTabMode = DisplayTabModes.TabsOnTop;
				nc.Checked = false;
				no.Checked = true;
			}
		}

		/// <summary>
		/// Flips the stored ActiveX ShowTabs flag. When it is set, tabs go on top with a border;
		/// when it is cleared, they go to the bottom with no border.
		/// </summary>
		private void OnToggleShowTabs(object sender, EventArgs e)
		{
			gs.ActiveXConfig.ShowTabs = !gs.ActiveXConfig.ShowTabs;
			ht.DisplayTabMode = gs.ActiveXConfig.ShowTabs ? DisplayTabModes.TabsOnTop : DisplayTabModes.TabsOnBottom;
			ht.ShowTabBorder = gs.ActiveXConfig.ShowTabs;
			no.Checked = gs.ActiveXConfig.ShowTabs;
		}

		private void OnHideTabsClick(object sender, EventArgs e)
		{
			ht.ShowTabBorder = !nd.Checked;
		}

		/// <summary>
		/// Each toolbar menu item carries its ToolStrip in Tag. Items without one are ignored here
		/// and when the menu opens.
		/// </summary>
		private void OnToolbarMenuItemClick(object sender, EventArgs e)
		{
			ToolStripMenuItem mi = sender as ToolStripMenuItem;
			if (mi == null) return;
			ToolStrip ts = mi.Tag as ToolStrip;
			if (ts == null) return;
			ts.Visible = mi.Checked;
		}

		private void OnToolbarsMenuOpening(object sender, EventArgs e)
		{
			ToolStripMenuItem menu = sender as ToolStripMenuItem;
			if (menu == null) return;
			foreach (var t in menu.DropDownItems)
			{
				ToolStripMenuItem mi = t as ToolStripMenuItem;
				if(mi == null) continue;
				ToolStrip ts = ((ToolStripItem)t).Tag as ToolStrip;
				if (ts == null) continue;
				mi.Checked = ts.Visible;
			}
		}

		private void OnContentVisibilityChanged(Content content, EventArgs e)
		{
			nm.Checked = hv.Visible;
			oc.Checked = ia.Visible;
			nn.Checked = hz.Visible;
			oc.Checked = ia.Visible;
		}

		/// <summary>
		/// The tree mode is stored as an integer under Client/SignalTreeMode.
		/// </summary>
		private void OnSignalTreeModeChanged(object sender, EventArgs e)
		{
			qualelia.Utility.Profiler.WriteProfileInt("Client", "SignalTreeMode", (int) ic.SignalTree.Mode);
		}


		public FloatPanel DigitalMeterPanel { get { return ih; } }

		public void ShowDigitalMeters()
		{
			hu.ShowContent(hz);
			hz.BringToFront();
		}

		public bool HasDraggedChannels { get { return ij != null && ij.Length > 0; } }

		/// <summary>
		/// Rebuilds ij on every drag enter, keeping only ids whose type is AnalogHdInput,
		/// BinaryHdInput or TextHdInput. Data without a ChannelDragObject, or with no ids, leaves
		/// ij empty. Example: ids A (analog HD), B (another type) and C (text HD) give ij = [A, C].
		/// </summary>
		private void CollectDraggedChannels(IDataObject data)
		{
			List<string> list = new List<string>(2);
			global::ibafg channelTable = new global::ibafg(this);
			ChannelDragObject dragObject = (ChannelDragObject)data.GetData(typeof(ChannelDragObject));
			if (dragObject != null && dragObject.Ids != null && dragObject.Ids.Length > 0)
				foreach (string id in dragObject.Ids)
				{
					var channelType = channelTable.GetChannelType(id);
					if(channelType == ChannelType.AnalogHdInput || 
										channelType == ChannelType.BinaryHdInput ||
										channelType == ChannelType.TextHdInput)
						list.Add(id);
				}
			ij = list.ToArray();
		}

		private void OnDigitalMetersDragEnter(object sender, DragEventArgs e)
		{
			CollectDraggedChannels(e.Data);
		}

		/// <summary>
		/// Relies on the ij gathered in DragEnter. With no usable channel, the drop is refused.
		/// </summary>
		private void OnDigitalMetersDragOver(object sender, DragEventArgs e)
		{
			e.Effect = HasDraggedChannels ? e.AllowedEffect : DragDropEffects.None;
		}

		/// <summary>
		/// Splits ij by type: text channels go to TextDigiMeter views and all other kept ids go to
		/// DigiMeter views. With ij = [A, C], A gets a DigiMeter view and C a TextDigiMeter view.
		/// </summary>
		private void OnDigitalMetersDragDrop(object sender, DragEventArgs e)
		{
			if (!HasDraggedChannels) return;
			List<string> numericIds = new List<string>(ij.Length);
			List<string> textIds = new List<string>(ij.Length);

			global::ibafg channelTable = new global::ibafg(this);
			foreach (string id in ij)
			{
				if (channelTable.GetChannelType(id) == ChannelType.TextHdInput)
				{
					textIds.Add(id);
				}
				else
				{
					numericIds.Add(id);
				}
			}

			if (numericIds.Count > 0)
			{
				ih.AddViews("DigiMeter", numericIds.ToArray());
			}
			if (textIds.Count > 0)
			{
				ih.AddViews("TextDigiMeter", textIds.ToArray());
			}
		}

		public IView WatchView { get { return ig; } }

		/// <summary>
		/// Shows and raises the watch window first. If ig's runtime type has a public AddChannels
		/// method, it is invoked once with the whole list; otherwise AddChannel is called for each
		/// id.
		/// </summary>
		public void AddChannelsToWatchWindow(List<string> channelIds)
		{
			hu.ShowContent(hy);
			hy.BringToFront();
			System.Reflection.MethodInfo mi = ig.GetType().GetMethod("AddChannels");
			//use the list
			if (mi != null)
				mi.Invoke(ig, new object[] {channelIds});
			else
				foreach (string id in channelIds)
					ig.AddChannel(id);
		}


		public ibaaz LayoutController { get { return ik; } }

		public RecorderContainer ViewContainer { get { return ht; } }

		/// <summary>
		/// On success the raw file bytes are cached in m_layoutData. If ik.Version is below 7, a
		/// single backup copy of the file is made.
		/// </summary>
		public bool LoadCurrentLayout()
		{
			bool bRetVal = this.LoadLayout(gs.LayoutFile);
			if (bRetVal)
				m_layoutData = File.ReadAllBytes(gs.LayoutFile);
			if (bRetVal && ik.Version < 7)
			{
				BackupV6Layout();
			}
			return bRetVal;
		}

		/// <summary>
		/// Returns false for a missing file, and true only when at least one layout was loaded.
		/// OutOfMemoryException is rethrown; any other exception is logged and gives false. Without
		/// hj, the ibaer receives a null configuration.
		/// </summary>
		public bool LoadLayout(string layoutFile)
		{
			if(!File.Exists(layoutFile))
				return false;
			try
			{
				ik.ibaa(layoutFile, new global::ibaer(hj?.IoManager?.IoConfiguration));
				return ik.Layouts.Count > 0;
			}
			catch (Exception s)
			{
				if (s is OutOfMemoryException) throw;
				qualeliaLogger.Log(Level.Exception, global::ibalm.ibaa("ErrorLoadLayout", s.Message));
			}
			return false;
		}

		/// <summary>
		/// ibadc(false) runs only after a successful load.
		/// </summary>
		public bool ExternalLoadLayoutsFrom(string filename)
		{
			if (LoadLayout(filename))
			{
				ibadc(false);
				return true;
			}
			return false;
		}

		public bool LoadXmlLayout(string layoutFile)
		{
			if (!File.Exists(layoutFile))
				return false;
			try
			{
				return ik.bcf(layoutFile, new global::ibaer(hj?.IoManager?.IoConfiguration));
			}
			catch (Exception s)
			{
				qualeliaLogger.Log(Level.Exception, global::ibalm.ibaa("ErrorLoadLayout", s.Message));
			}
			// A missing file or a logged exception gives false.
			return false;
		}


		/// <summary>
		/// Failures are only logged, so callers cannot tell whether a backup was written.
		/// </summary>
		public void BackupLayout()
		{
			try
			{
				FileBackup.Backup(gs.LayoutFile, ClientPath.GetAbsolutePath("backup"), "Currentlayout", 10, 10, true);
			}
			catch (Exception se)
			{
				qualeliaLogger.Log(Level.Exception, "Error backing up layout: " + se.Message);
			}
		}

		/// <summary>
		/// The copy is made only when v6_CurrentLayout.lay does not exist yet, so the first pre-7
		/// layout seen is kept and later loads never overwrite it.
		/// </summary>
		protected void BackupV6Layout()
		{
			try
			{
				string backupFolder = ClientPath.GetAbsolutePath("backup");
				if(!Directory.Exists(backupFolder))
					Directory.CreateDirectory(backupFolder);
				string layout6backfile = Path.Combine(backupFolder, "v6_CurrentLayout.lay");
				if (!File.Exists(layout6backfile))
					File.Copy(gs.LayoutFile, layout6backfile);
			}
			catch (Exception se)
			{
				qualeliaLogger.Log(Level.Exception, "Error backing up V6 layout: " + se.ToString());
			}
		}

		/// <summary>
		/// Every *.lay file in the backup folder is a candidate, including the v6 copy. The
		/// comparer orders by LastWriteTimeUtc, newest first: files written at 10:00 and 12:00 sort
		/// as 12:00, 10:00. The newest file then overwrites the current layout. A missing folder
		/// throws, and the exception is logged.
		/// </summary>
		public void RestoreLatestLayoutBackup()
		{
			try
			{
				DirectoryInfo layoutBackupsDir = new DirectoryInfo(ClientPath.GetAbsolutePath("backup"));
				FileInfo[] backups = layoutBackupsDir.GetFiles("*.lay");
				if (backups.Length == 0)
					return;
				Array.Sort(backups, delegate(FileInfo first, FileInfo second)
							   {
								   return second.LastWriteTimeUtc.CompareTo(first.LastWriteTimeUtc);
							   });
				qualeliaLogger.LogFormat(Level.Info, "Restoring layout file {0}", backups[0].FullName);
				File.Copy(backups[0].FullName, gs.LayoutFile, true);
			}
			catch (Exception s)
			{
				qualeliaLogger.Log(Level.Exception, "Failed to restore layout: " + s.ToString());
			}
		}

		public bool SaveCurrentLayout() { return this.SaveLayout(gs.LayoutFile); }

		/// <summary>
		/// Returns true when ik.Save completes; any exception is logged and gives false.
		/// </summary>
		public bool SaveLayout(string layoutFile)
		{
			try
			{
				ik.Save(layoutFile);
				return true;
			}
			catch (Exception s)
			{
				qualeliaLogger.Log(Level.Exception, global::ibalm.ibaa("ErrorSaveLayout", s.Message));
			}
			return false;
		}
		public bool ExternalSaveLayoutsTo(string fileName) { return SaveLayout(fileName); }


		#region Contextmenu on layoutbox

		/// <summary>
		/// A null layout leaves the current selection in le unchanged, so a name that finds no
		/// layout changes nothing.
		/// </summary>
		internal void SelectLayout(ibaay layout)
		{
			if (layout != null)
				le.SelectedItem = layout;
		}

		internal void SelectLayoutByName(string name) { this.SelectLayout(this.ik.GetLayoutByName(name)); }

		#endregion Contextmenu on layoutbox
	}
}
