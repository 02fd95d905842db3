/*
 * Extends the WinForms TreeView with tri-state checkboxes and multi-node selection, both driven by
 * Win32 messages that read and write item state bits directly. A node's check state is its
 * state-image index: SetCheckState writes it, GetCheckState reads it, and OnAfterCheck pushes a
 * new state down to all descendants and adjusts the immediate parent to Checked, Unchecked or
 * PartChecked. The state image list is assigned through the ImageList property, and its images are
 * chosen by the CheckedState values. Multi-selection keeps its own list of nodes, which
 * OnAfterSelect rebuilds according to the Ctrl and Shift keys. The list is highlighted by toggling
 * a native state bit in CheckMnode, so ClearMnodes and CheckMnodes always bracket changes to the
 * list.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;    //for Api's
using System.ComponentModel;
using qualelia.Utility.Win32;

namespace qualelia.TreeViewCS
{
	public enum CheckedState    // checkbox-state of treenodes, imageindex of stateimagelist
	{
		/// <summary>
		/// GetCheckState also returns None when the node's handle cannot be read, and CheckArray
		/// counts None the same as PartChecked.
		/// </summary>
		None		= 0,
		Unchecked	= 1,
		Checked		= 2,
		PartChecked	= 3
	}
    [ToolboxItem(false)]
    public class CTreeChecker : TreeView
	{
		private ImageList _imageList;		//image of checkbox
		private bool _useCheckBox = true;	//checkbox true/false
		/// <summary>
		/// When true, OnAfterCheck skips all propagation to parents and children and only raises
		/// the base event.
		/// </summary>
		private bool _isClick = false;
		/// <summary>
		/// When true, OnBeforeCheck cancels every check change, whatever the node.
		/// </summary>
		private bool _cancelCheck = false;	//deny node check
		/// <summary>
		/// Set once the native handle exists; the Win32 calls below need this.Handle.
		/// </summary>
		protected bool TreeViewHandleCreated = false;

		public CTreeChecker() : base()
		{
		}

        protected override void OnBeforeCheck(TreeViewCancelEventArgs e)
		{
			// Applying the flag before calling base lets subscribers to BeforeCheck still see and
			// override the cancel decision.
			e.Cancel = _cancelCheck;
			base.OnBeforeCheck(e);	
		}

		/*If checkbox checked, all child checkboxes will checked automaticly, the color of 
		 * the parent is depended on the number of checked children*/
        protected override void OnAfterCheck(TreeViewEventArgs e)
		{
            if(_isClick)
            {
                base.OnAfterCheck(e);
                return;
            }

            TreeNode node = e.Node;

            // The state is read back from the native item, not from e.Node.Checked, so the
            // tri-state value is the one used.
            CheckedState myState = GetCheckState(node); //get controled node's state

            //change checkbox color of controled node's parent
            if (myState == CheckedState.Checked)
            {
                if (node.Parent != null)    //is not rootnode
                {
                    TreeNode parNode = node.Parent;
                    CheckedState parState = GetCheckState(parNode);	// get parentnode's state						
                    // A PartChecked parent becomes Checked only if the scan finds no sibling other
                    // than Checked; for example, with children Checked, Checked, Unchecked it
                    // stays PartChecked.
                    if (parState == CheckedState.PartChecked)
                    {
                        bool foundPart = false;
                        foreach (TreeNode ndTmp in parNode.Nodes)
                        {
                            if (GetCheckState(ndTmp) != CheckedState.Checked)
                            {
                                foundPart = true;
                                break;
                            }
                        }
                        if (!foundPart)
                        {
                            SetCheckState(parNode, CheckedState.Checked);
                        }
                    }
                    else if (parState == CheckedState.Unchecked)
                    {
                        // An Unchecked parent with a single child can go straight to Checked; with
                        // more children it becomes PartChecked without looking at the siblings.
                        if (parNode.Nodes.Count == 1) // only one child node
                            SetCheckState(parNode, CheckedState.Checked);
                        else
                        {
                            SetCheckState(parNode, CheckedState.PartChecked);
                        }
                    }
                }
                // Descendants are updated after the parent, so every node below the clicked one
                // ends up with the same state.
                CheckSubNodes(node, CheckedState.Checked);
            }

            //uncheck nodes
            if (myState == CheckedState.Unchecked)
            {
                if (node.Parent != null) //if not rootnode
                {
                    //determine the state of the parent node
                    TreeNode parNode = node.Parent;
                    CheckedState parState = GetCheckState(parNode);

                    if (parState == CheckedState.Checked)	// if parent.checked==true
                    {
                        // A Checked parent that loses its only child's check becomes Unchecked;
                        // with several children it drops to PartChecked.
                        if (parNode.Nodes.Count == 1)
                            SetCheckState(parNode, CheckedState.Unchecked);
                        else
                        {
                            SetCheckState(parNode, CheckedState.PartChecked);
                        }
                    }

                    else if (parState == CheckedState.PartChecked)
                    {
                        bool foundPart = false;
                        foreach (TreeNode ndTmp in parNode.Nodes)
                        {
                            if (GetCheckState(ndTmp) != CheckedState.Unchecked)
                            {
                                foundPart = true;
                                break;
                            }
                        }
                        // The parent becomes Unchecked only when no child is left in any other
                        // state.
                        if (!foundPart)
                        {
                            SetCheckState(parNode, CheckedState.Unchecked);
                        }
                    }
                }
                //if the control node is unchecked, all underlying checkboxes will be unchecked			
                CheckSubNodes(node, CheckedState.Unchecked);
            }
               base.OnAfterCheck(e);            
		}
        //check or uncheck childrennodes of selectednode
        protected void CheckSubNodes(TreeNode tnSelectedNode, CheckedState myState)
        {
            // Recurses depth-first, writing each child before its own children; leaves are only
            // written, not descended into.
            foreach (TreeNode tnNode in tnSelectedNode.Nodes)
            {
                SetCheckState(tnNode, myState);
                if (tnNode.Nodes.Count != 0)    //if tnNode has children
                    CheckSubNodes(tnNode, myState);	//set recursive all unactive=checked                                                  				
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            TreeViewHandleCreated = true;
            // Sent on every handle creation, because a recreated handle loses earlier native
            // settings.
            WindowsAPI.SendMessage(this.Handle, 8199, 5, 0); // CCM_SETVERSION
        }

        //creates imageindexlist with three images of checkboxes
        public new ImageList ImageList
        {
            set
            {
                _imageList = value;
                // A null value sends IntPtr.Zero, which removes the state image list from the
                // control.
                SetImageList(value);
            }
            get
            {
                return _imageList;
            }
        }
		/// <summary>
		/// Hides the base CheckBoxes and only stores the flag; base TreeView.CheckBoxes is not
		/// changed here, since the boxes are drawn from the state image list.
		/// </summary>
		public new bool CheckBoxes
		{
			set
			{
				_useCheckBox = value;
			}
			get
			{
				return _useCheckBox;
			}
		}

		public bool IsClick
		{
			set {_isClick = value;}
			get {return _isClick;}
		}

		public bool CancelCheck
		{
			get {return _cancelCheck;}
			set {_cancelCheck = value;}
		}

		/// <summary>
        /// Set the node's checkstate
		/// </summary>
		public void SetCheckState( TreeNode node, CheckedState state )
		{

			try
			{
                // The try/catch returns without writing if reading the handle throws, so calls on
                // unusable nodes do nothing.
                if (node.Handle == null)
                    return;
			}
            catch (Exception)
            {
                return;
            }

			TVITEM  tvItem;
			tvItem = new TVITEM();
			tvItem.hItem = node.Handle;
			tvItem.mask = 24;          // TVIF_HANDLE | TVIF_STATE
			// Only the state-image bits are changed; the other state bits of the item are left as
			// they are.
			tvItem.stateMask = 0xF000; // TVIS_STATEIMAGEMASK
			// The enum value is packed into those bits as the state-image index, so each value
			// needs a matching image in the state image list.
			tvItem.state = WindowsAPI.INDEXTOSTATEIMAGEMASK( (int)state );
            WindowsAPI.SendMessage(this.Handle, TreeViewMessages.SetItem, 0, ref tvItem);
		}

        /// <summary>
		/// Get the classes' current node check state
		/// </summary>
		public CheckedState GetCheckState( TreeNode node )
		{
			try
			{
                if (node.Handle == null)
                    return CheckedState.None;
            }
            catch (Exception)
            {
                return CheckedState.None;
            }

			TVITEM  tvItem;
			tvItem = new TVITEM();
			tvItem.hItem = node.Handle;
			tvItem.mask = 24;          // TVIF_HANDLE | TVIF_STATE
			tvItem.stateMask = 0xF000; // TVIS_STATEIMAGEMASK
            // TVM_GETITEM fills tvItem.state in place through the ref argument; the state-image
            // index is then unpacked and cast straight to CheckedState.
            WindowsAPI.SendMessage(this.Handle, TreeViewMessages.GetItem, 0, ref tvItem);
            return (CheckedState)WindowsAPI.STATEIMAGEMASKTOINDEX(tvItem.state);
		}

		/// <summary>
		/// Set all items in an array checked
		/// </summary>
        public void CheckArray(ArrayList array)
		{
            foreach (TreeNode node in array)
				this.SetCheckState(node, CheckedState.Checked );
		}
        //update the check state of all parent nodes
        public void CheckAll()
        {
            // Because Nodes is a TreeNodeCollection, this binds to the protected overload below,
            // which recomputes every parent from its children bottom-up; the root-level result it
            // returns is discarded, so root nodes without children keep their state.
            this.CheckArray(this.Nodes);
        }
		/// <summary>
		/// Check TreeNodeCollection and get its check state (parent nodes)
        /// returns CheckedState of type partchecked if the nodes are neither all checked nor all unchecked
		/// </summary>
        protected CheckedState CheckArray(TreeNodeCollection collection)
		{
			bool checkedFound = false, uncheckync = false, pChecked = false;  

            foreach (TreeNode node in collection)
            {		
                //checks recursive all child nodes
				if(node.Nodes.Count > 0)
                    this.SetCheckState(node, this.CheckArray(node.Nodes));
				
                CheckedState isChecked;
                isChecked = this.GetCheckState(node);
                if (isChecked == CheckedState.Unchecked )
                    uncheckync = true;
                else if (isChecked == CheckedState.Checked)
                    checkedFound = true;
				else
                    pChecked = true;			
            }
            // The single | still evaluates both flags; for example, states Checked, Checked,
            // Unchecked set checkedFound and uncheckync and fall through to PartChecked.
            if(checkedFound && !(pChecked | uncheckync))
                return CheckedState.Checked;
            if(uncheckync && !(pChecked | checkedFound))
                return CheckedState.Unchecked;
            return CheckedState.PartChecked;
		}

		/// <summary>
		/// Set an node's overlayimage
		/// </summary>
		public void SetOverlay( TreeNode node, int index, bool show ) 
		{
			try
			{
                if (node.Handle == null)
                    return;
			}
            catch (Exception)
			{
                return;
			}
			
			TVITEM item;
			item = new TVITEM();
			item.hItem = node.Handle;
			item.mask = 24;         // TVIF_HANDLE | TVIF_STATE
			// Only the overlay bits are touched, so check-state images set by SetCheckState are
			// kept.
			item.stateMask = 0xF00; // TVIS_OVERLAYMASK
			// When show is false, overlay index 0 is written, which removes the overlay whatever
			// index was passed.
			item.state = WindowsAPI.INDEXTOOVERLAYMASK(show? index:0);
            WindowsAPI.SendMessage(this.Handle, TreeViewMessages.SetItem, 0, ref item);
		}

		/// <summary>
		/// assings a StateImageList to the combinedimage
		/// </summary>
		protected void SetImageList( ImageList imageList )
		{
			IntPtr h = System.IntPtr.Zero;
			if( imageList != null ) h = imageList.Handle;
            // Uses the control's handle, so this must run after the handle exists for the list to
            // take effect.
            WindowsAPI.SendMessage(this.Handle, 4361, 2, h); // TVM_SETIMAGELIST, TVSIL_STATE
		}
		#region Multiple Selection implementation
		private bool canUseMultipleSelection = false;
		public bool MultipleSelection
		{
			get
			{
				return canUseMultipleSelection;
			}
			set
			{
				canUseMultipleSelection = value;
			}
		}
        /// <summary>
        /// Holds the selected TreeNode objects in the order they were added; entries may outlive
        /// their node's removal from the tree, which is why readers check TreeView.
        /// </summary>
        private ArrayList multipleSelectedNodes = new ArrayList();
        private TreeNode lastControlSelectedNode;
        /// <summary>
        /// Anchor for Shift and Ctrl+Shift ranges; it must be set by an earlier selection before a
        /// Shift click reads it.
        /// </summary>
        private TreeNode lastShiftSelectedNode;
        /// <summary>
        /// Depth of the last selected node; a Ctrl click at another depth starts a new selection.
        /// </summary>
        private int lastSelectedDepth;

        public List<TreeNode> GetMultipleSelectedNodes()
        {
            // Nodes removed from the tree are skipped; the rest are sorted by Index within their
            // own parent, so nodes from different parents with equal Index are not ordered among
            // themselves.
            List<TreeNode> nodes = new List<TreeNode>(multipleSelectedNodes.Count);
            foreach (TreeNode tn in multipleSelectedNodes)
            {
                if (tn.TreeView != null)
                    nodes.Add(tn);
            }
            nodes.Sort((a,b) => a.Index - b.Index);
            return nodes;
        }

		public void ClearSelecteds()
		{
			// The highlight is cleared while the nodes are still in the list; clearing the list
			// first would leave them highlighted.
			ClearMnodes();
			multipleSelectedNodes.Clear();
		}
        
        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
		{
			base.OnBeforeSelect(e);
			if(canUseMultipleSelection == false)
				return;
			bool ctrlUsed = (Control.ModifierKeys & Keys.Control) == Keys.Control;
			bool shiftUsed = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
			// A Ctrl click on an already selected node only removes it from the set and cancels
			// the native selection, so OnAfterSelect never runs for it.
			if(ctrlUsed == true && multipleSelectedNodes.Contains(e.Node))
			{
				ClearMnodes();
				multipleSelectedNodes.Remove(e.Node);
				CheckMnodes();
				e.Cancel = true;
				return;
			}
			lastControlSelectedNode = e.Node;
			// The range anchor moves on every click except Shift clicks, unless nothing is
			// selected yet.
			if(shiftUsed == false || multipleSelectedNodes.Count == 0)
				lastShiftSelectedNode = e.Node;
		}


		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			if(canUseMultipleSelection == false)
			{
				multipleSelectedNodes.Clear();
				base.OnAfterSelect( e );
				return;
			}
            // the node is no longer part of the tree
            if (e.Node != null && e.Node.TreeView == null)
            {
                multipleSelectedNodes.Clear();
                base.OnAfterSelect(e);
                return;
            }

			bool ctrlUsed = (Control.ModifierKeys & Keys.Control) == Keys.Control;
			bool shiftUsed = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
			// Ctrl+Shift adds the sibling range from the anchor to the clicked node to the
			// existing set without clearing it.
			if(ctrlUsed && shiftUsed && lastShiftSelectedNode.TreeView != null)
			{
				TreeNode firstNode = lastShiftSelectedNode;
                TreeNode secondNode = e.Node;
				// If either node is an ancestor of the other (or both are the same), no range is
				// built and the set is reset to the clicked node.
				bool IsParent = CheckIfIAmParentOfSelectedTarget(firstNode, secondNode);
				if(IsParent == false)
				{
					IsParent = CheckIfIAmParentOfSelectedTarget(secondNode, firstNode);
					if(IsParent == true)
					{
						TreeNode T = firstNode;
						firstNode = secondNode;
						secondNode = T;
					}
				}
				if(IsParent == false)
				{
					// A range is built only between siblings: both roots, or the second node
					// inside the first one's parent collection.
					if((firstNode.Parent == null && secondNode.Parent == null) || (firstNode.Parent != null && firstNode.Parent.Nodes.Contains(secondNode) == true))
					{
						// Example: anchor at index 4, clicked at index 1; after the swap the loop
						// walks NextNode from index 1 and adds 1, 2, 3, then 4 after the loop.
						int firstNodeIndex = firstNode.Index, secondNodeIndex = secondNode.Index;
						if(secondNodeIndex < firstNodeIndex)
						{
							TreeNode T = firstNode;
							firstNode = secondNode;
							secondNode = T;
							firstNodeIndex = firstNode.Index;
							secondNodeIndex = secondNode.Index;
						}
						TreeNode iterator = firstNode;
						while(firstNodeIndex < secondNodeIndex)
						{
							if(multipleSelectedNodes.Contains(iterator) == false)
								multipleSelectedNodes.Add(iterator);
							iterator = iterator.NextNode;
							firstNodeIndex++;
						}
						if(multipleSelectedNodes.Contains(iterator) == false)
							multipleSelectedNodes.Add(iterator);
					}
					else
					{
                        ClearMnodes();
                        multipleSelectedNodes.Clear();
                        multipleSelectedNodes.Add(e.Node);
					}
				}
				else 
				{
					ClearMnodes();
					multipleSelectedNodes.Clear();
					multipleSelectedNodes.Add(e.Node);
				}
				lastSelectedDepth = GetCurrentDepth(e.Node);
				CheckMnodes();
				// Unlike the Shift-only branch, Ctrl+Shift moves the anchor to the clicked node.
				lastShiftSelectedNode = e.Node;
			}
			else if(ctrlUsed == true)
			{
				if(multipleSelectedNodes.Contains(e.Node) == false)
				{
					// Ctrl clicks combine only nodes at the same depth; a click at another depth
					// discards the old set first.
					if(lastSelectedDepth != GetCurrentDepth(e.Node))
					{
						ClearMnodes();
						multipleSelectedNodes.Clear();
						lastSelectedDepth = GetCurrentDepth(e.Node);
					}
					multipleSelectedNodes.Add(e.Node);
				}
				else
				{
					// Reached when the node is already in the set, for example through
					// InternalNodeSelect, which bypasses OnBeforeSelect.
					ClearMnodes();
					multipleSelectedNodes.Remove(e.Node);
				}
				CheckMnodes();
			}
			else if(shiftUsed == true && lastShiftSelectedNode.TreeView != null)
			{
				TreeNode firstNode = lastShiftSelectedNode;
                TreeNode secondNode = e.Node;
				bool IsParent = CheckIfIAmParentOfSelectedTarget(firstNode, secondNode);
				if(IsParent == false)
				{
					IsParent = CheckIfIAmParentOfSelectedTarget(secondNode, firstNode);
					if(IsParent == true)
					{
						TreeNode T = firstNode;
						firstNode = secondNode;
						secondNode = T;
					}
				}
				if(IsParent == false)
				{
					if((firstNode.Parent == null && secondNode.Parent == null) || (firstNode.Parent != null && firstNode.Parent.Nodes.Contains(secondNode) == true))
					{
						int firstNodeIndex = firstNode.Index, secondNodeIndex = secondNode.Index;
						if(secondNodeIndex < firstNodeIndex)
						{
							TreeNode T = firstNode;
							firstNode = secondNode;
							secondNode = T;
							firstNodeIndex = firstNode.Index;
							secondNodeIndex = secondNode.Index;
						}
						TreeNode iterator = firstNode;
						// Shift alone replaces the whole set with the range; the anchor itself is
						// not moved.
						ClearMnodes();
						multipleSelectedNodes.Clear();
						while(firstNodeIndex < secondNodeIndex)
						{
							if(multipleSelectedNodes.Contains(iterator) == false)
								multipleSelectedNodes.Add(iterator);
							iterator = iterator.NextNode;
							firstNodeIndex++;
						}
						multipleSelectedNodes.Add(iterator);
					}
					else
					{
						ClearMnodes();
						multipleSelectedNodes.Clear();
						multipleSelectedNodes.Add(e.Node);
					}
				}
				else 
				{
					ClearMnodes();
					multipleSelectedNodes.Clear();
					multipleSelectedNodes.Add(e.Node);
				}
				lastSelectedDepth = GetCurrentDepth(e.Node);
				CheckMnodes();
			}
			else
			{
				// A plain click clears the set and its highlight, then starts over with just the
				// clicked node.
				if(multipleSelectedNodes != null && multipleSelectedNodes.Count > 0)
				{
					ClearMnodes();
					multipleSelectedNodes.Clear();
				}
				multipleSelectedNodes.Add(e.Node);
				lastSelectedDepth = GetCurrentDepth(e.Node);
				CheckMnodes();			
			}
			base.OnAfterSelect(e);
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
		}
		/// <summary>
		/// Calls OnAfterSelect directly after setting SelectedNode, so the multi-selection rules
		/// run with whatever modifier keys are held at that moment.
		/// </summary>
		public void InternalNodeSelect(TreeNode node)
		{
			TreeViewEventArgs MyEvent = new TreeViewEventArgs(node);
			this.SelectedNode = node;
			this.OnAfterSelect(MyEvent);
        }

		/// <summary>
		/// Counts parent hops up to a root; for example, a root is 0 and a grandchild of a root is
		/// 2.
		/// </summary>
		protected int GetCurrentDepth(TreeNode node)
		{
			int currentLevel = 0;
			while(node.Parent != null) { node = node.Parent; currentLevel++; }
			return currentLevel;
		}
		/// <summary>
		/// True when src is target or one of its ancestors, found by walking target's Parent chain
		/// up to a root.
		/// </summary>
		private bool CheckIfIAmParentOfSelectedTarget(TreeNode src, TreeNode target)
		{
			if(src == target)
				return true;
			TreeNode iterator = target;
			bool selfArrived = false;
			while(selfArrived == false && iterator != null)
			{
				iterator = iterator.Parent;
				if(iterator == src)
					selfArrived = true;
			}
			return selfArrived;
		}
		public void CheckMnode(TreeNode node, bool state)
		{
            // Skips detached nodes: a parentless node not in the root collection, or one whose
            // TreeView is gone.
            if ((node.Parent == null) && (this.Nodes.Contains(node) == false))
                return;
            if (node.TreeView == null)
                return;

			try
			{
                if (node.Handle == null)
                    return;
			}
            catch (Exception)
            {
                return;
            }

			TVITEM  tvItem;
			tvItem = new TVITEM();
			tvItem.hItem = node.Handle;
			tvItem.mask = 24; // TVIF_HANDLE | TVIF_STATE
			// Only this one state bit is written, the one toggled for the multi-selection
			// highlight, so check and overlay bits are not disturbed.
			tvItem.stateMask = 2;
			tvItem.state = state ? 2 : 0;
            WindowsAPI.SendMessage(this.Handle, TreeViewMessages.SetItem, 0, ref tvItem);
		}
		private void CheckMnodes()
		{
			if(multipleSelectedNodes.Count == 0)
				return;
            // Only the first entry's TreeView is tested; if that node has left the tree, no node
            // in the list is highlighted.
            if (((TreeNode)multipleSelectedNodes[0]).TreeView == null)
                return;
            foreach (TreeNode node in multipleSelectedNodes)
                CheckMnode(node, true);
		}
		private void ClearMnodes()
		{
			if(multipleSelectedNodes.Count == 0)
				return;
            
            //remove the selection highlight from the selected nodes
            if (((TreeNode)multipleSelectedNodes[0]).TreeView == null)
                return;
            foreach (TreeNode node in multipleSelectedNodes)
                CheckMnode(node, false);
		}
		private void getNodeCollection(TreeNodeCollection els)
		{
			// Adds nodes in pre-order, each parent before its descendants, without checking for
			// nodes already in the list.
			foreach(TreeNode element in els)
			{
				multipleSelectedNodes.Add(element);
                if (element.Nodes.Count > 0)
                    getNodeCollection(element.Nodes);
			}
		}
        public void RemoveNode(TreeNode node)
        {
            // The node is dropped from the selection before it leaves its collection, so the list
            // keeps no detached reference to it.
            multipleSelectedNodes.Remove(node);
            if (node.Parent != null)
                node.Parent.Nodes.Remove(node);
            else
                this.Nodes.Remove(node);
        }
		#endregion
	}
}
