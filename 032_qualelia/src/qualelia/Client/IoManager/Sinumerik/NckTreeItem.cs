/*
 * A leaf of the variable tree that carries one NCK variable's area, module, column, data type and
 * DDE-check flag, and can turn them into an NckVariable. The second constructor rebuilds a leaf
 * under another parent, which is how filtered trees copy variables.
 */
using qualelia.IoConfiguration.Sinumerik;

namespace qualelia.Client.IoManager.Sinumerik
{
    internal class NckTreeItem : NckTreeFolder
    {
        public NckTreeItem(string name, NckTreeFolder parent) : base(name, parent, true)
        {
        }

        /// <summary>
        /// The name is taken from any node, but the other properties only when the source is itself
        /// an NckTreeItem; a plain folder gives a leaf with default area, module, column and type.
        /// </summary>
        public NckTreeItem(NckTreeFolder item, NckTreeFolder parentFolder)
            : this(item.Name, parentFolder)
        {
            var treeItem = item as NckTreeItem;
            if (treeItem != null)
            {
                this.VariableType = treeItem.VariableType;
                this.Area = treeItem.Area;
                this.IsDdeDataTypeChecked = treeItem.IsDdeDataTypeChecked;
                this.Module = treeItem.Module;
                this.Column = treeItem.Column;
            }
        }

        /// <summary>May create a new NckVariable-Object to be placed in a VariableFolder.</summary>
        internal NckVariable CreateInstance()
        {
            // Row and AreaIndex start at 1, IsDdeDataTypeChecked is false whatever this leaf
            // holds, and both Name and TemplateName take the leaf's name.
            return new NckVariable()
            {
                Area = Area,
                AreaIndex = 1,
                Column = Column,
                IsDdeDataTypeChecked = false,
                Module = Module,
                TemplateName = Name,
                Name = Name,
                Row = 1,
                VariableType = VariableType,
            };
        }

        internal NckArea Area { get; set; }
        internal int Column { get; set; }
        internal bool IsDdeDataTypeChecked { get; set; }
        internal NckModule Module { get; set; }
        internal NckDataType VariableType { get; set; }
    }
}
