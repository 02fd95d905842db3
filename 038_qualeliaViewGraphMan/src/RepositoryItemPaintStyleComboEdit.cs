/*
 * A DevExpress combo box editor for choosing how a signal channel is painted, with each choice
 * shown as a small drawn symbol instead of text. The editor's value is the channel object
 * (SignalPropertiesTab.ChannelRefInfo), not the style. When a ChannelPaintStyle is assigned
 * through the control's or the view info's EditValue, it is written into that channel's
 * PaintStyle, and the channel stays the value. ShowPopup rebuilds the list from the channel's type
 * each time the list opens. The list items and the closed editor are both drawn by the static
 * PaintItem, using the channel's color and digital flag. While the list is open, a tooltip shows
 * the description of the style under the mouse.
 */
using System;
using System.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors;
using System.Drawing.Drawing2D;
using qualelia.View.GraphMan.Properties;

namespace qualelia.View.GraphMan
{
  /// <summary>
  /// The attribute names RegisterPaintStyleComboEdit as the registration method, and both static
  /// constructors call it.
  /// </summary>
  [UserRepositoryItem("RegisterPaintStyleComboEdit")]
  internal class RepositoryItemPaintStyleComboEdit : RepositoryItemComboBox
  {
    /// <summary>
    /// Runs once, before the type is first used, so the editor is registered before any instance
    /// needs it.
    /// </summary>
    static RepositoryItemPaintStyleComboEdit() 
    {
      RegisterPaintStyleComboEdit();
    }

    public static void RegisterPaintStyleComboEdit() 
    {
      // Adds an EditorClassInfo under the name "PaintStyleComboEdit" that ties together the
      // control, this repository item, the view info and a shared painter instance.
      EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo("PaintStyleComboEdit",
          typeof(PaintStyleComboEdit), typeof(RepositoryItemPaintStyleComboEdit),
          typeof(PaintStyleViewInfo), new PaintStyleEditPainter(), false,
          EditImageIndexes.ButtonEdit, typeof(DevExpress.Accessibility.ButtonEditAccessible)));
    }
 
    /// <summary>
    /// Both assignments pass through the overrides below, so ImmediatePopup ends as true and
    /// TextEditStyle ends as DisableTextEditor, not HideTextEditor.
    /// </summary>
    public RepositoryItemPaintStyleComboEdit() 
    {
      ImmediatePopup = true;
      TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
      ReadOnly = false;
    }
 
    /// <summary>
    /// Must equal the name passed to EditorClassInfo and returned by
    /// PaintStyleComboEdit.EditorTypeName.
    /// </summary>
    public override string EditorTypeName 
    {
      get { return "PaintStyleComboEdit"; }
    }
        
    public override void Assign(RepositoryItem item) 
    {
      base.Assign(item);
    }

    /// <summary>
    /// Only ChannelPaintStyle items are drawn here. Any other item returns with Handled still
    /// false, so the default drawing is used for it. Every state other than Normal gets the
    /// highlight background.
    /// </summary>
    protected override void RaiseDropDownCustomDrawItem(ListBoxDrawItemEventArgs e)
    {
      if (!(e.Item is ChannelPaintStyle))
        return;

      if (e.State != DevExpress.Utils.Drawing.ObjectState.Normal)
        e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
      else
        e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);

      // The symbol takes its color and its digital shape from the channel being edited. With no
      // channel it is drawn blue on white as an analog shape.
      SignalPropertiesTab.ChannelRefInfo info = OwnerEdit.EditValue as SignalPropertiesTab.ChannelRefInfo;
      if (info != null)
        PaintItem(
            e.Graphics,
            e.Bounds,
            info.GetColor(), 
            SignalPropertiesTab.ChannelRefInfo.BackgroundColor,
            (ChannelPaintStyle)e.Item,
            info.IsDigital());
      else
        PaintItem(
            e.Graphics,
            e.Bounds,
            Color.Blue,
            Color.White,
            (ChannelPaintStyle)e.Item,
            false);

