/*
 * Provides a popup editor whose value is a StaticOrSignalValue: either a number typed into the
 * text box or a signal picked from a tree. The repository item holds the signal tree and mask
 * settings and registers the editor under the name "StaticOrSignalEdit". The edit control creates
 * the popup form, which borrows that tree, preselects the current signal or the unassigned node,
 * and closes with a new value as soon as a node is selected. Typed text is parsed with the current
 * culture into a static value; unparsable text falls back to the previous value or a default one.
 */
using System;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using cytaRio.Shared;
using cytaRio.Shared.Gui.Controls.Tree;
using qualelia.Client;

namespace qualelia.Client
{
	public class iomaqb : RepositoryItemPopupBase
    {
		/// <summary>
		/// Runs once, the first time the type is used: registers the editor and builds the shared
		/// 16 by 16 image list from two resource images.
		/// </summary>
		static iomaqb()
		{
            RegisterStaticOrSignalValue();
            SignalImages = new System.Windows.Forms.ImageList();
            SignalImages.ImageSize = new System.Drawing.Size(16, 16);
            SignalImages.Images.Add(qualelia.Client.IOManagerResources.iomazv);
            SignalImages.Images.Add(qualelia.Client.IOManagerResources.iomaxn);
		}
        public static ImageList SignalImages;

		/// <summary>
		/// Called from both static constructors, so whichever of the item or edit class is touched
		/// first makes the editor known to the registry.
		/// </summary>
		public static void RegisterStaticOrSignalValue()
		{
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo("StaticOrSignalEdit", typeof(iomaqd), typeof(iomaqb), typeof(PopupBaseEditViewInfo), new iomaqe(), false, EditImageIndexes.SpinEdit, typeof(DevExpress.Accessibility.PopupEditAccessible)));
        }

		private string valueMask;
		public string ValueMask { get { return valueMask; } }

        private CSignalTreeEx signalTree;
        private bool signalTreeShared;
        public CSignalTreeEx SignalTree
        {
            get { return signalTree; }
            // Setting a tree makes this item its owner and configures it for single selection of
            // signals only, plus a special node for the unassigned signal. A null value throws at
            // the first property access.
            set
            {
                signalTree = value;
                signalTreeShared = false;
                signalTree.MultiSelect = false;
                signalTree.Filter = SignalTreeFilter.OnlySignals;
                signalTree.AddSpecialNode(SignalId.Unassigned.CompactNr, IOManagerResources.iomazu, 166);
            }
        }

        public iomaqb()
		{
			valueMask = null;
            signalTree = null;
            // Mask parsing follows the current culture, as do ParseEditorValue and the keypad
            // decimal handling in the edit control.
            Mask.Culture = System.Globalization.CultureInfo.CurrentCulture;
		}

        public override string EditorTypeName
        {
            get { return "StaticOrSignalEdit"; }
        }

