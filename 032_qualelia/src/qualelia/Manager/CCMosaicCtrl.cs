/*
 * Shows live camera feeds from one server as a centred 4:3 grid of video cells. VideoMosaic owns a
 * list of VideoPlayer objects, one per cell. EstablishConnection, CameraCount and StartIndex each
 * change which cameras map to which cell. Each then calls ConnectVideoPlayers, which hands every
 * player its server, camera and cached credentials, and UpdateVideoPlayersSeparators, which lays
 * out the cells and restarts playback. PictureBoxPlayer hosts an AxCC21TrackerDisplay control with
 * a picture-box fallback that shows a message bitmap, while ActiveXPlayer wraps a CCPlayer; a
 * login change reported by an ActiveXPlayer flows back through UpdateCachedLogin to the per-server
 * credential cache.
 */
using qualelia.CaptureCAM;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using qualelia.Logging;
using qualelia.Utility;
using AxC21Display;
using System.Reflection;
using qualelia.View.qualeliaLiveCam;
using C21Display;

namespace qualelia.Manager
{
    /// <summary>
    /// This is the control showing the mosaic video widget of the camera system.
    /// </summary>
    class VideoMosaic : UserControl
    {
        /// <summary>
        /// Starts with a single cell holding a PictureBoxPlayer and no server or cameras; a failure
        /// creating that player is only logged, and construction continues.
        /// </summary>
        public VideoMosaic() 
        { 
            InitializeComponent();
            Font = new Font(FontFamily.GenericSansSerif,10);
            server_name = null;
            cameras = null;
            control_username = null;
            control_password = null;
            view_logins = new Dictionary<string,UserCacheEntry>();
            try
            {
                players = new List<VideoPlayer>(16);
                players.Add(new PictureBoxPlayer());
            }
            catch(Exception ex)
            {
                qualeliaLogger.DebugFormat("Failed to create camera control: {0}", ex);
            }

            player_count = 1;
            start_index = 0;
        }

        /// <summary>
        /// establish current connections with a new set of cameras
        /// </summary>
        /// <param name="server_name"></param>
        /// <param name="cameras"></param>
        /// <param name="use_activex"></param>
        public void EstablishConnection(string server_name, CibaCaptureCAMCameraInfo[] cameras, bool use_activex)
        {
            // Every player control is detached here; each player re-adds its own control to this
            // mosaic when ConnectVideoPlayers calls its ConnectToCamera with this as the parent.
            Controls.Clear();
            // remove old players & create new ones
            // only if the type of player changes
            if (use_activex != (players[0] is ActiveXPlayer))
            {
                // remove old players
                for (int i = 0; i < players.Count; i++)
                {
                    // The player kind is judged by the first cell only; when it differs from
                    // use_activex, every cell is disposed and replaced in place, so the cell count
                    // set through CameraCount is kept.
                    players[i].Dispose();
                }
                if (use_activex)
                {
                    for (int i = 0; i < players.Count; i++)
                    {
                        players[i] = new ActiveXPlayer(this);
                    }
                }
                else
                {
                    for (int i = 0; i < players.Count; i++)
                    {
                        players[i] = new PictureBoxPlayer();
                    }
                }
            }

            this.server_name = server_name;
            // GetLogin lower-cases the name and caches the result, so server_name must not be null
            // here; logins later reported through UpdateCachedLogin replace these two values.
            UserCacheEntry savedLogin = GetLogin(server_name);
            control_username = savedLogin.UserName;
            control_password = savedLogin.Password;            
            this.cameras = cameras;
            // The camera array must be stored before ConnectVideoPlayers runs, because it maps
            // cell i to cameras[start_index + i].
            ConnectVideoPlayers();
            UpdateVideoPlayersSeparators();
        }

