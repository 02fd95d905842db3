using System;

namespace qualelia.Client
{
	// Members of the view area that ClientInstanceControl calls by the names it has no readable
	// counterpart for (ht.ibaat, ht.ibaar, ht.ibaas).
	public partial class RecorderContainer
	{
		/// <summary>The client's view host, which the views made in the view area's panels (the digital meters) get.</summary>
		internal qualelia.Client.View.IViewHost ViewHost { get { return clientInstanceControl?.ServiceHost; } }

		/// <summary>
		/// Holds the view refresh off while a modal dialog of the client is open (ShowServerDialog
		/// calls it with true before the dialog and with false in its finally block). Releasing it
		/// lets the timer run again only if Start had switched it on.
		/// </summary>
		internal void ibaat(bool suspend)
		{
			refreshTimer.Enabled = !suspend && refreshTimerIsEnabled;
		}

		/// <summary>Fullscreen button of the view area: fullscreen, or back to normal when it is already on.</summary>
		internal void ibaar()
		{
			clientInstanceControl.ToggleDisplayStyle(global::ibaas.ibac);
		}

		/// <summary>Presentation button of the view area: presenter style, or back to normal when it is already on.</summary>
		internal void ibaas()
		{
			clientInstanceControl.ToggleDisplayStyle(global::ibaas.ibae);
		}
	}

	public partial class ClientInstanceControl
	{
		/// <summary>Display style chosen from the view area; choosing the active style again returns to normal (see SetDisplayStyle).</summary>
		internal void ToggleDisplayStyle(global::ibaas style)
		{
			SetDisplayStyle(style);
		}
	}
}
