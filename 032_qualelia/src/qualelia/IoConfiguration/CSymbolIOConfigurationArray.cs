namespace qualelia.IoConfiguration
{
    /// <summary>
    /// An array value of a symbol structure: its elements run from IndexStart to IndexStop, CurrentIndex names
    /// one of them. The handle is the symbol file's handle of the array, which the copies made for its elements share.
    /// </summary>
    public class CSymbolIOConfigurationArray : CSymbolIOConfigurationBit
    {
        private readonly object handle;

        public int IndexStart { get; set; }
        public int IndexStop { get; set; }
        public int CurrentIndex { get; set; }

        /// <summary>The array's element <paramref name="index"/>: a copy of <paramref name="array"/> naming that element.</summary>
        public CSymbolIOConfigurationArray(CSymbolIOConfigurationArray array, object handle, int index)
        {
            this.handle = handle;
            Name = array.Name;
            Parent = array.Parent;
            DataType = array.DataType;
            Dimension = array.Dimension;
            Write = array.Write;
            IndexStart = array.IndexStart;
            IndexStop = array.IndexStop;
            CurrentIndex = index;
            UpdateDataType();
        }

        public object GetHandle()
        {
            return handle;
        }

        public override string GetFullSymbolName()
        {
            return base.GetFullSymbolName() + "[" + CurrentIndex + "]";
        }
    }
}
