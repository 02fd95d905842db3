using System;

/// <summary>Argument of a server status change event.</summary>
public class stap : EventArgs
{
}

/// <summary>Argument of a server information event.</summary>
public class star : EventArgs
{
}

/// <summary>Argument of a server notification event.</summary>
public class stat : EventArgs
{
}

/// <summary>Display style of the client; staa when server and client settings differ.</summary>
public enum stav
{
	staa = 0,
}
