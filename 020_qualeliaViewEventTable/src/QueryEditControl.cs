using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.ViewInfo;
using G = qualelia.HD.Common;
using H = qualelia.HD.Client.Interfaces;
using P = DevExpress.XtraEditors.Repository;

namespace qualelia.View.EventTable
{
    // Code is based on DevExpress sample "DevExpress.PopupEditFormDemo"

    /// <summary>
    /// Extends the DevExpress repository item that customizes the edit's functionality at the level of the XtraEditors library.
    /// Registers this item.
    /// </summary>
    [UserRepositoryItem("RegisterEdit")]
    public class RepositoryItemEventQueryEdit : P.RepositoryItemPopupBase
    {
        /// <summary>
        /// Registers the "EventQueryEdit" name with DevExpress. EventQueryEdit's static constructor
        /// calls this before the first editor is created.
        /// </summary>
        public static void RegisterEdit()
        {
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo("EventQueryEdit",
                                                                           typeof(EventQueryEdit),
                                                                           typeof(RepositoryItemEventQueryEdit),
                                                                           typeof(PopupBaseEditViewInfo),
                                                                           new DevExpress.XtraEditors.Drawing.ButtonEditPainter(),
                                                                           false,
                                                                           EditImageIndexes.ButtonEdit,
                                                                           typeof(DevExpress.Accessibility.PopupEditAccessible)));
        }
        // set EventQueryEdit as the editor name
        public override string EditorTypeName { get { return "EventQueryEdit"; } }
        public RepositoryItemEventQueryEdit()
        {
            // The value can only be chosen from the popup; the text cannot be typed or focused.
            this.AllowFocused = false;
            this.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
        }
    }

    /// <summary>
    /// Implements logic that will show/hide a specific popup control
    /// and implements base operations (close, show, etc.) with the popup control (drop-down form).
    /// </summary>
    class EventQueryPopup : PopupBaseSizeableForm
    {
        /// <summary>
        /// Stores the EventQueryEdit owner.
        /// </summary>
		private EventQueryEdit owner;

        /// <summary>
        /// Stores the query tree.
        /// </summary>
        ControlQueryTree tree = null;

        /// <summary>
        /// Stores the form's size that a user specified manually using the Size-Grip.
        /// </summary>
        Size resizedSize = Size.Empty;

        /// <summary>
        /// Initializes a new instance of the EventQueryPopup class
        /// with the specified owner edit.
        /// </summary>
        /// <param name="owner">An EventQueryEdit which owns the created popup window.
        /// </param>
		public EventQueryPopup(EventQueryEdit owner) : base(owner)
        {
            this.owner = owner;
            // The tree is not docked. UpdateTreeBounds sizes it by hand to leave room for the size
            // grip.
            this.tree = new ControlQueryTree();
            this.tree.MultiSelect = false;
            this.tree.AutoScroll = true;
            this.tree.AllowDrop = false;
            this.tree.LabelEdit = false;
            this.tree.Location = System.Drawing.Point.Empty;
            this.tree.Dock = System.Windows.Forms.DockStyle.None;
            this.Controls.Add(this.tree);
            this.tree.SelectionChanged += this.OnTreeSelectionChanged;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            this.tree.SelectionChanged -= this.OnTreeSelectionChanged;
        }

        /// <summary>
        /// Gets the popup window's result value.
        /// </summary>
        public override object ResultValue {
            get { 
                // The popup has no value of its own. SelectedQuery has already written the chosen
                // query's FullName into EditValue.
                return this.owner.EditValue;
            }
        }

        /// <summary>
        /// Occurs before the popup form is shown.
        /// </summary>
        protected override void OnBeforeShowPopup() {
            // Bounds are refreshed before showing, because the grip may sit on a different side
            // than last time.
            this.UpdateTreeBounds();
            // Any failure while reading or loading queries is swallowed. The tree keeps its
            // previous contents and the popup still opens.
            try
            {
                List<G.MultiEventQuery> oldQueries = this.owner.Queries;
                List<G.MultiEventQuery> newQueries = this.tree.GetQueries();
                // Lists are compared by count and then pairwise Equals in order. For example, the
                // same three queries in a different order count as changed. The tree is rebuilt
                // only when they differ.
                bool changed = (oldQueries.Count != newQueries.Count);
                for (int i=0;!changed && i<newQueries.Count;i++)
                {
                    if (!oldQueries[i].Equals(newQueries[i]))
                    {
                        changed = true;
                    }
                }
                if (changed)
                {
                    this.tree.SetQueries(this.owner.Queries, false);   //only do when set of trigger changed
                }
                // The selection is applied after any rebuild so that it targets the current nodes.
                this.tree.SelectedQuery = this.owner.SelectedQuery;
            }
            catch
            {
                //ncrunch: no coverage
            }
            base.OnBeforeShowPopup();
        }

        void OnTreeSelectionChanged(G.MultiEventQuery query)
        {
            // A null selection leaves the value unchanged and keeps the popup open.
            if (query == null) return;
            // The value is stored before closing so that ResultValue returns the new FullName.
            this.owner.SelectedQuery = query;		
            this.ClosePopup(PopupCloseMode.Normal);	
        }

        #region Size-Grip Manipulation
        /// <summary>
        /// Returns the sizeable form's size
        /// </summary>
        /// <returns>
        /// Returns the actual size value.
        /// </returns>
        protected override Size CalcFormSizeCore() {
            // A size the user set with the grip wins. Otherwise the form is square from the
            // owner's width, e.g. a 200-wide editor requests 200x200.
            if(this.resizedSize != Size.Empty)
                return this.resizedSize;
            else
                return this.CalcFormSize(new Size(this.owner.Width, this.owner.Width));
        }

        private void UpdateTreeBounds()
        {
            if (tree == null) return;

            tree.Location = System.Drawing.Point.Empty;
            tree.Dock = System.Windows.Forms.DockStyle.None;

            Rectangle bounds = this.ClientRectangle;
            //size grip
            SizeGripPosition gripPos = ((SimplePopupBaseSizeableFormViewInfo)this.ViewInfo).GripObjectInfo.GripPosition;
            // 25 pixels are reserved for the grip bar. The tree's height shrinks; with the grip on
            // top the tree also moves down.
            if (gripPos == SizeGripPosition.RightTop || gripPos == SizeGripPosition.LeftTop)
            {
                bounds.Y += 25;
                bounds.Height -= 25;
            }
            else
            {
                bounds.Height -= 25;
            }
            this.tree.Bounds = bounds;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.UpdateTreeBounds();
            // The latest client size is reused by CalcFormSizeCore on later openings.
            this.resizedSize = this.ClientSize;
        }
        #endregion // Size-Grip Manipulation
    }

    class EventQueryEdit : PopupBaseEdit
    {
        static EventQueryEdit()
        {
            RepositoryItemEventQueryEdit.RegisterEdit();
        }

        /// <summary>
        /// Initializes a new instance of the EventQueryEdit class
        /// with default settings.
        /// </summary>
        public EventQueryEdit(H.IHdEventManager manager)
        {
            manEvent = manager;
            this.selection = null;
        }

        // This method must return the Name of the item - inherited editors include the combined value in their names
        public override string EditorTypeName { get { return "EventQueryEdit"; } }

        /// <summary>
        /// Creates the popup window object used to show the EventQueryEdit's drop-down window.
        /// </summary>
        /// <returns>
        /// A PopupBaseForm object that holds the EventQueryPopup control.
        /// </returns>
        protected override PopupBaseForm CreatePopupForm() {
            return new EventQueryPopup(this);
        }

        /// <summary>
        /// Event manager providing the queries
        /// </summary>
        private H.IHdEventManager manEvent;

        public List<G.MultiEventQuery> Queries
        {
            get
            {
                // Not cached; every read asks the manager again.
                return this.manEvent.GetQueries();
            }
        }

        private G.MultiEventQuery selection;

        public G.MultiEventQuery SelectedQuery
        {
            get
            {
                return this.selection;
            }
            set {
                this.selection = value;		
                // A null query clears the text; otherwise the query's FullName is shown.
                this.EditValue = (value == null)?String.Empty:value.FullName;
            }
        }
    }
}
