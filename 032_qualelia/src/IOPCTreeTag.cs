using qualelia;
using qualelia.Client.IoManager;

/// <summary>
/// Per-node state held in TreeNode.Tag.
/// </summary>
internal class iOpcTreeTag
  {
  public string m_strLocalID; // going up to the root 
  /// <summary>
  /// Null means not yet fetched; an empty array means fetched with no items.
  /// </summary>
  public OPCItem[] m_olaSubItems; // child items? (if null, then not retrieved, could be a TreeNode[] as well)

  public iOpcTreeTag(string strLocalID)
    {
    m_strLocalID = strLocalID;
    m_olaSubItems = null; // not yet retrieved
    }
  }
