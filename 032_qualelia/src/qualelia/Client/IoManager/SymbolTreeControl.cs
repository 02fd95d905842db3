/*
 * Builds and lazily fills a multi-select tree of symbols, symbol items, I/O configuration tops and
 * bits, and reports selections through the SelectSymbol delegate. SetSymbolsControl rebuilds the
 * roots from Symbols; CreateIOTop and TopAddItems recurse through tops, and AddTopNode groups
 * bracket-named siblings under a generated array node. When the showAll argument is false, tops
 * get a placeholder child that BeforeExpand replaces with their items; array bits always get a
 * placeholder that BeforeExpand swaps for one node per index. Placeholders are recognized by
 * reference to the dummy and skipExpandNode objects, and the showAll field, set through
 * SymbolsOnly, drives filtering apart from the showAll argument.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.Client;
using qualelia.IoConfiguration;
using qualelia.Utility;

namespace qualelia.Client.IoManager
{
    internal class SymbolTreeControl : Crownwood.DotNetMagic.Controls.TreeControl
    {
        /// <summary>
        /// Shared by every instance and loaded once in the static constructor; the int constants
        /// below are indexes into this list.
        /// </summary>
        private static ImageList img;
        internal const int Symbol = 0;
        internal const int Top = 1;
        internal const int SymbolItem = 2;
        internal const int STRUCT = 3;
        internal const int STRICT = 4;
        internal const int STINT = 5;
        internal const int PRECISION = 6;
        internal const int VAT_BIT = 7;
        internal const int SUBELEMENTBYTE = 8;
        internal const int ARRAY = 9;
        /// <summary>
        /// Tag of the placeholder under an array bit; BeforeExpand compares tags by reference, so
        /// only this exact object triggers per-index population.
        /// </summary>
        private object dummy = new object();
        /// <summary>
        /// Tag of the placeholder under a top built while showAll was false; expanding such a top
        /// fills it through TopAddItems.
        /// </summary>
        object skipExpandNode = new object();
        private bool showAll = true;
        private DataTypeMode currentTypeMode;
        private bool m_skipSelect;

        private CSymbolConfiguration symbolConfig;
        internal delegate void SelectSymbolEvent(object o, string fullSymbolName, bool multiSelect);
        private SelectSymbolEvent selectSymbol;
        /// <summary>
        /// -1 means no filtering; any other value keeps only sub-items whose ByteWidth equals it.
        /// </summary>
        private int sizeFilter = -1;

        /// <summary>
        /// True only while ExpandAll runs, so BeforeExpand can refuse to populate array bits during
        /// a bulk expand.
        /// </summary>
        private bool m_expandingAll;
        private System.ComponentModel.IContainer components;

        static SymbolTreeControl()
        {
            img = new ImageList();
            // AddStrip cuts the bitmap into images of the list's ImageSize width, so the strip's
            // order fixes what each constant index shows, and magenta pixels become transparent.
            System.Drawing.Bitmap bitmap = ImageResources.GetBitmap("TCnetSymbols.bmp");
            img.ColorDepth = ColorDepth.Depth24Bit;
            img.TransparentColor = System.Drawing.Color.Magenta;
            img.Images.AddStrip(bitmap);
        }

        public SymbolTreeControl()
        {
            InitializeComponent();

            this.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.Expand;
            this.FocusNode = null;
            this.HotBackColor = System.Drawing.Color.Empty;
            this.HotForeColor = System.Drawing.Color.Empty;
            this.HotTrack = false;
            this.ImageList = img;
            this.LabelEdit = false;
            this.SelectedNode = null;
            this.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Multiple;
            this.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
            this.SelectOnGotFocus = true;
            this.SelectSameLevel = true;
            // These handlers drive lazy population: selecting a placeholder parent expands it, and
            // expanding fills it.
            this.AfterSelect += newTopNode_AfterSelect;
            this.BeforeExpand += newTopNode_BeforeExpand;
            this.AfterCollapse += newTopNode_AfterCollapse;

        }

        public static ImageList ImgList
        {
            get { return img; }
        }

        public bool SymbolsOnly
        {
            get { return showAll; }
            set { showAll = value; }
        }

        public DataTypeMode DataTypeMode
        {
            get { return currentTypeMode; }
            set { currentTypeMode = value; }
        }

        public bool SkipSelect
        {
            get { return m_skipSelect; }
            set { m_skipSelect = value; }
        }

        public CSymbolConfiguration Symbols
        {
            get { return symbolConfig; }
            set { symbolConfig = value; }
        }

        public SelectSymbolEvent SelectSymbol
        {
            get { return selectSymbol; }
            set { selectSymbol = value; }
        }

        public int SizeFilter
        {
            get { return sizeFilter; }
            set { sizeFilter = value; }
        }

        // sets the symboltreecontrol
        // use this methode to set the symbols.
        public void SetSymbolsControl(bool showAll, string toSearch)
        {
            // The tree is always cleared first, so a null Symbols leaves it empty.
            this.Nodes.Clear();

            if (symbolConfig == null)
                return;

            foreach (CSymbol s in symbolConfig.Symbols)
            {
                // Each symbol and item gets its full symbol name as Key; a symbol or item is added
                // only if it ended up with children, so empty branches never show.
                Crownwood.DotNetMagic.Controls.Node sym = new Crownwood.DotNetMagic.Controls.Node(s.Name, STRUCT);
                sym.Tag = s;
                sym.Key = s.GetFullSymbolName();
                foreach (CSymbolItem item in s.Items)
                {
                    Crownwood.DotNetMagic.Controls.Node sim = new Crownwood.DotNetMagic.Controls.Node(item.Name, STRICT);
                    sim.Tag = item;
                    sim.Key = item.GetFullSymbolName();
                    foreach (IoConfigurationSubItem ioItem in item.SubItems)
                    {
                        // Sub-items are skipped if their width misses the filter, if their top has
                        // no IO items, or if AddTop rejects the top for the current mode.
                        if (sizeFilter != -1 && ioItem.ByteWidth != sizeFilter)
                            continue;

                        if (ioItem.IoTop.IOItems.Count == 0)
                            continue;

                        if (AddTop(ioItem.IoTop) == false)
                            continue;

                        Crownwood.DotNetMagic.Controls.Node it = CreateIOTop(ioItem.IoTop, showAll, toSearch);
                        // With a false showAll argument the top always holds its placeholder, so
                        // it is kept; with true, a top whose items were all filtered out is
                        // dropped.
                        if (it.Nodes.Count > 0)
                            AddTopNode(sim.Nodes, it);

                        // Runs after AddTopNode, so any bracket grouping used the top's own name,
                        // and the visible label then becomes the byte width with the STINT image.
                        it.Text = ioItem.ByteWidth.ToString();
                        it.SelectedImageIndex = it.ImageIndex = STINT;
                    }
                    if (sim.GetNodeCount() > 0)
                        sym.Nodes.Add(sim);
                }
                if (sym.GetNodeCount() > 0)
                    this.Nodes.Add(sym);
            }
        }

        // creates topnode of io tree
        private Crownwood.DotNetMagic.Controls.Node CreateIOTop(CSymbolIOConfigurationTop top, bool showAll, string search)
        {
            string s = top.Name;
            // An unnamed top is shown as GLOBAL.
            if (string.IsNullOrEmpty(s))
                s = "GLOBAL";

            Crownwood.DotNetMagic.Controls.Node it = new Crownwood.DotNetMagic.Controls.Node(s, Symbol);
            it.Tag = top;
            it.Key = top.GetFullSymbolName();
            if (showAll == false)   // we make a dummy node to show there are more items inside.
            {
                Crownwood.DotNetMagic.Controls.Node dummyItem = new Crownwood.DotNetMagic.Controls.Node("dummy");
                dummyItem.Tag = skipExpandNode;
                AddTopNode(it.Nodes, dummyItem);
            }
            else
                TopAddItems(top, it, showAll, search);
            return it;
        }

        private void AddTopNode(Crownwood.DotNetMagic.Controls.NodeCollection parentNodes, Crownwood.DotNetMagic.Controls.Node newTopNode)
        {
            string text = newTopNode.Text;
            // Groups array elements: for "Axis[3]" the bracket sits at 4, the base name is "Axis",
            // and the node goes under the last sibling if that sibling's text is "Axis", otherwise
            // under a new ARRAY node created for it. Only the last sibling is checked, so
            // "Axis[1]", "Pos", "Axis[2]" produce two "Axis" groups.
            if (text.EndsWith("]"))
            {
                int indexBracketopen = text.LastIndexOf('[');
                if (indexBracketopen > 0)   // i.e. not 0 but at least 1, so there's at least one character before the bracket
                {
                    string itemBaseName = text.Substring(0, indexBracketopen);
                    if (parentNodes.Count == 0
                        || parentNodes[parentNodes.Count - 1].Text != itemBaseName)
                    {
                        // create a parent node to store the item
                        CSymbolIOConfigurationTop newItem = (newTopNode.Tag as CSymbolIOConfigurationTop);
                        // The generated group gets a new top under the element's parent, named by
                        // the base name, with data type "ARRAY OF " plus the element's type and
                        // the element's byte width; it assumes the element's Tag is a top.
                        CSymbolIOConfigurationTop newParentItem 
                            = new CSymbolIOConfigurationTop(newItem.Parent as CSymbolIOConfigurationTop, itemBaseName
                                , "ARRAY OF " + newItem.DataType, newItem.ByteWidth);
                        Crownwood.DotNetMagic.Controls.Node newParentNode = new Crownwood.DotNetMagic.Controls.Node(itemBaseName, ARRAY);
                        newParentNode.Tag = newParentItem;
                        newParentNode.Key = newParentItem.GetFullSymbolName();
                        parentNodes.Add(newParentNode);
                    }
                    parentNodes[parentNodes.Count - 1].Nodes.Add(newTopNode);
                }
                else
                {
                    // Text like "[3]" has no base name, so it is added directly without grouping.
                    parentNodes.Add(newTopNode);
                }
            }
            else
            {
                parentNodes.Add(newTopNode);
            }
        }

        // adds all the items to the tree..
        private void TopAddItems(CSymbolIOConfigurationTop top, Crownwood.DotNetMagic.Controls.Node node, bool showAll, string search)
        {
            foreach (CSymbolIOConfigurationItem item in top.IOItems)
            {
                if (item.IsBit) // it's a bit
                {
                    CSymbolIOConfigurationBit bit = item as CSymbolIOConfigurationBit;
                    bool addable = AddBit(bit);
                    // The showAll field decides filtering: when it is true only bits passing
                    // AddBit appear; when false every bit appears, with non-addable ones drawn as
                    // SUBELEMENTBYTE.
                    if (addable || !this.showAll)
                    {
                        bit.UpdateDataType();

                        string fullName = bit.GetFullSymbolName();
                        // The search text is matched against the full name only when the showAll
                        // argument is true; lazily expanded tops pass false and list every bit.
                        if (!showAll || SearchHelper.MatchString(search, fullName))
                        {
                            int image;
                            // Addable bits use ARRAY when they have a dimension, else PRECISION.
                            if (addable)
                                image = bit.Dimension > 0 ? ARRAY : PRECISION;
                            else
                                image = SUBELEMENTBYTE;
                            Crownwood.DotNetMagic.Controls.Node newItem = new Crownwood.DotNetMagic.Controls.Node(bit.Name, image);
                            newItem.Tag = bit;
                            newItem.Key = fullName;
                            node.Nodes.Add(newItem);

                            // Any bit with a dimension gets the dummy placeholder so the expand
                            // arrow shows; BeforeExpand replaces it with index nodes.
                            if (bit.Dimension > 0)
                            {
                                Crownwood.DotNetMagic.Controls.Node dummyItem = new Crownwood.DotNetMagic.Controls.Node("dummy");
                                dummyItem.Tag = dummy;
                                newItem.Nodes.Add(dummyItem);
                            }
                        }
                    }
                }
                else // if the item is a top (i.e. 1 down)
                {
                    CSymbolIOConfigurationTop topItem = item as CSymbolIOConfigurationTop;
                    if (AddTop(topItem))
                    {
                        Crownwood.DotNetMagic.Controls.Node childNode = CreateIOTop(topItem, showAll, search);
                        // A nested top is attached, through AddTopNode for grouping, only when it
                        // got at least one child node.
                        if (childNode.Nodes.Count > 0)
                            AddTopNode(node.Nodes, childNode);
                    }
                }
            }
        }

        // all conditions for a top to be added (i.e. shown in tree)
        private bool AddTop(CSymbolIOConfigurationTop top)
        {
            // When the showAll field is false no mode filtering applies and every top is shown.
            if (this.showAll == false)
                return true;

            switch (currentTypeMode)
            {
                case DataTypeMode.Analog:
                    return top.UseAsAnalog();
                case DataTypeMode.Digital:
                    return top.UseAsDigital();
                case DataTypeMode.Auto:
                default:
                    return true;
            }
        }

        // all conditions for a bit to be added (i.e. shown in tree)
        private bool AddBit(CSymbolIOConfigurationBit bit)
        {
            return AddBit(bit, currentTypeMode);
        }
        // can't add non-writable bit..
        static public bool AddBit(CSymbolIOConfigurationBit bit, DataTypeMode mode)
        {
            // Read-only bits are rejected in every mode; otherwise Analog wants non-boolean bits,
            // Digital boolean ones, and Auto or an unknown mode accepts all.
            if (!bit.Write)
                return false;
            switch (mode)
            {
                case DataTypeMode.Analog:
                    return !bit.Boolean;
                case DataTypeMode.Digital:
                    return bit.Boolean;
                case DataTypeMode.Auto:
                default:
                    return true;
            }
        }


        // method to handle select event
        private void newTopNode_AfterSelect(Crownwood.DotNetMagic.Controls.TreeControl sender, Crownwood.DotNetMagic.Controls.NodeEventArgs e)
        {
            // SkipSelect lets the owner change the selection without firing SelectSymbol.
            if (m_skipSelect)
                return;
            if (e.Node == null || e.Node.Tag == null)
            {
                // A selection with no node or no tag is reported as a cleared selection: null item
                // and name.
                if (SelectSymbol != null)
                    SelectSymbol(null, null, true);
                return;
            }

            // Selecting a collapsed node whose only child is a placeholder expands it, which runs
            // BeforeExpand to populate it before the selection is reported.
            if (!e.Node.IsExpanded && e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Text == "dummy")
            {
                object checkExpand = e.Node.Nodes[0].Tag;
                if (checkExpand == dummy || checkExpand == skipExpandNode)
                    e.Node.Expand();
            }

            if (e.Node.Tag is CSymbolNode)
            {
                CSymbolNode item = e.Node.Tag as CSymbolNode;
                if (SelectSymbol != null)
                    SelectSymbol(item, item.GetFullSymbolName(), true);
            }
            else if (e.Node.Tag is CSymbolArrayIndex)
            {
                // An index node holds a CSymbolArrayIndex, so the element is rebuilt through
                // GetItem before it is reported.
                CSymbolIOConfigurationBit item = (e.Node.Tag as CSymbolArrayIndex).GetItem();
                if (SelectSymbol != null)
                    SelectSymbol(item, item.GetFullSymbolName(), true);
            }

        }

        public void ExpandAll()
        {
            // Hides the base ExpandAll; the flag makes BeforeExpand cancel array bits, so a bulk
            // expand never creates index nodes, which stay collapsed with their placeholder.
            m_expandingAll = true;
            base.ExpandAll();
            m_expandingAll = false;
        }

        // wrapper for populating array items
        private void newTopNode_BeforeExpand(Crownwood.DotNetMagic.Controls.TreeControl sender, Crownwood.DotNetMagic.Controls.CancelNodeEventArgs e)
        {
            CSymbolIOConfigurationBit bitParent = e.Node.Tag as CSymbolIOConfigurationBit;
            // Only an array bit still holding just the dummy placeholder is populated, so a second
            // expand keeps the existing index nodes.
            if (bitParent != null && bitParent.Dimension > 0 && e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == dummy)
            {
                if (m_expandingAll)
                {
                    e.Cancel = true;
                    return;
                }
                e.Node.Nodes.Clear();
                // All index nodes share one image: PRECISION when the bit passes AddBit for the
                // current mode, otherwise SUBELEMENTBYTE.
                int image = AddBit(bitParent) ? PRECISION : SUBELEMENTBYTE;
                CSymbolIOConfigurationArray array = bitParent as CSymbolIOConfigurationArray;
                if (array != null)
                {
                    // The range is inclusive: IndexStart 1 and IndexStop 3 give "Name[1]",
                    // "Name[2]" and "Name[3]".
                    for (int i = array.IndexStart; i <= array.IndexStop; i++)
                    {
                        CSymbolArrayIndex index = new CSymbolArrayIndex(array, i);
                        Crownwood.DotNetMagic.Controls.Node n = new Crownwood.DotNetMagic.Controls.Node(array.Name + "[" + i.ToString() + "]", image);
                        n.Tag = index;
                        // CurrentIndex is set before GetFullSymbolName so each Key carries that
                        // element's name; after the loop it remains at IndexStop when
                        // UpdateDataType is called.
                        array.CurrentIndex = i;
                        n.Key = array.GetFullSymbolName();
                        e.Node.Nodes.Add(n);
                    }
                    array.UpdateDataType();
                    // Returning here leaves the array node's image unchanged.
                    return;
                }
            }
            else if (e.Node.Tag is CSymbolIOConfigurationTop && e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == skipExpandNode)
            {
                e.Node.Nodes.Clear();
                // Fills a lazily built top; with a false showAll argument the search is ignored
                // and all its bits are listed.
                TopAddItems(e.Node.Tag as CSymbolIOConfigurationTop, e.Node, false, "");
            }
            if (e.Node.ImageIndex == Symbol) // change to geopende map!
                e.Node.ImageIndex = e.Node.SelectedImageIndex = Symbol + 1;
        }

        // reset to original closed map 
        private void newTopNode_AfterCollapse(Crownwood.DotNetMagic.Controls.TreeControl sender, Crownwood.DotNetMagic.Controls.NodeEventArgs e)
        {
            // Reverts the expanded-top image to the closed Symbol image, undoing the swap made in
            // BeforeExpand.
            if (e.Node.ImageIndex == Symbol + 1)
                e.Node.ImageIndex = e.Node.SelectedImageIndex = Symbol;
        }
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit dispose, then lets the base
            // control release its own resources.
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Applies this control's designer resources between SuspendLayout and ResumeLayout so no
        /// layout pass runs midway.
        /// </summary>
        private void InitializeComponent()
        {

            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolTreeControl));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }

    }
}
