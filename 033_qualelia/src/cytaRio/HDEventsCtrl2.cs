/*
 * Provides the editor for the event configuration of one HD event archiver level by wrapping a
 * ControlEventConfig (ctlEvent) and feeding it channel trees, a trigger handler and an event
 * wizard built in the constructor. SetIoConfiguration receives the level's configuration and
 * updates the trigger handler and channel parser when the IO configuration object changes. It
 * connects the reader if needed and initializes ctlEvent, read-only unless the current user's
 * store rights allow editing, then loads the stored event signals into the editor. SetServerEvents
 * goes the other way: GenerateEventConfig walks ctlEvent's folder and event tree to rebuild the
 * level's signal list, and server event changes are serialized into FullEventConfig.
 * TransferEventConfigData maps an EventSignalConfig to and from the flat column layout of
 * EventConfigFileDescription. SetIoConfiguration must run before ItemStatusChanged or
 * SetServerEvents, since both read the level configuration it stores.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Security;
using System.Xml;
using qualelia;
using qualelia.Client;
using qualelia.HD.Client.ClientServices;
using qualelia.HD.Client.Dialogs;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;
using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.Server.Archiver;
using qualelia.Utility;
using qualelia.View.Utility;
using cytaRio.Shared.Gui.Data;
using qualelia.Client.View;
using System.Linq;
using System.Windows.Forms;
using EventConfigFile = cytaRio.HDEventsCtrl2.EventConfigFileDescription.EventConfigFile;

namespace cytaRio
{
    public partial class HDEventsCtrl2 : UserControl, IHDArchiverLevelControl
    {
        private List<EventSignalConfig> _eventSignalConfigs;
        /// <summary>
        /// Shared with ctlEvent. SetIoConfiguration keeps its IoConfiguration in step with the
        /// current IO configuration, and ItemStatusChanged enables or disables it with the editor.
        /// </summary>
        private TriggerHandler _eventTrigger;
        /// <summary>
        /// Reader handed in by the creator; SetIoConfiguration connects it on demand and passes it
        /// to ctlEvent.InitializeEventConfig.
        /// </summary>
        private IHdReader m_hdReader;
        /// <summary>
        /// Together with the user, address and port below, this holds the store identity ctlEvent
        /// was last initialized for while connected. SetIoConfiguration compares against it to
        /// avoid re-initializing the editor when nothing relevant changed.
        /// </summary>
        private string m_hdStoreName;
        private string m_hdStoreAddress;
        private PdaClientUser m_user;
        private int m_hdStorePort;
        /// <summary>
        /// Acts as the channel id parser for both channel editors and supplies the image for the
        /// client id node; it must be told about IO configuration changes.
        /// </summary>
        private EventContext _eventContext;
        /// <summary>
        /// Tree offering local, zero level and global channels for numeric (float) event fields.
        /// </summary>
        private ChannelTree _channelTreeNumeric;
        private RepositoryItemChannelTreeEdit _repositoryItemChannelTreeEditNumeric;
        /// <summary>
        /// Tree offering local, zero level and text signal channels for text event fields.
        /// </summary>
        private ChannelTree _channelTreeText;
        private RepositoryItemChannelTreeEdit _repositoryItemChannelTreeEditText;
        private ClientInstanceControl _clientInstanceControl;
        /// <summary>
        /// Level configuration from the last SetIoConfiguration call; null before that call, so the
        /// methods that read it depend on that call having happened.
        /// </summary>
        private HDEventArchiverLevelConfiguration _hdeventsConfig;
        /// <summary>
        /// Last IO configuration pushed to the trigger handler and context. It starts null, so the
        /// first SetIoConfiguration with a non-null configuration always pushes it.
        /// </summary>
        private CIoConfig _ioConfiguration;
        /// <summary>
        /// Refers to the same list as the level's EventConfig.Signals, so SetServerEvents, which
        /// clears and refills that list, also changes what this field shows.
        /// </summary>
        private List<EventSignalConfig> _configuredEventSignals;

        public HDEventsCtrl2(CIoConfig ioConfig, IHdReader m_hdReader)
        {
            // Creates ctlEvent, which every step below configures, so this call must come first.
            InitializeComponent();
            this.m_hdReader = m_hdReader;
            // The client instance comes from the main form's singleton and is shared by all trees
            // and the event context built here.
            _clientInstanceControl = MainForm.Instance.ClientInstanceControl;

            _eventContext = new EventContext(_clientInstanceControl, ioConfig);

            _channelTreeNumeric = new ChannelTree(_clientInstanceControl, false);
            _channelTreeNumeric.Filter = ChannelTreeFilter.Local | ChannelTreeFilter.ZeroLevel | ChannelTreeFilter.Global;
            _repositoryItemChannelTreeEditNumeric = new RepositoryItemChannelTreeEdit();
            _repositoryItemChannelTreeEditNumeric.ChannelTree = _channelTreeNumeric;
            _repositoryItemChannelTreeEditNumeric.ChannelIdParser = _eventContext;
            // Adds an "Unassigned" entry that stands for InvalidChannelId, so a float field
            // without a channel can still be shown and picked in the editor.
            _repositoryItemChannelTreeEditNumeric.AddSpecialNode(EventSignalField.InvalidChannelId, LanguageHelper.Translate("Unassigned"), SignalTreeImageList.List.Images[53]);
            ctlEvent.SetNumericChannelEditor(_repositoryItemChannelTreeEditNumeric, (ISignalDragDropHandler)_channelTreeNumeric.Control);
            // GenerateEventConfig uses this value for any float field that has no matching numeric
            // channel in the local event data.
            ctlEvent.DefaultNumericChannelValue = EventSignalField.InvalidChannelId;

            _channelTreeText = new ChannelTree(_clientInstanceControl, false);
            _channelTreeText.Filter = ChannelTreeFilter.Local | ChannelTreeFilter.ZeroLevel | ChannelTreeFilter.TextSignals;
            _repositoryItemChannelTreeEditText = new RepositoryItemChannelTreeEdit();
            _repositoryItemChannelTreeEditText.ChannelTree = _channelTreeText;
            _repositoryItemChannelTreeEditText.ChannelIdParser = _eventContext;
            // Same "Unassigned" entry for text fields, bound to the separate InvalidTextChannelId
            // value.
            _repositoryItemChannelTreeEditText.AddSpecialNode(EventSignalField.InvalidTextChannelId, LanguageHelper.Translate("Unassigned"), SignalTreeImageList.List.Images[53]);
            // Extra special node for the client id text channel, with its image supplied by the
            // event context.
            _repositoryItemChannelTreeEditText.AddSpecialNode("{t:*CLIENT_ID*}", global::qualelia.Client.Properties.Resources.ibaw, _eventContext.GetImage("{t:*CLIENT_ID*}"));
            ctlEvent.SetTextChannelEditor(_repositoryItemChannelTreeEditText, (ISignalDragDropHandler)_channelTreeText.Control);
            // Default used by GenerateEventConfig for text fields that are missing from the local
            // event data.
            ctlEvent.DefaultTextChannelValue = EventSignalField.InvalidTextChannelId;

            // Selector for trigger signals: toolbar hidden, analog and digital signals only,
            // several signals selectable at once.
            var channelTreeEvent = new SignalSelectorControl(_clientInstanceControl);
            channelTreeEvent.ShowToolbar = false;
            // The IO configuration is only assigned when the manager and its configuration exist;
            // otherwise the tree keeps whatever configuration it had.
            if (_clientInstanceControl.IoManager != null && _clientInstanceControl.IoManager.Configuration != null)
            {
                channelTreeEvent.ChannelTree.Config = _clientInstanceControl.IoManager.Configuration.IoConfiguration;
            }
            channelTreeEvent.ChannelTree.Filter = ChannelTreeFilter.Local | ChannelTreeFilter.ZeroLevel | ChannelTreeFilter.AnalogDigitalSignals;
            channelTreeEvent.ChannelTree.MultiSelect = true;
            ctlEvent.ChannelTree = channelTreeEvent.ChannelTree;
            ctlEvent.SetChannelTreeCtrl(channelTreeEvent);

            _eventTrigger = new TriggerHandler();
            ctlEvent.EventTrigger = _eventTrigger;

            // The wizard receives the sorted, translated priority names as the groups it can
            // offer. Dispose releases it.
            ctlEvent.EventWizard = new EventWizardHandler(ioConfig, GetGroupsPossibilities());

            _ioConfiguration = null;

            _eventSignalConfigs = new List<EventSignalConfig>();

            // Both handlers only forward to MainForm, letting the editor switch the main form's
            // default button off while it needs the Enter key and back on afterwards.
            ctlEvent.DisableDefaultButton += ctlEvent_DisableDefaultButton;
            ctlEvent.EnableDefaultButton += ctlEvent_EnableDefaultButton;
        }

        /// <summary>
        /// Besides the designer components, disposes the event wizard if it is disposable and
        /// clears ctlEvent's reference to it before the base control is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                (ctlEvent.EventWizard as IDisposable)?.Dispose();
                ctlEvent.EventWizard = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Expects an IOManagerConfiguration whose LevelConfig is an
        /// HDEventArchiverLevelConfiguration; the casts below are not checked before use.
        /// </summary>
        public void SetIoConfiguration(object ioConfiguration)
        {
            var config = ioConfiguration as IOManagerConfiguration;

            // Reference comparison: the trigger handler and event context are only updated when a
            // different IO configuration object arrives, not when the same one is passed again.
            if (_ioConfiguration != config.IoConfiguration)
            {
                _ioConfiguration = config.IoConfiguration;
                _eventTrigger.IoConfiguration = _ioConfiguration;
                _eventContext.UpdateIoconfig(_ioConfiguration);
            }
            _hdeventsConfig = config.LevelConfig as HDEventArchiverLevelConfiguration;

            // Stays null when the level has no serialized server events, so ctlEvent is
            // initialized without any.
            List<string> eventConfig = null;
            if (!string.IsNullOrEmpty(_hdeventsConfig.FullEventConfig))
            {
                eventConfig = new List<string> { _hdeventsConfig.FullEventConfig };
            }

            // One connection attempt with the level's address and port; the check below runs again
            // because the attempt may leave the reader disconnected.
            if (!m_hdReader.IsConnected())
            {
                m_hdReader.Connect(_hdeventsConfig.HDStoreServerAddress, _hdeventsConfig.HDStoreServerPort);
            }
            if (m_hdReader.IsConnected())
            {
                var user = m_hdReader.UserManager.GetCurrentUser() as PdaClientUser;
                // Re-initializes the editor only if the store name, user (compared by reference),
                // address or port differ from those it was last set up with. Otherwise the editor
                // keeps its current state.
                if (m_hdStoreName != _hdeventsConfig.HDStoreName || m_user != user
                    || m_hdStoreAddress != _hdeventsConfig.HDStoreServerAddress
                    || m_hdStorePort != _hdeventsConfig.HDStoreServerPort)
                {
                    // Editing is allowed only for a known user when user management is inactive,
                    // or when the rights entry at index 1 covers all stores or lists this store by
                    // name. In every other case the editor is read-only.
                    bool readOnly = true;
                    m_user = user;
                    m_hdStoreAddress = _hdeventsConfig.HDStoreServerAddress;
                    m_hdStorePort = _hdeventsConfig.HDStoreServerPort;
                    if (user != null)
                    {
                        if (!m_hdReader.UserManager.IsActive() || user.StoreRights[1].StoreRange == PdaClientUser.HdStoreRight.StoreRightRange.All
                            || user.StoreRights[1].AllowedStores.Contains(_hdeventsConfig.HDStoreName))
                        {
                            readOnly = false;
                        }
                    }
                    ctlEvent.InitializeEventConfig(m_hdReader, new List<string> { _hdeventsConfig.HDStoreName }, eventConfig, readOnly);
                    // The store name is cached only after a successful initialization, which
                    // completes the cached identity checked above.
                    m_hdStoreName = _hdeventsConfig.HDStoreName;
                }
            }
            else
            {
                // Without a connection the editor is always initialized read-only. The cached
                // identity is not updated, so the next connected call re-initializes if any cached
                // value differs.
                ctlEvent.InitializeEventConfig(m_hdReader, new List<string> { _hdeventsConfig.HDStoreName }, eventConfig, true);
            }
            // The stored signals are loaded into the editor on every call, whether or not the
            // editor was re-initialized.
            _configuredEventSignals = _hdeventsConfig.EventConfig.Signals;
            SetEventsConfig(_hdeventsConfig.EventConfig, _hdeventsConfig.HDStoreName);
        }

        /// <summary>
        /// Collects the translated low, normal and high priority names. The set drops duplicates in
        /// case two translations coincide, and the list is sorted with the default string
        /// comparison.
        /// </summary>
        private List<string> GetGroupsPossibilities()
        {
            var groups = new HashSet<string>();
            groups.Add(LanguageHelper.Translate("HdPriorityLow"));
            groups.Add(LanguageHelper.Translate("HdPriorityNormal"));
            groups.Add(LanguageHelper.Translate("HdPriorityHigh"));

            var sorted = new List<string>(groups);
            sorted.Sort();

            return sorted;
        }

        /// <summary>
        /// Recursively turns the editor's node tree into EventSignalConfig entries appended to
        /// signals. A node tagged with ControlEventTreeData is an event, a node tagged with
        /// EventConfig is the root, and any other node is a folder. groups works as a stack of
        /// folder names on the current path: a folder pushes its text, recurses and pops it. An
        /// event under folder "A" inside folder "B" thus gets Groups ["B", "A"].
        /// </summary>
        private void GenerateEventConfig(Crownwood.DotNetMagic.Controls.NodeCollection nodes, List<string> groups, List<EventSignalConfig> signals)
        {
            foreach (Crownwood.DotNetMagic.Controls.Node node in nodes)
            {
                var eventNodeData = node.Tag as ControlEventTreeData;
                if (eventNodeData == null)
                {
                    if (node.Tag is EventConfig)
                    {
                        //the top node
                        GenerateEventConfig(node.Nodes, groups, signals);
                    }
                    else
                    {
                        // The pop below removes exactly the name pushed here, so the list is
                        // unchanged for the folder's next sibling.
                        groups.Add(node.Text);

                        if (node.Nodes.Count == 0)
                        {
                            //an empty folder, can't save an empty directory, so we insert a template event
                            node.Nodes.Add(ctlEvent.CreateEmptyFolderEvent(node));
                        }

                        GenerateEventConfig(node.Nodes, groups, signals);

                        groups.RemoveAt(groups.Count - 1);
                    }
                }
                else
                {
                    //we don't want to save the "empty directory" event
                    if (!(eventNodeData.EventWriterSignal != null &&
                        eventNodeData.EventWriterSignal.Name == ClientConstants.EmptyFolderEventName) ||
                        nodes.Count == 1) //but if its the only event in the folder we want to save it
                    {
                        LocalEventData localEventData = eventNodeData.LocalEventData;
                        EventWriterSignal writerSignal = eventNodeData.EventWriterSignal;

                        // Starts from Id -1 (meaning "not yet numbered") and the node's HD id. If
                        // the local data carries XML, a new config is parsed from it. If it
                        // carries an EventSignalConfig, that same object is reused and updated in
                        // place.
                        var config = new EventSignalConfig(-1, eventNodeData.Id);
                        if (localEventData != null)
                        {
                            var tag = localEventData.Tag as XmlNode;
                            if (tag != null)
                            {
                                config = EventSignalConfig.LoadFromXml(tag, true);
                            }
                            else if (localEventData.Tag != null && localEventData.Tag is EventSignalConfig)
                            {
                                config = (EventSignalConfig) localEventData.Tag;
                            }
                            // The active flag is taken from the editor's local data, overriding
                            // what the stored config held.
                            config.Active = localEventData.Active;
                        }
                        // A new event takes one more than the highest Id in the whole tree or
                        // collected so far. With Ids 0, 3 and 5 present it gets 6.
                        if (config.Id == -1)
                        {
                            // The tree scan only sees Ids stored in node tags. A config parsed
                            // from XML is a new object, so Ids assigned earlier in this pass are
                            // also taken from the collected signals to avoid handing out the same
                            // Id twice.
                            int id = GetHighestEventId(ctlEvent.GetEventNodes());
                            foreach (EventSignalConfig es in signals)
                            {
                                if (es.Id > id)
                                {
                                    id = es.Id;
                                }
                            }
                            config.Id = id + 1;
                        }

                        // The fields below overwrite the config with the editor's current writer
                        // signal, so edits in ctlEvent win over the stored values.
                        config.HdId = eventNodeData.Id;
                        config.Name = writerSignal.Name;
                        config.Comment1 = writerSignal.Comment1;
                        config.Comment2 = writerSignal.Comment2;
                        config.Priority = writerSignal.Priority;
                        config.Format = writerSignal.Format;

                        var floatFields = new List<EventSignalField>();
                        // Each float field takes its name and format from the writer signal at the
                        // same index and looks up its channel by name in the local numeric
                        // channels, using the first match. A field without a match, or an event
                        // without local data, gets DefaultNumericChannelValue.
                        for (int i = 0; i < writerSignal.FloatFieldLength; i++)
                        {
                            string name = writerSignal.FloatFields[i];
                            string format = writerSignal.FloatFormats[i];

                            if (localEventData != null)
                            {
                                bool found = false;
                                foreach (Tuple<string, string> floatChannel in localEventData.NumericChannels)
                                {
                                    if (floatChannel.Item1 == name)
                                    {
                                        floatFields.Add(new EventSignalField(name, floatChannel.Item2, format));
                                        found = true;
                                        break;
                                    }
                                }
                                if (!found)
                                {
                                    floatFields.Add(new EventSignalField(name, ctlEvent.DefaultNumericChannelValue, format));
                                }
                            }
                            else
                            {
                                floatFields.Add(new EventSignalField(name, ctlEvent.DefaultNumericChannelValue, format));
                            }
                        }
                        config.FloatFields = floatFields;

                        var textFields = new List<EventSignalField>();
                        if (localEventData != null)
                        {
                            foreach (Tuple<string, string> textChannel in localEventData.TextChannels)
                            {
                                // Text channels are held with a prefix in the local data
                                // (SetEventsConfig adds it with PdaId.CreateTextId), so it is
                                // removed again before storing. Text fields always use the format
                                // "1.00".
                                string channel = PdaId.RemovePrefixFromSignalId(textChannel.Item2);
                                textFields.Add(new EventSignalField(textChannel.Item1, channel, "1.00"));
                            }
                            // Example: the writer signal has text fields X, Y and Z but the local
                            // data only holds X; then Y and Z are appended with the default text
                            // channel, matched by name.
                            if (writerSignal.TextFieldLength > textFields.Count)
                            {
                                //there are some text fields not present in the local event data, after a device is removed for example
                                //then we add the existing text fields with an empty channel
                                foreach (string fieldName in writerSignal.TextFields)
                                {
                                    bool exists = false;
                                    foreach (EventSignalField textField in textFields)
                                    {
                                        if (textField.Name == fieldName)
                                            exists = true;
                                    }
                                    if (!exists)
                                    {
                                        //deal with the special NodeId-Channel here
                                        string channel = PdaId.RemovePrefixFromSignalId(ctlEvent.DefaultTextChannelValue);
                                        textFields.Add(new EventSignalField(fieldName, channel, "1.00"));
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without local data every text field of the writer signal is kept,
                            // but with an empty channel.
                            foreach (string fieldName in writerSignal.TextFields)
                            {
                                textFields.Add(new EventSignalField(fieldName, "", "1.00"));
                            }
                        }
                        config.TextFields = textFields;

                        var blobFields = new List<EventSignalField>();
                        // Blob fields keep only their names; the channel is left empty and the
                        // format is "1.00".
                        foreach (string fieldName in writerSignal.BlobFields)
                        {
                            blobFields.Add(new EventSignalField(fieldName, "", "1.00"));
                        }
                        config.BlobFields = blobFields;

                        config.Stylize = writerSignal.UseStyle;
                        config.StyleBold = writerSignal.StyleBold;
                        config.StyleItalic = writerSignal.StyleItalic;
                        // The writer signal holds colors as ARGB integers; FromArgb turns them
                        // back into Color values.
                        config.StyleBackColor = Color.FromArgb(writerSignal.StyleBackColor);
                        config.StyleForeColor = Color.FromArgb(writerSignal.StyleForeColor);

                        config.UseSpanX = writerSignal.UseSpanX;
                        config.PreSpanX = writerSignal.PreSpanX;
                        config.PostSpanX = writerSignal.PostSpanX;
                        // Units are narrowed to byte; TransferEventConfigData later uses them as
                        // indexes into SPANXUNIT, so they must stay within that array.
                        config.PreSpanXUnit = (byte) writerSignal.PreSpanXUnit;
                        config.PostSpanXUnit = (byte) writerSignal.PostSpanXUnit;

                        config.UseTrendSignals = writerSignal.UseGraphSignals;
                        var trendSignals = new List<EventSignalConfig.TrendSignal>();
                        foreach (EventWriterSignal.GraphSignal graphSignal in writerSignal.GraphSignals)
                        {
                            var trendSignal = new EventSignalConfig.TrendSignal();
                            trendSignal.SignalId = graphSignal.SignalId;
                            trendSignal.GraphIndex = graphSignal.GraphIndex;
                            trendSignal.YAxisIndex = graphSignal.YAxisIndex;
                            // The y axis configuration is kept as text here, but
                            // TransferEventConfigData stores only the id, graph and y axis index
                            // of each trend signal.
                            trendSignal.YAxisConfig = graphSignal.YAxisConfig.ToString();
                            trendSignals.Add(trendSignal);
                        }
                        config.TrendSignals = trendSignals;

                        // Copied because groups keeps changing as the walk continues.
                        config.Groups = new List<string>(groups);

                        // Only events that carry local data are collected; for the others the
                        // config built above is dropped.
                        if (localEventData != null)
                        {
                            signals.Add(config);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the highest Id held by any event node in the tree, recursing into every node
        /// that is not an event, or -1 when none is found. Event nodes without local data are
        /// ignored, and an XML tag is parsed to read its Id. With Ids 2 and 9 in one folder and 4
        /// in a subfolder, the result is 9.
        /// </summary>
        private int GetHighestEventId(Crownwood.DotNetMagic.Controls.NodeCollection nodes)
        {
            int id = -1;
            foreach (Crownwood.DotNetMagic.Controls.Node node in nodes)
            {
                var data = node.Tag as ControlEventTreeData;
                if (data == null)
                {
                    id = Math.Max(id, GetHighestEventId(node.Nodes));
                    continue;
                }
                if (data.LocalEventData == null)
                    continue;
                var es = data.LocalEventData.Tag as EventSignalConfig;
                var tag = data.LocalEventData.Tag as XmlNode;
                if (tag != null)
                    es = EventSignalConfig.LoadFromXml(tag, true);
                if (es != null && es.Id > id)
                    id = es.Id;
            }
            return id;
        }

        /// <summary>
        /// Describes the columns of the event configuration file by passing the Names list to the
        /// base description; TransferEventConfigData reads and writes the columns by their
        /// EventConfigFile index.
        /// </summary>
        internal class EventConfigFileDescription : ConfigFileDescription
        {
            /// <summary>
            /// Slope names in the order of the TriggerSlope values; TransferEventConfigData
            /// converts between the two by array position, so this order must match the enum.
            /// </summary>
            public static readonly string[] TRIGGER = { "Rising", "Falling", "RisingFalling", "FallingRising" };
            /// <summary>
            /// Unit names indexed by the byte values of PreSpanXUnit and PostSpanXUnit; position 0
            /// ("Sec") is the default written on save.
            /// </summary>
            public static readonly string[] SPANXUNIT = { "Sec", "Min", "Hr"};

            public EventConfigFileDescription()
                : base(Names)
            {
            }

            /// <summary>
            /// Column names in the same order as the EventConfigFile enum, since an enum value is
            /// used as the index of its column. A new column must be added to both lists at the
            /// same position.
            /// </summary>
            static string[] Names =  // see EventConfigFile
            {
                "Id", "Folder", "Name", "Active", "Comment1", "Comment2", "Priority", "Message",
                "TriggerSignal", "TriggerLevel", "TriggerSlope", "TriggerDeadTimeMs",
                "TextField1Name", "TextField1Signal", "TextField2Name", "TextField2Signal", "TextField3Name", "TextField3Signal", "TextField4Name", "TextField4Signal",
                "TextField5Name", "TextField5Signal", "TextField6Name", "TextField6Signal", "TextField7Name", "TextField7Signal", "TextField8Name", "TextField8Signal",
                "FloatField1Name", "FloatField1Signal", "FloatField1Format", "FloatField2Name", "FloatField2Signal", "FloatField2Format",
                "FloatField3Name", "FloatField3Signal", "FloatField3Format", "FloatField4Name", "FloatField4Signal", "FloatField4Format",
                "FloatField5Name", "FloatField5Signal", "FloatField5Format", "FloatField6Name", "FloatField6Signal", "FloatField6Format",
                "FloatField7Name", "FloatField7Signal", "FloatField7Format", "FloatField8Name", "FloatField8Signal", "FloatField8Format",
                "Stylize", "StyleBold", "StyleItalic", "StyleForeColor", "StyleBackColor",
                "UseSpanX", "PreSpanXSec", "PostSpanXSec", "PreSpanXUnit", "PostSpanXUnit",
                "UseTrendSignals", "TrendSignals",
                "HdId",
                "FolderPos",
                "Blob1Name", "Blob2Name", "Blob3Name", "Blob4Name", "Blob5Name", "Blob6Name", "Blob7Name", "Blob8Name",
            };

            /// <summary>
            /// Column indexes into Names. The TextField, FloatField and Blob columns must stay
            /// contiguous because TransferEventConfigData steps through them by incrementing the
            /// index.
            /// </summary>
            public enum EventConfigFile
            {
                Id, Folder, Name, Active, Comment1, Comment2, Priority, Message,
                TriggerSignal, TriggerLevel, TriggerSlope, TriggerDeadTimeMs,
                TextField1Name, TextField1Signal, TextField2Name, TextField2Signal, TextField3Name, TextField3Signal, TextField4Name, TextField4Signal,
                TextField5Name, TextField5Signal, TextField6Name, TextField6Signal, TextField7Name, TextField7Signal, TextField8Name, TextField8Signal,
                FloatField1Name, FloatField1Signal, FloatField1Format, FloatField2Name, FloatField2Signal, FloatField2Format, 
                FloatField3Name, FloatField3Signal, FloatField3Format, FloatField4Name, FloatField4Signal, FloatField4Format,
                FloatField5Name, FloatField5Signal, FloatField5Format, FloatField6Name, FloatField6Signal, FloatField6Format,
                FloatField7Name, FloatField7Signal, FloatField7Format, FloatField8Name, FloatField8Signal, FloatField8Format,
                Stylize, StyleBold, StyleItalic, StyleForeColor, StyleBackColor,
                UseSpanX, PreSpanXSec, PostSpanXSec, PreSpanXUnit, PostSpanXUnit,
                UseTrendSignals, TrendSignals,
                HdId,
                FolderPos,
                Blob1Name, Blob2Name, Blob3Name, Blob4Name, Blob5Name, Blob6Name, Blob7Name, Blob8Name,
            };
        }

        // Convert between client and configuration file
        internal static void TransferEventConfigData(EventConfigFileDescription ct, bool load, EventSignalConfig ev)
        {
            // One scratch string is reused for every text column, so each branch sets or reads it
            // right before its Transfer call.
            string s = "";

            // With load true each call reads a column into the referenced field; with load false
            // it writes the field to the column. The trailing arguments are passed as the default
            // value and the bounds or maximum length.
            ct.Transfer(load, (int)EventConfigFile.Id, ref ev.Id, -1, int.MinValue, int.MaxValue);
            ct.Transfer(load, (int)EventConfigFile.HdId, ref ev.HdId, "", int.MaxValue);
            ct.Transfer(load, (int)EventConfigFile.Name, ref ev.Name, "", int.MaxValue);
            ct.Transfer(load, (int)EventConfigFile.Active, ref ev.Active, true);
            ct.Transfer(load, (int)EventConfigFile.Comment1, ref ev.Comment1, "", int.MaxValue);
            ct.Transfer(load, (int)EventConfigFile.Comment2, ref ev.Comment2, "", int.MaxValue);
            ct.Transfer(load, (int)EventConfigFile.Priority, ref ev.Priority, "", int.MaxValue);
            ct.Transfer(load, (int)EventConfigFile.FolderPos, ref ev.GroupIndex, -1, int.MinValue, int.MaxValue);

            if (load)
            {
                ct.Transfer(load, (int)EventConfigFile.Folder, ref s, "", int.MaxValue);
                // Folder holds the whole group path merged into one escaped string; unmerging
                // restores the list of folder names.
                ev.Groups = Escaper.Unmerge(s);
            }
            else
            {
                s = Escaper.Merge(ev.Groups);
                ct.Transfer(load, (int)EventConfigFile.Folder, ref s, "", int.MaxValue);
            }

            if (load)
            {
                ct.Transfer(load, (int)EventConfigFile.Message, ref s, "", int.MaxValue);
                // Line breaks in the message are stored as "<br>" so the message fits in one
                // column, and are turned back into "\n" on load.
                ev.Format = s.Replace("<br>", "\n");
            }
            else
            {
                s = ev.Format.Replace("\n", "<br>");
                ct.Transfer(load, (int)EventConfigFile.Message, ref s, "", int.MaxValue);
            }

            if (load)
            {
                ct.Transfer(load, (int)EventConfigFile.TriggerSignal, ref s, "", int.MaxValue);
                // An empty trigger column is read as the unassigned signal id, so parsing always
                // gets a valid text.
                if (string.IsNullOrEmpty(s))
                    s = SignalId.Unassigned.ToString();
                ev.TriggerSignalId = SignalId.Parse(s);
            }
            else
            {
                s = ev.TriggerSignalId.ToString();
                ct.Transfer(load, (int)EventConfigFile.TriggerSignal, ref s, "", int.MaxValue);
            }
            ct.Transfer(load, (int)EventConfigFile.TriggerLevel, ref ev.Level, 0.5f, float.MinValue, float.MaxValue);
            ct.Transfer(load, (int)EventConfigFile.TriggerDeadTimeMs, ref ev.HoldoffMs, 1000, int.MinValue, int.MaxValue);

            if (load)
            {
                ct.Transfer(load, (int)EventConfigFile.TriggerSlope, ref s, "", int.MaxValue);
                // An empty slope column leaves the slope as it was; otherwise the name is mapped
                // through its position in TRIGGER.
                if (!string.IsNullOrEmpty(s))
                    ev.Slope = (EventSignalConfig.TriggerSlope)Array.IndexOf(EventConfigFileDescription.TRIGGER, s);
            }
            else
            {
                s = EventConfigFileDescription.TRIGGER[(int)ev.Slope];
                ct.Transfer(load, (int)EventConfigFile.TriggerSlope, ref s, EventConfigFileDescription.TRIGGER[0], int.MaxValue);
            }

            // more frozen format
            if (load)
            {
                // Reads up to eight text fields, each a name column followed by a signal column. A
                // field is added only when its name is set, and an empty signal becomes
                // InvalidChannelId.
                int m = (int)EventConfigFile.TextField1Name;
                for (int x = 0; x < 8; x++)
                {
                    ct.Transfer(load, m++, ref s, "", int.MaxValue);
                    if (!string.IsNullOrEmpty(s))
                    {
                        var f = new EventSignalField();
                        f.Name = s;
                        ct.Transfer(load, m++, ref s, "", int.MaxValue);
                        f.Channel = string.IsNullOrEmpty(s) ? EventSignalField.InvalidChannelId : s;
                        ev.TextFields.Add(f);
                    }
                }

                // Float fields work the same way with a third format column; an empty format
                // leaves the field's format as it was.
                m = (int)EventConfigFile.FloatField1Name;
                for (int x = 0; x < 8; x++)
                {
                    ct.Transfer(load, m++, ref s, "", int.MaxValue);
                    if (!string.IsNullOrEmpty(s))
                    {
                        var f = new EventSignalField();
                        f.Name = s;
                        ct.Transfer(load, m++, ref s, "", int.MaxValue);
                        f.Channel = string.IsNullOrEmpty(s) ? EventSignalField.InvalidChannelId : s;
                        ct.Transfer(load, m++, ref s, "", int.MaxValue);
                        if (!string.IsNullOrEmpty(s))
                        {
                            f.Format = new EventFloatFormat(s);
                        }
                        ev.FloatFields.Add(f);
                    }
                }

                // Blob fields have only a name column; their channel is always InvalidChannelId.
                m = (int)EventConfigFile.Blob1Name;
                for (int x = 0; x < 8; x++)
                {
                    ct.Transfer(load, m++, ref s, "", int.MaxValue);
                    if (!string.IsNullOrEmpty(s))
                    {
                        var f = new EventSignalField();
                        f.Name = s;
                        f.Channel = EventSignalField.InvalidChannelId;
                        ev.BlobFields.Add(f);
                    }
                }
            }
            else
            {
                int m = (int)EventConfigFile.TextField1Name;
                // At most eight fields of each kind are written, even if the event has more.
                // InvalidChannelId is written as an empty column, which the load branch turns back
                // into InvalidChannelId.
                for (int x = 0; x < ev.TextFields.Count && x < 8; x++)
                {
                    s = ev.TextFields[x].Name;
                    ct.Transfer(false, m++, ref s, "", int.MaxValue);
                    s = ev.TextFields[x].Channel;
                    if (s == EventSignalField.InvalidChannelId)
                        s = "";
                    ct.Transfer(load, m++, ref s, "", int.MaxValue);
                }

                m = (int)EventConfigFile.FloatField1Name;
                for (int x = 0; x < ev.FloatFields.Count && x < 8; x++)
                {
                    s = ev.FloatFields[x].Name;
                    ct.Transfer(load, m++, ref s, "", int.MaxValue);
                    s = ev.FloatFields[x].Channel;
                    if (s == EventSignalField.InvalidChannelId)
                        s = "";
                    ct.Transfer(load, m++, ref s, "", int.MaxValue);
                    s = ev.FloatFields[x].Format.ToString();
                    // The format "1.00" is written as an empty column, so on load such a field
                    // keeps its default format.
                    if (s == "1.00")
                        s = "";
                    ct.Transfer(load, m++, ref s, "", int.MaxValue);
                }

                m = (int)EventConfigFile.Blob1Name;
                for (int x = 0; x < ev.BlobFields.Count && x < 8; x++)
                {
                    s = ev.BlobFields[x].Name;
                    ct.Transfer(load, m++, ref s, "", int.MaxValue);
                }
            }

            ct.Transfer(load, (int)EventConfigFile.Stylize, ref ev.Stylize, false);
            ct.Transfer(load, (int)EventConfigFile.StyleBold, ref ev.StyleBold, false);
            ct.Transfer(load, (int)EventConfigFile.StyleItalic, ref ev.StyleItalic, false);
            if (load)
            {
                ct.Transfer(load, (int)EventConfigFile.StyleForeColor, ref s, "", int.MaxValue);
                // Colors are stored as hexadecimal ARGB. Opaque red has ToArgb -65536 and is
                // written as "FFFF0000"; parsing that with AllowHexSpecifier yields -65536 again,
                // so FromArgb gives back the same color. An empty column leaves the color
                // unchanged.
                if (!string.IsNullOrEmpty(s))
                    ev.StyleForeColor = Color.FromArgb(int.Parse(s, NumberStyles.AllowHexSpecifier));
                ct.Transfer(load, (int)EventConfigFile.StyleBackColor, ref s, "", int.MaxValue);
                if (!string.IsNullOrEmpty(s))
                    ev.StyleBackColor = Color.FromArgb(int.Parse(s, NumberStyles.AllowHexSpecifier));
            }
            else
            {
                int v = ev.StyleForeColor.ToArgb();
                s = v.ToString("X");
                ct.Transfer(load, (int)EventConfigFile.StyleForeColor, ref s, s, int.MaxValue);
                v = ev.StyleBackColor.ToArgb();
                s = v.ToString("X");
                ct.Transfer(load, (int)EventConfigFile.StyleBackColor, ref s, s, int.MaxValue);
            }

            ct.Transfer(load, (int)EventConfigFile.UseSpanX, ref ev.UseSpanX, false);
            ct.Transfer(load, (int)EventConfigFile.UseTrendSignals, ref ev.UseTrendSignals, false);
            double d;
            if (load)
            {
                // Span lengths are stored as seconds with a default of 10. The unit is stored
                // separately by name and does not change the stored number.
                d = 10;
                ct.Transfer(load, (int)EventConfigFile.PreSpanXSec, ref d, 10, double.MinValue, double.MaxValue);
                ev.PreSpanX = TimeSpan.FromSeconds(d);
                ct.Transfer(load, (int)EventConfigFile.PostSpanXSec, ref d, 10, double.MinValue, double.MaxValue);
                ev.PostSpanX = TimeSpan.FromSeconds(d);
            }
            else
            {
                d = ev.PreSpanX.TotalSeconds;
                ct.Transfer(load, (int)EventConfigFile.PreSpanXSec, ref d, 10, double.MinValue, double.MaxValue);
                d = ev.PostSpanX.TotalSeconds;
                ct.Transfer(load, (int)EventConfigFile.PostSpanXSec, ref d, 10, double.MinValue, double.MaxValue);
            }
            if (load)
            {
                ct.Transfer(load, (int)EventConfigFile.PreSpanXUnit, ref s, "", int.MaxValue);
                // Unit names are mapped through their position in SPANXUNIT; an empty column keeps
                // the current unit.
                if (!string.IsNullOrEmpty(s))
                    ev.PreSpanXUnit = (byte)Array.IndexOf(EventConfigFileDescription.SPANXUNIT, s);
                ct.Transfer(load, (int)EventConfigFile.PostSpanXUnit, ref s, "", int.MaxValue);
                if (!string.IsNullOrEmpty(s))
                    ev.PostSpanXUnit = (byte)Array.IndexOf(EventConfigFileDescription.SPANXUNIT, s);
            }
            else
            {
                s = EventConfigFileDescription.SPANXUNIT[ev.PreSpanXUnit];
                ct.Transfer(load, (int)EventConfigFile.PreSpanXUnit, ref s, EventConfigFileDescription.SPANXUNIT[0], int.MaxValue);
                s = EventConfigFileDescription.SPANXUNIT[ev.PostSpanXUnit];
                ct.Transfer(load, (int)EventConfigFile.PostSpanXUnit, ref s, EventConfigFileDescription.SPANXUNIT[0], int.MaxValue);
            }
            if (load)
            {
                ct.Transfer(load, (int)EventConfigFile.TrendSignals, ref s, "", int.MaxValue);
                // Trend signals are stored as one escaped list of triples. One signal with id S,
                // graph 1 and y axis 0 becomes "id=S", "graph=1", "yaxis=0". On load the list is
                // read three entries at a time, and a number that fails to parse becomes 0.
                var a = Escaper.Unmerge(s);
                for (int i = 0; i < a.Count; i += 3)
                {
                    var t = new EventSignalConfig.TrendSignal();
                    t.SignalId = a[i].Replace("id=", "");
                    int n = 0;
                    int.TryParse(a[i + 1].Replace("graph=", ""), out n);
                    t.GraphIndex = n;
                    int.TryParse(a[i + 2].Replace("yaxis=", ""), out n);
                    t.YAxisIndex = n;
                    ev.TrendSignals.Add(t);
                }
            }
            else
            {
                var a1 = new List<string>();
                foreach (EventSignalConfig.TrendSignal t in ev.TrendSignals)
                {
                    a1.Add("id=" + t.SignalId);
                    a1.Add("graph=" + t.GraphIndex.ToString());
                    a1.Add("yaxis=" + t.YAxisIndex.ToString());
                }
                s = Escaper.Merge(a1);
                ct.Transfer(load, (int)EventConfigFile.TrendSignals, ref s, "", int.MaxValue);
            }
        }

        /// <summary>
        /// Turns the stored event signals into LocalEventData entries for the given store and hands
        /// them all to ctlEvent at once.
        /// </summary>
        private void SetEventsConfig(HdEventConfig eventConfig, string storeName)
        {
            try
            {
                var eventDataList = new List<LocalEventData>();

                foreach (EventSignalConfig eventSignalConfig in eventConfig.Signals)
                {
                    // A signal without an HD id gets its numeric Id in brackets (Id 7 gives
                    // "[7]"). The config object itself is changed, so later saves keep that id.
                    if (string.IsNullOrEmpty(eventSignalConfig.HdId))
                    {
                        eventSignalConfig.HdId = "[" + eventSignalConfig.Id + "]";
                    }
                    var localEventData = new LocalEventData(eventSignalConfig.HdId, storeName);

                    foreach (EventSignalField floatField in eventSignalConfig.FloatFields)
                    {
                        localEventData.NumericChannels.Add(new Tuple<string, string>(floatField.Name, floatField.Channel));
                    }
                    foreach (EventSignalField textField in eventSignalConfig.TextFields)
                    {
                        // Text channels get the text id prefix here; GenerateEventConfig removes
                        // it again when saving.
                        localEventData.TextChannels.Add(new Tuple<string, string>(textField.Name, PdaId.CreateTextId(textField.Channel)));
                    }
                    // The config object is stored as the tag, which lets GenerateEventConfig and
                    // GetHighestEventId reuse it directly.
                    localEventData.Tag = eventSignalConfig;
                    localEventData.Active = eventSignalConfig.Active;
                    localEventData.IsAutomaticallyGenerated = eventSignalConfig.GeneratedEvent;
                    eventDataList.Add(localEventData);
                }

                ctlEvent.InitializeLocalEvents(eventDataList);
            }
            catch (Exception exception)
            {
                // Any failure while building the list is logged and not rethrown, so
                // ctlEvent.InitializeLocalEvents is not called and the editor keeps the events it
                // already had.
                qualeliaLogger.Log(exception);
            }
        }

        /// <summary>
        /// A locked level disables both the trigger handler and the editor; unlocking re-enables
        /// them. _hdeventsConfig must already be set.
        /// </summary>
        public void ItemStatusChanged()
        {
            bool disabled = _hdeventsConfig.Locked;
            _eventTrigger.Enabled = !disabled;
            ctlEvent.Enabled = !disabled;
        }



        /// <summary>
        /// Writes the editor's state back into the level configuration. Nothing changes when the
        /// level is locked or the editor is read-only.
        /// </summary>
        public void SetServerEvents()
        {
            if (_hdeventsConfig.Locked)
                return;

            if (!ctlEvent.ReadOnly)
            {
                // The signal list is cleared and refilled in place, so every holder of this list
                // reference, including _configuredEventSignals, sees the regenerated entries.
                _hdeventsConfig.EventConfig.Signals.Clear();
                GenerateEventConfig(ctlEvent.GetEventNodes(), new List<string>(), _hdeventsConfig.EventConfig.Signals);

                var events = ctlEvent.ServerEventsChanged();
                // A null result also passes this check, since null != 0, so the server events are
                // serialized in that case as well.
                if (events?.Count != 0)
                {
                    //a server event has changed its contents, we put it into the IO configuration
                    _hdeventsConfig.FullEventConfig = ctlEvent.SerialzeServerEvents(_hdeventsConfig.HDStoreName, _hdeventsConfig.HDStoreServerAddress,
                        _hdeventsConfig.HDStoreServerPort, _hdeventsConfig.OriginId, _hdeventsConfig.Name,
                        _hdeventsConfig.HDUserName, _hdeventsConfig.HDPassword);
                }
            }
        }

        /// <summary>
        /// Forwards the editor's request to switch off the main form's default button.
        /// </summary>
        public void ctlEvent_DisableDefaultButton(object sender, EventArgs e)
        {
            MainForm.Instance.DisableDefaultButton(true);
        }

        /// <summary>
        /// Forwards the editor's request to switch the main form's default button back on.
        /// </summary>
        public void ctlEvent_EnableDefaultButton(object sender, EventArgs e)
        {
            MainForm.Instance.EnableDefaultButton(true);
        }

    }
}
