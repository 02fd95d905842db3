/*
 * Exercises the shared GUI controls without a server or signals. OfflineCompiler and EmptyConfig
 * stand behind the expression editors and the band table: lookups return null and configurations
 * are empty. Each test builds its control, often shows it on a form so that focus and binding take
 * effect, drives it and checks what it displays or produces. The expression tests first set the
 * static function list through OfferAllFunctions, and that list stays set for every later test in
 * the process. The band test copies one band's events as tab-separated fields and pastes them into
 * another band.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using cytaRio.Shared;
using cytaRio.Shared.Gui.Controls;
using cytaRio.Shared.Gui.Controls.Grid;
using cytaRio.Shared.Gui.Controls.Tree;
using cytaRio.Shared.Gui.Inspectra.Controls;
using cytaRio.Shared.Inspectra;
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
        /// <summary>
        /// No connection is passed to the base. Signal, time and text lookups all return null and
        /// no signal dictionary is built, so only expressions that need no signal can compile.
        /// </summary>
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
        /// <summary>
        /// Exposes the editor's protected Compile, which fills the given ExpressionInfo with the
        /// result or an error.
        /// </summary>
        public void Check(ExpressionInfo info) { Compile(info); }
    }

    /// <summary>A configuration without signals whose compiler is the offline one.</summary>
    internal class EmptyConfig : IConfig
    {
        public CProtectionScheme GetProtectionScheme(IProtectableElement protectableElement) { return null; }
        public void ReplaceProtectableElement(IProtectableElement e, Guid schemeIdentifier) { }
        public ISignal GetSignalWithSignalId(SignalId signalId) { return null; }
        public ISignal GetSignalWithIdString(string idString) { return null; }
        /// <summary>
        /// An I/O configuration with no modules and no groups.
        /// </summary>
        public CIoConfig CreateConfiguration() { return new CIoConfig(new CModule[0], new CGroup[0]); }
        public List<ISignal> GetInputSignals() { return new List<ISignal>(); }
        public List<string> GetPreprocessors(bool bForExpressionsOnly, bool bPublicProfilesOnly) { return new List<string>(); }
        /// <summary>
        /// The circular-reference flag is ignored, and each call returns a new offline compiler.
        /// </summary>
        public CExpressionCompilerBase CreateCompiler(bool bCheckCircularReferences) { return new OfflineCompiler(); }
        public List<ISignal> GetIntellisenseSignals(bool bAnalog, bool bDigital) { return new List<ISignal>(); }
        public CircularReferenceIdCacheBase CreateCircularReferenceCache() { return null; }
    }

    /// <summary>
    /// A bound row whose public properties become the grid's columns, Name first and then Value, as
    /// the copied text "a\t1" shows.
    /// </summary>
    public class Row
    {
        public string Name { get; set; }
        public int Value { get; set; }
    }

    public class JobTests
    {
        static CSignal Signal(int module, int nr, bool digital, string name)
        {
            // Analog signals get unit "V" and float data, digital ones get an empty unit and bool
            // data; the remaining arguments are fixed.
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
                // Module nodes read "number. name".
                Assert.Equal("1. Drive", moduleNode.Text);
                // Analog children read "module:nr: name" and digital ones "module.nr: name", so
                // analog 1:0 and digital 1.0 both exist without clashing.
                Assert.Equal(new[] { "1:0: Speed", "1:1: Torque", "1.0: Running" }, moduleNode.Nodes.Cast<Node>().Select(n => n.Text).ToArray());

                // Changing the filter does not refresh the tree by itself; Fill has to run again.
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
                // The grids are shown so that their views are created and bound before copying.
                form.Show();
                var view1 = (GridView)grid1.MainView;
                var view2 = (GridView)grid2.MainView;

                GridCopyPasteHelper.Copy(view1, false);
                // Rows are separated by CRLF, including a trailing one, and cells by tabs.
                Assert.Equal("a\t1\r\nb\t2\r\n", Clipboard.GetText());

                view2.FocusedRowHandle = 0;
                view2.FocusedColumn = view2.GetVisibleColumn(0);
                // The paste starts at the focused cell (row 0, first visible column), so the two
                // copied rows overwrite the two empty target rows in order.
                GridCopyPasteHelper.Paste(view2);
                Assert.Equal(new[] { "a", "b" }, target.Select(r => r.Name).ToArray());
                Assert.Equal(new[] { 1, 2 }, target.Select(r => r.Value).ToArray());
            }
        }

        // as the I/O manager does at start: the expression editors offer 034's operators and functions
        static void OfferAllFunctions()
        {
            // The list is static and shared by every expression editor. Cast throws if any
            // operator or function entry is not a PluginFunctionInfo.
            RepositoryItemExpressionEdit.AllFunctions = FunctionTable.Operators.Concat(FunctionTable.Functions)
                .Cast<PluginFunctionInfo>().ToList();
        }

        [Fact]
        public void ExpressionEditChecksExpressionThrough034()
        {
            OfferAllFunctions();
            using (var edit = new CheckingExpressionEdit())
            {
                edit.Properties.ExpressionCompiler = new OfflineCompiler();
                // CompileAlways makes Check compile even though the text has not been edited.
                edit.Properties.CompileAlways = true;

                var good = new ExpressionInfo(null, "2 * (3 + 1)");
                edit.Check(good);
                // An Errorpos of -1 means no error, and a compiled expression is kept.
                Assert.Equal(-1, good.Errorpos);
                Assert.NotNull(good.CompiledExpression);

                var bad = new ExpressionInfo(null, "2 * (");
                edit.Check(bad);
                // An incomplete expression gets a non-negative error position and a message that
                // starts with its position.
                Assert.True(bad.Errorpos >= 0);
                Assert.StartsWith("Error in expression at position", bad.CompileError);
            }
        }

        [Fact]
        public void ExpressionEditorHoldsBackTheAcceptButtonOnlyWhileEditing()
        {
            OfferAllFunctions();
            using (var form = new ExpressionEditorForm())
            {
                // The accept button is captured before any focus change, because the form clears
                // it later.
                IButtonControl ok = form.AcceptButton;
                form.Show();
                form.Editor.Controls.OfType<GridExpressionEdit>().Single().Focus();
                // DoEvents lets the focus events run before the check.
                Application.DoEvents();
                // While the expression edit has focus, the form has no accept button, so Enter
                // stays in the editor.
                Assert.Null(form.AcceptButton);

                ((Button)ok).Focus();
                Application.DoEvents();
                // Moving focus to the button restores the very same accept button.
                Assert.Same(ok, form.AcceptButton);
            }
        }
    
        [Fact]
        public void BandTableShowsProfileBandsAndCopiesTheirEvents()
        {
            OfferAllFunctions();
            var profile = new InspectraSpectrumProfile();
            var b1 = new CInspectraBand("b1", 0, InspectraEventMode.AlertAlarm) { CenterExpressionString = "100" };
            var b2 = new CInspectraBand("b2", 1, InspectraEventMode.AlertAlarm) { CenterExpressionString = "200" };
            profile.ProfileBands.Add(b1);
            profile.ProfileBands.Add(b2);
            using (var form = new Form())
            {
                var table = new InspectraEditableBandTableControl(ProfileBaseType.Spectrum);
                form.Controls.Add(table);
                form.Show();
                // The band control is given its configuration and compiler before bands are
                // loaded.
                table.BandControl.InitAfterConfigIsAvailable(new EmptyConfig(), true);
                table.LoadBands(profile, true);
                // a new profile brings its own first band; the table shows the profile's list itself
                Assert.Same(profile.ProfileBands, table.BandControl.Bands);
                Assert.Equal(new[] { "b1", "b2" }, table.BandControl.Bands.Skip(1).Select(b => b.BandName).ToArray());
            }

            // The bands stay usable after the form is disposed. The alert is marked used with
            // limit "5" so that its fields carry a real event.
            CBandEvent alert = b1.GetBandEvents().First(e => e.Type == BandEventType.ALERT);
            alert.IsUsed = true;
            alert.LimitExpressionInfoString = "5";
            var sb = new StringBuilder();
            InspectraEventsSubControl.CopyEventsFromBandTable(b1, sb);
            string[] fields = sb.ToString().Split('\t');
            // The field count has to equal the count that the paste side expects.
            Assert.Equal(InspectraEventsSubControl.GetNbFieldsToCopy(), fields.Length);

            bool firstError = true, abort = false;
            var changed = new List<ExpressionInfo>();
            // Pastes from field 0 into b2. firstError and abort are ref flags that the paste
            // updates.
            InspectraEventsSubControl.PasteEventsFromBandTable(fields, 0, b2, ref firstError, ref abort, false, null, 1, changed);
            Assert.True(b2.SomeAlertDefined);
            // The pasted alert is found by matching the monitored quantity of the copied one.
            Assert.Equal("5", b2.GetBandEvents().First(e => e.Type == BandEventType.ALERT && e.ToMonitor == alert.ToMonitor).LimitString);
        }
    }
}
