/*
 * Provides a grid popup editor whose cell holds a CandidateValue, either a signal id or a static
 * value, picked from a shared signal tree. The repository item registers the editor, holds the
 * tree and adds to it a node keyed by Excluded that stands for the static value. Each opening
 * creates a sizeable popup form that hosts the tree, preselects the current value's node and
 * closes on the next tree selection with a new CandidateValue. If the accepted text differs, the
 * edit closes the grid's editor through a one-shot timer. The painter draws the cell as the
 * matching node's image and text.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraEditors.Repository;
using cytaRio.Shared.Gui.Controls.Tree;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using qualelia.Processing;
using Crownwood.DotNetMagic.Controls;
using DevExpress.XtraEditors.Popup;
using System.Drawing;
using DevExpress.Utils.Drawing;
using System.Windows.Forms;
using qualelia.Utility;
using System.Globalization;

namespace qualelia.Client.Utility.Controls.Grid
{
    /// <summary>
    /// Contains a static value or a signal id.
    /// This makes it possible to distinguish between a signal with all zero bits and a static value of zero.
    /// </summary>
    public class CandidateValue
    {
        public bool IsSignal;
        public object Value;
        public SignalId Id;

        /// <summary>
        /// A static value: Id is set to SignalId(0), but ToString ignores it while IsSignal is
        /// false.
        /// </summary>
        public CandidateValue(object value)
        {
            IsSignal = false;
            Value = value;
            Id = new SignalId(0);
        }

        /// <summary>
        /// Marks a signal even when value is null, as every candidate the popup form returns does.
        /// </summary>
        public CandidateValue(SignalId id, object value)
        {
            IsSignal = true;
            Value = value;
            Id = id;
        }

        public override string ToString()
        {
            if (IsSignal)
                return Id.ToString();
            return Value?.ToString() ?? "";
        }
    }

    [UserRepositoryItem("RegisterEdit")]
    public class RepositoryItemDynamicSignalValueGridEdit : RepositoryItemPopupBase
    {
        static RepositoryItemDynamicSignalValueGridEdit() { RegisterEdit(); }

        public static void RegisterEdit()
        {
            // Registers the editor name with the edit, item, view info and painter types so the
            // grid can create the editor by name; both static constructors call this.
            EditorRegistrationInfo.Default.Editors.Add(
                new EditorClassInfo("DynamicSignalValueEdit", typeof(DynamicSignalValueGridEdit), typeof(RepositoryItemDynamicSignalValueGridEdit),
                    typeof(PopupBaseEditViewInfo), new DynamicSignalValueGridEditPainter(), false, (EditImageIndexes)15,
                    typeof(DevExpress.Accessibility.PopupEditAccessible)));
        }

        /// <summary>
        /// The value in the Id, that is not available as signal id
        /// </summary>
        private SignalId toExclude;
        private CSignalTreeEx signalTree;
        /// <summary>
        /// False after Assign, so a copy that shares the source's tree does not dispose it.
        /// </summary>
        private bool ownsTree = true;
        /// <summary>
        /// Object containing the static value
        /// </summary>
        private object staticValue;
        /// <summary>
        /// Image that notes a static value
        /// </summary>
        private Image imagePropValue;
        /// <summary>
        /// Image that notes a signal value
        /// </summary>
        private Image imageSignal;

        public RepositoryItemDynamicSignalValueGridEdit()
        {
            staticValue = null;
            // The compact number one below Unassigned's marks the static-value node, keeping it
            // apart from Unassigned itself.
            toExclude = new SignalId(SignalId.Unassigned.CompactNr - 1);
            signalTree = null;
            Mask.Culture = CultureInfo.CurrentCulture;

            imagePropValue = qualelia.View.Utility.Properties.Resources.staticValueImage;
            imageSignal = qualelia.View.Utility.Properties.Resources.signal_trans;
        }
        public override string EditorTypeName
        {
            get
            {
                return "DynamicSignalValueEdit";
            }
        }

        /// <summary>
        /// Read when SignalTree is set, so Excluded must be set before the tree for the
        /// static-value node to carry the new key.
        /// </summary>
        public SignalId Excluded
        {
            get { return toExclude; }
            set { toExclude = value; }
        }

        public CSignalTreeEx SignalTree
        {
            get { return signalTree; }
            // A tree is switched to single, non-draggable selection and receives the static-value
            // node under the current Excluded key with ImagePropValue; null only clears the field.
            set 
            { 
                signalTree = value;
                if (signalTree == null)
                    return;

                signalTree.MultiSelect = false;
                signalTree.AllowDrag = false;
                signalTree.AddSpecialNode(toExclude.CompactNr, qualelia.View.Utility.Properties.Resources.StaticValue, imagePropValue);
            }
        }

        public object StaticValue
        {
            get { return staticValue; }
            set { staticValue = value; }
        }

        public Image ImagePropValue
        {
            get { return imagePropValue; }
            set { imagePropValue = value; }
        }

        public Image ImageSignal
        {
            get { return imageSignal; }
            set { imageSignal = value; }
        }


        /// <summary>
        /// Copies the settings by reference, so the tree and images are shared with the source.
        /// </summary>
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            RepositoryItemDynamicSignalValueGridEdit source = item as RepositoryItemDynamicSignalValueGridEdit;
            if (source == null) return;
            toExclude = source.toExclude;
            signalTree = source.signalTree;
            ownsTree = false;
            staticValue = source.staticValue;
            imagePropValue = source.imagePropValue;
            imageSignal = source.imageSignal;
        } 

        public DynamicSignalValueGridEdit CreateSignalTreeEdit()
        {
            return CreateEditor() as DynamicSignalValueGridEdit;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (SignalTree != null)
                {
                    // The item owns the tree, unless Assign made it a copy, and disposes it together with itself.
                    if (ownsTree)
                        SignalTree.Dispose();
                    // Goes through the setter, which returns at once for null.
                    SignalTree = null;
                }
            }

            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Popup form that borrows the item's tree as a child control and hands back a CandidateValue
    /// as ResultValue.
    /// </summary>
    class DynamicSignalValueGridEditForm : PopupBaseSizeableForm
    {
        private CSignalTreeEx control;
        private RepositoryItemDynamicSignalValueGridEdit property;
        private object result;
        private Size temp;

        public DynamicSignalValueGridEditForm(DynamicSignalValueGridEdit edit) : base(edit)
        {
            temp = Size.Empty;
            property = (RepositoryItemDynamicSignalValueGridEdit)edit.Properties;
            control = property.SignalTree;
            // The same tree object is moved into each new form; Dispose removes it again so the
            // form's disposal leaves the tree alive.
            Controls.Add(control);
            Font = SystemFonts.DefaultFont;
        }

        public override object ResultValue
        {
            get { return result; }
        }

        protected override void OnBeforeShowPopup()
        {
            if (control != null)
            {
                control.Location = Point.Empty;
                control.Dock = DockStyle.None;
                AdjustControl();

                CandidateValue val = (OwnerEdit.EditValue as CandidateValue);
                // A static value or no value selects the Excluded node; a signal selects its own
                // id.
                SignalId id = val?.IsSignal == false ? property.Excluded : (val?.Id ?? property.Excluded);
                SignalId oldId = id;
                control.Tree.SelectedNode = control.GetSignalNode(id);
                // The preset result keeps the old id and value, so closing without a selection
                // returns them, now marked as a signal.
                result = new CandidateValue(oldId, val?.Value);
                // Subscribed after the preselection, so setting SelectedNode above cannot run the
                // handler.
                control.Tree.AfterSelect += new NodeEventHandler(Tree_AfterSelect);
            }

            base.OnBeforeShowPopup();
        }

        void Tree_AfterSelect(TreeControl sender, NodeEventArgs e)
        {
            if (control != null && e.Node != null)
            {
                bool success = false;
                SignalId newId;
                string key = e.Node.Key as string;
                // A node without a string key yields Unassigned. A key that does not parse leaves
                // the popup open with the preset result.
                if (key == null)
                    newId = SignalId.Unassigned;
                else
                {
                    newId = SignalId.Parse(key, out success);

                    if (!success)
                        return;
                }
                // Every tree selection returns a signal candidate with no static value.
                result = new CandidateValue(newId, null);
                ClosePopup();
            }
        }

        /// <summary>
        /// Detaches the handler and the shared tree before the base disposal, so the tree survives
        /// and no longer calls this form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (control != null)
            {
                control.Tree.AfterSelect -= Tree_AfterSelect;
                Controls.Remove(control);
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// A size from a user resize wins. Otherwise the width is 250, or the edit's width if
        /// wider, and the height is 250: a 180 px edit gets 250, a 320 px edit gets 320.
        /// </summary>
        protected override Size CalcFormSizeCore()
        {
            if (temp != Size.Empty)
                return temp;

            int width = Math.Max(250, OwnerEdit.Width);
            Size sz = CalcFormSize(new Size(width, 250));
            return sz;
        }

        void AdjustControl()
        {
            if (control != null)
            {
                control.Location = Point.Empty;
                control.Dock = DockStyle.None;
                Rectangle r = ClientRectangle;

                // With the grip on top the tree moves down 25 px; otherwise it loses 25 px of
                // height, leaving the grip band uncovered.
                SizeGripPosition pos = ((SimplePopupBaseSizeableFormViewInfo)ViewInfo).GripObjectInfo.GripPosition;

                if (pos == SizeGripPosition.LeftTop || pos == SizeGripPosition.RightTop)
                    r.Y += 25;
                else
                    r.Height -= 25;
              
                control.Bounds = r;
            }
        }
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            AdjustControl();
            // Remembered for CalcFormSizeCore, but only for this form, which ClosePopup disposes.
            temp = ClientSize;
        }
    }

    /// <summary>
    /// Grid-hosted edit that opens its popup on focus, builds a fresh form for each opening and
    /// ends cell editing after a changed value is accepted.
    /// </summary>
    public class DynamicSignalValueGridEdit : PopupBaseEdit
    {
        private DynamicSignalValueGridEditForm popupForm = null;
        private Timer tEnd;

        static DynamicSignalValueGridEdit() { RepositoryItemDynamicSignalValueGridEdit.RegisterEdit(); }  

        public DynamicSignalValueGridEdit()
        {
            popupForm = null;
            tEnd = null;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                if (tEnd != null)
                    tEnd.Dispose();
                tEnd = null;
            }
        }

        public override string EditorTypeName
        {
            get
            {
                return "DynamicSignalValueEdit";
            }
        }

        /// <summary>
        /// One form per opening: ClosePopup disposes it and clears the field, so the next call
        /// builds a new one.
        /// </summary>
        protected override PopupBaseForm CreatePopupForm()
        {
            if (popupForm == null)
                popupForm = new DynamicSignalValueGridEditForm(this);
            return popupForm;
        }

        protected override void ClosePopup(PopupCloseMode closeMode)
        {
            base.ClosePopup(closeMode);

            if (popupForm != null)
                popupForm.Dispose();
            popupForm = null;
        }

        /// <summary>
        /// A missing candidate counts as a static value holding Unassigned. Old and new values
        /// compare by their ToString text, so they count as equal when the texts match, whatever
        /// IsSignal says.
        /// </summary>
        protected override void AcceptPopupValue(object result)
        {
            CandidateValue newVal = (result as CandidateValue) ?? new CandidateValue(SignalId.Unassigned);
            CandidateValue oldVal = (EditValue as CandidateValue) ?? new CandidateValue(SignalId.Unassigned);

            bool select = newVal.ToString() != oldVal.ToString();

            base.AcceptPopupValue(result);        // show signal for info
            if (select)
            {
                if (tEnd == null)
                {
                    tEnd = new Timer();
                    // The timer is made once and reused; the 10 ms delay lets the base acceptance
                    // and the current event finish before the grid editor closes.
                    tEnd.Interval = 10;
                    tEnd.Tick += tEnd_Tick;
                }
                tEnd.Enabled = true;
            }
        }

        void tEnd_Tick(object sender, EventArgs e)
        {
            tEnd.Enabled = false;     // single shot
            // Only a GridControl parent is handled; elsewhere the timer just stops.
            GridControl grid = this.Parent as GridControl;

            if (grid != null)
            {
                grid.FocusedView.CloseEditor();    // signal editing ends, end the treeviewcontrol too
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            ShowPopup();
        }
    }

    class DynamicSignalValueGridEditPainter : ButtonEditPainter
    {
        protected override void DrawText(ControlGraphicsInfoArgs e)
        {
            PopupBaseEditViewInfo vi = e.ViewInfo as PopupBaseEditViewInfo;
            CandidateValue val = (vi.EditValue as CandidateValue);
            // Static and missing values look up the Unassigned node; a signal looks up its own id.
            SignalId id = val?.IsSignal == false ? SignalId.Unassigned : (val?.Id ?? SignalId.Unassigned);
            RepositoryItemDynamicSignalValueGridEdit item = vi.Item as RepositoryItemDynamicSignalValueGridEdit;

            string text;
            Image img;
            Node node = item.SignalTree.GetSignalNode(id);
         
            if (node != null)
            {
                // name of signal
                text = node.Text;
                // The node's own image is used if set, else the entry at its image index in the
                // tree's image list.
                img = node.Image != null ? node.Image : node.TreeControl.ImageList.Images[node.ImageIndex];
            }
            else
            {
                // With no node, a static value shows its text, a signal shows its id text, and a
                // missing value shows Unassigned's text; all of them use ImageSignal.
                text = val?.IsSignal == false ? val?.Value?.ToString() ?? "" : id.ToString();
                img = item.ImageSignal;
            }

            Rectangle r = vi.ContentRect;

            Point p = vi.ContentRect.Location;
            // The image sits 1 px in and is centred vertically, and the text starts 4 px after it.
            // For a rect at X 10 that is 20 px high and a 16×16 image, the image goes to X 11 with
            // a Y offset of 2, and the text runs from X 31 to the old right edge.
            p = new Point(p.X + 1, p.Y + (r.Height - img.Height) / 2);

            int right = r.Right;
            r.X = p.X + img.Width + 4;
            r.Width = right - r.X;

            e.Graphics.DrawImageUnscaled(img, p);
            vi.PaintAppearance.DrawString(e.Cache, text, r);
        }
    }
}
