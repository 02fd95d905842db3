/*
 * Hosts an offline, file-based graph view and adds four things to the base graph manager: a
 * read-only info bar, a live-position marker, a signal-tree toggle and extra context-menu entries.
 * File data arrives through SetFileRange or OnNewSignalDataAvailable, which store the range and
 * push it into the OfflineXAxis created by CreateDefaultXAxis or LoadCustomAxis. Length basis and
 * unit are kept here and read back by OfflineLimitedScale for labels. ApplyInfoBarConfiguration
 * must run before SetInfoBarFilePath, and InitializeToolbar must run before ShowSignalTree is set.
 */
using qualelia.Client.Data;
using qualelia.Client.View;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using qualelia.View.GraphMan.Utility;

namespace qualelia.View.GraphMan
{
    class OfflineEmbeddedGraphManager : GraphManager
    {
        /// <summary>
        /// Raised only by the InfoBarVisibility setter and only when the value really changes;
        /// ApplyInfoBarConfiguration sets infoBar.Visible directly and does not raise it.
        /// </summary>
        public event InfoBarVisibilityChangedEvent InfoBarVisibilityChanged;
        /// <summary>
        /// Raised by both the toolbar button and the context-menu item; the manager never flips
        /// bShowSignalTree itself, so a listener has to set ShowSignalTree.
        /// </summary>
        public event EventHandler ToggleSignalTreeClicked;
        public delegate void InfoBarVisibilityChangedEvent();

        /// <summary>
        /// TextBox that shows the filepath in offlinemode
        /// </summary>
        readonly TextBox infoBar;

        /// <summary>
        /// config of the infobar
        /// </summary>
        InfoBarConfig infoBarConfig;

        ToolStripButton btToggleSignalTree;
        /// <summary>
        /// Replaced by SetFileRange, and by OnNewSignalDataAvailable when the incoming range
        /// differs; CreateDefaultXAxis reads it to seed a new axis.
        /// </summary>
        TimeRange fileRange; //local version of fileRange (the same as in engine, for easier reference)
        /// <summary>
        /// is the xaxis length based
        /// </summary>
        bool bLengthBased;
        /// <summary>
        /// the lengthunit (m, km etc)
        /// </summary>
        string lengthUnit;
        /// <summary>
        /// the marker for the live position
        /// </summary>
        readonly Marker livePosMarker;
        bool bShowSignalTree;

        public OfflineEmbeddedGraphManager(qualelia.Client.View.IViewHost3 viewHost) 
            : base(true, -3, viewHost)
        {
            fileRange = new TimeRange();
            bLengthBased = false;
            lengthUnit = "m";

            // The marker starts hidden and non-interactive at position 0; ApplyConfiguration
            // decides visibility and OfflineXAxis moves it as the live position advances.
            livePosMarker = AddCustomMarker("LivePos");
            livePosMarker.PixelBound = false;
            livePosMarker.SetPosition(0, 0);
            livePosMarker.Visible = false;
            livePosMarker.Interactive = false;

            // The info bar stays hidden and unattached until ApplyInfoBarConfiguration sets its
            // look and DoLayout puts it into mainPanel.
            infoBar = new TextBox();
            infoBar.Text = Properties.Resources.treeNoFileLoaded;
            infoBar.Multiline = false;
            infoBar.Dock = DockStyle.Top;
            infoBar.BorderStyle = BorderStyle.None;
            infoBar.ReadOnly = true;
            infoBar.Visible = false;
            infoBar.MouseUp += OnInfoBarMouseUp;

            // Marker images depend on the current layout, so they are built here and rebuilt in
            // OnLayoutTypeChanged.
            UpdateLivePosMarkerImages();
        }

