using System;

/// <summary>
/// A value edited in a cell of a signal grid: the column's field (FieldName), the new value, the row's signal
/// (RowObject) and its row handle (RowObjectID). The grid (z) raises it as OnBrowserButtonPress.
/// </summary>
public class EditorValueEventArgs : EventArgs
{
    public EditorValueEventArgs(string fieldName, object value, object rowObject, int rowObjectId)
    {
        FieldName = fieldName;
        Value = value;
        RowObject = rowObject;
        RowObjectID = rowObjectId;
    }

    public string FieldName { get; }

    public object Value { get; }

    public object RowObject { get; }

    public int RowObjectID { get; }
}
