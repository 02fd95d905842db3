/*
 * Implements the slider view. SliderSettings hold the range, value, step sizes, orientation and
 * colors, and a SliderControl, a SliderLayout and two SliderAxis objects render them. Setting
 * Value stores it, repaints the middle control and writes it to the configured target channel
 * through the host's channel writer. RefreshSliderView must follow any change of settings or size:
 * it computes the layout first, then the middle control's bounds, then the axes that depend on the
 * layout. Printing swaps in a temporary layout between StartPrinting and EndPrinting.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.View.Plr.Channel;
using qualelia.Client.View.Plr.Properties;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.ViewObjects.Shared;
using qualelia.View.Utility;
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.ViewObjects.Slider
{
    public class SliderView : ViewDetails
    {
        public const string PluginViewType = @"Slider";
        
        /// <summary>
        /// One settings instance for the life of the view. CreateSettings hands out this same
        /// object, so edits made through it apply directly.
        /// </summary>
        private readonly SliderSettings settings = new SliderSettings();
        private IViewHost3 viewHost3;
        private SliderControl control;
        private SliderLayout sliderLayout;
        private SliderAxis topLeftAxis, bottomRightAxis;
        private DynValueSubscriptionManager dynValueSubscriptionManager;
        private DynValueHolder targetChannel;
        private readonly Client.Data.IChannelDataWriter channelDataWriter;

        private SliderLayout backupSliderLayout;


        public SliderView(IViewHost3 viewHost3)
        {
            this.viewHost3 = viewHost3;
            dynValueSubscriptionManager = new DynValueSubscriptionManager(viewHost3);
            // Holds the channel that receives written values; ApplySettings sets its ChannelId
            // from the settings.
            targetChannel = new DynValueHolder(dynValueSubscriptionManager)
                                {
                                    DynValueSettings = new DynValueSettings(0)
                                };
            // Obtained from the host as a service; WriteValue uses it for every value written to a
            // channel.
            channelDataWriter = viewHost3.GetService(typeof(Client.Data.IChannelDataWriter)) as Client.Data.IChannelDataWriter;

            // The axes and layout are created before the control, because the control's resize and
            // paint handlers read them through this view.
            topLeftAxis = new SliderAxis(this, true);
            bottomRightAxis = new SliderAxis(this, false);
            sliderLayout = new SliderLayout(this);
            control = new SliderControl(this);
        }

        public override void Dispose()
        {
            dynValueSubscriptionManager.Dispose();
        }

        public SliderAxis TopLeftAxis
        {
            get
            {
                return topLeftAxis;
            }
        }

        public SliderAxis BottomRightAxis
        {
            get
            {
                return bottomRightAxis;
            }
        }

        public float Value
        {
            get
            {
                return this.settings.Value;
            }
            set
            {
                // Validation and repaint happen only when the value really changes, but the value
                // is written to the channel on every assignment.
                if (value != this.settings.Value)
                {
                    this.settings.Value = value;
                    this.settings.ValidateSettings();
                    this.control.MiddleControl.Invalidate();
                }

                WriteValue();
            }
        }

        public float FractionValue
        {
            get
            {
                // Position of Value as a fraction of the range, e.g. Minimum 10, Maximum 20 and
                // Value 15 give 0.5. Values below Minimum give 0.
                double dSub = Math.Max(0, this.Value - this.Minimum);
                double diff = this.Maximum - this.Minimum;
                return (float)(dSub / diff);
            }
            set
            {
                // The fraction is clamped to 0..1 first, so 1.5 maps to Maximum and -0.2 maps to
                // Minimum.
                value = Math.Min(value, 1);
                value = Math.Max(value, 0);

                double diff = this.Maximum - this.Minimum;
                var newValue = (float)(this.Minimum + diff * value);
                this.Value = newValue;
            }
        }

        public Orientation Orientation
        {
            get
            {
                return this.settings.Orientation;
            }
        }

        public float Maximum
        {
            get
            {
                return this.settings.Maximum;
            }
        }

        public float Minimum
        {
            get
            {
                return this.settings.Minimum;
            }
        }

        public TickStyle TickStyle
        {
            get
            {
                return this.settings.TickStyle;
            }
        }

        internal SliderLayout Layout
        {
            get
            {
                return this.sliderLayout;
            }
        }

        public SliderSettings Settings
        {
            get
            {
                return settings;
            }
        }

        public Color BackColor
        {
            get
            {
                return this.settings.BackColor;
            }
        }

        public Color GripperColor
        {
            get
            {
                return this.settings.GripperColor;
            }
        }

        public override Control GetControl()
        {
            return this.control;
        }

        public override Control CreateSettingsControl(Settings settings)
        {
            return new SettingsControl((SliderSettings)settings, null, false, this.viewHost3);
        }

        public override Settings CreateSettings()
        {
            return settings;
        }

        public override void ApplySettings(Settings settings)
        {
            // Works on this view's own settings object, which CreateSettings hands out. The back
            // color is forced to full opacity.
            this.settings.ValidateSettings();
            control.BackColor = Color.FromArgb(255, this.settings.BackColor);

            // Points the write target at the channel now selected in the settings.
            this.targetChannel.ChannelId = this.settings.NumericTargetChannel.Value;

            this.RefreshSliderView();

            this.control.Invalidate(true);
        }

        public override void GetChannels(List<string> channels)
        {
            this.dynValueSubscriptionManager.GetChannels(channels);
        }

        public override void SetRealTime(bool realTime)
        {
        }

        private void WriteValue()
        {
            // A static target has no channel, so nothing is written.
            if (targetChannel.Static) return;
            this.channelDataWriter.WriteChannelValue(targetChannel.ChannelId, settings.Value);
        }

        public void RefreshSliderView()
        {
            // The order matters: the middle control and the axis ticks are both placed from the
            // layout computed first.
            this.CalculateSliderLayout();
            this.UpdateMiddleControl();
            this.RefreshAxes();
        }

        private void CalculateSliderLayout()
        {
            CalculateSliderLayout(this, sliderLayout, GetControl().ClientRectangle);
        }

        /// <summary>
        /// Static so that Print can compute a layout for a print rectangle without touching this
        /// view's own layout.
        /// </summary>
        public static void CalculateSliderLayout(SliderView s, SliderLayout l, Rectangle clientRectangle)
        {
            l.UpdateLayout(s.TickStyle, clientRectangle);
        }

        private void RefreshAxes()
        {
            this.topLeftAxis.RefreshAxis();
            this.bottomRightAxis.RefreshAxis();
        }

        private void UpdateMiddleControl()
        {
            this.control.MiddleControl.Location = Layout.MiddleRectangle.Location;

            this.control.MiddleControl.Width = Layout.MiddleRectangle.Width;
            this.control.MiddleControl.Height = Layout.MiddleRectangle.Height;
        }

        public void MoveLower(bool bigStep)
        {
            // Steps go through the Value setter, so they repaint and write to the channel like any
            // other assignment.
            this.Value -= bigStep ? settings.LargeChange : settings.SmallChange;
        }

        public void MoveHigher(bool bigStep)
        {
            this.Value += bigStep ? settings.LargeChange : settings.SmallChange;
        }

        #region Printing

        /// <summary>
        /// Only the axes are recomputed for the print layout; the middle control keeps its
        /// on-screen bounds.
        /// </summary>
        internal void StartPrinting(SliderLayout printLayout)
        {
            backupSliderLayout = sliderLayout;
            sliderLayout = printLayout;
            RefreshAxes();
        }

        internal void EndPrinting()
        {
            sliderLayout = backupSliderLayout;
            backupSliderLayout = null;
            // A full refresh rebuilds the ticks against the restored screen layout.
            RefreshSliderView();
        }

        #endregion Printing

        /// <summary>
        /// The preferences node edits a fresh SliderSettings in defaults mode, so saving goes to
        /// the registry rather than to an open view.
        /// </summary>
        public static IViewPreferencesNode CreatePreferencesNode(IViewHost3 host)
        {
            return new DynamicViewPropertiesNode(Resources.Slider, Resources.slider_small,
                () => new SettingsControl(new SliderSettings(), null, true, host), false);
        }
    }
}
