/*
 * Wraps one preprocessing configuration (none, filter, envelope or down-sample) together with a
 * public flag and a Simple or Advanced mode, and moves it to and from XML. The static
 * CreateConfiguration overloads choose, or reuse, the configuration object for a requested
 * specific type, and both the type-based constructor and ChangeSpecificPreprocessType go through
 * them. Name and Comment are stored on the wrapped configuration, so replacing that object
 * replaces them unless they are copied across. Setting ConfigurationType to Simple simplifies a
 * wrapped filter, and LoadFromXml sets it last so that this step acts on the points it has just
 * loaded.
 */
using System.Windows.Forms;
using System.Linq;
using System.Drawing.Design;


using System.Resources;
using System.Xml;


using qualelia.Utility;
using System.Xml.Serialization;

namespace cytaRio.Shared.Preprocessing
{
    public class CPreprocessSettings
    {

        /// <summary>
        /// The wrapped configuration. Its concrete class decides PreprocessType, which of the typed
        /// accessors below returns non-null, and which XML elements are written; it also holds Name
        /// and Comment.
        /// </summary>
        protected PreprocessConfiguration configuration;
        /// <summary>
        /// Simple or Advanced. Only a change to Simple does more than store the value; see the
        /// ConfigurationType setter.
        /// </summary>
        protected PreprocessConfigurationType configurationType;
        /// <summary>
        /// Every constructor sets this to true; it is saved as the IsPublic element.
        /// </summary>
        protected bool bIsPublic;

        /// <summary>
        /// Default settings: no preprocessing, Advanced mode, public.
        /// </summary>
        public CPreprocessSettings()
        {
            this.configuration = new NoConfiguration();
            this.configurationType = PreprocessConfigurationType.Advanced;
            this.bIsPublic = true;
        }

        /// <summary>
        /// Keeps the caller's configuration instance as is, without cloning it, in Advanced mode.
        /// </summary>
        public CPreprocessSettings(PreprocessConfiguration configuration)
        {
            this.configuration = configuration;
            this.configurationType = PreprocessConfigurationType.Advanced;
            this.bIsPublic = true;
        }

        /// <summary>
        /// Assigns through the ConfigurationType setter rather than the field, so passing Simple
        /// together with a filter simplifies that same filter object.
        /// </summary>
        public CPreprocessSettings(PreprocessConfiguration configuration, PreprocessConfigurationType configurationType)
        {
            this.configuration = configuration;
            this.ConfigurationType = configurationType;

            this.bIsPublic = true;
        }

        /// <summary>
        /// Builds a fresh configuration for the requested type; there is no existing object to
        /// reuse.
        /// </summary>
        public CPreprocessSettings(SpecificPreprocessType specificPreprocessType)
        {
            this.configuration = CreateConfiguration(specificPreprocessType);
            this.configurationType = PreprocessConfigurationType.Advanced;
            this.bIsPublic = true;
        }

        /// <summary>
        /// Returns existingConfiguration itself when it already has the class the requested type
        /// needs; otherwise it returns a new default one. The four filter kinds share
        /// FilterConfiguration, so a filter that is reused only has its Selectivity changed, and
        /// that setter remaps its existing points. Any type other than None, Envelope or DownSample
        /// takes the filter branch.
        /// </summary>
        static public PreprocessConfiguration CreateConfiguration(SpecificPreprocessType specificPreprocessType, PreprocessConfiguration existingConfiguration)
        {
            PreprocessConfiguration configuration;

            if (specificPreprocessType == SpecificPreprocessType.None)
            {
                if (existingConfiguration is NoConfiguration)
                {
                    configuration = existingConfiguration;
                }
                else
                {
                    configuration = new NoConfiguration();
                }
            }
            else if (specificPreprocessType == SpecificPreprocessType.Envelope)
            {
                if (existingConfiguration is EnvelopeConfiguration)
                {
                    configuration = existingConfiguration;
                }
                else
                {
                    configuration = new EnvelopeConfiguration();
                }
            }
            else if (specificPreprocessType == SpecificPreprocessType.DownSample)
            {
                if (existingConfiguration is DownSampleConfiguration)
                {
                    configuration = existingConfiguration;
                }
                else
                {
                    configuration = new DownSampleConfiguration();
                }
            }
            else
            {
                // Example: an existing low-pass filter asked to become band-pass stays the same
                // instance, and the Selectivity setter reorders its gains and moves slots 2 and 3.
                if (existingConfiguration is FilterConfiguration)
                {
                    FilterConfiguration filterConfigurationExisting = existingConfiguration as FilterConfiguration;
                    configuration = filterConfigurationExisting;
                    // GetSelectivity falls back to DefaultSelectivity for any type it doesn't map
                    // to a filter kind.
                    FilterSelectivity selectivityPreprocessType = FilterConfiguration.GetSelectivity(specificPreprocessType);
                    filterConfigurationExisting.Selectivity = selectivityPreprocessType;
                }
                else
                {
                    FilterConfiguration filterConfigurationNew = new FilterConfiguration();
                    filterConfigurationNew.Selectivity = FilterConfiguration.GetSelectivity(specificPreprocessType);
                    configuration = filterConfigurationNew;
                }
            }

            return configuration;
        }

