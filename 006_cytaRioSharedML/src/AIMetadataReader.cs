/*
 * Loads an ONNX model from bytes into a temporary inference session and turns its shapes into
 * metadata. Each output's dimensions are multiplied into a signal count. The first input's
 * dimensions are multiplied into the number of input samples. The session is disposed before the
 * result is returned.
 */
using Microsoft.ML.OnnxRuntime;
using System.Collections.Generic;
using System.Linq;
using cytaRio.Shared.Inspectra;

namespace cytaRio.Shared.ML
{
    public class AIMetadataReader : IAIMetadataReader
    {
        /// <summary>
        /// Shared reader, assigned once by the static constructor.
        /// </summary>
        public static IAIMetadataReader Instance;

        static AIMetadataReader()
        {
            Instance = new AIMetadataReader();
        }

        public AIMetadata ReadMetadata(byte[] bytes)
        {
            List<AIOutputMetadata> metadatas = new List<AIOutputMetadata>();

            var session = new InferenceSession(bytes);
            int index = 0;
            foreach (var meta in session.OutputMetadata)
            {
                var nodeMeta = meta.Value;
                var metadata = new AIOutputMetadata();

                int size = 1;
                foreach (var dim in nodeMeta.Dimensions)
                {
                    // A shape of [1, 64] gives 64 signals; a dimension reported as -1 is dynamic
                    // and counts as 1.
                    if (dim >= 0)
                        size *= dim;
                }

                // OutputIndex is the output's position in the session's output enumeration.
                metadata.OutputIndex = index;
                metadata.Name = meta.Key;
                metadata.NumberOfSignals = size;
                metadatas.Add(metadata);

                index++;
            }

            // Stays 1 when the model has no inputs or the first input has an empty shape; for
            // example, an input of [1, 256] gives 256.
            int numberOfInputSamples = 1;
            if (session.InputMetadata.Count > 0)
            {
                var dims = session.InputMetadata.First().Value.Dimensions;
                if (dims.Length > 0)
                {
                    foreach(var dim in dims)
                    {
                        numberOfInputSamples *= dim;
                    }
                }
            }

            AIMetadata aiMetadata = new AIMetadata();
            aiMetadata.OutputMetadata = metadatas.ToArray();
            aiMetadata.NrInputSamples = numberOfInputSamples;

            // The session is only needed to read shapes.
            session.Dispose();

            return aiMetadata;
        }
    }
}
