using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace cytaRio.Shared.ML.Tests
{
    /// <summary>
    /// Writes the protobuf bytes of a tiny ONNX autoencoder (opset 13): input [1, n] is encoded to two
    /// values by MatMul with W [n, 2] and decoded by MatMul with its transpose. W holds the first cos/sin
    /// harmonic of the cycle, so the model rebuilds a pure first-harmonic cycle. Outputs: "reconstruction"
    /// [1, n] and "error" [1, 1] = mean squared difference between input and reconstruction.
    /// </summary>
    internal static class OnnxModelWriter
    {
        /// <summary>fixedSampleCount false names the sample dimension ("samples") instead of sizing it.</summary>
        public static byte[] Autoencoder(int n, bool fixedSampleCount = true)
        {
            var w1 = new float[n * 2];
            var w2 = new float[2 * n];
            double scale = Math.Sqrt(2.0 / n);
            for (int k = 0; k < n; k++)
            {
                double angle = 2 * Math.PI * k / n;
                w1[k * 2] = w2[k] = (float)(scale * Math.Cos(angle));
                w1[k * 2 + 1] = w2[n + k] = (float)(scale * Math.Sin(angle));
            }

            var graph = new Proto();
            graph.Msg(1, Node("MatMul", new[] { "input", "W1" }, "code"));
            graph.Msg(1, Node("MatMul", new[] { "code", "W2" }, "reconstruction"));
            graph.Msg(1, Node("Sub", new[] { "input", "reconstruction" }, "diff"));
            graph.Msg(1, Node("Mul", new[] { "diff", "diff" }, "squared"));
            var mean = Node("ReduceMean", new[] { "squared" }, "error");
            mean.Msg(5, new Proto().Str(1, "axes").Int(8, 1).Int(20, 7));
            graph.Msg(1, mean);
            graph.Str(2, "autoencoder");
            graph.Msg(5, Tensor("W1", w1, n, 2));
            graph.Msg(5, Tensor("W2", w2, 2, n));
            object samples = fixedSampleCount ? (object)n : "samples";
            graph.Msg(11, Value("input", 1, samples));
            graph.Msg(12, Value("reconstruction", 1, samples));
            graph.Msg(12, Value("error", 1, 1));

            return new Proto().Int(1, 7).Str(2, "ML.Tests").Msg(7, graph).Msg(8, new Proto().Int(2, 13)).ToArray();
        }

        private static Proto Node(string op, string[] inputs, string output)
        {
            var node = new Proto();
            foreach (var input in inputs) node.Str(1, input);
            return node.Str(2, output).Str(3, output).Str(4, op);
        }

        private static Proto Tensor(string name, float[] data, params long[] dims)
        {
            var t = new Proto();
            foreach (var d in dims) t.Int(1, d);
            var raw = new byte[data.Length * 4];
            Buffer.BlockCopy(data, 0, raw, 0, raw.Length);
            return t.Int(2, 1).Str(8, name).Bytes(9, raw);
        }

        /// <summary>A float tensor value; each dim is an int size or a string name.</summary>
        private static Proto Value(string name, params object[] dims)
        {
            var shape = new Proto();
            foreach (var d in dims)
                shape.Msg(1, d is string s ? new Proto().Str(2, s) : new Proto().Int(1, (int)d));
            var tensorType = new Proto().Int(1, 1).Msg(2, shape);
            return new Proto().Str(1, name).Msg(2, new Proto().Msg(1, tensorType));
        }

        /// <summary>Protobuf wire format: varints (type 0) and length-delimited fields (type 2).</summary>
        private class Proto
        {
            private readonly MemoryStream stream = new MemoryStream();

            public Proto Int(int field, long value) { Varint((ulong)(field << 3)); Varint((ulong)value); return this; }
            public Proto Str(int field, string value) => Bytes(field, Encoding.UTF8.GetBytes(value));
            public Proto Msg(int field, Proto value) => Bytes(field, value.ToArray());

            public Proto Bytes(int field, byte[] value)
            {
                Varint((ulong)(field << 3 | 2));
                Varint((ulong)value.Length);
                stream.Write(value, 0, value.Length);
                return this;
            }

            public byte[] ToArray() => stream.ToArray();

            private void Varint(ulong v)
            {
                for (; v >= 0x80; v >>= 7) stream.WriteByte((byte)(v | 0x80));
                stream.WriteByte((byte)v);
            }
        }
    }
}