        /// <summary>
        /// A null reference never passes an `is` check, so this overload always builds a new
        /// configuration, which takes its default name from its type.
        /// </summary>
        static public PreprocessConfiguration CreateConfiguration(SpecificPreprocessType specificPreprocessType)
        {
            return CreateConfiguration(specificPreprocessType, null);
        }

        static public PreprocessConfiguration CreateConfiguration(SpecificPreprocessType specificPreprocessType, PreprocessConfiguration existingConfiguration, string name, string comment)
        {
            // Name and comment then overwrite whatever name the reused or new configuration
            // carried.
            PreprocessConfiguration configuration = CreateConfiguration(specificPreprocessType, existingConfiguration);
            configuration.Name = name;
            configuration.Comment = comment;

            return configuration;
        }

        static public PreprocessConfiguration CreateConfiguration(SpecificPreprocessType specificPreprocessType, string name, string comment)
        {
            PreprocessConfiguration configuration = CreateConfiguration(specificPreprocessType, null);
            configuration.Name = name;
            configuration.Comment = comment;

            return configuration;
        }

        public bool IsPublic
        {
            get { return bIsPublic; }
            set { bIsPublic = value; }
        }

        /// <summary>
        /// Derived from the wrapped configuration: None, Envelope or DownSample, or Filter for all
        /// four filter kinds.
        /// </summary>
        public PreprocessType PreprocessType 
        { 
            get { return configuration.PreprocessType; } 
        }

        public SpecificPreprocessType SpecificPreprocessType
        {
            get { return configuration.SpecificPreprocessType; }
        }

        public PreprocessConfigurationType ConfigurationType
        {
            get { return configurationType; }
            // Only switching to Simple has an effect: a wrapped filter is rebuilt from its
            // pass-band edges and gets default order, implementation, window and approximation.
            // Switching back to Advanced doesn't restore the dropped values. Non-filter
            // configurations are not affected.
            set 
            {
                configurationType = value;
                if (configurationType == PreprocessConfigurationType.Simple)
                {
                    if (this.FilterConfiguration != null)
                    {
                        this.FilterConfiguration.Simplify();
                    }
                }

            }
        }

        /// <summary>
        /// Forwarded to the wrapped configuration, so assigning a new Configuration also brings
        /// that object's own Name.
        /// </summary>
        public string Name
        {
            get { return configuration.Name; }
            set {configuration.Name = value; }
        }

        public string Comment
        {
            get { return configuration.Comment; }
            set { configuration.Comment = value; }
        }

        /// <summary>
        /// Replaces the configuration without copying name or comment across and without applying
        /// the Simple rule.
        /// </summary>
        public PreprocessConfiguration Configuration
        {
            get { return configuration; }
            set { configuration = value; }
        }

        /// <summary>
        /// This is null unless the wrapped object is a FilterConfiguration; the envelope and
        /// down-sample accessors below follow the same rule.
        /// </summary>
        public FilterConfiguration FilterConfiguration
        {
            get { return configuration as FilterConfiguration; }
        }

        public EnvelopeConfiguration EnvelopeConfiguration
        {
            get { return configuration as EnvelopeConfiguration; }
        }

        public DownSampleConfiguration DownSampleConfiguration
        {
            get { return configuration as DownSampleConfiguration; }
        }

        /// <summary>
        /// If the type is the same, nothing changes and the same object is kept. Otherwise name and
        /// comment are read first, because CreateConfiguration may return a new object named after
        /// its type, and they are then written onto the result. Passing the current configuration
        /// lets a switch between two filter kinds keep the same FilterConfiguration.
        /// </summary>
        public void ChangeSpecificPreprocessType(SpecificPreprocessType specificPreprocessType)
        {
            if (this.SpecificPreprocessType == specificPreprocessType)
                return;

            string name = configuration.Name;
            string comment = configuration.Comment;

            this.configuration = CreateConfiguration(specificPreprocessType, configuration, name, comment);
        }

