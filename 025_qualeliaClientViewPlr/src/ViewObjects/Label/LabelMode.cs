namespace qualelia.Client.View.Plr.ViewObjects.Label
{
    /// <summary>
    /// Sets what text a label shows.
    /// </summary>
    public enum LabelMode
    {
        Static,     //shows a static text
        Dynamic,    //show a dynamic text
        Time,       //show time
        SystemInfo  //show system info
    }
}
