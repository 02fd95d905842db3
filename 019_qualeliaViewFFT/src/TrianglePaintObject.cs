namespace qualelia.View.FFT
{
    /// <summary>
    /// Adds the shared paint metadata and the colour that all triangle paint objects use.
    /// </summary>
    public abstract class TrianglePaintObject : StackPaintObject
    {
        /// <summary>
        /// This is a shared reference, so the orientation flags are read at paint time and not at
        /// construction.
        /// </summary>
        protected PaintMetadata trianglePaintMetadata;
        protected System.Drawing.Color color;

        /// <summary>
        /// TrianglePaintObject is a paintobject for triangles
        /// </summary>
        /// <param name="heightLevel">desired height of the trianglePaintObject, multiply with heightOfOneSymbol</param>
        /// <param name="trianglePaintMetadata">metadata object that helps with painting a triangle</param>
        public TrianglePaintObject(int heightLevel, StackObject stackObject, PaintMetadata trianglePaintMetadata, System.Drawing.Color color)
            : base(heightLevel, stackObject)
        {
            this.trianglePaintMetadata = trianglePaintMetadata;
            this.color = color;
        }
    }
}
