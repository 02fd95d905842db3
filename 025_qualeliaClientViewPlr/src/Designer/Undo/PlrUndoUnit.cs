/*
 * Declares an empty class with only a parameterless constructor.
 */
namespace qualelia.Client.View.Plr.Designer.Undo
{
    class PlrUndoUnit
    {
        public PlrUndoUnit()
        { }
    }
}
