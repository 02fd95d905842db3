using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using qualelia;
using qualelia.IoConfiguration;

// The text import of the I/O manager (iocch), the counterpart of the text export (IoConfigurationCalls.ioccn):
// modules with their signals, and the signal groups with their members.
public partial class iocagx
{
    /// <summary>Asked for each imported module whose number an existing module holds (imported, existing): what to do.</summary>
    public event Func<iocalv, iocalv, iocagv> ModuleImportConflict;

    /// <summary>Asked once with the names of the imported signal groups that exist already: take them over (Yes) or keep them (No).</summary>
    public event Func<IEnumerable<string>, iocagw> GroupImportConflict;

    /// <summary>
    /// Reads a text file of the export (ioccn) into the configuration; withGroups also takes its signal
    /// groups. Cancel from a conflict question ends the import; what was imported before stays.
    /// </summary>
    public void iocch(string fileName, bool withGroups)
    {
        List<string[]> lines = File.ReadAllLines(fileName).Where(l => l.Length != 0).Select(l => l.Split('\t')).ToList();
        Dictionary<string, iocaaw> groups = new Dictionary<string, iocaaw>();
        iocalv module = null;
        iocaaw group = null;
        foreach (string[] f in lines)
        {
            if (f[0] == "Module" && f.Length >= 5)
            {
                group = null;
                if (module != null && !ImportModule(module))
                    return;
                ModuleType type;
                if (!Enum.TryParse(f[3], out type))
                    throw new InvalidDataException("Unknown module type: " + f[3]);
                module = NewModule(type);
                module.ModuleNr = int.Parse(f[1]);
                module.Name = f[2];
                module.Enabled = f[4] != "0";
                if (f.Length >= 6)
                    module.Links[0].iocj = new PhysId(uint.Parse(f[5]));
            }
            else if (f[0] == "Group" && f.Length >= 2)
            {
                if (module != null && !ImportModule(module))
                    return;
                module = null;
                int slash = f[1].LastIndexOf('/');
                group = new iocaaw(f[1].Substring(slash + 1));
                iocaaw parent;
                if (slash > 0 && groups.TryGetValue(f[1].Substring(0, slash), out parent))
                    parent.iocd(group, parent.ioct.Count);
                groups[f[1]] = group;
            }
            else if (f[0] == "" && f.Length >= 3 && module != null)
                AddSignal(module.Links[0], f);
            else if (f[0] == "" && f.Length >= 3 && group != null)
                group.iocv.Add(this.iocb(SignalId.Parse(f[1])));
        }
        if (module != null && !ImportModule(module))
            return;
        if (withGroups)
            ImportGroups(groups);
        ioci(true);
    }

    private static void AddSignal(iocals link, string[] f)
    {
        bool digital = f.Length > 3 && f[3] == "Digital";
        SignalId id = SignalId.Parse(f[1]);
        iocbao signal = digital ? new iocbao() : new iocbap();
        signal.Name = f[2];
        signal.SignalNr = (int)id.SignalNr;
        signal.Digital = digital;
        DataType type;
        if (!digital && f.Length > 3 && Enum.TryParse(f[3], out type))
            signal.iogt = type;
        signal.Unit = f.Length > 4 ? f[4] : "";
        signal.Active = f.Length <= 5 || f[5] != "0";
        signal.Comment1 = f.Length > 6 ? f[6] : "";
        signal.Comment2 = f.Length > 7 ? f[7] : "";
        signal.Link = link;
        if (digital)
            link.iocah = link.iocah.Concat(new[] { signal }).ToArray();
        else
            link.iocag = link.iocag.Concat(new[] { (iocbap)signal }).ToArray();
    }

    /// <summary>Adds an imported module at its link's address, asking ModuleImportConflict when its number is taken; false: the import is cancelled.</summary>
    private bool ImportModule(iocalv module)
    {
        iocalv existing = ioca(module.ModuleNr);
        if (existing != null)
        {
            iocagv answer = ModuleImportConflict?.Invoke(module, existing) ?? iocagv.Skip;
            switch (answer)
            {
                case iocagv.Cancel:
                    return false;
                case iocagv.Skip:
                case iocagv.Ask:
                    return true;
                case iocagv.Replace:
                    this.iocaa(existing);
                    AddNewModule(module);
                    RebindGroups(iocc, existing);
                    return true;
                case iocagv.AddWithNew:
                    module.ModuleNr = CreateModule(module.iojn).ModuleNr;
                    break;
                case iocagv.AddWithOld:
                    existing.ModuleNr = CreateModule(existing.iojn).ModuleNr;
                    break;
            }
        }
        AddNewModule(module);
        return true;
    }

    /// <summary>Points the group members that are signals of a replaced module at the signals of the same id now in the configuration.</summary>
    private void RebindGroups(List<iocaaw> groups, iocalv replaced)
    {
        foreach (iocaaw g in groups)
        {
            for (int i = 0; i < g.iocv.Count; i++)
                if (g.iocv[i] != null && g.iocv[i].Link != null && g.iocv[i].Link.ioca == replaced)
                    g.iocv[i] = this.iocb(g.iocv[i].Id);
            RebindGroups(g.ioct, replaced);
        }
    }

    private void ImportGroups(Dictionary<string, iocaaw> groups)
    {
        List<string> taken = groups.Keys.Where(k => !k.Contains('/') && iocc.Exists(g => g.iocn == k)).ToList();
        iocagw answer = taken.Count == 0 ? iocagw.Yes : GroupImportConflict?.Invoke(taken) ?? iocagw.No;
        if (answer == iocagw.Cancel)
            return;
        foreach (iocaaw g in groups.Values)
            g.iocv.RemoveAll(s => s == null);
        foreach (KeyValuePair<string, iocaaw> g in groups.Where(p => !p.Key.Contains('/')))
        {
            int index = iocc.FindIndex(o => o.iocn == g.Key);
            if (index < 0)
                iocc.Add(g.Value);
            else if (answer == iocagw.Yes)
                iocc[index] = g.Value;
        }
    }
}
