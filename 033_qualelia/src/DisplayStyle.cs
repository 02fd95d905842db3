/// <summary>
/// Window style of the client (ClientInstanceControl.WorkspacesAndDisplayStyle.cs, HostCommandHandler.cs): ibaa the
/// default (the configuration defines none), ibab normal (Escape), ibac fullscreen, ibad kiosk,
/// ibae presenter, ibaf full area over all monitors, ibag viewer (scrollbars and moveable from
/// the configuration). Menu items carry the value in their Tag.
/// </summary>
public enum ibaas
{
    ibaa,
    ibab,
    ibac,
    ibad,
    ibae,
    ibaf,
    ibag
}

/// <summary>
/// Handler of AdjustableNumericUpDown.BeforeIncrement; it may rewrite e.Increment before the value
/// moves.
/// </summary>
public delegate void ibamn(object sender, UpDownEventArgs e);
