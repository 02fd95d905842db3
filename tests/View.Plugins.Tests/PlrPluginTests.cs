/*
 * Tests for the PLR plug-in that load its assembly through small test hosts and drive its designer
 * windows, dynamics, property pages and view-object settings. Many of its types are reached by
 * full name from the assembly of PlrViewInstance. They are created with Activator, and private
 * fields and handlers are used through reflection. The hosts each record or stub one service:
 * DockingTestHost keeps every registered window, LanguageTestHost adds a language manager,
 * WritingTestHost records channel writes and NoFileTestHost finds no layout file. Layout tests
 * save to XML through a StringWriter, parse the text again and load it, so only what survives that
 * round trip is checked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Crownwood.DotNetMagic.Docking;
using qualelia.Client.View;
using qualelia.Client.View.Plr;
using qualelia.Client.View.Plr.Dynamics;
using qualelia.Client.View.Plr.Dynamics.Data;
using qualelia.Client.View.Plr.Dynamics.Evaluate;
using qualelia.Client.View.Plr.Dynamics.UI.DynamicProperties;
using qualelia.Client.View.Plr.PropertyModel;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.PropertyModel.UI.Editor;
using qualelia.View.Utility;
using qualelia.View.Utility.SettingSupport;
using Xunit;
using PropertyDescriptor = qualelia.Client.View.Plr.PropertyModel.Core.Descriptor.PropertyDescriptor;

namespace View.Plugins.Tests
{
    /// <summary>The client's host with its docking service (keeps the windows a plug-in registers) and its channel trees.</summary>
    class DockingTestHost : TestHost, IViewHost3, IDockingService
    {
        /// <summary>
        /// Every RegisterControl call appends here and nothing removes entries, so after loading a
        /// plug-in a test can count and inspect the windows it registered.
        /// </summary>
        public readonly List<Window> Windows = new List<Window>();

        /// <summary>
        /// Explicit IViewHost2 member: each call returns a new EmptyChannelTree, so code asking
        /// this host for channels sees an empty tree.
        /// </summary>
        IChannelTree IViewHost2.CreateChannelTree() => new EmptyChannelTree();

        /// <summary>
        /// Keeps the id, control and title; icon, default state and size are ignored. The returned
        /// object is the same Window added to the list.
        /// </summary>
        public IDockingWindow RegisterControl(string windowId, Control control, string title, Image icon, State defaultState, Size size)
        {
            var w = new Window { Id = windowId, Control = control, Title = title };
            Windows.Add(w);
            return w;
        }

        /// <summary>
        /// Inert docking window: Show and Hide do nothing, IsVisible returns false and
        /// VisibleChanged drops its handlers, so no visibility event ever reaches the plug-in.
        /// </summary>
        public class Window : IDockingWindow
        {
            public string Id { get; set; }
            public string Title { get; set; }
            public Control Control { get; set; }
            public bool ShowInFullScreen { get; set; }
            public event EventHandler VisibleChanged { add { } remove { } }
            public void Show() { }
            public void Hide() { }
            public bool IsVisible() => false;
        }
    }

    public class PlrPluginTests
    {
        [Fact]
        public void PlrPluginLoadsAndRegistersItsDesignerWindows()
        {
            var host = new DockingTestHost();
            // The assertions below expect the plug-in to register its windows with this host's
            // docking service during loading.
            IViewPlugin2 plugin = host.LoadPlugin("View.Plr.dll");
            Assert.Contains(plugin.GetViews(), v => v.Type == "PLR view");
            // toolbox, properties, control library, dynamics editor, dynamics value line
            Assert.Equal(5, host.Windows.Count);
            Assert.All(host.Windows, w => Assert.NotNull(w.Control));
            // Matched by simple type name, so the test needs no reference to the library window's
            // class.
            Assert.Contains(host.Windows, w => w.Control.GetType().Name == "DockableLibrary");
        }

        /// <summary>A dynamic of three states whose placeholder has a value in the last two only (values 1 and 2).</summary>
        static Dynamic DynamicWithoutFirstValue(PlaceholderInstance pi)
        {
            // Frames[2] is indexed right after a single Add, so this relies on a new Dynamic
            // already holding two frames, with the added frame at index 2.
            var dynamic = new Dynamic();
            dynamic.Frames.Add(new Frame { Value = 2 });
            // Frame 0 gets no entry for pi; the callers check that evaluating and saving keep the
            // values at frames 1 and 2 rather than shifting them.
            dynamic.Frames[1].FramePlaceholders.Add(new FramePlaceholder(pi, 1));
            dynamic.Frames[2].FramePlaceholders.Add(new FramePlaceholder(pi, 2));
            return dynamic;
        }

        /// <summary>
        /// Stub editor: Control is null and Changed drops handlers, so only Value carries data into
        /// Model.Save.
        /// </summary>
        class ValueEditor : PropertyEditor
        {
            public override Control Control => null;
            public override Property Value { get; set; }
            public override event EventHandler Changed { add { } remove { } }
        }

        [Fact]
        public void StateDifferenceReportsAPropertyThatWasNullBefore()
        {
            var guid = new ViewGuidReference(Guid.NewGuid().ToString());
            var before = new QPanelState();
            before.AddViewState(new QPanelViewState { ViewGuid = guid });
            // The property is set explicitly to null rather than left absent; the difference must
            // still report it with its new value.
            before.GetViewState(guid).Properties.Set("Text", null);
            var after = new QPanelState();
            after.AddViewState(new QPanelViewState { ViewGuid = guid });
            after.GetViewState(guid).Properties.Set("Text", "On");

            // The manager is built with null; the test uses only Difference(before, after).
            QPanelStateDifference difference = new QPanelStateManager(null).Difference(before, after);

            // Single() also requires that Text is reported exactly once.
            Assert.Equal("On", difference.DifferingProperties["Text"].Single().NewValue);
        }

        [Fact]
        public void PropertyEvaluatorTakesEachStatesOwnValue()
        {
            var pi = new PlaceholderInstance();
            // Worked case: frame 1 holds 1 and frame 2 holds 2, so at FrameIndex 1 with
            // FrameProgress 0 the evaluator must return 1, frame 1's own value.
            PropertyEvaluator evaluator = PropertyEvaluatorFactory.CreatePropertyEvaluator(DynamicWithoutFirstValue(pi), pi, new PropertyDescriptor());

            Assert.Equal(1, evaluator.Evaluate(new DynamicProgress { FrameIndex = 1, FrameProgress = 0 }));
        }

        [Fact]
        public void DynamicPropertiesAreSavedWhenAStateHasNoValue()
        {
            var pi = new PlaceholderInstance();
            Dynamic dynamic = DynamicWithoutFirstValue(pi);
            // the grid's model makes editors for the states that hold the placeholder only
            var model = new Model
            {
                PlaceholderRows = new List<PlaceholderRow>
                {
                    new PlaceholderRow
                    {
                        PlaceholderInstance = pi,
                        Properties = new List<PropertyRow>
                        {
                            new PropertyRow
                            {
                                // Expected mapping: 10 belongs to frame 1 and 20 to frame 2, and
                                // frame 0 receives neither.
                                FramePropertyEditors = new List<PropertyEditor>
                                {
                                    new ValueEditor { Value = new Property { Value = 10 } },
                                    new ValueEditor { Value = new Property { Value = 20 } },
                                },
                            },
                        },
                    },
                },
            };

            model.Save(dynamic);

            // Skip(1) leaves frames 1 and 2, each looked up by pi.Id; a value written into frame 0
            // or swapped between frames breaks the match with {10, 20}.
            Assert.Equal(new object[] { 10, 20 }, dynamic.Frames.Skip(1).Select(f => f.FindFramePlaceholderByGuid(pi.Id).Property.Value));
        }

        [Fact]
        public void PlrPluginListsTheChannelsOfItsDynamics()
        {
            var doc = new XmlDocument();
            XmlElement plrNode = doc.CreateElement("PlrView");
            // Builds Layout > PlrView, and the Layout element is what GetChannels receives, so the
            // plug-in has to find PlrView below it.
            doc.AppendChild(doc.CreateElement("Layout")).AppendChild(plrNode);
            // the dynamics as PlrViewSaver writes them
            var settings = new DynamicSettings();
            // One dynamic bound to channel "[1:0]"; VisitAll with SaveToXmlVisitor writes the
            // settings into a new Dynamics element under PlrView.
            settings.Dynamics.Add(new Dynamic { ChannelId = new ChannelId("[1:0]") });
            settings.VisitAll(new SaveToXmlVisitor(plrNode.AppendChild(doc.CreateElement("Dynamics"))));
            var channels = new List<string>();

            // GetChannels fills the list passed in; the channel of the saved dynamic must appear
            // there.
            new DockingTestHost().LoadPlugin("View.Plr.dll").GetChannels(doc.DocumentElement, channels);

            Assert.Contains("[1:0]", channels);
        }

        [Fact]
        public void PositionPageKeepsAnObjectWithoutDynamicRegionInPlace()
        {
            var host = new DockingTestHost();
            // "PLR view" is the view type the first test finds in GetViews; the using block
            // disposes the view.
            using (IView view = host.LoadPlugin("View.Plr.dll").CreateView("PLR view", host))
            {
                // A known location to compare against after the page saves.
                view.MainControl.Location = new Point(40, 30);
                // An empty DynamicRegion is the case under test: an object with no dynamic region.
                var instance = new PlrViewInstance(host, view) { DynamicRegion = Rectangle.Empty };
                // the Common → Position page of the object's properties
                var page = (IViewPropertyControl)Activator.CreateInstance(
                    typeof(PlrViewInstance).Assembly.GetType("qualelia.Client.View.Plr.PlrCommonSettingsPositionControl"), instance, host);

                // Load then save with no edits in between; the control must stay at (40, 30), so a
                // save that recomputes the position from the empty region would move it.
                page.LoadProperties();
                page.SaveProperties();

                Assert.Equal(new Point(40, 30), view.MainControl.Location);
            }
        }

        [Fact]
        public void ButtonWithoutCommandsKeepsItsColoursInTheLayout()
        {
            var host = new DockingTestHost();
            host.LoadPlugin("View.Plr.dll");
            Type type = typeof(PlrViewInstance).Assembly.GetType("qualelia.Client.View.Plr.ViewObjects.CommandButton.CommandButtonSettings");
            // The Commands list is emptied so the button has no commands; BackColor red is the
            // value whose round trip is checked.
            object settings = Activator.CreateInstance(type);
            ((System.Collections.IList)type.GetField("Commands").GetValue(settings)).Clear();
            type.GetField("BackColor").SetValue(settings, Color.Red);
            var text = new System.IO.StringWriter();
            using (var xmlOut = new XmlTextWriter(text))
            {
                // SaveToXml writes inside a View element, which becomes the DocumentElement that
                // LoadFromXml reads back.
                xmlOut.WriteStartElement("View");
                type.GetMethod("SaveToXml").Invoke(settings, new object[] { host, xmlOut });
                xmlOut.WriteEndElement();
            }
            var doc = new XmlDocument();
            doc.LoadXml(text.ToString());
            // A fresh instance, so only what passed through the XML can reach it.
            object loaded = Activator.CreateInstance(type);

            type.GetMethod("LoadFromXml").Invoke(loaded, new object[] { host, doc.DocumentElement });

            // Compared with ToArgb because Color equality also compares names, and a red read back
            // from its ARGB value does not equal Color.Red.
            Assert.Equal(Color.Red.ToArgb(), ((Color)type.GetField("BackColor").GetValue(loaded)).ToArgb());
        }

        /// <summary>The client's host with its language manager, which a command button's settings page asks for.</summary>
        class LanguageTestHost : DockingTestHost, ILanguageManager
        {
            /// <summary>
            /// No cultures, and ChangeLanguage ignores its argument; this is just enough for the
            /// page to find an ILanguageManager on the host.
            /// </summary>
            public IList<System.Globalization.CultureInfo> GetSupportedCultures() => new System.Globalization.CultureInfo[0];
            public void ChangeLanguage(string cultureName) { }
        }

        [Fact]
        public void ButtonCommandKeepsItsPanelEditsWhenItsEventChanges()
        {
            var host = new LanguageTestHost();
            host.LoadPlugin("View.Plr.dll");
            // Flags for the private instance fields of the page and its panel.
            const System.Reflection.BindingFlags Private = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            System.Reflection.Assembly plr = typeof(PlrViewInstance).Assembly;
            Type settingsType = plr.GetType("qualelia.Client.View.Plr.ViewObjects.CommandButton.CommandButtonSettings");
            Type commandType = plr.GetType("qualelia.Client.View.Plr.ViewObjects.CommandButton.CommandButtonCommand");
            Type pageType = plr.GetType("qualelia.Client.View.Plr.ViewObjects.CommandButton.ControlCommands");
            object settings = Activator.CreateInstance(settingsType);
            // Element 0 is read without adding a command, so this relies on new settings holding
            // at least one command; it is then set to a CmdLine command running "old.exe".
            object command = ((System.Collections.IList)settingsType.GetField("Commands").GetValue(settings))[0];
            commandType.GetField("CommandType").SetValue(command, Enum.Parse(commandType.GetField("CommandType").FieldType, "CmdLine"));
            commandType.GetField("CmdLineCommand").SetValue(command, "old.exe");
            // Constructor arguments are settings, null, host and false, in that order.
            var page = (IViewPropertyControl)Activator.CreateInstance(pageType, settings, null, host, false);
            page.LoadProperties();
            // The first child of pnlCommandSettings is the command's settings panel after
            // LoadProperties; its text box is edited as a user would.
            Control panel = ((Control)pageType.GetField("pnlCommandSettings", Private).GetValue(page)).Controls[0];
            ((Control)panel.GetType().GetField("tbCmdLineCommand", Private).GetValue(panel)).Text = "new.exe";
            var grid = (DevExpress.XtraGrid.Views.Grid.GridView)pageType.GetField("gridView", Private).GetValue(page);

            // Changing the ButtonEvent cell of row 0 to the first event string is the step under
            // test; the panel edit must survive it.
            grid.SetRowCellValue(0, "ButtonEvent", ((string[])pageType.GetField("ButtonEventStrings", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null))[0]);
            page.SaveProperties();

            // Read again from the settings so the assertion sees what SaveProperties stored.
            command = ((System.Collections.IList)settingsType.GetField("Commands").GetValue(settings))[0];
            Assert.Equal("new.exe", commandType.GetField("CmdLineCommand").GetValue(command));
        }

        /// <summary>A view object of the PLR view, made as the panel makes it from its type name.</summary>
        static IView CreateViewObject(IViewHost3 host, string type)
        {
            // The view-objects plug-in is created directly instead of through LoadPlugin, so a
            // view object runs on whatever host is passed, even a plain TestHost.
            var plugin = (IViewPlugin2)Activator.CreateInstance(
                typeof(PlrViewInstance).Assembly.GetType("qualelia.Client.View.Plr.ViewObjects.LocalViewObjectsPlugin"));
            return plugin.CreateView(type, host);
        }

        [Fact]
        public void LabelKeepsTheDictionaryFlagOfItsCustomUnitThroughALayout()
        {
            using (IView view = CreateViewObject(new TestHost(), "Label"))
            {
                var doc = new XmlDocument();
                // customUnit carries useDictionary="1", which must survive the save and reload.
                doc.LoadXml("<View><LabelViewObject><customUnit useDictionary=\"1\">unit.key</customUnit></LabelViewObject></View>");
                view.LoadFromXml(doc.DocumentElement);
                var sw = new System.IO.StringWriter();
                view.SaveToXml(new XmlTextWriter(sw));
                // DocumentElement is now the first element the view wrote, and customUnit is
                // expected as its direct child.
                doc.LoadXml(sw.ToString());

                Assert.Equal("1", doc.DocumentElement["customUnit"].GetAttribute("useDictionary"));
            }
        }

        /// <summary>A host whose channel writer keeps what views write to their target channels.</summary>
        class WritingTestHost : DataTestHost, IViewHost3, qualelia.Client.Data.IChannelDataWriter
        {
            /// <summary>
            /// Each write is recorded as "id=value", whether numeric or text.
            /// </summary>
            public readonly List<string> Written = new List<string>();
            /// <summary>
            /// Returns this host for any service type it implements, such as IChannelDataWriter,
            /// and null for others.
            /// </summary>
            object IViewHost3.GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : null;
            /// <summary>
            /// Every channel reads as 0 through this writer.
            /// </summary>
            public float GetCurrentValue(string id) => 0;
            public void FlipDigitalChannel(string id) { }
            public void WriteChannelValue(string id, float value) => Written.Add(id + "=" + value);
            public void WriteTextChannelValue(string id, string value) => Written.Add(id + "=" + value);
        }

        [Fact]
        public void RadioButtonStripWritesNothingWhileItsChannelMatchesNoOption()
        {
            var host = new WritingTestHost();
            // The target reads 1 before 1000 ms and 5 from then on; 5 matches neither option value
            // (1 and 2).
            host.Signals["target"] = ms => ms < 1000 ? 1 : 5;
            using (IView view = CreateViewObject(host, "RadioButtonStrip"))
            {
                var settings = (qualelia.Client.View.Plr.ViewObjects.RadioButtonStrip.RadioButtonStripSettings)((qualelia.Client.View.Plr.ViewObjects.Shared.BaseView)view).GetSettings();
                settings.NumericTargetChannel = new ChannelId("target");
                settings.Options = new List<qualelia.Client.View.Plr.ViewObjects.RadioButtonStrip.Option>
                {
                    new qualelia.Client.View.Plr.ViewObjects.RadioButtonStrip.Option { Value = 1 },
                    new qualelia.Client.View.Plr.ViewObjects.RadioButtonStrip.Option { Value = 2 },
                };
                // Value 1 matches option 1, which is also the channel value during the first
                // second.
                settings.Value = 1;
                view.LoadFromXml(new XmlDocument().CreateElement("View"));
                // Writes made during setup are dropped so that only those caused by AdvanceTime
                // count.
                host.Written.Clear();

                // ms * 10000 gives .NET ticks of 100 ns. At 500 ms the channel is 1 and matches
                // option 1; at 2000 and 2100 ms it is 5 and matches nothing; no write is expected
                // at any step.
                foreach (long ms in new long[] { 500, 2000, 2100 })
                    ((IMultiSourceView)view).AdvanceTime(new[] { new AdvanceInfo(ms * 10000, false) });

                Assert.Empty(host.Written);
            }
        }

        [Fact]
        public void TabbedLayoutsKeepTheStartupTabWhenATabAboveItIsRemoved()
        {
            var asm = typeof(PlrViewInstance).Assembly;
            var settings = Activator.CreateInstance(asm.GetType("qualelia.Client.View.Plr.ViewObjects.TabbedLayout.TabbedLayoutsSettings"));
            var doc = new XmlDocument();
            // Three tabs, tab0 to tab2, each with a new Guid, and a startup layout of index 2, the
            // third tab.
            doc.LoadXml("<View><TabbedLayoutsSettings><StartupLayout>2</StartupLayout><TabbedItems>" + string.Concat(Enumerable.Range(0, 3).Select(i =>
                "<TabbedItem><Name>tab" + i + "</Name><Visible /><Selected /><Guid>" + Guid.NewGuid() + "</Guid></TabbedItem>")) + "</TabbedItems></TabbedLayoutsSettings></View>");
            settings.GetType().GetMethod("LoadFromXml").Invoke(settings, new object[] { doc.DocumentElement });
            var page = (Control)Activator.CreateInstance(asm.GetType("qualelia.Client.View.Plr.ViewObjects.TabbedLayout.TabbedLayoutsSettingsControl"),
                settings, new DockingTestHost(), "layout+", true);
            using (page)
            {
                ((IViewPropertyControl)page).LoadProperties();
                // the first tab is focused in the grid and removed
                var gridView = (DevExpress.XtraGrid.Views.Grid.GridView)page.GetType().GetField("gridView", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(page);
                // Row 0 lies above the startup tab; it is removed by invoking the private click
                // handler directly.
                gridView.FocusedRowHandle = 0;
                page.GetType().GetMethod("btRemove_Click", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(page, new object[] { null, EventArgs.Empty });
                ((IViewPropertyControl)page).SaveProperties();

                // Worked case: tabs 0, 1 and 2 with startup 2; removing tab 0 moves the old tabs 1
                // and 2 to indices 0 and 1, so the startup index must become 1.
                Assert.Equal(1, settings.GetType().GetProperty("StartupLayout").GetValue(settings));
            }
        }

        /// <summary>
        /// Creates a plug-in type by its name relative to the qualelia.Client.View.Plr namespace,
        /// using its parameterless constructor; a "+" in the name selects a nested type.
        /// </summary>
        static object CreatePlr(string type) => Activator.CreateInstance(typeof(PlrViewInstance).Assembly.GetType("qualelia.Client.View.Plr." + type));

        [Fact]
        public void ConditionEditorShowsAStoredVisibleAsVisible()
        {
            using (var editor = new SignalOrUserConditionControl(new DockingTestHost()))
            {
                // A new SignalOrUserCondition, as stored, paired with its descriptor; for it the
                // test expects combo box index 0.
                editor.Value = new Property { Descriptor = (PropertyDescriptor)CreatePlr("PropertyModel.Core.Descriptor.SignalOrUserConditionPropertyDescriptor"),
                    Value = new qualelia.Client.View.Plr.QPanelSettings.SignalOrUserCondition() };

                Assert.Equal(0, ((ComboBox)typeof(SignalOrUserConditionControl).GetField("comboBox", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(editor)).SelectedIndex);
            }
        }

        [Fact]
        public void BrighteningABrightColourStopsAt255()
        {
            // Worked case: from (200, 100, 0) with 150 the result must be (255, 150, 0), so red is
            // capped at 255 while green still rises to 150 and blue stays 0.
            Assert.Equal(Color.FromArgb(255, 150, 0).ToArgb(), qualelia.Client.View.Plr.Utilities.PictureHelper.ChangeColorBrightness(Color.FromArgb(200, 100, 0), 150).ToArgb());
        }

        [Fact]
        public void CopiedPlaceholderHasItsOwnValue()
        {
            object item = CreatePlr("ViewObjects.CommandButton.PlaceholderItem");
            // The copy is made through the constructor that takes an item; editing the copy's
            // Value must leave the original's DefaultText at "".
            object copy = Activator.CreateInstance(item.GetType(), item);

            ((DynValueTextSettings)item.GetType().GetProperty("Value").GetValue(copy)).DefaultText = "copy";

            Assert.Equal("", ((DynValueTextSettings)item.GetType().GetProperty("Value").GetValue(item)).DefaultText);
        }

        [Fact]
        public void FlatnessPrintColourEditedOnACloneLeavesTheOriginal()
        {
            new DockingTestHost().LoadPlugin("View.Plr.dll");
            var print = (PrintColorSettings)CreatePlr("ViewObjects.Flatness.SettingsPrint");
            // The original's first print colour is kept; the clone's first colour is then set to
            // red and the original must keep its own.
            Color before = print.PrintColors[0].Color;

            ((PrintColorSettings)print.GetType().GetMethod("Clone").Invoke(print, null)).PrintColors[0].Color = Color.Red;

            Assert.Equal(before, print.PrintColors[0].Color);
        }

        [Fact]
        public void PictureKeepsAnUpdateTimeOfWholeSecondsThroughALayout()
        {
            new DockingTestHost().LoadPlugin("View.Plr.dll");
            // Settings is a type nested in SimplePicture.
            object settings = CreatePlr("ViewObjects.SimplePicture.SimplePicture+Settings");
            // 1500 ms goes out and must come back exactly, so a stored format that dropped the
            // half second would fail.
            settings.GetType().GetField("UpdateTime").SetValue(settings, TimeSpan.FromMilliseconds(1500));
            var sw = new System.IO.StringWriter();
            using (var xmlOut = new XmlTextWriter(sw)) { xmlOut.WriteStartElement("View"); settings.GetType().GetMethod("SaveToXml").Invoke(settings, new object[] { xmlOut }); xmlOut.WriteEndElement(); }
            var doc = new XmlDocument();
            doc.LoadXml(sw.ToString());
            // Loaded back into the same object, overwriting the field that was set.
            settings.GetType().GetMethod("LoadFromXml").Invoke(settings, new object[] { doc.DocumentElement });

            Assert.Equal(TimeSpan.FromMilliseconds(1500), settings.GetType().GetField("UpdateTime").GetValue(settings));
        }

        [Fact]
        public void NStatePictureCloneKeepsTheUserInteractionOfItsLayout()
        {
            new DockingTestHost().LoadPlugin("View.Plr.dll");
            object settings = CreatePlr("ViewObjects.NStatePicture.NStatePictureSettings");
            var doc = new XmlDocument();
            // A layout with one PictureState element and UserInteraction_AllowChangeSignals set to
            // 1.
            doc.LoadXml("<View><PictureState /><UserInteraction_AllowChangeSignals>1</UserInteraction_AllowChangeSignals></View>");
            // This LoadFromXml takes a host and the element, unlike the SimplePicture settings
            // method used above, which takes only the element.
            settings.GetType().GetMethod("LoadFromXml").Invoke(settings, new object[] { new DockingTestHost(), doc.DocumentElement });

            object clone = settings.GetType().GetMethod("Clone").Invoke(settings, null);

            // The clone's public userInteractionSettings field must carry AllowChangeSignals true
            // from the layout.
            Assert.True(((UserInteractionSettings)clone.GetType().GetField("userInteractionSettings").GetValue(clone)).AllowChangeSignals);
        }

        /// <summary>A host whose layout backup storage finds no file: LoadAsync hands over nothing.</summary>
        class NoFileTestHost : TestHost, ILayoutFileBackupStorage
        {
            /// <summary>
            /// Load returns null, and LoadAsync completes without ever calling onLoaded, so no
            /// stream and no flag reach the caller.
            /// </summary>
            public System.IO.Stream Load(string fileName) => null;
            public System.Threading.Tasks.Task LoadAsync(string fileName, Action<System.IO.Stream, bool> onLoaded) => System.Threading.Tasks.Task.CompletedTask;
            public void AddBackup(string fileName, byte[] content) { }
        }

        [Fact]
        public void PictureInAFolderModeWithoutItsFallbackFileTakesANewTransform()
        {
            using (IView view = CreateViewObject(new NoFileTestHost(), "SimplePicture"))
            {
                var doc = new XmlDocument();
                // PathMode 2 with a folder and a file name that are not there, so no fallback
                // image can be found.
                doc.LoadXml("<View><SimplePicture><PathMode>2</PathMode><MonitorFolder>missing</MonitorFolder><FileName>missing.png</FileName></SimplePicture></View>");
                view.LoadFromXml(doc.DocumentElement);
                // Properties: Rotate 90, OK
                object settings = view.GetType().GetField("settings").GetValue(view);
                ((DynValueSettings)settings.GetType().GetField("TransformMode").GetValue(settings)).DefaultValue = 1;

                // Applies the new transform while the picture has no image; the assertion expects
                // Image to stay null.
                view.GetType().GetMethod("OnApplyProperties", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(view, new object[] { null, EventArgs.Empty });

                Assert.Null(((PictureBox)view.MainControl).Image);
            }
        }

        [Fact]
        public void TextInputKeepsItsButtonImageWhenSavedAsDefaults()
        {
            new DockingTestHost().LoadPlugin("View.Plr.dll");
            object settings = CreatePlr("ViewObjects.TextInput.TextInputViewSettings");
            // A 1×1 bitmap is enough; after SaveToRegistry the field must still hold an image.
            settings.GetType().GetField("ButtonImage").SetValue(settings, new Bitmap(1, 1));

            settings.GetType().GetMethod("SaveToRegistry").Invoke(settings, null);

            Assert.NotNull(settings.GetType().GetField("ButtonImage").GetValue(settings));
        }
    }
}
