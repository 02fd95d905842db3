/*
 * Lets the user edit a view's placeholder instances in a grid and assign each one to views by
 * checking them in a view tree. The constructor copies every instance of the PlrView into view
 * models around clones, so all edits happen on copies while originalPlaceholders keeps the view's
 * own objects for comparison. Focus and selection changes push the selected rows' view ids into
 * the tree, and tree check changes write back into those rows. OK, Cancel and the title-bar close
 * all end in OnFormClosing: OK copies the edited list into the view, and any other close first
 * compares copies with originals and asks only when something differs.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Client.View.Plr.Properties;
using qualelia.View.Utility.SettingSupport;
using qualelia.View.Utility.SettingSupport.Efficiency;
using qualelia.View.Utility.VisualStyle;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace qualelia.Client.View.Plr.PropertyModel
{
    internal partial class PlaceholderForm : Form
    {
        /// <summary>
        /// The view whose PlaceholderInstances list is read when the form opens and replaced when
        /// the edits are saved.
        /// </summary>
        protected PlrView plrView;
        /// <summary>
        /// Starts as the instance passed in, but InitPlaceholders repoints it to that instance's
        /// clone so it refers to an object the grid actually edits.
        /// </summary>
        protected PlaceholderInstance ppiOnOpening;

        /// <summary>
        /// The view's own instances, referenced but not edited here; SaveOrClose matches them to
        /// the edited copies by Id to detect changes.
        /// </summary>
        protected List<PlaceholderInstance> originalPlaceholders;
        /// <summary>
        /// The edited copies, one view model per row; the grid's BindingList wraps this same list,
        /// so adding or removing here shows up after RefreshDataSource.
        /// </summary>
        protected List<PlaceholderInstanceViewModel> currentPlaceholders;
        protected PropertyPlaceholder placeholderLastAdded;

        private IViewContainer viewContainer;
        private qualelia.View.Interfaces.IViewCommander viewCommander;
        private IViewTree2 viewTree;

        /// <summary>
        /// Set while OnSelectionChanged writes to the tree, so the CheckedChanged events it raises
        /// are not written back into the placeholders.
        /// </summary>
        bool bBlockCheckChanged = false;

        // -------------------------------------------------------------------------

        private CloseReason closeReason = CloseReason.Other;
        /// <summary>
        /// Records which button started the close; a close from the title bar leaves Other, which
        /// OnFormClosing treats like Cancel.
        /// </summary>
        private enum CloseReason
        {
            Other = 0,
            OK,
            Cancel
        }
        // .........................................................................

        private enum CancelConfirmation
        {
            /// <summary>
            /// Answers to the unsaved-changes prompt: Yes saves, No discards, and Cancel or any
            /// other result keeps the form open.
            /// </summary>
            CloseWithoutSaving = 0,
            CloseWithSaving,
            AbortClose
        }

        // -------------------------------------------------------------------------

        internal PlaceholderForm(PlrView plrView, PlaceholderInstance ppi)
        {
            // The setup order matters: the lists are built before the controls, the controls
            // before the tree, and the tree before LoadTable, because LoadTable ends in
            // OnSelectionChanged, which writes to viewTree.
            this.plrView = plrView;
            this.ppiOnOpening = ppi;

            this.InitIcon();

            // This step touches only lists and plrView, so it may run before InitializeComponent
            // creates the controls.
            this.InitPlaceholders();

            this.InitializeComponent();
            InitToolbar();
            InitComboProperties();
            InitViewTree();

            // Handlers are attached after InitViewTree so that no selection event reaches a view
            // tree that does not exist yet.
            gridView.SelectionChanged += GridView_SelectionChanged;
            gridView.FocusedRowChanged += GridView_FocusedRowChanged;
            gridView.InitNewRow += GridView_InitNewRow;

            LoadTable();

            UpdateEnabledStates();
        }

        private void GridView_InitNewRow(object sender, InitNewRowEventArgs e)
        {
            // Runs when the user starts the grid's new-item row; the row's model arrives without
            // an instance, so one is created here.
            var model = gridView.GetRow(e.RowHandle) as PlaceholderInstanceViewModel;
            if (model == null)
                return;
            // A new PlaceholderInstance gets the constructor's DefaultName and a fresh Guid, so it
            // never matches an original by Id and counts as an addition when closing.
            model.Instance = new PlaceholderInstance();

            // When the new row is started from the Name column the instance keeps DefaultName;
            // otherwise it receives a numbered name that is not yet in use.
            if (gridView.FocusedColumn != colName)
                model.Instance.Name = GetSuitableNewPlaceholderName();
            UpdateEnabledStates();
        }

        // .........................................................................

        private void InitIcon()
        {
            
        }

        // .........................................................................

        protected void InitToolbar()
        {
            toolTip1.SetToolTip(btnClone, qualelia.Client.View.Plr.Properties.Resources.ClonePlaceholder);
            toolTip1.SetToolTip(btnDelete, qualelia.Client.View.Plr.Properties.Resources.DeletePlaceholder);
        }

        // .........................................................................

        protected void InitPlaceholders()
        {
            // Both lists are rebuilt from plrView, so calling this again drops any edits held in
            // currentPlaceholders.
            originalPlaceholders = new List<PlaceholderInstance>();
            currentPlaceholders = new List<PlaceholderInstanceViewModel>();

            foreach (var ph in plrView.PlaceholderInstances)
            {
                originalPlaceholders.Add(ph);

                // The clone keeps the source's Id, which is what lets SaveOrClose pair each copy
                // with its original.
                var newPh = ph.Clone();
                currentPlaceholders.Add(new PlaceholderInstanceViewModel(newPh));

                // Compares by reference, so ppiOnOpening is repointed only when it is one of the
                // view's own instances.
                if (ppiOnOpening == ph)
                {
                    ppiOnOpening = newPh;
                }
            }
        }

        // .........................................................................

        protected void InitViewTree()
        {
            // Both services come from the view's host; the tree itself is created by the commander
            // for that container.
            viewContainer = plrView.ViewHost3.GetService(typeof(IViewContainer)) as IViewContainer;
            viewCommander = plrView.ViewHost3.GetService(typeof(qualelia.View.Interfaces.IViewCommander)) as qualelia.View.Interfaces.IViewCommander;
            viewTree = viewCommander.CreateViewTree(viewContainer) as IViewTree2;

            try
            {
                // The return exits early, without configuring the tree or adding it to the panel.
                if (viewContainer == null || viewCommander == null)
                    return;

                viewTree.ShowCheckboxes = true;
                viewTree.MultiSelect = true;

                viewTree.IndependentCheckboxes = true;
                // Views of type "LayoutView" are left out of the tree, so they cannot be assigned
                // to a placeholder.
                viewTree.ViewTypeFilterHide = new string[] { "LayoutView" };

                // This is the only link from tree edits back into the placeholders; see
                // ViewTree_CheckedChanged.
                viewTree.CheckedChanged += ViewTree_CheckedChanged;

                // The tree is docked into pnlViewTree, so UpdateEnabledStates can enable or
                // disable it through the panel.
                Control tree = viewTree as Control;
                tree.Dock = DockStyle.Fill;
                this.pnlViewTree.Controls.Add(tree);
            }
            catch (Exception)
            {
            }
        }

        // .........................................................................

        private void InitComboProperties()
        {
            // Fills the Property column's combo with one entry per known property, created from
            // the property's name only.
            foreach (var pd in qualelia.Client.View.Plr.PropertyModel.Core.Properties.List)
            {
                comboProperties.Items.Add(new PropertyDescriptorViewModel(pd.Name));
            }
        }

        // -------------------------------------------------------------------------

        #region ViewTree interaction

        private void ViewTree_CheckedChanged(object sender, EventArgs e)
        {
            // Skips tree changes made by OnSelectionChanged, which would otherwise overwrite the
            // rows with the tree's aggregated state.
            if (this.bBlockCheckChanged)
            {
                return;
            }

            // With no rows selected, the focused row takes the tree's checked ids exactly,
            // replacing its previous set.
            if (gridView.SelectedRowsCount <= 0)
            {
                if (FocusedPlaceholder == null)
                {
                    return;
                }
                FocusedPlaceholder.ViewIds.Elements.Clear();
                foreach (var id in viewTree.CheckedViewIds)
                {
                    FocusedPlaceholder.ViewIds.Elements.Add(new ViewIdSetElement(id));
                }
            }
            else
            {
                // Mixed ids are those held by only some of the selected rows; they are kept as
                // each row had them, and the checked ids are added to every row.
                var mixedIds = viewTree.GetMixedViewIds();

                foreach (int iRow in gridView.GetSelectedRows())
                {
                    var ph = (gridView.GetRow(iRow) as PlaceholderInstanceViewModel)?.Instance;
                    if (ph == null)
                        continue;

                    // Example: rows A {v1,v2} and B {v2} show v2 checked and v1 mixed; if the user
                    // then checks v3 and the tree reports checked {v2,v3} and mixed {v1}, A
                    // becomes {v1,v2,v3} and B becomes {v2,v3}.
                    ph.ViewIds.Elements.RemoveAll(x => !mixedIds.Contains(x.ViewId));
                    foreach (var id in viewTree.CheckedViewIds)
                    {
                        ph.ViewIds.Elements.Add(new ViewIdSetElement(id));
                    }
                }
            }
        }

        // .........................................................................

        private void GridView_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            OnSelectionChanged();
        }

        // .........................................................................

        private void GridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            OnSelectionChanged();
        }

        // .........................................................................

        private void OnSelectionChanged()
        {
            // Guards the tree writes below; it is cleared before UpdateEnabledStates so that later
            // user checks are handled again.
            bBlockCheckChanged = true;

            // With exactly one selected row that holds a placeholder, the tree simply mirrors that
            // row's ids; every other case, including no selection, goes through the aggregation
            // below.
            if (gridView.SelectedRowsCount == 1 && FocusedPlaceholder != null)
            {
                viewTree.CheckedViewIds = FocusedPlaceholder.ViewIds.GetIds();
            }
            else
            {
                // Collects every selected row's ids, duplicates included, so that counting how
                // often an id appears gives the number of rows that hold it.
                int numOfSelectedRows = 0;
                var finalOrder = new List<string>();

                foreach (int iRow in gridView.GetSelectedRows())
                {
                    var ph = (gridView.GetRow(iRow) as PlaceholderInstanceViewModel)?.Instance;
                    if (ph == null)
                        continue;

                    finalOrder.AddRange(ph.ViewIds.GetIds());
                    numOfSelectedRows++;
                }

                List<string> checkedIds = new List<string>();
                List<string> mixedIds = new List<string>();

                // Distinct keeps first-seen order; for example, A {v1,v2}, B {v1} and C {v1,v3}
                // give v1,v2,v1,v1,v3, so v1 (3 of 3 rows) is checked while v2 and v3 (1 of 3) are
                // mixed.
                foreach (var id in finalOrder.Distinct())
                {
                    int num = 0;
                    for(int i=0;i< finalOrder.Count; i++)
                    {
                        if (finalOrder[i] == id)
                            num++;
                    }

                    // When no rows are selected, finalOrder is empty, so the tree is cleared of
                    // all checks.
                    if (num == numOfSelectedRows)
                        checkedIds.Add(id);
                    else
                        mixedIds.Add(id);
                }

                // Setting the checked ids first and then marking the mixed ones gives the tree the
                // full picture of the multi-row selection.
                viewTree.CheckedViewIds = checkedIds;
                foreach (var id in mixedIds)
                    viewTree.SetMixedViewId(id);
            }

            bBlockCheckChanged = false;

            UpdateEnabledStates();
        }

        // .........................................................................

        private void UpdateEnabledStates()
        {
            // The tree panel can be used only when there is a target for check changes, either
            // selected rows or a focused placeholder.
            pnlViewTree.Enabled = gridView.SelectedRowsCount > 0 || FocusedPlaceholder != null;
        }

        // .........................................................................

        protected PlaceholderInstance FocusedPlaceholder
        {
            get
            {
                // Null when the focused row is not a placeholder view model, for example when no
                // row is focused.
                return (gridView.GetFocusedRow() as PlaceholderInstanceViewModel)?.Instance;
            }
        }

        // .........................................................................

        private void UpdateButtons()
        {
            btnClone.Enabled = FocusedPlaceholder != null;
            btnDelete.Enabled = FocusedPlaceholder != null;
        }

        #endregion

        // -------------------------------------------------------------------------

        protected void LoadTable()
        {
            // BindingList wraps currentPlaceholders rather than copying it, so the grid and the
            // form share one list.
            var ds = new BindingList<PlaceholderInstanceViewModel>(currentPlaceholders);
            gridControl.DataSource = ds;
            // Syncs the tree and the panel state with the initial focus as soon as the grid is
            // bound.
            OnSelectionChanged();
        }

        // -------------------------------------------------------------------------

        private string GetSuitableNewPlaceholderName()
        {
            // Tries DefaultName1, DefaultName2 and so on; with DefaultName1 and DefaultName2
            // taken, the result is DefaultName3.
            string defaultName = PropertyPlaceholder.DefaultName;
            string name = defaultName + "1";
            int i = 1;
            while (ContainsPlaceholderWithName(name))
            {
                ++i;
                name = defaultName + i.ToString();
            }
            return name;
        }

        // .........................................................................

        private bool ContainsPlaceholderWithName(string name)
        {
            // Ordinal, case-sensitive comparison against the edited copies only; rows without an
            // instance are skipped.
            foreach (var ph in this.currentPlaceholders)
            {
                if (ph?.Instance == null)
                    continue;

                var thatName = ph.Instance.Name;
                if (name.Equals(thatName))
                    return true;
            }

            return false;
        }

        // -------------------------------------------------------------------------

        private void ApplyChangesInternally()
        {
            // Commits the value of a cell that is still being edited into its row, so the
            // comparisons and the save below see it.
            gridView.PostEditor();
        }

        // -------------------------------------------------------------------------

        private void okButton_Click(object sender, EventArgs e)
        {
            // The reason must be set before Close, because OnFormClosing reads it to choose
            // between saving and comparing.
            this.closeReason = CloseReason.OK;
            this.Close();
        }

        // .........................................................................

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.closeReason = CloseReason.Cancel;
            this.Close();
        }

        // .........................................................................

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // SaveOrClose returns true only to keep the form open; the other outcomes, saved or
            // discarded, let the close go ahead.
            base.OnFormClosing(e);
            bool bCloseWithSaving = this.closeReason == CloseReason.OK;

            if (SaveOrClose(bCloseWithSaving))
            {
                e.Cancel = true;
            }
            // Resetting the reason means that, after an aborted close, a later title-bar close
            // prompts again instead of reusing OK or Cancel.
            this.closeReason = CloseReason.Other;
        }

        // .........................................................................

        private CancelConfirmation GetCancelConfirmation()
        {
            string strMsg = qualelia.Client.View.Plr.Properties.Resources.CancelConfigurePlaceholders;

            string strCaption = qualelia.Client.View.Plr.Properties.Resources.ConfigurePlaceholders;

            // Yes, No and Cancel map in that order to save, discard and keep the form open.
            DialogResult result = MessageBox.Show(this, strMsg, strCaption, MessageBoxButtons.YesNoCancel);

            if (result == DialogResult.Yes) return CancelConfirmation.CloseWithSaving;
            if (result == DialogResult.No)  return CancelConfirmation.CloseWithoutSaving;
            return CancelConfirmation.AbortClose;
        }

        // .........................................................................

        private bool CheckSaveOrClose(ref bool bCloseWithSaving, ref bool bAbortClose)
        {
            // Once saving is decided, either by OK or by an earlier Yes, no more prompts are shown
            // and the caller carries on to the save.
            if (bCloseWithSaving == true)
            {
                return false;
            }

            // A true result tells SaveOrClose to stop and return bAbortClose; false lets it
            // continue.
            switch (this.GetCancelConfirmation())
            {
                // Discard: SaveOrClose returns false right away, so the form closes without
                // writing to plrView.
                case CancelConfirmation.CloseWithoutSaving:
                    bAbortClose = false;
                    return true;
                case CancelConfirmation.AbortClose:
                    bAbortClose = true;
                    return true;
                // Yes: bCloseWithSaving becomes true, the remaining checks return false without
                // asking, and SaveOrClose falls through to the save, so the user is asked at most
                // once.
                default:
                    bAbortClose = false;
                    bCloseWithSaving = true;
                    return false;
            }
        }

        // .........................................................................

        private bool SaveOrClose(bool bCloseWithSaving)
        {
            // Returns true to cancel the close; in every other case it has either saved or found a
            // reason to close without saving.
            ApplyChangesInternally();

            // Only a close without OK inspects changes; an OK close skips to the copy below, even
            // when nothing changed.
            if (bCloseWithSaving == false)
            {
                // First pass: finds copies with no original of the same Id (additions) or with a
                // different name, property or view set (edits).
                for (int i = 0; i < this.currentPlaceholders.Count; i++)
                {
                    var ph = this.currentPlaceholders[i]?.Instance;
                    var phId = ph.Id;

                    // Copies are matched by Id, not by position, so reordering alone does not
                    // count as a change.
                    var original = this.originalPlaceholders.Find(x => x.Id == phId);

                    if (original == null)
                    {
                        bool bAbortClose = false;
                        if (CheckSaveOrClose(ref bCloseWithSaving, ref bAbortClose))
                        {
                            return bAbortClose;
                        }
                    }
                    else if (!original.EqualsNotOverride(ph, false))
                    {
                        bool bAbortClose = false;
                        if (CheckSaveOrClose(ref bCloseWithSaving, ref bAbortClose))
                        {
                            return bAbortClose;
                        }
                    }
                }

                // Second pass: finds originals whose Id no longer appears among the copies
                // (deletions), and compares the pairs again from the original's side.
                for (int i = 0; i < this.originalPlaceholders.Count; i++)
                {
                    var oph = this.originalPlaceholders[i];
                    var phId = oph.Id;

                    // Finds the copy whose Instance has the same Id; ph is null when the original
                    // was deleted.
                    var ph = this.currentPlaceholders.Find(x => x.Instance.Id == phId)?.Instance;

                    if (ph == null)
                    {
                        bool bAbortClose = false;
                        if (CheckSaveOrClose(ref bCloseWithSaving, ref bAbortClose))
                        {
                            return bAbortClose;
                        }
                    }
                    else if (!oph.EqualsNotOverride(ph, false))
                    {
                        bool bAbortClose = false;
                        if (CheckSaveOrClose(ref bCloseWithSaving, ref bAbortClose))
                        {
                            return bAbortClose;
                        }
                    }
                }

                // No difference in either pass: the form closes silently and plrView is left
                // untouched.
                if (bCloseWithSaving == false)
                {
                    return false;
                }
            }

            // The view's list is cleared and refilled with the edited clones themselves, so the
            // objects edited here become the view's instances.
            this.plrView.PlaceholderInstances.Clear();
            foreach (var ph in this.currentPlaceholders)
            {
                this.plrView.PlaceholderInstances.Add(ph.Instance);
            }
            // Notifies the view after the list has been fully replaced.
            this.plrView.InformAllOnPlaceholdersUpdated();

            return false;
        }

        // -------------------------------------------------------------------------

        private void btnClone_Click(object sender, EventArgs e)
        {
            // Clones the focused row only, even when several rows are selected.
            var ph = (gridView.GetFocusedRow() as PlaceholderInstanceViewModel)?.Instance;
            if (ph == null)
                return;

            // Clone keeps the source's Id, so the copy is given a new Id of its own before it is
            // added.
            var clone = ph.Clone();
            clone.Id = Guid.NewGuid();
            this.currentPlaceholders.Add(new PlaceholderInstanceViewModel(clone));
            // The clone is appended at the end and keeps the source's name, so two rows can share
            // a name.
            gridControl.RefreshDataSource();
        }

        // .........................................................................

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Row handles and list positions can differ, so the handle is mapped to the
            // data-source index before removing.
            int index = gridView.GetDataSourceRowIndex(gridView.FocusedRowHandle);
            // An index outside the list, for example a negative one, removes nothing; only the
            // focused row is deleted, even when several rows are selected.
            if (index >= 0 && index < currentPlaceholders.Count)
            {
                currentPlaceholders.RemoveAt(index);
            }
            gridControl.RefreshDataSource();
        }
    }
    #region object's definition
    // .........................................................................

    public class PropertyPlaceholder : qualelia.Client.View.Plr.Dynamics.Data.PropertyNameSetElement
    {
        /// <summary>
        /// Base of generated names: GetSuitableNewPlaceholderName appends 1, 2, 3, and so on to it.
        /// </summary>
        public const string DefaultName = "DefaultPlaceholderName";

        protected string name;
        protected Guid id;

        public PropertyPlaceholder()
        {
            // Every new instance starts with DefaultName and its own Guid; Clone then overwrites
            // both to keep the source's identity.
            this.name = DefaultName;
            this.id = Guid.NewGuid();
        }

        // .....................................................................

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public Guid Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        // .....................................................................

        public virtual bool EqualsNotOverride(PropertyPlaceholder other, bool bCheckId)
        {
            // Compares name and property name; the Id is compared only when bCheckId is true, and
            // the form passes false because it has already paired objects by Id.
            if (Name != other.Name)
            {
                return false;
            }
            if (PropertyName != other.PropertyName)
            {
                return false;
            }
            if(bCheckId)
            {
                if (Id != other.Id)
                {
                    return false;
                }
            }
            return true;
        }

        // .....................................................................

        public override void VisitAll(Visitor visitor)
        {
            base.VisitAll(visitor);

            // The fields are passed by ref, so the visitor can read them or assign new values
            // under these keys, after the base type's values.
            visitor.Visit("PlaceholderName", ref this.name);
            visitor.Visit("Id", ref this.id);
        }
    }


    // .........................................................................

    public class ViewIdSetElement : Settings
    {
        public string ViewId
        {
            get { return viewId; }
            set { viewId = value; }
        }
        /// <summary>
        /// Starts as an empty string when the parameterless constructor is used.
        /// </summary>
        string viewId = string.Empty;

        public ViewIdSetElement() { }
        public ViewIdSetElement(string viewId)
        {
            this.viewId = viewId;
        }

        // .....................................................................

        public override void VisitAll(Visitor visitor)
        {
            visitor.Visit("ViewId", ref this.viewId);
        }
    }

    // .........................................................................

    public class ViewIdSet : Settings
    {
        public ViewIdSet() { }

        public List<ViewIdSetElement> Elements { get; set; } = new List<ViewIdSetElement>();

        // .....................................................................

        public override void VisitAll(Visitor visitor)
        {
            // The visitor returns the list to use, which replaces Elements.
            Elements = visitor.VisitList("ViewIdSet", "ViewId", Elements);
        }

        // .....................................................................

        public bool HasProperty(string viewId)
        {
            // True when any element holds the given view id.
            return Elements.Any(element => element.ViewId == viewId);
        }

        // .....................................................................

        public List<string> GetIds()
        {
            // Element order is kept and duplicates are not removed; OnSelectionChanged relies on
            // duplicates across rows to count how many rows hold an id.
            return Elements.Select(element => element.ViewId).ToList();
        }

        // .....................................................................

        public static ViewIdSet OfIds(params string[] ids)
        {
            // Builds new element objects for the given ids, so a set made from another set's
            // GetIds shares no elements with it.
            var set = new ViewIdSet()
            {
                Elements = ids.Select(id => new ViewIdSetElement(id)).ToList()
            };
            return set;
        }

        public void Add(string viewId)
        {
            this.Elements.Add(new ViewIdSetElement(viewId));
        }

        /// <summary>
        /// Removes every element with that id, not just the first.
        /// </summary>
        public void Remove(string viewId)
        {
            this.Elements.RemoveAll(element => element.ViewId == viewId);
        }
    }

    // .........................................................................

    public class PlaceholderInstance : PropertyPlaceholder
    {
        /// <summary>
        /// The views this placeholder applies to; OnSelectionChanged reads it and
        /// ViewTree_CheckedChanged edits it.
        /// </summary>
        public ViewIdSet ViewIds = new ViewIdSet();

        // .....................................................................
        
        public PlaceholderInstance()
        {
        }

        // .....................................................................

        public PlaceholderInstance(qualelia.Client.View.Plr.Dynamics.Data.PropertyNameSetElement e, qualelia.Client.View.Plr.Dynamics.Data.ViewGuidReference v)
        {
            // Takes its name from the property name, keeps the fresh Guid from the base
            // constructor, and starts with one view.
            this.name = e.PropertyName;
            this.PropertyName = e.PropertyName;
            this.ViewIds.Elements.Clear();
            this.ViewIds.Add(v.Guid);
        }

        // .....................................................................

        public override void VisitAll(Visitor visitor)
        {
            base.VisitAll(visitor);

            visitor.VisitSubSettings("ViewIds", this.ViewIds);
        }

        // .....................................................................

        public PlaceholderInstance Clone()
        {
            // Copies the Id and name unchanged and gives the clone its own ViewIdSet, so editing
            // the clone's views leaves the original's set unchanged.
            return new PlaceholderInstance
            {
                name = this.name,
                PropertyName = this.PropertyName,
                id = this.id,
                ViewIds = ViewIdSet.OfIds(this.ViewIds.GetIds().ToArray())
            };
        }

        // .....................................................................

        public override bool EqualsNotOverride(PropertyPlaceholder other, bool bCheckId)
        {
            // Besides the base comparison, the other object must also be a PlaceholderInstance
            // with equal view settings.
            if (!base.EqualsNotOverride(other, bCheckId))
            {
                return false;
            }
            var thatPpi = other as PlaceholderInstance;
            if (thatPpi == null)
            {
                return false;
            }
            // The view sets are compared with HasEqualSettings; SaveOrClose treats any difference
            // found here as an unsaved edit.
            if (!this.ViewIds.HasEqualSettings(thatPpi.ViewIds))
            {
                return false;
            }

            return true;
        }

        // .....................................................................

        public override string ToString()
        {
            // Name, a space, "@" and the property name; name "DefaultPlaceholderName1" with
            // property "X" gives "DefaultPlaceholderName1 @X".
            return this.name + " @" + this.PropertyName;
        }

        // .....................................................................

        public bool ContainsGuid(qualelia.Client.View.Plr.Dynamics.Data.ViewGuidReference guidReference)
        {
            // True when any of this instance's view ids equals the reference's Guid string.
            return ViewIds.Elements.Any(viewId => viewId.ViewId == guidReference.Guid);
        }
    }
    #endregion
}
