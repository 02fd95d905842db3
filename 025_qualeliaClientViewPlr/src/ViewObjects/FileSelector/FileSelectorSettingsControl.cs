using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;
using qualelia.Client.View.Plr.Properties;
using qualelia.View.Utility;
using qualelia.View.Utility.UserStrings.UI;

namespace qualelia.Client.View.Plr.ViewObjects.FileSelector
{
    internal partial class FileSelectorSettingsControl : UserControl, IViewPropertyControl
    {
        private readonly IViewHost3 viewHost;
        /// <summary>
        /// The object being edited; LoadProperties reads from it and SaveProperties writes back
        /// into this same instance.
        /// </summary>
        private FileSelectorSettings settings;
        /// <summary>
        /// True only when the constructor received null settings; it disables parts of the UI and
        /// makes SaveProperties persist to the registry.
        /// </summary>
        private readonly bool preferences;
        private readonly GenericValueEditor edFont;
        private readonly UserStringCombobox usTooltip;
        private readonly ChannelTreeCombobox cbTargetTextSignal;
        /// <summary>
        /// Working copies of the settings' folders and placeholders, bound to the grids so that
        /// inserts, removals and swaps show at once.
        /// </summary>
        private readonly BindingList<MonitoredFolder> monitoredFolders;
        private readonly BindingList<PlaceholderItem> placeholders;
        private readonly RepositoryItemDynValueTextEdit repositoryItemFolder;
        private readonly RepositoryItemDynValueTextEdit repositoryItemPlaceholders;
        /// <summary>
        /// Shared by both grids: set while code changes the focused row so the FocusedRowChanged
        /// handlers skip their button updates.
        /// </summary>
        private bool ignoreRowChanges;
        /// <summary>
        /// Next number used to build an automatic placeholder name "{n}"; it starts at 0, is raised
        /// from PlaceholderNo on load, grows on add and shrinks on remove.
        /// </summary>
        private int placeholderIndex;


        /// <summary>
        /// Passing null settings puts the control in preferences mode.
        /// </summary>
        public FileSelectorSettingsControl(IViewHost3 viewHost) : this(null, viewHost)
        {
        }


