/*
 * Holds one product-file setting of a QDR archive: active flag, name, trigger and leave signals,
 * password and file settings. Three static sentinel signal ids stand for the special trigger and
 * leave choices, and IsEntryCoilTrigger and IsDynamicLeave test against them. SaveToXml and
 * LoadFromXml use the same element names and pass the password through Crypt in each direction,
 * while IsSame compares every setting.
 */
using System.Xml;
using qualelia.Utility;

namespace qualelia.Server.Archiver
{
    public class QdrProductFileConfig
    {
        /// <summary>
        /// Sentinels compared by value: a TriggerSignal equal to TriggerOnEntryCoil makes
        /// IsEntryCoilTrigger true, and a LeaveSignal equal to either of the other two makes
        /// IsDynamicLeave false.
        /// </summary>
        public static readonly SignalId TriggerOnEntryCoil = new SignalId(65534, 259540, false);
        public static readonly SignalId AlwaysLeaving = new SignalId(65534, 259541, true);
        public static readonly SignalId NeverLeaving = new SignalId(65534, 259542, true);

        protected bool bActive;
        protected string name;
        protected SignalId triggerSignal;
        protected SignalId leaveSignal;
        protected ArchiverFileConfiguration fileConfig;
        protected string password;

        public QdrProductFileConfig()
        {
            bActive = true;
            name = "Product file";
            triggerSignal = TriggerOnEntryCoil;
            leaveSignal = NeverLeaving;
            password = "";
            // File settings default to techno naming, reusing the techno file name and info fields
            // instead of taking them at start.
            fileConfig = new ArchiverFileConfiguration(0);
            fileConfig.TechnoFileNameAtStart = false;
            fileConfig.ReuseTechnoFileName = true;
            fileConfig.InfoFieldsAtStart = false;
            fileConfig.ReuseInfoFields = true;
            fileConfig.FileNaming = FileNamingEnum.Techno;
        }

        public bool Active
        {
            get { return bActive; }
            set { bActive = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public SignalId TriggerSignal
        {
            get { return triggerSignal; }
            set { triggerSignal = value; }
        }

        public bool IsEntryCoilTrigger
        {
            get
            {
                return triggerSignal == TriggerOnEntryCoil;
            }
        }

        public SignalId LeaveSignal
        {
            get { return leaveSignal; }
            set { leaveSignal = value; }
        }

        /// <summary>
        /// True for any leave signal that is neither of the two fixed leave sentinels.
        /// </summary>
        public bool IsDynamicLeave
        {
            get
            {
                return leaveSignal != AlwaysLeaving
                    && leaveSignal != NeverLeaving;
            }
        }

        public ArchiverFileConfiguration FileConfig
        {
            get { return fileConfig; }
            set { fileConfig = value; }
        }

        public string Password
        {
            get { return password; }
            // Null is stored as an empty string, so Password never returns null.
            set { password = value ?? ""; }
        }

        public void SaveToXml(XmlWriter xmlOut, bool bFull, ArchiverConfiguration config)
        {
            XmlHelper.AddElement(xmlOut, "Active", Active);
            XmlHelper.AddElement(xmlOut, "Name", Name);
            XmlHelper.AddElement(xmlOut, "TriggerSignal", TriggerSignal);
            XmlHelper.AddElement(xmlOut, "LeaveSignal", LeaveSignal);
            // Written encrypted through Crypt; the field in memory keeps the plain value.
            XmlHelper.AddElement(xmlOut, "Password", Crypt.Encrypt(password));
            fileConfig.SaveToXml(xmlOut, "FileConfig", bFull, FileConfigModeEnum.Full);
        }

        public void LoadFromXml(XmlNode node, int version)
        {
            Active = XmlHelper.LoadElementBool(node, "Active", Active);
            Name = XmlHelper.LoadElementString(node, "Name", Name);
            TriggerSignal = XmlHelper.LoadElementSignalId(node, "TriggerSignal", TriggerSignal);
            LeaveSignal = XmlHelper.LoadElementSignalId(node, "LeaveSignal", LeaveSignal);
            // The fallback is the encrypted current password, so a missing element hands
            // Crypt.Decrypt the same form as a saved one.
            Password = Crypt.Decrypt(XmlHelper.LoadElementString(node, "Password", Crypt.Encrypt(password)));

            // FileConfig is loaded into the existing object, and only when its element is present.
            XmlNode fileConfigNode = node["FileConfig"];
            if (fileConfigNode != null)
            {
                fileConfig.LoadFromXml(fileConfigNode, version, FileConfigModeEnum.Full);
            }
        }


        /// <summary>
        /// Stops at the first difference and compares passwords in plain form; a null other throws.
        /// </summary>
        public bool IsSame(QdrProductFileConfig other)
        {
            if (Active != other.Active)
                return false;

            if (Name != other.Name)
                return false;

            if (TriggerSignal != other.TriggerSignal)
                return false;

            if (LeaveSignal != other.LeaveSignal)
                return false;

            if (Password != other.Password)
                return false;

            if (!FileConfig.IsSame(other.FileConfig))
                return false;

            return true;
        }
    }
}
