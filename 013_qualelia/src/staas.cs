/// <summary>
/// A tab of the status window. visible is true when the window is shown and this tab is the
/// selected one.
/// </summary>
internal interface staas
{
	/// <summary>The server connection came up (or its acquisition state changed).</summary>
	void stac(bool visible);
	/// <summary>The server connection was lost.</summary>
	void stab(bool visible);
	/// <summary>The tab is being shown.</summary>
	void stah();
	/// <summary>The tab is being hidden.</summary>
	void stai();
}
