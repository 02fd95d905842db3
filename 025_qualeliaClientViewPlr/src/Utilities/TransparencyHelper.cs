using System.Windows.Forms;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using qualelia.Client.View.Plr.ViewObjects.Group;
using qualelia.View.Utility;
using System.Collections.Generic;

namespace qualelia.Client.View.Plr.Utilities
{
    /// <summary>
    /// Fakes transparency by painting into a bitmap what lies behind a control: the parent's
    /// background and the views beneath it.
    /// </summary>
    public class TransparencyHelper
    {
        //Memberklasse 
        public class TransparencyControlDictionary
        {
            /// <summary>
            /// Tracks the controls lying beneath one control, keyed by Control.GetHashCode(). The
            /// shared Paint handler is subscribed once per entry and removed with it.
            /// </summary>
            private bool repaintRequired;
            private readonly PaintEventHandler paintEventHandler;
            private readonly Dictionary<int, TransparencyControlObject> controlDictionary;

            public TransparencyControlDictionary(PaintEventHandler paintEventHandler)
            {
                this.paintEventHandler = paintEventHandler;
                // Starts true so the first RepaintRequired call asks for a repaint.
                repaintRequired = true;
                controlDictionary = new Dictionary<int, TransparencyControlObject>();
            }

            /// <summary>
            /// Only unsubscribes the Paint handler; the entries stay in the dictionary.
            /// </summary>
            public void Dispose()
            {
                foreach (var control in controlDictionary.Values)
                {
                    control.Control.Paint -= paintEventHandler;
                }
            }
            
            public bool ContainsEntry(int hashCode)
            {
                return controlDictionary.ContainsKey(hashCode);
            }


            /// <summary>
            /// A missing key yields null instead of an exception.
            /// </summary>
            public TransparencyControlObject GetEntry(int hashCode)
            {
                try
                {
                    return controlDictionary[hashCode];
                }
                catch (Exception)
                {
                    return null;
                }
            }

            public List<Control> GetEntries()
            {
                List<Control> controlsInEntries = new List<Control>(controlDictionary.Count);
                
                foreach (var controlDictionaryElement in controlDictionary)
                {
                    controlsInEntries.Add(controlDictionaryElement.Value.Control);
                }

                return controlsInEntries;
            }

            /// <summary>
            /// True after construction or a removal until ResetPaintEventOccured runs, and also
            /// while any entry has StructureChanged or PaintEventOccured set.
            /// </summary>
            public bool RepaintRequired()
            {
                // ControlDictionary was modified (additional event handler must be added or removed)
                if (this.repaintRequired)
                {
                    return true;
                }
                
                foreach (var controlObject in controlDictionary.Values)
                {
                    if (controlObject.StructureChanged)
                    {
                        return true;
                    }

                    // Paint Event occurred or Control Layout changed
                    if (controlObject.PaintEventOccured)
                    {
                        return true;
                    }
                }
                
                return false;
            }

            public void RemoveNotAvailableEntries()
            {
                // remove PaintEventHandlers and remove last available = false Entries from controlDictionary
                // also set repaintRequired to true, to perform a repaint!
                List<TransparencyControlObject> objectsToRemove = new List<TransparencyControlObject>(controlDictionary.Count);
                
                // Entries still false here were not confirmed by the last UpdateUnderlyingControls
                // pass.
                foreach (var controlObject in controlDictionary.Values)
                {
                        // Control was not found in layout and was not invisible  
                    if (!controlObject.ControlAvailable)
                    {
                        controlObject.Control.Paint -= paintEventHandler;
                        objectsToRemove.Add(controlObject);
                    }
                }

                // remove controls from controlDictionary
                foreach (var obj in objectsToRemove)
                {
                    // obj.HashCode is Control.GetHashCode(), the same key UpdateUnderlyingControls
                    // adds under, so the entry is found.
                    controlDictionary.Remove(obj.HashCode);
                    this.repaintRequired = true;
                }
            }

            /// <summary>
            /// Dictionary.Add throws on a duplicate key, so callers check ContainsEntry first. Each
            /// call adds one Paint subscription.
            /// </summary>
            public void AddEntry(int hash, Control control)
            {
                // => controlDictionary has key hash
                controlDictionary.Add(hash, new TransparencyControlObject(control));
                control.Paint += paintEventHandler;
            }