        /// <summary>
        /// The number of cameras per mosaic videowall
        /// </summary>
        public int CameraCount
        {
            get { return player_count; }
            set
            {
                // Values below 1 are clamped to 1, so there is at least one cell and the
                // square-root grid in UpdateVideoPlayersSeparators gets n of at least 1.
                value = Math.Max(1,value);
                if (player_count == value) return;
                player_count = value;
                // Rounds the first camera index down to a multiple of the new page size, e.g.
                // start_index 5 with 4 cells becomes 5 / 4 * 4 = 4, so paging stays aligned to
                // whole pages.
                start_index = start_index / player_count * player_count;
                // New cells are created as the same kind as the existing first cell.
                bool use_activex = players[0] is ActiveXPlayer;
                if(players.Count < player_count)
                {
                    // add new
                    for (int i = players.Count; i < player_count; i++)
                    {
                        if (use_activex)
                        {
                            players.Add(new ActiveXPlayer(this));
                        }
                        else
                        {
                            players.Add(new PictureBoxPlayer());
                        }
                    }
                }
                else
                {
                    // remove unnecessary players
                    for(int i=player_count;i<players.Count;i++)
                    {
                        // Surplus players are disposed before RemoveRange drops them from the
                        // list, so their controls and streams are released.
                        players[i].Dispose();
                    }
                    players.RemoveRange(player_count, players.Count-player_count);
                }
                ConnectVideoPlayers();
                UpdateVideoPlayersSeparators();
            }
        }

        /// <summary>
        /// The index of the first camera to display.
        /// Setting a new value will change the video player and camera display.
        /// </summary>
        public int StartIndex
        {
            get { return start_index; }
            set
            {
                // Any index is accepted; cells whose camera index falls past the array are
                // connected with null arguments and show the not-connected state.
                if (start_index == value) return;
                start_index = value;
                ConnectVideoPlayers();
                UpdateVideoPlayersSeparators();
            }
        }

        /// <summary>
        /// Connect the video players to their respective cameras
        /// </summary>
        private void ConnectVideoPlayers()
        {
            for (int i = 0; i < players.Count; i++)
            {
                // Cell i shows camera start_index + i; with start_index 4 and 4 cells, the cells
                // show cameras 4 to 7.
                int cam_index = start_index + i;
                // A missing camera list or an index past its end connects the cell with null
                // server and camera and the offline flag set, which both player kinds treat as an
                // empty cell.
                if (cameras == null || cam_index >= cameras.Length)
                {
                    players[i].ConnectToCamera(null, null, null, null, this, true);
                    continue;
                }

                CibaCaptureCAMCameraInfo camera = cameras[cam_index];
                // The last argument is the offline flag: it is true when the two low bits of
                // Status are both clear, e.g. Status 4 gives 4 & 3 = 0 and so offline, while
                // Status 1 or 2 gives online.
                players[i].ConnectToCamera(server_name,
                                           camera.Id,
                                           control_username,
                                           control_password,
                                           this,
                                           (camera.Status & 3u) == 0);
            }
        }

