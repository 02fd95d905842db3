/*
 * Provides the user-string editing controls and the channel placeholder substitution. The combo
 * box control, the dictionary editor form and the grid repository item all take their keys from
 * UserStringDictionary, which keeps key and text pairs per user, and the editor also writes them
 * back. UserStringParser separately fills placeholders in titles and units with values of a
 * channel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View.Utility.UserStrings.UI;

namespace qualelia.View.Utility
{
    /// <summary>Edits a UserString: free text, or a key of the user string dictionary chosen from the list.</summary>
    public class UserStringCombobox : UserControl
    {
        private readonly ComboBox combo = new ComboBox { Dock = DockStyle.Fill };
        private readonly IViewHost host;
        /// <summary>
        /// Never null, because the setter substitutes an empty UserString.
        /// </summary>
        private UserString userString = new UserString(string.Empty);
        /// <summary>
        /// True while the setter writes combo.Text, so the resulting TextChanged does not reach
        /// Take.
        /// </summary>
        private bool loading;

        public event EventHandler ValueChanged;

        public UserStringCombobox(IViewHost host)
        {
            this.host = host;
            Height = combo.PreferredHeight;
            Controls.Add(combo);
            combo.DropDown += (s, e) =>
            {
                // The key list is reloaded on every drop-down, so keys added in the dictionary
                // editor show up without recreating the control.
                combo.Items.Clear();
                foreach (string key in UserStringDictionary.Keys()) combo.Items.Add(key);
            };
            // Typed text is taken as is, but Take still marks it as a dictionary reference when it
            // matches an existing key.
            combo.TextChanged += (s, e) => Take(false);
            // Copies the chosen key into the text before Take, because Take reads combo.Text.
            combo.SelectionChangeCommitted += (s, e) => { combo.Text = combo.SelectedItem as string; Take(true); };
        }

        /// <summary>The text box part (e.g. for a cue text).</summary>
        public Control CustomTextBox => combo;

        public UserString UserString
        {
            // Returns a copy, so a caller changing it cannot alter the control's value without
            // going through the setter.
            get => userString.Clone();
            set
            {
                userString = value?.Clone() ?? new UserString(string.Empty);
                loading = true;
                combo.Text = userString.Content;
                loading = false;
            }
        }

        /// <summary>
        /// Copies the combo text into the value and raises ValueChanged. Example: with a dictionary
        /// key "Axis", typing "Axis" sets UseDictionary to true, while typing "Axis2" sets it to
        /// false unless that key exists too.
        /// </summary>
        void Take(bool fromDictionary)
        {
            if (loading) return;
            userString.Content = combo.Text;
            userString.UseDictionary = fromDictionary || UserStringDictionary.TryGet(combo.Text, out _);
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace qualelia.View.Utility.UserStrings
{
    /// <summary>Replaces the channel placeholders (%name%, %unit%, %id%, %comment1%, %comment2%) in user texts.</summary>
    public static class UserStringParser
    {
        /// <summary>
        /// Case-insensitive, so %Name% also matches; other %...% texts are left unchanged.
        /// </summary>
        static readonly Regex Placeholder = new Regex("%(name|unit|id|comment1|comment2)%", RegexOptions.IgnoreCase);

        static string Replace(string text, IChannelInfo info)
        {
            // Null or empty text gives an empty string, never null.
            if (string.IsNullOrEmpty(text)) return string.Empty;
            IChannel ch = info?.Channel;
            // Example: "%name% [%UNIT%]" for a channel named Speed with unit m/s gives "Speed
            // [m/s]". With no info or no channel, both placeholders become empty, giving " []".
            return Placeholder.Replace(text, m =>
            {
                switch (m.Groups[1].Value.ToLowerInvariant())
                {
                    case "name": return ch?.Name ?? string.Empty;
                    case "unit": return ch?.Unit ?? string.Empty;
                    case "id": return info?.Id ?? string.Empty;
                    case "comment1": return ch?.Comment1 ?? string.Empty;
                    // Only comment2 can reach this branch, since the pattern allows just the five
                    // names.
                    default: return ch?.Comment2 ?? string.Empty;
                }
            });
        }

        public static string ParseCustomTitle(string title, IChannelInfo info) => Replace(title, info);

        public static string ParseCustomUnit(string unit, IChannelInfo info) => Replace(unit, info);
    }
}

namespace qualelia.View.Utility.UserStrings.UI
{
    /// <summary>Edits the user string dictionary (key and text per row).</summary>
    public class UserStringDictionaryEditor : Form
    {
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = true, AllowUserToDeleteRows = true };

        public UserStringDictionaryEditor()
        {
            Text = "User strings";
            Size = new Size(480, 360);
            StartPosition = FormStartPosition.CenterParent;
            grid.Columns.Add("key", "Key");
            grid.Columns.Add("text", "Text");
            grid.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            ok.Click += (s, e) => Store();
            Controls.Add(grid);
            Controls.Add(ok);
            AcceptButton = ok;
            // Fills the grid with the stored pairs; a key whose text cannot be read is left out.
            foreach (string key in UserStringDictionary.Keys())
                if (UserStringDictionary.TryGet(key, out string text)) grid.Rows.Add(key, text);
        }

        public IViewHost3 ViewHost3 { get; set; }

        /// <summary>
        /// Writes every row with a non-empty key, then deletes stored keys that are no longer in
        /// the grid. With duplicate keys, the lower row's text wins. Rows with an empty key,
        /// including the new-row line, are skipped, so clearing a key cell deletes that entry.
        /// </summary>
        void Store()
        {
            var keep = new HashSet<string>();
            foreach (DataGridViewRow row in grid.Rows)
            {
                string key = row.Cells[0].Value as string;
                if (string.IsNullOrEmpty(key)) continue;
                keep.Add(key);
                UserStringDictionary.Set(key, row.Cells[1].Value as string ?? string.Empty);
            }
            // Keys() is read after the writes, so newly added keys are listed here but are all in
            // keep.
            foreach (string key in UserStringDictionary.Keys())
                if (!keep.Contains(key)) UserStringDictionary.Remove(key);
        }
    }
}

namespace qualelia.View.Utility.UserStrings.UI.GridEdit
{
    /// <summary>A grid column editor for user strings: the cell holds text, the drop-down offers the dictionary keys.</summary>
    public class UserStringRepositoryItem : RepositoryItemComboBox
    {
        public IViewHost3 ViewHost { get; set; }

        /// <summary>Makes the item, adds it to the grid's repository and sets it as the column's editor.</summary>
        public static UserStringRepositoryItem AttachRepositoryItem(GridView view, GridColumn column, IViewHost3 host, bool editable)
        {
            var item = new UserStringRepositoryItem { ViewHost = host, ReadOnly = !editable };
            // A snapshot of the keys at attach time; later dictionary changes do not reach this
            // list.
            foreach (string key in UserStringDictionary.Keys()) item.Items.Add(key);
            // Registered only when the view belongs to a grid control.
            view.GridControl?.RepositoryItems.Add(item);
            column.ColumnEdit = item;
            return item;
        }
    }
}
