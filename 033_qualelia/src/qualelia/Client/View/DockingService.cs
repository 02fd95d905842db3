using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Docking;

namespace qualelia.Client.View
{
	/// <summary>
	/// The docking manager of a client window (ibaci shows and hides its docked windows through it).
	/// It also keeps one ContentDescriptor per docked window, which the full screen form
	/// (FullScreenFloatingForm) uses to show the windows as tabs while the client is in full screen.
	/// </summary>
	public class DockingService : DockingManager
	{
		readonly Dictionary<Content, ContentDescriptor> descriptors = new Dictionary<Content, ContentDescriptor>();

		public DockingService(ScrollableControl container, Crownwood.DotNetMagic.Common.VisualStyle style)
			: base(container, style)
		{
		}

		/// <summary>The descriptors of the current contents, in their order; removed contents lose theirs.</summary>
		public List<ContentDescriptor> GetContentDescriptors()
		{
			List<ContentDescriptor> result = new List<ContentDescriptor>();
			foreach (Content content in Contents)
			{
				ContentDescriptor descriptor;
				if (!descriptors.TryGetValue(content, out descriptor))
					descriptors.Add(content, descriptor = new ContentDescriptor(this, content));
				result.Add(descriptor);
			}
			foreach (Content gone in descriptors.Keys.Where(c => !Contents.Contains(c)).ToList())
				descriptors.Remove(gone);
			return result;
		}
	}

	/// <summary>
	/// One docked window as the full screen form sees it. In full screen its control is shown on a
	/// tab page of that form instead of in the docking manager, so the descriptor hides the docked
	/// window and keeps the window's visibility itself until LeaveFullScreen gives the control back.
	/// </summary>
	public class ContentDescriptor
	{
		readonly DockingService manager;
		readonly Control control;
		bool inFullScreen;
		bool fullScreenVisible;

		public ContentDescriptor(DockingService manager, Content content)
		{
			this.manager = manager;
			Content = content;
			control = content.Control;
		}

		public Content Content { get; }

		public string Title => Content.Title;

		public Control Control => control;

		/// <summary>Whether the window gets a tab in full screen; on by default.</summary>
		public bool ShowInFullScreen { get; set; } = true;

		public bool IsVisible()
		{
			return inFullScreen ? fullScreenVisible : Content.Visible;
		}

		public void EnterFullScreen()
		{
			if (inFullScreen)
				return;
			fullScreenVisible = Content.Visible;
			inFullScreen = true;
		}

		/// <summary>While in full screen the window shows on its tab, so the docked window stays hidden.</summary>
		public void UpdateFullScreen()
		{
			if (inFullScreen && Content.Visible)
				manager.HideContent(Content);
		}

		/// <summary>Gives the control back to the docked window and shows it again if it was visible.</summary>
		public void LeaveFullScreen()
		{
			if (!inFullScreen)
				return;
			inFullScreen = false;
			Content.Control = control;
			if (fullScreenVisible)
				manager.ShowContent(Content);
		}

		public void Hide()
		{
			if (inFullScreen)
				fullScreenVisible = false;
			else
				manager.HideContent(Content);
		}
	}
}
