namespace qualelia.Controls
{
    /// <summary>The drop-down list of the parameter set profile names in the property grid: AdjustWidth fits it to its names.</summary>
    public class ParameterSetLookupControl : qualelia.Client.HelperDropdownListBox
    {
        public void AdjustWidth(int maxWidth)
        {
            AutoSizeInDropdownControl(maxWidth);
        }
    }
}
