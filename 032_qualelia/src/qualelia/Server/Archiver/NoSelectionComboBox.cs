using System.Windows.Forms;

namespace qualelia.Server.Archiver
{
    /// <summary>
    /// The image drop-down list (ImageCombo: each entry with the image of the same index in ImageList) that
    /// shows the entry NoSelectionIndex while no entry is selected (none when -1).
    /// </summary>
    public class NoSelectionComboBox : qualelia.View.Utility.ImageCombo
    {
        public int NoSelectionIndex { get; set; } = -1;

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e.Index < 0 ? new DrawItemEventArgs(e.Graphics, e.Font, e.Bounds, NoSelectionIndex, e.State, e.ForeColor, e.BackColor) : e);
        }
    }
}
