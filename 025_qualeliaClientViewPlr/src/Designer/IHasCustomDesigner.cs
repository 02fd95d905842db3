/*
 * Lets an object supply its own designer instance through a factory method.
 */
using System.ComponentModel.Design;

namespace qualelia.Client.View.Plr.Designer
{
    public interface IHasCustomDesigner
    {
        IDesigner CreateDesigner();
    }
}
