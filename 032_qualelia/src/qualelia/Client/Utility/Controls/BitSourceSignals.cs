using System;
using System.Collections.Generic;
using System.Linq;
using qualelia.IoConfiguration;

// What the encoder source dialog (qualelia/Client/Utility/Dialogs/BitSourceSignalsForm.Designer.cs, its rows
// BitSourceSignal.cs and signal cell editor BitSourceSignalTreeEdit.cs) calls: the I/O manager's session with
// its configuration, the bits an encoder is read from (digital signals of the configuration's modules), the
// text of an encoder's source bits and the signal tree pop-up (the signal tree form SignalTreeEditForm).
namespace qualelia.Client.Utility.Controls.Grid
{
    /// <summary>The open I/O manager's configuration (Config), as the encoder source dialog reads it.</summary>
    internal class IOManagerSession
    {
        public static IOManagerSession Instance { get; } = new IOManagerSession();

        public iocagx Config => iomjp.ape?.IoConfig;
    }

    internal static class IOManagerSessionCalls
    {
        /// <summary>The digital signal of a module of the configuration with the id, or null.</summary>
        public static CanReadSignal FindCanReadSignal(this iocagx config, SignalId id)
        {
            if (config == null)
                return null;
            foreach (iocalv module in config.ioccm)
                foreach (iocbao signal in module.iocl(iocahb.All, true))
                    if (signal.Id == id)
                        return new CanReadSignal(signal, module);
            return null;
        }

        /// <summary>The client's view of the whole configuration (the signal tree's source).</summary>
        public static CIoConfig CreateConfiguration(this iocagx config) => config.CreateConfiguration(false, new int[0]);
    }

    /// <summary>A bit an encoder can be read from: a digital signal (its id, name, active) of a module (Parent, ParentName).</summary>
    internal class CanReadSignal
    {
        readonly iocbao signal;

        public CanReadSignal(iocbao signal, iocalv module)
        {
            this.signal = signal;
            Parent = new CanReadModule(module);
        }

        public SignalId Id => signal.Id;
        public string Name => signal.Name;
        public bool Active => signal.Active;
        public string ParentName => Parent.Module.Name;
        public CanReadModule Parent { get; private set; }

        public override bool Equals(object obj) => obj is CanReadSignal other && other.signal == signal;

        public override int GetHashCode() => signal.GetHashCode();
    }

    /// <summary>The module of bits an encoder can be read from: its digital signals in order (Signals).</summary>
    internal class CanReadModule
    {
        public CanReadModule(iocalv module)
        {
            Module = module;
        }

        public iocalv Module { get; private set; }

        public CanReadSignal[] Signals => Module.iocl(iocahb.All, true).Select(s => new CanReadSignal(s, Module)).ToArray();
    }

    /// <summary>
    /// The text of an encoder's source bits (the grid cell's value): the signal id of each bit in bit order,
    /// separated by ';', an unassigned bit empty, trailing unassigned bits left out.
    /// </summary>
    internal static class CanReadLinkGenerator
    {
        public static string Create(SignalId[] ids)
        {
            int count = ids.Length;
            while (count > 0 && ids[count - 1] == SignalId.Unassigned)
                count--;
            return string.Join(";", ids.Take(count).Select(id => id == SignalId.Unassigned ? "" : id.ToString()));
        }

        /// <summary>Fills ids from the text; bits the text leaves out or that don't parse are unassigned.</summary>
        public static void Parse(string text, SignalId[] ids)
        {
            string[] parts = (text ?? "").Split(';');
            for (int i = 0; i < ids.Length; i++)
            {
                bool ok = false;
                SignalId id = i < parts.Length && parts[i].Trim().Length > 0 ? SignalId.Parse(parts[i].Trim(), out ok) : SignalId.Unassigned;
                ids[i] = ok ? id : SignalId.Unassigned;
            }
        }
    }
}

namespace qualelia.Client.Utility.Controls
{
    /// <summary>The signal tree pop-up of a grid cell: the signal tree form filled with a configuration (FillTree); IsAccepted: a signal was chosen.</summary>
    internal class SignalTreePopup : global::Configuration.Editors.SignalTreeEditForm
    {
        public void FillTree(CIoConfig configuration, bool ioConfigMode, cytaRio.Shared.Gui.Controls.Tree.SignalTreeFilter filter) => Init(configuration, ioConfigMode, filter);

        public bool IsAccepted => SelectionDone;
    }
}

namespace qualelia.Client.Utility.Controls.Grid
{
    /// <summary>
    /// The I/O manager's text lookup (ResourceHelper) under the name the encoder source dialog's cell editor
    /// calls it by: inside qualelia.* the namespace qualelia.LocalizedStrings would hide the global alias.
    /// </summary>
    internal sealed class LocalizedStrings : global::ResourceHelper
    {
    }
}
