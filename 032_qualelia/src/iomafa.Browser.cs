using System.Collections.Generic;
using qualelia.IoConfiguration;

// The members the Melsec operand browser and grid editor call on the module page.
partial class iomafa
{
    /// <summary>The mode operands are shown and entered in (the page's OperandMode, kept in the profile).</summary>
    public MelsecAddressMode DefaultAddressMode
    {
        get { return OperandMode; }
        set { OperandMode = value; }
    }

    /// <summary>Adds the operands the browser hands over as signals of the page's grids.</summary>
    public void AddToMelsecOutputParameterData(List<MelsecOperand> operands)
    {
        AddOperands(operands);
    }

    /// <summary>A new operand dialog on this page for modal use from a grid cell (the modeless browser is GetBrowser()).</summary>
    public qualelia.Plugins.Mitsubishi.MelsecOperandEditForm CreateOperandEditForm()
    {
        return new qualelia.Plugins.Mitsubishi.MelsecOperandEditForm(this);
    }

    /// <summary>The PLC the page's operands address: the Melsec module shown (its connection's PLC type picks the command kind).</summary>
    public object GetPlc()
    {
        return moduleData;
    }

    /// <summary>
    /// The operand cells of both signal grids (column Operand, rebuilt when the grids are filled): shown and typed in the
    /// page's address mode, their "..." button opens the operand dialog (MelsecOperandGridEditor, its owner the grid).
    /// </summary>
    private void AttachOperandEditors()
    {
        foreach (z grid in new[] { iomdd, iomde })
        {
            DevExpress.XtraGrid.Columns.GridColumn column = grid.iomb.Columns["Operand"];
            if (column != null)
                column.ColumnEdit = new qualelia.Plugins.Mitsubishi.MelsecOperandGridEditor { Owner = grid }.Editor;
        }
    }
}
