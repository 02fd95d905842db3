/*
 * Lists the designer's tool window kinds, from toolbox to simulator.
 */
namespace qualelia.Client.View.Plr.Designer
{
    public enum DesignerWindowType
    {
        Toolbox,
        ControlLibrary,
        Properties,
        Dynamics,
        Simulator,
    }
}
