/*
 * Abstract base for the preprocessing configurations. It holds name and comment and derives the
 * preprocessing family from the specific type that each subclass reports. NoConfiguration stands
 * for no preprocessing: it keeps the base None type and copies only name and comment when cloned.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;


using System.Resources;


using qualelia.Utility;
using System.Xml.Serialization;

namespace cytaRio.Shared.Preprocessing
{
    [Serializable]
    public abstract class PreprocessConfiguration
    {

        protected string name;
        protected string comment;

        public abstract PreprocessConfiguration Clone();

        /// <summary>
        /// Calls the virtual SpecificPreprocessType during construction, so a subclass override
        /// runs before the subclass's own fields are set; this is why FilterConfiguration assigns
        /// Name again.
        /// </summary>
        public PreprocessConfiguration()
        {
            this.name = EnumUtilityShared.GetStringByEnum(this.SpecificPreprocessType);
            this.comment = string.Empty;
        }

        public PreprocessConfiguration(string name, string comment)
        {
            this.name = name;
            this.comment = comment;
        }

        public virtual SpecificPreprocessType SpecificPreprocessType
        {
            get { return SpecificPreprocessType.None; }
        }

        public PreprocessType PreprocessType 
        {
            get { return PreprocessConfiguration.GetPreprocessType(this.SpecificPreprocessType); }
        }

        /// <summary>
        /// Only None, Envelope and DownSample have their own families; every other value, including
        /// the four filter kinds, maps to Filter.
        /// </summary>
        public static PreprocessType GetPreprocessType(SpecificPreprocessType specificPreprocessing)
        {
            if (specificPreprocessing == SpecificPreprocessType.None)
            {
                return PreprocessType.None;
            }
            else if (specificPreprocessing == SpecificPreprocessType.Envelope)
            {
                return PreprocessType.Envelope;
            }
            else if (specificPreprocessing == SpecificPreprocessType.DownSample)
            {
                return PreprocessType.DownSample;
            }
            else
            {
                return PreprocessType.Filter;
            }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Comment
        {
            get { return comment; }
            set { comment = value; }
        }
    }

    /// <summary>
    /// this configuration sits in the CPreprocessSettings, but does not have its own gui
    /// </summary>
    public class NoConfiguration : PreprocessConfiguration
    {
        public override PreprocessConfiguration Clone()
        {
            return new NoConfiguration
            {
                Name = name,
                Comment = comment,
            };
        }
    }
}
