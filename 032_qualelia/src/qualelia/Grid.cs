using System;
using qualelia.IoConfiguration;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// One column of a signal grid set up by Setup: the bound property, the resource key of the
    /// caption, how the cell is edited and the share of the grid width (0..1).
    /// </summary>
    public class CGridColumnDescriptor
    {
        public CGridColumnDescriptor(string fieldName, string captionKey, GridEditType editType, float widthRatio)
        {
            FieldName = fieldName;
            CaptionKey = captionKey;
            EditType = editType;
            WidthRatio = widthRatio;
        }

        public string FieldName { get; }
        public string CaptionKey { get; }
        public GridEditType EditType { get; }
        public float WidthRatio { get; }
    }
}

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// Column of a grid set up by SetColumns: bound property, caption resource key, editor kind and
    /// share of the grid width; optionally the group index and whether the column is fixed.
    /// </summary>
    public class ColumnDefinition
    {
        public ColumnDefinition(string fieldName, string captionKey, GridEditType editType, float widthRatio)
            : this(fieldName, captionKey, editType, widthRatio, -1, false)
        {
        }

        public ColumnDefinition(string fieldName, string captionKey, GridEditType editType, float widthRatio, int groupIndex, bool fixedColumn)
        {
            FieldName = fieldName;
            CaptionKey = captionKey;
            EditType = editType;
            WidthRatio = widthRatio;
            GroupIndex = groupIndex;
            Fixed = fixedColumn;
        }

        public string FieldName { get; }
        public string CaptionKey { get; }
        public GridEditType EditType { get; }
        public float WidthRatio { get; }
        public int GroupIndex { get; }
        public bool Fixed { get; }
    }
}

namespace qualelia.Controls
{
    /// <summary>
    /// A grid column as GridColumnSettings stores it (Name;Caption;Kind;Width;Format;Fixed).
    /// </summary>
    public class GridColumnInfo
    {
        public GridColumnInfo(string name, string caption, GridEditType kind, float width, string format, bool fixedColumn)
        {
            Name = name;
            Caption = caption;
            Kind = kind;
            Width = width;
            Format = format;
            Fixed = fixedColumn;
            Visible = true;
        }

        public string Name { get; }
        public string Caption { get; }
        public GridEditType Kind { get; }
        public float Width { get; set; }
        public string Format { get; }
        public bool Fixed { get; }
        public bool Visible { get; set; }
    }
}