        public FileSelectorSettingsControl(FileSelectorSettings settings, IViewHost3 viewHost)
        {
            InitializeComponent();
            this.viewHost = viewHost;
            ignoreRowChanges = false;
            placeholderIndex = 0;

            // With no settings a fresh default object is edited instead, and preferences mode is
            // switched on; being readonly, that flag can only be set here.
            if (settings == null)
            {
                settings = new FileSelectorSettings();
                preferences = true;
            }

            this.settings = settings;

            //font control
            edFont = new GenericValueEditor(typeof(Font))
            {
                Location = tbFont.Location,
                Size = tbFont.Size,
                Anchor = tbFont.Anchor,
                TabIndex = tbFont.TabIndex,
            };
            // The editor takes tbFont's parent, position, size, anchor and tab index, and tbFont
            // is then detached, so the designer layout is kept while only the editor stays
            // visible.
            tbFont.Parent.Controls.Add(edFont);
            tbFont.Parent = null;

            //tooltip
            ckShowTooltip.CheckedChanged += CkShowTooltip_OnCheckedChanged;
            usTooltip = tbTooltip.ReplaceControl(new UserStringCombobox(viewHost));
            // Gives the tooltip combobox an empty user string until LoadProperties sets the real
            // one.
            usTooltip.UserString = new UserString(string.Empty, false);

            //target text signals
            cbTargetTextSignal = new ChannelTreeCombobox(viewHost);
            // Limits the channels offered as the target to digital inputs, string inputs and
            // outputs.
            cbTargetTextSignal.Tree.Filter = ChannelTreeFilter.DigitalInputs | ChannelTreeFilter.StringInputs | ChannelTreeFilter.Outputs;
            cbTargetTextSignal.Location = cbTargetSignal.Location;
            cbTargetTextSignal.Size = cbTargetSignal.Size;
            cbTargetTextSignal.Anchor = cbTargetSignal.Anchor;
            cbTargetTextSignal.MultiSource = false;
            // Same swap as for the font: the channel combobox takes cbTargetSignal's place and the
            // designer combobox is detached.
            cbTargetSignal.Parent.Controls.Add(cbTargetTextSignal);
            cbTargetSignal.Parent = null;

            //monitored folders
            monitoredFolders = new BindingList<MonitoredFolder>();
            gridControlFolders.DataSource = monitoredFolders;
            // This editor replaces the Directory column's editor, with its own channel tree and
            // the host's channel id parser.
            repositoryItemFolder = new RepositoryItemDynValueTextEdit();
            repositoryItemFolder.DefaultValue = string.Empty;
            repositoryItemFolder.ChannelTree = viewHost.CreateChannelTree();
            repositoryItemFolder.IdParser = (Data.IChannelIdParser)viewHost.GetService(typeof(Data.IChannelIdParser));
            repositoryItemFolder.MultiSource = true;
            gridControlFolders.RepositoryItems.Add(repositoryItemFolder);
            colFolder.ColumnEdit = repositoryItemFolder;

            //placeholders
            placeholders = new BindingList<PlaceholderItem>();
            gridControlPlaceholders.DataSource = placeholders;
            // Set up like the folder editor, but for the Value column of the placeholder grid.
            repositoryItemPlaceholders = new RepositoryItemDynValueTextEdit();
            repositoryItemPlaceholders.DefaultValue = string.Empty;
            repositoryItemPlaceholders.ChannelTree = viewHost.CreateChannelTree();
            repositoryItemPlaceholders.IdParser = (Data.IChannelIdParser)viewHost.GetService(typeof(Data.IChannelIdParser));
            repositoryItemPlaceholders.MultiSource = true;
            repositoryItemPlaceholders.ChannelTree.Filter |= ChannelTreeFilter.TextOutput | ChannelTreeFilter.TextInputs; //allow to use newly created placeholders
            gridControlPlaceholders.RepositoryItems.Add(repositoryItemPlaceholders);
            colValue.ColumnEdit = repositoryItemPlaceholders;

            //attach events
            gridViewFolders.FocusedRowChanged += gridViewFolders_OnFocusedRowChanged;
            btBrowseDirectory.Click += btBrowseDirectory_OnClick;
            btAddFolder.Click += btAddFolder_OnClick;
            btRemoveFolder.Click += btRemoveFolder_OnClick;
            btUpFolder.Click += btUpFolder_OnClick;
            btDownFolder.Click += btDownFolder_OnClick;

            gridViewPlaceholders.FocusedRowChanged += gridViewPlaceholders_OnFocusedRowChanged;
            btAddPlaceholder.Click += btAddPlaceholder_OnClick;
            btRemovePlaceholder.Click += btRemovePlaceholder_OnClick;
            btUpPlaceholder.Click += btUpPlaceholder_OnClick;
            btDownPlaceholder.Click += btDownPlaceholder_OnClick;

            // Defaults cannot carry a target signal, folders or a filter, so these groups stay
            // disabled while editing preferences.
            if (preferences)
            {
                lblTargetTextSignal.Enabled = false;
                cbTargetTextSignal.Enabled = false;

                gbFolderSelection.Enabled = false;
                gbFilter.Enabled = false;
            }
        }


        /// <summary>
        /// Fills the controls from settings; both lists are cleared and refilled with copies, so
        /// grid edits leave settings untouched until SaveProperties.
        /// </summary>
        public void LoadProperties()
        {
            edFont.Value = settings.Font;
            btForeground.SelectedColor = settings.ForeColor;
            btBackground.SelectedColor = settings.BackColor;
            ckShowTooltip.Checked = settings.ShowTooltip;
            usTooltip.UserString = new UserString(settings.Tooltip);
            udMaximumResults.Value = settings.MaximumNumberOfResults;
            ckShowFullPath.Checked = settings.ShowFullPath;
            ckUseFullPath.Checked = settings.UseFullPath;
            // The combobox index is the FileExtension value cast to int, so the order of the four
            // resource items has to match the enum order.
            cbFileExtension.SelectedIndex = (int)settings.FileExtension;
            cbTargetTextSignal.ChannelId = settings.TargetTextChannelId;
            ckClearTargetSignal.Checked = settings.ClearTargetSignal;

            monitoredFolders.Clear();
            foreach (MonitoredFolder monitoredFolder in settings.MonitoredFolders)
            {
                monitoredFolders.Add(new MonitoredFolder(monitoredFolder));
            }

            tbCriteria.Text = settings.Criteria;

            placeholders.Clear();
            foreach (PlaceholderItem placeholder in settings.Placeholders)
            {
                placeholders.Add(new PlaceholderItem(placeholder));
            }

            // placeholderIndex is raised only for a positive stored count; for example
            // PlaceholderNo 3 makes the next added placeholder try "{3}" first, while 0 keeps the
            // current value.
            if (settings.PlaceholderNo > 0)
            {
                placeholderIndex = settings.PlaceholderNo;
            }

            UpdateFolderButtons();
        }


