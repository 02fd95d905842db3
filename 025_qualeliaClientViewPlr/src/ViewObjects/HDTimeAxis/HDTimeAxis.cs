/*
 * Shows a row of time-axis buttons and turns each click into an HDTimeAxisCommand, which is sent
 * to other views through the host's IViewCommander. If the host is an IViewHost3, the constructor
 * gets the commander and the PlrView from it, routes button clicks to CallCommander, adds a
 * one-item context menu that opens the properties dialog, and subscribes to the designer's group
 * changes. HDTimeAxisSettings is the shared state: LoadFromXml and the dialog's Save both end in
 * ApplySettings, which maps its visibility flags onto the buttons, and SendCommand reads its send
 * mode and target ids. Dispose removes the designer subscription that the constructor added.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client;
using qualelia.View.Utility;
using Resources = qualelia.Client.View.Plr.Properties.Resources;

namespace qualelia.Client.View.Plr.ViewObjects.HDTimeAxis
{
    internal class HDTimeAxis : IMultiSourceView, IView, IDisposable, IViewWithProperties2, IViewWithProperties, ICommandingView, IViewWithEnable
    {
        /// <summary>
        /// Returned by ViewType to identify this kind of plugin view.
        /// </summary>
        public const string PluginViewType = "HDTimeAxis";
        private ContextMenuStrip contextMenu;
        private HDTimeAxisControl control;
        private string viewName = Resources.HDTimeAxisDisplayName;
        private bool bLocked = false;
        private bool bHidden = false;
        private bool bRealtime = false;
        private bool bEnabled = true;
        private string parentPath = string.Empty;
        /// <summary>
        /// The same instance is passed to HDTimeAxisSettingsControl in ShowProperties, so the
        /// dialog edits this object in place rather than a copy.
        /// </summary>
        public HDTimeAxisSettings settings;
        private IViewCommander commander;
        private IViewHost host;
        private PlrView plrView;
        /// <summary>
        /// Static, so one value is shared by every HDTimeAxis instance; it is set to the local time
        /// when the class is first used, and every command built in CallCommander carries it.
        /// </summary>
        public static DateTime HDTimeAxisCurrent = DateTime.Now;

        public HDTimeAxis(IViewHost host)
        {
            this.host = host;
            control = new HDTimeAxisControl();
            settings = new HDTimeAxisSettings();
            // If the host is not an IViewHost3, commander and plrView stay null; plrView is also
            // null when the container service is not a PlrView.
            IViewHost3 viewHost3 = host as IViewHost3;
            if (viewHost3 != null)
            {
                commander = viewHost3.GetService(typeof (IViewCommander)) as IViewCommander;
                plrView = viewHost3.GetService(typeof (IViewContainer)) as PlrView;
            }
            
            contextMenu = new ContextMenuStrip();
            contextMenu.Items.Add(Resources.Properties + "...", Resources.ShowProperties, 
                new EventHandler(OnShowProperties));
            control.ContextMenuStrip = contextMenu;

            // Every button on the control reports its click here, and CallCommander picks the
            // command from the sender's Name.
            control.ButtonAction = CallCommander;
            if (plrView != null)
            {
                // Dispose removes this subscription; without that, the designer would keep a
                // reference to a disposed view.
                plrView.Designer.GroupChanged += DesignerOnGroupChanged;
            }
        }

        /// <summary>
        /// Indexes 0 to 11 follow the order of buttonNames in HDTimeAxisSettings and of the check
        /// boxes in HDTimeAxisSettingsControl, so a change to one order must be made in all three.
        /// Index 11 drives btZoomAuto, although its XML name is "ZoomAll".
        /// </summary>
        private void ApplySettings()
        {
            control.btZoomOut.Visible = settings.ButtonVisibility[0];
            control.btZoomIn.Visible = settings.ButtonVisibility[1];
            control.btReset.Visible = settings.ButtonVisibility[2];
            control.btPlay.Visible = settings.ButtonVisibility[3];
            control.btPause.Visible = settings.ButtonVisibility[4];
            control.btPanLeftFast.Visible = settings.ButtonVisibility[5];
            control.btPanLeft.Visible = settings.ButtonVisibility[6];
            control.btPanRight.Visible = settings.ButtonVisibility[7];
            control.btPanRightFast.Visible = settings.ButtonVisibility[8];
            control.btDateTimePicker.Visible = settings.ButtonVisibility[9];
            control.ckMarkerGrid.Visible = settings.ButtonVisibility[10];
            control.btZoomAuto.Visible = settings.ButtonVisibility[11];
        }

        #region IView members

        public Control MainControl
        {
            get { return control; }
        }

        public string ViewType
        {
            get { return PluginViewType; }
        }

        public string ViewName
        {
            get { return viewName; }
            set { viewName = value; }
        }
        
        public bool Locked
        {
            get { return bLocked; }
            set
            {
                bLocked = value;
                // ShowProperties also returns at once while locked, so both the menu and the
                // dialog are blocked.
                if (contextMenu != null)
                    contextMenu.Enabled = !bLocked;
            }
        }

        public bool IsViewEnabled
        {
            get { return bEnabled; }
            set
            {
                bEnabled = value;
                MainControl.Enabled = bEnabled;
                // The menu is detached while disabled, so a right-click on a disabled view shows
                // nothing.
                MainControl.ContextMenuStrip = bEnabled ? contextMenu : null;
            }
        }

        public bool Hidden
        {
            get { return bHidden; }
            set
            {
                bHidden = value;
                control.Visible = !bHidden;
            }
        }

        public bool Realtime
        {
            get { return bRealtime; }
            set { bRealtime = value; }
        }

        public TimeSpan UpdateTime
        {
            // Fixed 50 ms interval, independent of settings.
            get { return TimeSpan.FromMilliseconds(50); }
        }

        /// <summary>
        /// Empty: the view holds no time-dependent state and only sends commands when a button is
        /// clicked.
        /// </summary>
        public void AdvanceTime(long timeRef, bool bTimeResync)
        {
        }

        public void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
        }

        public void HandleBeginDrag()
        {
        }

        public void HandleEndDrag()
        {
        }

        public void OnChannelsUpdated()
        {
        }

        public event EventHandler BeginDrag;
        protected void OnBeginDrag(EventArgs e)
        {
            if (BeginDrag != null)
                BeginDrag(this, e);
        }

        public event EventHandler EndDrag;
        protected void OnEndDrag(EventArgs e)
        {
            if (EndDrag != null)
                EndDrag(this, e);
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            settings.SaveToXml(xmlOut);
        }

        public void LoadFromXml(XmlNode xmlIn)
        {
            settings.LoadFromXml(xmlIn);
            // Applied at once, so visibility flags loaded from XML show on the buttons without
            // reopening the dialog.
            ApplySettings();
        }

        public void AddChannel(string id)
        {
        }

        public void GetChannels(List<string> channels)
        {
        }

        /// <summary>
        /// Disposes the control and the menu only if they are not already disposed, then removes
        /// the group-changed handler added in the constructor.
        /// </summary>
        public void Dispose()
        {
            if (!control.IsDisposed)
            {
                control?.Dispose();
            }

            if (!contextMenu.IsDisposed)
            {
                contextMenu?.Dispose();
            }

            if (plrView != null)
            {
                plrView.Designer.GroupChanged -= DesignerOnGroupChanged;
            }
        }

        #endregion

        #region IViewWithProperties Members

        /// <summary>
        /// Raises BeforePropertiesShown, then builds one preferences node whose page is created
        /// lazily and bound to the shared settings. PropertiesShown passes that node to listeners
        /// before the dialog opens. OnApplyProperties is subscribed to Save only while the modal
        /// dialog is open.
        /// </summary>
        public void ShowProperties(IWin32Window parent)
        {
            if (bLocked) return;

            if (BeforePropertiesShown != null)
                BeforePropertiesShown(null, this);

            GenericViewProperties props = new GenericViewProperties();
            IViewPreferencesNode node = props.AddNode(Resources.HDTimeAxisDisplayName, Resources.hdtimeaxis_small, null,
                () => { return new HDTimeAxisSettingsControl(settings, host, this); }, false);

            if (PropertiesShown != null)
                PropertiesShown(node, this);

            props.Save += OnApplyProperties;
            ViewPropertiesForm VFM = new ViewPropertiesForm(props);
            // Widens the dialog's default width by 50 pixels.
            VFM.Width = VFM.Width + 50;
            VFM.ShowDialog(parent);
            VFM.Dispose();
            props.Save -= OnApplyProperties;
        }

        private void OnShowProperties(object sender, EventArgs e)
        {
            // Finds the form that holds the control and uses it as the owner of the modal dialog.
            ShowProperties(FormHelper.FindForm(control));
        }

        /// <summary>
        /// Runs when the dialog saves: it re-applies the button visibility from settings and then
        /// raises PropertiesApplied.
        /// </summary>
        private void OnApplyProperties(object sender, EventArgs e)
        {
            ApplySettings();
            
            if (PropertiesApplied != null)
                PropertiesApplied(null, this);
        }

        #endregion

        #region IViewWithProperties2 Members

        /// <summary>
        /// Called before properties are shown.
        /// </summary>
        public event DynamicPropertiesEventHandler BeforePropertiesShown;

        /// <summary>
        /// Called when properties are shown.
        /// </summary>
        public event DynamicPropertiesEventHandler PropertiesShown;

        /// <summary>
        /// Called when properties are applied.
        /// </summary>
        public event DynamicPropertiesEventHandler PropertiesApplied;
        #endregion

        private void DesignerOnGroupChanged(object sender, bool grouped)
        {
            // Regrouping in the designer can change which views sit under the parent container, so
            // the stored target ids are reconciled again.
            UpdateCommandedGUIDs();
        }

        /// <summary>
        /// Builds a view tree for the parent container, gives it the stored ids as checked, and
        /// stores whatever ids the tree then reports as checked. Returns without changes if there
        /// is no parent container or no tree.
        /// </summary>
        private void UpdateCommandedGUIDs()
        {
            IViewContainer container = commander.GetParentContainer(this);
            if (container == null)
                return;

            IViewTree tree = commander.CreateViewTree(container);
            if (tree == null) return;

            tree.MultiSelect = false;
            tree.ShowCheckboxes = true;
            tree.UseCommandTypeFilter = true;
            tree.CommandTypeFilter = ViewCommandType.ViewEvent;
            tree.CheckedViewIds = settings.CommandedGUIDs;
            settings.CommandedGUIDs = new List<string>(tree.CheckedViewIds);
        }

        #region IMultiSourceView properties
        /// <summary>
        /// Prepended to each target id in SendCommand when sending to selected views only.
        /// </summary>
        public string ParentGUIDPrefix
        {
            set { parentPath=value; }
            get { return parentPath; }
        }
        #endregion

        /// <summary>
        /// Maps the sender control's Name to a command type; a sender that is not a Control, or
        /// whose name matches no case, sends nothing. The case strings must equal the control names
        /// in HDTimeAxisControl.
        /// </summary>
        private void CallCommander(object sender, EventArgs e)
        {
            //Get the click target & invoke a command
            Control clickString = sender as Control;
            if (clickString == null)
                return;
            switch (clickString.Name.ToString())
            {
                case "btZoomOut":
                    SendCommand(new HDTimeAxisCommand(HDTimeAxisCurrent, HDTimeAxisCommandType.ZoomOut));//ZoomOut
                    break;
                case "btZoomIn":
                    SendCommand(new HDTimeAxisCommand(HDTimeAxisCurrent, HDTimeAxisCommandType.ZoomIn));//ZoomIn
                    break;
                case "btReset":
                    SendCommand(new HDTimeAxisCommand(HDTimeAxisCurrent, HDTimeAxisCommandType.Reset));//Reset
                    break;
                case "btPlay":
                    SendCommand(new HDTimeAxisCommand(HDTimeAxisCurrent, HDTimeAxisCommandType.Play));//Play
                    break;
                case "btPause":
                    SendCommand(new HDTimeAxisCommand(HDTimeAxisCurrent, HDTimeAxisCommandType.Pause));//Pause
                    break;
                case "btPanLeftFast":
                    SendCommand(new HDTimeAxisCommand(HDTimeAxisCurrent, HDTimeAxisCommandType.LeftFast));//PanLeftFast
                    break;
                case "btPanLeft":
                    SendCommand(new HDTimeAxisCommand(HDTimeAxisCurrent, HDTimeAxisCommandType.LeftSlow));//PanLeft
                    break;
                case "btPanRight":
                    SendCommand(new HDTimeAxisCommand(HDTimeAxisCurrent, HDTimeAxisCommandType.RightSlow));//PanRight
                    break;
                case "btPanRightFast":
                    SendCommand(new HDTimeAxisCommand(HDTimeAxisCurrent, HDTimeAxisCommandType.RightFast));//PanRightFast
                    break;
                case "btDateTimePicker":
                    SendCommand(new HDTimeAxisCommand(HDTimeAxisCurrent, HDTimeAxisCommandType.TimePicker));//DateTimePicker
                    break;
                case "ckMarkerGrid":
                    // The check box state is read after the click, so a newly checked box sends
                    // ShowMarkerGrid and an unchecked one sends HideMarkerGrid.
                    if (control.ckMarkerGrid.Checked)
                    {
                        SendCommand(new HDTimeAxisCommand(HDTimeAxisCurrent, HDTimeAxisCommandType.ShowMarkerGrid));//Grid for markers
                    }
                    else
                    {
                        SendCommand(new HDTimeAxisCommand(HDTimeAxisCurrent, HDTimeAxisCommandType.HideMarkerGrid));//Hide the grid for markers
                    }
                    break;
                case "btZoomAuto":
                    SendCommand(new HDTimeAxisCommand(HDTimeAxisCurrent, HDTimeAxisCommandType.ZoomAuto));
                    break;
            }
        }

        /// <summary>
        /// Refreshes the target ids first, then either broadcasts to the whole parent container or
        /// sends to the prefixed id list. For example, a prefix "A/" and ids ["x", "y"] give the
        /// paths "A/x" and "A/y". Any exception is caught and ignored, so a failed send drops the
        /// command without notice.
        /// </summary>
        private void SendCommand(IViewCommand command)
        {
            try
            {
                UpdateCommandedGUIDs();
                IViewContainer parentContainer = commander.GetParentContainer(this);
                if (settings.SendToAll)
                {
                    // send to all
                    commander.SendCommand(command, parentContainer);
                }
                else
                {
                    // send to selected
                    List<string> results = new List<string>(settings.CommandedGUIDs);
                    // The loop works on a copy, so the prefix is never written back into
                    // settings.CommandedGUIDs.
                    for (int i = 0; i < results.Count; i++)
                    {
                        results[i] = ParentGUIDPrefix + results[i];
                    }

                    commander.SendCommand(command, results, string.Empty, null); // send to paths
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
