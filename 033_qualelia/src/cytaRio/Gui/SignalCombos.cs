using System;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.View.Utility;
using cytaRio.Shared.Gui.Controls.Tree;

namespace cytaRio.Gui
{
    /// <summary>
    /// Drop-down box whose list is the signal tree of an I/O configuration (CSignalTreeEx). It
    /// holds the chosen signal id; the text shows the signal's name, the special node's text, or the
    /// raw id when the configuration does not know it. Base of the client's signal boxes
    /// (SignalCombo, SignalSelector, TreeHelper), which differ only in the names their callers use.
    /// </summary>
    public class SignalComboBase : CustomCombo
    {
        protected readonly CSignalTreeEx signalTree = new CSignalTreeEx();
        private SignalId signalId = SignalId.Unassigned;
        private bool suppressSelect;

        public SignalComboBase()
            : base(false)
        {
            DropDownHeigth = 300;
            ReadOnly = true;
            signalTree.Tree.AfterSelect += OnTreeAfterSelect;
            signalTree.Tree.MouseUp += (s, e) => { if (e.Button == MouseButtons.Left && signalTree.Tree.SelectedNode != null) TryClose(); };
            BindDropDownControl += (s, e) => e.DropDownControl = signalTree;
        }

        /// <summary>
        /// Puts the box in the place of the designer's placeholder (position, size, tab order,
        /// anchor, dock), then removes and disposes the placeholder.
        /// </summary>
        protected static T Replace<T>(T combo, Control placeholder, SignalTreeFilter filter, bool addUnassigned, string unassignedText, int unassignedImageIndex)
            where T : SignalComboBase
        {
            combo.Bounds = placeholder.Bounds;
            combo.TabIndex = placeholder.TabIndex;
            combo.Anchor = placeholder.Anchor;
            combo.Dock = placeholder.Dock;
            combo.signalTree.Filter = filter;
            if (addUnassigned)
                combo.AddSpecialNode(SignalId.Unassigned.CompactNr, unassignedText ?? "Unassigned", unassignedImageIndex);
            Control parent = placeholder.Parent;
            if (parent != null)
            {
                int index = parent.Controls.GetChildIndex(placeholder);
                parent.Controls.Remove(placeholder);
                parent.Controls.Add(combo);
                parent.Controls.SetChildIndex(combo, index);
            }
            placeholder.Dispose();
            return combo;
        }

        /// <summary>The chosen signal; assigning it selects its node and shows its text.</summary>
        protected SignalId CurrentId
        {
            get { return signalId; }
            set
            {
                signalId = value;
                ShowCurrent();
            }
        }

        /// <summary>The configuration whose signals the list shows.</summary>
        protected CIoConfig CurrentConfig
        {
            get { return signalTree.Config; }
            set
            {
                if (signalTree.Config == value)
                    return;
                signalTree.Config = value;
                // The rebuilt tree has lost the selection, so the current id is shown again.
                ShowCurrent();
            }
        }

        /// <summary>An entry that is no signal of the configuration (e.g. "unassigned", "always").</summary>
        public void AddSpecialNode(ulong compactNr, string text, int imageIndex)
        {
            signalTree.AddSpecialNode(compactNr, text, imageIndex);
            if (signalId.CompactNr == compactNr)
                ShowCurrent();
        }

        private void ShowCurrent()
        {
            Node node = signalTree.GetSpecialNode(signalId);
            if (node == null && signalTree.Config != null && signalTree.Config.Search(signalId) != null)
                node = signalTree.GetSignalNode(signalId);
            suppressSelect = true;
            signalTree.Tree.SelectedNode = node;
            suppressSelect = false;
            base.Value = node != null ? node.Text : signalId.ToString();
        }

        private void OnTreeAfterSelect(TreeControl tc, NodeEventArgs e)
        {
            if (suppressSelect || e.Node == null)
                return;
            // Modules and groups carry no signal; only signal and special nodes are a choice.
            CSignal signal = e.Node.Tag as CSignal;
            if (signal == null)
                return;
            signalId = signal.Id;
            base.Value = e.Node.Text;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !signalTree.IsDisposed)
                signalTree.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>Signal box of the data base level panels (IoConfig, SignalId).</summary>
    public class SignalCombo : SignalComboBase
    {
        public static SignalCombo Create(Control placeholder, SignalTreeFilter filter, bool addUnassigned, string unassignedText, int unassignedImageIndex)
        {
            return Replace(new SignalCombo(), placeholder, filter, addUnassigned, unassignedText, unassignedImageIndex);
        }

        public CIoConfig IoConfig
        {
            get { return CurrentConfig; }
            set { CurrentConfig = value; }
        }

        public SignalId SignalId
        {
            get { return CurrentId; }
            set { CurrentId = value; }
        }
    }

    /// <summary>
    /// Label in the place of a designer placeholder; with SignalMode.ShowSampleInfo it shows the
    /// information sign before its text (used for hints about a signal's samples).
    /// </summary>
    public class CustomLabel : Label
    {
        private cytaRio.Gui.Controls.SignalMode signalMode;

        public static CustomLabel Create(Control placeholder)
        {
            CustomLabel label = new CustomLabel();
            label.Text = placeholder.Text;
            label.Font = placeholder.Font;
            label.ForeColor = placeholder.ForeColor;
            label.AutoSize = placeholder.AutoSize;
            label.Bounds = placeholder.Bounds;
            label.Anchor = placeholder.Anchor;
            label.Dock = placeholder.Dock;
            label.Visible = placeholder.Visible;
            Control parent = placeholder.Parent;
            if (parent != null)
            {
                int index = parent.Controls.GetChildIndex(placeholder);
                parent.Controls.Remove(placeholder);
                parent.Controls.Add(label);
                parent.Controls.SetChildIndex(label, index);
            }
            placeholder.Dispose();
            return label;
        }

        public cytaRio.Gui.Controls.SignalMode SignalMode
        {
            get { return signalMode; }
            set
            {
                signalMode = value;
                if (value == cytaRio.Gui.Controls.SignalMode.ShowSampleInfo)
                {
                    Image = new Icon(SystemIcons.Information, 16, 16).ToBitmap();
                    ImageAlign = ContentAlignment.MiddleLeft;
                    TextAlign = ContentAlignment.MiddleLeft;
                    Padding = new Padding(18, 0, 0, 0);
                }
                else
                {
                    Image = null;
                    Padding = Padding.Empty;
                }
            }
        }
    }
}

namespace cytaRio.Gui.Controls
{
    /// <summary>What a CustomLabel shows: its plain text, or its text as a sample information hint.</summary>
    public enum SignalMode
    {
        Plain,
        ShowSampleInfo
    }
}
