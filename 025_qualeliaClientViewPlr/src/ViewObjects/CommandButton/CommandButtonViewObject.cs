/*
 * Turns a single WinForms button into a command trigger that runs the configured command list on
 * press, release, while held, on a keyboard shortcut, or when a bound channel rises from 0 to 1.
 * The constructor, every settings change, loading from XML and applying the properties dialog all
 * go through ApplySettings, which rebuilds the trigger channel, shortcut, per-command dynamic
 * values, paint state, tooltip and transparency timer and then redraws. Mouse handlers change
 * MouseOver, MouseDown and the paintSettings fields, and OnCustomPaint draws only from
 * paintSettings. Transparent backgrounds are copied from what lies behind the button, either on
 * demand or from a periodic timer that reacts to paints of the controls underneath. Dispose must
 * release the shortcut, timers, channel references and bitmaps that this object owns.
 */
using DevExpress.XtraEditors.Controls;
using qualelia.Client.Data;
using qualelia.Client.View.Plr.Properties;
using qualelia.Client.View.Plr.Utilities;
using qualelia.Client.View.Plr.ViewObjects.CommandButton.CommandSettingsControl;
using qualelia.Client.View.Plr.ViewObjects.Shared;
using qualelia.Data;
using qualelia.Data.ChannelDataReader;
using qualelia.Data.Interfaces;
using qualelia.Plugins;
using qualelia.Processing;
using qualelia.Processing.Reader.Events;
using qualelia.Utility;
using qualelia.View.Utility;
using cytaRio.Shared.Gui.Data;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace qualelia.Client.View.Plr.ViewObjects.CommandButton
{
    using TimeRange = qualelia.Client.Data.TimeRange;

    /// <summary>
    /// Wraps a PrintableButton as a view hosted through IViewHost3; the constructor casts the host
    /// it is given to that interface, so the host must implement it.
    /// </summary>
    internal class CommandButtonViewObject : IMultiSourceView, IViewWithProperties2, ICommandingView, IViewWithEnable, ITransparencyView
    {
        //fields
        public static readonly string PluginViewType = "CloseButton";
        /// <summary>
        /// The constructor subscribes ApplySettings to SettingsChanged on this instance, so
        /// assigning a new settings object to this public field would leave it without that
        /// subscription.
        /// </summary>
        public CommandButtonSettings settings;

        private readonly IViewHost3 host;
        private bool locked = false;
        private IChannelInfo2 channel;
        /// <summary>
        /// A value of -1 means the trigger channel has not been sampled yet; AdvanceTime then takes
        /// the first sample without firing any command.
        /// </summary>
        private long currentX;
        /// <summary>
        /// Last non-NaN trigger-channel value seen; only a change from exactly 0 to exactly 1
        /// counts as a click. It starts at -1, so no edge can fire before a real 0 has been read.
        /// </summary>
        private float currentVal;
        /// <summary>
        /// Stays null until the first AdvanceTime call; it is handed to DynValueText when
        /// configuring and updating values, so dynamic values used before any time advance get a
        /// null array.
        /// </summary>
        private AdvanceInfo[] currentAdvInfos;
        /// <summary>
        /// Indexed in parallel with settings.Commands: a one-element array for SetChannelValue, one
        /// element per placeholder for CmdLine with placeholders, and null for every other command
        /// type.
        /// </summary>
        private DynValueText[][] dynCmdValues;
        private PrintableButton button;
        private ToolStripItem propMenu;
        private ContextMenuStrip contextMenu;
        /// <summary>
        /// Repeats WhilePressed commands every WhilePressedInterval milliseconds while the left
        /// button is held.
        /// </summary>
        private Timer whilePressedTimer = null;
        /// <summary>
        /// Runs at half the while-pressed interval and flips the digital channels of WhilePressed
        /// pulse commands; with an interval of 200 the commands repeat every 200 ms and the
        /// channels flip every 100 ms.
        /// </summary>
        private Timer digitalPulseTimer = null;
        /// <summary>
        /// Filled on mouse down, read back and cleared on mouse up, and also cleared by
        /// ApplySettings.
        /// </summary>
        private Dictionary<string, float> setValueHistory = null; //Keeps track of what the value should be going back to after setting something higher or lower
        /// <summary>
        /// Set together with replacementPath from the layout manager when ParentGUIDPrefix changes;
        /// SwitchLayout commands whose target starts with this prefix get it swapped for
        /// replacementPath.
        /// </summary>
        private string originalPath = null;
        private int originalPathLength = 0;
        private string replacementPath = null;
        private string viewName = Resources.CommandButtonDescription;
        
        // Shortcut key is only handled by the owner of the current shortcut.
        // While this button is active, no other buttons will get this shortcut event.
        private Shortcut currentShortcut = new Shortcut();
        /// <summary>
        /// What OnCustomPaint actually draws. The mouse and border helpers overwrite its border,
        /// image and background fields, so while hovering it can differ from settings.
        /// </summary>
        private PaintSettings paintSettings;
        /// <summary>
        /// The plain transparent background and its three hover variants below are computed
        /// together by CalculateTransparentBackgrounds. This object owns them and disposes each one
        /// when it is replaced or in Dispose.
        /// </summary>
        private Bitmap background;

        private Bitmap backgroundMouseOverBrightness;
        private Bitmap backgroundMouseOverFrame;
        private Bitmap backgroundMouseOverFrameAndBrightness;

        /// <summary>
        /// The image is settings.Image fitted to the button's inner area; imageMouseOver is a
        /// brightness-changed copy used on hover when MouseOverChangeBackground is set.
        /// </summary>
        private Bitmap image = null;
        private Bitmap imageMouseOver = null;

        /// <summary>
        /// Mirrors the designer state of the hosting PlrView; it suppresses hover backgrounds and
        /// hover borders and can add a one-pixel border in transparent mode.
        /// </summary>
        private bool inDesignMode = false;

        /// <summary>
        /// Exists only while transparent auto-update mode is active; ApplySettings tears it down
        /// and SetupTransparencyTimer recreates it.
        /// </summary>
        private Timer transparencyTimer;
        /// <summary>
        /// One-shot timer that collapses bursts of move and resize events into a single
        /// RedrawButton call about 100 ms later.
        /// </summary>
        private readonly Timer redrawTimer;

        /// <summary>
        /// Tracks the controls under the button and whether they painted since the last background
        /// capture; the transparency timer uses it to skip captures when nothing underneath
        /// changed.
        /// </summary>
        private TransparencyHelper.TransparencyControlDictionary transparencyControlDictionary;
        private ToolTip tooltip;
        private bool enabled = true;

        /// <summary>
        /// Mutable set of values read by OnCustomPaint, so the look can be changed by setting
        /// fields here and invalidating, without touching the persisted settings.
        /// </summary>
        private class PaintSettings
        {
            public string Text { get; set; }
            public ContentAlignment TextAlign { get; set; }
            public Font Font { get; set; }
            public Color ForeColor { get; set; }
            public Color BorderColor { get; set; }
            public int BorderSize { get; set; }
            public ContentAlignment ImageAlign { get; set; }
            public Image Image { get; set; }
            public Image BackgroundImage { get; set; }
            public Color BackColor { get; set; }
            public Color MouseOverBackColor { get; set; }
            public Color MouseDownBackColor { get; set; }
        }

        //created event
        public CommandButtonViewObject(IViewHost host)
        {
            //create host connection
            this.host = (IViewHost3)host;

            //create settings
            settings = new CommandButtonSettings();
            // Any edit made through the settings object reruns ApplySettings, so the button
            // reflects it immediately.
            settings.SettingsChanged += new EventHandler(OnSettingsChanged);

            paintSettings = new PaintSettings();

            channel = null;
            // Sentinels shared with RemoveChannel and OnChannelsUpdated: -1 marks the trigger
            // channel as not yet sampled.
            currentVal = -1.0f;
            currentX = -1;

            // An empty array rather than null lets ApplySettings compare its length and lets
            // Dispose loop over it without null checks.
            dynCmdValues = new DynValueText[0][];
            inDesignMode = false;
            MouseOver = false;
            MouseDown = false;

            //create button
            button = new PrintableButton(this);
            // Flat style without visual-style back color makes WinForms use the button's own
            // colors; the actual look is drawn by OnCustomPaint through CustomPaint.
            button.FlatStyle = FlatStyle.Flat;
            button.UseVisualStyleBackColor = false;
            button.MouseDown += new MouseEventHandler(Button_MouseDown);
            button.MouseUp += new MouseEventHandler(Button_MouseUp);
            button.TextChanged += new EventHandler(Button_TextChanged);
            button.MouseEnter += ButtonOnMouseEnter;
            button.MouseLeave += ButtonOnMouseLeave;
            button.LocationChanged += OnLocationChanged;
            button.Resize += OnResize;

            button.CustomPaint += new PaintEventHandler(OnCustomPaint);

            // create context menu
            contextMenu = new ContextMenuStrip();
            // The only menu item opens the properties dialog; Locked disables it and IsViewEnabled
            // removes the whole menu.
            propMenu = contextMenu.Items.Add(Resources.Properties + "...", Resources.ShowProperties, new EventHandler(OnShowProperties));
            button.ContextMenuStrip = contextMenu;

            //create while pressed timer
            whilePressedTimer = new Timer();
            // Both timers are only created here; their intervals are set by ApplySettings and they
            // are started by the mouse handlers.
            whilePressedTimer.Tick += new EventHandler(WhilePressedTimer_Tick);
            digitalPulseTimer = new Timer();
            digitalPulseTimer.Tick += new EventHandler(DigitalPulseTimer_Tick);
            setValueHistory = new Dictionary<string, float>();

            redrawTimer = new Timer();
            redrawTimer.Interval = 100;
            redrawTimer.Tick += RedrawTimerOnTick;

            // Design-mode tracking only works when the container is a PlrView; Dispose removes the
            // same handler.
            IViewContainer viewContainer = this.host.GetService(typeof(IViewContainer)) as IViewContainer;
            if (viewContainer != null)
            {
                PlrView plrView = viewContainer as PlrView;
                if (plrView != null)
                {
                    plrView.Designer.DesignModeChanged += new EventHandler<bool>(OnDesignModeChanged);
                    inDesignMode = plrView.Designer.IsInDesignMode;
                }
            }

            //apply settings
            ApplySettings();
        }

        //properties
        public Control MainControl { get { return button; } }

        public event EventHandler BeginDrag, EndDrag;
        
        public string ViewType { get { return PluginViewType; } }

        public string ViewName { get { return viewName; } set { viewName = value; } }

        /// <summary>
        /// Locking also greys out the properties menu item, and ShowProperties returns early while
        /// locked.
        /// </summary>
        public bool Locked { get { return locked; } set { locked = value; propMenu.Enabled = !locked; } }

        /// <summary>
        /// Always reports visible and realtime; the setters ignore the value they are given.
        /// </summary>
        public bool Hidden { get { return false; } set { } }

        public bool Realtime { get { return true; } set { } }

        /// <summary>
        /// MouseOver and MouseDown pick the fill color in OnCustomPaint; MouseOver also picks the
        /// image and background variants.
        /// </summary>
        public bool MouseOver { get; set; }

        public bool MouseDown { get; set; }
        
        //IView interface
        public TimeSpan UpdateTime
        {
            get
            {
                // Fixed 50 ms update period requested from the host.
                return TimeSpan.FromMilliseconds(50);
            }
        }
        
        public void AdvanceTime(long timeRef, bool bTimeResync)
        {
            //nothing to do
        }

        /// <summary>
        /// Watches the trigger channel for a 0-to-1 edge and treats it like a click. Example:
        /// currentX 100, currentVal 0, samples in the new range read 0, 1, 0, 1; the first 1 sets
        /// currentX to its X and runs every command, the second 1 is skipped by ignoreConsec,
        /// currentVal ends at 1 and currentX ends at tr.End.
        /// </summary>
        public void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            currentAdvInfos = advanceInfos;
            if (channel == null) return;

            // The advance array is indexed by the channel's ProviderId; an advance time of
            // long.MaxValue makes the method return without reading and without moving currentX.
            long maxX = advanceInfos[channel.ProviderId].AdvanceTime;
            if (maxX == long.MaxValue) return;

            var v = channel.Data;
            // With no data object there is nothing to read, so only the read position moves
            // forward.
            if (v == null)
            {
                currentX = maxX;
                return;
            }

            // First call after a reset: take the value at the newest time as the baseline without
            // firing, so a channel that is already 1 does not trigger a click.
            if (currentX < 0)
            {
                currentX = maxX;
                currentVal = v.GetFloat(currentX);
                return;
            }

            //read data itertor
            bool ignoreConsec = false;
            // The range is passed by ref and Read may change it; if it comes back empty or there
            // is no iterator, the method returns and currentX stays where it was.
            TimeRange tr = new TimeRange(currentX, maxX);
            IChannelDataIterator iterator = v.Read(ref tr);
            if (iterator == null || tr.IsEmpty) return;
            for (; !(iterator.IsEob()); iterator.Next())
            {
                float newVal = iterator.CurrentFloat;
                // NaN samples and repeats of the current value leave currentVal alone, so a gap of
                // NaN between 0 and 1 still counts as an edge.
                if (!float.IsNaN(newVal) && newVal != currentVal)
                {
                    // ignoreConsec allows at most one click per AdvanceTime call, however many
                    // edges the range holds.
                    if (newVal == 1 && currentVal == 0 && !ignoreConsec)
                    {
                        currentX = iterator.CurrentX;
                        Button_Click(this, EventArgs.Empty);
                        ignoreConsec = true; //avoid that we click multiple consecutives times on the button while the channel doesn't get chance to change state
                    }
                    currentVal = newVal;
                }
            }
            // The next call continues from the end of the range that was actually read, not from
            // maxX.
            currentX = tr.End;
        }

        public void HandleBeginDrag()
        {
            
        }

        public void HandleEndDrag()
        {
            
        }

        protected void OnBeginDrag(EventArgs e)
        {
            if (BeginDrag != null)
                BeginDrag(this, e);
        }

        protected void OnEndDrag(EventArgs e)
        {
            if (EndDrag != null)
                EndDrag(this, e);
        }

        /// <summary>
        /// Going back to the sentinels makes the next AdvanceTime take a fresh baseline instead of
        /// reading on from a stale position.
        /// </summary>
        public void OnChannelsUpdated()
        {
            currentX = -1;
            currentVal = -1;
        }

        private void OnSettingsChanged(object sender, EventArgs e)
        {
            ApplySettings();
        }
        
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            settings.SaveToXml(host, xmlOut);
        }

        /// <summary>
        /// ApplySettings is called explicitly after loading so channels, shortcut and look match
        /// the loaded values.
        /// </summary>
        public void LoadFromXml(XmlNode xmlIn)
        {
            settings.LoadFromXml(host, xmlIn);
            ApplySettings();
        }
        
        /// <summary>
        /// Re-adding the bound channel is a no-op. Otherwise the previous reference is released
        /// before the new one is requested, and only the first returned channel info is kept. If no
        /// data provider is found, the old channel has already been dropped.
        /// </summary>
        public void AddChannel(string id)
        {
            if (channel?.Id == id) return;
            if (channel != null) RemoveChannel();
            IDataProvider2 dataProvider = host.GetService(typeof(IDataProvider2)) as IDataProvider2;
            if (dataProvider == null) return;
            dataProvider.AddReferencesEx(new string[] { id }, out IChannelInfo2[] ichInfo);
            if (ichInfo != null && ichInfo.Length > 0)
                channel = ichInfo[0];
        }

        /// <summary>
        /// Releases the reference through host.DataProvider and resets the sentinels so a later
        /// channel starts with a fresh baseline.
        /// </summary>
        private void RemoveChannel()
        {
            if (channel == null) return;
            host.DataProvider.RemoveReferences(new string[] { channel.Id });
            channel = null;
            currentVal = -1;
            currentX = -1;
        }

        /// <summary>
        /// Appends the trigger channel and every channel used by dynamic command values; the same
        /// id can be added more than once. The assignment to DynValue[] relies on array covariance
        /// from DynValueText.
        /// </summary>
        public void GetChannels(List<string> channels)
        {
            if (!String.IsNullOrEmpty(settings.ChannelID))
                channels.Add(settings.ChannelID);
            foreach (DynValueText[] dynArr in dynCmdValues)
            {
                DynValue[] arr = dynArr;
                if (arr != null)
                    foreach (DynValue dv in arr)
                        if (dv != null && !String.IsNullOrEmpty(dv.ChannelId))
                            channels.Add(dv.ChannelId);
            }
        }
        
        /// <summary>
        /// Unregisters the shortcut by registering Keys.None, stops and disposes the timers,
        /// disposes the controls and tooltip, releases all channel references, removes the
        /// design-mode handler and then disposes every owned bitmap.
        /// </summary>
        public void Dispose()
        {
            RegisterKeyboardShortcut(Keys.None);
            if (transparencyTimer != null)
            {
                transparencyTimer.Stop();
                transparencyTimer.Dispose();
            }

            if (redrawTimer != null)
            {
                redrawTimer.Stop();
                redrawTimer.Dispose();
            }

            if (whilePressedTimer != null)
            {
                whilePressedTimer.Stop();
                whilePressedTimer.Dispose();
            }
            if (digitalPulseTimer != null)
            {
                digitalPulseTimer.Stop();
                digitalPulseTimer.Dispose();
            }
            if (!button.IsDisposed) button.Dispose();
            if (!contextMenu.IsDisposed) contextMenu.Dispose();
            if (!propMenu.IsDisposed) propMenu.Dispose();
            if (tooltip != null)
            {
                tooltip.Dispose();
                tooltip = null;
            }
            
            IDataProvider2 dataProvider = host.GetService(typeof(IDataProvider2)) as IDataProvider2;
            RemoveChannel();
            foreach (DynValueText[] dynVals in dynCmdValues)
                RemoveDynCmdValues(dynVals, dataProvider);
            IViewContainer viewContainer = host.GetService(typeof(IViewContainer)) as IViewContainer;
            if (viewContainer != null)
            {
                PlrView plrView = viewContainer as PlrView;
                if (plrView != null)
                {
                    // Removing a newly built delegate works because delegates compare equal by
                    // target and method, so this removes the handler added in the constructor.
                    plrView.Designer.DesignModeChanged -= new EventHandler<bool>(OnDesignModeChanged);
                }
            }

            if (background != null)
            {
                background.Dispose();
                background = null;
            }

            if (backgroundMouseOverBrightness != null)
            {
                backgroundMouseOverBrightness.Dispose();
                backgroundMouseOverBrightness = null;
            }

            if (backgroundMouseOverFrame != null)
            {
                backgroundMouseOverFrame.Dispose();
                backgroundMouseOverFrame = null;
            }

            if (backgroundMouseOverFrameAndBrightness != null)
            {
                backgroundMouseOverFrameAndBrightness.Dispose();
                backgroundMouseOverFrameAndBrightness = null;
            }

            if (image != null)
            {
                image.Dispose();
                image = null;
            }

            if (imageMouseOver != null)
            {
                imageMouseOver.Dispose();
                imageMouseOver = null;
            }

            if (settings.Image != null)
            {
                settings.Image.Dispose();
                settings.Image = null;
            }
        }
        
        /// <summary>
        /// Disabling also removes the context menu, so the properties dialog cannot be opened from
        /// a disabled button.
        /// </summary>
        public bool IsViewEnabled
        {
            get
            {
                return enabled;
            }

            set
            {
                enabled = value;
                button.Enabled = enabled;
                button.ContextMenuStrip = enabled ? contextMenu : null;
            }
        }
        
        public event DynamicPropertiesEventHandler BeforePropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesApplied;

        /// <summary>
        /// Builds a two-node properties tree whose editor controls are created lazily, shows it
        /// modally, and applies settings through OnApplyProperties when the dialog saves. The Save
        /// handler is detached after the dialog closes.
        /// </summary>
        public void ShowProperties(IWin32Window parent)
        {
            if (locked) return;
            
            BeforePropertiesShown?.Invoke(null, this);

            GenericViewProperties dynProp = new GenericViewProperties();
            
            IViewPreferencesNode node = dynProp.AddNode(Resources.CommandButtonDescription, Resources.close_small, null, () => new CommandButtonSettingsControl(settings, this, host), false);
            dynProp.AddNode(Resources.Commands, Resources.img_commands, node, () => new ControlCommands(settings, this, host, false), false);

            PropertiesShown?.Invoke(node, this);
            
            dynProp.Save += OnApplyProperties;
            ViewPropertiesForm pf = new ViewPropertiesForm(dynProp);
            pf.ShowDialog(parent);
            pf.Dispose();
            
            dynProp.Save -= OnApplyProperties;
        }

        private void OnShowProperties(object sender, EventArgs e)
        {
            ShowProperties(FormHelper.FindForm(button));
        }

        /// <summary>
        /// Reapplies the edited settings first and only then raises PropertiesApplied, so listeners
        /// see the updated button.
        /// </summary>
        private void OnApplyProperties(object sender, EventArgs e)
        {
            ApplySettings();
            PropertiesApplied?.Invoke(null, this);
        }
        
        /// <summary>
        /// Static entry for editing defaults without a view instance: the commands control gets a
        /// throwaway settings object, a null view and true as its last argument.
        /// </summary>
        public static IViewPreferencesNode CreatePreferencesNode(IViewHost3 host)
        {
            CommandButtonSettings settings = new CommandButtonSettings();
            
            return new DynamicViewPropertiesNode(Resources.CommandButtonDescription, Resources.close_small, () => new CommandButtonSettingsControl(host), false)
            {
                Nodes =
                {
                    new DynamicViewPropertiesNode(Resources.Commands, Resources.img_commands, () => new ControlCommands(settings, null, host, true), false)
                }
            };
        }

        private string parentPath = string.Empty;

        /// <summary>
        /// Setting a new non-empty prefix asks the layout manager how nested layout paths map, and
        /// caches the original prefix, its length and the replacement for SwitchLayout commands.
        /// </summary>
        public string ParentGUIDPrefix
        {
            get { return parentPath; }
            set
            {
                if (parentPath == value) return;
                parentPath = value;
                if (string.IsNullOrEmpty(parentPath)) return;
                var host = this.host;
                if (host == null) return;
                var layoutManager = host.GetService(typeof(IViewLayoutManager)) as IViewLayoutManager;
                if (layoutManager == null) return;
                layoutManager.GetNestedLayoutPath(parentPath, out originalPath, out replacementPath);
                originalPathLength = originalPath.Length;
            }
        }


        /// <summary>
        /// Rebuilds all runtime state from settings. The transparency timer and dictionary are
        /// always torn down first and recreated by SetupTransparencyTimer only when needed. The
        /// steps then cover timers, trigger channel, shortcut, dynamic values, paint values,
        /// cursor, tooltip and transparency before the final redraw.
        /// </summary>
        private void ApplySettings()
        {
            if (transparencyTimer != null)
            {
                transparencyTimer.Tick -= TransparencyTimerOnTick;
                transparencyTimer.Stop();
                transparencyTimer = null;
            }

            if (transparencyControlDictionary != null)
            {
                transparencyControlDictionary.Dispose();
                transparencyControlDictionary = null;
            }

            // An interval of 0 or less leaves both timers at their previous intervals; MouseDown
            // then skips starting the while-pressed timer. Example: 300 sets 300 ms for repeats
            // and 150 ms for pulse flips.
            if (settings.WhilePressedInterval > 0)
            {
                whilePressedTimer.Interval = settings.WhilePressedInterval;
                digitalPulseTimer.Interval = settings.WhilePressedInterval / 2;
            }
            setValueHistory.Clear();

            //Channel
            if (settings.ChannelID == string.Empty)
                RemoveChannel();
            else
                AddChannel(settings.ChannelID);

            if (currentShortcut.Key != settings.ShortcutKey)
                RegisterKeyboardShortcut(settings.ShortcutKey);

            //command buttons
            IDataProvider2 dataProvider = host.GetService(typeof(IDataProvider2)) as IDataProvider2;
            // When the number of commands changed, every old dynamic value is released and the
            // array is rebuilt full of nulls; otherwise entries are reused when their shape still
            // fits.
            if (dynCmdValues.Length != settings.Commands.Count)
            {
                foreach (DynValueText[] dynVals in dynCmdValues)
                    RemoveDynCmdValues(dynVals, dataProvider);
                dynCmdValues = new DynValueText[settings.Commands.Count][];
            }
            for (int i = 0; i < settings.Commands.Count; ++i)
            {
                CommandButtonCommand command = settings.Commands[i];
                // SetChannelValue needs exactly one dynamic value for the value to write; a
                // missing or wrongly sized array is released and replaced, and the value is then
                // reconfigured from command.Value.
                if (command.CommandType == CommandButtonType.SetChannelValue)
                {
                    if (dynCmdValues[i] == null || dynCmdValues[i].Length != 1)
                    {
                        RemoveDynCmdValues(dynCmdValues[i], dataProvider);
                        dynCmdValues[i] = new[] { new DynValueText() };
                    }
                    dynCmdValues[i][0].ApplyConfiguration(command.Value, dataProvider, currentAdvInfos);
                }
                else if (command.CommandType == CommandButtonType.CmdLine)
                {
                    // Command lines without placeholders need no dynamic values, so any old ones
                    // are released.
                    if (command.PlaceHolders == null)
                    {
                        if (dynCmdValues[i] != null)
                        {
                            RemoveDynCmdValues(dynCmdValues[i], dataProvider);
                            dynCmdValues[i] = null;
                        }
                    }
                    else
                    {
                        // One dynamic value per placeholder, in placeholder order;
                        // ExecuteCommandLine relies on that same order when substituting.
                        if (dynCmdValues[i] == null || dynCmdValues[i].Length != command.PlaceHolders.Count)
                        {
                            RemoveDynCmdValues(dynCmdValues[i], dataProvider);
                            dynCmdValues[i] = new DynValueText[command.PlaceHolders.Count];
                            for (int j = 0; j < command.PlaceHolders.Count; ++j)
                                dynCmdValues[i][j] = new DynValueText();
                        }
                        for (int j = 0; j < command.PlaceHolders.Count; ++j)
                            dynCmdValues[i][j].ApplyConfiguration(command.PlaceHolders[j].Value, dataProvider, currentAdvInfos);
                    }
                }
                else if (dynCmdValues[i] != null)
                {
                    RemoveDynCmdValues(dynCmdValues[i], dataProvider);
                    dynCmdValues[i] = null;
                }
            }

            //update layout
            paintSettings.Text = settings.Text.Resolve(host);
            paintSettings.TextAlign = settings.TextAlign;
            paintSettings.Font = settings.Font;

            // Tiled and stretched images fill the whole inner area, so they are always placed at
            // the top-left corner.
            if (settings.SizeMode == SizeMode.Tile || settings.SizeMode == SizeMode.Stretch)
            {
                paintSettings.ImageAlign = ContentAlignment.TopLeft;
            }
            else
            {
                paintSettings.ImageAlign = settings.ImageAlign;
            }
            
            paintSettings.ForeColor = settings.ForeColor;
            paintSettings.BackColor = settings.BackColor;
            paintSettings.BorderSize = settings.BorderSize;
            paintSettings.BorderColor = settings.BorderColor;
            
            // With an image the cached bitmaps are kept here and recalculated by UpdateImages in
            // RedrawButton.
            if (settings.Image == null)
            {
                image = null;
                imageMouseOver = null;
            }
            

            // Has to run after paintSettings.BackColor is set above, because the pressed color is
            // derived from it.
            UpdateButtonBackColorOnClick();
            HandleMouseOverChangeCursor();
            SetupTooltip();
            SetupTransparencyTimer();

            RedrawButton();
        }


        /// <summary>
        /// Removes a DynValue array. This method cannot be moved to the DynValue class. 
        /// Otherwise, the channel references for the datareader will not be removed correctly.
        /// </summary>
        /// <param name="values">A array of DynValues to delete.</param>
        /// <param name="dataProvider">The dataProvider from which the references of the dynValues should be deleted.</param>
        private void RemoveDynCmdValues(DynValueText[] values, IDataProvider2 dataProvider)
        {
            if (values == null || values.Length == 0) return;
            foreach (DynValueText dynVal in values)
                dynVal?.Remove(dataProvider);
        }


        //Installs the viewobject to our shortcut handler
        private void RegisterKeyboardShortcut(Keys newShortcut)
        {
            Shortcut originalShortcut = this.currentShortcut;
            currentShortcut = new Shortcut(newShortcut, Button_Click, ViewName, this);

            var host = this.host;
            if (host == null) return;
            var manager = host.GetService(typeof(IShortcutManager)) as IShortcutManager;
            if (manager == null) return;

            // Remove any existing shortcuts
            if (originalShortcut.Key != Keys.None)
                manager.UnregisterShortcut(originalShortcut);

            // Add new shortcut (skip if Keys.None)
            if (currentShortcut.Key != Keys.None)
                manager.RegisterShortcut(currentShortcut);
        }
        
        //Sets up the tooltip
        private void SetupTooltip()
        {
            if (settings.ShowTooltip)
            {
                tooltip?.Dispose();

                tooltip = new ToolTip();
                tooltip.AutoPopDelay = 5000;
                tooltip.InitialDelay = 100;
                tooltip.ReshowDelay = 500;
                tooltip.SetToolTip(button, settings.Tooltip.Resolve(host));
                return;
            }

            tooltip?.RemoveAll();
            tooltip?.Dispose();
        }
        
        /// <summary>
        /// Public refresh that acts only in transparent mode without auto-update, where nothing
        /// else recaptures the background.
        /// </summary>
        public void UpdateTransparentBackground()
        {
            if (settings.UseTransparentBackground && !settings.UseAutoUpdateBackground)
            {
                UpdateBackgroundNormalMode();
            }
        }

        /// <summary>
        /// Moving only matters for a transparent background, which is copied from whatever lies
        /// behind the new position.
        /// </summary>
        private void OnLocationChanged(object sender, EventArgs e)
        {
            if (settings.UseTransparentBackground)
            {
                redrawTimer.Start();
            }
        }

        /// <summary>
        /// A resize always needs a redraw, because the image and background are computed for the
        /// button's size.
        /// </summary>
        private void OnResize(object sender, EventArgs e)
        {
            redrawTimer.Start();
        }

        /// <summary>
        /// Stopping first makes the timer one-shot. A WinForms timer that is already running
        /// ignores Start, so the events of a burst lead to a single redraw.
        /// </summary>
        private void RedrawTimerOnTick(object sender, EventArgs e)
        {
            redrawTimer.Stop();
            RedrawButton();
        }
        
        /// <summary>
        /// The images come first so the background and the invalidated paint use the same sizes.
        /// </summary>
        private void RedrawButton()
        {
            UpdateImages();
            UpdateBackground();
            button.Invalidate();
        }

        /// <summary>
        /// The timer is stopped during the capture and restarted afterwards, so slow captures
        /// cannot make ticks pile up. The guard returns only when both transparency flags are off.
        /// </summary>
        private void TransparencyTimerOnTick(object sender, EventArgs e)
        {
            if (!settings.UseTransparentBackground && !settings.UseAutoUpdateBackground) return;

            transparencyTimer.Stop();
            UpdateBackgroundNormalMode();
            transparencyTimer.Start();
            button.Invalidate();
        }

        /// <summary>
        /// Recomputes the fitted image and its hover copy from settings.Image and shows the one
        /// that matches MouseOver. Because image already points to the new bitmap when SetImage
        /// runs, the previously shown bitmap no longer matches any cached field and SetImage
        /// disposes it.
        /// </summary>
        private void UpdateImages()
        {
            // Update normal image
            if(settings.Image == null)
            {
                SetImage(null);
                return;
            }
            
            // Update fitting image
            image = CalculateImage((Bitmap)settings.Image, settings.SizeMode, settings.BorderSize);

            // Update Image with Brightness change
            imageMouseOver = PictureHelper.ChangeBitmapBrightness(image, settings.ChangeBackgroundBrightness);

            // Apply image to button
            if (MouseOver)
            {
                SetImage(imageMouseOver);
            } else
            {
                SetImage(image);
            }
        }

        /// <summary>
        /// Fits the image inside the border on every side. Example: a 100x40 button with border 3
        /// gives a 94x34 target; a border of 20 on a 40-pixel-high button leaves height 0 and
        /// returns null.
        /// </summary>
        private Bitmap CalculateImage(Bitmap originalImage, SizeMode sizeMode, int borderSize)
        {
            Rectangle rectangle = new Rectangle(
                0,
                0,
                button.Width - 2*borderSize,
                button.Height - 2*borderSize
            );

            if (rectangle.Width <= 0 || rectangle.Height <= 0)
            {
                return null;
            }

            switch (sizeMode)
            {
                case SizeMode.Fit:
                    return PictureHelper.CalculateFitImage(originalImage, rectangle);
                case SizeMode.Stretch:
                    return PictureHelper.CalculateStretchImage(originalImage, rectangle);
                case SizeMode.Tile:
                    return PictureHelper.CalculateTileImage(originalImage, rectangle);
                case SizeMode.None:
                    return PictureHelper.CalculateNoneImage(originalImage, rectangle, paintSettings.ImageAlign);
            }

            return null;
        }

        /// <summary>
        /// Automatic capture needs both transparency and auto-update; every other combination,
        /// including opaque, goes through normal mode.
        /// </summary>
        public void UpdateBackground()
        {
            if (settings.UseTransparentBackground && settings.UseAutoUpdateBackground)
            {
                UpdateBackgroundAutomaticMode();
                
            }
            else
            {
                UpdateBackgroundNormalMode();
            }
            
        }
        
        /// <summary>
        /// Refreshes the list of controls under the button and recaptures only if one of them asked
        /// for a repaint. Paint flags are reset after each capture attempt, and the new bitmaps are
        /// applied only when the capture produced a new background.
        /// </summary>
        private void UpdateBackgroundAutomaticMode()
        {
            TransparencyHelper.UpdateUnderlyingControls(host, button, ref transparencyControlDictionary);

            if (transparencyControlDictionary.RepaintRequired())
            {
                SetBorderTransparencyMode();

                var backgroundsChanged = CalculateTransparentBackgrounds(true);
                transparencyControlDictionary.ResetPaintEventOccured();

                if (!backgroundsChanged)
                {
                    SetTransparentBackgrounds();
                }
            }
        }

        /// <summary>
        /// Transparent mode captures the background behind the button on every call; opaque mode
        /// clears background images and falls back to fill colors.
        /// </summary>
        private void UpdateBackgroundNormalMode()
        {
            if (settings.UseTransparentBackground)
            {
                SetBorderTransparencyMode();

                var backgroundsChanged = CalculateTransparentBackgrounds(false);
                if (!backgroundsChanged)
                {
                    SetTransparentBackgrounds();
                }
            }
            else
            {
                SetBorderNonTransparencyMode();
                SetNonTransparentBackgrounds();
            }
        }
        
        /// <summary>
        /// Example: in design mode with BorderSize 0 and ShowBorderInDesignMode set, a one-pixel
        /// border in the configured color is drawn so the invisible button can still be found. On
        /// hover with a frame, only the width changes here; ButtonOnMouseEnter sets the frame
        /// color.
        /// </summary>
        private void SetBorderTransparencyMode()
        {
            if (inDesignMode && settings.BorderSize == 0 && settings.ShowBorderInDesignMode)
            {
                paintSettings.BorderColor = settings.BorderColor;
                paintSettings.BorderSize = settings.BorderSize + 1;
            }
            else if (MouseOver && settings.MouseOverShowFrame)
            {
                paintSettings.BorderSize = settings.ShowFrameBorderSize;
            }
            else
            {
                paintSettings.BorderSize = settings.BorderSize;
            }
        }

        /// <summary>
        /// Changes nothing in design mode or when not hovered. When hovered, the result depends
        /// only on MouseOverShowFrame: the frame width and color when it is set, the normal border
        /// otherwise.
        /// </summary>
        private void SetBorderNonTransparencyMode()
        {
            if (inDesignMode)
            {
                return;
            }
            if (!MouseOver)
            {
                return;
            }
            if (settings.MouseOverShowFrame && !settings.MouseOverChangeBackground)
            {
                paintSettings.BorderSize = settings.ShowFrameBorderSize;
                paintSettings.BorderColor = settings.ShowFrameBorderColor;
            }
            else if (!settings.MouseOverShowFrame && settings.MouseOverChangeBackground)
            {
                paintSettings.BorderSize = settings.BorderSize;
                paintSettings.BorderColor = settings.BorderColor;
            }
            else if(settings.MouseOverShowFrame && settings.MouseOverChangeBackground)
            {
                paintSettings.BorderSize = settings.ShowFrameBorderSize;
                paintSettings.BorderColor = settings.ShowFrameBorderColor;
            }
            else
            {
                paintSettings.BorderSize = settings.BorderSize;
                paintSettings.BorderColor = settings.BorderColor;
            }
        }

        /// <summary>
        /// Returns false only when a new background and its three variants were stored. It returns
        /// true when the capture failed or equals the current background, in which case the new
        /// bitmap is disposed. The plain capture uses the current paint border; the frame variants
        /// use ShowFrameBorderSize.
        /// </summary>
        private bool CalculateTransparentBackgrounds(bool useAutoUpdateBackground)
        {
            Bitmap newBackground = null;

            try
            {
                if (useAutoUpdateBackground)
                {
                    newBackground = (Bitmap)TransparencyHelper.CalculateBackground(transparencyControlDictionary, button, paintSettings.BorderSize);
                }
                else
                {
                    newBackground = (Bitmap)TransparencyHelper.CalculateBackground(host, button, paintSettings.BorderSize);
                }
            }
            catch (Exception)
            {
                return true;
            }

            if (ImagesComparer.AreEqual(background, newBackground))
            {
                newBackground?.Dispose();
                return true;
            }

            // From here the new bitmap belongs to this object; the old one is disposed because the
            // background fields are the only owners.
            background?.Dispose();
            background = newBackground;
            
            try
            {
                // All three variants are built before any field is replaced, so an exception
                // leaves the previous variants in place.
                var newBackgroundMouseOverBrightness = PictureHelper.ChangeBitmapBrightness(newBackground, settings.ChangeBackgroundBrightness);

                Bitmap newBackgroundMouseOverFrame;

                if (useAutoUpdateBackground)
                {
                    newBackgroundMouseOverFrame = (Bitmap)TransparencyHelper.CalculateBackground(transparencyControlDictionary, button, settings.ShowFrameBorderSize);
                }
                else
                {
                    newBackgroundMouseOverFrame = (Bitmap)TransparencyHelper.CalculateBackground(host, button, settings.ShowFrameBorderSize);
                }

                var newBackgroundMouseOverFrameAndBrightness = PictureHelper.ChangeBitmapBrightness(newBackgroundMouseOverFrame, settings.ChangeBackgroundBrightness);

                backgroundMouseOverBrightness?.Dispose();
                backgroundMouseOverBrightness = newBackgroundMouseOverBrightness;

                backgroundMouseOverFrame?.Dispose();
                backgroundMouseOverFrame = newBackgroundMouseOverFrame;

                backgroundMouseOverFrameAndBrightness?.Dispose();
                backgroundMouseOverFrameAndBrightness = newBackgroundMouseOverFrameAndBrightness;
            }
            catch (Exception)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Shows the plain background, then replaces it with the variant for the active hover
        /// options. With neither option set, or in design mode, the plain background stays.
        /// </summary>
        private void SetTransparentBackgrounds()
        {
            SetBackgroundImage(background);
            if (!inDesignMode && MouseOver)
            {
                if (settings.MouseOverShowFrame && !settings.MouseOverChangeBackground)
                {
                    SetBackgroundImage(backgroundMouseOverFrame);
                }
                else if (settings.MouseOverChangeBackground && !settings.MouseOverShowFrame)
                {
                    SetBackgroundImage(backgroundMouseOverBrightness);
                }
                else if (settings.MouseOverShowFrame && settings.MouseOverChangeBackground)
                {
                    SetBackgroundImage(backgroundMouseOverFrameAndBrightness);
                }
            }
        }

        /// <summary>
        /// Reference comparison decides ownership: the replaced image is disposed only when it is
        /// none of settings.Image, image or imageMouseOver, because those are still held elsewhere.
        /// </summary>
        private void SetImage(Image newImage)
        {
            if(paintSettings.Image == newImage) return;

            var oldImage = paintSettings.Image;

            paintSettings.Image = newImage;

            // oldImage is null or not used
            if(oldImage == null || (oldImage != settings.Image && oldImage != image && oldImage != imageMouseOver))
            {
                oldImage?.Dispose();
            }
        }

        /// <summary>
        /// Same ownership rule as SetImage, checked against the four cached background bitmaps.
        /// </summary>
        private void SetBackgroundImage(Image newBackgroundImage)
        {
            if(paintSettings.BackgroundImage == newBackgroundImage) return;

            var oldBackgroundImage = paintSettings.BackgroundImage;

            paintSettings.BackgroundImage = newBackgroundImage;
            
            // oldImage is null or not used
            if(oldBackgroundImage == null || (oldBackgroundImage != background && oldBackgroundImage != backgroundMouseOverBrightness && oldBackgroundImage != backgroundMouseOverFrame && oldBackgroundImage != backgroundMouseOverFrameAndBrightness))
            {
                oldBackgroundImage?.Dispose();
            }
        }
        
        /// <summary>
        /// A null background image makes OnCustomPaint fill with color; the hover color is a
        /// brightness-changed back color only when the hover background option is on.
        /// </summary>
        private void SetNonTransparentBackgrounds()
        {
            SetBackgroundImage(null);
            paintSettings.BackColor = settings.BackColor;
            if (settings.MouseOverChangeBackground)
            {
                paintSettings.MouseOverBackColor = PictureHelper.ChangeColorBrightness(settings.BackColor, settings.ChangeBackgroundBrightness);
            }
            else
            {
                paintSettings.MouseOverBackColor = settings.BackColor;
            }
        }

        /// <summary>
        /// Entering or leaving design mode resets the hover look through ButtonOnMouseLeave, then
        /// rebuilds the background so the design-mode border rule applies.
        /// </summary>
        private void OnDesignModeChanged(object sender, bool value)
        {
            inDesignMode = value;
            ButtonOnMouseLeave(null, EventArgs.Empty);
            UpdateBackground();
        }

        /// <summary>
        /// Passed to the control dictionary as a paint callback; it flags the entry for the painted
        /// control, which is looked up by hash code, so the next transparency tick knows a
        /// recapture is needed.
        /// </summary>
        private void UnderlyingControlOnPaint(object sender, PaintEventArgs e)
        {
            Control c = sender as Control;
            if (c == null) return;

            if (transparencyControlDictionary == null) return;
            TransparencyHelper.TransparencyControlObject cObject = transparencyControlDictionary.GetEntry(c.GetHashCode());
            if (cObject != null)
            {
                cObject.PaintEventOccured = true;
            }
        }

        /// <summary>
        /// Restores the normal border, image and background. Also called with a null sender when
        /// design mode changes.
        /// </summary>
        private void ButtonOnMouseLeave(object sender, EventArgs e)
        {
            MouseOver = false;
            paintSettings.BorderSize = settings.BorderSize;
            paintSettings.BorderColor = settings.BorderColor;
            if (image != null)
            {
                SetImage(image);
            }

            if (settings.UseTransparentBackground)
            {
                SetBackgroundImage(background);
            } else
            {
                SetBackgroundImage(null);
            }
        }

        /// <summary>
        /// In transparent mode each hover combination picks its border and prebuilt background:
        /// frame only uses the frame background, brightness only uses the bright background, both
        /// use the combined one, neither keeps the plain one. Opaque mode only switches the border;
        /// the fill color is handled in OnCustomPaint.
        /// </summary>
        private void ButtonOnMouseEnter(object sender, EventArgs e)
        {
            MouseOver = true;
            if (settings.UseTransparentBackground)
            {
                if (settings.MouseOverShowFrame && !settings.MouseOverChangeBackground)
                {
                    paintSettings.BorderSize = settings.ShowFrameBorderSize;
                    paintSettings.BorderColor = settings.ShowFrameBorderColor;
                    SetBackgroundImage(backgroundMouseOverFrame);
                }
                else if (settings.MouseOverChangeBackground && !settings.MouseOverShowFrame)
                {
                    paintSettings.BorderSize = settings.BorderSize;
                    paintSettings.BorderColor = settings.BorderColor;
                    SetBackgroundImage(backgroundMouseOverBrightness);
                }
                else if (settings.MouseOverChangeBackground && settings.MouseOverShowFrame)
                {
                    paintSettings.BorderSize = settings.ShowFrameBorderSize;
                    paintSettings.BorderColor = settings.ShowFrameBorderColor;
                    SetBackgroundImage(backgroundMouseOverFrameAndBrightness);
                }
                else
                {
                    paintSettings.BorderSize = settings.BorderSize;
                    paintSettings.BorderColor = settings.BorderColor;
                    SetBackgroundImage(background);
                }

                if (image != null)
                {
                    if (settings.MouseOverChangeBackground)
                    {
                        SetImage(imageMouseOver);
                    }
                    else
                    {
                        SetImage(image);
                    }
                }

            }
            else
            {
                if (settings.MouseOverShowFrame)
                {
                    paintSettings.BorderSize = settings.ShowFrameBorderSize;
                    paintSettings.BorderColor = settings.ShowFrameBorderColor;
                }
                else
                {
                    paintSettings.BorderSize = settings.BorderSize;
                    paintSettings.BorderColor = settings.BorderColor;
                }

                if (image != null)
                {
                    if (settings.MouseOverChangeBackground)
                    {
                        SetImage(imageMouseOver);
                    }
                    else
                    {
                        SetImage(image);
                    }
                }
            }
        }

        /// <summary>
        /// The hand cursor is used only when the settings ask for it; otherwise the cursor is set
        /// back to the arrow.
        /// </summary>
        private void HandleMouseOverChangeCursor()
        {
            button.Cursor = settings.MouseOverChangeCursor ? Cursors.Hand : Cursors.Arrow;
        }

        /// <summary>
        /// Only transparent auto-update mode gets the timer and dictionary. Because ApplySettings
        /// clears the timer first, each apply creates a new timer with the current
        /// AutoUpdateInterval.
        /// </summary>
        private void SetupTransparencyTimer()
        {
            if (!settings.UseTransparentBackground || !settings.UseAutoUpdateBackground)
            {
                return;
            }

            if (transparencyControlDictionary == null)
            {
                transparencyControlDictionary = new TransparencyHelper.TransparencyControlDictionary(UnderlyingControlOnPaint);
            }

            if (transparencyTimer != null)
            {
                return;
            }

            transparencyTimer = new Timer();
            transparencyTimer.Interval = settings.AutoUpdateInterval;
            transparencyTimer.Tick += TransparencyTimerOnTick;
            transparencyTimer.Start();
        }
        
        //Change look of the button on click event

        private void UpdateButtonBackColorOnClick()
        {
            if (settings.UseTransparentBackground)
            {
                paintSettings.MouseDownBackColor = Color.FromArgb(0, 255, 255, 255);
            }
            else
            {
                Color highlightedColor;
                if (settings.MouseOverChangeBackground)
                {
                    highlightedColor = PictureHelper.ChangeColorBrightness(paintSettings.BackColor, settings.ChangeBackgroundBrightness - 5);
                }
                else
                {
                    highlightedColor = PictureHelper.ChangeColorBrightness(paintSettings.BackColor, 95);
                }
                paintSettings.MouseDownBackColor = highlightedColor;
            }
        }

        /// <summary>
        /// Releasing the left button undoes WhilePressed effects: pulses stop and drop to 0, set
        /// values return to their saved values, Pause resumes and Resume pauses. The repeat timer
        /// then stops and OnRelease commands run.
        /// </summary>
        private void Button_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            MouseDown = false;

            RedrawButton();
            
            //Write command buttons
            for (int i = 0; i < settings.Commands.Count; ++i)
            {
                CommandButtonCommand command = settings.Commands[i];
                if (command.CommandEvent == CommandButtonEvent.WhilePressed)
                {
                    switch (command.CommandType)
                    {
                        case CommandButtonType.PulseDigChannel:
                            digitalPulseTimer.Stop();
                            WriteChannel(command.CommandChannelID, 0.0f);
                            break;
                        case CommandButtonType.SetChannelValue:
                            float val = 0.0f;
                            // When no saved value exists, TryGetValue leaves val at 0, so the
                            // channel is written with 0.
                            setValueHistory.TryGetValue(command.CommandChannelID, out val);
                            WriteChannel(command.CommandChannelID, val);
                            break;
                        case CommandButtonType.Pause:
                            PauseResume(false, command.AllViews);
                            break;
                        case CommandButtonType.Resume:
                            PauseResume(true, command.AllViews);
                            break;
                    }
                }
            }
            setValueHistory.Clear();
            whilePressedTimer.Stop();
            ExecuteCommands(CommandButtonEvent.OnRelease, false);
        }

        /// <summary>
        /// Pressing the left button runs OnPress commands first and then starts the WhilePressed
        /// effects. The first repeated run comes one interval later from the timer, not
        /// immediately.
        /// </summary>
        private void Button_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            MouseDown = true;
            
            RedrawButton();

            ExecuteCommands(CommandButtonEvent.OnPress, false);

            //Write command buttons
            for (int i = 0; i < settings.Commands.Count; ++i)
            {
                CommandButtonCommand command = settings.Commands[i];
                if (command.CommandEvent == CommandButtonEvent.WhilePressed)
                {
                    switch (command.CommandType)
                    {
                        case CommandButtonType.PulseDigChannel:
                            WriteChannel(command.CommandChannelID, 0.0f);
                            // The channel starts low before flipping begins, so it alternates from
                            // a known 0.
                            if (digitalPulseTimer.Interval > 0) digitalPulseTimer.Start();
                            break;
                        case CommandButtonType.SetChannelValue:
                            // The value before pressing is remembered per channel so MouseUp can
                            // write it back.
                            float curVal = GetCurrentValue(command.CommandChannelID);
                            setValueHistory[command.CommandChannelID] = curVal;
                            break;
                        case CommandButtonType.Pause:
                            PauseResume(true, command.AllViews);
                            break;
                        case CommandButtonType.Resume:
                            PauseResume(false, command.AllViews);
                            break;
                    }
                }
            }
            
            if (settings.WhilePressedInterval > 0) whilePressedTimer.Start();
        }

        /// <summary>
        /// PulseDigChannel commands are skipped on these ticks because the pulse timer flips them.
        /// </summary>
        private void WhilePressedTimer_Tick(object sender, EventArgs e)
        {
            ExecuteCommands(CommandButtonEvent.WhilePressed, false);
        }

        /// <summary>
        /// Each WhilePressed pulse channel is toggled on every tick until MouseUp stops the timer.
        /// </summary>
        private void DigitalPulseTimer_Tick(object sender, EventArgs e)
        {
            for (int i = 0; i < settings.Commands.Count; ++i)
            {
                CommandButtonCommand command = settings.Commands[i];
                if (command.CommandEvent == CommandButtonEvent.WhilePressed && command.CommandType == CommandButtonType.PulseDigChannel)
                {
                    FlipChannel(command.CommandChannelID);
                }
            }
        }


        /// <summary>
        /// Used by the trigger channel edge and the keyboard shortcut; with the ignore flag set,
        /// every command runs regardless of its event, including pulse commands.
        /// </summary>
        private void Button_Click(object sender, EventArgs e)
        {
            ExecuteCommands(CommandButtonEvent.OnPress, true);
        }

        /// <summary>
        /// Runs the commands matching eventType, in list order, through the host command service.
        /// With bIgnoreType set, both filters are bypassed and every command runs. Example: for
        /// WhilePressed with the flag off, a WhilePressed pulse command is skipped and a
        /// WhilePressed Pause command runs.
        /// </summary>
        private void ExecuteCommands(CommandButtonEvent eventType, bool bIgnoreType)
        {
            var c = host.GetService(typeof(IHostCommand)) as IHostCommand;
            if (c == null) return;

            for (int i = 0; i < settings.Commands.Count; ++i)
            {
                CommandButtonCommand command = settings.Commands[i];
                if (eventType == CommandButtonEvent.WhilePressed && command.CommandType == CommandButtonType.PulseDigChannel && !bIgnoreType) continue;
                if (command.CommandEvent != eventType && !bIgnoreType) continue;
                string s;
                switch (command.CommandType)
                {
                    //do command
                    case CommandButtonType.Close:
                        c.DoCommand(HostCommand.Close, null);
                        break;
                    case CommandButtonType.SwitchLayout:
                        s = command.Layout;

                        //Should go to previous layout
                        if (s == CommandButtonSettings.PreviousLayoutString)
                        {
                            c.DoCommand(HostCommand.SwitchToPreviousLayout, null);
                            break;
                        }

                        //check if child layout path needs to be translated, if copy into new layout
                        if (originalPath != null && s.StartsWith(originalPath))
                        {
                            if (s.Length > originalPathLength)
                                s = replacementPath + s.Substring(originalPathLength);
                            else
                                s = replacementPath;
                        }

                        //do the switch
                        c.DoCommand(HostCommand.SwitchToView, s);
                        break;
                    case CommandButtonType.CmdLine:
                        // Each placeholder value is refreshed at execution time, and a null text
                        // becomes an empty string so the substitution never inserts null.
                        string[] dynVals = null;
                        if (dynCmdValues[i] != null)
                        {
                            DynValueText[] dynCmds = dynCmdValues[i];
                            dynVals = new string[dynCmds.Length];
                            for (int j = 0; j < dynCmds.Length; ++j)
                            {
                                dynCmds[j].UpdateValue(currentAdvInfos);
                                dynVals[j] = dynCmds[j].CurrentText ?? "";
                            }
                        }
                        ExecuteCommandLine(command, dynVals);
                        break;
                    case CommandButtonType.ActivateApp:
                        ActivateApplication(command.Application);
                        break;
                    case CommandButtonType.Print:
                        ExecutePrintCommand(command.PrintTitle, command.ShowPrintSetup);
                        break;
                    case CommandButtonType.PulseDigChannel:
                        PulseDigitalChannel(command.CommandChannelID);
                        break;
                    case CommandButtonType.Pause:
                        PauseResume(true, command.AllViews);
                        break;
                    case CommandButtonType.Resume:
                        PauseResume(false, command.AllViews);
                        break;
                    case CommandButtonType.SetChannelValue:
                        // ApplySettings always creates the one-element array for this command
                        // type, so index 0 exists here.
                        dynCmdValues[i][0].UpdateValue(currentAdvInfos);
                        WriteChannel(command.CommandChannelID, dynCmdValues[i][0]);
                        break;
                    case CommandButtonType.ReloadLayout:
                        c.DoCommand(HostCommand.ReloadLayout, null);
                        break;
                    case CommandButtonType.OpenUserMgmt:
                        c.DoCommand(HostCommand.OpenUserManagement, null);
                        break;
                    case CommandButtonType.ConnectToHDServer:
                    case CommandButtonType.ConnectToPDAServer:
                        {
                            // The command type picks the server kind; the address, port and
                            // credentials come from the command unchanged.
                            var info = new ServerInfo(command.CommandType == CommandButtonType.ConnectToHDServer ? ConnectionDataServerType.HistoricData : ConnectionDataServerType.AnalogData);
                            info.Address = command.ServerAddress;
                            info.Port = command.ServerPort;
                            info.UserName = command.ServerUserName;
                            info.Password = command.ServerPassword;
                            c.DoCommand(HostCommand.ConnectServer, info);
                        }
                        break;
                    case CommandButtonType.ChangeLanguage:
                        var langManager = host.GetService(typeof(ILanguageManager)) as ILanguageManager;

                        if (langManager == null)
                            break;

                        langManager.ChangeLanguage(command.CultureCode);
                        break;
                    case CommandButtonType.ActivateDesignMode:
                        var s2 = FindSurface();
                        if (s2 == null)
                            break;
                        s2.StartDesign();
                        break;
                    case CommandButtonType.ChangeWindowState:
                        c.DoCommand(HostCommand.ChangeWindowState, command.WindowState);
                        break;
                    case CommandButtonType.ChangeDisplayStyle:
                        c.DoCommand(HostCommand.ChangeDisplayStyle, command.DisplayStyle);
                        break;
                }
            }
        }

        /// <summary>
        /// Whenever the button text changes, the paint text is taken again from settings; the flag
        /// stops nested calls from repeating this.
        /// </summary>
        private void Button_TextChanged(object sender, EventArgs e)
        {
            if (button.IgnoreTextChange) return;
            button.IgnoreTextChange = true; //avoid circular references
            paintSettings.Text = settings.Text.Resolve(host);
            button.IgnoreTextChange = false;
        }

        /// <summary>
        /// Substitutes each placeholder in both the command and its parameters, in placeholder
        /// order, then expands environment variables and starts the process. Example: a placeholder
        /// P with value 12 turns "run P" into "run 12". Close only releases the Process object; the
        /// started program keeps running. Any failure is shown with the command and parameters.
        /// </summary>
        public static void ExecuteCommandLine(CommandButtonCommand command, string[] dynValues)
        {
            if (string.IsNullOrEmpty(command.CmdLineCommand)) return;
            string cmd = command.CmdLineCommand;
            string par = command.CmdLineParameters;
            try
            {
                if (command.PlaceHolders != null && dynValues != null)
                {
                    for (int i = 0; i < command.PlaceHolders.Count; ++i)
                    {
                        cmd = cmd.Replace(command.PlaceHolders[i].Placeholder, dynValues[i]);
                        par = par.Replace(command.PlaceHolders[i].Placeholder, dynValues[i]);
                    }
                }
                // Expand environment variables
                cmd = Environment.ExpandEnvironmentVariables(cmd);
                par = Environment.ExpandEnvironmentVariables(par);

                var p = Process.Start(cmd, par);
                p?.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(Resources.CmdLineError, cmd, par, ex.Message), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Tries the cached process id first and drops it if the process is gone or its window
        /// title no longer matches exactly. Otherwise it scans all processes for that title and
        /// caches the id it finds. The window is restored if minimized and brought to the front;
        /// errors are shown in a message box.
        /// </summary>
        public static void ActivateApplication(ProcessInfo application)
        {
            if (application == null) return;

            try
            {
                Process process = null;
                try
                {
                    if (application.ProcessId > 0)
                    {
                        process = Process.GetProcessById(application.ProcessId);
                    }
                }
                catch (System.ArgumentException)
                {
                    application.ProcessId = 0;
                }

                if (process != null && process.MainWindowTitle != application.WindowTitle)
                    process = null;

                if (process == null)
                {
                    //lookup application
                    foreach (Process proc in Process.GetProcesses())
                    {
                        if (proc.MainWindowTitle == application.WindowTitle)
                        {
                            process = proc;
                            application.ProcessId = proc.Id;
                            break;
                        }
                    }
                }

                //no such application
                if (process == null)
                    return;

                //restore window if minimized
                if (WindowState.IsWindowMinimized(process.MainWindowHandle))
                    ShowWindow(process.MainWindowHandle, SW_RESTORE);
                SetForegroundWindow(process.MainWindowHandle);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);                
            }
        }

        /// <summary>
        /// Win32 calls used only by ActivateApplication to restore and focus another process's main
        /// window.
        /// </summary>
        [DllImport("user32")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetForegroundWindow(IntPtr hwnd);
        [DllImport("user32")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool ShowWindow(IntPtr hwnd, int nCmdShow);

        /// <summary>
        /// ShowWindow command used to restore a minimized window.
        /// </summary>
        private const int SW_RESTORE = 9;
        
        /// <summary>
        /// Prints the surface the button sits on; an empty title falls back to that view's name.
        /// </summary>
        private void ExecutePrintCommand(string title, bool bShowPrintSetup)
        {
            PlrSurface surface = FindSurface();
            if (surface == null) return;

            var host = this.host;
            if (host == null) return;
            var printer = host.GetService(typeof(IPrinter)) as IPrinter;
            if (printer == null) return;

            if (String.IsNullOrEmpty(title)) title = surface.PlrView.ViewName;
            printer.Print(surface, title, bShowPrintSetup);
        }

        /// <summary>
        /// Walks up from the button's parent until it finds a PlrSurface, and returns null when the
        /// chain ends without one.
        /// </summary>
        public PlrSurface FindSurface()
        {
            Control parent = button;
            while (parent.Parent != null)
            {
                parent = parent.Parent;
                PlrSurface surface = parent as PlrSurface;
                if (surface != null) return surface;
            }
            return null;
        }
        
        /// <summary>
        /// Writes 1 now and 0 after 500 ms through a one-shot timer that disposes itself in its own
        /// tick. Each pulse has its own timer, so pulses at 0 ms and 300 ms give writes of 1 at 0,
        /// 1 at 300, 0 at 500 and 0 at 800.
        /// </summary>
        private void PulseDigitalChannel(string channelID)
        {
            WriteChannel(channelID, 1.0f);

            Timer timer = new Timer();
            timer.Interval = 500;
            timer.Tick += (sender, e) => {WriteChannel(channelID, 0.0f); timer.Dispose(); };
            timer.Start();
        }

        /// <summary>
        /// Text channel ids receive the text form and all others the numeric value cast to float.
        /// Unlike the float overload, write errors are shown to the user, and a null id does
        /// nothing.
        /// </summary>
        private void WriteChannel(string channelId, DynValueText val)
        {
            if (channelId == null) return;
            var host = this.host;
            if (host == null) return;
            var dataWriter = host.GetService(typeof(IChannelDataWriter)) as IChannelDataWriter;
            if (dataWriter == null) return;
            try
            {
                if (PdaId.IsTextId(channelId))
                {
                    dataWriter.WriteTextChannelValue(channelId, val.CurrentText);
                }
                else
                {
                    dataWriter.WriteChannelValue(channelId, (float)val.CurrentValue);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Write errors are swallowed here, so pulses and restores fail silently.
        /// </summary>
        private void WriteChannel(string channelId, float val)
        {
            var host = this.host;
            if (host == null) return;
            var dataWriter = host.GetService(typeof(IChannelDataWriter)) as IChannelDataWriter;
            if (dataWriter == null) return;
            try
            {
                dataWriter.WriteChannelValue(channelId, val);
            }
            catch (Exception)
            {
                //Ignore Errors
            }
        }

        private void FlipChannel(string channelId)
        {
            var host = this.host;
            if (host == null) return;
            var dataWriter = host.GetService(typeof(IChannelDataWriter)) as IChannelDataWriter;
            if (dataWriter == null) return;

            try
            {
                dataWriter.FlipDigitalChannel(channelId);
            }
            catch (Exception)
            {
                //Ignore Errors
            }
        }

        /// <summary>
        /// Returns 0 when the service is missing or the read fails, and MouseUp will then write 0
        /// back on release.
        /// </summary>
        private float GetCurrentValue(string channelId)
        {
            var host = this.host;
            if (host == null) return 0.0f;
            var dataWriter = host.GetService(typeof(IChannelDataWriter)) as IChannelDataWriter;
            if (dataWriter == null) return 0.0f;

            try
            {
                return dataWriter.GetCurrentValue(channelId);
            }
            catch (Exception)
            {
                //Ignore Errors
            }
            return 0.0f;
        }

        /// <summary>
        /// A null view is passed when the command targets all views; otherwise the host's PlrView
        /// service is paused or resumed. Errors are ignored.
        /// </summary>
        private void PauseResume(bool bPause, bool bAllViews)
        {
            var host = this.host;
            if (host == null) return;
            var cmdHost = host.GetService(typeof(IHostCommand)) as IHostCommand;
            if (cmdHost == null) return;
            IView view = null;
            if (!bAllViews)
                view = host.GetService(typeof(PlrView)) as IView;
            try
            {
                cmdHost.DoCommand(bPause ? HostCommand.Pause : HostCommand.Resume, view);
            }
            catch (Exception)
            {
                //ignore errors
            }

        }

        /// <summary>
        /// Paints in layers: background image or fill color, then the image, then the border, then
        /// the text. The fill color follows the priority pressed, then hover, then normal.
        /// </summary>
        private void OnCustomPaint(object sender, PaintEventArgs pevent)
        {
            if (paintSettings.BackgroundImage != null)
            {
                pevent.Graphics.DrawImage(paintSettings.BackgroundImage, 0, 0);
            }
            else
            {
                if (MouseDown)
                {
                    using (Brush brush = new SolidBrush(paintSettings.MouseDownBackColor))
                        pevent.Graphics.FillRectangle(brush, 0, 0, button.Width, button.Height);
                }
                else if (MouseOver)
                {
                    using (Brush brush = new SolidBrush(paintSettings.MouseOverBackColor))
                        pevent.Graphics.FillRectangle(brush, 0, 0, button.Width, button.Height);
                }
                else
                {
                    using (Brush brush = new SolidBrush(paintSettings.BackColor))
                        pevent.Graphics.FillRectangle(brush, 0, 0, button.Width, button.Height);
                }
            }

            if (paintSettings.Image != null)
            {
                int offsetX = 0;
                int offsetY = 0;
                int borderSize = paintSettings.BorderSize;
                
                // On hover the image is placed by the normal border width, so a thicker hover
                // frame does not move it.
                if (MouseOver)
                {
                    borderSize = settings.BorderSize;
                }

                // Example: a 100x40 button, a 94x34 image and border 3 give (3,3) for MiddleCenter
                // and 100-3-94=3 for the TopRight X offset.
                switch (paintSettings.ImageAlign)
                {
                    case ContentAlignment.TopLeft:
                        offsetX = borderSize;
                        offsetY = borderSize;
                        break;
                    case ContentAlignment.TopCenter:
                        offsetX = (button.Width - paintSettings.Image.Width) / 2;
                        offsetY = borderSize;
                        break;
                    case ContentAlignment.TopRight:
                        offsetX = button.Width - borderSize - paintSettings.Image.Width;
                        offsetY = borderSize;
                        break;
                    case ContentAlignment.MiddleLeft:
                        offsetX = borderSize;
                        offsetY = (button.Height - paintSettings.Image.Height) / 2;
                        break;
                    case ContentAlignment.MiddleCenter:
                        offsetX = (button.Width - paintSettings.Image.Width) / 2;
                        offsetY = (button.Height - paintSettings.Image.Height) / 2;
                        break;
                    case ContentAlignment.MiddleRight:
                        offsetX = button.Width - borderSize - paintSettings.Image.Width;
                        offsetY = (button.Height - paintSettings.Image.Height) / 2;
                        break;
                    case ContentAlignment.BottomLeft:
                        offsetX = borderSize;
                        offsetY = button.Height - borderSize - paintSettings.Image.Height;
                        break;
                    case ContentAlignment.BottomCenter:
                        offsetX = (button.Width - paintSettings.Image.Width) / 2;
                        offsetY = button.Height - borderSize - paintSettings.Image.Height;
                        break;
                    case ContentAlignment.BottomRight:
                        offsetX = button.Width - borderSize - paintSettings.Image.Width;
                        offsetY = button.Height - borderSize - paintSettings.Image.Height;
                        break;
                }
                
                pevent.Graphics.DrawImage(paintSettings.Image, offsetX, offsetY);
            }

            // Draw border
            ControlPaint.DrawBorder(
                pevent.Graphics,
                button.ClientRectangle,
                paintSettings.BorderColor,
                paintSettings.BorderSize, ButtonBorderStyle.Solid,
                paintSettings.BorderColor,
                paintSettings.BorderSize, ButtonBorderStyle.Solid,
                paintSettings.BorderColor,
                paintSettings.BorderSize, ButtonBorderStyle.Solid,
                paintSettings.BorderColor,
                paintSettings.BorderSize, ButtonBorderStyle.Solid
            );

            // Text is laid out in a box inset 3 pixels on each side, for example (3,3,94,34) on a
            // 100x40 button, and aligned by the StringFormat built from TextAlign.
            Rectangle rect = new Rectangle(3, 3, button.Width - 6, button.Height - 6);
            var sf = PrintHelper.ContentAlignToStringFormat(paintSettings.TextAlign);

            using (Brush brush = new SolidBrush(paintSettings.ForeColor))
                pevent.Graphics.DrawString(paintSettings.Text, paintSettings.Font, brush, rect, sf);
        }
    }
}
