/*
 * Edits a LookupTableProfile in a grid. Set wraps each LookupValue in a view model inside a
 * binding list, and GetValues writes the grid's list, default text and key type back into the
 * profile. The wrappers hold the original LookupValue objects, so cell edits change them in place.
 * The key-type combo (0 numeric, 1 text) switches which key property the key column binds to. An
 * editor opened by a left click selects all of its text on the first mouse-up.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using cytaRio.Shared;
using cytaRio.Shared.Gui.Controls.Grid;
using DevExpress.XtraGrid.Columns;
using System.ComponentModel;

namespace qualelia.Client.IoManager
{
    internal partial class LookupGrid : UserControl
    {
        /// <summary>
        /// Wraps a LookupValue for grid binding. Both keys are exposed, and the key column's
        /// FieldName decides which one is shown. Value maps to TextValue.
        /// </summary>
        private class LookupValueVM
        {
            public LookupValueVM(LookupValue val)
            {
                LookupValue = val;
            }

            public LookupValue LookupValue { get; private set; }

            public double NumericKey
            {
                get { return LookupValue.NumericKey; }
                set { LookupValue.NumericKey = value; }
            }

            public string TextKey
            {
                get { return LookupValue.TextKey; }
                set { LookupValue.TextKey = value; }
            }

            public string Value
            {
                get { return LookupValue.TextValue; }
                set { LookupValue.TextValue = value; }
            }
        }

        private LookupTableProfile lookupTable;
        private EditableBindingList<LookupValueVM> dataview;
        private readonly GridButtonsHandler<LookupValueVM> gridButtonsHandler;

        public LookupGrid()
        {
            InitializeComponent();
            gridButtonsHandler = new GridButtonsHandler<LookupValueVM>(gridView, btUp, btDown, btDelete, btCopy, btPaste);
            if (components == null)
                components = new Container();
            // Added to components so it is disposed together with the control's other components.
            components.Add(gridButtonsHandler);
            // Item order sets the meaning of the indices: 0 is numeric keys and 1 is text keys, as
            // Set, GetValues and cbKeyType_SelectedIndexChanged expect.
            cbKeyType.Items.Add(IOManagerResources.NumericKeys);
            cbKeyType.Items.Add(IOManagerResources.TextKeys);
        }

        public void Set(LookupTableProfile lookups)
        {
            lookupTable = lookups;

            if (this.dataview != null)
            {
                // The old list is detached from OnAddingNewRow before a new list replaces it.
                this.dataview.AddingNew -= OnAddingNewRow;
            }
            this.dataview = new EditableBindingList<LookupValueVM>();
            this.dataview.AddingNew += OnAddingNewRow;

            // A null profile shows an empty, disabled grid. lookupTable is then null, so GetValues
            // writes nothing.
            if (lookups == null)
            {
                grid.DataSource = this.dataview;
                this.Enabled = false;
                return;
            }
            this.Enabled = true;

            foreach (var l in lookups.LookupValues)
                this.dataview.Add(new LookupValueVM(l));

            grid.DataSource = this.dataview;
            tbDefaultValue.Text = lookups.DefaultValue;
            // Changing SelectedIndex raises SelectedIndexChanged, which rebinds the key column to
            // TextKey or NumericKey.
            cbKeyType.SelectedIndex = lookups.LookupKeyIsText ? 1 : 0;
        }

        public void GetValues()
        {
            if (lookupTable == null)
                return;

            // Commits an open cell edit and the current row, so values still being typed are
            // included in what is copied back.
            gridView.CloseEditor();
            gridView.UpdateCurrentRow();

            // Clearing and re-adding makes the profile match the grid exactly: deleted rows
            // disappear and the grid's row order is kept.
            lookupTable.LookupValues.Clear();
            foreach (var val in dataview)
            {
                lookupTable.LookupValues.Add(val.LookupValue);
            }

            lookupTable.DefaultValue = tbDefaultValue.Text;
            lookupTable.LookupKeyIsText = cbKeyType.SelectedIndex == 1;
        }

        private void OnAddingNewRow(object sender, AddingNewEventArgs e)
        {
            LookupValue val = new LookupValue();
            // Each new grid row gets its own fresh LookupValue, and GetValues adds it to the
            // profile.
            e.NewObject = new LookupValueVM(val);
        }

        private void gridView_ShownEditor(object sender, EventArgs e)
        {
            // Only when the editor was opened with the left button held is a mouse-up handler
            // attached.
            if ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left)
                gridView.ActiveEditor.MouseUp += ActiveEditor_MouseUp;
        }

        private void ActiveEditor_MouseUp(object sender, MouseEventArgs e)
        {
            BaseEdit edit = sender as BaseEdit;
            if (edit == null)
                return;
            // Detached on first use, so only the first mouse-up selects all and later clicks can
            // place the caret.
            edit.MouseUp -= ActiveEditor_MouseUp;
            edit.SelectAll();
        }

        private void cbKeyType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbKeyType.SelectedIndex == 1)
                colKey.FieldName = nameof(LookupValueVM.TextKey);
            else
                colKey.FieldName = nameof(LookupValueVM.NumericKey);
        }
    }
}
