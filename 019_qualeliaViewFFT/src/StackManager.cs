/*
 * Lays out the symbols of all added layers in rows so that two symbols in the same row are more
 * than one symbol width apart in data units, then paints them in an overlay window shifted by the
 * manager's front-plane offset. Layers join through AddLayer; Update fetches paint metadata,
 * resets every layer's paint data and gives each object the lowest free row, which the layer
 * receives through AddPaintObject.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.Utility;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace qualelia.View.FFT
{
    public class StackManager
    {
        public int HeightOfOneSymbol;
        public PaintMetadata PaintMetadata;
        public List<StackLayer> Layers = new List<StackLayer>();
        public IGraphManager Manager;

        protected OverlayWindow overlayWindow;
        protected IPaintMetadataRetriever metadataRetriever;

        public StackManager(OverlayWindowManager overlayWindowManager, IGraphManager manager, IPaintMetadataRetriever metadataRetriever, Control control, int heightOfOneSymbol)
        {
            HeightOfOneSymbol = heightOfOneSymbol;
            Manager = manager;
            this.metadataRetriever = metadataRetriever;
            // The overlay starts with empty bounds; its area is set through the Bounds property.
            overlayWindow = overlayWindowManager.CreateOverlayWindow(Rectangle.Empty, OnPaint, 2);
            overlayWindow.Visible = true;
        }

        public void Invalidate()
        {
            overlayWindow.Invalidate();
        }

        public Rectangle Bounds
        {
            get => overlayWindow.Bounds;
            set => overlayWindow.Bounds = value;
        }

        /// <summary>
        /// A layer whose symbol size differs from HeightOfOneSymbol is rejected with false and gets
        /// no StackManager.
        /// </summary>
        public bool AddLayer(StackLayer stackLayer)
        {
            if (stackLayer.GetSize() != HeightOfOneSymbol)
            {
                return false;
            }
            stackLayer.StackManager = this;
            Layers.Add(stackLayer);
            return true;
        }

        public void OnPaint(object sender, PaintEventArgs paintEventArgs)
        {
            OnPaint(paintEventArgs.Graphics);
        }

        /// <summary>
        /// Shifts drawing by the front-plane offset and restores the saved transform afterwards, so
        /// later drawing on the same Graphics is not shifted.
        /// </summary>
        public void OnPaint(Graphics gfx)
        {
            #region save oldMatrix and set to new Matrix
            Matrix saveMatrix = gfx.Transform.Clone();
            Size frontPlaneOffset = Manager.GetFrontPlaneOffset();
            gfx.TranslateTransform(frontPlaneOffset.Width, frontPlaneOffset.Height);
            #endregion

            //for each layer call DoPaint
            foreach (StackLayer stackLayer in Layers)
            {
                stackLayer.DoPaint(gfx);
            }

            #region reset matrix
            gfx.Transform = saveMatrix;
            #endregion

        }
        public void Update()
        {
            if (!ReloadStackManagerInformation())
            { return; }

            var horScale = PaintMetadata.HScale;
            double hScaleRatio = System.Math.Abs(horScale.Ratio);
            // A zero ratio would make the scaled symbol size below a division by zero, so the
            // update stops before resetting, leaving the previous paint objects in place.
            if (hScaleRatio == 0) { return; }

            Invalidate();

            //reset paint data of every layer
            foreach (var stackLayer in Layers)
            {
                stackLayer.ResetPaintData();
            }

            Rectangle rect = new Rectangle(0, 0, HeightOfOneSymbol, HeightOfOneSymbol);
            var overlapCheckList = new List<List<StackObject>>();
            overlapCheckList.Add(new List<StackObject>());
            // Converts the symbol size into base units; 12 with a ratio of 4 gives 3.
            var scaledHeightOfSymbol = HeightOfOneSymbol / hScaleRatio;
            // All layers share the same rows, so objects of earlier layers take the lower rows
            // first.
            foreach (var stackLayer in Layers)
            {
                foreach (var stackObject in stackLayer.StackObjects)
                {
                    bool added = false;
                    int i = -1;
                    // Tries rows from 0 upward and appends an empty row when needed; an empty row
                    // accepts any object, so the loop ends for each object.
                    while (!added)
                    {
                        i++;
                        int index = 0;
                        if (i >= overlapCheckList.Count)
                            overlapCheckList.Add(new List<StackObject>());
                        List<StackObject> stackLevel = overlapCheckList[i];
                        // The row is kept sorted, so the search gives the insert point. ~Count
                        // means after the last element, where only the last neighbour is checked;
                        // another negative value means both neighbours are checked; a non-negative
                        // value means an equal object is already there, so the next row is tried.
                        int j = stackLevel.BinarySearch(stackObject);
                        if (j == ~stackLevel.Count)
                        {
                            if (stackLevel.Count != 0 && OverlapOnSameLevel(stackObject, stackLevel[stackLevel.Count - 1], scaledHeightOfSymbol))
                                continue;
                            index = ~j;
                        }
                        else if (j < 0)
                        {
                            index = ~j;
                            // Here j is not ~Count, so index is below the row count and
                            // stackLevel[index] exists.
                            if (index > 0 && OverlapOnSameLevel(stackObject, stackLevel[index - 1], scaledHeightOfSymbol)
                            || OverlapOnSameLevel(stackObject, stackLevel[index], scaledHeightOfSymbol))
                                continue;
                        }
                        else
                        {
                            continue;
                        }
                        stackLevel.Insert(index, stackObject);
                        added = true;
                        stackLayer.AddPaintObject(stackObject, i);
                    }
                }
            }
        }

        /// <summary>
        /// A distance equal to the limit counts as overlap: X values 10 and 13 with a limit of 3
        /// overlap, 10 and 13.5 do not.
        /// </summary>
        public bool OverlapOnSameLevel(StackObject stackObject1, StackObject stackObject2, double scaledSymbolHeight)
        {
            if (stackObject1.X < stackObject2.X)
            {
                return stackObject2.X - stackObject1.X <= scaledSymbolHeight;
            }
            return stackObject1.X - stackObject2.X <= scaledSymbolHeight;

        }
        /// <summary>
        /// Stores fresh metadata for Update; a null result returns false and Update does nothing.
        /// </summary>
        public bool ReloadStackManagerInformation()
        {
            PaintMetadata = metadataRetriever.GetPaintMetadata();
            if (PaintMetadata == null)
            {
                return false;
            }
            return true;
        }
    }
}
