/*
 * Base for one layer of stacked symbols: it keeps the input objects and the paint objects built
 * from them, and leaves placement to its StackManager, which resets the paint objects and then
 * calls AddPaintObject with a row level for each placed object. Update sorts the input first
 * because the manager places objects in list order.
 */
using System.Collections.Generic;
using System.Drawing;
 
namespace qualelia.View.FFT
{
    public abstract class StackLayer
    {
        /// <summary>
        /// Set by StackManager.AddLayer; Update and Invalidate use it, so the layer must have been
        /// added first.
        /// </summary>
        public StackManager StackManager;
        //stack objects from the outer loop without any paint information
        public List<StackObject> StackObjects = new List<StackObject>();
        //stack objects with paint information
        public List<StackPaintObject> StackPaintObjects = new List<StackPaintObject>();
        
        public abstract void AddPaintObject(StackObject paintObject, int heightLevel);
        public abstract int GetSize();

        public virtual void Update(bool updateCompleteStack = true)
        {
            StackObjects.Sort();
            if(updateCompleteStack)
                StackManager.Update();
        }

        public void DoPaint(Graphics gfx)
        {
            foreach (StackPaintObject paintObject in StackPaintObjects)
                paintObject.OnPaint(gfx);
        }

        public void AddStackObject(StackObject stackObject)
        {
            StackObjects.Add(stackObject);
        }

        public virtual void ResetPaintData()
        {
            StackPaintObjects.Clear();
        }

        public void Invalidate()
        {
            StackManager.Invalidate();
        }
    }
}
