/*
 * Builds a tree of NCK variables for one software version from a zip archive held in the
 * resources, and makes filtered copies of it. The constructor creates the "/" root and then reads
 * the archive: a configuration entry fills Modules, Components and Areas, and each XML entry under
 * the version's directory adds leaves. Every variable lands at group/area/module/name below the
 * root, with the folders created on demand by FollowTree. Filter walks the leaves depth-first and
 * rebuilds only the matching ones, together with their ancestor folders, in a new tree.
 */
using System.IO.Compression;
using System.IO;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using qualelia.IoConfiguration.Sinumerik;
using System;

namespace qualelia.Client.IoManager.Sinumerik
{
    class NckVarTree
    {
        /// <summary>
        /// Column given to a variable whose "number" attribute is missing or not an integer.
        /// </summary>
        internal const int UndefinedColumn = -1;

        internal NckVarTree(SinumerikSwVersion _version)
        {
            Version = _version;
            Root = new NckTreeFolder("/", null);
            // Loading runs inside the constructor, so any exception raised while reading the
            // archive comes out of construction.
            LoadEmbeddedXml();
        }

        private void LoadEmbeddedXml()
        {
            using (var stream = new MemoryStream(Properties.Resources.Sinumerik_xml))
            {
                var zip = new ZipArchive(stream, ZipArchiveMode.Read);
                HandleEntryWithName(zip.GetEntry(@"Sinumerik/ini/ncvarIni.xml"), HandleConfigDocument);
                // Versions 26 and 27 share one directory; every other listed version has its own.
                var baseDir = Version == SinumerikSwVersion.Version491
                    ? @"Sinumerik/ncvdb_sw491"
                    : Version == SinumerikSwVersion.Version490 ? @"Sinumerik/ncvdb_sw490"
                    : Version == SinumerikSwVersion.Version48 ? @"Sinumerik/ncvdb_sw48"
                    : Version == SinumerikSwVersion.Version47 ? @"Sinumerik/ncvdb_sw47"
                    : Version == SinumerikSwVersion.Version46 ? @"Sinumerik/ncvdb_sw46"
                    : Version == SinumerikSwVersion.Version45 ? @"Sinumerik/ncvdb_sw45"
                    : Version == SinumerikSwVersion.Version44 ? @"Sinumerik/ncvdb_sw44"
                    : (Version == SinumerikSwVersion.Version26 || Version == SinumerikSwVersion.Version27) ? @"Sinumerik/ncvdb_sw26"
                    : Version == SinumerikSwVersion.Version14 ? @"Sinumerik/ncvdb_sw14"
                    : Version == SinumerikSwVersion.Version74 ? @"Sinumerik/ncvdb_sw74"
                    : (Version == SinumerikSwVersion.Undefined ? "(???)" : "(???)");
                // Entries are matched by path prefix, so files in subdirectories of the version
                // directory are read too.
                foreach (var entry in zip.Entries.Where(z => z.FullName.StartsWith(baseDir)))
                {
                    string filename = entry.Name;
                    // The ".mdb.xml" test must come first because such names also end with ".xml";
                    // files with any other ending are skipped.
                    if (filename.EndsWith(".mdb.xml"))
                    {
                        HandleEntryWithName(entry, HandleProgramvarIni);
                    }
                    else if (filename.EndsWith(".xml"))
                    {
                        HandleEntryWithName(entry, HandleNormalVarIni);
                    }
                }
            }
        }// loadEmbeddedXml()
    
        internal static void HandleEntryWithName(
            ZipArchiveEntry entry,
            Action<string, XDocument> handleEntryWithName)
        {
            // The handler gets the entry name without its last extension, e.g. "MCIS_TOOL.mdb.xml"
            // becomes "MCIS_TOOL.mdb".
            string filename = Path.GetFileNameWithoutExtension(entry.Name);
            using (Stream entryContent = entry.Open())
            {
                // The whole entry is parsed before the handler runs, and the stream is closed once
                // the handler returns.
                XDocument xmlDoc = XDocument.Load(entryContent);
                handleEntryWithName(filename, xmlDoc);
            }
        }
        
        private void HandleConfigDocument(string filename, XDocument doc)
        {
            HandleConfig(doc);
        }

        private void HandleConfig(XDocument doc)
        {
            foreach (var grp in doc.Root.Elements())
            {
                // A group without a "name" attribute makes Value throw; names not listed here are
                // ignored.
                switch (grp.Attribute("name").Value)
                {
                    case "BAUSTEIN": Modules = ReadComponents(grp); break;
                    case "Components": Components = Enums(grp); break;
                    case "Units": Areas = ReadComponents(grp); break;
                    case "Types": break;
                    case "NichtProToolKonvertierbar": break;
                    case "NichtProToolKonvBer": break;
                }
            }
        }


        private void HandleProgramvarIni(string filename, XDocument doc)
        {

            // Worked example: "MCIS_TOOL.mdb" splits to "MCIS_TOOL", and Substring(4) leaves
            // "TOOL" as the group; a name part shorter than four characters makes Substring throw.
            HandlePrgOrSrvVarIni(Path.GetFileName(filename).Split('.')[0].Substring(4), doc);
        }