        /// <summary>
        /// The signal tree is shared by reference, not copied. Only the item the tree was set on
        /// disposes it.
        /// </summary>
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);

            iomaqb castItem = item as iomaqb;
            // A source of another item type gets only the base settings copied.
            if (castItem == null)
                return;

            valueMask = castItem.valueMask;
            signalTree = castItem.signalTree;
            signalTreeShared = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (signalTree != null && !signalTreeShared)
                {
                    signalTree.Dispose();
                    signalTree = null;
                }
            }
            base.Dispose(disposing);
        }
	}

    /// <summary>
    /// Popup hosting the item's signal tree. Every popup opened from that item shares the same tree
    /// instance, so Controls.Add moves it into this form on each show.
    /// </summary>
    class iomaqc : PopupBaseSizeableForm
	{
        private CSignalTreeEx signalTree;
        public override object ResultValue
        {
			get { return resultValue; }
        }

        private Object resultValue;
        private iomaqb PopupProperties
        {
            get { return (iomaqb) Properties; }
        }

        public iomaqc(iomaqd owner)
            : base(owner)
        {
            this.signalTree = ((iomaqb)owner.Properties).SignalTree;
            savedSize = System.Drawing.Size.Empty;
        }

        protected override void OnBeforeShowPopup()
        {
            if (signalTree != null)
            {
                signalTree.Location = System.Drawing.Point.Empty;
                signalTree.Dock = DockStyle.None;
                SetTreeBounds();
                Controls.Add(signalTree);

                // A null or static value selects the unassigned node; otherwise the node of its
                // current signal is selected. ResultValue gives back the current value until a
                // node is picked.
                StaticOrSignalValue owner = OwnerEdit.EditValue as StaticOrSignalValue;
                if (owner == null || owner.IsStatic())
                {
                    signalTree.Tree.SelectedNode = signalTree.GetSpecialNode(SignalId.Unassigned);
                }
                else
                {
                    signalTree.Tree.SelectedNode = signalTree.GetSignalNode(owner.SignalId);
                }
                resultValue = owner;
                // Subscribed on each show and removed in OnClosing, so one handler is attached per
                // open popup. Removing with a new delegate works because delegates with the same
                // target and method compare equal.
                signalTree.Tree.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(OnTreeAfterSelect);
            }
            base.OnBeforeShowPopup();
        }

        /// <summary>
        /// Any selection ends the popup. The unassigned node and nodes tagged with a CSignal give a
        /// signal value; a null selection or a node with another tag yields a default-constructed
        /// value.
        /// </summary>
        private void OnTreeAfterSelect(Crownwood.DotNetMagic.Controls.TreeControl sender, Crownwood.DotNetMagic.Controls.NodeEventArgs e)
        {
            if (signalTree != null)
            {
                StaticOrSignalValue result = new StaticOrSignalValue();

                Crownwood.DotNetMagic.Controls.Node current = signalTree.Tree.SelectedNode;
                Crownwood.DotNetMagic.Controls.Node special = signalTree.GetSpecialNode(SignalId.Unassigned);

                if (current != null)
                {
                    if (current == special)
                    {
                        result.SetDynamic(SignalId.Unassigned);
                    }
                    else
                    {
                        qualelia.IoConfiguration.CSignal signal = current.Tag as qualelia.IoConfiguration.CSignal;
                        if (signal != null)
                        {
                            result.SetDynamic(signal.Id);
                        }
                    }
                }

                resultValue = result;
                ClosePopup(PopupCloseMode.Normal);
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (signalTree != null)
                signalTree.Tree.AfterSelect -= new Crownwood.DotNetMagic.Controls.NodeEventHandler(OnTreeAfterSelect);
        }

        private System.Drawing.Size savedSize;
        /// <summary>
        /// The size from the last resize is reused when the popup opens again. The first time, the
        /// width is the editor's width but at least 300 and the height is 250, so an editor 180
        /// pixels wide asks for 300 by 250.
        /// </summary>
        protected override System.Drawing.Size CalcFormSizeCore()
        {
            if (savedSize != System.Drawing.Size.Empty)
                return savedSize;
            return CalcFormSize(new System.Drawing.Size(Math.Max(OwnerEdit.Width, 300), 250));
        }

        /// <summary>
        /// Leaves a 25 pixel strip for the size grip: when the grip sits at the bottom the tree
        /// starts 25 pixels lower, otherwise its height is cut by 25.
        /// </summary>
        private void SetTreeBounds()
        {
            if (signalTree != null)
            {
                signalTree.Location = System.Drawing.Point.Empty;
                signalTree.Dock = DockStyle.None;
                System.Drawing.Rectangle bounds = ClientRectangle;
                DevExpress.Utils.Drawing.SizeGripPosition pos = ((SimplePopupBaseSizeableFormViewInfo)ViewInfo).GripObjectInfo.GripPosition;
                if (pos == DevExpress.Utils.Drawing.SizeGripPosition.LeftBottom || pos == DevExpress.Utils.Drawing.SizeGripPosition.RightBottom)
                {
                    bounds.Y += 25;
                }
                else
                {
                    bounds.Height -= 25;
                }
                signalTree.Bounds = bounds;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            SetTreeBounds();
            // Remembered so the next popup opens at this size.
            savedSize = ClientSize;
        }
	}

    class iomaqd : PopupBaseEdit
    {
        /// <summary>
        /// Registers the editor before the first edit instance is made, even if the item class has
        /// not been used yet.
        /// </summary>
        static iomaqd()
		{
             iomaqb.RegisterStaticOrSignalValue();
        }

        public iomaqd()
            : base()
        {
        }

        public override string EditorTypeName
        {
            get { return "StaticOrSignalEdit"; }
        }

        protected override PopupBaseForm CreatePopupForm()
        {
            return new iomaqc(this);
        }

        public override object EditValue
        {
            get
            {
                return base.EditValue;
            }
            set
            {
                base.EditValue = value;
                // A static value keeps the text box editable, and a signal value hides it so only
                // the popup can change it; values of other types leave the style as it was.
                StaticOrSignalValue aValue = value as StaticOrSignalValue;
                if (aValue != null)
                {
                    if (aValue.IsStatic())
                    {
                        Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
                    }
                    else
                    {
                        Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
                    }
                }
            }
        }


        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The numeric keypad decimal key inserts the current culture's separator instead, so
            // decimals can be typed from the keypad in cultures that use a comma.
            if (e.KeyCode == Keys.Decimal)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;

                string s = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                SelectedText = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Only string values are parsed. A number in any style of the current culture becomes a
        /// new value holding that static value and the unassigned signal; for example, "1,5" under
        /// a comma culture gives 1.5. Unparsable text restores the previous value, or a default
        /// value when there was none.
        /// </summary>
        protected override void ParseEditorValue()
        {
            string s = EditValue as string;
            if (s != null)
            {
                double val;
                if (Double.TryParse(s, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture.NumberFormat, out val))
                {
                    StaticOrSignalValue ual = new StaticOrSignalValue();
                    ual.StaticValue.SetValue(val);
                    ual.SetDynamic(SignalId.Unassigned);
                    // Assigning through the property also runs the setter above, which sets the
                    // text box style from the new value.
                    EditValue = ual;
                }
                else if (OldEditValue == null)
                {
                    EditValue = new StaticOrSignalValue();
                }
                else
                {
                    EditValue = OldEditValue;
                }
            }
        }
    }
}
