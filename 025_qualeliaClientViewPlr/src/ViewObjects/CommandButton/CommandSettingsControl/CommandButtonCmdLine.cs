/*
 * Edits the command-line variant of a command button: an executable path, a parameter string and
 * an ordered, editable list of placeholders whose values are picked from a channel tree.
 * LoadSettings copies a CommandButtonCommand into the text boxes and into the BindingList behind
 * the grid. SaveSettings writes them back, storing null instead of an empty placeholder list. The
 * add, remove, up and down buttons edit that list in place, then re-enable buttons based on the
 * focused row. The test button saves into the loaded settings object and runs it, so LoadSettings
 * must have been called first.
 */
using qualelia.Client.Data;
using qualelia.Client.View.Plr.Properties;
using qualelia.View.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace qualelia.Client.View.Plr.ViewObjects.CommandButton.CommandSettingsControl
{
    internal partial class CommandButtonCmdLine : UserControl, ICommandButtonSettingsControl
    {
        /// <summary>
        /// The object passed to LoadSettings; the test button saves into this same instance and
        /// runs it.
        /// </summary>
        private CommandButtonCommand settings;
        private IViewHost3 viewHost;
        /// <summary>
        /// Rows shown in the grid; LoadSettings may replace this list, and the grid's DataSource is
        /// reassigned whenever it does.
        /// </summary>
        private BindingList<PlaceholderItem> placeholders;
        private RepositoryItemDynValueTextEdit repositoryItemPlaceholders;

        public CommandButtonCmdLine(IViewHost3 viewHost)
        {
            // InitializeComponent must run first because InitializePlaceHolders adds its editor to
            // the designer's grid and column. viewHost must be set before that call because the
            // editor's channel tree comes from it.
            InitializeComponent();
            this.viewHost = viewHost;

            InitializePlaceHolders();

            CueProvider.SetCue(tbCmdLineParameters, Resources.HintCmdLineParameters);
        }

        public void LoadSettings(CommandButtonCommand settings)
        {
            this.settings = settings;
            tbCmdLineCommand.Text = settings.CmdLineCommand;
            tbCmdLineParameters.Text = settings.CmdLineParameters;

            //placeholders
            if (settings.PlaceHolders == null || settings.PlaceHolders.Count == 0)
            {
                // With no stored placeholders the current list is emptied rather than replaced, so
                // the grid keeps its existing data source.
                placeholders.Clear();
            }
            else
            {
                // Otherwise the stored list is wrapped and bound as the grid's new source.
                placeholders = new BindingList<PlaceholderItem>(settings.PlaceHolders);
                gridControlPlaceholders.DataSource = placeholders;
            }

            // Loading can change the row count without moving focus, so the buttons are refreshed
            // here.
            UpdatePlaceholderButtons();
        }

        public void SaveSettings(CommandButtonCommand settings)
        {
            settings.CmdLineCommand = tbCmdLineCommand.Text;
            settings.CmdLineParameters = tbCmdLineParameters.Text;
            // An empty list is saved as null, and LoadSettings treats null and empty alike.
            if (placeholders.Count == 0)
            {
                settings.PlaceHolders = null;
            }
            else
            {
                // A non-empty list is copied into a new List, so the saved list is a separate
                // object from the one the grid edits.
                settings.PlaceHolders = new List<PlaceholderItem>(placeholders);
            }
        }

        public Control SettingsControl { get { return this; } }

        private void btBrowseCmd_Click(object sender, EventArgs e)
        {
            try
            {
                using (OpenFileDialog dialog = new OpenFileDialog())
                {
                    // The dialog starts on the current path only when that file exists. Cancelling
                    // leaves the text box unchanged, and any exception thrown here is caught and
                    // ignored.
                    string path = tbCmdLineCommand.Text;
                    if (File.Exists(path))
                        dialog.FileName = path;
                    if (dialog.ShowDialog(ParentForm) != DialogResult.OK)
                        return;
                    tbCmdLineCommand.Text = dialog.FileName;
                }
            }
            catch (Exception) { }
        }

        private void btTestCmd_Click(object sender, EventArgs e)
        {
            // The current UI is written into the loaded settings first, so the test runs exactly
            // what is shown; running a test therefore also commits those edits to that object.
            SaveSettings(settings);
            string[] values = null;

            // When placeholders exist, a test form collects their values first and cancelling it
            // aborts the run. Without placeholders, values stays null.
            if (settings.PlaceHolders != null)
            {
                using (CmdLineTestForm form = new CmdLineTestForm())
                {
                    form.Initialize(settings.PlaceHolders, viewHost);
                    if (form.ShowDialog(this) != DialogResult.OK)
                        return;
                    values = form.GetValues();
                }
            }

            CommandButtonViewObject.ExecuteCommandLine(settings, values);
        }

        //placeholders
        private void InitializePlaceHolders()
        {
            // The value column gets a channel-tree editor with an empty default, the host's
            // channel id parser and multi-source selection. The filter ORs analysis and
            // computation channels into whatever the tree's filter already holds.
            repositoryItemPlaceholders = new RepositoryItemDynValueTextEdit();
            repositoryItemPlaceholders.DefaultValue = string.Empty;
            repositoryItemPlaceholders.ChannelTree = viewHost.CreateChannelTree();
            repositoryItemPlaceholders.IdParser = (IChannelIdParser)viewHost.GetService(typeof(IChannelIdParser));
            repositoryItemPlaceholders.MultiSource = true;
            repositoryItemPlaceholders.ChannelTree.Filter |= ChannelTreeFilter.Analysis | ChannelTreeFilter.Computations;
            gridControlPlaceholders.RepositoryItems.Add(repositoryItemPlaceholders);
            colValue.ColumnEdit = repositoryItemPlaceholders;
            placeholders = new BindingList<PlaceholderItem>();
            gridControlPlaceholders.DataSource = placeholders;
        }

        /// <summary>
        /// Set while code moves the focus itself, so the FocusedRowChanged handler does not refresh
        /// the buttons mid-operation; each such caller refreshes them directly.
        /// </summary>
        private bool ignoreRowChanges = false;

        private void gridViewPlaceholders_OnFocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            if (ignoreRowChanges) return;
            UpdatePlaceholderButtons();
        }

        private void btAddPlaceholder_OnClick(object sender, EventArgs e)
        {
            // The new row goes just below the focused one, so focused row 1 inserts at index 2. A
            // negative handle, as when no row is focused, clamps to inserting at the top.
            int index = gridViewPlaceholders.FocusedRowHandle + 1;
            if (index < 0) index = 0;
            // The default name is the current count in braces, e.g. "{3}" when three rows exist;
            // after removals a name still in use is skipped for the next free number.
            int nr = placeholders.Count;
            string ph = "{" + nr.ToString() + "}";
            while (placeholders.Any(p => p.Placeholder == ph))
                ph = "{" + (++nr).ToString() + "}";
            placeholders.Insert(index, new PlaceholderItem(ph));
            ignoreRowChanges = true;
            SelectPlaceholderRow(index);
            ignoreRowChanges = false;
            UpdatePlaceholderButtons();
        }

        private void btRemovePlaceholder_OnClick(object sender, EventArgs e)
        {
            // Negative handles and handles past the list end refer to no placeholder, so nothing
            // is removed.
            if (gridViewPlaceholders.FocusedRowHandle < 0) return;
            if (gridViewPlaceholders.FocusedRowHandle >= placeholders.Count) return;
            placeholders.RemoveAt(gridViewPlaceholders.FocusedRowHandle);
            UpdatePlaceholderButtons();
        }

        private void btUpPlaceholder_OnClick(object sender, EventArgs e)
        {
            // Swaps the focused row with the one above and keeps focus on the moved item. For
            // example, index 2 swaps rows 1 and 2 and focuses row 1, while row 0 cannot move up.
            int index = gridViewPlaceholders.FocusedRowHandle;
            if (index <= 0) return;
            if (index >= placeholders.Count) return;
            var ch = placeholders[index];
            placeholders[index] = placeholders[index - 1];
            placeholders[index - 1] = ch;
            ignoreRowChanges = true;
            SelectPlaceholderRow(index - 1);
            UpdatePlaceholderButtons();
            ignoreRowChanges = false;
        }

        private void btDownPlaceholder_OnClick(object sender, EventArgs e)
        {
            // Mirror of the up move: with three rows, index 2 is last and returns at once, while
            // index 0 swaps with row 1 and focus follows to row 1.
            int index = gridViewPlaceholders.FocusedRowHandle;
            if (index < 0) return;
            if (index >= placeholders.Count - 1) return;
            var ch = placeholders[index];
            placeholders[index] = placeholders[index + 1];
            placeholders[index + 1] = ch;
            ignoreRowChanges = true;
            SelectPlaceholderRow(index + 1);
            UpdatePlaceholderButtons();
            ignoreRowChanges = false;
        }

        private void SelectPlaceholderRow(int index)
        {
            // Clearing first leaves exactly the target row selected.
            gridViewPlaceholders.ClearSelection();
            gridViewPlaceholders.FocusedRowHandle = index;
            gridViewPlaceholders.SelectRow(index);
        }

        private void UpdatePlaceholderButtons()
        {
            // With no focused row or an empty list, only add stays usable. With three rows, focus
            // on row 0 enables remove and down but not up, and focus on row 2 enables remove and
            // up.
            if (gridViewPlaceholders.FocusedRowHandle < 0 || placeholders.Count < 1)
            {
                btRemovePlaceholder.Enabled = false;
                btUpPlaceholder.Enabled = false;
                btDownPlaceholder.Enabled = false;
            }
            else
            {
                btRemovePlaceholder.Enabled = true;
                btUpPlaceholder.Enabled = gridViewPlaceholders.FocusedRowHandle > 0;
                btDownPlaceholder.Enabled = (gridViewPlaceholders.FocusedRowHandle < placeholders.Count - 1);
            }
        }

        private void gridControlPlaceholders_Validating(object sender, CancelEventArgs e)
        {
            // Placeholder names must be unique. Only the first repeat is reported, such as the
            // second "{0}" in "{0}", "{1}", "{0}". Cancelling the event keeps focus in the grid.
            HashSet<string> set = new HashSet<string>();
            foreach (var item in placeholders)
            {
                if (!set.Add(item.Placeholder))
                {
                    MessageBox.Show(this, string.Format(Resources.PlaceHoldersNotUnique, item.Placeholder), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Cancel = true;
                    return;
                }
            }
        }
    }



}
