/*
 * Draws the system error icon at the left edge, centred vertically, with the text word-wrapped to
 * its right. It grows or shrinks its own height to fit the wrapped text whenever the text or the
 * size changes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace qualelia.View.GraphMan
{
	public class ErrorLabel : Control
    {
		private Icon icon;
		private readonly int textOffset;

		public ErrorLabel()
        {
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw 
				| ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			this.icon = SystemIcons.Error;
			// The text area starts 4 pixels past the icon's right edge, and both OnPaint and
			// DoAutoSize subtract this offset from the width.
			this.textOffset = this.icon.Width + 4;
		}

		/// <summary>
		/// Set while DoAutoSize changes Height, because that change raises OnResize, which would
		/// otherwise call DoAutoSize again.
		/// </summary>
		bool bAutoSizing = false;

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			Rectangle rect = this.ClientRectangle;
			e.Graphics.DrawIcon(this.icon, rect.Left, rect.Top + (this.Height / 2) - (this.icon.Height / 2));

			var textRect = new Rectangle(rect.Left + this.textOffset, rect.Top, this.ClientSize.Width - this.textOffset, this.ClientSize.Height);
			TextRenderer.DrawText(e.Graphics, this.Text, this.Font, textRect, 
				this.ForeColor, this.BackColor, TextFormatFlags.WordBreak | TextFormatFlags.VerticalCenter);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			this.DoAutoSize();
			this.Invalidate();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			if(!bAutoSizing)
				DoAutoSize();
		}

		private void DoAutoSize()
		{
			// Wrapping is measured against the width left beside the icon, with 1000 as the height
			// limit.
			Size constrainSize = new Size(this.ClientSize.Width - this.textOffset, 1000);
			Size textSize = TextRenderer.MeasureText(this.Text, this.Font, constrainSize, TextFormatFlags.WordBreak);

			// For example, with a 32-pixel icon and text measuring 45 pixels, the height becomes
			// 49.
			int iNewHeight = Math.Max(this.icon.Height, textSize.Height) + 4;

			if (this.Height != iNewHeight)
			{
				bAutoSizing = true;
				this.Height = iNewHeight;
				bAutoSizing = false;
			}
		}
	}
}
