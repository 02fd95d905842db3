using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace qualelia.CaptureCAM
{
    /// <summary>
    /// Indexes into LicenseInfo.Options and DemoOptions. Id 2 has no constant here.
    /// </summary>
    public class LicenseId
    {
        public const int CamRec = 0;
        public const int CamGigE = 1;
        public const int ServerFps = 3;
        public const int CamVirtual = 4;
        public const int CamDispOnly = 5;
        public const int LiveStreams = 6;
        public const int ConnPda = 7;
        public const int RTSPServer = 8;
        public const int LangChinese = 9;
        public const int LangItalian = 10;
        public const int LangRussian = 11;
        public const int LangSpanish = 12;
        public const int LangPortuguese = 13;
        public const int LangTurkish = 14;
        public const int LangKorean = 15;
        public const int LangJapanese = 16;
        /// <summary>
        /// Loops or arrays sized by id must go up to MaxId inclusive.
        /// </summary>
        public const int MaxId = 16;//should be the last licenseId
    }

    // in wibu License the Options as well as the the WibuUsage and the Cameras are specified individually
    [DataContract]
    public class LicenseOption
    {
        [DataMember]
        public Int32 Id;//id
        /// <summary>
        /// In legacy mode this is filled from a single byte, so the range is 0 to 255.
        /// </summary>
        [DataMember]
        public Int32 Quantity;
        [DataMember]
        public Int32 DemoDays;//days

        public LicenseOption(int id)
        {
            Id = id;
        }
        public bool IsSame(LicenseOption other)
        {
            return Id == other.Id && Quantity == other.Quantity && DemoDays == other.DemoDays;
        }
    }

    [DataContract]
    public class LicenseInfo
    {
        [DataMember]
        public Boolean DongleAvailable;//only for legacy
        [DataMember]
        public Int32 TimeLimit;

        [DataMember]
        public Int32 DemoTimeLimit;

        [DataMember]
        public String HwID;     // hardware ID
        [DataMember]
        public String SerialNr; // Serial number
        [DataMember]
        public String Customer;
        [DataMember]
        public String DongleType;//only for legacy
        [DataMember]
        public Boolean LicenseOk; // License state

        [DataMember]
        public Int32 Cameras;   // obsolete count of cameras

        [DataMember]
        public Byte[] Options;  // quantities indexed by license id
        [DataMember]
        public Byte[] DemoOptions;

        [DataMember]
        public List<LicenseOption> WibuOptions;//null is legacy

        [DataMember]
        public Int32 SpareHours;//for demo expired warning

        [DataMember]
        public Int32 FrameRate;//total number of fps to use
        [DataMember]
        public Int32 LiveStreams;//total number of live streams that can be connected

        [DataMember]
        public bool HasServerLicense;    // server has license to control all resources
        [DataMember]
        public LicenseUsage LicenseUsage;

        [DataMember]
        public Int32 BuildDays;     // build date in days since 01-01-2016
        [DataMember]
        public Int32 EupGraceDays;     // days limit for grace
        [DataMember]
        public Int32 EupState;     // state of maintenance
        [DataMember]
        public bool EupGraceActive;     // whether grace is active

        /// <summary>
        /// Defaults to WIBU mode because WibuOptions is non-null. Set it to null for legacy mode.
        /// The 8-byte option arrays cover only ids 0 to 7.
        /// </summary>
        public LicenseInfo()
        {
            HwID = "";
            SerialNr = "";
            Customer = "";
            DongleType = "";
            LicenseOk = false;
            Options = new byte[8];
            DemoOptions = new byte[8];
            WibuOptions = new List<LicenseOption>();

        }

        #region compatibility with both legacy server and V4
        /// <summary>
        /// Null WibuOptions marks a legacy licence.
        /// </summary>
        public bool IsWibu
        {
            get
            {
                return WibuOptions != null;
            }
        }
        [DataMember]
        public Int32 EupCC { get; set; }     // corrected eup date in days (can determine whether eup expiring is imminent

        #endregion

        /// <summary>
        /// Never returns null. A missing option comes back with Quantity 0.
        /// </summary>
        public LicenseOption GetOption(int id)
        {
            if (IsWibu)
            {
                LicenseOption opt = WibuOptions.FirstOrDefault(l => { return l.Id == id; });
                return opt ?? new LicenseOption(id);
            }
            // legacy mode
            var license = new LicenseOption(id);
            if (id < 0)
                return license;

            // first check the demo
            if (DemoTimeLimit > 0 && DemoOptions != null
                && id < DemoOptions.Length && DemoOptions[id] > 0)
            {
                license.Quantity = DemoOptions[id];
                // Days since 1 Jan 2016 plus the limit, for example today as day 3000 and limit 30
                // gives DemoDays 3030.
                license.DemoDays = (int)(DateTime.Today - new DateTime(2016, 1, 1)).TotalDays + DemoTimeLimit;
                return license;
            }

            // Ids at or past the array length give quantity 0 rather than throwing.
            if (Options != null && id < Options.Length)
            {
                license.Quantity = Options[id];
            }
            return license;
        }
        public static DateTime DaysToDateTime(int days)
        {
            return new DateTime(2016, 1, 1) + TimeSpan.FromDays(days);
        }
        public static int DateTimeToDays(DateTime dt)
        {
            // The time of day is dropped, for example 3 Jan 2016 18:00 gives 2.
            return (dt.Date - new DateTime(2016, 1, 1)).Days;
        }
    }

    [DataContract]
    public class LicenseUsage
    {
        public LicenseUsage()
        {
        }
        /// <summary>
        /// Copies the counts. A null source leaves all counts at 0.
        /// </summary>
        public LicenseUsage(LicenseUsage org)
        {
            if (org == null)
                return;
            RecLeft = org.RecLeft;
            VirtLeft = org.VirtLeft;
            DispLeft = org.DispLeft;
            GigELeft = org.GigELeft;
            PdaConnInUse = org.PdaConnInUse;
            FpsInUse = org.FpsInUse;
            GigEFpsInUse = org.GigEFpsInUse;
            LiveStreamsInUse = org.LiveStreamsInUse;
        }
        [DataMember]
        public Int32 RecLeft;   // number of recordable cameras left
        [DataMember]
        public Int32 VirtLeft;  // number of virtual cameras left
        [DataMember]
        public Int32 DispLeft;  // number of displayable cameras left
        [DataMember]
        public Int32 PdaConnInUse;  // number of pda connections counted
        [DataMember]
        public Int32 GigELeft;  // number of GigE cameras left
        [DataMember]
        public Int32 FpsInUse;  // found in use frequency out of the class 15 fps/0.7fps/2.5fps
        [DataMember]
        public Int32 GigEFpsInUse;  // found in use frequency of GigE cameras out of the class multiple of 20fps, so 40fps = 2
        [DataMember]
        public Int32 LiveStreamsInUse;  // found in use LiveStreams for camera base stations
        public bool IsSame(LicenseUsage other)
        {
            return RecLeft == other.RecLeft && VirtLeft == other.VirtLeft && DispLeft == other.DispLeft
                && PdaConnInUse == other.PdaConnInUse && GigELeft == other.GigELeft && FpsInUse == other.FpsInUse
                && GigEFpsInUse == other.GigEFpsInUse && LiveStreamsInUse == other.LiveStreamsInUse;
        }
    }
}
