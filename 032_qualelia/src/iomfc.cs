/*
 * Supplies a grid repository editor whose single combo button opens a modal signal-selection
 * dialog for the focused row. The dialog is created on the first click and reused after that. Its
 * data source is reset only while the static flag iome is set, and the dialog is disposed together
 * with the repository item.
 */
using System;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;

class iomfc
{
    protected RepositoryItemButtonEdit aer;

    public RepositoryItemButtonEdit ioma
    {
        get { return aer; }
    }

    private qualelia.Client.Utility.Dialogs.BitSourceSignalsForm signalDialog;
    private ButtonEdit activeEdit;
    public z iomd;
    /// <summary>
    /// The flag is static, so all instances share it. Setting it true makes the next button click
    /// reset the dialog's data source.
    /// </summary>
    public static bool iome = true;

    public iomfc()
    {
        aer = new RepositoryItemButtonEdit();
        aer.Name = "EncoderSourceSignalsEdit";
        // Removing the default buttons leaves only the combo button, so every click goes to
        // OnButtonClick.
        aer.Buttons.Clear();
        aer.Buttons.Add(new EditorButton(ButtonPredefines.Combo));
        aer.TextEditStyle = TextEditStyles.Standard;

        aer.ButtonClick += new ButtonPressedEventHandler(OnButtonClick);
        aer.Disposed += new EventHandler(OnEditDisposed);
    }

    void OnButtonClick(object sender, ButtonPressedEventArgs e)
    {
        // The in-place cell editor is kept so the dialog result can be written back to it.
        activeEdit = sender as ButtonEdit;
        string value = activeEdit.EditValue as string;
        // A cell with no string value opens the dialog with no signals chosen.
        if (value == null)
            value = string.Empty;

        GridView view = iomd.iomb;

        ioctq row = view.GetRow(view.FocusedRowHandle) as ioctq;
        // No dialog opens when there is no focused row or the row is not an ioctq.
        if (row == null)
        {
            return;
        }

        if (signalDialog == null)
        {
            signalDialog = new qualelia.Client.Utility.Dialogs.BitSourceSignalsForm();
            iome = true;
        }

        // The signal count is refreshed on every click because the focused row may differ. It is
        // set before any reset.
        signalDialog.NumberOfSignals = row.ioca.Length;
        if (iome)
        {
            signalDialog.ResetDataSource();
            iome = false;
        }
        signalDialog.CanReadLink = value;

        if (signalDialog.ShowDialog(view.GridControl) == DialogResult.OK)
        {
            activeEdit.EditValue = signalDialog.CanReadLink;
            // Closing the editor commits the chosen value to the row.
            view.CloseEditor();
        }
    }

    void OnEditDisposed(object sender, EventArgs e)
    {
        if (signalDialog != null)
        {
            signalDialog.Dispose();
            signalDialog = null;
        }
    }

}
