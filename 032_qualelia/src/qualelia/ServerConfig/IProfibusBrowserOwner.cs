namespace qualelia.ServerConfig
{
    /// <summary>The page holding a PROFIBUS browser (DpmsDeviceControl): the browser asks it for fresh data of the slave it shows.</summary>
    internal interface IProfibusBrowserOwner
    {
        void RequestUpdate();
    }
}
