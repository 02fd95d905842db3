/*
 * Builds a read-only grid cell editor whose single ellipsis button opens a format dialog for the
 * focused row's field. After the dialog returns OK, the row's new format string is written into
 * the cell and the editor is closed. Enabled toggles button 0, which the constructor makes the
 * only button.
 */
namespace qualelia.Client.IoManager.TextCreator
{
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;

    class FormatButtonEdit
    {
        protected RepositoryItemButtonEdit buttonEdit;
        private GridView gv;

        public FormatButtonEdit(GridView gv)
        {
            this.gv = gv;
            this.buttonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.buttonEdit.Buttons.Clear();
            this.buttonEdit.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis));
            this.buttonEdit.Name = "TextFieldFormatEdit";
            // Read-only, so the format text cannot be typed in; it changes only through the
            // dialog.
            this.buttonEdit.ReadOnly = true;
            this.buttonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.showFormat);
        }

        public RepositoryItemButtonEdit RepositoryItem
        {
            get
            {
                return this.buttonEdit;
            }
        }

        public bool Enabled
        {
            get
            {
                return this.buttonEdit.Buttons[0].Enabled;
            }
            set
            {
                this.buttonEdit.Buttons[0].Enabled = value;
            }
        }

        /// <summary>
        /// The row comes from the grid's focused row handle, and rows that are not CreatorField are
        /// ignored. The dialog edits row.Field.Format. The cell then shows row.FormatString, which
        /// is empty for text fields.
        /// </summary>
        protected virtual void showFormat(object sender, ButtonPressedEventArgs e)
        {
            ButtonEdit cellEditor = sender as ButtonEdit;

            CreatorField row = gv.GetRow(gv.FocusedRowHandle) as CreatorField;
            if (row == null) return;
            using (qualelia.Client.IoManager.TextCreator.FormatCustomTechno dialog = new qualelia.Client.IoManager.TextCreator.FormatCustomTechno(row.Field.Format))
            {
                if (dialog.ShowDialog(gv.GridControl) == System.Windows.Forms.DialogResult.OK)
                {
                    cellEditor.EditValue = row.FormatString;
                    gv.CloseEditor();
                }
            }
        }
    }
}
