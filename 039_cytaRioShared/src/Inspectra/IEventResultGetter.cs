
/*
 * Returns the event result for a given event number.
 */
namespace cytaRio.Shared.Inspectra
{
    public interface IEventResultGetter
    {
        EventResult GetEventResult(int eventNumber);
    }
}
