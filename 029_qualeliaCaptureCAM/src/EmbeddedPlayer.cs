/*
 * Extends CCPlayer with a NoDelay flag and a few members that return fixed results: -1 from
 * CopyLastImage and null from GetErrorImage. Its Dispose runs ReleaseEmbeddedPlayer first and then
 * CCPlayer's Dispose, which performs the player's release once.
 */
using System.Windows.Forms;
using System.Drawing;

using System.Drawing.Imaging;
using qualelia.CaptureCAM.Exceptions;
using qualelia.CaptureCAM.Utility;

namespace qualelia.CaptureCAM
{
	public class EmbeddedPlayer : CCPlayer
	{
		protected bool bNoDelay = false;

		#region constructor / destructor
		public EmbeddedPlayer() : base()
		{
			// If the body throws, base.Dispose(true) calls CCPlayer's Dispose directly, which
			// releases the player and disposes the control.
			bool failed = true;

			try
			{
				bNoDelay = false;
				failed = false;
			}
			finally
			{
				if (failed)
					base.Dispose(true);
			}
		}

		public bool NoDelay
		{
			get { return bNoDelay; }
			set { bNoDelay = value; }
		}

		public void SkipTo(long timestamp)
		{
		}

		public unsafe int CopyLastImage(byte* pBuffer, int bufSize, long* pTimestamp)
		{
			return -1;
		}

		public Bitmap GetErrorImage(int width, int height)
		{
			return null;
		}



		#endregion Constructors

		#region smartheap stuff
		private void ReleaseEmbeddedPlayer()
		{
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing)
		{
			// The finally block still runs the base disposal if the embedded release throws.
			if (disposing)
			{
				try
				{
					ReleaseEmbeddedPlayer();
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
