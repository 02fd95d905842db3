using System;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Common;
using qualelia.Client;

// Global names ClientInstanceControl gives its docked windows and tool strips (written global::x, so
// an alias cannot stand for them). Each one is the readable class of the tree under that name.

/// <summary>The docking manager of the client window (hu, DockManager).</summary>
public partial class ibadh : qualelia.Client.View.DockingService
{
	public ibadh(ScrollableControl container, VisualStyle style)
		: base(container, style)
	{
	}
}

/// <summary>
/// The docked signal tree of the client (ic): ClientTreeControl. Its ModeChanged, SignalTree and
/// ApplyResources are what the client calls ibaa (event and property) and ibae.
/// </summary>
public class ibabw : ClientTreeControl
{
	public ibabw(ClientInstanceControl clientControl)
		: base(clientControl)
	{
	}
}

/// <summary>The docked archiver status window of the client (ie): ArchiverStatusControl; its Client is what the client calls ibaa.</summary>
public class ibac : ArchiverStatusControl
{
}

/// <summary>The tool strips of the client's tool bar rows (layouts, data store, configuration and ActiveX bars).</summary>
public class CustomToolStrip : ClientToolStrip
{
}

/// <summary>
/// The docked event log of the client (ib): a list of the time and description of each event, with
/// a Clear entry in its context menu. ibad puts the texts into the current language.
/// </summary>
public class ibams : UserControl
{
	private readonly ListView list;
	private readonly ColumnHeader colTime;
	private readonly ColumnHeader colDescription;
	private readonly ToolStripMenuItem stripClear;

	public ibams()
	{
		list = new ListView();
		list.Dock = DockStyle.Fill;
		list.View = System.Windows.Forms.View.Details;
		list.FullRowSelect = true;
		list.HeaderStyle = ColumnHeaderStyle.Nonclickable;
		list.BorderStyle = BorderStyle.None;
		colTime = list.Columns.Add("", 140);
		colDescription = list.Columns.Add("", 400);
		stripClear = new ToolStripMenuItem("", null, (s, e) => list.Items.Clear());
		list.ContextMenuStrip = new ContextMenuStrip();
		list.ContextMenuStrip.Items.Add(stripClear);
		Controls.Add(list);
		ibad();
	}

	/// <summary>Puts the column captions and the Clear entry into the current language.</summary>
	public void ibad()
	{
		colTime.Text = ibalm.ibaa("DateAndTime");
		colDescription.Text = ibalm.ibaa("Description");
		stripClear.Text = ibalm.ibaa("evClear");
	}
}

/// <summary>The client's login dialog (admin login before connecting or stopping the server): ClientLoginForm.</summary>
internal class ibagb : ClientLoginForm
{
	public ibagb(ClientInstanceControl owner, string userName, bool hd, bool fixedUser)
		: base(owner, userName, hd, fixedUser)
	{
	}
}
