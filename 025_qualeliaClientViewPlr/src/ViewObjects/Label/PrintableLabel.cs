/*
 * A Windows Forms label for a label view object that adds printing, its own disabled rendering and
 * an optional border. Print draws with the print colors from the owner's settings instead of the
 * screen colors. OnPaint uses the base drawing when enabled; otherwise it draws the text itself in
 * ForeColor. In both cases it then adds the settings' border. UpdateBackground forwards to the
 * owning view object.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.View.Plr.Utilities;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.Label {
	class PrintableLabel : System.Windows.Forms.Label, IPrintable, ITransparentControl {
		readonly LabelViewObject labelView;

		public Size PixelSize => ClientSize;

		public PrintableLabel(LabelViewObject labelView) {
			this.labelView = labelView;
			// Painting only in WM_PAINT with double buffering reduces flicker.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
		}

		/// <summary>
		/// Fills printRect with the print background, then hands the text and ClientRectangle to
		/// PrintHelper. Both brushes are created per call and disposed at the end.
		/// </summary>
		public void Print(Graphics printGfx, Rectangle printRect) {
			SolidBrush brushBackground = new SolidBrush(labelView.Settings.printSettings.BackColor);
			SolidBrush brushForeground = new SolidBrush(labelView.Settings.printSettings.ForeColor);

			printGfx.FillRectangle(brushBackground, printRect);
			PrintHelper.PrintText(printGfx, Text, Font, brushForeground, TextAlign, printRect, ClientRectangle);

			brushBackground.Dispose();
			brushForeground.Dispose();
		}
		
		/// <summary>
		/// Hides Text from the property grid; the getter and setter only pass through to the base.
		/// </summary>
		[Browsable(false)]
		public override string Text { get { return base.Text; } set { base.Text = value; } }

		protected override void OnPaint(PaintEventArgs e) {
			// A disabled base Label draws grayed text; the else branch keeps ForeColor instead.
			if(Enabled)
				base.OnPaint(e);
			else {
				// Maps the content alignment to TextRenderer flags, e.g. MiddleRight gives Right |
				// VerticalCenter. TopLeft and any unmatched value keep Default.
				TextFormatFlags flags = TextFormatFlags.Default;
				switch(TextAlign) {
					case ContentAlignment.TopLeft:
						flags = TextFormatFlags.Default;
						break;
					case ContentAlignment.TopCenter:
						flags = TextFormatFlags.HorizontalCenter;
						break;
					case ContentAlignment.TopRight:
						flags = TextFormatFlags.Right;
						break;
					case ContentAlignment.MiddleLeft:
						flags = TextFormatFlags.VerticalCenter;
						break;
					case ContentAlignment.MiddleCenter:
						flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
						break;
					case ContentAlignment.MiddleRight:
						flags = TextFormatFlags.Right | TextFormatFlags.VerticalCenter;
						break;
					case ContentAlignment.BottomLeft:
						flags = TextFormatFlags.Bottom;
						break;
					case ContentAlignment.BottomCenter:
						flags = TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
						break;
					case ContentAlignment.BottomRight:
						flags = TextFormatFlags.Bottom | TextFormatFlags.Right;
						break;
				}

				TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, flags);
			}

			// The width comes from labelView.GetBorderSize, not straight from BorderSize. All four
			// sides share one color and width.
			if(labelView.Settings.BorderSize > 0 || labelView.Settings.ShowBorderInDesignMode) {
				int borderSize = labelView.GetBorderSize();
				Color borderColor = labelView.Settings.BorderColor;
				ControlPaint.DrawBorder(e.Graphics, ClientRectangle, borderColor, borderSize, ButtonBorderStyle.Solid, borderColor, borderSize, ButtonBorderStyle.Solid, borderColor, borderSize, ButtonBorderStyle.Solid, borderColor, borderSize, ButtonBorderStyle.Solid);
			}
		}

		public void UpdateBackground() {
			// Does nothing when labelView is null.
			labelView?.UpdateBackground();
		}
	}
}
