// Stand-in for the DevExpress XtraGrid banded views (BandedGridView, AdvBandedGridView, GridBand, BandedGridColumn): own code written from the callers in this tree.
// Bands group columns under a caption; the columns are shown in band order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.BandedGrid.ViewInfo;

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public class BandedGridView : GridView
    {
        public BandedGridView() { Bands = new GridBandCollection(this, null); }
        public BandedGridView(GridControl ownerGrid) : this() { GridControl = ownerGrid; }

        protected override string ViewName => "BandedGridView";
        public GridBandCollection Bands { get; }
        public new BandedGridColumnCollection Columns => (BandedGridColumnCollection)base.Columns;
        public event BandEventHandler BandWidthChanged;
        internal void OnBandWidthChanged(GridBand band) => BandWidthChanged?.Invoke(this, new BandEventArgs(band));
        internal protected override GridColumn CreateColumn() => new BandedGridColumn();
        internal override GridColumnCollection CreateColumnCollection() => new BandedGridColumnCollection(this);

        // Bands in display order, children before the next sibling.
        internal IEnumerable<GridBand> AllBands()
        {
            var l = new List<GridBand>();
            void Walk(GridBandCollection c) { foreach (GridBand b in c) { l.Add(b); Walk(b.Children); } }
            Walk(Bands);
            return l;
        }

        public new BandedGridHitInfo CalcHitInfo(Point pt)
        {
            // Here Band comes only from the hit column's OwnerBand, so a point over a band header
            // gives no band. DevExpress reports the band whose header is under the point.
            GridHitInfo hi = base.CalcHitInfo(pt);
            return new BandedGridHitInfo(hi) { Band = (hi.Column as BandedGridColumn)?.OwnerBand };
        }

        public new BandedGridViewInfo GetViewInfo()
        {
            var vi = new BandedGridViewInfo(this, base.GetViewInfo());
            foreach (GridBand b in AllBands())
            {
                if (!b.Visible) continue;
                Rectangle r = Rectangle.Empty;
                foreach (GridColumnInfoArgs ca in vi.ColumnsInfo)
                    if (ca.Column is BandedGridColumn bc && bc.OwnerBand != null && (bc.OwnerBand == b || bc.OwnerBand.IsChildOf(b)))
                        r = r.IsEmpty ? ca.Bounds : Rectangle.Union(r, ca.Bounds);
                if (!r.IsEmpty) vi.BandsInfo.Add(new GridBandInfoArgs(b, new Rectangle(r.Left, vi.ViewRects.BandPanel.Top, r.Width, vi.ViewRects.BandPanel.Height)));
            }
            return vi;
        }
    }

    public delegate void BandEventHandler(object sender, BandEventArgs e);
    public class BandEventArgs : EventArgs
    {
        public BandEventArgs(GridBand band) { Band = band; }
        public GridBand Band { get; }
    }

    public class AdvBandedGridView : BandedGridView
    {
        public AdvBandedGridView() { }
        public AdvBandedGridView(GridControl ownerGrid) : base(ownerGrid) { }
        protected override string ViewName => "AdvBandedGridView";
    }

    public class BandedGridColumn : GridColumn
    {
        GridBand ownerBand;
        public int RowIndex { get; set; }
        public int RowCount { get; set; } = 1;
        public GridBand OwnerBand
        {
            get => ownerBand;
            set { if (ownerBand == value) return; ownerBand?.Columns.Remove(this); ownerBand = value; value?.Columns.Add(this); }
        }
        internal void SetOwner(GridBand band) => ownerBand = band;
    }

    public class BandedGridColumnCollection : GridColumnCollection
    {
        public BandedGridColumnCollection(BandedGridView view) : base(view) { }
        public new BandedGridColumn this[int index] => (BandedGridColumn)base[index];
        public new BandedGridColumn this[string fieldName] => (BandedGridColumn)base[fieldName];
        public new BandedGridColumn Add() => (BandedGridColumn)base.Add();
        public new BandedGridColumn AddField(string fieldName) => (BandedGridColumn)base.AddField(fieldName);
        public new BandedGridColumn AddVisible(string fieldName) => (BandedGridColumn)base.AddVisible(fieldName);
        public new BandedGridColumn AddVisible(string fieldName, string caption) => (BandedGridColumn)base.AddVisible(fieldName, caption);
        public new BandedGridColumn ColumnByFieldName(string fieldName) => (BandedGridColumn)base.ColumnByFieldName(fieldName);
        public new BandedGridColumn ColumnByName(string name) => (BandedGridColumn)base.ColumnByName(name);
    }

    public class GridBand : System.ComponentModel.Component
    {
        string caption = "";
        bool visible = true;
        public GridBand() { Columns = new GridBandColumnCollection(this); Children = new GridBandCollection(null, this); }

        public string Name { get; set; } = "";
        public object Tag { get; set; }
        public string Caption { get => caption; set { caption = value ?? ""; View?.LayoutChanged(); } }
        public string ToolTip { get; set; }
        public bool Visible { get => visible; set { visible = value; foreach (BandedGridColumn c in Columns) c.Visible = value; } }
        public int VisibleIndex { get => Collection == null ? -1 : Collection.IndexOf(this); set { if (Collection != null && value >= 0) Collection.MoveTo(value, this); } }
        public int Index => Collection?.IndexOf(this) ?? -1;
        int width = 75;
        public int Width { get => width; set { if (width == value) return; width = value; View?.OnBandWidthChanged(this); } }
        public int MinWidth { get; set; } = 10;
        public int RowCount { get; set; } = 1;
        public bool Fixed { get; set; }
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public OptionsBand OptionsBand { get; } = new OptionsBand();
        public GridBandColumnCollection Columns { get; }
        public GridBandCollection Children { get; }
        public GridBandCollection Collection { get; internal set; }
        public GridBand ParentBand => Collection?.OwnerBand;
        public bool HasChildren => Children.Count > 0;
        public BandedGridView View => Collection?.View ?? ParentBand?.View;

        internal bool IsChildOf(GridBand band) { for (GridBand p = ParentBand; p != null; p = p.ParentBand) if (p == band) return true; return false; }
        public override string ToString() => Caption;
    }

    public class OptionsBand
    {
        public bool AllowHotTrack { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowPress { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool ShowCaption { get; set; } = true;
        public bool FixedWidth { get; set; }
    }

    public class GridBandCollection : CollectionBase, IEnumerable<GridBand>
    {
        readonly BandedGridView view;
        internal GridBandCollection(BandedGridView view, GridBand ownerBand) { this.view = view; OwnerBand = ownerBand; }
        public GridBand OwnerBand { get; }
        public BandedGridView View => view ?? OwnerBand?.View;
        public GridBand this[int index] => (GridBand)List[index];
        public GridBand this[string name] { get { foreach (GridBand b in List) if (b.Name == name) return b; return null; } }
        public GridBand Add() { var b = new GridBand(); Add(b); return b; }
        public GridBand Add(GridBand band) { List.Add(band); return band; }
        public void AddRange(GridBand[] bands) { foreach (GridBand b in bands) Add(b); }
        public void Remove(GridBand band) => List.Remove(band);
        public bool Contains(GridBand band) => List.Contains(band);
        public int IndexOf(GridBand band) => List.IndexOf(band);
        public void MoveTo(int newIndex, GridBand band)
        {
            if (!List.Contains(band)) return;
            InnerList.Remove(band);
            InnerList.Insert(Math.Max(0, Math.Min(newIndex, InnerList.Count)), band);
            View?.LayoutChanged();
        }
        protected override void OnInsertComplete(int index, object value) { ((GridBand)value).Collection = this; View?.LayoutChanged(); }
        protected override void OnRemoveComplete(int index, object value) { ((GridBand)value).Collection = null; View?.LayoutChanged(); }
        IEnumerator<GridBand> IEnumerable<GridBand>.GetEnumerator() { foreach (GridBand b in List) yield return b; }
    }

    public class GridBandColumnCollection : CollectionBase, IEnumerable<BandedGridColumn>
    {
        internal GridBandColumnCollection(GridBand band) { Band = band; }
        public GridBand Band { get; }
        public BandedGridColumn this[int index] => (BandedGridColumn)List[index];
        public void Add(BandedGridColumn column) { if (!List.Contains(column)) List.Add(column); }
        public void AddRange(BandedGridColumn[] columns) { foreach (BandedGridColumn c in columns) Add(c); }
        public void Remove(BandedGridColumn column) => List.Remove(column);
        public bool Contains(BandedGridColumn column) => List.Contains(column);
        public int IndexOf(BandedGridColumn column) => List.IndexOf(column);
        protected override void OnInsertComplete(int index, object value)
        {
            var c = (BandedGridColumn)value;
            if (c.OwnerBand != null && c.OwnerBand != Band) c.OwnerBand.Columns.Remove(c);
            c.SetOwner(Band);
        }
        protected override void OnRemoveComplete(int index, object value) { if (((BandedGridColumn)value).OwnerBand == Band) ((BandedGridColumn)value).SetOwner(null); }
        IEnumerator<BandedGridColumn> IEnumerable<BandedGridColumn>.GetEnumerator() { foreach (BandedGridColumn c in List) yield return c; }
    }
}

namespace DevExpress.XtraGrid.Views.BandedGrid.ViewInfo
{
    public class BandedGridHitInfo : GridHitInfo
    {
        internal BandedGridHitInfo(GridHitInfo hi)
        {
            View = hi.View; HitPoint = hi.HitPoint; HitTest = hi.HitTest; RowHandle = hi.RowHandle; Column = hi.Column;
        }
        public new GridBand Band { get => base.Band; internal set => base.Band = value; }
    }

    public class BandedGridViewInfo : GridViewInfo
    {
        internal BandedGridViewInfo(BandedGridView view, GridViewInfo from) : base(view)
        {
            RowsInfo.AddRange(from.RowsInfo);
            ColumnsInfo.AddRange(from.ColumnsInfo);
            var r = from.ViewRects;
            ViewRects.Bounds = r.Bounds; ViewRects.Client = r.Client; ViewRects.ColumnPanel = r.ColumnPanel; ViewRects.Rows = r.Rows;
            ViewRects.EmptyRows = r.EmptyRows; ViewRects.IndicatorWidth = r.IndicatorWidth; ViewRects.ColumnTotalWidth = r.ColumnTotalWidth; ViewRects.ColumnPanelWidth = r.ColumnPanelWidth;
            // The band panel gets zero height in this stub, so BandRowHeight is always 0 and every
            // band rectangle built by GetViewInfo is flat. DevExpress draws a row of band headers
            // above the column headers.
            ViewRects.BandPanel = new Rectangle(r.ColumnPanel.Left, r.ColumnPanel.Top, r.ColumnPanel.Width, 0);
        }
        public new BandedGridView View => (BandedGridView)base.View;
        public GridBandInfoCollection BandsInfo { get; } = new GridBandInfoCollection();
        public int BandRowHeight => ViewRects.BandPanel.Height;
    }

    public class GridBandInfoCollection : List<GridBandInfoArgs>
    {
        public GridBandInfoArgs this[GridBand band] => Find(b => b.Band == band);
    }

    public class GridBandInfoArgs : DevExpress.Utils.Drawing.StyleObjectInfoArgs
    {
        public GridBandInfoArgs(GridBand band, Rectangle bounds) : base(null, bounds, band.AppearanceHeader) { Band = band; }
        public GridBand Band { get; }
        public string Caption => Band.Caption;
    }
}
