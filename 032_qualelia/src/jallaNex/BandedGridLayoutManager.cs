/*
 * Saves the band layout of a DevExpress banded grid view under a named profile entry and restores
 * it from there. The constructor records each captioned top-level band as the default layout and
 * applies any stored layout. It then hooks the width, drop and mouse events, so later changes are
 * written back at once. A stored entry is a version string followed by one serialized BandLayout
 * tree per captioned top-level band; a version mismatch or any unreadable entry leaves the grid as
 * it is. A right-click menu lets the user toggle band visibility or reset to the defaults, and
 * Detach unhooks the events and restores those defaults.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.BandedGrid;

namespace jallaNex
{
    class BandedGridLayoutManager
    {
        #region Class Member
        /// <summary>
        /// Supplies the menu that OnMouseUp fills; the shorter constructor passes a
        /// DefaultContextHandler.
        /// </summary>
        iomdi contextMenu;

        /// <summary>
        /// Written as the first profile entry; LoadLayout ignores a stored layout whose first entry
        /// differs, so raising this number discards layouts saved for an older band set.
        /// </summary>
        int layoutVersion;
        BandedGridView bandedGridView;
        string profileName;
        /// <summary>
        /// Recorded before any stored layout is applied, so it holds the designed layout; Reset and
        /// Detach reapply it.
        /// </summary>
        List<BandLayout> defaultBands;
        #endregion Class Member

        #region Constructor
        public BandedGridLayoutManager(BandedGridView bandedGridView, string profileName, int layoutVersion) : this(bandedGridView, profileName, layoutVersion, new DefaultContextHandler()) {}

        public BandedGridLayoutManager(BandedGridView bandedGridView, string profileName, int layoutVersion, iomdi contextMenu)
        {
            this.bandedGridView = bandedGridView;
            this.layoutVersion = layoutVersion;
            this.profileName = profileName;
            this.contextMenu = contextMenu;

            defaultBands = new List<BandLayout>(bandedGridView.Bands.Count);

            // Only captioned top-level bands are recorded, matching what WriteLayout saves; child
            // bands are captured inside their parent's BandLayout.
            foreach (GridBand band in bandedGridView.Bands)
            {
                if (band.Caption.Length > 0)
                {
                    defaultBands.Add(new BandLayout(band) );
                }
            }

            // Loading comes after the defaults are recorded, so they reflect the designed layout,
            // and before the handlers are attached, so events raised while the stored layout is
            // applied do not reach WriteLayout.
            LoadLayout();

            bandedGridView.BandWidthChanged += OnBandWidthChanged;
            bandedGridView.DragObjectDrop   += OnDragObjectDrop;
            bandedGridView.MouseUp          += OnMouseUp;
        }
        #endregion Constructor

        #region Public Method
        /// <summary>
        /// The stored profile is left as is, so the next manager for the same profile loads it
        /// again.
        /// </summary>
        public void Detach()
        {
            bandedGridView.BandWidthChanged -= OnBandWidthChanged;
            bandedGridView.DragObjectDrop   -= OnDragObjectDrop;
            bandedGridView.MouseUp          -= OnMouseUp;

            foreach (var band in defaultBands)
                band.Apply();
        }
        #endregion Public Method

        #region Properties

        /// <summary>ProfileName</summary>
        public string ProfileName
        {
            get { return profileName; }
        }

        #endregion Properties

        #region Public
        /// <summary>load layout from profile</summary>
        public void LoadLayout()
        {
            string[] bandsString = qualelia.Utility.Profiler.ReadProfileMultiString("BandedGridLayout", profileName);

            // Example: with layoutVersion 3, a stored list starting with "2" is ignored and the
            // grid keeps its current layout.
            if (bandsString == null || bandsString.Length == 0 || bandsString[0] != layoutVersion.ToString())
                return;            

            // Entries are collected first and applied only once every one parses and binds, so a
            // single bad entry leaves the grid untouched rather than half restored.
            List<BandLayout> tempbands = new List<BandLayout>(bandsString.Length - 1);

            for(int i=1; i < bandsString.Length;i++)
            {
                BandLayout band = new BandLayout();
                if (!band.Parse(bandsString[i]))
                    return;                

                // Binds the parsed tree to live bands by name, recursively through the Band
                // setter; IsBound then rejects the load if any level has no band.
                band.Band = bandedGridView.Bands[band.Name];

                if (!IsBound(band))
                    return;

                tempbands.Add(band);
            }

            foreach (var band in tempbands)
                band.Apply();
        }

        /// <summary>save layout to profile</summary>
        public void SaveLayout()
        {
            WriteLayout();
        }
        #endregion Public

        #region Private

        /// <summary>
        /// Requires a band at this node and at every descendant; one unmatched child name fails the
        /// whole tree.
        /// </summary>
        private static bool IsBound(BandLayout layout)
        {
            if (layout.Band == null)
                return false;
            foreach (var child in layout.Children)
            {
                if (!IsBound(child))
                    return false;
            }
            return true;
        }

        //save layout to profile
        private void WriteLayout()
        {
            // Output mirrors what LoadLayout reads: the version first, then one tree per captioned
            // top-level band, taken from the bands' current state.
            List<string> bandstext = new List<string>(bandedGridView.Bands.Count+1);
            bandstext.Add(layoutVersion.ToString() );

            foreach (GridBand band in bandedGridView.Bands)
            {
                if (band.Caption.Length > 0)
                {
                    BandLayout item = new BandLayout(band);
                    bandstext.Add( item.Serialize() );
                }                
            }

            qualelia.Utility.Profiler.WriteProfileMultiString("BandedGridLayout", profileName, bandstext.ToArray());
        }

        /// <summary>
        /// Every width change rewrites the whole profile entry.
        /// </summary>
        private void OnBandWidthChanged(object sender, BandEventArgs e)
        {
            WriteLayout();
        }

        private void OnDragObjectDrop(object sender, DevExpress.XtraGrid.Views.Base.DragObjectDropEventArgs e)
        {
            // Only completed column drops are saved; cancelled drags and other dragged objects are
            // ignored.
            if (!e.Canceled && e.DragObject is DevExpress.XtraGrid.Columns.GridColumn)
            {
                WriteLayout();
            }
        }
        
        /// <summary>
        /// Rebuilds the menu on each right-click: a Columns submenu with one checked item per
        /// captioned band (nested for child bands), then a separator and Reset.
        /// </summary>
        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;

            var gridControl = bandedGridView.GridControl;
            if(!gridControl.IsFocused)
                gridControl.Focus();

            var muiItem = contextMenu.iomh;
            if (muiItem == null)
                return;
            // Items from the previous right-click are removed so entries never pile up.
            muiItem.Items.Clear();

            ToolStripMenuItem columnsMenu = new ToolStripMenuItem(iomf.ioma("Columns"));
            
            foreach (GridBand band in bandedGridView.Bands)
            {
                AddBandMenuItem(band, columnsMenu);
            }

            // With no captioned bands there is nothing to toggle, so no menu is shown.
            if (!columnsMenu.HasDropDownItems)
                return;

            columnsMenu.DropDownItems.Add(new ToolStripSeparator() );
            
            var resetMenu = new ToolStripMenuItem(iomf.ioma("Reset"), null, OnResetClick);
            // OnDropDownClosing checks for this tag to let the Reset item close the menu.
            resetMenu.Tag = "reset";
            columnsMenu.DropDownItems.Add(resetMenu);

            // Keeps the submenu open after a band is toggled, so several bands can be changed in
            // one visit.
            columnsMenu.DropDown.Closing += OnDropDownClosing;
                        
            muiItem.Items.Add(columnsMenu);
            muiItem.Tag = columnsMenu;

            if (muiItem.Items.Count > 0)
                muiItem.Show(gridControl.PointToScreen( new System.Drawing.Point(e.X, e.Y)));
        }

        private void AddBandMenuItem(GridBand band, ToolStripMenuItem menu)
        {
            // An uncaptioned band is skipped together with all its children.
            if (band == null || band.Caption.Length == 0)            
                return;
                    
            // Line breaks in the caption are flattened: "Tempe-\r\nrature" becomes "Temperature"
            // because the hyphenated break is removed first, and "Set\r\nPoint" becomes "Set
            // Point".
            ToolStripMenuItem item = new ToolStripMenuItem(band.Caption.Replace("-\r\n", "").Replace("\r\n"," "), null, OnBandMenuItemClick);
            item.Checked = band.Visible;
            // The tag carries the band to OnBandMenuItemClick.
            item.Tag = band;
            menu.DropDownItems.Add(item);   

            if (band.HasChildren)
            {
                // Each submenu level gets its own Closing handler so a toggle inside a nested menu
                // also keeps that menu open.
                item.DropDown.Closing += OnDropDownClosing;
                foreach(GridBand child in band.Children)
                    AddBandMenuItem(child, item);
            }
        }

        /// <summary>click event called when menu item was selected</summary>
        protected virtual void OnBandMenuItemClick(object sender, EventArgs e)
        {
            var menu = sender as ToolStripMenuItem;
            if (menu == null)
                return;

            var band = menu.Tag as GridBand;
            if (band == null)
                return;

            // Toggles visibility, updates the check mark and saves at once.
            band.Visible = !band.Visible;
            menu.Checked = band.Visible;

            WriteLayout();            
        }

        private void OnDropDownClosing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
            {
                var dd = ( (ToolStripDropDown) sender);
                // The closing event gives only a reason, so the clicked item is found from the
                // cursor position; only the item tagged "reset" lets the drop-down close.
                var item = dd.GetItemAt(dd.PointToClient(Cursor.Position));
                if (item != null && ("reset" == item.Tag as string) )
                {
                    e.Cancel = false;
                }
                else
                {
                    e.Cancel = true;
                }                                      
            }
        }

        /// <summary>click event called when Reset menu item was selected</summary>
        protected virtual void OnResetClick(object sender, EventArgs e)
        {
            // Removes the stored entry and reapplies the defaults; nothing is written here, so the
            // profile stays empty until the next change calls WriteLayout.
            qualelia.Utility.Profiler.DeleteValue("BandedGridLayout", profileName);

            foreach (var band in defaultBands)
                band.Apply();
        }

        #endregion Private

        #region Nested
        /// <summary>
        /// Recursive record of one band's name, width, visible index and children, with the text
        /// form "Name;Width;VisibleIndex;[child|child]".
        /// </summary>
        private class BandLayout
        {
            public string Name;
            public int Width;
            public int VisibleIndex;
            GridBand band;
            public List<BandLayout> Children;

            public BandLayout()
            {
                Children = new List<BandLayout>();
            }

            public BandLayout(GridBand band)
            {
                Name = band.Name;
                Width = band.Width;
                VisibleIndex = band.VisibleIndex;

                Band = band;

                Children = new List<BandLayout>(band.Children.Count);

                foreach (GridBand gridBand in band.Children)
                {
                    Children.Add(new BandLayout(gridBand) );
                }
            }

            public GridBand Band
            {
                get { return band; }
                // Assigning a band also binds each child record to the same-named child of that
                // band, all the way down the tree.
                set
                {
                    this.band = value;

                    if (band == null || band.Children == null || Children == null)
                        return;

                    foreach (var child in Children)
                    {
                        child.Band = band.Children[child.Name];
                    }
                }
            }

            /// <summary>
            /// Example: "Main;120;0;[A;60;0;[]|B;60;-1;[]]" gives Name "Main", Width 120 and
            /// VisibleIndex 0, and its bracket contents "A;60;0;[]|B;60;-1;[]" are split at the
            /// top-level "|" into two children. A missing ';', a non-integer number, missing
            /// brackets or a bad child returns false.
            /// </summary>
            public bool Parse(string text)
            {
                int pos = 0;
                int end = text.IndexOf(';', pos);
                if (end == -1)
                    return false;

                // The name ends at the first ';', so a name that contains ';' cannot be read back.
                Name = text.Substring(pos, end - pos);

                pos = end + 1;
                end = text.IndexOf(';', pos);
                if (end == -1)
                    return false;
                if (!int.TryParse(text.Substring(pos, end - pos), out Width))
                    return false;

                pos = end + 1;
                end = text.IndexOf(';', pos);
                if (end == -1)
                    return false;
                if (!int.TryParse(text.Substring(pos, end - pos), out VisibleIndex))
                    return false;

                // Everything after the third ';' must be a bracketed child list, which may be
                // "[]".
                var sub = text.Substring(end+1);
                if (!sub.StartsWith("[") || !sub.EndsWith("]"))
                    return false;

                sub = sub.Substring(1, sub.Length - 2);

                if (!string.IsNullOrEmpty(sub))
                {
                    pos = 0;
                    while(true)
                    {
                        end = IndexOfSeparator(sub, pos);
                        string s;
                        if (end == -1)
                            s = sub.Substring(pos);
                        else
                            s = sub.Substring(pos, end - pos);

                        BandLayout band = new BandLayout();
                        if (!band.Parse(s))
                            return false;

                        // Children are appended to the existing list, so each parse needs a fresh
                        // instance, as LoadLayout and this loop use.
                        Children.Add(band);

                        if (end == -1)
                            break;
                        pos = end + 1;
                    }
                }

                // An empty name fails even when the rest parsed.
                return (Name.Length > 0);
            }

            /// <summary>
            /// Tracks bracket depth so a '|' inside a nested child list is not taken as a
            /// separator; for "A;1;0;[C;1;0;[]|D;1;0;[]]|B;1;0;[]" it returns the index of the '|'
            /// after the closing "]".
            /// </summary>
            private static int IndexOfSeparator(string text, int start)
            {
                int depth = 0;
                for (int i = start; i < text.Length; i++)
                {
                    if (text[i] == '[')
                        depth++;
                    else if (text[i] == ']')
                        depth--;
                    else if (text[i] == '|' && depth == 0)
                        return i;
                }
                return -1;
            }

            /// <summary>
            /// Inverse of Parse; a band without children ends in "[]".
            /// </summary>
            public string Serialize()
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                sb.Append(Name);
                sb.Append(";");
                sb.Append(Width);
                sb.Append(";");
                sb.Append(VisibleIndex);
                sb.Append(";[");

                for(int i=0; i < Children.Count;i++)
                {
                    sb.Append(Children[i].Serialize() );

                    if (i != Children.Count - 1)
                        sb.Append("|");
                }

                sb.Append("]");
                     
                return sb.ToString();
            }

            /// <summary>
            /// A negative stored index hides the band; otherwise the band is moved within its
            /// parent's children, or within the view's top-level bands, when its position differs.
            /// Width is set in both cases, and each parent is applied before its children.
            /// </summary>
            public void Apply()
            {
                Band.Visible = VisibleIndex >= 0;

                if( Band.Visible && Band.VisibleIndex != VisibleIndex )
                    (Band.ParentBand != null ? Band.ParentBand.Children : Band.View.Bands).MoveTo(VisibleIndex, Band);
                
                Band.Width = Width;

                foreach (var band in Children)
                    band.Apply();
            }
        }
        #endregion Nested
    }
}
