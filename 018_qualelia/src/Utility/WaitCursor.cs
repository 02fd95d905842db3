/*
 * Shows the wait cursor from construction until Dispose, then restores the cursor current before,
 * so a using block scopes it.
 */
using System;
using qualelia.IoConfiguration;

namespace qualelia.Utility
{
	internal class WaitCursor : IDisposable
	{
		System.Windows.Forms.Cursor savedCursor;
		
		public WaitCursor()
		{
			savedCursor = System.Windows.Forms.Cursor.Current;
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
		}

		public void Dispose()
		{
			System.Windows.Forms.Cursor.Current = savedCursor;
		}
	}
}
