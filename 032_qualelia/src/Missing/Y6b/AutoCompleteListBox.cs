namespace qualelia.Controls
{
    /// <summary>The drop-down list of the address selectors in a property grid: an image list box.</summary>
    internal class AutoCompleteListBox : ImageListBox
    {
        public void SetWidth(int minWidth)
        {
            AdjustWidth(minWidth);
        }
    }
}
