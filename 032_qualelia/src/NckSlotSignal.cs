using qualelia.Client.IoManager;
using qualelia.IoConfiguration.Sinumerik;

/// <summary>
/// A signal slot of the Sinumerik module page (an analog iocnm or digital iocnn, an iocbmp) as the built NC
/// variable browser NckVariableEditForm takes a signal (an NC signal slot NckPdaSignal): its name, kind,
/// whether it is on and its NC variable (the slot's address). A variable the browser applies (SetVariable)
/// is taken over by the slot with the variable's name (iogr), and the slot is switched on, as the browser
/// does with the signal it applies to.
/// </summary>
internal class NckSlotSignal : NckPdaSignal, NckSignal
{
    public NckSlotSignal(iocbmp slot)
    {
        Slot = slot;
        iocbao signal = slot as iocbao;
        if (signal != null)
        {
            Id = signal.Id;
            NameWithoutPrefix = signal.NameWithoutPrefix;
            Digital = signal.Digital;
            Active = signal.Active;
        }
        base.SetVariable(new NckVariable
        {
            Name = NameWithoutPrefix,
            Area = slot.Area,
            AreaIndex = slot.AreaIndex,
            Module = slot.Module,
            Row = slot.Row,
            Column = slot.Column,
            VariableType = slot.VariableType,
            TemplateName = slot.TemplateName,
            IsDdeDataTypeChecked = slot.IsDdeDataTypeChecked,
        });
    }

    /// <summary>The slot of the page.</summary>
    public iocbmp Slot { get; }

    public new void SetVariable(NckVariable variable)
    {
        base.SetVariable(variable);
        if (Slot is iocnm analog)
            analog.iogr(variable);
        else if (Slot is iocnn digital)
            digital.iogr(variable);
        iocbao signal = Slot as iocbao;
        if (signal != null)
            signal.Active = true;
    }
}
