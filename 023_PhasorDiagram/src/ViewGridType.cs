namespace PhasorDiagram
{
    public enum ViewGridType
    {
        /// <summary>
        /// Grid type for PQU views.
        /// </summary>
        PQU,
        Wago
    }
}
