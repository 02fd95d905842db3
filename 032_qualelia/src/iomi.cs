/*
 * Records each expanded node as a backslash-joined path of node texts, then re-expands the
 * matching nodes after the tree is rebuilt.
 */
using System.Collections.Generic;
using Crownwood.DotNetMagic.Controls;

/// <summary>Keeps the expanded state of a tree over a rebuild: the paths of the expanded nodes.</summary>
public static class iomi
{
    public static List<string> ioma(TreeControl tree)
    {
        var paths = new List<string>();
        Collect(tree.Nodes, "", paths);
        return paths;
    }

    public static void ioma(TreeControl tree, IEnumerable<string> paths)
    {
        var wanted = new HashSet<string>(paths ?? new string[0]);
        Restore(tree.Nodes, "", wanted);
    }

    static void Collect(NodeCollection nodes, string parent, List<string> paths)
    {
        foreach (Node n in nodes)
        {
            string path = parent + "\\" + n.Text;
            // A collapsed node's subtree is skipped, so expanded nodes under it are not recorded.
            if (!n.IsExpanded) continue;
            paths.Add(path);
            Collect(n.Nodes, path, paths);
        }
    }

    static void Restore(NodeCollection nodes, string parent, HashSet<string> wanted)
    {
        foreach (Node n in nodes)
        {
            string path = parent + "\\" + n.Text;
            // Nodes are only expanded, never collapsed; siblings with the same text share one
            // path.
            if (!wanted.Contains(path)) continue;
            n.Expand();
            Restore(n.Nodes, path, wanted);
        }
    }
}
