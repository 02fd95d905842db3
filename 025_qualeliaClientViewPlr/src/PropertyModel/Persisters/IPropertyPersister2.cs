/*
 * Extends the persister with a flag telling whether the view must be reloaded.
 */
namespace qualelia.Client.View.Plr.PropertyModel.Persisters
{
    public interface IPropertyPersister2 : IPropertyPersister
    {
        bool ViewReloadRequired { get; }
    }
}
