/*
 * Lists the actions a command button can run, from closing and switching layouts to setting
 * channel values, connecting to servers, and changing language or display style.
 */
namespace qualelia.Client.View.Plr.ViewObjects.CommandButton
{
    public enum CommandButtonType
    {
        Close,
        SwitchLayout,
        CmdLine,
        ActivateApp,
        Print,
        PulseDigChannel,
        Pause,
        Resume,
        SetChannelValue,
        ReloadLayout,
        OpenUserMgmt,
        ConnectToPDAServer,
        ConnectToHDServer,
        ChangeLanguage,
        ActivateDesignMode,
        ChangeWindowState,
        ChangeDisplayStyle,
    }
}
