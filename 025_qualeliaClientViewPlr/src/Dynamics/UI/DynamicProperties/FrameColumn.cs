/*
 * Name and value of one frame, shown as a grid column header.
 */
namespace qualelia.Client.View.Plr.Dynamics.UI.DynamicProperties 
{
    public class FrameColumn
    {
        public string Name { get; set; }
        public float Value { get; set; }
    }
}
