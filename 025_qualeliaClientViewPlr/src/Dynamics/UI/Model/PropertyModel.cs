/*
 * Named property whose display text is what ToString returns for lists.
 */
namespace qualelia.Client.View.Plr.Dynamics.UI.Model
{
    public class PropertyModel
    {
        public string Name { get; set; }
        public string Text { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
