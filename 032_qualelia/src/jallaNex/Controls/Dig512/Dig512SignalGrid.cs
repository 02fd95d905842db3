/*
 * Supplies the grid and popup editor for showing and assigning digital I/O signals.
 * Dig512SignalGrid chooses master-grid columns from an EtherCAT flag and a header flag, and it
 * activates a connector's signals when that connector's symbol, direction or address is edited.
 * TechnoStringTree builds a tree of enabled technostring sections keyed by SignalId.
 * RepositoryItemTextSignalEdit registers the popup editor and holds one such tree, and
 * TextSignalEditPainter asks that tree for the text and icon of the cell's SignalId. The static
 * IsInitializing flag is shared by all trees and makes the next lookup rebuild its tree.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Registrator;
using qualelia;
using qualelia.Controls;
using qualelia.IoConfiguration;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using Crownwood.DotNetMagic.Controls;
using qualelia.Data;
using qualelia.Utility.Controls.Grid;
using DevExpress.XtraEditors;
using qualelia.Utility;
using qualelia.LocalizedStrings;
using System.Collections.Generic;
using qualelia.Controls.Grid.EditItems;

namespace jallaNex.Controls.Dig512
{
	class Dig512SignalGrid : qualelia.Utility.Controls.Grid.Dig512SignalGrid
	{
		/// <summary>
		/// Current mode flags. SetEtherCATMode compares new values against them, so the views are
		/// rebuilt only when a flag really changes.
		/// </summary>
		private bool ecat;
		private bool headerComment;

		public Dig512SignalGrid() { }

		/// <summary>
		/// Stores both flags before rebuilding, because SetupMasterView reads them. It then
		/// rebuilds the master view, the child view and the handlers, in that order.
		/// </summary>
		public void SetEtherCATMode(bool isEtherCAT, bool hasHeader)
		{
			if (isEtherCAT == ecat && hasHeader == headerComment)
				return;

			ecat = isEtherCAT;
            headerComment = hasHeader;
			SetupMasterView();
			SetupChildView();
			SetupGridHandlers();
		}

		protected override void SetupMasterView()
		{
			masterView = new GridColumnLayout();
			// There are four layouts. EtherCAT shows Symbol in place of Direction and Address, and
			// the header flag adds a Default column. Each set of width fractions sums to 1.00, for
			// example 0.43+0.43+0.08+0.06, so keep that sum when adding or resizing a column.
			if (ecat)
			{
                if (headerComment)
                {
                    //Connector	    Symbol	    Default	    Active
                    //0,43	        0,43	    0,08	    0,06
                    //1.00

                    masterView.Setup(new CGridColumnDescriptor[]
                    {
                        new CGridColumnDescriptor("Name", "Connector", GridEditType.Label, 0.43f),
                        new CGridColumnDescriptor("Symbol", "Symbol", GridEditType.SymbolLabel, 0.43f),
                        new CGridColumnDescriptor("DefaultValue", "DefaultValueShort", GridEditType.ByteLabel, 0.08f),
                        new CGridColumnDescriptor("Active", "Active", GridEditType.ActiveLabel, 0.06f)
                    });
                }
                else
                {
                    //Connector	    Symbol	    Active
                    //0,47	        0,47	    0,06
                    //1.00

                    masterView.Setup(new CGridColumnDescriptor[]
                    {
                        new CGridColumnDescriptor("Name", "Connector", GridEditType.Label, 0.47f),
                        new CGridColumnDescriptor("Symbol", "Symbol", GridEditType.SymbolLabel, 0.47f),
                        new CGridColumnDescriptor("Active", "Active", GridEditType.ActiveLabel, 0.06f)
                    });
                }
            }
			else
			{
                if (headerComment)
                {
                    //Signal	    Direction	Address	    Default	    Active
                    //0.66	        0.10	    0.10	    0.08	    0.06
                    //1.00

                    masterView.Setup(new CGridColumnDescriptor[]
                    {
                        new CGridColumnDescriptor("Name", "Connector", GridEditType.Label, 0.66f),
                        new CGridColumnDescriptor("DirectionAsString", "Direction", GridEditType.DirectionLabel, 0.10f),
                        new CGridColumnDescriptor("LogicalAddress", "Address", GridEditType.AddressLabel, 0.10f),
                        new CGridColumnDescriptor("DefaultValue", "DefaultValueShort", GridEditType.ByteLabel, 0.08f),
                        new CGridColumnDescriptor("Active", "Active", GridEditType.ActiveLabel, 0.06f)
                    });
                }
                else
                {
                    //Signal	    Direction	Address	    Active
                    //0.74	        0.10	    0.10	    0.06
                    //1.00

                    masterView.Setup(new CGridColumnDescriptor[]
                    {
                        new CGridColumnDescriptor("Name", "Connector", GridEditType.Label, 0.74f),
                        new CGridColumnDescriptor("DirectionAsString", "Direction", GridEditType.DirectionLabel, 0.10f),
                        new CGridColumnDescriptor("LogicalAddress", "Address", GridEditType.AddressLabel, 0.10f),
                        new CGridColumnDescriptor("Active", "Active", GridEditType.ActiveLabel, 0.06f)
                    });
                }
			}

		}

		protected override void MasterGridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			if (sender == masterGridView && !inInit)
			{
				string fieldName = e.Column.FieldName;
				// An edit to one of these three fields on an EtherCATConnector row activates the
				// connector's signals and returns without calling the base handler. Any other
				// field, row type or sender, or any edit made while inInit is set, goes to the
				// base handler.
				if (fieldName == "Symbol" || fieldName == "DirectionAsString" || fieldName == "LogicalAddress")
				{
					// Special case for when changing Symbol, DirectionAsString or LogicalAddress of an EtherCATConnector => activate all signals belonging to it
					EtherCATConnector connector = masterGridView.GetRow(e.RowHandle) as EtherCATConnector;
					if (connector != null)
					{
						// The foreach casts each item returned by GetSignals to EtherCATSignal.
						foreach (EtherCATSignal signal in ((CDig512Connector)connector).GetSignals())
						{
							signal.Active = true;
						}

						// Only an expanded row has a detail view, and relayout makes it show the
						// new Active values.
						if (masterGridView.GetDetailView(e.RowHandle, 0) is GridView gridView) // We are on an expanded row and we selected a symbol
						{
							gridView.LayoutChanged();
						}
						return;
					}
				}
			}

			base.MasterGridView_CellValueChanged(sender, e);
		}
	}

	/// <summary>
	/// Setting Config rebuilds the tree. Dispose unhooks the shared SignalTreeImageList.List from
	/// the tree before the base dispose runs.
	/// </summary>
	class TechnoStringTree : UserControl
	{
		private TreeControl m_tree;
		private CGlobalTechnostringConfig m_config;

		public TechnoStringTree()
		{
			m_tree = new TreeControl();
			m_tree.Dock = DockStyle.Fill;
			m_tree.ImageList = SignalTreeImageList.List;
			m_tree.SelectMode = SelectMode.Single;
			m_tree.LabelEdit = false;
			this.Controls.Add(m_tree);
		}

		public TreeControl Tree
		{
			get { return m_tree; }
		}

		protected override void Dispose(bool disposing)
		{
			m_tree.ImageList = null;
			base.Dispose(disposing);
		}

		public CGlobalTechnostringConfig Config
		{
			get { return m_config; }
			set
			{
				m_config = value;
				BuildTree();
			}
		}

		/// <summary>
		/// The Unassigned node is added first, even when the config is null. A technostring appears
		/// only if it is enabled and has at least one section. Each section node gets the text
		/// "ModuleNr:index: name" and the key SignalId(ModuleNr, index, false); module 3, section 1
		/// named Pump gives "3:1: Pump". Technostring nodes are given no Key here.
		/// </summary>
		private void BuildTree()
		{
			m_tree.Nodes.Clear();
			m_tree.Nodes.Add(new Node(ShortStr.Unassigned, (int)ImageEnum.NotConnected)).Key = SignalId.Unassigned;
			if (m_config == null)
				return;

			foreach (CTechnostringConfig ts in m_config.Technostrings)
			{
				if (!ts.Enabled)
					continue;

				Node tsNode = new Node($"{ts.ModuleNr}. {ts.Name}", (int)ImageEnum.SubCard);
				tsNode.Tag = ts;
				for (int s = 0; s < ts.Sections.Count; ++s)
				{
					var sect = ts.Sections[s] as CTechnostringConfig.CTechnostringSection;
					Node sectNode = new Node($"{ts.ModuleNr}:{s}: {sect.Name}", (int)ImageEnum.IlDig);
					sectNode.Tag = sect;
					sectNode.Key = new SignalId(ts.ModuleNr, s, false);     //note : real value of output will never be inverted, only used to identify signal
					tsNode.Nodes.Add(sectNode);
				}

				if (tsNode.Nodes.Count > 0)
					m_tree.Nodes.Add(tsNode);
			}
		}

		/// <summary>
		/// Returns false when nothing is selected or when the selected node's Key is not a
		/// SignalId.
		/// </summary>
		public bool HasSelection()
		{
			Node selectedNode = m_tree.SelectedNode;
			return selectedNode != null && selectedNode.Key is SignalId;
		}

		public SignalId SignalIdSelection
		{
			get
			{
				Node selectedNode = m_tree.SelectedNode;
				// Falls back to Unassigned, never null.
				if (selectedNode == null || !(selectedNode.Key is SignalId))
					return SignalId.Unassigned;
				return (SignalId)selectedNode.Key;
			}
			set
			{
				// The static flag is cleared by whichever tree reads it first, so only that tree
				// rebuilds. An empty tree is also rebuilt before the lookup.
				if (RepositoryItemTextSignalEdit.IsInitializing || m_tree.Nodes.Count == 0)
				{
					RepositoryItemTextSignalEdit.IsInitializing = false;
					BuildTree();
				}

				// If no node has this key, the selection becomes null.
				Node n = m_tree.GetNodeFromKey(value);
				m_tree.SelectedNode = n;
			}
		}

		/// <summary>
		/// On a match, returns true with the node's icon and text, with the leading
		/// "ModuleNr:SignalNr:" replaced by id.ToString(), so "3:1: Pump" becomes id.ToString()
		/// followed by " Pump". An unknown id gives its own string, the NotConnectedNo icon and
		/// false.
		/// </summary>
		public bool GetItemInfo(SignalId id, out string text, out Image image)
		{
			if (RepositoryItemTextSignalEdit.IsInitializing)
			{
				RepositoryItemTextSignalEdit.IsInitializing = false;
				BuildTree();
			}

			Node n = m_tree.GetNodeFromKey(id);
			if (n != null)
			{
				string prefix = $"{id.ModuleNr}:{id.SignalNr}:";
				text = n.Text.Replace(prefix, id.ToString());
				image = SignalTreeImageList.List.Images[n.ImageIndex];
				return true;
			}
			else
			{
				text = id.ToString();
				image = SignalTreeImageList.List.Images[(int)ImageEnum.NotConnectedNo];
				return false;
			}
		}
	}

	[UserRepositoryItem("RegisterTextSignalEdit")]
	class RepositoryItemTextSignalEdit : RepositoryItemPopupContainerEdit
    {
        /// <summary>
        /// Shared by every tree, and cleared by the first TechnoStringTree lookup that reads it.
        /// </summary>
        public static bool IsInitializing = false;

		public TechnoStringTree Tree;

		/// <summary>
		/// Set to false on copies made by Assign, which share the source's tree. Dispose then
		/// leaves that tree for its owner to dispose.
		/// </summary>
		private bool ownsTree = true;

		static RepositoryItemTextSignalEdit()
		{
			Register();
		}

		/// <summary>
		/// Maps the editor name "TextSignalEdit" to the edit, repository item, view info and
		/// painter types. It is called from the static constructors of both this class and
		/// TextSignalEdit.
		/// </summary>
		public static void Register()
		{
			// Register the editor
			EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo("TextSignalEdit", typeof(TextSignalEdit),
				typeof(RepositoryItemTextSignalEdit), typeof(DevExpress.XtraEditors.ViewInfo.PopupBaseEditViewInfo),
				new TextSignalEditPainter(), false, EditImageIndexes.PopupContainerEdit,
				typeof(DevExpress.Accessibility.PopupEditAccessible)));
		}

		/// <summary>
		/// The text box is hidden, so the cell shows only what the painter draws. The popup stays
		/// open on focus loss and on clicks outside it, and it can be resized.
		/// </summary>
		public RepositoryItemTextSignalEdit() : base()
		{
			Tree = null;
			TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			CloseOnLostFocus = false;
			CloseOnOuterMouseClick = false;
			PopupSizeable = true;
		}

		public override string EditorTypeName { get { return "TextSignalEdit"; } }

		public override void Assign(RepositoryItem item)
		{
			RepositoryItemTextSignalEdit source = item as RepositoryItemTextSignalEdit;
			if (source != null)
			{
				Tree = source.Tree;
				ownsTree = false;
			}
			base.Assign(item);
		}

		public TextSignalEdit CreateOwnerEdit()
		{
			return CreateEditor() as TextSignalEdit;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && Tree != null)
			{
				if (ownsTree)
					Tree.Dispose();
				Tree = null;
			}
			base.Dispose(disposing);
		}
	}

	public class TextSignalEdit : DevExpress.XtraEditors.PopupBaseEdit
	{
		static TextSignalEdit()
		{
			RepositoryItemTextSignalEdit.Register();
		}
		public override string EditorTypeName { get { return "TextSignalEdit"; } }

		protected override DevExpress.XtraEditors.Popup.PopupBaseForm CreatePopupForm()
		{
			return new TextSignalPopupForm(this);
		}

		public TextSignalEdit() : base() { }
	}

	class TextSignalEditPainter : DevExpress.XtraEditors.Drawing.ButtonEditPainter
	{
		protected override void DrawText(DevExpress.XtraEditors.Drawing.ControlGraphicsInfoArgs info)
		{
			var ei = info.ViewInfo as DevExpress.XtraEditors.ViewInfo.PopupBaseEditViewInfo;
			// Nothing is drawn unless EditValue is a SignalId.
			if (!(ei.EditValue is SignalId)) return;
			SignalId si = (SignalId)ei.EditValue;

			string text;
			Image image;
			(ei.Item as RepositoryItemTextSignalEdit).Tree.GetItemInfo(si, out text, out image);

			Rectangle r = ei.ContentRect;
			Point p = ei.ContentRect.Location;
			if (image != null)
			{
				// The icon is drawn 1 px from the left and centred vertically, and the text starts
				// 4 px after it. With ContentRect X=10, width 100 and a 16 px icon, the icon is
				// drawn at X=11 and the text gets X=31 and width 79.
				p = new Point(p.X + 1, p.Y + (r.Height - image.Height) / 2);
				int imageright = r.Right;
				r.X = p.X + image.Width + 4;
				r.Width = imageright - r.X;
				info.Graphics.DrawImage(image, p.X, p.Y, image.Width, image.Height);
			}
			ei.PaintAppearance.DrawString(info.Cache, text, r);
		}
	}
}
