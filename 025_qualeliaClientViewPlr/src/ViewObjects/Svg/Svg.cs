/*
 * Ties the Svg view type to one SvgSettings and one SvgControl, both created in the constructor
 * and kept for the object's lifetime. The host gets the control for display and the same settings
 * object from CreateSettings. The settings control is chosen by the CustomizedSymbol flag.
 * ApplySettings forwards the settings to the control, which reloads and draws.
 */
using System.Collections.Generic;
using qualelia.Client.View.Plr.ViewObjects.Shared;
using qualelia.Client.View.Plr.ViewObjects.Svg.SettingsControl;
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.ViewObjects.Svg
{
    public class Svg : ViewDetails
    {
        public const string PluginViewType = "Svg";
        
        private readonly IViewHost3 viewHost3;
        private readonly SvgControl control;
        private readonly SvgSettings settings;

        public Svg(IViewHost3 viewHost3)
        {
            this.viewHost3 = viewHost3;
            settings = new SvgSettings(viewHost3);
            control = new SvgControl(viewHost3);
        }

        public override System.Windows.Forms.Control GetControl()
        {
            return control;
        }

        public override System.Windows.Forms.Control CreateSettingsControl(Settings settings)
        {
            var svgSettings = (SvgSettings) settings;
            if (svgSettings.CustomizedSymbol)
                return new SvgCustomizedSymbolSettingsControl(viewHost3, svgSettings);
            return new SvgSettingsControl(viewHost3, svgSettings);
        }

        /// <summary>
        /// Returns the shared instance rather than a new one, so SvgView and the settings controls
        /// all work on the object the control uses.
        /// </summary>
        public override Settings CreateSettings()
        {
            return settings;
        }

        public override void ApplySettings(Settings settings)
        {
            var svgSettings = (SvgSettings) settings;
            control.ApplySettings(svgSettings);
        }

        /// <summary>
        /// Adds no channels.
        /// </summary>
        public override void GetChannels(List<string> channels)
        {
            
        }

        public override void Dispose()
        {
            
        }

        public override void SetRealTime(bool realTime)
        {
            
        }
    }
}