        public TimeRange FileRange { get { return fileRange; } }
        public bool InfoBarHasMessage { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the infobar should be visible or not
        /// </summary>
        public bool InfoBarVisibility
        {
            get { return infoBar.Visible; }
            set
            {
                if (infoBar.Visible == value)
                    return;

                infoBar.Visible = value;

                //fire event
                var handler = InfoBarVisibilityChanged;
                if (handler != null)
                    handler.Invoke();
            }
        }

        public bool LengthBased { get { return bLengthBased; } }
        public string LengthUnit { get { return lengthUnit; } }
        public Marker LivePosMarker { get { return livePosMarker; } }

        public bool ShowSignalTree
        {
            get { return bShowSignalTree; }
            set
            {
                bShowSignalTree = value;
                // Relies on btToggleSignalTree having been created by InitializeToolbar.
                btToggleSignalTree.Checked = bShowSignalTree;
            }
        }

        public void ApplyConfiguration(OfflineGraphConfig offlineConfig)
        {
            // The marker is shown only when the configuration names a valid live-position id.
            LivePosMarker.Visible = offlineConfig.LivePositionID != Util.InvalidId;
        }

        public void ApplyInfoBarConfiguration(InfoBarConfig config)
        {
            // Kept for SetInfoBarFilePath, which reads ShowFullPath from it.
            infoBarConfig = config;

            infoBar.Visible = infoBarConfig.InfoBarVisibility;
            infoBar.ForeColor = infoBarConfig.InfoBarForeColor;
            infoBar.BackColor = infoBarConfig.InfoBarBackColor;
            infoBar.TextAlign = infoBarConfig.InfoBarTextAlignment;
            infoBar.Font = infoBarConfig.InfoBarFont;
        }

        public override void DoLayout()
        {
            base.DoLayout();
            // Guards layout passes that run while infoBar is still unassigned.
            if (infoBar == null)
                return;
            // The info bar is attached once, on the first layout that finds it without a parent.
            if (infoBar.Parent == null)
            {
                mainPanel.SuspendLayout();
                mainPanel.Controls.Add(infoBar);
                mainPanel.ResumeLayout();
            }

            // WinForms docks the highest-index child first, so keeping toolBar last lets it claim
            // its edge before the top-docked info bar. With three children and toolBar at index 0,
            // index1 = 0 and index2 = 2, so toolBar is moved to the end; an index at or past Count
            // moves it to the last position.
            var index1 = mainPanel.Controls.GetChildIndex(toolBar);
            var index2 = mainPanel.Controls.Count - 1;

            if (index1 == index2)
                return;

            mainPanel.Controls.SetChildIndex(toolBar, mainPanel.Controls.Count);
        }

        public override XAxis CreateDefaultXAxis(GraphType graphType)
        {
            new OfflineXAxisConfig();

            var xAxis = new OfflineXAxis(this);
            // An empty range is skipped, and the OfflineXAxis constructor then falls back to its
            // configured fixed range.
            if (!fileRange.IsEmpty)
            {
                xAxis.SetFileRange(fileRange);
            }

            return xAxis;
        }

        public override Axis LoadCustomAxis(XmlNode axisNode, int axisType, Graph graph, int version)
        {
            if (axisType == OfflineXAxis.AxisTypeOffline)
            {
                // Only the offline axis type is built here; every other type goes to the base
                // loader.
                return new OfflineXAxis(this);
            }

            return base.LoadCustomAxis(axisNode, axisType, graph, version);
        }

        public void OnNewSignalDataAvailable(TimeRange range)
        {
            var xAxis = XAxis as OfflineXAxis;
            if (xAxis != null)
            {
                // A new range needs a full reset, which re-limits the scale and forces
                // autoscaling. An unchanged range only needs the dynamic scales refreshed.
                if (range != fileRange)
                {
                    fileRange = range;
                    xAxis.SetFileRange(range);
                }
                else
                    xAxis.OnNewSignalDataAvailable();
            }

            LayoutLegends();
        }

        public void SetFileRange(TimeRange range, bool bLengthBased, string lengthUnit)
        {
            fileRange = range;
            this.bLengthBased = bLengthBased;
            this.lengthUnit = lengthUnit;

            // Calculated data belongs to the old range, so it is cleared before the axis is given
            // the new one.
            ClearCalculatedData();

            var xAxis = XAxis as OfflineXAxis;
            if (xAxis != null)
            {
                xAxis.SetFileRange(range);
                // Runs only after the axis holds the new range, with that range's end as the time
                // reference.
                OnBeforeXAxisAdvanceTime(range.End);
            }
        }

        public void SetInfoBarMessage(string content)
        {
            InfoBarHasMessage = true;
            infoBar.Text = content;
        }

        public void SetInfoBarFilePath(string filePath)
        {
            //set to default value
            InfoBarHasMessage = false;

            // Needs infoBarConfig from ApplyInfoBarConfiguration. With ShowFullPath off,
            // "data\run1.log" is shown as "run1.log".
            if (infoBarConfig.ShowFullPath)
            {
                infoBar.Text = filePath;
            }
            else
            {
                infoBar.Text = Path.GetFileName(filePath);
            }
        }
        /// <summary>
        /// create a right click context menu on the infobar to give the user the possibilty to disable the infobar
        /// </summary>
        void OnInfoBarMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;

            OnShowPopup(this, PointToScreen(new Point(e.X, e.Y)));
        }

