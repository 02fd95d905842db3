using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Client
{
    /// <summary>
    /// Page of the address books of one interface type (AddressbooksControl shows one per type): the
    /// configuration's address book interfaces of the type (PhysId.GetAddressbook(type, n)), each
    /// with its number of connection points and the modules whose links are assigned to it.
    /// </summary>
    public class AddressbookPage : UserControl, IIoInterfaceControl
    {
        private readonly PcInterfaceType type;
        private readonly ListView list;

        public AddressbookPage(PcInterfaceType type)
        {
            this.type = type;
            list = new ListView();
            list.Dock = DockStyle.Fill;
            list.View = System.Windows.Forms.View.Details;
            list.FullRowSelect = true;
            list.Columns.Add(iocah.ioca("Name"), 200);
            list.Columns.Add(iocah.ioca("Links"), 60);
            list.Columns.Add(iocah.ioca("Modules"), 300);
            Controls.Add(list);
        }

        public virtual void UpdateObject(object o, object owner)
        {
            IIoConfigCopyable config = o as IIoConfigCopyable;
            if (config == null)
                return;

            list.BeginUpdate();
            list.Items.Clear();
            // Interface numbers are one byte and need not follow each other.
            for (int nr = 0; nr < 256; nr++)
            {
                iocarg adb = config.GetIoInterface(PhysId.GetAddressbook(type, nr)) as iocarg;
                if (adb == null)
                    continue;
                List<string> modules = new List<string>();
                foreach (iocarf point in adb.iocc)
                    foreach (iocals link in point.iocac)
                        if (link.ioca != null && !modules.Contains(link.ioca.Name))
                            modules.Add(link.ioca.Name);
                foreach (iocarf point in adb.ioce)
                    foreach (iocals link in point.iocac)
                        if (link.ioca != null && !modules.Contains(link.ioca.Name))
                            modules.Add(link.ioca.Name);
                list.Items.Add(new ListViewItem(new string[] { adb.ioccz, adb.iocd.ToString(), string.Join(", ", modules) }));
            }
            list.EndUpdate();
        }

        /// <summary>The page keeps no edits and runs no timer: nothing to stop or store.</summary>
        public virtual void StopUpdate()
        {
        }
    }
}
