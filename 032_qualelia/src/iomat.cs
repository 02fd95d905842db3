using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.View.Utility;

/// <summary>
/// The drop-down combo with a tree (CustomCombo) under the names the signal combo of the I/O manager
/// uses: the derived combo hands over its own tree (rx) and the tree's images (ry); iomc is the
/// tree's selection, ioma decides whether a choice closes the drop-down.
/// </summary>
public class iomat : CustomCombo
{
    protected ImageList ry;

    public iomat(bool withTree) : base(withTree)
    {
        BindDropDownControl += (sender, e) => OnDropDownControlBinding(e);
    }

    /// <summary>The tree shown in the drop-down; a click or Enter on it makes the choice.</summary>
    protected TreeControl rx
    {
        get { return _tree; }
        set
        {
            _tree = value;
            if (value == null)
                return;
            value.MouseUp += (s, e) => { if (e.Button == MouseButtons.Left) TryClose(); };
            value.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) TryClose(); };
        }
    }

    /// <summary>Asked for the drop-down control when it is first shown: the tree, unless a handler gave another.</summary>
    protected virtual void OnDropDownControlBinding(EventArgsBindDropDownControl e)
    {
        if (e.DropDownControl == null)
            e.DropDownControl = rx;
    }

    protected virtual void iomc(TreeControl sender, NodeEventArgs e)
    {
        _tree_AfterSelect(sender, e);
    }

    protected virtual void ioma(object sender, EventArgsCloseDropDown e)
    {
    }

    protected override void _tree_BeforeCheck(object sender, EventArgsCloseDropDown e)
    {
        ioma(sender, e);
    }
}
