/*
 * Runs the control's menu, toolbar and status-strip commands: project menu rights, connection,
 * security and login dialogs, project new/open/save, client update, support-file export,
 * display-style cycling, help setup and toolbar layout. Most handlers read the shared connection
 * state in isConnected_, offlineClientProvider and m_ClientInfoControl before they talk to the
 * server or show a dialog. InitToolbarsAndIcons wires images, tags and toolbar rows, and its
 * LoadImages step also calls LoadToolStripImages. LoadHelpProvider must run before
 * SetHelpForControl, ClientHelpTopic and HelpContents_Click are useful, because those rely on
 * m_helpProvider and m_bOpen2003OrHigher. ConsoleInfoTimer_Tick keeps the last counter totals and
 * time in fields from one tick to the next so it can turn the differences into smoothed rates.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Docking;
using DevExpress.XtraEditors;
using hdClient;
using hdCommon;
using qualelia.User;
using qualelia.User.Forms;
using jallaNex;
using IoConfig;
using qualelia.Client.Controls;
using qualelia.Client.Data;
using qualelia.Client.Forms;
using qualelia.Client.Plugins;
using qualelia.Client.Properties;
using qualelia.Client.View;
using qualelia.Client.ViewUtilities;
using qualelia.Data;
using qualelia.Diagnostics;
using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.View.Utility.TaskDialog;
using qualelia.Utility;

namespace qualelia.Client
{
	public partial class ClientInstanceControl : UserControl
	{
		#region Toolbar / Menu Events

		/// <summary>
		/// Runs each time the menu opens, so the items follow the current connection and rights;
		/// when disconnected, all three items are disabled.
		/// </summary>
		private void ProjectMenu_DropDownOpening(object sender, EventArgs e)
		{
			bool option = false;
			if (isConnected_)
			{
				// Both Read and Write rights are needed; a user with only one of them still gets
				// the three items disabled.
				option = gy.PdaUser.HasRight(PdaServerRightsFlag.Read) && gy.PdaUser.HasRight(PdaServerRightsFlag.Write);
			}
			m_menuNewProject.Enabled = option;
			m_menuOpenProject.Enabled = option;
			m_menuSaveProject.Enabled = option;
		}

		private void Exit_Click(object sender, EventArgs e)
		{
			if (m_parentForm != null)
				m_parentForm.Close();
		}

		public void Connect_Click(object sender, EventArgs e)
		{
			// Stops a second connection dialog from opening while one is already showing, for
			// example after a repeated click or a shortcut.
			if (connectDialog_open_)
				return;

			try
			{
				connectDialog_open_ = true;

				using (ConnectionDialog dlg = new ConnectionDialog(this))
				{
					dlg.ShowDialog(this);
				}
			}
			finally
			{
				// Cleared in finally so that an exception from the dialog does not leave every
				// later connect attempt blocked.
				connectDialog_open_ = false;
			}
		}

		private void Security_Click(object sender, EventArgs e)
		{
			// A non-admin user gets a two-choice command box. A negative result cancels, and
			// result 1 opens a login for the admin account. Any other choice goes on to the
			// security form with non-admin rights.
			bool runsAsAdminAlready = gy.PdaUser.IsAdmin;
			if (!runsAsAdminAlready)
			{
				// Logged in as restricted user, ask if he wants to switch to admin
				string taskDialogButton = Resources.ibacg + "|" + Resources.ibace;
				// The resource text holds literal backslash-n pairs, and this turns them into real
				// line breaks for the dialog.
				taskDialogButton = taskDialogButton.Replace("\\n","\n");
				// The two resource strings joined by "|" become the box's choices; the title is
				// the menu text without its trailing ellipsis.
				int res = cTaskDialog.ShowCommandBox(this, this.m_menuSecurity.Text.Replace("...", ""), Resources.ibacf, "", "", "", "", taskDialogButton, true, eSysIcons.Warning, eSysIcons.Warning);

				if (res < 0)
					return;

				if (res == 1)
				{
					using (var cf = new ClientLoginForm(this, cytaRioUser.Admin.UserName, false, false))
					{
						if (cf.ShowDialog() != DialogResult.OK)
							return;
					}

					// Check if we are now logged in as admin
					runsAsAdminAlready = gy.PdaUser.IsAdmin;
				}
			}

			// The form gets the admin flag and whether the configuration origin is Embedded.
			using (SecurityForm dlg = new SecurityForm(m_security, runsAsAdminAlready, StartupSettings.Origin == ConfigurationOrigin.Embedded, this))
			{
				dlg.ShowDialog(this);
			}
		}

		private void Support_Click(object sender, EventArgs e)
		{
			OpenDocument(CPath.GetAbsolutePath("Support.htm"));
		}

		private void Versions_Click(object sender, EventArgs e)
		{
			OpenDocument(CPath.GetAbsolutePath("Versions.htm"));
		}

		/// <summary>
		/// Opens the file with the shell "open" verb. ErrorDialog lets the shell show its own error
		/// box owned by this control, and any exception that still occurs is swallowed, so a
		/// missing file does not break the menu handler.
		/// </summary>
		private void OpenDocument(string m)
		{
			using (new WaitCursor())
			{
				try
				{
					ProcessStartInfo startInfo = new ProcessStartInfo(m);
					startInfo.Verb = "open";
					startInfo.ErrorDialog = true;
					startInfo.ErrorDialogParentHandle = this.Handle;

					Process.Start(startInfo);
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Update cytaRio client
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void UpdateClient_Click(object sender, EventArgs e)
		{
			VersionInfo vi;

			// Both the server entry must be enabled and a connection must exist before a version
			// can be asked for.
			if (!m_ClientInfoControl.ServerInfo.Enabled || !isConnected_)
			{
				MessageBox.Show(this, Localizer.GetString("UpdateClientNotConnected"), m_menuUpdateClient.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			try
			{
				vi = offlineClientProvider.GetVersionInfo();
				// A blank main version is treated like a failed query: the throw sends it to the
				// same not-connected message.
				if (string.IsNullOrEmpty(vi.MainVersion))
					throw new Exception();
			}
			catch (Exception)
			{
				MessageBox.Show(this, Localizer.GetString("UpdateClientNotConnected"), m_menuUpdateClient.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			string clientVersion = ClientVersion.GetVersionString();
			string serverVersion = vi.MainVersion;

			bool serverInstalled = false;
			try
			{
				// The update is refused when this machine's uninstall entry has a "Server" value;
				// a missing key or any registry error leaves serverInstalled false.
				Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\cytaRio");
				if (key != null)
				{
                    serverInstalled = key.GetValue("Server") != null;
					key.Close();
				}
			}
			catch (Exception) { }

			// The checks run in a fixed order: equal versions stop first with an info message,
			// even on a server machine, then the server check blocks, then the sign picks the
			// prompt.
			int delta = CompareVersions(clientVersion, serverVersion);
			if (delta == 0)
			{
				MessageBox.Show(this, Localizer.Format("UpdateClientSameVersion", clientVersion), m_menuUpdateClient.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			if (serverInstalled)
			{
				MessageBox.Show(this, Localizer.Format("UpdateClientServerInstalled", clientVersion, serverVersion), m_menuUpdateClient.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// A negative delta means the server's version is newer, so the prompt is an upgrade; a
			// positive delta means a downgrade and gets a warning icon.
			if (delta < 0)
			{
				if (MessageBox.Show(this, Localizer.Format("UpdateClientToNewerVersion", clientVersion, serverVersion), m_menuUpdateClient.Text, 
					MessageBoxButtons.YesNo, MessageBoxIcon.Information) != DialogResult.Yes)
					return;
			}
			else
			{
				if (MessageBox.Show(this, Localizer.Format("UpdateClientToOlderVersion", clientVersion, serverVersion), m_menuUpdateClient.Text, 
					MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
					return;
			}

			try
			{
				// Any failure while fetching the server or upgrading is shown with the exception
				// message, and the client keeps running.
				IPdaServer3 server = offlineClientProvider.GetPdaServer(); 

				DoUpgradeClient(m_parentForm, server);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, m_menuUpdateClient.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Compares the numeric part before the first space, then the number after "BETA". For
		/// example, "2.1.0 BETA3" against "2.1.0" gives the same numeric part; b1 parses "3" from
		/// index 10, b2 stays Int32.MaxValue, so the result is negative and the beta ranks older.
		/// </summary>
		private int CompareVersions(string s1, string s2)
		{
			s1 = s1.Trim();
			s2 = s2.Trim();

			if (s1 == s2)
				return 0;

			// Only a space after position 0 splits the string; with no space, the whole trimmed
			// string is the numeric part.
			int j = s1.IndexOf(' ');
			string n1 = (j > 0) ? s1.Substring(0, j) : s1;
			j = s2.IndexOf(' ');
			string n2 = (j > 0) ? s2.Substring(0, j) : s2;

			int k = StringNumericComparer.Compare(n1, n2);
			if (k != 0)
				return k;

			// A string without "BETA" keeps Int32.MaxValue, so a release ranks above every beta
			// with the same numeric part.
			int b1 = Int32.MaxValue;
			j = s1.IndexOf("BETA");
			if (j > 0)
			{
				int t = s1.IndexOf(' ', j);
				string n = (t > 0) ? s1.Substring(j + 4, t - j - 4) : s1.Substring(j + 4);
				// On a parse failure TryParse sets b1 to 0, so an unreadable beta number ranks
				// below any parsed one.
				Int32.TryParse(n, out b1);
			}

			int b2 = Int32.MaxValue;
			j = s2.IndexOf("BETA");
			if (j > 0)
			{
				int t = s2.IndexOf(' ', j);
				string n = (t > 0) ? s2.Substring(j + 4, t - j - 4) : s2.Substring(j + 4);
				Int32.TryParse(n, out b2);
			}

			return b1.CompareTo(b2);
		}

		private void About_Click(object sender, EventArgs e)
		{
			// Both usings wrap ShowDialog, so the wait cursor stays until the About form closes.
			using (new WaitCursor())
			using (AboutForm dlgA = new AboutForm(offlineClientProvider, ClientVersion.GetVersionString()))
			{
				if (m_parentForm != null)
					dlgA.Icon = m_parentForm.Icon;
				dlgA.ShowDialog(this);
			}
		}

		private void NewProject_Click(object sender, EventArgs e)
		{
            string strTaskDlgContent = ClientResources.ibaxn + "|" + ClientResources.ibaxm;
			// A negative result cancels. Result 0 saves first and stops unless the save dialog
			// returns OK, and any other choice discards the current project.
			int dlgRes = cTaskDialog.ShowCommandBox(this, this.m_menuNewProject.Text, ClientResources.ibaxo, ClientResources.ibaxl, "", "", "", strTaskDlgContent, true, eSysIcons.Warning, eSysIcons.Question);

			if (dlgRes < 0)
				return;
			else if (dlgRes == 0)
			{
				// save first ..
				if (SaveToolStripMenuItem_Click() != DialogResult.OK)
					return;
			}

			try
			{
				// The server project is created first; the local reset through NewProj runs only
				// when that call succeeded.
				offlineClientProvider.NewProject(true,true,true);
			}
			catch (Exception ex)
			{
                MessageBox.Show(this, "Failed to create new project on cytaRio server: " + ex.Message, this.m_menuNewProject.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
			}

            NewProj(this, EventArgs.Empty);
        }

		private void OpenProject_Click(object sender, EventArgs e)
		{
			using (OpenFileForm dlg = new OpenFileForm(offlineClientProvider))
			{
				if (dlg.ShowDialog(this) != DialogResult.OK)
					return;

				if (dlg.FileName != null)
				{
					// The user is asked to save the current project before it is replaced.
					AskForSaveProject();
					UpdateHistory();
					// If loading fails, the client falls back to an empty project; the title is
					// refreshed in both cases.
					if (!OpenProgram(dlg.FileName))
						NewProj();

					UpdateTitle(true);
				}
			}
		}

		/// <summary>
		/// Save the .pda file in client
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SaveProject_Click(object sender, EventArgs e)
		{
			SaveToolStripMenuItem_Click();
		}

		/// <summary>
		/// Returns the dialog result so NewProject_Click can stop when the save is cancelled.
		/// </summary>
		private DialogResult SaveToolStripMenuItem_Click()
		{
			using (SaveFileForm dlg = new SaveFileForm(offlineClientProvider, this))
			{
				return dlg.ShowDialog(this);
			}
		}

		// Console

		private void ConsoleMenu_DropDownOpening(object sender, EventArgs e)
		{
			// The memory monitor item shows only when Shift is held while the menu opens.
			m_menuMemoryMonitor.Visible = ((ModifierKeys & Keys.Shift) == Keys.Shift);

			if ((ModifierKeys & Keys.Shift) == Keys.Shift)
			{
				// ten bate van "afgeven"
				GC.Collect();
				// Finalizers run between the two collections, so objects released by finalizers
				// are reclaimed by the second pass.
				GC.WaitForPendingFinalizers();
				GC.Collect();
			}
		}

		private void MemoryMonitor_Click(object sender, EventArgs e)
		{
			using (MemoryMonitorForm dlg = new MemoryMonitorForm(this))
				dlg.ShowDialog(this);

			// GetTotalMemory(true) collects before it measures; dividing by 1024*1024 gives MB,
			// for example 52428800 bytes logs 50.000.
			long m = GC.GetTotalMemory(true);
			qualeliaLogger.DebugFormat("cytaRio client is currently using {0:f3} MB of memory", m / (1024.0*1024.0));
		}

		private void CycleDisplayStyle_Click(object sender, EventArgs e)
		{
			// The order is Traffic, Throughput, Points, Modules, then Continuous only when more
			// than one monitor is attached, then back to Traffic. Any other style, such as
			// Settings, is left as it is, but UpdateDisplayStyle still runs.
			switch (m_ClientInfoControl.DisplayStyle)
			{
				case DisplayStyleKind.Traffic: m_ClientInfoControl.DisplayStyle = DisplayStyleKind.Throughput;
					break;
				case DisplayStyleKind.Throughput: m_ClientInfoControl.DisplayStyle = DisplayStyleKind.Points;
					break;
				case DisplayStyleKind.Points: m_ClientInfoControl.DisplayStyle = DisplayStyleKind.Modules;
					break;
				case DisplayStyleKind.Modules:
					if (SystemInformation.MonitorCount > 1)
						m_ClientInfoControl.DisplayStyle = DisplayStyleKind.Continuous;
					else
						m_ClientInfoControl.DisplayStyle = DisplayStyleKind.Traffic;
					break;
				case DisplayStyleKind.Continuous: m_ClientInfoControl.DisplayStyle = DisplayStyleKind.Traffic;
					break;
			}
			UpdateDisplayStyle(true);
		}

		// Console / Help

		private void SupportFile_Click(object sender, EventArgs e)
		{
			// Warns only when a server is enabled but not connected; answering Yes goes on without
			// that server's data.
			if (m_ClientInfoControl.ServerInfo.Enabled && !isConnected_)
			{
				if (MessageBox.Show(this, Localizer.Format("SupportFilePdaNotConnected", m_ClientInfoControl.ServerInfo.Address), this.m_menuSupportFile.Text, MessageBoxButtons.YesNo, 
					MessageBoxIcon.Warning) != DialogResult.Yes)
					return;
			}

			if (m_ClientInfoControl.HdServerInfo.Enabled && !hdControl.IsConnected())
			{
				if (MessageBox.Show(this, Localizer.Format("SupportFileHdNotConnected", m_ClientInfoControl.HdServerInfo.Address), this.m_menuSupportFile.Text, MessageBoxButtons.YesNo, 
					MessageBoxIcon.Warning) != DialogResult.Yes)
					return;		
			}

			string fileName = GetSupportFileName();

			if (String.IsNullOrEmpty(fileName))
				return;
			
			bool export = false;

			MultiStationConfiguration ms = null;
			// The multistation configuration is asked for only while connected; any failure counts
			// as no multistation setup.
			if (isConnected_)
			{
				// check if we should add the files of the ms slaves
				try
				{
					IDiagnoseProvider3 provider = offlineClientProvider.GetIoManager().CreateDiagnoseProvider() as IDiagnoseProvider3;
					if (provider != null)
						ms = MultiStationConfiguration.FromXml(provider.DoCommandEx((DiagCommandType)DiagCommandTypeEx.MsMasterConfiguration, null) as string);
				}
				catch (Exception)
				{
					ms = null;
				}
			}

			// add slave files?
			if (ms != null && ms.MultiStationMode == MultiStationMode.master && ms.MasterInfos.Count > 0)
			{
				export = (MessageBox.Show(this, Localizer.GetString("AddMsSlavesSupportFiles"), m_menuSupportFile.Text,
					MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1) == DialogResult.Yes);
			}

			UpdateHistory();
			AskForSaveProject();

			// give the form the time to disappear
			Application.DoEvents();

			string directory = Path.GetDirectoryName(fileName);

			using (new WaitCursor())
			{
				try
				{
					bool succeeded = false;
					using (var zip = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(
						   new FileStream(fileName, FileMode.Create, FileAccess.Write)))
					{
						// Zip64 is turned off, and level 0 stores entries without compression.
						zip.UseZip64 = ICSharpCode.SharpZipLib.Zip.UseZip64.Off;
						zip.SetLevel(0);
						// ZipLoadingForm writes the entries; the multistation configuration is
						// passed only if the user agreed, otherwise null. Success means the form
						// returned OK.
						using (ZipLoadingForm zipload = new ZipLoadingForm(zip,
							directory, 
							this, 
							export ? ms : null))
						{
							succeeded = zipload.ShowDialog(this) == DialogResult.OK;
						}
					}

					// The zip using block has ended by now, so the archive is finished before the
					// user is offered to see it.
					if (succeeded && MessageBox.Show(this, Localizer.Format("SupportFilesOk", fileName), m_menuSupportFile.Text,
						MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
					{
						// Collapses runs of forward or back slashes into one backslash for the
						// shell's /select argument; for example, "C:/a//b.zip" becomes
						// "C:\a\b.zip".
						Regex normalizeSlashes = new Regex(@"[\\/]+");
						string path = normalizeSlashes.Replace(fileName, "\\");
						Process.Start("explorer.exe", $"/select, \"{path}\"");
					}
				}
				catch (Exception ex)
				{
					// Failures while creating the file or writing the archive are reported
					// together with the target file name.
					MessageBox.Show(this, Localizer.Format("SupportFilesError", fileName, ex.Message), m_menuSupportFile.Text,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

        // create a default support file string
        // set dir and name according to last selection
        private string GetSupportFileName()
        {
            // Returns null on cancel, which SupportFile_Click checks; on OK it stores the chosen
            // folder under Client/SupportFileDir so the next dialog opens there.
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.DefaultExt = "zip";
                dlg.AddExtension = true;
                dlg.Filter = Localizer.GetString("ZipFileFilter");
                dlg.OverwritePrompt = true;
                DateTime now = DateTime.Now;

                string lastSupportDir = Profiler.ReadProfileString("Client", "SupportFileDir", "");
                if (!String.IsNullOrEmpty(lastSupportDir))
                {
                    dlg.InitialDirectory = lastSupportDir;
                }

                // The default name carries a timestamp, e.g. cytaRioSupport_20240105_093007, so
                // repeated files do not collide.
                dlg.FileName = $"cytaRioSupport_{now.Year}{now.Month:D2}{now.Day:D2}_{now.Hour:D2}{now.Minute:D2}{now.Second:D2}";
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    Profiler.WriteProfileString("Client", "SupportFileDir", Path.GetDirectoryName(dlg.FileName));
                    return dlg.FileName;
                }
                return null;
            }
        }

        /// <summary>
        /// When password saving is on, the provider's current password is copied into the server
        /// info before the settings form reads it.
        /// </summary>
        private void ConnectionSettings_Click(object sender, EventArgs e)
		{
			// save password??
			if (ClientConfiguration.SavePasswordPda)
				m_ClientInfoControl.ServerInfo.Password = offlineClientProvider.clientPassword;

			using (SetConnectionForm dlg = new SetConnectionForm(m_ClientInfoControl))
				dlg.ShowDialog(this);
		}

		private void PageSetup_Click(object sender, EventArgs e)
		{
			global::qualelia.Client.ibacg.instance.ShowSettingsDialog(this);
		}

		private void Print_Click(object sender, EventArgs e)
		{
            global::qualelia.Client.ibacg.instance.Print(m_docManager, m_ClientInfoControl.tabupdate.m_Tab, false);
		}
        #endregion

        public void Print(string title, bool showSettings)
        {
            global::qualelia.Client.ibacg.instance.Print(m_docManager, title, showSettings);
        }


        private void ConsoleInfoTimer_Tick(object sender, EventArgs e)
		{
			// Returns at once when called off the UI thread, because the handler writes to status
			// controls.
			if (this.InvokeRequired)
			{
				return;
			}

			// The timer is off during the update and is switched back on at the end.
			m_consoleInfoTimer.Enabled = false;
			
			// hd info

			long total;
			long totalUp;
			bool invalid;

			// GetTotals returns false when no totals are available, and then both readouts show
			// 0.0.
			invalid = !HdTrafficCounter.GetTotals(out total, out totalUp);

			if (!invalid)
			{
				DateTime now = DateTime.Now;
                double seconds = (now - lastUpdateSpeedTime).TotalSeconds;

                // The guard avoids dividing by zero when two ticks share a timestamp; the stored
                // totals and time move on only when rates were computed.
                if (seconds > 0)
                {
                    // The byte difference divided by 1024 and by the seconds gives KB/s; the
                    // average weights the old value two to one, for example an old 30 and a new 60
                    // give 40.
                    double throughputDown = (total - lastTotalSpeed) / 1024.0 * 1.0 / seconds;
                    throughputDownAvg = (2 * throughputDownAvg + throughputDown) / 3;
                    m_consoleHdDown.Text = FormatBandwidthString(throughputDownAvg);
                    double throughputUp = (totalUp - lastTotalUp) / 1024.0 * 1.0 / seconds;
                    throughputUpAvg = (2 * throughputUpAvg + throughputUp) / 3;
                    m_consoleHdUp.Text = FormatBandwidthString(throughputUpAvg);
                    lastUpdateSpeedTime = now;
                    lastTotalSpeed = total;
                    lastTotalUp = totalUp;
                }
            }
            else
			{
				m_consoleHdDown.Text = FormatBandwidthString(0);
				m_consoleHdUp.Text = FormatBandwidthString(0);
			}

			// aanpassen pda information
			if (hdControl != null)
			{
				m_statusThroughput.Text = hdControl.Throughput.ToString();
			}
            
			m_consoleInfoTimer.Enabled = true;
		}

		private string FormatBandwidthString(double thr)
		{
			// The width 6 with one decimal right-aligns the value, for example 3.14159 becomes "
			// 3.1 KB/s".
			return String.Format("{0,6:f1} KB/s", thr);
		}

		// Help

		public string HelpNamespace
		{
			get
			{
				if (m_helpProvider==null) return "";

				return m_helpProvider.HelpNamespace;
			}
		}

		/// <summary>
		/// Returns a new provider that shares only the help file, so a caller can attach it to its
		/// own controls without changing this one; returns null when no help file is loaded.
		/// </summary>
		public HelpProvider GetHelpProvider()
		{
			if (m_helpProvider==null) return null;

			HelpProvider hp = new HelpProvider();
			hp.HelpNamespace = m_helpProvider.HelpNamespace;
			return hp;
		}

		/// <summary>
		/// The UI culture is cut to its first two letters, for example "de-DE" gives "de", to pick
		/// the localized help file. An empty invariant culture name leaves the code empty, and the
		/// neutral file is used if that name does not exist.
		/// </summary>
		private void LoadHelpProvider()
		{
			// get helpfile name
			string strHelpFilename = "";
			// The two-letter language code picks the localized help file, such as
			// cytaRioHelp_de.chm, and falls back to the neutral file.
			string culture = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
			if (culture.Length>=2) culture = culture.Substring(0, 2);
            strHelpFilename = CPath.GetAbsolutePath("cytaRioHelp_" + culture + ".chm");
			if (!File.Exists(strHelpFilename))
				strHelpFilename = CPath.GetAbsolutePath("cytaRioHelp.chm");

			// remove old
			if (m_helpProvider != null)
			{
				// The old provider's settings are removed from both controls before it is
				// disposed, so they do not point at a disposed provider.
				m_helpProvider.ResetShowHelp(this);
				m_helpProvider.ResetShowHelp(m_docManager);
				m_helpProvider.Dispose();
				m_helpProvider = null;
			}

			// create helpprovider
			if (File.Exists(strHelpFilename))
			{
				m_helpProvider = new HelpProvider();
				m_helpProvider.HelpNamespace = strHelpFilename;

				m_helpProvider.SetShowHelp(this, true);
				// In topic mode, F1 on this control opens the default topic set by
				// ClientHelpTopic, and the document manager gets its own fixed topic; otherwise
				// only the table of contents is used.
				if (m_bOpen2003OrHigher)
				{
					m_helpProvider.SetHelpNavigator(this, HelpNavigator.Topic);
					ClientHelpTopic("");
					m_helpProvider.SetShowHelp(m_docManager, true);
					m_helpProvider.SetHelpNavigator(m_docManager, HelpNavigator.Topic);
					m_helpProvider.SetHelpKeyword(m_docManager, "605.htm");
				}
				else
					m_helpProvider.SetHelpNavigator(this, HelpNavigator.TableOfContents);
			}
			else
				m_helpProvider = null;

			// enable/disable openhelp menuitem
			m_menuHelpContents.Enabled = m_helpProvider != null;
		}

        /// <summary>
        /// Sets the help file name and helping keyword for a given control
        /// </summary>
		public void SetHelpForControl(Control ctrl, string strHelpKeyword)
		{
			// Does nothing without a provider; an empty keyword turns off F1 help for the control,
			// and in table-of-contents mode the keyword is ignored.
			if (m_helpProvider == null)
				return;

			if (String.IsNullOrEmpty(strHelpKeyword))
			{
				m_helpProvider.SetShowHelp(ctrl, false);
				return;
			}


			if (m_bOpen2003OrHigher)
			{
				m_helpProvider.SetShowHelp(ctrl, true);
				m_helpProvider.SetHelpNavigator(ctrl, HelpNavigator.Topic);
				m_helpProvider.SetHelpKeyword(ctrl, strHelpKeyword);
			}
			else
			{
				m_helpProvider.SetShowHelp(ctrl, true);
				m_helpProvider.SetHelpNavigator(ctrl, HelpNavigator.TableOfContents);
			}
		}

		public void ClientHelpTopic(string strHelpTopic)
		{
			// Only topic mode uses keywords; an empty topic restores the default page for this
			// control.
			if ((m_helpProvider == null)||(!m_bOpen2003OrHigher)) 
                return;

			if (strHelpTopic != "")
                m_helpProvider.SetHelpKeyword(this, strHelpTopic);
            else
                m_helpProvider.SetHelpKeyword(this, "511.htm");
		}
		
		private void HelpContents_Click(object sender, EventArgs e)
		{
			using (new WaitCursor())
			{
				try
				{
					// Errors from the help viewer are swallowed, so a damaged help file does not
					// break the menu.
					if (m_bOpen2003OrHigher)
					{
						Help.ShowHelp(this, m_helpProvider.HelpNamespace, HelpNavigator.Topic, "745.htm");
					}
					else
					{
						Help.ShowHelp(this, m_helpProvider.HelpNamespace, HelpNavigator.TableOfContents);
					}
				}
				catch (Exception)
				{
				}
			}
		}

        #region Toolbars and Icons

        private void InitToolbarsAndIcons()
		{
			VirtualComboBoxToolStrip();
			InitConsoleInfoToolStrip();
			// Each display button carries its DisplayStyleKind in Tag.
			m_btnDisplayTraffic.Tag = DisplayStyleKind.Traffic;
			m_btnDisplayThroughput.Tag = DisplayStyleKind.Throughput;
			m_btnDisplayPoints.Tag = DisplayStyleKind.Points;
			m_btnDisplayModules.Tag = DisplayStyleKind.Modules;
			m_btnDisplayContinuous.Tag = DisplayStyleKind.Continuous;
			m_btnDisplaySettings.Tag = DisplayStyleKind.Settings;

			// The shortcut key is assigned but not shown in the menu text.
			m_menuMemoryMonitor.ShortcutKeys = Keys.Control | Keys.Shift | Keys.O;
			m_menuMemoryMonitor.ShowShortcutKeys = false;

			m_menuItem25.Image = this.m_ImageViewer.Images[25];
			m_menuItemMain.Image = Resources.ibax;
			m_menuItem19.Image = this.m_ImageViewer.Images[19];
			m_menuItem26.Image = this.m_ImageViewer.Images[26];
			m_menuItem15.Image = this.m_ImageViewer.Images[15];
			m_menuItem16.Image = this.m_ImageViewer.Images[16];
			m_menuItem27.Image = this.m_ImageViewer.Images[27];
			m_menuItem0.Image = this.m_ImageViewer.Images[0];
			m_menuItem12.Image = this.m_ImageViewer.Images[12];
			m_menuItem13.Image = this.m_ImageViewer.Images[13];
			m_menuItem23.Image = this.m_ImageViewer.Images[23];
			m_menuItem24.Image = this.m_ImageViewer.Images[24];

			// The toolbar buttons reuse the menu items' images, so both show the same icon.
			m_toolItem25.Image = m_menuItem25.Image;
			m_viewConnClient.Image = m_ImageViewer.Images[31];
			m_toolItemMain.Image = m_menuItemMain.Image;
			m_viewConnServer.Image = m_ImageViewer.Images[34];
			m_toolItem28.Image = m_ImageViewer.Images[28];
			m_toolItem29.Image = m_ImageViewer.Images[29];
			m_viewHdClient.Image = m_ImageViewer.Images[30];
			m_viewPageTabs.Image = m_ImageViewer.Images[32];

			LoadImages();

			// The panel is cleared first so the four strips are joined again from scratch.
			m_vActiveManager.TopToolStripPanel.Controls.Clear();
			m_vActiveManager.TopToolStripPanel.Join(m_toolStripStandard, 0);
			m_vActiveManager.TopToolStripPanel.Join(m_capturingView, 0);
			m_vActiveManager.TopToolStripPanel.Join(m_toolStripActiveX, 0);
			m_vActiveManager.TopToolStripPanel.Join(m_toolStripDisplay, 0);

			// these adjustments are necessary, that's all
			m_toolStripStandard.Location = new Point(m_toolStripStandard.Left + 10, m_toolStripStandard.Top);
			m_capturingView.Location = new Point(m_capturingView.Left + 5, m_capturingView.Top);

            m_menuShowDisplayToolbar.Tag = m_toolStripDisplay;
			m_menuShowLayoutToolbar.Tag = m_capturingView;
			m_menuShowStandardToolbar.Tag = m_toolStripStandard;

			// Measuring "Ag" gives a height that covers ascenders and descenders; owner-drawn
			// fixed items use it as their item height.
			Size tmpSize = TextRenderer.MeasureText("Ag", m_cmbDisplayCombo.ComboBox.Font);
			m_cmbDisplayCombo.ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			m_cmbDisplayCombo.ComboBox.DrawMode = DrawMode.OwnerDrawFixed;
			m_cmbDisplayCombo.ComboBox.ItemHeight = tmpSize.Height;
			m_cmbDisplayCombo.ComboBox.DrawItem += new DrawItemEventHandler(VirtualComboBoxToolStrip_DrawItem);
		}

		/// <summary>
		/// Rebuilds the item lists each call. Every plugin view gets a toolbar button with its
		/// large image and a menu item with its small image. Both are named and tagged with the
		/// view type and handled by AddView_Click; the separator and menu appear only when at least
		/// one view exists.
		/// </summary>
		private void CreateViewItems()
		{
			lstVAitems = new List<ToolStripMenuItem>();
			lstVAbuttons = new List<ToolStripButton>();
			lstActiveXitems = new List<ToolStripMenuItem>();
			lstLayoutItems = new List<ToolStripMenuItem>();
			

			ViewInfo[] viewInfos = ViewPluginManager.Instance.GetViewInfos();
			if (viewInfos.Length > 0)
			{
				m_capturingView.Items.Add(new ToolStripSeparator());
				m_MenuAddView.Visible = true;
			}

			for (int i = 0; i < viewInfos.Length; i++)
			{
				ViewInfo info = viewInfos[i];
                string text="AddView";

				ToolStripButton tmpButton = new ToolStripButton(text, this.CreateAddViewImage(info.LargeImage), new System.EventHandler(this.AddView_Click));
                tmpButton.Name = info.Type;
				tmpButton.Tag = info.Type;
                tmpButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
				lstVAbuttons.Add(tmpButton);
				m_capturingView.Items.Add(tmpButton);

				ToolStripMenuItem tmpItem = new ToolStripMenuItem(text, this.CreateAddViewImage(info.SmallImage), new System.EventHandler(this.AddView_Click));
				tmpItem.Name = info.Type;
				tmpItem.Tag = info.Type;
				lstVAitems.Add(tmpItem);
				m_MenuAddView.DropDownItems.Add(tmpItem);
			}
		}

		public void UpdateLayoutForActiveX()
		{
			// In ActiveX mode, the layout and ActiveX toolbars follow the configuration only while
			// ShowToolbars is on; the docked panes are hidden, and the view menu checks are synced
			// to the panes' actual visibility.
			if (IsActiveX)
			{
                m_toolStripStandard.Visible = false;
                m_toolStripDisplay.Visible = false;
				if (m_activeX_.ActiveXConfig.ShowToolbars)
				{
					Common.Visible2(m_capturingView, m_activeX_.ActiveXConfig.ShowLayoutToolbar);
					if (toolBarLayout != null)
						toolBarLayout.Visible = m_activeX_.ActiveXConfig.ShowLayoutToolbar;

					Common.Visible2(m_toolStripActiveX, m_activeX_.ActiveXConfig.ShowActiveXToolbar);
					if (toolBarMain != null)
						toolBarMain.Visible = m_activeX_.ActiveXConfig.ShowActiveXToolbar;

					m_toolStripLayouts.Enabled = true;
				}
				else
				{
					Common.Visible2(m_capturingView, false);
					Common.Visible2(m_toolStripActiveX, false);
					m_toolStripLayouts.Enabled = false;
				}
				m_toolStripTools.Visible = false;
				m_menuToolbars.Visible = m_activeX_.ActiveXConfig.ShowToolbars;
				m_dockingManager.HideContent(m_contentConnClient);
				m_dockingManager.HideContent(m_contentConnServer);
				m_dockingManager.HideContent(m_contentHdClient);
				m_viewConnClient.Checked = conn_client.Visible;
				m_viewConnServer.Checked = conn_server.Visible;
				m_viewHdClient.Checked = hd_client.Visible;

				m_docManager.DisplayTabMode = m_activeX_.ActiveXConfig.ShowTabs ? DisplayTabModes.Show : DisplayTabModes.None;
				m_docManager.ShowTabBorder = m_activeX_.ActiveXConfig.ShowTabs;
				m_viewPageTabs.Checked = m_activeX_.ActiveXConfig.ShowTabs;

				// In ActiveX mode UserHandling needs the provider to exist; outside ActiveX mode
				// it always runs.
				if (offlineClientProvider != null)
					UserHandling();
			}
			else
			{
				m_toolStripActiveX.Visible = false;
				UserHandling();
			}
        }

		private void LoadImages()
		{
			m_imageList = new UserImageList();
			m_imageConnecting = Localizer.GetIcon("network.ico").ToBitmap();
			m_imageLocked = Localizer.GetBitmap("lock.png");
			m_imageLockedGreen = Localizer.GetBitmap("lockGreen.png");
			m_imageUnLocked = Localizer.GetBitmap("unlock.png");
			m_imageNotConnected = Localizer.GetIcon("networkError.ico").ToBitmap();

            m_consoleHdDown.Image = Localizer.GetIcon("upload.ico").ToBitmap();
			m_statusThroughput.Image = m_consoleHdUp.Image = Localizer.GetIcon("download.ico").ToBitmap();
			
			LoadToolStripImages();
		}

		/// <summary>
		/// Draws on a copy, so the plugin's image is unchanged; images wider than 16 pixels get the
		/// large overlay at the top-left corner.
		/// </summary>
		private Image CreateAddViewImage(Image tmp)
		{
			Bitmap m = new Bitmap(tmp);
			using (Graphics graph = Graphics.FromImage(m))
			{
				if (m.Width > 16)
					graph.DrawImageUnscaled(Resources.ibabl, 0, 0);
				else
					graph.DrawImageUnscaled(Resources.ibach, 0, 0);
			}
			return m;
		}

		internal void WriteLayout(XmlTextWriter m_writer)
		{
			// When layoutSource_ is 0, the live layout is written; otherwise the XML kept by
			// ReadLayout is written verbatim.
			if (layoutSource_ == 0)
			{
				Common.WriteLayout(this, this, m_writer);
			}
			else
			{
				m_writer.WriteRaw(m_layoutXml);
			}
		}

		internal void ReadLayout(XmlTextReader r)
		{
			// The XML is always kept, even when not applied, so WriteLayout can write it back
			// unchanged.
			m_layoutXml = Common.ReadLayout(r);
			if (layoutSource_ == 0)
			{
				Common.ApplyLayout(this, m_layoutXml, this);
				// Applying a layout can leave strips without a parent, and ToolBars puts them
				// back.
				RestoreToolBars();
			}
		}

		internal void RestoreToolBars()
		{
			ToolBars();
		}

		internal void ToolBars()
		{
			// This is the index of the last row, clamped to 0 when the panel has no rows.
			int count = Math.Max(0, m_vActiveManager.TopToolStripPanel.Rows.Length - 1);

			// Any strip missing from the restored layout is joined on the last row but hidden, so
			// later visibility toggles can find it.
			if(m_toolStripStandard.Parent == null)
			{
				m_vActiveManager.TopToolStripPanel.Join(m_toolStripStandard, count);
				m_toolStripStandard.Visible = false;
			}

			if(m_capturingView.Parent == null)
			{
				m_vActiveManager.TopToolStripPanel.Join(m_capturingView, count);
				m_capturingView.Visible = false;
			}

			if(m_toolStripActiveX.Parent == null)
			{
				m_vActiveManager.TopToolStripPanel.Join(m_toolStripActiveX, count);
				m_toolStripActiveX.Visible = false;
			}

			if(m_toolStripDisplay.Parent == null)
			{
				m_vActiveManager.TopToolStripPanel.Join(m_toolStripDisplay, count);
				m_toolStripDisplay.Visible = false;
			}
		}

		public ToolStripMenuItem WindowMenu
		{
			get { return m_menuWindow; }
		}

		private void LoadToolBars() 
		{
			if (IsActiveX)
			{
				// In ActiveX mode, the returned toolbars are kept so UpdateLayoutForActiveX can
				// toggle them, and the tools menu is removed.
				toolBarMain = LoadToolBarImages("Menu.ActiveXToolbar", m_toolStripActiveX);
				toolBarLayout = LoadToolBarImages(m_menuShowLayoutToolbar.Text, m_capturingView);
				tools.Available = false;
			}
			else
			{
				LoadToolBarImages(m_menuShowDisplayToolbar.Text, m_toolStripDisplay);
				LoadToolBarImages(m_menuShowLayoutToolbar.Text, m_capturingView);
				LoadToolBarImages(m_menuShowStandardToolbar.Text, m_toolStripStandard);

				// Outside ActiveX mode, the tool strip's items are copied into the tools menu.
				CopyToolStripItems(m_toolStripTools.Items, tools.DropDownItems, false);
			}
			m_bViewChange = true;

			// The closing handler is attached in both modes.
			tools.DropDown.Closing += new ToolStripDropDownClosingEventHandler(DropDown_Closing);

            UpdateLayoutItems(m_toolStripLayouts.Items);
		}

		#endregion
    }
}
