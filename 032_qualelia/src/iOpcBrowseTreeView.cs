/*
 * Fills a WinForms TreeView on demand from an OPC server's browse space and keeps the server's
 * browse position in step with the node being worked on. The constructor hooks the expand and
 * select events, loads the node icons, applies a match-all filter and asks whether the namespace
 * is flat. Each node's iOpcTreeTag caches that node's leaf items, and null there means not yet
 * fetched, so GetChildItemsAndNodes runs at most once per node. Before each branch query,
 * ChangeBrowsePosition climbs to the top and then walks down by node texts.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using qualelia;
using qualelia.Utility;
using qualelia.Client.IoManager;


//
// Class for handling the visualization of the OPC tag browsing tree
//

internal class iOpcBrowseTreeView
  {
  protected qualelia.IOPCServerProxy m_OpcReader;
  protected TreeView m_TreeView;
  protected string m_strFilterName;
  protected System.Runtime.InteropServices.VarEnum m_DataType;
  protected AccessFlags m_nAccessRight;
  protected bool m_bFlatOrganization;
  protected string m_strSpecialItem;

  public iOpcBrowseTreeView(qualelia.IOPCServerProxy opcReader, TreeView tv)
    {
    m_OpcReader = opcReader;
    m_TreeView = tv;
    // BeforeExpand and BeforeSelect both start lazy loading, while AfterSelect only reports the
    // selected node's tag.
    m_TreeView.BeforeSelect += new TreeViewCancelEventHandler(OnTreeNodeBeforeSelect);
    m_TreeView.AfterSelect += new TreeViewEventHandler(OnTreeNodeAfterSelect);
    m_TreeView.BeforeExpand += new TreeViewCancelEventHandler(OnTreeNodeBeforeExpand);

    // image list
    Bitmap bmp = ResourceHelper.GetBitmap("OPCBrowseTree.bmp");
    ImageList iconList = new ImageList();
    iconList.ColorDepth = ColorDepth.Depth24Bit;
    iconList.ImageSize = new Size(16, 16);
    iconList.TransparentColor = Color.Magenta;
    // AddStrip cuts the bitmap into 16-pixel-wide images; every node uses image 0 normally and
    // image 1 when selected.
    iconList.Images.AddStrip(bmp);
    m_TreeView.ImageList = iconList;

    // standard filter
    m_strFilterName = "*";
    // VT_EMPTY, access 0 and "*" together make the starting filter pushed to the server below.
    m_DataType = System.Runtime.InteropServices.VarEnum.VT_EMPTY;
    m_strSpecialItem = "";
    m_nAccessRight = 0; 
    
    try
      {
      // overall filter
      m_OpcReader.SetBrowseFilter(m_strFilterName, m_DataType, m_nAccessRight);
      }
    catch (Exception)
      {
      ;
      }

    try
      {
      m_bFlatOrganization = m_OpcReader.IsFlatOrganization();
      }
    catch (Exception)
      {
      // If the server can't answer, the view falls back to flat mode, where ChangeBrowsePosition
      // does nothing and no branch nodes are built.
      m_bFlatOrganization = true;
      }
    }

  public void SetBrowseFilter(string strItemName, System.Runtime.InteropServices.VarEnum dataType, AccessFlags nAccessRight)
    {
    m_strFilterName = strItemName;
    m_DataType = dataType;
    m_nAccessRight = nAccessRight;
    // The fields are stored before the call, so the Current* properties report the requested
    // filter even if the server rejected it.
    try
      {
      m_OpcReader.SetBrowseFilter(strItemName, dataType, nAccessRight);
      }
    catch (Exception)
      {
      ;
      }
    }

  public string CurrentFilter
    {
    get { return m_strFilterName; }
    }
  public System.Runtime.InteropServices.VarEnum CurrentDataTypeFilter
    {
    get { return m_DataType; }
    }
  public AccessFlags CurrentAccessRightsFilter
    {
    get { return m_nAccessRight; }
    }


  public event OnTreeNodeSelectedHandler TreeNodeSelected;



  // basic functionality
  public void InitAndDisplayRoot(string rootName)
    {
    m_strSpecialItem = rootName;

    m_TreeView.BeginUpdate();
    m_TreeView.Nodes.Clear();
    TreeNode node = new TreeNode(rootName, 0, 1);
    // The root gets an empty local ID; its position is reached by climbing alone, because
    // ChangeBrowsePosition walks down only for nodes that have a parent.
    node.Tag = new iOpcTreeTag("");
    m_TreeView.Nodes.Add(node);
    try
      {
      // If this throws before the tag's item array is set, the array stays null, so a later expand
      // or select tries again.
      GetChildItemsAndNodes(node);
      }
    catch (Exception)
      {
      ;
      }
    node.Expand();
    m_TreeView.EndUpdate();
    }

  public void GetChildItemsAndNodes(TreeNode node)
    {
    iOpcTreeTag tag = node.Tag as iOpcTreeTag;
    // A non-null array, even an empty one, marks the node as done; failures store an empty array
    // so a failing branch is not queried again.
    if (tag.m_olaSubItems != null) // already retrieved
      return;

    // Removes the "dummy" placeholder child, which exists only so the tree shows an expand glyph.
    node.Nodes.Clear();

    int hresult = ChangeBrowsePosition(node);
    if (hresult != HResult.S_OK)
      {
      tag.m_olaSubItems = new OPCItem[0];
      return;
      }

    // retrieve all items
    OPCBrowseType browseType = m_bFlatOrganization ? OPCBrowseType.OPC_FLAT : OPCBrowseType.OPC_LEAF;
    ArrayList items;

    if (HResult.Succeeded(m_OpcReader.BrowseCurrentBranch(browseType, out items)) && items != null)
      {
      List<OPCItem> listItems = new List<OPCItem>(items.Count);
      for (int n = 0; n < items.Count; n++)
        {
        listItems.Add(new OPCItem((string)items[n]));
        }
      // Sorting goes through OPCItem.CompareTo, which orders by item name with
      // StringNumericComparer, the same comparer the branch nodes use.
      listItems.Sort();
      tag.m_olaSubItems = listItems.ToArray();
      }
    else
      {
      tag.m_olaSubItems = new OPCItem[0];
      }


    if (m_bFlatOrganization == false)
      {
      // get all the branches
      ArrayList localIds = null;
      // localIds is read at the same index as items, so each branch's tag gets the ID at the
      // matching position.
      if (HResult.Succeeded(m_OpcReader.BrowseCurrentBranch(OPCBrowseType.OPC_BRANCH, out items, out localIds)) && items != null)
        {
        List<TreeNode> listChildNodes = new List<TreeNode>(items.Count);
        for (int n = 0; n < items.Count; n++)
          {
          // The placeholder child makes the branch expandable, and the new tag's null item array
          // triggers loading on first expand.
          TreeNode newNode = new TreeNode((string)items[n], 0, 1, new TreeNode[] { new TreeNode("dummy") });
          newNode.Tag = new iOpcTreeTag((string)localIds[n]);
          listChildNodes.Add(newNode);
          }
        listChildNodes.Sort(delegate (TreeNode _node1, TreeNode _node2) { return StringNumericComparer.Compare(_node1.Text, _node2.Text); });
        node.Nodes.AddRange(listChildNodes.ToArray());
        }
      }

    // the organization could still be flat, but browsing didn't tell us yet
    // this is in the case where no NULL is defined for the namespace
    if (node.Parent == null && node.Nodes.Count == 0 && tag.m_olaSubItems.Length == 0 &&
      !m_bFlatOrganization)
      {
      // This runs only for a hierarchical root that returned no branches and no leaves; if a flat
      // browse yields items, every later call behaves as flat.
      if (HResult.Succeeded(m_OpcReader.BrowseCurrentBranch(OPCBrowseType.OPC_FLAT, out items)) && items != null && items.Count > 0)
        {
        m_bFlatOrganization = true; // no need to run the test again

        List<OPCItem> listItems = new List<OPCItem>(items.Count);
        for (int n = 0; n < items.Count; n++)
          {
          listItems.Add(new OPCItem((string)items[n]));
          }
        listItems.Sort();
        tag.m_olaSubItems = listItems.ToArray();
        }
      }
    }

  // function which "packages" the actual call to ChangeBrowsePosition
  // it always goes back up to the root and then down to the position of the node
  // Returns: a result code
  //          a non-zero value indicates an error
  protected int ChangeBrowsePosition(TreeNode node)
    {
    if (m_bFlatOrganization)
      return HResult.S_OK; // do nothing

    int hresult = -1;

    {
      // standard call
      hresult = HResult.S_OK;
      try
        {
        // Climbing ends at the first result other than S_OK; an exception also ends it silently,
        // and the walk down still follows.
        while (m_OpcReader.ChangeBrowsePosition(OPCBrowseDir.OPC_BROWSE_UP, "") == HResult.S_OK) // jump to top 
          ;
        }
      catch (Exception)
        {
        ;
        }
      }

    // change to current position
    if (node.Parent != null)
      {
      // Collects texts from the node up to, but not including, the root, whose text is the display
      // name and not a server branch. For Root > A > B the list is [B, A], walked backwards as A,
      // then B.
      ArrayList strPosNodes = new ArrayList();
      strPosNodes.Add(node.Text); // add last child
      for (TreeNode lastParent = node.Parent; lastParent != null && lastParent.Parent != null; lastParent = lastParent.Parent)
        {
        strPosNodes.Add(lastParent.Text);
        }
        
   
      for (int n = strPosNodes.Count - 1; n >= 0; n--)
        {
        string item = (string)strPosNodes[n];
        try
          {
          hresult = m_OpcReader.ChangeBrowsePosition(OPCBrowseDir.OPC_BROWSE_DOWN, item);
          // The first failing step stops the walk and returns its code, leaving the server at the
          // last branch it reached.
          if (HResult.Failed(hresult))
            return hresult;
          }
        catch
          {
          return HResult.E_FAIL;
          }
        }
      }
    return hresult;
    }


  // event handlers for the TreeView
  // ********************
  private void OnTreeNodeBeforeExpand(Object sender, TreeViewCancelEventArgs e)
    {
    if (e.Node == null)
      return;

    iOpcTreeTag tag = e.Node.Tag as iOpcTreeTag;
    if (tag == null) // this shouldn't happen
      return;

    if (tag.m_olaSubItems == null)
      {
      // The catch below lets the cursor be reset even when the fetch throws.
      m_TreeView.Cursor = Cursors.WaitCursor;
      try
        {
        GetChildItemsAndNodes(e.Node);
        }
      catch (Exception)
        {
        ;
        }
      m_TreeView.Cursor = Cursors.Default;
      }
    }

  private void OnTreeNodeBeforeSelect(Object sender, TreeViewCancelEventArgs e)
    {
    if (e.Node != null)
      {
      iOpcTreeTag tag = e.Node.Tag as iOpcTreeTag;

      if (tag == null) // this shouldn't happen
        return;

      if (tag.m_olaSubItems == null)
        {
        m_TreeView.Cursor = Cursors.WaitCursor;
        try
          {
          GetChildItemsAndNodes(e.Node);
          }
        catch (Exception)
          {
          ;
          }
        // On a first select, the fetch has already moved the server to this node in hierarchical
        // mode, so the node only expands and returns.
        e.Node.Expand();
        m_TreeView.Cursor = Cursors.Default;
        return;
        }
      else
        {
        // For an already loaded node, the server's browse position is moved back to match the
        // selected node.
        ChangeBrowsePosition(e.Node);
        }
      }
    }

  private void OnTreeNodeAfterSelect(Object sender, TreeViewEventArgs e)
    {
    if (e.Node != null)
      {
      iOpcTreeTag tag = e.Node.Tag as iOpcTreeTag;
      if (tag == null) // this shouldn't happen
        return;

      // Handlers receive the node's iOpcTreeTag, not the TreeNode itself.
      if (TreeNodeSelected != null)
        TreeNodeSelected(tag);
      }
    }
  }
