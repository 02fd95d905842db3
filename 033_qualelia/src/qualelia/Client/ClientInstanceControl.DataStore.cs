// The data store settings of ClientInstanceControl (from ClientInstanceControl.HdServerAndDocking.cs, unchanged but
// for "partial"): the client's data store menu entry opens the data store dialog ibagn.
using System.Windows.Forms;

namespace qualelia.Client
{
	public partial class ClientInstanceControl
	{
		partial void ShowServerDialog()
		{
			ht.ibaat(true);
			Cursor = Cursors.WaitCursor;
			try
			{
				using (global::ibagn psd = new global::ibagn(hj, this))
				{
					if (psd.ibab)
						return;
					psd.ald = jc;
					psd.ibaa = ibaeu();
					if (psd.ibaa)
					{
						psd.ShowDialog(this);
					}
				}
			}
			finally
			{
				Cursor = Cursors.Default;
				ht.ibaat(false);
			}
		}
	}
}
