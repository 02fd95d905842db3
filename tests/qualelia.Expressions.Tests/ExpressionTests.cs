/*
 * Compiles expression text against a small in-memory store and evaluates the results over the
 * store's ten-sample range. Store serves the analog, digital and text channels and returns null
 * for any other id, which is how unknown channels surface. Compile hands back either an item or
 * null together with an ExpressionException. Analog and Digital render an item into a fresh buffer
 * over the same range and read it back from x 0. The plugin test swaps static FunctionTable state
 * and restores it in finally, so later tests see the original table.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia;
using qualelia.Expressions;
using qualelia.Expressions.Data;
using qualelia.Expressions.Functions;
using qualelia.Expressions.Plugin;
using Xunit;

namespace qualelia.Expressions.Tests
{
    /// <summary>
    /// Channels a = 0..9 and digital d = (a >= 5), one sample per 10 ticks over [0, 100), and text
    /// channel "[t]" = "hello".
    /// </summary>
    class Store : IChannelDataStore
    {
        /// <summary>
        /// Every buffer here, input or output, is initialized over this range, so output samples
        /// line up index by index with a and d.
        /// </summary>
        public static readonly TimeRange Range = new TimeRange(0, 100);
        readonly Dictionary<string, IChannelData> channels = new Dictionary<string, IChannelData>();
        readonly TextDataBuffer text = new TextDataBuffer("[t]", 10);

        public Store()
        {
            var a = new AnalogDataBuffer("a", 10);
            var d = new DigitalDataBuffer("d", 10);
            a.Initialize(Range);
            d.Initialize(Range);
            for (int i = 0; i < 10; i++)
            {
                a.Add(i);
                d.Add(i >= 5);
            }
            channels["a"] = a;
            channels["d"] = d;
            text.Initialize(Range);
            // The only text record, at x 0. ConcatText, TextLength and CountText all draw on it.
            text.Add("hello", 0L);
        }

        /// <summary>
        /// An unknown id yields null rather than an exception; the Diagnose test depends on this
        /// for "[missing]".
        /// </summary>
        public IChannelData SearchChannel(string id) { IChannelData c; return channels.TryGetValue(id, out c) ? c : null; }
        public IChannelData GetTimeChannel() { return null; }
        public IChannelData SearchTextChannel(string id) { return id == "[t]" ? text : null; }
        public IChannelData SearchPlaceholder(string name) { return null; }
    }

    class Twice : IPluginFunction
    {
        public void Initialize(long x, int xBase, double[] args) { }
        /// <summary>
        /// Ignores x and returns twice the first argument, so "twice([a]) + 1" must give the same
        /// values as "[a] * 2 + 1".
        /// </summary>
        public double Calculate(long x, double[] args) { return 2 * args[0]; }
    }

    class TestPlugins : IPluginManager
    {
        /// <summary>
        /// Ignores functionName and wraps a new Twice around the first function registered under
        /// pluginName.
        /// </summary>
        public IExpressionFunction CreateFunction(string pluginName, string functionName)
        {
            var info = ((PluginInfo)FunctionTable.PluginFunctions[pluginName]).Functions[0];
            return PluginExpressionFunction.Create(info, new Twice());
        }
    }

    class NoSin : IFilterFunctions
    {
        /// <summary>
        /// The comparison is case-sensitive, so only the exact name "Sin" is refused.
        /// </summary>
        public bool IsAllowed(string functionName) { return functionName != "Sin"; }
    }

    public class ExpressionTests
    {
        /// <summary>
        /// ex is cleared first because Compile takes it by ref. Without a manager, a fresh one over
        /// a new Store is used.
        /// </summary>
        static IExpressionItem Compile(string text, out ExpressionException ex, ExpressionManager manager = null)
        {
            ex = null;
            return (manager ?? new ExpressionManager(new Store())).Compile(text, ref ex);
        }

        static double[] Analog(IExpressionItem item)
        {
            var buf = new AnalogDataBuffer("out", 10);
            buf.Initialize(Store.Range);
            // CreateRange writes the item's values for the whole range into buf. The loop then
            // collects every stored sample from x 0 until the iterator reports the end of the
            // buffer.
            item.CreateRange(Store.Range, buf);
            var result = new List<double>();
            var it = buf.CreateIterator(Store.Range);
            for (it.GotoX(0); !it.IsEob(); it.Next())
                result.Add(it.CurrentDouble);
            return result.ToArray();
        }

        static bool[] Digital(IExpressionItem item)
        {
            var buf = new DigitalDataBuffer("out", 10);
            buf.Initialize(Store.Range);
            item.CreateRange(Store.Range, buf);
            var result = new List<bool>();
            var it = buf.CreateIterator(Store.Range);
            for (it.GotoX(0); !it.IsEob(); it.Next())
                result.Add(it.CurrentBool);
            return result.ToArray();
        }

        [Fact]
        public void Job_CompileOverChannels_EvaluatesOverRange()
        {
            ExpressionException ex;
            IExpressionItem item = Compile("[a] * 2 + 1", out ex);
            Assert.Null(ex);
            // Each value is 2a + 1; for example, a = 3 gives 7.
            Assert.Equal(new double[] { 1, 3, 5, 7, 9, 11, 13, 15, 17, 19 }, Analog(item));
        }

        [Fact]
        public void Job_SyntaxError_ComesBackAsExpressionException()
        {
            ExpressionException ex;
            Assert.Null(Compile("[a] * (2 + 1", out ex));
            Assert.Equal("Expression parse error", ex.Message);
            // 12 is the length of the text, so the error points just past the last character,
            // where the closing ')' is missing.
            Assert.Equal(12, ex.ErrorPos);
            Assert.Equal("')' expected.", ex.SpecificMessage);
        }

        [Fact]
        public void Errors_PointAtTheirPosition()
        {
            ExpressionException ex;
            Assert.Null(Compile("[a] 2", out ex));
            // 4 is the index of the stray "2" that follows "[a] " with no operator.
            Assert.Equal(4, ex.ErrorPos);
            Assert.Null(Compile("Foo([a])", out ex));
            Assert.Equal("Function Foo is unknown.", ex.SpecificMessage);
            Assert.Null(Compile("Pow([a])", out ex));
            Assert.Equal("Function Pow needs 2 parameters, 1 given.", ex.SpecificMessage);
            Assert.Null(Compile("[a] +", out ex));
            // 5 is again the text length, because the operand after "+" is missing at the very
            // end.
            Assert.Equal(5, ex.ErrorPos);
            var manager = new ExpressionManager(new Store()) { FilterFunctions = new NoSin() };
            Assert.Null(Compile("Sin([a])", out ex, manager));
            Assert.Equal("Function Sin is not allowed here.", ex.SpecificMessage);
        }

        [Fact]
        public void Operators_FollowPrecedenceAndFoldConstants()
        {
            ExpressionException ex;
            // The result 3 shows left association, (10-4)-3; right association would give 9. The
            // cast also shows that text made only of constants folds to an ExpressionConstant.
            Assert.Equal(3.0, ((ExpressionConstant)Compile("10 - 4 - 3", out ex)).ConstantValue);
            // The result is 14, not 20, so multiplication binds tighter than addition.
            Assert.Equal(14.0, ((ExpressionConstant)Compile("2 + 3 * 4", out ex)).ConstantValue);
            Assert.Equal(-6.0, ((ExpressionConstant)Compile("-2 * (1 + 2)", out ex)).ConstantValue);
            IExpressionItem cmp = Compile("[a] > 3 and not([d])", out ex);
            Assert.True(cmp.Digital);
            // Only index 4 has a > 3 while d is still false, since d turns true at a = 5.
            Assert.Equal(new[] { false, false, false, false, true, false, false, false, false, false }, Digital(cmp));
            // Below index 5, d is false and 9 - a gives 9 down to 5. From index 5 on, a itself
            // gives 5 up to 9.
            Assert.Equal(new double[] { 9, 8, 7, 6, 5, 5, 6, 7, 8, 9 }, Analog(Compile("If([d], [a], 9 - [a])", out ex)));
        }

        [Fact]
        public void TriggerTextAndStatisticsFunctions()
        {
            ExpressionException ex;
            Assert.Equal(new[] { false, false, false, false, false, true, true, true, true, true }, Digital(Compile("TriggerLevel([a], 4.5)", out ex)));
            // A running average from the start of the range; for example, index 3 averages 0, 1, 2
            // and 3 to 1.5.
            Assert.Equal(new double[] { 0, 0.5, 1, 1.5, 2, 2.5, 3, 3.5, 4, 4.5 }, Analog(Compile("Avg([a])", out ex)));

            IExpressionItem concat = Compile("ConcatText(\"[t]\", \"!\")", out ex);
            Assert.True(concat.IsText);
            var text = new TextDataBuffer("out", 10);
            text.Initialize(Store.Range);
            concat.CreateRange(Store.Range, text);
            var it = (ITextChannelDataIterator)text.CreateIterator(Store.Range);
            // Reads at x 50, long after the only source record at x 0, and the concatenated text
            // is expected to be current there.
            it.GotoX(50);
            Assert.Equal("hello!", it.CurrentString);
            // 5 is the length of "hello", read at the last sample.
            Assert.Equal(5.0, Analog(Compile("TextLength(\"[t]\")", out ex))[9]);
        }

        [Fact]
        public void CompareText_IgnoreCaseTrue_IgnoresCase()
        {
            ExpressionException ex;
            // A third argument of 1 ignores case, so "hello" and "HELLO" compare equal (0). With
            // 0, they differ.
            Assert.Equal(0.0, Analog(Compile("CompareText(\"[t]\", \"HELLO\", 1)", out ex))[0]);
            Assert.NotEqual(0.0, Analog(Compile("CompareText(\"[t]\", \"HELLO\", 0)", out ex))[0]);
        }

        [Fact]
        public void CountText_CountsARecordAtXZero()
        {
            ExpressionException ex;
            Assert.Equal(1.0, Analog(Compile("CountText(\"[t]\")", out ex))[9]);
        }

        [Fact]
        public void SkewnessInTime_ConstantSignal_GivesZero()
        {
            ExpressionException ex;
            // The argument is 3 at every sample, and the expected output is ten zeros.
            Assert.Equal(new double[10], Analog(Compile("SkewnessInTime([a] * 0 + 3, 0.000003)", out ex)));
        }

        [Fact]
        public void PluginFunctions_AreFoundAndEvaluated()
        {
            var info = new PluginFunctionInfo("Twice", 1, 1, ResultTypeEnum.Real, "Twice(x)", "");
            // Registers one plugin with a single function in the static table, so name lookup and
            // TestPlugins can find it.
            FunctionTable.PluginFunctions["TestPlugin"] = new PluginInfo("TestPlugin", "1.0", -1, new[] { info });
            IPluginManager old = FunctionTable.PluginManager;
            FunctionTable.PluginManager = new TestPlugins();
            try
            {
                ExpressionException ex;
                // The lower-case "twice" in the text and "TWICE" in the lookup both resolve to
                // info, so plugin function names match regardless of case.
                Assert.Equal(new double[] { 1, 3, 5, 7, 9, 11, 13, 15, 17, 19 }, Analog(Compile("twice([a]) + 1", out ex)));
                Assert.Same(info, FunctionTable.GetFunctionByName("TWICE"));
            }
            finally
            {
                // Puts back the static manager and removes the entry, because FunctionTable is
                // shared with every other test.
                FunctionTable.PluginManager = old;
                FunctionTable.PluginFunctions.Remove("TestPlugin");
            }
        }

        [Fact]
        public void Diagnose_MarksUnknownChannels()
        {
            ExpressionException ex;
            IExpressionItem item = Compile("[a] + [missing]", out ex);
            Assert.Null(ex);
            // An unknown channel is not a compile error; the item compiles but reports itself as
            // not valid.
            Assert.False(item.Valid);
            var root = new TreeNode();
            Assert.False(item.Diagnose(root.Nodes, new List<string>()));
            Assert.Equal(DiagnoseTreeImageList.TimeExprNok, root.Nodes[0].ImageIndex);
            // One root node with three children, the third of which carries the operator text.
            Assert.Equal(3, root.Nodes[0].Nodes.Count);
            Assert.Equal("+", root.Nodes[0].Nodes[2].Text);
            // These counts pin the sizes of the shared diagnose image lists.
            Assert.Equal(35, DiagnoseTreeImageList.List.Images.Count);
            Assert.Equal(6, DiagnoseTreeImageList.LegendList.Images.Count);
        }
    }
}
