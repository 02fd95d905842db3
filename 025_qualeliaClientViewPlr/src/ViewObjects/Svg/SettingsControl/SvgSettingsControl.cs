namespace qualelia.Client.View.Plr.ViewObjects.Svg.SettingsControl
{
    /// <summary>
    /// Settings page of a symbol that is not customised: one editor row per value of the fixed set
    /// that SvgPropertyModel offers for such a symbol.
    /// </summary>
    public class SvgSettingsControl : SvgCustomizedSymbolSettingsControl
    {
        public SvgSettingsControl(IViewHost3 viewHost3, SvgSettings settings)
            : base(viewHost3, settings)
        {
        }
    }
}
