/*
 * Shows a borderless layered splash window whose whole image, status text included, is drawn into
 * a bitmap and pushed with UpdateLayeredWindow instead of being painted normally. On load it uses
 * the first splash_*.png in the base directory whose name parses into a text rectangle and
 * alignment, plus an optional font and colour; otherwise it falls back to the bundled splash.png.
 * Each status change draws the text onto a fresh copy of the background. Another thread may set
 * Status, which is marshalled with Invoke, and EndSplash, which the 500 ms timer polls before
 * closing the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using qualelia.Utility.Win32;
using qualelia.Utility;
using qualelia.Logging;

namespace qualelia
{
	internal class SplashForm : Form
	{
		private Timer timerEndSplash;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Set from another thread through EndSplash and read by the timer on the UI thread.
        /// </summary>
        private bool _bEndSplash;

        private Bitmap _background = null;
		private string _statusText = "Starting...";
		private RectangleF _alignmentRect;

		// custom splash screen
		private StringFormat _textFormat;
		/// <summary>
		/// The last composed bitmap shown in the window; it is replaced on each status change and
		/// released in Dispose.
		/// </summary>
		private Bitmap mainGraphics = null;

		public SplashForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.timerEndSplash = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timerEndSplash
            // 
            this.timerEndSplash.Enabled = true;
            this.timerEndSplash.Interval = 500;
            this.timerEndSplash.Tick += new System.EventHandler(this.timerEndSplash_Tick);
            // 
            // SplashForm
            // 
            this.AccessibleDescription = "";
            this.AccessibleName = "";
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(531, 370);
            this.ControlBox = false;
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(87)))), ((int)(((byte)(87)))), ((int)(((byte)(86)))));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SplashForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);

		}

		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if (mainGraphics != null)
				{
					mainGraphics.Dispose();
					mainGraphics = null;
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The form closes on the first tick after EndSplash becomes true, so closing can lag by up
		/// to one 500 ms interval.
		/// </summary>
		private void timerEndSplash_Tick(object sender, EventArgs e)
		{
			// check state
			if ( _bEndSplash ) 
			{
				timerEndSplash.Enabled = false; //we enable it at the initial time
				this.Close();
			}
		}

		/// <summary>
		/// Locked on the form so a loader thread can set the flag while the UI timer reads it.
		/// </summary>
		public bool EndSplash
		{
			get 
			{ 
				lock( this ) 
				{ 
					return _bEndSplash;  
				} 
			}
			set 
			{ 
				lock( this ) 
				{ 
					_bEndSplash = value;  
				}
			}
		}

		/// <summary>
		/// A value set before the image is loaded is only stored, and OnLoad draws it later.
		/// </summary>
		public string Status
		{
			set
			{
				// can be called from other thread, so use delegate
				if (InvokeRequired)
					Invoke(new EndSplashDelegate(SetStatus), value);
				else
					SetStatus(value);
			}
		}

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // WS_EX_LAYERED is required for UpdateLayeredWindow; without it the alpha image
                // from UpdateBitmap would not appear.
                cp.ExStyle |= 0x00080000; //WS_EX_LAYERED
                return cp;
            }
        }

        protected override void OnLoad(EventArgs eventargs)
		{
			base.OnLoad(eventargs);
			// The image must be loaded first, because SetStatus returns early while _background is
			// null.
			LoadSplashImage();
			SetStatus( _statusText );
		}

		private void LoadSplashImage()
		{
			string baseDir = qualelia.Utility.CPath.GetAbsolutePath("");
			string[] files = System.IO.Directory.EnumerateFiles(baseDir, "splash_*.png").ToArray();
			foreach (string file in files)
			{
				try
				{
					// A name such as splash_10_20_300_40_L gives x 10, y 20, width 300, height 40
					// and alignment L; tokens 6 to 11 can add a font name, a size in hundredths of
					// a point, style letters and R, G, B.
					string[] tokens = System.IO.Path.GetFileNameWithoutExtension(file).Split('_');
					if (tokens.Length < 6) continue; //not enough info in filename

					int x, y, width, height;
					if (!int.TryParse(tokens[1], out x)) continue;
					if (!int.TryParse(tokens[2], out y)) continue;
					if (!int.TryParse(tokens[3], out width)) continue;
					if (!int.TryParse(tokens[4], out height)) continue;

					// The window is resized to the image, so the size set in InitializeComponent
					// is kept only by the fallback.
					_alignmentRect = new Rectangle(x, y, width, height);
					_background = new Bitmap(file);
					Size = new Size(_background.Width, _background.Height);

					// A text area 20 pixels high or less is kept to a single line.
					_textFormat = height <= 20 ? new StringFormat(StringFormatFlags.NoWrap) : new StringFormat();
					switch (tokens[5])
					{
						case "L":
							_textFormat.Alignment = StringAlignment.Near;
							break;
						case "R":
							_textFormat.Alignment = StringAlignment.Far;
							break;
						default:
							_textFormat.Alignment = StringAlignment.Center;
							break;
					}
					_textFormat.LineAlignment = StringAlignment.Center;
					_textFormat.Trimming = StringTrimming.EllipsisWord;

					// Font configuration (optional)
					if (tokens.Length >= 12)
					{
						try
						{
							string fontName = tokens[6];
							int fontSize;
							// A token that is not a number here moves on to the next file through
							// the outer foreach.
							if (!int.TryParse(tokens[7], out fontSize)) continue;
							string fontStyles = tokens[8];
							FontStyle fontStyle = FontStyle.Regular;
							if (fontStyles.Contains("B")) fontStyle |= FontStyle.Bold;
							if (fontStyles.Contains("I")) fontStyle |= FontStyle.Italic;
							// The size is in hundredths of a point, so 1050 gives 10.5 pt.
							Font = new Font(fontName, fontSize * 0.01f, fontStyle);

							int r, g, b;
							if (!int.TryParse(tokens[9], out r)) continue;
							if (!int.TryParse(tokens[10], out g)) continue;
							if (!int.TryParse(tokens[11], out b)) continue;
							ForeColor = Color.FromArgb(r, g, b);
						}
						catch (Exception ex)
						{
							qualeliaLogger.DebugFormat("Splash screen: Failed to load font from file {0}: {1}", file, ex);
						}
					}

					qualeliaLogger.DebugFormat("Splash screen: Loaded custom splash screen {0}", file);
					// The first file that loads is used and any later matches are ignored.
					return;
				}
				catch (Exception ex)
				{
					// A file that cannot be opened as an image is logged and the next candidate is
					// tried.
					qualeliaLogger.DebugFormat("Splash screen: Failed to load image {0}: {1}", file, ex);
				}
			}

			// use standard splash screen:
			_background = MultiLanguage.GetBitmap("splash.png");
			_alignmentRect = new RectangleF(58, 232, 415, 45);
			_textFormat = new StringFormat();

			_textFormat.Alignment = StringAlignment.Center;
			_textFormat.LineAlignment = StringAlignment.Center;
			_textFormat.Trimming = StringTrimming.EllipsisWord;
		}

		/// <summary>
		/// Drawing onto a copy of the background keeps earlier status text from piling up; the copy
		/// is then pushed to the window.
		/// </summary>
		private void SetStatus(string text)
		{
			_statusText = text;

			if (_background == null) return;

			Bitmap newBmp = new Bitmap(_background);
			using (Graphics g = Graphics.FromImage(newBmp))
			{
				g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
				using (Brush b = new SolidBrush(ForeColor))
				{
					g.DrawString(_statusText, Font, b, _alignmentRect, _textFormat);
				}
			}
			UpdateBitmap(newBmp, 255);

			// The previous bitmap is disposed only after the new one has been shown.
			if (mainGraphics != null) mainGraphics.Dispose();
			mainGraphics = newBmp;
		}

		private void UpdateBitmap(Bitmap bitmap, byte alpha)
		{
			// UpdateLayeredWindow with AC_SRC_ALPHA needs per-pixel alpha, so any other pixel
			// format is rejected before any GDI resource is created.
			if (bitmap.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppArgb)
				throw new ApplicationException("The bitmap must be 32ppp with alpha-channel.");

			IntPtr screenDc = WindowsAPI.GetDC(IntPtr.Zero);
			IntPtr memDc = WindowsAPI.CreateCompatibleDC(screenDc);
			IntPtr hBitmap = IntPtr.Zero;
			IntPtr oldBitmap = IntPtr.Zero;

			try
			{
				// GetHbitmap creates a GDI bitmap that the finally block must delete.
				hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));
				oldBitmap = WindowsAPI.SelectObject(memDc, hBitmap);

				SIZE size = new SIZE(bitmap.Width, bitmap.Height);
				POINT pointSource = new POINT(0, 0);
				POINT topPos = new POINT(Left, Top);
				BLENDFUNCTION blend = new BLENDFUNCTION
				{
					BlendOp = (byte)WindowsAPI.BlendModes.AC_SRC_OVER,
					BlendFlags = 0,
					SourceConstantAlpha = alpha,
					AlphaFormat = (byte)WindowsAPI.BlendFlags.AC_SRC_ALPHA
				};

				// Sets the window's image at its current Left and Top; an alpha of 255 leaves the
				// per-pixel alpha unscaled.
				WindowsAPI.UpdateLayeredWindow(Handle, screenDc, ref topPos, ref size, memDc, ref pointSource, 0, ref blend, UpdateLayeredWindowFlags.ULW_ALPHA);
			}
			finally
			{
				// The old bitmap is selected back into the memory DC before hBitmap is deleted,
				// because a bitmap still selected into a DC should not be deleted.
				WindowsAPI.ReleaseDC(IntPtr.Zero, screenDc);
				if (hBitmap != IntPtr.Zero)
				{
					WindowsAPI.SelectObject(memDc, oldBitmap);
					WindowsAPI.DeleteObject(hBitmap);
				}
				WindowsAPI.DeleteDC(memDc);
			}
		}

		private delegate void EndSplashDelegate(string text);
	}
}
