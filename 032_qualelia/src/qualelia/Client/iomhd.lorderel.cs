/*
 * Builds a tree of email fields that the user can drag out or double-click. Fill clears and
 * rebuilds the tree: the signal fields passed in go under one header, and each archiver level adds
 * a data store entry and its image triggers, grouped by module and camera. Fill also refills the
 * field list that Fields exposes, but only with the image trigger and data store fields it
 * creates, not with the signal fields passed in. Dragging packs the EmailFieldItem tags of the
 * dragged or selected nodes into an EmailFieldDragData together with a drawn preview bitmap. A
 * double-click raises FieldDoubleClick.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Crownwood.DotNetMagic.Controls;
using System.Drawing;
using System.Windows.Forms;

using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia.Logging;
using qualelia.Server.Archiver;
using qualelia.View.Utility;

namespace qualelia.Client
{
    internal class EmailFieldsTreeCtrl : UserControl
    {
        /// <summary>
        /// Holds only the fields that Fill creates for image triggers and data stores. It is
        /// cleared at the start of every Fill.
        /// </summary>
        private List<EmailField> _fields;
        /// <summary>
        /// These icons are set directly through Node.Image for image trigger and data store nodes.
        /// Signal nodes use ImageIndex into the tree's own ImageList instead.
        /// </summary>
        private ImageList imageList;
        private System.ComponentModel.IContainer components;
        private TreeControl tree;

        /// <summary>
        /// The sender passed to handlers is the EmailFieldItem of the node, not this control.
        /// </summary>
        public event EventHandler FieldDoubleClick;

        public EmailFieldsTreeCtrl()
        {
            InitializeComponent();
            _fields = new List<EmailField>();

            // InitializeComponent does not create the container, so it is made here. This lets
            // Dispose release imageList along with it.
            if (components == null)
                components = new System.ComponentModel.Container();
            imageList = new ImageList(components);
            imageList.ImageSize = new Size(16, 16);
            imageList.ColorDepth = ColorDepth.Depth24Bit;
            imageList.TransparentColor = Color.Magenta;
            // AddStrip cuts the bitmap into 16-pixel-wide images. Fill uses indexes 0 to 4 of the
            // result.
            imageList.Images.AddStrip((Image)ResMan.GetImage("imagetriggerlist.bmp"));

            tree.ImageList = SignalTreeImageList.List;
            // Replaces the Single mode set in InitializeComponent so that several nodes can be
            // dragged at once.
            tree.SelectMode = SelectMode.Multiple;
            tree.NodeDrag += new StartDragEventHandler(tree_NodeDrag);
            tree.MouseDoubleClick += new MouseEventHandler(tree_MouseDoubleClick);
        }

        /// <summary>
        /// Fill always adds three top-level headers, so this is true only until Fill has run once.
        /// </summary>
        public bool IsEmpty
        {
            get { return tree.Nodes.Count == 0; }
        }

        public List<EmailField> Fields
        {
            get { return _fields; }
        }

        /// <summary>
        /// With a null archiverConfig, the data store and image trigger headers are still added,
        /// but they stay empty.
        /// </summary>
        public void Fill(List<EmailField> fields, ArchiverConfiguration archiverConfig, CIoConfig ioConfig)
        {
            tree.Nodes.Clear();
            _fields.Clear();

            // signals
            Node signalsNode = new Node(IOManagerResources.Signals);
            // Image indexes here and in the switch below refer to SignalTreeImageList.List, which
            // is the tree's ImageList.
            signalsNode.ImageIndex = signalsNode.SelectedImageIndex = 0;
            foreach (EmailField field in fields)
            {
                Node node = new Node(field.Name);
                EmailFieldItem item = new EmailFieldItem(field, ioConfig);
                // EmailFieldItem picks the kind from an "IT:" or "DS:" name prefix or from the
                // signal found in ioConfig. Every kind other than Digital and Text gets image 0.
                switch (item.Kind)
                {
                    case fieldKind.Digital:
                        node.ImageIndex = node.SelectedImageIndex = 1;
                        break;
                    case fieldKind.Text:
                        node.ImageIndex = node.SelectedImageIndex = 46;
                        break;
                    default:
                        node.ImageIndex = node.SelectedImageIndex = 0;
                        break;
                }
                node.Key = field.Name;
                node.Tag = item;
                signalsNode.Nodes.Add(node);
            }
            tree.Nodes.Add(signalsNode);

            // Both headers are built now but added only after the loop, data stores before image
            // triggers.
            Node imageTriggersNode = new Node(ResMan.GetString("ImageTriggers"));
            imageTriggersNode.Image = imageList.Images[2];
            Node dataStoresNode = new Node(ResMan.GetString("DataStores"));
            dataStoresNode.Image = imageList.Images[4];

            if (archiverConfig != null)
            {
                foreach (ArchiverLevelConfiguration level in archiverConfig.Levels)
                {
                    // image triggers of this level
                    Node levelNode = new Node(level.Name);
                    levelNode.Image = imageList.Images[3];
                    levelNode.Key = level.Name;
                    foreach (ImageTriggerServerConfig server in level.ImageTriggerConfiguration.Servers)
                    {
                        // Servers without triggers produce no module node at all.
                        if (server.Triggers.Count == 0)
                            continue;

                        // If no module has a matching number, the name stays empty and the node
                        // reads like "3. ".
                        string moduleName = "";
                        foreach (CModule module in ioConfig.Modules)
                        {
                            if (server.ModuleNr == module.ModuleNr)
                            {
                                moduleName = module.Name;
                                break;
                            }
                        }

                        Node moduleNode = new Node(string.Format("{0}. {1}", server.ModuleNr, moduleName));
                        moduleNode.Image = imageList.Images[0];
                        moduleNode.Key = server.ModuleNr;

                        foreach (ImageTriggerChannelConfiguration trigger in server.Triggers)
                        {
                            Node cameraNode = null;
                            // Camera nodes use the int camera index as Key. Triggers on the same
                            // camera therefore end up under one shared node.
                            foreach (Node n in moduleNode.Nodes)
                            {
                                if ((int)n.Key == trigger.CameraIndex)
                                {
                                    cameraNode = n;
                                    break;
                                }
                            }

                            // A camera node is created only when the index is within
                            // server.CameraConfigs and ioConfig has the camera signal. Otherwise
                            // the trigger's field is still added to _fields, but no node is shown
                            // for it.
                            if (cameraNode == null && trigger.CameraIndex >= 0 && trigger.CameraIndex < server.CameraConfigs.Count)
                            {
                                SignalId cameraId = new SignalId((int)trigger.Id.ModuleNr, trigger.CameraIndex, false);
                                CSignal cameraSignal = ioConfig.Search(cameraId);
                                if (cameraSignal != null)
                                {
                                    cameraNode = new Node(string.Format("{0}:{1}: {2}", cameraId.ModuleNr, cameraId.SignalNr, cameraSignal.Name));
                                    cameraNode.Image = imageList.Images[1];
                                    cameraNode.Key = trigger.CameraIndex;
                                    moduleNode.Nodes.Add(cameraNode);
                                }
                            }

                            string triggerText = string.Format("{0}.{1}: {2}", trigger.Id.ModuleNr, trigger.Id.SignalNr, trigger.Name);
                            // The name encodes level, module and signal, e.g. level "L1" and
                            // trigger 3.7 give "IT:L1.3.7". The "IT:" prefix is what
                            // EmailFieldItem tests to recognise an image trigger.
                            EmailField triggerField = new EmailField("IT:" + level.Name + "." + trigger.Id.ModuleNr.ToString() + "." + trigger.Id.SignalNr.ToString(), trigger.Id.IdString, "", true);
                            _fields.Add(triggerField);

                            Node triggerNode = new Node(triggerText);
                            triggerNode.Image = imageList.Images[2];
                            triggerNode.Key = triggerText;
                            triggerNode.Tag = new EmailFieldItem(triggerField, fieldKind.ImageTrigger);
                            if (cameraNode != null)
                                cameraNode.Nodes.Add(triggerNode);
                        }

                        // Module nodes with no camera nodes are dropped, and so are level nodes
                        // with no module nodes.
                        if (moduleNode.Nodes.Count > 0)
                            levelNode.Nodes.Add(moduleNode);
                    }

                    if (levelNode.Nodes.Count > 0)
                        imageTriggersNode.Nodes.Add(levelNode);

                    // data store of this level
                    Node dataStoreNode = new Node(level.Name);
                    dataStoreNode.Image = imageList.Images[3];
                    dataStoreNode.Key = level.Name;
                    // One data store field is created per level, whether or not the level has
                    // triggers. Its name is "DS:" plus the level name.
                    EmailField dataStoreField = new EmailField("DS:" + level.Name, level.Name, "", true);
                    dataStoreNode.Tag = new EmailFieldItem(dataStoreField, fieldKind.DataStore);
                    _fields.Add(dataStoreField);
                    dataStoresNode.Nodes.Add(dataStoreNode);
                }
            }

            tree.Nodes.Add(dataStoresNode);
            tree.Nodes.Add(imageTriggersNode);
            tree.ExpandAll();
        }

        /// <summary>
        /// Starts a copy drag of one or several field nodes with a drawn preview image. Setting
        /// e.Cancel stops the tree's own drag handling, and DoDragDrop is run here instead.
        /// </summary>
        private void tree_NodeDrag(TreeControl tc, StartDragEventArgs e)
        {
            Node node = e.Node;
            // Header, level, module and camera nodes carry no Tag, so only field nodes can be
            // dragged.
            if (node == null || node.Tag == null)
                return;

            int offsetY = 0;
            Bitmap bmp = null;
            object data = null;
            bool multiSelect = tree.SelectMode == SelectMode.Multiple;
            List<Node> selected = tree.SortedSelectedNodes;

            // The multi-node path is taken only when more than one node is selected. Otherwise
            // just the node under the pointer is dragged.
            if (multiSelect && selected.Count > 1)
            {
                bmp = CreateDragImage(selected, node, ref offsetY);
                if (bmp == null)
                    return;
                // Only the tag of the first selected node is type-checked. The rest are converted
                // with "as".
                if (!(selected[0].Tag is EmailFieldItem))
                    return;

                EmailFieldItem[] items = new EmailFieldItem[selected.Count];
                for (int i = 0; i < selected.Count; i++)
                    items[i] = selected[i].Tag as EmailFieldItem;
                data = new EmailFieldDragData(items);
            }
            else
            {
                bmp = CreateDragImage(node);
                if (bmp == null)
                    return;
                // For a single node, the vertical offset passed to DragImage is the bitmap height
                // plus 3.
                offsetY = bmp.Height + 3;

                EmailFieldItem item = node.Tag as EmailFieldItem;
                if (item == null)
                    return;
                data = new EmailFieldDragData(item);
            }

            if (data == null)
                return;

            e.Cancel = true;
            // Repaints the tree before DoDragDrop, which does not return until the drag ends.
            tree.Update();
            using (new DragImage(bmp, Color.Transparent, new Point(-3, offsetY)))
            {
                DoDragDrop(data, DragDropEffects.Copy);
            }
            // The bitmap is released only after the drag loop and the DragImage have finished with
            // it.
            if (bmp != null)
                bmp.Dispose();
        }

        /// <summary>
        /// The width adds 22 pixels for the icon drawn at x=2 and the text drawn at x=20, and the
        /// height adds 5. Both are capped at 255, so 80x16 node bounds give a 102x21 bitmap.
        /// </summary>
        public Bitmap CreateDragImage(Node node)
        {
            Bitmap bmp;
            string text = node.Text;
            using (Graphics g = tree.CreateGraphics())
            {
                Size size = node.Bounds.Size;
                bmp = new Bitmap(Math.Min(255, size.Width + 22), Math.Min(255, size.Height + 5), g);
                using (Graphics gBmp = Graphics.FromImage(bmp))
                {
                    gBmp.FillRectangle(SystemBrushes.Highlight, 0, 0, bmp.Width - 1, bmp.Height - 1);
                    // Uses the node's own Image if it has one, otherwise its ImageIndex in the
                    // tree's ImageList.
                    gBmp.DrawImageUnscaled(node.Image != null ? node.Image : tree.ImageList.Images[node.ImageIndex], 2, 2);
                    gBmp.DrawString(text, tree.Font, SystemBrushes.HighlightText, 20f, 2f);
                }
            }
            return bmp;
        }

        /// <summary>
        /// Returns null if dragNode is not in nodes. Rows are drawn over the half-open range first
        /// to last, which grows outward from the dragged node one row per side per pass. It stops
        /// when the height passes 255, which is then clamped to 255, or when all nodes are covered.
        /// Example: 3 nodes, drag index 1, row height 21. The first pass gives first 0, last 2,
        /// height 42. The second gives last 3, height 63, and stops. All three rows are drawn, and
        /// offsetY is (1/3)*63 = 21.
        /// </summary>
        public Bitmap CreateDragImage(IList<Node> nodes, Node dragNode, ref int offsetY)
        {
            int index = nodes.IndexOf(dragNode);
            if (index == -1)
                return null;

            // determine the range of nodes that fit into the image
            int first = index;
            int last = index;
            // The row height is taken from the first node and used for every row.
            int rowHeight = nodes[0].Bounds.Height + 5;
            int height = 0;
            bool done = false;
            while (!done)
            {
                if (first > 0)
                {
                    first--;
                    height += rowHeight;
                }
                if (last < nodes.Count)
                {
                    last++;
                    height += rowHeight;
                }
                if (height > 255)
                {
                    height = 255;
                    done = true;
                }
                if (first == 0 && last == nodes.Count)
                    done = true;
            }

            int width = 0;
            // The width is measured over all nodes, not only the drawn range, then capped at 255.
            for (int i = 0; i < nodes.Count; i++)
                width = Math.Max(width, nodes[i].Bounds.Width);
            width += 22;
            width = Math.Min(255, width);

            float relPos = (float)(index - first) / (float)(last - first);
            offsetY = (int)(relPos * height);

            Bitmap bmp;
            using (Graphics g = tree.CreateGraphics())
            {
                bmp = new Bitmap(width, height, g);
                using (Graphics gBmp = Graphics.FromImage(bmp))
                {
                    gBmp.FillRectangle(SystemBrushes.Highlight, 0, 0, width, height);
                    int y = 2;
                    for (int i = first; i < last; i++)
                    {
                        gBmp.DrawImageUnscaled(nodes[i].Image != null ? nodes[i].Image : tree.ImageList.Images[nodes[i].ImageIndex], 2, y);
                        gBmp.DrawString(nodes[i].Text, tree.Font, SystemBrushes.HighlightText, 20f, (float)y);
                        y += rowHeight;
                    }
                }
            }
            return bmp;
        }

        /// <summary>
        /// Acts only on a left double-click over a node that is already selected and carries an
        /// EmailFieldItem.
        /// </summary>
        private void tree_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            Node node = tree.GetNodeAt(e.Location);
            if (!tree.SelectedNodes.Contains(node))
                return;

            EmailFieldItem item = node.Tag as EmailFieldItem;
            if (item == null)
                return;

            if (FieldDoubleClick != null)
                FieldDoubleClick(item, EventArgs.Empty);
        }

        /// <summary>
        /// Disposing components also releases imageList, which was created inside it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.tree = new Crownwood.DotNetMagic.Controls.TreeControl();
            this.SuspendLayout();
            // 
            // tree
            // 
            this.tree.AutoEdit = false;
            this.tree.CausesValidation = false;
            this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tree.FocusNode = null;
            this.tree.HotBackColor = System.Drawing.Color.Empty;
            this.tree.HotForeColor = System.Drawing.Color.Empty;
            this.tree.Infotips = false;
            this.tree.LabelEdit = false;
            this.tree.Location = new System.Drawing.Point(0, 0);
            this.tree.Name = "tree";
            this.tree.SelectedNode = null;
            this.tree.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
            this.tree.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Single;
            this.tree.SelectSameLevel = true;
            this.tree.Size = new System.Drawing.Size(350, 400);
            this.tree.TabIndex = 0;
            this.tree.Tooltips = false;
            // 
            // EmailFieldsTreeCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tree);
            this.Name = "EmailFieldsTreeCtrl";
            this.Size = new System.Drawing.Size(350, 400);
            this.ResumeLayout(false);
        }
        #endregion
    }

    // used to transport dragdrop data
    class EmailFieldDragData
    {
        /// <summary>
        /// Always holds at least the one item when built with the single-item constructor. The
        /// array constructor keeps the given array as it is.
        /// </summary>
        public EmailFieldItem[] Fields;

        public EmailFieldDragData(EmailFieldItem field)
        {
            Fields = new EmailFieldItem[] { field };
        }

        public EmailFieldDragData(EmailFieldItem[] fields)
        {
            Fields = fields;
        }
    }
}
