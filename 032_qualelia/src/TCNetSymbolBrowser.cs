/*
 * Implements a dialog that shows the symbols of one TC-net adapter file in a browse tree and a
 * search tree, and depending on FormMode lets the user pick one symbol, add several as signals, or
 * map telegrams and scanblocks. SetAdr loads the adapter parameters and hands them to both trees,
 * and InitTree builds the trees once the form is visible; callers force a rebuild by clearing the
 * trees. Selection flows two ways: the trees report a picked node to SetSymbol, which fills the
 * detail fields and enables OK, while typing in the symbol box runs tbSymbol_TextChanged, which
 * finds and selects the matching node. The m_updating flag keeps these two paths from triggering
 * each other. Check box and update-time settings are read from and written back to the "TC-net"
 * profile section.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Linq;

using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using qualelia.Utility;

// ReSharper disable InconsistentNaming
// ReSharper disable ArrangeThisQualifier
// ReSharper disable MergeIntoPattern
// ReSharper disable MergeSequentialChecks
// ReSharper disable MergeCastWithTypeCheck
#pragma warning disable 253

//! Form to browse symbols in TC-net configuration

/*! provides 2 tabs: symbol browsing and search functionality */
internal class TCNetSymbolBrowser : Form
{
	/// <summary>
	/// PrefixMode bit flags, loaded from the profile, toggled by the two prefix check boxes and
	/// passed along whenever signals are created or mapped.
	/// </summary>
	PrefixMode m_prefix;
	/// <summary>
	/// Receives the signal creation, mapping and server scan requests issued from this form.
	/// </summary>
	NewMDKInterface m_MDK;
	Mode m_mode = Mode.Browse;
	/// <summary>
	/// Re-entrancy guard: while true, tbSymbol_TextChanged returns at once, so writing the symbol
	/// box from code does not start a new lookup.
	/// </summary>
	bool m_updating = false;
	/// <summary>
	/// Signal resolved by the last SetSymbol call; null when the selection is not a signal.
	/// </summary>
	TCNETSignalObject m_SignalObject;
	DataTypeMode m_dataType;
	/// <summary>
	/// Stays null until SetAdr loads an adapter; InitTree and the symbol lookup do nothing while it
	/// is null.
	/// </summary>
	TCNETAdapterParams m_AdrParams;
	/// <summary>
	/// Starts at -1, the same value InitializeComponent gives both trees, so the first real id is
	/// seen as a change.
	/// </summary>
	int m_iId = -1;
	bool m_hideUnsupported;

	public TCNetSymbolBrowser(NewMDKInterface a)
	{
		// Must run first, because every line below uses controls that it creates.
		InitializeComponent();

		// Icon
		this.Icon = qualelia.Properties.Resources.TCnet;

		lbDatatype.Text = qualelia.Properties.Resources.DataType + ":"; // for localisation
		m_MDK = a;
		cytaRio.Shared.Gui.Controls.TabControlStyle.Style( m_tabControl1 );
		m_tabControl1.ImageList = TreeControlEx.TabImageList;
		tabSymbol.ImageIndex = 6;
		tabSearch.ImageIndex = 7;
		tabSymbol.Selected = true;
		// Both trees report the node the user picks back to SetSymbol, so the detail fields are
		// filled the same way from either tab.
		treeSym.SetSymbolCallback = new TreeControlEx.SetSymbolHandler(SetSymbol);
		treeSearch.SetSymbolCallback = new TreeControlEx.SetSymbolHandler(SetSymbol);
		m_hideUnsupported = Profiler.ReadProfileBool("TC-net", "HideUnsupported", true);
		ckHideUnsupported.Checked = m_hideUnsupported;
		m_prefix = (PrefixMode)Profiler.ReadProfileInt("TC-net", "SignalPrefixes", 0);
		// Both boxes start checked in InitializeComponent, so a cleared flag here fires the
		// CheckedChanged handler, which writes the same value back to the profile.
		ckUseStationName.Checked = (m_prefix & PrefixMode.StationName) == PrefixMode.StationName;
		ckUseScanblockPrefix.Checked = (m_prefix & PrefixMode.ScanblockNumber) == PrefixMode.ScanblockNumber;
		tbUpdTime.Text = Profiler.ReadProfileString("TC-net", "MapUpdateTime", "10");
		// The stored text is checked at once so an invalid value shows red before the field is
		// ever edited.
		tbUpdTime.ForeColor = TcNetMapHelper.IsValidUpdateTimeString(tbUpdTime.Text) ? SystemColors.WindowText : Color.Red;
	}

    public PrefixMode Prefix
    {
        get { return m_prefix; }
    }

	/// <summary>
	/// The setter passes the flag only to the tree of the active tab, and does nothing when the
	/// value is unchanged.
	/// </summary>
	bool bUpdating
	{
		get
		{
			return m_updating;
		}
		set
		{
			if (m_updating == value)
			{
				return;
			}
			m_updating = value;
			(tabSearch.Selected ? treeSearch : treeSym).Updating = value;
		}
	}

	/// <summary>
	/// Specifies what mode this form should be.
	/// </summary>
	public Mode FormMode
	{
		get
		{
			return m_mode;
		}
		set
		{
			m_mode = value;

			if (m_mode == Mode.Browse)
			{
				btOK.Text = "OK";
				btOK.Enabled = true;
				tipTcNetMapUpdateTime.SetToolTip(this.btOK, "");
				this.btCancel.Text = qualelia.Properties.Resources.Cancel;
			    pnlMapUpdTime.Visible = false;
				treeSym.SelectMode = treeSearch.SelectMode = SelectMode.Single;
				treeSym.SelectSameLevel = treeSearch.SelectSameLevel = true;
			}
			else if (m_mode == Mode.Select)
			{
				btOK.Text = qualelia.Properties.Resources.Add;
				btOK.Enabled = true;
				tipTcNetMapUpdateTime.SetToolTip(this.btOK, "");
				this.btCancel.Text = qualelia.Properties.Resources.Close;
                pnlMapUpdTime.Visible = false;
				treeSym.SelectMode = treeSearch.SelectMode = SelectMode.Multiple;
				treeSym.SelectSameLevel = treeSearch.SelectSameLevel = true;
			}
			else if (m_mode == Mode.Map)
			{
				btOK.Text = qualelia.Properties.Resources.Map;
				// In Map mode OK stays disabled until SetSymbol sees a telegram, a scanblock or a
				// scanblock item.
				btOK.Enabled = false;
				tipTcNetMapUpdateTime.SetToolTip(this.btOK, qualelia.Properties.Resources.TCNetMapTooltip);
				btCancel.Text = qualelia.Properties.Resources.Close;
				pnlMapUpdTime.Visible = true;
				treeSym.SelectMode = treeSearch.SelectMode = SelectMode.Multiple;
				// Map mode allows selecting nodes on different levels at once, which
				// MapTcNetSymbols relies on when telegrams and scanblocks are mixed.
				treeSym.SelectSameLevel = treeSearch.SelectSameLevel = false;
			}
		}
	}