            /// <summary>
            /// Reset only the Paint Event Occurred (setting normal)
            /// </summary>
            public void ResetPaintEventOccured()
            {
                // Also clears the pending repaint flag set by construction or by removals.
                this.repaintRequired = false;
                
                foreach (var control in controlDictionary.Values)
                {
                    control.PaintEventOccured = false;
                }
            }

            /// <summary>
            /// Reset all control available (and do this now!)
            /// </summary>
            public void ResetControlAvailable()
            {
                foreach (var control in controlDictionary.Values)
                {
                    control.ControlAvailable = false;
                }
            }

            /// <summary>
            /// Reset all structure changed (and do this now!)
            /// </summary>
            public void ResetStructureChanged()
            {
                foreach (var control in controlDictionary.Values)
                {
                    control.StructureChanged = false;
                }
            }
        }

        public class TransparencyControlObject
        {
            public TransparencyControlObject(Control control)
            {
                Control = control;
                StructureChanged = true; // true so that a repaint on first load is required
                PaintEventOccured = false;
                ControlAvailable = true;
            }

            /// <summary>
            /// Must equal the key passed to AddEntry, or RemoveNotAvailableEntries cannot find the
            /// entry.
            /// </summary>
            public int HashCode
            {
                get
                {
                    return Control.GetHashCode();
                }
            }
            
            public Control Control { get; }
            
            public bool StructureChanged { get; set; }
            
            public bool PaintEventOccured { get; set; }
            
            public bool ControlAvailable { get; set; }
        }

        //Memberfuntin
        /// <summary>
        /// Calculate the Bitmap that belongs to a given control (it's parent and all underlying controls like buttons, etc.)
        /// </summary>
        /// <param name="transparencyControlDictionary"></param>
        /// <param name="control"></param>
        /// <param name="borderSize"></param>
        /// <returns></returns>
        public static Image CalculateBackground(TransparencyControlDictionary transparencyControlDictionary, Control control, int borderSize = 0)
        {
            #region calculating and preparing

            // Control-sized result. It is returned blank, fully transparent, when there is no
            // parent.
            var finalImage = new Bitmap(control.Width, control.Height);

            if (control.Parent == null)
            {
                return finalImage; // image off the parent is not calculatable
            }

            // calculate parent image background
            if (control.Parent.BackgroundImage == null)
            {
                // set parent color as the background color if no image is set
                SetColorOnBitmap(finalImage, control.Parent.BackColor);
            }
            else
            {
                // else copy the image and set the resolution
                (control.Parent.BackgroundImage as Bitmap)?.SetResolution(finalImage.HorizontalResolution, finalImage.VerticalResolution);

                // copy the background image to finalImage; use borderSize for correct offset
                CopyBitmapSelection(control.Parent.BackgroundImage, finalImage, control.Bounds, new Point(-borderSize, -borderSize));
            }

            // repaint all underlying controls on top
            foreach (var transparencyControl in transparencyControlDictionary.GetEntries())
            {
                // Entries are drawn in GetEntries order, each covering earlier ones where they
                // overlap. For an entry that does not overlap, the intersection is empty and
                // nothing is copied.
                Rectangle targetRectangle = Rectangle.Intersect(transparencyControl.Bounds, control.Bounds);
                Rectangle sourceRectangle = new Rectangle(
                    targetRectangle.X - transparencyControl.Bounds.X,
                    targetRectangle.Y - transparencyControl.Bounds.Y,
                    targetRectangle.Width,
                    targetRectangle.Height);
                // Example: control at (100,50), borderSize 2, entry at (90,40) sized 30x30 gives
                // intersection (100,50,20,20), source (10,10) and a draw at (-2,-2).
                Point startPoint = new Point(targetRectangle.X - control.Bounds.X - borderSize, targetRectangle.Y - control.Bounds.Y - borderSize);

                using (Bitmap transparencyControlBitmap = new Bitmap(transparencyControl.Width, transparencyControl.Height))
                {
                    // DrawToBitmap renders the whole control, so only sourceRectangle of it is
                    // copied.
                    transparencyControl.DrawToBitmap(transparencyControlBitmap, transparencyControl.ClientRectangle);
                    CopyBitmapSelection(transparencyControlBitmap, finalImage, sourceRectangle, startPoint);
                }
            }

            #endregion

            #region setting result
          
            return finalImage;

            #endregion
        }

