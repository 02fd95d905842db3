/*
 * A named node of the toolbox library tree that holds folders and controls. Children live in a
 * private list exposed read-only; Add keeps it sorted by name, while loading appends items in file
 * order. Saving and loading mirror each other: Name, then Children containing Folder and Control
 * elements, each of which recurses into the item's own format.
 */
using System;
using System.Collections.Generic;
using System.Security.AccessControl;
using System.Xml;
using qualelia.Client.View.Plr.Designer.Serialization;
using qualelia.Client.View.Plr.Properties;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.Designer.Toolbox.Library
{
    internal class LibraryFolder : LibraryItem
    {
        public IList<LibraryItem> Children
        {
            get
            {
                // Callers get a read-only wrapper, so changes go only through Add and RemoveItem.
                return children.AsReadOnly();
            }
        }

        private readonly List<LibraryItem> children = new List<LibraryItem>();

        public void Add(LibraryItem libraryItem)
        {
            children.Add(libraryItem);
            // The whole list is re-sorted on every add.
            SortItems(children);
        }

        public void RemoveItem(LibraryItem removedItem)
        {
            // Removes the item from this folder and then from every nested folder, wherever it
            // sits in the tree.
            children.Remove(removedItem);
            foreach (LibraryItem child in Children)
            {
                LibraryFolder folder = child as LibraryFolder;
                if (folder != null)
                {
                    folder.RemoveItem(removedItem);
                }
            }
        }

        public override void SaveToXml(IViewHost3 viewHost3, XmlTextWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "Name", Name);
            xmlOut.WriteStartElement("Children");
            // Items that are neither folders nor controls are not written.
            foreach (LibraryItem child in children)
            {
                LibraryFolder libraryFolder = child as LibraryFolder;
                if (libraryFolder != null)
                {
                    xmlOut.WriteStartElement("Folder");
                    libraryFolder.SaveToXml(viewHost3, xmlOut);
                    xmlOut.WriteEndElement();
                }
                LibraryControl libraryControl = child as LibraryControl;
                if (libraryControl != null)
                {
                    xmlOut.WriteStartElement("Control");
                    libraryControl.SaveToXml(viewHost3, xmlOut);
                    xmlOut.WriteEndElement();
                }
            }
            xmlOut.WriteEndElement();
        }

        public override void LoadFromXml(IViewHost3 viewHost3, XmlElement node)
        {
            Name = XmlHelper.LoadElementString(node, "Name");
            XmlElement child = node["Children"];
            if (child == null)
            {
                return;
            }
            // Unknown element names are ignored. Nothing is sorted here, so the order in the file
            // is kept.
            foreach (XmlNode xmlNode in child)
            {
                switch (xmlNode.Name)
                {
                    case "Folder":
                        LibraryFolder libraryFolder = new LibraryFolder();
                        libraryFolder.LoadFromXml(viewHost3, (XmlElement)xmlNode);
                        children.Add(libraryFolder);
                        break;
                    case "Control":
                        LibraryControl libraryControl = new LibraryControl();
                        libraryControl.LoadFromXml(viewHost3, (XmlElement)xmlNode);
                        children.Add(libraryControl);
                        break;
                }
            }
        }

        /// <summary>
        /// Depth-first: a folder's controls are yielded in child order before those of the next
        /// sibling. Folders themselves are not yielded.
        /// </summary>
        public IEnumerable<LibraryControl> CollectAllControls()
        {
            foreach (LibraryItem item in Children)
            {
                LibraryControl control = item as LibraryControl;
                if (control != null)
                {
                    yield return control;
                }

                LibraryFolder folder = item as LibraryFolder;
                if (folder != null)
                {
                    foreach (LibraryControl itemInFolder in folder.CollectAllControls())
                    {
                        yield return itemInFolder;
                    }
                }
            }
        }

        private static void SortItems(List<LibraryItem> items)
        {
            // Ordinal comparison puts uppercase before lowercase, so "Zeta" sorts before "alpha".
            // A null Name sorts before any string.
            items.Sort((a, b) => String.Compare(a.Name, b.Name, StringComparison.Ordinal));
        }
    }
}
