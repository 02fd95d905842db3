/*
 * Lets a control react when the designing views change, given the main design view.
 */
namespace qualelia.Client.View.Plr
{
    public interface IDesignControl
    {
        void OnDesigningPlrViewsUpdated(PlrView mainDesignPlrView);
    }
}
