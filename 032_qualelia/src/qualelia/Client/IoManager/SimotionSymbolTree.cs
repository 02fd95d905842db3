using System.Collections.Generic;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The symbol tree (SymbolTree) of a Simotion address book (iocbcz) as the Simotion symbol browser (iomadg) shows
    /// it: each Fill shows the book's data points as they are now, its units as groups, a data point as a variable
    /// (an array with its bounds), the tags being those variables.
    /// </summary>
    internal class SimotionSymbolTree : SymbolTree
    {
        private iocbcz book;

        public new iocbcz SymbolTable
        {
            get { return book; }
            set { book = value; base.SymbolTable = null; }
        }

        public new void Fill(bool search, string pattern)
        {
            base.SymbolTable = book == null ? null : Table(book);
            base.Fill(search, pattern);
        }

        private static IoSymbolTable Table(iocbcz book)
        {
            IoSymbolTable table = new IoSymbolTable();
            Dictionary<iocbdb, IoSymbolGroup> groups = new Dictionary<iocbdb, IoSymbolGroup>();
            foreach (iocbdc point in book.DataPoints)
            {
                IoSymbolGroup group = Group(point.Parent as iocbdb, table.Root, groups);
                iocbdd array = point as iocbdd;
                IoDimVariable variable = array != null ? new IoArrayVariable { LowerBound = array.ioces, UpperBound = array.iocet } : new IoDimVariable();
                variable.Name = point.Name;
                variable.Parent = group;
                variable.Dimension = point.Dimension;
                variable.iocc = point.iocc;
                variable.iocep = point.iocep;
                variable.ioceq = point.ioceq;
                group.Children.Add(variable);
            }
            return table;
        }

        private static IoSymbolGroup Group(iocbdb unit, IoSymbolGroup root, Dictionary<iocbdb, IoSymbolGroup> groups)
        {
            if (unit == null)
                return root;
            IoSymbolGroup group;
            if (!groups.TryGetValue(unit, out group))
            {
                IoSymbolGroup parent = Group(unit.Parent, root, groups);
                groups[unit] = group = new IoSymbolGroup(parent, unit.Name);
                parent.Children.Add(group);
            }
            return group;
        }
    }
}
