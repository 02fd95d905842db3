namespace qualelia.Client.View.Plr.ViewObjects.CommandButton
{
    /// <summary>
    /// Chooses when the button's command runs.
    /// </summary>
    public enum CommandButtonEvent
    {
        OnPress,
        OnRelease,
        WhilePressed, // only works when buttonclick is roughly 33ms or longer
    }
}
