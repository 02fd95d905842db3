/*
 * Builds and maintains a tree of I/O configuration content: modules, connectors, signals, groups,
 * vectors, placeholders and extra special nodes. It also manages checkbox states, search, drag ids
 * and node visibility for that tree. Fill is the hub: it clears the node collection and the key
 * lookup, turns the Filter bits into show flags, builds one of three layouts chosen by Mode,
 * appends the temp-disabled bucket and finally hides containers that have no visible leaves. The
 * allow checks and CreateSignalNode read those show flags while the tree is built. Setting Config,
 * Placeholders, Mode, Filter or SignalIdFilter refills at once unless the calls sit between
 * BeginStateChange and EndStateChange, which defer to a single Fill. Nodes with keys are indexed
 * so GetSignalNode can find them, and the check, search and drag helpers walk the built nodes and
 * read their Tag and Key.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Client.Data;
using qualelia.IoConfiguration;
using qualelia.Utility;
using cytaRio.Shared.Gui.Data;
using cytaRio.QuadaRo.Properties;
using cytaRio.Shared.Inspectra;
using DataType = qualelia.DataType;
using Image = System.Drawing.Image;
using CheckState = Crownwood.DotNetMagic.Controls.CheckState;
// ReSharper disable InconsistentNaming

namespace cytaRio.Shared.Gui.Controls.Tree
{
    /// <summary>
    /// manages the nodes for tree based signal lists
    /// </summary>
    public class SignalTreeNodes
    {
        /// <summary>
        /// class for the search result
        /// </summary>
        public class SearchResult : ISignalSearchResult
        {
            /// <summary>
            /// Plain data holder for one search hit. SearchNodes fills it with provider 0, the node
            /// key, the display texts chosen by the current name mode, module and group names, the
            /// tagged object and the node image index.
            /// </summary>
            public int ProviderId { get; set; }
            public string Key { get; set; }
            public string Id { get; set; }
            public string Name { get; set; }
            public string Comment1 { get; set; }
            public string Comment2 { get; set; }
            public string Module { get; set; }
            public string Group { get; set; }
            public object Tag { get; set; }
            public int ImageIndex { get; set; }

            public SearchResult(int providerId, string key, string id, string name, string comment1,
                string comment2, string module, string group, object tag, int imageIndex)
            {
                ProviderId = providerId;
                Key = key;
                Id = id;
                Name = name;
                Comment1 = comment1;
                Comment2 = comment2;
                Module = module;
                Group = group;
                Tag = tag;
                ImageIndex = imageIndex;
            }

            public override string ToString()
            {
                // Joins the text fields with ", " in declaration order and leaves out Tag and
                // ImageIndex. Appending a null string adds nothing, so an empty or missing field
                // leaves only its separator.
                StringBuilder sb = new StringBuilder();
                sb.Append(ProviderId);
                sb.Append(", ");
                sb.Append(Key);
                sb.Append(", ");
                sb.Append(Id);
                sb.Append(", ");
                sb.Append(Name);
                sb.Append(", ");
                sb.Append(Comment1);
                sb.Append(", ");
                sb.Append(Comment2);
                sb.Append(", ");
                sb.Append(Module);
                sb.Append(", ");
                sb.Append(Group);
                return sb.ToString();
            }
        }

        /// <summary>
        /// Extra search result class that user can check entire group with subsignals
        /// </summary>
        public class SearchResultExtended : SearchResult, ISignalSearchResultExtended
        {
            /// <summary>
            /// Ids of all signals under a group hit, collected by GetGroupSubSignalIds from the
            /// group and its nested group nodes. It is null when the array constructor received a
            /// null array.
            /// </summary>
            public List<string> SignalIds { get; set; }

            public SearchResultExtended(int providerId, string key, string id, string name, string comment1,
                string comment2, string module, string group, object tag, int imageIndex, List<string> signalIds)
                : base(providerId, key, id, name, comment1, comment2, module, group, tag, imageIndex)
            {
                SignalIds = signalIds;
            }

            /// <summary>The ids as the HD client's search results hand them (an array).</summary>
            public SearchResultExtended(int providerId, string key, string id, string name, string comment1,
                string comment2, string module, string group, object tag, int imageIndex, string[] signalIds)
                : this(providerId, key, id, name, comment1, comment2, module, group, tag, imageIndex,
                      signalIds == null ? null : new List<string>(signalIds))
            {
            }
        }

        #region Private Fields

        /// <summary>
        /// Added to every image index this class assigns, which shifts all of them within the image
        /// list used by the tree. Special nodes given an Image object do not use it.
        /// </summary>
        private int imgIndexOffset;
        /// <summary>
        /// Collection that Fill clears and repopulates; while it is null, Fill does nothing. When
        /// the collection belongs to a parent node (ParentNode set), visibility and bulk check
        /// updates start from that parent node.
        /// </summary>
        private NodeCollection allNodes;
        private CIoConfig config;
        private List<PlaceholderDefinition> placeholders;

        private Func<CModule, bool> isModuleAllowed;
        private Func<CSignal, bool> isSignalAllowed;

        /// <summary>
        /// Key-to-node lookup kept in step with the tree by AddNode, InsertNode and ClearNodes.
        /// Only the first node added for a key is indexed, and nodes without a key are never
        /// indexed.
        /// </summary>
        private Dictionary<object, Node> nodeKeys = new Dictionary<object, Node>();
        private bool expandVectors;
        private bool showCheckboxes;
        /// <summary>
        /// Re-entrancy flag for check handling. UpdateAfterCheck returns at once while it is set,
        /// and the bulk check methods set it around their work.
        /// </summary>
        private bool bIgnoreCheckChange;
        private SignalTreeFilter filter = SignalTreeFilter.Default;
        private SignalTreeMode mode = SignalTreeMode.Modules;

        /// <summary>
        /// The show flags below are recomputed from filter at the start of every Fill and read by
        /// IsModuleAllowedInternal and CreateSignalNode. Those helpers therefore only see a filter
        /// change after the next Fill.
        /// </summary>
        private bool showInvalid;
        private bool showTempDisabled;
        private bool showAnalog;
        private bool showDigital;
        private bool showText;
        private bool showVector;
        private bool showCameras;
        private bool bOnlyWriteable;

        private bool showInspectraModule;
        /// <summary>
        /// Module type compared in the Inspectra checks; the same value is also reused as an image
        /// index for placeholder nodes.
        /// </summary>
        private const int showInspectraModule_moduleNr = 181;
        private bool showInspectraOrbitModule;
        private const int showInspectraOrbitModule_moduleNr = 305;
        private bool showIncycleModule;
        private bool showPQUModule;
        private bool showPlaceholders;
        /// <summary>
        /// Bucket for temporarily disabled signals. Fill creates a new one on each call,
        /// CreateSignalNode moves such signals into it, and Fill adds it to the root only if it
        /// ended up with children.
        /// </summary>
        private Node tempDisabledNode;
        /// <summary>
        /// Nodes added through AddSpecialNode. The same Node instances are added to the root again
        /// on every Fill while the SpecialNodes filter bit is set.
        /// </summary>
        private List<Node> specialNodes = new List<Node>();
        /// <summary>
        /// A value of -1 disables the module number block and the module type block in
        /// IsModuleAllowedInternal. Groups mode also reads both to decide whether per-signal module
        /// checks are needed.
        /// </summary>
        private int blockedModNr = -1;
        private int blockedModType = -1;

        /// <summary>
        /// Text and image for the single node Fill shows when no configuration is set.
        /// </summary>
        private string emptyNodeText = Resources.NoServers;
        private int emptyNodeImageIndex = 273;

        /// <summary>
        /// Module type values used by the module checks: camera modules, modules whose signal
        /// checkboxes are hidden, the only types kept under OnlyWriteable, and the types handled by
        /// the InCycle and PQU filters.
        /// </summary>
        private int showCameras_moduleNr = 84;
        private int hideCheckBox_moduleNr = 27;
        private int[] bOnlyWriteable_moduleNrs = new[] { 115, 323};
        private int[] showInCycleModule_moduleNrs = new[] { 344, 347 };
        private int[] showPQUModule_moduleNrs = new[]
        {   233, 234, 235, 236, 237, 243, 248, 250, 258, 269, 270, 281, 283 };

        /// <summary>
        /// Optional whitelist of signal and vector id strings. Null shows everything, while an
        /// empty set hides every signal and every vector.
        /// </summary>
        private HashSet<string> signalIdFilter;
        /// <summary>
        /// Cleared by BeginStateChange, so property setters store their value without refilling
        /// until EndStateChange.
        /// </summary>
        private bool doSetActions = true;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public SignalTreeNodes(int imgIndexOffset)
            : this(null, imgIndexOffset)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SignalTreeNodes(NodeCollection coll)
            : this(coll, 0)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SignalTreeNodes(NodeCollection coll, int imgIndexOffset)
        {
            // Only stores the collection and offset; nothing is built until Fill runs, either
            // directly or through a setter such as Config.
            this.allNodes = coll;
            this.imgIndexOffset = imgIndexOffset;
            ShowVectorSubNodes = false;
            signalIdFilter = null;
        }

        #region Properties

        /// <summary>
        /// Tree nodes
        /// </summary>
        public NodeCollection Nodes
        {
            get { return allNodes; }
            set { allNodes = value; }
        }

        /// <summary>
        /// IO-Configuration for source of the tree
        /// </summary>
        public CIoConfig Config
        {
            get { return config; }
            set
            {
                // Reference comparison, so assigning the same configuration object again does not
                // refill. Changes made inside that object need an explicit Fill call.
                if (config == value)
                    return;

                config = value;
                if (doSetActions)
                    Fill(Mode);
            }
        }

        /// <summary>
        /// Placeholders for Inspectra signals
        /// </summary>
        public List<PlaceholderDefinition> Placeholders
        {
            get { return placeholders; }
            set
            {
                // Assigning the same list reference skips the refill. Placeholders only appear in
                // the tree when the Placeholders filter bit is set.
                if (placeholders == value)
                    return;

                placeholders = value;
                if (doSetActions)
                    Fill(Mode);
            }
        }

        /// <summary>
        /// Tree mode (module or group)
        /// </summary>
        public SignalTreeMode Mode
        {
            get { return mode; }
            set
            {
                if (value == mode) return;

                // Any value other than Groups or Signals falls back to Modules, so an undefined
                // enum value stores Modules.
                if (value == SignalTreeMode.Groups || value == SignalTreeMode.Signals)
                {
                    mode = value;
                }
                else
                {
                    mode = SignalTreeMode.Modules;
                }
                if (doSetActions)
                {
                    // Unlike the other setters, a mode switch also reapplies checkbox visibility
                    // to the freshly built nodes.
                    Fill(mode);
                    UpdateCheckBoxes(allNodes);
                }
            }
        }

        /// <summary>
        /// Filter for signals displayed in tree
        /// </summary>
        public SignalTreeFilter Filter
        {
            get { return filter; }
            set
            {
                if (filter == value) return;
                filter = value;

                // Keeps the SpecialNodes bit set as long as special nodes exist, so a new filter
                // value cannot drop them. For example, assigning Analog while two special nodes
                // exist stores Analog | SpecialNodes.
                if (specialNodes.Count > 0)
                    filter |= SignalTreeFilter.SpecialNodes;

                if (doSetActions)
                    Fill(Mode);
            }
        }

        /// <summary>
        /// Number of the module to ignore. This module is not added to the tree
        /// </summary>
        public int BlockedModuleNr
        {
            get { return blockedModNr; }
            // Takes effect on the next Fill; this setter does not refill.
            set { blockedModNr = value; }
        }

        /// <summary>
        /// type of the module to ignore in tree
        /// </summary>
        public int BlockedModuleType
        {
            get { return blockedModType; }
            // Takes effect on the next Fill; this setter does not refill.
            set { blockedModType = value; }
        }

        /// <summary>
        /// Custom delegate function to determine if a module is to be shown in the list
        /// </summary>
        public Func<CModule, bool> IsModuleAllowed
        {
            get { return isModuleAllowed; }
            set
            {
                if (isModuleAllowed != value)
                {
                    // No refill happens here; the delegate is consulted by IsModuleAllowedInternal
                    // during the next Fill.
                    isModuleAllowed = value;
                }
            }
        }


        /// <summary>
        /// Custom delegate function to determine if a signal is to be shown in the list
        /// </summary>
        public Func<CSignal, bool> IsSignalAllowed
        {
            get { return isSignalAllowed; }
            set
            {
                if (isSignalAllowed != value)
                {
                    // No refill happens here; CreateSignalNode consults the delegate during the
                    // next Fill.
                    isSignalAllowed = value;
                }
            }
        }

        /// <summary>
        /// Text to show if the IoConfig is null
        /// </summary>
        public string EmptyNodeText
        {
            get { return emptyNodeText; }
            set { emptyNodeText = value; }
        }

        /// <summary>
        /// image index to show if the IoConfig is null
        /// </summary>
        public int EmptyNodeImageIndex
        {
            get { return emptyNodeImageIndex; }
            set { emptyNodeImageIndex = value; }
        }

        /// <summary>
        /// expand vectors
        /// </summary>
        public bool ExpandVectors
        {
            get { return expandVectors; }
            // Read by CreateVectorNode on the next Fill; this setter does not refill.
            set { expandVectors = value; }
        }

        /// <summary>
        /// Show vector subnodes
        /// </summary>
        public bool ShowVectorSubNodes { get; set; }

        /// <summary>
        /// Signals that are allowed are contained in the array
        /// A null value disables the filter
        /// </summary>
        public HashSet<string> SignalIdFilter
        {
            get { return signalIdFilter; }
            set
            {
                // There is no equality check, so every assignment refills, even with the same set.
                signalIdFilter = value;
                if (doSetActions)
                    Fill(Mode);
            }
        }

        #endregion

        #region Node Handling Methods

        /// <summary>
        /// Adds a node
        /// </summary>
        private Node AddNode(Node node, NodeCollection coll)
        {
            // The node goes into the tree even when its key is already indexed; the lookup keeps
            // the earlier node for that key.
            coll.Add(node);
            if (node.Key == null)
                return node;

            if (!nodeKeys.ContainsKey(node.Key))
            {
                nodeKeys.Add(node.Key, node);
            }
            return node;
        }

        /// <summary>
        /// Inserts a node in the collection at a specified position
        /// </summary>
        private Node InsertNode(Node node, int pos, NodeCollection coll)
        {
            // Same indexing rule as AddNode, but the node is placed at pos. Groups mode uses this
            // to keep folders and groups ahead of signal nodes.
            coll.Insert(pos, node);
            if (node.Key == null)
                return node;

            if (!nodeKeys.ContainsKey(node.Key))
            {
                nodeKeys.Add(node.Key, node);
            }
            return node;
        }

        /// <summary>
        /// Clears the tree nodes and the key lookup
        /// </summary>
        private void ClearNodes()
        {
            // Clearing the lookup together with the nodes keeps GetSignalNode from returning nodes
            // of a previous fill.
            allNodes?.Clear();
            nodeKeys.Clear();
        }

        /// <summary>
        /// Finds the Module for a given id
        /// </summary>
        protected CModule GetModule(int modNr)
        {
            // Linear scan over all modules that returns null when no module has that number.
            // Groups mode caches the last result so the scan does not repeat for every signal.
            foreach (CModule mod in config.Modules)
            {
                if (mod.ModuleNr == modNr)
                    return mod;
            }
            return null;
        }

        /// <summary>
        /// checks if a module is allowed to add to the list
        /// </summary>
        protected bool IsModuleAllowedInternal(CModule mod)
        {
            // Checks run in order: null, blocked number, custom delegate, camera type while
            // cameras are hidden, the OnlyWriteable type list, then blocked type; the first
            // failing check rejects. For example, with OnlyWriteable set, a module whose type is
            // not in bOnlyWriteable_moduleNrs is rejected even if every other check passes.
            if (mod == null)
                return false;
            if (mod.ModuleNr == blockedModNr)
                return false;
            if (isModuleAllowed != null && !isModuleAllowed(mod))
                return false;
            if (!showCameras)
            {
                if (mod.ModuleType == showCameras_moduleNr)
                    return false;
            }

            if (bOnlyWriteable)
            {
                if (Array.IndexOf(bOnlyWriteable_moduleNrs, mod.ModuleType) < 0)
                    return false;
            }
            if (blockedModType >= 0)
            {
                if (mod.ModuleType == blockedModType)
                    return false;
            }
            return true;
        }

        private bool IsSignalAllowedInternal(CSignal signal)
        {
            // Applies only the SignalIdFilter whitelist, matching on the string form of the id.
            // The IsSignalAllowed delegate and the type flags are checked later, in
            // CreateSignalNode.
            if (signal == null)
                return false;
            if (!UseSignalFilter())
                return true;
            if (!signalIdFilter.Contains(signal.Id.ToString()))
                return false;
            return true;
        }

        private bool IsVectorAllowedInternal(CGroup vector)
        {
            // Vectors are matched by the id PdaId.CreateVectorId builds from the group name, the
            // same form CreateVectorNode uses as the node key.
            if (vector == null)
                return false;
            if (!UseSignalFilter())
                return true;

            string id = PdaId.CreateVectorId(vector.Name);
            if (!signalIdFilter.Contains(id))
                return false;
            return true;
        }

        private bool UseSignalFilter()
        {
            if (signalIdFilter != null)
                return true;
            return false;
        }

        private string GetSignalName(CSignal signal)
        {
            // put name, comment1 or comment2
            // in this order of preference into text
            switch (CSignalTreeEx.SignalNameMode)
            {
                // F1 and F2 pick Comment1 or Comment2 when that comment is non-empty; any other
                // mode, or an empty comment, falls back to Name. The mode is a static setting, so
                // it applies to every tree at once.
                case SignalNameMode.F1:
                    if (!string.IsNullOrEmpty(signal.Comment1))
                        return signal.Comment1;
                    break;
                case SignalNameMode.F2:
                    if (!string.IsNullOrEmpty(signal.Comment2))
                        return signal.Comment2;
                    break;
            }
            return signal.Name;
        }

        private string GetSignalComment1(CSignal signal)
        {
            // Mirrors GetSignalName so the text shown as name does not appear again in the
            // Comment1 column. Under F1 that column shows Name, because Comment1 is already the
            // display name. Example: Name "M1" and Comment1 "Motor" under F1 give name "Motor" and
            // comment "M1". With Comment1 empty, the name is "M1" and the comment is empty.
            if (CSignalTreeEx.SignalNameMode != SignalNameMode.F1)
            {
                return signal.Comment1;
            }
            else
            {
                if (string.IsNullOrEmpty(signal.Comment1))
                    return string.Empty;
                else
                    return signal.Name;
            }
        }

        private string GetSignalComment2(CSignal signal)
        {
            // Same swap as GetSignalComment1, applied to F2 and Comment2.
            if (CSignalTreeEx.SignalNameMode != SignalNameMode.F2)
            {
                return signal.Comment2;
            }
            else
            {
                if (string.IsNullOrEmpty(signal.Comment2))
                    return string.Empty;
                else
                    return signal.Name;
            }
        }

        private Node CreateSignalNode(CSignal signal)
        {
            return CreateSignalNode(signal, false);
        }

        private Node CreateSignalNode(CSignal signal, bool hideCheckbox)
        {
            // The public delegate is checked first. Then the first matching type flag, in the
            // order text, camera, analog, digital, decides; a signal with none of these flags
            // passes this stage.
            if (IsSignalAllowed != null && !IsSignalAllowed(signal))
                return null;

            if (signal.IsText)
            {
                if (!showText)
                    return null;
            }
            else if (signal.IsCamera)
            {
                if (!showCameras)
                    return null;
            }
            else if (signal.IsAnalog)
            {
                if (!showAnalog)
                    return null;
            }
            else if (signal.Digital)
            {
                if (!showDigital)
                    return null;
            }
            // A signal is shown when it is valid, when it is temp-disabled and the TempDisabled
            // filter is on, or when the Invalid filter is on; otherwise it is dropped.
            if (signal.Valid || (showTempDisabled && signal.TempDisabled) || showInvalid)
            {
                // Display text is the id string, ": " and the name chosen by the current name
                // mode. The key is the full id string used by GetSignalNode, by checking and by
                // searching.
                Node newNode = new Node(signal.Id.IdString + @": " + GetSignalName(signal), signal.ImageIndex + imgIndexOffset);
                newNode.Tag = signal;
                newNode.Key = signal.Id.ToString();

                if (hideCheckbox)
                    newNode.CheckStates = NodeCheckStates.None;

                // Temp-disabled signals go into the shared bucket instead, and returning null
                // keeps callers from also adding them under their module or group. This needs Fill
                // to have created tempDisabledNode first.
                if (signal.TempDisabled)
                {
                    AddNode(newNode, tempDisabledNode.Nodes);
                    return null;
                }
                return newNode;
            }
            return null;
        }

        private Node CreateVectorNode(CGroup vector, string vectorShortName)
        {
            // The vector node is keyed by its vector id so it can be checked, dragged and found.
            // Its element children are only built when ExpandVectors is set.
            Node groupNode = new Node(vectorShortName, vector.ImageIndex + imgIndexOffset);
            groupNode.Tag = vector;
            groupNode.Key = PdaId.CreateVectorId( vector.Name);
            if (!expandVectors)
                return groupNode;

            foreach (CSignal signal in vector.Signals)
            {
                // Element nodes are built with hidden checkboxes and pass the normal delegate,
                // type and validity rules. Temp-disabled elements end up in the bucket, not under
                // the vector.
                Node idn = CreateSignalNode(signal, true);
                if (idn != null)
                    AddNode(idn, groupNode.Nodes);
            }
            // Hidden elements still exist, so GetDragIds includes them. Search and GetCheckedKeys
            // skip them because both ignore invisible nodes.
            if (!ShowVectorSubNodes)
            {
                foreach (Node idn in groupNode.Nodes)
                {
                    idn.Visible = false;
                }
            }
            return groupNode;
        }

        private Node CreateGroupNode(CGroup group, string groupShortName)
        {
            // Group nodes get no key here; Fill may add an Inspectra key later. A group without a
            // key is not indexed and is not reported by GetCheckedKeys or GetDragIds.
            Node groupNode = new Node(groupShortName, group.ImageIndex + imgIndexOffset);
            groupNode.Tag = group;
            return groupNode;
        }

        private Node CreatePlaceholderNode(PlaceholderDefinition pd)
        {
            // The image index reuses the Inspectra module type constant plus the offset. The Tag
            // set to the definition lets UpdateNodeVisibility count the node as a leaf.
            int imageindex = showInspectraModule_moduleNr;
            return new Node(pd.PlaceholderString, imageindex + imgIndexOffset) { Tag = pd };
        }

        private NodeCollection GetGroupParentNodes(NodeCollection nodes, string[] parts, int partIndex,
                                                   ref int insertIndex)
        {
            // Walks or creates folder nodes for every part except the last, then returns the
            // collection where the last part belongs together with an insert position in it. At
            // the root level, on the first part, signal-tagged nodes count like any other node.
            // Elsewhere they are passed over, so new folders and groups go after the last
            // non-signal node.
            bool bSkipSignal = nodes.ParentNode == null && partIndex == 0;

            if (partIndex == parts.Length - 1)
            {
                // The last index must be added at the end of the non-signal group nodes
                // This is implemented by assigning the insertIndex parameter
                insertIndex = 0;
                // Example: children [F1, F2, S1, S2] below the root, where S1 and S2 are signals.
                // The loop passes S2 and S1 and stops at F2, giving insertIndex 2, so a new group
                // lands between F2 and S1. With no counted node, insertIndex stays 0.
                for (int idx = nodes.Count - 1; idx >= 0; idx--)
                {
                    if (!bSkipSignal && (nodes[idx].Tag is CSignal)) continue;
                    insertIndex = idx + 1;
                    break;
                }
                return nodes;
            }

            // Example for group name "A\B\C": level 0 finds or creates folder A, level 1 finds or
            // creates B inside A, and level 2 returns B's children with the insert index for group
            // node C.
            string parent = parts[partIndex];
            Node foundNode = null;
            int newIndex = -1;
            // Notice: Search backwards in node collection!
            for (int i = nodes.Count - 1; i >= 0; i--)
            {
                if (!bSkipSignal && (nodes[i].Tag is CSignal)) continue;

                if (nodes[i].Text == parent)
                {
                    foundNode = nodes[i];
                    break;
                }

                // Remember the position after the last node that counts, for a new parent folder
                if (newIndex < 0)
                    newIndex = i + 1;
            }

            //If parent folder does not exist then create new group for parent
            if (foundNode == null && newIndex >= 0)
            {
                // A missing folder is inserted right after the last counted node. newIndex was set
                // at the first counted node seen from the end, which is the last one in collection
                // order.
                foundNode = new Node(parent, 2 + imgIndexOffset);
                InsertNode(foundNode, newIndex, nodes);
            }


            //If parent folder does not exist then create new group for parent
            if (foundNode == null)
            {
                // Reached only when no node counted (an empty collection, or only passed-over
                // signals), so the new folder is appended.
                foundNode = new Node(parent, 2 + imgIndexOffset);
                AddNode(foundNode, nodes);
            }

            // Recursion ends at the last part, which sets insertIndex for the caller.
            return GetGroupParentNodes(foundNode.Nodes, parts, partIndex + 1, ref insertIndex);
        }

        private string[] SplitGroupName(string groupName)
        {
            // Backslash separates nesting levels. A name without one yields a single part, so the
            // group sits directly in the root collection.
            return groupName.Split('\\');
        }

        #endregion

        #region List Generation

        /// <summary>
        /// Refreshes the tree list with new signal data
        /// </summary>
        public virtual void Fill(SignalTreeMode mode)
        {
            // Does nothing until a node collection is attached.
            if (allNodes == null)
                return;

            // Everything, including the root entries for special nodes and the key lookup, is
            // rebuilt from scratch on each call.
            ClearNodes();

            // Without a configuration a single empty-state node is shown. Returning here also
            // skips the visibility update, so this node stays visible.
            if (config == null)
            {
                Node empty = new Node(emptyNodeText, emptyNodeImageIndex + imgIndexOffset);
                AddNode(empty, allNodes);
                return;
            }

            // Special nodes come first in the root, ahead of all built content.
            if ((filter & SignalTreeFilter.SpecialNodes) == SignalTreeFilter.SpecialNodes)
            {
                foreach (Node specialNode in specialNodes)
                {
                    AddNode(specialNode, allNodes);
                }
            }

            // A fresh bucket is made on each call, so the previous fill's temp-disabled nodes are
            // dropped with the old one. The flags below capture the current filter for every
            // helper used during this fill.
            tempDisabledNode = new Node(Resources.SignalTreeTempDisabled, 23 + imgIndexOffset);
            showInvalid = (filter & SignalTreeFilter.Invalid) == SignalTreeFilter.Invalid;
            showTempDisabled = (filter & SignalTreeFilter.TempDisabled) == SignalTreeFilter.TempDisabled;
            showAnalog = (filter & SignalTreeFilter.Analog) == SignalTreeFilter.Analog;
            showDigital = (filter & SignalTreeFilter.Digital) == SignalTreeFilter.Digital;
            showText = (filter & SignalTreeFilter.Technostring) == SignalTreeFilter.Technostring;
            showVector = (filter & SignalTreeFilter.Vector) == SignalTreeFilter.Vector;
            showCameras = (filter & SignalTreeFilter.Camera) == SignalTreeFilter.Camera;
            bOnlyWriteable = (filter & SignalTreeFilter.OnlyWriteable) == SignalTreeFilter.OnlyWriteable;
            showInspectraModule = (filter & SignalTreeFilter.Inspectra) == SignalTreeFilter.Inspectra;
            showInspectraOrbitModule = (filter & SignalTreeFilter.InspectraOrbit) == SignalTreeFilter.InspectraOrbit;
            showIncycleModule = (filter & SignalTreeFilter.InCycle) == SignalTreeFilter.InCycle;
            showPQUModule = (filter & SignalTreeFilter.PQU) == SignalTreeFilter.PQU;
            showPlaceholders = (filter & SignalTreeFilter.Placeholders) == SignalTreeFilter.Placeholders;

            switch (mode)
            {
                // Layout: one node per allowed module holding its signals or its connectors, then
                // an optional Vectors branch, then placeholders.
                case SignalTreeMode.Modules:
                    // depending on Mode, create new tree structure, in which modules or groups define layer structure

                    //first create module based structure
                    //go through all modules, add them together with their signals
                    foreach (CModule iomodule in config.Modules)
                    {
                        if (IsModuleAllowedInternal(iomodule))
                        {
                            // Module node text is the module number, ". " and the module name.
                            Node moduleNode = new Node(iomodule.ModuleNr + @". " + iomodule.Name, iomodule.ImageIndex + imgIndexOffset);
                            moduleNode.Tag = iomodule;

                            bool allwaysAddModule = false;
                            // Modules of the Inspectra, Inspectra Orbit or InCycle types get an
                            // Inspectra id as key and are kept even without children. The PQU
                            // types get a PQU id in the same way, and the first matching branch
                            // wins. With a key, GetCheckedKeys and GetDragIds can return the
                            // module itself.
                            if (showInspectraModule && iomodule.ModuleType == showInspectraModule_moduleNr ||
                                showInspectraOrbitModule && iomodule.ModuleType == showInspectraOrbitModule_moduleNr ||
                                showIncycleModule && Array.IndexOf(showInCycleModule_moduleNrs, iomodule.ModuleType) >= 0)
                            {
                                moduleNode.Key = PdaId.CreateInspectraId(iomodule.ModuleNr);
                                allwaysAddModule = true;
                            }
                            else if (showPQUModule && Array.IndexOf(showPQUModule_moduleNrs, iomodule.ModuleType) >= 0)
                            {
                                moduleNode.Key = PdaId.CreatePQUId(iomodule.ModuleNr);
                                allwaysAddModule = true;
                            }

                            // Signals of modules of this type are built without a checkbox.
                            var hideCheckBox = iomodule.ModuleType == hideCheckBox_moduleNr;

                            // check if module is structured
                            var sm = iomodule as CStructuredModule;

                            // Regular modules keep their signals in Analog and Digital arrays;
                            // structured modules group them by connector instead.
                            if (sm == null)
                            {
                                //if it's a regular module
                                //go through all analog signals, add all signals of allowed type
                                if (showAnalog || (showCameras && iomodule.ModuleType == showCameras_moduleNr) || showText)
                                {
                                    // The Analog array is scanned when analog, text or, for camera
                                    // modules, camera signals may be shown. CreateSignalNode then
                                    // rechecks each signal's own type. For example, with only
                                    // Technostring set, the analog signals in the array are
                                    // dropped there.
                                    for (int pos = 0; pos < iomodule.Analog.Length; pos++)
                                    {
                                        CSignal signal = iomodule.Analog[pos];

                                        if (!IsSignalAllowedInternal(signal)) continue;

                                        Node idn = CreateSignalNode(signal, hideCheckBox);
                                        if (idn != null)
                                            AddNode(idn, moduleNode.Nodes);
                                    }
                                }

                                //go through all digital signals, add all signals of allowed type
                                if (showDigital)
                                {
                                    // The Digital array is scanned only when digital signals are
                                    // shown. Each signal still goes through the id whitelist and
                                    // CreateSignalNode.
                                    for (int pos = 0; pos < iomodule.Digital.Length; pos++)
                                    {
                                        CSignal signal = iomodule.Digital[pos];

                                        if (!IsSignalAllowedInternal(signal)) continue;

                                        Node idn = CreateSignalNode(signal, hideCheckBox);
                                        if (idn != null)
                                            AddNode(idn, moduleNode.Nodes);
                                    }
                                }
                            }
                            else
                            {
                                //if it's a structured module
                                //go through structured module's connectors
                                for (int conn = 0; conn < sm.Connectors.Length; conn++)
                                {
                                    // Connector node text is the base id string, a space and the
                                    // connector name. The connector node is added only when at
                                    // least one signal survives the filters.
                                    CConnector connector = sm.Connectors[conn];
                                    //ignore empty connectors
                                    if (connector.Signals.Length == 0) continue;

                                    //add a connector node containing all connector's signals
                                    Node connectorNode = new Node(connector.BaseId.IdString + @" " + connector.Name,
                                        connector.ImageIndex + imgIndexOffset);
                                    connectorNode.Tag = connector;

                                    for (int pos = 0; pos < connector.Signals.Length; pos++)
                                    {
                                        CSignal signal = connector.Signals[pos];

                                        if (!IsSignalAllowedInternal(signal)) continue;

                                        // Connector signals get extra early checks. Invalid ones
                                        // are skipped unless Invalid is on, and the Digital flag
                                        // alone splits the rest. With Analog off, every
                                        // non-digital signal is skipped, text and camera ones
                                        // included.
                                        if (!showInvalid)
                                            if (!signal.Valid) continue;

                                        if (!showDigital)
                                            if (signal.Digital) continue;

                                        if (!showAnalog)
                                            if (!signal.Digital) continue;

                                        Node idn = CreateSignalNode(signal, hideCheckBox);
                                        if (idn != null)
                                            AddNode(idn, connectorNode.Nodes);
                                    }

                                    //add connectorNode only if there are any children
                                    if (connectorNode.Nodes.Count != 0)
                                        AddNode(connectorNode, moduleNode.Nodes);
                                }
                            }

                            //add modulenode only if there are any children
                            if (moduleNode.Nodes.Count > 0 || allwaysAddModule)
                                AddNode(moduleNode, allNodes);
                        }
                    }

                    //go through all groups which are a vector, add them as needed
                    if (showVector)
                    {
                        // The Vectors root is created on the first allowed vector only, so no
                        // empty Vectors node appears.
                        Node vectorList = null;
                        foreach (CGroup group in config.Groups)
                        {
                            if (group.Vector)
                            {
                                if (IsVectorAllowedInternal(group))
                                {
                                    if (vectorList == null)
                                    {
                                        vectorList = new Node(Resources.Vectors, 112 + imgIndexOffset);
                                        AddNode(vectorList, allNodes);
                                    }
                                    Node vectorNode = CreateVectorNode(group, group.Name);
                                    if (vectorNode != null)
                                        AddNode(vectorNode, vectorList.Nodes);
                                }
                            }
                        }
                    }

                    // add placeholders, if they are allowed
                    if (showPlaceholders)
                    {
                        AddFilledPlaceholderNode();
                    }

                    break; //---------------------------------------------

                case SignalTreeMode.Groups:

                    // Layout: backslash-separated group names build a folder hierarchy, and group
                    // nodes hold their signals. Vectors are placed in their folders, while
                    // single-level vectors are collected for the end.
                    List<Node> vectorNodes = new List<Node>();
                    CGroup[] groups = config.Groups;

                    //check if we have to verify modules for cams and summary-params
                    bool bModCheckNeeded = !showCameras || bOnlyWriteable || blockedModType >= 0 || blockedModNr >= 0;
                    // moduleNr and bIsAllowed cache the last module check across all groups. They
                    // are only used when a camera, OnlyWriteable or block rule could reject a
                    // module, and each change of module number triggers one GetModule scan.
                    // Example: signals from modules 3, 3 and 5 cause two lookups.
                    int moduleNr = -1;
                    bool bIsAllowed = false;
                    for(int grpIdx= 0; grpIdx < groups.Length; grpIdx++)
                    {
                        CGroup group = groups[grpIdx];

                        string[] parts = SplitGroupName(group.Name);

                        int insertIndex = 0;
                        // Folders for the name path are found or created here for every group,
                        // vector or not. UpdateNodeVisibility later hides folders that end up
                        // without visible content.
                        NodeCollection parentNodes = GetGroupParentNodes(allNodes, parts, 0, ref insertIndex);

                        if (group.Vector)
                        {
                            if (showVector)
                            {
                                if (IsVectorAllowedInternal(group))
                                {
                                    Node vectNode = CreateVectorNode(group, parts[parts.Length - 1]);
                                    if (vectNode != null)
                                    {
                                        // Single-level vectors have no folder to go into. They are
                                        // held back and appended under the last root node once all
                                        // groups are built.
                                        if (parts.Length == 1)
                                        {
                                            vectorNodes.Add(vectNode); // Add last
                                        }
                                        else
                                        {
                                            InsertNode(vectNode, insertIndex, parentNodes);
                                        }
                                    }
                                }
                            }
                            continue;
                        }

                        // Group nodes are inserted at insertIndex, ahead of any signal nodes in
                        // the parent, and are named by the last name part.
                        Node groupNode = CreateGroupNode(group, parts[parts.Length - 1]);
                        InsertNode(groupNode, insertIndex, parentNodes);

                        // With the Inspectra filter on, a group whose data sources include a
                        // module of the Inspectra type takes that module's Inspectra id as key, so
                        // GetCheckedKeys and GetDragIds can report it.
                        if (showInspectraModule)
                        {     
                            if (group.Datasources != null && group.Datasources.Count > 0)
                            {
                                var mmod = group.Datasources.Find(x => x is CModule && (x as CModule).ModuleType == showInspectraModule_moduleNr) as CModule;
                                if (mmod != null)
                                    groupNode.Key = PdaId.CreateInspectraId(mmod.ModuleNr);
                            }
                        }

                        for(int sigIdx = 0; sigIdx < group.Signals.Length; sigIdx++)
                        {
                            CSignal signal = group.Signals[sigIdx];
                            // Per-signal order: id whitelist, validity, type, then the module
                            // check. The type is decided by the first matching branch: digital,
                            // then image index 118 against the Camera flag, then text, otherwise
                            // analog.
                            if (!IsSignalAllowedInternal(signal))
                                continue;
                            if (!showInvalid && !signal.Valid)
                                continue;
                            if (signal.Digital)
                            {
                                if (!showDigital)
                                    continue;
                            }
                            else if (signal.ImageIndex == 118)
                            {
                                if (!showCameras)
                                    continue;
                            }
                            else if (signal.IsText)
                            {
                                if (!showText)
                                    continue;
                            }
                            else
                                if (!showAnalog)
                                    continue;
                            
                            if (bModCheckNeeded)
                            {
                                // get module number from signal
                                if (moduleNr != signal.Id.ModuleNr)
                                {
                                    moduleNr = (int)signal.Id.ModuleNr;
                                    var mod = GetModule(moduleNr);
                                    bIsAllowed = mod != null && IsModuleAllowedInternal(mod);
                                }
                                if (!bIsAllowed) continue;
                            }
                            //create signal-node
                            Node signalNode = CreateSignalNode(signal);
                            // CreateSignalNode applies the delegate, type, validity and
                            // temp-disabled rules once more. Null means the signal was dropped or
                            // moved into the bucket.
                            if (signalNode != null)
                                AddNode(signalNode, groupNode.Nodes);
                        }
                    }

                    // Held-back vectors go under the last root node present at this point, which
                    // may be a special node or a folder. When the root is empty they are dropped.
                    if (allNodes.Count > 0)
                    {
                        Node lastGroup = allNodes[allNodes.Count - 1];
                        foreach (Node node in vectorNodes)
                        {
                            AddNode(node, lastGroup.Nodes);
                        }
                    }

                    // add placeholders, if they are allowed
                    if (showPlaceholders)
                    {
                        AddFilledPlaceholderNode();
                    }

                    break; //---------------------------------------------------

                // Flat layout: the allowed signals of all allowed modules go straight into the
                // root, followed by vectors and placeholders.
                case SignalTreeMode.Signals:

                    foreach (CModule iomodule in config.Modules)
                    {
                        if (IsModuleAllowedInternal(iomodule))
                        {
                            //go through all analog signals, add all signals of allowed type
                            if (showAnalog || (showCameras && iomodule.ModuleType == showCameras_moduleNr) || showText)
                            {
                                for (int pos = 0; pos < iomodule.Analog.Length; pos++)
                                {
                                    CSignal signal = iomodule.Analog[pos];

                                    if (!IsSignalAllowedInternal(signal)) continue; 
                                    // The same whitelist and CreateSignalNode rules as in Modules
                                    // mode apply, but checkboxes are never hidden per module here.
                                    Node idn = CreateSignalNode(signal);
                                    if (idn != null)
                                        AddNode(idn, allNodes);
                                }
                            }

                            //go through all digital signals, add all signals of allowed type
                            if (showDigital)
                            {
                                for (int pos = 0; pos < iomodule.Digital.Length; pos++)
                                {
                                    CSignal signal = iomodule.Digital[pos];

                                    if (!IsSignalAllowedInternal(signal)) continue; 
                                    Node idn = CreateSignalNode(signal);
                                    if (idn != null)
                                        AddNode(idn, allNodes);
                                }
                            }
                        }
                    }

                    //go through all groups which are a vector, add them as needed
                    if (showVector)
                    {
                        foreach (CGroup group in config.Groups)
                        {
                            if (group.Vector)
                            {
                                if (IsVectorAllowedInternal(group))
                                {
                                    // Vectors sit in the root beside the signals and are named by
                                    // their full group name.
                                    Node vectorNode = CreateVectorNode(group, group.Name);
                                    if (vectorNode != null)
                                        AddNode(vectorNode, allNodes);
                                }
                            }
                        }
                    }

                    // add placeholders, if they are allowed
                    if (showPlaceholders)
                    {
                        AddFilledPlaceholderNode();
                    }

                    break; //---------------------------------------
            }

            // The bucket goes last, after all mode-specific content, and only when something was
            // moved into it.
            if (tempDisabledNode.Nodes.Count > 0)
                AddNode(tempDisabledNode, allNodes);
            // Runs after everything is in place, since container visibility is derived from the
            // final children.
            UpdateNodeVisibility();
        }

        /// <summary>
        /// Adds the placeholder node with child nodes if there are placeholders
        /// </summary>
        private void AddFilledPlaceholderNode()
        {
            // Nothing is added for a null or empty list, even with the Placeholders filter on.
            // Otherwise one root node holds one child per definition, in list order.
            if (placeholders != null && placeholders.Count > 0)
            {
                Node placeholderRoot = AddNode(
                    new Node(
                        Resources.Placeholders,
                        showInspectraModule_moduleNr + imgIndexOffset),
                    allNodes);

                foreach (PlaceholderDefinition placeholder in placeholders)
                {
                    AddNode(CreatePlaceholderNode(placeholder), placeholderRoot.Nodes);
                }
            }
        }

        /// <summary>
        /// Returns the node for a given signal id
        /// </summary>
        public Node GetSignalNode(SignalId signalId)
        {
            // Looks up the string form of the id, which is the key given to signal nodes and
            // special nodes. Returns null when the last fill produced no such node.
            Node node;
            if (nodeKeys.TryGetValue(signalId.ToString(), out node))
                return node;
            return null;
        }

        public void BeginStateChange()
        {
            // Starts a batch: setters store their value but skip the refill.
            doSetActions = false;
        }

        public void EndStateChange(bool doAction = true)
        {
            // Outside a batch this does nothing, so an unmatched call cannot trigger a fill. With
            // doAction false the batch ends without refilling and the tree stays as it was.
            if (doSetActions)
                return;
            doSetActions = true;

            if (doAction)
                Fill(mode);
        }

        #endregion

        #region Checkbox Changing

        /// <summary>
        /// does the checkbox changed routine need to be normally performed
        /// </summary>
        public bool IgnoreCheckChange
        {
            get { return bIgnoreCheckChange; }
            set
            {
                if (bIgnoreCheckChange == value)
                    return;

                bIgnoreCheckChange = value;
            }
        }

        /// <summary>
        /// are the checkboxes to be shown
        /// </summary>
        public bool CheckBoxes
        {
            get { return showCheckboxes; }
            set
            {
                // Applied recursively to every existing node. Nodes built by later fills are not
                // updated until this runs again or Mode changes.
                showCheckboxes = value;
                if (doSetActions)
                    UpdateCheckBoxes(allNodes);
            }
        }

        /// <summary>
        /// update the checkbox visibility for all nodes (also for child nodes)
        /// </summary>
        private void UpdateCheckBoxes(NodeCollection nodes)
        {
            // Children are updated before their parent. Every node gets the same state, including
            // vector elements that were built without checkboxes.
            if (nodes == null)
                return;

            foreach (Node node in nodes)
            {
                UpdateCheckBoxes(node.Nodes);
                if (showCheckboxes)
                    node.CheckStates = NodeCheckStates.TwoStateCheck;
                else
                    node.CheckStates = NodeCheckStates.None;
            }
        }

        /// <summary>
        /// removes ALL checked nodes
        /// </summary>
        public void UncheckAllNodes()
        {
            // The flag keeps UpdateAfterCheck from reacting to each uncheck made here.
            IgnoreCheckChange = true;
            UncheckNodes(allNodes);
            IgnoreCheckChange = false;
        }
        /// <summary>
        /// removes all checked nodes for the subcollection of nodes
        /// </summary>
        private void UncheckNodes(NodeCollection nodes)
        {
            // Only descends below nodes that were not already unchecked, so children under an
            // unchecked parent keep their state.
            foreach (Node node in nodes)
            {
                if (node.CheckState != CheckState.Unchecked)
                {
                    node.CheckState = CheckState.Unchecked;
                    if (node.Nodes.Count > 0)
                        UncheckNodes(node.Nodes);
                }
            }
        }

        /// <summary>
        /// set the checkstates of all nodes (and subnodes) according to the underlying list of signals
        /// </summary>
        public void UpdateChecks()
        {
            // The result for the root collection is discarded; only the nodes' own states are set.
            UpdateChecksForNodes(allNodes);
        }

        /// <summary>
        /// used by UpdateChecks to set the checkstates of all nodes (and subnodes)
        /// according to the underlying list of signals
        /// </summary>
        /// <returns>the checkstate of the subcollection of nodes</returns>
        protected CheckState UpdateChecksForNodes(NodeCollection nodes)
        {
            // Leaf nodes keep their own state. Each parent becomes Checked if all children are
            // checked, Unchecked if all are unchecked, and Mixed otherwise. An empty collection
            // returns Checked because no flag gets set. Example: children Checked and Unchecked
            // give Mixed; children Checked and Checked give Checked.
            bool foundUnChecked = false;
            bool foundChecked = false;
            bool foundIndeterminate = false;

            // go through children of node and calculate checkstate for this node
            // recursively
            foreach (Node node in nodes)
            {
                // node check states can only be non-default 
                // when assigned by this call
                if (node.Nodes.Count > 0)
                    node.CheckState = UpdateChecksForNodes(node.Nodes);

                // Checked and Unchecked are recorded separately; any other state, Mixed included,
                // makes the result Mixed.
                switch (node.CheckState)
                {
                    case CheckState.Unchecked:
                        foundUnChecked = true;
                        break;

                    case CheckState.Checked:
                        foundChecked = true;
                        break;

                    default:
                        foundIndeterminate = true;
                        break;
                }
            }
            if (foundIndeterminate || (foundChecked && foundUnChecked))
                return CheckState.Mixed;
            if (foundUnChecked)
                return CheckState.Unchecked;
            return CheckState.Checked;
        }

        /// <summary>
        /// routine called after a node has been checked (or unchecked)
        /// this updates the checkstate of child/parent nodes of the node
        /// </summary>
        public bool UpdateAfterCheck(Node node)
        {
            // Calls made while checks are being propagated return false, so the propagation does
            // not recurse through this method.
            if (IgnoreCheckChange)
                return false;
            IgnoreCheckChange = true;

            // check or uncheck all children, but not recursive, because we just checked this node!
            CheckChildNodes(node, node.Checked); 
            // Children follow the node's new state first; then the ancestors are recomputed from
            // their children, going upward.
            if (node.Parent != null)
                UpdateCheckStateNode(node.Parent);
            
            IgnoreCheckChange = false;
            return true;
        }

        /// <summary>
        /// (un)check all child nodes of the node
        /// </summary>
        private void CheckChildNodes(Node parentNode,  bool bCheck)
        {           
            // Sets Checked on every descendant, depth first, to the given value.
            foreach (Node node in parentNode.Nodes)
            {
                node.Checked = bCheck;
                if (node.Nodes.Count > 0)
                    CheckChildNodes(node,bCheck);
            }
        }
        /// <summary>
        /// sets the checkstate of the node according to the checkstate of its children
        /// </summary>
        private void UpdateCheckStateNode(Node node)
        {
            // Example: three children with two Checked and none Mixed give Mixed; three Checked
            // give Checked; none Checked or Mixed give Unchecked. The walk upward stops at the
            // first ancestor whose state does not change.
            CheckState origcheckstate = node.CheckState;
            int nChecked = 0;
            int nInd = 0;
            foreach (Node curNode in node.Nodes)
            {
                // Unchecked children are not counted; only Mixed and Checked matter for the
                // comparison with the child count.
                switch (curNode.CheckState)
                {
                    case CheckState.Mixed:
                        nInd++;
                        break;
                    case CheckState.Checked:
                        nChecked++;
                        break;
                }
            }
            // es wurde kein Child-Node ermittelt, der "checked" oder "indeterminate" ist
            if (nChecked == 0 && nInd == 0)
                node.CheckState = CheckState.Unchecked;
            // es wurden alle Child-Nodes als "checked" ermittelt
            else if (nChecked == node.Nodes.Count && nInd == 0)
                node.CheckState = CheckState.Checked;
            // es wurden nicht alle Child-Nodes als "checked" ermittelt
            else
                node.CheckState = CheckState.Mixed;

            // wenn sich der Check-Status des aktuellen Nodes geändert hat 
            // und der Node noch ein Parent besitzt
            // dann wird rekursiv UpdateCheckStateNode für das Parent aufgerufen
            if (origcheckstate != node.CheckState && node.Parent != null)
                UpdateCheckStateNode(node.Parent);
        }

        #endregion

        #region Special Nodes

        public int NrSpecialNodes
        {
            get { return specialNodes.Count; }
        }

        public void AddSpecialNode(ulong id, string text, int imageIndex)
        {
            // The special node wraps a synthetic Boolean signal so it is treated like a signal
            // node. Its Tag is a CSignal and its key is the id string, which makes it findable by
            // GetSignalNode and GetSpecialNode and reportable as checked. This overload does not
            // refill; the node appears on the next Fill.
            CSignal signal = new CSignal(new SignalId(id), text, string.Empty, DataType.Boolean, 10000,
                false, false, string.Empty, string.Empty);

            Node nd = new Node(text, imageIndex + imgIndexOffset);
            nd.Tag = signal;
            nd.Key = signal.Id.ToString();
            specialNodes.Add(nd);
            // Forces the SpecialNodes bit so that Fill adds the stored nodes.
            filter |= SignalTreeFilter.SpecialNodes;
        }

        public void AddSpecialNode(ulong id, string text, Image image)
        {
            CSignal signal = new CSignal(new SignalId(id), text, string.Empty, DataType.Boolean, 10000,
                false, false, string.Empty, string.Empty);

            // The Image is set directly, so imgIndexOffset does not apply to this node.
            Node nd = new Node(text);
            nd.Image = image;
            nd.Tag = signal;
            nd.Key = signal.Id.ToString();
            specialNodes.Add(nd);
            filter |= SignalTreeFilter.SpecialNodes;
            // Unlike the image-index overload, this one refills at once, even inside a
            // BeginStateChange batch.
            Fill(Mode);
        }

        public void ClearSpecialNodes()
        {
            // Refills even inside a batch. The SpecialNodes filter bit stays set, but with an
            // empty list Fill adds nothing for it.
            specialNodes.Clear();
            Fill(mode);
        }

        public Node GetSpecialNode(SignalId id)
        {
            // Searches only the stored special nodes, comparing the Id of the CSignal in each Tag.
            // Returns null when none matches.
            foreach (Node node in specialNodes)
            {
                CSignal sig = node.Tag as CSignal;
                if (sig != null && sig.Id == id)
                {
                    return node;
                }
            }
            return null;
        }
        #endregion

        #region Search Nodes

        public List<ISignalSearchResult> SearchNodes(string searchPattern, bool searchInComments)
        {
            // The pattern is upper-cased once here and passed unchanged through the recursion; the
            // matching itself is done by SearchHelper.MatchString.
            searchPattern = searchPattern.ToUpper();
            var results = new List<ISignalSearchResult>();

            Search(allNodes, searchPattern, searchInComments, results);

            return results;
        }

        private void Search(NodeCollection nodes, string searchPattern,
            bool searchInComments, List<ISignalSearchResult> items)
        {
            foreach (Node node in nodes)
            {
                // An invisible node is skipped together with its whole subtree, because the
                // recursion below is never reached. Hidden vector elements are therefore not
                // found.
                if (!node.Visible)
                    continue;

                CSignal signal = node.Tag as CSignal;
                if (signal != null)
                {
                    // Signal node keys are id strings, so the key is matched against the pattern
                    // as well.
                    string key = node.Key as string;
                    bool found = false;

                    // Checks stop at the first match, in the order key, display name, Comment1,
                    // Comment2; the comments are checked only when searchInComments is set. Each
                    // hit is recorded once.
                    if (SearchHelper.MatchString(searchPattern, key))
                    {
                        found = true;
                    }
                    else if (SearchHelper.MatchString(searchPattern, GetSignalName(signal)))
                    {
                        found = true;
                    }
                    else if (searchInComments &&
                        SearchHelper.MatchString(searchPattern, GetSignalComment1(signal)))
                    {
                        found = true;
                    }
                    else if (searchInComments &&
                        SearchHelper.MatchString(searchPattern, GetSignalComment2(signal)))
                    {
                        found = true;
                    }

                    if (found)
                    {
                        // The key doubles as the result id, and the name and comments follow the
                        // current name mode.
                        items.Add(new SearchResult(0, key, key, GetSignalName(signal), GetSignalComment1(signal),
                            GetSignalComment2(signal), GetModuleName(node), GetGroupName(node), signal, node.ImageIndex));
                    }
                }
                else
                {
                    CGroup group = node.Tag as CGroup;
                    // Groups and vectors match only on their full name.
                    if (group != null && SearchHelper.MatchString(searchPattern, group.Name))
                    {
                        if (group.Vector)
                        {
                            // A vector hit needs a key because the key identifies it. Without one
                            // the node is skipped along with its children, since continue also
                            // jumps past the recursion.
                            string key = node.Key as string;
                            if (key == null)
                                continue;

                            items.Add(new SearchResult(0, key, string.Empty, group.Name,
                                string.Empty, string.Empty, GetModuleName(node), string.Empty, group, node.ImageIndex));
                        }
                        else
                        {
                            // A plain group becomes an extended result keyed by the group name,
                            // carrying every signal id collected under the group.
                            var ids = GetGroupSubSignalIds(node);

                            items.Add(new SearchResultExtended(0, group.Name, string.Empty, group.Name,
                                        string.Empty, string.Empty, string.Empty, GetGroupName(node), group, node.ImageIndex, ids));
                        }
                    }
                }

                // Descends after handling the node, so results follow tree order, with parents
                // before their children.
                if (node.Nodes.Count > 0)
                    Search(node.Nodes, searchPattern, searchInComments, items);
            }
        }

        private List<string> GetGroupSubSignalIds(Node node)
        {
            // Collects ids from the group's full signal list, not only from the nodes shown, then
            // from nested group nodes. Children that are not group-tagged add nothing, because
            // their recursion finds no CGroup.
            var ids = new List<string>();

            CGroup group = node.Tag as CGroup;
            if (group != null)
            {
                foreach (var sib in group.Signals)
                {
                    ids.Add(sib.Id.ToString());
                }

                foreach (Node child in node.Nodes)
                {
                    ids.AddRange(GetGroupSubSignalIds(child));
                }
            }
            return ids;
        }

        private string GetModuleName(Node node)
        {
            // Only signal nodes have a module name. It is looked up by the module number in the
            // signal id, and an unknown number yields an empty string.
            if (node == null)
                return string.Empty;

            CSignal signal = node.Tag as CSignal;
            if (signal != null)
            {
                int nr = (int)signal.Id.ModuleNr;
                // Uses the configuration's own module lookup, not GetModule of this class.
                CModule mod = Config.GetModule(nr);
                if (mod != null)
                    return mod.Name;
            }
            return string.Empty;
        }

        private string GetGroupName(Node node)
        {
            // Group names are only reported in Groups mode. For a signal it is the name of the
            // nearest group-tagged ancestor. For a group it is the name of its parent group, and
            // empty when the parent is a folder or the group sits in the root.
            if (mode != SignalTreeMode.Groups)
                return string.Empty;

            if (node.Tag as CSignal != null)
            {
                // Climbs through folder parents until a group-tagged node is found; reaching the
                // top without one gives an empty name.
                while ((node?.Tag as CGroup) == null)
                {
                    if (node.Parent == null)
                        return string.Empty;
                    node = node.Parent;
                }
                CGroup group = node.Tag as CGroup;
                if (group != null)
                    return group.Name;
            }
            else if (node.Tag as CGroup != null)
            {
                if (node.Parent == null)
                    return string.Empty;
                CGroup group = node.Parent.Tag as CGroup;
                if (group != null)
                    return group.Name;
            }
            return string.Empty;
        }

        #endregion

        #region Dragging

        /// <summary>
        /// Gets the dragging ids of a node
        /// </summary>
        /// <param name="node">the node</param>
        /// <param name="subNodes">include the subnodes</param>
        /// <returns></returns>
        public List<string> GetDragIds(Node node, bool subNodes)
        {
            // Signals contribute the id PdaId.CreateId builds from them, and other nodes
            // contribute their key when it is a string, so keyless folders and groups add nothing.
            // With subNodes, all descendants follow in depth-first order, visible or not.
            List<string> ids = new List<string>();
            if (node == null)
                return ids;

            CSignal signal = node.Tag as CSignal;
            if (signal != null)
            {
                ids.Add(PdaId.CreateId(signal));
            }
            else
            {
                string key = node.Key as string;
                if (key != null)
                    ids.Add(key);
            }

            if (!subNodes)
                return ids;
            foreach (Node child in node.Nodes)
            {
                ids.AddRange(GetDragIds(child, true));
            }
            return ids;
        }

        #endregion

        #region Check

        /// <summary>
        /// Get a list of checked IoObjects in the tree
        /// </summary>
        public List<string> GetCheckedSignalIds()
        {
            // Walks from the collection itself, so a parent node that owns it is not reported.
            return GetCheckedKeys(allNodes);
        }

        /// <summary>
        /// Get all checked ids as strings
        /// </summary>
        private List<string> GetCheckedKeys(NodeCollection nodes)
        {
            List<string> ids = new List<string>();
            if (nodes == null)
                return ids;

            foreach (Node node in nodes)
            {
                // Invisible nodes are skipped together with their subtree. Descendant ids are
                // added before the node's own, so a checked group yields its signals first and
                // then its key.
                if (!node.Visible)
                    continue;
                
                // get child nodes first
                ids.AddRange(GetCheckedKeys(node.Nodes));

                // save node
                if (node.Checked)
                {
                    string key = node.Key as string;
                    if (key != null)
                        ids.Add(key);
                }
            }
            return ids;
        }

        /// <summary>
        /// Checks nodes whose key can be found in the id-list
        /// </summary>
        public void CheckSignalIds(List<string> signalIds)
        {
            if (signalIds == null)
                return;

            // The set gives quick membership tests during the walk, and duplicates in the list
            // collapse.
            HashSet<string> ids = new HashSet<string>(signalIds);

            // Starting from the owning parent node, when there is one, lets that node's state be
            // derived from its children as well.
            IgnoreCheckChange = true;
            if (allNodes.ParentNode != null)
                SetCheckedKeys(allNodes.ParentNode, ids);
            else
                SetCheckedKeys(allNodes, ids);
            IgnoreCheckChange = false;
        }


        /// <summary>
        /// set the checked status of a signal node
        /// </summary>
        private int SetCheckedKeys(Node node, ICollection<string> keys)
        {
            int iChecked = 0;
            // Children are processed first, and their checked count then decides this node's
            // state.
            int iNodeChecked = SetCheckedKeys(node.Nodes, keys);
            return this.SetCheckedKeys(node, keys, iChecked, iNodeChecked);
        }

        /// <summary>
        /// iteratively set the checked status of child nodes
        /// </summary>
        private int SetCheckedKeys(NodeCollection nodes, ICollection<string> keys)
        {
            // Returns how many nodes of the collection ended Checked, or -1 once any of them is
            // Mixed. -1 then sticks, because the counting branch requires iChecked >= 0. Example:
            // [Checked, Checked] gives 2, and [Checked, Mixed, Checked] gives -1.
            int iChecked = 0;
            foreach (Node node in nodes)
            {
                int iNodeChecked = SetCheckedKeys(node.Nodes, keys);
                iChecked = this.SetCheckedKeys(node, keys, iChecked, iNodeChecked);
            }
            return iChecked;
        }

        /// <summary>
        /// helper function for CheckSignalIds()
        /// to set checked state of node containing signal object (CSignal is the Tag specifier of the node)
        /// </summary>
        private int SetCheckedKeys(Node node, ICollection<string> keys, int iChecked, int iNodeChecked)
        {
            // Signal and group nodes first take their state from the key set; a node whose key is
            // not in the set ends unchecked.
            if (node.Tag is CSignal || node.Tag is CGroup)
            {
                node.Checked = keys.Contains(node.Key as string);
            }
            // Any node with children then takes its state from them, overriding the key result. A
            // count of 0 gives Unchecked, a count equal to the child count gives Checked, and
            // anything else, -1 included, gives Mixed. Example: a group with three children, all
            // checked, becomes Checked even if its own key is absent.
            if (node.Nodes.Count > 0)
            {
                if (iNodeChecked == 0)
                    node.CheckState = CheckState.Unchecked;
                else if (iNodeChecked == node.Nodes.Count)
                    node.CheckState = CheckState.Checked;
                else
                    node.CheckState = CheckState.Mixed;
            }

            // Adds this node to the running count for its siblings, or switches the count to -1
            // when the node is Mixed.
            if (iChecked >= 0)
            {
                if (node.CheckState == CheckState.Mixed)
                    iChecked = -1;
                else if (node.CheckState == CheckState.Checked)
                    iChecked++;
            }

            return iChecked;
        }

        #endregion

        #region NodeVisibility

        private void UpdateNodeVisibility()
        {
            // Starts from the owning parent when there is one, so that node is hidden too when
            // nothing below it is visible.
            if (allNodes.ParentNode != null)
                UpdateNodeVisibility(allNodes.ParentNode);
            else
                UpdateNodeVisibility(allNodes);
        }

        private void UpdateNodeVisibility(Node node)
        {
            // The node is visible only when at least one leaf below it counts as visible.
            var updater = UpdateNodeVisibility(node.Nodes);
            if (updater > 0)
            {
                node.Visible = true;
            }
            else
            {
                node.Visible = false;
            }
        }

        private int UpdateNodeVisibility(NodeCollection nodes)
        {
            // Returns the number of visible leaves below. Signal, vector and placeholder nodes
            // count 1 if already visible and are not descended into. Every other node, such as a
            // module, connector, folder, group or bucket, is shown only when its subtree counts at
            // least one. Example: a folder with two visible signals and one hidden signal returns
            // 2 and stays visible.
            int states = 0;

            foreach (Node node in nodes)
            {
                int innerstates = 0;
                // Leaf visibility is only read here. Hidden vector elements are never reached,
                // because vectors count as leaves.
                if (node.Tag is CSignal)
                {
                    if (node.Visible)
                        innerstates++;
                }
                else
                {
                    CGroup group = node.Tag as CGroup;
                    if (group != null && group.Vector)
                    {
                        if (node.Visible)
                            innerstates++;
                    }
                    else if (node.Tag is PlaceholderDefinition)
                    {
                        if (node.Visible)
                            innerstates++;
                    }
                    else
                    {
                        innerstates = UpdateNodeVisibility(node.Nodes);
                    }
                }

                if (innerstates > 0)
                {
                    node.Visible = true;
                }
                else
                {
                    node.Visible = false;
                }
                states += innerstates;
            }
            return states;
        }

        #endregion

        /// <summary>
        /// Gets the Imagelist to show next to the tree items
        /// </summary>
        public static readonly ImageList ImageList = qualelia.IoConfiguration.SignalTreeImageList.List;
    }
}
