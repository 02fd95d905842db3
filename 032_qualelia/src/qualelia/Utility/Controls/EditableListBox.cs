using System;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Utility.Controls
{
    public delegate void ChangedItemTextHandler(object sender, ChangedItemTextEventArgs e);

    /// <summary>The text the user typed for Item, the entry at Index (the item itself is not changed).</summary>
    public class ChangedItemTextEventArgs : EventArgs
    {
        public ChangedItemTextEventArgs(int index, object item, string newText)
        {
            Index = index;
            Item = item;
            NewText = newText;
        }

        public int Index { get; }

        public object Item { get; }

        public string NewText { get; }
    }

    /// <summary>
    /// List box whose item texts can be edited in place (profile lists): with AllowLabelEdit, F2 or
    /// a double click opens an edit box over the item; Return hands the text to ChangedItemText
    /// (the handler renames the item and hides the box, or reopens it with ShowLabelEdit and
    /// ChangeEditBoxText), Escape drops it. Owner-drawn rows skip the text of the edited row.
    /// </summary>
    public class EditableListBox : ListBox
    {
        protected readonly TextBox editBox = new TextBox { Visible = false, BorderStyle = BorderStyle.FixedSingle };
        protected int currentIndex = -1;
        protected TextFormatFlags textFlags = TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;

        public event ChangedItemTextHandler ChangedItemText;

        public event EventHandler EditBoxVisibleChanged;

        public EditableListBox()
        {
            Controls.Add(editBox);
            editBox.KeyDown += OnEditBoxKeyDown;
            editBox.Leave += (s, e) => CommitEdit();
            editBox.VisibleChanged += (s, e) => EditBoxVisibleChanged?.Invoke(this, e);
        }

        public bool AllowLabelEdit { get; set; }

        public bool EditBoxHidden
        {
            get { return !editBox.Visible; }
        }

        /// <summary>Opens the edit box over the item at index with the item's text.</summary>
        public void ShowLabelEdit(int index)
        {
            if (index < 0 || index >= Items.Count)
                return;
            currentIndex = index;
            Rectangle bounds = GetItemRectangle(index);
            editBox.Location = CalculateEditBoxLocation(index);
            editBox.Width = Math.Max(20, bounds.Right - editBox.Left);
            editBox.Font = Font;
            editBox.Text = GetItemText(Items[index]);
            editBox.Visible = true;
            editBox.Focus();
            editBox.SelectAll();
            Invalidate(bounds);
        }

        /// <summary>Selects the item and opens the edit box over it.</summary>
        public void SelectAndShowLabelEdit(object item)
        {
            SelectedItem = item;
            if (SelectedIndex >= 0)
                ShowLabelEdit(SelectedIndex);
        }

        public void ChangeEditBoxText(string text)
        {
            editBox.Text = text ?? string.Empty;
            editBox.SelectAll();
        }

        public void HideEditBox()
        {
            if (!editBox.Visible)
                return;
            editBox.Visible = false;
            if (currentIndex >= 0 && currentIndex < Items.Count)
                Invalidate(GetItemRectangle(currentIndex));
            currentIndex = -1;
        }

        /// <summary>Where the edit box of the item at index goes; derived lists with an icon column move it right.</summary>
        protected virtual Point CalculateEditBoxLocation(int index)
        {
            return GetItemRectangle(index).Location;
        }

        private void CommitEdit()
        {
            if (!editBox.Visible || currentIndex < 0)
                return;
            int index = currentIndex;
            string text = editBox.Text;
            // Hidden first, so a handler that reopens the box (invalid name) shows it again.
            HideEditBox();
            ChangedItemText?.Invoke(this, new ChangedItemTextEventArgs(index, index < Items.Count ? Items[index] : null, text));
        }

        private void OnEditBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
                CommitEdit();
                Focus();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                e.SuppressKeyPress = true;
                HideEditBox();
                Focus();
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2 && AllowLabelEdit && SelectedIndex >= 0)
            {
                ShowLabelEdit(SelectedIndex);
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            int index = IndexFromPoint(e.Location);
            if (AllowLabelEdit && index >= 0)
                ShowLabelEdit(index);
        }

        /// <summary>The list scrolled or changed under the box: the edit is dropped.</summary>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (editBox.Visible && SelectedIndex != currentIndex)
                HideEditBox();
            base.OnSelectedIndexChanged(e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= Items.Count)
            {
                base.OnDrawItem(e);
                return;
            }
            e.DrawBackground();
            if (!editBox.Visible || e.Index != currentIndex)
                TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font, e.Bounds, e.ForeColor, textFlags);
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}
