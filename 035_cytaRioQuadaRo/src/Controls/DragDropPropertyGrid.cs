/*
 * A PropertyGrid that accepts drag and drop and reports which property row the drop landed on.
 * While the drag is over the grid, it finds the row under the cursor and sets the drag effect,
 * asking the optional PropertySupported callback first. On drop it raises DropOnProperty with the
 * Tag of that row's LocalizedPropertyDescriptorBase. Rows are found by reading the grid's inner
 * view control and its non-public fields (scrollBar, cachedRowHeight, allGridEntries) through
 * reflection, then turning the cursor's Y offset into a row index.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace cytaRio.Shared.Gui.Controls
{
  /// <summary>
  /// Raised with the Tag of the row's LocalizedPropertyDescriptorBase when a drop lands on such a
  /// row.
  /// </summary>
  public delegate void PropertyDropHandler(DragEventArgs drgevent, object tag);
  /// <summary>
  /// Lets the owner accept or refuse a drag per row; returning false shows no drop effect for that
  /// row.
  /// </summary>
  public delegate bool PropertySupportedHandler(object tag, DragEventArgs drgevent);
      

  public class DragDropPropertyGrid : PropertyGrid
  {
    public event PropertyDropHandler DropOnProperty;

    /// <summary>
    /// A plain field, not an event; while it is null every row under the cursor accepts the drag.
    /// </summary>
    public PropertySupportedHandler PropertySupported;

    public DragDropPropertyGrid()
      : base()
    {
      // Without AllowDrop the control raises none of the drag events overridden below.
      AllowDrop = true;
    }

    protected override void OnDragEnter(DragEventArgs drgevent)
    {
      base.OnDragEnter(drgevent);

      UpdateDragDropEffect(drgevent);
    }

    protected override void OnDragOver(DragEventArgs drgevent)
    {
      base.OnDragOver(drgevent);

      UpdateDragDropEffect(drgevent);
    }

    private void UpdateDragDropEffect(DragEventArgs drgevent)
    {
      bool bEnabled = false;

      // drgevent.X and Y are screen coordinates; GetGridItem converts them to client coordinates
      // itself.
      GridItem item = GetGridItem(new Point(drgevent.X, drgevent.Y));
      if (item != null)
      {
        // Rows whose descriptor is not a LocalizedPropertyDescriptorBase are refused only when a
        // callback is set.
        if (PropertySupported != null)
        {
          LocalizedPropertyDescriptorBase ipd = item.PropertyDescriptor as LocalizedPropertyDescriptorBase;
          if (ipd != null && PropertySupported(ipd.Tag, drgevent))
          {
            bEnabled = true;
          }
        }
        else
          bEnabled = true;
      }

      // Offers whatever effect the drag source allows instead of picking one.
      drgevent.Effect = bEnabled ? drgevent.AllowedEffect : DragDropEffects.None;
    }

    protected override void OnDragDrop(DragEventArgs drgevent)
    {
      base.OnDragDrop(drgevent);

      if (GetPropertyGridView(this) == null)
      {
        return;
      }

      GridItem item = GetGridItem(new Point(drgevent.X, drgevent.Y));
      if (item == null)
      {
        return;
      }
      if (item.PropertyDescriptor == null)
      {
        return;
      }

      // Drops on rows with other descriptor types, or with no subscriber, are ignored.
      LocalizedPropertyDescriptorBase prop = item.PropertyDescriptor as LocalizedPropertyDescriptorBase;
      if (prop != null)
      {
        if (DropOnProperty != null)
        {
          DropOnProperty(drgevent, prop.Tag);
        }
      }
    }

    #region reflection to get grid items

    /// <summary>
    /// Returns null when the view control, its entry list or its scroll bar cannot be found.
    /// </summary>
    private GridItem GetGridItem(Point p)
    {
      object obj = GetPropertyGridView(this);
      if (obj == null)
      {
        return null;
      }
      GridItemCollection all = GetAllGridEntries(obj);
      if (all == null)
      {
        return null;
      }
      int top = GetTop(obj);
      int cache = GetCachedRowHeight(obj);
      VScrollBar sc = GetVScrollBar(obj);
      if (sc == null)
      {
        return null;
      }

      // sc.Value is the number of rows scrolled off the top, added to the visible row index.
      return GetItemAtPoint(all, top, cache, sc.Value, PointToClient(p));
    }

    private VScrollBar GetVScrollBar(object propertyGridView)
    {
      // get the vertical scroll bar
      return (VScrollBar) (propertyGridView.GetType().GetField("scrollBar", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(propertyGridView));
    } 

    // reflection
    private int GetCachedRowHeight(object propertyGridView)
    {
      // get the private field 'cachedrowheight'.
      return (int) (propertyGridView.GetType().GetField("cachedRowHeight", BindingFlags.Instance | BindingFlags.NonPublic)).GetValue(propertyGridView);
    }

    // property
    private int GetTop(object propertyGridView)
    {
      // Top is the view's offset inside the grid, so subtracting it makes Y relative to the first
      // visible row.
      return ((Control) propertyGridView).Top;
    }

    // reflection
    private object GetPropertyGridView(PropertyGrid propertyGrid)
    {
      foreach(Control c in propertyGrid.Controls)
      {
        // Matched by type name because the view type is not public.
        if (c.GetType().Name=="PropertyGridView")
        {
          return c;
        }
      }
      return null;
    }

    private GridItem GetItemAtPoint(GridItemCollection items, int top, int itemHeight, int scrollItems, Point pt)
    {
      // Each row takes cachedRowHeight plus one pixel; with top 30, height 16 and pt.Y 100,
      // (70)/17 = 4, plus 2 scrolled rows gives index 6.
      int itemIndex = (pt.Y - top) / (itemHeight + 1);
      itemIndex += scrollItems;
      // Points below the last row, e.g. index 12 in a list of 10, yield null.
      if (itemIndex < 0 || itemIndex >= items.Count)
      {
        return null;
      }
      return items[itemIndex];
    }


    private GridItemCollection GetAllGridEntries(object propertyGridView)
    {
      // The collection holds all rows, scrolled-out ones included, which is why the scroll offset
      // is added to the index.
      return (GridItemCollection) (propertyGridView.GetType()).GetField("allGridEntries", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(propertyGridView);
    }
    #endregion reflection to get grid items

  }
}
