/*
 * Draws one filled rectangle over a diagram, with its four edges taken from four live values, and
 * reports the data channels those values read. The constructor binds each value to the view's
 * provider and builds the fill brush once. Each time step, AdvanceTime refreshes the four values
 * and invalidates the chart. The next Paint then rebuilds the rectangle from the current values
 * and the axis scales, and fills it. Dispose releases the brush and unbinds the four values from
 * the same provider they were bound to in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View.Utility;

namespace FlexibleDiagram {
    /// <summary>
    /// A region item placed on the chart's X and value axes; its geometry lives in the shared
    /// settings object and its pixel rectangle is recomputed on every paint.
    /// </summary>
    class ItemRegion : IItem, IDisposable {
        /// <summary>
        /// Default display name for new regions, taken from the localized resources.
        /// </summary>
        public static string InitialName = Properties.Resources.Region;

        Manager manager;
        ItemRegionSettings settings;
        DynValue dynLeft;
        DynValue dynRight;
        DynValue dynTop;
        DynValue dynBottom;
        /// <summary>
        /// Pixel rectangle from the last CreateRectangle call; valid only for the paint that built
        /// it.
        /// </summary>
        Rectangle regionRectangle;
        /// <summary>
        /// Built once in the constructor, so a later change to settings.Color or settings.Intensity
        /// does not reach the brush.
        /// </summary>
        SolidBrush brush;
        public ItemRegion( Manager manager, ItemRegionSettings settings ) {
            this.manager = manager;
            this.settings = settings;

            dynLeft = new DynValue();
            dynRight = new DynValue();
            dynTop = new DynValue();
            dynBottom = new DynValue();
            // Each value is bound to the view provider here and unbound from that same provider in
            // Dispose; the two must stay paired.
            dynLeft.ApplyConfiguration( settings.DynLeft, manager.View.Provider, null );
            dynRight.ApplyConfiguration( settings.DynRight, manager.View.Provider, null );
            dynTop.ApplyConfiguration( settings.DynTop, manager.View.Provider, null );
            dynBottom.ApplyConfiguration( settings.DynBottom, manager.View.Provider, null );
            // Intensity is a percentage turned into an alpha byte with integer math: Intensity 40
            // gives 255*40/100 = 102. Color.FromArgb throws when the alpha falls outside 0..255,
            // so Intensity must stay within 0..100.
            brush = new SolidBrush( Color.FromArgb( 255*settings.Intensity / 100, settings.Color ) );
        }

        /// <summary>
        /// Returns a copy, so a caller can edit it without changing the live item.
        /// </summary>
        public ItemRegionSettings CreateSettings() {
            return (ItemRegionSettings)settings.Clone();
        }

        /// <summary>
        /// Maps the four values to pixels through the axis scales. With a bottom base alignment the
        /// X axis runs horizontally and the value axis vertically; otherwise the two swap roles.
        /// Each pair of values is ordered by the axis's Flipped flag so that the chosen edge is the
        /// one nearest the origin, and Math.Abs keeps width and height non-negative whichever order
        /// the values come in.
        /// </summary>
        void CreateRectangle( Graphics gfx ) {
            int top, left, width, height;
            if ( manager.LayoutManager.BaseAlign == Align.Bottom ) {
                // Without BindToTicks the region spans the whole clip width, starting at 0 rather
                // than at ClipBounds.X.
                if ( settings.BindToTicks ) {
                    if ( manager.AbManager.Axes[settings.XAxis].Flipped ) {
                        // Example, unflipped axis: left 10 and right 20 mapping to pixels 50 and
                        // 150 give left 50 and width |150 - 50| = 100. Swapping the two values
                        // selects the else branch and gives the same rectangle.
                        if ( dynLeft.CurrentValue <= dynRight.CurrentValue ) {
                            left = manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel( dynRight.CurrentValue );
                            width = Math.Abs( manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel( dynLeft.CurrentValue ) - left );
                        } else {
                            left = manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel( dynLeft.CurrentValue );
                            width = Math.Abs( manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel( dynRight.CurrentValue ) - left );
                        }
                    } else {
                        if ( dynLeft.CurrentValue <= dynRight.CurrentValue ) {
                            left = manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel( dynLeft.CurrentValue );
                            width = Math.Abs( manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel( dynRight.CurrentValue ) - left );
                        } else {
                            left = manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel( dynRight.CurrentValue );
                            width = Math.Abs( manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel( dynLeft.CurrentValue ) - left );
                        }
                    }
                } else {
                    left = 0;
                    width = (int)gfx.ClipBounds.Width;
                }
                // FullHeight ignores the top and bottom values and covers the whole clip height.
                if ( settings.FullHeight ) {
                    top = 0;
                    height = (int)gfx.ClipBounds.Height;
                } else {
                    if ( manager.AcManager.ValueAxes[settings.YAxis].Flipped ) {
                        if ( dynBottom.CurrentValue <= dynTop.CurrentValue ) {
                            top = manager.AcManager.ValueAxes[settings.YAxis].CurrentScale.TransformToPixel( dynBottom.CurrentValue );
                            height = Math.Abs( manager.AcManager.ValueAxes[settings.YAxis].CurrentScale.TransformToPixel( dynTop.CurrentValue ) - top );
                        } else {
                            top = manager.AcManager.ValueAxes[settings.YAxis].CurrentScale.TransformToPixel( dynTop.CurrentValue );
                            height = Math.Abs( manager.AcManager.ValueAxes[settings.YAxis].CurrentScale.TransformToPixel( dynBottom.CurrentValue ) - top );
                        }
                    } else {
                        // Example, unflipped value axis: bottom 0 and top 100 mapping to pixels
                        // 220 and 20 give top 20 and height |220 - 20| = 200.
                        if ( dynBottom.CurrentValue <= dynTop.CurrentValue ) {
                            top = manager.AcManager.ValueAxes[settings.YAxis].CurrentScale.TransformToPixel( dynTop.CurrentValue );
                            height = Math.Abs( manager.AcManager.ValueAxes[settings.YAxis].CurrentScale.TransformToPixel( dynBottom.CurrentValue ) - top );
                        } else {
                            top = manager.AcManager.ValueAxes[settings.YAxis].CurrentScale.TransformToPixel( dynBottom.CurrentValue );
                            height = Math.Abs( manager.AcManager.ValueAxes[settings.YAxis].CurrentScale.TransformToPixel( dynTop.CurrentValue ) - top );
                        }
                    }
                }
            } else {
                // Rotated layout: here FullHeight spans the clip width, because the value axis
                // runs horizontally in this layout.
                if ( settings.FullHeight ) {
                    left = 0;
                    width = (int)gfx.ClipBounds.Width;
                } else {
                    // The flip test is inverted here compared with the vertical case, because in
                    // this layout the value axis's low end belongs at the left edge.
                    if ( !manager.AcManager.ValueAxes[settings.YAxis].Flipped ) {
                        if ( dynBottom.CurrentValue <= dynTop.CurrentValue ) {
                            left = manager.AcManager.ValueAxes[settings.YAxis].CurrentScale.TransformToPixel( dynBottom.CurrentValue );
                            width = Math.Abs( manager.AcManager.ValueAxes[settings.YAxis].CurrentScale.TransformToPixel( dynTop.CurrentValue ) - left );
                        } else {
                            left = manager.AcManager.ValueAxes[settings.YAxis].CurrentScale.TransformToPixel( dynTop.CurrentValue );
                            width = Math.Abs( manager.AcManager.ValueAxes[settings.YAxis].CurrentScale.TransformToPixel( dynBottom.CurrentValue ) - left );
                        }
                    } else {
                        if ( dynBottom.CurrentValue <= dynTop.CurrentValue ) {
                            left = manager.AcManager.ValueAxes[settings.YAxis].CurrentScale.TransformToPixel( dynTop.CurrentValue );
                            width = Math.Abs( manager.AcManager.ValueAxes[settings.YAxis].CurrentScale.TransformToPixel( dynBottom.CurrentValue ) - left );
                        } else {
                            left = manager.AcManager.ValueAxes[settings.YAxis].CurrentScale.TransformToPixel( dynBottom.CurrentValue );
                            width = Math.Abs( manager.AcManager.ValueAxes[settings.YAxis].CurrentScale.TransformToPixel( dynTop.CurrentValue ) - left );
                        }
                    }
                }
                // The X axis now drives top and height, and BindToTicks off spans the whole clip
                // height.
                if ( settings.BindToTicks ) {
                    if ( !manager.AbManager.Axes[settings.XAxis].Flipped ) {
                        if ( dynLeft.CurrentValue <= dynRight.CurrentValue ) {
                            top = manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel( dynRight.CurrentValue );
                            height = Math.Abs( manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel( dynLeft.CurrentValue ) - top );
                        } else {
                            top = manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel( dynLeft.CurrentValue );
                            height = Math.Abs( manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel( dynRight.CurrentValue ) - top );
                        }
                    } else {
                        if ( dynLeft.CurrentValue <= dynRight.CurrentValue ) {
                            top = manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel( dynLeft.CurrentValue );
                            height = Math.Abs( manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel( dynRight.CurrentValue ) - top );
                        } else {
                            top = manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel( dynRight.CurrentValue );
                            height = Math.Abs( manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel( dynLeft.CurrentValue ) - top );
                        }
                    }
                } else {
                    top = 0;
                    height = (int)gfx.ClipBounds.Height;
                }
            }
            regionRectangle = new Rectangle( left, top, width, height );
        }

        #region IItem Members

        public Manager Manager {
            get { return manager; }
        }

        /// <summary>
        /// Regions take no color from the pool: the index is always 0 and the setter ignores its
        /// value.
        /// </summary>
        public int ColorIndex {
            get { return 0; }
            set { }
        }

        public int DrawPosition {
            get { return settings.DrawPosition; }
        }

        public string Name {
            get { return settings.Name; }
        }

        public bool IsActive() {
            return true;
        }

        /// <summary>
        /// Draws only for zIndex 0 or below, so a region painted in several passes is filled only
        /// once. The rectangle is rebuilt before filling because values and scales may have moved
        /// since the last paint.
        /// </summary>
        public void Paint( Graphics gfx, int zIndex ) {
            if ( zIndex > 0 ) {
                return; // kan maar 1 kant uit!
            }
            CreateRectangle( gfx );
            gfx.FillRectangle( brush, regionRectangle );
        }

        public void Paint( IntPtr hdc, int zIndex ) {
        }

        /// <summary>
        /// Wraps the settings in a Region element; reading it back is left to the settings class.
        /// </summary>
        public void SaveToXml( IViewHost3 viewHost, XmlTextWriter xmlOut ) {
            xmlOut.WriteStartElement( "Region" );
            settings.SaveToXml( xmlOut );
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Refreshes all four edges from the new time data, then invalidates the chart so the next
        /// Paint uses the new CurrentValue of each.
        /// </summary>
        public void AdvanceTime( AdvanceInfo[] advanceInfos ) {
            dynRight.UpdateValue( advanceInfos );
            dynLeft.UpdateValue( advanceInfos );
            dynTop.UpdateValue( advanceInfos );
            dynBottom.UpdateValue( advanceInfos );
            manager.Chart.Invalidate();
        }

        /// <summary>
        /// XAxis and YAxis write straight into the shared settings, and the next paint uses them.
        /// </summary>
        public int XAxis {
            get { return settings.XAxis; }
            set { settings.XAxis = value; }
        }

        public int YAxis {
            get { return settings.YAxis; }
            set { settings.YAxis = value; }
        }

        public bool LicenseRequired {
            get { return false; }
        }

        #endregion IItem Members

        #region IDisposable Members

        /// <summary>
        /// Each value is unbound from the provider it was configured with; the null checks allow
        /// Dispose on a partly built item.
        /// </summary>
        public void Dispose() {
            if ( brush != null )
                brush.Dispose();
            if ( dynRight != null )
                dynRight.Remove( manager.View.Provider );
            if ( dynLeft != null )
                dynLeft.Remove( manager.View.Provider );
            if ( dynTop != null )
                dynTop.Remove( manager.View.Provider );
            if ( dynBottom != null )
                dynBottom.Remove( manager.View.Provider );
        }

        #endregion IDisposable Members

        /// <summary>
        /// Appends the channel id of each value that has one, in the order bottom, top, left,
        /// right. It neither clears the list nor skips ids already present, so a channel used by
        /// two edges is added twice.
        /// </summary>
        public void GetChannels( List<string> channels ) {
            if ( !string.IsNullOrEmpty( dynBottom.ChannelId ) ) {
                channels.Add( dynBottom.ChannelId );
            }
            if ( !string.IsNullOrEmpty( dynTop.ChannelId ) ) {
                channels.Add( dynTop.ChannelId );
            }
            if ( !string.IsNullOrEmpty( dynLeft.ChannelId ) ) {
                channels.Add( dynLeft.ChannelId );
            }
            if ( !string.IsNullOrEmpty( dynRight.ChannelId ) ) {
                channels.Add( dynRight.ChannelId );
            }
        }
    }
}
