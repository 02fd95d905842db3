/*
 * Caches GDI drawing objects per opaque color so painting code can ask for pens and brushes
 * without creating and freeing them each time. ResourceManager maps a color to a Resource, and
 * each Resource lazily creates native handles and managed pens and brushes, reusing them on later
 * calls. All cached objects live until Clear or Dispose deletes them, after which any handle or
 * pen handed out earlier must not be used.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using qualelia.View.Utility;

namespace FlexibleDiagram {
    /// <summary>
    /// Every object made by one Resource uses its color at full alpha; only the transparent managed
    /// brush applies its own alpha.
    /// </summary>
    class Resource : IDisposable {
        /// <summary>
        /// Default alpha for transparent brushes, 120 out of 255.
        /// </summary>
        const int alphaTrans = 120; // 47% Transparency

        /// <summary>
        /// Win32 COLORREF form of the color, with red in the low byte, then green, then blue: R
        /// 0x12, G 0x34, B 0x56 gives 0x563412.
        /// </summary>
        private int cr;
        private Color c;

        /// <summary>
        /// Native pens keyed by pen width; the parameterless NativePen stores under width 1, so it
        /// shares that entry with NativePen(1). The managed pens use the same keying.
        /// </summary>
        private Dictionary<int, IntPtr> hPens;
        private IntPtr hBrush;
        private Dictionary<int, Pen> pens;
        private Brush transBrush;
        private Brush opaqueBrush;
        public Resource( Color color ) {
            hPens = new Dictionary<int, IntPtr>();
            pens = new Dictionary<int, Pen>();

            c = Color.FromArgb( 255, color );
            cr = c.R | ( c.G << 8 ) | ( c.B << 16 );
            hBrush = IntPtr.Zero;

            transBrush = opaqueBrush = null;
        }

        /// <summary>
        /// Native handles must be freed with DeleteObject and managed objects with Dispose; this
        /// releases both kinds, plus the brushes only if they were created.
        /// </summary>
        public void Dispose() {
            foreach ( KeyValuePair<int, IntPtr> pair in hPens ) {
                qualelia.View.Utility.Gdi32.DeleteObject( pair.Value );
            }
            if ( hBrush != IntPtr.Zero ) {
                Gdi32.DeleteObject( hBrush );
            }
            foreach ( KeyValuePair<int, Pen> pair in pens ) {
                pair.Value.Dispose();
            }
            if ( transBrush != null ) {
                transBrush.Dispose();
            }
            if ( opaqueBrush != null ) {
                opaqueBrush.Dispose();
            }
        }

        public IntPtr NativePen() {
            IntPtr hPen;
            if ( !hPens.TryGetValue( 1, out hPen ) ) {
                hPen = Gdi32.CreatePen( (int)PS.PS_SOLID, 1, cr );
                hPens[1] = hPen;
            }
            return hPen;
        }
        public IntPtr NativePen( int penWidth ) {
            IntPtr hPen;
            if ( !hPens.TryGetValue( penWidth, out hPen ) ) {
                hPen = Gdi32.CreatePen( (int)PS.PS_SOLID, penWidth, cr );
                hPens[penWidth] = hPen;
            }
            return hPen;
        }

        public IntPtr NativeBrush() {
            if ( hBrush == IntPtr.Zero ) {
                hBrush = Gdi32.CreateSolidBrush( cr );
            }
            return hBrush;
        }
        public Pen ManagedPen() {
            Pen pen;
            if ( !pens.TryGetValue( 1, out pen ) ) {
                pen = new Pen( Color.FromArgb( 255, c ), 1 );
                pens[1] = pen;
            }
            return pen;
        }

        public Pen ManagedPen( int penWidth ) {
            Pen pen;
            if ( !pens.TryGetValue( penWidth, out pen ) ) {
                pen = new Pen( Color.FromArgb( 255, c ), penWidth );
                pens[penWidth] = pen;
            }
            return pen;
        }

        /// <summary>
        /// Each of the two brushes is created on first request and then reused. The transparent one
        /// takes the opacity of the call that creates it, and later calls get that same brush
        /// whatever opacity they pass.
        /// </summary>
        public Brush ManagedBrush( bool transparant, int opacity ) {
            if ( transparant ) {
                if ( transBrush == null )
                    transBrush = new SolidBrush( Color.FromArgb( opacity, c ) );
                return transBrush;
            } else {
                if ( opaqueBrush == null )
                    opaqueBrush = new SolidBrush( Color.FromArgb( 255, c ) );
                return opaqueBrush;
            }
        }

        public Brush ManagedBrush( bool transparant ) {
            return ManagedBrush( transparant, alphaTrans );
        }
    }
    class ResourceManager : IDisposable {
        bool allowTransparant; //http://stackoverflow.com/a/19844211
        /// <summary>
        /// Read by ManagedBrush: when false, transparent brush requests are turned into opaque
        /// ones.
        /// </summary>
        public bool AllowTransParant {
            get {
                return allowTransparant;
            }
            set {
                allowTransparant = value; // The transparent flag is used when printing and when the output goes to Visio/PowerPoint/Crystal Reports.
            }
        }
        Dictionary<Color, Resource> dict;
        public ResourceManager() {
            allowTransparant = true;
            dict = new Dictionary<Color, Resource>();
        }

        public void Dispose() {
            Clear();
        }

        /// <summary>
        /// Alpha is forced to 255 before lookup, so colors that differ only in alpha share one
        /// cache entry. The same step opens NativeBrush and both ManagedPen overloads.
        /// </summary>
        public IntPtr NativePen( Color color ) {
            if ( color.A != 255 ) {
                color = Color.FromArgb( 255, color );
            }
            Resource r;
            if ( dict.TryGetValue( color, out r ) ) {
                return r.NativePen();
            } else {
                r = new Resource( color );
                dict.Add( color, r );
                return r.NativePen();
            }
        }

        public IntPtr NativePen( Color color, int penWidth ) {
            if ( color.A != 255 ) {
                color = Color.FromArgb( 255, color );
            }
            Resource r;
            if ( dict.TryGetValue( color, out r ) ) {
                return r.NativePen( penWidth );
            } else {
                r = new Resource( color );
                dict.Add( color, r );
                return r.NativePen( penWidth );
            }
        }

        public IntPtr NativeBrush( Color color ) {
            if ( color.A != 255 ) {
                color = Color.FromArgb( 255, color );
            }
            Resource r;
            if ( dict.TryGetValue( color, out r ) ) {
                return r.NativeBrush();
            } else {
                r = new Resource( color );
                dict.Add( color, r );
                return r.NativeBrush();
            }
        }

        public Pen ManagedPen( Color color ) {
            if ( color.A != 255 ) {
                color = Color.FromArgb( 255, color );
            }
            Resource r;
            if ( dict.TryGetValue( color, out r ) ) {
                return r.ManagedPen();
            } else {
                r = new Resource( color );
                dict.Add( color, r );
                return r.ManagedPen();
            }
        }
        public Pen ManagedPen( Color color, int penWidth ) {
            if ( color.A != 255 ) {
                color = Color.FromArgb( 255, color );
            }
            Resource r;
            if ( dict.TryGetValue( color, out r ) ) {
                return r.ManagedPen( penWidth );
            } else {
                r = new Resource( color );
                dict.Add( color, r );
                return r.ManagedPen( penWidth );
            }
        }

        /// <summary>
        /// Unlike the pen methods, the key keeps the opacity as its alpha, so each opacity gets its
        /// own Resource. When transparency is asked for but not allowed, the color goes through
        /// PrintHelper.Lighten and an opaque brush is returned in its place.
        /// </summary>
        public Brush ManagedBrush( Color color, bool transparant, int opacity ) {
            color = Color.FromArgb( opacity, color );
            if ( transparant && !allowTransparant ) {
                transparant = false;
                color = PrintHelper.Lighten( color );
            }
            Resource r;
            if ( dict.TryGetValue( color, out r ) ) {
                return r.ManagedBrush( transparant, opacity );
            } else {
                r = new Resource( color );
                dict.Add( color, r );
                return r.ManagedBrush( transparant, opacity );
            }
        }
        /// <summary>
        /// 120 matches alphaTrans in Resource.
        /// </summary>
        public Brush ManagedBrush( Color color, bool transparant ) {
            return ManagedBrush( color, transparant, 120 );
        }

        /// <summary>
        /// Frees every cached GDI object and empties the map; later requests rebuild entries on
        /// demand.
        /// </summary>
        public void Clear() {
            foreach ( KeyValuePair<Color, Resource> rr in dict ) {
                rr.Value.Dispose();
            }
            dict.Clear();
        }
    }
}
