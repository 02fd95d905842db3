using DevExpress.XtraEditors.Popup;

namespace jallaNex.Controls.Dig512
{
    /// <summary>
    /// The drop-down of the technostring signal editor (TextSignalEdit): its item's technostring tree
    /// (RepositoryItemTextSignalEdit.Tree) with the edited signal selected; closing takes the selected
    /// signal as the editor's value.
    /// </summary>
    internal class TextSignalPopupForm : PopupBaseSizeableForm
    {
        public TextSignalPopupForm(TextSignalEdit ownerEdit) : base(ownerEdit)
        {
        }

        private TechnoStringTree Tree => (OwnerEdit.Properties as RepositoryItemTextSignalEdit)?.Tree;

        public override object ResultValue => Tree != null && Tree.HasSelection() ? Tree.SignalIdSelection : OwnerEdit.EditValue;

        public override void ShowPopupForm()
        {
            TechnoStringTree tree = Tree;
            if (tree != null)
            {
                if (tree.Parent != this)
                {
                    tree.Parent?.Controls.Remove(tree);
                    Controls.Add(tree);
                }
                if (OwnerEdit.EditValue is qualelia.SignalId id)
                    tree.SignalIdSelection = id;
            }
            base.ShowPopupForm();
            tree?.Focus();
        }

        protected override void LayoutContent()
        {
            TechnoStringTree tree = Tree;
            if (tree != null && tree.Parent == this)
                tree.Bounds = ViewInfo.ContentRect;
        }
    }
}