        private void HandleNormalVarIni(string filename, XDocument xDoc)
        {
            foreach (XElement event_variable in xDoc.Root.Elements())
            {
                string Attr(string name) => event_variable.Attribute(name)?.Value;

                string varName = Attr("name");
                int number;
                // A missing or non-numeric number falls back to UndefinedColumn (-1), whereas
                // program files throw on a bad column.
                int col = int.TryParse(Attr("number"), out number) ? number : UndefinedColumn;
                NckDataType varType = MapVarType.DecodeVarType(Attr("type"));
                NckArea area = MapAreaType.DecodeAreaName(Attr("area"));
                NckModule moduleEnum;
                // A missing "module" attribute gives null, which fails TryParse and so throws as
                // an unknown module.
                if (!Enum.TryParse(Attr("module"), out moduleEnum))
                    throw new SinumerikException("Unknown module/Baustein: " + Attr("module") + ")");
                string group = filename.Substring(4); // e.g. MCIS_AREA -> AREA
                AddVariable(group, area, moduleEnum, varName, col, varType);
            }
        }

        private void HandlePrgOrSrvVarIni(string filename, XDocument doc)
        {
            foreach (XElement e in doc.Root.Elements())
            {
                // Each element needs Bereich, Baustein, VarName, VarTyp and Spalte children; a
                // missing one makes Value throw.
                string areaName = e.Element("Bereich").Value;
                NckArea area = MapAreaType.DecodeAreaName(areaName);
                string moduleName = e.Element("Baustein").Value;
                NckModule moduleEnum;
                if (!Enum.TryParse(moduleName, out moduleEnum))
                    throw new SinumerikException("Unknown module/Baustein: " + moduleName + ")");
                string varName = e.Element("VarName").Value;
                NckDataType varType = MapVarType.DecodeVarType(e.Element("VarTyp").Value);
                int col;
                if (!int.TryParse(e.Element("Spalte").Value, out col))
                    throw new SinumerikException("Unable to parse column: " + e.Element("Spalte").Value);
                // The name was already cut to its group part by HandleProgramvarIni.
                string group = filename;
                AddVariable(group, area, moduleEnum, varName, col, varType);
            }
        }


        /// <summary>
        /// A variable whose name already exists in its module folder, as a variable or a subfolder,
        /// makes the folder's name dictionary throw.
        /// </summary>
        private void AddVariable(string group, NckArea area, NckModule module, string varName, int col, NckDataType varType)
        {
            var parent = GetModuleFolder(group, area, module);
            var item = new NckTreeItem(varName, parent)
            {
                Area = area,
                Module = module,
                Column = col,
                VariableType = varType,
            };

            parent.AddVariable(item);
        }

        private NckTreeFolder GetModuleFolder(string group, NckArea area, NckModule module)
        {
            // FollowTree creates any missing folder on this path and throws a SinumerikException
            // if a segment names an existing leaf.
            return Root.FollowTree(new string[] { group, area.ToString(), module.ToString() });
        }

        /// <summary>Creates a copy of the tree holding only the variables whose path contains the filter text.</summary>
        internal NckTreeFolder Filter(string filter)
        {
            var newRoot = new NckTreeFolder(Root.Name, null);
            // Maps each original folder to its copy so that every folder is copied only once; the
            // root is mapped up front and ends the recursion below.
            var copies = new Dictionary<NckTreeFolder, NckTreeFolder>() { { Root, newRoot } };

            void CopyItem(NckTreeFolder item)
            {
                // Missing ancestors are copied first, from the top down, so parentCopy exists
                // before the item is added under it.
                while (!copies.ContainsKey(item.Parent))
                    CopyItem(item.Parent);
                NckTreeFolder parentCopy = copies[item.Parent];
                // Leaves are not put into copies because nothing is ever placed beneath them.
                if (item.IsLeaf)
                {
                    parentCopy.AddVariable(new NckTreeItem(item, parentCopy));
                    return;
                }
                NckTreeFolder folderCopy = parentCopy.AddNewSubFolder(item.Name);
                copies.Add(item, folderCopy);
            }

            // Case-insensitive substring test on the full path, so a folder name that matches
            // takes in every variable below it; an empty filter keeps all leaves. Copies go into
            // the new tree, so the enumeration over the original is not disturbed.
            foreach (NckTreeFolder item in FindItems(i => i.Path.ToUpperInvariant().Contains(filter.ToUpperInvariant()), Root))
            {
                CopyItem(item);
            }
            return newRoot;
        }

        /// <summary>
        /// Lazy depth-first walk in Items order, which lists subfolders before variables; folders
        /// are never yielded themselves, so the filtered tree holds only folders that lead to a
        /// match.
        /// </summary>
        private IEnumerable<NckTreeFolder> FindItems(Func<NckTreeFolder, bool> predicate, NckTreeFolder folder)
        {
            foreach (NckTreeFolder item in folder.Items)
            {
                if (item.IsLeaf)
                {
                    if (predicate(item))
                        yield return item;
                }
                else
                {
                    foreach (NckTreeFolder subItem in FindItems(predicate, item))
                        yield return subItem;
                }
            }
        }

        private List<string> Enums(XElement e)
        {
            return e.Elements()
                .Select(n => n.Attribute("name").Value).ToList();
        }

        /// <summary>
        /// Duplicate names make ToDictionary throw, and a missing or non-integer "value" makes
        /// int.Parse throw.
        /// </summary>
        private Dictionary<string, int> ReadComponents(XElement e)
        {
            return e.Elements().ToDictionary(
                n => n.Attribute("name").Value,
                n => int.Parse(n.Attribute("value").Value));
        }
        
        #region properties

        internal SinumerikSwVersion Version { get; private set; }
        /// <summary>
        /// Filter reads Root when called, so a replaced root is what gets filtered.
        /// </summary>
        internal NckTreeFolder Root { get; set; }
        internal Dictionary<string, int> Modules { get; private set; }
        internal List<string> Components { get; private set; }
        internal Dictionary<string, int> Areas { get; private set; }
        
        #endregion
    }
}