      // Marks the item as drawn, so the default text of the enum value is not painted over the
      // symbol.
      e.Handled = true;
    }

    public override bool ImmediatePopup
    {
      get
      {
        return base.ImmediatePopup;
      }
      set
      {
        // Ignores the value passed in, so the list always opens on the first click.
        base.ImmediatePopup = true;
      }
    }

    public override DevExpress.XtraEditors.Controls.TextEditStyles TextEditStyle
    {
      get
      {
        // Always reports DisableTextEditor, whatever was stored, so the typed text box is never
        // used.
        return DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      }
      set
      {
        base.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      }
    }

    /// <summary>
    /// Half-size in pixels of the marker shapes, which therefore span 8 by 8 pixels around the
    /// center point.
    /// </summary>
    private const int SymbolWidth = 4;
    /// <summary>
    /// Builds a GraphicsPath for the style, centered in rect, then fills a framed background box
    /// and draws the path in color. The four text styles add nothing to the path and draw the
    /// letter "A" instead. Shared by the list items and the closed editor.
    /// </summary>
    public static void PaintItem(Graphics g, Rectangle rect, Color color, Color backColor, ChannelPaintStyle style, bool bDigital)
    {
      // Integer halves give the center. For rect (0, 0, 50, 17): x = 25, y = 8.
      float x = rect.X + rect.Width / 2;
      float y = rect.Y + rect.Height/2;

        // Anti-aliasing is used for every style except Square, whose edges are axis-aligned.
        bool bSmoothingChanged = true;

      GraphicsPath path = new GraphicsPath();
      switch (style)
      {
        case ChannelPaintStyle.Line:
            // For digital channels, a pulse: low from x-10 to x-5, up to y-4, across to x+5, back
            // down, then low to x+10.
            if (bDigital)
            {
                path.AddLines(new PointF[]
            {
                new PointF(x - 10, y + SymbolWidth),
                new PointF(x - SymbolWidth - 1, y + SymbolWidth),
                new PointF(x - SymbolWidth - 1, y  - SymbolWidth),
                new PointF(x + SymbolWidth + 1, y  - SymbolWidth),
                new PointF(x +SymbolWidth + 1, y + SymbolWidth),
                new PointF(x + 10, y + SymbolWidth)
            });
            }
            else
            {
                // For analog channels, a zigzag rising from the lower left (x-10, y+5) to the
                // upper right (x+10, y-5). Screen y grows downward.
                path.AddLines(new PointF[]
                {
                    new PointF(x-10, y + SymbolWidth + 1),
                    new PointF(x-3, y - 2),
                    new PointF(x+2, y + 2),
                    new PointF(x+10, y-SymbolWidth -1),
                });
            }
            break;
        case ChannelPaintStyle.FilledLine:
            if (bDigital)
            {
                // The same pulse, with the first point repeated at the end so the path closes
                // along the low edge.
                path.AddLines(new PointF[]
            {
                new PointF(x - 10, y + SymbolWidth),
                new PointF(x - SymbolWidth - 1, y + SymbolWidth),
                new PointF(x - SymbolWidth - 1, y  - SymbolWidth),
                new PointF(x + SymbolWidth + 1, y  - SymbolWidth),
                new PointF(x +SymbolWidth + 1, y + SymbolWidth),
                new PointF(x + 10, y + SymbolWidth),
                new PointF(x - 10, y + SymbolWidth)
            });
            }
            else
            {
                // The zigzag, closed back along the horizontal midline y, so the fill lies between
                // the line and the midline.
                path.AddPolygon(new PointF[]
                {
                    new PointF(x-10, y + SymbolWidth+1),
                    new PointF(x-3, y - 2),
                    new PointF(x+2, y + 2),
                    new PointF(x+10, y-SymbolWidth-1),
                    new PointF(x+10, y),
                    new PointF(x-10, y),
                });
            }
            break;
          case ChannelPaintStyle.Circle:
            // A circle of diameter 8 centered on (x, y).
            path.AddEllipse(x - SymbolWidth, y - SymbolWidth, SymbolWidth * 2, SymbolWidth * 2);
            break;
          case ChannelPaintStyle.Square:
            path.AddRectangle(new RectangleF(x - SymbolWidth, y - SymbolWidth, SymbolWidth * 2, SymbolWidth * 2));
            bSmoothingChanged=false;
            break;
          case ChannelPaintStyle.Diamond:
            // A diamond with its corners 4 pixels from the center.
            path.AddPolygon(new PointF[]
            {
              new PointF(x, y - SymbolWidth),
              new PointF(x + SymbolWidth, y),
              new PointF(x, y + SymbolWidth), 
              new PointF(x - SymbolWidth, y),
            });
            break;
          case ChannelPaintStyle.TriangleUp:
            // The four triangles differ only in where the apex points: up, down, left or right,
            // each inside the 8 by 8 box.
            path.AddPolygon(new PointF[]
            {
              new PointF(x, y - SymbolWidth),
              new PointF(x + SymbolWidth, y + SymbolWidth),
              new PointF(x - SymbolWidth, y + SymbolWidth),
            });
            break;
          case ChannelPaintStyle.TriangleDown:
            path.AddPolygon(new PointF[]
            {
              new PointF(x - SymbolWidth, y - SymbolWidth),
              new PointF(x + SymbolWidth, y - SymbolWidth),
              new PointF(x, y + SymbolWidth),
            });
            break;
          case ChannelPaintStyle.TriangleLeft:
            path.AddPolygon(new PointF[]
            {
              new PointF(x - SymbolWidth, y),
              new PointF(x + SymbolWidth, y - SymbolWidth),
              new PointF(x + SymbolWidth, y + SymbolWidth),
            });
            break;
          case ChannelPaintStyle.TriangleRight:
            path.AddPolygon(new PointF[]
            {
              new PointF(x + SymbolWidth, y ),
              new PointF(x - SymbolWidth, y + SymbolWidth),
              new PointF(x - SymbolWidth, y - SymbolWidth),
            });
            break;
          // The zigzag, closed down to the bottom edge y+5, so the fill covers the area under the
          // line.
          case ChannelPaintStyle.FilledLineBottom:
            path.AddPolygon(new PointF[]
            {
                new PointF(x-10, y + SymbolWidth+1),
                new PointF(x-3, y - 2),
                new PointF(x+2, y + 2),
                new PointF(x+10, y-SymbolWidth -1),
                new PointF(x+10, y + SymbolWidth+1),
            });
            break;
          // The zigzag, closed back through the top-left corner (x-10, y-5), so the fill covers
          // the area above the line.
          case ChannelPaintStyle.FilledLineTop:
            path.AddPolygon(new PointF[]
            {
                new PointF(x-10, y + SymbolWidth+1),
                new PointF(x-3, y - 2),
                new PointF(x+2, y + 2),
                new PointF(x+10, y-SymbolWidth -1),
                new PointF(x-10, y - SymbolWidth -1),
            });
            break;
      }

      //draw the background
      using (SolidBrush b = new SolidBrush(backColor))
      {
         // A box 24 by 14 pixels, from x-12 to x+12 and from y-7 to y+7. It holds the
         // 20-pixel-wide line shapes with margin.
         RectangleF r = new RectangleF(
              x - SymbolWidth - 8,
              y - SymbolWidth - 3,
              SymbolWidth * 2 + 16,
              SymbolWidth * 2 + 6);
          g.FillRectangle(b, r);
          g.DrawRectangle(Pens.Black, r.X, r.Y, r.Width, r.Height);
      }

      //draw the foreground
      SmoothingMode prev = g.SmoothingMode;
      if (bSmoothingChanged)
        g.SmoothingMode = SmoothingMode.AntiAlias;

      switch (style)
        {
            // Text styles draw a centered "A" over the whole rect, not only the background box,
            // with bold and italic variants made from the default font.
            case ChannelPaintStyle.Text:
            case ChannelPaintStyle.TextBold:
            case ChannelPaintStyle.TextItalic:
            case ChannelPaintStyle.TextBoldItalic:
                using(SolidBrush b = new SolidBrush(color))
                {
                    StringFormat format = new StringFormat();
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Center;
                    RectangleF rf = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
                    Font f = SystemFonts.DefaultFont;
                    switch (style)
                    {
                        case ChannelPaintStyle.TextBold: 
                            f = new Font(f, FontStyle.Bold);
                            break;
                        case ChannelPaintStyle.TextItalic: 
                            f = new Font(f, FontStyle.Italic);
                            break;
                        case ChannelPaintStyle.TextBoldItalic:
                            f = new Font(f, FontStyle.Bold|FontStyle.Italic);
                            break;
                    }
                    g.DrawString("A", f, b, rf, format);
                    if(f != SystemFonts.DefaultFont)
                        f.Dispose();
                }
                break;
            case ChannelPaintStyle.Line: 
                // Line draws only the outline of the path, one pixel wide.
                using (Pen p = new Pen(color))
                    g.DrawPath(p, path);
                break;
            case ChannelPaintStyle.FilledLine:
            case ChannelPaintStyle.FilledLineBottom: 
            case ChannelPaintStyle.FilledLineTop: 
                using (Pen p = new Pen(color))
                {
                    g.DrawPath(p, path);
                    // The fill uses alpha 164 out of 255 and is drawn after the outline, so it
                    // partly covers the outline.
                    using (SolidBrush b = new SolidBrush(Color.FromArgb(164, color)))
                        g.FillPath(b, path);
                }
                break;
            // The marker shapes (circle, square, diamond, triangles) are filled solid with no
            // outline.
            default:
                using(SolidBrush b = new SolidBrush(color))
                    g.FillPath(b, path);
                break;
        }

      // Restores the saved mode only when it was changed, which matches the earlier check.
      if (bSmoothingChanged)
        g.SmoothingMode = prev;
    }
  }

  /// <summary>
  /// The control itself. Its static constructor registers the editor so that creating the control
  /// directly also works.
  /// </summary>
  internal class PaintStyleComboEdit : ComboBoxEdit
  {
    static PaintStyleComboEdit() 
    {
      RepositoryItemPaintStyleComboEdit.RegisterPaintStyleComboEdit();
    }
 
    public PaintStyleComboEdit() 
    {
    }

    protected override void Dispose(bool disposing) 
    {
      base.Dispose(disposing);
    }

    public override string EditorTypeName 
    {
      get { return "PaintStyleComboEdit"; }
    }

    [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
    public new RepositoryItemPaintStyleComboEdit Properties 
    {
      // The as-cast returns null if the base Properties is of a different repository item type.
      get { return base.Properties as RepositoryItemPaintStyleComboEdit; }
    }

    /// <summary>
    /// When a style is assigned, it is stored in the current channel and the channel itself becomes
    /// the value again. For example, choosing Circle while editing channel X sets X.PaintStyle to
    /// Circle and leaves X as EditValue. With no channel, value becomes null.
    /// </summary>
    public override object EditValue
    {
      get { return base.EditValue; }
      set
      {
        if (value is ChannelPaintStyle)
        {
          ChannelPaintStyle style = (ChannelPaintStyle)value;
          SignalPropertiesTab.ChannelRefInfo info = base.EditValue as SignalPropertiesTab.ChannelRefInfo;
          if (info != null)
            info.PaintStyle = style;
          value = info;
        }
        base.EditValue = value;
      }
    }

    /// <summary>
    /// Maps selection onto the channel's PaintStyle. It is null when there is no channel, and a
    /// null assignment is ignored.
    /// </summary>
    public override object SelectedItem
    {
      get 
      {
        SignalPropertiesTab.ChannelRefInfo info = base.EditValue as SignalPropertiesTab.ChannelRefInfo;
        if(info !=null)
          return info.PaintStyle;
        return null;   
      }
      set
      {
        if (value == null)
          return;

        (base.EditValue as SignalPropertiesTab.ChannelRefInfo).PaintStyle = (ChannelPaintStyle)value;
      }
    }

    /// <summary>
    /// The index is the position of the channel's style in the current Items. It is -1 when there
    /// is no channel or when the style is not in the list built for this channel type.
    /// </summary>
    public override int SelectedIndex
    {
      get
      {
        SignalPropertiesTab.ChannelRefInfo info = base.EditValue as SignalPropertiesTab.ChannelRefInfo;
        if (info != null)
        {
          for (int i = 0; i < Properties.Items.Count; i++)
            if ((ChannelPaintStyle)Properties.Items[i] == info.PaintStyle)
              return i;
        }
        return -1;
      }
      set
      {
        // An out-of-range index becomes a null selection, which the SelectedItem setter ignores.
        if (value >= 0 && value < Properties.Items.Count)
          SelectedItem = (ChannelPaintStyle)Properties.Items[value];
        else
          SelectedItem = null;
      }
    }
    
    /// <summary>
    /// The list is rebuilt on every open to match the channel type: text styles for text and event
    /// channels, marker styles for digital signals, line and fill styles for the rest. Without a
    /// channel as the edit value, the line and fill styles are offered.
    /// </summary>
    public override void ShowPopup()
    {
      Properties.Items.Clear();

      SignalPropertiesTab.ChannelRefInfo info = base.EditValue as SignalPropertiesTab.ChannelRefInfo;
      if (info != null && (info.IsText() || info.IsHdEvent()))
      {
          Properties.Items.Add(ChannelPaintStyle.Text);
          Properties.Items.Add(ChannelPaintStyle.TextBold);
          Properties.Items.Add(ChannelPaintStyle.TextItalic);
          Properties.Items.Add(ChannelPaintStyle.TextBoldItalic);
      }
      else if (info != null && info.IsDigital())
      {
          Properties.Items.Add(ChannelPaintStyle.Line);
          Properties.Items.Add(ChannelPaintStyle.FilledLine);
          Properties.Items.Add(ChannelPaintStyle.Circle);
          Properties.Items.Add(ChannelPaintStyle.Square);
          Properties.Items.Add(ChannelPaintStyle.Diamond);
          Properties.Items.Add(ChannelPaintStyle.TriangleUp);
          Properties.Items.Add(ChannelPaintStyle.TriangleDown);
          Properties.Items.Add(ChannelPaintStyle.TriangleLeft);
          Properties.Items.Add(ChannelPaintStyle.TriangleRight);
      }
      else
      {
          Properties.Items.Add(ChannelPaintStyle.Line);
          Properties.Items.Add(ChannelPaintStyle.FilledLine);
          Properties.Items.Add(ChannelPaintStyle.FilledLineBottom);
          Properties.Items.Add(ChannelPaintStyle.FilledLineTop);
      }

      // One row per item, so all four or nine styles show without scrolling.
      Properties.DropDownRows = Properties.Items.Count;

      // Called only after Items is filled, so the popup opens on the new list.
      base.ShowPopup();
    }

    /// <summary>
    /// Exists only while the list is open: created in OnPopupShown and disposed in OnPopupClosed.
    /// </summary>
    System.Windows.Forms.ToolTip tooltip;
    /// <summary>
    /// Where the tooltip was last shown. Mouse moves within the same item do not show it again.
    /// </summary>
    Point prevPos;
    protected override void OnPopupShown()
    {
      base.OnPopupShown();
      tooltip = new System.Windows.Forms.ToolTip();
      PopupForm.ListBox.MouseMove += new System.Windows.Forms.MouseEventHandler(ListBox_MouseMove);
    }

    protected override void OnPopupClosed(PopupCloseMode closeMode)
    {
        // Removal works with a new delegate because delegates to the same method on the same
        // instance compare equal.
        PopupForm.ListBox.MouseMove -= new System.Windows.Forms.MouseEventHandler(ListBox_MouseMove);
        tooltip.Dispose();
        base.OnPopupClosed(closeMode);
    }

    /// <summary>
    /// Places the tooltip at the top-right corner of the hovered item. That point is converted to
    /// screen coordinates, then made relative to the parent form's Left and Top.
    /// </summary>
    void ListBox_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
    {
        PopupListBox list = sender as PopupListBox;
        if (list == null)
            return;

        System.Windows.Forms.Form parent = FindForm();
        if (parent == null)
            return;

        int index = list.IndexFromPoint(e.Location);
        if (index >= 0 && index < Properties.Items.Count)
        {
            string str = ((ChannelPaintStyle)Properties.Items[index]).GetDescription();
            Rectangle r = list.GetItemRectangle(index);
            Point p = new Point(r.Right, r.Top);
            p = list.PointToScreen(p);
            p.X -= parent.Left;
            p.Y -= parent.Top;
            if (prevPos != p)
            {
                tooltip.Show(str, parent, p);
                prevPos = p;
            }
        }
        else
        {
            // Outside every item, an empty string is shown, which replaces the previous
            // description.
            tooltip.Show(string.Empty, parent);
        }

    }
  }

  /// <summary>
  /// The view info's counterpart of the control's EditValue translation. It reads the channel from
  /// OwnerEdit, and when there is no channel it passes the style value through unchanged.
  /// </summary>
  internal class PaintStyleViewInfo : ComboBoxViewInfo
  {
    public PaintStyleViewInfo(RepositoryItem item) : base(item) 
    {
    }

    public override object EditValue
    {
      get { return base.EditValue; }
      set
      {
        if (value is ChannelPaintStyle)
        {
          ChannelPaintStyle style = (ChannelPaintStyle)value;
          SignalPropertiesTab.ChannelRefInfo info = OwnerEdit.EditValue as SignalPropertiesTab.ChannelRefInfo;
          if (info != null)
          {
            info.PaintStyle = style;
            value = info;
          }
        }
        base.EditValue = value;
      }
    }
  }

  /// <summary>
  /// The painter used for the closed editor. It replaces the text drawing with the symbol of the
  /// channel's current style.
  /// </summary>
  internal class PaintStyleEditPainter : ButtonEditPainter
  {
    protected override void DrawText(ControlGraphicsInfoArgs info) {
      ComboBoxViewInfo vi = info.ViewInfo as ComboBoxViewInfo;
      if (vi == null) return;

      Rectangle r = vi.ClientRect;
      SignalPropertiesTab.ChannelRefInfo channel = vi.EditValue as SignalPropertiesTab.ChannelRefInfo;

      // With no channel, draws the analog Line symbol in blue on white.
      if (channel == null)
      {
          RepositoryItemPaintStyleComboEdit.PaintItem(
              info.Graphics,
              r,
              Color.Blue,
              Color.White,
              ChannelPaintStyle.Line,
              false);
          return;
      }
      RepositoryItemPaintStyleComboEdit.PaintItem(
          info.Graphics,
          r,
          channel.GetColor(),
          SignalPropertiesTab.ChannelRefInfo.BackgroundColor,
          channel.PaintStyle,
          channel.IsDigital());
  }
  }

}
