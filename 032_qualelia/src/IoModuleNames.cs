using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;

/// <summary>
/// Readable names of the module, link and grid menu classes that the OPC module page uses: the
/// module's type, whether it is disabled, its analog and binary items (signals), a link's binary
/// signals as IoSignal, the menu of a grid's right click.
/// </summary>
public static class IoModuleNames
{
    extension(iocalv module)
    {
        public ModuleType ModuleType => module.iojn;

        public bool IsDisabled() => !module.Enabled;

        /// <summary>The module's analog signals (all, or only the active ones), of the configuration the module is in.</summary>
        public iocbao[] GetAnalogItems(ConfigurationType type, bool activeOnly) => Items(module, true, activeOnly);

        public iocbao[] GetBinaryItems(ConfigurationType type, bool activeOnly) => Items(module, false, activeOnly);
    }

    extension(iocals link)
    {
        public IoSignal[] BinarySignals => link.iocah.OfType<IoSignal>().ToArray();
    }

    extension(GridContextMenuEventArgs e)
    {
        public ContextMenuStrip Menu => e.TopMenu;
    }

    /// <summary>The signals of all links; an array of OPC items (iocamk[]) when all of them are.</summary>
    static iocbao[] Items(iocalv module, bool analog, bool activeOnly)
    {
        List<iocbao> found = new List<iocbao>();
        foreach (iocals link in module.Links)
            foreach (iocbao signal in analog ? link.iocag : link.iocah)
                if (signal.Active || !activeOnly)
                    found.Add(signal);
        Type element = found.Count > 0 && found.All(s => s is iocamk) ? typeof(iocamk) : analog ? typeof(iocbap) : typeof(iocbao);
        iocbao[] items = (iocbao[])Array.CreateInstance(element, found.Count);
        found.CopyTo(items);
        return items;
    }
}
