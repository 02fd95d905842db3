using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using cytaRio.Shared;
using cytaRio.Shared.Gui.Controls.Grid;
using cytaRio.Shared.Gui.Controls.Tree;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using qualelia;
using qualelia.Expressions.Data;
using qualelia.Expressions.Functions;
using qualelia.Expressions.Plugin;
using qualelia.IoConfiguration;
using Xunit;

namespace cytaRio.QuadaRo.Tests
{
    /// <summary>A compiler without a server: signals are not looked up.</summary>
    internal class OfflineCompiler : CExpressionCompilerBase
    {
        public OfflineCompiler() : base(null) { }
        public override bool Offline { get { return true; } }
        public override IChannelData SearchChannel(string id) { return null; }
        public override IChannelData GetTimeChannel() { return null; }
        public override IChannelData SearchTextChannel(string id) { return null; }
        protected override void CreateSignalDictionary() { }
    }

    /// <summary>The expression cell editor, with its compile step callable.</summary>
    internal class CheckingExpressionEdit : GridExpressionEdit
    {
        public void Check(ExpressionInfo info) { Compile(info); }
    }

    public class Row
    {
        public string Name { get; set; }
        public int Value { get; set; }
    }

    public class JobTests
    {
        static CSignal Signal(int module, int nr, bool digital, string name)
        {
            return new CSignal(new SignalId(module, nr, digital), name, digital ? "" : "V",
                digital ? DataType.dtBool : DataType.dtFloat, 10000, true, false, "", "");
        }

        [Fact]
        public void SignalTreeShowsAndFiltersSignals()
        {
            var module = new CModule("Drive", 1, 0, 0,
                new[] { Signal(1, 0, false, "Speed"), Signal(1, 1, false, "Torque") },
                new[] { Signal(1, 0, true, "Running") });
            var config = new CIoConfig(new[] { module }, new CGroup[0]);

            using (var tree = new CSignalTreeEx())
            {
                tree.Config = config;
                tree.Filter = SignalTreeFilter.Analog | SignalTreeFilter.Digital;
                tree.Fill(SignalTreeMode.Modules);
                Node moduleNode = tree.Tree.Nodes.Cast<Node>().Single();
                Assert.Equal("1. Drive", moduleNode.Text);
                Assert.Equal(new[] { "1:0: Speed", "1:1: Torque", "1.0: Running" }, moduleNode.Nodes.Cast<Node>().Select(n => n.Text).ToArray());

                tree.Filter = SignalTreeFilter.Analog;
                tree.Fill(SignalTreeMode.Modules);
                Assert.Equal(new[] { "1:0: Speed", "1:1: Torque" }, tree.Tree.Nodes.Cast<Node>().Single().Nodes.Cast<Node>().Select(n => n.Text).ToArray());
            }
        }

        [Fact]
        public void GridCopiesAndPastesRows()
        {
            var source = new BindingList<Row> { new Row { Name = "a", Value = 1 }, new Row { Name = "b", Value = 2 } };
            var target = new BindingList<Row> { new Row(), new Row() };
            using (var form = new Form())
            {
                var grid1 = new GridControl { DataSource = source };
                var grid2 = new GridControl { DataSource = target };
                form.Controls.Add(grid1);
                form.Controls.Add(grid2);
                form.Show();
                var view1 = (GridView)grid1.MainView;
                var view2 = (GridView)grid2.MainView;

                GridCopyPasteHelper.Copy(view1, false);
                Assert.Equal("a\t1\r\nb\t2\r\n", Clipboard.GetText());

                view2.FocusedRowHandle = 0;
                view2.FocusedColumn = view2.GetVisibleColumn(0);
                GridCopyPasteHelper.Paste(view2);
                Assert.Equal(new[] { "a", "b" }, target.Select(r => r.Name).ToArray());
                Assert.Equal(new[] { 1, 2 }, target.Select(r => r.Value).ToArray());
            }
        }

        [Fact]
        public void ExpressionEditChecksExpressionThrough034()
        {
            // as the I/O manager does at start: the editor offers 034's operators and functions
            RepositoryItemExpressionEdit.AllFunctions = FunctionTable.Operators.Concat(FunctionTable.Functions)
                .Cast<PluginFunctionInfo>().ToList();
            using (var edit = new CheckingExpressionEdit())
            {
                edit.Properties.ExpressionCompiler = new OfflineCompiler();
                edit.Properties.CompileAlways = true;

                var good = new ExpressionInfo(null, "2 * (3 + 1)");
                edit.Check(good);
                Assert.Equal(-1, good.Errorpos);
                Assert.NotNull(good.CompiledExpression);

                var bad = new ExpressionInfo(null, "2 * (");
                edit.Check(bad);
                Assert.True(bad.Errorpos >= 0);
                Assert.StartsWith("Error in expression at position", bad.CompileError);
            }
        }
    }
}
