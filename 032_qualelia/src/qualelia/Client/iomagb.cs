/*
 * Extends `iomjl` with a "Connection" tab hosting an `iomaga`. On each `iomag` call the tab is
 * kept at index 1 and `iomdb` at index 2. `iomax` loads the control from `iomcz`, `iomay` saves it
 * before the base runs, and `ionk` passes on the read-only state.
 */
using Crownwood.DotNetMagic.Controls;
using qualelia.Utility;

namespace qualelia.Client
{
	internal class iomagb : iomjl
	{
		private iomaga connControl;

		private TabPage connectionPage;

		public iomagb()
		{
			connControl = new iomaga();
		}

		protected override void iomag(bool reload)
		{
			base.iomag(reload);
			if (connectionPage == null)
			{
				connectionPage = new TabPage(global::iomf.ioma("Connection"), connControl, iomcv.ImageList, 89);
				iomcv.TabPages.Insert(1, connectionPage);
			}
			else if (iomcv.TabPages.IndexOf(connectionPage) != 1)
			{
				if (iomcv.TabPages.Contains(connectionPage))
				{
					iomcv.TabPages.Remove(connectionPage);
				}
				iomcv.TabPages.Insert(1, connectionPage);
			}
			if (iomcv.TabPages.Contains(iomdb) && iomcv.TabPages.IndexOf(iomdb) != 2)
			{
				iomcv.TabPages.Remove(iomdb);
				iomcv.TabPages.Insert(2, iomdb);
			}
		}

		public override void iomax(object sender, object e)
		{
			base.iomax(sender, e);
			connControl.ioma(iomcz);
		}

		public override void iomay()
		{
			// Runs before the base so the control's values are already in the config when the base
			// processes it.
			connControl.iomb();
			base.iomay();
		}

		protected override void ionk()
		{
			base.ionk();
			connControl.ioma(iomcz.IsReadOnly);
		}
	}
}
