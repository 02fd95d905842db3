using System.Collections;
using System.Collections.Generic;

namespace qualelia.IoConfiguration
{
    // The HPCi address book as its symbol browser shows it: devices, their control systems and epochs; an
    // epoch's signals grouped by the KKS name parts into sections (KName) and groups (KKName). The time
    // classes are epochs of CC100 signals, one per HPCi link. iocaay reads them from the local copy.

    /// <summary>A device of the HPCi address book: its control systems.</summary>
    public class HPCiDevice
    {
        public HPCiDevice(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public HPCiControlSystem[] ControlSystems { get; internal set; } = new HPCiControlSystem[0];
    }

    /// <summary>A control system of a device: its epochs.</summary>
    public class HPCiControlSystem
    {
        public HPCiControlSystem(string name, HPCiDevice device)
        {
            Name = name;
            Device = device;
        }

        public string Name { get; }
        public HPCiDevice Device { get; }
        public HPCiEpch[] Epchs { get; internal set; } = new HPCiEpch[0];
    }

    /// <summary>One epoch of an HPCi signal list; its signals are sorted into sections and groups on first Load().</summary>
    public class HPCiEpch
    {
        private readonly List<CHPCiSignal> signals;

        public HPCiEpch(string name, HPCiControlSystem controlSystem, List<CHPCiSignal> signals)
        {
            Name = name;
            ControlSystem = controlSystem;
            this.signals = signals ?? new List<CHPCiSignal>();
        }

        public string Name { get; }

        /// <summary>The control system of the epoch; null for a time class.</summary>
        public HPCiControlSystem ControlSystem { get; }

        public HPCiSection[] Sections { get; private set; } = new HPCiSection[0];
        public bool IsLoaded { get; private set; }

        /// <summary>Sorts the signals by KName into sections and by KKName into their groups, in the order of the list.</summary>
        public void Load()
        {
            if (IsLoaded)
                return;
            List<HPCiSection> sections = new List<HPCiSection>();
            Dictionary<string, HPCiSection> byKName = new Dictionary<string, HPCiSection>();
            foreach (CHPCiSignal signal in signals)
            {
                string kName = signal.KName ?? "";
                HPCiSection section;
                if (!byKName.TryGetValue(kName, out section))
                {
                    byKName[kName] = section = new HPCiSection(kName);
                    sections.Add(section);
                }
                section.Add(signal);
            }
            Sections = sections.ToArray();
            IsLoaded = true;
        }
    }

    /// <summary>The time class of an HPCi link: the epoch of its CC100 signals.</summary>
    public class HPCiTimeClass : HPCiEpch
    {
        public HPCiTimeClass(string name, List<CHPCiSignal> signals) : base(name, null, signals)
        {
        }
    }

    /// <summary>The signals of an epoch with one KName ("": none), in groups by KKName.</summary>
    public class HPCiSection
    {
        private readonly List<HPCiSignalGroup> groups = new List<HPCiSignalGroup>();

        public HPCiSection(string kName)
        {
            KName = kName;
        }

        public string KName { get; }
        public HPCiSignalGroup[] Groups { get { return groups.ToArray(); } }

        internal void Add(CHPCiSignal signal)
        {
            string kkName = signal.KKName ?? "";
            HPCiSignalGroup group = groups.Find(g => g.KKName == kkName);
            if (group == null)
                groups.Add(group = new HPCiSignalGroup(kkName));
            group.Signals.Add(signal);
        }
    }

    /// <summary>The signals of a section with one KKName ("": none).</summary>
    public class HPCiSignalGroup
    {
        public HPCiSignalGroup(string kkName)
        {
            KKName = kkName;
        }

        public string KKName { get; }
        public ArrayList Signals { get; } = new ArrayList();
    }
}
