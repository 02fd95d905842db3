using System;
using System.Windows.Forms;

namespace qualelia.S7Adb
{
    /// <summary>
    /// Use in a using block so the previous cursor comes back even if the work throws.
    /// </summary>
    class WaitCursor : IDisposable
    {
        // Constructor saves the previous cursor and changes to Wait.
        public WaitCursor() 
        {
            savedCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
        }

        Cursor savedCursor;

        #region IDisposable Members

        // Dispose restores the saved cursor.
        public void Dispose()
        {
            Cursor.Current = savedCursor;
        }

        #endregion
    }
}
