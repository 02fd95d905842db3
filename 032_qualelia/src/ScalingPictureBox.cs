// The min/max dialog's scaling sketch is the gain/offset dialog's picture box.
using System.Drawing;

public partial class ScalingPictureBox
{
    /// <summary>The sketch shown, under the name the min/max dialog uses (ioma).</summary>
    public Image ScaledImage
    {
        get { return this.ioma; }
        set { this.ioma = value; }
    }
}
