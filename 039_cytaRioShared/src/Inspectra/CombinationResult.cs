/*
 * Holds the result of one combination: a single value plus its event results. The event results
 * are kept both in a list, in insertion order, and in a dictionary keyed by event number for
 * lookup. Events must go through AddEventResult so the two collections stay in step. Reset and
 * clone walk the list and hand the work to each EventResult.
 */
using System.Collections.Generic;

namespace cytaRio.Shared.Inspectra
{

[System.Serializable]
public class CombinationResult
{
   private int combinationNumber;
   private double val;
   private List<EventResult> eventResults;
   private Dictionary<int, EventResult> eventResultsDictionary;

   public CombinationResult(int combinationNumber)
   {
      this.combinationNumber = combinationNumber;
      eventResultsDictionary = new Dictionary<int,EventResult>();
      eventResults = new List<EventResult>();
   }

   public int CombinationNumber
   {
      get { return combinationNumber; }
      set { combinationNumber = value; }
   }

   public double Value
   {
      get { return val; }
      set { val = value; }
   }

   public List<EventResult> EventResults
   {
      get { return eventResults; }
   }

   public void AddEventResult(EventResult eventResult)
   {
      eventResults.Add(eventResult);
      // Event numbers must be unique within a combination, because Dictionary.Add throws
      // ArgumentException on a repeated key.
      eventResultsDictionary.Add(eventResult.EventNumber, eventResult);
   }

   public EventResult GetEventResult(int eventNumber)
   {
      EventResult eventResult = null;
      // TryGetValue leaves the out value at null when no event with that number was added, so
      // callers get null rather than an exception.
      eventResultsDictionary.TryGetValue(eventNumber, out eventResult);
      return eventResult;
   }

   public void ResetResultValues()
   {
      // Zeroes only the combination's own value; each EventResult resets its own values.
      val = 0;
      foreach (EventResult eventResult in eventResults)
      {
         eventResult.ResetResultValues();
      }
   }

   public void ResetDigitalLimitAlgorithm()
   {
      foreach (EventResult eventResult in eventResults)
      {
         eventResult.ResetLimitAlgorithm();
      }
   }
    public CombinationResult Clone()
    {
        CombinationResult cr = new CombinationResult(this.combinationNumber);
        cr.val = val;
        cr.eventResults = new List<EventResult>();
        cr.eventResultsDictionary = new Dictionary<int, EventResult>();

        foreach (EventResult eventResult in this.eventResults)
        {
            EventResult er = eventResult.Clone();
            cr.eventResults.Add(er);
            // The clone's dictionary points at the cloned EventResult rather than the original, so
            // lookups on the copy reach only the copy's events.
            cr.eventResultsDictionary.Add(eventResult.EventNumber,er);
        }      
      return cr;
   }
}

}
