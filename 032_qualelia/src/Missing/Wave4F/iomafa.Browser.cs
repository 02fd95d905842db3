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
}
