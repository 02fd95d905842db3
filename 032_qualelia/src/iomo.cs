using System;

/// <summary>
/// The server search button of the multistation server browser: the network search button whose
/// click is the ServerBrowseButton event; Standard while it searches the local subnet only.
/// </summary>
public class iomo : NetworkSearchButton
{
    public event EventHandler ServerBrowseButton
    {
        add { SearchClick += value; }
        remove { SearchClick -= value; }
    }

    public bool Standard => !SearchOutside;
}