	/// <summary>
	/// Specifies which data type should be used.
	/// </summary>
	public DataTypeMode DataType
	{
		get
		{
			return m_dataType;
		}
		set
		{
			// Both trees are cleared so they are rebuilt under the new type on the next InitTree,
			// which OnVisibleChanged runs when the form is shown with an empty symbol tree.
			if (m_dataType == value)
			{
				return;
			}

			m_dataType = value;
			treeSym.Nodes.Clear();
			treeSearch.Nodes.Clear();

			treeSym.DataType = value;
			treeSearch.DataType = value;
		}
	}

	public int m_MostDatID
	{
		get
		{
			return m_iId;
		}
		set
		{
			// Same pattern as DataType: an unchanged id keeps the trees, a new one empties them
			// for a later rebuild.
			if (m_iId == value)
			{
				return;
			}
			
			m_iId = value;
			treeSym.Nodes.Clear();
			treeSearch.Nodes.Clear();

			treeSym.m_MostDatID = m_iId;
			treeSearch.m_MostDatID = m_iId;
		}
	}

	/// <summary>
	/// Setting this writes the symbol box, which raises tbSymbol_TextChanged and selects the
	/// matching node in the active tree.
	/// </summary>
	public string m_sSelectedSymbol
	{
		get
		{
			return tbSymbol.Text;
		}
		set
		{
			tbSymbol.Text = value;
		}
	}

	/// <summary>
	/// Filled by SetSymbol; callers read it after the dialog closes in Browse mode.
	/// </summary>
	public TCNETSignalObject m_MostObject
	{
		get
		{
			return m_SignalObject;
		}
	}

	/// <summary>
	/// A null address drops the adapter and empties the symbol tree; the search tree keeps its
	/// nodes.
	/// </summary>
	public void SetAdr( InstanceTCNETAdapterAddress a )
    {
        if( a == null )
        {
            m_AdrParams = null;
            treeSym.Nodes.Clear();
            return;
        }
        string sAdr = "";
        try
        {
            // Only the file name without extension is kept, so a path ending in "plant.adr"
            // becomes "plant"; if it throws, the name stays empty and the server fallback below is
            // used.
            sAdr = Path.GetFileNameWithoutExtension(a.FullAdress);
        }
        catch (Exception)
        {
        }
        
		// The same adapter name as already loaded returns early, so the trees and the current
		// selection survive.
		if (m_AdrParams != null)
		{
			// new file?
			if (m_AdrParams.Name == sAdr)
			{
				return;
			}
		}
		treeSym.Nodes.Clear();

		// With no usable name, the first file entry matching "*.adr" in the server's "TC-Net"
		// folder is used; any failure or an empty listing leaves the trees empty.
		if (string.IsNullOrEmpty(sAdr))
		{
			// take the first .adr file found on the server
			try
			{
				var select = GlobalParams.Instance.ConnectManager as IPdaServerManager2;
				var files = select.GetServerSideFileHandler().Browse("TC-Net", true, "*.adr");
				var fileEntry = files.FirstOrDefault(f => f.IsFile);
				if (fileEntry == null)
					return;

                sAdr = Path.GetFileNameWithoutExtension(fileEntry.Name);
            }
			catch (Exception)
			{
				return;
			}
		}

        // Get all TC-net symbols and put them into the navigator tree
        m_AdrParams = InstanceTCNETAdapterWrapper.Instance.GetAdapterParams(sAdr);
		// Both trees get the same parameters, so the browse and search tabs always show one
		// adapter.
		treeSym.panelSelected = m_AdrParams;
		treeSearch.panelSelected = m_AdrParams;

		// While hidden, the build is deferred to OnVisibleChanged, which starts it because the
		// symbol tree was just cleared.
		if (Visible)
		{
			InitTree();
		}
	}

	protected override void OnClosing( CancelEventArgs e )
	{
		base.OnClosing( e );
	}

	protected override void OnVisibleChanged(EventArgs e)
	{
		base.OnVisibleChanged( e );
		// An empty symbol tree is the signal that a rebuild is pending.
		if (Visible && treeSym.Nodes.Count == 0)
		{
			InitTree();
		}
	}

	private void InitTree()
	{
        if( m_AdrParams == null )
		{
			return;
		}
		// Symbols are reloaded before the trees are built, so a rebuild always shows the current
		// adapter contents.
		m_AdrParams.RefreshSymbols();

		// The current text is saved before the rebuild so the same symbol can be selected again in
		// the new nodes.
		var symbolToCheck = m_sSelectedSymbol;

		InitTreeSym();
		if (tabSearch.Selected)
		{
			btSearch_Click(this, EventArgs.Empty);
		}

		// reset the symbol field to reselect the symbol in the new tree
		tbSymbol.Text = "";
		tbSymbol.Text = symbolToCheck;
	}

	private void InitTreeSym()
	{
		treeSym.InitFilteredTree(false, "");
	}

	/// <summary>
	/// Only Browse mode sets DialogResult and so ends a modal dialog; Select and Map act and leave
	/// the form open.
	/// </summary>
	private void btOK_Click( object sender, EventArgs e )
	{
		if( m_mode == Mode.Select )
		{
			AddSymbolsToTc();
		}
		else if (m_mode == Mode.Map)
		{
			MapTcNetSymbols();
		}
		else
		{
			DialogResult = DialogResult.OK;
		}
	}

	void treeSymNode_MouseDoubleClick( object sender, EventArgs e )
	{
		TreeControl s = sender as TreeControl;
		if( btOK.Enabled && s != null && s.SelectedNode != null)
		{
			// Dont react on clicking of "expander" [+] button
			Point pos = s.PointToClient( Cursor.Position );
			Node node = s.GetNodeAt( pos );
			// The node under the cursor must be the selected node; otherwise the double click hit
			// an expander or empty space and is ignored.
			if ( node != s.SelectedNode)
			{
				return;
			}

			if (m_mode == Mode.Select)
			{
				// false keeps the selection in place, unlike the OK button, which moves on to the
				// next symbol.
				AddSymbolsToTc(false);
			}
			else if (m_mode == Mode.Map)
			{
				// nothing happend on doubleclicking only selection is enough
			}
			else
			{
				DialogResult = DialogResult.OK;
			}
		}
	}

