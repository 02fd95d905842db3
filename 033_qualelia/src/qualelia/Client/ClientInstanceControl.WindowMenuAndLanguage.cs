/*
 * Lets users show or hide whole toolbars and single toolbar items from a window layout menu,
 * keeping check marks, real visibility and separators in step. Each mirror menu entry keeps the
 * toolbar or item it controls in its Tag, and HandleWindowLayoutButtonClick uses that link to
 * toggle it. The code also routes keyboard shortcuts, switches layouts and languages, and attaches
 * the windows context menu in full screen. Menu texts and tooltips are captured once by
 * CreateMenuTranslations and relabelled from those keys by ProviderLanguageChanged. Server events
 * are marshalled to the UI thread, and a one-second idle timer drives the auto close and auto
 * disconnect prompts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using qualelia.Client.View;
using qualelia.HD.Client;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;
using qualelia.Logging;
using cytaRio.Shared.Gui.Controls.Tree;

namespace qualelia.Client
{
	public partial class ClientInstanceControl : UserControl
	{
		/// <summary>
		/// Builds one toolbar entry under toolbarsMenuItem for the toolbar ts. It adds one child
		/// per button, plus the layout list and data store list items, and skips separators and
		/// every other item kind. The Tag of each entry holds the real toolbar or item so that a
		/// click can toggle it.
		/// </summary>
		private ToolStripMenuItem AddRecursive(string name, ToolStrip ts)
		{
			ToolStripMenuItem toolStripMenuItem = toolbarsMenuItem.DropDownItems.Add(name, null, HandleWindowLayoutButtonClick) as ToolStripMenuItem;
			toolStripMenuItem.Name = ts.Name;
			toolStripMenuItem.Tag = ts;
			// Keeps this submenu open while items are clicked, so several items can be toggled in
			// one visit.
			toolStripMenuItem.DropDown.Closing += WindowLayoutMenu_Closing;
			foreach (ToolStripItem item in ts.Items)
			{
				if (item is ToolStripSeparator)
				{
					continue;
				}
				string text = null;
				ToolStripButton toolStripButton = item as ToolStripButton;
				if (toolStripButton != null)
				{
					text = toolStripButton.Text;
				}
				else if (item == layoutListItem)
				{
					// Non-button items have no useful Text, so fixed keys are used as their entry
					// captions.
					text = "LayoutList";
				}
				else
				{
					if (item != dataStoreListItem)
					{
						continue;
					}
					text = "DataStoreList";
				}
				ToolStripItem toolStripItem = toolStripMenuItem.DropDownItems.Add(text, item.Image, HandleWindowLayoutButtonClick);
				if (item.Image == null)
				{
					// Items drawn from an image list have a null Image, so their ImageIndex is
					// copied instead.
					toolStripItem.ImageIndex = item.ImageIndex;
				}
				toolStripItem.Name = item.Name;
				toolStripItem.Tag = item;
				if (toolStripItem.Text == "AddView")
				{
					// Collected so that ProviderLanguageChanged can later relabel these entries by
					// index.
					combinedWindows.Add(toolStripItem as ToolStripMenuItem);
				}
			}
			return toolStripMenuItem;
		}

		/// <summary>
		/// Mirrors the menu tree in tsic into tsic2, skipping non-menu items and windowsMenuItem so
		/// the windows menu does not copy itself. The bStart flag is true for the caller's chosen
		/// level, and in recursion only for the children of addViewMenuItem. Those mirrored items
		/// are gathered in combinedWindowsMenus for relabelling.
		/// </summary>
		private void AddRecursiveSub(ToolStripItemCollection tsic, ToolStripItemCollection tsic2, bool bStart)
		{
			foreach (ToolStripItem item in tsic)
			{
				var tsm = item as ToolStripMenuItem;
				if (tsm == null || tsm == windowsMenuItem)
				{
					continue;
				}
				var tsm2 = tsic2.Add(tsm.Text, tsm.Image, HandleWindowLayoutButtonClick) as ToolStripMenuItem;
				if (tsm2.Image == null)
				{
					tsm2.ImageIndex = tsm.ImageIndex;
				}
				tsm2.Name = tsm.Name;
				tsm2.Tag = tsm;
				if (bStart)
				{
					combinedWindowsMenus.Add(tsm2);
				}
				if (tsm.DropDownItems.Count > 0)
				{
					AddRecursiveSub(tsm.DropDownItems, tsm2.DropDownItems, tsm == addViewMenuItem);
					// Only submenus that have children get the closing guard, so they stay open
					// during repeated toggling.
					tsm2.DropDown.Closing += WindowLayoutMenu_Closing;
				}
			}
		}

		/// <summary>
		/// Cancels closing on an item click for every dropdown except windowLayoutDropDown.
		/// Clicking inside a toggle submenu therefore leaves it open.
		/// </summary>
		private void WindowLayoutMenu_Closing(object sender, ToolStripDropDownClosingEventArgs e)
		{
			if (sender != windowLayoutDropDown && e.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Handles the changing of visibility of toolstrips in the windowslayout menu.
		/// </summary>
		private void HandleWindowLayoutButtonClick(object sender, EventArgs e)
		{
			ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;
			if (toolStripMenuItem == null)
			{
				return;
			}
			// A Tag can hold a single ToolStripItem, from AddRecursive children or
			// AddRecursiveSub, or a whole ToolStrip, from AddRecursive's top entry. The item case
			// is tested first.
			ToolStripItem toolStripItem = toolStripMenuItem.Tag as ToolStripItem;
			if (toolStripItem == null)
			{
				ToolStrip toolStrip = toolStripMenuItem.Tag as ToolStrip;
				if (toolStrip != null)
				{
					// In ActiveX mode the view and layout toolbars cannot be toggled from this
					// menu, and their check mark stays unchanged.
					if (IsActiveX && (toolStrip == viewToolStrip || toolStrip == layoutToolStrip))
					{
						return;
					}
					toolStripMenuItem.Checked = !toolStripMenuItem.Checked;
					ToolStripHelper.SetVisibility(toolStrip, toolStripMenuItem.Checked);
					RemoveDividers(toolStrip.Items);
				}
				return;
			}
			toolStripMenuItem.Checked = !toolStripMenuItem.Checked;
			toolStripItem.Available = toolStripMenuItem.Checked;
			// After an item changes, separators are recomputed where it lives. That is the
			// dropdown of its owning menu item or, for an item sitting directly on a toolbar, that
			// toolbar, reached through the Tag of this entry's parent.
			ToolStripMenuItem toolStripMenuItem2 = toolStripItem.OwnerItem as ToolStripMenuItem;
			if (toolStripMenuItem2 != null)
			{
				RemoveDividers(toolStripMenuItem2.DropDownItems);
			}
			else if (toolStripMenuItem.OwnerItem != null && toolStripMenuItem.OwnerItem.Tag is ToolStrip)
			{
				RemoveDividers(((ToolStrip)toolStripMenuItem.OwnerItem.Tag).Items);
			}
		}

		/// <summary>
		/// Resets the layout: every toolbar and tracked item is made visible and checked again. The
		/// main menu's own layout entries and separators are handled only outside ActiveX.
		/// </summary>
		internal void UpdateWindowLayoutMenu()
		{
			UpdateWindowLayoutMenu(toolbarsMenuItem);
			if (!IsActiveX)
			{
				UpdateWindowLayoutMenu(menuLayoutMenuItem.DropDownItems);
				RemoveDividers(mainMenuStrip.Items);
			}
		}

		private void WindowMenu_DropDownOpening(object sender, EventArgs e)
		{
			// Re-syncs the check marks from the real visibility each time the menu opens, so
			// changes made elsewhere show up.
			UpdateWindowLayout();
		}

		private void UpdateWindowLayout()
		{
			foreach (ToolStripMenuItem item in toolbarsMenuItem.DropDownItems)
			{
				ToolStrip toolStrip = item.Tag as ToolStrip;
				if (toolStrip != null)
				{
					// Toolbars are read through Visible, while items are read through Available,
					// matching how each is toggled.
					item.Checked = toolStrip.Visible;
				}
				UpdateWindowLayout(item.DropDownItems);
			}
			UpdateWindowLayout(menuLayoutMenuItem.DropDownItems);
			RemoveDividers(windowLayoutMenuItem.DropDownItems);
		}

		/// <summary>
		/// The foreach casts every entry to ToolStripMenuItem, so the collection is expected to
		/// hold only menu items.
		/// </summary>
		private void UpdateWindowLayout(ToolStripItemCollection tsic)
		{
			foreach (ToolStripMenuItem item in tsic)
			{
				ToolStripItem toolStripItem = item.Tag as ToolStripItem;
				if (toolStripItem != null)
				{
					item.Checked = toolStripItem.Available;
				}
				if (item.DropDownItems.Count > 0)
				{
					UpdateWindowLayout(item.DropDownItems);
				}
			}
		}

		private void UpdateWindowLayoutMenu(ToolStripMenuItem menu)
		{
			foreach (ToolStripMenuItem item in menu.DropDownItems)
			{
				ToolStrip toolStrip = item.Tag as ToolStrip;
				if (toolStrip != null)
				{
					// Mirrors the ActiveX rule in HandleWindowLayoutButtonClick: the view and
					// layout toolbars are left as they are. Their child items are still reset.
					if (!IsActiveX || (toolStrip != viewToolStrip && toolStrip != layoutToolStrip))
					{
						item.Checked = true;
						toolStrip.Visible = true;
					}
					UpdateWindowLayoutMenu(item.DropDownItems);
				}
			}
		}

		private void UpdateWindowLayoutMenu(ToolStripItemCollection tsic)
		{
			foreach (ToolStripItem item in tsic)
			{
				ToolStripItem toolStripItem = item.Tag as ToolStripItem;
				if (toolStripItem != null)
				{
					toolStripItem.Available = true;
					var tsm = item as ToolStripMenuItem;
					if (tsm != null)
					{
						tsm.Checked = true;
						if (tsm.DropDownItems.Count > 0)
						{
							UpdateWindowLayoutMenu(tsm.DropDownItems);
						}
					}
				}
			}
		}

		/// <summary>
		/// Hides separators that have no visible item before them since the previous separator. It
		/// then hides the last separator when no visible item follows it. Example: [sep, A, sep, B
		/// hidden] hides the first separator, shows the second after A, and then hides the second
		/// because B is hidden. Visible submenus are processed recursively.
		/// </summary>
		private void RemoveDividers(ToolStripItemCollection tsic)
		{
			ToolStripSeparator toolStripSeparator = null;
			bool showSeparator = false;
			for (int i = 0; i < tsic.Count; i++)
			{
				if (tsic[i] is ToolStripSeparator)
				{
					if (!showSeparator)
					{
						tsic[i].Available = false;
					}
					else
					{
						tsic[i].Available = true;
					}
					toolStripSeparator = tsic[i] as ToolStripSeparator;
					// Reset here, so two separators in a row leave the second one hidden.
					showSeparator = false;
				}
				else if (tsic[i].Available)
				{
					showSeparator = true;
					ToolStripMenuItem toolStripMenuItem = tsic[i] as ToolStripMenuItem;
					if (toolStripMenuItem != null && toolStripMenuItem.DropDownItems.Count > 0)
					{
						RemoveDividers(toolStripMenuItem.DropDownItems);
					}
				}
			}
			if (!showSeparator && toolStripSeparator != null)
			{
				toolStripSeparator.Available = false;
			}
		}

		private void WindowsMenuButton_Click(object sender, EventArgs e)
		{
			var parent = windowsMenuButton.GetCurrentParent();
			// The cursor position is the fallback when the button is not currently hosted in a
			// tool strip.
			var location = Cursor.Position;
			if (parent != null)
			{
				location = parent.PointToScreen(windowsMenuButton.Bounds.Location);
				// Opens the menu at the button's top-left corner, moved up by two pixels.
				location.Offset(0, -2);
			}

			ShowWindowsMenu(location);
		}

		private void ShowWindowsMenu(Point pos)
		{
			windowsContextMenu.Show(pos);
			// Opens the layout submenu at once, so the toggles are visible without a second click.
			windowLayoutMenuItem.ShowDropDown();
		}

		/// <summary>
		/// The menu item's check state is the single source for full screen. Setting it attaches
		/// the windows context menu to the strips and panels when true and removes it when false.
		/// </summary>
		public bool IsFullScreen
		{
			get { return fullScreenMenuItem.Checked; }
			set 
			{ 
				fullScreenMenuItem.Checked = value;
				EnableContextMenu(value);
			}
		}

		private void EnableContextMenu(bool enable)
		{
			// A null context menu detaches it, which is how leaving full screen removes it.
			var cs = enable ? windowsContextMenu : null;
			if (IsActiveX)
			{
				// Under ActiveX only the view and layout strips exist as targets; the main menu,
				// main toolbar and hd toolbar are not touched.
				viewToolStrip.ContextMenuStrip = cs;
				layoutToolStrip.ContextMenuStrip = cs;
				toolStripContainer.TopToolStripPanel.ContextMenuStrip = cs;
				contentPanel.ContextMenuStrip = cs;
				return;
			}
			mainMenuStrip.ContextMenuStrip = cs;
			mainToolStrip.ContextMenuStrip = cs;
			layoutToolStrip.ContextMenuStrip = cs;
			hdToolStrip.ContextMenuStrip = cs;
			toolStripContainer.TopToolStripPanel.ContextMenuStrip = cs;
			contentPanel.ContextMenuStrip = cs;
		}

		private void FullscreenMenuButton_Click(object sender, EventArgs e)
		{
			IsFullScreen = !fullScreenMenuItem.Checked;
		}

		internal IShortcutManager ShortCutManager
		{
			get
			{
				return shortcutManager;
			}
		}

		private void CreateShortCutManager()
		{
			shortcutManager = new ShortcutManager();
			// The '&' mnemonic marker is removed so the help caption reads cleanly in shortcut
			// listings.
			shortcutManager.RegisterShortcut(new Shortcut(Keys.F1, HandleTopicShortcut, Localizer.GetString("Menu.Help").Replace("&", "")));
			shortcutManager.RegisterShortcut(new Shortcut(Keys.F11, HandleLayoutShortcut, Localizer.GetString("SwitchLayout")));
			// F11 and Shift+F11 share one handler, which reads ModifierKeys to choose the
			// direction.
			shortcutManager.RegisterShortcut(new Shortcut(Keys.F11 | Keys.Shift, HandleLayoutShortcut, Localizer.GetString("SwitchLayout")));
			shortcutManager.RegisterShortcut(new Shortcut(Keys.F10, HandleDisplayStyleShortcut, Localizer.GetString(IsActiveX ? "ToggleToolbars" : "SwitchDisplayStyle")));
			shortcutManager.RegisterShortcut(new Shortcut(Keys.P | Keys.Control, HandlePrintShortcut, Localizer.GetString("Menu.Print")));
			shortcutManager.RegisterShortcut(new Shortcut(Keys.U | Keys.Control, HandleUserMgrShortcut, Localizer.GetString("Menu.UserManagement")));
			shortcutManager.RegisterShortcut(new Shortcut(Keys.U | Keys.Shift | Keys.Control, HandleCustomizeShortcut, Localizer.GetString("Menu.Customize")));
			shortcutManager.RegisterShortcut(new Shortcut(Keys.Back | Keys.Control, HandlePrevLayoutShortcut, Localizer.GetString("PreviousLayout")));
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Escape is checked before the registered shortcuts. It needs the full-screen right
			// and acts only while DisplayStyle is not ibaas.ibaa, setting it to ibaas.ibab and
			// applying it.
			if (keyData == Keys.Escape && userRights.HasRight(PdaClientRightsFlag.FullScreenMode) && ShortCutManager.DisplayStyle != ibaas.ibaa)
			{
				ShortCutManager.DisplayStyle = ibaas.ibab;
				UpdateDisplayStyle(true);
				return true;
			}
			if (shortcutManager != null && shortcutManager.ProcessCmdKey(keyData))
			{
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void HandleLayoutShortcut(object sender, EventArgs e)
		{
			if (userRights.HasRight(PdaClientRightsFlag.ChangeView))
			{
				// With one layout or none there is nothing to cycle to.
				if (ShortCutManager.Layouts.Count <= 1)
				{
					return;
				}
				LayoutInfo activeLayout = ShortCutManager.ActiveLayout;
				List<LayoutInfo> layouts = ShortCutManager.Layouts;
				for (int num = 0; num < layouts.Count; num++)
				{
					LayoutInfo layoutInfo = layouts[num];
					if (layoutInfo == activeLayout)
					{
						int index;
						if ((ModifierKeys & Keys.Shift) == Keys.Shift)
						{
							// Cycles with wrap-around. Example with 3 layouts and the active one
							// at index 2: plain F11 gives (2+1)%3 = 0, and Shift+F11 from index 0
							// gives 2.
							index = ((num == 0) ? (layouts.Count - 1) : (num - 1));
						}
						else
						{
							index = (num + 1) % layouts.Count;
						}
						LayoutInfo layoutInfo2 = layouts[index];
						SwitchLayout(layoutInfo2);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Goes one step back into the history and restores that layout.
		/// This is used for switching between the current and last layout by pressing and holding ctrl and backspace.
		/// </summary>
		internal void HandlePrevLayoutShortcut(object sender, EventArgs e)
		{
			if (!userRights.HasRight(PdaClientRightsFlag.ChangeView))
			{
				return;
			}
			bool found = false;
			LayoutInfo previousLayout = null;

			LayoutInfo current = ShortCutManager.ActiveLayout;
			var layouts = ShortCutManager.Layouts;
			if (current == null)
				return;

			// find a layout in the stack that was not the current one
			while (!found && layoutHistory.Count > 0)
			{
				// Popped entries are discarded even when skipped, so stale IDs or the current
				// layout's own ID are consumed until a usable one turns up.
				Guid previousGuid = layoutHistory.Pop();
				previousLayout = layouts.Find(info => info.ID == previousGuid);
				found = previousLayout != null && previousGuid != current.ID;
			}

			if (!found)
				return;
			// The flag is set only for the duration of SwitchLayout, so that call can tell this
			// history step apart from a normal switch.
			switchingToPreviousLayout = true;
			SwitchLayout(previousLayout);
			switchingToPreviousLayout = false;
		}

		private void HandleDisplayStyleShortcut(object sender, EventArgs e)
		{
			if (IsActiveX)
			{
				// ActiveX shortcut changes the toolbar visibility
				ShortCutManager.ActiveXConfig.ShowToolbars = !ShortCutManager.ActiveXConfig.ShowToolbars;
				UpdateLayoutForActiveX();
				// Marks the hosting control as modified, since the toolbar visibility is part of
				// its ActiveX configuration.
				activeXControl?.SetModifiedFlag();
				return;
			}
			if (userRights.HasRight(PdaClientRightsFlag.FullScreenMode))
			{
				DisplayStyleMenuButton_Click(this, EventArgs.Empty);
			}
		}

		private void HandleCustomizeShortcut(object sender, EventArgs e)
		{
			if (windowLayoutMenuItem.Enabled)
			{
				// In ActiveX mode with toolbars hidden, there is nothing for the customize menu to
				// act on.
				if (IsActiveX && !ShortCutManager.ActiveXConfig.ShowToolbars)
					return;
				Point point = Cursor.Position;
				ShowWindowsMenu(point);
			}
		}

		private void HandleTopicShortcut(object sender, EventArgs e)
		{
		}

		public bool ProcessActiveXControlKeys(ref Message m)
		{
			// PreProcessControlMessage can route the same message back into this method, so the
			// flag stops the loop.
			if (processingActiveXKeys)
			{
				//recursive call, ignore and skip
				return false;
			}
			try
			{
				processingActiveXKeys = true;
				var ctrl = FindFocusedChildControl();
				if (ctrl != null)
				{
					var state = ctrl.PreProcessControlMessage(ref m);
					if (state == PreProcessControlState.MessageProcessed)
					{
						return true;
					}
				}

				return false;
			}
			finally
			{
				// Cleared in finally so an exception in preprocessing does not leave key handling
				// blocked.
				processingActiveXKeys = false;
			}
		}

		public void SignalNameModeChanged()
		{
			// The new mode is pushed into the static name settings before the tree, list and
			// captions are refreshed, so they all render with it.
			CSignalTreeEx.SignalNameMode = ClientSettings.SignalNameMode;
			signalTree.UpdateHierarchyName();
			HdSignalName.Mode = ClientSettings.SignalNameMode;
			HdSignalName.Options = ClientSettings.HdSignalNameOptions;
			signalList.UpdateNameMode();
			RefreshSignalNames("", "", signalTree.DisplayName);
			OnSignalNameModeChanged(this, EventArgs.Empty);
			componentManager.UpdateCaptions();
		}

		//ActiveX still obeys the DisableMessageBoxes config option
		private void ShowMessageBox(string text)
		{
			if (IsActiveX && ShortCutManager.ActiveXConfig.DisableMessageboxes)
				return;

			// A behaviour value of -1 suppresses all message boxes. Any other value is passed
			// through to the provider.
			if (ClientSettings.MessageBoxBehavior == -1)
				return;

			IWin32Window owner = null;
			// Under ActiveX the owner stays null. Otherwise the active form is preferred and this
			// control is the fallback.
			if (!IsActiveX)
			{
				owner = Form.ActiveForm;
				if (owner == null)
					owner = this;
			}
			// The current date and time, in general "G" format, serve as the caption.
			MessageBoxProvider.Show(owner, text, DateTime.Now.ToString("G"), MessageBoxButtons.OK,
						MessageBoxIcon.Exclamation, ClientSettings.MessageBoxBehavior);
		}

		private void CreateMenuTranslations()
		{
			// The current, design-time text of each item is stored as its localization key.
			// ProviderLanguageChanged depends on this, so it must run before any language change.
			translatableMenus = new Dictionary<ToolStripItem, string>();
			FillMenuTranslations(mainMenuStrip.Items);

			ToolbarTooltips = new Dictionary<ToolStripItem, string>();
			FillToolbarTooltipTranslations(mainToolStrip.Items);
			FillToolbarTooltipTranslations(layoutToolStrip.Items);
			FillToolbarTooltipTranslations(hdToolStrip.Items);
			FillToolbarTooltipTranslations(viewToolStrip.Items);
		}

		private void FillMenuTranslations(ToolStripItemCollection items)
		{
			foreach (ToolStripItem item in items)
			{
				// Items with empty text, or marked with the "do not translate" name, are skipped
				// together with their whole submenu.
				if (item.Text.Length == 0 || item.Name == "do not translate")
				{
					continue;
				}
				translatableMenus[item] = item.Text;
				var tsmi = item as ToolStripMenuItem;
				if (tsmi != null && tsmi.DropDownItems.Count != 0)
				{
					FillMenuTranslations(tsmi.DropDownItems);
				}
			}
		}

		/// <summary>
		/// Only top-level toolbar items are captured. Dropdown children of toolbar buttons are not
		/// walked.
		/// </summary>
		private void FillToolbarTooltipTranslations(ToolStripItemCollection items)
		{
			foreach (ToolStripItem item in items)
			{
				if (item.ToolTipText != null)
				{
					ToolbarTooltips[item] = item.ToolTipText;
				}
			}
		}

		private void ProviderLanguageChanged()
		{
			foreach (var it in translatableMenus)
			{
				// Each item is relabelled from its stored key rather than its current text, so
				// repeated language switches do not translate already translated strings.
				it.Key.Text = Localizer.GetString(it.Value);
			}
			foreach (var it in ToolbarTooltips)
			{
				it.Key.ToolTipText = Localizer.GetString(it.Value);
			}
			if (addViewMenuItems != null)
			{
				ViewInfo[] all = ViewPluginManager.Instance.GetViewInfos();
				// Index i pairs the i-th view info with the i-th entry of each add-view list, so
				// those lists must be parallel to GetViewInfos. The combined lists are skipped
				// while empty.
				for (int i = 0; i < all.Length; i++)
				{
					string text = Localizer.Format("AddView", all[i].DisplayName);
					addViewMenuItems[i].Text = text;
					addViewToolbarItems[i].Text = text;
					if (combinedWindows.Count > 0)
					{
						combinedWindows[i].Text = text;
					}
					if (combinedWindowsMenus.Count > 0)
					{
						combinedWindowsMenus[i].Text = text;
					}
				}
			}
			// The HD signal tree (readers and writers with the UpdateLocalization feature) takes the new language.
			ii?.UpdateLocalization();
			UpdateCaption();
			UpdatePluginLanguage();
		}

		private void CreateLanguageMenu()
		{
			// Rebuilt from scratch on every call. The first entry has a null Tag and stands for
			// the system language.
			languageMenuItem.DropDownItems.Clear();
			ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem(Localizer.GetString("LangSystem"),
				ClientResources.flag, OnLanguageMenuClick);
			// This name matches the marker FillMenuTranslations skips, so native language names
			// are never overwritten by translation.
			toolStripMenuItem.Name = "do not translate";
			toolStripMenuItem.Tag = null;
			languageMenuItem.DropDownItems.Add(toolStripMenuItem);
			CLanguageManagerWrapper cLanguageManagerWrapper = ShortCutManager.GetService(typeof(ILanguageManager)) as CLanguageManagerWrapper;
			foreach (CultureInfo supportedCulture in cLanguageManagerWrapper.GetSupportedCultures())
			{
				toolStripMenuItem = new ToolStripMenuItem(supportedCulture.NativeName, GetFlagForCulture(supportedCulture), OnLanguageMenuClick)
				{
					Name = "do not translate",
					Tag = supportedCulture
				};
				languageMenuItem.DropDownItems.Add(toolStripMenuItem);
			}
		}

		private Image GetFlagForCulture(CultureInfo ci)
		{
			// Looks up a resource such as "flag_de". A missing resource, or one that is not an
			// Image, yields null and the entry has no icon.
			string resourceName = "flag_" + ci.TwoLetterISOLanguageName;
			return ClientResources.Mgr.GetObject(resourceName) as Image;
		}

		private void OnLanguageMenuClick(object sender, EventArgs e)
		{
			ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;
			if (toolStripMenuItem == null)
			{
				return;
			}
			CultureInfo cultureInfo = toolStripMenuItem.Tag as CultureInfo;
			if (cultureInfo == null)
			{
				// A null Tag means the system language: the preference is cleared and the
				// installed UI culture becomes the target.
				UserPreferences.Language = "";
				cultureInfo = CultureInfo.InstalledUICulture;
			}
			else
			{
				// Only explicit cultures are license-checked. Choosing the system language is
				// always allowed.
				if (!LicenseAllowsLanguage(licenseChecker, cultureInfo))
				{
					MessageBox.Show(this, Localizer.Format("NoLicenseForLanguage", cultureInfo.NativeName), languageMenuItem.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				}
				UserPreferences.Language = cultureInfo.Name;
			}
			// The preference is written to the profile before the restart question, so it persists
			// even if the user declines.
			qualelia.Utility.Profiler.WriteProfileString("Client", "Language", UserPreferences.Language);
			// A restart is offered only when the target differs from the current UI culture. On
			// Yes the client closes; otherwise the culture is applied in place through
			// persistencyHelper.
			if (cultureInfo.Name != CultureInfo.CurrentUICulture.Name && MessageBox.Show(this, Localizer.GetString("SwitchLanguageRestartRequired"), languageMenuItem.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
			{
				CloseClient(true);
			}
			else
			{
				persistencyHelper.SetCurrentCulture(cultureInfo);
			}
		}

		private void OnLanguageChanged(object sender, EventArgs e)
		{
			// The editor controls' localizer is cleared before relabelling, followed by the menus,
			// the components and the plugins, in that order.
			DevExpress.XtraEditors.Controls.Localizer.Active = null;
			ProviderLanguageChanged();
			ShortCutManager.UpdateComponents();
			PluginLanguageChanged();
		}

		private void UpdateLanguageMenu(object sender, EventArgs e)
		{
			CreateLanguageMenu();
			string name = UserPreferences.Language;
			bool found = false;
			// Exactly the entry matching the saved preference is checked. An empty preference
			// matches the system entry.
			foreach (ToolStripMenuItem dropDownItem in languageMenuItem.DropDownItems)
			{
				CultureInfo cultureInfo = (CultureInfo)dropDownItem.Tag;
				if (cultureInfo != null)
				{
					dropDownItem.Checked = (name == cultureInfo.Name);
				}
				else
				{
					dropDownItem.Checked = (name == "");
				}
				if (dropDownItem.Checked)
					found = true;
			}

			if (found)
				return;

			// When the preference matches no listed culture, an extra checked entry for the
			// current UI culture is added, so the menu always shows a selection.
			CultureInfo current = CultureInfo.CurrentUICulture;
			ToolStripMenuItem item = new ToolStripMenuItem(current.NativeName, null, OnLanguageMenuClick)
			{
				Name = "do not translate",
				Tag = current,
				Checked = true
			};
			languageMenuItem.DropDownItems.Add(item);
		}

		/// <summary>
		/// Languages outside the switch are always allowed. Listed ones need bit mask in license
		/// option word 72. Example: "it" gives mask 1, so Options[72] &amp; 2 must be nonzero.
		/// Missing license info allows the language; a license without a dongle refuses it.
		/// </summary>
		private bool LicenseAllowsLanguage(ILicenseChecker checker, CultureInfo ci)
		{
			int licenseKey = -1;
			int mask = -1;
			switch (ci.TwoLetterISOLanguageName)
			{
			case "zh":
			case "zh-Hans":
			case "zh-Hant":
				licenseKey = 72;
				mask = 0;
				break;
			case "it":
				licenseKey = 72;
				mask = 1;
				break;
			case "ru":
				licenseKey = 72;
				mask = 2;
				break;
			case "es":
				licenseKey = 72;
				mask = 3;
				break;
			case "pt":
				licenseKey = 72;
				mask = 4;
				break;
			case "tr":
				licenseKey = 72;
				mask = 5;
				break;
			case "ko":
				licenseKey = 72;
				mask = 6;
				break;
			case "ja":
				licenseKey = 72;
				mask = 7;
				break;
			}
			if (licenseKey >= 0)
			{
				LicenseInfo licenseInfo = checker.GetLicenseInfo();
				if (licenseInfo != null)
				{
					if (!licenseInfo.DongleFound)
					{
						return false;
					}
					if ((licenseInfo.Options[licenseKey] & (1 << mask)) == 0)
					{
						return false;
					}
				}
			}
			return true;
		}

		internal bool IsCultureSupported(CultureInfo ci)
		{
			return LicenseAllowsLanguage(licenseChecker, ci);
		}

		private void UpdateTitle()
		{
			// Event sources may run on other threads. BeginInvoke re-queues the call on the UI
			// thread without waiting.
			if (InvokeRequired)
			{
				BeginInvoke(new Action(UpdateTitle));
				return;
			}
			if (TitleChanged != null)
			{
				TitleChanged(this, EventArgs.Empty);
			}
			componentManager?.UpdateCaptions();
		}

		private void UpdateComponentStatus()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new Action(UpdateComponentStatus));
				return;
			}
			componentManager?.UpdateStatus();
		}

		private void Instancecontrol_PropertiesChangedHd()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new Action(Instancecontrol_PropertiesChangedHd));
				return;
			}

			// The active view is cast to LayoutView, so it must be one whenever it is set.
			if (ShortCutManager.ActiveView != null)
			{
				ShortCutManager.ActiveView.UpdateProperties();
				((LayoutView)ShortCutManager.ActiveView).RefreshContent();
			}

			if (componentManager != null && ClientSettings.SignalSource == SignalSourceMode.Hd)
			{
				componentManager.UpdateUserSignals(true);
			}
			HdUserLoginInfo userLoginInfo = hdClient.UserLoginInfo;
			ServerInfo hdServerInfo = connectionSettings.HdServerInfo;
			// Login details are copied into the server settings. The password is kept only when
			// the user chose to save it, and is blanked otherwise.
			hdServerInfo.UseCurrentWindowsUser = userLoginInfo.UseCurrentWindowsUser;
			hdServerInfo.UserName = userLoginInfo.UserName;
			if (hdClient.IsConnected())
			{
				hdServerInfo.Password = (userLoginInfo.SavePassword ? userLoginInfo.Password : "");
				ClientConfiguration.SavePasswordHd = userLoginInfo.SavePassword;
				try
				{
					// When fetching the full user fails, rights fall back to a name-only update,
					// so the properties change still completes.
					userRights.UpdateCurrentUser(hdClient.UserManager.GetCurrentUser() as PdaClientUser);
				}
				catch
				{
					userRights.UpdateCurrentUserName(hdServerInfo);
				}
			}
			else
			{
				userRights.UpdateCurrentUserName(hdServerInfo);
			}
			RefreshTitle();
			// Layout loading and layout buttons need a live connection, so processing stops here
			// once the title is refreshed.
			if (!hdClient.IsConnected())
			{
				return;
			}
			bool changedLayout;
			if (userRights.HdUser.HasRight(PdaClientUser.ClientFlags.HdUseUserLayouts) && LoadLayouts(userRights.HdUser.LayoutDirectory, out changedLayout))
			{
				ShortCutManager.UpdateComponents();
			}
			if (userRights.HdUser.HasRight(PdaClientUser.ClientFlags.ChangeLayout | PdaClientUser.ClientFlags.SaveLayout | PdaClientUser.ClientFlags.DeleteLayout))
			{
				UpdateHdLayoutButtons();
			}
		}

		private void HandleHdNotification(HdNotification notif)
		{
			if (InvokeRequired)
			{
				// Unlike the other handlers this uses Invoke, so the notifying thread waits until
				// any dialog shown below has been closed.
				Invoke(new Action<HdNotification>(HandleHdNotification), notif);
				return;
			}
			IWin32Window owner = null;
			if (!IsActiveX)
			{
				owner = Form.ActiveForm;
				if (owner == null)
					owner = this;
			}

			if (notif.NotificationType == HdNotificationType.LayoutChanged)
			{
				string currentHdUser = userRights.HdUser.LayoutDirectory;
				// A reload is offered only when user layouts are enabled for this user and the
				// notification lists this user's layout directory.
				if (notif.UserNames != null && userRights.HdUser.HasRight(PdaClientUser.ClientFlags.HdUseUserLayouts))
				{
					if (notif.UserNames.Contains(currentHdUser))
					{
						qualeliaLogger.DebugFormat("Layout for qualeliaHD user {0} has changed", currentHdUser);
						DialogResult result = MessageBoxProvider.Show(owner, Localizer.Format("UserLayoutChangedAskReload", currentHdUser, notif.Source), DateTime.Now.ToString("G"), 
							MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, 10);
						if (result == DialogResult.Yes)
						{
							qualeliaLogger.DebugFormat("User decided to load changed layout");
							LoadLayouts(currentHdUser, out var changedLayout);
							if (!changedLayout)
							{
								qualeliaLogger.DebugFormat("Changed layout wasn't loaded");
							}
							UpdateHdLayoutButtons();
						}
						else if (result == DialogResult.No)
						{
							qualeliaLogger.DebugFormat("User decided not to load changed layout");
						}
						else
						{
							qualeliaLogger.DebugFormat("User layout change messagebox was cancelled");
						}
					}
					else
					{
						qualeliaLogger.DebugFormat("qualeliaHD user layouts have been changed but not the one for our user {0}", currentHdUser);
					}
				}
			}
			else if (notif.NotificationType == HdNotificationType.IntermediateOverflow)
			{
				var params_ = notif.Strings;
				// The first string is required, because it fills both the message and the title.
				if (params_ != null && params_.Count >= 1)
				{
					string text = Localizer.Format("HdServerIntermediateStorageOverflow", params_[0],
						Localizer.Format("HdServer", connectionSettings.HdServerInfo.Address));

					MessageBoxProvider.Show(owner, text, Localizer.Format("HdServerIntermediateStorageOverflow_Title", params_[0]),
						MessageBoxButtons.OK, MessageBoxIcon.Exclamation, 30);
				}
			}
		}

		private void ConfigureStoresAutoCloseKill(int closeSeconds, int disconnect, int hd)
		{
			if (IsActiveX)
			{
				return;
			}
			// All three at zero turns the idle checks off.
			if (closeSeconds == 0 && disconnect == 0 && hd == 0)
			{
				StopAutoActionTimers();
				return;
			}
			// Settings are in minutes and are stored as seconds. Example: closeSeconds = 5 gives
			// 300, and the warning dialog starts at 240 idle seconds.
			autoCloseSeconds = closeSeconds * 60;
			pdaDisconnectSeconds = disconnect * 60;
			hdDisconnectSeconds = hd * 60;
			if (autoActionTimer == null)
			{
				// The timer is created once and reused. It polls idle time every second.
				autoActionTimer = new System.Windows.Forms.Timer();
				autoActionTimer.Interval = 1000;
				autoActionTimer.Tick += AutoActionTimer_Tick;
			}
			autoActionTimer.Start();
		}

		private void StopAutoActionTimers()
		{
			autoActionTimer?.Stop();
		}

		private void AutoActionTimer_Tick(object sender, EventArgs e)
		{
			// Each of the three actions has two thresholds: the full limit acts at once, and the
			// last 60 seconds before it show a countdown dialog. The timer is stopped while a step
			// runs so a tick cannot re-enter during a dialog.
			int num = IdleTime.GetIdleSeconds();
			if (!autoClosePending)
			{
				if (autoCloseSeconds > 0 && num >= autoCloseSeconds)
				{
					StopAutoActionTimers();
					closedByAutoAction = true;
					// The timer is not restarted after closing, so no further checks run.
					CloseApplication();
				}
				else if (autoCloseSeconds > 0 && num >= autoCloseSeconds - 60)
				{
					StopAutoActionTimers();
					try
					{
						qualeliaLogger.DebugFormat("Showing autoclose = {0}", num);
						new DialogQuestionWindow(Localizer.Format("AutoCloseClient", num / 60), Localizer.GetString("AutoCloseClientTitle"), SystemIcons.Exclamation, 
													new string[2]
													{
														Localizer.GetString("No"),
														Localizer.GetString("Yes")
													}, 1, autoCloseSeconds - num, AutoActionTimer_AutoCloseEnd)
													.Show(this);
						// Set only after Show succeeds, so a failed dialog is retried on a later
						// tick. While the flag is set, neither threshold is checked again.
						autoClosePending = true;
					}
					catch (Exception)
					{
					}
					autoActionTimer.Start();
				}
			}
			if (!pdaDisconnectPending)
			{
				if (pdaDisconnectSeconds > 0 && num >= pdaDisconnectSeconds)
				{
					StopAutoActionTimers();
					DisconnectServer(true);
					autoActionTimer.Start();
				}
				else if (pdaDisconnectSeconds > 0 && num >= pdaDisconnectSeconds - 60)
				{
					StopAutoActionTimers();
					try
					{
						qualeliaLogger.DebugFormat("Showing autodisconnect for PDA = {0}", num);
						new DialogQuestionWindow(Localizer.Format("AutoDisconnectClient", "cytaRio", num / 60), 
							Localizer.GetString("AutoDisconnectClientTitle"), SystemIcons.Exclamation, 
							new string[2]
							{
								Localizer.GetString("No"),
								Localizer.GetString("Yes")
							}, 1, pdaDisconnectSeconds - num, AutoActionTimer_PdaAutoDisconnectEnd)
							.Show(this);
						pdaDisconnectPending = true;
					}
					catch (Exception)
					{
					}
					autoActionTimer.Start();
				}
			}
			if (!hdDisconnectPending)
			{
				if (hdDisconnectSeconds > 0 && num >= hdDisconnectSeconds)
				{
					StopAutoActionTimers();
					DisconnectServer(false);
					autoActionTimer.Start();
					// Returns so the warning branch below is not evaluated on the same tick.
					return;
				}
				if (hdDisconnectSeconds > 0 && num >= hdDisconnectSeconds - 60)
				{
					StopAutoActionTimers();
					try
					{
						qualeliaLogger.DebugFormat("Showing autodisconnect for HD = {0}", num);
						new DialogQuestionWindow(
							Localizer.Format("AutoDisconnectClient", "qualeliaHD", num / 60),
							Localizer.GetString("AutoDisconnectClientTitle"), 
							SystemIcons.Exclamation, 
							new string[2]
							{
								Localizer.GetString("No"),
								Localizer.GetString("Yes")
							}, 1, hdDisconnectSeconds - num, AutoActionTimer_HdAutoDisconnectEnd)
							.Show(this);
						hdDisconnectPending = true;
					}
					catch (Exception)
					{
					}
					autoActionTimer.Start();
				}
			}
		}

		private void AutoActionTimer_AutoCloseEnd(int state)
		{
			// Labels are {No, Yes}, and only state 1, the second entry, acts. Any other result
			// just clears the pending flag so the checks resume.
			if (state == 1)
			{
				qualeliaLogger.DebugFormat("Finished autoclose and doing Close");
				closedByAutoAction = true;
				CloseApplication();
			}
			autoClosePending = false;
		}

		private void AutoActionTimer_PdaAutoDisconnectEnd(int state)
		{
			if (state == 1)
			{
				DisconnectServer(true);
			}
			// Clearing the flag lets later ticks warn again once the idle time reaches the
			// threshold again.
			pdaDisconnectPending = false;
		}

		private void AutoActionTimer_HdAutoDisconnectEnd(int state)
		{
			if (state == 1)
			{
				DisconnectServer(false);
			}
			// Same pattern as the PDA callback, acting on the HD connection with
			// DisconnectServer(false).
			hdDisconnectPending = false;
		}
	}
}
