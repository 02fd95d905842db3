/*
 * Shows an archiver's live status as a tree and offers actions on it from a context menu. A
 * one-shot timer polls connection.Archiver.ArchiverStatus off the UI thread, hands the result to
 * UpdateTree on the UI thread, and re-arms only while the connection reports Connected, so
 * timer-driven polls do not overlap. UpdateTree reuses nodes by position under one server root: an
 * optional QDR node, then normal, HD, DB, Kafka, MindSphere and MQTT levels, each refreshed by its
 * own UpdateLevelNode overload. Level nodes carry tag objects whose trigger index feeds manual
 * triggers, and file nodes carry a path for the analyzer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Logging;
using qualelia.Plugins;
using qualelia.Server;
using qualelia.Server.Archiver;
using Timer = System.Timers.Timer;

namespace qualelia.Client
{
    public class ArchiverStatusControl : UserControl
    {
        private IContainer components;

        private ImageList imageList;
        private TreeControl tree;
        /// <summary>
        /// One-shot timer (AutoReset false). OnTimerElapsed restarts it after each poll, so the
        /// next poll comes interval milliseconds after the previous one finished rather than on a
        /// fixed beat.
        /// </summary>
        private Timer timer;
        private ContextMenuStrip contextMenu;
        /// <summary>
        /// Current archiver connection, or null for the placeholder view. Assign it through the
        /// Connection property so that polling is stopped and restarted around the change.
        /// </summary>
        private ArchiverConnection connection;
        /// <summary>
        /// Poll delay in milliseconds, copied into timer.Interval by UpdateInterval.
        /// </summary>
        private int interval;
        /// <summary>
        /// Monospace font for QDR measuring-location and HD length child nodes, whose texts are
        /// padded with spaces so that their columns line up.
        /// </summary>
        private readonly Font monoFont;

        public ArchiverStatusControl()
        {
            // The font is created before InitializeComponent, the image list is filled, the
            // placeholder tree is shown and the timer is built stopped. Polling begins when a
            // connected Connection is assigned or when the control becomes visible with one.
            monoFont = new Font(FontFamily.GenericMonospace, 8.25f);
            InitializeComponent();

            // The resource strip is cut into 16x16 images, and the ArchiverImages indices used throughout
            // refer to positions in this strip.
            imageList.Images.AddStrip(Properties.Resources.ArchiverConfigTreeImage);

            connection = null;
            // Starting with no connection makes UpdateTree(null) put the translated NoServers
            // placeholder into the tree.
            UpdateTree(null);

            interval = 2000;

            // The timer is built here with the 2000 ms default and is not started. No
            // SynchronizingObject is set, so Elapsed fires on a thread-pool thread, which is why
            // OnTimerElapsed marshals its tree update to the UI thread.
            timer = new Timer(interval)
            {
                AutoReset = false
            };
            timer.Stop();
            timer.Elapsed += OnTimerElapsed;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Clearing Connection first stops the timer and resets the tree before the child
                // components go away.
                Connection = null;

                // The context menu is created lazily in OnTreeMouseUp and is not part of
                // components, so it is disposed here by hand.
                if (contextMenu != null)
                {
                    contextMenu.Dispose();
                    contextMenu = null;
                }


                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.tree = new Crownwood.DotNetMagic.Controls.TreeControl();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // tree
            // 
            this.tree.BorderStyle = Crownwood.DotNetMagic.Controls.TreeBorderStyle.FixedSingle;
            this.tree.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.SingleClick;
            this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tree.FocusNode = null;
            this.tree.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tree.HotBackColor = System.Drawing.Color.Empty;
            this.tree.HotForeColor = System.Drawing.Color.Empty;
            this.tree.ImageList = this.imageList;
            this.tree.LabelEdit = false;
            this.tree.Location = new System.Drawing.Point(0, 0);
            this.tree.Name = "tree";
            this.tree.SelectedNode = null;
            this.tree.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
            this.tree.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.SingleSelect;
            this.tree.Size = new System.Drawing.Size(424, 498);
            this.tree.TabIndex = 1;
            this.tree.Text = "treeControl1";
            this.tree.DoubleClick += new System.EventHandler(this.OnTreeDoubleClick);
            this.tree.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnTreeMouseUp);
            // 
            // ArchiverStatusControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tree);
            this.Name = "ArchiverStatusControl";
            this.Size = new System.Drawing.Size(424, 498);
            this.ResumeLayout(false);

        }

        #endregion

        public ArchiverConnection Connection
        {
            get { return connection; }
            set
            {
                // The timer is stopped before the field changes, so no further tick is queued for
                // the old connection.
                StopUpdate();
                connection = value;

                // A null or disconnected connection gets the placeholder tree, and the timer stays
                // stopped.
                if (connection == null || !connection.Connected)
                {
                    UpdateTree(null);
                }
                else
                {
                    // An immediate synchronous poll fills the tree at once instead of waiting a
                    // full interval. That poll restarts the timer itself when the connection is
                    // Connected, so the hidden-or-unparented branch below must stop it again.
                    OnTimerElapsed(this, null);
                    if (Visible && Parent != null)
                    {
                        StartUpdate();
                    }
                    else
                    {
                        StopUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// The value is in milliseconds and goes straight to timer.Interval, which throws
        /// ArgumentException for zero or negative values. Repeating the current value returns early
        /// without touching the timer.
        /// </summary>
        public int UpdateInterval
        {
            get { return interval; }
            set
            {
                if (interval == value)
                    return;

                interval = value;

                timer.Interval = interval;
            }
        }

        /// <summary>
        /// Arms the one-shot timer for a single tick; OnTimerElapsed re-arms it for later ticks.
        /// </summary>
        protected void StartUpdate()
        {
            timer.Start();
        }

        protected void StopUpdate()
        {
            timer.Stop();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // Polling follows visibility. Hiding the control or removing it from its parent stops
            // the timer, and showing it with a connected connection refreshes at once and restarts
            // polling, so a hidden view does not query the archiver.
            if (!Visible || Parent == null)
            {
                StopUpdate();
            }
            else
            {
                if (connection != null && connection.Connected)
                {
                    OnTimerElapsed(this, null);
                    StartUpdate();
                }
                else
                {
                    StopUpdate();
                }
            }

            base.OnVisibleChanged(e);
        }


        /// <summary>
        /// Runs on a timer thread for regular ticks, and on the UI thread when called directly with
        /// a null event argument. The status request runs on the calling thread. The tree update
        /// goes through a synchronous Invoke, so the re-arm at the end happens only after the tree
        /// has been updated.
        /// </summary>
        private void OnTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            ArchStatus status = null;

            // Without a connection there is nothing to poll, and the timer is left stopped.
            if (connection == null)
                return;

            // A failed request is logged at debug level and leaves status null. UpdateTree then
            // shows the NoServers placeholder, and polling continues.
            try
            {
                status = connection.Archiver.ArchiverStatus;
            }
            catch (Exception ex)
            {
                qualeliaLogger.Log(Level.Debug, "Error requesting archiver status : " + ex.Message);
            }

            try
            {
                // Invoke throws if the control's handle is gone, for example during disposal. The
                // catch below logs this at debug level, and the method still reaches the re-arm
                // check.
                if (InvokeRequired)
                {
                    MethodInvoker invoker = () => UpdateTree(status);
                    Invoke(invoker);
                }
                else
                {
                    UpdateTree(status);
                }

            }
            catch (Exception ex)
            {
                qualeliaLogger.Log(Level.Debug, "Error updating archiver status : " + ex.Message);
            }

            // Re-arms only while the connection still exists and reports Connected. Once Connected
            // turns false, polling stays off until Connection is assigned again or the control is
            // shown again while Connected is true.
            if (connection != null && connection.Connected)
                timer.Start();
        }

        /// <summary>
        /// Rights check that tolerates nulls: with no connection or no Rights object the answer is
        /// false, so trigger items stay hidden.
        /// </summary>
        private bool HasRight(PdaClientRightsFlag flag)
        {
            return connection?.Rights?.HasRight(flag) == true;
        }

        /// <summary>
        /// Rebuilds the tree in place from a status snapshot and keeps nodes by position, so
        /// existing nodes keep their expansion state. Children of the server root are filled in a
        /// fixed order, with num2 as the next free slot: QDR (slot 0 if present), then normal, HD,
        /// DB, Kafka, MindSphere and MQTT levels. For example, a QDR plus two normal levels and one
        /// HD level use slots 0, 1–2 and 3. Levels and HDLevels are read without a null check; the
        /// other four level arrays may be null.
        /// </summary>
        private void UpdateTree(ArchStatus status)
        {
            // Called from a non-UI thread it does nothing. OnTimerElapsed marshals through Invoke
            // so that the real call arrives on the UI thread.
            if (InvokeRequired)
                return;

            // When there is no status (failed request) or no connection, the whole tree becomes a
            // single NoServers node. The next successful poll finds that node at index 0 and turns
            // it into the server root.
            if (status == null || connection == null)
            {
                tree.Nodes.Clear();
                tree.Nodes.Add(new Node(MLHelpers.TranslString("NoServers"), ArchiverImages.NotConnected));
                return;
            }

            // Set when the server root is created in this call, so the root is expanded once
            // rather than on every poll.
            bool flag = false;

            // The root icon shows whether the archiver is running.
            int num = (!status.Running) ? ArchiverImages.ServerStopped : ArchiverImages.ServerRunning;
            Node node;

            // The root text is the server name plus a translated multi-station suffix in
            // parentheses. Any other mode leaves the name bare.
            string text = connection.ServerName;
            switch (status.MultiStationMode)
            {
                case MultiStationMode.Master:
                    text += " (" + MLHelpers.TranslString("MS_Master") + ")";
                    break;
                case MultiStationMode.Slave:
                    text += " (" + MLHelpers.TranslString("MS_Slave") + ")";
                    break;
                case MultiStationMode.SlaveWithoutMaster:
                    text += " (" + MLHelpers.TranslString("MS_SlaveWithoutMaster") + ")";
                    break;
            }

            // The first root node is reused, including a leftover NoServers placeholder; only its
            // text and icons change.
            if (tree.Nodes.Count > 0)
            {
                node = tree.Nodes[0];
                node.Text = text;
                node.ImageIndex = num;
                node.SelectedImageIndex = num;
            }
            else
            {
                node = new Node(text, num);
                flag = true;
                tree.Nodes.Add(node);
            }
            // A stopped archiver shows the root with no children. All level nodes are dropped and
            // are recreated on the next poll that reports a running archiver.
            if (!status.Running)
            {
                node.Nodes.Clear();
                if (flag)
                    node.Expand();
                return;
            }

            // QDR takes slot 0 when present. UpdateQdrNode also removes an old QDR node when
            // QdrLevel becomes null, so level slots start at 1 with a QDR and at 0 without one.
            UpdateQdrNode(node, status.QdrLevel);

            int num2 = (status.QdrLevel != null) ? 1 : 0;

            // normal archiver levels
            for (int i = 0; i < status.Levels.Length; i++)
            {
                ArchiverLevelStatus archiverLevelStatus = status.Levels[i];

                bool newNode = false;
                Node node2;
                // Slots are matched by position, not by name, so the node found here may have held
                // another kind of entry on the last poll. The tag check below decides whether its
                // children must be rebuilt.
                if (node.Nodes.Count > num2)
                {
                    node2 = node.Nodes[num2];
                }
                else
                {
                    node2 = new Node(archiverLevelStatus.Name, ArchiverImages.Level);
                    newNode = true;
                    node.Nodes.Add(node2);
                }

                // The exact-type check rejects DbLevelTag and the other subclasses, and a
                // different DataIndex means the slot now shows another level. In either case the
                // old children are dropped and a fresh LevelTag is stored; otherwise the existing
                // tag is refreshed in place.
                if (node2.Tag is not LevelTag tag || tag.GetType() != typeof(LevelTag) || tag.DataIndex != i)
                {
                    node2.Nodes.Clear();
                    node2.Tag = new LevelTag(archiverLevelStatus, i);
                }
                else
                {
                    tag.Update(archiverLevelStatus);
                }

                UpdateLevelNode(node2, archiverLevelStatus);

                // A newly created level node opens itself and the server root, so a level that has
                // just appeared is visible without a click.
                if (newNode)
                {
                    node2.Expand(); // expand level
                    node2.Parent.Expand(); // and server
                }

                num2++;
            }

            // HD archiver levels
            for (int j = 0; j < status.HDLevels.Length; j++)
            {
                HDArchiverLevelStatus hdstatus = status.HDLevels[j];

                bool newNode = false;
                Node node3;
                if (node.Nodes.Count > num2)
                {
                    node3 = node.Nodes[num2];
                }
                else
                {
                    node3 = new Node(hdstatus.Name, ArchiverImages.HDLevel);
                    newNode = true;
                    node.Nodes.Add(node3);
                }

                // HD slots use the status object itself as their tag, replaced on every poll.
                // Children are dropped only when the slot previously held something other than an
                // HD status.
                if (node3.Tag is not HDArchiverLevelStatus)
                {
                    node3.Nodes.Clear();
                }

                node3.Tag = hdstatus;

                UpdateLevelNode(node3, hdstatus);

                if (newNode)
                {
                    node3.Expand(); // expand level
                    node3.Parent.Expand(); // and server
                }

                num2++;
            }

            // DB archiver levels
            if (status.DBLevels is not null)
            {
                // DB, Kafka, MindSphere and MQTT levels follow the same slot pattern. Each uses
                // its own tag subclass, whose TriggerIndex adds a fixed offset to the array index.
                for (int k = 0; k < status.DBLevels.Length; k++)
                {
                    DBArchiverLevelStatus dbstatus = status.DBLevels[k];
                    bool newNode = false;
                    Node node4;
                    if (node.Nodes.Count > num2)
                    {
                        node4 = node.Nodes[num2];
                    }
                    else
                    {
                        node4 = new Node(dbstatus.Name, ArchiverImages.DBLevel);
                        newNode = true;
                        node.Nodes.Add(node4);
                    }

                    // A tag of another type or with another index means the slot changed meaning,
                    // so its table and connection children are rebuilt.
                    if (node4.Tag is not DbLevelTag tag || tag.DataIndex != k)
                    {
                        node4.Nodes.Clear();
                        node4.Tag = new DbLevelTag(dbstatus, k);
                    }
                    else
                    {
                        tag.Update(dbstatus);
                    }

                    UpdateLevelNode(node4, dbstatus);

                    if (newNode)
                    {
                        node4.Expand(); // expand level
                        node4.Parent.Expand(); // and server
                    }

                    num2++;
                }
            }

            // Kafka archiver levels
            if (status.KafkaLevels is not null)
            {
                for (int k = 0; k < status.KafkaLevels.Length; k++)
                {
                    KafkaArchiverLevelStatus kafkaStatus = status.KafkaLevels[k];
                    bool newNode = false;
                    Node node4;
                    if (node.Nodes.Count > num2)
                    {
                        node4 = node.Nodes[num2];
                    }
                    else
                    {
                        node4 = new Node(kafkaStatus.Name, ArchiverImages.KafkaLevel);
                        newNode = true;
                        node.Nodes.Add(node4);
                    }

                    // Same reuse rule as the DB loop: only a KafkaLevelTag with a matching index
                    // is updated in place.
                    if (node4.Tag is not KafkaLevelTag tag || tag.DataIndex != k)
                    {
                        node4.Nodes.Clear();
                        node4.Tag = new KafkaLevelTag(kafkaStatus, k);
                    }
                    else
                    {
                        tag.Update(kafkaStatus);
                    }

                    UpdateLevelNode(node4, kafkaStatus);

                    if (newNode)
                    {
                        node4.Expand(); // expand level
                        node4.Parent.Expand(); // and server
                    }

                    num2++;
                }
            }

            // MindSphere archiver levels
            if (status.MindSphereLevels != null)
            {
                for (int i = 0; i < status.MindSphereLevels.Length; i++)
                {
                    MindSphereArchiverLevelStatus mindSphereStatus = status.MindSphereLevels[i];

                    bool newNode = false;
                    Node node3;
                    if (node.Nodes.Count > num2)
                    {
                        node3 = node.Nodes[num2];
                    }
                    else
                    {
                        node3 = new Node(mindSphereStatus.Name, ArchiverImages.MindSphereLevel);
                        newNode = true;
                        node.Nodes.Add(node3);
                    }

                    if (node3.Tag is not MindSphereLevelTag tag || tag.DataIndex != i)
                    {
                        node3.Nodes.Clear();
                        node3.Tag = new MindSphereLevelTag(mindSphereStatus, i);
                    }
                    else
                    {
                        tag.Update(mindSphereStatus);
                    }

                    UpdateLevelNode(node3, mindSphereStatus);

                    if (newNode)
                    {
                        node3.Expand(); // expand level
                        node3.Parent.Expand(); // and server
                    }

                    num2++;
                }
            }

            // MQTT archiver levels
            if (status.MqttLevels != null)
            {
                for (int i = 0; i < status.MqttLevels.Length; i++)
                {
                    MqttArchiverLevelStatus mqttStatus = status.MqttLevels[i];

                    bool newNode = false;
                    Node node3;
                    if (node.Nodes.Count > num2)
                    {
                        node3 = node.Nodes[num2];
                    }
                    else
                    {
                        node3 = new Node(mqttStatus.Name, ArchiverImages.MqttLevel);
                        newNode = true;
                        node.Nodes.Add(node3);
                    }

                    if (node3.Tag is not MqttLevelTag tag || tag.DataIndex != i)
                    {
                        node3.Nodes.Clear();
                        node3.Tag = new MqttLevelTag(mqttStatus, i);
                    }
                    else
                    {
                        tag.Update(mqttStatus);
                    }

                    UpdateLevelNode(node3, mqttStatus);

                    if (newNode)
                    {
                        node3.Expand(); // expand level
                        node3.Parent.Expand(); // and server
                    }

                    num2++;
                }
            }



            // num2 is now the number of slots in use. Any children beyond it belong to levels that
            // disappeared and are removed at position num3 until the count matches. For example, 4
            // slots used and 6 children removes the nodes at slots 4 and 5.
            int num3 = num2;

            // remove levels which no longer exist
            if (node.Nodes.Count > num3)
            {
                while (node.Nodes.Count > num3)
                {
                    node.Nodes.RemoveAt(num3);
                }
            }

            // Expanding after the children exist opens a newly created root together with its
            // levels.
            if (flag)
                node.Expand();
        }

        /// <summary>
        /// Refreshes a normal level node and one child per archive file, matched by position. A
        /// slot whose icon is not the level icon last showed another kind of level, so its children
        /// are dropped. Inactive levels get the inactive overlay and no children.
        /// </summary>
        private void UpdateLevelNode(Node levelNode, ArchiverLevelStatus status)
        {
            levelNode.Text = status.Name;
            if (levelNode.ImageIndex != ArchiverImages.Level)
            {
                levelNode.SelectedImageIndex = levelNode.ImageIndex = (ArchiverImages.Level);
                levelNode.Nodes.Clear();
            }

            if (!status.Active)
            {
                levelNode.OverlayImageIndex = ArchiverImages.Inactive; // inactive
                levelNode.Nodes.Clear();

                return;
            }

            levelNode.OverlayImageIndex = ArchiverImages.Active; // active

            // File nodes are reused by index, and a node added here also expands its level. Each
            // file node is tagged with its file name, which the context menu and double-click use
            // to open the analyzer or the file's folder.
            for (int i = 0; i < status.Files.Length; i++)
            {
                ArchiverFileStatus fileStatus = status.Files[i];

                Node node;
                if (levelNode.Nodes.Count > i)
                {
                    node = levelNode.Nodes[i];
                }
                else
                {
                    node = new Node("", ArchiverImages.File);
                    levelNode.Nodes.Add(node);
                    levelNode.Expand();
                }

                // The file state picks the icon, and any value not listed falls to the
                // stopped-server icon. The Recording icon (File) is also what OnTreeMouseUp checks
                // before offering the stop-and-analyze item.
                switch (fileStatus.Status)
                {
                    case ArchiverFileStatusEnum.Copied:
                        node.ImageIndex = ArchiverImages.CopyingFile;
                        break;
                    case ArchiverFileStatusEnum.Recording:
                        node.ImageIndex = ArchiverImages.File;
                        break;
                    case ArchiverFileStatusEnum.Error:
                        node.ImageIndex = ArchiverImages.FileError;
                        break;

                    case ArchiverFileStatusEnum.Paused:
                        node.ImageIndex = ArchiverImages.FilePaused;
                        break;
                    case ArchiverFileStatusEnum.WaitingForData:
                        node.ImageIndex = ArchiverImages.WaitingForJob;
                        break;
                    case ArchiverFileStatusEnum.WaitForTrigger:
                        node.ImageIndex = ArchiverImages.WaitingForTrigger;
                        break;

                    default: // stopped
                        node.ImageIndex = ArchiverImages.ServerStopped;
                        break;
                }

                // The text is the file name followed by its recorded time, e.g. "file (01:30:00)"
                // after 90 minutes.
                string text = string.Format("{0} ({1})", fileStatus.FileName, FormatTime(fileStatus.RecordedTime));

                node.Text = text;
                node.Tag = fileStatus.FileName;
                node.SelectedImageIndex = node.ImageIndex;
            }

            // File nodes beyond the current file count are removed by index. For example, five
            // nodes and three files remove the nodes at indices 3 and 4.
            if (levelNode.Nodes.Count > status.Files.Length)
            {
                while (levelNode.Nodes.Count > status.Files.Length)
                {
                    levelNode.Nodes.RemoveAt(status.Files.Length);
                }
            }
        }

        /// <summary>
        /// Keeps the QDR entry in slot 0 of the server root with two fixed children: last product
        /// files and current measuring-location files. A QDR node keeps a null Tag, while level
        /// nodes in that slot carry a tag. A non-null Tag here therefore means the slot must be
        /// converted and its children cleared.
        /// </summary>
        private void UpdateQdrNode(Node parent, ArchiverQdrStatus status)
        {
            if (status == null)
            {
                // With no QDR status, slot 0 is removed only if it still shows the QDR text.
                // StartsWith also matches the variant with the not-synchronized suffix.
                if (parent.Nodes.Count > 0 && parent.Nodes[0].Text.StartsWith("qualeliaQDR"))
                    parent.Nodes.RemoveAt(0);

                return;
            }

            // Set when the QDR node or its two children are created, so the node and the server
            // root are expanded once.
            bool expanded = false;

            Node node;
            if (parent.Nodes.Count > 0)
            {
                node = parent.Nodes[0];
                if (node.Tag != null)
                {
                    node.Tag = null;
                    node.Text = "qualeliaQDR";
                    node.SelectedImageIndex = node.ImageIndex = ArchiverImages.QDrive;
                    node.Nodes.Clear();
                }
            }
            else
            {
                node = new Node("qualeliaQDR", ArchiverImages.QDrive);
                expanded = true;
                parent.Nodes.Add(node);
            }

            var statTxt = "qualeliaQDR";
            // The translated not-synchronized text is appended directly to the name, and only for
            // an active QDR.
            if (status.Active && !status.Synchronized)
                statTxt += MLHelpers.TranslString("QdrNotSynchronized");

            node.Text = statTxt;

            // An inactive QDR keeps only its own node with the inactive overlay. Its children are
            // cleared and are rebuilt when it becomes active again.
            if (!status.Active)
            {
                node.OverlayImageIndex = ArchiverImages.Inactive; // inactive
                node.Nodes.Clear();

                return;
            }

            node.OverlayImageIndex = ArchiverImages.Active; // active

            node.SelectedImageIndex = node.ImageIndex;

            Node node2, node3;
            const int numOfSubNodes = 2;
            // Any child count other than two means the layout is stale, so both fixed children are
            // recreated: product files at index 0 (expanded) and measuring locations at index 1.
            if (node.Nodes.Count != numOfSubNodes)
            {
                node.Nodes.Clear();

                node2 = new Node(MLHelpers.TranslString("LastProductFiles"), ArchiverImages.QdLastFile);
                node2.Expand();
                node.Nodes.Add(node2);

                node3 = new Node(MLHelpers.TranslString("ArchiverML"), ArchiverImages.QdCurrentFiles);
                node.Nodes.Add(node3);
                expanded = true;
            }
            else
            {
                node2 = node.Nodes[0];
                node3 = node.Nodes[1];
            }

            // Product files reuse child nodes by index and are tagged with their last file path
            // for the analyzer. A null or empty list clears the group, and extra children are
            // removed from the end.
            if (status.ProductFiles is {Length: > 0})
            {
                for (int i = 0; i < status.ProductFiles.Length; i++)
                {
                    ArchiverProductFileStatus productFile = status.ProductFiles[i];

                    Node node4 = node2.Nodes.Count > i
                        ? node2.Nodes[i]
                        : new Node("", ArchiverImages.FileQd);

                    node4.Text = $"{productFile.Name}: {productFile.LastFile}";
                    node4.Tag = productFile.LastFile;

                    if (node2.Nodes.Count <= i)
                        node2.Nodes.Add(node4);
                }
                
                // remove unnecessary nodes
                while (status.ProductFiles.Length < node2.Nodes.Count)
                    node2.Nodes.RemoveAt(node2.Nodes.Count - 1);
            }
            else if (node2.Nodes.Count > 0)
            {
                node2.Nodes.Clear();
            }

            // MLs is read without a null check. Each child takes its icon from the same mapping
            // used for file nodes, and new children use the monospace font so that the padded
            // columns align.
            for (int i = 0; i < status.MLs.Length; i++)
            {
                ArchiverMLStatus mlStatus = status.MLs[i];
                
                Node node4 = node3.Nodes.Count > i
                    ? node3.Nodes[i]
                    : new Node("", ArchiverImages.File)
                    {
                        NodeFont = monoFont
                    };

                switch (mlStatus.Status)
                {
                    case ArchiverFileStatusEnum.Copied:
                        node4.ImageIndex = ArchiverImages.CopyingFile;
                        break;
                    case ArchiverFileStatusEnum.Recording:
                        node4.ImageIndex = ArchiverImages.File;
                        break;
                    case ArchiverFileStatusEnum.Error:
                        node4.ImageIndex = ArchiverImages.FileError;
                        break;

                    case ArchiverFileStatusEnum.Paused:
                        node4.ImageIndex = ArchiverImages.FilePaused;
                        break;
                    case ArchiverFileStatusEnum.WaitingForData:
                        node4.ImageIndex = ArchiverImages.WaitingForJob;
                        break;
                    case ArchiverFileStatusEnum.WaitForTrigger:
                        node4.ImageIndex = ArchiverImages.WaitingForTrigger;
                        break;

                    default: // stopped
                        node4.ImageIndex = ArchiverImages.ServerStopped;
                        break;
                }

                // A CoilID equal to float.MaxValue shows only the file name and clears the tag, so
                // such an entry is not offered to the analyzer.
                if (mlStatus.CoilID == float.MaxValue)
                {
                    node4.Text = mlStatus.FileName;
                    node4.Tag = null;
                }
                else
                {
                    // The coil id is rounded to a whole number, gets "_pass" appended when Pass is
                    // positive, and is padded to at least 9 characters. For example, CoilID 12345
                    // and Pass 2 give "12345_2" (7 characters) plus 2 spaces.
                    var coilId = new StringBuilder();
                    coilId.Append(mlStatus.CoilID.ToString("F0"));
                    if (mlStatus.Pass > 0)
                    {
                        coilId.AppendFormat(string.Format("_{0}", mlStatus.Pass));
                    }

                    var num = 9 - coilId.Length;
                    if (num > 0)
                    {
                        coilId.Append(new string(' ', num));
                    }

                    // The length is rounded, suffixed with the unit and left-aligned in 6
                    // characters; 153.6 with unit "m" gives "154m  ". Together with the padded
                    // coil id this yields columns such as "ID= 12345_2   L= 154m   file
                    // (00:05:10)".
                    string text = string.Format("ID= {0} L= {1,-6} {2} ({3})",
                        coilId,
                        mlStatus.Length.ToString("F0") + status.UnitOfLength,
                        mlStatus.FileName,
                        FormatTime(mlStatus.RecordedTime));

                    node4.Text = text;
                    node4.Tag = mlStatus.FileName;
                }
                
                if (node3.Nodes.Count <= i)
                    node3.Nodes.Add(node4);

                node4.SelectedImageIndex = node4.ImageIndex;
            }

            // Measuring-location children beyond the current count are removed from the end.
            if (node3.Nodes.Count > status.MLs.Length)
            {
                while (status.MLs.Length < node3.Nodes.Count)
                    node3.Nodes.RemoveAt(node3.Nodes.Count - 1);
            }

            // Expands the QDR node and the server root only when the QDR node or its children were
            // created in this call.
            if (expanded)
            {
                node.Expand();
                node.Parent.Expand();
            }
        }

        /// <summary>
        /// Refreshes an HD level. The icon depends on DataStoreType, and the overlay is active only
        /// while the level is active and Recording. A recording level shows its throughput; an
        /// active level that is not recording shows a translated Disconnected note, with the
        /// throughput when it is not empty. An icon change means the slot showed something else, so
        /// its children are dropped. Only HDLengthLevelStatus levels get child nodes.
        /// </summary>
        private void UpdateLevelNode(Node levelNode, HDArchiverLevelStatus status)
        {
            string text = status.Name;
            int img = ArchiverImages.HDLevel;
            if (status.DataStoreType == DataStoreType.DiadProtocol)
            {
                img = ArchiverImages.DiadProtocolLevel;
            }
            else if (status.DataStoreType == DataStoreType.BaseX)
            {
                img = ArchiverImages.BaseXLevel;
            }

            int overlay = ArchiverImages.Active; // active

            if (status.Active)
            {
                if (status.Status == HDArchiverLevelStatusEnum.Recording)
                {
                    text = string.Format("{0} ({1})", status.Name, status.Throughput);
                }
                else
                {
                    overlay = ArchiverImages.Inactive; // inactive

                    string tp = status.Throughput;
                    text = string.IsNullOrEmpty(tp)
                        ? string.Format("{0} ({1})", status.Name, MLHelpers.TranslString("Disconnected"))
                        : string.Format("{0} ({1}: {2})", status.Name, MLHelpers.TranslString("Disconnected"), tp);
                }
            }
            else
            {
                overlay = ArchiverImages.Inactive; // inactive
            }

            if (levelNode.ImageIndex != img)
            {
                levelNode.SelectedImageIndex = levelNode.ImageIndex = img;

                levelNode.Nodes.Clear();
            }

            levelNode.Text = text;
            levelNode.OverlayImageIndex = overlay;

            // Length levels list one child per measuring location. Names are padded to the longest
            // name and followed by a colon, so "A1" and "Entry" become "A1   :" and "Entry:".
            if (status is HDLengthLevelStatus lengthStatus)
            {
                // An empty location list clears the children and ends the update here.
                if (lengthStatus.Mls.Count == 0)
                {
                    levelNode.Nodes.Clear();
                    return;
                }

                int nameMaxWidth = 0;
                foreach (var mlStatus in lengthStatus.Mls)
                {
                    nameMaxWidth = Math.Max(nameMaxWidth, mlStatus.Name.Length);
                }

                for (int i = 0; i < lengthStatus.Mls.Count; i++)
                {
                    HDMeasuringLocationStatus hdMLStatus = lengthStatus.Mls[i];
                    Node node;
                    if (levelNode.Nodes.Count > i)
                    {
                        node = levelNode.Nodes[i];
                    }
                    else
                    {
                        node = new Node("", ArchiverImages.File);
                        node.NodeFont = monoFont;
                        levelNode.Nodes.Add(node);
                    }

                    var paddedMLName = hdMLStatus.Name + new string(' ', nameMaxWidth - hdMLStatus.Name.Length) + ':';

                    // A non-null CoilId shows the recording text with coil and length; otherwise
                    // the waiting-for-coil text appears with the copying icon. These children
                    // carry no tag, so they offer no menu and do not open the analyzer.
                    if (hdMLStatus.CoilId != null) //coil recording
                    {
                        node.ImageIndex = ArchiverImages.File;
                        node.Text = MLHelpers.TranslString("HDLengthRecording", paddedMLName, hdMLStatus.CoilId, hdMLStatus.Length);
                    }
                    else //waiting for coil
                    {
                        node.ImageIndex = ArchiverImages.CopyingFile;
                        node.Text = MLHelpers.TranslString("HDLengthWaitingForCoil", paddedMLName);
                    }

                    node.SelectedImageIndex = node.ImageIndex;
                }

                // Location nodes beyond the current count are removed by index.
                if (levelNode.Nodes.Count > lengthStatus.Mls.Count)
                {
                    while (levelNode.Nodes.Count > lengthStatus.Mls.Count)
                    {
                        levelNode.Nodes.RemoveAt(lengthStatus.Mls.Count);
                    }
                }
            }
            else
            {
                // Other HD level kinds have no children.
                levelNode.Nodes.Clear();
            }
        }

        /// <summary>
        /// Refreshes a DB level with two fixed children: slot 0 shows the table and recording
        /// state, slot 1 the database connection. An inactive level keeps only its node with the
        /// inactive overlay and loses both children, which are recreated on the next poll that
        /// finds it active.
        /// </summary>
        private void UpdateLevelNode(Node levelNode, DBArchiverLevelStatus status)
        {
            levelNode.Text = status.Name;
            if (levelNode.ImageIndex != ArchiverImages.DBLevel)
            {
                levelNode.SelectedImageIndex = levelNode.ImageIndex = (ArchiverImages.DBLevel);
                levelNode.Nodes.Clear();
            }

            if (!status.Active)
            {
                levelNode.OverlayImageIndex = ArchiverImages.Inactive; // inactive
                levelNode.Nodes.Clear();

                return;
            }

            levelNode.OverlayImageIndex = ArchiverImages.Active; // active

            // table node
            Node node;
            if (levelNode.Nodes.Count > 0)
            {
                node = levelNode.Nodes[0];
            }
            else
            {
                node = new("", ArchiverImages.File);
                levelNode.Nodes.Add(node);
                levelNode.Expand();
            }

            // The table node shares the level's DbLevelTag, so right-clicking it offers the same
            // start and stop trigger items as the level itself.
            node.Tag = levelNode.Tag;

            // A null table name becomes an empty string before formatting.
            string table = string.IsNullOrEmpty(status.DbTable) ? "" : status.DbTable;
            // The recording state picks icon and text. A level with UnconditionalStart shows no
            // elapsed time while recording. Every state not listed, such as Paused or
            // WaitingForData, falls to the stopped icon and the bare table name.
            switch (status.RecordingStatus)
            {
                case ArchiverFileStatusEnum.Copied:
                    node.ImageIndex = ArchiverImages.CopyingFile;
                    node.Text = $"{table} ({FormatTime(status.RecordedTime)})";
                    break;
                case ArchiverFileStatusEnum.Recording:
                    node.ImageIndex = ArchiverImages.File;
                    node.Text = status.UnconditionalStart ? table : $"{table} ({FormatTime(status.RecordedTime)})";
                    break;
                case ArchiverFileStatusEnum.Error:
                    node.ImageIndex = ArchiverImages.FileError;
                    node.Text = $"{table} ({FormatTime(status.RecordedTime)})";
                    break;

                default: // stopped
                    node.ImageIndex = ArchiverImages.ServerStopped;
                    node.Text = table;
                    break;
            }

            node.SelectedImageIndex = node.ImageIndex;

            // connection node
            Node connectionNode;
            if (levelNode.Nodes.Count > 1)
            {
                connectionNode = levelNode.Nodes[1];
            }
            else
            {
                connectionNode = new("", ArchiverImages.NotConnected);

                levelNode.Nodes.Add(connectionNode);
                levelNode.Expand();
            }

            // The connection text comes from the ClientResources.DBAddress format with a type name
            // and an address. SapHana is spelled out as "SAP HANA"; other types use their enum
            // name.
            string name = status.DbType == DBType.SapHana
                ? string.Format(ClientResources.DBAddress, "SAP HANA", status.DbAddress)
                : string.Format(ClientResources.DBAddress, status.DbType.ToString(), status.DbAddress);

            // database connection
            if (status.Connected)
            {
                // A connected database shows its write speed with two decimals, e.g. 12.5 gives
                // "(12.50 KB/s)".
                connectionNode.Text = $"{name} ({status.ActWriteSpeed.ToString("f2")} KB/s)";
                connectionNode.ImageIndex = connectionNode.SelectedImageIndex = ArchiverImages.ServerRunning;
            }
            else
            {
                // A disconnected database shows its error message, with CRLF pairs turned into
                // spaces so the text stays on one node line, or only the name when there is no
                // message.
                connectionNode.Text = !string.IsNullOrEmpty(status.ErrorMsg) ? $"{name} ({status.ErrorMsg.Replace("\r\n", " ")})" : $"{name}";

                connectionNode.ImageIndex = connectionNode.SelectedImageIndex = ArchiverImages.NotConnected;
            }
        }

        /// <summary>
        /// Kafka level with the same two-child layout as a DB level. Slot 0 is a recording node
        /// that shares the level's KafkaLevelTag, and slot 1 is the cluster connection. The
        /// recording text comes from ClientResources strings instead of a table name.
        /// </summary>
        private void UpdateLevelNode(Node levelNode, KafkaArchiverLevelStatus status)
        {
            levelNode.Text = status.Name;
            if (levelNode.ImageIndex != ArchiverImages.KafkaLevel)
            {
                levelNode.SelectedImageIndex = levelNode.ImageIndex = (ArchiverImages.KafkaLevel);
                levelNode.Nodes.Clear();
            }

            if (!status.Active)
            {
                levelNode.OverlayImageIndex = ArchiverImages.Inactive; // inactive
                levelNode.Nodes.Clear();

                return;
            }

            levelNode.OverlayImageIndex = ArchiverImages.Active; // active

            // recording node
            Node node;
            if (levelNode.Nodes.Count > 0)
            {
                node = levelNode.Nodes[0];
            }
            else
            {
                node = new("", ArchiverImages.File);
                levelNode.Nodes.Add(node);
                levelNode.Expand();
            }

            node.Tag = levelNode.Tag;
                
            // Copied, Recording and Error each set an icon and a resource text with the elapsed
            // time; only Recording with UnconditionalStart omits the time. Any other state shows
            // the stopped icon and the NotConnected text.
            switch (status.RecordingStatus)
            {
                case ArchiverFileStatusEnum.Copied:
                    node.ImageIndex = ArchiverImages.CopyingFile;
                    node.Text = $"{ClientResources.RecordingWaitingForTrigger} ({FormatTime(status.RecordedTime)})";
                    break;
                case ArchiverFileStatusEnum.Recording:
                    node.ImageIndex = ArchiverImages.File;
                    node.Text = status.UnconditionalStart ? ClientResources.Recording : $"{ClientResources.Recording} ({FormatTime(status.RecordedTime)})";
                    break;
                case ArchiverFileStatusEnum.Error:
                    node.ImageIndex = ArchiverImages.FileError;
                    node.Text = $"{ClientResources.WaitingForTrigger} ({FormatTime(status.RecordedTime)})";
                    break;

                default: // stopped
                    node.ImageIndex = ArchiverImages.ServerStopped;
                    node.Text = ClientResources.NotConnected;
                    break;
            }

            node.SelectedImageIndex = node.ImageIndex;

            // connection node
            Node connectionNode;
            if (levelNode.Nodes.Count > 1)
            {
                connectionNode = levelNode.Nodes[1];
            }
            else
            {
                connectionNode = new("", ArchiverImages.NotConnected);

                levelNode.Nodes.Add(connectionNode);
                levelNode.Expand();
            }

            // The cluster line reuses the DBAddress format with the fixed label "Kafka cluster".
            string name = string.Format(ClientResources.DBAddress, "Kafka cluster", status.ClusterAddress);

            // cluster connection
            if (status.Connected)
            {
                connectionNode.Text = $"{name} ({status.ActWriteSpeed.ToString("f2")} KB/s)";
                connectionNode.ImageIndex = connectionNode.SelectedImageIndex = ArchiverImages.ServerRunning;
            }
            else
            {
                connectionNode.Text = !string.IsNullOrEmpty(status.ErrorMsg) ? $"{name} ({status.ErrorMsg.Replace("\r\n", " ")})" : $"{name}";
                connectionNode.ImageIndex = connectionNode.SelectedImageIndex = ArchiverImages.NotConnected;
            }
        }


        /// <summary>
        /// Same layout and state mapping as the Kafka overload. The recording node shares the
        /// level's MindSphereLevelTag, and slot 1 shows the archive address.
        /// </summary>
        private void UpdateLevelNode(Node levelNode, MindSphereArchiverLevelStatus status)
        {
            levelNode.Text = status.Name;
            if (levelNode.ImageIndex != ArchiverImages.MindSphereLevel)
            {
                levelNode.SelectedImageIndex = levelNode.ImageIndex = ArchiverImages.MindSphereLevel;
                levelNode.Nodes.Clear();
            }

            if (!status.Active)
            {
                levelNode.OverlayImageIndex = ArchiverImages.Inactive; // inactive
                levelNode.Nodes.Clear();

                return;
            }

            levelNode.OverlayImageIndex = ArchiverImages.Active; // active

            // recording node
            Node node;
            if (levelNode.Nodes.Count > 0)
            {
                node = levelNode.Nodes[0];
            }
            else
            {
                node = new("", ArchiverImages.File);
                levelNode.Nodes.Add(node);
                levelNode.Expand();
            }

            node.Tag = levelNode.Tag;

            switch (status.RecordingStatus)
            {
                case ArchiverFileStatusEnum.Copied:
                    node.ImageIndex = ArchiverImages.CopyingFile;
                    node.Text = $"{ClientResources.RecordingWaitingForTrigger} ({FormatTime(status.RecordedTime)})";
                    break;
                case ArchiverFileStatusEnum.Recording:
                    node.ImageIndex = ArchiverImages.File;
                    node.Text = status.UnconditionalStart ? ClientResources.Recording : $"{ClientResources.Recording} ({FormatTime(status.RecordedTime)})";
                    break;
                case ArchiverFileStatusEnum.Error:
                    node.ImageIndex = ArchiverImages.FileError;
                    node.Text = $"{ClientResources.WaitingForTrigger} ({FormatTime(status.RecordedTime)})";
                    break;

                default: // stopped
                    node.ImageIndex = ArchiverImages.ServerStopped;
                    node.Text = ClientResources.NotConnected;
                    break;
            }

            node.SelectedImageIndex = node.ImageIndex;

            // connection node
            Node connectionNode;
            if (levelNode.Nodes.Count > 1)
            {
                connectionNode = levelNode.Nodes[1];
            }
            else
            {
                connectionNode = new("", ArchiverImages.NotConnected);

                levelNode.Nodes.Add(connectionNode);
                levelNode.Expand();
            }

            // The archive line uses the DBAddress format with the fixed label "MindSphere
            // archive".
            string name = string.Format(ClientResources.DBAddress, "MindSphere archive", status.DbAddress);

            // archive connection
            if (status.Connected)
            {
                connectionNode.Text = $"{name} ({status.ActWriteSpeed.ToString("f2")} KB/s)";
                connectionNode.ImageIndex = connectionNode.SelectedImageIndex = ArchiverImages.ServerRunning;
            }
            else
            {
                connectionNode.Text = !string.IsNullOrEmpty(status.ErrorMsg) ? $"{name} ({status.ErrorMsg.Replace("\r\n", " ")})" : $"{name}";
                connectionNode.ImageIndex = connectionNode.SelectedImageIndex = ArchiverImages.NotConnected;
            }
        }

        /// <summary>
        /// Same layout and state mapping as the Kafka overload. The recording node shares the
        /// level's MqttLevelTag, and slot 1 shows the broker address.
        /// </summary>
        private void UpdateLevelNode(Node levelNode, MqttArchiverLevelStatus status)
        {
            levelNode.Text = status.Name;
            if (levelNode.ImageIndex != ArchiverImages.MqttLevel)
            {
                levelNode.SelectedImageIndex = levelNode.ImageIndex = ArchiverImages.MqttLevel;
                levelNode.Nodes.Clear();
            }

            if (!status.Active)
            {
                levelNode.OverlayImageIndex = ArchiverImages.Inactive; // inactive
                levelNode.Nodes.Clear();

                return;
            }

            levelNode.OverlayImageIndex = ArchiverImages.Active; // active

            // recording node
            Node node;
            if (levelNode.Nodes.Count > 0)
            {
                node = levelNode.Nodes[0];
            }
            else
            {
                node = new("", ArchiverImages.File);
                levelNode.Nodes.Add(node);
                levelNode.Expand();
            }

            node.Tag = levelNode.Tag;

            switch (status.RecordingStatus)
            {
                case ArchiverFileStatusEnum.Copied:
                    node.ImageIndex = ArchiverImages.CopyingFile;
                    node.Text = $"{ClientResources.RecordingWaitingForTrigger} ({FormatTime(status.RecordedTime)})";
                    break;
                case ArchiverFileStatusEnum.Recording:
                    node.ImageIndex = ArchiverImages.File;
                    node.Text = status.UnconditionalStart ? ClientResources.Recording : $"{ClientResources.Recording} ({FormatTime(status.RecordedTime)})";
                    break;
                case ArchiverFileStatusEnum.Error:
                    node.ImageIndex = ArchiverImages.FileError;
                    node.Text = $"{ClientResources.WaitingForTrigger} ({FormatTime(status.RecordedTime)})";
                    break;

                default: // stopped
                    node.ImageIndex = ArchiverImages.ServerStopped;
                    node.Text = ClientResources.NotConnected;
                    break;
            }

            node.SelectedImageIndex = node.ImageIndex;

            // connection node
            Node connectionNode;
            if (levelNode.Nodes.Count > 1)
            {
                connectionNode = levelNode.Nodes[1];
            }
            else
            {
                connectionNode = new("", ArchiverImages.NotConnected);

                levelNode.Nodes.Add(connectionNode);
                levelNode.Expand();
            }

            // The broker line uses the DBAddress format with the fixed label "Mqtt broker".
            string name = string.Format(ClientResources.DBAddress, "Mqtt broker", status.BrokerAddress);

            // broker connection
            if (status.Connected)
            {
                connectionNode.Text = $"{name} ({status.ActWriteSpeed.ToString("f2")} KB/s)";
                connectionNode.ImageIndex = connectionNode.SelectedImageIndex = ArchiverImages.ServerRunning;
            }
            else
            {
                connectionNode.Text = !string.IsNullOrEmpty(status.ErrorMsg) ? $"{name} ({status.ErrorMsg.Replace("\r\n", " ")})" : $"{name}";

                connectionNode.ImageIndex = connectionNode.SelectedImageIndex = ArchiverImages.NotConnected;
            }
        }

        /// <summary>
        /// Formats elapsed time as hh:mm:ss and adds a day prefix only when needed. For example, 90
        /// minutes gives "01:30:00", and 1 day 2 h 3 min 4 s gives "1.02:03:04".
        /// </summary>
        private static string FormatTime(TimeSpan span)
        {
            return span.ToString(span.Days == 0 ? @"hh\:mm\:ss" : @"d\.hh\:mm\:ss");
        }

        /// <summary>
        /// Builds the right-click menu for the node under the cursor, using one lazily created
        /// ContextMenuStrip that is cleared each time. Nodes with a string tag get analyzer and
        /// folder items. The handler then moves on to the level-tag checks, so a file of a normal
        /// level also gets its level's trigger items. Any exception while building the menu is
        /// ignored.
        /// </summary>
        private void OnTreeMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;

            Node nodeAt = tree.GetNodeAt(e.X, e.Y);
            if (nodeAt == null)
                return;

            contextMenu ??= new ContextMenuStrip();

            contextMenu.Items.Clear();

            try
            {
                // String tags come from normal level file nodes and from QDR product and
                // measuring-location nodes. Each menu item keeps the path in its own Tag for the
                // click handler.
                if (nodeAt.Tag is string)
                {
                    // Recording files carry the File icon, so the icon decides whether
                    // stop-and-analyze is offered for this file.
                    bool stop = nodeAt.ImageIndex == ArchiverImages.File;

                    string text = (string) nodeAt.Tag;

                    // open analyzer
                    ToolStripMenuItem openBtn = new ToolStripMenuItem(MLHelpers.TranslString("OpenAnalyzer"), null, OnOpenAnalyzer);
                    openBtn.Image = ClientResources.img_qualeliaAnalyzer;
                    openBtn.Tag = text;
                    contextMenu.Items.Add(openBtn);

                    // open directory
                    ToolStripMenuItem dirBtn = new ToolStripMenuItem(MLHelpers.TranslString("OpenDataStoreDirectory"), null, OnOpenDirectory);
                    dirBtn.Tag = text;
                    contextMenu.Items.Add(dirBtn);

                    // Only files under a normal level have a LevelTag parent. QDR children sit
                    // under a group node with no tag, so they never get the stop-and-analyze item.
                    // The AnalyzeTag stores the file and the level's DataIndex for the trigger.
                    LevelTag levelTag = nodeAt.Parent.Tag as LevelTag;
                    if (levelTag != null && stop && HasRight(PdaClientRightsFlag.SendManualTriggers))
                    {
                        // send stop trigger to this level and open analyzer
                        ToolStripMenuItem menuitem =
                            new ToolStripMenuItem(levelTag.UnconditionalStop ? MLHelpers.TranslString("StartNewFile_Analyze") : MLHelpers.TranslString("SendStopTrigger_Analyze"), null, OnSendStopTriggerAndAnalyze);
                        menuitem.Image = ClientResources.img_qualeliaAnalyzer;
                        menuitem.Tag = new AnalyzeTag(text, levelTag.DataIndex);
                        contextMenu.Items.Add(menuitem);
                    }

                    // Moving to the parent level lets the branches below append that level's start
                    // and stop trigger items after the file items.
                    if (nodeAt.Parent.Tag is LevelTag)
                        nodeAt = nodeAt.Parent;
                }

                // Subclass tags must be tested before LevelTag, because "is LevelTag" also matches
                // DbLevelTag and the others and would give them the normal-level menu. For these
                // levels a trigger item appears only when the level is active, the user has the
                // right and the level does not start unconditionally. Copied offers start,
                // Recording offers stop, and other states offer nothing.
                if (nodeAt.Tag is DbLevelTag dbTag)
                {
                    if (dbTag.Active && HasRight(PdaClientRightsFlag.SendManualTriggers) && !dbTag.UnconditionalStart)
                    {
                        if (dbTag.RecordingStatus == ArchiverFileStatusEnum.Copied)
                        {
                            ToolStripMenuItem menuitem = new ToolStripMenuItem(MLHelpers.TranslString("SendStartTrigger"), null, OnSendStartTrigger);
                            // The item carries the offset TriggerIndex, which OnSendStartTrigger
                            // unboxes as an int.
                            menuitem.Tag = dbTag.TriggerIndex;
                            contextMenu.Items.Add(menuitem);
                        }
                        else if (dbTag.RecordingStatus == ArchiverFileStatusEnum.Recording)
                        {
                            ToolStripMenuItem menuitem = new ToolStripMenuItem(MLHelpers.TranslString("SendStopTrigger"), null, OnSendStopTrigger);
                            menuitem.Tag = dbTag.TriggerIndex;
                            contextMenu.Items.Add(menuitem);
                        }
                    }
                }
                else if (nodeAt.Tag is KafkaLevelTag kafkaTag)
                {
                    if (kafkaTag.Active && HasRight(PdaClientRightsFlag.SendManualTriggers) && !kafkaTag.UnconditionalStart)
                    {
                        if (kafkaTag.RecordingStatus == ArchiverFileStatusEnum.Copied)
                        {
                            ToolStripMenuItem menuitem = new ToolStripMenuItem(MLHelpers.TranslString("SendStartTrigger"), null, OnSendStartTrigger);
                            menuitem.Tag = kafkaTag.TriggerIndex;
                            contextMenu.Items.Add(menuitem);
                        }
                        else if (kafkaTag.RecordingStatus == ArchiverFileStatusEnum.Recording)
                        {
                            ToolStripMenuItem menuitem = new ToolStripMenuItem(MLHelpers.TranslString("SendStopTrigger"), null, OnSendStopTrigger);
                            menuitem.Tag = kafkaTag.TriggerIndex;
                            contextMenu.Items.Add(menuitem);
                        }
                    }
                }
                else if (nodeAt.Tag is MindSphereLevelTag mindSphereTag)
                {
                    if (mindSphereTag.Active && HasRight(PdaClientRightsFlag.SendManualTriggers) && !mindSphereTag.UnconditionalStart)
                    {
                        if (mindSphereTag.RecordingStatus == ArchiverFileStatusEnum.Copied)
                        {
                            ToolStripMenuItem menuitem = new ToolStripMenuItem(MLHelpers.TranslString("SendStartTrigger"), null, OnSendStartTrigger);
                            menuitem.Tag = mindSphereTag.TriggerIndex;
                            contextMenu.Items.Add(menuitem);
                        }
                        else if (mindSphereTag.RecordingStatus == ArchiverFileStatusEnum.Recording)
                        {
                            ToolStripMenuItem menuitem = new ToolStripMenuItem(MLHelpers.TranslString("SendStopTrigger"), null, OnSendStopTrigger);
                            menuitem.Tag = mindSphereTag.TriggerIndex;
                            contextMenu.Items.Add(menuitem);
                        }
                    }
                }
                else if (nodeAt.Tag is LevelTag tag)
                {
                    // Active normal levels, when the user has the right, offer start unless they
                    // start unconditionally. Stop is offered in every case, labelled as starting a
                    // new file when UnconditionalStop is set.
                    if (tag.Active && HasRight(PdaClientRightsFlag.SendManualTriggers))
                    {
                        if (!tag.UnconditionalStart)
                        {
                            // send start trigger to this level
                            ToolStripMenuItem menuitem0 = new ToolStripMenuItem(MLHelpers.TranslString("SendStartTrigger"), null, OnSendStartTrigger);
                            menuitem0.Tag = tag.TriggerIndex;
                            contextMenu.Items.Add(menuitem0);
                        }

                        // send stop trigger to this level
                        ToolStripMenuItem menuitem =
                            new ToolStripMenuItem(tag.UnconditionalStop ? MLHelpers.TranslString("StartNewFile") : MLHelpers.TranslString("SendStopTrigger"), null, OnSendStopTrigger);
                        menuitem.Tag = tag.TriggerIndex;
                        contextMenu.Items.Add(menuitem);
                    }
                }

                // Nodes that produced no items get no menu.
                if (contextMenu.Items.Count > 0)
                {
                    // Tree coordinates are passed to this control's PointToScreen. This works
                    // because the tree is docked to fill the control from (0, 0), so both share
                    // one origin.
                    contextMenu.Show(PointToScreen(new Point(e.X, e.Y)));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sends a start trigger with the index stored in the menu item. Any failure, including a
        /// missing connection or a tag that is not an int, appears in an error box titled with the
        /// item text.
        /// </summary>
        private void OnSendStartTrigger(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            try
            {
                int idx = (int) menuItem.Tag;
                connection.Archiver.ManualTrigger(idx, true);
            }
            catch (Exception tmp)
            {
                MessageBox.Show(this, tmp.Message, menuItem.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Stop counterpart of OnSendStartTrigger, passing false to ManualTrigger.
        /// </summary>
        private void OnSendStopTrigger(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            try
            {
                int idx = (int) menuItem.Tag;
                connection.Archiver.ManualTrigger(idx, false);
            }
            catch (Exception tmp)
            {
                MessageBox.Show(this, tmp.Message, menuItem.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// async void so the wait does not block the UI. It sends the stop trigger for the level,
        /// waits one second, then opens the file in the analyzer. Exceptions from either step reach
        /// the catch, because the await resumes inside the try.
        /// </summary>
        private async void OnSendStopTriggerAndAnalyze(object sender, EventArgs e)
        {
            // send stop trigger and open analyzer
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;


            try
            {
                AnalyzeTag tag = (AnalyzeTag)menuItem.Tag;

                // Uses the level's DataIndex, which equals TriggerIndex for a plain LevelTag, the
                // only tag type that creates this menu item.
                connection.Archiver.ManualTrigger(tag.Index, false);
                await System.Threading.Tasks.Task.Delay(1000);

                OpenAnalyzer(tag.FileName);
            }
            catch (Exception tmp)
            {
                MessageBox.Show(this, tmp.Message, menuItem.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens the path stored in the menu item; OpenAnalyzer reports its own errors.
        /// </summary>
        private void OnOpenAnalyzer(object sender, EventArgs e)
        {
            // open analyzer
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            OpenAnalyzer((string) menuItem.Tag);
        }

        /// <summary>
        /// Opens the folder that contains the file by starting a process on the directory path. On
        /// failure the message shows the directory, or the original path if getting the directory
        /// name itself threw.
        /// </summary>
        private void OnOpenDirectory(object sender, EventArgs e)
        {
            // open directory
            string text = (string) (sender as ToolStripMenuItem).Tag;
            try
            {
                text = Path.GetDirectoryName(text);
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(text));
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, MLHelpers.TranslString("CannotOpenDirectory", text, ex.Message), MLHelpers.TranslString("OpenDataStoreDirectory"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void OnTreeDoubleClick(object sender, EventArgs e)
        {
            // open analyzer
            Node nodeAt = tree.GetNodeAt(tree.PointToClient(Cursor.Position));
            // The event carries no location, so the current cursor position is converted to tree
            // coordinates. Only nodes with a non-empty string tag open the analyzer; level, QDR
            // group and connection nodes do nothing.
            if (nodeAt == null)
                return;

            if (nodeAt.Tag is string text && text.Length > 0)
                OpenAnalyzer(text);
        }

        /// <summary>
        /// Checks that the file exists, then starts the analyzer with the quoted path and the
        /// /reuse switch; a missing file gets a translated error. Close only releases this Process
        /// object, and the started program keeps running. Win32 error 2 (file not found) means the
        /// analyzer executable could not be started and gets its own message; other failures show
        /// nothing.
        /// </summary>
        private void OpenAnalyzer(string fileName)
        {
            try
            {
                if (File.Exists(fileName))
                {
                    System.Diagnostics.Process.Start("qualeliaAnalyzer", string.Format("\"{0}\" /reuse", fileName)).Close();
                }
                else
                {
                    MessageBox.Show(this, MLHelpers.TranslString("CannotOpenDatFile", fileName), MLHelpers.TranslString("OpenAnalyzer"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                if (ex.NativeErrorCode == 2)
                    MessageBox.Show(this, MLHelpers.TranslString("QualeliaAnalyzerNotFound"), MLHelpers.TranslString("OpenAnalyzer"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Menu-item payload for stop-and-analyze: the file to open and the index passed to
        /// ManualTrigger.
        /// </summary>
        internal class AnalyzeTag
        {
            private string fileName;
            private int index;
            public AnalyzeTag(string fileName, int index)
            {
                this.fileName = fileName;
                this.index = index;
            }

            public string FileName => fileName;
            public int Index => index;
        }

        /// <summary>
        /// Snapshot of a normal level kept on its tree node, so the context menu can choose trigger
        /// items without a fresh status. DataIndex is the level's position in the status array.
        /// UpdateTree also uses it to tell whether a reused slot still holds the same level.
        /// </summary>
        private class LevelTag
        {
            public bool Active;
            public string Name;
            public bool UnconditionalStart;
            public bool UnconditionalStop;
            public int DataIndex; // data index

            public LevelTag(ArchiverLevelStatus status, int dataIndex)
            {
                DataIndex = dataIndex;

                Update(status);
            }

            /// <summary>
            /// Index sent to ManualTrigger. A normal level uses its array position unchanged, while
            /// subclasses add an offset.
            /// </summary>
            public virtual int TriggerIndex => DataIndex;

            public void Update(ArchiverLevelStatus status)
            {
                // Subclass constructors pass null to the base constructor. This guard leaves the
                // fields at their defaults until the subclass Update fills them.
                if (status == null)
                    return;

                Active = status.Active;
                Name = status.Name;
                UnconditionalStart = status.UnconditionalStart;
                UnconditionalStop = status.UnconditionalStop;
            }
        }
        
        /// <summary>
        /// Tag for DB levels that adds the recording state the context menu needs to choose between
        /// start and stop. Its Update overloads the base method by parameter type, so each call
        /// picks the method by the static type of the status.
        /// </summary>
        private class DbLevelTag : LevelTag
        {
            public ArchiverFileStatusEnum RecordingStatus;

            public DbLevelTag(DBArchiverLevelStatus status, int dataIndex)
                : base(null, dataIndex)
            {
                Update(status);
            }

            /// <summary>
            /// Offsets the array index for ManualTrigger: DataIndex 2 gives 3000002.
            /// </summary>
            public override int TriggerIndex => 3000000 + DataIndex;

            public void Update(DBArchiverLevelStatus status)
            {
                Active = status.Active;
                Name = status.Name;
                UnconditionalStart = status.UnconditionalStart;
                // These levels have no separate stop flag, so UnconditionalStop mirrors
                // UnconditionalStart.
                UnconditionalStop = UnconditionalStart;
                RecordingStatus = status.RecordingStatus;
            }
        }

        private class KafkaLevelTag : LevelTag
        {
            public ArchiverFileStatusEnum RecordingStatus;

            public KafkaLevelTag(KafkaArchiverLevelStatus status, int dataIndex)
                : base(null, dataIndex)
            {
                Update(status);
            }

            /// <summary>
            /// Kafka offset: DataIndex 2 gives trigger index 4000002.
            /// </summary>
            public override int TriggerIndex => 4000000 + DataIndex;

            public void Update(KafkaArchiverLevelStatus status)
            {
                Active = status.Active;
                Name = status.Name;
                UnconditionalStart = status.UnconditionalStart;
                UnconditionalStop = UnconditionalStart;
                RecordingStatus = status.RecordingStatus;
            }
        }

        private class MindSphereLevelTag : LevelTag
        {
            public ArchiverFileStatusEnum RecordingStatus;

            public MindSphereLevelTag(MindSphereArchiverLevelStatus status, int dataIndex)
                : base(null, dataIndex)
            {
                Update(status);
            }

            /// <summary>
            /// MindSphere offset: DataIndex 2 gives trigger index 5000002.
            /// </summary>
            public override int TriggerIndex => 5000000 + DataIndex;

            public void Update(MindSphereArchiverLevelStatus status)
            {
                Active = status.Active;
                Name = status.Name;
                UnconditionalStart = status.UnconditionalStart;
                UnconditionalStop = UnconditionalStart;
                RecordingStatus = status.RecordingStatus;
            }
        }

        private class MqttLevelTag : LevelTag
        {
            public ArchiverFileStatusEnum RecordingStatus;

            public MqttLevelTag(MqttArchiverLevelStatus status, int dataIndex)
                : base(null, dataIndex)
            {
                Update(status);
            }

            /// <summary>
            /// MQTT offset: DataIndex 2 gives trigger index 6000002.
            /// </summary>
            public override int TriggerIndex => 6000000 + DataIndex;

            public void Update(MqttArchiverLevelStatus status)
            {
                Active = status.Active;
                Name = status.Name;
                UnconditionalStart = status.UnconditionalStart;
                UnconditionalStop = UnconditionalStart;
                RecordingStatus = status.RecordingStatus;
            }
        }

    }
}
