using Crownwood.DotNetMagic.Controls;

/// <summary>
/// Keeps the check boxes of a tree consistent: checking a node checks or unchecks its whole
/// branch and sets its parents to checked, unchecked or mixed from their children. While
/// Suspended single checks are left alone (for bulk updates); ioma() unchecks every node, iomb()
/// sets every parent from its children again after a bulk update.
/// </summary>
public class TreeCheckHelper
{
    private readonly TreeControl tree;

    public TreeCheckHelper(TreeControl tree)
    {
        this.tree = tree;
        tree.AfterCheck += OnAfterCheck;
    }

    /// <summary>Single checks are not propagated while set.</summary>
    public bool Suspended { get; set; }

    public void ioma()
    {
        Uncheck(tree.Nodes);
    }

    public void iomb()
    {
        foreach (Node node in tree.Nodes)
            UpdateFromChildren(node);
    }

    private void OnAfterCheck(TreeControl sender, NodeEventArgs e)
    {
        if (Suspended || e.Node == null)
            return;
        bool state = e.Node.Checked;
        SetBranch(e.Node.Nodes, state);
        for (Node parent = e.Node.Parent; parent != null; parent = parent.Parent)
            parent.CheckState = StateOf(parent.Nodes);
    }

    private static void Uncheck(NodeCollection nodes)
    {
        foreach (Node node in nodes)
        {
            node.Checked = false;
            Uncheck(node.Nodes);
        }
    }

    private static void SetBranch(NodeCollection nodes, bool state)
    {
        foreach (Node node in nodes)
        {
            node.Checked = state;
            SetBranch(node.Nodes, state);
        }
    }

    private static CheckState UpdateFromChildren(Node node)
    {
        if (node.Nodes.Count == 0)
            return node.CheckState;
        foreach (Node child in node.Nodes)
            UpdateFromChildren(child);
        node.CheckState = StateOf(node.Nodes);
        return node.CheckState;
    }

    private static CheckState StateOf(NodeCollection children)
    {
        int checkedCount = 0;
        bool mixed = false;
        foreach (Node child in children)
        {
            if (child.CheckState == CheckState.Checked)
                checkedCount++;
            else if (child.CheckState != CheckState.Unchecked)
                mixed = true;
        }
        if (mixed || (checkedCount > 0 && checkedCount < children.Count))
            return CheckState.Mixed;
        return checkedCount > 0 ? CheckState.Checked : CheckState.Unchecked;
    }
}

/// <summary>
/// The tree check helper as the obfuscated callers name it: the property ioma is Suspended; the
/// methods ioma() and iomb() are on the base, since C# cannot declare a property and a method of
/// one name on one class.
/// </summary>
public class iomj : TreeCheckHelper
{
    public iomj(TreeControl tree) : base(tree) { }

    public new bool ioma
    {
        get { return Suspended; }
        set { Suspended = value; }
    }
}
