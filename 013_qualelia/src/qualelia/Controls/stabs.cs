using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using qualelia.Utility.Win32;

namespace qualelia.Controls
{
    /// <summary>
    /// Subclassed TreeView Control to allow for a 3-state checkbox
    /// and for the selection of several nodes.
    /// </summary>
    [ToolboxItem(false)]
    public class TriStateTreeView : System.Windows.Forms.TreeView
    {
		#region Members

		private System.Windows.Forms.ImageList checkStateImageList;
		private bool disableAutoCheck = false;
		private bool readOnlyChecks = false;
		private bool useStateImages = true;
        protected bool handleReady = false;
		#endregion

		#region Construction and Destruction

		public TriStateTreeView() : base()
		{

		}

		#endregion

		#region Overrides
		protected override void OnBeforeCheck(TreeViewCancelEventArgs e)
		{
			// Returning true from here blocks every check change, including user clicks; code
			// paths that write the state image directly bypass this event.
			e.Cancel = readOnlyChecks;
			base.OnBeforeCheck(e);
		}

        /// <summary>
        /// Keeps parent state consistent after a check: a checked child makes the parent Checked
        /// when all siblings are checked, otherwise Indeterminate; unchecking works the same way in
        /// reverse. The new state is then pushed down to every descendant.
        /// </summary>
        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
			// With auto-check disabled, the event is only forwarded and neither parents nor
			// children are touched.
			if(disableAutoCheck)
			{
				base.OnAfterCheck(e);
				return;
			}
			TreeNode node = e.Node;

			// The state is read from the native state image, so Indeterminate (3) can be told
			// apart from the Checked flag of TreeNode.
			NodeCheckState naState = GetNodeCheckState(node);
			if(naState == NodeCheckState.Checked)
			{
				if(node.Parent != null)
				{
					TreeNode father = node.Parent;
					NodeCheckState naFatherState = GetNodeCheckState(father);

					if(naFatherState == NodeCheckState.Indeterminate)
					{
						// check if the other child nodes are also checked
						bool checkFather = true;
						foreach(TreeNode tn in father.Nodes)
						{
							// TreeNode.Checked is true only for the Checked image, so a sibling
							// that is Indeterminate counts as not checked here.
							if(tn.Checked == false)
							{
								checkFather = false;
								break;
							}
						}
						if(checkFather)
							SetNodeCheckState(father, NodeCheckState.Checked);
					}
					else if(naFatherState == NodeCheckState.Unchecked) 
					{
						// if there's only one child node, then check it aswell, else mark third state
						if(father.Nodes.Count == 1)
						{
							SetNodeCheckState(father, NodeCheckState.Checked);
						}
						else
						{
							SetNodeCheckState(father, NodeCheckState.Indeterminate);
						}
					}
					UpdateAncestorCheckStates(father);
				}
				// set all child nodes to checked
				SetChildrenCheckState(node, NodeCheckState.Checked);
			}

			else if(naState == NodeCheckState.Unchecked)
			{
				if(node.Parent != null)
				{
					TreeNode father = node.Parent;
					NodeCheckState naFatherState = GetNodeCheckState(father);
					if(naFatherState == NodeCheckState.Checked)
					{
						// if there's only one child node, then uncheck it aswell, else mark third state
						if(father.Nodes.Count == 1)
						{
							SetNodeCheckState(father, NodeCheckState.Unchecked);
						}
						else
						{
							SetNodeCheckState(father, NodeCheckState.Indeterminate);
						}
					}
					else if(naFatherState == NodeCheckState.Indeterminate) 
					{
						// check if the other child nodes are also unchecked
						bool uncheckFather = true;
						foreach(TreeNode tn in father.Nodes)
						{
							if(tn.Checked == true)
							{
								uncheckFather = false;
								break;
							}
						}
						if(uncheckFather)
							SetNodeCheckState(father, NodeCheckState.Unchecked);
					}
					UpdateAncestorCheckStates(father);
				}
				// set all child nodes to unchecked
				SetChildrenCheckState(node, NodeCheckState.Unchecked);
			}