        /// <summary>
        /// Copies every control back into settings; the folder and placeholder counts are stored
        /// next to freshly copied lists, which replace the old contents.
        /// </summary>
        public void SaveProperties()
        {
            settings.Font = (Font)edFont.Value;
            settings.ForeColor = btForeground.SelectedColor;
            settings.BackColor = btBackground.SelectedColor;
            settings.ShowTooltip = ckShowTooltip.Checked;
            settings.Tooltip = usTooltip.UserString;
            // NumericUpDown yields a decimal, which is cut down to the int the settings hold.
            settings.MaximumNumberOfResults = (int)udMaximumResults.Value;
            settings.ShowFullPath = ckShowFullPath.Checked;
            settings.UseFullPath = ckUseFullPath.Checked;
            // The selected index goes back to the enum by the same index-to-value mapping used in
            // LoadProperties.
            settings.FileExtension = (FileExtension)cbFileExtension.SelectedIndex;
            settings.TargetTextChannelId = cbTargetTextSignal.ChannelId;
            settings.ClearTargetSignal = ckClearTargetSignal.Checked;

            settings.MonitoredFolderNo = monitoredFolders.Count;
            settings.MonitoredFolders.Clear();
            foreach (MonitoredFolder monitoredFolder in monitoredFolders)
            {
                settings.MonitoredFolders.Add(new MonitoredFolder(monitoredFolder));
            }

            settings.Criteria = tbCriteria.Text;
            settings.PlaceholderNo = placeholders.Count;
            settings.Placeholders.Clear();
            foreach (PlaceholderItem placeholder in placeholders)
            {
                settings.Placeholders.Add(new PlaceholderItem(placeholder));
            }

            // Only defaults are written to the registry; otherwise the caller receives the updated
            // settings object itself.
            if (preferences)
            {
                settings.SaveToRegistry();
            }
        }


        /// <summary>
        /// Nothing to undo: edits live in the controls and working copies until SaveProperties.
        /// </summary>
        public void CancelProperties()
        {
        }


        public void CloseProperties()
        {
        }


        /// <summary>
        /// Shows a cue text in the tooltip's text box while the tooltip is enabled and removes it
        /// when disabled.
        /// </summary>
        private void CkShowTooltip_OnCheckedChanged(object sender, EventArgs e)
        {
            if (ckShowTooltip.Checked)
            {
                CueProvider.SetCue(usTooltip.CustomTextBox, Resources.TooltipCueText);
            }
            else
            {
                CueProvider.ClearCue(usTooltip.CustomTextBox);
            }
        }


        /// <summary>
        /// Recomputes the folder buttons whenever the user moves the focus, unless code is moving
        /// it.
        /// </summary>
        private void gridViewFolders_OnFocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (ignoreRowChanges)
            {
                return;
            }

            UpdateFolderButtons();
        }


