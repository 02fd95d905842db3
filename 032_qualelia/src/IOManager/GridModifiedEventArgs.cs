using System;

namespace IOManager
{
    /// <summary>A cell of a PQU grid was edited: the field (column) it belongs to.</summary>
    public class GridModifiedEventArgs : EventArgs
    {
        public GridModifiedEventArgs(string fieldName)
        {
            FieldName = fieldName;
        }

        public string FieldName { get; }
    }
}
