/*
 * Shows a toggle value as a picture that switches between four state images: on or off, each
 * enabled or disabled. A click flips Checked in the settings, writes the value and redraws. The
 * shown state comes from Checked together with the control's Enabled, and the image is swapped
 * only when that state changes. Custom images load asynchronously through the host's backup
 * storage, and SVG files are drawn to fit the control's size. A size change therefore starts a 500
 * ms timer, which reloads the images if the current one is now too small or much too large.
 */
using System;
using System.Windows.Forms;
using qualelia.Client.View.Plr.ViewObjects.ToggleButton;
using qualelia.View.Utility;
using System.Drawing;
using System.Collections.Generic;
using qualelia.Logging;
using Svg;
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.ViewObjects.ToggleButton.Switch
{
    class Switch : ToggleButtonBase
    {
        public const string PluginViewType = "Switch";
        /// <summary>
        /// SVGs are drawn at twice the size that fits the control.
        /// </summary>
        private const int ScalingFactor = 2;

        private SwitchSettings switchSettings;
        private readonly NonDockingPictureBox mainControl;
        private readonly IViewHost3 viewHost3;
        /// <summary>
        /// One entry per state. The two disabled states default to the same built-in images as the
        /// enabled ones.
        /// </summary>
        private readonly Dictionary<SwitchState, SwitchImage> stateImages;
        /// <summary>
        /// Null means no state has been shown yet; UpdateState then always sets an image.
        /// </summary>
        private SwitchState? state;
        /// <summary>
        /// Delays the reload after a resize; the first tick stops the timer before checking.
        /// </summary>
        private readonly Timer resizeTimer;

        public Switch(IViewHost3 viewHost3) : base(viewHost3)
        {
            this.viewHost3 = viewHost3;

            stateImages = new Dictionary<SwitchState, SwitchImage>(4);
            stateImages.Add(SwitchState.On, new SwitchImage(Properties.Resources.switch_on));
            stateImages.Add(SwitchState.Off, new SwitchImage(Properties.Resources.switch_off));
            stateImages.Add(SwitchState.DisabledOn, new SwitchImage(Properties.Resources.switch_on));
            stateImages.Add(SwitchState.DisabledOff, new SwitchImage(Properties.Resources.switch_off));

            switchSettings = new SwitchSettings(viewHost3);

            mainControl = new NonDockingPictureBox();
            mainControl.SizeMode = PictureBoxSizeMode.Zoom;
            mainControl.Click += OnMainControlClick;
            mainControl.SizeChanged += OnMainControlSizeChanged;
            mainControl.EnabledChanged += OnMainControlEnabledChanged;

            resizeTimer = new Timer();
            resizeTimer.Interval = 500;
            resizeTimer.Tick += OnResizeTimerTick;
        }

        public override void ApplySettings(Settings settings)
        {
            base.ApplySettings(settings);
            switchSettings = (SwitchSettings)settings;

            mainControl.BackColor = switchSettings.BackColor;

            // Clearing the state stops UpdateState from returning early, so the image is set again
            // for the new settings.
            state = null;
            LoadImages();
            UpdateState();
        }

        public override void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            base.AdvanceTime(advanceInfos);

            // Picks up changes to Checked that did not come from a click on this control.
            UpdateState();
        }

        public override Control CreateSettingsControl(Settings settings)
        {
            return new SettingsControl((SwitchSettings)settings, viewHost3);
        }

        public override Settings CreateSettings()
        {
            return switchSettings;
        }

        public override void SetRealTime(bool realTime)
        {
        }

        public override Control GetControl()
        {
            return mainControl;
        }

        public static IViewPreferencesNode CreatePreferencesNode(IViewHost3 host)
        {
            return new DynamicViewPropertiesNode(Properties.Resources.SwitchDescription, Properties.Resources.switch_small, () => { return new SettingsControl(host); }, false);
        }

        private void UpdateState()
        {
            // Checked and enabled gives On, checked and disabled gives DisabledOn, unchecked and
            // enabled gives Off, and anything else gives DisabledOff.
            var updatedState = switchSettings.Checked && mainControl.Enabled
                ? SwitchState.On
                : switchSettings.Checked && !mainControl.Enabled
                    ? SwitchState.DisabledOn
                    : !switchSettings.Checked && mainControl.Enabled
                        ? SwitchState.Off
                        : SwitchState.DisabledOff;
            
            // Leaving the image alone when the state has not changed avoids a layout pass on every
            // time step.
            if (updatedState == state)
                return;

            state = updatedState;
            UpdateImage();
        }

        private void UpdateImage()
        {
            if (!state.HasValue)
                return;

            mainControl.SuspendLayout();
            var image = state.Value;
            mainControl.Image = stateImages[image].Image;
            mainControl.ResumeLayout();
        }

        private void LoadImages()
        {
            LoadImage(switchSettings.OnImage, SwitchState.On);
            LoadImage(switchSettings.OffImage, SwitchState.Off);
            LoadImage(switchSettings.DisabledOnImage, SwitchState.DisabledOn);
            LoadImage(switchSettings.DisabledOffImage, SwitchState.DisabledOff);
        }

        /// <summary>
        /// The built-in image is restored first, so an empty path, a missing storage service or a
        /// failed load all leave the default in place; it is shown at once if this state is
        /// current.
        /// </summary>
        private void LoadImage(Path filePath, SwitchState associatedState)
        {
            stateImages[associatedState].ResetImage();
            if (state == associatedState)
                UpdateImage();

            if (String.IsNullOrEmpty(filePath.Value))
                return;

            var backupStorage = viewHost3.GetService<ILayoutFileBackupStorage>();
            if (backupStorage == null)
                return;

            backupStorage.LoadAsync(filePath.Value, (stream, wasBackup) =>
            {
                // A null stream leaves the built-in image in place.
                if (stream == null) return;

                try
                {
                    Image backup;
                    // The extension is compared in lower case. SVG files are drawn at the
                    // control's size through Render, and any other file is decoded as a bitmap.
                    if (System.IO.Path.GetExtension(filePath.Value).ToLower() == ".svg")
                    {
                        var svg = SvgDocument.Open<SvgDocument>(stream);
                        backup = Render(svg);
                    }
                    else
                    {
                        backup = Image.FromStream(stream);
                    }
                    // The setter disposes the image it replaces, unless that image is the built-in
                    // default.
                    stateImages[associatedState].Image = backup;
                    if (state == associatedState)
                        UpdateImage();
                }
                catch (Exception e)
                {
                    qualeliaLogger.Log(Level.Exception, $"QPanel (Switch): Error while loading the image file {filePath.Value}: {e.Message}");
                }
            });
        }

        /// <summary>
        /// Fits the SVG's aspect ratio inside the control, then doubles the size. For example, a
        /// 100x50 control (ratio 0.5) and a 200x200 SVG (ratio 1) narrow the width to 50*200/200 =
        /// 50, so the SVG is drawn at 100x100.
        /// </summary>
        private Bitmap Render(SvgDocument svg)
        {
            var docSize = svg.GetDimensions();
            var svgAspectRatio = docSize.Height / docSize.Width;
            var controlAspectRatio = (float)mainControl.Size.Height / mainControl.Size.Width;
            var size = mainControl.Size;
            if (svgAspectRatio > controlAspectRatio)
            {
                size.Width = (int)(size.Height * docSize.Width / docSize.Height);
            }
            else if (svgAspectRatio < controlAspectRatio)
            {
                size.Height = (int)(size.Width * docSize.Height / docSize.Width);
            }
            size.Width *= ScalingFactor;
            size.Height *= ScalingFactor;
            return svg.Draw(size.Width, size.Height);
        }

        private void OnMainControlClick(object sender, EventArgs e)
        {
            // Flips the stored value, sends it to the target and redraws, all in that order.
            switchSettings.Checked = !switchSettings.Checked;
            WriteValue(switchSettings.Checked);
            UpdateState();
        }

        private void OnMainControlSizeChanged(object sender, EventArgs e)
        {
            resizeTimer.Start();
        }

        private void OnMainControlEnabledChanged(object sender, EventArgs e)
        {
            UpdateState();
        }

        private void OnResizeTimerTick(object sender, EventArgs e)
        {
            resizeTimer.Stop();

            if (!IsReloadRequired())
                return;

            LoadImages();
        }

        /// <summary>
        /// Asks for a reload when the control reaches the image size in either dimension, or
        /// shrinks to a quarter of it or less. For example, with a 200x100 image a 100x50 control
        /// needs no reload, while 200 px wide or 50x25 does.
        /// </summary>
        private bool IsReloadRequired()
        {
            if (mainControl.Width >= mainControl.Image.Width)
                return true;

            if (mainControl.Height >= mainControl.Image.Height)
                return true;

            if (mainControl.Width <= mainControl.Image.Width / 4)
                return true;

            if (mainControl.Height <= mainControl.Image.Height / 4)
                return true;

            return false;
        }

        /// <summary>
        /// Detaches the handlers before disposing, so no tick or control event can reach a disposed
        /// object; each state image disposes its default and its loaded image.
        /// </summary>
        public override void Dispose()
        {
            resizeTimer.Tick -= OnResizeTimerTick;
            resizeTimer?.Stop();
            resizeTimer?.Dispose();
            foreach (var image in stateImages.Values)
            {
                image.Dispose();
            }
            mainControl.Image?.Dispose();
            mainControl.Click -= OnMainControlClick;
            mainControl.SizeChanged -= OnMainControlSizeChanged;
            mainControl.EnabledChanged -= OnMainControlEnabledChanged;
            mainControl.Dispose();
            base.Dispose();
        }
    }
}
