/*
 * Channel pickers built on a channel tree that the host creates: a combo with the tree as its
 * drop-down, a dynamic-value editor that takes either a static number or text or a channel, and a
 * DevExpress popup editor with its repository item for grids. The tree reports choices through
 * AfterSelect as tree ids. Special nodes added with AddSpecialNode get tree ids that dictionaries
 * map to the caller's own ids, so the value seen outside is the own id, while the display and the
 * tree selection use the tree id. Names and images come from IChannelIdParser when the host offers
 * one. Without a tree, synthetic ids are used; without a parser, the raw id text is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using qualelia.Client.Data;
using qualelia.Client.View;

namespace qualelia.View.Utility
{
    /// <summary>
    /// A combo whose drop-down is the host's channel tree. ChannelId is the chosen channel (or the id
    /// given to a special node); the edit box shows the channel's display name and image.
    /// </summary>
    public class ChannelTreeCombobox : CustomCombo
    {
        /// <summary>
        /// Null when the host is not an IViewHost2; members then fall back to working without a
        /// tree.
        /// </summary>
        protected readonly IChannelTree tree;
        protected readonly IChannelIdParser parser;
        /// <summary>
        /// channelId is the value seen outside (the own id for a special node); treeId is the tree
        /// id currently shown.
        /// </summary>
        protected string channelId = string.Empty;
        protected string treeId = string.Empty;
        /// <summary>
        /// specialIds maps tree id to own id, and specialNodes keeps each special tree id's text
        /// and image for the display.
        /// </summary>
        private readonly Dictionary<string, string> specialIds = new Dictionary<string, string>();      // tree id -> own id
        private readonly Dictionary<string, KeyValuePair<string, Image>> specialNodes = new Dictionary<string, KeyValuePair<string, Image>>();

        public ChannelTreeCombobox(IViewHost host)
        {
            var host2 = host as IViewHost2;
            tree = host2?.CreateChannelTree();
            // Set only when the host is an IViewHost3 whose GetService returns a parser.
            parser = (host as IViewHost3)?.GetService(typeof(IChannelIdParser)) as IChannelIdParser;
            if (tree != null)
            {
                tree.AfterSelect += tree_AfterSelect;
                // The drop-down shows the tree's own control; without a tree nothing is bound.
                BindDropDownControl += (s, e) => e.DropDownControl = tree.Control;
            }
        }

        /// <summary>
        /// Puts a channel combo showing the filtered tree in the place of a designer placeholder. A
        /// non-empty unassignedId adds an "Unassigned" node that sets ChannelId to that id.
        /// </summary>
        public static ChannelTreeCombobox ReplaceControl(Control placeholder, ChannelTreeFilter filter, string unassignedId, IViewHost host)
        {
            // Returns whatever placeholder.ReplaceControl gives back for the new combo.
            var combo = new ChannelTreeCombobox(host);
            if (combo.Tree != null)
                combo.Tree.Filter = filter;
            if (!string.IsNullOrEmpty(unassignedId))
                combo.AddSpecialNode(unassignedId, Properties.Resources.Unassigned, null);
            return placeholder.ReplaceControl(combo);
        }

        /// <summary>The ids carry their data source (views fed by several sources).</summary>
        [DefaultValue(false)]
        public bool MultiSource { get; set; }

        [Browsable(false)]
        public IChannelTree Tree => tree;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ChannelId
        {
            get => channelId;
            set
            {
                channelId = value ?? string.Empty;
                string id = channelId;
                // A reverse lookup: if the value is the own id of a special node, that node's tree
                // id is shown, and the first match wins. Setting ChannelId this way raises no
                // value change.
                foreach (KeyValuePair<string, string> kv in specialIds)
                    if (kv.Value == channelId) { id = kv.Key; break; }
                UpdateDisplay(id);
            }
        }

        /// <summary>Adds a node that is no channel (e.g. "unassigned"); choosing it sets ChannelId to id.</summary>
        public void AddSpecialNode(string id, string text, Image image)
        {
            // Without a tree, the ids are synthetic: "~special~0", "~special~1" and so on,
            // numbered by the current count.
            string treeNodeId = tree?.AddSpecialNode(text, image) ?? "~special~" + specialIds.Count;
            specialIds[treeNodeId] = id ?? string.Empty;
            specialNodes[treeNodeId] = new KeyValuePair<string, Image>(text, image);
            // Updates the display at once when ChannelId already equals this own id; a null id
            // never matches, because channelId is never null.
            if (channelId == id) UpdateDisplay(treeNodeId);
        }

        /// <summary>Shows the channel (or special node) with the given tree id.</summary>
        protected virtual void UpdateDisplay(string id)
        {
            treeId = id ?? string.Empty;
            // A special node shows its stored text and image; any other id asks the parser and,
            // without one, shows the raw tree id and no image.
            if (specialNodes.TryGetValue(treeId, out KeyValuePair<string, Image> special))
            {
                displayImage = special.Value;
                Value = special.Key;
            }
            else
            {
                displayImage = string.IsNullOrEmpty(treeId) ? null : parser?.GetImage(treeId);
                Value = parser?.GetDisplayName(treeId) ?? treeId;
            }
            Invalidate();
        }

        protected virtual void tree_AfterSelect(IChannelTree sender, string id)
        {
            // Empty ids are ignored. Otherwise the display updates and the drop-down closes, but
            // OnValueChanged runs only when the own id actually changed.
            if (string.IsNullOrEmpty(id)) return;
            string old = channelId;
            channelId = specialIds.TryGetValue(id, out string own) ? own : id;
            UpdateDisplay(id);
            DroppedDown = false;
            if (old != channelId)
                OnValueChanged(old, channelId);
        }

        protected override void OnBeforeDropDown()
        {
            // Preselects the current node each time the drop-down opens.
            if (tree != null && !string.IsNullOrEmpty(treeId))
                tree.SelectedChannel = treeId;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && tree != null) tree.AfterSelect -= tree_AfterSelect;
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Edits a dynamic value: a number typed in the box (static value) or a channel chosen in the
    /// tree. In TextMode the static value is a text (DynValueTextSettings).
    /// </summary>
    public class DynValueEditor : ChannelTreeCombobox
    {
        /// <summary>
        /// Tree id of the node that stands for a static value; it is "~static~" when there is no
        /// tree.
        /// </summary>
        private readonly string staticTreeId;
        private DynValueSettings dynamicValue = new DynValueSettings(0.0);
        private bool ignoreText;

        public DynValueEditor(IViewHost host) : this(host, false) { }

        public DynValueEditor(IViewHost host, bool textMode) : base(host)
        {
            TextMode = textMode;
            ReadOnly = false;
            staticTreeId = tree?.AddSpecialNode(Properties.Resources.StaticValue, Properties.Resources.staticValueImage) ?? "~static~";
            // Text typed in the edit box becomes the static value through EditTextChanged.
            m_editbox.TextChanged += EditTextChanged;
        }

        public bool TextMode { get; set; }

        public int MaxTextLength { get => m_editbox.MaxLength; set => m_editbox.MaxLength = value; }

        public DynValueSettings DynamicValue
        {
            get => dynamicValue;
            set
            {
                dynamicValue = value ?? new DynValueSettings(0.0);
                // Assigns channelId directly, without the base setter's special-node lookup; a
                // static value shows the static node.
                channelId = dynamicValue.ChannelId;
                UpdateDisplay(dynamicValue.IsStatic() ? staticTreeId : dynamicValue.ChannelId);
            }
        }

        protected override void UpdateDisplay(string id)
        {
            // The flag marks the following Value changes as set by code, so EditTextChanged does
            // not write the displayed text back into the settings.
            ignoreText = true;
            // An empty id is treated like the static node: ChannelId is cleared and the box
            // becomes editable.
            if (id == staticTreeId || string.IsNullOrEmpty(id))
            {
                treeId = staticTreeId;
                displayImage = Properties.Resources.staticValueImage;
                dynamicValue.ChannelId = string.Empty;
                // The stored text is shown only when TextMode is on and the settings are
                // DynValueTextSettings; in every other case the formatted DefaultValue is shown.
                Value = dynamicValue is DynValueTextSettings t && TextMode ? t.DefaultText : dynamicValue.DefaultValue.ToString();
                ReadOnly = false;
            }
            else
            {
                base.UpdateDisplay(id);
                dynamicValue.ChannelId = id;
                // A chosen channel shows its name read-only, so the user cannot type over it.
                ReadOnly = true;
            }
            ignoreText = false;
            Invalidate();
        }

        void EditTextChanged(object sender, EventArgs e)
        {
            // Only edits made while the value is static are taken.
            if (ignoreText || !dynamicValue.IsStatic()) return;
            string text = m_editbox.Text;
            // TextMode with non-text settings falls through to number parsing. Unparsable input
            // such as "1.5x" leaves DefaultValue unchanged; TryParse uses the current culture.
            if (TextMode && dynamicValue is DynValueTextSettings t)
            {
                string old = t.DefaultText;
                t.DefaultText = text;
                if (old != text) OnValueChanged(old, text);
            }
            else if (double.TryParse(text, out double d))
            {
                double old = dynamicValue.DefaultValue;
                dynamicValue.DefaultValue = d;
                if (old != d) OnValueChanged(old.ToString(), text);
            }
        }

        /// <summary>Puts a DynValueEditor in the place of a designer placeholder.</summary>
        public static DynValueEditor ReplaceWithDynamicValueEditor(Control placeholder, IViewHost host)
            => placeholder.ReplaceControl(new DynValueEditor(host));
    }

    /// <summary>Grid/in-place editor that drops down the channel tree of its repository item.</summary>
    public class ChannelTreeEdit : PopupContainerEdit
    {
        static ChannelTreeEdit()
        {
            // Registers the editor with DevExpress before the first instance exists.
            RepositoryItemChannelTreeEdit.Register();
        }

        public override string EditorTypeName => RepositoryItemChannelTreeEdit.EditorName;

        /// <summary>
        /// Null when the properties are of another repository item type.
        /// </summary>
        public new RepositoryItemChannelTreeEdit Properties => base.Properties as RepositoryItemChannelTreeEdit;

        public override void ShowPopup()
        {
            RepositoryItemChannelTreeEdit p = Properties;
            if (p?.ChannelTree != null)
            {
                // The popup is built once per repository item, at least 250 by 300 pixels, and its
                // handlers are attached only here, so reopening it does not add them again.
                if (p.PopupControl == null)
                {
                    p.PopupControl = new PopupContainerControl { Size = new Size(Math.Max(Width, 250), 300) };
                    p.ChannelTree.Control.Dock = DockStyle.Fill;
                    p.PopupControl.Controls.Add(p.ChannelTree.Control);
                    // A choice made while the popup is open is stored as a tree id and closes the
                    // popup. QueryResultValue then turns it into the own id, and because PendingId
                    // is cleared at each opening, closing without a choice keeps the old value.
                    p.ChannelTree.AfterSelect += (s, id) => { if (IsPopupOpen && !string.IsNullOrEmpty(id)) { p.PendingId = id; ClosePopup(); } };
                    p.QueryResultValue += (s, e) => { if (p.PendingId != null) e.Value = p.ToOwnId(p.PendingId); };
                }
                p.PendingId = null;
                if (EditValue is string id && id.Length > 0) p.ChannelTree.SelectedChannel = id;
            }
            base.ShowPopup();
        }
    }

    public class RepositoryItemChannelTreeEdit : RepositoryItemPopupContainerEdit
    {
        /// <summary>Set by the client's ActiveX start-up: the editors then run inside another program's window.</summary>
        public static bool IsActiveX { get; set; }

        internal const string EditorName = "ChannelTreeEdit";
        /// <summary>
        /// specialIds maps tree id to own id for results; specialTexts maps own id to text for
        /// GetDisplayText.
        /// </summary>
        readonly Dictionary<string, string> specialIds = new Dictionary<string, string>();
        readonly Dictionary<string, string> specialTexts = new Dictionary<string, string>();
        /// <summary>
        /// Holds the tree id chosen during the current popup, or null when nothing has been chosen.
        /// </summary>
        internal string PendingId;

        static RepositoryItemChannelTreeEdit() { Register(); }

        /// <summary>
        /// Registers only when the name is not taken yet, so the two static constructors can both
        /// call it.
        /// </summary>
        public static void Register()
        {
            if (EditorRegistrationInfo.Default.Editors[EditorName] == null)
                EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(EditorName, typeof(ChannelTreeEdit), typeof(RepositoryItemChannelTreeEdit),
                    typeof(PopupBaseEditViewInfo), new ButtonEditPainter(), true));
        }

        public override string EditorTypeName => EditorName;

        public new ChannelTreeEdit CreateEditor() => (ChannelTreeEdit)base.CreateEditor();

        public IChannelTree ChannelTree { get; set; }

        public IChannelIdParser ChannelIdParser { get; set; }

        public bool MultiSource { get; set; }

        /// <summary>Whether the channel image is drawn before the name.</summary>
        public bool DrawImages { get; set; } = true;

        public void AddSpecialNode(string id, string text, Image image)
        {
            // Without a tree, the ids are synthetic and numbered by the count; null own ids are
            // stored as empty.
            string treeId = ChannelTree?.AddSpecialNode(text, image) ?? "~special~" + specialIds.Count;
            specialIds[treeId] = id ?? string.Empty;
            specialTexts[id ?? string.Empty] = text;
        }

        internal string ToOwnId(string treeId) => specialIds.TryGetValue(treeId, out string id) ? id : treeId;

        public override string GetDisplayText(DevExpress.Utils.FormatInfo format, object editValue)
        {
            // A null or non-string value shows as empty. A special node's text comes first, then
            // the parser's name, then the raw id.
            string id = editValue as string ?? string.Empty;
            if (specialTexts.TryGetValue(id, out string text)) return text;
            return ChannelIdParser?.GetDisplayName(id) ?? id;
        }

        public override void Assign(RepositoryItem item)
        {
            // Copies the settings and merges the other item's special-node maps into this one; the
            // same ChannelTree and parser objects are shared.
            base.Assign(item);
            if (item is RepositoryItemChannelTreeEdit o)
            {
                ChannelTree = o.ChannelTree;
                ChannelIdParser = o.ChannelIdParser;
                MultiSource = o.MultiSource;
                DrawImages = o.DrawImages;
                foreach (var kv in o.specialIds) specialIds[kv.Key] = kv.Value;
                foreach (var kv in o.specialTexts) specialTexts[kv.Key] = kv.Value;
            }
        }
    }
}