        /// <summary>
        /// Displays separation lines if there is more than one camera per widget.
        /// </summary>
        private void UpdateVideoPlayersSeparators()
        {
            // The grid is n by n, with n the integer square root of the cell count, so 4 cells
            // give a 2 by 2 grid and 9 cells a 3 by 3 grid.
            int n = (int)Math.Sqrt(player_count);
            // calculate the list of sub rectangles for the videos
            int w = Width;
            int h = Height;
            // Fits the largest 4:3 box into the control: with Width 800 and Height 500, 800 * 3 /
            // 4 = 600 is not below 500, so w becomes 500 * 4 / 3 = 666 and h stays 500.
            if ((w * 3) / 4 < h)
            {
                h = (w * 3) / 4;
            }
            else
            {
                w = (h * 4) / 3;
            }
            // Centres the box; continuing the example, px = (800 - 666) / 2 = 67 and py = 0.
            int px = (Width - w) / 2;
            int py = (Height - h) / 2;
            int cnt = 0;
            int x=px, y=py;
            // Each cell gets an equal share of the box, 666 / 2 = 333 by 500 / 2 = 250 for a 2 by
            // 2 grid.
            int cam_w = w / n;
            int cam_h = h / n;
            // When a cell would have nothing left after the one-pixel border on each side, the
            // players keep their old bounds and visibility.
            if (cam_w > 2 && cam_h > 2)
            {
                foreach (VideoPlayer vp in players)
                {
                    // The one-pixel inset on every side leaves a two-pixel gap between
                    // neighbouring cells, and these gaps form the separator lines.
                    vp.SetLocation(new Point(x + 1, y + 1), new Size(cam_w - 2, cam_h - 2));                    
                    // Overlays are switched off whenever more than one cell is shown.
                    vp.NoOverlay = n > 1;
                    vp.Visible = true;
                    // Cells are filled left to right; after n cells the row wraps back to px and
                    // moves down by one cell height.
                    if (++cnt >= n)
                    {
                        cnt = 0;
                        x = px;
                        y+= cam_h;
                    }
                    else
                    {
                        x += cam_w;
                    }
                }                
            }
            // Playback is restarted after every layout pass, but ResumePlaying does nothing while
            // the control is hidden.
            ResumePlaying();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The null check covers resize events raised before the constructor has created the
            // player list.
            if(players != null)
                UpdateVideoPlayersSeparators();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // Becoming hidden stops every player; becoming visible restarts those players whose
            // own Visible flag is set.
            if (Visible)
            {
                ResumePlaying();
            }
            else
            {
                StopPlaying();
            }
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// display the camera images. Only works if the control is visible.
        /// </summary>
        private void ResumePlaying()
        {
            if (!Visible) return;
            foreach (VideoPlayer vp in players)
            {
                // Each player decides for itself whether to start: both kinds return early unless
                // their own Visible flag is set.
                vp.ShowVideo();
            }
        }

        /// <summary>
        /// hide the camera images. Can be used to quickly hide all cameras
        /// because otherwise this would only happen when the control becomes invisible.
        /// </summary>
        public void StopPlaying()
        {
            // Unlike ResumePlaying, this does not check the control's own visibility.
            foreach (VideoPlayer vp in players)
            {
                vp.HideVideo();
            }
        }

        // clear everything and dispose the resources
        public void Cleanup()
        {
            // Removes the player controls from this mosaic and disposes every player, while the
            // list itself is kept.
            Controls.Clear();
            foreach (VideoPlayer vp in players)
            {
                vp.Dispose();
            }
        }

        // -- Login

        /// <summary>
        /// Loads a set of login credentials for the specified server.
        /// </summary>
        /// <param name="server_name"></param>
        /// <returns></returns>
        private UserCacheEntry GetLogin(string server_name)
        {
            UserCacheEntry login = null;
            // Keys are lower-cased so that lookups ignore the case of the server name; a null name
            // throws here.
            server_name = server_name.ToLower();

            // look in cached saved logins
            if (view_logins.TryGetValue(server_name, out login))
                return login;

            // look in user settings
            login = UsersCache.GetUser(server_name);
            // An entry found in the user settings is stored in the session cache, so later calls
            // skip that lookup.
            if (login != null)
            {
                view_logins.Add(server_name, login);
                return login;
            }

            // try default user
            login = new UserCacheEntry("admin", "", false);
            // The built-in default entry is cached as well, so the server keeps resolving to it
            // for the session until UpdateCachedLogin replaces it.
            view_logins.Add(server_name, login);
            return login;
        }

        /// <summary>
        /// Called from video players: update login information for the specified server if in session
        /// </summary>
        /// <param name="e"></param>
        internal void UpdateCachedLogin(CCLoginEventArgs e)
        {
            // Uses the same lower-casing as GetLogin, so this entry overwrites the one GetLogin
            // stored for that server.
            string name = e.Server.ToLower();

            // The indexer adds or replaces, so a server not seen before gets a new entry without a
            // duplicate-key exception.
            view_logins[name] = new UserCacheEntry(e.UserName, e.Password, e.SavePassword);

            // These become the credentials that the next ConnectVideoPlayers call passes to the
            // players.
            control_username = e.UserName;
            control_password = e.Password;
            foreach (VideoPlayer vp in players)
            {
                // Only ActiveXPlayer cells receive the new credentials directly; PictureBoxPlayer
                // cells are skipped.
                ActiveXPlayer ax = vp as ActiveXPlayer;
                if (ax != null)
                {
                    ax.Login(e.UserName, e.Password);
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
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
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "VideoMosaic";
            this.Size = new System.Drawing.Size(733, 539);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// One player per grid cell, kept at player_count entries by the CameraCount setter.
        /// </summary>
        List<VideoPlayer> players;
        string server_name;
        CibaCaptureCAMCameraInfo[] cameras;
        string control_username;
        string control_password;
        /// <summary>
        /// Session cache of credentials keyed by lower-cased server name; GetLogin fills it and
        /// UpdateCachedLogin overwrites entries.
        /// </summary>
        Dictionary<string, UserCacheEntry> view_logins;
        int player_count;
        /// <summary>
        /// Index into cameras of the camera shown in the first cell.
        /// </summary>
        int start_index;
        private System.ComponentModel.IContainer components = null;
        
    }

    /// <summary>
    /// Contract shared by both player kinds: VideoMosaic places each cell with SetLocation, binds
    /// it with ConnectToCamera, and starts or stops it with ShowVideo and HideVideo.
    /// </summary>
    interface VideoPlayer : IDisposable
    {
        bool Visible { get; set; }

        /// <summary>
        /// The mosaic sets this to true when more than one cell is shown.
        /// </summary>
        bool NoOverlay { set; }

        void SetLocation(Point location, Size size);

        /// <summary>
        /// A null controlAddress means the cell has no camera; parent is the control that the
        /// player's own control must be added to.
        /// </summary>
        void ConnectToCamera(string controlAddress, string name, string username, string password, Control parent, bool offline);

        void ShowVideo();

        void HideVideo();
    }

    /// <summary>
    /// Cell that shows an AxCC21TrackerDisplay when one can be created and the camera is online,
    /// and otherwise a black picture box holding one of three shared message bitmaps.
    /// </summary>
    class PictureBoxPlayer : VideoPlayer, IDisposable
    {
        public PictureBoxPlayer()
        {
            // The bitmaps are built before the picture box is given one of them as its initial
            // image.
            CreateBitmaps();
            picbox = new PictureBox();
            picbox.BackColor = System.Drawing.Color.Black;
            // The initial message depends on whether CCPlayer reports the player software as
            // installed.
            picbox.Image = CCPlayer.PlayerInstalled ? bitmap_not_connected : bitmap_player_not_installed;
            picbox.SizeMode = PictureBoxSizeMode.CenterImage;
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                picbox.Visible = visible;
                // When the cell is hidden, the hosted control is stopped, hidden and has its
                // overlay removed; the picture box just follows the flag.
                if (activex != null)
                {
                    if (!visible)
                    {
                        activex.Command = "STOP";
                        activex.Visible = false;
                        activex.ShowOverlay(false, false);
                        return;
                    }
                    activex.Visible = true;
                }
            }
        }

        public bool NoOverlay
        {
            set
            {
                // Has no effect while the cell shows the picture box.
                if (!use_activex || activex == null)
                    return;
                activex.KeyFrameOnly = value;
                if (value)
                {
                    // Turning overlays off also resets the zoom to 1.
                    activex.Zoom = 1d;
                }
            }
        }

        public void SetLocation(Point location, Size size)
        {
            // While the hosted control is in use, only it is moved, and the picture box keeps its
            // old bounds.
            if(use_activex && activex != null)
            {
                activex.Bounds = new System.Drawing.Rectangle(location, size);
                return;
            }

            // Message bitmaps larger than the cell are scaled down to fit, while those that fit
            // are shown unscaled and centred; picbox.Image is read here, so it must hold a bitmap.
            if (size.Width < picbox.Image.Width || size.Height < picbox.Image.Height)
            {
                picbox.SizeMode = PictureBoxSizeMode.Zoom;
            }
            else
            {
                picbox.SizeMode = PictureBoxSizeMode.CenterImage;
            }
            picbox.Bounds = new System.Drawing.Rectangle(location, size);
        }

        /// <summary>
        /// Chooses the cell content in this order: player software not installed, no camera or an
        /// offline camera, a usable hosted control, and otherwise the not-installed bitmap.
        /// </summary>
        public void ConnectToCamera(string controlAddress, string name, string username, string password, Control parent, bool offline)
        {
            if (!CCPlayer.PlayerInstalled)
            {
            	this.use_activex = false;
                SetVideoCtrl(parent, bitmap_player_not_installed);
                return;
            }

            // A null address shows the not-connected bitmap and an offline camera the
            // not-available bitmap; a hosted control that already exists is stopped but kept for
            // later reuse.
            if(controlAddress == null || offline)
            {
            	this.use_activex = false;
                if (activex != null)
                {
                    activex.Command = "STOP";
                }
                SetVideoCtrl(parent, controlAddress==null?bitmap_not_connected:bitmap_not_available);
                return;
            }

            // Whether the hosted control can be created is probed once per process and then
            // cached.
            if (IsActiveXInstantiable)
            {
                // A local server address is replaced by a fixed local marker before it is compared
                // or stored.
                if (MainForm.IsLocalHost(controlAddress))
                {
                    controlAddress = "(local)";
                }
                use_activex = true;
                if (activex == null)
                {
                    // create ActiveX control
                    try
                    {
                        // instantiate controls
                        activex = new AxCC21TrackerDisplay();
                        // The control is added to the parent between BeginInit and EndInit, so it
                        // is sited before initialisation completes, and it stays hidden until
                        // Visible is set.
                        activex.BeginInit();
                        activex.Visible = false;
                        SetVideoCtrl(parent);
                        activex.EndInit();
                        activex.MouseDblClick += OnCameraWidgetMouseDoubleClick;
                    }
                    catch (Exception)
                    {
                        // clean up on error
                        GC.SuppressFinalize(typeof(AxHost).GetField("oleSite", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(activex));
                        (activex as IDisposable).Dispose();
                        // The failed control has already been released above; clearing both fields
                        // lets a later call try creation again, and the not-installed bitmap is
                        // shown meanwhile.
                        activex = null;
                        use_activex = false;
                        SetVideoCtrl(parent, bitmap_player_not_installed);
                        return;
                    }
                }
                else
                {
                    // same server and camera -> no need to change anything
                    if (activex.ControlAddress == controlAddress &&
                        activex.SourceName == name)
                    {
                        // For the same address and source, the hosted control is only re-added to
                        // the parent, which matters after VideoMosaic has cleared its controls,
                        // and playback is not interrupted.
                        SetVideoCtrl(parent);
                        return;
                    }
                    // A different camera stops the current stream before the new address and
                    // source are set.
                    activex.Command = "STOP";
                    SetVideoCtrl(parent);
                }

                // The new address and source are set here, before ShowVideo sends the live
                // command.
                if (activex != null)
                {
                    activex.ControlAddress = controlAddress;
                    activex.SourceName = name;
                }                
            }
            else
            {
                SetVideoCtrl(parent, bitmap_player_not_installed);
            }
        }

        public void ShowVideo()
        {
            // Live video starts only when the cell is visible and the hosted control is its active
            // content.
            if(!visible || !use_activex || activex == null)
                return;
            // Any exception from the hosted control is swallowed, so the loop in ResumePlaying
            // still reaches the remaining cells.
            try
            {
                activex.Command = "LIVE";
                // The overlay with camera-name and custom annotations is shown unless the profile
                // setting disables it.
                if (!DisableOverlay)
                {
                    activex.ShowOverlay(true, true);
                    activex.Annotations = C21Display.ANNOTATIONTYPE.ANNOTATIONTYPE_CAMERANAME | ANNOTATIONTYPE.ANNOTATIONTYPE_CUSTOM;
                }
            }
            catch (Exception)
            {}
        }

        public void HideVideo()
        {
            try
            {
                if(activex != null)
                {
                    activex.Command = "STOP";
                }
            }
            catch (Exception)
            {}
        }

        /// <summary>
        /// Stops and hides the hosted control and detaches the double-click handler before
        /// disposing it; the static bitmaps are left alone because every cell shares them.
        /// </summary>
        public void Dispose()
        {
            picbox.Dispose();
            if (activex != null)
            {
                // AxHost's non-public oleSite field is read by reflection, and its finalisation is
                // suppressed before the control is disposed.
                FieldInfo site_fi = typeof(AxHost).GetField("oleSite", BindingFlags.Instance | BindingFlags.NonPublic);
                activex.Command = "STOP";
                activex.MouseDblClick -= OnCameraWidgetMouseDoubleClick;
                activex.Visible = false;
                activex.ShowOverlay(false, false);
                GC.SuppressFinalize(site_fi.GetValue(activex));
                (activex as IDisposable).Dispose();
                activex = null;
            }
        }

        /// <summary>
        /// Tri-state cache in active_x_instance: -1 means not yet probed, 0 means creation failed
        /// and 1 means creation succeeded.
        /// </summary>
        private static bool IsActiveXInstantiable
        {
            get
            {
                if (active_x_instance == -1)
                {
                    DetermineActiveXInstantiability();
                }
                return active_x_instance == 1;
            }
        }

        /// <summary>
        /// Creates a throw-away control inside a temporary UserControl; success or any exception
        /// sets the static flag, and the probe control and its host are released in both cases.
        /// </summary>
        private static void DetermineActiveXInstantiability()
        {
            // try once to create the ActiveX control to see whether it is available
            FieldInfo site_fi = typeof(AxHost).GetField("oleSite", BindingFlags.Instance | BindingFlags.NonPublic);
            UserControl tmp = new UserControl();
            AxCC21TrackerDisplay ax = null;
            try
            {
                ax = new AxCC21TrackerDisplay();
                ax.BeginInit();
                ax.Visible = false;
                tmp.Controls.Add(ax);
                ax.EndInit();
                active_x_instance = 1;
            }
            catch (Exception)
            {
                active_x_instance = 0;
            }
            if(ax != null)
            {
                GC.SuppressFinalize(site_fi.GetValue(ax));
                (ax as IDisposable).Dispose();
                ax = null;
            }
            tmp.Controls.Clear();
            tmp.Dispose();
        }

        /// <summary>
        /// Read from the profile on first use by each player and then cached; only the value 1
        /// disables overlays, and the default 0 keeps them.
        /// </summary>
        private bool DisableOverlay
        {
            get
            {
                if (disable_overlay == -1)
                {
                    disable_overlay = Profiler.ReadProfileInt(@"IOManager\qualeliaCapture-CAM", "DisableOverlay", 0);
                }
                return disable_overlay == 1;
            }
        }

        /// <summary>
        /// Create the bitmaps that are shown instead of a video image if the connection fails in some way.
        /// </summary>
        private void CreateBitmaps()
        {
            // The three message bitmaps are static and built only once, by the first player
            // created; later players reuse them.
            if (bitmap_player_not_installed != null)
                return;

            String text1 = Texts.GetString("qualeliaCaptureCAMPlayerNotInstalled", CCPlayer.RequiredPlayerVersion);
            String text2 = Texts.GetString("qualeliaCaptureCAMCameraNotAvailable");
            String text3 = Texts.GetString("qualeliaCaptureCAMServerNotConnected");

            // The longest of the three texts by character count sets the measured size used for
            // all three bitmaps, so they come out the same size.
            String maxlengthtext = text1;
            if (text2.Length > maxlengthtext.Length)
                maxlengthtext = text2;
            if (text3.Length > maxlengthtext.Length)
                maxlengthtext = text3;

            // A Graphics for the desktop window is used only to measure the text and is released
            // straight away.
            Graphics g = Graphics.FromHwnd(IntPtr.Zero);
            Font font = new Font("Arial", 12);
            SizeF stringsize = g.MeasureString(maxlengthtext, font);
            g.Dispose();

            bitmap_player_not_installed = CreatePicture(text1, stringsize, font);
            bitmap_not_available = CreatePicture(text2, stringsize, font);
            bitmap_not_connected = CreatePicture(text3, stringsize, font);   

            font.Dispose();
        }

        /// <summary>
        /// Draws the red camera icon centred at the top and the text centred in yellow below it on
        /// black; e.g. a 64 by 64 icon with text measuring 300 by 20 gives a bitmap of max(64, 320)
        /// = 320 by 64 + 20 + 20 = 104.
        /// </summary>
        private Bitmap CreatePicture(String txt, SizeF sz, Font font)
        {
            Bitmap camera_icon = Texts.GetBitmap("camera_red.png");
            Bitmap bitmap = new Bitmap(Math.Max(camera_icon.Width, (int)sz.Width + 20), camera_icon.Height + (int)sz.Height + 20, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.FillRectangle(Brushes.Black, 0, 0, bitmap.Width, bitmap.Height);
                g.DrawImageUnscaled(camera_icon, (bitmap.Width - camera_icon.Width) / 2, 0);

                // The text area is everything below the icon, which is 104 - 64 = 40 pixels high
                // in the example.
                RectangleF r = new RectangleF(0, camera_icon.Height, bitmap.Width, bitmap.Height - camera_icon.Height);

                StringFormat format = new StringFormat();
                format.LineAlignment = StringAlignment.Center;
                format.Alignment = StringAlignment.Center;
                g.DrawString(txt, font, Brushes.Yellow, r, format);
            }
            return bitmap;
        }


        /// <summary>
        /// activate or hide an image according to various connection status
        /// </summary>
        /// <param name="parent">Control to add the image into</param>
        /// <param name="bitmap">Image to display</param>
        protected void SetVideoCtrl(Control parent, Image bitmap)
        {
            // Shows the picture box with the given bitmap in parent and takes the hosted control
            // out of parent if it is there.
            picbox.Image = bitmap;
            // The parent check keeps the picture box from being added a second time when it is
            // already in place.
            if (picbox.Parent != parent)
            {
                parent.Controls.Add(picbox);
            }
            if (activex != null && activex.Parent == parent)
            {
                parent.Controls.Remove(activex);
            }
        }

        /// <summary>
        /// activate or hide an image according to various connection status
        /// </summary>
        /// <param name="parent">Control to add the image into</param>
        protected void SetVideoCtrl(Control parent)
        {
            // Puts the hosted control into parent if it is not there already, and removes the
            // picture box from parent.
            if (activex != null && activex.Parent != parent)
            {
                parent.Controls.Add(activex);
            }
            if (picbox.Parent != null)
            {
                parent.Controls.Remove(picbox);
            }
        }

        /// <summary>
        /// Shows the login dialog for the camera
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCameraWidgetMouseDoubleClick(object sender, _IC21TrackerDisplayEvents_MouseDblClickEvent e)
        {
            // Opens a modal login dialog for the camera bound to the hosted control, owned by the
            // main window, and disposes it once the dialog closes.
            if (activex == null) return;
            LoginControlDlg login_dlg = new LoginControlDlg(activex.ControlAddress, activex.SourceName, false);
            login_dlg.ShowDialog(MainForm.Instance);
            login_dlg.Dispose();
        }

        private PictureBox picbox;
        private AxCC21TrackerDisplay activex;
        /// <summary>
        /// True while the hosted control, not the picture box, is the cell's active content.
        /// </summary>
        private bool use_activex;
        private bool visible;

        /// <summary>
        /// Static, so the probe runs only once per process.
        /// </summary>
        private static int active_x_instance = -1;
        private int disable_overlay = -1;

        /// <summary>
        /// Shared by every PictureBoxPlayer; no cell disposes them.
        /// </summary>
        private static Bitmap bitmap_player_not_installed = null;
        private static Bitmap bitmap_not_available = null;
        private static Bitmap bitmap_not_connected = null;
    }

    /// <summary>
    /// Cell backed by a CCPlayer control; it forwards the player's login changes to its
    /// VideoMosaic, so the new credentials reach the session cache and the other cells.
    /// </summary>
    class ActiveXPlayer : VideoPlayer, IDisposable
    {
        public ActiveXPlayer(VideoMosaic parent)
        {
            mosaic = parent;
            player = new CCPlayer();
            // Both handlers are removed again in Dispose.
            player.MouseDoubleClick += OnCameraWidgetMouseDoubleClick;
            player.LoginChanged += OnLoginChanged;
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                if (!visible)
                {
                    // Hiding the cell also stops the stream by sending the None command.
                    player.Command = CCPlayerCommand.None;
                    player.Visible = false;
                    return;
                }
                player.Visible = true;
            }
        }

        public bool NoOverlay
        {
            set { player.KeyFramesOnly = value; }
        }

        public void SetLocation(Point location, Size size)
        {
            player.Bounds = new System.Drawing.Rectangle(location, size);
        }

        public void ConnectToCamera(string controlAddress, string name, string username, string password, Control parent, bool offline)
        {
            // The player is added to the parent only when it is not there already; the offline
            // flag plays no part for this player kind.
            if (parent != null && player.Parent != parent)
                parent.Controls.Add(player);

            // With no camera, the stream is stopped and the address and source are cleared, so any
            // later camera counts as a change.
            if (controlAddress == null)
            {
                player.Command = CCPlayerCommand.None;
                player.ServerAddress = "";
                player.SourceName = "";
                return;
            }

            // Reconnects only when the server or camera differs, and credentials are applied only
            // on such a change; the same pair keeps the stream running.
            if (player.ServerAddress != controlAddress ||
                player.SourceName != name)
            {
                player.Command = CCPlayerCommand.None;
                player.ServerAddress = controlAddress;
                player.SourceName = name;
                player.SetLogin(username, password);
            }
        }

        public void ShowVideo()
        {
            if (!visible)
                return;
            try
            {
                // Exceptions from the player are swallowed, so the loop in ResumePlaying still
                // reaches the remaining cells.
                player.Command = CCPlayerCommand.Live;
            }
            catch (Exception)
            {}
        }

        public void HideVideo()
        {
            try
            {
                player.Command = CCPlayerCommand.None;
            }
            catch (Exception)
            {}
        }

        public void Dispose()
        {
            // A second call returns here, because the player is cleared at the end of the first
            // call.
            if (player == null)
                return;
            // Dropping the mosaic reference and both handlers stops a disposed cell from calling
            // back into the mosaic.
            mosaic = null;
            player.MouseDoubleClick -= OnCameraWidgetMouseDoubleClick;
            player.LoginChanged -= OnLoginChanged;
            player.Dispose();
            player = null;
        }

        /// <summary>
        /// Shows the login dialog for the camera
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCameraWidgetMouseDoubleClick(object sender, MouseEventArgs e)
        {
            // No dialog is shown when the player software is not installed.
            if (!CCPlayer.PlayerInstalled) return;
            LoginControlDlg login_dlg = new LoginControlDlg(player.ServerAddress, player.SourceName, true);
            login_dlg.ShowDialog(MainForm.Instance);
            login_dlg.Dispose();
        }

        /// <summary>
        /// Supplies the ActiveX widget with logon credentials.
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        public void Login(string username, string password)
        {
            if (player != null)
                player.SetLogin(username, password);
        }

        /// <summary>
        /// Forwards every login change to the owning mosaic until this cell is disposed.
        /// </summary>
        private void OnLoginChanged(object sender, CCLoginEventArgs e)
        {
            if (mosaic != null)
                mosaic.UpdateCachedLogin(e);
        }

        private VideoMosaic mosaic;
        private CCPlayer player;
        private bool visible;
    }
}
