using Crownwood.DotNetMagic.Controls;

namespace qualelia.Utility
{
	/// <summary>Utility class for synchronizing checkboxes in a TreeControl.</summary>
	/// <remarks>
	///  <para>
	///  In a <see cref="TreeControl"/> the check boxes do not synchronize with their
	///  parent or child nodes (they are independent). This class adds this synchronization
	///  to a TreeControl.
	///  </para>
	/// </remarks>
	internal class TreeCheckBoxProcessor
	{
		private TreeControl tree;
		/// <summary>
		/// This starts true so that the constructor's switch to false passes the equality guard and
		/// attaches the handler.
		/// </summary>
		private bool bIgnoreCheckChange = true;


		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="tree"></param>
		public TreeCheckBoxProcessor(TreeControl tree)
		{
			this.tree = tree;
			// only call the AfterCheck delegates
			IgnoreCheckChange = false;
		}


		/// <summary>
		/// True if check changes should be ignored, False if they are synchronized.
		/// </summary>
		public bool IgnoreCheckChange
		{
			get { return bIgnoreCheckChange; }
			set
			{
				// The guard keeps the handler from being attached or detached twice.
				if (bIgnoreCheckChange == value)
					return;
				
				bIgnoreCheckChange = value;
				if (bIgnoreCheckChange)
					tree.AfterCheck -= new NodeEventHandler(tree_AfterCheck);
				else
					tree.AfterCheck += new NodeEventHandler(tree_AfterCheck);
			}
		}

		private void tree_AfterCheck(TreeControl tc, NodeEventArgs e)
		{
			if (bIgnoreCheckChange)
				return;

			// The handler is detached while child and parent states change, so those changes don't
			// re-enter it.
			IgnoreCheckChange = true;

			// synchronize checkboxes of child nodes
			CheckChildNodes(e.Node, e.Node.Checked);
			if (e.Node.Parent != null)
				UpdateCheckStateNode(e.Node.Parent);

			IgnoreCheckChange = false;
		}


		/// <summary>
		/// Unchecks all nodes.
		/// </summary>
		public void UncheckAllNodes()
		{
			IgnoreCheckChange = true;

			UncheckNodes(tree.Nodes);

			IgnoreCheckChange = false;
		}


		// very specific recursion function
		// unchecks the children as well if the checkbox needs to be unchecked
		private void UncheckNodes(NodeCollection nodes)
		{
			foreach (Node node in nodes)
			{
				// Nodes that are already unchecked are skipped together with their subtrees, so
				// their children keep their state.
				if (node.CheckState != CheckState.Unchecked)
				{
					node.CheckState = CheckState.Unchecked;

					if (node.Nodes.Count > 0) // do child nodes as well
						UncheckNodes(node.Nodes);
				}
			}
		}



		/// <summary>Checks all parent node checkboxes</summary>
		/// <remarks>
		///  The state of a parent node is determied by the state of the child nodes.
		/// </remarks>
		public void UpdateChecks()
		{
			bool oldIgnore = IgnoreCheckChange;
			IgnoreCheckChange = true;

			// update checkboxes
			UpdateChecksForNodes(tree.Nodes);

			IgnoreCheckChange = oldIgnore;
		}


		// recursive function to set state of the checkboxes
		protected CheckState UpdateChecksForNodes(NodeCollection nodes)
		{
			// set check boxes
			bool anyUnchecked = false;
			// The result is Indeterminate if any child is indeterminate or children are both
			// checked and unchecked. An empty collection gives Checked.
			bool mixed = false;
			bool twostate = false;

			foreach (Node loop in nodes)
			{
				// Only nodes with children are overwritten. Leaf states are kept as they are.
				if (loop.Nodes.Count > 0)
					loop.CheckState = UpdateChecksForNodes(loop.Nodes);

				switch (loop.CheckState)
				{
					case CheckState.Unchecked:
						anyUnchecked = true;
						break;

					case CheckState.Checked:
						mixed = true;
						break;

					default:
						twostate = true;
						break;
				}
			}

			if (twostate || (mixed && anyUnchecked))
				return CheckState.Indeterminate;
			else if (anyUnchecked)
				return CheckState.Unchecked;
			else
				return CheckState.Checked;
		}


		private void CheckChildNodes(Node parentNode, bool bCheck)
		{
			foreach (Node node in parentNode.Nodes)
			{
				node.Checked = bCheck;
				if (node.Nodes.Count > 0)
					CheckChildNodes(node, bCheck);
			}
		}


		private void UpdateCheckStateNode(Node node)
		{
			CheckState oldState = node.CheckState;

			int nrChecked = 0;
			int nrIndeterminate = 0;
			foreach (Node childNode in node.Nodes)
			{
				switch (childNode.CheckState)
				{
					case CheckState.Indeterminate:
						nrIndeterminate++;
						break;
					case CheckState.Checked:
						nrChecked++;
						break;
				}
			}

			// The node is Unchecked when no child is checked or indeterminate, and Checked only
			// when all of them are checked.
			if (nrChecked == 0 && nrIndeterminate == 0)
				node.CheckState = CheckState.Unchecked;
			else if (nrChecked == node.Nodes.Count && nrIndeterminate == 0)
				node.CheckState = CheckState.Checked;
			else
				node.CheckState = CheckState.Indeterminate;

			// The walk up the tree stops as soon as a node's state is unchanged.
			if (oldState != node.CheckState && node.Parent != null)
				UpdateCheckStateNode(node.Parent);
		}
	}
}
