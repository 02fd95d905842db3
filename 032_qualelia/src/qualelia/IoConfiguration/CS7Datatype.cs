namespace qualelia.IoConfiguration
{
    /// <summary>An S7 data type as the S7 request grid shows it: its name and the bytes of one value (0: a bit).</summary>
    public class CS7Datatype
    {
        private CS7Datatype(string name, int size)
        {
            Name = name;
            Size = size;
        }

        public string Name { get; private set; }
        public int Size { get; private set; }

        /// <summary>The data type of an S7DataTypeEnum value; null for None or an unknown value.</summary>
        public static CS7Datatype GetCInstance(int id)
        {
            S7OpTypes.DataTypeItem item = S7OpTypes.CreateDataTypeItem(id);
            if (item.Id < 0)
                return null;
            int bracket = item.Name.IndexOf('[');
            return new CS7Datatype(bracket > 0 ? item.Name.Substring(0, bracket) : item.Name, item.Size);
        }
    }
}
