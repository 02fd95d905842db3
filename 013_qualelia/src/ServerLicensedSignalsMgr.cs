/*
 * A custom-painted, double-buffered bar that compares active signals with the licensed maximum;
 * each property setter repaints only when its value actually changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Bar of active against licensed signals. MaxSignals of 0 means nothing is licensed (no server):
/// the bar then stays empty and says so.
/// </summary>
internal class ServerLicensedSignalsMgr : Control
{
	int maxSignals, activeSignals;
	bool unlimited;

	public ServerLicensedSignalsMgr()
	{
		SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
	}

	public int MaxSignals { get { return maxSignals; } set { if (maxSignals != value) { maxSignals = value; Invalidate(); } } }
	public int ActiveSignals { get { return activeSignals; } set { if (activeSignals != value) { activeSignals = value; Invalidate(); } } }
	public bool Unlimited { get { return unlimited; } set { if (unlimited != value) { unlimited = value; Invalidate(); } } }

	protected override void OnPaint(PaintEventArgs e)
	{
		Rectangle r = ClientRectangle;
		// Shrunk by one pixel so that DrawRectangle's outline, which reaches Width and Height
		// inclusive, stays inside the control.
		r.Width--; r.Height--;
		e.Graphics.FillRectangle(SystemBrushes.Window, r);
		string text;
		if (maxSignals <= 0)
		{
			text = "0 / 0";
		}
		else
		{
			// The fill is capped at full width: 30 active of 20 licensed gives 1.5, which is drawn
			// as 1 and shows red unless Unlimited is set, while 10 of 20 fills half the bar in
			// green.
			float part = Math.Min(1f, (float)activeSignals / maxSignals);
			Color c = activeSignals > maxSignals && !unlimited ? Color.Red : Color.LimeGreen;
			using (Brush b = new SolidBrush(c))
				e.Graphics.FillRectangle(b, r.X, r.Y, r.Width * part, r.Height);
			// When Unlimited is set, only the active count is shown.
			text = unlimited ? activeSignals.ToString() : activeSignals + " / " + maxSignals;
		}
		e.Graphics.DrawRectangle(SystemPens.ControlDark, r);
		TextRenderer.DrawText(e.Graphics, text, Font, ClientRectangle, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
	}
}
