/*
 * Provides a grid cell button editor whose pen-glyph button opens CommentForm for the focused row.
 * The handler reads the row as iocbao and prefills the dialog with its two comments. On OK it
 * writes both back and marks the editor modified. Owner must be set before a click because it
 * supplies both the grid view and the dialog's owner.
 */
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;

namespace jallaNex
{
    class CommentRepo
    {
        protected DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItem;

        public z Owner;

        public DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit RepositoryItem
        {
            get { return repositoryItem; }
        }

        public CommentRepo()
        {
            repositoryItem = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            repositoryItem.Name = "NameCommentEdit";
            // The default buttons are removed so the pen glyph is the only button.
            repositoryItem.Buttons.Clear();
            var bitmap = iomf.dye("pen.png");
            EditorButton button = new EditorButton(ButtonPredefines.Glyph)
            {
                Image = bitmap
            };
            repositoryItem.Buttons.Add(button);
            repositoryItem.ButtonClick += OnCommentButtonClick;
        }

        protected virtual void OnCommentButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            var edit = sender as DevExpress.XtraEditors.ButtonEdit;

            GridView view = Owner.iomb;
            iocbao de = view.GetRow(view.FocusedRowHandle) as iocbao;

            // A row of any other type returns at once, before CloseEditor, so the editor stays
            // open.
            if (de == null)
                return;

            using (var f = new CommentForm()
            {
                Comment1 = de.Comment1,
                Comment2 = de.Comment2,
            })
            {
                if (f.ShowDialog(Owner) == System.Windows.Forms.DialogResult.OK)
                {                    
                    de.Comment1 = f.Comment1;
                    de.Comment2 = f.Comment2;
                    edit.IsModified = true;                    
                }                
            }            

            // Ends the edit whether the dialog was confirmed or cancelled.
            view.CloseEditor();
        }
    }
}