        /// <summary>
        /// Writes the common elements, then only the block that belongs to the wrapped class; a
        /// NoConfiguration writes only the common elements. Filter points are written by role
        /// (Pass1, Stop1 and so on), not by array slot, so a reader must set Selectivity before the
        /// points to put them back into the right slots.
        /// </summary>
        public virtual XmlElement SaveToXml(XmlDocument doc)
        {
            XmlElement node = doc.CreateElement("Preprocessor");

            XmlHelper.AddElement(node, "Name", this.configuration.Name);


            XmlHelper.AddElement(node, "IsPublic", this.bIsPublic);

            XmlHelper.AddElement(node, "Comment", this.configuration.Comment);

            // This is the family only; which filter kind it is travels in the Selectivity element.
            XmlHelper.AddElement(node, "PreprocessType", (int)configuration.PreprocessType);
            XmlHelper.AddElement(node, "ConfigurationType", (int)this.configurationType);

            FilterConfiguration filterConfiguration = configuration as FilterConfiguration;
            if (filterConfiguration != null)
            {
                XmlHelper.AddElement(node, "Order", filterConfiguration.Order);
                XmlHelper.AddElement(node, "Approximation", (int)filterConfiguration.Approximation);
                XmlHelper.AddElement(node, "Implementation", (int)filterConfiguration.Implementation);
                XmlHelper.AddElement(node, "Selectivity", (int)filterConfiguration.Selectivity);
                XmlHelper.AddElement(node, "Window", (int)filterConfiguration.Window);

                XmlHelper.AddElement(node, "Pass1Freq", filterConfiguration.Pass1.Freq);
                XmlHelper.AddElement(node, "Pass1Gain", filterConfiguration.Pass1.Gain);
                XmlHelper.AddElement(node, "Pass2Freq", filterConfiguration.Pass2.Freq);
                XmlHelper.AddElement(node, "Pass2Gain", filterConfiguration.Pass2.Gain);
                XmlHelper.AddElement(node, "Stop1Freq", filterConfiguration.Stop1.Freq);
                XmlHelper.AddElement(node, "Stop1Gain", filterConfiguration.Stop1.Gain);
                XmlHelper.AddElement(node, "Stop2Freq", filterConfiguration.Stop2.Freq);
                XmlHelper.AddElement(node, "Stop2Gain", filterConfiguration.Stop2.Gain);
            }

            EnvelopeConfiguration envelopeConfiguration = configuration as EnvelopeConfiguration;
            if (envelopeConfiguration != null)
            {
                XmlHelper.AddElement(node, "BandLowFreq", envelopeConfiguration.HilbertLowFreq);
                XmlHelper.AddElement(node, "BandHighFreq", envelopeConfiguration.HilbertUppFreq);
                XmlHelper.AddElement(node, "FinalCutFreq", envelopeConfiguration.FinalCutFreq);
            }

            DownSampleConfiguration downSampleConfiguration = configuration as DownSampleConfiguration;
            if (downSampleConfiguration != null)
            {
                XmlHelper.AddElement(node, "TargetSamplingFrequency", downSampleConfiguration.TargetSamplingFrequency);
            }


            return node;
        }

