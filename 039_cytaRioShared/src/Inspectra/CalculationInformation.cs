using System;

namespace cytaRio.Shared.Inspectra
{
    /// <summary>
    /// What the server tells a view about one calculation module (spectrum, cycle, orbit): module
    /// number and name, the profile kind, the event mode and the protection info text.
    /// </summary>
    [Serializable]
    public abstract class CalculationInformation
    {
        protected int moduleId;
        protected string moduleName;

        protected CalculationInformation(int moduleId, string moduleName)
        {
            this.moduleId = moduleId;
            this.moduleName = moduleName;
        }

        public int ModuleId
        {
            get { return moduleId; }
        }

        public string ModuleName
        {
            get { return moduleName; }
            set { moduleName = value; }
        }

        /// <summary>Channel id of the module's input signal.</summary>
        public string InputChannel { get; set; }

        /// <summary>Protection code of the module's profile.</summary>
        public string Info { get; set; }

        public abstract ProfileBaseType ProfileType { get; }

        public abstract InspectraEventMode EventMode { get; }
    }

    /// <summary>Display names of analog signal functions.</summary>
    public static class FunctionNames
    {
        /// <summary>
        /// The localized name (from the function's description) or the plain enum name.
        /// bWithNumber appends the function number, e.g. "RMS (3)".
        /// </summary>
        public static string GetFunctionName(bool bLocalized, InspectraAnalogSignalFunction function, bool bWithNumber)
        {
            string name = bLocalized ? EnumUtilityShared.GetStringByEnum(function) : function.ToString();
            if (bWithNumber)
            {
                name += " (" + ((int)function).ToString() + ")";
            }
            return name;
        }
    }
}
