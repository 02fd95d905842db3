/*
 * Registers the Svg view type with a new Svg details object. It adds a "Custom attributes" node to
 * the generic properties only when the view uses a customised symbol.
 */
using qualelia.Client.View.Plr.ViewObjects.Shared;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.Svg
{
    class SvgView : BaseView
    {
        private readonly IViewHost3 viewHost3;

        public SvgView(IViewHost3 viewHost3) : base(Svg.PluginViewType, viewHost3, new Svg(viewHost3))
        {
            this.viewHost3 = viewHost3;
        }

        protected override void DecorateGenericViewProperties(GenericViewProperties properties)
        {
            // CreateSettings returns the Svg object's shared settings, so the flag read here is
            // the live one. The node receives a lambda, so the attributes control is created each
            // time that lambda runs, not here.
            var svgSettings = (SvgSettings)viewDetails.CreateSettings();
            if (svgSettings.CustomizedSymbol)
                properties.AddNode("Custom attributes", Properties.Resources.symbol, null, 
                   () => new SettingsControl.SvgAttributesSettingsControl(viewHost3, svgSettings), false);
        }
    }
}
