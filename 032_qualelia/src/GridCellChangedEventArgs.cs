using System;

/// <summary>A cell of a signal grid was changed: the column's field, the row (signal) and the new value.</summary>
public class GridCellChangedEventArgs : EventArgs
{
    public GridCellChangedEventArgs(string fieldName, object row, object value)
    {
        FieldName = fieldName;
        Row = row;
        Value = value;
    }

    public string FieldName { get; }
    public object Row { get; }
    public object Value { get; }
}
