/*
 * Shows an error as a picture: a camera image with the message in yellow centred beneath it on a
 * black background, drawn as one cached bitmap. SetErrorText stores the text and image index,
 * rebuilds the bitmap through CreateImage and then shows, repaints or hides the control. OnPaint
 * fills the area with black and draws the cached bitmap centred, shrinking it only when it is
 * larger than the control. The control owns the cached bitmap: ReleaseImage disposes it when it is
 * replaced and when the control is disposed.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using qualelia.CaptureCAM.Utility;

namespace qualelia.CaptureCAM
{
	internal class CCErrorPresenter : System.Windows.Forms.Control
	{
		private int imageIndex = 0;
		private string text = null;
		private Image image = null;

		public CCErrorPresenter()
		{
			// If SetStyle throws, the finally block disposes the base control before the exception
			// leaves the constructor, so a half-built control is not left holding resources.
			bool failed = true;
			try
			{
				// ResizeRedraw repaints the whole control after a resize. AllPaintingInWmPaint
				// skips the separate background erase, because OnPaint fills the area with black
				// itself.
				SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint, true);
				failed = false;
			}
			finally
			{
				if (failed)
					base.Dispose(true);
			}
		}

		public void SetErrorText(string text, int imageIndex)
		{
			// The !Visible test makes a repeated call with the same text and index still rebuild
			// and show a control that was hidden.
			if ((this.text != text) || (this.imageIndex != imageIndex) || (!Visible))
			{
				this.text = text;
				this.imageIndex = imageIndex;
				// Null or empty text hides the control. Otherwise the bitmap is rebuilt, and the
				// control is either invalidated (children excluded) or shown, which triggers a
				// paint.
				if (!String.IsNullOrEmpty(text))
				{
					CreateImage();
					if (Visible)
						Invalidate(false);
					else
						Show();
				}
				else
					Hide();
			}
		}
		/// <summary>
		/// Returns the plain camera picture, not the composed bitmap, together with the current
		/// text. The image is null when the text is empty.
		/// </summary>
		public void GetErrorImageAndText(ref Image errorImage, ref string errorText)
		{
			errorText = this.text;
			if (String.IsNullOrEmpty(text))
				errorImage = null;
			else
			{
				string bmp = "camera" + this.imageIndex.ToString();
				try
				{
					errorImage = Localizer.GetImage(bmp);
				}
				catch (Exception)
				{
					errorImage = Localizer.GetImage("camera0");
				}
			}
		}

		private void ReleaseImage()
		{
			if (image != null)
			{
				image.Dispose();
				image = null;
			}
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			// Rebuilds the picture on every resize, but it does not depend on size. The old bitmap
			// is disposed when it is replaced.
			CreateImage();
			Invalidate(false);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle cr;

			cr = e.ClipRectangle;
			e.Graphics.FillRectangle(Brushes.Black, cr);

			if (image!=null)
			{
				cr = ClientRectangle;
				int w = image.Width;
				int h = image.Height;
				// Only shrinks, and keeps the aspect ratio. Example: a 400x300 bitmap in a 200x200
				// client gives sx 0.5 and sy 0.667, so s is 0.5, the size becomes 200x150 and it
				// is drawn at (0,25).
				if (image.Width>cr.Width || image.Height>cr.Height)
				{
					float sx=(float) cr.Width/ (float) image.Width;
					float sy=(float) cr.Height/ (float) image.Height;
					float s=Math.Min(sx, sy);
					
					w = (int) ((float) w*s);
					h = (int) ((float) h*s);
				}

				Rectangle nCR = new Rectangle((cr.Width-w)/2, (cr.Height-h)/2, w, h);
				e.Graphics.DrawImage(image, nCR);
			}
		}

		private void CreateImage()
		{
			Image img;
			if (String.IsNullOrEmpty(text))
			{
				if (image != null)
				{
					image.Dispose();
					image = null;
				}
				return;
			}

			string bmp = "camera" +this.imageIndex.ToString();

			img = null; 
			try
			{
				img = Localizer.GetImage(bmp);
			}
			catch (Exception)
			{
				img = Localizer.GetImage("camera0");
			}
            
			Graphics tmpGraphics = Graphics.FromHwnd(IntPtr.Zero);
			Font font = new Font("Arial", 12);
			SizeF sSize = tmpGraphics.MeasureString(text, font);
			tmpGraphics.Dispose();

			int nTextHeight = (int) sSize.Height;
			// The bitmap is as wide as the wider of the picture and the text plus 20, and as tall
			// as the text height plus the picture height plus 20. Example: a 64x64 picture and
			// text measuring 150x18 give 170x102, with the picture at x=53 and a text band from
			// y=64 that is 38 high.
			Bitmap bmpTitle = new Bitmap(Math.Max(img.Width, ((int)sSize.Width) + 20), nTextHeight + img.Height + 20, PixelFormat.Format32bppPArgb);
			Graphics gfxTitle = Graphics.FromImage(bmpTitle);
			
			gfxTitle.FillRectangle(Brushes.Black, 0, 0, bmpTitle.Width, bmpTitle.Height);
			gfxTitle.DrawImageUnscaled(img, (bmpTitle.Width - img.Width) / 2, 0);

			Rectangle rTextRect = new Rectangle(0, img.Height, bmpTitle.Width, bmpTitle.Height - img.Height);

			StringFormat sf = new StringFormat();
			sf.LineAlignment = StringAlignment.Center;
			sf.Alignment = StringAlignment.Center;

			RectangleF r = rTextRect;
			gfxTitle.DrawString(text, font, Brushes.Yellow, r, sf);
			
			gfxTitle.Dispose();
			// The earlier bitmap, if any, is disposed before this assignment.
			ReleaseImage();
			image = bmpTitle;
		}

		#region smartheap stuff
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing)
		{
			// The explicit path releases the cached bitmap, and the finally block still disposes
			// the base if that throws. The finalizer path only calls the base.
			if (disposing)
			{
				try
				{
					ReleaseImage();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
		#endregion smartheap stuff
	}
}