        /// <summary>
        /// Builds a new configuration object from the node, then sets the common values on it.
        /// Missing elements fall back to defaults. Example: a node with none of the elements loads
        /// as a Simple low-pass filter with pass edge 100, and Simplify turns it into the points
        /// (100,-3), (125,-20), (175,-20) and (200,-3) with order 0.
        /// </summary>
        public virtual void LoadFromXml(XmlNode node)
        {
            XmlNode pppNode = node;

            // preprocessor values
            PreprocessType preprocessType = PreprocessType.None;

            // legacy support:
            if (XmlHelper.LoadElementInt(pppNode, "Preprocessing", -1) == 0)
            {
                preprocessType = PreprocessType.None;
            }
            else
            {
                preprocessType = (PreprocessType)XmlHelper.LoadElementInt(pppNode, "PreprocessType", (int)PreprocessType.Filter);
            }

            if (preprocessType == PreprocessType.Filter)
            {
                FilterConfiguration filterConfiguration = new FilterConfiguration();

                filterConfiguration.Order = XmlHelper.LoadElementInt(pppNode, "Order", FilterConfiguration.DefaultOrder);
                filterConfiguration.Approximation = (FilterApproximation)XmlHelper.LoadElementInt(pppNode, "Approximation", (int)FilterConfiguration.DefaultApproximation);
                filterConfiguration.Implementation = (FilterImplementation)XmlHelper.LoadElementInt(pppNode, "Implementation", (int)FilterConfiguration.DefaultImplementation);
                // Selectivity is set before the points so that the Pass and Stop setters write
                // into the slots that match this filter kind.
                filterConfiguration.Selectivity = (FilterSelectivity)XmlHelper.LoadElementInt(pppNode, "Selectivity", (int)FilterConfiguration.DefaultSelectivity);
                filterConfiguration.Window = (FilterWindow)XmlHelper.LoadElementInt(pppNode, "Window", (int)FilterConfiguration.DefaultFilterWindow);

                // A missing frequency element falls back to 100.0 and a missing gain element to
                // 1.0, for each of the eight values.
                filterConfiguration.Pass1Freq = XmlHelper.LoadElementDouble(pppNode, "Pass1Freq", 100.0);
                filterConfiguration.Pass1Gain = XmlHelper.LoadElementDouble(pppNode, "Pass1Gain", 1.0);
                filterConfiguration.Pass2Freq = XmlHelper.LoadElementDouble(pppNode, "Pass2Freq", 100.0);
                filterConfiguration.Pass2Gain = XmlHelper.LoadElementDouble(pppNode, "Pass2Gain", 1.0);
                filterConfiguration.Stop1Freq = XmlHelper.LoadElementDouble(pppNode, "Stop1Freq", 100.0);
                filterConfiguration.Stop1Gain = XmlHelper.LoadElementDouble(pppNode, "Stop1Gain", 1.0);
                filterConfiguration.Stop2Freq = XmlHelper.LoadElementDouble(pppNode, "Stop2Freq", 100.0);
                filterConfiguration.Stop2Gain = XmlHelper.LoadElementDouble(pppNode, "Stop2Gain", 1.0);

                configuration = filterConfiguration;
            }
            else if(preprocessType == PreprocessType.Envelope)
            {
                EnvelopeConfiguration envelopeConfiguration = new EnvelopeConfiguration();
                envelopeConfiguration.HilbertLowFreq = XmlHelper.LoadElementDouble(pppNode, "BandLowFreq", EnvelopeConfiguration.DefaultHilbertLowFreq);
                envelopeConfiguration.HilbertUppFreq = XmlHelper.LoadElementDouble(pppNode, "BandHighFreq", EnvelopeConfiguration.DefaultHilbertUppFreq);
                envelopeConfiguration.FinalCutFreq = XmlHelper.LoadElementDouble(pppNode, "FinalCutFreq", EnvelopeConfiguration.DefaultFinalCutFreq);

                configuration = envelopeConfiguration;
            }
            else if (preprocessType == PreprocessType.DownSample)
            {
                DownSampleConfiguration downSampleConfiguration = new DownSampleConfiguration();
                downSampleConfiguration.TargetSamplingFrequency = XmlHelper.LoadElementDouble(pppNode, "TargetSamplingFrequency", DownSampleConfiguration.DefaultTargetSamplingFrequency);
                configuration = downSampleConfiguration;
            }
            else
            {
                configuration = new NoConfiguration();
            }

            // Set only after configuration has been replaced, because these values are stored on
            // the configuration object and would be lost with the old one.
            Name = XmlHelper.LoadElementString(node, "Name", string.Empty);


            IsPublic = XmlHelper.LoadElementBool(node, "IsPublic", true);

            Comment = XmlHelper.LoadElementString(node, "Comment", string.Empty);

            // Set last and through the setter. A node without this element counts as Simple, so a
            // loaded filter is simplified: its stop points, order, implementation, window and
            // approximation are replaced.
            ConfigurationType = (PreprocessConfigurationType)XmlHelper.LoadElementInt(node, "ConfigurationType", (int)PreprocessConfigurationType.Simple);
        }

        /// <summary>
        /// With no preprocessing, this returns the enum's display text instead of the stored name.
        /// </summary>
        public override string ToString()
        {
            if (this.SpecificPreprocessType == SpecificPreprocessType.None)
            {
                return EnumUtilityShared.GetStringByEnum(SpecificPreprocessType.None);
            }
            else
            {
                return this.Name;
            }
        }

        /// <summary>
        /// The configuration is copied with its own Clone. The copy is built through the
        /// ConfigurationType setter, so a Simple filter is simplified again in the clone.
        /// </summary>
        public virtual CPreprocessSettings Clone()
        {
            return new CPreprocessSettings(this.configuration.Clone(), this.configurationType) { IsPublic = this.bIsPublic };
        }
    }
}
