using System.Windows.Forms;

namespace jallaNex
{
    /// <summary>The bordered panel of a page's links (the add panel under the name the request page gives it).</summary>
    internal class WindowColorPanel : qualelia.Controls.AddPanel
    {
        /// <summary>The color the panel's background runs to, from its BackColor at the top.</summary>
        public System.Drawing.Color BackColor2 { get; set; } = System.Drawing.SystemColors.Control;

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (ClientRectangle.Width <= 0 || ClientRectangle.Height <= 0)
                return;
            using (var brush = new System.Drawing.Drawing2D.LinearGradientBrush(ClientRectangle, BackColor, BackColor2, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                e.Graphics.FillRectangle(brush, ClientRectangle);
        }
    }
}
