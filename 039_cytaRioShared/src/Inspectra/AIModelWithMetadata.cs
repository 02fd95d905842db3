/*
 * Pairs a model with metadata that describes its inputs and outputs, and derives validity and
 * signal counts from the two. Read loads the model from a file, asks the shared static
 * MetadataReader to derive metadata from the bytes, then raises ModelChanged so owners can react.
 * When no reader is set, metadata falls back to empty and the model can never be Valid. SaveToXml
 * writes the model, one Output node per output and the input sample count under a
 * ModelWithMetadata element. LoadFromXml reads them back without consulting the reader or raising
 * the event.
 */
using qualelia.Utility;
using System;
using System.Collections.Generic;
using System.Xml;

namespace cytaRio.Shared.Inspectra
{
    public class AIModelWithMetadata
    {
        protected AIModel model = new AIModel();
        protected AIMetadata metadata = new AIMetadata();

        /// <summary>
        /// Upper bound on the summed signal count that Valid checks; it is static, so every
        /// instance shares it.
        /// </summary>
        public static int MaxNumberOfOutputSignals = 1024;

        /// <summary>
        /// Shared by all instances; when it is null, UpdateMetadata clears the metadata instead of
        /// reading it.
        /// </summary>
        public static IAIMetadataReader MetadataReader = null;

        public event EventHandler ModelChanged;

        public AIModel Model => model;

        /// <summary>
        /// True only with a nonzero signal total no higher than MaxNumberOfOutputSignals, at least
        /// one input sample and nonempty model bytes.
        /// </summary>
        public bool Valid => (NumberOfOutputSignals > 0) && (NumberOfInputSamples > 0) && (NumberOfOutputSignals <= MaxNumberOfOutputSignals) && (model.ModelBytes.Length != 0);
        
        public int NumberOfInputSamples => metadata.NrInputSamples;

        public int NumberOfOutputs => metadata.OutputMetadata.Length;

        public int NumberOfOutputSignals
        {
            get
            {
                // Total across all outputs, e.g. outputs with 3 and 5 signals give 8, and an empty
                // array gives 0.
                int value = 0;
                foreach (var outputMetadata in metadata.OutputMetadata)
                {
                    value += outputMetadata.NumberOfSignals;
                }
                return value;
            }
        }

        public AIMetadata Metadata => metadata;

        public AIOutputMetadata[] OutputMetadata => metadata.OutputMetadata;

        public bool Write(string fullFileName_OnnxFile)
        {
            if (model == null) return false;
            return model.Write(fullFileName_OnnxFile);
        }

        public bool Read(string fullFileName_OnnxFile)
        {
            // AIModel.Read returns null on a failed read: the model stays empty and no ModelChanged is raised.
            model = AIModel.Read(fullFileName_OnnxFile);
            if (model == null)
            {
                model = new AIModel();
                return false;
            }
            // Metadata is refreshed before the event is raised, so handlers see the counts of the
            // new model.
            UpdateMetadata();
            OnModelUpdated();
            return true;
        }

        private void OnModelUpdated()
        {
            ModelChanged?.Invoke(this, EventArgs.Empty);
        }

        public AIOutputMetadata GetOutputMetadata(int outputIndex)
        {
            // Out-of-range indices, negatives included, give null rather than throwing.
            if (outputIndex >= 0 && outputIndex < metadata.OutputMetadata.Length) return metadata.OutputMetadata[outputIndex];
            return null;
        }

        public void Reset()
        {
            model.Reset();
            metadata.Reset();
        }

        public void UpdateMetadata()
        {
            if (MetadataReader == null)
            {
                metadata.Reset();
                return;
            }
            metadata = MetadataReader.ReadMetadata(model.ModelBytes);
        }

        public XmlNode SaveToXml(XmlDocument doc)
        {
            XmlNode modelNode = doc.CreateElement("ModelWithMetadata");
            model.SaveToXml(modelNode);
            XmlNode outputsNode = doc.CreateElement("OutputMetadata");
            foreach (var outputMetadata in metadata.OutputMetadata)
            {
                var outputNode = outputMetadata.SaveToXml(doc);
                outputsNode.AppendChild(outputNode);
            }
            modelNode.AppendChild(outputsNode);
            XmlHelper.AddElement(modelNode, "NrInputSamples", metadata.NrInputSamples);
            return modelNode;
        }

        public void LoadFromXml(XmlNode modelNode)
        {
            model.LoadFromXml(modelNode);

            XmlNode outputsNode = modelNode["OutputMetadata"];
            // Without this node only the model is restored, and the previous metadata stays in
            // place.
            if (outputsNode == null) return;

            var outputMetaDataList = new List<AIOutputMetadata>();
            foreach (XmlNode outputNode in outputsNode.SelectNodes("child::Output"))
            {
                var outputMetadata = new AIOutputMetadata();
                outputMetadata.LoadFromXml(outputNode);
                outputMetaDataList.Add(outputMetadata);
            }
            metadata.OutputMetadata = outputMetaDataList.ToArray();

            metadata.NrInputSamples = XmlHelper.LoadElementInt(modelNode, "NrInputSamples", 0);
        }
    }
}
