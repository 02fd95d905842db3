/*
 * Declares three display settings: when labels appear, how bands are drawn, and whether a label
 * shows feature or band text.
 */
using System.Windows.Forms;
using qualelia.View.Utility;

namespace qualelia.View.FFT.Dialogs
{
    public enum LabelSetting
    {
        Always,
        Never,
        OnHover
    }
    public enum BandTypeSetting
    {
        WideBandsWithShading,
        WideBandsWithoutShading,
        LineBands,
        WideBandsHidden
    }
    public enum FeatureLabelSetting
    {
        FeatureLabel,
        BandLabel
    }


}
