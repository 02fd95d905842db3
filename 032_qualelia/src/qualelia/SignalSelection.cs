using System;
using System.Collections.Generic;
using System.ComponentModel;
using Crownwood.DotNetMagic.Controls;

namespace qualelia
{
    /// <summary>Texts by key for the I/O configuration's editors (the I/O manager's texts; an unknown key comes back as it is).</summary>
    internal static class Localisation
    {
        public static string TryGetString(string key)
        {
            return global::iomf.ioma(key);
        }
    }

    internal static class TreeControlCheckedNodes
    {
        /// <summary>The checked nodes of the tree, each before its children, at every level.</summary>
        public static IEnumerable<Node> EnumerateCheckedNodes(this TreeControl tree)
        {
            return Checked(tree.Nodes);
        }

        private static IEnumerable<Node> Checked(NodeCollection nodes)
        {
            foreach (Node node in nodes)
            {
                if (node.Checked)
                    yield return node;
                foreach (Node child in Checked(node.Nodes))
                    yield return child;
            }
        }
    }
}

namespace qualelia.Configuration.IO
{
    /// <summary>A signal picker of the property grid editors: picks signals for the edited value.</summary>
    internal interface ISignalSelectionControl
    {
        object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value);
    }
}
