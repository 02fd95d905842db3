using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using qualelia.Utility;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The TCnet symbol browser's tree over one address file's symbols (panelSelected): transmit telegrams, their scan
    /// blocks, the receive scan blocks, their items and signals (an array signal with one node per element). Only the
    /// telegram m_MostDatID is shown when it is not -1; m_bHideUnsupported hides signals that can't be measured or don't
    /// fit DataType; a search keeps the signals whose full name matches the pattern. Branches left empty are dropped.
    /// Selecting a node reports its tag and full name to SetSymbolCallback unless Updating is set.
    /// </summary>
    internal class TreeControlEx : TreeControl
    {
        internal const int ImageFolder = 0;
        internal const int ImageFolderOpen = 1;
        internal const int ImageVariable = 6;
        internal const int ImageVariableInaccessible = 8;
        internal const int ImageArray = 9;

        internal delegate void SetSymbolHandler(object symbol, string fullName, bool updateTextBox);

        public bool m_bHideUnsupported = true;

        public TreeControlEx()
        {
            ImageList = TabImageList;
            SelectedNoFocusBackColor = SystemColors.Highlight;
            AfterSelect += OnAfterSelect;
            BeforeExpand += (s, e) => { if (e.Node.ImageIndex == ImageFolder) e.Node.ImageIndex = e.Node.SelectedImageIndex = ImageFolderOpen; };
            AfterCollapse += (s, e) => { if (e.Node.ImageIndex == ImageFolderOpen) e.Node.ImageIndex = e.Node.SelectedImageIndex = ImageFolder; };
        }

        /// <summary>The TCnet symbol images (the browser's tabs use them too).</summary>
        public static ImageList TabImageList { get; } = SymbolTree.StateImages;

        public bool Updating { get; set; }
        public DataTypeMode DataType { get; set; }
        public int m_MostDatID { get; set; } = -1;
        public TCNETAdapterParams panelSelected { get; set; }
        public SetSymbolHandler SetSymbolCallback { get; set; }

        /// <summary>Analog asks for signals that are not BOOL, Digital for BOOL ones; other modes take every type.</summary>
        public static bool DataTypeIsCompatible(TCNETSignalObject signal, DataTypeMode mode)
        {
            bool digital = string.Equals(signal.DataType, "BOOL", System.StringComparison.OrdinalIgnoreCase);
            switch (mode)
            {
                case DataTypeMode.Analog:
                    return !digital;
                case DataTypeMode.Digital:
                    return digital;
                default:
                    return true;
            }
        }

        public void InitFilteredTree(bool search, string pattern)
        {
            Nodes.Clear();
            if (panelSelected == null)
                return;
            foreach (TCNETTransmitTelegramObject telegram in panelSelected.Telegrams)
            {
                if (m_MostDatID != -1 && telegram.Id != m_MostDatID)
                    continue;
                Node telegramNode = NewNode(telegram.Name, ImageFolder, telegram, telegram.GetFullSymbolName());
                foreach (TCNETTransmitScanblockObject scanblock in telegram.Scanblocks)
                {
                    Node scanblockNode = NewNode(scanblock.Name, ImageFolder, scanblock, scanblock.GetFullSymbolName());
                    foreach (TCNETReceiveScanblockObject receive in scanblock.Items)
                    {
                        Node receiveNode = NewNode(receive.Name, ImageFolder, receive, receive.Name);
                        foreach (TCNETTransmitScanblockItemObject item in receive.Items)
                        {
                            Node itemNode = NewNode(item.Name, ImageFolder, item, item.GetFullSymbolName());
                            foreach (TCNETSignalObject signal in item.Signals)
                                AddSignal(itemNode, signal, search, pattern);
                            AddIfFilled(receiveNode, itemNode);
                        }
                        AddIfFilled(scanblockNode, receiveNode);
                    }
                    AddIfFilled(telegramNode, scanblockNode);
                }
                if (telegramNode.Nodes.Count > 0)
                    Nodes.Add(telegramNode);
            }
        }

        /// <summary>Opens the whole tree (the search results).</summary>
        public void UpdateFilteredTree()
        {
            ExpandAll();
        }

        void AddSignal(Node parent, TCNETSignalObject signal, bool search, string pattern)
        {
            bool fits = signal.Supported && DataTypeIsCompatible(signal, DataType);
            if (m_bHideUnsupported && !fits)
                return;
            string name = signal.GetFullSymbolName();
            if (search && !SearchHelper.MatchString(pattern, name.ToUpper()))
                return;
            Node node = NewNode(signal.Name, signal.Dimension > 0 ? ImageArray : fits ? ImageVariable : ImageVariableInaccessible, signal, name);
            for (int i = 0; i < signal.Dimension; i++)
                node.Nodes.Add(NewNode(signal.Name + "[" + i + "]", fits ? ImageVariable : ImageVariableInaccessible, new TCNETTreeTextBox(signal, i), name + "[" + i + "]"));
            parent.Nodes.Add(node);
        }

        static void AddIfFilled(Node parent, Node child)
        {
            if (child.Nodes.Count > 0)
                parent.Nodes.Add(child);
        }

        static Node NewNode(string text, int image, object tag, string key)
        {
            Node node = new Node(text, image);
            node.SelectedImageIndex = image;
            node.Tag = tag;
            node.Key = key;
            return node;
        }

        void OnAfterSelect(TreeControl tc, NodeEventArgs e)
        {
            if (Updating || SetSymbolCallback == null)
                return;
            if (e.Node == null || e.Node.Tag == null)
                SetSymbolCallback(null, null, true);
            else
                SetSymbolCallback(e.Node.Tag, e.Node.Key?.ToString(), true);
        }
    }
}
