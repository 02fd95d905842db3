/*
 * An owner-drawn combo box whose entries show either an image from its image list or a small
 * symbol painted in the box's cursor color. OnDrawItem draws the background and focus, then for
 * each CursorComboItem uses the image when ImageIndex is zero or more, and otherwise calls
 * PaintItem. PaintItem fills a rectangle or triangle path centred in the item bounds. For the
 * line-style kind it instead draws a thick dashed horizontal line clipped to the bounds, and any
 * other kind draws nothing.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace FlexibleDiagram.Settings
{
	//Erweiterte ComboBox
	internal class CursorComboBox : ComboBox
	{       
		private Color cursorColor;
        private int  lineThickness = ZoneLineSettings.DefaultLineThickness;
        
        private ImageList imgs;
        /// <summary>
        /// Half the symbol size in pixels: each shape spans 2 * SymbolWidth, so it is 8 by 8 around
        /// the centre.
        /// </summary>
        const int SymbolWidth=4;


		public CursorComboBox() : base()
		{
			// Fixed owner-draw mode makes the box call OnDrawItem for every entry, with all
			// entries the same height.
			DrawMode = DrawMode.OwnerDrawFixed;
            imgs = new ImageList();
		}
        
        public ImageList ImageList
        {
            get { return this.imgs; }
            set { this.imgs = value; }
        }

		public Color CursorColor
		{
			get { return this.cursorColor; }
			set { this.cursorColor = value; }
		}


        public void PaintItem(Graphics g, Rectangle rect, CursorComboItem item)
		{         
            SmoothingMode oldSmoothingMode = g.SmoothingMode;

            // Integer division happens before the cast, so for a rect at X=10 with width 41 the
            // centre is 10 + 20 = 30.
            float x = ((float)(rect.X + rect.Width/2)); 
            float y = ((float)(rect.Y + rect.Height / 2));

            GraphicsPath gp = new GraphicsPath();


            switch (item.CursorDrawing)
            {
                case CursorDrawingType.Rectangle:
                    {
                        gp.AddRectangle(new RectangleF(x - SymbolWidth, y - SymbolWidth, SymbolWidth * 2.0f, SymbolWidth * 2.0f));
                    }
                    break;

                case CursorDrawingType.TriangleDown:
                    {
                        gp.AddPolygon(new PointF[]{new PointF(x-SymbolWidth, y-SymbolWidth),
                                                   new PointF(x+SymbolWidth, y-SymbolWidth),
                                                   new PointF(x, y+SymbolWidth) } );
                    }

                    break;

                case CursorDrawingType.TriangleUp:
                    {
                        gp.AddPolygon(new PointF[]{new PointF(x, y-SymbolWidth),
                                                   new PointF(x+SymbolWidth, y+SymbolWidth),
                                                   new PointF(x-SymbolWidth, y+SymbolWidth) } );

                    }

                    break;

                default:
                    {
                        // Any other kind, including LineStyle, gets no path; smoothing switches to
                        // anti-aliasing, which the line drawing below then uses.
                        gp = null;
                        g.SmoothingMode = SmoothingMode.AntiAlias;
                    }
                    break;
            }

            if (item.CursorDrawing == CursorDrawingType.LineStyle)
            {
                using (Pen pen = new Pen(cursorColor))
                { 
                    DashStyle ds = DashStyleGetter.GetDashStyle(item.LineStyle);
                    pen.DashStyle = ds;
                    pen.Width = 3.0f;

                    // The state is saved so the clip set next is undone and later drawing is not
                    // clipped to this item's bounds.
                    GraphicsState oldState = g.Save();

                    g.SetClip(rect);
                    g.DrawLine(pen, (float)rect.Left, y, (float)rect.Right, y);

                    g.Restore(oldState);
                }
            }
            else
            {
                if (gp != null)
                {
                    using (SolidBrush b = new SolidBrush(cursorColor))
                    {
                        g.FillPath(b, gp);
                    }
                }
            }

            // Puts back the smoothing changed in the default branch, so the Graphics shared by the
            // draw event is left as it came.
            g.SmoothingMode = oldSmoothingMode;
		}


		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			e.DrawFocusRectangle();
            
            // Index is -1 when there is no item to draw, and then only the background and focus
            // are drawn.
            if (e.Index >= 0)
            {
                // Entries that are not CursorComboItem become null and are skipped, leaving just
                // the background.
                CursorComboItem item = Items[e.Index] as CursorComboItem;

                if (item != null)
                {               
                    if (item.ImageIndex >= 0)
                    {
                        // Centred horizontally and aligned to the top, using the list's image size
                        // rather than the item bounds.
                        imgs.Draw(e.Graphics, 
                                  e.Bounds.Left + e.Bounds.Width/2 -  imgs.ImageSize.Width/2,   
                                  e.Bounds.Top,
                                  item.ImageIndex);
                    }
                    else
                    {
                        PaintItem(e.Graphics, e.Bounds, item);
                    }
                }
            }
            
            base.OnDrawItem(e);
		}      
	}



    internal class CursorComboItem
	{
        private CursorDrawingType cursorDrawing;
        private DashStyleExtended lineStyle;        
        private Color color = Color.White;

        /// <summary>
        /// -1 means no image, so PaintItem draws the symbol instead; only the (int,
        /// CursorDrawingType) constructor and the setter change it.
        /// </summary>
        private int imageIndex = -1;

		/// <summary>
		/// Constructor
		/// </summary>
        public CursorComboItem()
		{
		}

        public CursorComboItem(CursorDrawingType cursorDrawing)
		{
            this.cursorDrawing = cursorDrawing;
            lineStyle = DashStyleExtended.None;
		}
        /// <summary>
        /// Sets the kind to LineStyle so that PaintItem draws a dashed line in this style.
        /// </summary>
        public CursorComboItem(DashStyleExtended lineStyle)
        {
            cursorDrawing = CursorDrawingType.LineStyle;
            this.lineStyle = lineStyle;
        }

        public CursorComboItem(int imageIndex, CursorDrawingType cursorDrawing)
        {
            this.imageIndex = imageIndex;
            this.cursorDrawing = cursorDrawing;
            lineStyle = DashStyleExtended.None;
        }

        public Color Color
		{
			get { return color; }
			set { color = value; }
		}

        public CursorDrawingType CursorDrawing
		{
			get { return cursorDrawing; }
			set { cursorDrawing = value; }
		}

        public DashStyleExtended LineStyle
        {
            get { return lineStyle; }
            set { lineStyle = value; }
        }

        public int ImageIndex
        {
            get { return imageIndex; }
            set { imageIndex = value; }
        }
	}
}
