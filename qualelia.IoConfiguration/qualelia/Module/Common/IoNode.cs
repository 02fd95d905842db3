using System;
using System.Collections.Generic;
using qualelia.IoConfiguration;

namespace qualelia.Module.Common
{
    /// <summary>
    /// A module as the FLEX module pages compare it: its name, kind and, per link, the input and
    /// output signals. Made over a module of the I/O configuration, each signal carries its
    /// configuration id (GlobalId), name, unit and current value; a device's own list of the
    /// module's signals is a ModuleIoNode.
    /// </summary>
    public class IoNode
    {
        /// <summary>A signal of a link.</summary>
        public class SignalInfo
        {
            /// <summary>The signal's place on the device: the module's number and the signal's.</summary>
            public SignalId Id { get; set; } = SignalId.Unassigned;

            /// <summary>The id of the configured signal.</summary>
            public SignalId GlobalId { get; set; } = SignalId.Unassigned;

            /// <summary>The name of the device (unit) the signal belongs to, as the device names it; the configured signal is named "DisplayName Name".</summary>
            public string DisplayName { get; set; }

            public string Name { get; set; }

            public string Unit { get; set; }

            public bool Digital { get; set; }

            /// <summary>The last value (NaN: none).</summary>
            public double CurrentValue { get; set; } = double.NaN;
        }

        /// <summary>The signals of one link of the module.</summary>
        public class LinkInfo
        {
            public SignalInfo[] Inputs { get; set; } = new SignalInfo[0];
            public SignalInfo[] Outputs { get; set; } = new SignalInfo[0];
        }

        /// <summary>The module of the configuration the node is made over (null: none).</summary>
        public iocalv Module { get; protected set; }

        public string Name { get; set; }

        public ModuleType Type { get; set; }

        public LinkInfo[] Links { get; set; } = new LinkInfo[0];

        public IoNode()
        {
        }

        /// <summary>The configured module: its links' signals with their ids, names, units and current values.</summary>
        public IoNode(iocalv module)
        {
            Module = module;
            Name = module.Name;
            Type = module.iojn;
            List<LinkInfo> links = new List<LinkInfo>();
            foreach (iocals link in module.Links)
            {
                List<SignalInfo> signals = new List<SignalInfo>();
                foreach (iocbao signal in link.iocag)
                    signals.Add(Configured(signal));
                foreach (iocbao signal in link.iocah)
                    signals.Add(Configured(signal));
                LinkInfo info = new LinkInfo();
                if (link.iocc == iocahb.Output)
                    info.Outputs = signals.ToArray();
                else
                    info.Inputs = signals.ToArray();
                links.Add(info);
            }
            Links = links.ToArray();
        }

        static SignalInfo Configured(iocbao signal)
        {
            double value = double.NaN;
            if (signal.CurrentValue is IConvertible)
            {
                try { value = Convert.ToDouble(signal.CurrentValue); }
                catch (FormatException) { }
            }
            return new SignalInfo { Id = signal.Id, GlobalId = signal.Id, Name = signal.Name, Unit = signal.Unit, Digital = signal.Digital, CurrentValue = value };
        }
    }
}
