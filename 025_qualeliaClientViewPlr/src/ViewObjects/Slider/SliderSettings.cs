using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.View.Utility;
using qualelia.View.Utility.SettingSupport;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Client.View.Plr.ViewObjects.Slider
{
    /// <summary>
    /// Holds all settings associated with the Slider
    /// </summary>
    public class SliderSettings : Settings
    {
        #region Settings

        /// <summary>
        /// Minimum value of the Slider
        /// </summary>
        private float minimum;

        /// <summary>
        /// Maximum value of the Slider
        /// </summary>
        private float maximum;

        /// <summary>
        /// Small change step of the slider
        /// </summary>
        private float smallChange;

        /// <summary>
        /// Large change step of the slider
        /// </summary>
        private float largeChange;

        /// <summary>
        /// Current value of the slider
        /// </summary>
        private float value;

        /// <summary>
        /// BackColor of the slider
        /// </summary>
        private Color backColor;

        /// <summary>
        /// Gripper color on the slider
        /// </summary>
        private Color gripperColor;

        /// <summary>
        /// Minimum value of the slider
        /// </summary>
        public float Minimum
        {
            get
            {
                return this.minimum;
            }

            set
            {
                this.minimum = value;
            }
        }

        /// <summary>
        /// Maximum value of the slider
        /// </summary>
        public float Maximum
        {
            get
            {
                return this.maximum;
            }

            set
            {
                this.maximum = value;
            }
        }

        /// <summary>
        /// Smallchange value of the slider
        /// </summary>
        public float SmallChange
        {
            get
            {
                return this.smallChange;
            }

            set
            {
                this.smallChange = value;
            }
        }

        /// <summary>
        /// LargeChange value of the slider
        /// </summary>
        public float LargeChange
        {
            get
            {
                return this.largeChange;
            }

            set
            {
                this.largeChange = value;
            }
        }

        /// <summary>
        /// Value of the slider
        /// </summary>
        public float Value
        {
            get
            {
                return this.value;
            }

            set
            {
                this.value = value;
            }
        }

        /// <summary>
        /// Orientation of the slider
        /// </summary>
        public Orientation Orientation
        {
            get;
            set;
        }

        /// <summary>
        /// Where on the slider the ticks should be displayed
        /// </summary>
        public TickStyle TickStyle
        {
            get;
            set;
        }

        /// <summary>
        /// ID of the channel whose value is rendered as the slider value
        /// </summary>
        public ChannelId NumericTargetChannel { get; set; } = new ChannelId("unassigned");

        /// <summary>
        /// BackColor of the slider
        /// </summary>
        public Color BackColor
        {
            get
            {
                return this.backColor;
            }

            set
            {
                this.backColor = value;
            }
        }

        /// <summary>
        /// GripperColor of the slider
        /// </summary>
        public Color GripperColor
        {
            get
            {
                return this.gripperColor;
            }

            set
            {
                this.gripperColor = value;
            }
        }

        #endregion

        /// <summary>
        /// Registry section
        /// </summary>
        private const string RegistrySection = "slider";

        /// <summary>
        /// Constructor
        /// </summary>
        public SliderSettings()
        {
            this.LoadFromRegistry();
        }

        /// <summary>
        /// Load the parameters from registry
        /// </summary>
        private void LoadFromRegistry()
        {
            Profiler registryReader = PlrViewPlugin.Profiler;

            // The defaults give a 0..100 range with steps of 1 and 5 when nothing has been saved
            // yet.
            this.minimum = (float)registryReader.ReadProfileDouble(RegistrySection, "minimum", 0d);
            this.maximum = (float)registryReader.ReadProfileDouble(RegistrySection, "maximum", 100d);
            this.smallChange = (float)registryReader.ReadProfileDouble(RegistrySection, "smallChange", 1d);
            this.largeChange = (float)registryReader.ReadProfileDouble(RegistrySection, "largeChange", 5d);
            this.backColor = registryReader.ReadProfileColor(RegistrySection, "backColor", Color.LightGray);
            this.gripperColor = registryReader.ReadProfileColor(RegistrySection, "gripperColor", Color.Black);
            this.Orientation = (Orientation)registryReader.ReadProfileInt(RegistrySection, "orientation", (int)Orientation.Horizontal);
            this.TickStyle = (TickStyle)registryReader.ReadProfileInt(RegistrySection, "tickStyle", (int)TickStyle.TopLeft);

            // Settings are validated before the value is initialised, so the midpoint is computed
            // from the loaded range. The value itself is never stored in the registry.
            this.ValidateSettings();
            this.InitializeValue();
        }

        /// <summary>
        /// Saves the parameters to registry
        /// </summary>
        public void SaveToRegistry()
        {
            Profiler registryWriter = PlrViewPlugin.Profiler;

            registryWriter.WriteProfileDouble(RegistrySection, "minimum", this.minimum);
            registryWriter.WriteProfileDouble(RegistrySection, "maximum", this.maximum);
            registryWriter.WriteProfileDouble(RegistrySection, "smallChange", this.smallChange);
            registryWriter.WriteProfileDouble(RegistrySection, "largeChange", this.largeChange);
            registryWriter.WriteProfileColor(RegistrySection, "backColor", this.backColor);
            registryWriter.WriteProfileColor(RegistrySection, "gripperColor", this.gripperColor);
            registryWriter.WriteProfileInt(RegistrySection, "orientation", (int)this.Orientation);
            registryWriter.WriteProfileInt(RegistrySection, "tickStyle", (int)this.TickStyle);
        }

        /// <summary>
        /// Visit all settings
        /// </summary>
        /// <param name="visitor">visitor for visiting all settings</param>
        public override void VisitAll(Visitor visitor)
        {
            visitor.Visit(PropertyModel.Core.Properties.MinimumFloat.Name, ref this.minimum);
            visitor.Visit(PropertyModel.Core.Properties.MaximumFloat.Name, ref this.maximum);
            visitor.Visit(PropertyModel.Core.Properties.SmallChange.Name, ref this.smallChange);
            visitor.Visit(PropertyModel.Core.Properties.LargeChange.Name, ref this.largeChange);
            visitor.Visit(PropertyModel.Core.Properties.Value.Name, ref this.value);
            visitor.Visit(PropertyModel.Core.Properties.BackColor.Name, ref this.backColor);
            visitor.Visit(PropertyModel.Core.Properties.GripperColor.Name, ref this.gripperColor);
            // Enum properties cannot be passed by ref to the visitor, so their values are read
            // back and assigned.
            this.Orientation = (Orientation)visitor.VisitEnum(PropertyModel.Core.Properties.Orientation.Name, this.Orientation, typeof(Orientation));
            this.TickStyle = (TickStyle)visitor.VisitEnum(PropertyModel.Core.Properties.TickStyle.Name, this.TickStyle, typeof(TickStyle));

            visitor.VisitSubSettings(PropertyModel.Core.Properties.NumericTargetChannel.Name, this.NumericTargetChannel);
        }

        /// <summary>
        /// Keeps the value within Minimum and Maximum, if the range is valid
        /// </summary>
        public override void ValidateSettings()
        {
            base.ValidateSettings();

            // When the range is inverted, the value is left untouched rather than being clamped
            // against a contradictory range.
            if (this.minimum > this.maximum)
            {
                return;
            }

            this.value = Math.Max(this.value, this.minimum);
            this.value = Math.Min(this.value, this.maximum);
        }

        /// <summary>
        /// Reinitializes the value
        /// </summary>
        public void InitializeValue()
        {
            if (this.minimum <= this.maximum)
            {
                // The value starts at the middle of the range. For example, minimum 0 and maximum
                // 100 give 50.
                this.value = (this.minimum + this.maximum) / 2;
            }
        }

        /// <summary>
        /// Clones the settings
        /// </summary>
        /// <returns>Cloned settings</returns>
        public SliderSettings Clone()
        {
            // The new instance first loads from the registry, and then CopyTo overwrites it with
            // this instance's values.
            var settings = new SliderSettings();
            base.CopyTo(settings);
            return settings;
        }
    }
}
