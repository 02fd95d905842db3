/*
 * Caches GDI+ pens and brushes per colour so graphs can share them instead of creating drawing
 * objects on every paint. ResourceManager keys a dictionary by colour and creates one Resource per
 * colour on first use; each Resource lazily creates its plain pen, its width- and opacity-specific
 * pens and its two brushes, and keeps them until disposed. Objects handed out stay owned by the
 * cache, and Clear or Dispose disposes all of them at once, after which the manager can fill
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace PhasorDiagram
{
    /// <summary>
    /// Class that contains pens and brushes for one color
    /// </summary>
    class Resource : IDisposable
    {
        /// <summary>
        /// Alpha used for every transparent pen and brush, just under half of the 0–255 range.
        /// </summary>
        private const int alphaTrans = 120;

        private int cr = 0;
        private Color c;
        private Pen pen;
        List<Pen> thickOrTransparentPens;
        private Brush transBrush;
        private Brush opaqueBrush;

        public Resource(Color color)
        {
            // Forced opaque so that every derived pen and brush starts from full alpha and only
            // alphaTrans lowers it.
            c = Color.FromArgb(255, color);

            cr = c.R | (c.G << 8) | (c.B << 16);

            this.pen = null;
            this.transBrush = this.opaqueBrush = null;
        }

        public void Dispose()
        {
            if (this.pen != null)
                this.pen.Dispose();

            if (this.transBrush != null)
                this.transBrush.Dispose();

            if (this.opaqueBrush != null)
                this.opaqueBrush.Dispose();

            if (this.thickOrTransparentPens != null)
            {
                foreach (var p in this.thickOrTransparentPens)
                {
                    p.Dispose();
                }
            }
        }

        public Pen ManagedPen()
        {
            if (this.pen == null)
                this.pen = new Pen(Color.FromArgb(255, c), 1);

            return this.pen;
        }
        /// <summary>
        /// Linear search over the pens made so far for one with this width and the requested
        /// opacity: a transparent request matches only pens with alpha below 255, an opaque one
        /// only alpha 255. A miss creates and keeps a new pen, so requests for width 1, width 2 and
        /// width 2 transparent leave three cached pens.
        /// </summary>
        public Pen ManagedSpecialPen(int width, bool transparent)
        {
            if (thickOrTransparentPens == null)
                thickOrTransparentPens = new List<Pen>(1);

            foreach (var p in thickOrTransparentPens)
            {
                if (p.Width != width)
                    continue;

                if (!transparent)
                {
                    if (p.Color.A != 255)
                        continue;
                }
                else
                {
                    if (p.Color.A >= 255)
                        continue;
                }

                return p;
            }

            var np = new Pen(Color.FromArgb((transparent ? alphaTrans : 255), this.c), width);
            thickOrTransparentPens.Add(np);
            return np;
        }

        /// <summary>
        /// Each of the two brushes is created on its first request and reused afterwards; the
        /// transparent one uses alpha 120, the opaque one alpha 255.
        /// </summary>
        public Brush ManagedBrush(bool transparant)
        {
            Brush brush;

            if (transparant)
            {
                if (this.transBrush == null)
                    this.transBrush = new SolidBrush(Color.FromArgb(alphaTrans, c));

                brush = this.transBrush;
            }
            else
            {
                if (this.opaqueBrush == null)
                    this.opaqueBrush = new SolidBrush(Color.FromArgb(255, c));

                brush = this.opaqueBrush;
            }

            return brush;
        }
    }

    /// <summary>
    /// Manages the resources (pens and brushes) that are shared between graphs.
    /// </summary>
    public class ResourceManager : IDisposable
    {
        private bool allowTransparant;
        private Dictionary<Color, Resource> dict;

        public ResourceManager()
        {
            allowTransparant = true;
            dict = new Dictionary<Color, Resource>();
        }

        /// <summary>
        /// Get/set whether transparant brush will be used.
        /// If false then the associated brush color will be lighter instead of transparant.
        /// </summary>
        public bool AllowTransParant
        {
            get
            {
                return allowTransparant;
            }
            set
            {
                this.allowTransparant = value;
            }
        }

        public void Dispose()
        {
            this.Clear();
        }

        public Pen ManagedPen(Color color)
        {
            // Keys on the opaque colour, so a semi-transparent argument shares the entry of its
            // opaque version.
            if (color.A != 255)
                color = Color.FromArgb(255, color);

            if (dict.ContainsKey(color))
            {
                return dict[color].ManagedPen();
            }
            else
            {
                var r = new Resource(color);
                dict.Add(color, r);
                return r.ManagedPen();
            }
        }

        /// <summary>
        /// Unlike ManagedPen and ManagedBrush, the colour is used as the key exactly as given,
        /// alpha included.
        /// </summary>
        public Pen ManagedSpecialPen(Color color, int width, bool transparent = false)
        {
            if (dict.ContainsKey(color))
            {
                return dict[color].ManagedSpecialPen(width, transparent);
            }

            var r = new Resource(color);
            dict.Add(color, r);
            return r.ManagedSpecialPen(width, transparent);
        }

        public Brush ManagedBrush(Color color, bool transparant = false)
        {
            if (color.A != 255)
                color = Color.FromArgb(255, color);

            // With transparency turned off, a transparent request is served by an opaque brush of
            // a lightened colour, which gets its own dictionary entry.
            if (transparant && !AllowTransParant)
            {
                transparant = false;
                color = qualelia.View.Utility.PrintHelper.Lighten(color);
            }
            
            if (dict.ContainsKey(color))
            {
                return dict[color].ManagedBrush(transparant);
            }
            else
            {
                var r = new Resource(color);
                dict.Add(color, r);
                return r.ManagedBrush(transparant);
            }
        }

        public Color Lighten(Color color)
        {
            return qualelia.View.Utility.PrintHelper.Lighten(color);
        }

        /// <summary>
        /// Scales each RGB channel by 1 + percentageLighter and caps it at 255, keeping alpha; the
        /// clamp at -1 stops the factor going negative. Example: R 200 with 0.5 gives 300, capped
        /// to 255, and with -0.25 gives 150.
        /// </summary>
        public Color GetColorVariation(Color color, double percentageLighter)
        {
            if (percentageLighter < -1)
                percentageLighter = -1;

            int r = (int)Math.Min(255, color.R * (1 + percentageLighter));
            int g = (int)Math.Min(255, color.G * (1 + percentageLighter));
            int b = (int)Math.Min(255, color.B * (1 + percentageLighter));
            return Color.FromArgb(color.A, r, g, b);
        }

        /// <summary>
        /// Disposes every cached pen and brush, so anything handed out earlier must no longer be
        /// used.
        /// </summary>
        public void Clear()
        {
            foreach (var kvp in dict)
            {
                kvp.Value.Dispose();
            }
            dict.Clear();
        }
    }
}
