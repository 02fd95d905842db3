/*
 * Handles view selection, the workspace (layout) combo box and its dialogs, loading and saving the
 * layout file locally and on two kinds of servers, and switching the host form between display
 * styles. The list of layouts lives in ik and is mirrored into the combo box le, whose event
 * handlers are detached while it is refilled. Server and file loads call ibacc and ibaca first,
 * then replace or read gs.LayoutFile, and finally call ConfigurationChanged or
 * ApplyConfiguredDisplayStyle to refresh the GUI. For display styles, DisplayStyleSetting holds
 * the requested style and iq the one last applied. UpdateDisplayStyle moves the form from iq to
 * the setting, saving window state in im, ip, io and iu on the way out and restoring it on the way
 * back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Crownwood.DotNetMagic.Controls;

using qualelia.Client.Properties;
using qualelia.Client.View;
using qualelia.HD.Common;
using qualelia.Logging;
using qualelia.Utility;
using qualelia.Utility.Win32;

namespace qualelia.Client
{
    public partial class ClientInstanceControl : System.Windows.Forms.UserControl
    {
        #region View selection

		/// <summary>
		/// The key is a '+'-separated path: the first part names a workspace by Guid and each later
		/// part names a view nested one level deeper. For "A+B+C", workspace A is shown, view B is
		/// activated in ht, then view C is activated inside B. The walk stops silently at the first
		/// unparsable Guid, missing view or non-container view.
		/// </summary>
		internal void SelectViewContainer(string key)
        {
            if (string.IsNullOrEmpty(key))
                return;
            // Split on a non-empty string yields at least one element, so keys[0] always exists.
            string[] keys = key.Split('+');

            Guid viewGuid;
            if (!Guid.TryParse(keys[0], out viewGuid))
            {
                // A first part that is not a Guid is handed to ibacf instead of being treated as a
                // workspace id.
                ibacf(keys[0]);
                return;
            }

            // If no workspace has this Guid, the nested lookup still runs against whatever
            // container ht currently shows.
            ibaay workspace = ik.Layouts.Find(w => w.Guid == viewGuid);

            if (workspace != null)
            {
                ibace(workspace);
            }

            IViewContainer container = ht;

            for (int i = 1; i < keys.Length; i++)
            {
                if (!Guid.TryParse(keys[i], out viewGuid)) return;
                ContainedView cv = container.GetContainedView(viewGuid);
                if (cv == null) return;
                container.SetActiveView(cv);
                // If the last view on the path is not a container, this returns early, which is
                // harmless because the loop would end anyway.
                container = cv.View as IViewContainer;
                if (container == null) return;
            }
        }

        /// <summary>
        /// Only top-level views of ht are searched, unlike SelectViewContainer, which descends.
        /// Views that don't implement ICommandableView ignore the request.
        /// </summary>
        internal void TriggerViewPanelDesign(Guid viewGuid, bool bShow)
        {
            QPanelDesignCommand command = new QPanelDesignCommand(bShow);
            ContainedView cv = ht.GetContainedView(viewGuid);
            if (cv == null)
                return;
            ICommandableView icommandable = cv.View as ICommandableView;

            if (icommandable != null)
                icommandable.ExecuteCommand(command);
        }

        #endregion

        #region Workspace Management

        private void SelectWorkspaceCB(object sender, EventArgs e)
        {
			// The previous layout name goes onto the jo stack unless jp is set. This happens
			// before the selected item is checked, so a name is pushed even when the new item is
			// not a layout.
			if (ik.SelectedLayout != null && !jp)
				jo.Push(ik.SelectedLayout.Name);

			ibaay w = le.SelectedItem as ibaay;
            if (w == null)
                return;

            ik.SelectedLayout = w;
            ibafo();
            ResetViewContainerGui();
        }

        /// <summary>
        /// Brings the window that hosts this control to the front: the known form gq when there is
        /// one, otherwise the root window found through Win32 GetAncestor.
        /// </summary>
        private void ResetViewContainerGui()
        {
            // show and activate this form
            if (gq != null)
            {
                gq.Activate();
                return;
            }

            // this->Parent is not yet the MDI parent, so search the handle anyway
            IntPtr mdi = GetAncestor(Handle, 2u);
            if (mdi != IntPtr.Zero)
                WindowsAPI.SetForegroundWindow(mdi);
            Focus();
        }

        internal string[] GetWorkspaces()
        {
			// Names are returned in the order of ik.Layouts. The array is empty when there are no
			// layouts.
			string[] workspaces = new string[ik.Layouts.Count];
			for (int i = 0; i < workspaces.Length; i++)
				workspaces[i] = ik.Layouts[i].Name;
            return workspaces;
        }

		private void _WorkspaceSelector_TextChanged(object sender, EventArgs e)
		{
			// Typing renames a layout only when the combo box has no selected item or its selected
			// item is ik.ibaa; otherwise the text change is just a selection being displayed.
			if (le.SelectedItem != null && le.SelectedItem != (object)ik.ibaa)
				return;
			if (ik.SelectedLayout == null)
				return;
			string name = le.Text;
			// Empty text is ignored, so clearing the box does not blank the layout's name.
			if (name == string.Empty)
				return;

			ik.SelectedLayout.Name = name;
		}

        private void UpdateWorkspaceToolStrip_Click(object sender, EventArgs e)
        {
            UpdateWorkspaceToolStrip();
        }

        /// <summary>
        /// The dialog edits a clone, so Cancel leaves ik untouched; only OK replaces the live set.
        /// </summary>
        private void EditWorkspaces_Click(object sender, EventArgs e)
        {
            ibacc();
            if (ik.SelectedLayout != null)
                jo.Push(ik.SelectedLayout.Name);

            ibaaz workspaces = ik.Clone();
            using (ibabf dlg = new ibabf(workspaces, ik.SelectedLayout))
            {
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;

                ibaca();
                ik.Replace(workspaces);
                // ForcedStartupLayout is cleared during ConfigurationChanged so that call selects
                // the current layout instead of the forced one. It is restored afterwards.
                string selectedWorkspace = ClientPreferences.ForcedStartupLayout;
                ClientPreferences.ForcedStartupLayout = "";
                ConfigurationChanged(true);
                ClientPreferences.ForcedStartupLayout = selectedWorkspace;
            }
        }

        private void DeleteWorkspace_Click(object sender, EventArgs e)
        {
            // try to delete workspace
			DialogResult dr = MessageBox.Show(this, Resources.iban, mz.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
			if (dr != DialogResult.Yes)
				return;

			ibaay q = ik.CurrentSelectedLayout();
			if (q != null)
				q.Clear(this);
			// After ik.ibaa(true, true), the current layout is read again, and the strip and the
			// shown layout switch to it.
			ik.ibaa(true, true);
			ibaay newAY = ik.CurrentSelectedLayout();

			UpdateWorkspaceToolStrip();

			ibace(newAY);
        }

        /// <summary>
        /// Items.Clear and the SelectedItem assignment raise SelectedIndexChanged and TextChanged.
        /// The handlers are detached first so refilling does not push history or rename a layout,
        /// and they are reattached in the same order at the end.
        /// </summary>
        private void UpdateWorkspaceToolStrip()
        {
            le.TextChanged -= _WorkspaceSelector_TextChanged;
            le.SelectedIndexChanged -= SelectWorkspaceCB;

            le.ComboBox.Width = ik.LayoutComboboxWidth;
            le.Items.Clear();

			foreach (ibaay w in ik.Layouts)
                le.Items.Add(w);

			le.SelectedItem = ik.SelectedLayout;

			le.SelectedIndexChanged += SelectWorkspaceCB;
			le.TextChanged += _WorkspaceSelector_TextChanged;
        }

		/// <summary>
		/// Same refill as the parameterless overload, but selects the given layout instead of
		/// ik.SelectedLayout.
		/// </summary>
		private void UpdateWorkspaceToolStrip(ibaay w)
		{
			le.TextChanged -= _WorkspaceSelector_TextChanged;
			le.SelectedIndexChanged -= SelectWorkspaceCB;

			le.ComboBox.Width = ik.LayoutComboboxWidth;
			le.Items.Clear();

			foreach (ibaay item in ik.Layouts)
				le.Items.Add(item);

			le.SelectedItem = w;

			le.SelectedIndexChanged += SelectWorkspaceCB;
			le.TextChanged += _WorkspaceSelector_TextChanged;
		}

		private void _ComboBox_DrawItem(object sender, DrawItemEventArgs e)
		{
			int count = le.ComboBox.Items.Count;
			// Windows raises DrawItem with index -1 when there is no item to draw; the bounds
			// check skips it. The cast holds because the refill methods add only ibaay items.
			if (e.Index >= 0 && e.Index < count)
				((ibaay)le.ComboBox.Items[e.Index]).DrawLayouts(e, e.Index, count);
		}

        #endregion

        #region Menu Click Events

        private void _MainMenuItems_Click(object sender, EventArgs e)
        {
			ToolStripItem item = sender as ToolStripItem;
			if (item == null) return;
			// The menu item's Tag carries the view definition string; items without a string Tag
			// do nothing.
			string viewdef = item.Tag as string;
			if (viewdef == null) return;

			// The two meter definitions are created through ih.AddViews after ibabr, with one
			// empty-string argument. Every other definition goes to ht.AddView.
			if (viewdef == "DigiMeter" || viewdef == "TextDigiMeter")
			{
				ibabr();
				ih.AddViews(viewdef, new string[] { "" });
				return;
			}

			ht.AddView(viewdef);
        }

        private void LoadLayoutMenu(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.DefaultExt = "lay";
                ofd.AddExtension = true;
                ofd.Filter = ibalm.ibaa("LayoutFilter");
                ofd.Multiselect = false;
				// The backup folder is offered as a shortcut in the dialog.
				ofd.CustomPlaces.Add(ClientPath.GetAbsolutePath("backup"));

                if (ofd.ShowDialog(this) != DialogResult.OK)
                    return;

                ibacc();
                ibaca();
                // If ibaby cannot load the chosen file, ibabx is called instead.
                // ConfigurationChanged(true) runs in both cases.
                if (!ibaby(ofd.FileName))
					ibabx();

                ConfigurationChanged(true);
            }
        }

        private void ImportWorkspaceMenu(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.DefaultExt = "lay";
                ofd.AddExtension = true;
                ofd.Filter = ibalm.ibaa("LayoutFilter");
                ofd.Multiselect = false;

                if (ofd.ShowDialog(this) != DialogResult.OK)
                    return;

                ibacc();
                ibaca();
                // Import refreshes only the combo box, and only when LoadXmlLayout reports
                // success; it does not call ConfigurationChanged.
                if (LoadXmlLayout(ofd.FileName))
					UpdateWorkspaceToolStrip(ik.SelectedLayout);
            }
        }

        /// <summary>
        /// Collects candidate user names per server. With a_ set, PDA admins who may read layouts
        /// get every user, and other users with CanSetLayoutInSettings get only their own
        /// LayoutDirectory. The HD server works the same way when connected, and a failure while
        /// listing HD users leaves that list empty.
        /// </summary>
        public void LoadLayoutFromServer(object sender, EventArgs e)
        {
            List<string> hdServerUserNames = new List<string>();
            List<string> pdaServerUserNames = new List<string>();
            bool canReadPda = gy.ibaa(PdaClientRightsFlag.CanReadLayout);
            bool hasPdaAdmin = false;
            string userName = null;
            if (a_)
            {
                userName = gy.ibaa.LayoutDirectory;
                hasPdaAdmin = gy.ibaa.HasRight(PdaServerRightsFlag.UserAdministration);
                if (hasPdaAdmin && canReadPda)
                    pdaServerUserNames.AddRange(hj.GetUsers().Select(u => u.UserName));
                else if (gy.ibaa.HasRight(PdaClientRightsFlag.CanSetLayoutInSettings))
                    pdaServerUserNames.Add(gy.ibaa.LayoutDirectory);
            }

            bool hasHdAdmin = false;
            string hdUserName = null;
            if (ha.IsConnected())
            {
                hdUserName = gy.HdUser.UserName;
                hasHdAdmin = gy.HdUser.HasRight(PdaClientUser.ServerFlags.CanAdministratePdaServer);
                if (hasHdAdmin && canReadPda)
                {
                    try
                    {
                        hdServerUserNames.AddRange(ha.UserManager.GetAllUsers().Cast<PdaClientUser>().Select(u => u.UserName));
                    }
                    catch
                    {
                    }
                }
                else if (gy.HdUser.HasRight(PdaClientUser.ClientFlags.CanRetrieveLayoutfromLayoutfile))
                    hdServerUserNames.Add(gy.HdUser.LayoutDirectory);
            }

            int nTotal = pdaServerUserNames.Count + hdServerUserNames.Count;

            // With no candidates, an error is shown only to users who are admin on neither server.
            // An admin whose lists came back empty returns silently.
            if (nTotal == 0)
            {
                if (!hasPdaAdmin && !hasHdAdmin)
                {
                    MessageBox.Show(this, ibalm.ibaa("LoadLayoutFromServerNotAllowed"), op.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return;
            }

            // A single candidate is loaded without asking. With more than one, the selection form
            // gets both lists, and the HD name is preselected only when no PDA name is.
            if (nTotal > 1)
            {
                using (ibaaa userForm = new ibaaa(ibalm.ibaa("LoadUserLayouts"), ibalm.ibaa("SelectUserForLoadLayoutFromServer"), ibalm.ibaa("Load")))
                {
                    userForm.ibab = true;
                    userForm.ibaa(pdaServerUserNames, userName);
                    userForm.ibab(hdServerUserNames, userName == null ? hdUserName : null);
                    if (userForm.ShowDialog(this) != DialogResult.OK)
                        return;
                }
            }

            ibaca();
            ibacc();

            bool layoutLoadedSuccessfully = false;
            string retrievedUserName = String.Empty;
            // The PDA list takes precedence: its first entry is loaded if it has any, otherwise
            // the first HD entry. For PDA ["a"] and HD ["b"], "a" is loaded from the PDA server
            // and the HD server is not contacted.
            if (pdaServerUserNames.Count > 0)
            {
                retrievedUserName = pdaServerUserNames[0];
				LoadLayoutFromPdaServer(hj, retrievedUserName, out layoutLoadedSuccessfully);
            }
            else if (hdServerUserNames.Count > 0)
            {
                retrievedUserName = hdServerUserNames[0];
                RetrieveLayoutFromHdServer(retrievedUserName, out layoutLoadedSuccessfully);
            }

            if (!layoutLoadedSuccessfully)
            {
                // retrievedUserName is still empty here if both lists were empty after the dialog.
                MessageBox.Show(this, ibalm.ibaa("LoadLayoutFromServerNoLayoutAvailable", retrievedUserName), op.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The configured display style is applied only after a successful load.
            ApplyConfiguredDisplayStyle();
        }

        private void SaveLayoutAs(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();

            sfd.DefaultExt = "lay";
            sfd.AddExtension = true;
            sfd.Filter = ibalm.ibaa("LayoutFilter");
            // Windows asks before overwriting an existing file.
            sfd.OverwritePrompt = true;

			if (sfd.ShowDialog(this) == DialogResult.OK)
			{
				ibacd(sfd.FileName);
			}
        }

        private void SaveLayout(object sender, EventArgs e)
        {
            // This is the same file that server downloads overwrite.
            ibacd(gs.LayoutFile);
        }

        public void SaveLayoutToServer(object sender, EventArgs e)
        {
			List<string> hdServerUserNames = new List<string>();
			List<string> pdaServerUserNames = new List<string>();
            // canWritePda stays true only when both a_ is set and the HD server is connected;
            // either missing sets it to false.
            bool canWritePda = true;
            bool hasPdaAdmin = false;
			if (a_)
            {
                hasPdaAdmin = gy.ibaa.HasRight(PdaServerRightsFlag.UserAdministration);
                if (hasPdaAdmin)
					pdaServerUserNames.AddRange(hj.GetUsers().Select(u => u.UserName));
                else if (gy.ibaa.HasRight(PdaClientRightsFlag.CanWriteLayout))
                    pdaServerUserNames.Add(gy.ibaa.LayoutDirectory);
            }
            else
            {
                canWritePda = false;
            }

            bool hasHdAdmin = false;
            if (ha.IsConnected())
            {
                hasHdAdmin = gy.HdUser.HasRight(PdaClientUser.ServerFlags.CanAdministratePdaServer);
                if (hasHdAdmin)
                {
                    try
                    {
                        hdServerUserNames.AddRange(ha.UserManager.GetAllUsers().Cast<PdaClientUser>().Select(u => u.UserName));
                    }
                    catch
                    {
                    }
                }
                else if (gy.HdUser.HasRight(PdaClientUser.ClientFlags.CanSaveLayoutToLayoutFile))
                    hdServerUserNames.Add(gy.HdUser.LayoutDirectory);
            }
            else
            {
                canWritePda = false;
            }

            int nTotal = pdaServerUserNames.Count + hdServerUserNames.Count;
            // The two messages separate a user with no save right from an admin whose user lists
            // came back empty.
            if (nTotal == 0)
            {
                if (!hasPdaAdmin && !hasHdAdmin)
                    MessageBox.Show(this, ibalm.ibaa("SaveLayoutOnServerNotAllowed"), mw.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    MessageBox.Show(this, ibalm.ibaa("SaveLayoutOnServerNoUsers"), mw.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return;
            }

            // The selection form is skipped only when one server is unavailable and each list has
            // at most one name. In that case the layout is uploaded directly to that name.
            if (canWritePda || pdaServerUserNames.Count > 1 || hdServerUserNames.Count > 1)
            {
                using (ibaaa userForm = new ibaaa(ibalm.ibaa("SaveLayoutOnServer"), ibalm.ibaa("SelectUserMain"), ibalm.ibaa("Save")))
                {
					userForm.ibaa(pdaServerUserNames, null);
					userForm.ibab(hdServerUserNames, null);
                    if (userForm.ShowDialog(this) != DialogResult.OK)
                        return;
                }
            }

            ibaca();
            ibacc();

			// Unlike loading, saving uploads to both servers when both lists have names.
			// saveBeforeUploading is false because ibaca and ibacc just ran.
			if (pdaServerUserNames.Count > 0)
			{
				UploadLayoutToPdaServer(hj, pdaServerUserNames, false);
			}

			if (hdServerUserNames.Count > 0)
			{
				UploadLayoutToHdServer(hdServerUserNames, false);
			}
        }

        public void SaveLayoutTo(string filename)
        {
            ibacd(filename);
        }

        #endregion

        #region Load & Save

        private Control GetActiveControl()
        {
            // Follows the ActiveControl chain through nested container controls down to the
            // innermost focused control. Returns null when this control has no active control.
            Control ctl = null;
            ContainerControl container = this;
            while (container != null)
            {
                ctl = container.ActiveControl;
                container = ctl as ContainerControl;
            }
            return ctl;
        }

        public void ConfigurationChanged(bool bReset)
        {
            // Refreshes the strip, then shows the forced startup layout if it is set and found by
            // name, otherwise the current one.
            UpdateWorkspaceToolStrip();
            ibaay wp = null;
            if (!String.IsNullOrEmpty(ClientPreferences.ForcedStartupLayout))
            {
                wp = ik.GetLayoutByName(ClientPreferences.ForcedStartupLayout);
            }
            if (wp == null)
                wp = ik.CurrentSelectedLayout();
            if (wp != null)
                ibace(wp);

            // UpdateDisplayStyle returns at once when the applied style already matches the
            // setting, so a reset is cheap when nothing changed.
            if (bReset)
                UpdateDisplayStyle(false);
        }

        internal bool SelectView(View.AdvanceInfo[] infos)
        {
            return ik.ibaa(infos);
        }

        /// <summary>
        /// The return value is false only when the downloaded layout was applied here. When gp is
        /// set, the file is downloaded but not applied, the out flag is true and the result is
        /// true. If ibabx fails, the result is false and the out flag stays false.
        /// </summary>
        public bool LoadLayoutFromPdaServer(ibaau clientCfg, string username, out bool layoutLoadedSuccessfully)
        {
            bool showMutexBox = true;

            layoutLoadedSuccessfully = false;

            ibacc();
            ibaca();

            if (DownloadLayoutFromServer(clientCfg, username))
            {
                if (!gp)
                {
                    if (!ibabx())
                        return false;

                    ConfigurationChanged(true);
                    showMutexBox = false;
                }
                layoutLoadedSuccessfully = true;
            }
            return showMutexBox;
        }

        /// <summary>
        /// The return value follows the same convention as LoadLayoutFromPdaServer, but here the
        /// result of ibabx is not checked.
        /// </summary>
        public bool RetrieveLayoutFromHdServer(string username, out bool layoutLoadedSuccessfully)
        {
            ibacc();
            ibaca();

            layoutLoadedSuccessfully = false;
            bool showMutexBox = true;

			try
			{
				// A missing connection is turned into an exception so it takes the same logging
				// path as a failed transfer.
				if (!ha.IsConnected())
					throw new Exception("Not connected");

				// The server writes into a temporary file first. The local layout file is replaced
				// only when the transfer succeeds.
				string tempFile = Path.GetTempFileName();
				try
				{
					bool retrieved;
					using (FileStream f = new FileStream(tempFile, FileMode.Create, FileAccess.Write))
						retrieved = ha.UserManager.GetLayout(this, username, f);
					if (retrieved)
					{
						// The local layout file is overwritten only when GetLayout reported
						// success. The finally block removes the temp file whether or not the copy
						// ran or an exception escaped.
						File.Copy(tempFile, gs.LayoutFile, true);
						layoutLoadedSuccessfully = true;
					}
				}
				finally
				{
					File.Delete(tempFile);
				}
			}
			catch (Exception e)
			{
				qualeliaLogger.DebugFormat("Failed to retrieve layout from HD server: " + e, new object[0]);
			}

			if (layoutLoadedSuccessfully && !gp)
			{
				ibabx();
				ConfigurationChanged(true);
				showMutexBox = false;
			}

			return showMutexBox;
        }

        public bool HasLayoutOnPdaServer(string username)
        {
            // Uses the hj configuration rather than a parameter. A layout exists when the user's
            // server folder holds a currentlayout.lay entry.
            IPdaServerFiles handler = hj.GetServerSideFileHandler();
            if (handler == null)
                return false;

            ServerFileInfo[] files = handler.GetFilesInfo("%serverpath%Users\\" + username, "currentlayout.lay");
            return files != null && files.Length != 0;
        }

		/// <summary>
		/// The download succeeds only when the file dialog iomb ends with OK. A missing handler, no
		/// matching file, or any exception (which is logged) gives false.
		/// </summary>
		protected bool DownloadLayoutFromServer(ibaau clientCfg, string username)
		{
			try
			{
				using (new WaitCursor())
				{
					IPdaServerFiles handler = clientCfg.GetServerSideFileHandler();
					if (handler == null)
						return false;

					ServerFileInfo[] files = handler.GetFilesInfo("%serverpath%Users\\" + username, "currentlayout.lay");
					if (files != null && files.Length > 0)
					{
						string destFile = gs.LayoutFile;
						using (iomb dlg = new iomb(files, destFile, handler, true))
						{
							// Success here means the file was written to gs.LayoutFile. Applying
							// it is left to the caller.
							bool ok = dlg.ShowDialog() == DialogResult.OK;
							return ok;
						}
					}
				}
			}
			catch (Exception e)
			{
				qualeliaLogger.DebugFormat("Error downloading layout from PDA server: " + e, new object[0]);
			}

			return false;
		}

		/// <summary>
		/// Uploads the one local layout file to one server folder per user in a single dialog. The
		/// dialog's result is not checked, and UserLayoutsHaveChanged is told about every name
		/// afterwards.
		/// </summary>
		protected void UploadLayoutToPdaServer(ibaau clientCfg, List<string> usernames, bool saveBeforeUploading)
		{
			if (usernames.Count == 0)
				return;

			try
			{
				if (saveBeforeUploading)
				{
					ibaca();
					ibacc();
				}

				using (new WaitCursor())
				{
					IPdaServerFiles handler = clientCfg.GetServerSideFileHandler();
					if (handler == null)
						return;

					string[] filenameLocal = new string[] { gs.LayoutFile };
					string[] filenameServer = new string[usernames.Count];
					for (int i = 0; i < usernames.Count; i++)
						filenameServer[i] = "%serverpath%Users\\" + usernames[i];
					using (iomc dlg = new iomc(filenameLocal, filenameServer, handler))
						dlg.ShowDialog();

					clientCfg.UserLayoutsHaveChanged(usernames.ToArray());
				}
			}
			catch (Exception e)
			{
				qualeliaLogger.DebugFormat("Error uploading layout to PDA server : " + e, new object[0]);
			}
		}

		/// <summary>
		/// Unlike the PDA upload, saveBeforeUploading defaults to true here. All names go to the
		/// server in one SetLayout call.
		/// </summary>
		private void UploadLayoutToHdServer(List<string> usernames, bool saveBeforeUploading = true)
		{
			if (usernames.Count <= 0)
				return;

			try
			{
				if (saveBeforeUploading)
				{
					ibaca();
					ibacc();
				}

				using (new WaitCursor())
				{
					// The file is opened read-only with read sharing, so other readers of the
					// layout file are not blocked during the upload.
					using (FileStream f = new FileStream(gs.LayoutFile, FileMode.Open, FileAccess.Read, FileShare.Read))
						ha.UserManager.SetLayout(this, usernames, f);
				}
			}
			catch (Exception e)
			{
				qualeliaLogger.DebugFormat("Error uploading layout to HD server : " + e, new object[0]);
			}
		}

        #endregion

		#region Display style

		private void Fullscreen_Click(object sender, EventArgs e)
		{
			ht.ibaar();
		}

		private void Presentation_Click(object sender, EventArgs e)
		{
			ht.ibaas();
		}

		/// <summary>
		/// Returns true when the key was consumed as a display-style shortcut. ibaas.ibaa serves as
		/// the "no match" result.
		/// </summary>
		internal bool ProcessDisplayStyleKey(Keys keyData)
		{
			ibaas style = GetDisplayStyleForKey(keyData);
			if (style == ibaas.ibaa)
				return false;

			SetDisplayStyle(style);
			return true;
		}

		/// <summary>
		/// A shortcut counts only while its menu item is enabled. Items are checked in a fixed
		/// order, so if two share a shortcut the first wins. Escape maps to ibaas.ibab only while
		/// lb is enabled.
		/// </summary>
		private ibaas GetDisplayStyleForKey(Keys keyData)
		{
			if (la.ShortcutKeys == keyData && la.Enabled)
				return ibaas.ibac;
			if (kx.ShortcutKeys == keyData && kx.Enabled)
				return ibaas.ibae;
			if (ks.ShortcutKeys == keyData && ks.Enabled)
				return ibaas.ibad;
			if (om.ShortcutKeys == keyData && om.Enabled)
				return ibaas.ibaf;
			else if (keyData == Keys.Escape && lb.Enabled)
				return ibaas.ibab;
			else
				return ibaas.ibaa;
		}

		private void DisplayStyleMenuItem_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem item = sender as ToolStripMenuItem;
			if (item == null)
				return;

			// Every menu item wired to this handler must carry an ibaas value in Tag, or the
			// unboxing cast throws.
			ibaas style = (ibaas)item.Tag;

			SetDisplayStyle(style);
		}

		/// <summary>
		/// Choosing the style that is already requested toggles back to ibaas.ibab, except for the
		/// default style, where it does nothing. For example, pressing the ibac shortcut while ibac
		/// is set switches to ibab. Minimum sizes are polled again on every change made here.
		/// </summary>
		private void SetDisplayStyle(ibaas newStyle)
		{
			if (newStyle == DisplayStyleSetting)
			{
				if (newStyle == default(ibaas))
					return;

				newStyle = ibaas.ibab;
			}

			DisplayStyleSetting = newStyle;
			UpdateDisplayStyle(true);
		}

		private void DisplayStyleMenu_DropDownOpening(object sender, EventArgs e)
		{
			// The check marks reflect the requested style, not iq, so they can differ from what is
			// shown while a change is pending.
			ibaas style = DisplayStyleSetting;

			lb.Checked = style == ibaas.ibab;
			la.Checked = style == ibaas.ibac;
			kx.Checked = style == ibaas.ibae;
			ks.Checked = style == ibaas.ibad;
			om.Checked = style == ibaas.ibaf;
			ou.Checked = style == ibaas.ibag;
		}

		private void Configuration_Click(object sender, EventArgs e)
		{
			// The dialog result is not checked, and nothing is reapplied here. The fixed-size
			// settings take effect the next time the ibag style is applied.
			using (global::ibaa dlg = new global::ibaa(ik.FixedSizeSettings))
				dlg.ShowDialog(this);
		}

		/// <summary>
		/// This is the style last applied by UpdateDisplayStyle, which can differ from
		/// DisplayStyleSetting.
		/// </summary>
		public ibaas CurrentDisplayStyle
		{
			get { return iq; }
		}

		/// <summary>
		/// Applies the display style of the configuration. Returns true if the configuration defines a display style.
		/// </summary>
		public bool ApplyConfiguredDisplayStyle()
		{
			// Display styles are never applied when hosted as ActiveX or when gp is set.
			if (IsActiveX || gp)
				return false;

			if (DisplayStyleSetting == ibaas.ibaa)
				return false;

			ibaas newStyle = DisplayStyleSetting;
			// UpdateDisplayStyle is called only when the applied style lags behind the setting.
			if (newStyle != CurrentDisplayStyle)
			{
				DisplayStyleSetting = newStyle;
				UpdateDisplayStyle(false);
			}

			// The ibag style takes its scrollbar and move options from the fixed-size settings.
			// Every other style resets them on all moveable views.
			if (newStyle == ibaas.ibag)
			{
				global::ibab wp = ik.FixedSizeSettings;
				SetScrollbarsAndMoveable(wp.ibac, wp.ibad);
			}
			else
				SetScrollbarsAndMoveable(false, false);

			return true;
		}

		/// <summary>
		/// Moves the host form from the applied style iq to DisplayStyleSetting. It does nothing
		/// without a form, when the styles already match, or when no docking service is available.
		/// hg and hh are forced to true for the whole transition and restored at the end.
		/// </summary>
		protected void UpdateDisplayStyle(bool repollMinSize)
		{
			if (gq == null)
				return;

			ibaas newStyle = DisplayStyleSetting;
			if (newStyle == iq)
				return;

			ibaci docking = hk.GetService(typeof(IDockingService)) as ibaci;
			if (docking == null)
				return;

			// Returning to the default style tears down the borderless control box created below.
			if (newStyle == default(ibaas) && gr != null)
			{
				gr.ibaa();
				gr = null;
			}

			bool offControlBOx = hg;
			bool offMinMaxButtons = hh;
			hg = true;
			hh = true;

			// Leaving ibad, ibaf or ibag for another non-default style first runs a full
			// transition to ibab to restore the normal window. The original target is then applied
			// from there. For iq = ibad and target ibac, the recursive call applies ibab and sets
			// iq, and then this call continues toward ibac. repollMinSize is cleared because the
			// sizes were just restored.
			if (iq == ibaas.ibad || iq == ibaas.ibaf || iq == ibaas.ibag)
			{
				if (newStyle != default(ibaas))
				{
					DisplayStyleSetting = ibaas.ibab;
					UpdateDisplayStyle(false);

					repollMinSize = false;
					DisplayStyleSetting = newStyle;
				}
			}

			// While leaving the default style, the form state string im is captured only if not
			// already held. Minimum sizes ip are captured if missing or when a repoll is
			// requested. The ibab branch consumes and clears both.
			if (iq == default(ibaas))
			{
				if (im == null)
					im = FormStateSerializer.SaveSettingsToString(gq);

				if (ip == null || repollMinSize)
					ip = MinimumSizes.Take(gq, this);
			}

			switch (newStyle)
			{
				case ibaas.ibab:
					{
						gq.SuspendLayout();
						// The tabbed groups are detached during each layout change and reattached
						// to the right parent at the end of every branch.
						ht.tabbedGroups1.Parent = null;

						mo.Show();
						km.Show();
						lo.Show();
						go.Show();

						// in case we're switching from Fullscreen or Kiosk mode, set back to normal form border style / window state
						gq.FormBorderStyle = FormBorderStyle.Sizable;

						if (im != null)
						{
							FormStateSerializer.LoadSettingsFromString(gq, im);
						}
						im = null;

						// Only these styles saved the window size in io, so only they restore it,
						// and not over a maximized window.
						if (iq == ibaas.ibac || iq == ibaas.ibae || iq == ibaas.ibaf)
						{
							// in case we're switching from Fullscreen or Kiosk mode, restore window size
							if (gq.WindowState != FormWindowState.Maximized)
								gq.Size = io;
						}
						// Flipping TopMost first guarantees the property changes at least once
						// before the final value is set.
						gq.TopMost = !gq.TopMost;
						gq.TopMost = false;
						if (ip != null)
						{
							MinimumSizes.Restore(gq, ip, this);
							// ibaff runs only when saved minimum sizes were restored.
							ibaff();
						}
						ip = null;
						gq.ResumeLayout(true);
						ht.tabbedGroups1.Parent = ht;
					}
					break;

				case ibaas.ibad:	// Kiosk (fullscreen)
					// Coming from ibac or ibae, the sizable border and saved size io are restored
					// before the window is maximized borderless.
					if (iq == ibaas.ibac || iq == ibaas.ibae)
					{
						// from Fullscreen
						gq.FormBorderStyle = FormBorderStyle.Sizable;
						gq.Size = io;
					}

					gq.SuspendLayout();
					ht.tabbedGroups1.Parent = null;

					if (gq.WindowState == FormWindowState.Maximized)
						gq.WindowState = FormWindowState.Normal;

					mo.Hide();
					km.Hide();
					lo.Hide();
					go.Hide();

					gq.FormBorderStyle = FormBorderStyle.None;
					gq.WindowState = FormWindowState.Maximized;
					gq.TopMost = true;
					gq.ResumeLayout(true);

					// In the full-screen styles, the tabbed groups are hosted directly by this
					// control while the toolbars stay hidden.
					Controls.Add(ht.tabbedGroups1);
					ht.tabbedGroups1.Show();
					break;

				case ibaas.ibac:	// Fullscreen
				case ibaas.ibae:	// Presenter
				case ibaas.ibaf:	// Full Area
					gq.SuspendLayout();
					ht.tabbedGroups1.Parent = null;

					mo.Hide();
					km.Hide();
					lo.Hide();
					go.Hide();

					// io is captured only when coming from the default style or ibag. A maximized
					// window is first made normal at the same screen area.
					if (iq == default(ibaas) || iq == ibaas.ibag)
					{
						if (gq.WindowState == FormWindowState.Maximized)
						{
							Point loc = gq.Location;
							Size size = gq.Size;
							if (gq.FormBorderStyle == FormBorderStyle.Sizable)
							{
								//border widths are calculated double whereas they are eventually rounded, so
								//this compensation is needed...
								loc.Offset(2 * SystemInformation.FrameBorderSize.Width, 2 * SystemInformation.FrameBorderSize.Height);
								// With a 4-pixel frame and a maximized window at (-8,-8) sized
								// 1936x1096, this gives a normal window at (0,0) sized 1928x1088.
								size.Width -= 2 * SystemInformation.FrameBorderSize.Width;
								size.Height -= 2 * SystemInformation.FrameBorderSize.Height;
							}
							gq.WindowState = FormWindowState.Normal;
							gq.Bounds = new Rectangle(loc, size);
						}
						io = gq.Size;
						gq.FormBorderStyle = FormBorderStyle.None;
						gq.Size = io;
					}

					if (newStyle == ibaas.ibaf)
					{
						// covering the whole desktop (all monitors)
						gq.Bounds = SystemInformation.VirtualScreen;
					}

					gq.TopMost = !gq.TopMost;
					// Every style in this group stays on top except ibac.
					gq.TopMost = (newStyle != ibaas.ibac);
					gq.ResumeLayout(true);

					Controls.Add(ht.tabbedGroups1);
					ht.tabbedGroups1.Show();
					break;
				case ibaas.ibag:
					{
						gq.SuspendLayout();
						ht.tabbedGroups1.Parent = null;
						// The configuration of hu is saved in iu so it can be restored when ibag
						// is left.
						iu = hu.SaveConfigToArray();

						mo.Hide();
						km.Hide();
						lo.Hide();
						go.Hide();

						// This branch captures io when coming from the default style or ibaa, not
						// from ibag.
						if (iq == default(ibaas) || iq == ibaas.ibaa)
						{
							if (gq.WindowState == FormWindowState.Maximized)
							{
								Point loc = gq.Location;
								Size size = gq.Size;
								if (gq.FormBorderStyle == FormBorderStyle.Sizable)
								{
									//border widths are calculated double whereas they are eventually rounded, so
									//this compensation is needed...
									loc.Offset(2 * SystemInformation.FrameBorderSize.Width, 2 * SystemInformation.FrameBorderSize.Height);
									size.Width -= 2 * SystemInformation.FrameBorderSize.Width;
									size.Height -= 2 * SystemInformation.FrameBorderSize.Height;
								}
								gq.WindowState = FormWindowState.Normal;
								gq.Bounds = new Rectangle(loc, size);
							}
							io = gq.Size;
						}

						global::ibab bs = ik.FixedSizeSettings;
						gq.FormBorderStyle = FormBorderStyle.None;
						// The window size comes from the fixed-size settings, with no border.
						gq.Size = new Size(bs.ibaa, bs.bbo);

						// The previous tab mode and tab border are stored in ir and it before they
						// are overridden, so leaving ibag can put them back.
						ir = ht.DisplayTabMode;
						if (bs.Settings.hideTabs)
						{
							ht.DisplayTabMode = DisplayTabModes.ShowOnlyMultipleTabs;
						}
						else
						{
							ht.DisplayTabMode = DisplayTabModes.ShowAll;
						}
						it = ht.ShowTabBorder;
						if (bs.bbp)
						{
							ht.ShowTabBorder = false;
						}
						else
						{
							ht.ShowTabBorder = true;
						}
						SetScrollbarsAndMoveable(bs.ibac, bs.ibad);

						gq.TopMost = !gq.TopMost;
						// newStyle is ibag here, so the window always ends up on top.
						gq.TopMost = (newStyle != ibaas.ibac);
						gq.ResumeLayout(true);

						Controls.Add(ht.tabbedGroups1);
						ht.tabbedGroups1.Show();
						break;
					}
			}

			// This runs after the switch, so leaving ibag for any style puts back the tab mode,
			// tab border, hu configuration and view options.
			if (iq == ibaas.ibag)	// from DataViewerMode
			{
				ht.DisplayTabMode = ir;
				ht.ShowTabBorder = it;
				if (iu != null)
				{
					hu.LoadConfigFromArray(iu);
					iu = null;
				}
				SetScrollbarsAndMoveable(false, false);
			}

			// Every non-default style gets a borderless control box attached to the form, created
			// once and kept until the style returns to the default.
			if (newStyle != default(ibaas) && gr == null)
			{
				gr = new BorderlessControlBox(this);
				gr.ibaa(gq);
			}

			// iq is set last, after the new style is fully applied; the recursive call above
			// updates it for its own pass.
			iq = newStyle;

			hg = offControlBOx;
			hh = offMinMaxButtons;
		}

		internal void SetWindowState(FormWindowState windowState)
		{
			gq.WindowState = windowState;
		}

		/// <summary>
		/// Forwards the trigger only while a borderless control box exists, that is, in a
		/// non-default style.
		/// </summary>
		internal void NotifyControlBoxTrigger(ibacj controlBoxTrigger = null)
		{
			if (gr != null)
			{
				gr.ibaa(controlBoxTrigger);
			}
		}

		#endregion

		#region DataManager drag & drop

		private void SignalTree_ItemDropped(IChannelTree sender, string path)
		{
			// Dropped channels are added, with a view created if needed, only while ii allows
			// dragging.
			if (ii.AllowDrag)
				ht.AddChannelAndCreateViewIfNeeded(path);
		}
		#endregion

		#region Helper Methods

		/// <summary>
		/// This function set the scrollbars visibility options for all MoveableView panels.
		/// </summary>
		private void SetScrollbarsAndMoveable(bool hideScrollBars, bool moveable)
		{
			// Set properties for views that have the properties.
			foreach (ContainedView content in ht.GetContainedViews(string.Empty))
			{
				// Views that don't implement IMoveableView are skipped and keep their current
				// settings.
				IMoveableView view = content.View as IMoveableView;
				if (view != null)
				{
					view.HideScrollbars = hideScrollBars;
					view.Moveable = moveable;
				}
			}
		}

		#endregion
	}
}
