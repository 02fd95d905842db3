/*
 * PlrViewHost3 is the host wrapper that PlrView gives its children. Most members pass straight
 * through to the outer host. GetService answers for the container, PlrView, locked-sublayout and
 * designing services itself and forwards everything else. IsPartOfLockedSubLayout combines the
 * outer host's answer with the lock state of any tabbed layouts inside the PLR view.
 */
using System;
using qualelia.Client.View;
using qualelia.Client.Data;
using System.Windows.Forms;

namespace qualelia.Client.View.Plr
{
	class PlrViewHost3 : IViewHost3, ILockedSubLayoutService, IDesigningProvider
	{
		public IViewHost3 BaseHost => host3;

		public ITimeSynchronizer TimeSynchronizer => ((IViewHost) host3).TimeSynchronizer;

		public IDataProvider DataProvider => ((IViewHost)host3).DataProvider;

		public ImageList GetChannelImageList()
		{
			return ((IViewHost) host3).GetChannelImageList();
		}

        public string GetChannelIdFromClipboard(IDataObject dataObject)
        {
            return ((IViewHost) host3).GetChannelIdFromClipboard(dataObject);
        }

        public void Style(object control)
		{
			((IViewHost) host3).Style(control);
		}

        #region IViewHost3 Members
        public string HelpNamespace => ((IViewHost) host3).HelpNamespace;

        public IChannelTree CreateChannelTree()
		{
			return ((IViewHost2) host3).CreateChannelTree();
		}
        #endregion

		private IViewHost3 host3;
		private PlrView plrView;
		public PlrViewHost3(IViewHost3 host3, PlrView plrView)
		{
			// A null outer host is rejected here, which is also how PlrView fails when its host is
			// not an IViewHost3.
			if(host3 == null) { throw new NullReferenceException(); }
			this.host3 = host3;
			this.plrView = plrView;
		}

		#region ILockedSubLayoutService Members

		/// <summary>
		/// True if the outer host says the whole PLR view is in a locked sub-layout, or if any
		/// direct child TabbedLayouts with LockSubLayouts set holds the view in one of its tabs.
		/// </summary>
		public bool IsPartOfLockedSubLayout(IView view)
		{
			ILockedSubLayoutService service = host3.GetService(typeof(ILockedSubLayoutService)) as ILockedSubLayoutService;
			if(service != null)
			{
				if(service.IsPartOfLockedSubLayout(plrView))
				{
					return true;
				}
			}

			foreach(var obj in plrView.ViewInstances)
			{
				qualelia.Client.View.Plr.ViewObjects.TabbedLayout.TabbedLayouts layout = obj.View as qualelia.Client.View.Plr.ViewObjects.TabbedLayout.TabbedLayouts;
				if(layout != null)
				{
					if(layout.settings.LockSubLayouts && layout.IsViewInOneOfTheTabs(view))
					{
						return true;
					}
				}
			}
			return false;
		}

		#endregion

		#region IViewHost3 Members


		/// <summary>
		/// The four interface types handled here stop the request from reaching the outer host; all
		/// other types are answered by it.
		/// </summary>
		public object GetService(Type type)
		{
			if(type == typeof(IViewContainer))
			{
				return plrView;
			}
			if(type == typeof(PlrView))
			{
				return plrView;
			}

            if (type == typeof(ILockedSubLayoutService))
			{
				return this;
			}
			if(type == typeof(IDesigningProvider))
			{
				return this;
			}
			return host3.GetService(type);
		}

        #endregion

		#region IDesigningProvider Members

		/// <summary>
		/// The recursive form asks the manager, which looks beyond this view; otherwise only this
		/// view's designer state counts.
		/// </summary>
		public bool IsDesigning(bool bRecursive)
		{
			if(bRecursive)
			{
				return plrView.PlrManager.IsDesigning();
			}
			else
			{
				return plrView.Designer.IsInDesignMode;
			}
		}

        #endregion
    }
}
