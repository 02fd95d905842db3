namespace ChangeCfg
{
	/// <summary>
	/// Start mode of a Windows service, numbered as the "Start" DWORD of its registry key, which
	/// PdaServiceControl casts to and from.
	/// </summary>
	public enum ServiceStartType
	{
		Boot = 0,
		System = 1,
		Automatic = 2,
		Manual = 3,
		Disabled = 4
	}
}
