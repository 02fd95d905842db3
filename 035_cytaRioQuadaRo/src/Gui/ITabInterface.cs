namespace cytaRio.Shared.Gui.Forms
{
    /// <summary>
    /// A tab of the status monitor's window: told when the server connection starts or stops,
    /// when its visibility changes, and when it is shown or closed.
    /// </summary>
    public interface ITabInterface
    {
        void ActualizeStartStop();
        void ActualizeVisibility();
        void Show(bool showTab);
        void Close(bool closeTab);
    }
}
