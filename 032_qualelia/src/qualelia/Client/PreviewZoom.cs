/*
 * Shows a small topmost tool window with a magnified view around a point of an image, and that
 * point's X and Y in labels. The caller supplies positions through UpdatePosition. It first moves
 * the window out of the cursor's way, then, for a new point, updates the labels and makes the
 * inner PreviewZoom repaint. PreviewZoom enlarges the region around the point about five times
 * with nearest-neighbour sampling and draws a red cross at the centre.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace qualelia.Client
{
	internal class PreviewZoomForm : Form
	{
		/// <summary>
		/// Last position shown; an equal position skips the label update and repaint.
		/// </summary>
		Point pt;
		PreviewZoom pzoom;
		private System.ComponentModel.IContainer components = null;
		private SplitContainer splitContainer1;
		private Label lbY;
		private Label label7;
		private Label lbX;
		private Label label4;
		private Label label6;

		public PreviewZoomForm(Image img)
		{
			InitializeComponent();
			pzoom = new PreviewZoom(img);
			pzoom.Location = new Point(0, 0);
			pzoom.Size = new Size(200, 200);
			pzoom.Dock = DockStyle.Fill;
			splitContainer1.Panel1.Controls.Add(pzoom);
			// Replaces the sizable style set by the designer, so the window has a fixed size.
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
		}
		public void UpdatePosition(Point pos)
		{
			Adjust();
			// Adjust runs even for an unchanged position, because the cursor may have moved onto
			// the window.
			if (pos == pt)
				return;
			pt = pos;
			pzoom.UpdatePosition(pos);
			lbX.Text = pos.X.ToString();
			lbY.Text = pos.Y.ToString();
		}
		/// <summary>
		/// When the cursor is over the window, it jumps between the top-left and bottom-right
		/// corners of its screen's working area, and counts as being at the top when its Y equals
		/// the working area's top.
		/// </summary>
		private void Adjust()
		{
			if (Bounds.Contains(Cursor.Position))
			{
				Rectangle rec = Screen.FromControl(this).WorkingArea;
				if (Location.Y == rec.Top)
					Location = new Point(rec.Right - Width, rec.Bottom - Height);
				else
					Location = new Point(rec.Left, rec.Top);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PreviewZoomForm));
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.label6 = new System.Windows.Forms.Label();
			this.lbY = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.lbX = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.BackColor = System.Drawing.Color.RoyalBlue;
			resources.ApplyResources(this.splitContainer1, "splitContainer1");
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.lbY);
			this.splitContainer1.Panel2.Controls.Add(this.label7);
			this.splitContainer1.Panel2.Controls.Add(this.lbX);
			this.splitContainer1.Panel2.Controls.Add(this.label4);
			this.splitContainer1.Panel2.Controls.Add(this.label6);
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.ForeColor = System.Drawing.Color.White;
			this.label6.Name = "label6";
			// 
			// lbY
			// 
			resources.ApplyResources(this.lbY, "lbY");
			this.lbY.ForeColor = System.Drawing.Color.White;
			this.lbY.Name = "lbY";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.ForeColor = System.Drawing.Color.White;
			this.label7.Name = "label7";
			// 
			// lbX
			// 
			resources.ApplyResources(this.lbX, "lbX");
			this.lbX.ForeColor = System.Drawing.Color.White;
			this.lbX.Name = "lbX";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.ForeColor = System.Drawing.Color.White;
			this.label4.Name = "label4";
			// 
			// PreviewZoomForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ControlBox = false;
			this.Controls.Add(this.splitContainer1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "PreviewZoomForm";
			this.ShowInTaskbar = false;
			this.TopMost = true;
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#region PreviewZoom Class
		private class PreviewZoom : Control
		{
			/// <summary>
			/// Scale between source and screen: a source span of 2 * delta is drawn over about
			/// twice the half-width.
			/// </summary>
			static readonly int factor = 5;
			private Image img;
			private Point pt;
			private Pen borderPen;
			public PreviewZoom(Image img)
			{
				this.img = img;
				SetStyle(
					 ControlStyles.UserPaint |
					 ControlStyles.Opaque |
					 ControlStyles.ResizeRedraw |
					 ControlStyles.AllPaintingInWmPaint |
					 ControlStyles.OptimizedDoubleBuffer, true);
				borderPen = new Pen(Color.Red, 3);
			}
			public void UpdatePosition(Point pos)
			{
				pt = pos;
				Invalidate();
			}
			protected override void OnPaint(PaintEventArgs e)
			{
				e.Graphics.FillRectangle(Brushes.Black, ClientRectangle);
				int Width2 = ClientSize.Width / 2;
				int Height2 = ClientSize.Height / 2;
				// Half extents of the source region: with a 200 × 200 client, Width2 is 100 and
				// delta is 20, so a 40 × 40 region fills 200 × 200.
				int delta = Width2 / factor;
				int deltay = Height2 / factor;
				Rectangle srcRect = new Rectangle();
				Rectangle destRect = ClientRectangle;
				// Near the left edge, the source is clipped at 0 and the destination shifts right
				// so the point stays centred. For example, pt.X = 5 takes 25 source columns and
				// draws them at X 75 with width 125, leaving the left strip black. The right-edge
				// branch mirrors this at the image width.
				if (pt.X < delta)
				{
					srcRect.X = 0;
					srcRect.Width = delta + pt.X;
					destRect.X = Width2 - pt.X * factor;
					destRect.Width = Width2 + pt.X * factor;
				}
				else if (pt.X > img.Width - delta)
				{
					srcRect.X = pt.X - delta;
					srcRect.Width = delta + img.Width - pt.X;
					destRect.X = 0;
					destRect.Width = Width2 + (img.Width - pt.X) * factor;
				}
				else
				{
					srcRect.X = pt.X - delta;
					srcRect.Width = 2 * delta;
				}

				// The same clipping for the vertical axis.
				if (pt.Y < deltay)
				{
					srcRect.Y = 0;
					srcRect.Height = deltay + pt.Y;
					destRect.Y = Height2 - pt.Y * factor;
					destRect.Height = Height2 + pt.Y * factor;
				}
				else if (pt.Y > img.Height - deltay)
				{
					srcRect.Y = pt.Y - deltay;
					srcRect.Height = deltay + img.Height - pt.Y;
					destRect.Y = 0;
					destRect.Height = Height2 + (img.Height - pt.Y) * factor;
				}
				else
				{
					srcRect.Y = pt.Y - deltay;
					srcRect.Height = 2 * deltay;
				}

				InterpolationMode oldInterpolationMode = e.Graphics.InterpolationMode;
				// Nearest neighbour keeps enlarged pixels as sharp blocks; the previous mode is
				// restored afterwards.
				e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
				e.Graphics.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
				e.Graphics.InterpolationMode = oldInterpolationMode;

				// Four red strokes form a cross through the centre, each stopping factor / 2 (2)
				// pixels short so the middle stays uncovered.
				e.Graphics.DrawLine(borderPen, 0, Height2, Width2 - factor / 2, Height2);
				e.Graphics.DrawLine(borderPen, Width2 + factor / 2 + 1, Height2, Width2 * 2, Height2);
				e.Graphics.DrawLine(borderPen, Width2, 0, Width2, Height2 - factor / 2);
				e.Graphics.DrawLine(borderPen, Width2, Height2 + factor / 2 + 1, Width2, Height2 * 2);
			}
		}
		#endregion
	}
}
