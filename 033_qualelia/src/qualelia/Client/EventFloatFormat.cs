/*
 * A modal dialog edits an EventFloatFormat's integer-digit count, decimal count and plus-sign
 * mode, and a grid cell editor opens it. The form loads the object's values into two spin boxes
 * and a combo, redraws a positive and a negative sample whenever any of them changes, and writes
 * back into that same object only on OK. RepositoryItemEventFloatFormatEdit wraps a read-only
 * ellipsis button editor whose click hands the cell's EventFloatFormat to the dialog and ends cell
 * editing after OK.
 */
using System;
using System.Windows.Forms;
using qualelia.Server.Archiver;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;

namespace qualelia.Client
{
    public partial class EventFloatFormatEditForm : Form
    {
        public EventFloatFormatEditForm(EventFloatFormat numberFormat)
        {
            InitializeComponent();
            FormBorderStyle = FormBorderStyle.FixedSingle;

            // The caller's object is kept by reference: OK edits it in place, Cancel leaves it as
            // it was.
            m_numberFormat = numberFormat;
            // NumericUpDown throws when assigned a value outside its range, so the stored counts
            // must lie within 0–15 decimals and 1–20 digits as set in the designer.
            udNrDecimalsAfter.Value = numberFormat.NrDecimals;
            udNrDecimalsBefore.Value = numberFormat.NrDigits;
            // The enum value is used directly as the combo position, so the combo items must stay
            // in enum order.
            cbPlus.SelectedIndex = (int) numberFormat.PlusSign;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        /// <summary>
        /// Shared change handler for both spin boxes and the plus-sign combo.
        /// </summary>
        void udNrBefore_ValueChanged(object sender, EventArgs e)
        {
            ShowExample();
        }

        void ShowExample()
        {
            EventFloatFormat format = new EventFloatFormat();
            format.NrDigits = Convert.ToInt32(udNrDecimalsBefore.Value);
            format.NrDecimals = Convert.ToInt32(udNrDecimalsAfter.Value);
            format.PlusSign = (EventFloatFormatPlusSign)cbPlus.SelectedIndex;

            // Sample is the smallest number with NrDigits integer digits, e.g. NrDigits 3 gives
            // 10^2 = 100.
            double floatValue = 1 * Math.Pow(10, format.NrDigits - 1);

            lbExample1.Text = format.Format(floatValue);
            lbExample2.Text = format.Format(-floatValue);
        }

        void btOK_Click(object sender, EventArgs e)
        {
            m_numberFormat.NrDigits = Convert.ToInt32(udNrDecimalsBefore.Value);
            m_numberFormat.NrDecimals = Convert.ToInt32(udNrDecimalsAfter.Value);
            m_numberFormat.PlusSign = (EventFloatFormatPlusSign)cbPlus.SelectedIndex;
            // Assigning DialogResult closes the modal form and returns this value from ShowDialog.
            DialogResult = DialogResult.OK;
        }

        void btCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }

    /// <summary>
    /// Supplies the grid's in-place editor for EventFloatFormat cells; changes reach the value only
    /// through the dialog.
    /// </summary>
    class RepositoryItemEventFloatFormatEdit
    {
        protected RepositoryItemButtonEdit editor;
        private GridView _view;

        public RepositoryItemButtonEdit Editor
        {
            get { return editor; }
        }

        public RepositoryItemEventFloatFormatEdit(GridView view)
        {
            _view = view;

            editor = new RepositoryItemButtonEdit();
            editor.Name = "EventFloatFormatEdit";
            editor.AutoHeight = false;

            editor.Buttons.Clear();
            editor.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(
                DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis));

            // Typing is blocked; the ellipsis button stays usable.
            editor.ReadOnly = true;


            editor.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(editor_ButtonClick);
        }

        /// <summary>
        /// Buttons[0] is the ellipsis, the only button left after the Clear in the constructor.
        /// </summary>
        public bool EditorEnabled
        {
            get { return editor.Buttons[0].Enabled; }
            set { editor.Buttons[0].Enabled = value; }
        }

        protected virtual void editor_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // The local variable shadows the field; sender is the live in-cell editor.
            DevExpress.XtraEditors.ButtonEdit editor = sender as DevExpress.XtraEditors.ButtonEdit;
            EventFloatFormat format = editor.EditValue as EventFloatFormat;
            // Cells without an EventFloatFormat value open no dialog.
            if (format == null) return;

            using (EventFloatFormatEditForm form = new EventFloatFormatEditForm(format))
            {
                if (form.ShowDialog(_view.GridControl) == System.Windows.Forms.DialogResult.OK)
                {
                    // The dialog has already changed this object in place; it is assigned back and
                    // the cell editor is then closed.
                    editor.EditValue = format;
                    _view.CloseEditor();
                }
            }
        }
    }
}