            // The base event fires last, so handlers already see the adjusted parent and child
            // states.
            base.OnAfterCheck(e);
        }

        /// <summary>
        /// Recursively checks or unchecks all child nodes via code (without user interaction)
        /// </summary>
        /// <param name="parent">the parent node</param>
        /// <param name="naState">state to set child nodes to</param>
        protected void SetChildrenCheckState(TreeNode parent, NodeCheckState naState)
        {
            //iterate through all child nodes
            foreach (TreeNode node in parent.Nodes)
            {
                //check/uncheck child node
                SetNodeCheckState(node, naState);
                //if child has children, iterate thru child's children
                if (node.Nodes.Count != 0)
                {
                    SetChildrenCheckState(node, naState);
                }
            } //end foreach node in parent.Nodes
        }

        /// <summary>
        /// Recomputes the state of every ancestor above node from its children.
        /// </summary>
        private void UpdateAncestorCheckStates(TreeNode node)
        {
            for (TreeNode p = node.Parent; p != null; p = p.Parent)
            {
                bool allChecked = true;
                bool allUnchecked = true;
                foreach (TreeNode tn in p.Nodes)
                {
                    NodeCheckState s = GetNodeCheckState(tn);
                    if (s != NodeCheckState.Checked) allChecked = false;
                    if (s != NodeCheckState.Unchecked) allUnchecked = false;
                }
                SetNodeCheckState(p, allChecked ? NodeCheckState.Checked :
                    (allUnchecked ? NodeCheckState.Unchecked : NodeCheckState.Indeterminate));
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // The Set/Get helpers below send messages to Handle, so they rely on the native
            // control existing.
            handleReady = true;
            // CCM_SETVERSION: use version 5 of the common controls
            WindowsAPI.SendMessage(Handle, 0x2007, 5, 0);
        }

        #endregion
		#region Properties
		/// <summary>
		/// Setting null sends a zero handle, which removes the state image list from the native
		/// control.
		/// </summary>
		public ImageList CheckStateImageList
		{
			set
			{
				checkStateImageList = value;
				SetStateImageList(value);
			}
			get
			{
				return checkStateImageList;
			}
		}
		public bool UseStateImages
		{
			set
			{
				useStateImages = value;
			}
			get
			{
				return useStateImages;
			}
		}
		public bool DisableAutoCheck
		{
			set
			{
				disableAutoCheck = value;
			}
			get
			{
				return disableAutoCheck;
			}
		}
		public bool ReadOnlyChecks
		{
			get
			{
				return readOnlyChecks;
			}
			set
			{
				readOnlyChecks = value;
			}
		}
		/// <summary>
		/// Writes the state image index straight through TVM_SETITEM; the numeric value of
		/// NodeCheckState is the image index, so the state image list needs its images in the enum
		/// order.
		/// </summary>
		public void SetNodeCheckState(TreeNode node, NodeCheckState naState)
		{
			// the node may have no handle; it is ignored then
			try
			{
				// Node.Handle throws when the node is not attached to a created tree, and such
				// nodes are skipped silently.
				IntPtr hDummy = node.Handle;
			}
			catch (Exception)
			{
				return;
			}
			TVITEM tviChild = new TVITEM();
			tviChild.hItem = node.Handle;
			tviChild.mask = 0x18; // TVIF_STATE | TVIF_HANDLE
			tviChild.stateMask = 0xF000; // TVIS_STATEIMAGEMASK
			tviChild.state = WindowsAPI.INDEXTOSTATEIMAGEMASK((int)naState);
			WindowsAPI.SendMessage(Handle, TreeViewMessages.SETITEM,
				0, ref tviChild);
		}

		/// <summary>
		/// Returns None when the node has no native item, so callers treat detached nodes as
		/// neither checked nor unchecked.
		/// </summary>
		public NodeCheckState GetNodeCheckState(TreeNode node)
		{
			try
			{
				IntPtr hDummy = node.Handle;
			}
			catch (Exception)
			{
				return NodeCheckState.None;
			}
			TVITEM tviChild = new TVITEM();
			tviChild.hItem = node.Handle;
			tviChild.mask = 0x18; // TVIF_STATE | TVIF_HANDLE
			tviChild.stateMask = 0xF000; // TVIS_STATEIMAGEMASK

			WindowsAPI.SendMessage(Handle, TreeViewMessages.GETITEM,
				0, ref tviChild);

			return (NodeCheckState)
				WindowsAPI.STATEIMAGEMASKTOINDEX(tviChild.state);
		}

		public void CheckNodes(ArrayList al)
		{
			foreach(TreeNode node in al)
			{
				SetNodeCheckState(node, NodeCheckState.Checked);
			}

		}

		public void UpdateCheckStates()
		{
			UpdateCheckStates(Nodes);
		}

		/// <summary>
		/// Works bottom-up: each parent is set from its children before its own state is read. It
		/// returns Checked only if every node is Checked and Unchecked only if every node is
		/// Unchecked; any mix, any None or Indeterminate node, or an empty collection gives
		/// Indeterminate.
		/// </summary>
		protected NodeCheckState UpdateCheckStates(TreeNodeCollection nodes)
		{
			bool c1 = false;
			bool c2 = false;
			bool c3 = false;
			// iterate through all child nodes
			foreach(TreeNode node in nodes)
			{
				if(node.Nodes.Count>0)
				{
					// The recursion has to finish before the parent's state is read, or the parent
					// would report its stale image.
					SetNodeCheckState(node, UpdateCheckStates(node.Nodes));
				}
				NodeCheckState currentstate = GetNodeCheckState(node);
				if(currentstate == NodeCheckState.Unchecked) c2 = true;
				else if(currentstate == NodeCheckState.Checked) c3 = true;
				else c1 = true;
			}
			if(c3 && !(c1|c2))
				return NodeCheckState.Checked;
			if(c2 && !(c1|c3))
				return NodeCheckState.Unchecked;
			return NodeCheckState.Indeterminate;
		}
		#endregion

		#region my addon

		/// <summary>
		/// The overlay index is stored in the overlay bits of the item state; hiding writes index
		/// 0, which clears the overlay.
		/// </summary>
		public void SetOverlayImage(TreeNode node, int overlayimageIndex, bool show)
		{
            // the node may have no handle; it is ignored then
            try
            {
                IntPtr hDummy = node.Handle;
            }
            catch (Exception)
            {
                return;
            }

			TVITEM tviChild = new TVITEM();
			tviChild.hItem = node.Handle;
			tviChild.mask = 0x18; // TVIF_STATE | TVIF_HANDLE
			tviChild.stateMask = 0x0F00; // TVIS_OVERLAYMASK
			tviChild.state = WindowsAPI.INDEXTOOVERLAYMASK(show?overlayimageIndex:0);
			WindowsAPI.SendMessage(Handle, TreeViewMessages.SETITEM,
				0, ref tviChild);

		}

		protected void SetStateImageList(ImageList il)
		{
			// setzt die ImageList im Treeview
			IntPtr ptr = IntPtr.Zero;
			if (il != null)
				ptr = il.Handle;
			// TVM_SETIMAGELIST, TVSIL_STATE
			WindowsAPI.SendMessage(Handle, 0x1109, 2, ptr);
		}
		#endregion

		#region Multiselect

		private bool multiSelect = false;

        public bool MultiSelect
        {
            get { return multiSelect; }
            set { multiSelect = value; }
        }
		private TreeNode lastBeforeSelectNode;
		private TreeNode anchorNode;
		private System.Collections.ArrayList selectedNodes = new System.Collections.ArrayList();
		private int selectionLevel;

		/// <summary>
		/// Drops nodes no longer in a tree and sorts by Index. Index is only relative to a node's
		/// own parent, so the order holds for nodes on one level, which the selection logic keeps.
		/// </summary>
		public System.Collections.Generic.List<TreeNode> GetSelectedNodes()
		{
			// Konvertiert die Auswahl in eine Liste im Treeview dargestellter Einträge
			System.Collections.Generic.List<TreeNode> list = new System.Collections.Generic.List<TreeNode>(selectedNodes.Count);

			foreach (TreeNode node in selectedNodes)
				if (node.TreeView != null)
					list.Add(node);

			list.Sort(
				delegate(TreeNode tn1, TreeNode tn2)
					{
						return tn1.Index - tn2.Index;
					}
				);

			return list;
		}

		public void ClearSelection()
		{
			// selektion aufheben
			UnhighlightSelection();
			selectedNodes.Clear();
		}

		/// <summary>
		/// A Ctrl-click on a node that is already selected removes it from the selection and
		/// cancels the native selection, so focus does not move to it.
		/// </summary>
		protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
		{
			base.OnBeforeSelect (e);

            if (!multiSelect)
                return;

			bool bCtrl  = ((Control.ModifierKeys & Keys.Control) == Keys.Control);
			bool bShift = ((Control.ModifierKeys & Keys.Shift) == Keys.Shift);
			if (bCtrl && selectedNodes.Contains(e.Node))
			{
				// selektion ändern:
                UnhighlightSelection();

				selectedNodes.Remove(e.Node);
				
				HighlightSelection();
				// Auswahl des Knotens abbrechen
				e.Cancel = true;
				return;
			}

			lastBeforeSelectNode = e.Node;
			// Shift keeps the existing anchor so a range can be extended; otherwise the clicked
			// node becomes the new anchor.
			if (!bShift || selectedNodes.Count == 0)
				anchorNode = e.Node;
		}

		/// <summary>
		/// Multi-select keeps selectedNodes as the source of truth and redraws the TVIS_SELECTED
		/// bits by hand, because the native tree shows only one selected item.
		/// </summary>
		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
            if (!multiSelect)
            {
                selectedNodes.Clear();
                base.OnAfterSelect(e);
                return;
            }

            // A node already removed from its tree ends the multi-selection instead of being
            // highlighted.
            if (e.Node != null && e.Node.TreeView == null)
            {
                selectedNodes.Clear();
                base.OnAfterSelect(e);
                return;
            }

			// ist die entsprechende Taste schon gedrückt?
			bool bCtrl  = ((Control.ModifierKeys & Keys.Control) == Keys.Control);
			bool bShift = ((Control.ModifierKeys & Keys.Shift) == Keys.Shift);
			// anchorNode is dereferenced without a null check; it is set in OnBeforeSelect, so
			// this path relies on that having run first.
			if (bCtrl && bShift && anchorNode.TreeView != null)
			{
				TreeNode curSel = anchorNode;
				TreeNode curFoc = e.Node;

				// When one end is an ancestor of the other, no level range can be built, and the
				// selection restarts at the clicked node.
				bool bEndFound = IsAncestorOrSelf(curSel, curFoc);
				if (!bEndFound)
				{
					//also mal andersrum prüfen
					bEndFound = IsAncestorOrSelf(curFoc, curSel);
					if (bEndFound)
					{
						TreeNode help = curSel;
						curSel = curFoc;
						curFoc = help;
					}
				}

				if (bEndFound)
				{
                    UnhighlightSelection();

					// wurde eine neue Selektion erstellt, muss auch die Liste neu erstellt werden
					selectedNodes.Clear();
					selectedNodes.Add(e.Node);
				}
				else if ((curSel.Parent == null && curFoc.Parent == null) || 
					(curSel.Parent != null && curSel.Parent.Nodes.Contains(curFoc)))
				{
					//Alles in dieser Ebene zwischen von und bis wird selektiert
					int nIdx1 = curSel.Index;
					int nIdx2 = curFoc.Index;

					//umgekehrte suchrichtung
					if (nIdx2 < nIdx1)
					{
						TreeNode help = curSel;
						curSel = curFoc;
						curFoc = help;

						nIdx1 = curSel.Index;
						nIdx2 = curFoc.Index;
					}

					TreeNode tn = curSel;

					// Walks NextNode from the lower index to the higher; the last node is added
					// after the loop so the end node is included exactly once. Example: indices 2
					// to 5 add 2, 3, 4 in the loop and 5 afterwards.
					for ( ; nIdx1 < nIdx2; ++nIdx1)
					{
						if (!selectedNodes.Contains(tn))
							selectedNodes.Add(tn);
						tn = tn.NextNode;
					}

					// With Ctrl+Shift the range is added to the existing selection, so tn is only
					// added if it is not already selected.
					if (!selectedNodes.Contains(tn))
						selectedNodes.Add(tn);
				}
				else
				{
					//keine gemeinsame Ebene gefunden, die auswahl neu starten
					UnhighlightSelection();

					selectedNodes.Clear();
					selectedNodes.Add(e.Node);
				}

				selectionLevel = GetNodeLevel(e.Node);
				HighlightSelection();
				anchorNode = e.Node;
			}
			else if (bCtrl)
			{
				if (!selectedNodes.Contains(e.Node))
				{
					// Ctrl-adding a node on a different depth discards the old selection, because
					// selections never span levels.
					if (selectionLevel != GetNodeLevel(e.Node))
					{
                        UnhighlightSelection();

						selectedNodes.Clear();
						selectionLevel = GetNodeLevel(e.Node);
					}
					//zur auswahl hinzufügen
					selectedNodes.Add(e.Node);
				}
				else
				{
					//auswahl entfernen
                    UnhighlightSelection();

					selectedNodes.Remove(e.Node);
				}
                
                //die festgelegte selektion wiederholen
				HighlightSelection();
			}
			else if (bShift && anchorNode.TreeView != null)
			{
				TreeNode curSel = anchorNode;
				TreeNode curFoc = e.Node;

				bool bEndFound = IsAncestorOrSelf(curSel, curFoc);
				if (!bEndFound)
				{
					//also mal andersrum prüfen
					bEndFound = IsAncestorOrSelf(curFoc, curSel);
					if (bEndFound)
					{
						TreeNode help = curSel;
						curSel = curFoc;
						curFoc = help;
					}
				}

				if (bEndFound)
				{
				// wurde eine neue Selektion erstellt, muss auch die Liste neu erstellt werden
                    UnhighlightSelection();

					selectedNodes.Clear();
					selectedNodes.Add(e.Node);
				}
				else if ((curSel.Parent == null && curFoc.Parent == null) || 
					(curSel.Parent != null && curSel.Parent.Nodes.Contains(curFoc)))
				{
					//Alles in dieser Ebene zwischen von und bis wird selektiert
					int nIdx1 = curSel.Index;
					int nIdx2 = curFoc.Index;

					//umgekehrte suchrichtung
					if (nIdx2 < nIdx1)
					{
						TreeNode help = curSel;
						curSel = curFoc;
						curFoc = help;

						nIdx1 = curSel.Index;
						nIdx2 = curFoc.Index;
					}

					TreeNode tn = curSel;
					// Plain Shift replaces the selection with the range, unlike Ctrl+Shift, which
					// adds to it.
					UnhighlightSelection();

					selectedNodes.Clear();
					for ( ; nIdx1 < nIdx2; ++nIdx1)
					{
						if (!selectedNodes.Contains(tn))
							selectedNodes.Add(tn);
						tn = tn.NextNode;
					}
					
					selectedNodes.Add(tn);
				}
				else
				{
					//keine gemeinsame Ebene gefunden, die auswahl neu starten
					UnhighlightSelection();

					selectedNodes.Clear();
					selectedNodes.Add(e.Node);
				}

				selectionLevel = GetNodeLevel(e.Node);
				HighlightSelection();
			}
			else
			{
				if (selectedNodes != null && selectedNodes.Count > 0)
				{
                    UnhighlightSelection();

					selectedNodes.Clear();
				}

				selectedNodes.Add(e.Node);
				selectionLevel = GetNodeLevel(e.Node);
				HighlightSelection();
			}

			base.OnAfterSelect(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
		}

		/// <summary>
		/// Raises OnAfterSelect by hand in addition to setting SelectedNode, so the multi-select
		/// state is updated even when code changes the selection.
		/// </summary>
		public void SelectNode(TreeNode node)
		{
			TreeViewEventArgs n = new TreeViewEventArgs(node);
			SelectedNode = node;
			OnAfterSelect(n);
		}
		/// <summary>
		/// Depth counted from the roots: a root is 0, and its child is 1.
		/// </summary>
		protected int GetNodeLevel(TreeNode node)
		{
			//levelbestimmung
			int nLvl = 0;
			for (; node.Parent != null; node = node.Parent)
			   nLvl++;
			return nLvl;
		}

		/// <summary>
		/// Walks up from node through its parents; found is evaluated after each step, so node
		/// itself is only matched by the equality check above.
		/// </summary>
		private bool IsAncestorOrSelf(TreeNode ancestor, TreeNode node)
		{
			if (ancestor == node)
				return true;

			TreeNode j = node;
			bool found = false;
			for (; j != null && !found; j = j.Parent, found = j == ancestor)
			{}

			return found;
		}

		/// <summary>
		/// Guards against nodes that belong to no tree or have no native item, both of which would
		/// make Handle unusable.
		/// </summary>
		public void SetNodeSelected(TreeNode node, bool selected)
		{
			//Sicherheitsvorkehrungen
			if (node.Parent == null && Nodes.Contains(node) == false)
				return;

			if (node.TreeView == null)
				return;

			// the node may have no handle; it is ignored then
			try
			{
				IntPtr hDummy = node.Handle;
			}
			catch (Exception)
			{
				return;
			}

			TVITEM tviChild = new TVITEM();
			tviChild.hItem = node.Handle;
			tviChild.mask = 0x18; // TVIF_STATE | TVIF_HANDLE
			tviChild.stateMask = 0x0002; // TVIS_SELECTED
			tviChild.state = selected ? 0x0002 : 0;


			WindowsAPI.SendMessage(Handle, TreeViewMessages.SETITEM,
				0, ref tviChild);
		}


		private void HighlightSelection()
		{
			//die festgelegte selektion wiederholen
			foreach (TreeNode node in selectedNodes)
				SetNodeSelected(node, true);
		}
		/// <summary>
		/// Checks only the first entry: if it has left the tree, the whole unhighlight is skipped.
		/// </summary>
		private void UnhighlightSelection()
		{
			if (selectedNodes.Count == 0)
				return;
			if (((TreeNode)selectedNodes[0]).TreeView == null)
				return;
            foreach (TreeNode node in selectedNodes)
                SetNodeSelected(node, false);
        }

		/// <summary>
		/// The node is removed from the selection first so that no detached node stays listed.
		/// </summary>
		public void RemoveNode(TreeNode node)
		{
			selectedNodes.Remove(node);
			if (node.Parent != null)
				node.Parent.Nodes.Remove(node);
			else
				Nodes.Remove(node);
		}
		private void AddNodesRecursive(TreeNodeCollection nl)
		{
			foreach (TreeNode n in nl)
			{
				selectedNodes.Add(n);
				if (n.Nodes.Count > 0)
					AddNodesRecursive(n.Nodes);
			}
		}

		#endregion //multiselect
	}

    /// <summary>
    /// Values match the native state image indices; 0 means no state image.
    /// </summary>
    public enum NodeCheckState
    {
        None = 0,
        Unchecked = 1,
        Checked = 2,
        Indeterminate = 3
    }
}
