using System.Drawing;

namespace qualelia.View.qualeliaLiveCam
{
    /// <summary>An action as an ActionEdit cell shows it: its description, painted into the cell.</summary>
    public class ActionSettings
    {
        public string Description { get; set; } = string.Empty;

        public void Paint(Graphics g, Brush brush, Font font, Rectangle bounds)
        {
            using (var format = new StringFormat(StringFormatFlags.NoWrap) { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter })
                g.DrawString(Description, font, brush, bounds, format);
        }

        public override string ToString() => Description;
    }
}
