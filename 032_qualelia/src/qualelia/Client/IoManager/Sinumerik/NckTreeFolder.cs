using System;
using System.Collections.Generic;
using System.Linq;

namespace qualelia.Client.IoManager.Sinumerik
{
    // A Tree-like structure containing variables (leafs) or folders. 
    // Names must be unique within each folder.
    public class NckTreeFolder
    {
        /// <summary>
        /// The parent is held weakly, so a child keeps no ancestor alive. Once a parent is
        /// collected, Parent returns null and Path is shortened.
        /// </summary>
        private WeakReference<NckTreeFolder> parent = null;
        /// <summary>
        /// Subfolders are kept in front of the variables in Items; this counts them and marks where
        /// the next folder is inserted.
        /// </summary>
        private int numberOfFolders = 0;

        internal NckTreeFolder(string name, NckTreeFolder parent, bool isLeaf = false)
        {
            this.name = name;
            // IsRoot is fixed here; a folder whose parent is collected later still reports false.
            this.isRoot = (parent == null);
            this.isLeaf = isLeaf;
            this.parent = new WeakReference<NckTreeFolder>(parent);
        }

        #region properties

        /// <summary>The name of this folder or variable</summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>True if this instance is the root folder of a Tree. If true, 'Parent' will always be null.</summary>
        public bool IsRoot
        {
            get { return isRoot; }
        }

        /// <summary>True if this instance is a variable (leaf). If true, 'Items' will be empty.</summary>
        public bool IsLeaf
        {
            get { return isLeaf; }
        }

        /// <summary>All sub-folders and variables of this instance.</summary>
        internal IEnumerable<NckTreeFolder> Items
        {
            get { return items; }
        }

        /// <summary>The 'Items' property as a modifiable list.</summary>
        private List<NckTreeFolder> Folders
        {
            get
            {
                return (items as List<NckTreeFolder>);
            }
        }

        /// <summary>The parent folder (or null).</summary>
        public NckTreeFolder Parent
        {
            get
            {
                NckTreeFolder result;
                return (this.parent.TryGetTarget(out result)) ? result : null;
            }
        }

        /// <summary>Adds a new (not-existing) subfolder.</summary>
        internal NckTreeFolder AddNewSubFolder(string name)
        {
            // Folders and variables share one name space, so a variable name also blocks a folder
            // of the same name.
            if (subFolders.ContainsKey(name))
                throw new SinumerikException("There's already a child node named \"" + name + "\"");
            NckTreeFolder newFolder = new NckTreeFolder(name, this);
            // Inserting at numberOfFolders keeps all folders first, in the order they were added,
            // followed by the variables.
            Folders.Insert(numberOfFolders++, newFolder);
            subFolders.Add(name, newFolder);
            return newFolder;
        }
        
        /// <summary>The full path of this folder / variable.</summary>
        public string Path
        {
            get
            {
                if (Parent != null) return Parent.Path + "/" + Name;
                else return this.Name;
            }
        }

        /// <summary>The number of variables directly contained in this folder.</summary>
        internal int Count
        {
            // Items minus folders; for example 5 items with 2 subfolders gives 3 variables.
            get { return this.Items.Count() - numberOfFolders; }
        }
        #endregion

        internal void AddVariable(NckTreeItem variable)
        {
            // Appended after all subfolders; the name check comes from subFolders.Add, which
            // throws on a duplicate after the list has already grown.
            Folders.Add(variable);
            subFolders.Add(variable.Name, variable);
        }

        internal NckTreeFolder FollowTree(params string[] path) 
        {
            return FollowTree(path != null ? path.AsEnumerable() : null);
        }

        internal NckTreeFolder FollowTree(IEnumerable<string> pathParts)
        {
            if (pathParts == null) throw new ArgumentNullException("pathParts");

            // The sequence is enumerated several times and Skip re-enumerates it at each level, so
            // a deep path costs quadratic work.
            int count = pathParts.Count();
            if (count == 0)
                return this;

            string pathPart = pathParts.First();

            if (count == 1)
            {
                NckTreeFolder folder;
                if (subFolders.TryGetValue(pathPart, out folder))
                {
                    // A leaf of the same name stops the path instead of being replaced or
                    // shadowed.
                    if (folder is NckTreeItem)
                        throw new SinumerikException("Expected a folder, but found a leaf: " + folder.Path);
                    return folder;
                }
                else
                {
                    return AddNewSubFolder(pathPart);
                }
            }
            else
            {
                var folder = FollowTree(new string[] { pathPart });
                return folder.FollowTree(pathParts.Skip(1));
            }
        }
        
        
        #region NecessaryProperties&Variables
        private readonly Dictionary<string, NckTreeFolder> subFolders = new Dictionary<string, NckTreeFolder>();
        private readonly IEnumerable<NckTreeFolder> items = new List<NckTreeFolder>();
        private readonly string name;
        private readonly bool isRoot, isLeaf;
        #endregion
    }
}
