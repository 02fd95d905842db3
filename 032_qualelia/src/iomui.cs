using System;
using DevExpress.XtraEditors.Repository;

/// <summary>
/// The processor column's drop-down of the Simadyn request interface page (iomut): the CPUs that have an
/// address book in the page's file holder (the TDC books where the page is used for the SD variant, iomut.ioma,
/// else the Simadyn books). iome: the books changed, the list is filled again when the editor is next entered.
/// </summary>
internal class iomui
{
    public static bool iome = true;

    private readonly iomut page;

    public iomui(iomut page)
    {
        this.page = page;
        ioma.Enter += OnEnter;
    }

    /// <summary>The repository item the processor column edits with.</summary>
    public RepositoryItemComboBox ioma { get; } = new RepositoryItemComboBox();

    private void OnEnter(object sender, EventArgs e)
    {
        if (!iome && ioma.Items.Count > 0)
            return;
        iome = false;
        ioma.Items.Clear();
        foreach (string cpu in page.ioma ? iomus.ioma.Cpus : iomur.ioma.Cpus)
            ioma.Items.Add(cpu);
    }
}
