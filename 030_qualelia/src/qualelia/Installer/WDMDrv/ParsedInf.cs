/*
 * Parses a driver INF file through SetupApiWrapper, all within the constructor. It reads Class,
 * ClassGUID, Provider and DriverVer from the Version section, then the Manufacturer line, where it
 * picks the models-section suffix for 32- or 64-bit. Next it loads the Strings section into a
 * lookup table and reads each device line of the chosen models section into a Device with an
 * upper-cased hardware ID. Any missing or malformed required field throws an Exception carrying a
 * resource message. The results are exposed through read-only properties.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace qualelia.Installer.WDMDrv
{
    class ParsedInf
    {
        private Version driverVersion;

        /// <summary>
        /// Stays at MinValue only if parsing stops before DriverVer; otherwise the constructor
        /// throws or sets it.
        /// </summary>
        private DateTime driverDate = DateTime.MinValue;

        private string className;

        private Guid classGuid;

        private string provider;

        private string manufact;

        /// <summary>
        /// Suffix from the Manufacturer line that chooses the decorated models section, such as
        /// "NTamd64" in "Mfg.NTamd64".
        /// </summary>
        private string manufactSuffix;

        private List<Device> devices = new List<Device>();

        /// <summary>
        /// Throws on a null input, on a non-zero result from Open and on any missing Version or
        /// Manufacturer field, so a constructed instance always has those values.
        /// </summary>
        public ParsedInf(SetupApiWrapper.InfFile infInput, bool b64Bit)
        {
            if (infInput == null)
                throw new Exception(Properties.Resources.ErrorNoINF);

            uint res = infInput.Open();
            if (res != 0)
                throw new Exception(infInput.LastMessage);

            SetupApiWrapper.InfLine line = infInput.FindFirstLine("Version");
            if (line == null)
                throw new Exception(Properties.Resources.ErrorINFParseVersion);

            if (line.FindNextMatchLine("Class") != 0 ||
                line.GetString(1, out className) != 0)
                throw new Exception(Properties.Resources.ErrorINFParseVersion);

            string _classGuid;
            if (line.FindNextMatchLine("ClassGUID") != 0 ||
                line.GetString(1, out _classGuid) != 0)
                throw new Exception(Properties.Resources.ErrorINFParseVersion);

            if (!Guid.TryParse(_classGuid, out classGuid))
                throw new Exception(Properties.Resources.ErrorINFParseVersion);

            if (line.FindNextMatchLine("Provider") != 0 ||
                line.GetString(1, out provider) != 0)
                throw new Exception(Properties.Resources.ErrorINFParseVersion);

            string sDate, sVersion;
            // DriverVer holds the date in field 1 and the version in field 2.
            if (line.FindNextMatchLine("DriverVer") != 0 ||
                line.GetString(1, out sDate) != 0 ||
                line.GetString(2, out sVersion) != 0)
                throw new Exception(Properties.Resources.ErrorINFParseVersion);

            if (!Version.TryParse(sVersion, out driverVersion))
                throw new Exception(Properties.Resources.ErrorINFParseVersion);

            // The date must match MM/dd/yyyy exactly, so a month or day written without a leading
            // zero fails.
            if (!DateTime.TryParseExact(
                sDate,
                "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None,
                out driverDate))
                throw new Exception(Properties.Resources.ErrorINFParseVersion);

            line = infInput.FindFirstLine("Manufacturer");
            if (line == null ||
                line.GetString(1, out manufact) != 0)
                throw new Exception(Properties.Resources.ErrorINFParseManufact);

            // Scans fields 2 to 5. For example, with "Mfg,NTx86,NTamd64" and b64Bit true, field 2
            // does not match, field 3 matches case-insensitively, and the loop stops with
            // "NTamd64".
            for (int i = 2; i < 6; i++)
            {
                manufactSuffix = line.GetString(i);
                // An empty field ends the list; manufactSuffix is then empty, not null, and the
                // bare section name is used below.
                if (String.IsNullOrEmpty(manufactSuffix))
                    break;

                if (b64Bit)
                {
                    if (String.Compare(manufactSuffix, "NTAMD64", true) == 0)
                        break;
                }
                else
                {
                    if (String.Compare(manufactSuffix, "NTX86", true) == 0)
                        break;
                }
            }

            // Maps a key in field 0 to its text in field 1. Reading stops at the first line that
            // lacks either field, and a duplicate key makes Dictionary.Add throw out of the
            // constructor.
            Dictionary<string, string> strings = new Dictionary<string, string>();
            SetupApiWrapper.InfLine stringsLine = infInput.FindFirstLine("Strings");
            if (stringsLine != null)
            {
                do
                {
                    string left, right;
                    if (stringsLine.GetString(0, out left) != 0 ||
                        stringsLine.GetString(1, out right) != 0)
                        break;

                    strings.Add(left, right);
                }
                while (stringsLine.FindNextLine() == 0);
            }


            // A null or empty suffix means no suffix was found on the Manufacturer line, in
            // which case the bare section name is used.
            SetupApiWrapper.InfLine deviceLine = infInput.FindFirstLine(String.IsNullOrEmpty(manufactSuffix) ? manufact : String.Format("{0}.{1}", manufact, manufactSuffix));
            if (deviceLine == null)
                throw new Exception(Properties.Resources.ErrorInfParsingDevices);

            // Field 0 is the device name and field 2 the hardware ID; reading stops at the first
            // line where either is missing.
            do
            {
                string name, hwid;
                if (deviceLine.GetString(0, out name) != 0 ||
                    deviceLine.GetString(2, out hwid) != 0)
                    break;

                if (name.StartsWith("%") && name.EndsWith("%"))
                {
                    // A %key% without an entry in Strings leaves name null, because TryGetValue
                    // writes the default value on a miss.
                    strings.TryGetValue(name.Trim('%'), out name);
                }

                devices.Add(new Device(hwid.ToUpperInvariant(), name));
            }
            while (deviceLine.FindNextLine() == 0);
        }

        public DateTime DriverDate
        {
            get { return driverDate; }
        }

        public Version DriverVersion
        {
            get { return driverVersion; }
        }

        public string ClassName
        {
            get { return className; }
        }

        public Guid ClassGUID
        {
            get { return classGuid; }
        }

        public string Provider
        {
            get { return provider; }
        }

        public string Manufacturer
        {
            get { return manufact; }
        }

        public List<Device> Devices
        {
            get { return devices; }
        }

        /// <summary>
        /// Counts the devices whose Active flag has been set elsewhere; it is recomputed on every
        /// read.
        /// </summary>
        public int ActiveDevices
        {
            get
            {
                int _res = 0;
                foreach (var _dev in devices)
                {
                    if (_dev.Active)
                        _res++;
                }
                return _res;
            }
        }
    }
}
