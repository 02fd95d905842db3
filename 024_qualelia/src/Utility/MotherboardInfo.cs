/*
 * Holds a motherboard's descriptive text values as a serializable record; every field starts as an
 * empty string, not null.
 */
using System;

namespace qualelia.Utility
{
    [Serializable]
    public class MotherboardInfo
    {
        public String Manufacturer = "";
        public String Model = "";
        public String Name = "";
        public String PartNumber = "";
        public String Product = "";
        public String SerialNumber = "";
        public String SKU = "";
        public String Version = "";
    }
}
