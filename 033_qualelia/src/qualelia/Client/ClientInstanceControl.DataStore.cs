// The data store settings of ClientInstanceControl (ClientInstanceControl.3.cs, moved here unchanged but
// for "partial"): the dialog ibagn and its pages are built with the archiver group; until that group
// builds, the client's data store menu entry opens nothing.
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
