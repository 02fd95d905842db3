namespace qualelia.Client.View.Plr.ViewObjects.NStatePicture
{
    /// <summary>
    /// Sets how the picture is fitted into the control.
    /// </summary>
    internal enum SizeMode
    {
        Center,   //Picture will be shown in original size and aligned at center
        Fit,      //Picture will be scaled to max size
        Stretch,  //Picture will be stretched
    }
}
