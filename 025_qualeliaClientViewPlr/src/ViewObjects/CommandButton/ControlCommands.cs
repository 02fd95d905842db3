/*
 * Edits one command button's settings: a signal channel, a repeat interval for while-pressed
 * commands, an ordered list of commands and a keyboard shortcut. LoadProperties fills a grid-bound
 * list with copies of the stored commands. When the focused row changes, the previous row's
 * type-specific settings panel is written back into its command, and the new row's panel is shown
 * in pnlCommandSettings and loaded. Every row of a given command type uses the same settings
 * control instance, so that control must be saved before it is reloaded for another row.
 * SaveProperties saves the focused row's panel first, then replaces the stored commands and
 * shortcut. Each shortcut edit is checked against the host's shortcut manager, and a conflict
 * label is shown when another owner already uses the key.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using qualelia.Client.View.Plr.ViewObjects.CommandButton.CommandSettingsControl;
using qualelia.Client.View.Plr.Properties;
using qualelia.View.Utility;


namespace qualelia.Client.View.Plr.ViewObjects.CommandButton
{
	internal partial class ControlCommands : UserControl, IViewPropertyControl
	{
		/// <summary>
		/// The position of each string equals the numeric value of CommandButtonEvent, and
		/// ButtonEvent converts between text and enum through that index, so the order must not
		/// change.
		/// </summary>
		private static readonly string[] ButtonEventStrings = { Resources.CB_OnPressed, Resources.CB_OnReleased, Resources.CB_WhilePressed };
		/// <summary>
		/// Only these command types are offered the third, while-pressed event.
		/// LoadCommandProperties resets any other type's while-pressed event to the first string.
		/// </summary>
		private static readonly CommandButtonType[] WhilePressedAllowed = new[] { CommandButtonType.PulseDigChannel, CommandButtonType.CmdLine, CommandButtonType.SetChannelValue, CommandButtonType.Pause, CommandButtonType.Resume };

		private readonly IViewHost3 viewHost;
		private readonly CommandButtonSettings settings;
		/// <summary>
		/// When true, the shortcut editors are disabled and the shortcut is neither loaded nor
		/// saved. SaveProperties also writes the settings to the registry, and the flag is passed
		/// on to the set-channel-value control.
		/// </summary>
		private readonly bool bPreferences;
		private readonly ChannelTreeCombobox cbSignal;

		/// <summary>
		/// Holds one entry per command type. Pause and Resume share one control instance, as do the
		/// two server-connect types, so switching between the types in a pair keeps the same panel.
		/// </summary>
		private readonly CommandTypeData[] data;
		/// <summary>
		/// Grid row handles are used directly as indices into this list. Sorting and filtering are
		/// disabled in the designer, which keeps handles and indices aligned.
		/// </summary>
		private readonly BindingList<CommandButtonCommandViewModel> commandList;

		//necessary to avoid problem when loading and saving on the fly
		private const string InvalidId = "unassigned";
		/// <summary>
		/// Set while the up and down buttons refocus the moved row. Without it, FocusedRowChanged
		/// would save the panel into the command that now sits at the old handle and then reload
		/// the moved command.
		/// </summary>
		private bool bIgnoreRowChange;


		/// <summary>
		/// shortcutTag is compared with the Tag of a registered shortcut, so this button's own
		/// registration is not reported as a conflict.
		/// </summary>
		public ControlCommands(CommandButtonSettings settings, object shortcutTag, IViewHost3 viewHost, bool preferences = false)
		{
			InitializeComponent();

			bPreferences = preferences;
			this.viewHost = viewHost;
			this.settings = settings;
			this.shortcutTag = shortcutTag;

			cbSignal = new ChannelTreeCombobox(viewHost);
			cbSignal.Tree.Filter = ChannelTreeFilter.Readables;
			cbSignal.AddSpecialNode(InvalidId, Resources.Unassigned, Resources.Delete);

			// The tree combobox takes over the placeholder's position, size and anchor. It is
			// added to the same parent, and the placeholder is then detached and disposed.
			cbSignal.Location = cbSignalDummy.Location;
			cbSignal.Size = cbSignalDummy.Size;
			cbSignal.Anchor = cbSignalDummy.Anchor;
			cbSignal.MultiSource = true;

			cbSignalDummy.Parent.Controls.Add(cbSignal);
			cbSignalDummy.Parent = null;
			cbSignalDummy.Dispose();

			// Replaces the designer's items with the exact ButtonEventStrings, because the
			// ButtonEvent setter matches the selected text against that array.
			cbEvent.Items.Clear();
			foreach (string s in ButtonEventStrings)
				cbEvent.Items.Add(s);

			var cbPR = new CommandButtonPauseResume();
			var cbCTS = new CommandButtonConnectToServer();

			data = new[]
			{
				new CommandTypeData(Resources.CB_Close, CommandButtonType.Close, null),
				new CommandTypeData(Resources.CB_SwitchLayout, CommandButtonType.SwitchLayout, new CommandButtonLayout(viewHost)),
				new CommandTypeData(Resources.CB_ExecuteCmd, CommandButtonType.CmdLine, new CommandButtonCmdLine(viewHost)),
				new CommandTypeData(Resources.CB_ActivateApp, CommandButtonType.ActivateApp, new CommandButtonActivate()),
				new CommandTypeData(Resources.CB_Print, CommandButtonType.Print, new CommandButtonPrint()),
				new CommandTypeData(Resources.CB_SetDigChannel, CommandButtonType.PulseDigChannel, new CommandButtonPulseDigChannel(viewHost)),
				new CommandTypeData(Resources.CB_SetChannelValue, CommandButtonType.SetChannelValue, new CommandButtonSetSignalValue(viewHost, bPreferences)),
				new CommandTypeData(Resources.CB_Pause, CommandButtonType.Pause, cbPR),
				new CommandTypeData(Resources.CB_Resume, CommandButtonType.Resume, cbPR),
				new CommandTypeData(Resources.CB_ReloadLayout, CommandButtonType.ReloadLayout, null),
				new CommandTypeData(Resources.CB_OpenUserMgt, CommandButtonType.OpenUserMgmt, null),
				new CommandTypeData(Resources.CB_ConnectToPDAServer, CommandButtonType.ConnectToPDAServer, cbCTS),
				new CommandTypeData(Resources.CB_ConnectToHDServer, CommandButtonType.ConnectToHDServer, cbCTS),
				new CommandTypeData(Resources.CB_ChangeLanguage, CommandButtonType.ChangeLanguage, new CommandButtonChangeLanguage(viewHost)),
				new CommandTypeData(Resources.CB_ActivateDesignMode, CommandButtonType.ActivateDesignMode, null),
				new CommandTypeData(Resources.CB_ChangeWindowState, CommandButtonType.ChangeWindowState, new CommandButtonChangeWindowState()),
				new CommandTypeData(Resources.CB_ChangeDisplayStyle, CommandButtonType.ChangeDisplayStyle, new CommandButtonChangeDisplayStyle())
			};
			foreach (CommandTypeData d in data)
			{
				cbType.Items.Add(d.Name);
			}
			// Shows every command type in the dropdown without scrolling.
			cbType.DropDownRows = data.Length;

			// Closing the editor after each pick commits the new type at once, so CellValueChanged
			// switches the settings panel while the cell is still focused.
			cbType.EditValueChanged += cbType_EditValueChanged;

			commandList = new BindingList<CommandButtonCommandViewModel>();
			gridControl.DataSource = commandList;

			InitializeShortcutEditors(viewHost);

			if (bPreferences)
			{
				ckCtrl.Enabled = false;
				ckShift.Enabled = false;
				ckAlt.Enabled = false;
				cbShortcut.Enabled = false;
			}

			nuInterval.Enter += OnNumericUpDownEnter; // select contents
		}

		// select numericupdown content on enter
		private void OnNumericUpDownEnter(object sender, EventArgs e)
		{
			if (sender is NumericUpDown nc)
			{
				nc.Select();
				nc.Select(0, nc.Text.Length);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The per-type settings controls are not held in components, so they are disposed
				// here. The panel is cleared first so the hosted control is detached. Types
				// without a control are skipped by the null checks.
				pnlCommandSettings.Controls.Clear();
				foreach (var cd in data)
				{
					cd.Control?.SettingsControl?.Dispose();
				}

				components?.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Copies the values from the row's shared settings control into its command. Handles
		/// outside the list, such as negative ones, are ignored.
		/// </summary>
		private void SaveCommandProperties(int rowHandle)
		{
			if (rowHandle >= 0 && rowHandle < commandList.Count)
			{
				var item = commandList[rowHandle];
				var control = item.GetControl();
				control?.SaveSettings(item.Command);
			}
		}

		private void LoadCommandProperties(int rowHandle)
		{
			if (rowHandle >= 0 && rowHandle < commandList.Count)
			{
				var item = commandList[rowHandle];

				string oldItem = item.ButtonEvent;
				cbEvent.Items.Clear();
				cbEvent.Items.Add(ButtonEventStrings[0]);
				cbEvent.Items.Add(ButtonEventStrings[1]);
				// Only types in WhilePressedAllowed get the while-pressed choice. For example, a
				// Close command whose event was while-pressed is reset to the on-pressed string.
				if (Array.IndexOf(WhilePressedAllowed, item.Command.CommandType) != -1)
				{
					cbEvent.Items.Add(ButtonEventStrings[2]);
				}
				else if (oldItem == ButtonEventStrings[2])
				{
					item.ButtonEvent = ButtonEventStrings[0];
				}

				var control = item.GetControl();
				if (control == null)
				{
					pnlCommandSettings.Controls.Clear();
					return;
				}

				// The panel is rebuilt only when the control differs from the one already shown.
				// Consecutive rows such as Pause and Resume share a control, so it is simply
				// reloaded with the new row's command.
				if (!pnlCommandSettings.Controls.Contains(control.SettingsControl))
				{
					pnlCommandSettings.Controls.Clear();
					control.SettingsControl.Dock = DockStyle.Fill;
					pnlCommandSettings.Controls.Add(control.SettingsControl);
				}

				control.LoadSettings(item.Command);
			}
		}

		public void LoadProperties()
		{
			// An empty channel ID is shown as the special unassigned node; SaveProperties maps
			// that node back to an empty string.
			cbSignal.ChannelId = string.IsNullOrEmpty(settings.ChannelID) ? InvalidId : settings.ChannelID;
			// Clamps the stored interval into the designer's range of 100 to 10000 before
			// assigning it, since NumericUpDown throws on values outside that range. For example,
			// 50 becomes 100.
			nuInterval.Value = Math.Max(nuInterval.Minimum, Math.Min(nuInterval.Maximum, settings.WhilePressedInterval));

			// unselect row
			gridView.FocusedRowHandle = int.MinValue;

			// Rows hold clones of the stored commands. The stored list is replaced only in
			// SaveProperties, so edits made here do not reach it before then.
			commandList.Clear();
			foreach (var command in settings.Commands)
				commandList.Add(new CommandButtonCommandViewModel(command.Clone(), data));

			// Moving focus from the invalid handle to row 0 raises FocusedRowChanged, which loads
			// the first command's settings panel.
			gridView.FocusedRowHandle = 0;
			UpdateButtons();

			if (!bPreferences)
				LoadShortcutKey(settings.ShortcutKey);
		}

		public void SaveProperties()
		{
			settings.ChannelID = cbSignal.ChannelId == InvalidId ? string.Empty : cbSignal.ChannelId;
			settings.WhilePressedInterval = Convert.ToInt32(nuInterval.Value);

			// Must run before the commands are copied, because the focused row's latest panel
			// edits exist only in the shared settings control.
			SaveCommandProperties(gridView.FocusedRowHandle);
			settings.Commands.Clear();
			foreach (var item in commandList)
				settings.Commands.Add(item.Command);

			if (!bPreferences)
				settings.ShortcutKey = SaveShortcutKey();

			if (bPreferences)
				settings.SaveToRegistry();
		}

		/// <summary>
		/// Nothing needs undoing, because settings is changed only in SaveProperties.
		/// </summary>
		public void CancelProperties()
		{
		}

		public void CloseProperties()
		{
		}

		private void cbType_EditValueChanged(object sender, EventArgs e)
		{
			gridView.CloseEditor();
		}

		private void gridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
		{
			if (bIgnoreRowChange)
				return;

			// The previous row is saved before the panel is cleared, and the new row is loaded
			// after the buttons are updated.
			SaveCommandProperties(e.PrevFocusedRowHandle);
			pnlCommandSettings.Controls.Clear();

			UpdateButtons();
			LoadCommandProperties(e.FocusedRowHandle);
		}

		private void UpdateButtons()
		{
			// All three buttons are off when no row is focused or when there are fewer than two
			// commands. For example, with three rows and row 0 focused, up is off while down and
			// remove are on.
			if (gridView.FocusedRowHandle < 0 || commandList.Count <= 1)
				btnUp.Enabled = btnDown.Enabled = btRemove.Enabled = false;
			else
			{
				btRemove.Enabled = true;
				btnUp.Enabled = gridView.FocusedRowHandle > 0;
				btnDown.Enabled = gridView.FocusedRowHandle < commandList.Count - 1;
			}
		}

		private void gridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			// Changing the event reloads the panel from the command, so unsaved panel edits are
			// saved first. A type change is not saved, because GetControl already returns the new
			// type's control, whose values would overwrite the command.
			if (e.Column != null && e.Column.FieldName == nameof(CommandButtonCommandViewModel.ButtonEvent))
				SaveCommandProperties(e.RowHandle);
			LoadCommandProperties(e.RowHandle);
		}

		private void btAdd_Click(object sender, EventArgs e)
		{
			// A new default command is appended; focusing it raises FocusedRowChanged, which saves
			// the previous row and loads the new one.
			commandList.Add(new CommandButtonCommandViewModel(new CommandButtonCommand(), data));
			gridView.FocusedRowHandle = commandList.Count - 1;
			btRemove.Enabled = true;
		}

		private void btRemove_Click(object sender, EventArgs e)
		{
			if (gridView.FocusedRowHandle >= 0 && gridView.FocusedRowHandle < commandList.Count)
			{
				commandList.RemoveAt(gridView.FocusedRowHandle);
				UpdateButtons();
				// The panel still shows the removed command, so the command now at the focused
				// handle is loaded explicitly.
				LoadCommandProperties(gridView.FocusedRowHandle);
			}
		}

		private void btnUp_Click(object sender, EventArgs e)
		{
			var row = gridView.FocusedRowHandle;

			if (row <= 0 || row >= commandList.Count)
				return;

			// The rows are swapped while bIgnoreRowChange suppresses save and reload. The panel
			// keeps showing the moved command, which is now the focused row.
			var c = commandList[row];
			commandList[row] = commandList[row - 1];
			commandList[row - 1] = c;

			bIgnoreRowChange = true;
			gridView.FocusedRowHandle = row - 1;
			UpdateButtons();
			bIgnoreRowChange = false;
		}

		private void btnDown_click(object sender, EventArgs e)
		{
			var row = gridView.FocusedRowHandle;

			if (row < 0 || row >= commandList.Count - 1)
				return;

			var c = commandList[row];
			commandList[row] = commandList[row + 1];
			commandList[row + 1] = c;

			bIgnoreRowChange = true;
			gridView.FocusedRowHandle = row + 1;
			UpdateButtons();
			bIgnoreRowChange = false;
		}

		private void gridView_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
		{   // for painting the focused row arrow
			// Image index 0 draws the indicator arrow, and it is set only for the focused row.
			if (gridView.FocusedRowHandle == e.RowHandle)
				e.Info.ImageIndex = 0;
		}

		#region Shortcut
		/// <summary>
		/// Pairs a key code with its display text; ToString supplies the text shown in the
		/// combobox.
		/// </summary>
		private class ShortcutItem
		{
			public string DisplayName;
			public Keys Key;

			public ShortcutItem(string displayName, Keys key)
			{
				DisplayName = displayName;
				Key = key;
			}

			public override string ToString() => DisplayName;
		}

		private readonly object shortcutTag;
		/// <summary>
		/// Set while LoadShortcutKey changes the checkboxes and the key, so the change handlers
		/// skip their checks on a half-loaded value. A single check runs at the end.
		/// </summary>
		private bool bIgnoreShortcutChange;
		private IShortcutManager shortcutManager;

		private void InitializeShortcutEditors(IViewHost host)
		{
			// Without a shortcut manager, CheckShortcutConflict never shows a conflict.
			if (host is IViewHost3 host3)
				shortcutManager = host3.GetService(typeof(IShortcutManager)) as IShortcutManager;

			//fill the combobox
			cbShortcut.BeginUpdate();
			cbShortcut.Items.Add(new ShortcutItem(Resources.None, Keys.None));
			for (int i = 0; i < 26; ++i) // a-z
				cbShortcut.Items.Add(new ShortcutItem(((char)('A' + i)).ToString(), (Keys)('A' + i)));
			for (int i = 0; i < 10; ++i) // 0-9 (not numpad)
				cbShortcut.Items.Add(new ShortcutItem(i.ToString(), (Keys)('0' + i)));
			for (int i = 0; i < 12; ++i) // F1-F12
				cbShortcut.Items.Add(new ShortcutItem("F" + (i + 1), Keys.F1 + i));

			cbShortcut.Items.Add(new ShortcutItem(Resources.Key_Home, Keys.Home));
			cbShortcut.Items.Add(new ShortcutItem(Resources.Key_End, Keys.End));
			cbShortcut.Items.Add(new ShortcutItem(Resources.Key_PgUp, Keys.PageUp));
			cbShortcut.Items.Add(new ShortcutItem(Resources.Key_PgDn, Keys.PageDown));
			cbShortcut.Items.Add(new ShortcutItem(Resources.Key_Space, Keys.Space));
			cbShortcut.Items.Add(new ShortcutItem("+", Keys.Add));
			cbShortcut.Items.Add(new ShortcutItem("-", Keys.Subtract));
			cbShortcut.EndUpdate();

			cbShortcut.SelectedItem = cbShortcut.Items[0];

		}

		private Keys SaveShortcutKey()
		{
			Keys shortcut = Keys.None;

			// Modifiers are added only when a real key is chosen. For example, C with Ctrl and
			// Shift gives Keys.C | Keys.Control | Keys.Shift, while None gives None whatever is
			// ticked.
			if (cbShortcut.SelectedItem is ShortcutItem item && item.Key != Keys.None)
			{
				shortcut = item.Key;
				if (ckCtrl.Checked)
					shortcut |= Keys.Control;
				if (ckShift.Checked)
					shortcut |= Keys.Shift;
				if (ckAlt.Checked)
					shortcut |= Keys.Alt;
			}

			return shortcut;
		}

		private void LoadShortcutKey(Keys shortcut)
		{//load shortcut from properties
			bIgnoreShortcutChange = true;

			// Keeps the full value with modifiers for the conflict check, because shortcut is
			// masked below.
			Keys kshortcut = shortcut;;

			ckCtrl.Checked = (shortcut & Keys.Control) == Keys.Control;
			ckShift.Checked = (shortcut & Keys.Shift) == Keys.Shift;
			ckAlt.Checked = (shortcut & Keys.Alt) == Keys.Alt;

			bool bFound = false;
			// KeyCode strips the modifier bits. A key code that is not in the list selects the
			// None entry.
			shortcut &= Keys.KeyCode;
			foreach (ShortcutItem item in cbShortcut.Items)
			{
				if (item.Key == shortcut)
				{
					cbShortcut.SelectedItem = item;
					bFound = true;
					break;
				}
			}
			if (!bFound)
				cbShortcut.SelectedItem = cbShortcut.Items[0];

			bIgnoreShortcutChange = false;

			CheckShortcutConflict(kshortcut);
		}

		private void CheckShortcutConflict(Keys shortcut)
		{
			if (shortcutManager == null || shortcut == Keys.None)
			{
				lbShortcutConflict.Visible = false;
				return;
			}

			Shortcut c = shortcutManager.GetRegisteredShortcut(shortcut);
			// A registration whose Tag differs from this button's tag belongs to another owner, so
			// its display name is shown in the conflict label.
			if (c != null && c.Tag != shortcutTag)
			{
				lbShortcutConflict.Text = string.Format(Resources.ShortcutConflict, c.DisplayName);
				lbShortcutConflict.Visible = true;
			}
			else
			{
				lbShortcutConflict.Visible = false;
			}
		}

		/// <summary>
		/// Shared by the key combobox and the three modifier checkboxes; the check uses the
		/// combination as it will be saved.
		/// </summary>
		private void OnShortcutChanged(object sender, EventArgs e)
		{
			if (bIgnoreShortcutChange)
				return;

			CheckShortcutConflict(SaveShortcutKey());
		}
		#endregion Shortcut


		/// <summary>
		/// Maps a command type to its display name and an optional settings control. A null control
		/// makes LoadCommandProperties clear the panel.
		/// </summary>
		private class CommandTypeData
		{
			public readonly string Name;
			public readonly CommandButtonType Type;
			public readonly ICommandButtonSettingsControl Control;

			public CommandTypeData(string name, CommandButtonType type, ICommandButtonSettingsControl ctrl)
			{
				Name = name;
				Type = type;
				Control = ctrl;
			}

			public override string ToString() => Name;
		}

		/// <summary>
		/// Wraps one command for the grid; ColEvent and ColType bind to ButtonEvent and CommandType
		/// by field name.
		/// </summary>
		private class CommandButtonCommandViewModel
		{
			public readonly CommandButtonCommand Command;
			private readonly CommandTypeData[] data;

			public CommandButtonCommandViewModel(CommandButtonCommand command, CommandTypeData[] data)
			{
				Command = command;
				this.data = data;
			}

			public string ButtonEvent
			{
				// An event value beyond the known strings is shown as the None text.
				get => (int)Command.CommandEvent < ButtonEventStrings.Length ? ButtonEventStrings[(int)Command.CommandEvent] : Resources.None;
				set
				{
					// Text that matches no event string falls back to OnPress.
					if (Array.IndexOf(ButtonEventStrings, value) == -1)
						Command.CommandEvent = CommandButtonEvent.OnPress;
					else
						Command.CommandEvent = (CommandButtonEvent)Array.IndexOf(ButtonEventStrings, value);
				}
			}

			public string CommandType
			{
				get => GetData().Name;
				set
				{
					foreach (CommandTypeData d in data)
					{
						if (d.Name == value)
						{
							// Only a real type change touches the port. Choosing the HD or PDA
							// connect type sets that type's fixed default port, while reselecting
							// the same type keeps the current port.
							if (Command.CommandType != d.Type)
							{
								Command.CommandType = d.Type;
								if (Command.CommandType == CommandButtonType.ConnectToHDServer)
								{
									Command.ServerPort = 9180;
								}
								else if (Command.CommandType == CommandButtonType.ConnectToPDAServer)
								{
									Command.ServerPort = 9170;
								}
							}
							break;
						}
					}
				}
			}

			public ICommandButtonSettingsControl GetControl() => GetData().Control;

			/// <summary>
			/// Finds the first table entry whose type matches the command's current type.
			/// </summary>
			private CommandTypeData GetData() => data.FirstOrDefault(d => d.Type == Command.CommandType);
		}
	}
}