	private void MapTcNetSymbols()
	{
		// Nodes are read from the tree of the visible tab.
		List<Node> aLsn = ( tabSymbol.Selected ? treeSym : treeSearch ).SortedSelectedNodes;
		// A set is used so a scanblock reached through both its telegram and itself is mapped only
		// once.
		var aItems = new System.Collections.Generic.HashSet<TCNETReceiveScanblockObject>();
		foreach ( var aNode in aLsn )
		{
			var transmitTelegram = aNode.Tag as TCNETTransmitTelegramObject;
			if (transmitTelegram != null)
			{
				foreach (var scanblock in transmitTelegram.Scanblocks)
				{
					foreach (var item in scanblock.Items)
					{
						aItems.Add(item);
					}
				}
			}
			var transmitScanblock = aNode.Tag as TCNETTransmitScanblockObject;
			if (transmitScanblock != null)
			{
				foreach (var item in transmitScanblock.Items)
				{
					aItems.Add(item);
				}
			}
			var scanblockItem = aNode.Tag as TCNETTransmitScanblockItemObject;
			// A single item maps its whole parent scanblock, and only when that parent is a
			// receive scanblock.
			if (scanblockItem?.Parent is TCNETReceiveScanblockObject itemParent)
            {
                aItems.Add(itemParent);
            }
        }
		
		// The update time text is passed as typed; tbUpdTime_Leave only colours it red when
		// invalid and does not block mapping.
		if (m_MDK.MapTCNETSignals(new List<TCNETReceiveScanblockObject>(aItems), m_prefix, tbUpdTime.Text))
        {
			MessageBox.Show(qualelia.Properties.Resources.TcNetMapScanBlocksSuccess, qualelia.Properties.Resources.info, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
		else
        {
			MessageBox.Show(qualelia.Properties.Resources.TcNetMapScanBlocksError, qualelia.Properties.Resources.error, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
    }

	/// <summary>
	/// Collects supported signals from the selected nodes, resolving text box nodes through
	/// GetSignalObject, and creates them in one call.
	/// </summary>
	private void AddSymbolsToTc( bool aAdvance = true )
	{
		// Get Symbols from Navigator
		TreeControlEx tW = tabSymbol.Selected ? treeSym : treeSearch;
		var nodes = tW.SortedSelectedNodes;
		List<TCNETSignalObject> newList = new List<TCNETSignalObject>();
		foreach ( var aNode in nodes )
		{
			// Get the TCNETSignalObject
			TCNETSignalObject obj = aNode.Tag as TCNETSignalObject;

			if (obj != null && obj.Supported )
			{
				newList.Add(obj);
			}
			else if (aNode.Tag is TCNETTreeTextBox)
			{
				obj = (aNode.Tag as TCNETTreeTextBox).GetSignalObject();
				if (obj.Supported)
				{
					newList.Add(obj);
				}
			}
		}

		m_MDK.CreateSignalsFromObjectList(newList, m_prefix);

		// Jump to next item if only one is selected
		if( aAdvance && nodes.Count == 1 )
		{
			Node newNode = GetNextSymbol(nodes[0]);
			if( newNode != null )
			{
				tW.ClearSelection();
				tW.SelectedNode = newNode;
			}
		}
	}

	/// <summary>
	/// Walks forward with NextNode, expanding each candidate; it returns the first node that has a
	/// parent, has no children after expanding, and carries a signal or text box tag, or null when
	/// none follows.
	/// </summary>
	private Node GetNextSymbol( Node a )
	{
		// Search through the whole tree starting at the given node until usable symbol is found
		for (Node aNode = a.NextNode; aNode != null; aNode = aNode.NextNode)
		{
			aNode.Expand();
			if (aNode.Parent != null && aNode.Nodes.Count == 0)
			{
				TCNETSignalObject obj = aNode.Tag as TCNETSignalObject;
				if (obj != null || aNode.Tag is TCNETTreeTextBox)
				{
					return aNode;
				}
			}
		}
		return null;
	}

	private void btCancel_Click( object sender, EventArgs e )
	{
		// Select and Map hide the form so it can be shown again with its trees and selection
		// intact.
		if( m_mode == Mode.Select || m_mode == Mode.Map )
		{
			// don't want WithCloseReset
			Hide();
		}
		else
		{
			// Return no result
			DialogResult = DialogResult.Cancel;
		}
	}

	/// <summary>
	/// Finds the node for the typed full symbol name in the active tree and selects it, loading
	/// collapsed levels on the way.
	/// </summary>
	private void tbSymbol_TextChanged( object sender, EventArgs e )
	{
		if (m_updating)
		{
			return;
		}

		// Everything below runs with bUpdating set, and the finally block always applies
		// newSelectedNode and clears the flag, also on the early returns.
		string symbolToSelect = tbSymbol.Text;
		bUpdating = true;
		Node newSelectedNode = null;
		TreeControlEx currentSymbolTree = tabSearch.Selected ? treeSearch : treeSym;
		try
		{
			treeSym.DeselectAll();
			treeSearch.DeselectAll();
			// Empty text or no adapter clears the detail fields but leaves the typed text alone.
			if (symbolToSelect.Length == 0 || m_AdrParams == null)
			{
				SetSymbol(null, symbolToSelect, false);
				return;
			}
			Node node = currentSymbolTree.GetNodeFromKey( symbolToSelect );
			if( node != null )
			{
				newSelectedNode = node;
				SetSymbol( newSelectedNode.Tag, symbolToSelect, false );
			}
			else
			{
				// May be that the parent nodes are not expanded yet
				string[] names = symbolToSelect.Split('.');
				Node lastMatch = null;
				TCNETTransmitTelegramObject telegramObj;
				TCNETTransmitScanblockObject sbObj;
				TCNETReceiveScanblockObject receiveSbObj;
				TCNETTransmitScanblockItemObject sbItemObj;
				TCNETSignalObject sObj;
				for (int i = 0; i < names.Length; i++)
				{
					string name = names[i];
					if (lastMatch != null)
					{
						lastMatch.Expand();
					}
					// A leading empty part, as in ".X", takes the first root node as the starting
					// level.
					if (lastMatch == null && string.IsNullOrEmpty(name))
					{
						if (currentSymbolTree.Nodes.Count == 0)
						{
							break;
						}
						lastMatch = currentSymbolTree.Nodes[0];
					}
					else
					{
						Node match = GetMatchingNode(lastMatch == null ? currentSymbolTree.Nodes : lastMatch.Nodes, name);
						// if no match is found let's try to cut a trailing '[index]' part
						if (match == null && name.EndsWith("]"))
						{
							int lastIndex = name.LastIndexOf('[');
							// lastIndex must be above 0, so a part such as "[3]" with nothing
							// before the bracket is not cut.
							if (lastIndex > 0)
							{
								name = name.Substring(0, lastIndex);
								match = GetMatchingNode(lastMatch == null ? currentSymbolTree.Nodes : lastMatch.Nodes, name);
								// reset index to retry with current node
								i--;
							}
						}
						lastMatch = match;
						if( lastMatch == null)
						{
							break;
						}						
					}
				}

				// The walk counts only if it ends on a node whose key equals the whole typed text;
				// a match on display text alone is not enough.
				if (lastMatch != null && lastMatch.Key != null && lastMatch.Key.ToString() == symbolToSelect)
				{
					newSelectedNode = lastMatch;
					SetSymbol(newSelectedNode.Tag, symbolToSelect, false);
				}
				else
				{
					// Falls back to splitting the name into adapter objects and locating the
					// scanblock item node by its full symbol name.
					m_AdrParams.GetComponentsFromFullName(symbolToSelect, out telegramObj, out sbObj, out receiveSbObj, out sbItemObj, out sObj);
					if (sbItemObj != null)
					{
						Node tcNetSymbolNode = currentSymbolTree.GetNodeFromKey(sbItemObj.GetFullSymbolName());
						if (tcNetSymbolNode != null)
						{
							newSelectedNode = tcNetSymbolNode;
							tcNetSymbolNode.Expand();
							if (sObj != null && sObj.Dimension > 0)// may be there is a node for the array item with '[xx]' added to the end of the symbol name
							{
								// remove '[xx]' from the end
								string sSymbolWithoutArrayIndex = symbolToSelect;
								// For "X.Y[2]" this yields "X.Y", the host node whose expansion
								// creates the "[2]" element node.
								int i = symbolToSelect.LastIndexOf('[');
								if (i > 0)
								{
									sSymbolWithoutArrayIndex = symbolToSelect.Substring(0, i);
								}

								Node arrayHostNode = currentSymbolTree.GetNodeFromKey(sSymbolWithoutArrayIndex);
								if (arrayHostNode != null)
								{
									arrayHostNode.Expand();
									node = currentSymbolTree.GetNodeFromKey(symbolToSelect);
									if (node != null)
									{
										newSelectedNode = node;
										SetSymbol(newSelectedNode.Tag, symbolToSelect, false);
										return;
									}
								}
							}
						}
					}
					// The item node found above is still selected by the finally block, but the
					// details are shown as if nothing matched.
					SetSymbol(null, symbolToSelect, false);
				}
			}
		}
		finally
		{
			currentSymbolTree.SelectedNode = newSelectedNode;
			bUpdating = false;
		}
	}

	/// <summary>
	/// Returns the first node in the collection whose display text equals the name exactly, case
	/// included, or null for no match or a null collection.
	/// </summary>
	private Node GetMatchingNode( NodeCollection aCollection, string aName )
	{
		if( aCollection != null )
		{
			foreach( Node node in aCollection)
			{
				if( node.Text == aName )
				{
					return node;
				}
			}
		}
		return null;
	}

	private void btSearch_Click( object sender, EventArgs e )
	{		
		using (new WaitCursor())
		{
			treeSearch.Nodes.Clear();
			// The text is uppercased and wrapped in wildcards, so "pump" becomes "*PUMP*"; an
			// empty box gives "**".
			string searchfor = "*" + tbSearch.Text.ToUpper() + "*";

			treeSearch.InitFilteredTree(true, searchfor);
			treeSearch.UpdateFilteredTree();
		}
	}

	/// <summary>
	/// Fills the detail fields for the given tree tag and enables OK when the selection suits the
	/// mode; with updateTextBox true, the name is also written to the symbol box.
	/// </summary>
	private void SetSymbol( object a, string as1, bool updateTextBox = true )
	{
		// if no node is selected for fill the selection based input fields / labels with empty values
		// otherwise skip this step
		bool bNoNodeMode = false;

		if (m_mode == Mode.Map)
		{
			TCNETTransmitTelegramObject telegram = a as TCNETTransmitTelegramObject;
			if (telegram != null)
			{
				bNoNodeMode = true;

				// Enable OK button if a telegram is selected
				btOK.Enabled = true;

				// Hide stuff
				lbAddress.Visible = tbAddress.Visible = false;
				lbComment.Visible = tbComment.Visible = false;

				// Show color
				lbDatatype.Text = "Id:";
				tbDatatype.Text = telegram.Id.ToString();

				tbDatatype.BackColor = Color.Lime;
			}
			else
			{
				TCNETTransmitScanblockObject scanblock = a as TCNETTransmitScanblockObject;
				if (scanblock != null)
				{
					bNoNodeMode = true;

					// Enable OK button if a scanblock is selected
					btOK.Enabled = true;

					// Hide stuff
					lbAddress.Visible = tbAddress.Visible = false;
					lbComment.Visible = tbComment.Visible = false;

					// Show color
					lbDatatype.Text = "Id:";
					tbDatatype.Text = scanblock.Id.ToString();

					tbDatatype.BackColor = Color.Lime;
				}
				else
				{
					TCNETTransmitScanblockItemObject scanItem = a as TCNETTransmitScanblockItemObject;

					// Selected a single trasmitted item in the scanblock
					if (scanItem != null && scanItem.Parent != null)
					{
						TCNETReceiveScanblockObject receiveScanItem = scanItem.Parent as TCNETReceiveScanblockObject;
						if (receiveScanItem != null)
						{
							bNoNodeMode = true;

							// Enable OK button if an item is selected
							btOK.Enabled = true;

							// Hide stuff
							lbAddress.Visible = tbAddress.Visible = false;
							lbComment.Visible = tbComment.Visible = false;

							// Show speed
							lbDatatype.Text = qualelia.Properties.Resources.Speed + ":";
							// Speed 0, 1 and 2 select Low, Middle and High; anything else, such as
							// 5 or -1, shows the fourth entry.
							if (receiveScanItem.Speed < 0 || receiveScanItem.Speed > 2)
							{
								tbDatatype.Text = sLowMidHigh[3];
							}
							else
							{
								tbDatatype.Text = sLowMidHigh[receiveScanItem.Speed];
							}

							tbDatatype.BackColor = Color.Lime;
						}
					}
				}
			}
		}

		// Reached for every mode except a Map selection of a telegram, scanblock or receive
		// scanblock item.
		if (!bNoNodeMode)
		{
			// Show stuff
			lbAddress.Visible = tbAddress.Visible = true;
			lbDatatype.Visible = tbDatatype.Visible = true;
			lbComment.Visible = tbComment.Visible = true;

			// Set comment field
			lbDatatype.Text = qualelia.Properties.Resources.DataType + ":";
			m_SignalObject = a as TCNETSignalObject;
			TCNETTreeTextBox temp = a as TCNETTreeTextBox;
			if (m_SignalObject == null && temp != null)
			{
				// Text box nodes wrap a signal, so they are shown like a direct signal node.
				m_SignalObject = temp.GetSignalObject();
			}
			if (m_SignalObject == null)
			{
				TCNETTransmitScanblockItemObject itemObj = a as TCNETTransmitScanblockItemObject;
				if (itemObj != null)
				{
					tbDatatype.Text = itemObj.DataType;
				}
				else
				{
					tbDatatype.Text = "";
				}

				tbAddress.Text = "";
				tbComment.Text = "";
				btOK.Enabled = false;
				tbDatatype.BackColor = SystemColors.Control;
				tbAddress.BackColor = SystemColors.Control;
				tbComment.BackColor = SystemColors.Control;
			}
			else
			{
				// Signal was found - check some things
				tbDatatype.Text = m_SignalObject.DataType;
				if (m_SignalObject.SubAddress)
				{
					// StartAddress is split into word and bit, so 35 shows as "2.3".
					tbAddress.Text = string.Format("{0}.{1}", m_SignalObject.StartAddress / 16, m_SignalObject.StartAddress % 16);
				}
				else
				{
					// Without a sub address only the word is shown, so 35 shows as "2".
					tbAddress.Text = (m_SignalObject.StartAddress / 16).ToString();
				}
				tbComment.Text = m_SignalObject.Comment;

				// Check if data type is compatible with selected mode
				Color now;
				// In Map mode a plain signal never enables OK; only telegrams, scanblocks and
				// items can be mapped.
				if (m_mode == Mode.Map)
				{
					now = SystemColors.Control;
					btOK.Enabled = false;
				}
				else
				{
					now = TreeControlEx.DataTypeIsCompatible(m_SignalObject, m_dataType) ? Color.Lime : Color.Red;
					// OK follows the compatibility colour: green enables it, red disables it.
					btOK.Enabled = (now != Color.Red && (m_mode != Mode.Map));

					TCNETEnumSignalObject enumObj = m_SignalObject as TCNETEnumSignalObject;
					if (enumObj != null)
					{
						// An enum signal whose value lies outside its minimum to maximum range
						// cannot be taken even if its type fits.
						if (enumObj.Value < enumObj.Minimum || enumObj.Value > enumObj.Maximum)
                        {
							btOK.Enabled = false;
						}
					}
				}

				tbDatatype.BackColor = now;
				tbAddress.BackColor = now;
				tbComment.BackColor = now;
			}
		}

		if (updateTextBox)
		{
			// The write is guarded so tbSymbol_TextChanged ignores it and does not search for the
			// node that was just picked.
			bUpdating = true;
			if (as1 != null)
			{
				tbSymbol.Text = as1;
			}
			bUpdating = false;
		}
	}

	private void tbSearch_Enter( object sender, EventArgs e )
	{
		// While the search box has focus, Enter starts the search instead of pressing OK.
		AcceptButton = btSearch;
	}

	private void tbSearch_Leave( object sender, EventArgs e )
	{
		AcceptButton = btOK;
	}

	void ScanFinished(string message, bool showMsgBox)
	{
        // The scan callback may arrive on another thread, so the call is passed to the UI thread
        // before any control is touched.
        if( InvokeRequired )
        {
            Invoke(new Action<string, bool>(ScanFinished), message, showMsgBox);
            return;
        }
		Cursor = Cursors.Default;
		btUpdateSymbols.Enabled = true;

		if (!string.IsNullOrEmpty(message))
		{
			// showMsgBox true means an error and shows the error icon; otherwise the text is a
			// warning list.
			MessageBox.Show(this, message, btUpdateSymbols.Text, MessageBoxButtons.OK, showMsgBox ? MessageBoxIcon.Error : MessageBoxIcon.Warning);
		}

        // The adapter tree is updated only when the scan ended without an error.
        if (!showMsgBox)
        {
            InstanceTCNETAdapterWrapper.Instance.UpdateTree(true);
        }
	}

	private void btUpdateSymbols_Click( object sender, EventArgs e )
	{
		Cursor = Cursors.WaitCursor;
		// The button stays disabled and the wait cursor stays until ScanFinished runs.
		btUpdateSymbols.Enabled = false;

		m_MDK.ScanServer(new QualeliaCallback(this));
	}

    /// <summary>
    /// Passed to ScanServer to gather the scan's messages and report them to the form when the scan
    /// ends; being MarshalByRefObject, it can be called by reference across an application domain
    /// boundary.
    /// </summary>
    class QualeliaCallback : MarshalByRefObject, IQualeliaCallback
    {
        TCNetSymbolBrowser m_form;
        string m_error;
        int m_count;
        string m_warning="";
        
        public QualeliaCallback(TCNetSymbolBrowser aForm)
        {
            m_form = aForm;
        }

        public void Finished()
        {
            // An error takes precedence over warnings; only the last reported error is kept.
            bool showMsgBox = !string.IsNullOrEmpty(m_error);
            if (m_form != null)
            {
                m_form.ScanFinished(showMsgBox ? m_error : m_warning, showMsgBox);
            }
            // The form reference is dropped so a second Finished call does nothing.
            m_form = null;
        }

        public void Report(qualeliaMessageType aType, string aMessage, bool aPreserveNL)
        {
            switch(aType)
            {
            case qualeliaMessageType.Error:
                m_error = aMessage;
                break;
            case qualeliaMessageType.Warning:
                // A warning that keeps its line breaks replaces everything gathered so far.
                if(aPreserveNL)
                {
                    m_warning=aMessage;
                }
                else
                {
                     ++m_count;
                    // Only the first 10 warnings are appended; the 11th adds a single "..." line,
                    // and later ones are dropped.
                    if(m_count <= 10)
                    {
                        m_warning += aMessage + "\r\n";
                    }
                    else if(m_count == 11)
                    {
                        m_warning += "...\r\n";
                    }
                }
                break;
            }
        }
    }

    private void ckHideUnsupported_CheckedChanged( object sender, EventArgs e )
	{
		m_hideUnsupported = ckHideUnsupported.Checked;

		string symbolToCheck = m_sSelectedSymbol;

		// Both trees get the new filter, but only the tree of the active tab is rebuilt now.
		treeSym.m_bHideUnsupported = treeSearch.m_bHideUnsupported = this.m_hideUnsupported;

		treeSym.Nodes.Clear();
		treeSearch.Nodes.Clear();

		if (tabSearch.Selected)
		{
			btSearch_Click(sender, e);
		}
		else
		{
			InitTreeSym();
		}

		// Blanking then restoring the text reselects the symbol in the rebuilt tree, or clears the
		// details when it is now hidden.
		tbSymbol.Text = "";
		tbSymbol.Text = symbolToCheck;

		// Update Profile settings
		Profiler.WriteProfileBool("TC-net", "HideUnsupported", m_hideUnsupported);
	}

	private void ckUseStationName_CheckedChanged(object sender, EventArgs e)
	{
		if (ckUseStationName.Checked)
		{
			// Sets or clears only the station name bit, leaving the scanblock bit as it was.
			m_prefix |= PrefixMode.StationName;
		}
		else
		{
			m_prefix &= ~PrefixMode.StationName;
		}

		// Update profile settings
		Profiler.WriteProfileInt("TC-net", "SignalPrefixes", (int)m_prefix);
	}

	private void ckUseScanBlockPrefix_CheckedChanged(object sender, EventArgs e)
	{
		if (ckUseScanblockPrefix.Checked)
		{
			// Same as the station name box, but for the scanblock number bit.
			m_prefix |= PrefixMode.ScanblockNumber;
		}
		else
		{
			m_prefix &= ~PrefixMode.ScanblockNumber;
		}

		// Update profile settings
		Profiler.WriteProfileInt("TC-net", "SignalPrefixes", (int) m_prefix);
	}

	/// <summary>
	/// Empties both trees; they are rebuilt at once when visible, or through OnVisibleChanged when
	/// next shown.
	/// </summary>
	public void RefreshSymbols()
	{
		treeSym.Nodes.Clear();
		treeSearch.Nodes.Clear();
		if (Visible)
		{
			InitTree();
		}
	}

	private void tbUpdTime_Enter(object sender, EventArgs e)
	{
		System.Windows.Forms.Control cntrl = tbUpdTime;
		if (cntrl != null)
		{
			// Normal text colour while editing; validity is checked again on Leave.
			cntrl.ForeColor = SystemColors.WindowText;

			// The tooltip is placed 10 pixels right of the box, in form client coordinates, since
			// the box sits inside a panel.
			Point cntrlScreenLoc = PointToClient(cntrl.Parent.PointToScreen(cntrl.Location));
			Point tipLoc = new Point(cntrlScreenLoc.X + cntrl.Width + 10, cntrlScreenLoc.Y);
			tipTcNetMapUpdateTime.Show(qualelia.Properties.Resources.TCNetMapModUpdateTime, this, tipLoc);
		}
	}

	private void tbUpdTime_Leave(object sender, EventArgs e)
	{
		System.Windows.Forms.Control cntrl = tbUpdTime;
		if (cntrl != null)
		{
			tipTcNetMapUpdateTime.Hide(this);
			// Invalid text only turns red and is still saved to the profile.
			cntrl.ForeColor = TcNetMapHelper.IsValidUpdateTimeString(tbUpdTime.Text) ? SystemColors.WindowText : Color.Red;
			Profiler.WriteProfileString("TC-net", "MapUpdateTime", tbUpdTime.Text);
		}
	}

	protected override void Dispose( bool disposing )
	{
		// Disposes the tooltip and image list held in components.
		if( disposing && components != null )
		{
			components.Dispose();
		}
		base.Dispose( disposing );
	}

	/// <summary>
	/// Creates and lays out the controls, applies the localised resources and wires every event
	/// handler; the constructor and FormMode then override the defaults set here.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TCNetSymbolBrowser));
		this.lbComment = new System.Windows.Forms.Label();
		this.tbAddress = new System.Windows.Forms.TextBox();
		this.lbAddress = new System.Windows.Forms.Label();
		this.ckHideUnsupported = new System.Windows.Forms.CheckBox();
		this.btUpdateSymbols = new System.Windows.Forms.Button();
		this.tbDatatype = new System.Windows.Forms.TextBox();
		this.lbDatatype = new System.Windows.Forms.Label();
		this.imageList1 = new System.Windows.Forms.ImageList(this.components);
		this.btSearch = new System.Windows.Forms.Button();
		this.btOK = new System.Windows.Forms.Button();
		this.tbSearch = new System.Windows.Forms.TextBox();
		this.tbComment = new System.Windows.Forms.TextBox();
		this.tabSearch = new Crownwood.DotNetMagic.Controls.TabPage();
		this.treeSearch = new TreeControlEx();
		this.tabSymbol = new Crownwood.DotNetMagic.Controls.TabPage();
		this.treeSym = new TreeControlEx();
		this.pnlMapUpdTime = new System.Windows.Forms.Panel();
		this.label3 = new System.Windows.Forms.Label();
		this.label1 = new System.Windows.Forms.Label();
		this.tbUpdTime = new System.Windows.Forms.TextBox();
		this.tbSymbol = new System.Windows.Forms.TextBox();
		this.label2 = new System.Windows.Forms.Label();
		this.m_tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
		this.btCancel = new System.Windows.Forms.Button();
		this.tipTcNetMapUpdateTime = new System.Windows.Forms.ToolTip(this.components);
		this.ckUseStationName = new System.Windows.Forms.CheckBox();
		this.ckUseScanblockPrefix = new System.Windows.Forms.CheckBox();
		this.tabSearch.SuspendLayout();
		this.tabSymbol.SuspendLayout();
		this.pnlMapUpdTime.SuspendLayout();
		this.m_tabControl1.SuspendLayout();
		this.SuspendLayout();
		// 
		// lbComment
		// 
		resources.ApplyResources(this.lbComment, "lbComment");
		this.lbComment.Name = "lbComment";
		// 
		// tbAddress
		// 
		resources.ApplyResources(this.tbAddress, "tbAddress");
		this.tbAddress.Name = "tbAddress";
		this.tbAddress.ReadOnly = true;
		// 
		// lbAddress
		// 
		resources.ApplyResources(this.lbAddress, "lbAddress");
		this.lbAddress.Name = "lbAddress";
		// 
		// ckHideUnsupported
		// 
		resources.ApplyResources(this.ckHideUnsupported, "ckHideUnsupported");
		this.ckHideUnsupported.Checked = true;
		this.ckHideUnsupported.CheckState = System.Windows.Forms.CheckState.Checked;
		this.ckHideUnsupported.Name = "ckHideUnsupported";
		this.ckHideUnsupported.UseVisualStyleBackColor = true;
		this.ckHideUnsupported.CheckedChanged += new System.EventHandler(this.ckHideUnsupported_CheckedChanged);
		// 
		// btUpdateSymbols
		// 
		resources.ApplyResources(this.btUpdateSymbols, "btUpdateSymbols");
		this.btUpdateSymbols.Name = "btUpdateSymbols";
		this.btUpdateSymbols.UseVisualStyleBackColor = true;
		this.btUpdateSymbols.Click += new System.EventHandler(this.btUpdateSymbols_Click);
		// 
		// tbDatatype
		// 
		resources.ApplyResources(this.tbDatatype, "tbDatatype");
		this.tbDatatype.Name = "tbDatatype";
		this.tbDatatype.ReadOnly = true;
		// 
		// lbDatatype
		// 
		resources.ApplyResources(this.lbDatatype, "lbDatatype");
		this.lbDatatype.Name = "lbDatatype";
		// 
		// imageList1
		// 
		this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
		resources.ApplyResources(this.imageList1, "imageList1");
		this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
		// 
		// btSearch
		// 
		resources.ApplyResources(this.btSearch, "btSearch");
		this.btSearch.Name = "btSearch";
		this.btSearch.Click += new System.EventHandler(this.btSearch_Click);
		// 
		// btOK
		// 
		resources.ApplyResources(this.btOK, "btOK");
		this.btOK.Name = "btOK";
		this.btOK.Click += new System.EventHandler(this.btOK_Click);
		// 
		// tbSearch
		// 
		this.tbSearch.AcceptsReturn = true;
		resources.ApplyResources(this.tbSearch, "tbSearch");
		this.tbSearch.Name = "tbSearch";
		this.tbSearch.Enter += new System.EventHandler(this.tbSearch_Enter);
		this.tbSearch.Leave += new System.EventHandler(this.tbSearch_Leave);
		// 
		// tbComment
		// 
		resources.ApplyResources(this.tbComment, "tbComment");
		this.tbComment.Name = "tbComment";
		this.tbComment.ReadOnly = true;
		// 
		// tabSearch
		// 
		this.tabSearch.Controls.Add(this.treeSearch);
		this.tabSearch.Controls.Add(this.btSearch);
		this.tabSearch.Controls.Add(this.tbSearch);
		this.tabSearch.InactiveBackColor = System.Drawing.Color.Empty;
		this.tabSearch.InactiveTextBackColor = System.Drawing.Color.Empty;
		this.tabSearch.InactiveTextColor = System.Drawing.Color.Empty;
		resources.ApplyResources(this.tabSearch, "tabSearch");
		this.tabSearch.Name = "tabSearch";
		this.tabSearch.SelectBackColor = System.Drawing.Color.Empty;
		this.tabSearch.Selected = false;
		this.tabSearch.SelectTextBackColor = System.Drawing.Color.Empty;
		this.tabSearch.SelectTextColor = System.Drawing.Color.Empty;
		// 
		// treeSearch
		// 
		resources.ApplyResources(this.treeSearch, "treeSearch");
		this.treeSearch.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.Expand;
		this.treeSearch.FocusNode = null;
		this.treeSearch.HideLineNodes = null;
		this.treeSearch.m_bHideUnsupported = true;
		this.treeSearch.HotBackColor = System.Drawing.Color.Empty;
		this.treeSearch.HotForeColor = System.Drawing.Color.Empty;
		this.treeSearch.HotTrack = false;
		this.treeSearch.Updating = false;
		this.treeSearch.LabelEdit = false;
		this.treeSearch.DataType = DataTypeMode.Auto;
		this.treeSearch.Name = "treeSearch";
		this.treeSearch.m_MostDatID = -1;
		this.treeSearch.SelectedNode = null;
		this.treeSearch.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
		this.treeSearch.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Single;
		this.treeSearch.SelectOnGotFocus = true;
		this.treeSearch.SelectSameLevel = true;
		this.treeSearch.SetSymbolCallback = null;
		this.treeSearch.panelSelected = null;
		this.treeSearch.DoubleClick += new System.EventHandler(this.treeSymNode_MouseDoubleClick);
		// 
		// tabSymbol
		// 
		this.tabSymbol.Controls.Add(this.treeSym);
		this.tabSymbol.Controls.Add(this.pnlMapUpdTime);
		this.tabSymbol.InactiveBackColor = System.Drawing.Color.Empty;
		this.tabSymbol.InactiveTextBackColor = System.Drawing.Color.Empty;
		this.tabSymbol.InactiveTextColor = System.Drawing.Color.Empty;
		resources.ApplyResources(this.tabSymbol, "tabSymbol");
		this.tabSymbol.Name = "tabSymbol";
		this.tabSymbol.SelectBackColor = System.Drawing.Color.Empty;
		this.tabSymbol.SelectTextBackColor = System.Drawing.Color.Empty;
		this.tabSymbol.SelectTextColor = System.Drawing.Color.Empty;
		// 
		// treeSym
		// 
		this.treeSym.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.Expand;
		resources.ApplyResources(this.treeSym, "treeSym");
		this.treeSym.FocusNode = null;
		this.treeSym.HideLineNodes = null;
		this.treeSym.m_bHideUnsupported = true;
		this.treeSym.HotBackColor = System.Drawing.Color.Empty;
		this.treeSym.HotForeColor = System.Drawing.Color.Empty;
		this.treeSym.HotTrack = false;
		this.treeSym.Updating = false;
		this.treeSym.LabelEdit = false;
		this.treeSym.DataType = DataTypeMode.Auto;
		this.treeSym.Name = "treeSym";
		this.treeSym.m_MostDatID = -1;
		this.treeSym.SelectedNode = null;
		this.treeSym.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
		this.treeSym.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Single;
		this.treeSym.SelectOnGotFocus = true;
		this.treeSym.SelectSameLevel = true;
		this.treeSym.SetSymbolCallback = null;
		this.treeSym.panelSelected = null;
		this.treeSym.DoubleClick += new System.EventHandler(this.treeSymNode_MouseDoubleClick);
		// 
		// pnlMapUpdTime
		// 
		this.pnlMapUpdTime.Controls.Add(this.label3);
		this.pnlMapUpdTime.Controls.Add(this.label1);
		this.pnlMapUpdTime.Controls.Add(this.tbUpdTime);
		resources.ApplyResources(this.pnlMapUpdTime, "pnlMapUpdTime");
		this.pnlMapUpdTime.Name = "pnlMapUpdTime";
		// 
		// label3
		// 
		resources.ApplyResources(this.label3, "label3");
		this.label3.Name = "label3";
		// 
		// label1
		// 
		resources.ApplyResources(this.label1, "label1");
		this.label1.Name = "label1";
		// 
		// tbUpdTime
		// 
		this.tbUpdTime.AcceptsReturn = true;
		resources.ApplyResources(this.tbUpdTime, "tbUpdTime");
		this.tbUpdTime.Name = "tbUpdTime";
		this.tbUpdTime.Enter += new System.EventHandler(this.tbUpdTime_Enter);
		this.tbUpdTime.Leave += new System.EventHandler(this.tbUpdTime_Leave);
		// 
		// tbSymbol
		// 
		resources.ApplyResources(this.tbSymbol, "tbSymbol");
		this.tbSymbol.Name = "tbSymbol";
		this.tbSymbol.TextChanged += new System.EventHandler(this.tbSymbol_TextChanged);
		// 
		// label2
		// 
		resources.ApplyResources(this.label2, "label2");
		this.label2.Name = "label2";
		// 
		// m_tabControl1
		// 
		resources.ApplyResources(this.m_tabControl1, "tabControl1");
		this.m_tabControl1.BoldSelectedPage = true;
		this.m_tabControl1.IDEPixelBorder = true;
		this.m_tabControl1.ImageList = this.imageList1;
		this.m_tabControl1.MediaPlayerDockSides = false;
		this.m_tabControl1.Name = "tabControl1";
		this.m_tabControl1.OfficeDockSides = false;
		this.m_tabControl1.PositionTop = true;
		this.m_tabControl1.SelectedIndex = 0;
		this.m_tabControl1.ShowDropSelect = false;
		this.m_tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.Plain;
		this.m_tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
			this.tabSymbol,
			this.tabSearch});
		this.m_tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
		this.m_tabControl1.TextTips = true;
		// 
		// btCancel
		// 
		resources.ApplyResources(this.btCancel, "btCancel");
		this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.btCancel.Name = "btCancel";
		this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
		// 
		// tipTcNetMapUpdateTime
		// 
		this.tipTcNetMapUpdateTime.AutomaticDelay = 0;
		this.tipTcNetMapUpdateTime.AutoPopDelay = 0;
		this.tipTcNetMapUpdateTime.InitialDelay = 0;
		this.tipTcNetMapUpdateTime.ReshowDelay = 100;
		// 
		// ckUseStationName
		// 
		resources.ApplyResources(this.ckUseStationName, "ckUseStationName");
		this.ckUseStationName.Checked = true;
		this.ckUseStationName.CheckState = System.Windows.Forms.CheckState.Checked;
		this.ckUseStationName.Name = "ckUseStationName";
		this.ckUseStationName.UseVisualStyleBackColor = true;
		this.ckUseStationName.CheckedChanged += new System.EventHandler(this.ckUseStationName_CheckedChanged);
		// 
		// ckUseScanblockPrefix
		// 
		resources.ApplyResources(this.ckUseScanblockPrefix, "ckUseScanblockPrefix");
		this.ckUseScanblockPrefix.Checked = true;
		this.ckUseScanblockPrefix.CheckState = System.Windows.Forms.CheckState.Checked;
		this.ckUseScanblockPrefix.Name = "ckUseScanblockPrefix";
		this.ckUseScanblockPrefix.UseVisualStyleBackColor = true;
		this.ckUseScanblockPrefix.CheckedChanged += new System.EventHandler(this.ckUseScanBlockPrefix_CheckedChanged);
		// 
		// TCNetSymbolBrowser
		// 
		this.AcceptButton = this.btOK;
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.CancelButton = this.btCancel;
		this.Controls.Add(this.ckUseScanblockPrefix);
		this.Controls.Add(this.ckUseStationName);
		this.Controls.Add(this.lbComment);
		this.Controls.Add(this.tbAddress);
		this.Controls.Add(this.lbAddress);
		this.Controls.Add(this.ckHideUnsupported);
		this.Controls.Add(this.btUpdateSymbols);
		this.Controls.Add(this.tbDatatype);
		this.Controls.Add(this.lbDatatype);
		this.Controls.Add(this.btOK);
		this.Controls.Add(this.tbComment);
		this.Controls.Add(this.tbSymbol);
		this.Controls.Add(this.label2);
		this.Controls.Add(this.m_tabControl1);
		this.Controls.Add(this.btCancel);
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "TCNetSymbolBrowser";
		this.ShowInTaskbar = false;
		this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
		this.tabSearch.ResumeLayout(false);
		this.tabSearch.PerformLayout();
		this.tabSymbol.ResumeLayout(false);
		this.pnlMapUpdTime.ResumeLayout(false);
		this.pnlMapUpdTime.PerformLayout();
		this.m_tabControl1.ResumeLayout(false);
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.Label lbComment;
	private System.Windows.Forms.TextBox tbAddress;
	private System.Windows.Forms.Label lbAddress;
	private System.Windows.Forms.CheckBox ckHideUnsupported;
	private System.Windows.Forms.Button btUpdateSymbols;
	private System.Windows.Forms.TextBox tbDatatype;
	private System.Windows.Forms.Label lbDatatype;
	private TreeControlEx treeSearch;
	private System.Windows.Forms.ImageList imageList1;
	private System.Windows.Forms.Button btSearch;
	private System.Windows.Forms.Button btOK;
	private System.Windows.Forms.TextBox tbSearch;
	private System.Windows.Forms.TextBox tbComment;
	private Crownwood.DotNetMagic.Controls.TabPage tabSearch;
	private TreeControlEx treeSym;
	private Crownwood.DotNetMagic.Controls.TabPage tabSymbol;
	private System.Windows.Forms.TextBox tbSymbol;
	private System.Windows.Forms.Label label2;
	private Crownwood.DotNetMagic.Controls.TabControl m_tabControl1;
	private System.Windows.Forms.Button btCancel;
	private System.Windows.Forms.Panel pnlMapUpdTime;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.TextBox tbUpdTime;
	private System.Windows.Forms.ToolTip tipTcNetMapUpdateTime;
	private System.Windows.Forms.Label label3;
	private System.Windows.Forms.CheckBox ckUseStationName;
	private System.Windows.Forms.CheckBox ckUseScanblockPrefix;

	/// <summary>
	/// Filled once when the type is first used, so the texts keep the language active at that time;
	/// the fourth entry is the fallback for speeds outside 0 to 2.
	/// </summary>
	private static string[] sLowMidHigh = new string[]
	{
		qualelia.Properties.Resources.Low,
		qualelia.Properties.Resources.Middle,
		qualelia.Properties.Resources.High,
		qualelia.Properties.Resources.InvalidValue
	};
}
