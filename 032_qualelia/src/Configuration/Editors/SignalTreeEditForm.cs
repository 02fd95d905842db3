/*
 * Shows a borderless signal tree as a pick list and hides itself as soon as the user chooses an
 * entry. Init supplies the config and filter, and the mode it sets decides whether a chosen node
 * must carry a CSignal or a technostring section. A single click on a new entry, or any
 * double-click, records the choice, sets SelectionDone and hides the form. Losing focus without a
 * choice hides it too. Callers read SelectionDone and SelectedSignal once the form is hidden, and
 * activating it again clears SelectionDone.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia;
using qualelia.Data;
using qualelia.IoConfiguration;
using qualelia.Plugins;
using qualelia.Utility;

using Crownwood.DotNetMagic.Docking;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Common;
using cytaRio.Shared.Gui.Controls.Tree;

namespace Configuration.Editors
{
	/// <summary>
	/// Summary description for SignalTreeEditForm.
	/// </summary>
	public class SignalTreeEditForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;
		protected cytaRio.Shared.Gui.Controls.Tree.CSignalTreeEx signalTree;
		
		private bool m_ioConfigMode;

		/// <summary>
		/// Last chosen signal. A single click on a node whose signal equals this one does not close
		/// the form.
		/// </summary>
		private CSignal m_selectedSignal = null;
		private qualelia.IoConfiguration.CTechnostringConfig.CTechnostringSection m_selectedSection = null;
		private string m_sectionName;
		/// <summary>
		/// Set by a choice and cleared on every activation, so after the form hides it tells a real
		/// choice apart from focus loss.
		/// </summary>
		private bool m_selectionDone;
		
        public SignalTreeEditForm()
        {
            m_ioConfigMode = true;
            m_sectionName = "";

            InitializeComponent();

            //signalTree fills parent
            signalTree = new cytaRio.Shared.Gui.Controls.Tree.CSignalTreeEx();
            signalTree.Dock = DockStyle.Fill;

            // The tree is created here rather than in InitializeComponent, and adding it to
            // Controls ties its disposal to the form.
            this.Controls.Add(signalTree);

            signalTree.Tree.AfterSelect += OnTreeAfterSelect;
            signalTree.Tree.DoubleClick += OnTreeDoubleClick;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// SignalTreeEditForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(292, 266);
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
            this.Name = "SignalTreeEditForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "SignalTreeEditForm";
			this.ResumeLayout(false);

		}
		#endregion

		public bool IoConfigMode {
			get {return m_ioConfigMode;}
		}
		public void Init(qualelia.IoConfiguration.CIoConfig config, bool ioConfigMode, SignalTreeFilter filter) {
			m_ioConfigMode = ioConfigMode;
      
			signalTree.Filter = filter;
			signalTree.Config = config;

			// Only the first root is expanded, and only if assigning the config left the tree with
			// nodes.
			if (signalTree.Tree.Nodes.Count > 0)
				signalTree.Tree.Nodes[0].Expand();
		}
		public void AddSpecialNode(ulong signalId, string name, int groupIndex)
		{
			signalTree.AddSpecialNode(signalId, name, groupIndex);
		}

		public qualelia.IoConfiguration.CSignal SelectedSignal {
			get {return m_selectedSignal;}
		}
		/// <summary>
		/// Select the given signal within the tree
		/// </summary>
		public void SelectSignal(qualelia.SignalId signalId)
		{
			Crownwood.DotNetMagic.Controls.Node node =
				signalTree.GetSignalNode(signalId);

			if (node != null)
			{
				// Storing the signal before selecting means any AfterSelect that the selection
				// raises finds the same signal and leaves the form open.
				m_selectedSignal = node.Tag as CSignal;

				// select it
				node.Select();
			}
			else
			{
				// choose signal from all unfiltered signals not possible
				// remove selection
				signalTree.Tree.SelectedNode = null;
			}
		}
		
		public bool SelectionDone {
			get {return m_selectionDone;}
		}
		private void OnTreeAfterSelect(Crownwood.DotNetMagic.Controls.TreeControl sender, Crownwood.DotNetMagic.Controls.NodeEventArgs e) {
			OnNodeChosen(e.Node, false);
		}
		private void OnTreeDoubleClick(object sender, System.EventArgs e) {
			OnNodeChosen(signalTree.Tree.SelectedNode, true);
		}
		private void OnNodeChosen(Crownwood.DotNetMagic.Controls.Node node, bool doubleClicked) {
			if (node == null) return;
			if (m_ioConfigMode) {
				CSignal signal = node.Tag as CSignal;
				if (signal == null) return;
				// A single click closes only on a different entry; a double-click uses the current
				// selection and closes even when it is unchanged.
				if (doubleClicked || signal != m_selectedSignal) {
					m_selectedSignal = signal;
					m_selectionDone = true;
					this.Hide();
				}
			}
			else {
        qualelia.IoConfiguration.CTechnostringConfig.CTechnostringSection docu = node.Tag as qualelia.IoConfiguration.CTechnostringConfig.CTechnostringSection;
				if (docu == null) return;
				if (doubleClicked || docu != m_selectedSection) {
					m_selectedSection = docu;
					m_sectionName = node.Key as string;
					// Strips three leading characters and one trailing character from the node
					// key, e.g. the nine-character key 'abcPump1z' gives Substring(3, 5) =
					// 'Pump1'; the key must be a string of at least four characters.
					m_sectionName = m_sectionName.Substring(3, m_sectionName.Length - 4);
					m_selectionDone = true;
					this.Hide();
				}
			}
		}

		protected override void OnActivated(EventArgs e) {
			base.OnActivated (e);
			m_selectionDone = false;
		}
		protected override void OnDeactivate(EventArgs e) {
			base.OnDeactivate (e);
			// Focus leaving without a choice dismisses the form like a popup, with SelectionDone
			// left false.
			if (!m_selectionDone) this.Hide();
		}
	}
}
