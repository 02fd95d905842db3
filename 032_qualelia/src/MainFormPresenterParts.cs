using qualelia.Client.IoManager;

/// <summary>
/// What the presenters ask the main window (MainForm is iomjp): IOUI, the shared context menu items over the window's
/// menu items (iomjp.apt), and Controller, its view of the computers of the tree.
/// </summary>
internal static class MainFormPresenterParts
{
    static IOManagerUI s_ui;
    static iomkz s_items;
    static readonly ComputerController s_controller = new ComputerController();

    extension(iomjp)
    {
        public static IOManagerUI IOUI
        {
            get
            {
                if (iomjp.apt != null && iomjp.apt != s_items)
                {
                    s_items = iomjp.apt;
                    s_ui = new IOManagerUI(s_items);
                }
                return s_ui;
            }
        }

        public static ComputerController Controller => s_controller;
    }
}
