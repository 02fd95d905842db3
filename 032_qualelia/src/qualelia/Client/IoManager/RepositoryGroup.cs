/*
 * Supplies a DevExpress grid combo box for choosing a data type per row, and limits editing so
 * that for STRING[n] and CHAR[n] types only the digits of the bracketed length can be typed or
 * deleted. The constructor fills the list with every known type name, and QueryPopUp narrows it to
 * the types the focused row's operand allows. Enter and EditValueChanging switch between a
 * typeable text editor for length types and a pick-only list for all others, and they arm a
 * one-shot timer. Its tick runs after the current event returns, reopens the editor when needed
 * and selects the length digits. KeyPress and KeyDown keep keystrokes inside the brackets.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using System.ComponentModel;
using DevExpress.XtraEditors.Drawing;
using System.Drawing.Drawing2D;

namespace qualelia.Client.IoManager
{
    class RepositoryGroup
    {
        RepositoryItemComboBox _cb;
        GridView _view;
        Timer _timer;
        /// <summary>
        /// Set by ValueChanging when the new value needs the editor rebuilt, either on switching
        /// into a length type or between STRING and CHAR; timer_Tick reads it once and clears it.
        /// </summary>
        bool _wasStringCharacter;

        public RepositoryGroup(GridView view)
        {
            _view = view;

            _cb = new RepositoryItemComboBox();
            _cb.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard; // default standard

            // The Tag points back to this group so timer_Tick can tell editors built from this
            // item apart from other editors in the view.
            _cb.Tag = this;

            // Start with every data type name; QueryPopUp replaces this list for each row before
            // the drop-down opens.
            foreach (int i in NewDataType.AllDataTypes())
            {
                _cb.Items.Add(NewDataType.GetByValue(i).Name);
            }
            _cb.QueryPopUp += QueryPopUp;
            _cb.Enter += Enter;
            _cb.EditValueChanging += ValueChanging;
            _cb.KeyPress += KeyPress;
            _cb.KeyDown += KeyDown;

            // timer_Tick disables the timer, so it fires once, about 10 ms after being enabled,
            // and the editor changes run outside the event handler that asked for them.
            _timer = new Timer();
            _timer.Interval = 10;
            _timer.Enabled = false;
            _timer.Tick += timer_Tick;

            // The timer is owned here and is released together with the repository item.
            _cb.Disposed += Disposed;
        }

        /// <summary>
        /// Rebuilds the drop-down for the focused row from the data type values its operand
        /// reports. Time-server types are requested only when the channel's module is a
        /// ModuleOrSlot that supports a time server. When the operand returns null, the previous
        /// list stays.
        /// </summary>
        void QueryPopUp(object sender, CancelEventArgs e)
        {
            ComboBoxEdit cbe = sender as ComboBoxEdit;
            if (cbe == null)
                return;
            ChannelSignalNameWithIoConfigItem csop = _view.GetRow(_view.FocusedRowHandle) as ChannelSignalNameWithIoConfigItem;
            if (csop == null) return;
            ModuleOrSlot slot = (csop as AnalogChannelSignalWithIoConfigItem).Channel.Module as ModuleOrSlot;
            bool includeTimeServer = (slot != null) && slot.SupportsTimeServer;
            int[] datatypeValues = csop.Operand.ListDataTypes(includeTimeServer);
            if (datatypeValues != null)
            {
                cbe.Properties.Items.Clear();
                for (int j = 0; j < datatypeValues.Length; j++)
                {
                    cbe.Properties.Items.Add(NewDataType.GetByValue(datatypeValues[j]).Name);
                }
            }
        }

        /// <summary>
        /// On entering the editor, a value that names a string or char type gets a typeable editor,
        /// and the timer then selects its length. Any other value, including one GetByName does not
        /// find, gets a pick-only list.
        /// </summary>
        void Enter(object sender, EventArgs e)
        {
            ComboBoxEdit cbe = sender as ComboBoxEdit;
            if (cbe == null)
                return;
            NewDataType t = NewDataType.GetByName(cbe.EditValue as string);
            if (t != null)
            {
                
                if (t.IsString() || t.IsChar())
                {
                    cbe.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
                    _timer.Enabled = true;
                    return;
                }
            }
            cbe.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
        }

        /// <summary>
        /// Selects the digits between the last '[' and a trailing ']' so that typing replaces the
        /// length. For "STRING[32]" the '[' is at 6, so the selection starts at 7 with length 10 -
        /// 6 - 2 = 2 and covers "32". Nothing happens in pick-only mode or when the text does not
        /// end with ']'.
        /// </summary>
        private void SelectLength(ComboBoxEdit cbe)
        {
            if (cbe.Properties.TextEditStyle != DevExpress.XtraEditors.Controls.TextEditStyles.Standard)
                return;
            if (cbe.Text.EndsWith("]"))
            {
                int startpos = cbe.Text.LastIndexOf('[');
                // A '[' at index 0, or none at all (-1), leaves the selection unchanged.
                if (startpos > 0)
                {

                    cbe.SelectionStart = startpos + 1;
                    cbe.SelectionLength = cbe.Text.Length - startpos - 2;
                }
            }
        }

        void ValueChanging(object sender, ChangingEventArgs e)
        {
            ComboBoxEdit cbe = sender as ComboBoxEdit;
            if (cbe == null)
                return;
            string oldstring = e.OldValue as string;
            string newstring = e.NewValue as string;

            // A STRING[ or CHAR[ prefix marks a type that carries a length.
            bool oldCanHaveLength = ((oldstring != null) && (oldstring.StartsWith("STRING[") || oldstring.StartsWith("CHAR[")));
            bool newCanHaveLength = ((newstring != null) && (newstring.StartsWith("STRING[") || newstring.StartsWith("CHAR[")));
            if (oldCanHaveLength != newCanHaveLength)
            {

                // old and new not the same type
                if (NewDataType.GetByName(newstring) != null)
                {
                    // Entering a length type needs the text editor, a rebuilt editor and the
                    // length selected. Leaving a length type switches back to pick-only.
                    if (newCanHaveLength)
                    {
                        cbe.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
                        _wasStringCharacter = true;
                        _timer.Enabled = true;
                    }
                    else
                    {
                        cbe.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
                    }
                    return;
                }
                else
                
                {
                    // we have an item not in the combobox
                    if (oldCanHaveLength)
                    {
                        // not allowed to change from CHAR -> something not in the combobox
                        e.Cancel = true;
                    }
                    // An unrecognised name that starts with STRING[ or CHAR[ is accepted without
                    // changing the editor style.
                    return;
                }

            }
            else
            {
                // both are STRING[s] or CHAR[s]
                if (newCanHaveLength && (oldstring.StartsWith("STRING") != newstring.StartsWith("STRING")))
                {
                    // one is a string the other a char, change the length as well
                    _wasStringCharacter = true;
                    _timer.Enabled = true;
                }
                // else do nothing (cases like string[32] -> char)

            }


        }
        /// <summary>
        /// In text mode, non-digit keys are swallowed. Digits are accepted only when the caret lies
        /// after the first '[' and before the end of the text.
        /// </summary>
        void KeyPress(object sender, KeyPressEventArgs e)
        {

            ComboBoxEdit cbe = sender as ComboBoxEdit;
            if (cbe == null)
                return;

            if (cbe.Properties.TextEditStyle != DevExpress.XtraEditors.Controls.TextEditStyles.Standard)
                return; // normal behaviour

            if (e.KeyChar == 8)  // backspace key pressed
            {

                if (cbe.SelectionLength == 0)
                {
                    // With no selection, backspace removes the character before the caret, so it
                    // is allowed only when that character is a digit. At the start of the text the
                    // key passes through.
                    int start = cbe.SelectionStart - 1;  // should be deleted
                    if ((start >= 0) && (start < cbe.Text.Length) && !Char.IsDigit(cbe.Text[start]))
                        e.Handled = true;
                }
                else
                {

                    // With a selection, CanDeleteDigit checks the selection together with the
                    // character after it.
                    if (!CanDeleteDigit(cbe))
                        e.Handled = true;
                }

            }
            else if (!Char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
            else
            {
                string s = cbe.Text;
                int startindex = s.IndexOf('[');
                // A caret at the end sits after ']', so a digit there would land outside the
                // length.
                if (cbe.SelectionStart >= s.Length)
                    e.Handled = true;
                else if (cbe.SelectionStart <= startindex)
                    e.Handled = true;
                else if (cbe.SelectionLength > 0)
                {
                    string selection = cbe.SelectedText;

                    // When only the closing bracket is selected, the selection is dropped so the
                    // digit goes in before ']' instead of replacing it.
                    if (selection == "]")
                    {
                        cbe.SelectionLength = 0;
                        return;
                    }

                    // Any other selection may be overwritten only if it is all digits.
                    for (int i = 0; i < selection.Length; i++)
                    {
                        if (!Char.IsDigit(selection[i]))
                        {
                            e.Handled = true;
                            break;
                        }
                    }
                }
            }

        }


        /// <summary>
        /// Delete raises no KeyPress, so it is checked here. In text mode it is allowed only when
        /// CanDeleteDigit agrees.
        /// </summary>
        void KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData != Keys.Delete)
                return;
            ComboBoxEdit cbe = sender as ComboBoxEdit;
            if (cbe == null)
                return;

            if (cbe.Properties.TextEditStyle != DevExpress.XtraEditors.Controls.TextEditStyles.Standard)
                return; // normal behaviour
            if (!CanDeleteDigit(cbe))
                e.Handled = true;
        }

        /// <summary>
        /// Checks the selection plus the one character after it, clamped to the end of the text,
        /// and returns true only if all of them are digits. An empty range, as with the caret at
        /// the end, returns true. For "STRING[32]" with the caret at 7 and no selection it checks
        /// "3" and allows the delete; with "32" selected it checks "32]" and refuses.
        /// </summary>
        private bool CanDeleteDigit(ComboBoxEdit cbe)
        {
            string s = cbe.Text;
            string selection = ((cbe.SelectionStart < s.Length) ? s.Substring(cbe.SelectionStart, Math.Min(cbe.SelectionLength + 1, s.Length - cbe.SelectionStart)) : "");
            for (int i = 0; i < selection.Length; i++)
            {
                if (!Char.IsDigit(selection[i]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The repository item to assign as the editor of the grid column.
        /// </summary>
        public RepositoryItemComboBox Group
        {
            get { return _cb; }
        }

        /// <summary>
        /// Runs once each time the timer is armed. It clears the flag and stops when the view's
        /// active editor was not built from this group. When a type change was flagged, it closes
        /// and reopens the editor before selecting the length.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            _timer.Enabled = false;

            ComboBoxEdit cbe = _view.ActiveEditor as ComboBoxEdit;
            if (cbe == null || cbe.Properties.Tag != this)
            {
                _wasStringCharacter = false;
                return;
            }

            if (_wasStringCharacter)
            {
                _wasStringCharacter = false;
                _view.CloseEditor();
                _view.ShowEditor();
                // ShowEditor creates a new editor instance, so the reference is fetched again.
                cbe = _view.ActiveEditor as ComboBoxEdit;
            }
            SelectLength(cbe);
        }

        void Disposed(object sender, EventArgs e)
        {
            _timer.Dispose();
        }


    }
}
