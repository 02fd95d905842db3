/*
 * Hosts a server-configuration tab inside the generic IO module editor and adapts the editor's two
 * trigger channel pickers to a per-camera channel layout. The constructor builds the embedded
 * server control and hooks each picker to a filter that picks channels per camera from the
 * module's full channel list. Each hardware merge restores a fixed tab order. A change to the
 * camera count resets the pickers and reruns the merge. UpdateNetworkInfo pushes camera data
 * reported by a server into the module's camera channels and then announces the change.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Crownwood.DotNetMagic.Controls;

using qualelia.CaptureCAM;
using qualelia.Driver;
using qualelia.Utility;
using qualelia.Processing;

namespace qualelia.Client.IoManager
{
    //simply contains a usercontrol
    internal class qualeliaCaptureCAMModuleControl : LogicDiagIOCControl
    {
        private Crownwood.DotNetMagic.Controls.TabPage tabPage = null;
        private qualeliaCaptureCAMServerControl _control;
        private System.ComponentModel.IContainer components;

        public qualeliaCaptureCAMModuleControl()
            : base()
        {
            InitializeComponent();
            _control = new qualeliaCaptureCAMServerControl(this);
            this.tabCtrl.SelectedIndex = 0;
            this.tabCtrl.SelectionChanged += new SelectTabHandler(tabCtrl_SelectionChanged);
            // The pre-trigger picker lists pre-channels and the post-trigger picker lists
            // post-trigger channels, as wired here.
            this.easyTriggerPreTrigger.RequestChannels += new IoConfigurationClass.ChannelsRequestHandler(GetHwChannelsPre);
            this.easyTriggerPostTrigger.RequestChannels += new IoConfigurationClass.ChannelsRequestHandler(GetHwChannelsTrigger);
            this.AutoScaleMode = AutoScaleMode.None;
        }

        /// <summary>
        /// Returns null when the edited IO object is of another type.
        /// </summary>
        public qualeliaCaptureCAMModule Magnet
        {
            get
            {
                return IOObject as qualeliaCaptureCAMModule;
            }
        }

        #region overrides
        public override void IOObjNameChanged(object sender, object e)
        {
            base.IOObjNameChanged(sender, e);
            _control.InitAndShow(Magnet);
        }

        /// <summary>
        /// Cleanup runs only after Init has handed the embedded control the current module.
        /// </summary>
        public override void ExitControl()
        {
            base.ExitControl();
            _control.Init(Magnet);
            _control.Cleanup();
        }

        public void SetName(string name)
        {
            qualeliaCaptureCAMModule magnet = Magnet;
            // Nothing happens unless the module reports itself as a module; the new name is set as
            // both the server name and the IoModule name before the block name is refreshed.
            if (magnet.IsModule())
            {
                magnet.ServerName = name;
                ((IoModule)magnet).Name = name;
                UpdateBlockName(magnet);
            }
        }

        /// <summary>
        /// Each merge forces this order: server tab at index 1, diagnostics at 2 and info at 3. Any
        /// page found elsewhere is removed and reinserted, and a page absent from the control
        /// (index -1) is left out.
        /// </summary>
        protected override void AfterMergeFromHardwareModule(bool connected)
        {
            base.AfterMergeFromHardwareModule(connected);
            // The server tab is built lazily on the first merge, so the embedded control appears
            // only once hardware data has been merged.
            if (tabPage == null)
            {
                // create
                tabPage = new Crownwood.DotNetMagic.Controls.TabPage(ResourceHelper.GetString("Videoserver"), _control, ResourceHelper.GetImage("computer.png"));
                this.tabCtrl.TabPages.Insert(1, tabPage);
            }
            else if (this.tabCtrl.TabPages.IndexOf(tabPage) != 1)
            {
                if (this.tabCtrl.TabPages.Contains(tabPage))
                {
                    this.tabCtrl.TabPages.Remove(tabPage);
                }
                this.tabCtrl.TabPages.Insert(1, tabPage);
            }
            int diagIndex = this.tabCtrl.TabPages.IndexOf(magIOCDiagPage);
            if (diagIndex >= 0 && diagIndex != 2)
            {
                this.tabCtrl.TabPages.Remove(magIOCDiagPage);
                this.tabCtrl.TabPages.Insert(2, magIOCDiagPage);
            }
            int info = this.tabCtrl.TabPages.IndexOf(infoPage);
            if (info >= 0 && info != 3)
            {
                this.tabCtrl.TabPages.Remove(infoPage);
                this.tabCtrl.TabPages.Insert(3, infoPage);
            }
        }



        private IoChannel[] GetHwChannelsTrigger(IoConfigurationClass qualeliaIOConfigurationClass, IoModule block, bool nonAvailable,
            ChannelListMode mode, bool includeMemOnly)
        {
            IoChannel[] channels = block.AvailableChannels(mode, includeMemOnly);
            if (mode == ChannelListMode.NoChannels) return channels; //stop when only information is desired
            qualeliaCaptureCAMModule mag = block as qualeliaCaptureCAMModule;
            List<IoChannel> newCh = new List<IoChannel>(mag.NrCameras*4);
            // For each camera, keeps the four channels at offsets 5 to 8 within its block of ten;
            // with NrCameras = 2 the result is channels 5, 6, 7, 8, 15, 16, 17, 18. The source
            // list must hold at least (NrCameras - 1) * 10 + 9 entries or indexing throws.
            for (int i = 0; i < mag.NrCameras; ++i)
            {
                int offset = i * 10;
                offset += 5;
                for (int j = 0; j < 4; ++j)
                    newCh.Add(channels[offset+j]);
            }
            return newCh.ToArray();
        }

        private IoChannel[] GetHwChannelsPre(IoConfigurationClass qualeliaIOConfigurationClass, IoModule block, bool nonAvailable,
            ChannelListMode mode, bool includeMemOnly)
        {
            IoChannel[] channels = block.AvailableChannelsPre(mode, includeMemOnly);
            if (mode == ChannelListMode.NoChannels) return channels; //stop when only information is desired
            qualeliaCaptureCAMModule mag = block as qualeliaCaptureCAMModule;
            List<IoChannel> newCh = new List<IoChannel>(mag.NrCameras * 5);
            // Uses the same block-of-ten layout as the trigger filter, plus each block's first
            // channel; with NrCameras = 2 it returns 0, 5, 6, 7, 8, 10, 15, 16, 17, 18.
            for (int i = 0; i < mag.NrCameras; ++i)
            {
                int offset = i * 10;
                newCh.Add(channels[offset]);
                offset += 5;
                for (int j = 0; j < 4; ++j)
                    newCh.Add(channels[offset + j]);
            }
            return newCh.ToArray();
        }

        protected override void OnPropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            // A camera-count change clears both pickers, rebuilds the channels and reruns the
            // merge, which also restores the tab order. It then returns without calling the base
            // handler; every other property goes to the base.
            if (e.ChangedItem.PropertyDescriptor.Name == "NrCameras")
            {
                easyTriggerPreTrigger.ResetChannels();
                easyTriggerPostTrigger.ResetChannels();

                this.RefreshChannels();
                this.MergeFromHardwareModule();
                ObjectChangeNotifier.ObjectChanged(IOObject);
                return;
            }
            base.OnPropertyValueChanged(sender, e);
        }

        private void tabCtrl_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl smg, Crownwood.DotNetMagic.Controls.TabPage busyPage, Crownwood.DotNetMagic.Controls.TabPage currentPage)
        {
        }
        #endregion overrides

        public void ChangeLink()
        {
            _control.QueueLinkChanged();
        }

        internal void UpdateNetworkInfo(CibaCaptureCAMServerInfo info)
        {
            // Missing server info or a missing camera list leaves the module untouched.
            if (info == null || info.Cameras == null)
                return;
            CibaCaptureCAMCameraInfo[] cameraInfo = info.Cameras;
            qualeliaCaptureCAMModule mag = IOObject as qualeliaCaptureCAMModule;
            // The module's camera count follows the number of cameras the server reports.
            mag.NrCameras = cameraInfo.Length;
            mag.CamVersion = info.CamVersion;
            qualeliaCaptureCAMCamera[] cams = (IOObject.Links[0].Channels as qualeliaCaptureCAMCamera[]);
            
            // Loops over the link's camera channels, not the reported list, so channels beyond the
            // reported count are blanked and deactivated.
            for(int i = 0; i < cams.Length; ++i)
            {
                qualeliaCaptureCAMCamera cam = cams[i];
                //the cameras
                if (i >= cameraInfo.Length)
                {
                    cam.deviceId = "";
                    cam.NameWithoutPrefix = "";
                    cam.Active = false;
                }
                else
                {
                    // if not imported from an IOC
                    if (mag.IsNewlyCreated)
                        cam.Name = cameraInfo[i].Name;
                    else if(cam.Name == cam.deviceId)
                        cam.Name = cameraInfo[i].Name;
                    cam.deviceId = cameraInfo[i].Id;
                    //disable if camera is not there or in error
                    const uint camConnectedBit = 0x03;
                    const uint camErrorBit = 0x00040000;
                    // A camera is deactivated when neither connected bit is set or when the error
                    // bit is set; otherwise Active keeps its current value, since nothing here
                    // sets it to true.
                    if ((cameraInfo[i].Status & camConnectedBit) == 0)
                    {
                        cam.Active = false;
                    }
                    else if ((cameraInfo[i].Status & camErrorBit) != 0)
                    {
                        cam.Active = false;
                    }

                }
            }
            // The change notification is raised once, after every camera channel has been updated.
            InformObjectChanged();
        }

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
            this.Name = "qualeliaCaptureCAMModuleControl";
            this.Size = new System.Drawing.Size(706, 540);

            this.ResumeLayout(false);
        }
        #endregion
    }
}
