using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.IoConfiguration;

/// <summary>Panel that draws a one pixel frame in BorderColor around its client area.</summary>
public class BorderPanel : Panel
{
    private Color borderColor = SystemColors.ControlDark;

    public BorderPanel()
    {
        ResizeRedraw = true;
        Padding = new Padding(1);
    }

    public Color BorderColor
    {
        get { return borderColor; }
        set { borderColor = value; Invalidate(); }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        using (Pen pen = new Pen(borderColor))
            e.Graphics.DrawRectangle(pen, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
    }
}

namespace qualelia.Controls
{
    /// <summary>Entry of an auto-complete list: its text and the image shown in front of it.</summary>
    public class AutoCompleteItem : iomai
    {
        public AutoCompleteItem(string text, int imageIndex) : base(text, imageIndex) { }
    }

    /// <summary>Entry of the S7 symbol selector: the symbol (or data block) name and its image.</summary>
    public class list_item : ImageComboItem
    {
        public list_item(string symbolName, int imageIndex) : base(symbolName, imageIndex) { }

        public string symbol_name
        {
            get { return Text; }
            set { Text = value; }
        }
    }
}

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A column of a module's property grid: the property shown (Name), its caption, how it is
    /// edited and its width (a share of the grid width; negative values are a share the column
    /// may not shrink below).
    /// </summary>
    public class GridPropertyInfo
    {
        public string Name { get; private set; }
        public string Caption { get; private set; }
        public GridEditType EditType { get; private set; }
        public float Width { get; private set; }

        public GridPropertyInfo(string name, string caption, GridEditType editType, float width)
        {
            Name = name;
            Caption = caption;
            EditType = editType;
            Width = width;
        }

        public override string ToString() { return Name; }
    }

    /// <summary>
    /// Column of a signal grid: field, caption, edit type and share of the grid width; a column
    /// may have a fixed pixel width instead and may be hidden (e.g. a grouping column).
    /// </summary>
    public class GridColumnParams
    {
        public string FieldName { get; private set; }
        public string Caption { get; private set; }
        public GridEditType EditType { get; private set; }
        public float WidthShare { get; private set; }
        public int FixedWidth { get; private set; }
        public bool Hidden { get; private set; }

        public GridColumnParams(string fieldName, string caption, GridEditType editType, float widthShare)
            : this(fieldName, caption, editType, widthShare, 0, false) { }

        public GridColumnParams(string fieldName, string caption, GridEditType editType, float widthShare, int fixedWidth, bool hidden)
        {
            FieldName = fieldName;
            Caption = caption;
            EditType = editType;
            WidthShare = widthShare;
            FixedWidth = fixedWidth;
            Hidden = hidden;
        }
    }
}

namespace qualelia.Utility.Controls.Grid
{
    /// <summary>A column of an I/O signal grid: bound field, caption (resource key), edit type and share of the width.</summary>
    public class ioGridColumn
    {
        public string FieldName { get; private set; }
        public string Caption { get; private set; }
        public GridEditType EditType { get; private set; }
        public float WidthShare { get; private set; }

        public ioGridColumn(string fieldName, string caption, GridEditType editType, float widthShare)
        {
            FieldName = fieldName;
            Caption = caption;
            EditType = editType;
            WidthShare = widthShare;
        }
    }
}

namespace qualelia.IoConfiguration
{
    /// <summary>Decides which device types may be set on the links of a module.</summary>
    public interface IDeviceTypeSelector
    {
        bool CanSetDeviceType(Link link, ref string helpText);
        ModuleType[] GetValidDeviceTypes();
        bool IsDeviceTypeSet(Link link);
    }
}
