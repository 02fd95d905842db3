namespace qualelia.IoConfiguration
{
    /// <summary>
    /// An array variable of a symbol table: its elements run from LowerBound to UpperBound. The copy
    /// made for an index is the element chosen (its Index set), as the symbol tree hands on a picked
    /// array element.
    /// </summary>
    public class IoArrayVariable : IoDimVariable
    {
        public int LowerBound { get; set; }
        public int UpperBound { get; set; }

        public IoArrayVariable()
        {
        }

        public IoArrayVariable(IoArrayVariable array, int index)
        {
            Name = array.Name;
            Parent = array.Parent;
            Dimension = array.Dimension;
            iocc = array.iocc;
            iocep = array.iocep;
            ioceq = array.ioceq;
            LowerBound = array.LowerBound;
            UpperBound = array.UpperBound;
            Index = index;
        }
    }
}
