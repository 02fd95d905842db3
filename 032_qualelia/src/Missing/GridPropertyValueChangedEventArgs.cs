using System;

/// <summary>A signal's property was changed in a signal grid: the signal, the property's name and its new value.</summary>
public class GridPropertyValueChangedEventArgs : EventArgs
{
    public GridPropertyValueChangedEventArgs(iocbao signal, string propertyName, object newValue)
    {
        Signal = signal;
        PropertyName = propertyName;
        NewValue = newValue;
    }

    public iocbao Signal { get; }

    public string PropertyName { get; }

    public object NewValue { get; }
}