        /// <summary>
        /// True when view is a Group that holds control at any depth, so a group containing control
        /// is not drawn beneath it. A view that is not a group always gives false.
        /// </summary>
        private static bool CheckIgnoreView(ContainedView view, Control control)
        {
            bool toReturn = false;
            if (view.View is Group group)
            {
                foreach (var item in group.ContainedViews)
                {
                    if (item.View is Group)
                    {
                        toReturn |= CheckIgnoreView(item, control);
                    }

                    if (item.View.MainControl == control)
                    {
                        toReturn = true;
                    }
                }

                
            }

            return toReturn;
        }

        /// <summary>
        /// Calculate the Bitmap that belongs to a given control (it's parent and all underlying controls like buttons, etc.)
        /// </summary>
        /// <param name="host"></param>
        /// <param name="control"></param>
        /// <param name="borderSize"></param>
        /// <returns></returns>
        public static Image CalculateBackground(IViewHost3 host, Control control, int borderSize = 0)
        {
            #region calculating and preparing

            // Same parent background step as the dictionary overload; only the way underlying
            // controls are found differs.
            var finalImage = new Bitmap(control.Width, control.Height);

            if (control.Parent == null)
            {
                return finalImage; // image off the parent is not calculatable
            }

            // calculate parent image background
            if (control.Parent.BackgroundImage == null)
            {
                // set parent color as the background color if no image is set
                SetColorOnBitmap(finalImage, control.Parent.BackColor);
            }
            else
            {
                // else copy the image and set the resolution
                (control.Parent.BackgroundImage as Bitmap)?.SetResolution(finalImage.HorizontalResolution, finalImage.VerticalResolution);
                
                // copy the background image to finalImage; use borderSize for correct offset
                CopyBitmapSelection(control.Parent.BackgroundImage, finalImage, control.Bounds, new Point(-borderSize, -borderSize));
            }

            // Sort the Control List so the the last Control is on the very bottom 
            // and repaint all controls on top
            var containedViewList = host.GetService(typeof(IViewContainer)) as IViewContainer;
            if (containedViewList == null)
            {
                return finalImage;
            }

            // Views come back to front, so controls lower in the stack are drawn first and later
            // ones cover them.
            foreach (var containedView in SortContainedViews(containedViewList.GetContainedViews()))
            {
                // Null slots come from SortContainedViews when a view could not be placed.
                if (containedView != null && CheckIgnoreView(containedView, control) == false)
                {
                    System.Windows.Forms.Control transparencyControl = containedView.View.MainControl;
                    if (transparencyControl.Visible)
                    {
                        // Views above control in the z-order are never drawn, because the walk
                        // stops here.
                        if (transparencyControl == control)
                        {
                            break;
                        }

                        // Shifts control's rectangle by every enclosing GroupControl's position so
                        // it uses the same coordinates as the views' bounds. Example: control at
                        // (10,10) inside a group at (100,200) becomes (110,210).
                        int parentxOffset = 0;
                        int parentyOffset = 0;
                        Control parentElement = control.Parent;
                        while (parentElement is ViewObjects.Group.GroupControl)
                        {
                            parentxOffset += parentElement.Bounds.X;
                            parentyOffset += parentElement.Bounds.Y;

                            parentElement = parentElement.Parent;
                        }

                        Rectangle transparencyControlRect = new Rectangle(
                            control.Bounds.X + parentxOffset,
                            control.Bounds.Y + parentyOffset,
                            control.Width,
                            control.Height
                        );

                        if (transparencyControl.Bounds.IntersectsWith(transparencyControlRect))
                        {
                            Rectangle targetRectangle =
                                Rectangle.Intersect(transparencyControl.Bounds, transparencyControlRect);
                            Rectangle sourceRectangle = new Rectangle(
                                targetRectangle.X - transparencyControl.Bounds.X,
                                targetRectangle.Y - transparencyControl.Bounds.Y,
                                targetRectangle.Width,
                                targetRectangle.Height);

                            using (Bitmap transparencyControlBitmap =
                                new Bitmap(transparencyControl.Width, transparencyControl.Height))
                            {
                                transparencyControl.DrawToBitmap(transparencyControlBitmap,
                                    transparencyControl.ClientRectangle);
                                // Position of the overlap relative to the shifted rectangle, i.e.
                                // within finalImage.
                                Point startPoint = new Point(targetRectangle.X - transparencyControlRect.X,
                                    targetRectangle.Y - transparencyControlRect.Y);
                                CopyBitmapSelection(transparencyControlBitmap, finalImage, sourceRectangle, startPoint);
                            }
                        }
                    }
                }
            }
            #endregion

            #region setting result
          
            return finalImage;

            #endregion
        }

