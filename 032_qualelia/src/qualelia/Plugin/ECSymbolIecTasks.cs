using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml;

namespace qualelia.Plugin
{
    /// <summary>
    /// The content of an EtherCAT configuration's symbol file (the client's copy iocud.iocg, brought in line with the
    /// server by iocud.ioib) as the TwinCAT request page's EtherCAT slot drop-down (CtxEthercatSymbolDropDown) shows
    /// it: the master (ECMaster) with its items. One per file (the drop-down is handed the file, iomhd.ioma.ioca).
    /// Config reads the copy (again when it changed or when forced); ConfigTime: the copy's time read.
    /// The copy is XML: nested Item elements (Name, Image, and TypeId for a container), the first top level one the master:
    ///   &lt;EtherCAT&gt;&lt;Item Name="Master" Image="0"&gt;&lt;Item Name="Inputs" Image="1" TypeId="464062306"&gt;&lt;Item Name="Var1" Image="2"/&gt;...
    /// </summary>
    public class ECSymbolIecTasks
    {
        static readonly ConditionalWeakTable<iocud, ECSymbolIecTasks> tasks = new ConditionalWeakTable<iocud, ECSymbolIecTasks>();
        readonly iocud file;
        bool read;

        ECSymbolIecTasks(iocud file)
        {
            this.file = file;
        }

        public static implicit operator ECSymbolIecTasks(iocud file)
        {
            return file == null ? null : tasks.GetValue(file, f => new ECSymbolIecTasks(f));
        }

        public CSymbolECItem ECMaster { get; private set; }

        public DateTime ConfigTime { get; private set; }

        public void Config(bool force)
        {
            file.ioib(force);
            DateTime time = File.Exists(file.iocg) ? File.GetLastWriteTimeUtc(file.iocg) : DateTime.MinValue;
            if (read && !force && time == ConfigTime)
                return;
            read = true;
            ConfigTime = time;
            ECMaster = null;
            if (time == DateTime.MinValue)
                return;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(file.iocg);
                XmlElement master = doc.DocumentElement?.SelectSingleNode("Item") as XmlElement;
                if (master != null)
                    ECMaster = Read(master, null);
            }
            catch (Exception ex)
            {
                file.ioic(false, ex.Message);
            }
        }

        static CSymbolECItem Read(XmlElement e, CSymbolECItem parent)
        {
            CSymbolECItem item = e.HasAttribute("TypeId") ? new CSymbolECProcess { TypeId = uint.Parse(e.GetAttribute("TypeId")) } : new CSymbolECItem();
            item.Name = e.GetAttribute("Name");
            item.Parent = parent;
            int image;
            item.ImageIndex = int.TryParse(e.GetAttribute("Image"), out image) ? image : 0;
            foreach (XmlNode child in e.ChildNodes)
                if (child is XmlElement c && c.Name == "Item")
                    item.Children.Add(Read(c, item));
            return item;
        }
    }
}
