using System;
using System.Collections.Generic;
using System.IO;

namespace qualelia.Plugin
{
    /// <summary>
    /// A TwinCAT address book (TwinCATSymbolTable) as the TwinCAT request page's communication variable drop-down
    /// (CTxSymbolDropDown) shows it: its programs and its global variable list as processes, their variables as
    /// children (a global variable of kind CCodesysNodeData.TYPE_KIND_GLOBAL, its fields as its type's members).
    /// AcceptChanges reads the book again when its file changed; ConfigTime: the file's time the processes were made of.
    /// </summary>
    public class CSymbolConfiguration
    {
        readonly TwinCATSymbolTable table;
        bool made;

        public CSymbolConfiguration(TwinCATSymbolTable table)
        {
            this.table = table;
        }

        public List<CSymbolProcess> Processes { get; private set; } = new List<CSymbolProcess>();

        public DateTime ConfigTime { get; private set; }

        /// <summary>Makes the processes anew when the book's file changed since; true when it did.</summary>
        public bool AcceptChanges()
        {
            DateTime time = File.Exists(table.FileName) ? File.GetLastWriteTimeUtc(table.FileName) : DateTime.MinValue;
            if (made && time == ConfigTime)
                return false;
            table.Load();
            List<CSymbolProcess> processes = new List<CSymbolProcess>();
            foreach (TwinCATObjectSymbol o in table.Objects)
            {
                bool global = o.Name.Length == 0;
                CSymbolProcess process = new CSymbolProcess(this, o.Name, o.GetFullSymbolName(), 0, global ? CCodesysNodeData.TYPE_KIND_GLOBAL : 0, TypeOf(o.TypeInfo, 0));
                foreach (TwinCATObjectSymbol child in o.Objects)
                    process.Children.Add(new CSymbolProcess(process, child.Name, child.GetFullSymbolName(), global ? CCodesysNodeData.TYPE_KIND_GLOBAL : 0, child.ImageIndex, TypeOf(child.TypeInfo, 0)));
                foreach (TwinCATVariableSymbol v in o.Variables)
                    process.Children.Add(new CSymbolProcess(process, v.Name, v.GetFullSymbolName(), global ? CCodesysNodeData.TYPE_KIND_GLOBAL : 0, 10, TypeOf(v.TypeInfo, 0)));
                processes.Add(process);
            }
            Processes = processes;
            ConfigTime = time;
            made = true;
            return true;
        }

        static CSymbolType TypeOf(TwinCATTypeInfo info, int kind)
        {
            CSymbolType type = new CSymbolType { Kind = kind };
            if (info != null && info.Fields != null)
                foreach (TwinCATTypeField field in info.Fields)
                    type.Members.Add(new CSymbolMember(field.Name, TypeOf(field.Type, kind)));
            return type;
        }
    }
}
