/*
 * Configures a DevExpress combo box for a grid column: the given data source names come first,
 * then one template item per data type, such as "STRING[32]". A value that starts with a data type
 * prefix can be typed in, but the key handlers only let the digits between the brackets change.
 * Any other value can only be picked from the list. A 10 ms one-shot timer moves work out of the
 * editor events: it selects the bit count digits and, after a switch into data type mode flagged
 * by reopenEditor, first closes and reopens the grid editor. Item positions from fixedItemCount
 * onward match dataTypePrefixes one to one.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Repository;

namespace cytaRio.Client.iomt
{
	class iomtk
	{
		/// <summary>
		/// Number of data source items; template items start at this index.
		/// </summary>
		private int fixedItemCount;
        /// <summary>
        /// Each data type with "[" appended, so "STRING" becomes "STRING[". Every prefix test uses
        /// these.
        /// </summary>
        private readonly string[] dataTypePrefixes;

	    /// <summary>
	    /// Appended to a prefix to build the default template, e.g. "STRING[" + "32]" gives
	    /// "STRING[32]".
	    /// </summary>
	    private const string BitCountSuffix = "32]";

		private RepositoryItemComboBox comboBox;
		private GridView grid;
		private System.Windows.Forms.Timer selectionTimer;
		/// <summary>
		/// Set by OnEditValueChanging and cleared by the next timer tick, which then reopens the
		/// editor before selecting digits.
		/// </summary>
		private bool reopenEditor;
        
        public iomtk(GridView grid, string[] dataSources)
            : this(grid, dataSources, new string[] { "STRING" })
        {
        }

        public iomtk(GridView grid, string[] dataSources, string[] dataTypes)
		{
            this.grid = grid;
            dataTypePrefixes = dataTypes.Select(x => x + "[").ToArray();
			comboBox = new RepositoryItemComboBox();			
			comboBox.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
			// OnSelectionTimerTick compares the active editor's Tag with this to confirm the
			// editor belongs to this instance.
			comboBox.Tag = this;

			comboBox.Items.AddRange(dataSources);

			// Taken before the templates are added, so it marks where they begin.
			fixedItemCount = comboBox.Items.Count;
            foreach (string dataType in dataTypePrefixes)
                comboBox.Items.Add(dataType + BitCountSuffix);

			comboBox.DropDownRows = comboBox.Items.Count;
            comboBox.BeforePopup += OnBeforePopup;
			comboBox.Enter += new EventHandler(OnEnter);
			comboBox.EditValueChanging += new ChangingEventHandler(OnEditValueChanging);
			comboBox.KeyPress += new KeyPressEventHandler(OnKeyPress);
			comboBox.KeyDown += new KeyEventHandler(OnKeyDown);
			// Starts disabled; the tick handler disables it again, so each enable gives one
			// deferred run.
			selectionTimer = new System.Windows.Forms.Timer();
			selectionTimer.Interval = 10;
			selectionTimer.Enabled = false;
			selectionTimer.Tick += new EventHandler(OnSelectionTimerTick);

			comboBox.Disposed += new EventHandler(OnComboBoxDisposed);
		}

        /// <summary>
        /// Before the list opens, rewrites the template items. The one whose prefix matches the
        /// current value shows that value, e.g. "STRING[16]". All others reset to prefix plus
        /// "32]". A non-string value leaves the items as they are.
        /// </summary>
        void OnBeforePopup(object sender, EventArgs e)
        {
            var ce = sender as ComboBoxEdit;
            if (ce == null)
                return;

            var text = ce.EditValue as string;
            if (text == null)
                return;

            var items = ce.Properties.Items;
            for (var i = fixedItemCount; i < items.Count; i++)
            {
                // Subtracting fixedItemCount maps an item index back to its prefix.
                var dataType = dataTypePrefixes[i - fixedItemCount];
                if (text.StartsWith(dataType))
                    //text starts with dataType => this item is the current edit value
                    items[i] = text;
                else
                    //add 32] to the item
                    items[i] = dataType + BitCountSuffix;
            }
        }

		/// <summary>
		/// A value with a data type prefix makes the text editable and schedules selection of the
		/// bit count. Any other value, including null, disables typing.
		/// </summary>
		void OnEnter(object sender, EventArgs e)
		{
			ComboBoxEdit editor = sender as ComboBoxEdit;
			if (editor == null)
				return;

            var text = editor.EditValue as string;

            if (text != null && dataTypePrefixes.Any(dataType => text.StartsWith(dataType)))
			{
				editor.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
				selectionTimer.Enabled = true;
			}
			else
			{
				editor.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			}
		}

        /// <summary>
        /// Selects the text between the last "[" and the final "]". For "STRING[32]", pos is 6, so
        /// SelectionStart is 7 and the length is 10-6-2=2, which selects "32".
        /// </summary>
        private void SelectBitCount(ComboBoxEdit ce)
        {
            if (ce.Properties.TextEditStyle != DevExpress.XtraEditors.Controls.TextEditStyles.Standard)
                return;

            if (ce.Text.EndsWith("]"))
            {
                int pos = ce.Text.LastIndexOf('[');
                if (pos > 0)
                {
                    ce.SelectionStart = pos + 1;
                    ce.SelectionLength = ce.Text.Length - pos - 2;
                }

            }
        }
        
        /// <summary>
        /// Acts only when a change crosses between data type mode and plain mode. If
        /// DataTypeExt.ConvertFromString reports success, the text style switches to match the new
        /// value. Entering data type mode also schedules a reopen through the timer. If conversion
        /// fails while leaving data type mode, the change is cancelled.
        /// </summary>
        void OnEditValueChanging(object sender, ChangingEventArgs e)
		{
			ComboBoxEdit editor = sender as ComboBoxEdit;
			if (editor == null)
				return;

			string oldvalue = e.OldValue as string;
			string newvalue = e.NewValue as string;

            var oldEditorModeIsIoItem = oldvalue != null && dataTypePrefixes.Any(dataType => oldvalue.StartsWith(dataType));
            var newEditorModeIsIoItem = newvalue != null && dataTypePrefixes.Any(dataType => newvalue.StartsWith(dataType));

            if (oldEditorModeIsIoItem != newEditorModeIsIoItem)
			{
				bool converted;
				// Only the converted flag is used; the returned value is ignored.
				qualelia.DataTypeExt.ConvertFromString(newvalue, out converted);
				if (converted)
				{
					if (newEditorModeIsIoItem)
					{
						editor.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;

						reopenEditor = true;
						selectionTimer.Enabled = true;
					}
					else
					{
						editor.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
					}
				}
				else
				{
                    if (oldEditorModeIsIoItem)
						//new editvalue is not ioitem => need to store old value !!! 
						//if not iocontrol will do delete on item(because removed from list) and update the cell with old selected
						//datadisplay item => because cell not changed => grid will not detect this 
						e.Cancel = true;
				}
			}
		}

        /// <summary>
        /// Applies only in editable mode. A backspace with nothing selected is blocked unless the
        /// character left of the caret is a digit. A backspace with a selection must pass
        /// CanDeleteSelection. Non-digit keys are always blocked.
        /// </summary>
        private void OnKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            ComboBoxEdit editor = sender as ComboBoxEdit;
            if (editor == null)
                return;
            if (DevExpress.XtraEditors.Controls.TextEditStyles.Standard != editor.Properties.TextEditStyle)
                return;

            if (e.KeyChar == (char)0x08) //backspace character
            {
                if (editor.SelectionLength == 0) //only deletion
                {
                    var pos = editor.SelectionStart - 1; //left of cursor
                    if (pos >= 0 && pos < editor.Text.Length)
                    {
                        if (!char.IsDigit(editor.Text[pos])) //char to left is not a digit => so prevent deletion
                        {
                            e.Handled = true;
                            return;
                        }
                    }
                }
                else
                {
                    if (!CanDeleteSelection(editor)) //preventing an edit replace selected digits with keyboard => change length enclosing selection
                    {
                        e.Handled = true;
                        return;
                    }
                }
            }
            else if (!char.IsDigit(e.KeyChar)) //digits allowed in selected edit region
            {
                e.Handled = true;
                return;
            }
            else //digit is hit
            {
                string text = editor.Text; //current text

                int DataTypeIndex = text.IndexOf('['); // start position of the popup part

                // For "STRING[32]", the "[" is at index 6 and the length is 10. A digit is
                // accepted only with the caret at 7 to 9; at 9 it is inserted before "]".
                if (editor.SelectionStart >= text.Length)
                {
                    e.Handled = true;
                }
                else if (editor.SelectionStart <= DataTypeIndex)
                {
                    e.Handled = true;
                }
                else if (editor.SelectionLength > 0) //there is a digit or ] selected
                {
                    string text2 = editor.SelectedText;
                    // With only "]" selected, the selection is collapsed, so the digit is inserted
                    // before the bracket and does not replace it.
                    if (text2 == "]")
                    {
                        editor.SelectionLength = 0;
                        return;
                    }
                    else
                    {
                        // A mixed selection such as "2]" is refused, so typing cannot remove a
                        // bracket.
                        foreach (char c in text2) //check if all selected are digits other combinations are not allowed
                        {
                            if (!char.IsDigit(c))
                            {
                                e.Handled = true;
                                break;
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Delete is checked with the same rule as a backspace over a selection.
        /// </summary>
        void OnKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyData != System.Windows.Forms.Keys.Delete)
                return;

            ComboBoxEdit editor = sender as ComboBoxEdit;
            if (editor == null)
                return;
            if (DevExpress.XtraEditors.Controls.TextEditStyles.Standard != editor.Properties.TextEditStyle)
                return;

            if (!CanDeleteSelection(editor))//preventing an edit replace selected digits with keyboard => change length enclosing selection
            {
                e.Handled = true;
            }
        }

        //returns true if no protected chars would be effect after deletion
        bool CanDeleteSelection(ComboBoxEdit editor)
        {
            var text = editor.Text;
            var selection = editor.SelectionStart < text.Length ? text.Substring(editor.SelectionStart, Math.Min(editor.SelectionLength + 1, text.Length - editor.SelectionStart)) : "";
            for (int i = 0; i < selection.Length; i++)
            {
                if (!char.IsDigit(selection[i]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The configured repository item, for assignment to a grid column.
        /// </summary>
        public RepositoryItemComboBox ioma
		{
			get
			{
				return comboBox;
			}
		}

		/// <summary>
		/// If the active editor is not this instance's combo box, any pending reopen is dropped.
		/// Otherwise the editor may be closed and reshown, the new active editor is fetched, and
		/// the bit count digits are selected.
		/// </summary>
		private void OnSelectionTimerTick(object sender, EventArgs e)
		{
			selectionTimer.Enabled = false;
			ComboBoxEdit editor = grid.ActiveEditor as ComboBoxEdit;
			if (editor == null || editor.Properties.Tag != this) 
			{
				reopenEditor = false;
				return;
			}
			if (reopenEditor)
			{
				reopenEditor = false;
				grid.CloseEditor();
				grid.ShowEditor();
				editor = grid.ActiveEditor as ComboBoxEdit;
			}
            SelectBitCount(editor);
		}

		void OnComboBoxDisposed(object sender, EventArgs e)
		{
			// The timer is not owned by any container, so it is disposed together with the combo
			// box.
			selectionTimer.Dispose();
		}
	}
}