        protected override void CustomizeContextMenu(object sender, ContextMenuStrip contextMenu)
        {
            // A locked view gets no extra menu entries.
            if (bLocked)
                return;

            // Both inserts go at Count - 2, so at least two items must already exist.
            if (contextMenu.Items.Count < 2)
                return;

            var containsitem = new ToolStripMenuItem(Properties.Resources.treeShowTree, null, OnToggleSignalTreeClicked)
            {
                Checked = bShowSignalTree
            };
            // Items go before the last two. With 5 items the tree entry lands at index 3, then the
            // count is 6 and the info-bar entry lands at index 4, so both sit right before the
            // original last two.
            contextMenu.Items.Insert(contextMenu.Items.Count - 2, containsitem);

            var infoBarMenu = new ToolStripMenuItem(Properties.Resources.InfoBarContextMenuText, null, OnToggleInfoBar)
            {
                Checked = infoBar.Visible,
            };
            contextMenu.Items.Insert(contextMenu.Items.Count - 2, infoBarMenu);
        }

        protected override void InitializeToolbar()
        {
            base.InitializeToolbar();

            btToggleSignalTree = (ToolStripButton)toolBar.Items.Add(Properties.Resources.ShowSignalTree, GdiResources.LargeToolbar.Images[25], OnToggleSignalTreeClicked);
            btToggleSignalTree.DisplayStyle = ToolStripItemDisplayStyle.Image;
        }

        protected override void OnLayoutTypeChanged()
        {
            // Images are refreshed before the base reacts to the new layout.
            UpdateLivePosMarkerImages();
            base.OnLayoutTypeChanged();
        }

        protected void OnToggleInfoBar(object sender, EventArgs e)
        {
            InfoBarVisibility = !InfoBarVisibility;
        }

        protected void OnToggleSignalTreeClicked(object sender, EventArgs e)
        {
            var handler = ToggleSignalTreeClicked;
            if (handler != null)
                handler.Invoke(sender, e);
        }

        private void UpdateLivePosMarkerImages()
        {
            Image markerImage = Properties.Resources.LivePosMarkerImage;

            // Every branch derives the two images from the same resource by rotating or flipping
            // it, and all use red as the colour.
            if (IsLayoutHorizontal)
            {
                if (LayoutType == LayoutType.Landscape)
                {
                    livePosMarker.SetImages(0, RotateFlip(markerImage, RotateFlipType.Rotate180FlipX), markerImage, Color.Red);
                }
                else
                {
                    livePosMarker.SetImages(4, RotateFlip(markerImage, RotateFlipType.Rotate180FlipNone), RotateFlip(markerImage, RotateFlipType.RotateNoneFlipX), Color.Red);
                }
            }
            else
            {
                if (LayoutType == LayoutType.PortraitUpsideDown)
                {
                    livePosMarker.SetImages(4, RotateFlip(markerImage, RotateFlipType.Rotate270FlipX), RotateFlip(markerImage, RotateFlipType.Rotate270FlipNone), Color.Red);
                }
                else
                {
                    livePosMarker.SetImages(0, RotateFlip(markerImage, RotateFlipType.Rotate90FlipNone), RotateFlip(markerImage, RotateFlipType.Rotate90FlipX), Color.Red);
                }
            }
        }

        /// <summary>
        /// Rotate an image around clockwise, and flip it 
        /// </summary>
        /// <param name="type">the rotation and flip type</param>
        /// <returns></returns>
        private Image RotateFlip(Image original, RotateFlipType type)
        {
            // RotateFlip changes an image in place, so the clone keeps markerImage untouched; the
            // Landscape branch passes it unrotated next to a rotated copy.
            Image output = (Image)original.Clone();
            output.RotateFlip(type);
            return output;
        }
    }
}
