using System;
using System.Collections.Generic;
using qualelia.IoConfiguration;

namespace qualelia.Client
{
    /// <summary>The add panel of the module pages (AddPanel, iomw) under the name the TCnet symbol module page uses.</summary>
    internal class AddSignalsPanel : qualelia.Controls.AddPanel
    {
    }

    /// <summary>The texts of the I/O manager's module pages by their names (iomf).</summary>
    internal static class Messages
    {
        public static string SelectSymbols => iomf.ioma("SelectSymbols");
        public static string BrowserOverwiteSignals => iomf.ioma("BrowserOverwiteSignals");
        public static string NoMoreFreeSignalsExpand => iomf.ioma("NoMoreFreeSignalsExpand");
        public static string NoMoreFreeSignals => iomf.ioma("NoMoreFreeSignals");
        public static string TCNetItfSettingsNull => iomf.ioma("TCNetItfSettingsNull");
    }

    /// <summary>
    /// A link of a module as the symbol module pages see it: its master parameters are those of the connection
    /// it reads through (a TCnet symbol module's D-server).
    /// </summary>
    internal class IOLink
    {
        public IOLinkParam MasterParams { get; set; }

        public static implicit operator IOLink(iocals link)
        {
            if (link == null)
                return null;
            return new IOLink { MasterParams = new IOLinkParam { Settings = (link.ioca as TCNetSymModule)?.Settings } };
        }
    }

    /// <summary>The parameters of a link's master: its settings object.</summary>
    internal class IOLinkParam
    {
        public object Settings { get; set; }
    }

    /// <summary>The properties of the configuration document shown with a module's.</summary>
    internal class IOConfigDocProperties
    {
    }

    /// <summary>The properties of a TCnet configuration document: the scan block its symbols are proposed from.</summary>
    internal class TCNetConfigDocProperties : IOConfigDocProperties
    {
        public int ScanBlock { get; set; }
    }

    /// <summary>The kinds of signal a module's grids show.</summary>
    internal static class IOSignal
    {
        public enum Type { Analog, Digital }
    }

    /// <summary>The signal grids' rows of a module: the signals of its input and output links.</summary>
    internal static class IOModuleGridRows
    {
        /// <summary>The rows of the input grid: the analog (or digital) signals of the module's input links.</summary>
        public static iocbao[] GetInputGridRows(this iocalv module, IOSignal.Type type, bool includeInactive)
            => type == IOSignal.Type.Analog ? module.iocj(iocahb.Input, includeInactive) : Digital(module, iocahb.Input, includeInactive);

        /// <summary>The rows of the output grid: the analog (or digital) signals of the module's output links.</summary>
        public static iocbao[] GetOutputGridRows(this iocalv module, IOSignal.Type type, bool includeInactive)
            => type == IOSignal.Type.Analog ? module.iocj(iocahb.Output, includeInactive) : Digital(module, iocahb.Output, includeInactive);

        static iocbao[] Digital(iocalv module, iocahb direction, bool includeInactive)
        {
            List<iocbao> rows = new List<iocbao>();
            foreach (iocals link in module.Links)
                if (link.iocc == direction)
                    foreach (iocbao signal in link.iocah)
                        if (includeInactive || signal.Active)
                            rows.Add(signal);
            return rows.ToArray();
        }
    }

    /// <summary>The signal tree's symbol types.</summary>
    internal static class SignalTreeType
    {
        /// <summary>A symbol of a task's signal tree (a TCnet symbol module takes none: AddSignalsToModule adds nothing).</summary>
        public class IOSymbol
        {
        }
    }
}

// The namespace of the I/O configuration's resources, which the TCnet symbol module page names in a using; the page
// reads its texts through qualelia.Client.Messages, so it holds no type the page uses.
namespace qualelia.IoConfiguration.Resources { internal static class NamespaceMarker { } }
