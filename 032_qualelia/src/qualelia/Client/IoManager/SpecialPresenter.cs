using System.Windows.Forms;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// Presenter of a card whose node stands for the card's own module (e.g. a FOB card): the card is the node's
    /// configuration item; its context menu offers the card's delete entry.
    /// </summary>
    public class SpecialPresenter : IOPresenter
    {
        public SpecialPresenter(TreeView tv, CfgCard card)
            : base(tv, card)
        {
        }

        public override void ShowContextMenu(ContextMenuStrip menu)
        {
            menu.Items.Add(MainForm.IOUI.DeleteItem);
        }
    }
}
