using System;
using System.Windows.Forms;

/// <summary>A property of a board was changed in its page's property grid: its name and the grid's event.</summary>
public class BoardPropertyChangedEventArgs : EventArgs
{
    public BoardPropertyChangedEventArgs(PropertyValueChangedEventArgs gridArgs)
    {
        GridArgs = gridArgs;
        PropertyName = gridArgs.ChangedItem?.PropertyDescriptor?.Name ?? gridArgs.ChangedItem?.Label;
    }

    public string PropertyName { get; }

    public PropertyValueChangedEventArgs GridArgs { get; }
}
