using DevExpress.XtraEditors.Repository;

namespace qualelia.Client
{
    /// <summary>
    /// Cell editor of a project signal (a lookup signal's KeySelector): a drop-down of the signals of the
    /// configuration its band (EditBand) browses.
    /// </summary>
    public class RepositoryItemProjectSelect : RepositoryItemComboBox
    {
        public RepositoryItemProjectSelect()
        {
            EditBand = new ProjectSelectBand(this);
        }

        public ProjectSelectBand EditBand { get; }
    }
}
