using System.Collections.Generic;
using System.IO;
using qualelia;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using qualelia.IoConfiguration.Sinumerik;

/// <summary>
/// What the Sinumerik module page (SinumerikModuleControl) and its Symbol cell editor call on built classes
/// that hold it in another form: the CPU type of the module's connection, the configuration without some
/// modules, its Diagnostics tab and its NC variable browser (NckVariableEditForm) given the page and a slot.
/// </summary>
internal static class SinumerikModuleCalls
{
    extension(iocbmv module)
    {
        /// <summary>
        /// The CPU type of the module's S7 connection (the SinumerikConfig of a Sinumerik S7 drive kind,
        /// iocbdn); Undefined for a module without one.
        /// </summary>
        public S7CPUType iogc => ((iocalv)module as iocbdn)?.SinumerikConfig?.CPUType ?? S7CPUType.Undefined;
    }

    extension(iocagx configuration)
    {
        /// <summary>The client's view of the configuration without the modules of the given numbers.</summary>
        public CIoConfig ioccp(int[] skipModules) => configuration.CreateConfiguration(false, skipModules);
    }

    extension(SinumerikDiagnoseControl diagnostics)
    {
        /// <summary>
        /// Shows the module on the Diagnostics tab; the page hands its channel direction where the tab takes
        /// a signal filter it only keeps: its grids list all of the module's signals.
        /// </summary>
        public void SetModule(IoModule module, iocahb direction) => diagnostics.SetModule(module, SignalFilter.All);
    }

    extension(NckVariableEditForm browser)
    {
        /// <summary>
        /// Sets the browser up for the page: its module (its software version picks the templates) and which
        /// signals the page's selected tab lists (the analog or the digital ones, else all).
        /// </summary>
        public void Initialize(SinumerikModuleControl page)
        {
            SinumerikModuleControl.SignalTab tab = page.GetSelectedSignalTab();
            using (NckSignalsControl panel = new NckSignalsControl())
            {
                panel.Module = page.GetConfigModule() as iocalv;
                panel.Filter = tab == SinumerikModuleControl.SignalTab.Analog ? NckSignalsControl.SignalFilter.Analog
                    : tab == SinumerikModuleControl.SignalTab.Digital ? NckSignalsControl.SignalFilter.Digital
                    : NckSignalsControl.SignalFilter.None;
                browser.Initialize(panel);
            }
        }

        /// <summary>Shows a slot of the page (its name and NC variable); a variable applied goes into the slot.</summary>
        public void LoadSignal(iocbmp slot) => browser.LoadSignal(new NckSlotSignal(slot));
    }
}
