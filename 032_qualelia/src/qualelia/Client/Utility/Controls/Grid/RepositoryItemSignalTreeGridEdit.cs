/*
 * Provides a grid popup editor whose cell value is a plain SignalId picked from a shared signal
 * tree, with the text box hidden. The repository item registers the editor and holds the tree.
 * Each opening builds a sizeable popup form that hosts the tree, preselects the node of the
 * current id and closes on the next parseable selection with that id as the result. When the
 * accepted id differs from the old one, the edit closes the grid's focused editor on a one-shot
 * timer. The painter draws the cell as the node's image and text.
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

namespace qualelia.Client.Utility.Controls.Grid
{
    [UserRepositoryItem("RegisterEdit")]
    public class RepositoryItemSignalTreeGridEdit : RepositoryItemPopupBase
    {
        static RepositoryItemSignalTreeGridEdit() { RegisterEdit(); }

        public static void RegisterEdit()
        {
            // Maps the editor name to its edit, item, view info and painter types; the static
            // constructors of both the item and the edit run it.
            EditorRegistrationInfo.Default.Editors.Add(
                new EditorClassInfo("SignalTreeGridEdit", typeof(SignalTreeGridEdit), typeof(RepositoryItemSignalTreeGridEdit),
                    typeof(PopupBaseEditViewInfo), new SignalTreeGridEditPainter(), false, (EditImageIndexes)15,
                    typeof(DevExpress.Accessibility.PopupEditAccessible)));
        }

        CSignalTreeEx signalTree;
        /// <summary>
        /// Cleared by Assign so a copy never disposes the tree it shares with its source.
        /// </summary>
        bool ownsTree = true;

        public RepositoryItemSignalTreeGridEdit()
        {
            signalTree = null;
            // The cell shows only painted content and the button; no text can be typed into it.
            this.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
        }
        public override string EditorTypeName
        {
            get
            {
                return "SignalTreeGridEdit";
            }
        }

        public CSignalTreeEx SignalTree
        {
            get { return signalTree; }
            // A new tree is made single-select without dragging; null only clears the field.
            set 
            { 
                signalTree = value;
                if (signalTree == null)
                    return;

                signalTree.MultiSelect = false;
                signalTree.AllowDrag = false;
            }
        }

        /// <summary>
        /// The tree is shared by reference, not copied.
        /// </summary>
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            RepositoryItemSignalTreeGridEdit source = item as RepositoryItemSignalTreeGridEdit;
            if (source == null) return;
            signalTree = source.signalTree;
            ownsTree = false;
        } 

        public SignalTreeGridEdit CreateSignalTreeEdit()
        {
            return CreateEditor() as SignalTreeGridEdit;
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
                    // Null through the setter just clears the field.
                    SignalTree = null;
                }
            }

            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Hosts the item's tree while open and reports the picked SignalId as ResultValue.
    /// </summary>
    class SignalTreeGridEditForm : PopupBaseSizeableForm
    {
        private CSignalTreeEx control;
        private RepositoryItemSignalTreeGridEdit property;
        private object result;
        private Size temp;

        public SignalTreeGridEditForm(SignalTreeGridEdit edit) : base(edit)
        {
            temp = Size.Empty;
            property = (RepositoryItemSignalTreeGridEdit)edit.Properties;
            control = property.SignalTree;
            // The tree is moved into this form; Dispose takes it out again so disposing the form
            // keeps the tree.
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

                // Any edit value that is not a SignalId, including null, preselects Unassigned.
                // The preset result means a close without a selection returns the old id.
                SignalId id = (OwnerEdit.EditValue is SignalId) ? (SignalId)OwnerEdit.EditValue : SignalId.Unassigned;
                SignalId oldId = id;
                control.Tree.SelectedNode = control.GetSignalNode(id);
                result = oldId;
                // Attached only after the preselection, so that step cannot run the handler.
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
                // Since success is only set by Parse, both a node without a string key and a key
                // that fails to parse return here, leaving the popup open.
                if (key == null)
                    newId = SignalId.Unassigned;
                else
                    newId = SignalId.Parse(key, out success);

                if (!success)
                    return;

                result = newId;
                ClosePopup(PopupCloseMode.Normal);
            }
        }

        /// <summary>
        /// The handler and the tree are detached before the base disposal so the shared tree
        /// outlives this form.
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
        /// A size kept from the last resize of this form wins. Otherwise the width is max(250, edit
        /// width) and the height is 250, so a 400 px edit sends a 400×250 request to CalcFormSize.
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

                // Leaves 25 px for the size grip: with the grip on top the tree is moved down 25
                // px, otherwise its height shrinks by 25 px.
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
            // Kept for CalcFormSizeCore while this form lives; ClosePopup disposes the form, so
            // the next opening starts again from the default size.
            temp = ClientSize;
        }
    }

    /// <summary>
    /// Edit that shows its popup on entry, creates a new form for each opening and closes the
    /// grid's editor once a different id is accepted.
    /// </summary>
    public class SignalTreeGridEdit : PopupBaseEdit
    {
        private SignalTreeGridEditForm popupForm = null;
        private Timer tEnd;

        static SignalTreeGridEdit() { RepositoryItemSignalTreeGridEdit.RegisterEdit(); }  

        public SignalTreeGridEdit()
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
                return "SignalTreeGridEdit";
            }
        }

        protected override PopupBaseForm CreatePopupForm()
        {
            if (popupForm == null)
                popupForm = new SignalTreeGridEditForm(this);
            return popupForm;
        }

        /// <summary>
        /// Disposing the form after the base close takes the shared tree out of it and forces a
        /// fresh form next time.
        /// </summary>
        protected override void ClosePopup(PopupCloseMode closeMode)
        {
            base.ClosePopup(closeMode);

            if (popupForm != null)
                popupForm.Dispose();
            popupForm = null;
        }

        protected override void AcceptPopupValue(object result)
        {
            // Values that are not SignalIds count as Unassigned, so accepting Unassigned over an
            // empty cell starts no timer.
            SignalId newId = (result is SignalId) ? (SignalId)result : SignalId.Unassigned;
            SignalId oldId = (EditValue is SignalId) ? (SignalId)EditValue : SignalId.Unassigned;

            bool select = newId != oldId;

            base.AcceptPopupValue(result);        // show signal for info
            if (select)
            {
                if (tEnd == null)
                {
                    tEnd = new Timer();
                    // Created once and reused; the 10 ms delay defers CloseEditor until the
                    // current acceptance has returned.
                    tEnd.Interval = 10;
                    tEnd.Tick += tEnd_Tick;
                }
                tEnd.Enabled = true;
            }
        }

        void tEnd_Tick(object sender, EventArgs e)
        {
            tEnd.Enabled = false;     // single shot
            // Outside a GridControl the tick only stops the timer.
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

    class SignalTreeGridEditPainter : ButtonEditPainter
    {
        protected override void DrawText(ControlGraphicsInfoArgs e)
        {
            PopupBaseEditViewInfo vi = e.ViewInfo as PopupBaseEditViewInfo;
            // A value that is not a SignalId draws as Unassigned.
            SignalId id = (vi.EditValue is SignalId) ? (SignalId)vi.EditValue : SignalId.Unassigned;
            RepositoryItemSignalTreeGridEdit item = vi.Item as RepositoryItemSignalTreeGridEdit;

            string text;
            Image img;
            Node node = item.SignalTree.GetSignalNode(id);
         
            if (node != null)
            {
                // name of signal
                text = node.Text;
                img = node.Image != null ? node.Image : node.TreeControl.ImageList.Images[node.ImageIndex];
            }
            else
            {
                text = id.ToString();
                // With no node for the id, its text is shown with a fixed entry of the tree's
                // image list.
                img = item.SignalTree.Tree.ImageList.Images[266];
            }

            Rectangle r = vi.ContentRect;

            Point p = vi.ContentRect.Location;
            // The image is placed 1 px from the left and centred vertically: a 20 px high rect and
            // a 16 px image give a 2 px offset. The text starts 4 px right of the image and keeps
            // the original right edge.
            p = new Point(p.X + 1, p.Y + (r.Height - img.Height) / 2);

            int right = r.Right;
            r.X = p.X + img.Width + 4;
            r.Width = right - r.X;

            e.Graphics.DrawImageUnscaled(img, p);
            vi.PaintAppearance.DrawString(e.Cache, text, r);
        }
    }
}
