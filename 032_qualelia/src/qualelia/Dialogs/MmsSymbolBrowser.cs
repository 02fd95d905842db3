using Crownwood.DotNetMagic.Controls;
using qualelia.Utility;

namespace qualelia.Dialogs
{
	internal partial class MmsSymbolBrowser
	{
    /// <summary>
    /// The node of one symbol of a domain, keyed with its full name (prefix, when given, is the
    /// full name of its structure followed by '$'). Unsupported variables are left out while
    /// hideUnsupported is set; in search mode a variable is shown only when its name matches the
    /// filter, a structure whose own name matches shows all its components. A structure left
    /// without components gives no node (null).
    /// </summary>
    private Node CreateSymbolNode(ioclw symbol, string prefix, bool searchMode, string filter)
    {
      string key = prefix.Length == 0 ? symbol.GetFullSymbolName() : prefix + symbol.Name;
      bool matches = !searchMode || SearchHelper.MatchString(filter, key);
      ioclz variable = symbol as ioclz;
      if(variable != null)
      {
        if(!matches || (hideUnsupported && !variable.iocb))
          return null;
        Node leaf = new Node(symbol.Name, GetSymbolImageIndex(variable));
        leaf.SelectedImageIndex = leaf.ImageIndex;
        leaf.Key = key;
        leaf.Tag = symbol;
        return leaf;
      }
      ioclx structure = symbol as ioclx;
      if(structure == null || (hideUnsupported && !HasSupportedSymbols(structure.iocav)))
        return null;
      Node node = new Node(symbol.Name, imgFolderClosed);
      node.Key = key;
      node.Tag = symbol;
      foreach(ioclw component in structure.iocav)
      {
        Node child = CreateSymbolNode(component, key + '$', searchMode && !matches, filter);
        if(child != null)
          node.Nodes.Add(child);
      }
      return node.Nodes.Count == 0 ? null : node;
    }
	}
}
