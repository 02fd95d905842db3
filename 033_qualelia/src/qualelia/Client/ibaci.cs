/*
 * Keeps the docking windows of one ClientInstanceControl. The service creates and records an ibacj
 * per registered control, hands out copies of its list and disposes every recorded window. Each
 * ibacj places its control in a Content added to the parent's docking manager, with a visibility
 * flag kept in step by its own Show and Hide and by the manager's events. Between InitializeWindow
 * and RestoreWindow, Show, Hide and ShowInFullScreen go through the parent's SetShowInFullScreen
 * instead of the manager.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Docking;
using qualelia.Client.View;

namespace qualelia.Client
{
	/// <summary>
	/// DockingWindows usually need the clientinstancecontrol. current design is that it is the first argument.
	/// </summary>
	class ibaci: IDockingService, IDisposable
	{
		readonly ClientInstanceControl _parent;

		readonly List<ibacj> _windows = new List<ibacj>();

		public ibaci(ClientInstanceControl parent)
		{
			this._parent = parent;
		}

		public IDockingWindow RegisterControl(string a_sWindowId, Control a_oControl, string a_sTitle, Image a_oIcon, State a_eDefaultState, Size size)
		{
			ibacj w = new ibacj(_parent, a_sWindowId, a_oControl, a_sTitle, a_oIcon, a_eDefaultState, size);
			_windows.Add(w);
			return w;
		}

		public List<ibacj> GetWindows()
		{
			// Returns a copy, so callers cannot add or remove windows from the registry.
			return new List<ibacj>(_windows);
		}

		public void Dispose()
		{
			foreach (ibacj wnd in _windows)
				wnd.Dispose();
			_windows.Clear();
		}

	}

	public class ibacj: IDockingWindow, IDisposable
	{
		protected ClientInstanceControl _parent;
		protected string _contentId;
		protected readonly ImageList _imageList = new ImageList();
		protected Control _control;
		protected Content _dockingContent;

		#region Members
		protected bool _fullscreen;
		protected bool _visible;
		/// <summary>
		/// True while Show or Hide drive the docking manager themselves, so the shown and hidden
		/// handlers ignore the events those calls raise.
		/// </summary>
		protected bool _settingVisible;
		/// <summary>
		/// Set by InitializeWindow and cleared by RestoreWindow; while set, visibility changes go
		/// through the parent instead of the docking manager.
		/// </summary>
		protected bool _initialized;
		#endregion Members

		#region Properties
		public string DockingTitle { get { return _dockingContent.Title; } }

		public DockingService DockingService { get { return _parent.DockingService; } }

		#endregion Properties

		#region Public Methods

		public void Initialize() //goes on the tabpage then
		{
			_dockingContent.Control = new Control(); // just something to remove the original control to the contents
		}

		public void InitializeWindow()
		{
			_initialized = true;
		}

		public void RestoreWindow()
		{
			if (!_initialized)
				return;
			_initialized = false;
			// Whatever Content.Control holds now is disposed below, so Initialize is expected to
			// have put its placeholder there.
			Control placeholder = _dockingContent.Control;
			_dockingContent.Control = _control;
			// Reapplies the visibility recorded while initialized, so the manager matches _visible
			// again.
			if (_visible)
				DockingService.ShowContent(_dockingContent);
			else
				DockingService.HideContent(_dockingContent);
			placeholder.Dispose();
		}

		#endregion Public Methods

		#region IDockable Implementation

		public string Id { get { return _contentId; } }

		public Control Control { get { return _control; } }

		public Content DockingContent { get { return _dockingContent; } }

		//implementing IDockable
		public bool ShowInFullScreen
		{
			get { return _fullscreen; }
			set
			{
				if (_fullscreen != value)
				{
					_fullscreen = value;
					// Outside the initialized mode only the flag is stored.
					if (_initialized)
						_parent.SetShowInFullScreen(null);
				}
			}
		}

		public void Show()
		{
			if (IsVisible())
				return;
			if (!_initialized)
			{
				// Bracketing the manager call keeps OnMainContentShown from raising VisibleChanged
				// a second time; SetVisible raises it once.
				_settingVisible = true;
				DockingService.ShowContent(_dockingContent);
				_dockingContent.BringToFront();
				SetVisible(true);
				_settingVisible = false;
			}
			else
			{
				SetVisible(true);
				_parent.SetShowInFullScreen(this);
			}

		}

		public void Hide()
		{
			if (!IsVisible())
				return;
			if (!_initialized)
			{
				_settingVisible = true;
				DockingService.HideContent(_dockingContent);
				SetVisible(false);
				_settingVisible = false;
			}
			else
			{
				SetVisible(false);
				_parent.SetShowInFullScreen(null);
			}

		}

		public bool IsVisible()
		{
			return _visible;
		}

		private void SetVisible(bool value)
		{
			if (_visible != value)
			{
				_visible = value;
				VisibleChanged?.Invoke(this, new EventArgs());
			}
		}

		public event EventHandler VisibleChanged;

		#endregion IDockable Implementation

		#region IWindow Implementation


		private void OnContentVisibleChanged(object sender, EventArgs e)
		{
			// Reads this window's own Content whatever content raised the event, and raises
			// VisibleChanged even if the value did not change.
			_visible = _dockingContent.Visible;
			VisibleChanged?.Invoke(this, new EventArgs());
		}

		// note: does not get triggered by other Content::Visible change handlers (from this manager -> is thus general purpose)
		private void OnMainContentHidden(Content content, EventArgs e)
		{
			if (content != _dockingContent) return;
			if (_settingVisible) return;
			if (_visible)
				SetVisible(false);
		}

		// note: does not get triggered by other Content::Visible change handlers (from this manager -> is thus general purpose)
		private void OnMainContentShown(Content content, EventArgs e)
		{
			if (content != _dockingContent) return;
			if (_settingVisible) return;
			if (!_visible)
				SetVisible(true);
		}
		#endregion

		#region Constructor
		public ibacj(ClientInstanceControl parent, string contentId, Control control, string title, Image icon, State defaultstate, Size size)
		{
			_parent = parent;
			_dockingContent = new Content((DockingManager)DockingService, control, title);
			_control = control;
			_contentId = contentId; //needed for serialization and window management

			// Each dimension that is zero or negative falls back to the content's own DisplaySize;
			// for example, (300, 0) keeps width 300.
			Size s = new Size(size.Width > 0 ? size.Width : _dockingContent.DisplaySize.Width,
				size.Height > 0 ? size.Height : _dockingContent.DisplaySize.Height);
			_dockingContent.DisplaySize = s;

			if (icon != null)
			{
				_imageList.Images.Add(icon);
				_dockingContent.ImageList = _imageList;
				_dockingContent.ImageIndex = 0;
			}
			DockingService.Contents.Add(_dockingContent);

			// manage visible flag
			DockingService.ContentHidden += OnMainContentHidden;
			DockingService.ContentShown += OnMainContentShown;
			DockingService.ContentVisibleChanged += OnContentVisibleChanged;
		}
		#endregion

		public void Dispose()
		{
			_control.Dispose();
			_imageList.Dispose();
		}
	}
}