        /// <summary>
        /// Sorts all Elements of containedViewsList so that Order of underlying Controls is handled correctly
        /// </summary>
        /// <param name="containedViews"></param>
        private static ContainedView[] SortContainedViews(List<ContainedView> containedViews)
        {
            // Windows Forms puts child index 0 at the front, so storing at count - index reverses
            // the order. Indices 0, 1 and 2 of three views land in slots 2, 1 and 0, back first.
            ContainedView[] tempList = new ContainedView[containedViews.Count];
            int count = tempList.Length - 1;

            // Replace the ControlCollection with a reverse order list
            foreach (var containedView in containedViews)
            {
                // A view with no parent, or with an index outside the array, leaves its slot null.
                // A later view with the same index overwrites the slot.
                try
                {
                    int point = containedView.View.MainControl.Parent.Controls.GetChildIndex(containedView.View.MainControl);
                    tempList[count - point] = containedView;
                }
                catch (Exception)
                {
                    // No Control is (most likely) on this position... skip
                }
            }
            
            return tempList;
        }

        private static void SetColorOnBitmap(Image bitmap, Color color)
        {
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                using (SolidBrush brush = new SolidBrush(color))
                {
                    g.FillRectangle(brush, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
                    return;
                }
            }
        }

        /// <summary>
        /// copy a rectangular area from a bitmap to another bitmap.
        /// </summary>
        /// <param name="source">bitmap to copy from</param>
        /// <param name="target">bitmap to copy to</param>
        /// <param name="sourceRectangle">rectangle to copy</param>
        /// <param name="targetStartPoint">left upper corner of the target</param>
        private static void CopyBitmapSelection(Image source, Image target, Rectangle sourceRectangle, Point targetStartPoint)
        {
            using (Graphics g = Graphics.FromImage(target))
            {
                // Copies in pixel units; parts that fall outside target are clipped.
                g.DrawImage(source, targetStartPoint.X, targetStartPoint.Y, sourceRectangle, GraphicsUnit.Pixel);
            }
        }
        
        /// <summary>
        /// Mark and sweep: every entry is marked unavailable, visible overlapping views below
        /// control are marked again, and the rest are removed together with their Paint handlers.
        /// </summary>
        public static void UpdateUnderlyingControls(IViewHost3 host, Control control, ref TransparencyControlDictionary transparencyControlDictionary)
        {
            // No update possible!s
            if (control.Parent == null)
            {
                return;
            }

            var containedViewList = host.GetService(typeof(IViewContainer)) as IViewContainer;
            if (containedViewList == null)
            {
                return;
            }

            transparencyControlDictionary.ResetControlAvailable();
            // Reset before the loop, so entries added in this pass keep the StructureChanged that
            // their constructor set and still trigger a repaint.
            transparencyControlDictionary.ResetStructureChanged();
            foreach (var containedView in SortContainedViews(containedViewList.GetContainedViews()))
            {
                if (containedView != null)
                {
                    Control transparencyControl = containedView.View.MainControl;
                    if (transparencyControl.Visible)
                    {
                        if (transparencyControl == control)
                        {
                            // Only views below control matter, and the walk from back to front
                            // stops at control itself.
                            break;
                        }

                        if (transparencyControl.Bounds.IntersectsWith(control.Bounds))
                        {
                            var hash = transparencyControl.GetHashCode();
                            if (!transparencyControlDictionary.ContainsEntry(hash))
                            {
                                transparencyControlDictionary.AddEntry(hash, transparencyControl);
                            }
                            transparencyControlDictionary.GetEntry(hash).ControlAvailable = true;
                        }
                    }
                }
            }

            transparencyControlDictionary.RemoveNotAvailableEntries();
        }
    }
}
