using System.Drawing;

namespace qualelia.View.FFT
{
    /// <summary>
    /// Base for anything drawn in a stack layer at a given height level.
    /// </summary>
    public abstract class StackPaintObject
    {
        public StackObject StackObject;
        /// <summary>
        /// This is a level index, not pixels; the pixel offset is HeightLevel * HeightOfOneSymbol.
        /// </summary>
        public int HeightLevel;

        /// <summary>
        /// StackPaintObject is a paintobject for some kind of stackObject
        /// </summary>
        /// <param name="heightLevel">desired height of the paintObject, multiply with heightOfOneSymbol</param>
        /// <param name="stackObject">the stackObject it paints</param>
        public StackPaintObject(int heightLevel, StackObject stackObject)
        {
            this.StackObject = stackObject;       
            this.HeightLevel = heightLevel;
        }
        public abstract void OnPaint(Graphics gfx);
    }
}
