/*
 * Hosts a PlrView's layout: a scroll panel holds an inner panel, and each view's main control is
 * added to it with the view kept in Tag. Surface settings from XML or the properties dialog reach
 * that panel through ApplySettings, which loads any background image asynchronously from an
 * ILayoutFileBackupStorage service. Print draws the background and then each visible view, scaled
 * into the print rectangle. Design mode starts on load, from the context menu or with Ctrl+D, and
 * a left mouse-down on the panels drags the parent form when the view is moveable.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Runtime.InteropServices;
using System.Linq;
using qualelia.Client.View.Plr.Designer;
using qualelia.Logging;
using qualelia.View.Utility;
using qualelia.Client.View.Plr.QPanelSettings;
using qualelia.Client.View.Plr.ViewObjects.CommandButton;
using qualelia.Client.View.Plr.Utilities;

namespace qualelia.Client.View.Plr
{
    public class PlrSurface : UserControl, IPrintable, ISurface
    {
        PlrView plrView = null;
        Panel plrPanel;
        qualelia.Client.View.Plr.Designer.PlrScrollPanel scrollPanel;
        ContextMenuStrip contextMenu;

        /// <summary>
        /// Print settings hold a separate back colour used only for printing; dynamic settings hold
        /// the movable, visible and adorner flags.
        /// </summary>
        PlrSettings.PrintSettings printSettings = null;
        PlrSettings.DynamicSettings dynamicSettings = null;

        public PlrSurface(PlrView plrView)
        {

            this.plrView = plrView;

            // set up the panel for usage in the PLR
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            scrollPanel = new qualelia.Client.View.Plr.Designer.PlrScrollPanel();
            this.scrollPanel.MouseDown += OnMouseDown;
            this.Controls.Add(scrollPanel);
            // plrView is dereferenced here, so the constructor needs a non-null view.
            this.scrollPanel.PreventScrollingByMouseWheelEvent += plrView.scrollPanel_PreventScrollingByMouseWheelEvent;

            // Settings is a get-only auto-property, so it can be assigned only in this
            // constructor.
            this.Settings = new PlrSettings();
            this.printSettings = new PlrSettings.PrintSettings();
            this.dynamicSettings = new PlrSettings.DynamicSettings();

            plrPanel = new Panel();
            plrPanel.Location = new Point(0, 0);
            plrPanel.MouseDown += new MouseEventHandler(plrPanel_MouseDown);
            plrPanel.MouseUp += new MouseEventHandler(plrPanel_MouseUp);
            plrPanel.BackgroundImageLayout = ImageLayout.Center;
            // plrPanel gets both the focus handler and the form-drag handler on mouse-down.
            plrPanel.MouseDown += OnMouseDown;
            
            // Runs before the panel is parented; it reads plrView.Designer and may start an
            // asynchronous image load.
            this.ApplySettings(this.plrPanel);

            scrollPanel.Controls.Add(plrPanel);

            CreateContextMenu();
        }

        public Size PixelSize
        {
            get { return this.plrPanel.ClientSize; }
        }

        public void Print(Graphics printGfx, Rectangle printRect)
        {
            //backgroundimage
            if (this.Settings.UseBackgroundImage && plrPanel.BackgroundImage != null)
            {
                // The number of times the image fits into the panel on each axis. For example, a
                // panel 800 wide with an image 300 wide gives 2.67, so each tile is
                // printRect.Width / 2.67 wide and x runs 0, 1, 2.
                double xParts = (double)plrPanel.Width / (double)plrPanel.BackgroundImage.Width;
                double yParts = (double)plrPanel.Height / (double)plrPanel.BackgroundImage.Height;
                SizeF partSize = new SizeF((float)(printRect.Width / xParts), (float)(printRect.Height / yParts));
                for (int x = 0; x < xParts; x++)
                    for (int y = 0; y < yParts; y++)
                    {
                        RectangleF imageRect = new RectangleF(printRect.X + x * partSize.Width, printRect.Y + y * partSize.Height, partSize.Width, partSize.Height);
                        printGfx.DrawImage(plrPanel.BackgroundImage, imageRect);
                    }
            }
            else
            {
                // background
                System.Drawing.SolidBrush backgroundBrush = new System.Drawing.SolidBrush(this.printSettings.BackColor);
                printGfx.FillRectangle(backgroundBrush, printRect);
                backgroundBrush.Dispose();
            }
            // Maps panel client coordinates onto printRect in proportion.
            ProportionalPrintLayout layout = new ProportionalPrintLayout(this.plrPanel.ClientRectangle, printRect);

            bool bHasButton = false;
            // The colour set here is reset after the loop to Settings.BackColor, not to whatever
            // the panel had before.
            if (this.plrView.ViewInstances.Exists(v => v.View is CommandButtonViewObject))
            {
                //has commandbutton, so need other backcolor
                this.plrPanel.BackColor = this.printSettings.BackColor;
                bHasButton = true;
            }
            //needs backwards because the last ones are in front
            List<PlrViewInstance> backwardsViewList = new List<PlrViewInstance>(plrView.ViewInstances);
            backwardsViewList.Reverse();
            foreach (PlrViewInstance vi in backwardsViewList)
            {
                if (!vi.View.Hidden && vi.View.MainControl.Visible)
                {
                    Rectangle printRectView = layout.GetRectangle(vi.View.MainControl.Bounds);
                    // Views scaled down to zero width or height are skipped.
                    if (printRectView.Width > 0 && printRectView.Height > 0)
                    {
                        // Clipping keeps each view's output inside its own scaled rectangle.
                        printGfx.SetClip(printRectView);

                        // The fallbacks run in order: the view itself, then its control, then a
                        // PrintableControlImage of the control.
                        IPrintable printable = vi.View as IPrintable;
                        if (printable == null)
                        {
                            if (vi.View.MainControl.Visible)
                            {
                                printable = vi.View.MainControl as IPrintable;
                            }
                            if (printable == null)
                            {
                                printable = new PrintableControlImage(vi.View.MainControl);
                            }
                        }

                        printable.Print(printGfx, printRectView);
                    }
                }
            }
            if (bHasButton)
            {
                //restore
                this.plrPanel.BackColor = this.Settings.BackColor;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Teardown order: every nested browser view is told first, then the designer is
                // stopped, then the handlers are removed.
                foreach (IBrowserView browserView in ContainedView.GetAllSubViews(null, true, false, plrView).Select(x => x.View).OfType<IBrowserView>())
                {
                    browserView.OnBeforeDisposing();
                }

                this.plrView.Designer.StopDesign();

                if (this.plrPanel != null)
                {
                    this.plrPanel.MouseDown -= new MouseEventHandler(plrPanel_MouseDown);
                    this.plrPanel.MouseUp -= new MouseEventHandler(plrPanel_MouseUp);
                    this.plrPanel.MouseDown -= OnMouseDown;
                }
                if (this.scrollPanel != null)
                {
                    if (this.plrView != null)
                    {
                        scrollPanel.PreventScrollingByMouseWheelEvent -= plrView.scrollPanel_PreventScrollingByMouseWheelEvent;
                    }

                    this.scrollPanel.MouseDown -= OnMouseDown;
                }

                if (this.contextMenu != null)
                {
                    contextMenu.Dispose();
                    contextMenu = null;
                }
            }
            base.Dispose(disposing);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            
            // InitialDesignMode defaults to true, so a new surface enters design mode on its first
            // load unless a caller clears it first.
            if (InitialDesignMode)
                plrView.Designer.StartDesign(plrPanel, scrollPanel, this);
        }

        public PlrSettings Settings { get; }

        public PlrScrollPanel ScrollPanel
        {
            get { return scrollPanel; }
        }
        
        public bool AllowMovable { get { return this.dynamicSettings.AllowMovable; } }
        public bool AllowVisible { get { return this.dynamicSettings.AllowVisible; } }
        public bool OnlyDisplaySelectedAdorners { get { return this.dynamicSettings.OnlyDisplaySelectedAdorners; } }

        public PlrView PlrView { get { return plrView; } }

        [DllImportAttribute("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
        [DllImportAttribute("user32.dll")]
        public static extern bool ReleaseCapture();
        /// <summary>
        /// Sending WM_NCLBUTTONDOWN with HT_CAPTION makes Windows treat the press as a click on the
        /// title bar and start a native window move.
        /// </summary>
        private const int WM_NCLBUTTONDOWN = 0xA1;
        private const int HT_CAPTION = 0x2;

        public bool InitialDesignMode = true;

        #region Add / Remove views
        public void AddView(IView view)
        {
            Control mainControl = view.MainControl;
            // Tag holds the view so GetViewFromControl can find it again.
            mainControl.Tag = view;
            plrPanel.Controls.Add(mainControl);
        }
        public void RemoveView(IView view)
        {
            plrPanel.Controls.Remove(view.MainControl);
        }
        /// <summary>
        /// Checks the Tag for an IView first, then for a ContainedView, and returns null for
        /// anything else.
        /// </summary>
        public static IView GetViewFromControl(Control viewCtrl)
        {
            IView res = viewCtrl.Tag as IView;
            if (res != null)
                return res;
            ContainedView res2 = viewCtrl.Tag as ContainedView;
            if (res2 != null)
                return res2.View;
            return null;
        }
        /// <summary>
        /// Only ContainedView tags carry a Guid; any other tag, including a plain IView, gives
        /// Guid.Empty.
        /// </summary>
        public static Guid GetGuidFromControl(Control viewCtrl)
        {
            ContainedView res = viewCtrl.Tag as ContainedView;
            if (res != null)
                return res.Guid;
            return Guid.Empty;
        }

        public static string GetDynamicSettingsFromControl(Control viewCtrl)
        {
            PlrViewInstance plrViewInstance = viewCtrl.Tag as PlrViewInstance;
            if (plrViewInstance != null)
            {
                return plrViewInstance.GetDynamicSettings();
            }
            return string.Empty;
        }
        #endregion

        private void CreateContextMenu()
        {
            contextMenu = new ContextMenuStrip();
            ToolStripMenuItem designModeMenuItem = contextMenu.Items.Add(Properties.Resources.Menu_DesignMode, Properties.Resources.DesignMode, OnChangeDesignMode) as ToolStripMenuItem;
            if (designModeMenuItem != null)
            {
                // The shortcut only appears in the menu; the key itself is handled in
                // ProcessCmdKey.
                designModeMenuItem.ShortcutKeys = Keys.Control | Keys.D;
            }
            contextMenu.Items.Add(Properties.Resources.Properties + "...", Properties.Resources.ShowProperties, OnShowProperties);
        }
        private void OnChangeDesignMode(object sender, EventArgs e)
        {
            plrView.Designer.StartDesign(plrPanel, scrollPanel, this);
        }
        private void OnShowProperties(object sender, EventArgs e)
        {
            ShowProperties(OnApplyProperties);
        }
        /// <summary>
        /// The lambdas build their controls only when a node is opened. Passing this surface's
        /// Settings means PlrSettingsControl is not in preferences mode, so nothing is written to
        /// the registry. applyHandler is attached to Save only while the modal dialog is open.
        /// </summary>
        public void ShowProperties(EventHandler applyHandler)
        {
            GenericViewProperties view = new GenericViewProperties();
            IViewPreferencesNode plrNode = view.AddNode(Properties.Resources.PlrDescription, Properties.Resources.plr_small,
                null, () =>
                         new PlrSettingsControl(this.Settings, this.PlrView), false);
            plrNode.Nodes.Add(new PrintPropertiesNode(this.printSettings));
            
            DynamicViewPropertiesNode dynamicNode = new DynamicViewPropertiesNode(Properties.Resources.Objects, Properties.Resources.plr_small, () =>
                         new PlrObjectSettingsControl(this.dynamicSettings), false);
            plrNode.Nodes.Add(dynamicNode);

            view.Save += applyHandler;
            ViewPropertiesForm viewPropertiesForm = new ViewPropertiesForm(view);
            viewPropertiesForm.ShowDialog(this);
            viewPropertiesForm.Dispose();
            view.Save -= applyHandler;
        }

        private void OnApplyProperties(object sender, EventArgs e)
        {
            // The panel gets the surface settings first, then the view applies its own.
            ApplySettings(this.plrPanel);
            this.PlrView.ApplySettings();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // 256 is WM_KEYDOWN; these shortcuts work only outside design mode.
            if (msg.Msg == 256 && !this.plrView.Designer.IsInDesignMode)
            {
                if (keyData == (Keys.Control | Keys.D) && !this.plrView.Locked)
                {
                    this.OnChangeDesignMode(this, EventArgs.Empty);
                    return true;
                }
                else if (keyData == (Keys.Control | Keys.Shift | Keys.D))
                {
                    // Ctrl+Shift+D first tries to switch to the referenced layout. If no switch
                    // happens and the view is unlocked, this layout goes into design mode instead;
                    // the key is consumed either way.
                    if (!this.plrView.SwitchToReferencedLayout(true) && !this.plrView.Locked)
                    {
                        this.OnChangeDesignMode(this, EventArgs.Empty);
                    }
                    return true;
                }
                else if (keyData == (Keys.Control | Keys.Shift | Keys.L) && this.plrView.SwitchToReferencedLayout(false))
                {
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Write-only. Locking disables only the context menu; the keyboard and StartDesign paths
        /// check plrView.Locked themselves.
        /// </summary>
        public bool Locked
        {
            set
            {
                this.contextMenu.Enabled = !value;
            }
        }

        #region ISurface Members

        public void UpdateSize(Size newSize)
        {
            // Only the stored size changes; the panel is resized by the next ApplySettings.
            this.Settings.Size = newSize;
        }

        public bool AutoHideToolbar
        {
            get { return this.Settings.AutoHide; }
            set { this.Settings.AutoHide = value; }
        }

        public bool AutoResizePanel
        {
            get { return this.Settings.AutoResize; }
        }

        /// <summary>
        /// Writes surface, print and dynamic settings in that order, which matches LoadFromXml. The
        /// image file is backed up only when embedding is on, a path is set and the host gives a
        /// backup service.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            Settings.SaveToXml(xmlOut);
            if (Settings.SaveBackgroundImageInLayout && !string.IsNullOrEmpty(Settings.BackgroundImageFile))
            {
                ILayoutFileBackupSaving backupSaving = plrView.ViewHost3.GetService<ILayoutFileBackupSaving>();
                backupSaving?.BackupFile(Settings.BackgroundImageFile);
            }
            printSettings.SaveToXml(xmlOut);
            dynamicSettings.SaveToXml(xmlOut);
        }

        public void LoadFromXml(XmlElement parentNode)
        {
            Settings.LoadFromXml(parentNode);
            ILayoutFileBackupStorage backupStorage = plrView.ViewHost3.GetService<ILayoutFileBackupStorage>();
            // If the layout holds base64 image content, a storage service exists and a file name
            // is set, the bytes are stored as a backup and embedding is turned on, so the next
            // save embeds the image again. Content that is not valid base64 makes
            // Convert.FromBase64String throw.
            var backupContent = XmlHelper.LoadElementString((XmlNode)parentNode["Surface"], "BackgroundImageContent");
            if (backupStorage != null && !string.IsNullOrEmpty(Settings.BackgroundImageFile) && !string.IsNullOrEmpty(backupContent))
            {
                backupStorage.AddBackup(Settings.BackgroundImageFile, Convert.FromBase64String(backupContent));
                Settings.SaveBackgroundImageInLayout = true;
            }
            printSettings.LoadFromXml(parentNode);
            dynamicSettings.LoadFromXml(parentNode);

            // Applied only after all three settings groups are loaded.
            ApplySettings(this.plrPanel);
        }

        public void ApplySettings(Control panel)
        {
            panel.SuspendLayout();

            panel.Size = Settings.Size;
            panel.BackColor = Settings.BackColor;
                        
            ChangeBackgroundImage(panel);

            // The designer's toolbar auto-hide is refreshed only while design mode is active.
            if (this.plrView.Designer.IsInDesignMode)
            {
                this.plrView.Designer.SetToolbarAutoHide();
            }

            panel.ResumeLayout();
        }

        public void ChangeBackgroundImage(Control panel)
        {
            // The background is cleared unless image use is on, a file name is set and the storage
            // service exists.
            if (Settings.UseBackgroundImage && !string.IsNullOrEmpty(Settings.BackgroundImageFile))
            {
                ILayoutFileBackupStorage backupStorage = plrView.ViewHost3.GetService<ILayoutFileBackupStorage>();

                if (backupStorage != null)
                {
                    // The callback decodes the stream, disposes the old background and sets a tile
                    // image computed for the panel's current client area. Any failure, such as a
                    // stream that does not decode to a Bitmap, is caught and clears the
                    // background.
                    backupStorage.LoadAsync(Settings.BackgroundImageFile, (stream, fromFile) =>
                    {
                        try
                        {
                            panel.SuspendLayout();
                            Image sourceImage = Image.FromStream(stream);
                            panel.BackgroundImage?.Dispose();
                            panel.BackgroundImage = PictureHelper.CalculateTileImage((Bitmap)sourceImage, panel.ClientRectangle);

                            // Alpha 0 keeps the RGB of the settings colour but makes it
                            // transparent, so the image shows through.
                            panel.BackColor = Color.FromArgb(0, Settings.BackColor);

                            panel.ResumeLayout(true);
                        }
                        catch (Exception)
                        {
                            panel.BackgroundImage = null;
                        }
                    });
                }
                else
                {
                    panel.BackgroundImage = null;
                }
            }
            else
            {
                panel.BackgroundImage = null;
            }
        }

        #endregion

        public void StartDesign()
        {
            // Honours the lock, as the Ctrl+D shortcut does.
            if (!this.plrView.Locked)
                this.plrView.Designer.StartDesign(this.plrPanel, this.scrollPanel, this);
        }

        public void OnStopDesign()
        {
            this.scrollPanel.OnStopDesignMode();
            // A size changed in the designer becomes the stored size.
            Settings.Size = this.plrPanel.Size;
        }

        #region Mouse for dragging
        void plrPanel_MouseDown(object sender, MouseEventArgs e)
        {
            // Taking focus on click keeps keyboard input inside this surface, so ProcessCmdKey
            // sees the shortcuts.
            this.plrPanel.Focus();
        }

        void plrPanel_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;

            // Converts the click from plrPanel coordinates to this control's, since the menus are
            // shown relative to this.
            var clientPoint = PointToClient(plrPanel.PointToScreen(e.Location));

            Control child = plrPanel.GetChildAtPoint(e.Location);
            // A disabled child gets no mouse events, so the panel receives the click; the child's
            // own menu is shown if it has one, and if not, no menu appears.
            if (child != null && !child.Enabled)
            {
                child.ContextMenuStrip?.Show(this, clientPoint);
                return;
            }
            
            contextMenu.Show(this, clientPoint);
        }
        #endregion
        #region click and moving
        protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			// Reparenting is passed to every nested browser view. Exceptions are logged at debug
			// level and swallowed, so a failing view does not break the parent change.
			try
			{
				foreach (IBrowserView browserView in ContainedView.GetAllSubViews(null, true, false, plrView).Select(x => x.View).OfType<IBrowserView>())
				{
					browserView.OnAncestorsChanged();
				}
			}
			catch (Exception exception)
			{
				qualeliaLogger.DebugFormat("Exception in OnParentChanged in PlrSurface", exception);
			}
		}

        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (!this.plrView.Moveable)
                return;
            if (ParentForm == null)
                return;
            else if (e.Button == MouseButtons.Left)
            {
                // Releasing capture before the message lets the form's native move loop take the
                // mouse.
                ReleaseCapture();
                SendMessage(ParentForm.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
        }
        #endregion
    }
}
