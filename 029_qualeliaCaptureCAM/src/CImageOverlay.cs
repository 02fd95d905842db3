/*
 * Keeps overlay settings: a key color that defaults to black and an alpha that defaults to 1. The
 * drawing methods do nothing and BeginPaint returns null.
 */
using System.Drawing;

namespace qualelia.CaptureCAM
{
	public class CImageOverlay
	{
		public unsafe CImageOverlay(CCPlayer playerParam, void* pGraph)
		{
			cKeyColor = Color.Black;
			fAlpha = 1;
		}

		#region Interface

		public Color KeyColor
		{
			get { return cKeyColor; }
			set { cKeyColor = value; }
		}

		public float Alpha
		{
			get { return fAlpha; }
			set 
			{ 
				// Values outside 0 to 1 are ignored, so setting 1.5 or -0.1 keeps the previous
				// alpha.
				if (value <= 1 && value >= 0)
					fAlpha = value;
			}
		}

		public void ApplyProperties()
		{
		}

		public Graphics BeginPaint()
		{
			return null;
		}

        public void EndPaint()
		{
		}

        public void Disable()
		{
		}

		#endregion Interface

		private Color cKeyColor;
		private float fAlpha;
	}
}
