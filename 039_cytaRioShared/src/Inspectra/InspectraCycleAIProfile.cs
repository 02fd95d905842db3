/*
 * A cycle profile that carries a model with metadata and allows no bands. Construction subscribes
 * to the model's change event and clears band functions and band configuration, and
 * GetMaxNumberOfBands reports zero. When a newly read model is valid, its input sample count
 * becomes the profile's samples per sub-cycle. Saving to XML appends the ModelWithMetadata element
 * after the base profile content, and loading reads it back from that child.
 */
using qualelia.Utility;
using System;
using System.Xml;

namespace cytaRio.Shared.Inspectra
{
    public class InspectraCycleAIProfile : InspectraCycleProfile
    {
        protected readonly AIModelWithMetadata modelWithMetadata = new AIModelWithMetadata();

        public InspectraCycleAIProfile(ProfileBaseType t) : base(t)
        {
            Init();
        }

        /// <summary>
        /// Defaults to the CycleAI base type, while the other constructor lets derived types pass
        /// their own.
        /// </summary>
        public InspectraCycleAIProfile() : base(ProfileBaseType.CycleAI)
        {
            Init();
        }

        private void Init()
        {
            modelWithMetadata.ModelChanged += ModelWithMetadata_ModelChanged;
            calculationProperties.BandFunctions.ChosenFunctions.Clear(); //no band functions allowed here
            calculationProperties.BandConfigurationType = IncycleBandConfigurationType.None; //no bands allowed here
        }

        public AIModel Model => modelWithMetadata.Model;

        public AIModelWithMetadata ModelWithMetadata => modelWithMetadata;
        public int NumberOfOutputs => modelWithMetadata.OutputMetadata.Length;
        public int NumberOfOutputSignals => modelWithMetadata.NumberOfOutputSignals;

        protected override ProfileBase CreateNewProfile()
        {
            return new InspectraCycleAIProfile();
        }

        public override int GetMaxNumberOfBands()
        {
            return 0;
        }

        public override XmlElement SaveToXml(XmlDocument doc, bool bHash)
        {
            var profileNode = base.SaveToXml(doc, bHash);

            var modelNode = modelWithMetadata.SaveToXml(doc);
            profileNode.AppendChild(modelNode);
            return profileNode;
        }

        public override void LoadFromXml(XmlNode profileNode, bool bCreateNewInternalId)
        {
            base.LoadFromXml(profileNode, bCreateNewInternalId);

            // No ModelChanged event is raised on load, so NrSamplesPerSubCycle is not updated from
            // the model here.
            modelWithMetadata.LoadFromXml(profileNode["ModelWithMetadata"]);
        }

        public override void LoadFromXmlWithReuse(XmlNode profileNode)
        {
            // Reuse here means loading without creating a new internal id.
            LoadFromXml(profileNode, false);
        }

        private void ModelWithMetadata_ModelChanged(object sender, EventArgs e)
        {
            //automatically change nr samples
            if (modelWithMetadata.Valid) NrSamplesPerSubCycle = modelWithMetadata.Metadata.NrInputSamples;
        }
    }
}
