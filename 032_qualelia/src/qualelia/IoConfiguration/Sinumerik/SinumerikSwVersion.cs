namespace qualelia.IoConfiguration.Sinumerik
{
    /// <summary>
    /// Software version of a Sinumerik controller: it picks the NC variable definitions the
    /// variable tree (NckVarTree) offers; Undefined (the default) offers none.
    /// </summary>
    public enum SinumerikSwVersion
    {
        Undefined = 0,
        Version14 = 1,
        Version26 = 2,
        Version27 = 3,
        Version44 = 4,
        Version45 = 5,
        Version46 = 6,
        Version47 = 7,
        Version48 = 8,
        Version490 = 9,
        Version491 = 10,
        Version74 = 11,
    }
}
