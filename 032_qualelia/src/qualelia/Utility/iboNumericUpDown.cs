namespace qualelia.Utility
{
    /// <summary>
    /// The spinner of a time class factor under the name the FOB-SDe/TDCe link page's designer uses: the
    /// doubling and halving spinner iomye.
    /// </summary>
    internal class iboNumericUpDown : iomye
    {
    }
}
