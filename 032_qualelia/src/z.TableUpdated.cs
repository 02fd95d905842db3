using System;

public partial class z
{
    /// <summary>The grid read the signals of its module again (iombw).</summary>
    public event Action TableUpdated;
}
