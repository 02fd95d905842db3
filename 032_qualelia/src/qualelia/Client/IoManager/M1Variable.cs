using System;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// A variable of an M1 module's symbol file as the symbol editor lists it. Name is the path in
    /// the module ('/' between levels, '.' between a structure and its member, "[i]" for an array
    /// element); the key is module/name without the element index, so all elements of an array
    /// share the key of the array. As an element of the controller's symbol tree (CM1Object) its parent is its module,
    /// so its full symbol name is module/name.
    /// </summary>
    public class M1Variable : qualelia.IoConfiguration.CM1Object
    {
        public M1Variable(string module, string name)
        {
            Module = module;
            Name = name;
            if (!string.IsNullOrEmpty(module))
                Parent = new qualelia.IoConfiguration.CM1Object { Name = module };
            ArrayMin = int.MaxValue;
            ArrayMax = int.MinValue;
        }

        public string Module { get; }
        public string Address { get; set; }
        public string DataType { get; set; }
        public string Access { get; set; }
        public int Length { get; set; }
        /// <summary>Symbol name the signal gets when the variable is assigned to it.</summary>
        public string Symbol { get; set; }
        /// <summary>The variable may be read by a client.</summary>
        public bool Allowed { get; set; }
        /// <summary>The variable may be used by the I/O manager (also in restricted mode).</summary>
        public bool IoManagerAllowed { get; set; }

        /// <summary>The variable stands for an array whose element index is picked (ArrayIndex).</summary>
        public bool IsArray { get; private set; }
        public int ArrayMin { get; private set; }
        public int ArrayMax { get; private set; }
        public int ArrayIndex { get; set; }

        /// <summary>Registers an element index of the array; the range grows to include it.</summary>
        public void AddArrayIndex(int index)
        {
            if (!IsArray)
            {
                IsArray = true;
                ArrayIndex = index;
            }
            ArrayMin = Math.Min(ArrayMin, index);
            ArrayMax = Math.Max(ArrayMax, index);
        }

        /// <summary>Module and name without a trailing element index.</summary>
        public string GetKey()
        {
            return Module + "/" + StripIndex(Name);
        }

        /// <summary>The name in the module; for an array with the chosen element index.</summary>
        public string GetFullName()
        {
            return IsArray ? StripIndex(Name) + "[" + ArrayIndex + "]" : Name;
        }

        /// <summary>The text a signal's Symbol column holds for the variable: module/full name.</summary>
        public string GetSymbolLink()
        {
            return Module + "/" + GetFullName();
        }

        private static string StripIndex(string name)
        {
            if (name.EndsWith("]"))
            {
                int i = name.LastIndexOf('[');
                if (i > 0)
                    return name.Substring(0, i);
            }
            return name;
        }

        public override string ToString()
        {
            return GetFullName();
        }
    }
}
