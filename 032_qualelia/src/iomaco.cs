using System;

/// <summary>
/// The connection tab of the Sinumerik module page (SinumerikModuleControl): the built Sinumerik
/// connection page SinumerikConfigControl as the page's connection editor iomacf takes it: iosa shows the
/// module's connection, iosb stores the edits into it, iosc makes it read only; ioma is raised when the
/// connection mode changes (the page's PortChanged). The page reads its connection from a module that is a
/// Sinumerik S7 drive kind (iocbdn, its SinumerikConfig); a module that is none has no connection to show
/// or store, and the tab stays as it is.
/// </summary>
internal class iomaco : SinumerikConfigControl, iomacf
{
    private iocbdn shown;

    public event EventHandler ioma
    {
        add { PortChanged += value; }
        remove { PortChanged -= value; }
    }

    public void iosa(iocbmv module)
    {
        shown = (iocalv)module as iocbdn;
        if (shown != null)
            SetConfiguration(shown);
    }

    public void iosb()
    {
        if (shown != null)
            GetConfiguration();
    }

    public void iosc(bool readOnly) => SetReadOnly(readOnly);
}