        /// <summary>
        /// Opens a folder dialog at the focused row's current directory text, if any; on OK the row
        /// gets a static directory with that path and the grid is refreshed to show the changed
        /// item.
        /// </summary>
        private void btBrowseDirectory_OnClick(object sender, EventArgs e)
        {
            using (FolderBrowserDialogEx folderBrowserDialog = new FolderBrowserDialogEx())
            {
                // The button is enabled only while a row is focused, which UpdateFolderButtons
                // checks, so this handle indexes into the list.
                int rowHandle = gridViewFolders.FocusedRowHandle;
                string currentValue = monitoredFolders[rowHandle].Directory.DefaultText;
                if (!string.IsNullOrEmpty(currentValue))
                {
                    folderBrowserDialog.SelectedPath = currentValue;
                }

                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    Console.WriteLine(folderBrowserDialog.SelectedPath);

                    monitoredFolders[rowHandle].Directory = new DynValueTextSettings(folderBrowserDialog.SelectedPath);
                    monitoredFolders[rowHandle].Mode = MonitoredFolderMode.Static;
                    gridViewFolders.RefreshData();
                }
            }
        }


        /// <summary>
        /// Inserts an empty folder below the focused row: with row 2 focused it lands at 3, and any
        /// negative result, as with no focused row, becomes 0.
        /// </summary>
        private void btAddFolder_OnClick(object sender, EventArgs e)
        {
            int newItemRowHandle = gridViewFolders.FocusedRowHandle + 1;
            if (newItemRowHandle < 0)
            {
                newItemRowHandle = 0;
            }

            monitoredFolders.Insert(newItemRowHandle, new MonitoredFolder());

            // The flag keeps the focus handler quiet during reselection, and the buttons are then
            // updated once for the new row.
            ignoreRowChanges = true;
            SelectFolderRow(newItemRowHandle);
            ignoreRowChanges = false;
            UpdateFolderButtons();
        }


        /// <summary>
        /// Only a focused row inside the list is removed; the buttons are then recomputed for
        /// whatever row the grid focuses next.
        /// </summary>
        private void btRemoveFolder_OnClick(object sender, EventArgs e)
        {
            if (gridViewFolders.FocusedRowHandle < 0) return;
            if (gridViewFolders.FocusedRowHandle >= monitoredFolders.Count) return;

            monitoredFolders.RemoveAt(gridViewFolders.FocusedRowHandle);

            UpdateFolderButtons();
        }


        /// <summary>
        /// Swaps the focused row with the one above and moves the focus along; for A,B,C with row 2
        /// focused the list becomes A,C,B with row 1 focused.
        /// </summary>
        private void btUpFolder_OnClick(object sender, EventArgs e)
        {
            int rowHandle = gridViewFolders.FocusedRowHandle;
            if (rowHandle <= 0) return;
            if (rowHandle >= monitoredFolders.Count) return;
            MonitoredFolder selectedItem = monitoredFolders[rowHandle];
            monitoredFolders[rowHandle] = monitoredFolders[rowHandle - 1];
            monitoredFolders[rowHandle - 1] = selectedItem;

            ignoreRowChanges = true;
            SelectFolderRow(rowHandle - 1);
            UpdateFolderButtons();
            ignoreRowChanges = false;
        }


        /// <summary>
        /// Swaps the focused row with the one below; the last row (Count - 1) cannot move down.
        /// </summary>
        private void btDownFolder_OnClick(object sender, EventArgs e)
        {
            int rowHandle = gridViewFolders.FocusedRowHandle;
            if (rowHandle < 0) return;
            if (rowHandle >= monitoredFolders.Count - 1) return;
            MonitoredFolder selectedItem = monitoredFolders[rowHandle];
            monitoredFolders[rowHandle] = monitoredFolders[rowHandle + 1];
            monitoredFolders[rowHandle + 1] = selectedItem;

            ignoreRowChanges = true;
            SelectFolderRow(rowHandle + 1);
            UpdateFolderButtons();
            ignoreRowChanges = false;
        }


        /// <summary>
        /// Clears the selection first so that only the given row ends up focused and selected.
        /// </summary>
        private void SelectFolderRow(int index)
        {
            gridViewFolders.ClearSelection();
            gridViewFolders.FocusedRowHandle = index;
            gridViewFolders.SelectRow(index);
        }


        /// <summary>
        /// With no focused row or an empty list all folder buttons are off; otherwise Up is off on
        /// the first row and Down on the last, so with 3 rows and row 0 focused only Down of the
        /// two is on.
        /// </summary>
        private void UpdateFolderButtons()
        {
            if (gridViewFolders.FocusedRowHandle < 0 || monitoredFolders.Count < 1)
            {
                btBrowseDirectory.Enabled = false;
                btRemoveFolder.Enabled = false;
                btUpFolder.Enabled = false;
                btDownFolder.Enabled = false;
                return;
            }

            btBrowseDirectory.Enabled = true;
            btRemoveFolder.Enabled = true;
            btUpFolder.Enabled = gridViewFolders.FocusedRowHandle > 0;
            btDownFolder.Enabled = gridViewFolders.FocusedRowHandle < monitoredFolders.Count - 1;
        }


        /// <summary>
        /// Same as the folder handler, for the placeholder buttons.
        /// </summary>
        private void gridViewPlaceholders_OnFocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (ignoreRowChanges)
            {
                return;
            }

            UpdatePlaceholderButtons();
        }


        /// <summary>
        /// Inserts a new placeholder below the focused row, using the same position rule as adding
        /// a folder.
        /// </summary>
        private void btAddPlaceholder_OnClick(object sender, EventArgs e)
        {
            int newItemRowHandle = gridViewPlaceholders.FocusedRowHandle + 1;
            if (newItemRowHandle < 0)
            {
                newItemRowHandle = 0;
            }

            // Tries "{placeholderIndex}" and keeps counting until the name is free; with
            // "{0}","{1}" present and index 1 it tries "{1}", takes "{2}" and leaves the index at
            // 3.
            string newPlaceholder = "{" + placeholderIndex.ToString() + "}";
            placeholderIndex++;
            while (IsPlaceholderInUse(newPlaceholder))
            {
                newPlaceholder = "{" + placeholderIndex.ToString() + "}";
                placeholderIndex++;
            }
            placeholders.Insert(newItemRowHandle, new PlaceholderItem(newPlaceholder));

            ignoreRowChanges = true;
            SelectPlaceholderRow(newItemRowHandle);
            ignoreRowChanges = false;
            UpdatePlaceholderButtons();
        }


        /// <summary>
        /// Removes the focused placeholder and lowers placeholderIndex by one; the name check in
        /// the add handler keeps a later add from reusing a name still in the list.
        /// </summary>
        private void btRemovePlaceholder_OnClick(object sender, EventArgs e)
        {
            if (gridViewPlaceholders.FocusedRowHandle < 0) return;
            if (gridViewPlaceholders.FocusedRowHandle >= placeholders.Count) return;

            placeholders.RemoveAt(gridViewPlaceholders.FocusedRowHandle);
            placeholderIndex--;
            UpdatePlaceholderButtons();
        }


        private void btUpPlaceholder_OnClick(object sender, EventArgs e)
        {
            int rowHandle = gridViewPlaceholders.FocusedRowHandle;
            if (rowHandle <= 0) return;
            if (rowHandle >= placeholders.Count) return;
            PlaceholderItem selectedItem = placeholders[rowHandle];
            placeholders[rowHandle] = placeholders[rowHandle - 1];
            placeholders[rowHandle - 1] = selectedItem;

            ignoreRowChanges = true;
            SelectPlaceholderRow(rowHandle - 1);
            UpdatePlaceholderButtons();
            ignoreRowChanges = false;
        }


        private void btDownPlaceholder_OnClick(object sender, EventArgs e)
        {
            int rowHandle = gridViewPlaceholders.FocusedRowHandle;
            if (rowHandle < 0) return;
            if (rowHandle >= placeholders.Count - 1) return;
            PlaceholderItem selectedItem = placeholders[rowHandle];
            placeholders[rowHandle] = placeholders[rowHandle + 1];
            placeholders[rowHandle + 1] = selectedItem;

            ignoreRowChanges = true;
            SelectPlaceholderRow(rowHandle + 1);
            UpdatePlaceholderButtons();
            ignoreRowChanges = false;
        }


        /// <summary>
        /// Linear scan comparing names with ordinary string equality.
        /// </summary>
        private bool IsPlaceholderInUse(string name)
        {
            foreach (PlaceholderItem placeholder in placeholders)
            {
                if (placeholder.Placeholder == name)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Same reselection as SelectFolderRow, on the placeholder grid.
        /// </summary>
        private void SelectPlaceholderRow(int index)
        {
            gridViewPlaceholders.ClearSelection();
            gridViewPlaceholders.FocusedRowHandle = index;
            gridViewPlaceholders.SelectRow(index);
        }


        /// <summary>
        /// Same rules as UpdateFolderButtons, without a browse button.
        /// </summary>
        private void UpdatePlaceholderButtons()
        {
            if (gridViewPlaceholders.FocusedRowHandle < 0 || placeholders.Count < 1)
            {
                btRemovePlaceholder.Enabled = false;
                btUpPlaceholder.Enabled = false;
                btDownPlaceholder.Enabled = false;
                return;
            }

            btRemovePlaceholder.Enabled = true;
            btUpPlaceholder.Enabled = gridViewPlaceholders.FocusedRowHandle > 0;
            btDownPlaceholder.Enabled = gridViewPlaceholders.FocusedRowHandle < placeholders.Count - 1;
        }


        /// <summary>
        /// Cancels leaving the placeholder grid while two rows share a name; the first repeated
        /// name found is shown in the message and the focus stays in the grid.
        /// </summary>
        private void gridControlPlaceholders_Validating(object sender, CancelEventArgs e)
        {
            HashSet<string> hashSet = new HashSet<string>();
            foreach (PlaceholderItem placeholder in placeholders)
            {
                if (!hashSet.Add(placeholder.Placeholder))
                {
                    MessageBox.Show(this, string.Format(Resources.PlaceHoldersNotUnique, placeholder.Placeholder), "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    e.Cancel = true;
                    return;
                }
            }
        }


        /// <summary>
        /// Besides the designer components, disposes the editors created in code, which the
        /// components container does not hold, and empties the folder list.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
                edFont?.Dispose();
                usTooltip?.Dispose();
                cbTargetTextSignal?.Dispose();
                monitoredFolders?.Clear();
                repositoryItemFolder?.Dispose();
                repositoryItemPlaceholders?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
