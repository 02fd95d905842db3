// The min/max dialog's scaling sketch is the gain/offset dialog's picture box (iomv).
global using ScalingPictureBox = iomv;

using System.Drawing;

public partial class iomv
{
    /// <summary>The sketch shown, under the name the min/max dialog uses (ioma).</summary>
    public Image ScaledImage
    {
        get { return this.ioma; }
        set { this.ioma = value; }
    }
}
